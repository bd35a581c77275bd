/*
 * Loads every scene's shipped data from Resources and keeps a per-scene editable copy in the
 * persistent data path. GetModel picks the scene named in player data and remembers it as current,
 * and Save writes only that current scene. Init must run before GetModel, because GetModel reads
 * player data through the persisters stored there.
 */
using UnityEngine;
using Norvelix;
using System.Collections.Generic;

public class LAScenePersister : MonoBehaviour, IPersister, IGenericPersister<LASceneData> {
    private GamePersisters m_persisters;
    private List<LASceneData> m_editableSceneDatas = new List<LASceneData>();
    private LASceneData m_curSceneData;
    #region IPersister implementation

    /// <summary>
    /// Looks up a scene by id among the loaded copies and returns null if none has that id.
    /// </summary>
    public LASceneData GetSceneData(string sceneId) {
        return m_editableSceneDatas.Find(x => x.m_sceneId == sceneId);
    }

    public LASceneData GetCurSceneData() {
        return m_curSceneData;
    }

    /// <summary>
    /// Does nothing until GetModel has found a scene.
    /// </summary>
    public void Save (IDataSerializer serializer)
    {
        if (null != m_curSceneData) {
        serializer.Save<LASceneData>(m_curSceneData, GetEditableSceneDataPath(m_curSceneData.m_sceneId));
        }
    }

    /// <summary>
    /// Drops all loaded and current data and rewrites each editable file from the shipped Resources
    /// data.
    /// </summary>
    public void Reset (IDataSerializer serializer)    
	{
        m_editableSceneDatas.Clear();
        m_curSceneData = null;
        
        string path = "saveddata/scenedata";
		TextAsset[] allScenesData =  Resources.LoadAll<TextAsset>(path);
        
        for (int i = 0; i < allScenesData.Length; i++) {
            LASceneData sceneData = JsonUtility.FromJson<LASceneData>(allScenesData[i].text);
            string filePath = GetEditableSceneDataPath(sceneData.m_sceneId);
            LASceneData editable = serializer.Load<LASceneData>(filePath);
            editable = sceneData;
            serializer.Save<LASceneData>(editable, filePath);

            m_editableSceneDatas.Add(editable);
        }
	}

    public void Init (GamePersisters persisters, IDataSerializer serializer)
    {
        m_persisters = persisters;

        string path = "saveddata/scenedata";
		TextAsset[] allScenesData =  Resources.LoadAll<TextAsset>(path);
        
        // Each shipped scene adds one entry. An existing editable file wins over the shipped data;
        // otherwise the shipped data is saved as the new editable file.
        for (int i = 0; i < allScenesData.Length; i++) {
            LASceneData sceneData = JsonUtility.FromJson<LASceneData>(allScenesData[i].text);
            string filePath = GetEditableSceneDataPath(sceneData.m_sceneId);
            LASceneData editable = serializer.Load<LASceneData>(filePath);
            if (null == editable) {
                editable = sceneData;
                serializer.Save<LASceneData>(editable, filePath);
            }

            m_editableSceneDatas.Add(editable);
        }


    }
    #endregion

    #region IGenericPersister implementation
    /// <summary>
    /// An empty scene id falls back to "Scene1", and in debug mode "Scene1" becomes "Scene41". If
    /// no scene matches, it returns null and the current scene is left unchanged.
    /// </summary>
    public LASceneData GetModel ()
    {
        LAPlayerData playerData = m_persisters.GetData<LAPlayerData>();
        string curScene = string.IsNullOrEmpty(playerData.m_currentScene) ? "Scene1" : playerData.m_currentScene;
        if (GameConstants.IS_DEBUG_MODE && curScene == "Scene1") {
            curScene = "Scene41";
        }
        
        LASceneData data  = m_editableSceneDatas.Find(x => x.m_sceneId == curScene);
        if (null != data) {
            m_curSceneData = data;
        }

        return data;
    }
    #endregion

    public static string GetEditableSceneDataPath(string sceneId) {
        return System.IO.Path.Combine (Application.persistentDataPath, sceneId + GameConstants.EDITABLE_SAVED_DATA_SUFFIX + GameConstants.SAVED_FILE_FORMAT);
    }

    public static string GetFixedSceneDataPath(string sceneId) {
        return System.IO.Path.Combine(Application.dataPath + "/Resources/" + GameConstants.SAVED_DATA_FOLDER + "/", sceneId + GameConstants.SAVED_FILE_FORMAT);
    }
}
