/*
 * On Start, fills m_text once with the localized string for m_textId in the current settings
 * language, so later language changes do not update it.
 */
namespace Norvelix
{
    using UnityEngine;
    using UnityEngine.UI;

    public class StaticLocText : MonoBehaviour
    {
        public Text m_text;
        public string m_textId;

        void Start()
        {
            LocalizationManager locManager = GameEngine.Instance.GetSystem<LocalizationManager>();
            if (locManager != null) {
                m_text.text = locManager.GetLocalizedText(m_textId);
            }
        }
    }
}
