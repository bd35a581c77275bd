/*
 * Connects drag events on a draggable piece to a JigsawUnitLogic created in Setup, and exposes its
 * solved state as a puzzle condition; Setup must run before any drag event arrives.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	[RequireComponent(typeof(DraggableObject))]
	public class JigsawUnit : MonoBehaviour, IDragListener, IPuzzleSolveCondition, IPuzzleJigsawUnit
	{
		public bool m_isHeadStart;
		public List<Vector2> m_correctPoses = new List<Vector2>();
		JigsawUnitLogic m_logic;
		PuzzleJigsaw m_processor;

		public void Setup(PuzzleJigsaw processor, bool shouldLockIfHeadStart){
			m_processor = processor;
			m_logic = new JigsawUnitLogic(gameObject, m_correctPoses);
			if(m_isHeadStart){
				m_logic.SetHeadstartUnit(shouldLockIfHeadStart);
			}
		}

		public bool HasSolved(){
			return m_logic.HasSolved();
		}
		public void ForceSolve(){
			m_logic.ForceSolve();
		}
		public void OnDrag(Vector2 dragPosition){

		}
		public void OnDragStart(Vector2 dragPosition){
			m_logic.OnDragStart();
		}
		public void OnDragEnd(Vector2 dragPosition){
			// The logic reports a handled drop with true, and the puzzle then plays its sound if
			// play is allowed.
			if(m_logic.OnDragEnd()){
				m_processor.Process();
			}
		}
	}
}
