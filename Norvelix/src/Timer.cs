namespace Norvelix
{
    /// <summary>
    /// Counts down a number of seconds fed in through UpdateTimer.
    /// </summary>
    public class Timer
    {
        private float m_timeLeft;

        public Timer(float seconds)
        {
            m_timeLeft = seconds;
        }

        /// <summary>
        /// True while time is left, false once it has run out.
        /// </summary>
        public bool UpdateTimer(float deltaTime)
        {
            m_timeLeft -= deltaTime;
            return m_timeLeft > 0f;
        }
    }
}
