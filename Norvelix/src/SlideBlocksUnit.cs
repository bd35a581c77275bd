/*
 * Implements a single tile of a sliding-block grid. It forwards swipe start and end to its
 * processor, tweens itself when the processor assigns it a new cell, and reports whether its
 * current cell is one of its target cells. SlideBlocksData carries a tile's row, column and layout
 * position. Its indexer maps 0 to Row and any other value to Col, so processors can address either
 * axis by number. Setup must run before the tile is swiped, because it records the starting cell
 * that Reset returns to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Norvelix
{
    [Serializable]
    public struct SlideBlocksData : System.IEquatable<SlideBlocksData>
    {
        public int Row;
        public int Col;
        [HideInInspector]
        public Vector2 Pos;
        public SlideBlocksData(int r, int c, Vector2 pos) {
            Row = r;
            Col = c;
            Pos = pos;
        }
        public int this[int idx] {
            get {
                return idx == 0 ? Row : Col;
            }
        }
        /// <summary>
        /// Pos is left out, so two cells match by row and column alone, whatever positions they
        /// hold.
        /// </summary>
        public bool Equals(SlideBlocksData other) {
			return (Row == other.Row && Col == other.Col);
		}
    }
    [RequireComponent(typeof(SwipeableObject))]
    public class SlideBlocksUnit : MonoBehaviour, ISwipeListener, ISlideBlocksUnit
    {
        /// <summary>
        /// Marks the gap tile: it never starts a swipe itself, and processors treat it as the
        /// pivot.
        /// </summary>
        public bool m_isEmpty;
        public List<SlideBlocksData> m_desiredGrids = new List<SlideBlocksData>();
        public TweenData m_tweenData;
        private Image m_image;
        private SlideBlocksData m_unitData;
        private bool m_isSwiping;
        private RectTransform m_rectTransform;
        private ISlideBlocksProcessor m_processor;
        private TransitionUtil m_transitionUtil = new TransitionUtil();
        private SlideBlocksData m_initData;
        public void Reset() 
        {
            // Reset snaps the tile straight back to its starting cell and position, with no tween.
            m_unitData = m_initData;
            if(null != m_rectTransform) 
            {
                m_rectTransform.anchoredPosition = m_unitData.Pos;
            }
        }
        private bool CanPlay() 
        {
            // The gap tile ignores swipe input, and so does a tile whose previous move is still
            // tweening.
            return !m_isEmpty && !IsSliding();
        }

        public void OnStartSwipe(SwipeMovement swipeMov, Vector2 deltaPos)
        {
            if (!CanPlay())
            {
                return;
            }
            m_isSwiping = true;
            m_processor.StartSwipeUnit(swipeMov, this);
        }

        public void OnSwiping(SwipeMovement swipeMov, Vector2 deltaPos)
        {
            if (!CanPlay())
            {
                return;
            }
            m_processor.SwipingUnit(swipeMov);
        }

        /// <summary>
        /// The swiping flag clears and the processor is notified even when the start was rejected.
        /// Processors ignore such ends through m_canProcess.
        /// </summary>
        public void OnEndSwipe(SwipeMovement swipeMov)
        {
            m_isSwiping = false;
            m_processor.EndSwipeUnit();
        }

        public void OnHoldSwipe(SwipeMovement swipeMov)
        {
            
        }

        public void Setup(ISlideBlocksProcessor processor, int r, int c)
        {
            m_image = GetComponent<Image>();
            m_processor = processor;
            m_rectTransform = GetComponent<RectTransform>();
            // The starting position is read from the layout, so the tile must already sit in its
            // cell when Setup runs.
            m_unitData = new SlideBlocksData(r, c, m_rectTransform.anchoredPosition);
            m_initData = m_unitData;
        }

        public SlideBlocksData GetSlideBlocksData()
        {
            return m_unitData;
        }

        public bool IsSliding()
        {
            // A tile counts as sliding while its image still tweens from an earlier move, so a new
            // swipe waits for it; the swipe already under way on the tile does not count.
            return !m_isSwiping && m_transitionUtil.IsPlaying(m_image);
        }
        public bool IsPivot() {
            return m_isEmpty;
        }
        public Vector2 GetSlidingPos() 
        {
            return m_rectTransform.anchoredPosition;
        }
        public void SetSlideTo(SlideBlocksData newPlace)
        {
            m_unitData = newPlace;
            // The cell data changes at once, while the visible position catches up through the
            // tween.
            m_transitionUtil.SetMove(m_image.rectTransform, new InterpolationData(new Vec2(m_unitData.Pos.x, m_unitData.Pos.y), m_tweenData));
        }
        /// <summary>
        /// Takes the first target cell without moving the tile; a tile without one keeps its cell.
        /// </summary>
        public void ForceSolve()
        {
            if(m_desiredGrids.Count > 0)
            {
                m_unitData = m_desiredGrids[0];
            }
        }
        public bool IsPlacedCorrectly() 
        {
            // A tile with no target cells counts as placed anywhere; otherwise any one listed cell
            // is enough.
            if(m_desiredGrids.Count == 0) 
            {
                return true;
            }
            for(int i = 0; i < m_desiredGrids.Count; i++) 
            {
                if(m_desiredGrids[i].Equals(m_unitData))
                {
                    return true;
                }
            }
            return false;
        }
        public Vector2 GetSize() 
        {
            return m_rectTransform.GetSize();
        }
        public void SetSlideFrom(SlideBlocksData newPlace, Vector2 fromPos)
        {
            // The tile first jumps to fromPos and then tweens to its new cell, so it can enter
            // from outside its line.
            m_rectTransform.anchoredPosition = fromPos;
            SetSlideTo(newPlace);
        }
    }
}
