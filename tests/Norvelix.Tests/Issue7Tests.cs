/*
 * Xunit tests that drive the Gameplay scene on the simulated engine loop. Each test first calls
 * TestGame.Fresh, then may edit and save scene data, registers the scenes and loads Gameplay. It
 * then advances simulated time and checks the hierarchy, the persisted data and that
 * EngineLoop.Errors stayed empty. Fresh must come first, because it points saves at a new data
 * folder; anything saved before it would land in the previous test's folder.
 */
using System.Collections.Generic;
using Norvelix;
using NorvelixHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class Issue7Tests
{
    /// <summary>
    /// Resolved through GameEngine.Instance on every access, so it always reaches the current
    /// test's engine. It only works once a scene has started that engine.
    /// </summary>
    static GamePersisters Persisters => GameEngine.Instance.GetSystem<GamePersisters>();

    static LASceneData Bundled(string id)
    {
        // Returns a new object parsed from the bundled JSON, so tests can change it freely before
        // Save without touching the bundled asset.
        return JsonUtility.FromJson<LASceneData>(Resources.Load<TextAsset>("saveddata/scenedata/" + id).text);
    }

    static void Save(LASceneData data)
    {
        // Writes to the editable path for the data's own m_sceneId. The tests expect a later
        // Gameplay start, or a scene transition, to see these saved edits.
        new JsonDataSerializer().Save(data, LAScenePersister.GetEditableSceneDataPath(data.m_sceneId));
    }

    static GameObject Prefab(string name)
    {
        // Resources.Load returns a plain Object, so the cast fails if the asset is not a
        // GameObject.
        return (GameObject)Resources.Load("lapuzzleprefabs/" + name);
    }

    static void StartGameplay()
    {
        SceneManager.LoadScene("Gameplay");
        // Gives the freshly loaded scene 1.5 seconds of simulated time to build its entities
        // before any assertion, the same delay TestGame.Play uses.
        EngineLoop.RunSeconds(1.5f);
    }

    static PuzzleEntity Entity(string name)
    {
        return GameObject.Find(name).GetComponent<PuzzleEntity>();
    }

    static void SolveDial()
    {
        // Three taps, each followed by half a second for the dial to settle, are what the tests
        // treat as turning it to the solving picture.
        for (int i = 0; i < 3; i++)
        {
            PointerInput.Tap(GameObject.Find("Dial"));
            EngineLoop.RunSeconds(0.5f);
        }
    }

    static float Alpha(string name)
    {
        return GameObject.Find(name).GetComponent<CanvasGroup>().alpha;
    }

    [Fact]
    public void GameplayBuildsSavedSceneSkippingSolvedEntries()
    {
        TestGame.Fresh();
        LASceneData scene = Bundled("Scene1");
        // Appends a solved entry after the bundled ones. The assertions below expect it never to
        // be built: PuzzleParent0 keeps exactly two children.
        scene.m_puzzleEntitiesData.Add(new PuzzleEntityData { m_id = "Old", m_prefabName = "Scene2Puzzle", m_hasSolved = true, m_puzzleDatas = new List<PuzzleGeneratorData>() });
        Save(scene);
        Scenes.Register();
        StartGameplay();
        Transform parent = GameObject.Find("PuzzleParent0").transform;
        Assert.Equal(2, parent.childCount);
        Assert.Equal("Scene1Door", parent.GetChild(0).name);
        Assert.True(Entity("Scene1Puzzle").gameObject.activeInHierarchy);
        // Scene1Door is the first child but starts inactive, while Scene1Puzzle is the one shown.
        Assert.False(parent.GetChild(0).gameObject.activeSelf);
        // Assert.Same demands the live entity hold the very object stored in the persisted scene
        // data, so its edits reach the next save without copying.
        Assert.Same(Persisters.GetData<LASceneData>().m_puzzleEntitiesData[0], Entity("Scene1Puzzle").m_puzzleEntityData);
        Assert.Equal(new List<string> { "Scene1" }, Persisters.GetData<MapData>().m_openedSceneIds);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SwitchShowsOtherEntityAndHidesCurrent()
    {
        TestGame.Fresh();
        Scenes.Register();
        StartGameplay();
        PuzzleEntity puzzle = Entity("Scene1Puzzle");
        Assert.True(puzzle.SwitchPuzzleEntity("Scene1Door"));
        EngineLoop.RunSeconds(1f);
        // GameObject.Find only returns active objects, and the implicit bool on a Unity object is
        // false for null. So this asserts that the door became visible within the second.
        Assert.True(GameObject.Find("Scene1Door"));
        Assert.False(puzzle.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SwitchRefusedWhilePlayingUnknownOrSolved()
    {
        TestGame.Fresh();
        Scenes.Register();
        StartGameplay();
        PuzzleEntity puzzle = Entity("Scene1Puzzle");
        Assert.True(puzzle.SwitchPuzzleEntity("Scene1Door"));
        // A second switch issued while the first transition is still running is refused.
        Assert.False(puzzle.SwitchPuzzleEntity("Scene1Puzzle"));
        EngineLoop.RunSeconds(1f);
        Assert.False(puzzle.SwitchPuzzleEntity("Nowhere"));
        // Once this entity's own data is marked solved, switching to Scene1Puzzle is refused, and
        // the puzzle stays hidden.
        puzzle.m_puzzleEntityData.m_hasSolved = true;
        Assert.False(puzzle.SwitchPuzzleEntity("Scene1Puzzle"));
        Assert.False(puzzle.gameObject.activeSelf);
    }

    [Fact]
    public void TappingDialToCorrectPictureSolvesAndListenersReact()
    {
        TestGame.Fresh();
        Scenes.Register();
        // Listeners are added to the prefabs before the scene starts, so the built instances carry
        // them.
        var onSolved = TestGame.Gen<OnSolvedTransitionable>(Prefab("Scene1Puzzle"), "Glow");
        GameObject glow = onSolved.gameObject;
        onSolved.m_solvedPuzGenIds.Add("Scene1Puzzle_gen");
        onSolved.m_transitionableObjects.Add(glow);
        // The entry keyed by ON_SOLVED_TRANSITION_ID carries the 0.5 alpha that Glow is expected
        // to reach once the generator is solved.
        Scenes.Fades(glow, null, 0.1f, (GameConstants.ON_SOLVED_TRANSITION_ID, 0.5f));
        var sfx = glow.AddComponent<SfxComponent>();
        // With LoopCount -1 the sound is asserted to be still playing after the 1.5 second start,
        // then stopped by the solve.
        sfx.m_sfxData.Add(new SfxData("page_turn") { LoopCount = -1 });
        var sound = TestGame.Gen<OnSolvedSfxTrigger>(glow, "Hum");
        sound.m_puzzleGeneratorId = "Scene1Puzzle_gen";
        sound.m_sfxs.Add(sfx);
        // Mist sits on the door prefab but listens to Scene1Puzzle's generator in the other
        // entity, so its particle must appear only after the dial is solved.
        var mist = TestGame.Gen<OnSolvedParticleTrigger>(Prefab("Scene1Door"), "Mist");
        mist.m_otherPuzzleId = "Scene1Puzzle";
        mist.m_otherPuzzleGeneratorId = "Scene1Puzzle_gen";
        mist.m_particleId = "FxMistTop1";
        StartGameplay();
        // Re-fetched because the earlier reference points at the prefab's component, not at the
        // live instance.
        sfx = GameObject.Find("Glow").GetComponent<SfxComponent>();
        Assert.True(sfx.IsPlaying());
        Assert.False(GameObject.Find("FxMistTop1"));
        SolveDial();
        // Index 0 is Scene1Puzzle's entry, as the first test showed, so both the generator flag
        // and the entity flag must flip.
        PuzzleEntityData data = Persisters.GetData<LASceneData>().m_puzzleEntitiesData[0];
        Assert.True(data.m_puzzleDatas[0].m_hasSolved);
        Assert.True(data.m_hasSolved);
        Assert.Equal(0.5f, Alpha("Glow"));
        Assert.False(sfx.IsPlaying());
        Assert.True(GameObject.Find("FxMistTop1"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DoorAfterSolvedDependencyLeavesForNextScene()
    {
        TestGame.Fresh();
        Scenes.Register();
        var sendBack = TestGame.Gen<OnSolvedTransitionable>(Prefab("Scene2Puzzle"), "SendBack");
        // Both other-scene ids point back at Scene1 and its puzzle entity. The assertions after
        // the door expect an automatic return to Scene1 three seconds later.
        sendBack.m_otherSceneId = sendBack.m_otherSceneIdOnSolved = "Scene1";
        sendBack.m_otherScenePuzzleEntityId = "Scene1Puzzle";
        StartGameplay();
        SolveDial();
        PointerInput.Tap(GameObject.Find("ToDoor"));
        EngineLoop.RunSeconds(1f);
        PointerInput.Tap(GameObject.Find("Door"));
        EngineLoop.RunFrame();
        Assert.Equal("Scene2", Persisters.GetData<LAPlayerData>().m_currentScene);
        // Leaving Scene1 must already have written its solved state to the editable save, read
        // straight from disk here.
        Assert.True(new JsonDataSerializer().Load<LASceneData>(LAScenePersister.GetEditableSceneDataPath("Scene1")).m_puzzleEntitiesData[0].m_hasSolved);
        // Right after the tap, both scenes are built side by side: Scene1's two entities stay
        // under PuzzleParent0 and Scene2Puzzle appears under PuzzleParent1.
        Assert.Equal(2, GameObject.Find("PuzzleParent0").transform.childCount);
        Assert.True(GameObject.Find("PuzzleParent1").transform.Find("Scene2Puzzle"));
        EngineLoop.RunSeconds(3f);
        Assert.Equal("Scene1", Persisters.GetData<LAPlayerData>().m_currentScene);
        // After the return, Scene2's parent is emptied and Scene1Door is shown. The opened scene
        // ids list both scenes in visiting order.
        Assert.Equal(0, GameObject.Find("PuzzleParent1").transform.childCount);
        Assert.True(GameObject.Find("PuzzleParent0").transform.Find("Scene1Door"));
        Assert.Equal(new List<string> { "Scene1", "Scene2" }, Persisters.GetData<MapData>().m_openedSceneIds);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DoorWithUnsolvedDependencyStaysAndUnpaidOpensStore()
    {
        TestGame.Fresh();
        Scenes.Register();
        StartGameplay();
        Entity("Scene1Puzzle").SwitchPuzzleEntity("Scene1Door");
        EngineLoop.RunSeconds(1f);
        GameObject door = GameObject.Find("Door");
        PointerInput.Tap(door);
        EngineLoop.RunSeconds(1f);
        // An empty current scene means the tap on the door with an unsolved dependency did not
        // move the player.
        Assert.True(string.IsNullOrEmpty(Persisters.GetData<LAPlayerData>().m_currentScene));
        Assert.Equal(0, GameObject.Find("PuzzleParent1").transform.childCount);
        Assert.False(GameObject.Find("StoreWindow"));
        // Requiring a purchase makes the next tap open the store instead. Fresh left
        // TestAcceptPurchases false, and Scene2 is still not built.
        door.GetComponent<NextSceneNavigator>().m_needPurchaseToNext = true;
        PointerInput.Tap(door);
        EngineLoop.RunFrame();
        Assert.True(GameObject.Find("StoreWindow"));
        Assert.Equal(0, GameObject.Find("PuzzleParent1").transform.childCount);
    }

    [Fact]
    public void ListenerPlaysWhenOtherSceneSavedSolved()
    {
        TestGame.Fresh();
        LASceneData scene2 = Bundled("Scene2");
        // Only the saved copy of Scene2 is marked solved; the listener must read it from the other
        // scene's save.
        scene2.m_puzzleEntitiesData[0].m_hasSolved = true;
        Save(scene2);
        GameObject prefab = Scenes.Puzzle("Board");
        // Two signs in the same Board prefab: one watches the solved Scene2Puzzle, the other
        // watches the unsolved Board in Scene1.
        foreach (var (sceneId, id) in new[] { ("Scene2", "Scene2Puzzle"), ("Scene1", "Board") })
        {
            GameObject sign = Scenes.Obj("Sign" + sceneId, prefab.transform);
            // Alpha starts at 0 so that reaching 1 proves the listener ran its on-solved
            // transition, whose target alpha is 1.
            Scenes.Fades(sign, null, 0.3f, (GameConstants.ON_SOLVED_TRANSITION_ID, 1f)).GetComponent<CanvasGroup>().alpha = 0f;
            var listener = sign.AddComponent<OtherScenePuzzleListener>();
            listener.m_sceneId = sceneId;
            listener.m_puzzleEntityId = id;
            listener.m_transitionObjects.Add(sign);
        }
        // TestGame.Play saves a Scene1 holding only Board, so Board's own entry is unsolved and
        // SignScene1 must stay at 0.
        TestGame.Play(prefab);
        Assert.Equal(1f, Alpha("SignScene2"));
        Assert.Equal(0f, Alpha("SignScene1"));
        Assert.Empty(EngineLoop.Errors);
    }
}
