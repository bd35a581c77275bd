/*
 * One diary page object: Show activates it and plays its "OnShowDiary" transition, Hide
 * deactivates it, and IsPlaying reports whether a transition is still running.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class DiaryUnitView : MonoBehaviour
    {
        public string m_id;
        private ITransitionable m_transitionable;

        /// <summary>
        /// Must be called before Show or IsPlaying, which use the cached transitionable.
        /// </summary>
        public void Setup()
        {
            m_transitionable = GetComponent<ITransitionable>();
        }

        public void Show()
        {
            gameObject.SetActive(true);
            m_transitionable.SetPlay("OnShowDiary");
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool IsPlaying()
        {
            return m_transitionable.IsPlayingAny();
        }
    }
}
