/*
 * Serializable save record holding the player's current scene id and whether the intro has played.
 */
using UnityEngine;

[System.Serializable]
public class LAPlayerData {
    public string m_currentScene;
	public bool m_hasPlayedIntro;

	/// <summary>
	/// A new record has an empty scene id, which LAScenePersister.GetModel reads as the first
	/// scene.
	/// </summary>
	public LAPlayerData () {
		m_currentScene = string.Empty;
		m_hasPlayedIntro = false;
	}
}
