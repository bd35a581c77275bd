/*
 * One on-screen key: on tap it hands itself to the keyboard puzzle, which reads its key string.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Norvelix
{
	public class KeyboardUnit : MonoBehaviour 
	{
		public string m_key;
		PuzzleKeyboard m_puzzleKeyboard;
		TapController m_tapController;
		ITransitionable m_transitionable;

		public string GetKey(){
			return m_key;
		}

		public void Setup(PuzzleKeyboard puzzleKeyboard){
			m_puzzleKeyboard = puzzleKeyboard;
			m_tapController = new TapController(gameObject);
			m_tapController.AddTapEvent(OnTap);
			m_transitionable = GetComponent<ITransitionable>();
		}

		void OnTap(BaseEventData baseEvent){
			if(m_puzzleKeyboard.Process(this)){
				// The tap animation is skipped while any transition plays, but the key has already
				// been accepted.
				if(!m_transitionable.IsPlayingAny()){
					m_transitionable.SetPlay("OnTap");
				}
			}
		}
	}
}
