// The start: plays the Unity player's part. Builds what the game's scenes and puzzle prefabs would hold (the game's own
// classes, wired as the inspector would), registers them with the engine stand-in, and prints a line for each scene
// load, screen or puzzle shown or hidden, picture change, solved puzzle and music track. The game's classes are the real ones.
using System;
using System.Collections.Generic;
using Norvelix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace NorvelixHost
{
    public static class Scenes
    {
        /// <summary>
        /// Inactive templates from RegisterPrefabs that BuildMainMenu and BuildGameplay hand to the
        /// game, so RegisterPrefabs has to run before either scene is built, as Register ensures.
        /// </summary>
        static GameObject s_langButton, s_slot;
        /// <summary>
        /// The engine's music AudioSource, read by Report; s_music holds the last clip name Report
        /// saw playing, or null.
        /// </summary>
        static AudioSource s_bgm;
        static string s_music;

        // The engine object, the scenes MainMenu, Gameplay, Ending, Loading (build indexes 0..3), the prefabs, the report.
        public static void Register()
        {
            // Prefabs come first because the scene builders read s_langButton and s_slot, which
            // stay null until this runs.
            RegisterPrefabs();
            // The engine is built once here, not per scene, ahead of any scene load.
            BuildEngine();
            EngineLoop.RegisterScene("MainMenu", BuildMainMenu);
            EngineLoop.RegisterScene("Gameplay", BuildGameplay);
            EngineLoop.RegisterScene("Ending", BuildEnding);
            EngineLoop.RegisterScene("Loading", BuildLoading);
            SceneManager.sceneLoaded += (s, m) => Console.WriteLine("[scene] " + s.name);
            // Report runs at the end of each frame, so it prints only what differs from the
            // previous end of frame, not changes made and undone within one frame.
            EngineLoop.EndOfFrame += Report;
        }

        // GameEngine with its systems as children, in the order GameEngine registers them. It keeps itself across scenes.
        public static GameEngine BuildEngine()
        {
            GameObject root = Obj("GameEngine", null);
            // Kept inactive while components are added and wired, so in Unity their Awake waits
            // until SetActive(true) below, when every field is already set.
            root.SetActive(false);
            Transform t = root.transform;

            GamePersisters persisters = New<GamePersisters>(t, "GamePersisters");
            GameObject p = persisters.gameObject;
            p.AddComponent<LAPlayerPersister>();
            p.AddComponent<LAScenePersister>();
            p.AddComponent<SettingsPersister>();
            p.AddComponent<IapPersister>();
            p.AddComponent<InventoryPersister>();
            p.AddComponent<DiaryPersister>();
            p.AddComponent<NoteDiaryPersister>();
            p.AddComponent<MapPersister>();
            // The hint persister is the only persister given settings here: prefix "hint" and a
            // count of 2.
            HintPersister hints = p.AddComponent<HintPersister>();
            hints.m_hintIdPrefix = "hint";
            hints.m_hintCount = 2;

            AudioManager audio = New<AudioManager>(t, "AudioManager");
            audio.m_bgmSource = Sound(audio.transform, "Bgm");
            // Four effect sources, Sfx0 to Sfx3, each a BaseSound with its own AudioSource; the
            // music source is a separate fifth one.
            for (int i = 0; i < 4; i++) audio.m_sfxSources.Add(Sound(audio.transform, "Sfx" + i));
            s_bgm = audio.m_bgmSource.GetComponent<AudioSource>();

            ParticleManager particles = New<ParticleManager>(t, "ParticleManager");
            ParticleUnit mist = New<ParticleUnit>(particles.transform, "FxMistTop1");
            mist.Id = "FxMistTop1";
            mist.gameObject.AddComponent<ParticleSystem>();
            particles.m_particles = new List<ParticleUnit> { mist };

            CameraManager cameras = New<CameraManager>(t, "CameraManager");
            cameras.m_particleCameraObjs.Add(New<Camera>(cameras.transform, "ParticleCamera").gameObject);

            TextureManager textures = New<TextureManager>(t, "TextureManager");
            // Empty arrays rather than null, so no atlases or loose sprites are provided.
            textures.m_atlases = new Texture2D[0];
            textures.m_nonAtlases = new Sprite[0];

            CreditsManager credits = New<CreditsManager>(t, "CreditsManager");
            credits.m_creditsText = New<Text>(credits.transform, "Credits");
            credits.m_creditsObject = credits.m_creditsText.gameObject;
            credits.m_rectTransform = credits.m_creditsText.rectTransform;
            // The credits text itself is the button: a click on it calls Hide, and a Shown on the
            // same object reports its showing and hiding.
            Click(credits.m_creditsObject, credits.Hide).gameObject.AddComponent<Shown>();
            // Starts hidden; Shown's m_shown starts false, so nothing prints for the credits until
            // they are first shown.
            credits.m_creditsObject.SetActive(false);

            LAStoreManager store = New<LAStoreManager>(t, "LAStoreManager");
            // The store window has one purchase button whose texts are three child Text objects,
            // which Shown lists when the window appears and they are not empty.
            LAStoreWindow window = store.m_storeWindow = New<LAStoreWindow>(store.transform, "StoreWindow");
            StoreItemButton buy = New<StoreItemButton>(window.transform, "Buy");
            buy.m_titleText = New<Text>(buy.transform, "Title");
            buy.m_priceText = New<Text>(buy.transform, "Price");
            buy.m_descriptionText = New<Text>(buy.transform, "Description");
            Click(buy.gameObject, buy.OnPurchaseProduct);
            window.m_storeButtons.Add(buy);
            // A separate CloseStore child, not the buy button, calls Hide on the window.
            Click(Obj("CloseStore", window.transform), window.Hide);
            window.gameObject.AddComponent<Shown>();
            window.gameObject.SetActive(false);

            AlertManager alerts = New<AlertManager>(t, "AlertManager");
            AlertWindow alert = alerts.m_alertWindow = New<AlertWindow>(alerts.transform, "AlertWindow");
            alert.m_text = New<Text>(alert.transform, "AlertText");
            alert.m_yesButton = New<Button>(alert.transform, "Yes");
            alert.m_noButton = New<Button>(alert.transform, "No");
            // Unlike the credits and the store window, the alert window is not deactivated here.
            alert.gameObject.AddComponent<Shown>();

            GameEngine engine = root.AddComponent<GameEngine>();
            // The engine gets the systems' GameObjects, not their components, in the order of this
            // array.
            foreach (Component c in new Component[] { persisters, audio, particles, cameras, textures, credits, store, alerts })
                engine.m_systemGameObjects.Add(c.gameObject);
            // Activating the root wakes the engine and every system at once.
            root.SetActive(true);
            return engine;
        }

        // Logo screen (default; LALogo opens TitleScreen), TitleScreen with LAMenu as its listener, sliders, languages, buttons.
        public static void BuildMainMenu()
        {
            GameObject root = Obj("MainMenu", null);
            root.SetActive(false);
            // Screens made by Screen are parented to this controller's parent, so they sit beside
            // it under MainMenu.
            CSceneController sc = New<CSceneController>(root.transform, "SceneController");
            // Logo starts active and TitleScreen inactive; only Logo is a default screen.
            CScreen logo = Screen(sc, "Logo", true);
            LALogo laLogo = logo.gameObject.AddComponent<LALogo>();
            laLogo.m_sceneController = sc;
            logo.m_screenListenerComps.Add(laLogo);
            sc.m_defaultScreens.Add(logo);

            CScreen title = Screen(sc, "TitleScreen", false);
            Transform tt = title.transform;
            // The menu object sits under the scene root, not under TitleScreen, so it stays active
            // while the title screen is hidden; it reaches the screen only as its listener.
            LAMenu menu = New<LAMenu>(root.transform, "Menu");
            title.m_screenListenerComps.Add(menu);
            // Must be set before the MenuButton calls below, which each add their label to this
            // manager's m_locTexts.
            menu.m_locTextsManager = menu.gameObject.AddComponent<LocTextsManager>();
            menu.m_bgmSlider = New<Slider>(tt, "BgmSlider");
            menu.m_sfxSlider = New<Slider>(tt, "SfxSlider");
            SelectLangController langs = menu.m_selectLangController = New<SelectLangController>(tt, "Languages");
            langs.LanguageButtonLayout = langs.gameObject.AddComponent<HorizontalLayoutGroup>();
            // Relies on RegisterPrefabs having run; otherwise this is null.
            langs.LanguageButtonPrefab = s_langButton;
            // Each button is a LocText label with a Button on the same object; Play, Credits and
            // Reset are only wired to handlers, while Store and Restore are also kept on the menu.
            MenuButton(menu, tt, "Play", menu.ToGameScene, "menu_play");
            menu.m_storeBtn = MenuButton(menu, tt, "Store", menu.OnStore, "menu_store");
            menu.m_restoreBtn = MenuButton(menu, tt, "Restore", menu.OnRestorePurchase, "menu_restore");
            MenuButton(menu, tt, "Credits", menu.ShowCredits, "menu_credits");
            MenuButton(menu, tt, "Reset", menu.ResetGame, "menu_reset");
            root.SetActive(true);
        }

        public static void BuildLoading()
        {
            // One root object with LALoading and nothing else; it is never deactivated first, so
            // its component wakes as soon as it is added.
            New<LALoading>(null, "Loading");
        }

        // LAGame with its controllers; PuzzleScreen (default) holding LAPuzzleController and its two parents; the HUD with
        // the bag and the hint, diary, map and menu buttons; the hint, diary and map screens, each with a back button.
        public static void BuildGameplay()
        {
            GameObject root = Obj("Gameplay", null);
            root.SetActive(false);
            Transform t = root.transform;
            CSceneController sc = New<CSceneController>(t, "SceneController");
            // Its opener id "puzzle" is what HintBack, DiaryBack and MapBack pass to Opener, which
            // ties each back button to this screen.
            CScreen puzzles = Screen(sc, "PuzzleScreen", true, "puzzle");
            sc.m_defaultScreens.Add(puzzles);
            LAPuzzleController pc = New<LAPuzzleController>(puzzles.transform, "PuzzleController");
            // These ids match the transitions Fades gives each parent below: OnAppearParent to
            // alpha 1, OnDisappearParent to 0, both over 0.5 s.
            pc.m_parentAppearId = "OnAppearParent";
            pc.m_parentDisappearId = "OnDisappearParent";
            for (int i = 0; i < 2; i++)
            {
                LAPuzzleParent parent = New<LAPuzzleParent>(pc.transform, "PuzzleParent" + i);
                Fades(parent.gameObject, null, 0.5f, ("OnAppearParent", 1f), ("OnDisappearParent", 0f));
                pc.m_puzzleParents.Add(parent);
            }
            puzzles.m_screenListenerComps.Add(pc);

            // The flow controller is given both the screen controller and the puzzle controller
            // directly.
            LASceneController scene = New<LASceneController>(t, "SceneFlow");
            scene.m_sceneController = sc;
            scene.m_puzzleController = pc;
            InventoryController inventory = New<InventoryController>(t, "Inventory");
            StoryTextController story = New<StoryTextController>(t, "StoryText");
            DiaryController diary = New<DiaryController>(t, "Diary");
            HintController hint = New<HintController>(t, "Hints");
            MapController map = New<MapController>(t, "Map");
            LAGame game = New<LAGame>(t, "Game");
            // LAGame receives the six controllers' objects, with the scene flow last.
            foreach (Component c in new Component[] { inventory, story, diary, hint, map, scene })
                game.m_gameControllerObjects.Add(c.gameObject);

            GameObject hud = Obj("HUD", t);
            InventoryView view = inventory.m_inventoryView = New<InventoryView>(hud.transform, "BagPanel");
            // The cast holds because Obj gives every object a RectTransform.
            view.m_rectTransform = (RectTransform)view.transform;
            view.m_hud = hud;
            InventoryBar bar = New<InventoryBar>(view.transform, "BagBar");
            bar.m_canvasGroup = bar.gameObject.AddComponent<CanvasGroup>();
            // Slot template from RegisterPrefabs; null if that has not run.
            bar.m_inventoryItemPrefab = s_slot;
            view.m_inventoryBars = new List<InventoryBar> { bar };
            InventoryTrigger bag = view.m_inventoryTrigger = New<InventoryTrigger>(hud.transform, "Bag");
            bag.m_image = bag.gameObject.AddComponent<Image>();
            // Two bag pictures, index 0 added first and index 1 second, each a plain 64 by 64
            // picture named after its argument.
            bag.m_sprites.Add(Picture("bag_closed"));
            bag.m_sprites.Add(Picture("bag_open"));
            InventoryLog log = view.m_inventoryLog = New<InventoryLog>(view.transform, "BagLog");
            log.m_text = log.gameObject.AddComponent<Text>();
            log.m_canvasGroup = log.gameObject.AddComponent<CanvasGroup>();
            InventoryDiary bagDiary = view.m_inventoryDiary = New<InventoryDiary>(view.transform, "BagDiary");
            bagDiary.m_transitionableObject = bagDiary.gameObject;
            // With no id and alpha pairs, Fades adds only a CanvasGroup and an inspector, and no
            // transitions at all.
            Fades(bagDiary.gameObject, null, 0.5f);
            story.m_storyTextView = New<StoryTextView>(t, "StoryTextView");
            story.m_storyTextView.m_text = story.m_storyTextView.gameObject.AddComponent<Text>();
            story.m_storyTextView.m_canvasGroup = story.m_storyTextView.gameObject.AddComponent<CanvasGroup>();
            story.m_incorrectNotifIds = new[] { "notif_wrong_item" };
            // Both the story text and the bag log print each new non-empty text they take.
            Watch(story.m_storyTextView.m_text);
            Watch(log.m_text);

            // Opener id "hint" matches HintScreen; the puzzle and hint controllers' objects are
            // its tap conditions, while the diary button gets the puzzle controller alone.
            Opener(sc, hud.transform, "HintButton", "hint", pc.gameObject, hint.gameObject);
            Opener(sc, hud.transform, "DiaryButton", "diary", pc.gameObject);
            // The map has no Opener: MapScreen gets no opener id, and this button calls ShowMap
            // directly; the menu button calls ToMainMenu.
            Click(Obj("MapButton", hud.transform), map.ShowMap);
            Click(Obj("MenuButton", hud.transform), scene.ToMainMenu);

            CScreen hintScreen = Screen(sc, "HintScreen", false, "hint");
            // The hint view sits on the screen object itself and is also that screen's listener.
            HintView hintView = hint.m_hintView = hintScreen.gameObject.AddComponent<HintView>();
            hintView.m_hintText = New<Text>(hintScreen.transform, "HintText");
            hintScreen.m_screenListenerComps.Add(hintView);
            Opener(sc, hintScreen.transform, "HintBack", "puzzle");

            CScreen diaryScreen = Screen(sc, "DiaryScreen", false, "diary");
            DiaryBookView book = diary.m_diaryBookView = diaryScreen.gameObject.AddComponent<DiaryBookView>();
            book.m_sfxOpenBook = diaryScreen.gameObject.AddComponent<SfxComponent>();
            for (int i = 0; i < 2; i++)
            {
                // Index 0 is the Solutions pages and 1 the Notes pages, matching m_diaryIdx.
                DiaryView pages = New<DiaryView>(diaryScreen.transform, i == 0 ? "Solutions" : "Notes");
                pages.m_diaryIdx = i;
                book.m_diaryViewObjs.Add(pages.gameObject);
            }
            diaryScreen.m_screenListenerComps.Add(book);
            Click(Obj("SolutionsTab", diaryScreen.transform), book.ShowSolutionView);
            Click(Obj("NotesTab", diaryScreen.transform), book.ShowDiaryView);
            Opener(sc, diaryScreen.transform, "DiaryBack", "puzzle");

            CScreen mapScreen = Screen(sc, "MapScreen", false);
            MapView mapView = map.m_mapView = mapScreen.gameObject.AddComponent<MapView>();
            mapView.m_sceneController = sc;
            MapContainer places = mapView.m_mapContainer = mapScreen.gameObject.AddComponent<MapContainer>();
            // A blank material, told apart only by its name.
            places.m_grayscale = new Material { name = "grayscale" };
            places.m_glow = New<Image>(mapScreen.transform, "MapGlow");
            places.m_mapUnits = new List<MapUnit>();
            // Map places MapScene1 and MapScene2 carry the scene ids; Scene2 is also the scene the
            // Scene1Door navigator names.
            foreach (string id in new[] { "Scene1", "Scene2" })
            {
                MapUnit place = New<MapUnit>(mapScreen.transform, "Map" + id);
                place.m_sceneId = id;
                place.m_content = place.gameObject.AddComponent<Image>();
                place.m_stroke = New<Image>(place.transform, "Stroke");
                place.m_text = New<Text>(place.transform, "Label");
                places.m_mapUnits.Add(place);
            }
            // The map's opener condition is the puzzle controller's object, the same one the hint
            // and diary buttons use.
            map.m_openerConditionObj = pc.gameObject;
            Opener(sc, mapScreen.transform, "MapBack", "puzzle");
            root.SetActive(true);
        }

        // LAEnding with two slides that fade in one after another, each with a localized caption.
        public static void BuildEnding()
        {
            GameObject root = Obj("Ending", null);
            root.SetActive(false);
            // LAEnding and both slide helpers share the root object.
            LAEnding ending = root.AddComponent<LAEnding>();
            SlideShowManager slides = ending.m_slideShowManager = root.AddComponent<SlideShowManager>();
            SlideShowText captions = ending.m_slideShowText = root.AddComponent<SlideShowText>();
            captions.m_texts.Add(New<Text>(root.transform, "Caption"));
            // The single caption Text is watched, so each new caption prints.
            Watch(captions.m_texts[0]);
            for (int i = 1; i <= 2; i++)
            {
                GameObject slide = Obj("Slide" + i, root.transform);
                // Fades returns the inspector on the slide object, so this reaches the slide's own
                // CanvasGroup: each slide starts at alpha 0 and OnSlide brings it to 1 over 3 s.
                Fades(slide, null, 3f, ("OnSlide", 1f)).GetComponent<CanvasGroup>().alpha = 0f;
                // Shown goes by activeInHierarchy only, so both slides print as shown when the
                // root activates, though still at alpha 0.
                slide.AddComponent<Shown>();
                slides.m_slideObjects.Add(slide);
                // Slide 1 gets caption id ending_slide1 and slide 2 ending_slide2, each for 1 s;
                // each slide's entry is a list holding that one caption.
                TxtPerSlide caption = new TxtPerSlide { m_txtId = "ending_slide" + i, m_duration = 1f };
                captions.m_textsPerSlides.Add(new TxtPerSlides { m_txtIds = new List<TxtPerSlide> { caption } });
            }
            root.SetActive(true);
        }

        // The language button and bag slot the scenes instantiate, and the puzzle prefabs the shipped scene data names:
        // Scene1Puzzle, a dial tapped on to its fourth picture, then an arrow to the door view; Scene1Door, a door to
        // Scene2 that opens once Scene1Puzzle is solved; Scene2Puzzle, a lever tapped once.
        public static void RegisterPrefabs()
        {
            s_langButton = Obj("LanguageButton", null);
            // Kept inactive so the template's own components do not wake.
            s_langButton.SetActive(false);
            SelectLangButton lang = s_langButton.AddComponent<SelectLangButton>();
            lang.m_text = s_langButton.AddComponent<Text>();
            lang.m_glow = Obj("Glow", s_langButton.transform);
            EngineLoop.RegisterPrefab("host/languagebutton", s_langButton);

            s_slot = Obj("Slot", null);
            s_slot.SetActive(false);
            InventoryItem slot = s_slot.AddComponent<InventoryItem>();
            slot.m_border = New<Image>(s_slot.transform, "Border");
            slot.m_content = New<Image>(s_slot.transform, "Content");
            // A click on the slot calls OnSelect on its InventoryItem.
            Click(s_slot, slot.OnSelect);
            EngineLoop.RegisterPrefab("host/slot", s_slot);

            GameObject scene1 = Puzzle("Scene1Puzzle");
            // Generator Scene1Puzzle_gen with a Dial of four pictures, dial0 to dial3, correct at
            // index 3.
            Transitional(scene1, "Scene1Puzzle_gen", "Dial", 4);
            // No scene id: this arrow names the Scene1Door puzzle instead of a scene.
            NextSceneNavigator arrow = Navigator(scene1, "ToDoor", "Scene1Puzzle_toDoor", null);
            arrow.m_puzzleId = "Scene1Door";
            arrow.m_needSolvePuzzle = true;
            arrow.m_puzzleGeneratorData.m_hasSolved = true;   // a link to the door view, nothing to solve
            // The arrow's checker depends on the dial's generator id, the same m_id Transitional
            // set.
            arrow.GetComponent<PuzzleChecker>().m_dependentPuzzleGeneratorIds.Add("Scene1Puzzle_gen");

            GameObject door = Puzzle("Scene1Door");
            // The door leads to Scene2, and its checker depends on the puzzle entity Scene1Puzzle,
            // the dial puzzle's root name.
            Navigator(door, "Door", "Scene1Door_nav", "Scene2").GetComponent<PuzzleChecker>().m_dependentPuzzleEntityIds.Add("Scene1Puzzle");

            GameObject scene2 = Puzzle("Scene2Puzzle");
            // Lever with two pictures, lever0 and lever1, correct at index 1.
            Transitional(scene2, "Scene2Puzzle_gen", "Lever", 2);
            foreach (GameObject prefab in new[] { scene1, door, scene2 })
                EngineLoop.RegisterPrefab("lapuzzleprefabs/" + prefab.name, prefab);
        }

        public static GameObject Puzzle(string name)
        {
            GameObject root = Obj(name, null);
            // Inactive, like the other templates.
            root.SetActive(false);
            // Appears to alpha 1 and disappears to 0 over 0.3 s; OnDisappearPuzzle is also listed
            // in the inspector's m_shouldHideOnCompleteIds.
            Fades(root, "OnDisappearPuzzle", 0.3f, ("OnAppearPuzzle", 1f), ("OnDisappearPuzzle", 0f));
            root.AddComponent<PuzzleEntity>();
            // Shown here reports showing, hiding and, through the PuzzleEntity on the same object,
            // solving.
            root.AddComponent<Shown>();
            return root;
        }

        static void Transitional(GameObject puzzle, string genId, string unitName, int pictures)
        {
            // The generator's child object is named after its id.
            GameObject gen = Obj(genId, puzzle.transform);
            gen.AddComponent<PuzzleChecker>();
            PuzzleTransitional generator = gen.AddComponent<PuzzleTransitional>();
            generator.m_puzzleGeneratorData = new PuzzleGeneratorData { m_id = genId };
            TransitionalImageUnit unit = New<TransitionalImageUnit>(gen.transform, unitName);
            unit.m_image = unit.gameObject.AddComponent<Image>();
            unit.m_sprites = new List<TransitionalImgData>();
            for (int i = 0; i < pictures; i++)
                unit.m_sprites.Add(new TransitionalImgData { Sprt = Picture(unitName.ToLowerInvariant() + i) });
            // The image starts on the first picture, which Shown records without printing.
            unit.m_image.sprite = unit.m_sprites[0].Sprt;
            unit.m_fadeData = new FadeData(1f, new TweenData(0.3f));
            // The last picture counts as correct: 4 pictures give index 3.
            unit.m_correctSpriteIdx = pictures - 1;
            // Shown reports each later picture change of this unit's Image.
            unit.gameObject.AddComponent<Shown>();
            generator.m_transitionalUnitObjects.Add(unit.gameObject);
        }

        static NextSceneNavigator Navigator(GameObject puzzle, string name, string genId, string sceneId)
        {
            GameObject go = Obj(name, puzzle.transform);
            go.AddComponent<PuzzleChecker>();
            NextSceneNavigator nav = go.AddComponent<NextSceneNavigator>();
            nav.m_puzzleGeneratorData = new PuzzleGeneratorData { m_id = genId };
            // May be null, as for the Scene1Puzzle arrow.
            nav.m_sceneId = sceneId;
            Click(go, nav.SetNextScene);
            return nav;
        }

        // A screen whose "OnAppear"/"OnDisappear" fade it in and out, closing other one-at-a-time screens.
        static CScreen Screen(CSceneController sc, string id, bool active, params string[] openerIds)
        {
            // Created beside the controller, under its parent, which must exist.
            GameObject go = Obj(id, sc.transform.parent);
            go.SetActive(active);
            TransitionableContainer container = go.AddComponent<TransitionableContainer>();
            // The container's one transitionable is the inspector that Fades returns.
            container.m_transitionableComps.Add(Fades(go, null, 0.3f, ("OnAppear", 1f), ("OnDisappear", 0f)));
            CScreen screen = go.AddComponent<CScreen>();
            screen.m_screenId = id;
            screen.m_isOneAtATime = true;
            screen.m_hideOnDisappear = true;
            screen.m_transitionable = container;
            // Empty when no ids are passed, as for Logo, TitleScreen and MapScreen.
            screen.m_buttonOpenerIds.AddRange(openerIds);
            go.AddComponent<Shown>();
            sc.m_screens.Add(screen);
            return screen;
        }

        // A TransitionableInspector whose transitions fade the object's CanvasGroup to the given alphas.
        public static TransitionableInspector Fades(GameObject go, string hideId, float seconds, params (string id, float alpha)[] fades)
        {
            // One CanvasGroup shared by every fade on the object.
            CanvasGroup group = go.AddComponent<CanvasGroup>();
            foreach (var f in fades)
            {
                // One TransitionCanvasGroup per pair, all with the same duration: Screen's call
                // gives OnAppear to alpha 1 and OnDisappear to 0, both over 0.3 s.
                TransitionCanvasGroup fade = go.AddComponent<TransitionCanvasGroup>();
                fade.m_transitionId = f.id;
                fade.m_canvasGroup = group;
                fade.m_fadeData = new FadeData(f.alpha, new TweenData(seconds));
            }
            TransitionableInspector inspector = go.AddComponent<TransitionableInspector>();
            // The inspector is identified by the object's name.
            inspector.m_transitionableId = go.name;
            // A null hideId adds no hide-on-complete id.
            if (hideId != null) inspector.m_shouldHideOnCompleteIds.Add(hideId);
            return inspector;
        }

        static CButtonScreenOpener Opener(CSceneController sc, Transform parent, string name, string buttonId, params GameObject[] conditions)
        {
            CButtonScreenOpener opener = New<CButtonScreenOpener>(parent, name);
            opener.m_buttonData = new ButtonOpenerData(buttonId, true);
            opener.m_tapConditionObjects.AddRange(conditions);
            // Registered with the scene controller that owns the screens.
            sc.m_buttons.Add(opener);
            return opener;
        }

        static GameObject MenuButton(LAMenu menu, Transform parent, string name, UnityAction onClick, string textId)
        {
            // The LocText object doubles as the button.
            LocText label = New<LocText>(parent, name);
            label.m_text = label.gameObject.AddComponent<Text>();
            label.m_textId = textId;
            menu.m_locTextsManager.m_locTexts.Add(label);
            return Click(label.gameObject, onClick).gameObject;
        }

        static void Watch(Text text)
        {
            // Report reads the Text on this same object for m_textOnly entries, so Watch is only
            // given a Text.
            text.gameObject.AddComponent<Shown>().m_textOnly = true;
        }

        public static Button Click(GameObject go, UnityAction onClick)
        {
            Button button = go.AddComponent<Button>();
            // Returns the Button so callers can reach its object, as the credits and menu buttons
            // do.
            button.onClick.AddListener(onClick);
            return button;
        }

        static BaseSound Sound(Transform parent, string name)
        {
            BaseSound sound = New<BaseSound>(parent, name);
            // The AudioSource sits on the BaseSound's own object, where BuildEngine looks it up
            // for the music.
            sound.gameObject.AddComponent<AudioSource>();
            return sound;
        }

        public static Sprite Picture(string name)
        {
            // A 64 by 64 texture named after the argument, covered whole by the sprite, with the
            // pivot at its centre.
            return Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        }

        public static GameObject Obj(string name, Transform parent)
        {
            // Every object gets a RectTransform, which lets BuildGameplay cast view.transform to
            // one.
            GameObject go = new GameObject(name, typeof(RectTransform));
            // A null parent leaves the object at the scene root; false keeps local values rather
            // than world position.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static T New<T>(Transform parent, string name) where T : Component
        {
            return Obj(name, parent).AddComponent<T>();
        }

        static void Report()
        {
            Shown.Report();
            // A track counts only while the music source exists, is active in the hierarchy and is
            // playing; it is named by its clip.
            string music = s_bgm && s_bgm.gameObject.activeInHierarchy && s_bgm.isPlaying ? s_bgm.clip.name : null;
            // Prints only on a change to a new track; a stop sets s_music to null, so playing a
            // track, stopping, then playing it again prints two lines.
            if (music != null && music != s_music) Console.WriteLine("[music] " + music);
            s_music = music;
        }
    }

    // Host-only reporter: prints when its object is shown (with the texts it shows) or hidden, its picture changes, its
    // puzzle is solved, or (m_textOnly) its own text changes.
    public class Shown : MonoBehaviour
    {
        /// <summary>
        /// Every awake Shown: Awake adds it and OnDestroy removes it.
        /// </summary>
        static readonly List<Shown> s_all = new List<Shown>();
        public bool m_textOnly;   // report changes of the object's own Text instead of showing and hiding
        /// <summary>
        /// State last reported, compared each frame so that only changes print.
        /// </summary>
        bool m_shown, m_solved;
        Sprite m_picture;
        /// <summary>
        /// Starts empty, so a Text that starts empty prints nothing.
        /// </summary>
        string m_text = "";

        void Awake() { s_all.Add(this); }
        void OnDestroy() { s_all.Remove(this); }

        internal static void Report()
        {
            foreach (Shown s in s_all.ToArray())
            {
                Text label = s.GetComponent<Text>();
                // A cleared text is recorded but not printed, so the same text prints again if it
                // comes back.
                if (s.m_textOnly && label.text != s.m_text)
                {
                    s.m_text = label.text;
                    if (s.m_text != "") Console.WriteLine("[text] " + s.name + ": " + s.m_text);
                }
                // Showing or hiding flips m_shown; only a show collects texts, with newlines
                // turned into " / " and texts joined with " | ".
                if (!s.m_textOnly && s.gameObject.activeInHierarchy != s.m_shown)
                {
                    s.m_shown = !s.m_shown;
                    List<string> texts = new List<string>();
                    // GetComponentsInChildren without includeInactive skips inactive children and
                    // includes the object's own Text.
                    foreach (Text text in s.GetComponentsInChildren<Text>())
                        if (s.m_shown && text.text != "") texts.Add(text.text.Replace("\n", " / "));
                    Console.WriteLine((s.m_shown ? "[shown] " : "[hidden] ") + s.name + (texts.Count > 0 ? " (" + string.Join(" | ", texts) + ")" : ""));
                }
                Image image = s.GetComponent<Image>();
                if (image != null && image.sprite != s.m_picture)
                {
                    // The first picture is taken without printing; each later one prints the new
                    // sprite's name.
                    if (s.m_picture != null) Console.WriteLine("[picture] " + s.name + ": " + image.sprite.name);
                    s.m_picture = image.sprite;
                }
                PuzzleEntity entity = s.GetComponent<PuzzleEntity>();
                // Solved prints once, since m_solved is never cleared.
                if (entity != null && entity.m_puzzleEntityData != null && entity.m_puzzleEntityData.m_hasSolved && !s.m_solved)
                {
                    s.m_solved = true;
                    Console.WriteLine("[solved] " + s.name);
                }
            }
        }
    }
}
