/*
 * Builds a TransitionableController from the ITransition components listed in the inspector, or
 * from every ITransition on its own GameObject when the list is empty, keyed by each transition's
 * name. Setup runs in Awake and starts the play-on-awake ids. SetPlay stops the other
 * play-on-awake transitions, activates the object and plays the requested one. DidPlay hides the
 * object when the finished id is in the hide-on-complete list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class TransitionableInspector : MonoBehaviour, ITransitionable 
    {
        public string m_transitionableId;
        TransitionableController m_transitionable;
        public List<Component> m_transitionObjects = new List<Component>();
        public List<string> m_shouldHideOnCompleteIds = new List<string>();
        public List<string> m_shouldPlayOnAwakeIds = new List<string>();

        public void Setup()
        {
            // With an empty id the controller is never built, and IsPlaying and IsPlayingAny then
            // report false.
            if (string.IsNullOrEmpty(m_transitionableId))
            {
                Debug.LogError("transitionable id cant be empty");
                return;
            }

            m_transitionable = new TransitionableController(m_transitionableId);

            for (int i = 0; i < m_transitionObjects.Count; i++)
            {
                ITransition it = m_transitionObjects[i] as ITransition;

                if (null != it)
                {
                    m_transitionable.AddTransition(it.GetTransitionName(), it);
                }
                else 
                {
                    // The invalid entry is skipped, but because the list is not empty the
                    // GetComponents fallback below does not run.
                    Debug.LogError("component must be a ITransition component!");
                }
            }

            if (m_transitionObjects.Count == 0)
            {
                ITransition[] transitions = GetComponents<ITransition>();

                for (int i = 0; i < transitions.Length; i++) 
                {
                    m_transitionable.AddTransition(transitions[i].GetTransitionName(), transitions[i]);
                }
            }

            for (int i = 0; i < m_shouldPlayOnAwakeIds.Count; i++)
            {
                // Ids with no matching transition are ignored because PlayTransition returns false
                // for them.
                m_transitionable.PlayTransition(m_shouldPlayOnAwakeIds[i]);
            }
        }

        void Awake()
        {
            Setup();
        }

        public string GetId()
        {
            return m_transitionableId;
        }

        public void SetPlay(string transitionId)
        {
            // Only play-on-awake transitions are stopped; any other transition that is still
            // running keeps going.
            for (int i = 0; i < m_shouldPlayOnAwakeIds.Count; i++)
            {
                if (m_shouldPlayOnAwakeIds[i] != transitionId)
                {
                    m_transitionable.StopTransition(m_shouldPlayOnAwakeIds[i]);
                }
            }

            gameObject.SetActive(true);

            m_transitionable.PlayTransition(transitionId);
        }

        public bool IsPlaying(string transitionId)
        {
            if (null == m_transitionable)
                return false;

            return m_transitionable.IsPlaying(transitionId);
        }

        public bool IsPlayingAny()
        {
            if (null == m_transitionable)
                return false;

            return m_transitionable.IsPlayingAny();
        }

        /// <summary>
        /// No preparation is needed before playing.
        /// </summary>
        public void WillPlay(string transitionId)
        {
        }

        public void DidPlay(string transitionId)
        {
            for (int i = 0; i < m_shouldHideOnCompleteIds.Count; i++)
            {
                // Any finished id in the list hides the whole GameObject, which SetPlay activates
                // again on its next call.
                if (m_shouldHideOnCompleteIds[i] == transitionId
                    && null != gameObject)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        public void SetFastForward(string transitionId)
        {
            m_transitionable.FastForwardTransition(transitionId);
        }
    }
}
