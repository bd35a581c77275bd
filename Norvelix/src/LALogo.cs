/*
 * Waits just over 0.2 seconds after the logo view has appeared, then asks the scene controller
 * once to show TitleScreen.
 */
using Norvelix;
using UnityEngine;

public class LALogo : MonoBehaviour, IViewListener
{
    public CSceneController m_sceneController;
    float m_counterChangeTitle;
    bool m_startCounting;
    bool m_hasChanged;
    #region IViewListener implementation

    public void OnDidAppear()
    {
        // Counting starts only once the view has appeared, not on Start.
        m_startCounting = true;
    }

    public void OnWillAppear()
    {
    }

    public void OnDidDisappear()
    {
    }

    public void OnWillDisappear()
    {
    }

    #endregion

    void Update()
    {
        if (m_startCounting)
        {
            m_counterChangeTitle += Time.deltaTime;
            // At 60 frames per second deltaTime is about 0.0167, so the counter passes 0.2 after
            // about 12 to 13 frames; m_hasChanged stops any repeat request.
            if (m_counterChangeTitle > .2f && !m_hasChanged)
            {
                m_hasChanged = true;
                m_sceneController.ProcessSceneEvent(new SetVisibleData("TitleScreen", true, true));
            }
        }


    }
}
