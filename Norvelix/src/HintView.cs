/*
 * Screen that displays the current hint text, taken from its HintController, which Setup must
 * supply before the view appears.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class HintView : MonoBehaviour, IViewListener
    {
        public Text m_hintText;
        private HintController m_hintController;

        public void Setup(HintController hintController)
        {
            m_hintController = hintController;
        }

        #region IViewListener
        public void OnDidAppear()
        {

        }

        public void OnWillAppear()
        {
            // Re-read on every appearance, so a hint removed since the last showing is not shown
            // again.
            m_hintText.text = m_hintController.GetCurHintText();
        }

        public void OnDidDisappear()
        {

        }

        public void OnWillDisappear()
        {

        }
        #endregion
    }
}
