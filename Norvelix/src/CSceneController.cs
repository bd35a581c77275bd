/*
 * Central screen controller. Awake sets up each listed screen and button, indexes screens by id,
 * then starts the "OnAppear" transition on each default screen. Button taps arrive through
 * ProcessSceneEvent and are broadcast to registered observers, but only while no transition is
 * running. Update advances the transition manager each frame.
 */
namespace Norvelix
{
    using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// Payload a CButtonScreenOpener sends when tapped; it reaches observers unchanged through
    /// ProcessSceneEvent.
    /// </summary>
    [System.Serializable]
    public struct ButtonOpenerData
    {
        public string m_buttonId;
        public bool m_setShow;

        public ButtonOpenerData(string id, bool setShow)
        {
            m_buttonId = id;
            m_setShow = setShow;
        }
    }
    public struct SetVisibleData
    {
        public string m_viewId;
        public bool m_visible;
        public bool m_isOneAtATime;
        public SetVisibleData(string id, bool visible, bool oneAtATime)
        {
            m_viewId = id;    
            m_visible = visible;
            m_isOneAtATime = oneAtATime;
        }
    }

    public class CSceneController : MonoBehaviour
    {                                     
        public List<CScreen> m_screens = new List<CScreen>();
        /// <summary>
        /// Filled in SetupAll, where Dictionary.Add throws on a duplicate m_screenId, so screen ids
        /// must be unique.
        /// </summary>
        private Dictionary<string, CScreen> m_screenDicts = new Dictionary<string, CScreen>();
        public List<CButtonScreenOpener> m_buttons = new List<CButtonScreenOpener>();
        public List<CScreen> m_defaultScreens = new List<CScreen>();
        private ITransitionManager m_transitionManager = new TransitionManagerParallel();
        private MessageManager m_messageManager = new MessageManager();

        void Awake()
        {
            SetupAll();
            SetDefaultScreens();
        }
        private void SetupAll()
        {
            for (int i = 0; i < m_screens.Count; i++) {
                m_screens[i].Setup(this);
                m_screenDicts.Add(m_screens[i].m_screenId, m_screens[i]);
            }

            for (int i = 0; i < m_buttons.Count; i++) {
                m_buttons[i].Setup(this);
            }
        }
        /// <summary>
        /// Runs after SetupAll, so each screen has already been set up with this controller before
        /// its transition is queued.
        /// </summary>
        private void SetDefaultScreens()
        {
            for (int i = 0; i < m_defaultScreens.Count; i++) {
                PlayTransition(m_defaultScreens[i], "OnAppear");
            }
        }
        
        public void PlayTransition(ITransitionable transitionable, string transitionId)
        {
            // A transition already playing under the same id is not queued again, so repeated
            // calls do not stack duplicates.
            if (!transitionable.IsPlaying(transitionId)) {
                m_transitionManager.AddTransition(transitionable, transitionId);
            }
        }

        /// <summary>
        /// Events that arrive while any transition is playing are dropped, not queued, so a tap
        /// during a transition has no effect.
        /// </summary>
        public void ProcessSceneEvent<T>(T t)
        {
            if (m_transitionManager.IsPlaying()) {
                return;
            }
            m_messageManager.BroadcastMessage<T>(t);
        }

        public void AddSceneObserver(IObserver observer)
        {
            m_messageManager.AddObserver(observer);
        }

        public void RemoveSceneObserver(IObserver observer)
        {
            m_messageManager.RemoveObserver(observer);
        }

        void Update()
        {
            m_transitionManager.UpdateTransitions();
        }

        /// <summary>
        /// Same check ProcessSceneEvent uses to decide whether to drop events.
        /// </summary>
        public bool IsTransitioning()
        {
            return m_transitionManager.IsPlaying();
        }
    }
}
