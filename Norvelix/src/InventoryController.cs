/*
 * Keeps the player's carried items in the persisted InventoryData and mirrors them in the
 * InventoryView. InitGameController stores the engine, and StartGameController must run after it.
 * StartGameController fetches the texture, persistence, localization and audio systems and fills
 * the view from the saved data. Every add or remove edits the saved list first and then rebuilds
 * the whole view from it. Listeners are told about added items and about wrong item uses.
 * MatchSelectedInventory tests the selected item id, which the view writes, against what a caller
 * will accept, and removes the item on a match unless told not to.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Norvelix
{
    /// <summary>
    /// Sent to each listener after an item is added. m_isNew carries the isNewInventory flag that
    /// was passed to AddInventory.
    /// </summary>
    public struct AddInventoryEvent
    {
        public string m_inventoryId;
        public string m_textId;
        public bool m_isNew;
        public AddInventoryEvent(string id, string textId, bool isNew)
        {
            m_inventoryId = id;
            m_textId = textId;
            m_isNew = isNew;
        }
    }
    public class InventoryController : UnityEngine.MonoBehaviour, IGameController
    {
        public InventoryView m_inventoryView;
        private GameEngine m_engine;
        private TextureManager m_textureManager;
        private GamePersisters m_persisters;
        private InventoryData m_inventoryData;
        /// <summary>
        /// Empty when nothing is selected. The view resets it through SetSelectedInventory whenever
        /// it clears its own selection.
        /// </summary>
        private string m_curSelectedInventory;
        private List<IInventoryListener> m_inventoryListeners = new List<IInventoryListener>();

        public SfxComponent m_sfxShowInventory;
        public SfxComponent m_sfxAddNewNote;

        private bool m_isShowing;

        public void InitGameController(IGameStarter gameStarter)
        {
            m_engine = gameStarter.GetGameEngine();
        }

        public void StartGameController()
        {
            m_textureManager = m_engine.GetSystem<TextureManager>();
            m_persisters = m_engine.GetSystem<GamePersisters>();
            m_inventoryData = m_persisters.GetData<InventoryData>();
            m_inventoryView.Init(this, m_engine.GetSystem<LocalizationManager>());

            // Fills the view straight from the loaded list, without the clearing step that
            // UpdateInventories does.
            for (int i = 0; i < m_inventoryData.m_inventories.Count; ++i)
            {
                UnityEngine.Sprite sprite = m_textureManager.GetSprite(m_inventoryData.m_inventories[i].m_spriteName);
                m_inventoryView.AddInventory(sprite, m_inventoryData.m_inventories[i]);
            }            

            if (GameConstants.IS_DEBUG_MODE == true)
            {
                // The Contains check in AddInventory stops this from being added twice when an
                // entry with identical fields is already in the saved list.
                AddInventory(new InventoryUnitData("invent_ornateglass", "ornate_glass", "ornate_glass"));
            }

            AudioManager audioManager = m_engine.GetSystem<AudioManager>();
            if (null != m_sfxShowInventory)
            {
                m_sfxShowInventory.Setup(audioManager);
            }
            if (null != m_sfxAddNewNote)
            {
                m_sfxAddNewNote.Setup(audioManager);
            }
        }

        public void ShowHud(bool flag)
        {
            m_inventoryView.ShowHud(flag);
        }

        public bool ToggleInventory()
        {
            // Flips the stored flag; the view's SetVisible then writes the same value back through
            // SetShowing.
            m_isShowing = !m_isShowing;
            m_inventoryView.SetVisible(m_isShowing);
            if (null != m_sfxShowInventory)
            {
                m_sfxShowInventory.Play();
            }
            return m_isShowing;
        }

        public void SetShowing(bool isShowing)
        {
            m_isShowing = isShowing;
        }

        public void ShowInventory(bool flag, bool shouldForce = false)
        {
            m_isShowing = flag;
            m_inventoryView.SetVisible(flag, shouldForce);
        }

        public void OnAddNewDiary()
        {
            if (null != m_sfxAddNewNote)
            {
                m_sfxAddNewNote.Play();
            }
            ShowInventory(true);
            m_inventoryView.OnAddNewDiaryEntry();
        }

        public void RemoveSelectedInventory()
        {
            RemoveInventory(m_curSelectedInventory);
            // RemoveInventory has already rebuilt the view, and the view's ClearSelection empties
            // the selection too. This line also covers the case where nothing was removed.
            m_curSelectedInventory = string.Empty;
            m_inventoryView.RemoveCurrentSelectedInventory();
        }

        public void RemoveAll()
        {
            m_inventoryData.m_inventories.Clear();
            UpdateInventories();
        }

        public void RemoveInventory(string inventoryId)
        {
            List<InventoryUnitData> inventories = m_inventoryData.m_inventories;
            // Only the first entry with this id is removed, and the view is rebuilt even when
            // nothing matched.
            int foundIdx = inventories.FindIndex(data => data.m_inventoryId == inventoryId);
            if (foundIdx != -1)
            {
                inventories.RemoveAt(foundIdx);
            }
            UpdateInventories();
        }

        public void AddInventory(InventoryUnitData inventoryData, bool isNewInventory = false)
        {
            // Struct equality compares every field, so an entry with the same id but a different
            // sprite, size or text id is still added.
            if(m_inventoryData.m_inventories.Contains(inventoryData))
            {
                return;
            }

            m_inventoryData.m_inventories.Add(inventoryData);
            UpdateInventories();

            if (isNewInventory == true)
            {
                // Comes after the rebuild, because each re-added item slides the view hidden; this
                // shows it again for a new pickup.
                m_inventoryView.SetVisible(true);
            }

            for (int i = 0; i < m_inventoryListeners.Count; ++i)
            {
                m_inventoryListeners[i].OnAddInventory(new AddInventoryEvent(inventoryData.m_inventoryId, inventoryData.m_textId, isNewInventory));
            }
        }

        private void UpdateInventories()
        {
            // Empties every bar and re-adds the items in list order, so the bar each item lands in
            // follows the list order.
            m_inventoryView.RemoveAllInventory();
            for (int i = 0; i < m_inventoryData.m_inventories.Count; ++i)
            {
                UnityEngine.Sprite sprite = m_textureManager.GetSprite(m_inventoryData.m_inventories[i].m_spriteName);
                m_inventoryView.AddInventory(sprite, m_inventoryData.m_inventories[i]);
            }
        }

        public ReadOnlyCollection<InventoryUnitData> GetInventories()
        {
            return m_inventoryData.m_inventories.AsReadOnly();
        }

        public string GetSelectedInventory()
        {
            return m_curSelectedInventory;
        }

        public void SetSelectedInventory(string selectedInventory)
        {
            m_curSelectedInventory = selectedInventory;
        }

        private string GetExceptionalNotifId(List<ExceptionalNeedInventory> exceptionalInventories)
        {
            // The last matching entry wins. The result is empty when the selected item has no
            // special message.
            string result = string.Empty;

            for (var i = 0; i < exceptionalInventories.Count; ++i)
            {
                if (exceptionalInventories[i].m_inventoryId == m_curSelectedInventory)
                {
                    result = exceptionalInventories[i].m_incorrectNotifId;
                }
            }
            return result;
        }

        public string MatchSelectedInventory(List<string> candidateInventories, List<ExceptionalNeedInventory> exceptionalInventories, bool dontRemoveInventory = false)
        {
            // With no selection, the call returns empty and listeners are not told about a wrong
            // item.
            if (String.IsNullOrEmpty(m_curSelectedInventory) == true)
            {
                return String.Empty;
            }

            string foundInventory = String.Empty;
            for (var i = 0; i < candidateInventories.Count; ++i)
            {
                if (candidateInventories[i] == m_curSelectedInventory)
                {
                    if (dontRemoveInventory == false)
                    {
                        // This rebuilds the view, which clears m_curSelectedInventory, so later
                        // candidates can no longer match.
                        RemoveSelectedInventory();
                    }
                    foundInventory = candidateInventories[i];
                }
            }

            // On no match, each listener gets the notification id for the selected item, or empty
            // if it has none.
            if (String.IsNullOrEmpty(foundInventory) == true)
            {
                for (var i = 0; i < m_inventoryListeners.Count; ++i)
                {
                    m_inventoryListeners[i].OnWrongInventory(GetExceptionalNotifId(exceptionalInventories));
                }
            }

            return foundInventory;
        }

        public void AddInventoryListener(IInventoryListener inventoryListener)
        {
            m_inventoryListeners.Add(inventoryListener);
        }

        public bool RemoveInventoryListener(IInventoryListener inventoryListener)
        {
            return m_inventoryListeners.Remove(inventoryListener);
        }
    }
}
