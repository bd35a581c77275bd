/*
 * Slide-in inventory panel that spreads items over several bars, shows one bar at a time, and has
 * a log line for item names and a diary icon. The controller calls AddInventory for every item
 * when it rebuilds, and each call places the item in the first bar with room. SetVisible slides
 * the panel, returns it to the first bar and clears the selection. Selection is held both here and
 * in the controller, and ClearSelection resets both together.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace Norvelix
{
    public class InventoryView : UnityEngine.MonoBehaviour
    {
        public RectTransform m_rectTransform;
        public List<InventoryBar> m_inventoryBars;
        public List<GameObject> m_transitionableObjs = new List<GameObject>();
        private List<ITransitionable> m_transitionables = new List<ITransitionable>();
        public InventoryTrigger m_inventoryTrigger;
        public GameObject m_hud;
        public InventoryLog m_inventoryLog;
        public InventoryDiary m_inventoryDiary;

        private InventoryController m_inventoryController;

        private int m_curShownInventoryBar;

        private string m_selectedInventoryId = string.Empty;

        /// <summary>
        /// The shown position, recorded in Init. The hidden position is 177 units below it.
        /// </summary>
        private Vector2 m_initialInventoryPos;

        private LocalizationManager m_locManager;

        public void Init(InventoryController inventoryController, LocalizationManager locManager)
        {
            for(int i = 0; i < m_transitionableObjs.Count; ++i)
            {
                ITransitionable transitionable = m_transitionableObjs[i].GetComponent<ITransitionable>();
                if (transitionable != null)
                    m_transitionables.Add(transitionable);
            }

            // Recorded before the first SetVisible, which works out both positions from it.
            m_initialInventoryPos = m_rectTransform.anchoredPosition;
            
            m_curShownInventoryBar = 0;
            for(int i = 0; i < m_inventoryBars.Count; ++i)
            {
                m_inventoryBars[i].SetIndex(i);

                if (i == m_curShownInventoryBar)
                {
                    m_inventoryBars[i].Show();
                }
                else
                {
                    m_inventoryBars[i].Hide();
                }
            }
            // Must be assigned before SetVisible, which calls back into the controller through
            // ClearSelection and SetShowing.
            m_inventoryController = inventoryController;
            SetVisible(false, true);
            m_inventoryTrigger.Setup(inventoryController);

            m_locManager = locManager;
        }

        public void ShowHud(bool flag)
        {
            m_hud.SetActive(flag);
        }

        public void SetVisible(bool isVisible, bool force = false)
        {
            // For example, a shown position of (0, 40) gives a hidden position of (0, -137).
            Vector2 destPos = isVisible == true ? m_initialInventoryPos : m_initialInventoryPos + new Vector2(0f, -177f);
            if(force == true)
            {
                m_rectTransform.anchoredPosition = destPos;
            }
            else
            {
                m_rectTransform.DOAnchorPos(destPos, 0.5f).SetEase(Ease.OutExpo);
            }    
            
            for(int i = 0; i < m_transitionables.Count; ++i)
            {
                m_transitionables[i].SetPlay(isVisible == true ? "OnShow" : "OnHide");
            }

            ClearSelection();
            // Every show or hide returns the panel to the first bar.
            SwapVisibilityBars(0);

            m_inventoryTrigger.Toggle(isVisible);
            m_inventoryController.SetShowing(isVisible);

            if (isVisible == false)
            {
                // Only when hiding: the diary and the log are reset along with the panel.
                m_inventoryDiary.AnimateInventoryDiary(false);
                m_inventoryLog.SetVisible(false);
            }
        }

        public void SetSelectedInventory(string inventoryId, string textId)
        {
            ClearSelection();
            m_selectedInventoryId = inventoryId;
            m_inventoryController.SetSelectedInventory(inventoryId);
            string localizedText = m_locManager.GetLocalizedText(textId);
            // A text id missing from localization is shown as the raw id instead.
            if(localizedText == LocalizationManager.DEFAULT_LOC_TEXT)
            {
                print(textId + " is not in any of the localized files");
                localizedText = textId;
            }
            m_inventoryLog.ShowLog(localizedText);
        }

        public void ClearSelection()
        {
            foreach (var inventoryBar in m_inventoryBars)
            {
                inventoryBar.ClearSelection();
            }

            m_selectedInventoryId = string.Empty;

            m_inventoryController.SetSelectedInventory(m_selectedInventoryId);
            m_inventoryLog.SetVisible(false);
        }

        private InventoryBar GetAvailableInventoryBar()
        {
            for(int i = 0; i < m_inventoryBars.Count; ++i)
            {
                if (m_inventoryBars[i].IsFull() == false)
                {
                    // The first bar with room becomes the current bar and is shown, and full bars
                    // passed on the way are hidden.
                    m_curShownInventoryBar = i;
                    m_inventoryBars[i].Show();
                    return m_inventoryBars[i];
                }
                else
                {
                    m_inventoryBars[i].Hide();
                }
            }
            // Null when every bar is full; AddInventory then drops the item without an error.
            return null;
        }

        public void RefreshVisibilityInventoryBar()
        {
            if (m_inventoryBars[m_curShownInventoryBar].HasAtLeastOneItem() == false)
            {
                ShowPrevInventoryBar();
            }
        }

        public void AddInventory(Sprite inventorySprite, InventoryUnitData inventoryData, bool isNewEntry = false)
        {
            InventoryBar availableInventoryBar = GetAvailableInventoryBar();
            if (availableInventoryBar)
            {
                availableInventoryBar.AddInventory(inventorySprite, inventoryData, isNewEntry);
                // With isNewEntry false, which is what the controller's rebuild passes, each added
                // item hides the panel and returns it to the first bar.
                SetVisible(isNewEntry);
            }
        }

        public InventoryBar GetInventoryBarByItem(string inventoryId)
        {
            foreach(InventoryBar inventoryBar in m_inventoryBars)
            {
                if(inventoryBar.IsInventoryItemInBar(inventoryId) == true)
                {
                    return inventoryBar;
                }
            }
            return null;
        }

        public void RemoveCurrentSelectedInventory()
        {
            // Only the view's copy of the id is cleared here; the controller resets its own copy.
            m_selectedInventoryId = string.Empty;
        }

        public void RemoveAllInventory()
        {
            for(int i = 0; i < m_inventoryBars.Count;++i)
            {
                m_inventoryBars[i].RemoveAllInventory();
            }
            ClearSelection();
            SetVisible(false);
        }

        public void ShowNextInventoryBar()
        {
            // Moves forward only from a bar that is full and is not the last one.
            if (m_curShownInventoryBar == m_inventoryBars.Count - 1 
                || false == m_inventoryBars[m_curShownInventoryBar].IsFull())
            {                
                return;
            }
            
            // Also requires the next bar to hold at least one item, so an empty bar is never
            // navigated to.
            if (m_inventoryBars[m_curShownInventoryBar+1].HasAtLeastOneItem() == true)
            {
                SwapVisibilityBars(m_curShownInventoryBar + 1);
            }
        }

        public void ShowPrevInventoryBar()
        {
            if(m_curShownInventoryBar <= 0)
            {
                return;
            }

            SwapVisibilityBars(m_curShownInventoryBar - 1);
        }

        private void SwapVisibilityBars(int newShownBar)
        {
            // When the bar is the same, the selection is kept and nothing changes.
            if(m_curShownInventoryBar == newShownBar)
            {
                return;
            }

            // Switching bars drops the selection, so no item on the bar being hidden stays
            // selected.
            ClearSelection();

            m_inventoryBars[m_curShownInventoryBar].Hide();
            m_curShownInventoryBar = newShownBar;
            m_inventoryBars[m_curShownInventoryBar].Show();
        }

        public void OnAddNewDiaryEntry()
        {
            m_inventoryDiary.AnimateInventoryDiary(true);
            // The message fades out by itself, with 2 passed as the auto fade-out duration.
            m_inventoryLog.ShowLog("New Entry", 2f);
        }
    }
}
