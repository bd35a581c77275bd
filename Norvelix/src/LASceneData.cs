/*
 * Serializable data for one scene: its id and the data of each puzzle entity.
 */
using UnityEngine;
using System.Collections.Generic;
using Norvelix;

[System.Serializable]
public class LASceneData{
	public string m_sceneId;
	[HideInInspector]
	public List<PuzzleEntityData> m_puzzleEntitiesData;
}
