/*
 * A tappable selectable cell whose index is assigned by its processor; taps are forwarded to the
 * processor, and SetToggle flips the selected state and its animation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Norvelix
{
	public class MatchingUnit : MonoBehaviour, IToggleableUnit
	{
		public SfxComponent m_sfxComponent;
		ITransitionable m_transitionable;
		TapController m_tapController;
		MatchingProcessor m_processor;
		int m_index;
		bool m_isSelected;

		public void SetToggle(){
			m_isSelected = !m_isSelected;
			m_transitionable.SetPlay(m_isSelected ? "OnSelect" : "OnUnselect");
		}

		public bool ToggleFlag(){
			return m_isSelected;
		}

		public void Setup(MatchingProcessor processor, int index, PuzzleEntity puzzleEntity){
			m_index = index;
			m_processor = processor;
			m_tapController = new TapController(gameObject);
			m_tapController.AddTapEvent(OnTap);
			m_transitionable = GetComponent<ITransitionable>();
			if(null != m_sfxComponent){
				m_sfxComponent.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
			}
		}

		void OnTap(BaseEventData baseEvent){
			// Taps are dropped while any transition plays, so they never reach the processor.
			if(m_transitionable.IsPlayingAny()){
				return;
			}
			if(m_processor.Process(this)){
				// The tap sound plays only when the processor accepted the tap.
				if(null != m_sfxComponent){
					m_sfxComponent.Play();
				}
			}
		}

		public int GetIndex(){
			return m_index;
		}
	}
}
