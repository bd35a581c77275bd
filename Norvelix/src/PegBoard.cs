/*
 * Runs a triangular peg-jump board: m_pegUnits are laid out row by row, row i holding i+1 pegs,
 * and each tap on a PegUnit arrives in Process. The first tap must hit a filled hole. After a
 * second tap, CheckMove tests the pair, and a legal jump empties the peg jumped over and passes
 * start and end to m_swapController. The board counts as solved when no more than m_unitLeftToWin
 * pegs remain filled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class PegBoard : MonoBehaviour, IPuzzleSolveCondition
    {
        public int m_row;
        public int m_unitLeftToWin;
        /// <summary>
        /// FROM and TO index m_selectedUnits, which holds the two picked units only for the length
        /// of one move check.
        /// </summary>
        private const int FROM = 0;
        private const int TO = 1;
        public List<PegUnit> m_pegUnits = new List<PegUnit>();
        private List<PegUnit> m_selectedUnits = new List<PegUnit>();
        private SwapController m_swapController = new SwapController();
        private ToggleController m_toggleController = new ToggleController();
        public SfxComponent m_sfxMove;

        public bool HasSolved()
        {
            int leftCount = 0;
            for (int i = 0; i < m_pegUnits.Count; i++)
            {
                if (false == m_pegUnits[i].IsEmpty())
                {
                    leftCount++;
                }
            }
            // Example: m_unitLeftToWin 1 with one filled peg gives true; ForceSolve empties every
            // peg, leaving a count of 0.
            return m_unitLeftToWin >= leftCount;
        }
        public void ForceSolve()
        {
            for (int i = 0; i < m_pegUnits.Count; i++)
            {
                m_pegUnits[i].SetEmpty(true);
            }
        }

        private PegUnit GetUnit(int r, int c)
        {
            for (int i = 0; i < m_pegUnits.Count; i++)
            {
                // Only filled holes are returned, so a jump over an empty hole gets null and is
                // refused.
                if (m_pegUnits[i].Row == r && m_pegUnits[i].Col == c &&  false ==m_pegUnits[i].IsEmpty())
                {
                    return m_pegUnits[i];
                }
            }

            return null;
        }

        public void InitBoard(PuzzleEntity puzzleEnt)
        {
            // A triangle of m_row rows has m_row(m_row+1)/2 holes, so 5 rows need 15 units. On a
            // mismatch no unit is set up.
            if (m_row * (m_row + 1) / 2 != m_pegUnits.Count)
            {
                Debug.LogError("peg units doesnt match the rule which is row(row + 1)/2 = peg units");
                return;
            }

            int index = 0;
            // List order gives the coordinates: index 0 is (0,0), indices 1 and 2 are (1,0) and
            // (1,1), and index 3 starts row 2.
            for (int i = 0; i < m_row; i++)
            {
                for (int j = 0; j < i + 1; j++)
                {
                    m_pegUnits[index].Setup(this, i, j);
                    index++;
                }
            }
            if(null != m_sfxMove)
            {
                m_sfxMove.Setup(puzzleEnt.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
            }
            
        }
        private PegUnit CheckMove()
        {
            // The landing hole must be empty; Process already required the start hole to be filled
            // when it was tapped first.
            if (m_selectedUnits[TO].IsEmpty())
            {
                if (m_selectedUnits[TO].Row == m_selectedUnits[FROM].Row)
                {
                    var colOffset = m_selectedUnits[TO].Col - m_selectedUnits[FROM].Col;

                    // Example: from (3,0) to (3,2) the offset is 2, and the jumped peg is (3,1).
                    if (Mathf.Abs(colOffset) == 2)
                    {
                        return GetUnit(m_selectedUnits[FROM].Row, m_selectedUnits[FROM].Col + System.Math.Sign(colOffset));
                    }
                }
                else
                {
                    var rowOffset = m_selectedUnits[TO].Row - m_selectedUnits[FROM].Row;
                    if (Mathf.Abs(rowOffset) == 2)
                    {
                        // Cross-row jump: two rows apart with column change 0 or equal to the row
                        // change, the triangle's diagonals.
                        var tempColOffset = m_selectedUnits[TO].Col - m_selectedUnits[FROM].Col;

                        if (tempColOffset == 0 || tempColOffset == rowOffset)
                        {
                            // Example: from (2,0) to (4,2) jumps (3,1); from (4,2) to (2,2) has a
                            // column change of 0 and jumps (3,2).
                            return GetUnit(m_selectedUnits[FROM].Row + System.Math.Sign(rowOffset), m_selectedUnits[FROM].Col + System.Math.Sign(tempColOffset));
                        }

                    }
                }
            }
            return null;
        }

        public void Process(PegUnit unit)
        {
            // An empty hole cannot start a move; once one unit is picked, any unit may be the
            // second.
            if (m_toggleController.GetToggleables().Count == 0 && unit.IsEmpty()) { return; }
            if(null != m_sfxMove)
            {
                m_sfxMove.Play();
            }
            // Entry 0 of the toggle list is read as the start and entry 1 as the landing hole.
            m_toggleController.AddToggleable(unit, true);
            var toggleables = m_toggleController.GetToggleables();
            if (toggleables.Count == 2)
            {
                m_selectedUnits.Add(toggleables[0] as PegUnit);
                m_selectedUnits.Add(toggleables[1] as PegUnit);
                // The toggle list is cleared right after copying, so a refused move simply leaves
                // the board ready for a fresh pick.
                m_toggleController.Clear();
                var jumpedUnit = CheckMove();
                if (null != jumpedUnit)
                {
                    jumpedUnit.SetEmpty(true);
                    m_swapController.SetSwap(m_selectedUnits[FROM], m_selectedUnits[TO]);
                }
                m_selectedUnits.Clear();
            }
        }
        public void Reset()
        {
            m_toggleController.Clear();
            for (int i = 0; i < m_pegUnits.Count; i++)
            {
                m_pegUnits[i].Reset();
            }
            m_selectedUnits.Clear();
        }
    }
}
