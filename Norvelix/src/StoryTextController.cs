/*
 * Shows short localized story messages: a notice for newly picked inventory items, a message for
 * wrong items, and story text on request. It registers as an inventory listener during controller
 * initialization.
 */
using UnityEngine;

namespace Norvelix {
    public class StoryTextController : MonoBehaviour, IGameController, IInventoryListener {
        public StoryTextView m_storyTextView;
        public string[] m_incorrectNotifIds;

        private LocalizationManager m_localizationManager;
        private GamePersisters m_persisters;
        private SettingsData m_settingsData;

        public void InitGameController(IGameStarter gameStarter) {
            gameStarter.GetController<InventoryController>().AddInventoryListener(this);
            m_localizationManager = gameStarter.GetGameEngine().GetSystem<LocalizationManager>();
            // Settings are read on each message, so a language change applies to the next text.
            m_persisters = gameStarter.GetGameEngine().GetSystem<GamePersisters>();
            m_settingsData = m_persisters.GetData<SettingsData>();
            m_storyTextView.SetVisible(false);
        }

        public void StartGameController() {

        }

        private void ShowRandomIncorrectInventory() {
            System.Random random = new System.Random();
            // The upper bound is exclusive. With 3 ids the index is 0, 1 or 2, so the array needs
            // at least one entry.
            int idx = random.Next(0, m_incorrectNotifIds.Length);
            m_storyTextView.ShowText(m_localizationManager.GetLocalizedText(m_settingsData.Lang, m_incorrectNotifIds[idx]));
        }

        #region implemented interfaces
        public void OnAddInventory (AddInventoryEvent ev)
        {
            // Picking up an item that isn't new shows nothing.
            if (ev.m_isNew) {
                string curLang = m_settingsData.Lang;
                string pickPrefix = m_localizationManager.GetLocalizedText(curLang, "pick_inventory_prefix");
                string invText = m_localizationManager.GetLocalizedText(curLang, ev.m_textId);
                m_storyTextView.ShowText(pickPrefix + invText, ColorExt.HexToColor("3498db"));
            }
        }

        public void OnWrongInventory (string incorrectNotifId)
		{
            // An empty id picks a random message from m_incorrectNotifIds.
            if (string.IsNullOrEmpty(incorrectNotifId)) {
                ShowRandomIncorrectInventory();
            
            } else {
                m_storyTextView.ShowText(m_localizationManager.GetLocalizedText(m_settingsData.Lang, incorrectNotifId));
            }
		}

        #endregion

        public void ShowStoryText(string txtId) {
            m_storyTextView.ShowText(m_localizationManager.GetLocalizedText(m_settingsData.Lang, txtId));
        }

    }
}
