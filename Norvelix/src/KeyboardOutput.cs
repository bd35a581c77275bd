/*
 * Shows the typed key string in a UI Text whenever the keyboard reports it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
	public class KeyboardOutput : MonoBehaviour, IPuzzleKeyboardListener
	{
		public Text m_text;

		public void ShowCurKeys(string curKeys){
			m_text.text = curKeys;
		}
	}
}
