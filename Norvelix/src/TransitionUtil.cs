/*
 * Builds DOTween tweens for an Image, RectTransform or CanvasGroup from data records that each
 * carry duration, delay, ease and loop settings. For an Image, SetTransition completes any running
 * tweens and then starts movement, fade, scale, rotation and color together. Movement is a DOTween
 * Sequence kept in m_sequence, and m_isMoving stays set until that sequence completes. IsPlaying,
 * SetComplete and Stop use this state alongside DOTween's target queries, so one instance tracks
 * one movement sequence at a time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    /// <summary>
    /// Builds DOTween tweens from data; To means an absolute target, otherwise the value is added
    /// to the current one.
    /// </summary>
    public class TransitionUtil
    {
        /// <summary>
        /// Set by SetMove and cleared only in the sequence's OnComplete callback.
        /// </summary>
        bool m_isMoving;
        Sequence m_sequence;

        public void SetColor(Image img, ColorData colorData)
        {
            Color endColor = img.color;
            // By adds each channel to the current color; for example (0.2, 0.2, 0.2, 1) plus (0.3,
            // 0, 0, 0) gives (0.5, 0.2, 0.2, 1).
            endColor = (colorData.m_tween.m_tweenType == TweenType.To) ? colorData.m_color : endColor + colorData.m_color;

            img.DOColor(endColor, colorData.m_tween.m_duration)
                .SetDelay(colorData.m_tween.m_delay)
                .SetEase(colorData.m_tween.m_easeType)
                .SetLoops(colorData.m_tween.m_loop.m_loopCount, colorData.m_tween.m_loop.m_loopType);
        }

        public void SetRotation(RectTransform rectTrans, RotationData rotation)
        {
            // By adds to the current z angle and floors the result, so 350.7 plus 20 gives 370
            // before it is bounded by ClampAngle.
            float endRotation = (rotation.m_tween.m_tweenType == TweenType.To)
                ? rotation.m_rotation
                : Mathf.Floor(rectTrans.eulerAngles.z + rotation.m_rotation);

            endRotation = MathExtensions.ClampAngle(endRotation, 0f, 360f);

            // RotateMode.Fast turns by the shortest way to the target angle.
            rectTrans.DORotate(new Vector3(0f, 0f, endRotation), rotation.m_tween.m_duration, RotateMode.Fast)
                .SetDelay(rotation.m_tween.m_delay)
                .SetEase(rotation.m_tween.m_easeType)
                .SetLoops(rotation.m_tween.m_loop.m_loopCount, rotation.m_tween.m_loop.m_loopType);
        }

        public void SetMove(RectTransform rectTransform, InterpolationData movements, TweenCallback callback = null)
        {
            m_isMoving = true;
            // The starting point is read once, when the sequence is built, not when each step
            // begins.
            Vector2 pos = rectTransform.anchoredPosition;
            m_sequence = DOTween.Sequence();
            // Each step starts from the previous step's target.
            Vec2 from = new Vec2(pos.x, pos.y);

            for (int i = 0; i < movements.m_points.Count; i++)
            {
                // m_tweens is indexed in step with m_points. Starting at (0, 0), By points (100,
                // 0) and then (0, 50) give targets (100, 0) and then (100, 50).
                Vec2 to = (movements.m_tweens[i].m_tweenType == TweenType.To)
                    ? movements.m_points[i]
                    : from + movements.m_points[i];

                // Append makes the steps run one after another, and each step's delay is added
                // inside the sequence.
                m_sequence.Append(rectTransform.DOAnchorPos(new Vector2(to.m_x, to.m_y), movements.m_tweens[i].m_duration)
                    .SetDelay(movements.m_tweens[i].m_delay)
                    .SetEase(movements.m_tweens[i].m_easeType)
                    .SetLoops(movements.m_tweens[i].m_loop.m_loopCount, movements.m_tweens[i].m_loop.m_loopType));
                from = to;
            }

            if (null != callback)
            {
                // The flag is cleared before the caller's callback runs, so the callback already
                // sees the movement as finished.
                m_sequence.OnComplete(() =>
                {
                    m_isMoving = false;
                    callback();
                });
            }
            else
            {
                m_sequence.OnComplete(() =>
                {
                    m_isMoving = false;
                });
            }
        }

        public void SetFade(CanvasGroup canvasGroup, FadeData fadeData)
        {
            // A target alpha of 1 or more is a fade-in that starts from 0 with input enabled at
            // once; any lower target fades out from 1 with input disabled at once. This overload
            // ignores the tween type.
            canvasGroup.interactable = (fadeData.m_alpha >= 1f);
            canvasGroup.blocksRaycasts = (fadeData.m_alpha >= 1f);
            canvasGroup.alpha = fadeData.m_alpha >= 1f ? 0f : 1f;

            canvasGroup.DOFade(fadeData.m_alpha, fadeData.m_tween.m_duration)
                .SetDelay(fadeData.m_tween.m_delay)
                .SetEase(fadeData.m_tween.m_easeType)
                .SetLoops(fadeData.m_tween.m_loop.m_loopCount, fadeData.m_tween.m_loop.m_loopType);
        }

        public void SetFade(Image img, FadeData fadeData)
        {
            // By adds to the current alpha; for example 0.4 plus -0.4 fades to 0.
            float endAlpha = (fadeData.m_tween.m_tweenType == TweenType.To) ? fadeData.m_alpha : img.color.a + fadeData.m_alpha;

            img.DOFade(endAlpha, fadeData.m_tween.m_duration)
                .SetDelay(fadeData.m_tween.m_delay)
                .SetEase(fadeData.m_tween.m_easeType)
                .SetLoops(fadeData.m_tween.m_loop.m_loopCount, fadeData.m_tween.m_loop.m_loopType);
        }
        
        public void SetScale(RectTransform rectTransform, ScaleData scaleData)
        {
            Vector2 scale = new Vector2(scaleData.m_scale.m_x, scaleData.m_scale.m_y);

            // By adds the current scale; for example (0.5, 0.5) on a current (1, 1) tweens to
            // (1.5, 1.5).
            if (scaleData.m_tween.m_tweenType == TweenType.By)
            {
                scale += new Vector2(rectTransform.localScale.x, rectTransform.localScale.y);
            }

            // Depth keeps its current scale; only x and y are tweened.
            rectTransform.DOScale(new Vector3(scale.x, scale.y, rectTransform.localScale.z), scaleData.m_tween.m_duration)
                .SetDelay(scaleData.m_tween.m_delay)
                .SetEase(scaleData.m_tween.m_easeType)
                .SetLoops(scaleData.m_tween.m_loop.m_loopCount, scaleData.m_tween.m_loop.m_loopType);
        }

        public void SetTransition(Image img, TransitionData transitionData)
        {
            // Running tweens are completed first so that the To and By targets below are computed
            // from settled values and not from mid-tween ones.
            if (IsPlaying(img))
            {
                SetComplete(img);
            }

            if (transitionData.m_hasMovement)
            {
                SetMove(img.rectTransform, transitionData.m_movement);
            }

            if (transitionData.m_hasFade)
            {
                SetFade(img, transitionData.m_fade);
            }

            if (transitionData.m_hasScale)
            {
                SetScale(img.rectTransform, transitionData.m_scale);
            }

            if (transitionData.m_hasRotation)
            {
                SetRotation(img.rectTransform, transitionData.m_rotation);
            }

            if (transitionData.m_hasColor)
            {
                SetColor(img, transitionData.m_color);
            }
        }

        public bool IsPlaying(Image img)
        {
            // m_isMoving belongs to this instance, so a movement it started on any target also
            // counts.
            return DOTween.IsTweening(img) || DOTween.IsTweening(img.rectTransform) || m_isMoving;
        }

        public bool IsPlaying(RectTransform rectTransform)
        {
            return DOTween.IsTweening(rectTransform) || m_isMoving;
        }

        public void SetComplete(Image img)
        {
            // Passing false completes the tweens without firing their callbacks.
            img.DOComplete(false);
            SetComplete(img.rectTransform);
        }

        public void SetComplete(RectTransform rT)
        {
            rT.DOComplete(false);
            // Tweens nested in the move sequence are not reached through their target.
            if (null != m_sequence)
            {
                // Passing true fires OnComplete, which clears m_isMoving.
                m_sequence.Complete(true);
            }
        }

        public void Stop(Image img)
        {
            // Killing without completion leaves values where they are. Unlike the RectTransform
            // overload, this leaves m_sequence and m_isMoving unchanged.
            img.DOKill(false);
            img.rectTransform.DOKill(false);
        }

        public void Stop(RectTransform rT)
        {
            rT.DOKill(false);
            // Kill(true) completes the sequence, so OnComplete clears m_isMoving; if SetMove never
            // ran there is no sequence and the tween library only logs a warning.
            m_sequence.Kill(true);
        }

        public void Stop(CanvasGroup cg)
        {
            cg.DOKill(false);
        }
    }
}
