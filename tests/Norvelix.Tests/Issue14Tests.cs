/*
 * Drives start-up from the main menu: registers the scenes, loads MainMenu, taps Play, and expects
 * the loads to pass through Loading into Gameplay. There the first scene's puzzle must be visible
 * at full alpha with its door hidden, and no engine errors logged.
 */
using System.Collections.Generic;
using System.Linq;
using Norvelix;
using NorvelixHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class Issue14Tests
{
    [Fact]
    public void PlayLoadsGameplayWithScene1FirstPuzzleShown()
    {
        TestGame.Fresh();
        var loaded = new List<string>();
        Scenes.Register();
        // Subscribed before the first load so that the recorded list begins with MainMenu.
        SceneManager.sceneLoaded += (s, m) => loaded.Add(s.name);
        SceneManager.LoadScene("MainMenu");
        EngineLoop.RunSeconds(2f);
        Assert.True(PointerInput.Tap(GameObject.Find("Play")));
        EngineLoop.RunSeconds(2f);
        Assert.Equal(new[] { "MainMenu", "Loading", "Gameplay" }, loaded);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        // Passing true includes inactive children, so the hidden door is still found; entities are
        // keyed by object name.
        var puzzles = GameObject.Find("PuzzleController").GetComponentsInChildren<PuzzleEntity>(true).ToDictionary(p => p.name);
        Assert.Equal(new[] { "Scene1Door", "Scene1Puzzle" }, puzzles.Keys.OrderBy(k => k));
        Assert.True(puzzles["Scene1Puzzle"].gameObject.activeInHierarchy);
        Assert.Equal(1f, puzzles["Scene1Puzzle"].GetComponent<CanvasGroup>().alpha);
        Assert.False(puzzles["Scene1Door"].gameObject.activeInHierarchy);
        Assert.NotNull(GameObject.Find("Dial"));
        Assert.Empty(EngineLoop.Errors);
    }
}
