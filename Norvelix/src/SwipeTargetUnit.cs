/*
 * The block whose position decides the sliding puzzle. It is solved once its m_axis coordinate
 * lies below m_winPos. It has no drag input: IsSwiping reports true whenever it is idle, so
 * PuzzleSwipeBlocks probes it every frame. On each frame without a collision it stretches its
 * probe by m_offset. When the probe is blocked, or crosses the win line, it glides toward the last
 * free probe position in Update.
 */
using UnityEngine;

namespace Norvelix
{
    public class SwipeTargetUnit : MonoBehaviour, IPuzzleSolveCondition, ISwipeBlocksUnit
    {
        public Vector2 m_offset;
        public Vector2 m_winPos;

        public int m_axis;

        private RectTransform m_rectTransform;
        private bool m_isMoving;
        private float m_moveCounter;
        private Vector2 m_toPos;

        private Vector2 m_deltaPos;
        private Vector2 m_originPos;


        public bool HasSolved()
        {
            // Only the m_axis component is compared. The other component is ignored.
            return m_rectTransform.anchoredPosition[m_axis] < m_winPos[m_axis];
        }

        public void ForceSolve()
        {
            var pos = m_rectTransform.anchoredPosition;
            // Only the m_axis component is changed. The other component keeps its current value.
            pos[m_axis] = m_winPos[m_axis] + m_offset[m_axis];
            m_rectTransform.anchoredPosition = pos;
        }

        #region ISwipeBlocksUnit

        public void Setup(PuzzleEntity puzzleEnt)
        {
            m_rectTransform = GetComponent<RectTransform>();
            m_originPos = m_rectTransform.anchoredPosition;

            ResetBlocksUnit();
        }

        public RectTransform GetRectTransform()
        {
            return m_rectTransform;
        }

        public Vector2 GetCandidatePos()
        {
            return m_rectTransform.anchoredPosition + m_deltaPos;
        }

        public void SwipeToCandidatePos(bool canMove)
        {
            if (canMove)
            {
                // Example with offset (0,-50): a free probe at -50 grows to -100. If -100 is then
                // blocked, the branch below moves the block to -50, the last free position.
                m_deltaPos += m_offset;

                // After the probe has grown, a win-line crossing starts the move at once, toward
                // the position that was just tested free.
                if (m_rectTransform.anchoredPosition[m_axis] + m_deltaPos[m_axis] < m_winPos[m_axis])
                {
                    MoveTarget();
                }
            }
            else
            {
                // If the very first probe is blocked, the delta still equals the offset and the
                // block does not move.
                if (m_deltaPos != m_offset)
                {
                    MoveTarget();
                }
            }
        }

        public bool IsSwiping()
        {
            // True while idle. This is why the block keeps being probed without any swipe input.
            return !m_isMoving;
        }

        public void ResetBlocksUnit()
        {
            m_rectTransform.anchoredPosition = m_originPos;
            // The probe starts one offset ahead of the block.
            m_deltaPos = m_offset;
            m_isMoving = false;
            m_moveCounter = 0;
        }

        #endregion

        void MoveTarget()
        {
            m_isMoving = true;
            // The target is one offset short of the probe, which is the last position found free.
            m_toPos = m_rectTransform.anchoredPosition + m_deltaPos - m_offset;
        }

        private void Update()
        {
            // Once HasSolved is true, the motion stops and m_isMoving stays set, so the block is
            // no longer probed.
            if (m_isMoving && !HasSolved())
            {
                // The counter reaches 1 after about 1.5 seconds. Lerping from the current position
                // with a growing t eases the motion and lands exactly at the target.
                m_moveCounter += Time.deltaTime / 1.5f;
                m_rectTransform.anchoredPosition = Vector2.Lerp(m_rectTransform.anchoredPosition, m_toPos, m_moveCounter);

                if (m_moveCounter > 1)
                {
                    m_deltaPos = m_offset;
                    m_isMoving = false;
                    m_moveCounter = 0;
                }
            }
        }
    }

}
