/*
 * Unity's event system calls OnBeginDrag, then OnDrag for each move, then OnEndDrag. The
 * m_isDragging flag ties the three together. A drag that began while the object was locked moves
 * nothing and sends no end, even if the object is unlocked midway through. Each listener gets the
 * screen position of the pointer, not the new anchoredPosition.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Norvelix
{
    /// <summary>
    /// Moves this RectTransform with the pointer along its axis and tells every IDragListener on
    /// this object; a locked object ignores drags.
    /// </summary>
    public class DraggableObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public DragAxis m_dragAxis = DragAxis.Both;
        private bool m_isLocked;
        /// <summary>
        /// Set only by a begin that got past the lock check, so OnDrag and OnEndDrag act only on
        /// drags this object accepted.
        /// </summary>
        private bool m_isDragging;

        public bool IsDragging
        {
            get { return m_isDragging; }
        }

        public void SetLocked(bool flag)
        {
            m_isLocked = flag;
        }

        /// <summary>
        /// 0 horizontal, 1 vertical, 2 both.
        /// </summary>
        public int GetAxisInt()
        {
            return (int)m_dragAxis;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_isLocked)
            {
                return;
            }
            m_isDragging = true;
            foreach (IDragListener listener in GetComponents<IDragListener>())
            {
                listener.OnDragStart(eventData.position);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_isLocked || !m_isDragging)
            {
                return;
            }

            // The pointer's move, taken into the parent's space, where anchoredPosition lives.
            Vector2 delta = eventData.delta;
            Transform parent = transform.parent;
            // With no parent, the raw screen delta is used unchanged.
            if (null != parent)
            {
                // The previous pointer point is the current position minus the delta. Both points
                // go into parent space, so the parent's scale applies: with a world scale of 2, a
                // 10-unit pointer move becomes 5.
                Vector3 from = parent.InverseTransformPoint(eventData.position - eventData.delta);
                Vector3 to = parent.InverseTransformPoint(eventData.position);
                delta = new Vector2(to.x - from.x, to.y - from.y);
            }
            // DragAxis.Both keeps both components.
            if (m_dragAxis == DragAxis.Horizontal)
            {
                delta.y = 0f;
            }
            else if (m_dragAxis == DragAxis.Vertical)
            {
                delta.x = 0f;
            }

            RectTransform rectTransform = (RectTransform)transform;
            rectTransform.anchoredPosition += delta;

            // Listeners run after the move, so they already see the updated anchoredPosition.
            foreach (IDragListener listener in GetComponents<IDragListener>())
            {
                listener.OnDrag(eventData.position);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // The lock is not checked here, so listeners still get OnDragEnd for a drag that was
            // locked partway through.
            if (!m_isDragging)
            {
                return;
            }
            m_isDragging = false;
            foreach (IDragListener listener in GetComponents<IDragListener>())
            {
                listener.OnDragEnd(eventData.position);
            }
        }
    }
}
