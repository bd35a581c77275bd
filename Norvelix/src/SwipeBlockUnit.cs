/*
 * A block that is dragged along a configured axis. The swipe callbacks turn the drag into a
 * pending offset, m_moveCandidatePos. PuzzleSwipeBlocks reads GetCandidatePos, tests it for
 * collisions and calls SwipeToCandidatePos to commit the offset or hold it. Releasing the drag
 * drops any offset that was not committed and plays the sound. ResetBlocksUnit returns the block
 * to the position captured in Setup.
 */
using System;
using UnityEngine;

namespace Norvelix
{
    [RequireComponent(typeof(SwipeableObject))]
    public class SwipeBlockUnit : MonoBehaviour, ISwipeListener, ISwipeBlocksUnit
    {
        [SerializeField] public SwipeAxis m_swipeAxis;
        private int m_swipeAxisIndex;
        [SerializeField] private float m_maxMagnitude = 200;
        
        /// <summary>
        /// Must be assigned in the inspector, because Setup reads from it straight away.
        /// </summary>
        public RectTransform m_rectTransform;

        private bool m_isSwiping;
        private Vector2 m_moveCandidatePos;
        private Vector2 m_originPos;
        private Vector2 m_swipeStartPos;

        [SerializeField] public SfxComponent m_sfxComponent;


        #region ISwipeBlocksUnit

        public void Setup(PuzzleEntity puzzleEntity)
        {
            // The origin is captured before ResetBlocksUnit, which writes it back.
            m_originPos = m_rectTransform.anchoredPosition;
            ResetBlocksUnit();

            // The enum's numeric value is used later as a Vector2 component index. For that reason
            // single-axis values must be 0 or 1.
            m_swipeAxisIndex = Convert.ToInt32(m_swipeAxis);

            if (m_sfxComponent != null)
            {
                m_sfxComponent.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
            }
        }

        public RectTransform GetRectTransform()
        {
            return m_rectTransform;
        }

        public Vector2 GetCandidatePos()
        {
            // The current position plus the pending offset. This is what the collision test
            // checks.
            return m_rectTransform.anchoredPosition + m_moveCandidatePos;
        }

        public void SwipeToCandidatePos(bool canMove)
        {
            if (canMove)
            {
                m_rectTransform.anchoredPosition += m_moveCandidatePos;
                // The offset is cleared once applied, so the same move is not added again on the
                // next frame. A blocked move stays pending.
                m_moveCandidatePos = Vector2.zero;
            }
        }

        public bool IsSwiping()
        {
            return m_isSwiping;
        }

        public void ResetBlocksUnit()
        {
            m_rectTransform.anchoredPosition = m_originPos;
            m_isSwiping = false;
            m_moveCandidatePos = Vector2.zero;
        }

        #endregion


        #region ISwipeListener

        public void OnStartSwipe(SwipeMovement swipeMov, Vector2 deltaPos)
        {
            m_isSwiping = true;
            // Records where this drag started, so that OnSwiping can work out how much has already
            // been applied.
            m_swipeStartPos = m_rectTransform.anchoredPosition;
        }

        public void OnSwiping(SwipeMovement swipeMov, Vector2 deltaPos)
        {
            // Delta is the whole swipe from its start, capped at m_maxMagnitude; what has already
            // been applied since the start is taken off.
            var swipe = Vector2.ClampMagnitude(swipeMov.Delta, m_maxMagnitude);
            // Example: a drag starting at (0,0) with Delta (150,0), after the block has already
            // moved to (100,0), gives a candidate move of (50,0). A Delta of (300,0) with a cap of
            // 200 is first clamped to (200,0).
            var candidateMovePos = swipe - (m_rectTransform.anchoredPosition - m_swipeStartPos);

            if (m_swipeAxis == SwipeAxis.Both)
            {
                // both only.

                Vector2 pos = Vector2.zero;
                // Movement keeps only the stronger axis of the whole swipe; a tie gives vertical
                // motion.
                bool isHorizontal = Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y);
                pos.x = isHorizontal ? candidateMovePos.x : 0;
                pos.y = isHorizontal ? 0 : candidateMovePos.y;
                m_moveCandidatePos = pos;
            }
            else if (m_swipeAxis != SwipeAxis.None)
            {
                // Only the configured component is written. The other component stays at zero
                // after a reset. With None, no movement is ever set.
                m_moveCandidatePos[m_swipeAxisIndex] = candidateMovePos[m_swipeAxisIndex];
            }
            
        }

        public void OnEndSwipe(SwipeMovement swipeMov)
        {
            // Letting go discards any move that collisions had blocked.
            m_isSwiping = false;
            m_moveCandidatePos = Vector2.zero;

            if (m_sfxComponent != null)
            {
                m_sfxComponent.Play();
            }
        }

        public void OnHoldSwipe(SwipeMovement swipeMov)
        {

        }

        #endregion
    }

}
