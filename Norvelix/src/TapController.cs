using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Norvelix
{
    /// <summary>
    /// Calls the added handlers when its object is tapped. The click that ends a drag is not a tap.
    /// </summary>
    public class TapController
    {
        private EventTrigger m_eventTrigger;

        public TapController(GameObject go)
        {
            m_eventTrigger = go.GetComponent<EventTrigger>();
            if (null == m_eventTrigger)
            {
                m_eventTrigger = go.AddComponent<EventTrigger>();
            }
        }

        public void AddTapEvent(UnityAction<BaseEventData> onTap)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            entry.callback.AddListener((eventData) =>
            {
                if (!((PointerEventData)eventData).dragging)
                {
                    onTap(eventData);
                }
            });
            m_eventTrigger.triggers.Add(entry);
        }
    }
}
