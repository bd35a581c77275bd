/*
 * Text line under the inventory that fades in to show a message and can be snapped visible or
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class InventoryLog : UnityEngine.MonoBehaviour
    {
        public Text m_text;
        public CanvasGroup m_canvasGroup;
        private TransitionUtil m_transitionUtil = new TransitionUtil();

        public void ShowLog(string text, float autoFadeOutDuration = 0f)
        {
            m_text.text = text;
            m_transitionUtil.SetFade(m_canvasGroup, new FadeData(1f, new TweenData(0.5f)));
            // Zero, the default, leaves the message on screen until something else hides it.
            if(autoFadeOutDuration > 0f)
            {
                m_transitionUtil.SetFade(m_canvasGroup, new FadeData(0f, new TweenData(0.5f, autoFadeOutDuration)));
            }
        }

        public void SetVisible(bool flag)
        {
            // Stops any fade in progress so it cannot override the snapped alpha.
            m_transitionUtil.Stop(m_canvasGroup);
            m_canvasGroup.alpha = flag == true ? 1f : 0f;
        }
    }
}
