/*
 * Builds the language selection list and applies a chosen language. Setup fetches the persisted
 * settings, creates one button per entry in GameConstants.LOCALIZED_LANGUAGES, then applies the
 * saved language so the matching button glows. OnSetLanguage, reached from Setup or a button tap,
 * writes the id into SettingsData, updates every button's glow and notifies listeners.
 */
namespace Norvelix
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class SelectLangController : MonoBehaviour
    {
        // Button prefab with the little helper button controller class
        // attached to it.
        public GameObject LanguageButtonPrefab;
        public LayoutGroup LanguageButtonLayout;

        private GamePersisters m_persisters;
        private List<SelectLangButton> m_langButtons = new List<SelectLangButton>();
        private List<ISelectLangListener> m_listeners = new List<ISelectLangListener>();

        public void Setup(GameEngine gameEngine) 
        {
        	m_persisters = gameEngine.GetSystem<GamePersisters>();
            PopulateLanguageButtons();
            // Only listeners already added receive this initial call.
            OnSetLanguage(m_persisters.GetData<SettingsData>().Lang);
        }
        /// <summary>
        /// Populates the language buttons with the languages and strings needed.
        /// </summary>
        private void PopulateLanguageButtons()
        {
            // Each entry's key names the button and indexes LOCALIZED_STRINGS for its label, while
            // its value is the language id stored in settings; a key missing from
            // LOCALIZED_STRINGS throws KeyNotFoundException.
            foreach (KeyValuePair<string, string> langPair in GameConstants.LOCALIZED_LANGUAGES) {
                var button = Instantiate(LanguageButtonPrefab);
                button.name = "button_" + langPair.Key;
                button.transform.SetParent(LanguageButtonLayout.transform, false);
                SelectLangButton langButton = button.GetComponent<SelectLangButton>();
                // Prefab copies lacking SelectLangButton are still placed in the layout but are
                // neither tracked nor wired.
                if (langButton)
                {
                    langButton.Setup(this, langPair.Value);
                    langButton.SetText(GameConstants.LOCALIZED_STRINGS[langPair.Key]);
                    m_langButtons.Add(langButton);
                }
            }
        }

        public void AddListener(ISelectLangListener listener) {
            // No duplicate check is made, so a listener added twice is notified twice.
            m_listeners.Add(listener);
        }
        public void OnSetLanguage(string langId)
        {
            m_persisters.GetData<SettingsData>().Lang = langId;
            for (int i = 0; i < m_langButtons.Count; i++) {
                m_langButtons[i].ToggleGlow(langId);
            }
            for (int i = 0; i < m_listeners.Count; i++) {
                m_listeners[i].OnChangeLang(langId);
            }
        }
    }
}
