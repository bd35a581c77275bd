/*
 * Shows localized captions for each slide as a slide-show listener. On each slide every Text is
 * reset to transparent, then each caption id configured for that slide is looked up and faded in
 * with its own duration and delay.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Norvelix
{
	public class SlideShowText : MonoBehaviour, ISlideShowListener
	{
        #region Fields
		public List< Text > m_texts = new List< Text >();
	    public List< TxtPerSlides > m_textsPerSlides = new List< TxtPerSlides >();
		
		private LocalizationManager m_locManager;
        #endregion
		
		private void FadeInText( int idx, float duration, float delay, string txt )
		{
			// Kills any running tween and sets alpha to 0 so the fade always starts from
			// invisible.
			ResetText( idx );
			
			m_texts[idx].DOFade( 1.0f, duration ).SetDelay( delay );
			m_texts[idx].text = txt;
		}
		
		private void ResetText( int idx )
		{
			m_texts[idx].DOKill();
			Color c = m_texts[idx].color;
			c.a = 0.0f;
			m_texts[idx].color = c;
		}
		
		private void ResetTexts()
		{
			for (int i = 0; i < m_texts.Count; ++i) { ResetText( i ); }
		}
	
		// ISlideShowListener
		
		public void OnNextSlideShow( int curSlide )
		{
			// Hides the previous slide's captions, including those the new slide does not reuse.
			ResetTexts();
			
			// Slides beyond the configured list reuse the last entry. For example, slide 3 with 2
			// entries uses entry 1.
			int slideIdx = Mathf.Clamp( curSlide, 0, m_textsPerSlides.Count - 1 );
			for (int i = 0; i < m_textsPerSlides[slideIdx].m_txtIds.Count; ++i)
			{
				string txt = m_locManager.GetLocalizedText( m_textsPerSlides[slideIdx].m_txtIds[i].m_txtId );
				
				// Ids with no translation leave their Text hidden.
				if (txt != LocalizationManager.DEFAULT_LOC_TEXT)
				{
					// Extra caption ids beyond the available Text components all land on the last
					// one, and each overwrites the one before.
					int idx = Mathf.Clamp( i, 0, m_texts.Count -1 );
					FadeInText( idx, m_textsPerSlides[slideIdx].m_txtIds[i].m_duration, m_textsPerSlides[slideIdx].m_txtIds[i].m_delay, txt );
				}
			}	
		}
		
		public void OnDoneSlideShow()
		{
			ResetTexts();
		}
		
		public void Setup( LocalizationManager locManager )
		{
			m_locManager = locManager;
		}
	}
}
