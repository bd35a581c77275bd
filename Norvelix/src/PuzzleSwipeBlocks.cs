/*
 * Puzzle generator for sliding blocks. Each object in m_swipeObjects that carries an
 * ISwipeBlocksUnit is set up and kept. Those that are also solve conditions are passed to the
 * checker. On every update, each unit that reports IsSwiping is tested at its candidate position
 * against the current rectangles of all other units, and it is told whether it may move there.
 * After that the checker runs. Reset sends every kept unit back to its start position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(PuzzleChecker))]
    public class PuzzleSwipeBlocks : MonoBehaviour, IPuzzleGenerator
    {
        public PuzzleGeneratorData m_puzzleGeneratorData;
        private IPuzzleChecker m_puzzleChecker;

        public List<GameObject> m_swipeObjects = new List<GameObject>();

        List<ISwipeBlocksUnit> m_swipeUnits = new List<ISwipeBlocksUnit>();

        public void Reset()
        {
            for (int i = 0; i < m_swipeUnits.Count; i++)
            {
                m_swipeUnits[i].ResetBlocksUnit();
            }
        }


        #region IPuzzleGenerator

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
            var solveConditions = new List<IPuzzleSolveCondition>();

            for (int i = 0; i < m_swipeObjects.Count; i++)
            {
                // Objects that lack the interface are skipped without a message, so they neither
                // move nor collide.
                var swipeUnit = m_swipeObjects[i].GetComponent<ISwipeBlocksUnit>();
                
                if (swipeUnit != null)
                {
                    swipeUnit.Setup(puzzleEntity);
                    m_swipeUnits.Add(swipeUnit);

                    var solveCondition = swipeUnit as IPuzzleSolveCondition;
                    if (solveCondition != null)
                    {
                        // Only units that also implement IPuzzleSolveCondition decide the win.
                        // Plain blocks only take part in collisions.
                        solveConditions.Add(solveCondition);
                    }
                }
            }

            m_puzzleChecker = GetComponent<IPuzzleChecker>();
            m_puzzleChecker.Setup(puzzleEntity, this, solveConditions);
        }

        public void OnDoneInitAll()
        {
            
        }

        public void UpdatePuzzleGenerator()
        {
            for (int i = 0; i < m_swipeUnits.Count; i++)
            {
                if (m_swipeUnits[i].IsSwiping())
                {
                    // The unit is told to commit its move only when its candidate rectangle would
                    // not overlap any other unit. A blocked unit keeps its pending move and is
                    // tested again on the next update.
                    m_swipeUnits[i].SwipeToCandidatePos(!IsColliding(m_swipeUnits[i]));
                }
            }

            // The checker runs after all moves, so it sees the positions from this frame.
            m_puzzleChecker.UpdatePuzzleChecker();
        }

        public bool IsBusy()
        {
            return m_puzzleChecker.IsBusy();
        }

        #endregion

        bool IsColliding(ISwipeBlocksUnit unit)
        {
            for (int i = 0; i < m_swipeUnits.Count; i++)
            {
                // The unit is skipped by reference, so it never collides with itself. Other units
                // are tested at their current positions, not at their candidates.
                if (m_swipeUnits[i] != unit && unit.GetRectTransform().WillIntersect(m_swipeUnits[i].GetRectTransform(), unit.GetCandidatePos())) return true;
            }

            return false;
        }

    }
}
