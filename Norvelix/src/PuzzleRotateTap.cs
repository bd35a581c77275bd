/*
 * Runs a puzzle of RotateTapPiece parts that spin each frame while their spin flag is set. A tap
 * toggles a piece's spin when the puzzle checker allows play. Each non-null piece is registered as
 * a solve condition, so stopping pieces near their target angles is what meets the conditions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleRotateTap : MonoBehaviour, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;
        private IPuzzleChecker m_puzzleChecker;
        public List<RotateTapPiece> m_rotateTapPiece = new List<RotateTapPiece>();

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
            List<IPuzzleSolveCondition> conditions = new List<IPuzzleSolveCondition>();
            for (int i = 0; i < m_rotateTapPiece.Count; i++)
            {
                IPuzzleSolveCondition condition = m_rotateTapPiece[i];
                // Null slots are skipped here and in the update loop, so the list may contain
                // gaps.
                if (condition != null)
                {
                    conditions.Add(condition);
                    m_rotateTapPiece[i].Setup(this);
                }
            }
            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            m_puzzleChecker.Setup(puzzleEntity, this, conditions);
        }
        
        public void OnDoneInitAll()
        {
        }

        public void UpdatePuzzleGenerator()
        {
            m_puzzleChecker.UpdatePuzzleChecker();
            // Pieces do not spin until the checker reports its dependencies solved.
            if (m_puzzleChecker.HasDependenciesSolved())
            {
                for (int i = 0; i < m_rotateTapPiece.Count; i++)
                {
                    if (m_rotateTapPiece[i] != null)
                    {
                        m_rotateTapPiece[i].RotatePiece();
                    }
                }
            }
        }

        public bool IsBusy()
        {
            return m_puzzleChecker.IsBusy();
        }

        public void Process(RotateTapPiece rotateTapPiece)
        {
            // Taps made while play is blocked leave the piece as it is.
            if (false == m_puzzleChecker.CanPlay()) { return; }
            rotateTapPiece.ToggleRotate();
        }
    }
}
