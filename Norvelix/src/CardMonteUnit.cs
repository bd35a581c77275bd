/*
 * One card of the shell game, which shows its face or its back by scaling one of two images up and
 * the other down. It moves to a new position when Swap is called on it. Setup records the card's
 * starting anchored position as its swap data and sends taps to the processor.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Norvelix
{
    public struct CardMonteSwapData
    {
        public Vector2 Pos;

        public CardMonteSwapData(Vector2 pos)
        {
            Pos = pos;
        }
    }
    public class CardMonteUnit : UnityEngine.MonoBehaviour, ISwappablePuzzleUnit<CardMonteSwapData>
    {
        public RectTransform m_rectTransform;
        public bool m_isTarget;
        /// <summary>
        /// The position the card is at or moving to. Swap replaces it when the move starts, so
        /// GetCurSwap gives the destination even while the tween runs.
        /// </summary>
        private CardMonteSwapData m_cardData;
        public TweenData m_swapTweenData;
        public TweenData m_flipTweenData;
        public List<Image> m_images = new List<Image>();
        /// <summary>
        /// Set when a move starts and cleared by the move's completion callback.
        /// </summary>
        private bool m_isSwapping;
        private TransitionUtil m_transitionUtil = new TransitionUtil();
        private TapController m_tapController;
        private CardMonteProcessor m_processor; 

        private void OnTap(BaseEventData baseEvent)
        {
            m_processor.Process(this);
        }
        public void SetFlip(bool isOpen)
        {
            // Index 1 is the open face and index 0 is the back, so m_images needs at least these
            // two entries.
            int showIdx = isOpen == true ? 1 : 0;
            int hideIdx = 1 - showIdx;
            m_transitionUtil.SetScale(m_images[showIdx].rectTransform, new ScaleData(new Vec2(1f,1f), m_flipTweenData));
            m_transitionUtil.SetScale(m_images[hideIdx].rectTransform, new ScaleData(new Vec2(0f,0f), m_flipTweenData));
        }

        public bool IsFlipping()
        {
            for(var i = 0; i < m_images.Count; ++i)
            {
                if(m_transitionUtil.IsPlaying(m_images[i]))
                {
                    return true;
                }
            }
            return false;
        }

        public void Setup(CardMonteProcessor processor)
        {
            m_processor = processor;
            // Read here, so the card must be in its starting layout when Setup runs.
            m_cardData = new CardMonteSwapData(m_rectTransform.anchoredPosition);

            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
            SetFlip(m_isTarget);
        }

        public bool IsSwapping()
        {
            return m_isSwapping;
        }

        public bool IsTarget()
        {
            return m_isTarget;
        }

        public CardMonteSwapData GetCurSwap()
        {
            return m_cardData;
        }

        public void Swap(CardMonteSwapData t)
        {
            // The last sibling is drawn on top, so the moving card passes over the others.
            m_rectTransform.SetAsLastSibling();
            m_isSwapping = true;
            m_transitionUtil.SetMove(m_rectTransform, 
                new InterpolationData(new Vec2(t.Pos.x, t.Pos.y), m_swapTweenData)
                , () => { m_isSwapping = false; });
            m_cardData = t;
        }
    }
}
