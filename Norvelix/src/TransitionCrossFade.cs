using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Norvelix
{
	/// <summary>
	/// Alternates two images over a sprite list; whichever is visible fades out while the other
	/// fades in.
	/// </summary>
	public class TransitionCrossFade : MonoBehaviour, ITransition
	{
        #region Fields
		public string m_transitionId;
        public List< Image > m_images;
		
		public List< Sprite > m_sprites;
		public FadeData m_fadeIn;
		public FadeData m_fadeOut;
		
		private TransitionUtil m_transitionUtil = new TransitionUtil();
		
		private int m_curSprite;
		#endregion
        
        private void SetCrossFadeImg( Image img )
		{
			// Any alpha above zero counts as visible, so an image caught mid-fade is faded out.
			m_transitionUtil.SetFade( img, (img.color.a > 0.0f) ? m_fadeOut : m_fadeIn );
		}
        
		public string GetTransitionName()
		{
			return m_transitionId;
		}
		
		public void Play()
		{
			// The visible image keeps the current sprite and fades out; the other takes the next.
			int cur = (m_images[0].color.a > 0.0f) ? 0 : 1;
			m_images[cur].sprite = m_sprites[m_curSprite];
			SetCrossFadeImg( m_images[cur] );
			
			// With 3 sprites and m_curSprite at 2, the next sprite wraps to 0; the list needs at
			// least one sprite and there must be two images.
			int nextSprite = m_curSprite + 1;
			if (nextSprite >= m_sprites.Count) { nextSprite = 0; }
			
			m_images[1 - cur].sprite = m_sprites[nextSprite];
			SetCrossFadeImg( m_images[1 - cur] );

			// The incoming sprite becomes the current one, so the next Play keeps it on the image
			// that then shows.
			m_curSprite = nextSprite;
		}
		
		public void Stop()
		{
			m_images[0].DOKill();
			m_images[1].DOKill();
		}

		public bool IsPlaying()
		{
			return (DOTween.IsTweening( m_images[0] ) || DOTween.IsTweening( m_images[1] ));
		}
		
		public void FastForward()
		{
			m_images[0].DOComplete();
			m_images[1].DOComplete();
		}
	}
}
