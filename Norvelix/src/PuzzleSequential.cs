/*
 * Sets up one SequentialProcessor as the only solve condition of the puzzle checker found on the
 * same object, with no listener, and forwards updates and busy checks to that checker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class PuzzleSequential : MonoBehaviour, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;

        public SequentialProcessor m_sequentialProcessor;
        private IPuzzleChecker m_puzzleChecker;

        public void Init(PuzzleEntity puzzleEntity)
        {
            // This class has no RequireComponent, so an IPuzzleChecker must already be on this
            // object.
            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>() { m_sequentialProcessor });
            m_sequentialProcessor.Setup(m_puzzleChecker, puzzleEntity, null);
        }

        public PuzzleGeneratorData GetPuzzleGeneratorData()
        {
            return m_puzzleGeneratorData;
        }

        public void SetPuzzleGeneratorData(PuzzleGeneratorData data)
        {
            m_puzzleGeneratorData = data;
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
