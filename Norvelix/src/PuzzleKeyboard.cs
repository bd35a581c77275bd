/*
 * A code-entry puzzle: each accepted key press appends that key to the current entry, shows it on
 * listeners and plays a sound. The puzzle counts as solved when the entry equals the answer, and
 * it registers itself as the only solve condition with the checker on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	[RequireComponent(typeof(PuzzleChecker))]
	public class PuzzleKeyboard : MonoBehaviour, IPuzzleSolveCondition, IPuzzleGenerator
	{
		public PuzzleGeneratorData m_puzzleGeneratorData;
		IPuzzleChecker m_puzzleChecker;
		public SfxComponent m_sfxComponent;

		/// <summary>
		/// Entry length after which a wrong entry is wiped.
		/// </summary>
		public int m_maxChars;
		int m_curChars;
		public string m_answer;
		string m_curAnswer;
		public List<KeyboardUnit> m_keyboardUnits= new List<KeyboardUnit>();

		public List<GameObject> m_listenerObjects = new List<GameObject>();
		List<IPuzzleKeyboardListener> m_listeners = new List<IPuzzleKeyboardListener>();

		public bool HasSolved(){
			return m_answer == m_curAnswer;
		}

		public void ForceSolve(){
			m_curAnswer = m_answer;
			// Shows the answer but leaves the key count as it was.
			for(int i = 0; i < m_listeners.Count; i++){
				m_listeners[i].ShowCurKeys(m_curAnswer);
			}
		}

		public PuzzleGeneratorData GetPuzzleGeneratorData(){
			return m_puzzleGeneratorData;
		}
		public void SetPuzzleGeneratorData(PuzzleGeneratorData data){
			m_puzzleGeneratorData = data;
		}

		public void Init(PuzzleEntity puzzleEntity){
			m_puzzleChecker = GetComponent<IPuzzleChecker>();
			m_puzzleChecker.Setup(puzzleEntity, this, new List<IPuzzleSolveCondition>{this});
			// An empty list means every key under this object is used.
			if(0 == m_keyboardUnits.Count){
				m_keyboardUnits = new List<KeyboardUnit>(GetComponentsInChildren<KeyboardUnit>());
			}
			for(int i = 0; i < m_keyboardUnits.Count; i++){
				m_keyboardUnits[i].Setup(this);
			}
			for(int i = 0; i < m_listenerObjects.Count; i++){
				IPuzzleKeyboardListener listener = m_listenerObjects[i].GetComponent<IPuzzleKeyboardListener>();
				if(null != listener){
					m_listeners.Add(listener);
				}
			}
			if(null != m_sfxComponent){
				m_sfxComponent.Setup(puzzleEntity.GetGameStarter().GetGameEngine().GetSystem<AudioManager>());
			}
		}
		public void OnDoneInitAll(){

		}
		public void UpdatePuzzleGenerator(){
			m_puzzleChecker.UpdatePuzzleChecker();
		}
		public bool IsBusy(){
			return m_puzzleChecker.IsBusy();
		}

		public bool Process(KeyboardUnit keyboardUnit){
			if(!m_puzzleChecker.CanPlay()){
				return false;
			}
			m_curChars++;
			// The entry starts null; appending to null in C# yields just the key.
			m_curAnswer += keyboardUnit.GetKey();
			// Example with answer "1234" and 4 chars: the fourth key of "1235" reaches the limit
			// unmatched, so entry and count reset and listeners show an empty string.
			if(m_curChars >= m_maxChars && m_answer != m_curAnswer){
				m_curChars = 0;
				m_curAnswer = string.Empty;
			}
			for(int i = 0; i < m_listeners.Count; i++){
				m_listeners[i].ShowCurKeys(m_curAnswer);
			}
			if(null != m_sfxComponent){
				m_sfxComponent.Play();
			}
			return true;
		}
	}
}
