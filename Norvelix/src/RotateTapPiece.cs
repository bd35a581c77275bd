/*
 * A piece that turns by m_rotationSpeed times the frame time while its flag is set, and counts as
 * solved once it is stopped within 30 degrees of m_desiredRotation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class RotateTapPiece : MonoBehaviour, IPuzzleSolveCondition
    {
        /// <summary>
        /// Pieces start spinning, so each one needs a tap to stop.
        /// </summary>
        private bool m_shouldRotate = true;
        public RectTransform m_rectTransform;
        public float m_desiredRotation = 0;
        public float m_rotationSpeed = 0;
        private PuzzleRotateTap m_processor;
        private TapController m_tapController;

        public bool HasSolved()
        {
            // DeltaAngle handles wraparound: at 350 with a target of 10 the gap is 20, which
            // counts as solved. The piece must also be stopped.
            return false == m_shouldRotate && Mathf.Abs( Mathf.DeltaAngle(m_rectTransform.GetRotation(), m_desiredRotation)) <= 30;
        }

        public void ForceSolve()
        {
            m_shouldRotate = false;
            m_rectTransform.SetRotation(m_desiredRotation);
        }
        public void Setup(PuzzleRotateTap processor)
        {
            m_processor = processor;
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
        }

        private void OnTap(UnityEngine.EventSystems.BaseEventData baseEvent)
        {
            m_processor.Process(this);
        }

        public void ToggleRotate()
        {
            m_shouldRotate = !m_shouldRotate;
        }

        public void RotatePiece()
        {
            if (m_shouldRotate)
            {
                float currentRotation = m_rectTransform.GetRotation();
                currentRotation += m_rotationSpeed * Time.deltaTime;
                // The new angle is passed through MathExtensions.ClampAngle with the 0 and 360
                // bounds before it is applied.
                m_rectTransform.SetRotation(MathExtensions.ClampAngle(currentRotation, 0, 360));
            }
        }
    }
}
