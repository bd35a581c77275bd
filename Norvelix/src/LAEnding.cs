/*
 * Plays the ending slide show, then shows the credits and returns to the main menu with saved
 * progress reset. Start hooks up the optional slide text and then this object as listeners, so
 * OnDoneSlideShow runs when the slides end.
 */
using UnityEngine;
using Norvelix;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LAEnding : MonoBehaviour, ISlideShowListener {
    private GameEngine m_gameEngine;
    public SlideShowManager m_slideShowManager;
    public SlideShowText m_slideShowText;
	
    void Start () 
    {        
        m_gameEngine = GameEngine.Instance;
        if (null != m_slideShowText) {
            m_slideShowText.Setup(m_gameEngine.GetSystem<LocalizationManager>());        
            m_slideShowManager.AddSlideShowListener(m_slideShowText);
        }

        m_slideShowManager.Setup(m_gameEngine);
        m_slideShowManager.AddSlideShowListener(this);

    }
    
    #region ISlideShowListener implementation
    public void OnNextSlideShow (int curSlide)
	{

	}

	public void OnDoneSlideShow ()
	{
        print("done slide show");
        // The credits can't be interrupted while they animate. The completion callback lifts that
        // lock, resets the saved data and hides the credits, and only then loads the main menu.
        m_gameEngine.GetSystem<CreditsManager>().Uninterruptable = true;
        m_gameEngine.GetSystem<CreditsManager>().Animate(0, () => {
            m_gameEngine.GetSystem<CreditsManager>().Uninterruptable = false;
            m_gameEngine.GetSystem<GamePersisters>().Reset();        
            m_gameEngine.GetSystem<CreditsManager>().Hide();
            SceneManager.LoadScene("MainMenu");
        });
	}
     #endregion

}
