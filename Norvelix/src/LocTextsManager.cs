/*
 * Fills a set of LocText labels from the LocalizationManager. Setup stores the manager, and
 * SetTexts looks up each label's text id in the given language and writes the result, so Setup
 * must come first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class LocText : MonoBehaviour
    {
        public Text m_text;
        public string m_textId;

        public void SetLocText(string txt)
        {
            m_text.text = txt;
        }
    }

    public class LocTextsManager : MonoBehaviour
    {
        private LocalizationManager m_locManager;

        public List<LocText> m_locTexts = new List<LocText>();

        public void Setup(LocalizationManager locManager)
        {
            m_locManager = locManager;
        }

        public void SetTexts(string lang)
        {
            for(int i = 0; i < m_locTexts.Count; ++i)
            {
                m_locTexts[i].SetLocText(m_locManager.GetLocalizedText(lang, m_locTexts[i].m_textId));
            }
        }
    }
}
