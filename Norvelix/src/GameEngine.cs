/*
 * Persistent singleton that creates and wires the game's systems. On the first Awake it builds a
 * LocalizationManager and initializes every ISystem found on the configured objects. It then
 * starts all systems in registration order and passes each loaded scene's build index to them.
 * GetSystem returns the first registered match. Global messages are relayed through a
 * MessageManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class GameEngine : MonoBehaviour
    {
        public List<GameObject> m_systemGameObjects = new List<GameObject>();

        private List<ISystem> m_systems = new List<ISystem>();
        private MessageManager m_globalMessenger = new MessageManager();

        public static GameEngine Instance { get; private set; }

        void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            for (int i = 0; i < m_systems.Count; ++i)
            {
                m_systems[i].OnChangeScene(scene.buildIndex);
            }
        }

        void Awake()
        {
            // Only the first instance registers systems and subscribes to scene loads; later
            // copies destroy their GameObject.
            if (!Instance)
            {
                Instance = this;
                InitSystems();
                StartSystems();
                UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
            }
            else
            {
                Destroy(gameObject);
            }
            
            DontDestroyOnLoad(gameObject);
        }

        void InitSystems()
        {
            // Registered first so systems initialized afterwards can look it up inside their own
            // InitSystem, as CreditsManager does.
            ISystem localizationManager = new LocalizationManager(
                    GameConstants.LOCALIZED_LANGUAGES, 
                    "localizations", 
                    GameConstants.LOCALIZED_TEXT_NAME, 
                    "en");
            localizationManager.InitSystem(this);
            m_systems.Add(localizationManager);

            for (int i = 0; i < m_systemGameObjects.Count; ++i)
            {
                // Takes one ISystem per listed object, and objects without one are skipped; list
                // order sets init and start order.
                ISystem system = m_systemGameObjects[i].GetComponent<ISystem>();
                if(system != null)
                {
                    system.InitSystem(this);
                    m_systems.Add(system);
                }
            }
        }

        /// <summary>
        /// All InitSystem calls finish before any StartSystem, so StartSystem may look up any
        /// registered system, as AudioManager does.
        /// </summary>
        void StartSystems()
        {
            for (int i = 0; i < m_systems.Count; ++i)
            {
                m_systems[i].StartSystem();
            }
        }

        /// <summary>
        /// Linear search in registration order; also matches base classes and interfaces, and
        /// returns null when nothing matches.
        /// </summary>
        public T GetSystem<T>() where T : class
        {
            foreach(var s in m_systems)
            {
                if(s is T)
                {
                    return (s as T);
                }
            }

            return null;
        }

        public void AddGlobalObserver(IObserver observer)
        {
            m_globalMessenger.AddObserver(observer);
        }

        public void RemoveGlobalObserver(IObserver observer)
        {
            m_globalMessenger.RemoveObserver(observer);
        }

        public void BroadcastGlobalEvent<T>(T ev)
        {
            m_globalMessenger.BroadcastMessage<T>(ev);
        }
    }
}
