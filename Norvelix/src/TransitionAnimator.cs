/*
 * Fires an Animator trigger named by its id and reports playing until HasFinishedPlayingAnim
 * returns true in Update. Stop and FastForward do nothing.
 */
using UnityEngine;

namespace Norvelix
{
	public class TransitionAnimator : MonoBehaviour, ITransition
	{
        #region Fields
		public string m_transitionId;
		public Animator m_animator;
		
		private bool m_isPlaying;
		#endregion
        
		public string GetTransitionName()
		{
			return m_transitionId;
		}
		
		public void Play()
		{
			m_animator.SetTrigger( m_transitionId );
			// Cleared only in Update, so IsPlaying stays true at least until a later frame.
			m_isPlaying = true;
		}
		
		public void Stop()
		{
		}
	
		public bool IsPlaying()
		{
			return m_isPlaying;
		}
		
		public void FastForward()
		{
		}
		
		private void Update()
		{
			if (m_animator.HasFinishedPlayingAnim( m_transitionId ))
			{
				m_isPlaying = false;
			}
		}
	}
}
