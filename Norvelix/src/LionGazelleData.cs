using UnityEngine;
using DG.Tweening;
using Norvelix;

namespace GarsaVio
{
    /// <summary>
    /// A lion, gazelle or the raft: its RectTransform and its side of the river, 1 on the starting
    /// bank and -1 on the far bank.
    /// </summary>
    public class LionGazelleData
    {
        public RectTransform RTransform { get; private set; }
        public int OffsetPos { get; set; }

        public LionGazelleData(RectTransform rectTransform, int offsetPos)
        {
            RTransform = rectTransform;
            OffsetPos = offsetPos;
        }

        public void SetPos(Vector2 anchoredPos)
        {
            RTransform.SetPos(anchoredPos);
        }

        /// <summary>
        /// Each point is its own tween on RTransform (not a Sequence), started after the ones
        /// before it, so TransitionUtil.IsPlaying(RTransform) holds for the whole move. onComplete
        /// runs when the last point is reached.
        /// </summary>
        public void SetMove(InterpolationData data, TweenCallback onComplete)
        {
            Vector2 pos = RTransform.anchoredPosition;
            float delay = 0f;
            Tween tween = null;
            for (int i = 0; i < data.m_points.Count; i++)
            {
                TweenData tweenData = data.m_tweens[i];
                Vector2 point = new Vector2(data.m_points[i].m_x, data.m_points[i].m_y);
                pos = tweenData.m_tweenType == TweenType.By ? pos + point : point;
                delay += tweenData.m_delay;
                tween = RTransform.DOAnchorPos(pos, tweenData.m_duration).SetDelay(delay).SetEase(tweenData.m_easeType);
                delay += tweenData.m_duration;
            }
            tween.OnComplete(onComplete);
        }

        public void FlipOffset()
        {
            OffsetPos *= -1;
        }
    }
}
