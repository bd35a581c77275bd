/*
 * Drives a staged matching puzzle: each MatchingProcessor is one stage, and a shared
 * PuzzleProgressChecker counts correct taps against each stage's batch size and the allowed tries.
 * As a listener of that checker, this puzzle clears toggles on a stage change and queues an OnEnd
 * transition for the old stage's object and OnStart for the new one; going past the last stage
 * marks it solved. Queued transitions advance in UpdatePuzzleGenerator.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class PuzzleMatching : MonoBehaviour, IPuzzleSolveCondition, IPuzzleGenerator, IPuzzleProgressListener
	{
		public PuzzleGeneratorData m_puzzleGeneratorData;
		public List<MatchingProcessor> m_matchingProcessors = new List<MatchingProcessor>();
		IPuzzleChecker m_puzzleChecker;
		IPuzzleProgressChecker m_puzzleProgress;
		bool m_hasSolved;
		public int m_maxTries;

		public List<GameObject> m_transitionableObjects = new List<GameObject>();
		List<ITransitionable> m_transitionables = new List<ITransitionable>();
		ITransitionManager m_transitionManager = new TransitionManagerQueue();
		int m_curStage;

		public List<GameObject> m_listeners = new List<GameObject>();

		/// <summary>
		/// Transitionables are indexed by stage, and only the first object starts active.
		/// </summary>
		void InitTransitionables(){
			for(int i = 0; i < m_transitionableObjects.Count; i++){
				m_transitionables.Add(m_transitionableObjects[i].GetComponent<ITransitionable>());
				if(i > 0){
					m_transitionableObjects[i].SetActive(false);
				}
			}
		}


		public PuzzleGeneratorData GetPuzzleGeneratorData(){
			return m_puzzleGeneratorData;
		}
		public void SetPuzzleGeneratorData(PuzzleGeneratorData data){
			m_puzzleGeneratorData = data;
		}

		public void Init(PuzzleEntity puzzleEntity){
			InitTransitionables();

			// This puzzle is always the first progress listener, ahead of listed objects that
			// carry the interface.
			List<IPuzzleProgressListener> progressListeners = new List<IPuzzleProgressListener>{this};
			foreach(GameObject listener in m_listeners){
				IPuzzleProgressListener progressListener = listener.GetComponent<IPuzzleProgressListener>();
				if(null != progressListener){
					progressListeners.Add(progressListener);
				}
			}
			// The progress checker is built first because each processor receives it in Setup.
			m_puzzleProgress = new PuzzleProgressChecker(m_matchingProcessors, m_maxTries, progressListeners);

			m_puzzleChecker = GetComponent<IPuzzleChecker>();
			m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>{this});
			for(int i = 0; i < m_matchingProcessors.Count; i++){
				m_matchingProcessors[i].Setup(m_puzzleChecker, m_puzzleProgress, puzzleEntity);
			}
		}

		public void OnDoneInitAll(){
			
		}
		public void UpdatePuzzleGenerator(){
			m_puzzleChecker.UpdatePuzzleChecker();
			m_transitionManager.UpdateTransitions();
		}
		public bool IsBusy(){
			return m_puzzleChecker.IsBusy();
		}

		public bool HasSolved(){
			return m_hasSolved;
		}
		public void ForceSolve(){
			m_hasSolved = true;
		}
		public void RestartPuzzle(){
			if(m_puzzleChecker.CanPlay()){
				m_hasSolved = false;
				// Each round starts afresh, even when the stage stays 0.
				for(int i = 0; i < m_matchingProcessors.Count; i++){
					m_matchingProcessors[i].ClearAndReset();
				}
				m_puzzleProgress.ResetStage(true);
			}
		}

		public void OnInitProgress(int maxStage, int maxTries){
			
		}
		public void OnProgress(PuzzleProgressEvent ev){
			// The final event's stage is one past the last index, so it only marks the puzzle
			// solved and queues no transition.
			if(ev.m_isLastStage){
				m_hasSolved = true;
			}else if(m_curStage != ev.m_curStage){
				for(int i = 0; i < m_matchingProcessors.Count; i++){
					m_matchingProcessors[i].Clear();
				}
				if(m_curStage > 0 || ev.m_curStage > 0){
					m_transitionManager.AddTransition(m_transitionables[m_curStage], "OnEnd");
				}
				m_curStage = ev.m_curStage;
				// Example: a reset from stage 2 queues OnEnd on object 2, then OnStart on object
				// 0.
				m_transitionManager.AddTransition(m_transitionables[ev.m_curStage], "OnStart");
			}
		}
	}
}
