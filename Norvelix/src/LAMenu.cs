/*
 * Drives the main menu. Start pulls systems from the GameEngine singleton, applies the saved
 * language, binds the volume sliders to the AudioManager and shows the store buttons only when
 * in-app purchases are on. Button handlers save and load the next scene, reset saved data after a
 * confirmation alert, open the store, restore purchases, run the credits or open external links.
 * Language changes arrive through SelectLangController, and particles start and stop with the
 * view's appear and disappear phases.
 */
using UnityEngine;
using Norvelix;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LAMenu : MonoBehaviour, ISelectLangListener, IViewListener
{
    GameEngine m_gameEngine;
    public LocTextsManager m_locTextsManager;
    GamePersisters m_persisters;
    SettingsData m_settingsData;
    AudioManager m_audioManager;
    ParticleManager m_particleManager;

    public Slider m_bgmSlider;
    public Slider m_sfxSlider;
    public SelectLangController m_selectLangController;
    public GameObject m_storeBtn;
    public GameObject m_restoreBtn;

    void Start()
    {
        m_gameEngine = GameEngine.Instance;

        m_particleManager = m_gameEngine.GetSystem<ParticleManager>();

        // Localization must be set up before SetLanguage below, because that method calls
        // SetTexts.
        m_locTextsManager.Setup(m_gameEngine.GetSystem<LocalizationManager>());
        m_persisters = m_gameEngine.GetSystem<GamePersisters>();
        // SetLanguage writes Lang into this object, and the sliders read their starting values
        // from it.
        m_settingsData = m_persisters.GetData<SettingsData>();

        SetLanguage(m_settingsData.Lang);

        m_audioManager = m_gameEngine.GetSystem<AudioManager>();

        // The value is set before the listener is added, so loading the saved volume does not call
        // SetBgmVolume; the same holds for the sfx slider below.
        m_bgmSlider.value = m_settingsData.BgmVolume;
        m_bgmSlider.onValueChanged.AddListener((float value) =>
            {
                m_audioManager.SetBgmVolume(value);
            });

        m_sfxSlider.value = m_settingsData.FxVolume;
        m_sfxSlider.onValueChanged.AddListener((float value) =>
            {
                m_audioManager.SetSfxVolume(value);
            });

        // Registering this object as a listener routes later language choices to OnChangeLang.
        m_selectLangController.Setup(m_gameEngine);
        m_selectLangController.AddListener(this);

        SetIapStuff();
    }

    void SetIapStuff()
    {
        // The store button and the restore button both follow this one flag.
        bool doShow = GameConstants.IS_IAP_ON;
        m_storeBtn.SetActive(doShow);
        m_restoreBtn.SetActive(doShow);
    }

    public void OnChangeLang(string langId)
    {
        // Only refreshes the texts; unlike SetLanguage, it does not write the language into the
        // settings.
        m_locTextsManager.SetTexts(langId);
    }

    public void ToGameScene()
    {
        // Saves before the scene load; the Loading scene then loads Gameplay through LALoading.
        m_persisters.SaveAll();
        SceneManager.LoadScene("Loading");
    }

    public void SetLanguage(string lang)
    {
        m_settingsData.Lang = lang;
        m_locTextsManager.SetTexts(m_settingsData.Lang);
    }

    public void ResetGame()
    {
        // "alert_reset_game" is a localization key; the yes callback resets all persisted data
        // through GamePersisters.Reset.
        m_gameEngine.GetSystem<AlertManager>()
                    .GetAlertWindow()
                    .ShowLocalizedAlert("alert_reset_game")
                    .SetCallbackYes(true, () =>
            {
                m_persisters.Reset();
            })
                    .SetCallbackNo(true);
    }

    public void OnStore()
    {
        m_gameEngine.GetSystem<LAStoreManager>().ShowStore(true);
    }

    public void OnRestorePurchase()
    {
        m_gameEngine.GetSystem<LAStoreManager>().RestorePurchase();
    }

    public void ShowCredits()
    {
        m_gameEngine.GetSystem<CreditsManager>().Animate();
    }

    public void OnMoreGames1()
    {
        // Both more-games links and the social link come from GameConstants.
        Application.OpenURL(GameConstants.MORE_GAMES_1_LINK_ANDROID);
    }

    public void OnMoreGames2()
    {
        Application.OpenURL(GameConstants.MORE_GAMES_2_LINK_ANDROID);
    }

    public void OnFacebook()
    {
        Application.OpenURL(GameConstants.FB_LINK);
    }

    #region IViewListener implementation

    public void OnDidAppear()
    {
    }

    public void OnWillAppear()
    {
        // Starts the particle each time the menu is about to appear; OnWillDisappear stops all
        // particles.
        m_particleManager.PlayParticle("FxMistTop1");
    }

    public void OnDidDisappear()
    {
    }

    public void OnWillDisappear()
    {
        m_particleManager.StopAll(false);
    }

    #endregion
}
