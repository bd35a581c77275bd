/*
 * Plays its slides one after another as "OnSlide" transitions in a TransitionManagerQueue. Each
 * frame it turns changes in the queue length into slide indices, hides the previous slide and
 * notifies listeners, then notifies them once when the queue empties.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Norvelix
{
	public class SlideShowManager : MonoBehaviour
	{
		public List< GameObject > m_slideObjects = new List<GameObject>{};

        #region Fields
		private bool m_hasFinished;
		
		private List< ISlideShowListener > m_slideListeners = new List< ISlideShowListener >();
		
	    private List< ITransitionable > m_slides = new List< ITransitionable >();
	    
		private ITransitionManager m_transitionManager = new TransitionManagerQueue();
		/// <summary>
		/// Starts at -1 so the first Update always sees a change and announces slide 0.
		/// </summary>
		private int m_lastTransitionCount = -1;
        #endregion
		
		public void AddSlideShowListener( ISlideShowListener listener )
		{
			m_slideListeners.Add( listener );
		}
		
	    public void Play()
	    {
		    for (int i = 0; i < m_slides.Count; ++i)
			{
		    	m_transitionManager.AddTransition( m_slides[i], "OnSlide" );
			}	
		}
	    
	    public void Setup( GameEngine gameEngine )
	    {
			for (int i = 0; i < m_slideObjects.Count; ++i)
			{
				m_slides.Add( m_slideObjects[i].GetComponent<ITransitionable>() );
			}
			
	    	// Setup must run after m_slideObjects is filled, since Play only queues what m_slides
	    	// holds.
	    	Play();
	    }
	    
		private void Update()
	    {
			m_transitionManager.UpdateTransitions();
			if (m_lastTransitionCount != m_transitionManager.CountTransition())
			{
				m_lastTransitionCount = m_transitionManager.CountTransition();
				
				// The number of finished slides. With 3 slides the counts 3, 2, 1, 0 give indices
				// 0, 1, 2, 3.
				int curIdx = Mathf.Abs( m_lastTransitionCount - m_slideObjects.Count );
				// disable obj			
				if (curIdx > 0 && curIdx < m_slideObjects.Count)
				{
					// Hides the slide that just ended. At index 3 of 3 nothing is hidden, so the
					// last slide stays active.
					m_slideObjects[curIdx - 1].SetActive( false );
				}
				
				if (m_transitionManager.IsPlaying())
				{
					for (int i = 0; i < m_slideListeners.Count; ++i)
					{
						m_slideListeners[i].OnNextSlideShow( curIdx );
					}
				}	
				else if (!m_hasFinished)
				{
					// The flag keeps OnDoneSlideShow to a single call, even though the count can
					// change again later.
					m_hasFinished = true;
					for (int i = 0; i < m_slideListeners.Count; ++i)
					{
						m_slideListeners[i].OnDoneSlideShow();
					}
				}
			}
		}
	}
}
