using UnityEngine;
using System.Collections.Generic;

namespace Norvelix 
{
    /// <summary>
    /// Remembers the last toggled unit and, after every toggle, tells listeners that unit's new
    /// state. It also keeps the tapped units in tap order as a selection, until Clear.
    /// </summary>
    public class ToggleController {
        public List<IToggleListener> m_toggleListeners = new List<IToggleListener>();
        private IToggleableUnit m_toggledUnit;
        private List<IToggleableUnit> m_toggleables = new List<IToggleableUnit>();

        public void AddToggleListener(IToggleListener listener) 
        {
            // Duplicates are ignored, so each listener hears each toggle once.
            if (m_toggleListeners.Contains(listener)) 
            {
                return;
            }

            m_toggleListeners.Add(listener);
        }

        /// <summary>
        /// Returns false when the unit was already in the selection; it is still toggled, and added
        /// again as the pair's second pick, so the caller's pair handling clears it unselected.
        /// </summary>
        public bool AddToggleable(IToggleableUnit toggleable, bool exclusive = false) 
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

            bool isNew = !m_toggleables.Contains(toggleable);
            m_toggleables.Add(toggleable);
            return isNew;
        }

        public List<IToggleableUnit> GetToggleables()
        {
            return m_toggleables;
        }

        public bool Contains(IToggleableUnit toggleable)
        {
            return m_toggleables.Contains(toggleable);
        }

        /// <summary>
        /// Toggles back the selected units that are still on, then forgets the selection and the
        /// last toggled unit.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < m_toggleables.Count; i++)
            {
                if (m_toggleables[i].ToggleFlag())
                {
                    m_toggleables[i].SetToggle();
                }
            }
            m_toggleables.Clear();
            m_toggledUnit = null;
        }

        private void OnSetToggle(bool isOn) {
            for (int i = 0; i < m_toggleListeners.Count; i++) 
            {
                m_toggleListeners[i].OnSetToggle(isOn);
            }
        }
    }
}
