/*
 * Groups several ITransitionable targets so they act as one. SetPlay, WillPlay, DidPlay and
 * SetFastForward are forwarded to each member, and IsPlaying or IsPlayingAny is true as soon as
 * one member reports it. Members are gathered in Awake from inspector lists of components and
 * GameObjects, and can be added or removed at run time. Its own id is always empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Norvelix
{
    public class TransitionableContainer : MonoBehaviour, ITransitionable 
    {
        /// <summary>
        /// Entries that do not implement ITransitionable are skipped in Awake.
        /// </summary>
        public List<Component> m_transitionableComps = new List<Component>();
        /// <summary>
        /// Each GameObject contributes only the first ITransitionable that GetComponent finds on
        /// it.
        /// </summary>
        public List<GameObject> m_transitionableObjects = new List<GameObject>();
        List<ITransitionable> m_transitionables = new List<ITransitionable>();

        /// <summary>
        /// Awake does not remove duplicates, so a target listed twice receives each forwarded call
        /// twice; only AddTransitionable checks for duplicates.
        /// </summary>
        void Awake()
        {
            for (int i = 0; i < m_transitionableComps.Count; i++)
            {
                ITransitionable tComp = m_transitionableComps[i] as ITransitionable;

                if (tComp != null)
                {
                    m_transitionables.Add(tComp);
                }
            }

            for (int j = 0; j < m_transitionableObjects.Count; j++)
            {
                ITransitionable t = m_transitionableObjects[j].GetComponent<ITransitionable>();

                if (t != null)
                {
                    m_transitionables.Add(t);
                }
            }
        }

        public void AddTransitionable(ITransitionable transitionable)
        {
            if (!m_transitionables.Contains(transitionable))
            {
                m_transitionables.Add(transitionable);
            }
        }

        public bool RemoveTransitionable(ITransitionable transitionable)
        {
            // Returns false when the target was not a member.
            return m_transitionables.Remove(transitionable);
        }

        public string GetId()
        {
            return string.Empty;
        }

        public void SetPlay(string transitionId)
        {
            // The container's GameObject is activated before members are played, so members
            // beneath it in the hierarchy are active when they start.
            gameObject.SetActive(true);

            for (int i = 0; i < m_transitionables.Count; i++)
            {
                m_transitionables[i].SetPlay(transitionId);
            }
        }

        /// <summary>
        /// With no members the result is false.
        /// </summary>
        public bool IsPlaying(string transitionId)
        {
            bool isPlaying = false;

            for (int i = 0; i < m_transitionables.Count; i++)
            {
                if (m_transitionables[i].IsPlaying(transitionId))
                {
                    isPlaying = true;
                    break;
                }
            }

            return isPlaying;
        }

        public bool IsPlayingAny()
        {
            bool isPlaying = false;

            for (int i = 0; i < m_transitionables.Count; i++)
            {
                if (m_transitionables[i].IsPlayingAny())
                {
                    isPlaying = true;
                    break;
                }
            }

            return isPlaying;
        }

        public void WillPlay(string transitionId)
        {
            for (int i = 0; i < m_transitionables.Count; i++)
            {
                m_transitionables[i].WillPlay(transitionId);
            }
        }

        public void DidPlay(string transitionId)
        {
            for (int i = 0; i < m_transitionables.Count; i++)
            {
                m_transitionables[i].DidPlay(transitionId);
            }
        }

        public void SetFastForward(string transitionId)
        {
            for (int i = 0; i < m_transitionables.Count; i++)
            {
                m_transitionables[i].SetFastForward(transitionId);
            }
        }
    }
}
