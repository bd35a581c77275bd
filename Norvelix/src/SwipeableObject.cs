/*
 * Unity event-system pointer and drag callbacks set two flags and pass each swipe phase to every
 * ISwipeListener on the object: start on drag begin, swiping on each move, and end on drag end.
 * While the pointer is pressed and no drag is running, each frame sends a hold. Movement is always
 * measured from the press position, so each SwipeMovement holds the whole swipe so far, not the
 * last step. Listeners are looked up on each call, so ones added or removed at runtime take effect
 * at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Norvelix
{
    /// <summary>
    /// Turns drags on this object into swipes for every ISwipeListener on it. deltaPos is the
    /// pointer relative to this object's pivot, in world (screen) space.
    /// </summary>
    public class SwipeableObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private bool m_isPressed;
        /// <summary>
        /// True from OnBeginDrag until OnEndDrag; while it is set, Update sends no hold events.
        /// </summary>
        private bool m_isSwiping;

        public void OnPointerDown(PointerEventData eventData)
        {
            m_isPressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            m_isPressed = false;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_isSwiping = true;
            SwipeMovement movement = GetMovement(eventData);
            Vector2 deltaPos = GetDeltaPos(eventData);
            foreach (ISwipeListener listener in GetComponents<ISwipeListener>())
            {
                listener.OnStartSwipe(movement, deltaPos);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            SwipeMovement movement = GetMovement(eventData);
            Vector2 deltaPos = GetDeltaPos(eventData);
            foreach (ISwipeListener listener in GetComponents<ISwipeListener>())
            {
                listener.OnSwiping(movement, deltaPos);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            m_isSwiping = false;
            SwipeMovement movement = GetMovement(eventData);
            foreach (ISwipeListener listener in GetComponents<ISwipeListener>())
            {
                listener.OnEndSwipe(movement);
            }
        }

        void Update()
        {
            // A press that has not started a swipe is a hold.
            if (m_isPressed && !m_isSwiping)
            {
                // A hold carries zero movement, so its axes read as horizontal +1 and vertical 0.
                SwipeMovement movement = new SwipeMovement(Vector2.zero);
                foreach (ISwipeListener listener in GetComponents<ISwipeListener>())
                {
                    listener.OnHoldSwipe(movement);
                }
            }
        }

        private SwipeMovement GetMovement(PointerEventData eventData)
        {
            // Example: a press at (100,200) with the pointer now at (160,190) gives a delta of
            // (60,-10), which reads as horizontal +1 and vertical 0.
            return new SwipeMovement(eventData.position - eventData.pressPosition);
        }

        private Vector2 GetDeltaPos(PointerEventData eventData)
        {
            // Only x and y of the world position are used, and z is dropped.
            return eventData.position - new Vector2(transform.position.x, transform.position.y);
        }
    }
}
