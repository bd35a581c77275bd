/*
 * Puzzle generator that owns the checker but holds no solve conditions of its own. Init sets up
 * the checker with an empty list. It then hands the checker to each ISwapProcessor found on
 * m_processorObjects, and each processor registers its own conditions. Updates and the busy state
 * are forwarded to the checker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleUniversalSwap : MonoBehaviour, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;
        private IPuzzleChecker m_puzzleChecker;

        public List<GameObject> m_processorObjects = new List<GameObject>();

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
            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            // The checker must be set up before the processors, because their Setup calls
            // AddSolveCondition on it.
            m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>());

            for (int i = 0; i < m_processorObjects.Count; i++)
            {
                // Objects without a processor component are skipped.
                var processor = m_processorObjects[i].GetComponent<ISwapProcessor>();
                
                if (processor != null)
                {
                    processor.Setup(m_puzzleChecker, puzzleEntity);
                }
            }
        }

        public void OnDoneInitAll()
        {
            
        }

        public void UpdatePuzzleGenerator()
        {
            m_puzzleChecker.UpdatePuzzleChecker();
        }

        public bool IsBusy()
        {
            return m_puzzleChecker.IsBusy();
        }
    }
}
