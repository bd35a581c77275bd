/*
 * An image that steps through a list of sprites, fading each new one in. It is solved when it
 * rests on the correct index with no fade playing. Taps go to PuzzleTransitional, which calls
 * SetNextTransition or SetPreviousTransition back here.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Norvelix {
    public class TransitionalImageUnit : MonoBehaviour, IPuzzleSolveCondition, ITransitionalUnit {        
        public Image m_image;
        public List<TransitionalImgData> m_sprites;
        public FadeData m_fadeData;
        public int m_correctSpriteIdx;
        private TapController m_tapController;
        private ITransitionable m_transitionable;
        private PuzzleTransitional m_puzzleTransitional;
        private ImageUtil m_imageUtil;
        private TransitionUtil m_transitionUtil = new TransitionUtil ();
        /// <summary>
        /// Starts at 0, the first sprite.
        /// </summary>
        private int m_curSpriteIdx;
        private int m_pingPongDirection = 1;
        public bool m_isPingPong;
        public bool m_shouldRestart;
        public SfxComponent m_sfxComponent;

        /// <summary>
        /// Alpha is set to 0 before the fade so the new sprite fades in from invisible. A zero
        /// position keeps the image where it is.
        /// </summary>
        private void SetFadeImg() {
            m_image.sprite = m_sprites[m_curSpriteIdx].Sprt;
			m_image.SetNativeSize ();
			m_imageUtil.SetAlpha (0);
            if (m_sprites[m_curSpriteIdx].Pos != Vector2.zero ) {
                m_imageUtil.SetPos(m_sprites[m_curSpriteIdx].Pos);
            }
            m_transitionUtil.SetFade(m_image, m_fadeData);
        }

        private bool CanTransit() {
            return !m_transitionUtil.IsPlaying(m_image);
        }

        /// <summary>
        /// The sound plays only when the puzzle accepts the tap.
        /// </summary>
        private void OnTap(BaseEventData baseEvent) {
            bool hasTapped = m_puzzleTransitional.ProcessTap(this);
            if (hasTapped && null != m_sfxComponent) {
                m_sfxComponent.Play();
            }
        }

        #region IPuzzleSolveCondition implementation
        /// <summary>
        /// A unit still fading at the correct index doesn't count yet.
        /// </summary>
        public bool HasSolved ()
        {
            return !m_transitionUtil.IsPlaying(m_image) && m_curSpriteIdx == m_correctSpriteIdx;
        }

        /// <summary>
        /// Sets the sprite at once, with no fade.
        /// </summary>
        public void ForceSolve ()
        {
            m_curSpriteIdx = m_correctSpriteIdx;
            m_image.sprite = m_sprites[m_curSpriteIdx].Sprt;
			m_image.SetNativeSize ();
        }
		#endregion

		#region ITransitionalUnit implementation
		public void Setup (PuzzleTransitional puzzleTransitional, PuzzleEntity puzzleEntity)
		{
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
            m_puzzleTransitional = puzzleTransitional;
            m_imageUtil = new ImageUtil(m_image);

            if (null != m_sfxComponent) {
                m_sfxComponent.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
            }
		}

        public void SetNextTransition ()
        {
            // Taps during a fade are ignored.
            if (!CanTransit()) {
                return;
            }

            if (m_isPingPong) {
                SetPingPong();
                return;
            }

            // With 3 sprites and no restart, the index runs 0, 1, 2 and then stays at 2, with the
            // fade replayed. With restart, it runs 0, 1, 2, 0.
            if (m_curSpriteIdx < m_sprites.Count - 1) {
                m_curSpriteIdx++;
            } else if (m_shouldRestart) {
                m_curSpriteIdx = 0;
            }

            SetFadeImg();
        }

        public void SetPreviousTransition ()
        {
            if (!CanTransit()) {
                return;
            }

            // There is no wrap backward: at index 0 nothing happens.
            if (m_curSpriteIdx > 0) {
                m_curSpriteIdx--;
                SetFadeImg();
            }
        }   

        /// <summary>
        /// Bounces between the ends. With 3 sprites, starting at 0, the index goes 1, 2, 1, 0, 1,
        /// and the direction flips each time an end is passed.
        /// </summary>
        private void SetPingPong() {
            if (m_pingPongDirection == 1) {
                if (m_curSpriteIdx < m_sprites.Count - 1) {
                    m_curSpriteIdx++;
                } else {
                    m_curSpriteIdx--;
                    m_pingPongDirection = -1;
                }
            } else {
                if (m_curSpriteIdx > 0) {
                    m_curSpriteIdx--;
                } else {
                    m_curSpriteIdx++;
                    m_pingPongDirection = 1;
                }
            }

            SetFadeImg();
        }

		#endregion
        

    }
}
