/*
 * Fades a CanvasGroup with m_fadeData through TransitionUtil. Stopping, completing and the playing
 * check all go through DOTween, using the group as the tween target.
 */
using UnityEngine;
using DG.Tweening;

namespace Norvelix
{
	[RequireComponent(typeof(CanvasGroup))]
    public class TransitionCanvasGroup : MonoBehaviour, ITransition
	{
        #region Fields
		public string m_transitionId;
        public CanvasGroup m_canvasGroup;
		public FadeData m_fadeData;
		
		private TransitionUtil m_transitionUtil = new TransitionUtil();
		#endregion
        
		public string GetTransitionName()
		{
			return m_transitionId;
		}
		
		public void Play()
		{
			m_transitionUtil.SetFade( m_canvasGroup, m_fadeData );
		}
		
		public void Stop()
		{
			m_canvasGroup.DOKill();
		}

		public bool IsPlaying()
		{
			// True while any DOTween tween targets this group, not only the one that Play started.
			return DOTween.IsTweening( m_canvasGroup );
		}
		
		public void FastForward()
		{
			// Jumps running tweens to their end values, so the fade lands on its final alpha at
			// once.
			m_canvasGroup.DOComplete();
		}
	}
}
