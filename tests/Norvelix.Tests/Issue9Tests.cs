/*
 * Tests for the menu, settings, localization, screens, store, reset, credits, story text, dialog
 * and ending flows. Each test calls Fresh, may write save files into the data folder first, then
 * starts a scene through Start or TestGame.Play and advances simulated time. Label, Settings and
 * the Tap helper read or drive live objects by name. Tap fails the test outright when PointerInput
 * reports that a tap was not delivered.
 */
using System.Collections.Generic;
using System.IO;
using Norvelix;
using NorvelixHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Issue9Tests
{
    /// <summary>
    /// A minimal starter that hands out the live engine and no controllers, enough to initialise a
    /// DialogManager outside any scene.
    /// </summary>
    class Starter : IGameStarter
    {
        public GameEngine GetGameEngine() { return GameEngine.Instance; }
        public T GetController<T>() where T : class { return null; }
    }

    /// <summary>
    /// Registers the scenes before loading, then advances the given seconds so timed screens have
    /// run.
    /// </summary>
    static void Start(string scene, float seconds)
    {
        Scenes.Register();
        SceneManager.LoadScene(scene);
        EngineLoop.RunSeconds(seconds);
    }

    static SettingsData Settings() { return GameEngine.Instance.GetSystem<GamePersisters>().GetData<SettingsData>(); }

    static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// Asserting on the result makes a tap that hit nothing fail here, not at a later check.
    /// </summary>
    static void Tap(string name) { Assert.True(PointerInput.Tap(GameObject.Find(name))); }

    [Fact]
    public void LogoOpensTitleScreen()
    {
        TestGame.Fresh();
        // At 0.4 seconds only the logo shows. By 1.0 seconds the title screen has replaced it.
        Start("MainMenu", 0.4f);
        Assert.NotNull(GameObject.Find("Logo"));
        Assert.Null(GameObject.Find("TitleScreen"));
        EngineLoop.RunSeconds(0.6f);
        Assert.NotNull(GameObject.Find("TitleScreen"));
        Assert.Null(GameObject.Find("Logo"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MenuStartAppliesSavedSettingsAndSliderSetsVolume()
    {
        TestGame.Fresh();
        // The settings file is written before the menu starts, so the French language and both
        // saved volumes are applied on startup.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "settings" + GameConstants.SAVED_FILE_FORMAT), "{\"m_lang\":\"fr\",\"m_bgmVolume\":0.3,\"m_fxVolume\":0.6}");
        Start("MainMenu", 1f);
        Assert.Equal("Jouer", Label("Play"));
        Assert.Equal(0.3f, GameObject.Find("BgmSlider").GetComponent<Slider>().value);
        Assert.Equal(0.6f, GameObject.Find("SfxSlider").GetComponent<Slider>().value);
        Assert.NotNull(GameObject.Find("Store"));
        Assert.NotNull(GameObject.Find("Restore"));
        GameObject.Find("BgmSlider").GetComponent<Slider>().value = 0.5f;
        // Two seconds after the slider moves, the music source volume and the saved setting both
        // read 0.5.
        EngineLoop.RunSeconds(2f);
        Assert.Equal(0.5f, GameObject.Find("Bgm").GetComponent<AudioSource>().volume);
        Assert.Equal(0.5f, Settings().BgmVolume);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SecondLanguageButtonSwitchesAllTexts()
    {
        TestGame.Fresh();
        Start("MainMenu", 1f);
        Tap("button_french");
        // This label is created after the language change, and one frame later it must already
        // show the French text.
        var label = Scenes.New<StaticLocText>(null, "Static");
        label.m_text = label.gameObject.AddComponent<Text>();
        label.m_textId = "menu_credits";
        EngineLoop.RunFrame();
        Assert.Equal("fr", Settings().Lang);
        // The Glow child marks the selected language button and is hidden on the other one.
        Assert.True(GameObject.Find("button_french").transform.Find("Glow").gameObject.activeSelf);
        Assert.False(GameObject.Find("button_english").transform.Find("Glow").gameObject.activeSelf);
        Assert.Equal("Jouer", Label("Play"));
        Assert.Equal("Recommencer", Label("Reset"));
        Assert.Equal("Crédits", label.m_text.text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MissingIdFallsBackToEnglishAndUnknownIdShowsPlaceholder()
    {
        TestGame.Fresh();
        Start("MainMenu", 1f);
        var texts = GameObject.Find("Menu").GetComponent<LocTextsManager>();
        foreach (string id in new[] { "game_title", "no_such_id" })
        {
            var label = Scenes.New<LocText>(null, id);
            label.m_text = label.gameObject.AddComponent<Text>();
            label.m_textId = id;
            // Labels added to the menu's own LocTextsManager are refreshed by the language switch.
            // An id with no French text shows the English one, and an unknown id shows "??".
            texts.m_locTexts.Add(label);
        }
        Tap("button_french");
        Assert.Equal("Norvelix", Label("game_title"));
        Assert.Equal("??", Label("no_such_id"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ScreenButtonOpensItsScreen()
    {
        TestGame.Fresh();
        TestGame.Play(Scenes.Puzzle("Room"));
        Assert.Null(GameObject.Find("DiaryScreen"));
        // The diary screen replaces the puzzle screen.
        Tap("DiaryButton");
        EngineLoop.RunSeconds(0.5f);
        Assert.NotNull(GameObject.Find("DiaryScreen"));
        Assert.Null(GameObject.Find("PuzzleScreen"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ScreenButtonBlockedByCondition()
    {
        TestGame.Fresh();
        TestGame.Play(Scenes.Puzzle("Room"));
        // The hint screen does not open and the puzzle screen stays. The store window opens
        // instead, with purchases left unaccepted by Fresh.
        Tap("HintButton");
        EngineLoop.RunSeconds(0.5f);
        Assert.Null(GameObject.Find("HintScreen"));
        Assert.NotNull(GameObject.Find("PuzzleScreen"));
        Assert.NotNull(GameObject.Find("StoreWindow"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ResetAsksFirstThenResetsSaves()
    {
        TestGame.Fresh();
        string player = Path.Combine(Application.persistentDataPath, "playerdata" + GameConstants.SAVED_FILE_FORMAT);
        // A saved current scene lets the test tell from the file whether a reset happened.
        File.WriteAllText(player, "{\"m_currentScene\":\"Scene2\",\"m_hasPlayedIntro\":true}");
        Start("MainMenu", 1f);
        Tap("Reset");
        Assert.Equal("Reset the game? All progress will be lost.", Label("AlertText"));
        // "No" closes the alert and leaves the save untouched. "Yes" closes it and rewrites the
        // player file without the scene.
        Tap("No");
        Assert.Null(GameObject.Find("AlertWindow"));
        Assert.Contains("Scene2", File.ReadAllText(player));
        Tap("Reset");
        Tap("Yes");
        Assert.Null(GameObject.Find("AlertWindow"));
        Assert.DoesNotContain("Scene2", File.ReadAllText(player));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PlaySavesAndLoadsGameplayThroughLoading()
    {
        string dir = TestGame.Fresh();
        Start("MainMenu", 1f);
        var scenes = new List<string>();
        // Records scene names in load order, so Play must pass through Loading before Gameplay
        // within three frames.
        SceneManager.sceneLoaded += (s, m) => scenes.Add(s.name);
        GameObject.Find("SfxSlider").GetComponent<Slider>().value = 0.25f;
        Tap("Play");
        EngineLoop.RunFrames(3);
        Assert.Equal(new[] { "Loading", "Gameplay" }, scenes);
        // The settings file holds the slider's 0.25, so pressing Play saved the settings.
        Assert.Contains("0.25", File.ReadAllText(Path.Combine(dir, "settings" + GameConstants.SAVED_FILE_FORMAT)));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CreditsScrollAndHideUnlessUninterruptable()
    {
        TestGame.Fresh();
        Start("MainMenu", 1f);
        Tap("Credits");
        CreditsManager credits = GameEngine.Instance.GetSystem<CreditsManager>();
        var rect = credits.m_rectTransform;
        Assert.StartsWith("Credits\n\nDesign", credits.m_creditsText.text);
        Assert.True(credits.m_creditsObject.activeSelf);
        Vector2 start = rect.anchoredPosition;
        EngineLoop.RunSeconds(20f);
        // 1550 after 20 seconds is 77.5 per second. That rate would give 3177.5 by 41 seconds, so
        // the expected 3100 means the scroll stops at that distance.
        Assert.Equal(1550f, rect.anchoredPosition.y - start.y, 0);
        EngineLoop.RunSeconds(21f);
        Assert.Equal(3100f, rect.anchoredPosition.y - start.y, 1);
        // While Uninterruptable is set, a tap leaves the credits open. After it is cleared, the
        // same tap hides them.
        credits.Uninterruptable = true;
        PointerInput.Tap(credits.m_creditsObject);
        Assert.True(credits.m_creditsObject.activeSelf);
        credits.Uninterruptable = false;
        PointerInput.Tap(credits.m_creditsObject);
        Assert.False(credits.m_creditsObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PickedItemAndWrongItemShowStoryText()
    {
        TestGame.Fresh();
        GameObject room = Scenes.Puzzle("Room");
        var pick = TestGame.Gen<PuzzlePickInventory>(room, "Key");
        pick.m_inventoryData = new InventoryUnitData("key") { m_textId = "item_key" };
        // Scenes.Click ties the Key object's tap to OnPick, so tapping it picks the item.
        Scenes.Click(pick.gameObject, pick.OnPick);
        TestGame.Play(room);
        Tap("Key");
        var text = GameObject.Find("StoryTextView").GetComponent<Text>();
        var group = text.GetComponent<CanvasGroup>();
        Assert.Equal("Picked up: Old key", text.text);
        // Story text for a picked item uses the colour parsed from this hex value.
        Assert.Equal(ColorExt.HexToColor("3498db"), text.color);
        // The text fades in (partial alpha at 0.25 seconds), is fully shown at 2.75 seconds and is
        // gone by 3.75 seconds.
        EngineLoop.RunSeconds(0.25f);
        Assert.InRange(group.alpha, 0.1f, 0.9f);
        EngineLoop.RunSeconds(2.5f);
        Assert.Equal(1f, group.alpha);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(0f, group.alpha);
        var inventory = GameObject.Find("Inventory").GetComponent<InventoryController>();
        inventory.SetSelectedInventory("key");
        // Matching the selected key against a requirement of only "lamp", with no exceptions,
        // shows the wrong-item text.
        inventory.MatchSelectedInventory(new List<string> { "lamp" }, new List<ExceptionalNeedInventory>());
        Assert.Equal("That doesn't fit here.", text.text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DialogTypesLinesAndTapsAdvance()
    {
        TestGame.Fresh();
        Scenes.BuildEngine();
        var manager = Scenes.New<DialogManager>(null, "Dialog");
        // A one-second duration lets the test catch the typing halfway.
        manager.m_duration = 1f;
        var entity = Scenes.New<DialogEntity>(manager.transform, "Princess");
        entity.m_text = entity.gameObject.AddComponent<Text>();
        entity.m_actorImage = Scenes.New<Image>(entity.transform, "Actor");
        entity.m_actorFace = Scenes.New<Image>(entity.transform, "Face");
        entity.m_actorEye = Scenes.New<Image>(entity.transform, "Eye");
        manager.m_dialogEntities.Add(entity);
        // Init must come before SetDialogData; the test relies on that order.
        manager.Init(new Starter());
        manager.SetDialogData(new DialogSequenceData
        {
            m_dialogActors = new List<DialogEntityData> { new DialogEntityData { m_entityId = "princess" } },
            m_dialogs = new List<DialogData>
            {
                new DialogData { m_entityId = "princess", m_textId = "dialog_line1" },
                new DialogData { m_entityId = "princess", m_textId = "dialog_line2" }
            }
        });
        // The first call starts line one. Half a second later, "Who goes there?" (15 characters)
        // is only partly typed.
        Assert.True(manager.NextDialog());
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal("Who goes", entity.m_text.text.Substring(0, 8));
        Assert.True(entity.m_text.text.Length < 15);
        // Calling again while a line is typing completes it at once and returns true without
        // moving on.
        Assert.True(manager.NextDialog());
        Assert.Equal("Who goes there?", entity.m_text.text);
        // The next call starts line two, which is fully typed after 1.1 seconds. With no lines
        // left, NextDialog returns false.
        Assert.True(manager.NextDialog());
        EngineLoop.RunSeconds(1.1f);
        Assert.Equal("Only a traveller.", entity.m_text.text);
        Assert.False(manager.NextDialog());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EndingPlaysSlidesThenCreditsThenResetsToMenu()
    {
        TestGame.Fresh();
        string player = Path.Combine(Application.persistentDataPath, "playerdata" + GameConstants.SAVED_FILE_FORMAT);
        // A saved current scene lets the test check that the ending resets the player save.
        File.WriteAllText(player, "{\"m_currentScene\":\"Scene2\",\"m_hasPlayedIntro\":true}");
        Start("Ending", 2f);
        Assert.Equal("The last door opens.", Label("Caption"));
        Assert.NotNull(GameObject.Find("Slide1"));
        EngineLoop.RunSeconds(3f);
        // The first slide and caption show at 2 seconds, and the second caption replaces them by 5
        // seconds.
        Assert.Equal("The journey ends here.", Label("Caption"));
        Assert.Null(GameObject.Find("Slide1"));
        CreditsManager credits = GameEngine.Instance.GetSystem<CreditsManager>();
        Assert.False(credits.m_creditsObject.activeSelf);
        EngineLoop.RunSeconds(2f);
        // Credits are hidden at 5 seconds and shown by 7 seconds.
        Assert.True(credits.m_creditsObject.activeSelf);
        Assert.StartsWith("Credits", credits.m_creditsText.text);
        EngineLoop.RunSeconds(39f);
        // The ending is still active at 46 seconds. By 47 seconds the menu is loaded, the credits
        // are hidden and the player save no longer holds Scene2.
        Assert.Equal("Ending", SceneManager.GetActiveScene().name);
        EngineLoop.RunSeconds(1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.False(credits.m_creditsObject.activeSelf);
        Assert.DoesNotContain("Scene2", File.ReadAllText(player));
        Assert.Empty(EngineLoop.Errors);
    }
}
