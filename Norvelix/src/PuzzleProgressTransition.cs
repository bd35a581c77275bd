/*
 * Shows one stage object at a time in response to progress events. Whenever the event's stage
 * changes, it queues OnEnd on the old stage and OnStart on the new one, and Update advances the
 * queued transitions each frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class PuzzleProgressTransition : MonoBehaviour, IPuzzleProgressListener
    {
        private int m_curStage = 0;
        public List<GameObject> m_transitionableObjects = new List<GameObject>();
        private List<ITransitionable> m_transitionables = new List<ITransitionable>();
        private ITransitionManager m_transitionManager = new TransitionManagerQueue();

        private void InitTransitionables()
        {
            for (int i = 0; i < m_transitionableObjects.Count; i++)
            {
                m_transitionables.Add(m_transitionableObjects[i].GetComponent<ITransitionable>());

                // Only the first stage object starts active.
                if(i > 0)
                {
                    m_transitionableObjects[i].SetActive(false);
                }
            }
        }
        private void Update()
        {
            m_transitionManager.UpdateTransitions();
        }

        public void OnInitProgress(int maxStage, int maxTries)
        {
            InitTransitionables();
        }

        public void OnProgress(PuzzleProgressEvent ev)
        {
            // Events on the last stage, or for the stage already shown, change nothing.
            // ev.m_curStage has to be a valid index into the stage objects.
            if (ev.m_isLastStage == false && m_curStage != ev.m_curStage)
            {
                if (m_curStage > 0 || ev.m_curStage > 0)
                {
                    m_transitionManager.AddTransition(m_transitionables[m_curStage], "OnEnd");
                }
                m_curStage = ev.m_curStage;
                m_transitionManager.AddTransition(m_transitionables[ev.m_curStage], "OnStart");
            }
        }
    }
}
