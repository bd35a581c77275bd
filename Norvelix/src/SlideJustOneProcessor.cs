/*
 * Handles a sliding puzzle in which a swiped tile swaps cells with a gap tile next to it. Setup
 * gathers the tiles and assigns their grid cells column by column. A swipe start looks for a pivot
 * tile in the neighbouring cell along the swipe. The swipe end then swaps the two tiles' cells,
 * tweens both and clears the pending move. The puzzle counts as solved when each non-pivot tile
 * reports itself placed correctly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class SlideJustOneProcessor : MonoBehaviour, IPuzzleSolveCondition, ISlideBlocksProcessor
    {
        public int m_row;
        public int m_col;
        public List<GameObject> m_slideObjs = new List<GameObject>();
        List<ISlideBlocksUnit> m_slideUnits = new List<ISlideBlocksUnit>();
        private bool m_canProcess;
        private ISlideBlocksUnit m_current;
        private ISlideBlocksUnit m_candidate;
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
            // Cells are handed out with rows varying fastest; with m_row 2 and m_col 2, objects 0
            // to 3 get (row, col) (0,0), (1,0), (0,1) and (1,1). m_slideObjs needs at least m_row
            // times m_col valid tiles.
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
            m_current = unit;
            var unitData = unit.GetSlideBlocksData();
            // Horizontal movement changes Row, and vertical movement changes Col with its sign
            // flipped; Horizontal 1 and Vertical 0 on a tile at (1,1) target (2,1), while Vertical
            // 1 alone targets (1,0).
            var candidateRow = unitData.Row + swipeMov.Horizontal;
            var candidateCol = unitData.Col + (swipeMov.Vertical * -1);
            
            // On a single-axis swipe, the other axis moves only as far as the swipe counts it, so
            // a slight drift (less than half the main axis) keeps the target in the tile's line.
            // For example, Horizontal 1 with a small positive Delta.y gives row + 1, same col.
            if(swipeMov.Vertical == 0 && swipeMov.Horizontal != 0) {
                if(swipeMov.Delta != Vector2.zero) 
                {
                    candidateCol = unitData.Col + (swipeMov.Vertical * -1);
                }
            }
            else if(swipeMov.Vertical != 0 && swipeMov.Horizontal == 0) 
            {
                if(swipeMov.Delta != Vector2.zero) 
                {
                    candidateRow = unitData.Row + swipeMov.Horizontal;
                }
            }
                
            // The swipe counts only when the target cell holds a pivot tile; otherwise
            // m_canProcess stays as it was and the swipe end moves nothing.
            ISlideBlocksUnit foundUnit = m_slideUnits.Find(x => 
                x.IsPivot() && x.GetSlideBlocksData().Row == candidateRow 
                && x.GetSlideBlocksData().Col == candidateCol
            );
            if(null != foundUnit) 
            {
                m_canProcess = true;
                m_candidate = foundUnit;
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
                // SlideBlocksData is a struct, so this keeps the swiped tile's old cell after it
                // moves, ready for the pivot to take.
                var currentData  = m_current.GetSlideBlocksData();
                m_current.SetSlideTo(m_candidate.GetSlideBlocksData());
                m_candidate.SetSlideTo(currentData);

                ClearProcess();
            }
        }
        private void ClearProcess() 
        {
            m_current = null;
            m_candidate = null;
            m_canProcess = false;
        }
    }
}
