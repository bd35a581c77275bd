using UnityEngine;
using System.Collections.Generic;

namespace Norvelix 
{
    /// <summary>
    /// Remembers the last toggled unit and, after every toggle, tells listeners that unit's new
    /// state.
    /// </summary>
    public class ToggleController {
        public List<IToggleListener> m_toggleListeners = new List<IToggleListener>();
        private IToggleableUnit m_toggledUnit;

        public void AddToggleListener(IToggleListener listener) 
        {
            // Duplicates are ignored, so each listener hears each toggle once.
            if (m_toggleListeners.Contains(listener)) 
            {
                return;
            }

            m_toggleListeners.Add(listener);
        }

        public void AddToggleable(IToggleableUnit toggleable, bool exclusive = false) 
        {

            // Re-tapping the same unit toggles only that unit. In non-exclusive mode the previous
            // unit is never touched.
            if (null != m_toggledUnit 
                && m_toggledUnit != toggleable 
                && exclusive) 
            {
                m_toggledUnit.SetToggle();
            }

            toggleable.SetToggle();
            m_toggledUnit = toggleable;
            // Listeners get the state of the unit just tapped, not the state of the one toggled
            // back.
            OnSetToggle(m_toggledUnit.ToggleFlag());
        }

        private void OnSetToggle(bool flag) {
            for (int i = 0; i < m_toggleListeners.Count; i++) 
            {
                m_toggleListeners[i].OnSetToggle(flag);
            }
        }
    }
}
