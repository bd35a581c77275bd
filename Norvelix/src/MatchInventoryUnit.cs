/*
 * A slot the player fills by tapping while an accepted inventory item is selected. Tapping again
 * empties it and returns the item to the inventory. Setup must run before any tap: it builds an
 * id-to-data map from the inspector list, prepares the sounds and tap handling, and passes the
 * inventory controller to the need logic. The slot is solved while it holds the item whose id
 * equals m_correctInventoryId.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Norvelix
{ 
    public class MatchInventoryUnit : MonoBehaviour, IPuzzleSolveCondition 
    {
        public NeedInventoryLogic m_needLogic;

        public string m_correctInventoryId;
        public Image m_image;
        public List<InventoryUnitData> m_inventoryDatas = new List<InventoryUnitData>();

        private PuzzleMatchInventories m_processor;
        private TapController m_tapController;
        private ITransitionable m_transitionable;
        private InventoryController m_inventoryController;
        private TextureManager m_textureManager;
        /// <summary>
        /// Filled in Setup, where a duplicate inventory id in m_inventoryDatas makes Dictionary.Add
        /// throw.
        /// </summary>
        private Dictionary<string, InventoryUnitData> m_inventoryDict = new Dictionary<string, InventoryUnitData>();
        private const string m_pickTransitionId = "OnPick";
        private const string m_needTransitionId = "OnNeed";
        /// <summary>
        /// An empty string means the slot holds nothing.
        /// </summary>
        private string m_curInventory;

        public SfxComponent m_sfxPick;
        public SfxComponent m_sfxPlace;

        public void Setup(PuzzleMatchInventories processor, InventoryController inventCont, PuzzleEntity puzzleEnt) 
        {
            m_curInventory = string.Empty;
            m_processor = processor;
            m_inventoryController = inventCont;
            m_textureManager = puzzleEnt.GetGameStarter().GetGameEngine().GetSystem<TextureManager>();
            AudioManager audManager = puzzleEnt.GetGameStarter().GetGameEngine().GetSystem<AudioManager>();

            if (null != m_sfxPick)
            {
                m_sfxPick.Setup(audManager);
            }
            if (null != m_sfxPlace)
            {
                m_sfxPlace.Setup(audManager);
            }

            for (int i = 0; i < m_inventoryDatas.Count; i++)
            {
                m_inventoryDict.Add(m_inventoryDatas[i].m_inventoryId, m_inventoryDatas[i]);
            }


            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
            m_transitionable = GetComponent<ITransitionable>();

            m_needLogic.Setup(inventCont);
        }

        private void OnTap(BaseEventData baseEvent)
        {
            // Taps do nothing while the puzzle checker does not allow play.
            if (m_processor.Process())
            {
                if (string.IsNullOrEmpty(m_curInventory))
                {
                    string inventoryId = m_needLogic.CheckSelectedInventory();
                    // An item is taken only when the need logic matches the selection and this
                    // slot knows the id; otherwise the tap changes nothing.
                    if (!string.IsNullOrEmpty(inventoryId) && m_inventoryDict.ContainsKey(inventoryId))
                    {
                        m_curInventory = inventoryId;
                        m_image.sprite = m_textureManager.GetSprite(m_curInventory);   
                        m_transitionable.SetPlay(m_needTransitionId);

                        if (null != m_sfxPlace)
                        {
                            m_sfxPlace.Play();
                        }
                        
                    }
                }
                else
                {
                    // The id was checked against the map when it was placed.
                    if (m_inventoryDict.ContainsKey(m_curInventory))
                    {
                        // Returns the held item to the inventory before the slot is cleared.
                        m_inventoryController.AddInventory(m_inventoryDict[m_curInventory], true);
                        m_transitionable.SetPlay(m_pickTransitionId);
                        m_curInventory = string.Empty;
                        
                        if (null != m_sfxPick)
                        {
                            m_sfxPick.Play();
                        }
                    }  
                }
            }    
        }

        public bool HasSolved()
        {
            // Compares ids, so taking the correct item back out makes the slot unsolved again.
            return m_curInventory == m_correctInventoryId;
        }

        public void ForceSolve()
        {
            
        }
    }
}
