/*
 * Plays or stops a named particle through the engine's ParticleManager as a transition, either at
 * once or after m_delay seconds counted by a Timer that Update advances. m_shouldStop turns the
 * action into a stop. The manager is fetched on each call, and the particle call is skipped when
 * none is registered.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class TransitionParticle : MonoBehaviour, ITransition 
    {
        public string m_transitionId;
        public string m_particleId;
        public float m_delay;
        /// <summary>
        /// Non-null only while a delayed action is waiting.
        /// </summary>
        Timer m_timer;
        public bool m_shouldStop;

        void Update()
        {
            if (null != m_timer)
            {
                // A false result from UpdateTimer is taken as the delay having run out. The timer
                // is cleared first so the action fires once.
                if (!m_timer.UpdateTimer(Time.deltaTime))
                {
                    m_timer = null;
                    ParticleManager pm = GameEngine.Instance.GetSystem<ParticleManager>();

                    if (null != pm)
                    {
                        if (m_shouldStop)
                        {
                            pm.StopParticle(m_particleId);
                        }
                        else 
                        {
                            pm.PlayParticle(m_particleId);
                        }
                    }
                }
            }
        }

        public string GetTransitionName()
        {
            return m_transitionId;
        }

        public void Play()
        {
            // Without a delay the particle is played or stopped at once.
            if (m_delay > 0f)
            {
                m_timer = new Timer(m_delay);
            }
            else 
            {
                ParticleManager pm = GameEngine.Instance.GetSystem<ParticleManager>();

                if (null != pm)
                {
                    if (m_shouldStop)
                    {
                        pm.StopParticle(m_particleId);
                    }
                    else
                    {
                        pm.PlayParticle(m_particleId);
                    }
                }
            }
        }

        public void Stop()
        {
            // Clearing the timer cancels any pending delayed play, and the particle is stopped
            // whatever m_shouldStop says.
            m_timer = null;
            ParticleManager pm = GameEngine.Instance.GetSystem<ParticleManager>();

            if (null != pm)
            {
                pm.StopParticle(m_particleId);
            }
        }

        public bool IsPlaying()
        {
            // A pending delayed action counts as playing.
            if (null != m_timer)
            {
                return true;
            }

            ParticleManager pm = GameEngine.Instance.GetSystem<ParticleManager>();

            if (null != pm)
            {
                return pm.IsPlaying(m_particleId);
            }

            return false;
        }

        /// <summary>
        /// No effect, so a pending delayed action still fires when its timer ends.
        /// </summary>
        public void FastForward()
        {
        }
    }
}
