// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes loaded through EngineLoop's registered builders.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

/// <summary>
/// Unity also has Additive; only Single exists here.
/// </summary>
public enum LoadSceneMode { Single }

public struct Scene
{
    internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    public string name { get; }
    public int buildIndex { get; }
}

public static class SceneManager
{
    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
    public static void LoadScene(string sceneName) => EngineLoop.QueueLoad(sceneName);
    public static void LoadScene(int sceneBuildIndex) => EngineLoop.QueueLoad(sceneBuildIndex);
    public static Scene GetActiveScene() => EngineLoop.s_active;
    internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
    internal static void ClearHandlers() => sceneLoaded = null;
}
