/*
 * Exercises the game UI around a puzzle: the inventory bag and its bars, pickups, doors that need
 * an item, match slots, diary collection and the diary book, the hint button's store gate, and the
 * map. Each test resets with TestGame.Fresh and builds a puzzle prefab in code from generators. It
 * then starts play through Play, which first saves the starting inventory to disk. The test drives
 * the scene by tapping named objects and checks texts, CanvasGroup alphas, the bag panel position
 * and persisted data. Tap runs one second of engine time after the tap while Select runs none, so
 * checks right after Select see the state before any fade ends.
 */
using System;
using System.IO;
using Norvelix;
using NorvelixHost;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Issue11Tests
{
    static GamePersisters P => GameEngine.Instance.GetSystem<GamePersisters>();
    static InventoryController Bag => GameObject.Find("Inventory").GetComponent<InventoryController>();
    static Text Story => GameObject.Find("StoryTextView").GetComponent<Text>();
    static Text Log => GameObject.Find("BagLog").GetComponent<Text>();
    /// <summary>
    /// The bag's open or closed state is read from the panel's anchored position: Vector2.zero when
    /// open, Closed (0, -177) when shut.
    /// </summary>
    static Vector2 BagPos => ((RectTransform)GameObject.Find("BagPanel").transform).anchoredPosition;
    static readonly Vector2 Closed = new Vector2(0, -177);

    /// <summary>
    /// The id fills both the first and second arguments. The third is what the bag log shows for e
    /// in the bar test, where key and lamp show "Old key" and "Oil lamp" instead.
    /// </summary>
    static InventoryUnitData Item(string id) => new InventoryUnitData(id, id, "item_" + id);

    // Saves the items in the bag, gives every item a sprite (as the atlases would), then starts the prefab.
    static PuzzleEntity Play(GameObject prefab, string[] items, Action onLoad = null)
    {
        // Written to InventoryPersister's path before play so the game loads it as the saved bag;
        // an empty array starts play with an empty bag.
        var data = new InventoryData();
        foreach (string id in items) data.m_inventories.Add(Item(id));
        new JsonDataSerializer().Save(data, InventoryPersister.GetPath());
        // Subscribed before TestGame.Play because Play loads the scene and the handler must run
        // during that load. onLoad runs last, after the sprites are set.
        SceneManager.sceneLoaded += (s, m) =>
        {
            foreach (string id in new[] { "key", "lamp", "a", "b", "c", "d", "e" })
                GameEngine.Instance.GetSystem<TextureManager>().m_spriteLists[id] = Scenes.Picture(id);
            onLoad?.Invoke();
        };
        return TestGame.Play(prefab);
    }

    /// <summary>
    /// Matches filled slots only and returns null when no slot holds the id, in which case Select
    /// throws.
    /// </summary>
    static InventoryItem Slot(string id) => Array.Find(GameObject.Find("BagPanel").GetComponentsInChildren<InventoryItem>(), s => s.GetContent() != null && s.GetInventoryId() == id);
    /// <summary>
    /// Taps without running the loop, so the caller can check the state at once or run the loop
    /// itself.
    /// </summary>
    static void Select(string id) => PointerInput.Tap(Slot(id).gameObject);
    static void Tap(string name) { PointerInput.Tap(GameObject.Find(name)); EngineLoop.RunSeconds(1f); }
    static float Alpha(string name) => GameObject.Find(name).GetComponent<CanvasGroup>().alpha;

    /// <summary>
    /// Two pickers may give the same item id, which the duplicate-pick test relies on.
    /// </summary>
    static PuzzlePickInventory Picker(GameObject prefab, string genId, string item)
    {
        var pick = TestGame.Gen<PuzzlePickInventory>(prefab, genId);
        pick.m_inventoryData = Item(item);
        Scenes.Click(pick.gameObject, pick.OnPick);
        return pick;
    }

    // A door that opens with the key, has its own line for the lamp, and shakes ("Shake" fades in) when refused.
    static GameObject Door()
    {
        GameObject room = Scenes.Puzzle("DoorRoom");
        var need = TestGame.Gen<PuzzleNeedInventory>(room, "door");
        need.m_inventoryIds.Add("key");
        need.m_exceptionalInventories.Add(new ExceptionalNeedInventory { m_inventoryId = "lamp", m_incorrectNotifId = "notif_lamp_door" });
        need.m_unsolvedTextId = "door_locked";
        // The Shake object starts at alpha 0 and fades to 1 over 0.3 s on the unsolved transition.
        // A refused item therefore reads as Alpha("Shake") == 1 after Tap's one second.
        need.m_unsolvedTransitionableObjects = Scenes.Obj("Shake", room.transform);
        Scenes.Fades(need.m_unsolvedTransitionableObjects, null, 0.3f, (GameConstants.ON_UNSOLVED_TRANSITION_ID, 1f)).GetComponent<CanvasGroup>().alpha = 0f;
        Scenes.Click(need.gameObject, need.CheckSelectedInventory);
        return room;
    }

    // A second bag bar with its page arrows, as the scene's inspector would add them.
    static void AddBarAndArrows()
    {
        // Reuses the first bar's slot prefab. The new bar is kept inactive until its canvas group,
        // prefab and parent are set, so it is only activated fully set up. It is appended to
        // m_inventoryBars, and BagNext switches to it in the tests.
        InventoryView view = GameObject.Find("BagPanel").GetComponent<InventoryView>();
        GameObject go = Scenes.Obj("BagBar2", null);
        go.SetActive(false);
        InventoryBar bar = go.AddComponent<InventoryBar>();
        bar.m_canvasGroup = go.AddComponent<CanvasGroup>();
        bar.m_inventoryItemPrefab = view.m_inventoryBars[0].m_inventoryItemPrefab;
        go.transform.SetParent(view.transform, false);
        go.SetActive(true);
        view.m_inventoryBars.Add(bar);
        Scenes.Click(Scenes.Obj("BagNext", view.transform), view.ShowNextInventoryBar);
        Scenes.Click(Scenes.Obj("BagPrev", view.transform), view.ShowPrevInventoryBar);
    }

    // Diary pages for the saved entries: n1, n2 in the solutions view (with page arrows), p1 in the notes view.
    static void AddPages()
    {
        // Index 0 of m_diaryViewObjs gets n1 and n2, and index 1 gets p1. Each page starts
        // inactive and fades in on "OnShowDiary". Its m_id ties it to the saved DiaryUnitData with
        // the same id.
        DiaryBookView book = GameObject.Find("Diary").GetComponent<DiaryController>().m_diaryBookView;
        string[][] ids = { new[] { "n1", "n2" }, new[] { "p1" } };
        for (int i = 0; i < 2; i++)
        {
            DiaryView view = book.m_diaryViewObjs[i].GetComponent<DiaryView>();
            foreach (string id in ids[i])
            {
                GameObject go = Scenes.Obj(id, view.transform);
                Scenes.Fades(go, null, 0.3f, ("OnShowDiary", 1f));
                go.SetActive(false);
                DiaryUnitView unit = go.AddComponent<DiaryUnitView>();
                unit.m_id = id;
                view.m_diaryUnitViews.Add(unit);
            }
        }
        // Page arrows go on the solutions view only, the one holding two pages.
        DiaryView solutions = book.m_diaryViewObjs[0].GetComponent<DiaryView>();
        Scenes.Click(Scenes.Obj("PrevPage", solutions.transform), solutions.ShowPrev);
        Scenes.Click(Scenes.Obj("NextPage", solutions.transform), solutions.ShowNext);
    }

    [Fact]
    public void PickSavesItemOpensBagAnnouncesItAndAutoPicksLinkedItem()
    {
        TestGame.Fresh();
        GameObject shelf = Scenes.Puzzle("Shelf");
        Picker(shelf, "key_gen", "key");
        PuzzlePickInventory lamp = Picker(shelf, "lamp_gen", "lamp");
        // The lamp is picked automatically once key_gen is solved, and its checker depends on
        // key_gen.
        lamp.m_autoPickOnSolvedIds.Add("key_gen");
        lamp.GetComponent<PuzzleChecker>().m_dependentPuzzleGeneratorIds.Add("key_gen");
        PuzzleEntity shelfEntity = Play(shelf, new string[0]);
        Assert.Equal(Closed, BagPos);
        // Tapped without running the loop, so the key's announcement is read before the lamp's
        // auto-pick replaces it a second later.
        PointerInput.Tap(GameObject.Find("key_gen"));
        Assert.Equal("Picked up: Old key", Story.text);
        Assert.Equal(ColorExt.HexToColor("3498db"), Story.color);
        EngineLoop.RunSeconds(1f);
        Assert.Equal("Picked up: Oil lamp", Story.text);
        // The order follows the picks: key first, then the auto-picked lamp.
        Assert.Equal(new[] { Item("key"), Item("lamp") }, P.GetData<InventoryData>().m_inventories);
        Assert.Equal("lamp", Slot("lamp").GetContent().name);
        Assert.Equal(Vector2.zero, BagPos);
        Assert.True(shelfEntity.m_puzzleEntityData.m_hasSolved);
        // SaveAll runs before the file is read, so the check covers the written JSON and not just
        // memory.
        P.SaveAll();
        Assert.Contains("\"lamp\"", File.ReadAllText(InventoryPersister.GetPath()));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BagButtonOpensAndClosesAndClosingClearsSelection()
    {
        TestGame.Fresh();
        Play(Scenes.Puzzle("Room"), new[] { "key" });
        InventoryTrigger bag = GameObject.Find("Bag").GetComponent<InventoryTrigger>();
        // m_sprites[0] is the closed-bag icon and m_sprites[1] the open one, as the following taps
        // show.
        Assert.Same(bag.m_sprites[0], bag.m_image.sprite);
        Tap("Bag");
        Assert.Equal(Vector2.zero, BagPos);
        Assert.Same(bag.m_sprites[1], bag.m_image.sprite);
        Select("key");
        Assert.Equal("key", Bag.GetSelectedInventory());
        Tap("Bag");
        Assert.Equal(Closed, BagPos);
        Assert.Same(bag.m_sprites[0], bag.m_image.sprite);
        // Closing the bag clears the selection to the empty string, turns the slot border off and
        // hides the bag log.
        Assert.Equal("", Bag.GetSelectedInventory());
        Assert.False(Slot("key").m_border.enabled);
        Assert.Equal(0f, Alpha("BagLog"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SlotTapSelectsAndNamesItemSecondTapDeselectsAndArrowsSwitchBars()
    {
        TestGame.Fresh();
        // Seven items plus AddBarAndArrows give a second bar, and e is only selected after
        // BagNext.
        Play(Scenes.Puzzle("Room"), new[] { "key", "lamp", "a", "b", "c", "d", "e" }, AddBarAndArrows);
        Select("key");
        // Runs the loop so the bag log's fade-in reaches alpha 1.
        EngineLoop.RunSeconds(1f);
        Assert.True(Slot("key").m_border.enabled);
        Assert.Equal("key", Bag.GetSelectedInventory());
        Assert.Equal("Old key", Log.text);
        Assert.Equal(1f, Alpha("BagLog"));
        Select("lamp");
        Assert.False(Slot("key").m_border.enabled);
        Assert.Equal("Oil lamp", Log.text);
        // Tapping the selected item again deselects it.
        Select("lamp");
        Assert.False(Slot("lamp").m_border.enabled);
        Assert.Equal("", Bag.GetSelectedInventory());
        Assert.Equal(0f, Alpha("BagBar2"));
        Select("key");
        // Switching bars hides one bar, shows the other and clears the selection.
        Tap("BagNext");
        Assert.Equal(new[] { 0f, 1f }, new[] { Alpha("BagBar"), Alpha("BagBar2") });
        Assert.Equal("", Bag.GetSelectedInventory());
        Select("e");
        Assert.Equal("item_e", Log.text);
        Tap("BagPrev");
        Assert.Equal(new[] { 1f, 0f }, new[] { Alpha("BagBar"), Alpha("BagBar2") });
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EmptySlotTapKeepsSelection()
    {
        TestGame.Fresh();
        Play(Scenes.Puzzle("Room"), new[] { "key" });
        Select("key");
        // Picks a slot with no content; tapping it must neither move nor clear the current
        // selection.
        InventoryItem empty = Array.Find(GameObject.Find("BagBar").GetComponentsInChildren<InventoryItem>(), s => s.GetContent() == null);
        PointerInput.Tap(empty.gameObject);
        Assert.False(empty.m_border.enabled);
        Assert.True(Slot("key").m_border.enabled);
        Assert.Equal("key", Bag.GetSelectedInventory());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RightItemOpensDoorWrongItemShowsItsLineNothingSelectedShowsUnsolvedText()
    {
        TestGame.Fresh();
        PuzzleEntity door = Play(Door(), new[] { "key", "lamp" });
        // Nothing is selected, so the door shows its m_unsolvedTextId line.
        Tap("door");
        Assert.Equal("The door is locked.", Story.text);
        Select("lamp");
        // The lamp is listed in m_exceptionalInventories, so its own line shows, the shake plays
        // and the door stays shut.
        Tap("door");
        Assert.Equal("A lamp won't open a door.", Story.text);
        Assert.Equal(1f, Alpha("Shake"));
        Assert.False(door.m_puzzleEntityData.m_hasSolved);
        Select("key");
        Tap("door");
        // Only the matching key is used up; the lamp stays in the bag.
        Assert.Equal(new[] { Item("lamp") }, Bag.GetInventories());
        Assert.True(door.m_puzzleEntityData.m_hasSolved);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WrongItemWithoutOwnLineShowsGenericNotificationAndStaysInBag()
    {
        TestGame.Fresh();
        PuzzleEntity door = Play(Door(), new[] { "a" });
        Select("a");
        // a has no exceptional entry, so the generic notification shows and the item is kept.
        Tap("door");
        Assert.Equal("That doesn't fit here.", Story.text);
        Assert.Equal(new[] { Item("a") }, Bag.GetInventories());
        Assert.False(door.m_puzzleEntityData.m_hasSolved);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PickingTwiceOrPickingHeldItemAddsItOnce()
    {
        TestGame.Fresh();
        GameObject shelf = Scenes.Puzzle("Shelf");
        Picker(shelf, "key_gen", "key");
        Picker(shelf, "spare_gen", "key");
        Play(shelf, new string[0]);
        // Two taps with no loop run between them, a third after, and a second generator for the
        // same key id: the bag must still hold one key.
        PointerInput.Tap(GameObject.Find("key_gen"));
        PointerInput.Tap(GameObject.Find("key_gen"));
        EngineLoop.RunSeconds(1f);
        Tap("key_gen");
        Tap("spare_gen");
        Assert.Equal(new[] { Item("key") }, Bag.GetInventories());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MatchSlotsTakeItemsGiveThemBackAndSolveWhenAllCorrect()
    {
        TestGame.Fresh();
        GameObject scales = Scenes.Puzzle("Scales");
        var match = TestGame.Gen<PuzzleMatchInventories>(scales, "scales");
        foreach (string id in new[] { "key", "lamp" })
        {
            GameObject go = Scenes.Obj("Pan_" + id, match.transform);
            var unit = go.AddComponent<MatchInventoryUnit>();
            unit.m_image = go.AddComponent<Image>();
            unit.m_correctInventoryId = id;
            unit.m_inventoryDatas.AddRange(new[] { Item("key"), Item("lamp") });
            unit.m_needLogic = go.AddComponent<NeedInventoryLogic>();
            unit.m_needLogic.m_inventoryIds.AddRange(new[] { "key", "lamp" });
            // Each pan starts at alpha 0.5 and fades to 1 on either OnNeed or OnPick, so a filled
            // pan shows at full alpha.
            Scenes.Fades(go, null, 0.3f, ("OnNeed", 1f), ("OnPick", 1f)).GetComponent<CanvasGroup>().alpha = 0.5f;
            match.m_matchUnits.Add(unit);
        }
        PuzzleEntity entity = Play(scales, new[] { "key", "lamp" });
        Select("key");
        Tap("Pan_key");
        Assert.Equal("key", GameObject.Find("Pan_key").GetComponent<Image>().sprite.name);
        Assert.Equal(1f, Alpha("Pan_key"));
        Assert.Equal(new[] { Item("lamp") }, Bag.GetInventories());
        // Tapping a filled pan gives its item back, appended after the lamp rather than in its old
        // place.
        Tap("Pan_key");
        Assert.Equal(new[] { Item("lamp"), Item("key") }, Bag.GetInventories());
        Select("key");
        Tap("Pan_key");
        // The key is on its correct pan but the lamp pan is still empty, so the puzzle waits until
        // every pan holds its m_correctInventoryId.
        Assert.False(entity.m_puzzleEntityData.m_hasSolved);
        Select("lamp");
        Tap("Pan_lamp");
        Assert.Empty(Bag.GetInventories());
        Assert.True(entity.m_puzzleEntityData.m_hasSolved);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DiaryPageAndLinkedNoteAreCollectedAndHidingPageGivesNewEntryFeedback()
    {
        TestGame.Fresh();
        GameObject study = Scenes.Puzzle("Study");
        var page = TestGame.Gen<DiaryCollector>(study, "page");
        page.m_diaryId = "page1";
        page.m_textId = "diary_page1";
        GameObject view = Scenes.Obj("PageView", page.transform);
        page.m_text = view.AddComponent<Text>();
        Scenes.Fades(view, null, 0.3f, ("OnSolved", 1f)).GetComponent<CanvasGroup>().alpha = 0f;
        page.GetComponent<PuzzleChecker>().m_onSolvedObjects.Add(view);
        Scenes.Click(page.gameObject, page.OnCollectDiary);
        Scenes.Click(view, page.OnHide);
        var note = TestGame.Gen<NoteCollector>(study, "note");
        note.m_diaryId = "note1";
        // The note is tied to the page through m_solvedPuzzleGenId, so collecting the page also
        // collects note1.
        note.m_solvedPuzzleGenId = "page";
        Play(study, new string[0]);
        Tap("page");
        // The page is stored in NoteDiaryData and the linked note in DiaryData.
        Assert.Equal("page1", Assert.Single(P.GetData<NoteDiaryData>().m_units).m_id);
        Assert.Equal("note1", Assert.Single(P.GetData<DiaryData>().m_units).m_id);
        Assert.Equal("Day one: the door would not open.", GameObject.Find("PageView").GetComponent<Text>().text);
        Assert.Equal(1f, Alpha("PageView"));
        // While the page is up, neither HUD nor ParticleCamera can be found.
        Assert.Null(GameObject.Find("HUD"));
        Assert.Null(GameObject.Find("ParticleCamera"));
        EngineLoop.RunSeconds(3f);
        Tap("PageView");
        Assert.Null(GameObject.Find("page"));
        Assert.NotNull(GameObject.Find("HUD"));
        Assert.NotNull(GameObject.Find("ParticleCamera"));
        // Hiding the page removes its generator, brings HUD and particle camera back, and
        // announces "New Entry" with the bag opened.
        Assert.Equal("New Entry", Log.text);
        Assert.Equal(1f, Alpha("BagLog"));
        Assert.Equal(Vector2.zero, BagPos);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DiaryBookOpensOnNewestEntryTurnsPagesAndSwitchesTabs()
    {
        TestGame.Fresh();
        var serializer = new JsonDataSerializer();
        // n1 and n2 go to DiaryData and p1 to NoteDiaryData, matching the pages AddPages creates.
        serializer.Save(new DiaryData { m_units = { new DiaryUnitData("n1"), new DiaryUnitData("n2") } }, DiaryPersister.GetPath());
        serializer.Save(new NoteDiaryData { m_units = { new DiaryUnitData("p1") } }, NoteDiaryPersister.GetPath());
        Play(Scenes.Puzzle("Room"), new string[0], AddPages);
        Tap("DiaryButton");
        Assert.Null(GameObject.Find("HUD"));
        // The book opens on n2, the last saved entry, with one page active at a time.
        Assert.Equal(new[] { false, true }, new[] { GameObject.Find("n1") != null, GameObject.Find("n2") != null });
        Tap("PrevPage");
        Assert.Equal(new[] { true, false }, new[] { GameObject.Find("n1") != null, GameObject.Find("n2") != null });
        Tap("NextPage");
        Assert.Equal(new[] { false, true }, new[] { GameObject.Find("n1") != null, GameObject.Find("n2") != null });
        Tap("NotesTab");
        // Switching to notes takes the Solutions object away and shows p1.
        Assert.Null(GameObject.Find("Solutions"));
        Assert.NotNull(GameObject.Find("p1"));
        Tap("DiaryBack");
        Assert.NotNull(GameObject.Find("HUD"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HintButtonOpensStoreWhenFreeAndFirstHintWhenPaid()
    {
        TestGame.Fresh();
        Play(Scenes.Puzzle("Room"), new string[0]);
        Tap("HintButton");
        Assert.NotNull(GameObject.Find("StoreWindow"));
        Assert.Null(GameObject.Find("HintScreen"));
        // Accepting purchases before Buy makes the game paid, after which the hint button shows
        // the first hint text instead of the store.
        UnityPurchasing.TestAcceptPurchases = true;
        Tap("Buy");
        Tap("HintButton");
        Assert.Null(GameObject.Find("StoreWindow"));
        Assert.Equal("Tap the dial until it shows the right picture.", GameObject.Find("HintText").GetComponent<Text>().text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MapShowsOpenedSceneInColourOthersGreyAndGlowsOnCurrent()
    {
        TestGame.Fresh();
        Play(Scenes.Puzzle("Room"), new string[0]);
        // The first map unit is then placed at (100, 50), so the glow's position can be checked
        // against it.
        MapContainer places = GameObject.Find("Map").GetComponent<MapController>().m_mapView.m_mapContainer;
        ((RectTransform)places.m_mapUnits[0].transform).anchoredPosition = new Vector2(100, 50);
        PointerInput.Tap(GameObject.Find("MapButton"));
        EngineLoop.RunSeconds(0.5f);
        Assert.NotNull(GameObject.Find("MapScreen"));
        // A null material means the opened scene draws in colour; the other unit uses the shared
        // m_grayscale material.
        Assert.Null(places.m_mapUnits[0].m_content.material);
        Assert.Same(places.m_grayscale, places.m_mapUnits[1].m_content.material);
        // The glow sits on the current scene's unit, at z 0.
        Assert.Equal(new Vector3(100, 50, 0), places.m_glow.rectTransform.localPosition);
        // Only a range is checked for the glow's alpha after half a second.
        Assert.InRange(places.m_glow.color.a, 0.2f, 0.8f);
        Assert.Empty(EngineLoop.Errors);
    }
}
