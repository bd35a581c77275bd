using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Norvelix;
using UnityEngine;
using UnityEngine.EventSystems;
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

    /// <summary>
    /// A generator object under a puzzle root, with its PuzzleChecker and generator data id.
    /// </summary>
    public static T Gen<T>(GameObject root, string id) where T : MonoBehaviour, IPuzzleGenerator
    {
        GameObject go = Scenes.Obj(id, root.transform);
        go.AddComponent<PuzzleChecker>();
        T gen = go.AddComponent<T>();
        gen.SetPuzzleGeneratorData(new PuzzleGeneratorData { m_id = id });
        return gen;
    }

    /// <summary>
    /// A unit of size 100 at (x, y) under the parent; with an empty ITransitionable when asked.
    /// </summary>
    public static T Unit<T>(Component parent, string name, float x = 0, float y = 0, bool tr = false) where T : Component
    {
        GameObject go = Scenes.Obj(name, parent.transform);
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        if (tr) Scenes.Fades(go, null, 0.1f);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static GameObject Live(string name) { return GameObject.Find(name); }
    public static T Live<T>(string name) { return Live(name).GetComponent<T>(); }
    public static Vector2 Pos(string name) { return ((RectTransform)Live(name).transform).anchoredPosition; }
    public static float Alpha(string name) { return Live(name).GetComponent<CanvasGroup>().alpha; }

    /// <summary>
    /// Taps each named object in turn, one frame apart.
    /// </summary>
    public static void Tap(params string[] names)
    {
        foreach (string n in names) { PointerInput.Tap(Live(n)); EngineLoop.RunFrame(); }
    }
}
