/*
 * Handles a puzzle in which a swipe shifts a whole row or column of tiles one cell along the
 * swipe. The tile pushed off the end wraps round to the other end. m_grid holds the cell count for
 * each SlideBlocksData index, [0] rows and [1] columns, and Setup assigns cells column by column
 * from it. Solved requires each tile, pivot included, to report itself placed correctly. Reset
 * returns all tiles to their starting cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class SlideRubicProcessor : MonoBehaviour, IPuzzleSolveCondition, ISlideBlocksProcessor
    {
        public List<GameObject> m_slideObjs = new List<GameObject>();
        public List<int> m_grid = new List<int>();
        List<ISlideBlocksUnit> m_slideUnits = new List<ISlideBlocksUnit>();
        List<ISlideBlocksUnit> m_onSlidingUnits = new List<ISlideBlocksUnit>();
        private bool m_canProcess;
        int m_axis = -1;
        private int m_direction = -1;
        const int ROW = 0;
        const int COL = 1;
        public SfxComponent m_sfxSlide;
        public bool HasSolved()
        {
            for (int i = 0; i < m_slideUnits.Count; i++)
            {
                // Pivot tiles are not skipped here, so every tile takes part in the check.
                if (!m_slideUnits[i].IsPlacedCorrectly())
                {
                    return false;
                }
            }
            return true;
        }

        public void ForceSolve()
        {
            for (int i = 0; i < m_slideUnits.Count; i++)
            {
                m_slideUnits[i].ForceSolve();
            }
        }

        public void Setup(PuzzleEntity puzzleEnt)
        {
            for (int i = 0; i < m_slideObjs.Count; i++)
            {
                var slideUnit = m_slideObjs[i].GetComponent<ISlideBlocksUnit>();
                if (null != slideUnit)
                {
                    m_slideUnits.Add(slideUnit);
                }
                else
                {
                    Debug.LogError(m_slideObjs[i].name + " is not a ISlideBlocksUnit!");
                }
            }
            int count = 0;
            // m_grid needs at least two entries, and m_slideObjs at least m_grid[0] times
            // m_grid[1] tiles; in a 3 by 3 grid, object 4 gets row 1, column 1.
            for (int i = 0; i < m_grid[1]; i++)
            {
                for(int j = 0; j < m_grid[0]; j++) 
                {
                    m_slideUnits[count].Setup(this, j, i);
                    count++;
                }   
            }
            if(null != m_sfxSlide) 
            {
                m_sfxSlide.Setup(puzzleEnt.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
            }
        }

        public void StartSwipeUnit(SwipeMovement swipeMov, ISlideBlocksUnit unit)
        {
            m_axis = swipeMov.AxisIndex;
            int axisMul = m_axis == ROW ? 1 : -1;
            m_direction = swipeMov.Axis[m_axis] * axisMul;
            SlideBlocksData unitData = unit.GetSlideBlocksData();
            List<ISlideBlocksUnit> axisUnits = new List<ISlideBlocksUnit>(
                m_slideUnits.FindAll(
                    x => x.GetSlideBlocksData()[m_axis] == unitData[m_axis]
                )
            );
            // Direction 1 walks indexes 0 up to m_grid[1 - m_axis] - 1, and direction -1 walks
            // back from the last index to 0, so the list starts at the end the line moves away
            // from.
            int startIdx = m_direction == 1 ? 0 : m_grid[1 - m_axis] - 1; 
            int lastIdx = m_direction == 1 ? m_grid[1 - m_axis] : -1;
            while (startIdx != lastIdx)
            {
                m_onSlidingUnits.Add(axisUnits.Find(x => 
                    x.GetSlideBlocksData()[1 - m_axis] == startIdx
                ));
                startIdx += m_direction;
            }
            // A line of zero length leaves nothing to move, and the swipe end does nothing.
            m_canProcess = m_onSlidingUnits.Count > 0;
        }
        public void SwipingUnit(SwipeMovement swipeMov)
        {
            
        }

        public void EndSwipeUnit()
        {
            if(m_canProcess) 
            {
                if(null != m_sfxSlide) 
                {
                    m_sfxSlide.Play();
                }
                // With tiles at 0, 1 and 2 collected in that order, tile 0 takes cell 1 and tile 1
                // takes cell 2. Tile 2 wraps to cell 0, which was saved before any tile moved.
                var firstData = m_onSlidingUnits[0].GetSlideBlocksData();
                for(int i = 0; i < m_onSlidingUnits.Count; i++) 
                {
                    if(i < (m_onSlidingUnits.Count - 1)) 
                    {
                        m_onSlidingUnits[i].SetSlideTo(m_onSlidingUnits[i + 1].GetSlideBlocksData());
                    }
                    else 
                    {
                        // The wrapping tile starts one tile size away from the saved cell's
                        // position in Pos component m_axis, with the sign taken from the direction
                        // and negated for ROW, and tweens in from there.
                        var firstPos = firstData.Pos;
                        var mul = m_axis == ROW ? -m_direction : m_direction;
                        firstPos[m_axis] = firstData.Pos[m_axis] + (m_onSlidingUnits[i].GetSize()[m_axis] * mul);
                        m_onSlidingUnits[i].SetSlideFrom(firstData, firstPos);
                    }
                } 
                ClearProcess();
            }
        }
        private void ClearProcess() 
        {
            m_onSlidingUnits.Clear();
            m_canProcess = false;
            m_axis = -1;
            m_direction = -1;
        }
        /// <summary>
        /// Each tile returns to the cell and position it had at Setup, without a tween.
        /// </summary>
        public void Reset() 
        {
            for(int i = 0; i < m_slideUnits.Count; i++) 
            {
                m_slideUnits[i].Reset();
            }
        }
    }
}
