/*
 * Tracks progress through stages, each needing a number of correct segments taken from its
 * processor's batch or rotate-condition count, plus a shared try budget. Callers report each step
 * with CheckSegment, and every outcome is broadcast to all listeners as a PuzzleProgressEvent.
 * Both constructors send OnInitProgress to each listener before any step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	public class PuzzleProgressChecker : IPuzzleProgressChecker
	{
		int m_maxTries;
		int m_curTries;
		int m_curSegment;
		List<int> m_segments = new List<int>();
		int m_maxStage;
		int m_curStage;
		List<IPuzzleProgressListener> m_listeners;

		public PuzzleProgressChecker(List<MatchingProcessor> processors, int tries, List<IPuzzleProgressListener> listeners){
			m_maxStage = processors.Count;
			for(int i = 0; i < m_maxStage; i++){
				m_segments.Add(processors[i].m_batch.m_values.Count);
			}
			m_maxTries = tries;
			m_listeners = new List<IPuzzleProgressListener>(listeners);
			foreach(IPuzzleProgressListener listener in m_listeners){
				listener.OnInitProgress(m_maxStage, m_maxTries);
			}
		}
		public PuzzleProgressChecker(List<RotateSwipeProcessor> processors, int tries, List<IPuzzleProgressListener> listeners){
			m_maxStage = processors.Count;
			for(int i = 0; i < m_maxStage; i++){
				m_segments.Add(processors[i].m_rotateConditions.Count);
			}
			m_maxTries = tries;
			m_listeners = new List<IPuzzleProgressListener>(listeners);
			foreach(IPuzzleProgressListener listener in m_listeners){
				listener.OnInitProgress(m_maxStage, m_maxTries);
			}
		}

		public void AddProgressListener(IPuzzleProgressListener listener){
			m_listeners.Add(listener);
		}

		public int GetCurStage(){
			return m_curStage;
		}
		public int GetTriesLeft(){
			return m_maxTries - m_curTries;
		}

		public void CheckSegment(bool shouldNext, bool shouldResetStage, bool shouldResetSegment){
			bool isNewStage = false;
			if(shouldNext){
				m_curSegment++;
				// Example with segments {2,3}: two correct steps reach 2 on stage 0 and move to
				// stage 1; with no segments the stage never advances.
				if(m_segments.Count > 0 && m_curSegment >= m_segments[m_curStage]){
					if(!shouldResetSegment){
						m_curTries = 0;
					}
					SetNextStage();
					isNewStage = true;
				}
			}else{
				// With maxTries 3 the third failure resets; earlier failures only count, clearing
				// the segment if asked.
				if(CheckTriesExceed()){
					// ResetStage tells the listeners itself.
					ResetStage(shouldResetStage);
					return;
				}else if(shouldResetSegment){
					m_curSegment = 0;
				}
			}
			BroadcastProgress(isNewStage, shouldNext);
		}
		public void ResetStage(bool shouldResetStage){
			if(shouldResetStage){
				m_curStage = 0;
			}
			m_curSegment = m_curTries = 0;
			BroadcastProgress(false, false);
		}

		void BroadcastProgress(bool isNewStage, bool shouldNext){
			foreach(IPuzzleProgressListener listener in m_listeners){
				listener.OnProgress(new PuzzleProgressEvent(isNewStage, shouldNext, m_curStage, m_curSegment, m_maxTries - m_curTries, m_curStage == m_maxStage));
			}
		}

		bool CheckTriesExceed(){
			// A non-positive limit means unlimited tries, and the counter stays at 0.
			if(m_maxTries > 0){
				m_curTries++;
				return m_curTries >= m_maxTries;
			}
			return false;
		}

		void SetNextStage(){
			m_curStage++;
			// Past the last stage the segment is left as is, and the broadcast then reports the
			// last stage as reached.
			if(m_curStage < m_maxStage){
				m_curSegment = 0;
			}
		}
	}
}
