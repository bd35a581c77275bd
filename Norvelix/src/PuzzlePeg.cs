/*
 * Wraps a PegBoard as a puzzle generator whose only solve condition is the board, and forwards
 * updates and busy checks to the puzzle checker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzlePeg : MonoBehaviour, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;
        private IPuzzleChecker m_puzzleChecker;
        public PegBoard m_pegBoard;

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
            // The board is laid out first, so its units have their coordinates and starting state
            // before the checker is set up with it.
            m_pegBoard.InitBoard(puzzleEntity);
            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>() {
                m_pegBoard
            });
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
