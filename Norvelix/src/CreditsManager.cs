/*
 * Runs the scrolling credits panel. On each Animate it loads the localized credits text, shows the
 * panel and stops any running tween on it. It then snaps the panel back to the position captured
 * in InitSystem and starts a linear relative move by (0, 3100). Hide is ignored while
 * Uninterruptable is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class CreditsManager : MonoBehaviour, ISystem
    {
        public GameObject m_creditsObject;
        public RectTransform m_rectTransform;

        public Text m_creditsText;

        public bool Uninterruptable { get; set; }

        private Vector2 m_originPos;
        private TransitionUtil m_transitionUtil;

        private LocalizationManager m_locManager;

        public void InitSystem(GameEngine gameEngine)
        {
            m_transitionUtil = new TransitionUtil();
            // Captured once, so every replay starts from the designer-placed position.
            m_originPos = m_rectTransform.anchoredPosition;
            // Requires the LocalizationManager to be registered first; GameEngine adds it before
            // other systems.
            m_locManager = gameEngine.GetSystem<LocalizationManager>();
        }

        public void StartSystem()
        {
        }

        public void OnChangeScene(int index)
        {
        }

        public void Hide()
        {
            if (!Uninterruptable)
            {
                m_creditsObject.SetActive(false);
            }
        }

        public void Animate(int loopCount = 0, DG.Tweening.TweenCallback callback = null)
        {
            m_creditsText.text = m_locManager.GetLocalizedText("credits_text");

            m_creditsObject.SetActive(true);
            // Stopping first keeps an earlier tween from fighting the new one after the position
            // reset.
            m_transitionUtil.Stop(m_rectTransform);
            m_rectTransform.anchoredPosition = m_originPos;
            m_transitionUtil.SetMove(
                m_rectTransform,
                new InterpolationData(new Vec2(0, 3100),
                new TweenData(TweenType.By, DG.Tweening.Ease.Linear, 40.0f, 0.0f, new LoopData(loopCount))),
                callback);
        }
    }
}
