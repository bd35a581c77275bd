/*
 * Holds a selected flag, starting false, and plays OnSelect or OnUnselect on the object's
 * ITransitionable each time the flag is set. The transitionable is optional.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Norvelix {
    public class ToggleableLogic {
        public bool IsSelected { get; private set; }
        private ITransitionable m_transitionable;

        private readonly string m_onSelectTransitionId = "OnSelect";
        private readonly string m_onUnselectTransitionId = "OnUnselect";

        public ToggleableLogic(GameObject gameObject) {
            m_transitionable = gameObject.GetComponent<ITransitionable>();
        }

        public void SetToggle() {
            IsSelected = !IsSelected;
            if (null != m_transitionable)
            {
                m_transitionable.SetPlay(IsSelected ? m_onSelectTransitionId : m_onUnselectTransitionId);
            }
        }

        /// <summary>
        /// Plays the transition even when the flag doesn't change.
        /// </summary>
        public void SetSelected(bool flag) {            
            IsSelected = flag;
            if (null != m_transitionable)
            {
                m_transitionable.SetPlay(IsSelected ? m_onSelectTransitionId : m_onUnselectTransitionId);
            }
        }   

    }
}
