/*
 * A single language button. SelectLangController calls Setup with itself and a language id, then
 * SetText. A tap reports that id back through OnSetLanguage, and ToggleGlow shows the glow only
 * when the given id matches this button's.
 */
namespace Norvelix
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SelectLangButton : MonoBehaviour
    {
        // Id of the language this button corresponds to.
        private string m_languageId;

        // Text to update.
        public Text m_text;
        public GameObject m_glow;

        // Reference to the main controller class.
        private SelectLangController m_controller;
        private TapController m_tapController;

        public void Setup(SelectLangController controller, string langId) 
        {
            m_controller = controller;
            m_languageId = langId;
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
        }
        public void SetText(string txt)
        {
            m_text.text = txt;
        }
        public void ToggleGlow(string langId)
        {
        	// Each language change calls this on every button, so a previously selected button
        	// turns its glow off.
        	m_glow.SetActive(langId == m_languageId);
        }
        private void OnTap(UnityEngine.EventSystems.BaseEventData baseEvent)
        {
        	m_controller.OnSetLanguage(m_languageId);
        }
    }
}
