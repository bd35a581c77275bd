/*
 * Fades a single line of text in, holds it, then fades it out. It ignores a repeat of the text
 * already showing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Norvelix {
    public class StoryTextView : MonoBehaviour {
        public Text m_text;
        public CanvasGroup m_canvasGroup;
        private string m_curText;
        private const float SHOW_DURATION = 2.5f;
        private const float FADE_DURATION = 0.5f;
        /// <summary>
        /// Used when ShowText gets no color.
        /// </summary>
        private Color DEFAULT_COLOR = new Color(0.8f, 0.4f, 0);

        public void Reset() {
            m_curText = string.Empty;
        }

        /// <summary>
        /// Stopping the tweens and clearing the current text lets the same text show again at once.
        /// </summary>
        public void SetVisible(bool isVisible) {
            m_canvasGroup.DOKill();
            Reset();
            m_canvasGroup.alpha = isVisible ? 1 : 0;
        }

        public void ShowText(string txt, Color? col = null) {            
            // The text counts as current until the fade-out ends, so the same message is ignored
            // for about 3.5 s: 0.5 fade in, 2.5 hold and 0.5 fade out.
            if (string.IsNullOrEmpty(txt) || m_curText == txt) {
                return;
            }
            // Killing running tweens lets a new text replace one mid-fade without an old callback
            // hiding it.
            m_canvasGroup.DOKill();        
            m_curText = txt;
            m_text.text = txt;
            m_text.color = col.HasValue ? col.Value : DEFAULT_COLOR;

            m_canvasGroup.alpha = 0;
            m_canvasGroup.DOFade(1, FADE_DURATION).OnComplete(() => {
                m_canvasGroup.DOFade(0, FADE_DURATION).SetDelay(SHOW_DURATION).OnComplete(() => {
                    Reset();
                });
            });
        }
    }
}
