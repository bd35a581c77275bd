/*
 * A unit that plays one transform transition per accepted tap. It counts as solved when the
 * image's rotation is close to m_desiredRotation.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Norvelix {
    [RequireComponent(typeof(Image))]
    public class TransitionalTransformUnit : MonoBehaviour, IPuzzleSolveCondition, ITransitionalUnit {
        
        public Image m_image;
        public float m_desiredRotation;
        public string m_transitionId;
        private PuzzleTransitional m_puzzleTransitional;
        private TapController m_tapController;
        private ITransitionable m_transitionable;
        private ImageUtil m_imageUtil;
        public SfxComponent m_sfxComponent;

        #region IPuzzleSolveCondition implementation
        public bool HasSolved ()
        {
            // Mathf.Approximately allows a small float difference after an animated rotation.
            return Mathf.Approximately(m_imageUtil.GetRotation(), m_desiredRotation);
        }

        public void ForceSolve ()
        {
            m_imageUtil.SetRotation(m_desiredRotation);
        }
		#endregion

		#region ITransitionalUnit implementation
		/// <summary>
		/// A "previous" item from the inventory checker therefore has no effect on this unit.
		/// </summary>
		public void SetPreviousTransition ()
		{
			// nothing to implement
		}

		public void SetNextTransition ()
		{
            // Taps while the transition plays are ignored, so the sound plays only when a
            // transition starts.
            if (!m_transitionable.IsPlaying(m_transitionId)) {
                m_transitionable.SetPlay(m_transitionId);   
                if (null != m_sfxComponent) { 
                    m_sfxComponent.Play();
                }
            }
		}

		public void Setup (PuzzleTransitional puzzleTransitional, PuzzleEntity puzzleEntity)
		{
            m_tapController = new TapController(gameObject);
            m_tapController.AddTapEvent(OnTap);
            m_puzzleTransitional = puzzleTransitional;
            m_imageUtil = new ImageUtil(m_image);
            // The object must carry an ITransitionable, since SetNextTransition uses it without a
            // check.
            m_transitionable = GetComponent<ITransitionable>();
            if (null != m_sfxComponent) {
                m_sfxComponent.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
            }
		}
    private void OnTap(BaseEventData baseEvent) {
            m_puzzleTransitional.ProcessTap(this);
        }
		#endregion
        

        
    }

    
}
