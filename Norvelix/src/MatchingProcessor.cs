/*
 * Runs one matching round: tapped units are toggled on, and once as many are toggled as the batch
 * holds values, the round is judged by whether every value's index was tapped. Each tap is
 * reported to the shared progress checker as a step, so rounds feed its segment and stage counts.
 * Setup must run before any tap.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	public class MatchingProcessor: MonoBehaviour
	{
		public List<MatchingUnit> m_units = new List<MatchingUnit>();
		public BatchData m_batch;
		List<int> m_curValues;
		IPuzzleChecker m_puzzleChecker;
		IPuzzleProgressChecker m_progressChecker;
		PuzzleEntity m_puzzleEntity;
		ToggleController m_toggleController;
		public SfxComponent m_sfxCorrect;
		public SfxComponent m_sfxIncorrect;
		public bool m_resetSegmentOnWrong = true;

		void InitUnits(){
			if(0 == m_units.Count){
				m_units = new List<MatchingUnit>(GetComponentsInChildren<MatchingUnit>());
			}
			for(int i = 0; i < m_units.Count; i++){
				m_units[i].Setup(this, i, m_puzzleEntity);
			}
		}

		public void Setup(IPuzzleChecker puzzleChecker, IPuzzleProgressChecker progressChecker, PuzzleEntity puzzleEntity){
			m_puzzleChecker = puzzleChecker;
			m_progressChecker = progressChecker;
			m_puzzleEntity = puzzleEntity;
			InitUnits();
			m_toggleController = new ToggleController();
			// Holds the indices still to find; it is refilled from the batch on each reset.
			m_curValues = new List<int>(m_batch.m_values);
			AudioManager audioManager = puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>();
			if(null != m_sfxCorrect){
				m_sfxCorrect.Setup(audioManager);
			}
			if(null != m_sfxIncorrect){
				m_sfxIncorrect.Setup(audioManager);
			}
		}

		public bool Process(MatchingUnit matchingUnit){
			// A unit already toggled this round is rejected, and its own tap sound then does not
			// play.
			if(!m_puzzleChecker.CanPlay() || m_toggleController.Contains(matchingUnit)){
				return false;
			}
			bool shouldResetSegment = m_resetSegmentOnWrong;
			int idx = matchingUnit.GetIndex();
			bool isContain = m_curValues.Contains(idx);
			bool isCorrect = isContain;
			if(shouldResetSegment){
				isCorrect = TryAddToggleable(matchingUnit, isContain, idx);
			}else{
				// Without reset, a wrong tap is not toggled; on the last try the round is cleared
				// before the checker counts the failure.
				if(isContain){
					TryAddToggleable(matchingUnit, isContain, idx);
				}else if(m_progressChecker.GetTriesLeft() == 1){
					ClearAndReset();
				}
			}
			m_progressChecker.CheckSegment(isCorrect, shouldResetSegment, shouldResetSegment);
			return true;
		}

		public void Clear(){
			m_toggleController.Clear();
		}

		public void ClearAndReset(){
			m_toggleController.Clear();
			m_curValues = new List<int>(m_batch.m_values);
		}

		/// <summary>
		/// Example with batch {2,5}: tapping 2 removes it and returns true; tapping 4 then fills
		/// the round with 5 left, so it returns false and resets.
		/// </summary>
		bool TryAddToggleable(MatchingUnit matchingUnit, bool isContain, int idx){
			// A tap is judged only when the round is full; until then it counts as a step.
			bool isCorrect = true;
			bool isAdded = m_toggleController.AddToggleable(matchingUnit, false);
			if(isAdded){
				if(isContain){
					m_curValues.Remove(idx);
				}
				if(m_toggleController.GetToggleables().Count >= m_batch.m_values.Count){
					if(m_curValues.Count > 0){
						isCorrect = false;
					}
					if(isCorrect){
						if(null != m_sfxCorrect){
							m_sfxCorrect.Play();
						}
					}else{
						if(null != m_sfxIncorrect){
							m_sfxIncorrect.Play();
						}
					}
					ClearAndReset();
				}
			}
			return isCorrect;
		}
	}
}
