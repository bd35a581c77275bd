/*
 * Runs queued transitions strictly one at a time. Each UpdateTransitions call advances only the
 * front task, which starts, is then polled, and finally reports completion and leaves the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Norvelix
{
	
	/// <summary>
	/// Pairs a target with a transition id. m_isPlaying records that the task has been started, not
	/// whether the target is still animating.
	/// </summary>
	internal class TransitionTask
	{
		public ITransitionable m_transitionable;
		public string m_transitionId;
		public bool m_isPlaying;
		
		public TransitionTask(ITransitionable transitionable, string transitionId)
		{
			m_transitionable = transitionable;
			m_transitionId = transitionId;
			m_isPlaying = false;
		}
	}
	
	public class TransitionManagerQueue : ITransitionManager
	{
		private Queue< TransitionTask > m_transitionQueues = new Queue< TransitionTask >();

		public void AddTransition( ITransitionable transitionable, string transitionId )
		{
			m_transitionQueues.Enqueue( new TransitionTask( transitionable, transitionId ) );
		}
		
		/// <summary>
		/// The next task starts only on the call after the previous one is dequeued, so there is a
		/// one-call gap between transitions.
		/// </summary>
		public void UpdateTransitions()
		{
			if (m_transitionQueues.Count > 0)
			{
				TransitionTask task = m_transitionQueues.Peek();
				if (!task.m_isPlaying)
				{
					task.m_isPlaying = true;
					// SetPlay comes before WillPlay, so WillPlay runs after the transition has
					// already been triggered.
					task.m_transitionable.SetPlay( task.m_transitionId );
					task.m_transitionable.WillPlay( task.m_transitionId );
				}
				else if (!task.m_transitionable.IsPlaying( task.m_transitionId ))
				{
					task.m_transitionable.DidPlay( task.m_transitionId );
					m_transitionQueues.Dequeue();
				}
			}
		}
		
		public bool IsPlaying()
		{
			// Also true while the front task has not started yet.
			return m_transitionQueues.Count > 0;
		}
		
		public int CountTransition()
		{
			return m_transitionQueues.Count;
		}
		
		public void Clear()
		{
			// Drops the tasks without calling DidPlay, including the one that is running.
			m_transitionQueues.Clear();
		}
	}
}
