/*
 * Runs queued transitions side by side. A task is started on the first UpdateTransitions call
 * after it is added, and it is removed on a later call once its transitionable reports the id as
 * no longer playing. UpdateTransitions must be called repeatedly, for example once per frame, for
 * tasks to advance. IsPlaying reports whether any task is still queued.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class TransitionManagerParallel : ITransitionManager
    {
        private List<TransitionTask> m_transitionLists = new List<TransitionTask>();

        public TransitionManagerParallel ()
        {

        }

        public void AddTransition(ITransitionable transitionable, string transitionId)
        {
            m_transitionLists.Add(new TransitionTask(transitionable, transitionId));
        }

        public void UpdateTransitions()
        {
            // The loop walks backwards so that RemoveAt does not shift entries that have not yet
            // been visited.
            for (int i = m_transitionLists.Count - 1; i >= 0; i--)
            {
                TransitionTask transitionTask = m_transitionLists[i];

                // A task whose transitionable is null is neither started nor removed, so it stays
                // queued until Clear.
                if (transitionTask.m_transitionable != null)
                {
                    if (!transitionTask.m_isPlaying)
                    {
                        // The flag is set before the calls so each task starts only once, with
                        // SetPlay followed by WillPlay.
                        transitionTask.m_isPlaying = true;
                        transitionTask.m_transitionable.SetPlay(transitionTask.m_transitionId);
                        transitionTask.m_transitionable.WillPlay(transitionTask.m_transitionId);
                    }
                    else 
                    {
                        // The finish check only happens on a later call than the start, so each
                        // task spans at least two UpdateTransitions calls before DidPlay runs.
                        if (!transitionTask.m_transitionable.IsPlaying(transitionTask.m_transitionId) && null != transitionTask.m_transitionable)
                        {
                            transitionTask.m_transitionable.DidPlay(transitionTask.m_transitionId);
                            m_transitionLists.RemoveAt(i);
                        }
                    }
                }    
            }
        }

        public bool IsPlaying()
        {
            // Tasks that are queued but not yet started also count.
            return m_transitionLists.Count > 0;
        }

        public int CountTransition()
        {
            return m_transitionLists.Count;
        }

        public void Clear()
        {
            m_transitionLists.Clear();
        }
    }
}
