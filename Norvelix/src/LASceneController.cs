/*
 * Gameplay scene controller that follows the IGameController order. InitGameController caches
 * engine systems, StartGameController starts the puzzle controller, and ToMainMenu stops sound
 * effects, saves and loads the menu scene.
 */
using Norvelix;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LASceneController : MonoBehaviour, IGameController
{
    public CSceneController m_sceneController;
    public LAPuzzleController m_puzzleController;
    IGameStarter m_gameStarter;
    GamePersisters m_persisters;
    CameraManager m_cameraManager;
    AudioManager m_audioManager;

    public void ToMainMenu()
    {
        m_audioManager.GetSfxManager().StopAllAudio();
        m_persisters.SaveAll();
        // Switches the particle camera back on, since LAPuzzleParent.WillShowRoot(false) can turn
        // it off.
        m_cameraManager.ShowParticleCamera(true);
        SceneManager.LoadScene("MainMenu");
    }

    public void InitGameController(IGameStarter gameStarter)
    {
        m_gameStarter = gameStarter;
        m_persisters = gameStarter.GetGameEngine().GetSystem<GamePersisters>();
        m_cameraManager = gameStarter.GetGameEngine().GetSystem<CameraManager>();
        m_audioManager = gameStarter.GetGameEngine().GetSystem<AudioManager>();
    }

    public void StartGameController()
    {
        m_puzzleController.InitPuzzle(m_gameStarter);
    }
}
