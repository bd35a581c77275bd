/*
 * Drives one UI Image through the transition described by m_transitionData, delegating play, stop,
 * the playing check and completion to TransitionUtil.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Norvelix
{
    public class TransitionImage : MonoBehaviour, ITransition
	{
        #region Fields
        public Image m_image;
		public TransitionData m_transitionData;
		
		private TransitionUtil m_transitionUtil = new TransitionUtil();
		#endregion
        
		private void Awake()
		{
			// Falls back to an Image on the same GameObject when none was assigned in the
			// inspector.
			if (null == m_image)	{ m_image = GetComponent<Image>(); }
		}
		
		public string GetTransitionName()
		{
			// The name comes from m_transitionData, unlike the other transitions, which keep their
			// own id field.
			return m_transitionData.m_transitionId;
		}
		
		public void Play()
		{
			m_transitionUtil.SetTransition( m_image, m_transitionData );
		}
		
		public void Stop()
		{
			m_transitionUtil.Stop( m_image );
		}

		public bool IsPlaying()
		{
			return (m_transitionUtil.IsPlaying( m_image ));
		}
		
		public void FastForward()
		{
			m_transitionUtil.SetComplete( m_image );
		}
	}
}
