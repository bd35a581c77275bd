/*
 * Plays an "on" or "off" transition on a set of objects whenever a ToggleController reports a
 * toggle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix 
{
    public class ToggleListener : MonoBehaviour, IToggleListener {
        public string m_toggleOnId;
        public string m_toggleOffId;
        public List<GameObject> m_transitionableObjs = new List<GameObject>();

        private List<ITransitionable> m_transitionables = new List<ITransitionable>();

        #region IToggleListener implementation
        
        public void SetupToggleListener ()
        {
            // Objects without an ITransitionable are skipped. SetupToggleListener runs once, from
            // PuzzleToggleable.Init.
            for (int i = 0; i < m_transitionableObjs.Count; i++) 
            {
                ITransitionable transitionable = m_transitionableObjs[i].GetComponent<ITransitionable>();
                if (null != transitionable) 
                {
                    m_transitionables.Add(transitionable);
                }
            }
        }

        public void OnSetToggle (bool isOn)
        {
            for (int i = 0; i < m_transitionables.Count; i++) 
            {
                m_transitionables[i].SetPlay(isOn ? m_toggleOnId : m_toggleOffId);
            }
        }

		#endregion
    }
}
