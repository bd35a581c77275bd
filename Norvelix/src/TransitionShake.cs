/*
 * Shakes a RectTransform by punching its z rotation with DOTween, using ShakeRotationData for
 * strength, duration, vibrato, delay, ease and loops. Play first completes any tweens on the
 * target so each new shake starts from a settled rotation. IsPlaying, Stop and FastForward act on
 * every tween of that RectTransform, not only the shake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Norvelix
{
    public class TransitionShake : MonoBehaviour, ITransition
    {
        public string m_transitionId;
        public ShakeRotationData m_shake;
        public RectTransform m_rectTransform;

        public void SetShake(RectTransform rectTransform, ShakeRotationData shakeData)
        {
            // The punch swings around the current rotation and returns to it; an elasticity of 1
            // lets it overshoot fully to the opposite side.
            rectTransform.DOPunchRotation(
                new Vector3(0f, 0f, shakeData.m_strength), // strength
                shakeData.m_tween.m_duration, //duration
                shakeData.m_vibrato, //vibrato
                elasticity: 1
            ).SetDelay(shakeData.m_tween.m_delay).SetEase(shakeData.m_tween.m_easeType).SetLoops(shakeData.m_tween.m_loop.m_loopCount, shakeData.m_tween.m_loop.m_loopType);
        }

        public string GetTransitionName()
        {
            return m_transitionId;
        }

        public void Play()
        {
            m_rectTransform.DOComplete(false);
            SetShake(m_rectTransform, m_shake);
        }

        public void Stop()
        {
            m_rectTransform.DOKill(false);
        }

        public bool IsPlaying()
        {
            return DOTween.IsTweening(m_rectTransform);
        }

        public void FastForward()
        {
            m_rectTransform.DOComplete(false);
        }
    }
}
