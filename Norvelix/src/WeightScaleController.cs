/*
 * Animates a pair of scale pans from swap updates. Each unit's Id selects a weight from m_weights,
 * and the weight is added to its group's pan. The pans are then offset vertically by the
 * difference between the two totals. Update lerps the pans toward their targets until the timer
 * passes 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    [Serializable]
    public class WeightScaleData
    {
        public RectTransform m_rectTransform;
        [HideInInspector] public Vector2 m_originPos;
        [HideInInspector] public Vector2 m_toPos;
    }

    public class WeightScaleController : MonoBehaviour, ISwapProcessorListener
    {
        [SerializeField] private float m_speed = 1f;
        [SerializeField] private float m_magnitude = 0.8f;
        private float m_moveCounter;
        private bool m_isMoving;

        
        public List<WeightScaleData> m_scales = new List<WeightScaleData>();
        public List<float> m_weights = new List<float>();


        public void OnUpdateSwap(List<SwapCheckerData> swapData)
        {
            m_isMoving = true;

            // Totals for the two pans, indexed by group.
            var scaleWeight = new float[2];
            for (int i = 0; i < swapData.Count; i++)
            {
                // Group and Id values outside range are clamped to the nearest valid entry rather
                // than skipped.
                var grp = Mathf.Clamp(swapData[i].Group, 0, m_scales.Count-1);
                var id = Mathf.Clamp(swapData[i].Id, 0, m_weights.Count-1);

                scaleWeight[grp] += m_weights[id];
            }

            // Example: totals of 5 and 3 give a delta of 2. With magnitude 0.8, pan 0 targets 1.6
            // below its origin and pan 1 targets 1.6 above it, so the heavier side drops.
            var delta = scaleWeight[0] - scaleWeight[1];
            SetToPosScale(0, -delta);
            SetToPosScale(1, delta);
        }

        private void SetToPosScale(int idx, float delta)
        {
            var pos = m_scales[idx].m_originPos;
            // Targets are measured from the fixed origin, so repeated updates never add up.
            pos.y += delta * m_magnitude;
            m_scales[idx].m_toPos = pos;
        }

        private void Awake()
        {
            for (int i = 0; i < m_scales.Count; i++)
            {
                // Origins are captured once in Awake, before any swap can set targets.
                m_scales[i].m_originPos = m_scales[i].m_rectTransform.anchoredPosition;
            }
        }

        private void Update()
        {
            if (m_isMoving)
            {
                // m_speed acts as the duration in seconds. The counter is not reset by a new
                // update, so a fresh target set mid-move gets only the time that remains.
                m_moveCounter += Time.deltaTime / m_speed;
                for (int i = 0; i < m_scales.Count; i++)
                {
                    m_scales[i].m_rectTransform.anchoredPosition = Vector2.Lerp(m_scales[i].m_rectTransform.anchoredPosition, m_scales[i].m_toPos, m_moveCounter);
                }

                if (m_moveCounter > 1f)
                {
                    m_moveCounter = 0f;
                    m_isMoving = false;
                }
            }

        }



    }
}
