/*
 * Handles a sliding-numbers puzzle with gap tiles. A swipe on a tile in the same line as the gap,
 * facing it, shifts that tile and each tile between it and the gap one cell toward the gap. The
 * gap then takes the swiped tile's cell. Setup assigns cells column by column. StartSwipeUnit
 * collects the tiles to move, and EndSwipeUnit applies the moves and clears the pending state.
 * Solved means each non-pivot tile reports itself placed correctly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class SlideNumbersProcessor : MonoBehaviour, IPuzzleSolveCondition, ISlideBlocksProcessor
    {
        private ISlideBlocksUnit m_pivotUnit;
        public int m_row;
        public int m_col;
        public List<GameObject> m_slideObjs = new List<GameObject>();
        List<ISlideBlocksUnit> m_slideUnits = new List<ISlideBlocksUnit>();
        List<ISlideBlocksUnit> m_onSlidingUnits = new List<ISlideBlocksUnit>();
        private bool m_canProcess;
        int m_axis = -1;
        const int ROW = 0;
        public SfxComponent m_sfxSlide;
        public bool HasSolved()
        {
            for (int i = 0; i < m_slideUnits.Count; i++)
            {
                if (!m_slideUnits[i].IsPivot() && !m_slideUnits[i].IsPlacedCorrectly())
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
            for (int i = 0; i < m_col; i++)
            {
                for(int j = 0; j < m_row; j++) 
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
            // m_axis is the SlideBlocksData index shared by the tiles in the swiped line, where 0
            // is Row and 1 is Col. Tiles move along the other index, 1 - m_axis, by direction
            // steps.
            m_axis = swipeMov.AxisIndex;
            int axisMul = m_axis == ROW ? 1 : -1;
            int direction = swipeMov.Axis[m_axis] * axisMul;
            SlideBlocksData unitData = unit.GetSlideBlocksData();
            List<ISlideBlocksUnit> axisUnits = new List<ISlideBlocksUnit>(
                m_slideUnits.FindAll(
                    x => x.GetSlideBlocksData()[m_axis] == unitData[m_axis]
                )
            );
            m_pivotUnit = axisUnits.Find(x => x.IsPivot());
            if(null != m_pivotUnit) {
                var pivotData = m_pivotUnit.GetSlideBlocksData();
                
                // The move happens only when the gap lies on the swiped side; a tile at index 1
                // with the gap at 3 gives sign +1, so only direction +1 proceeds.
                if(Math.Sign(pivotData[1 - m_axis] - unitData[1 - m_axis]) == direction) 
                {
                    int firstAx = unitData[1 - m_axis];
                    int lastAx = m_pivotUnit.GetSlideBlocksData()[1 - m_axis];
                    // Tiles are collected from the swiped tile up to, but not including, the gap,
                    // in order of travel; the example above collects the tiles at 1 and 2.
                    while (firstAx != lastAx)
                    {
                        m_onSlidingUnits.Add(axisUnits.Find(x => 
                            x.GetSlideBlocksData()[1 - m_axis] == firstAx
                        ));
                        firstAx += direction;
                    }
                    m_canProcess = true;
                }
            }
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
                // Each tile takes the cell of the tile ahead of it, which has not moved yet, and
                // the last tile takes the gap's cell. The gap then takes the first tile's saved
                // cell. With tiles at 1 and 2 and the gap at 3, the tiles end at 2 and 3 and the
                // gap at 1.
                var firstData = m_onSlidingUnits[0].GetSlideBlocksData();
                for(int i = 0; i < m_onSlidingUnits.Count; i++) 
                {
                    if(i < (m_onSlidingUnits.Count - 1)) 
                    {
                        m_onSlidingUnits[i].SetSlideTo(m_onSlidingUnits[i + 1].GetSlideBlocksData());
                    }
                    else 
                    {
                        m_onSlidingUnits[i].SetSlideTo(m_pivotUnit.GetSlideBlocksData());
                    }
                } 
                m_pivotUnit.SetSlideTo(firstData);  
                ClearProcess();
            }
        }
        private void ClearProcess() 
        {
            m_onSlidingUnits.Clear();
            m_pivotUnit = null;
            m_canProcess = false;
            m_axis = -1;
        }
    }
}
