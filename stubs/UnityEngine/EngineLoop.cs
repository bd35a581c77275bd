// Stand-in for the Unity engine (UnityEngine): the player loop the host and tests drive (not Unity API), Time, Debug, Application.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class EngineLoop
{
    internal static readonly List<GameObject> s_objects = new List<GameObject>();
    internal static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
    internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
    static readonly List<GameObject> s_pending = new List<GameObject>();
    static readonly List<(string name, Action build)> s_scenes = new List<(string, Action)>();
    static int s_loadScene = -1;
    internal static Scene s_active = new Scene("", -1);

    public static readonly List<Exception> Errors = new List<Exception>();
    public static event Action EndOfFrame;

    public static void RegisterScene(string name, Action build) => s_scenes.Add((name, build));
    public static void RegisterPrefab(string resourcesPath, GameObject prefab)
    {
        prefab.transform.SetParent(null, false);
        if (prefab.activeInHierarchy) Lifecycle.SetTreeActive(prefab.transform, false);
        prefab.m_asset = true;
        prefab.m_active = true;
        s_prefabs[resourcesPath] = prefab;
    }

    public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }
    public static void RunSeconds(float seconds) => RunFrames(Mathf.CeilToInt(seconds * 60 - 1e-3f));
    public static void RunFrame()
    {
        foreach (Behaviour b in s_behaviours.ToArray())
            if (!b.m_started && b.m_awoken && b.isActiveAndEnabled) { b.m_started = true; Lifecycle.Call(b, "Start"); }
        foreach (string m in new[] { "Update", "LateUpdate" })
            foreach (Behaviour b in s_behaviours.ToArray())
                if (b.m_started && b.isActiveAndEnabled) Lifecycle.Call(b, m);
        EndOfFrame?.Invoke();
        GameObject[] due = s_pending.ToArray();
        s_pending.Clear();
        foreach (GameObject go in due) DestroyNow(go);
        if (s_loadScene >= 0) LoadNow();
        Time.time += Time.deltaTime;
    }

    public static void Reset()
    {
        foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) DestroyNow(go);
        s_objects.Clear(); s_behaviours.Clear(); s_prefabs.Clear(); s_pending.Clear(); s_scenes.Clear(); Errors.Clear();
        Resources.s_cache.Clear();
        s_loadScene = -1;
        s_active = new Scene("", -1);
        Time.time = 0;
        EndOfFrame = null;
        SceneManager.ClearHandlers();
    }

    internal static void QueueLoad(string name)
    {
        s_loadScene = s_scenes.FindIndex(s => s.name == name);
        if (s_loadScene < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
    }
    internal static void QueueLoad(int index) { if (index < 0 || index >= s_scenes.Count) throw new ArgumentException("No scene " + index); s_loadScene = index; }
    static void LoadNow()
    {
        int i = s_loadScene;
        s_loadScene = -1;
        foreach (GameObject go in s_objects.ToArray())
            if (go.transform.m_parent == null && !go.m_keep && !go.m_asset) DestroyNow(go);
        s_active = new Scene(s_scenes[i].name, i);
        s_scenes[i].build();
        SceneManager.RaiseLoaded(s_active);
    }

    internal static void QueueDestroy(GameObject go) { if (go) s_pending.Add(go); }
    static void DestroyNow(GameObject go)
    {
        if (!go) return;
        if (go.activeInHierarchy) Lifecycle.SetTreeActive(go.transform, false);
        go.transform.m_parent?.m_children.Remove(go.transform);
        go.transform.m_parent = null;
        Kill(go);
    }
    static void Kill(GameObject go)
    {
        foreach (Component c in go.m_components.ToArray())
        {
            if (c.m_awoken) Lifecycle.Call(c, "OnDestroy");
            if (c is Behaviour b) s_behaviours.Remove(b);
            c.m_destroyed = true;
        }
        foreach (Transform ch in go.transform.m_children.ToArray()) Kill(ch.gameObject);
        go.m_destroyed = true;
        s_objects.Remove(go);
    }
}

public static class Time
{
    /// <summary>
    /// This is a fixed sixtieth of a second, whereas Unity measures the length of each real frame.
    /// </summary>
    public static float deltaTime => 1f / 60f;
    public static float time { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
    public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
}

public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

public static class Application
{
    public static string persistentDataPath
    {
        get
        {
            // Unity chooses a per-application folder itself; here the path comes from an
            // environment variable or falls back to a save folder under the working directory, and
            // that folder is created on every read.
            string p = Environment.GetEnvironmentVariable("NORVELIX_DATA");
            if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "save");
            Directory.CreateDirectory(p);
            return p;
        }
    }
    public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
    /// <summary>
    /// This always reports LinuxPlayer, whatever machine runs the code.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    /// <summary>
    /// This only prints the URL; Unity opens it with the system's handler, such as the browser.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
}
