/*
 * Maps transition ids to ITransition objects for one transitionable id, and plays, stops,
 * fast-forwards or queries entries by id. Unknown ids give a false or null result instead of an
 * exception. PlayTransition also records the transition it plays as the last one played.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class TransitionableController
    {
        public string m_transitionableId;
        /// <summary>
        /// Each key may appear only once; AddTransition throws when two transitions share a name.
        /// </summary>
        public Dictionary<string, ITransition> m_transitions = new Dictionary<string, ITransition>();
        public bool m_isPlaying;
        ITransition m_lastPlayedTransition;

        public TransitionableController(string transitionableId)
        {
            m_transitionableId = transitionableId;
            m_isPlaying = false;
        }

        public ITransition GetLastPlayedTransition()
        {
            return m_lastPlayedTransition;
        }

        public void AddTransition(string key, ITransition transition)
        {
            m_transitions.Add(key, transition);
        }

        public ITransition GetTransition(string transitionId)
        {
            // A null id throws from the dictionary lookup, while an unknown id returns null.
            if (m_transitions.ContainsKey(transitionId))
            {
                return m_transitions[transitionId];
            }

            return null;
        }

        public bool FastForwardTransition(string transitionId)
        {
            ITransition transition = GetTransition(transitionId);

            if (null != transition)
            {
                transition.FastForward();
                return true;
            }

            return false;
        }

        public bool PlayTransition(string transitionId)
        {
            ITransition transition = GetTransition(transitionId);

            if (null != transition)
            {
                // Recorded before Play, and kept after the transition ends or is stopped.
                m_lastPlayedTransition = transition;
                transition.Play();
                return true;
            }

            return false;
        }

        public bool StopTransition(string transitionId)
        {
            ITransition transition = GetTransition(transitionId);

            if (null != transition)
            {
                transition.Stop();
                return true;   
            }

            return false;
        }

        /// <summary>
        /// When several transitions are playing, the dictionary's enumeration order decides which
        /// id is returned; the result is empty when none is playing.
        /// </summary>
        public string GetCurrentPlayingTransitionId()
        {
            foreach (KeyValuePair<string, ITransition> it in m_transitions)
            {
                if (it.Value.IsPlaying())
                {
                    return it.Key;
                }
            }

            return string.Empty;
        }

        public bool IsPlaying(string transitionId)
        {
            if (m_transitions.ContainsKey(transitionId))
            {
                return m_transitions[transitionId].IsPlaying();
            }

            return false;
        }

        /// <summary>
        /// True when any transition is playing.
        /// </summary>
        public bool IsPlayingAny()
        {
            foreach (KeyValuePair<string, ITransition> it in m_transitions)
            {
                if (it.Value.IsPlaying())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
