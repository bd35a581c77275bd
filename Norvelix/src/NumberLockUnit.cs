/*
 * A single tappable digit of a number lock: each tap that the owning PuzzleNumberLock accepts
 * raises the digit by one, wrapping to 0 past m_maxNumber, and the unit counts as solved once the
 * shown digit equals m_correctNumber.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class NumberLockUnit : MonoBehaviour, IPuzzleSolveCondition
    {
        public Text m_text;
        public int m_maxNumber = 0;
        /// <summary>
        /// Holds the current digit, not only the starting one; HasSolved, SetNextNumber and
        /// SetNumber all work on it.
        /// </summary>
        public int m_initialNumber = 0;
        public int m_correctNumber = 0;
        private PuzzleNumberLock m_processor;
        private TapController m_tapController;

        public bool HasSolved()
        {
            return m_initialNumber == m_correctNumber;
        }

        public void ForceSolve()
        {
            SetNumber(m_correctNumber);
        }

        private void OnTap(UnityEngine.EventSystems.BaseEventData baseEvent)
        {
            if(m_processor.Process())
            {
                SetNextNumber();
            }
        }


        public void Setup(PuzzleNumberLock processor)
        {
            m_processor = processor;
            m_text.text = m_initialNumber.ToString();
            // Keeps the dial to a single digit, 0 to 9.
            m_maxNumber = Mathf.Clamp(m_maxNumber, 0, 9);
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
        }

        public void SetNextNumber()
        {
            m_initialNumber++;
            // Example: with m_maxNumber 3, a tap on 3 shows 0.
            if(m_initialNumber > m_maxNumber)
            {
                m_initialNumber = 0;
            }
            m_text.text = m_initialNumber.ToString();
        }

        private void SetNumber(int number)
        {
            m_initialNumber = number;
            m_text.text = m_initialNumber.ToString();

        }

    }
}
