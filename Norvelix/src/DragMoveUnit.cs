/*
 * A draggable UI piece that counts as solved when it is released within m_offset of m_desiredPos.
 * Setup stores the owning PuzzleDragMove and prepares every listener found on the listed objects.
 * After that, each HasSolved call pushes its result to those listeners. OnDrag clamps the dragged
 * axis between the two limits.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{
	[RequireComponent(typeof(DraggableObject))]
	public class DragMoveUnit : MonoBehaviour, IDragListener, IPuzzleSolveCondition
	{
		public List<GameObject> m_dragListenerObjs = new List<GameObject>();
		public RectTransform m_rectTransform;
		public Vector2 m_desiredPos;
		public float m_offset;

		public Vector2 m_leftLimit;
		public Vector2 m_rightLimit;

		public DraggableObject m_draggableObject;

		private PuzzleDragMove m_processor;
		private List<IDragMoveListener> m_dragListeners = new List<IDragMoveListener>();

		public void Setup(PuzzleDragMove processor, GameEngine gameEngine) 
		{
			m_processor = processor;

			for (int i = 0; i < m_dragListenerObjs.Count; i++)
			{
				IDragMoveListener dragListener = m_dragListenerObjs[i].GetComponent<IDragMoveListener>();
				if (dragListener != null)
				{
					dragListener.SetupDragMoveListener(gameEngine);
					m_dragListeners.Add(dragListener);
				}	
			}
		}

		public void SetLocked(bool flag) 
		{
			m_draggableObject.SetLocked(flag);
		}

		public bool HasSolved() 
		{
			// While the piece is held or dragging is not allowed, it reports unsolved and leaves
			// listeners untouched.
			if (m_draggableObject.IsDragging || !m_processor.CanDrag())
				return false;

			// Example: position (10,0), target (12,0) and offset 3 give distance 2, so the piece
			// is solved.
			bool hasSolved = Vector2.Distance(m_rectTransform.anchoredPosition, m_desiredPos) <= m_offset;

			for (int i = 0; i < m_dragListeners.Count; i++)
			{
				m_dragListeners[i].HasDragMoveSolved(hasSolved);
			}

			return hasSolved;
		}

		public void ForceSolve() 
		{

		}

		public void OnDrag(Vector2 dragPos)
		{
			int idx = m_draggableObject.GetAxisInt();

			// Clamping applies only to a single-axis drag, and idx indexes the Vector2 components
			// (0 is x, 1 is y).
			if (idx != (int)DragAxis.Both)
			{
				Vector2 pos = m_rectTransform.anchoredPosition;

				if (pos[idx] < m_leftLimit[idx])
				{
					pos[idx] = m_leftLimit[idx];
				}

				if (pos[idx] > m_rightLimit[idx])
				{
					pos[idx] = m_rightLimit[idx];
				}
				m_rectTransform.anchoredPosition = pos;
			}
		}

		public void OnDragStart(Vector2 dragPos)
		{
			m_processor.OnDrag();
		}

		public void OnDragEnd(Vector2 dragPos)
		{

		}
	}
}
