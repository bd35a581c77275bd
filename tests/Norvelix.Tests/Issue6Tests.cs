/*
 * Tests save persistence: the first engine build writes every save file, edits saved with SaveAll
 * are read back by a later build, Reset restores bundled scene data while keeping the settings
 * object, and the scene builder writes data the game loads. Each test starts from TestGame.Fresh,
 * whose returned directory holds the saves; EngineLoop.Reset drops the running engine so the next
 * Start reads from disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Norvelix;
using NorvelixHost;
using UnityEngine;
using Xunit;

public class Issue6Tests
{
    /// <summary>
    /// Builds a new engine on each call, so calling it after EngineLoop.Reset acts as a fresh
    /// launch.
    /// </summary>
    static GamePersisters Start()
    {
        return Scenes.BuildEngine().GetSystem<GamePersisters>();
    }

    /// <summary>
    /// Reads the scene data shipped under Resources, to compare with the editable copy after a
    /// reset.
    /// </summary>
    static LASceneData Bundled(string id)
    {
        return JsonUtility.FromJson<LASceneData>(Resources.Load<TextAsset>("saveddata/scenedata/" + id).text);
    }

    [Fact]
    public void FirstStartWritesEverySaveAndStartsAtScene1()
    {
        string dir = TestGame.Fresh();
        GamePersisters p = Start();
        string[] files = Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName);
        // Ordinal order puts the uppercase S names before the lowercase ones, as in the expected
        // array.
        Array.Sort(files, StringComparer.Ordinal);
        Assert.Equal(new[] { "Scene1_editable.json", "Scene2_editable.json", "diarydata.json", "hintdata.json", "inventorydata.json",
            "mapdata.json", "notediarydata.json", "playerdata.json", "purchase.json", "settings.json" }, files);
        Assert.Equal("Scene1", p.GetData<LASceneData>().m_sceneId);
        // Defaults expected: language en with both volumes at 1.
        Assert.Equal(("en", 1f, 1f), (p.GetData<SettingsData>().Lang, p.GetData<SettingsData>().BgmVolume, p.GetData<SettingsData>().FxVolume));
        Assert.Equal(IapData.IAP_FREE_VERSION, p.GetData<IapData>().GetIapVersion());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SavedChangesAreReadBackByTheNextStart()
    {
        TestGame.Fresh();
        GamePersisters p = Start();
        // Switching the current scene makes the next start load Scene2 as its scene data.
        p.GetData<LAPlayerData>().m_currentScene = "Scene2";
        p.GetData<LASceneData>().m_puzzleEntitiesData[0].m_hasSolved = true;
        p.GetData<SettingsData>().FxVolume = 0.25f;
        p.GetData<InventoryData>().m_inventories.Add(new InventoryUnitData("key"));
        // Only what SaveAll writes survives the engine reset below.
        p.SaveAll();
        EngineLoop.Reset();
        p = Start();
        LASceneData scene = p.GetData<LASceneData>();
        Assert.Equal("Scene2", scene.m_sceneId);
        Assert.True(scene.m_puzzleEntitiesData[0].m_hasSolved);
        Assert.Equal(0.25f, p.GetData<SettingsData>().FxVolume);
        Assert.Equal("key", Assert.Single(p.GetData<InventoryData>().m_inventories).m_inventoryId);
    }

    [Fact]
    public void ResetRestoresBundledScenesAndKeepsTheSettingsObject()
    {
        TestGame.Fresh();
        GameEngine engine = Scenes.BuildEngine();
        GamePersisters p = engine.GetSystem<GamePersisters>();
        SettingsData settings = p.GetData<SettingsData>();
        p.GetData<LAPlayerData>().m_currentScene = "Scene2";
        p.GetData<LASceneData>().m_puzzleEntitiesData[0].m_hasSolved = true;
        p.SaveAll();
        // Reset must clear the current scene to empty, fall back to Scene1 and rewrite Scene2's
        // editable file from the bundled copy; both sides are reserialized so formatting
        // differences are ignored.
        p.Reset();
        Assert.Equal("", p.GetData<LAPlayerData>().m_currentScene);
        Assert.Equal("Scene1", p.GetData<LASceneData>().m_sceneId);
        Assert.False(p.GetPersister<LAScenePersister>().GetSceneData("Scene2").m_puzzleEntitiesData[0].m_hasSolved);
        string file = LAScenePersister.GetEditableSceneDataPath("Scene2");
        Assert.Equal(JsonUtility.ToJson(Bundled("Scene2")), JsonUtility.ToJson(JsonUtility.FromJson<LASceneData>(File.ReadAllText(file))));
        // Setting BGM volume through the audio manager must show up in the settings object fetched
        // before Reset, so Reset keeps that instance.
        engine.GetSystem<AudioManager>().SetBgmVolume(0.5f);
        Assert.Same(settings, p.GetData<SettingsData>());
        Assert.Equal(0.5f, settings.BgmVolume);
    }

    [Fact]
    public void SceneBuilderWritesSceneFileAndEditableCopyTheGameLoads()
    {
        TestGame.Fresh();
        // A unique temp folder becomes the working directory because the builder writes under the
        // relative saved-data folder; finally restores the directory and deletes the folder even
        // when an assert fails.
        string cwd = Directory.GetCurrentDirectory(), work = Path.Combine(Path.GetTempPath(), "norvelix-build-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(work, GameConstants.SAVED_DATA_FOLDER, "scenedata"));
        Directory.SetCurrentDirectory(work);
        try
        {
            // The single expected entry shows that both the inactive Hidden and the Plain object
            // without a PuzzleEntity are left out.
            GameObject[] puzzles = { Entity("Gate", "Gate_gen"), Entity("Hidden", "Hidden_gen"), new GameObject("Plain") };
            puzzles[1].SetActive(false);
            LASceneBuilder builder = new GameObject("Builder").AddComponent<LASceneBuilder>();
            builder.PuzzleObjects = puzzles;
            builder.m_sceneData = new LASceneData { m_sceneId = "Scene1", m_puzzleEntitiesData = new List<PuzzleEntityData>() };
            // Also writes the editable copy, which is what the next Start loads.
            builder.m_saveEditableData = true;
            builder.BuildScene();
            LASceneData built = JsonUtility.FromJson<LASceneData>(File.ReadAllText(Path.Combine(GameConstants.SAVED_DATA_FOLDER, "scenedata", "Scene1.json")));
            PuzzleEntityData gate = Assert.Single(built.m_puzzleEntitiesData);
            Assert.Equal(("Gate", "Gate_gen"), (gate.m_prefabName, Assert.Single(gate.m_puzzleDatas).m_id));
            EngineLoop.Reset();
            LASceneData loaded = Start().GetData<LASceneData>();
            Assert.Equal("Gate", Assert.Single(loaded.m_puzzleEntitiesData).m_id);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(work, true);
        }
    }

    /// <summary>
    /// Root with a PuzzleEntity whose id and prefab name equal name, plus a NextSceneNavigator
    /// generator under genId, which the built data records as the entity's one puzzle data id.
    /// </summary>
    static GameObject Entity(string name, string genId)
    {
        GameObject root = Scenes.Obj(name, null);
        root.AddComponent<PuzzleEntity>().m_puzzleEntityData = new PuzzleEntityData { m_id = name, m_prefabName = name };
        TestGame.Gen<NextSceneNavigator>(root, genId);
        return root;
    }
}
