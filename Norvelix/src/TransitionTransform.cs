/*
 * When played, applies a list of rotation, scale and movement entries to one RectTransform through
 * its own TransitionUtil. All entries start in the same Play call, so tweens from different
 * entries run at the same time unless their delays separate them. Stop, IsPlaying and FastForward
 * go through the same TransitionUtil so that its movement state is included.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace Norvelix
{
    public class TransitionTransform : MonoBehaviour, ITransition
    {
        public string m_transitionId;
        public RectTransform m_rectTransform;
        public List<TransitionTransformData> m_transformData = new List<TransitionTransformData>();

        /// <summary>
        /// Holds the movement sequence and its moving flag. When several entries contain movement,
        /// each SetMove replaces the stored sequence, and only the last one is reached by
        /// SetComplete and Stop.
        /// </summary>
        TransitionUtil m_transitionUtil = new TransitionUtil();

        public string GetTransitionName()
        {
            return m_transitionId;
        }

        public void Play()
        {
            for (int i = 0; i < m_transformData.Count; i++)
            {
                if (m_transformData[i].m_hasRotation)
                {
                    m_transitionUtil.SetRotation(m_rectTransform, m_transformData[i].m_rotation);
                }

                if (m_transformData[i].m_hasScale)
                {
                    m_transitionUtil.SetScale(m_rectTransform, m_transformData[i].m_scale);
                }

                if (m_transformData[i].m_hasMovement)
                {
                    m_transitionUtil.SetMove(m_rectTransform, m_transformData[i].m_movement);
                }
            }
        }

        public void Stop()
        {
            m_transitionUtil.Stop(m_rectTransform);
        }

        public bool IsPlaying()
        {
            return m_transitionUtil.IsPlaying(m_rectTransform);
        }

        public void FastForward()
        {
            m_transitionUtil.SetComplete(m_rectTransform);
        }
    }
}
