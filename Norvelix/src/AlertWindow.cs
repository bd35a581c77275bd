using System;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    /// <summary>
    /// A yes/no alert with a localized message. Each setter says whether its button closes the
    /// window; Yes may also run a callback.
    /// </summary>
    public class AlertWindow : MonoBehaviour
    {
        public Text m_text;
        public Button m_yesButton;
        public Button m_noButton;

        private LocalizationManager m_locManager;
        private bool m_closeOnYes;
        private bool m_closeOnNo;
        private Action m_onYes;

        /// <summary>
        /// Wires the buttons once and hides the window.
        /// </summary>
        public void Setup(LocalizationManager locManager)
        {
            m_locManager = locManager;
            m_yesButton.onClick.AddListener(OnYes);
            m_noButton.onClick.AddListener(OnNo);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the text of textId and forgets the settings of any earlier alert.
        /// </summary>
        public AlertWindow ShowLocalizedAlert(string textId)
        {
            m_text.text = m_locManager.GetLocalizedText(textId);
            m_onYes = null;
            m_closeOnYes = false;
            m_closeOnNo = false;
            gameObject.SetActive(true);
            return this;
        }

        public AlertWindow SetCallbackYes(bool shouldClose, Action callback)
        {
            m_closeOnYes = shouldClose;
            m_onYes = callback;
            return this;
        }

        public AlertWindow SetCallbackNo(bool shouldClose)
        {
            m_closeOnNo = shouldClose;
            return this;
        }

        /// <summary>
        /// Closes before the callback runs, so a callback may show a new alert.
        /// </summary>
        void OnYes()
        {
            if (m_closeOnYes)
            {
                gameObject.SetActive(false);
            }
            if (m_onYes != null)
            {
                m_onYes();
            }
        }

        void OnNo()
        {
            if (m_closeOnNo)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
