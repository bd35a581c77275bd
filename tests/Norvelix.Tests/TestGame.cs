using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Norvelix;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using NorvelixHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the game: a new engine loop, an empty save folder and the
/// process-wide store connection cleared (one process runs one game).
/// </summary>
public static class TestGame
{
    public static string Fresh()
    {
        EngineLoop.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "norvelix-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("NORVELIX_DATA", dir);
        UnityPurchasing.TestAcceptPurchases = false;
        foreach (string name in new[] { "_storeController", "_storeExtensionProvider" })
        {
            typeof(UnityStoreAdapter).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        return dir;
    }

    /// <summary>
    /// Starts the game's Gameplay scene (the host's setup) with a saved Scene1 that holds only the given puzzle
    /// prefab (built inactive, e.g. from Scenes.Puzzle), and returns the live entity.
    /// </summary>
    public static PuzzleEntity Play(GameObject prefab)
    {
        var data = new PuzzleEntityData { m_id = prefab.name, m_prefabName = prefab.name, m_puzzleDatas = new List<PuzzleGeneratorData>() };
        foreach (IPuzzleGenerator generator in prefab.GetComponentsInChildren<IPuzzleGenerator>(true))
        {
            data.m_puzzleDatas.Add(new PuzzleGeneratorData { m_id = generator.GetPuzzleGeneratorData().m_id });
        }
        var scene = new LASceneData { m_sceneId = "Scene1", m_puzzleEntitiesData = new List<PuzzleEntityData> { data } };
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "Scene1" + GameConstants.EDITABLE_SAVED_DATA_SUFFIX + GameConstants.SAVED_FILE_FORMAT), JsonUtility.ToJson(scene));
        Scenes.Register();
        EngineLoop.RegisterPrefab("lapuzzleprefabs/" + prefab.name, prefab);
        SceneManager.LoadScene("Gameplay");
        EngineLoop.RunSeconds(1.5f);
        return GameObject.Find(prefab.name).GetComponent<PuzzleEntity>();
    }
}
