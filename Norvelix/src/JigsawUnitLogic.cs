/*
 * Keeps the state of one jigsaw piece: its start position and scale, the anchored positions that
 * count as correct, and whether it is locked. A drag start raises the piece above its siblings. A
 * drag end either snaps it to a correct position within 25 units and locks it, or sends it back to
 * its start. Head-start pieces count as solved whatever their position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	public class JigsawUnitLogic
	{
		/// <summary>
		/// Snap radius: a drop at (110,200) is about 14 from a pose at (100,210), so it snaps
		/// there.
		/// </summary>
		const float DISTANCE_MAGNITUDE = 25f;
		const string m_onStartTransitionId = "OnDragStart";
		const string m_onEndTransitionId = "OnDragEnd";
		const string m_onLockedTransitionId = "OnLocked";
		List<Vector2> m_correctPoses;
		DraggableObject m_draggable;
		RectTransform m_rectTransform;
		Vector2 m_initialPos;
		Vector3 m_initialScale;
		ITransitionable m_transitionable;
		bool m_hasPlacedCorrectly;
		bool m_isHeadstart;

		public JigsawUnitLogic(GameObject gameObject, List<Vector2> correctPoses){
			m_correctPoses = new List<Vector2>(correctPoses);
			m_rectTransform = gameObject.GetComponent<RectTransform>();
			// Captured at construction, so a failed drop returns the piece to where it sat at
			// setup.
			m_initialPos = m_rectTransform.anchoredPosition;
			m_initialScale = m_rectTransform.localScale;
			m_transitionable = gameObject.GetComponent<ITransitionable>();
			m_draggable = gameObject.GetComponent<DraggableObject>();
		}

		public bool HasSolved(){
			if(m_isHeadstart){
				return true;
			}
			return m_hasPlacedCorrectly;
		}
		public void ForceSolve(){
			if(!m_hasPlacedCorrectly){
				SetPlacedCorrectly(GetSolvedPos());
			}
		}

		public void SetHeadstartUnit(bool shouldLock){
			m_isHeadstart = true;
			if(shouldLock){
				m_hasPlacedCorrectly = true;
				SetLocked();
			}
		}

		public void SetPlacedCorrectly(Vector2 correctPos){
			m_rectTransform.anchoredPosition = correctPos;
			m_hasPlacedCorrectly = true;
			SetLocked();
			if(null != m_transitionable){
				m_transitionable.SetPlay(m_onLockedTransitionId);
			}
		}

		public void OnDragStart(){
			if(m_hasPlacedCorrectly){
				return;
			}
			m_rectTransform.SetAsLastSibling();
			if(null != m_transitionable){
				m_transitionable.SetPlay(m_onStartTransitionId);
			}
		}
		public bool OnDragEnd(){
			if(m_hasPlacedCorrectly){
				return false;
			}
			Vector2 correctPos = GetCorrectPos();
			if(correctPos != Vector2.zero){
				SetPlacedCorrectly(correctPos);
				return true;
			}else{
				m_rectTransform.anchoredPosition = m_initialPos;
				if(null != m_transitionable){
					m_transitionable.SetPlay(m_onEndTransitionId);
				}
				return true;
			}
		}

		void SetLocked(){
			m_draggable.SetLocked(true);
			m_rectTransform.localScale = m_initialScale;
			// As first sibling, the locked piece is drawn beneath pieces still being dragged.
			m_rectTransform.SetAsFirstSibling();
		}

		/// <summary>
		/// Used by ForceSolve: the first non-zero correct pose, or zero when every pose is zero or
		/// the list is empty.
		/// </summary>
		Vector2 GetSolvedPos(){
			for(int i = 0; i < m_correctPoses.Count; i++){
				if(Vector2.zero != m_correctPoses[i]){
					return m_correctPoses[i];
				}
			}
			return Vector2.zero;
		}
		Vector2 GetCorrectPos(){
			Vector2 correctPos = Vector2.zero;
			// A head-start piece never matches, so if left unlocked every drop sends it back to
			// its start.
			if(!m_isHeadstart){
				for(int i = 0; i < m_correctPoses.Count; i++){
					if(Vector2.Distance(m_rectTransform.anchoredPosition, m_correctPoses[i]) <= DISTANCE_MAGNITUDE ){
						correctPos = m_correctPoses[i];
						break;
					}
				}
			}
			return correctPos;
		}
	}
}
