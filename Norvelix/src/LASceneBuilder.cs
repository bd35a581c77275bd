/*
 * Builds one scene's data from its active puzzle objects and writes it as JSON. It can also write
 * an editable copy to the path LAScenePersister reads.
 */
using UnityEngine;
using Norvelix;

public class LASceneBuilder : MonoBehaviour {
	public GameObject[] PuzzleObjects;
	public LASceneData m_sceneData;
	private IDataSerializer m_serializer = new JsonDataSerializer();
	public bool m_saveEditableData;

	public void BuildScene() {
		// The list is cleared first, so a rebuild doesn't duplicate entries.
		m_sceneData.m_puzzleEntitiesData.Clear();
		foreach (GameObject puzzle in PuzzleObjects) {
			if (!puzzle.activeSelf) {
				continue;
			}

            PuzzleEntity entity = puzzle.GetComponent<PuzzleEntity>();
			// Objects without a PuzzleEntity are skipped.
			if (entity) {
				print (entity.m_puzzleEntityData.m_prefabName);
				m_sceneData.m_puzzleEntitiesData.Add(entity.GetPuzzleEntityData());
			}
		}	 
		string path = GameConstants.SAVED_DATA_FOLDER + "scenedata/" + m_sceneData.m_sceneId + GameConstants.SAVED_FILE_FORMAT;
		m_serializer.Save<LASceneData>(m_sceneData, path);

        // This path has the same form as LAScenePersister.GetEditableSceneDataPath.
        if (m_saveEditableData) {
            string editablepath = System.IO.Path.Combine(Application.persistentDataPath, m_sceneData.m_sceneId + GameConstants.EDITABLE_SAVED_DATA_SUFFIX + GameConstants.SAVED_FILE_FORMAT);
            m_serializer.Save<LASceneData>(m_sceneData, editablepath);
        }
		print (m_sceneData.m_sceneId + " successfully saved");
	}
}
