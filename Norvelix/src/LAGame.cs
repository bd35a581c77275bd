/*
 * Boots a game scene by collecting controller components from the configured objects, initializing
 * all of them, then starting all of them. GetController lets each controller find the others
 * through this starter during those phases.
 */
using UnityEngine;
using Norvelix;
using System.Collections.Generic;

public class LAGame : MonoBehaviour, IGameStarter {
    public List<GameObject> m_gameControllerObjects = new List<GameObject>();
    
    private List<IGameController> m_gameControllers = new List<IGameController>();
    private GameEngine m_gameEngine;

    #region implemented interfaces
    
    public GameEngine GetGameEngine ()
	{
		return m_gameEngine;
	}

    /// <summary>
    /// Returns the first collected controller of type T, in list order, or null when none matches.
    /// </summary>
    public T GetController<T>() where T : class {
        foreach(IGameController controller in m_gameControllers) {
            if (controller is T) {
                return controller as T;
            }
        }

        return default(T);
    }

	#endregion

	void Start ()
	{
		m_gameEngine = GameEngine.Instance;

        // This runs in Start, so controllers are collected only after every object in the scene
        // has had its Awake.
        InitControllers();
	}

    private void InitControllers() {
        for (int i = 0; i < m_gameControllerObjects.Count; i++) 
        {
            IGameController curController = m_gameControllerObjects[i].GetComponent<IGameController>();
            if (null != curController) {
                m_gameControllers.Add(curController);
            } else 
            {
                Debug.LogError("game controller objects " + m_gameControllerObjects[i] + " is not a game controller");
            }
        }

        // Every controller is initialized before any is started. Init may look up other
        // controllers, for example StoryTextController finds InventoryController, and the list is
        // complete before that first pass begins.
        for (int i = 0; i < m_gameControllers.Count; i++) 
        {
            m_gameControllers[i].InitGameController(this);
        }

        for (int i = 0; i < m_gameControllers.Count; i++) 
        {
            m_gameControllers[i].StartGameController();
        }
    }
}
