/*
 * Runs the "OnSolved" transition on a set of transitionables in parallel and reports through
 * UpdatePostProcessor whether they are still playing. Callers build it from GameObjects or from
 * existing transitionables, then call UpdatePostProcessor each update until it returns false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{
    public class PostPuzzleSolvedProcessor
    {
        private List<ITransitionable> m_transitionables;

        private ITransitionManager m_transitionManager;

        private bool m_hasStarted;
        private string m_onSolvedTransitionId = "OnSolved";

        public PostPuzzleSolvedProcessor(List<GameObject> transitionableObjects)
        {
            m_transitionables = new List<ITransitionable>();
            for (int i = 0; i < transitionableObjects.Count; ++i)
            {
                var trans = transitionableObjects[i].GetComponent<ITransitionable>();
                if (trans!= null)
                {
                    m_transitionables.Add(trans);
                }
            }

            m_transitionManager = new TransitionManagerParallel();
        }

        public PostPuzzleSolvedProcessor(List<ITransitionable> transitionables)
        {
            // Copies the list, so later changes to the caller's list do not affect this processor.
            m_transitionables = new List<ITransitionable>(transitionables);

            m_transitionManager = new TransitionManagerParallel();
        }

        /// <summary>
        /// start tran without waiting updates
        /// </summary>
        public void ForceSolve()
        {
            for (int i = 0; i < m_transitionables.Count; ++i)
            {
                m_transitionManager.AddTransition(m_transitionables[i], m_onSolvedTransitionId);
            }
        }

        public bool IsBusy()
        {
            return m_transitionManager.IsPlaying();
        }

        public bool UpdatePostProcessor()
        {
            // The first call only queues the transitions and returns true without advancing them.
            // Example with two transitionables: call 1 queues both and returns true; later calls
            // update them and return true while IsPlaying holds, then false once both finish.
            if (!m_hasStarted)
            {
                m_hasStarted = true;
                ForceSolve();
                return true;
            }
            else
            {
                m_transitionManager.UpdateTransitions();
                if (m_transitionManager.IsPlaying())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
