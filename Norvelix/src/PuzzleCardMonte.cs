/*
 * Builds a puzzle whose solve conditions are its card monte processors. Init gives each processor
 * the puzzle entity and this component's checker, then passes the whole processor list to the
 * checker as its conditions. IsBusy reports busy while any processor is playing or the checker
 * itself is busy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleCardMonte : MonoBehaviour, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;

        private IPuzzleChecker m_puzzleChecker;
        public List<CardMonteProcessor> m_processors = new List<CardMonteProcessor>();

        #region IPuzzleGenerator implementation

        public PuzzleGeneratorData GetPuzzleGeneratorData()
        {
            return m_puzzleGeneratorData; 
        }

        public void SetPuzzleGeneratorData(PuzzleGeneratorData data)
        {
            m_puzzleGeneratorData = data; 
        }

        public void Init(PuzzleEntity puzzleEntity)
        {
            List<IPuzzleSolveCondition> solveConditions = new List<IPuzzleSolveCondition>();
            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            // Processors are set up in list order; each is both given the checker and registered
            // with it as a condition.
            for (int i = 0; i < m_processors.Count; ++i)
            {
                m_processors[i].Setup(puzzleEntity, m_puzzleChecker);
                solveConditions.Add(m_processors[i]);
            }
            m_puzzleChecker.Setup(puzzleEntity, this, solveConditions);
        }

        public void OnDoneInitAll()
        {
        }

        public bool IsBusy()
        {
            bool isAnyProcessorPlaying = false;
            for (int i = 0; i < m_processors.Count; ++i)
            {
                if (m_processors[i].IsPlaying)
                {
                    isAnyProcessorPlaying = true;
                    // The first playing processor settles the answer, so the rest are not checked.
                    break;
                }
            }
            return isAnyProcessorPlaying || m_puzzleChecker.IsBusy();
        }

        public void UpdatePuzzleGenerator()
        {
            m_puzzleChecker.UpdatePuzzleChecker();
        }

        #endregion
    }
}
