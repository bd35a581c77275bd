/*
 * Tests the transition system: single inspectors, every transition component kind in one group,
 * the queued and parallel managers, containers, and screens switched by a scene controller. The
 * static s_log records call order from a spy wrapper and from view-listener components, so each
 * test clears it before the part it checks. Builders create objects inactive, attach fades and
 * ids, and activate last so component start-up sees finished setup. Run pumps a manager once per
 * engine frame.
 */
using System.Collections.Generic;
using DG.Tweening;
using Norvelix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Issue4Tests
{
    /// <summary>
    /// Static so the nested spy and listener types can append without a reference to the test; each
    /// entry ends with a space, which the expected strings mirror.
    /// </summary>
    static string s_log = "";

    /// <summary>
    /// Logs id+P, id+W and id+D so the expected strings show the order in which a manager calls
    /// SetPlay, WillPlay and DidPlay; WillPlay is logged but not passed on.
    /// </summary>
    class Spy : ITransitionable
    {
        readonly ITransitionable m_t;
        public Spy(ITransitionable t) { m_t = t; }
        public string GetId() { return m_t.GetId(); }
        public void SetPlay(string id) { s_log += GetId() + "P "; m_t.SetPlay(id); }
        public bool IsPlayingAny() { return m_t.IsPlayingAny(); }
        public bool IsPlaying(string id) { return m_t.IsPlaying(id); }
        public void WillPlay(string id) { s_log += GetId() + "W "; }
        public void DidPlay(string id) { s_log += GetId() + "D "; m_t.DidPlay(id); }
        public void SetFastForward(string id) { }
    }

    class ViewLog : MonoBehaviour, IViewListener
    {
        public void OnWillAppear() { s_log += name + ".WA "; }
        public void OnDidAppear() { s_log += name + ".DA "; }
        public void OnWillDisappear() { s_log += name + ".WD "; }
        public void OnDidDisappear() { s_log += name + ".DD "; }
    }

    /// <summary>
    /// Alternates one manager update with one engine frame, so n counts frames; managers created
    /// with new are stepped here rather than by the engine loop.
    /// </summary>
    static void Run(ITransitionManager m, int n)
    {
        for (int i = 0; i < n; i++) { m.UpdateTransitions(); EngineLoop.RunFrame(); }
    }

    static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // A root starts inactive so its components get their start-up calls only on
        // SetActive(true); children follow their parent's active state.
        if (parent != null) go.transform.SetParent(parent.transform, false); else go.SetActive(false);
        return go;
    }

    static T Add<T>(GameObject go, string id) where T : Component
    {
        T c = go.AddComponent<T>();
        // Sets the id through reflection only when T has a public field of that name; otherwise
        // GetField returns null, ?. skips the call, and the id is ignored.
        typeof(T).GetField("m_transitionId")?.SetValue(c, id);
        return c;
    }

    static Sprite Spr(string n) { return Sprite.Create(new Texture2D(1, 1) { name = n }, new Rect(0, 0, 1, 1), Vector2.zero); }

    // Inactive object with an inspector over two CanvasGroup fades: show (to 1) and hide (to 0), 0.5 s each.
    static TransitionableInspector Insp(string id, string show, string hide)
    {
        GameObject go = Obj(id);
        var cg = go.AddComponent<CanvasGroup>();
        // Each pair becomes its own TransitionCanvasGroup on one shared CanvasGroup, show first
        // and hide second, which is why GetComponents()[1] later picks the hide fade.
        foreach (var (t, a) in new[] { (show, 1f), (hide, 0f) })
        {
            var f = Add<TransitionCanvasGroup>(go, t);
            f.m_canvasGroup = cg;
            f.m_fadeData = new FadeData(a, new TweenData(0.5f));
        }
        var ti = go.AddComponent<TransitionableInspector>();
        ti.m_transitionableId = id;
        return ti;
    }

    static CScreen Screen(string id, bool oneAtATime = true)
    {
        // Screens fade to 1 under OnAppear and to 0 under OnDisappear; the container holding the
        // inspector is what the screen plays.
        TransitionableInspector ti = Insp(id, "OnAppear", "OnDisappear");
        var box = ti.gameObject.AddComponent<TransitionableContainer>();
        box.m_transitionableComps.Add(ti);
        var sc = ti.gameObject.AddComponent<CScreen>();
        sc.m_screenId = id;
        sc.m_isOneAtATime = oneAtATime;
        sc.m_hideOnDisappear = true;
        sc.m_transitionable = box;
        // ViewLog prefixes entries with the object name, which is the screen id, so entries read
        // like menu.WA.
        sc.m_screenListenerComps.Add(ti.gameObject.AddComponent<ViewLog>());
        return sc;
    }

    static CSceneController Scene(params CScreen[] screens)
    {
        GameObject go = Obj("scene");
        var ctl = go.AddComponent<CSceneController>();
        ctl.m_screens.AddRange(screens);
        // Only the first screen is a default, so it is the one shown when the controller
        // activates.
        ctl.m_defaultScreens.Add(screens[0]);
        go.SetActive(true);
        return ctl;
    }

    [Fact]
    public void InspectorPlaysOnAwakeAndOnSetPlayAndHidesAfterListedIds()
    {
        TestGame.Fresh();
        // Here Back fades to 1 and Go fades to 0.
        TransitionableInspector ti = Insp("panel", "Back", "Go");
        ti.m_shouldPlayOnAwakeIds.Add("Back");
        ti.m_shouldHideOnCompleteIds.Add("Go");
        ti.gameObject.SetActive(true);
        Assert.True(ti.IsPlaying("Back"));
        // At 60 frames per second, 40 frames (about 0.67 s) outlast the 0.5 s fade.
        EngineLoop.RunFrames(40);
        Assert.False(ti.IsPlaying("Back"));
        // Deactivated so the queue has to reactivate it: after one Run step the object is active
        // and Back is playing.
        ti.gameObject.SetActive(false);
        var q = new TransitionManagerQueue();
        q.AddTransition(ti, "Back");
        Run(q, 1);
        Assert.True(ti.gameObject.activeSelf && ti.IsPlaying("Back"));
        Run(q, 40);
        Assert.False(q.IsPlaying() || !ti.gameObject.activeSelf);
        // Go is a hide-on-complete id, so after its fade to 0 the object must end inactive with
        // alpha 0.
        q.AddTransition(ti, "Go");
        Run(q, 40);
        Assert.False(q.IsPlaying() || ti.gameObject.activeSelf);
        Assert.Equal(0f, ti.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void EachTransitionKindPlaysToItsResultAndFastForwardEndsIt()
    {
        TestGame.Fresh();
        Sprite a = Spr("A"), b = Spr("B"), c = Spr("C");
        GameObject root = Obj("root");
        // tw is a one-second tween; by is a 0.5 s linear relative tween with one loop, so each
        // movement point is added to the current position.
        TweenData tw = new TweenData(1f), by = new TweenData(TweenType.By, Ease.Linear, 0.5f, 0f, new LoopData(1));

        var img = Obj("img", root).AddComponent<Image>();
        // From (100,0) the relative points (10,0) and (0,10) end at (110,10); a second play adds
        // them again, giving (120,20).
        img.rectTransform.anchoredPosition = new Vector2(100f, 0f);
        var tImg = img.gameObject.AddComponent<TransitionImage>();
        tImg.m_transitionData = new TransitionData
        {
            m_transitionId = "T",
            m_hasMovement = true,
            m_movement = new InterpolationData { m_points = new List<Vec2> { new Vec2(10f, 0f), new Vec2(0f, 10f) }, m_tweens = new List<TweenData> { by, by } },
            m_hasFade = true, m_fade = new FadeData(0.5f, tw),
            m_hasScale = true, m_scale = new ScaleData(new Vec2(2f, 2f), tw),
            m_hasRotation = true, m_rotation = new RotationData(90f, tw),
            m_hasColor = true, m_color = new ColorData { m_color = new Color(1f, 0f, 0f, 0.5f), m_tween = tw },
        };

        var tTr = Add<TransitionTransform>(Obj("tr", root), "T");
        tTr.m_rectTransform = (RectTransform)tTr.transform;
        tTr.m_transformData.Add(new TransitionTransformData { m_hasRotation = true, m_rotation = new RotationData(45f, tw), m_hasScale = true, m_scale = new ScaleData(new Vec2(3f, 3f), tw) });
        tTr.m_transformData.Add(new TransitionTransformData { m_hasMovement = true, m_movement = new InterpolationData(new Vec2(50f, 50f), tw) });

        GameObject cgGo = Obj("cg", root);
        var tCg = Add<TransitionCanvasGroup>(cgGo, "T");
        tCg.m_canvasGroup = cgGo.AddComponent<CanvasGroup>();
        tCg.m_fadeData = new FadeData(1f, tw);

        var tCf = Add<TransitionCrossFade>(Obj("cf", root), "T");
        tCf.m_images = new List<Image> { Obj("i0", root).AddComponent<Image>(), Obj("i1", root).AddComponent<Image>() };
        // Image 1 starts clear, so image 0 is visible; Shown picks whichever image is at full
        // alpha.
        tCf.m_images[1].color = Color.clear;
        tCf.m_sprites = new List<Sprite> { a, b, c };
        tCf.m_fadeIn = new FadeData(1f, tw);
        tCf.m_fadeOut = new FadeData(0f, tw);

        var tMc = Add<TransitionMovieclip>(Obj("mc", root), "T");
        tMc.m_image = tMc.gameObject.AddComponent<Image>();
        // Three 0.05 s frames with one ping-pong loop are expected to show A, B, C and back, which
        // the frame log collapses to ABCBA.
        foreach (Sprite s in new[] { a, b, c }) tMc.m_clips.Add(new MovieclipData { m_sprite = s, m_duration = 0.05f });
        tMc.m_loopCount = 1;
        tMc.m_isPingpong = true;

        var tSh = Add<TransitionShake>(Obj("sh", root), "T");
        tSh.m_rectTransform = (RectTransform)tSh.transform;
        tSh.m_shake = new ShakeRotationData { m_strength = 30f, m_vibrato = 5, m_tween = tw };

        var tAn = Add<TransitionAnimator>(Obj("an", root), "Jump");
        tAn.m_animator = tAn.gameObject.AddComponent<Animator>();

        GameObject fx = Obj("fx", root);
        fx.AddComponent<ParticleSystem>();
        var unit = fx.AddComponent<ParticleUnit>();
        unit.Id = "fx";
        var pm = Obj("pm", root).AddComponent<ParticleManager>();
        pm.m_particles = new List<ParticleUnit> { unit };
        // Both particle transitions share id T but are played directly, not through the group: one
        // starts fx after 0.2 s, the other stops it.
        var tPlay = Add<TransitionParticle>(root, "T");
        tPlay.m_particleId = "fx";
        tPlay.m_delay = 0.2f;
        var tStop = Add<TransitionParticle>(root, "T");
        tStop.m_particleId = "fx";
        tStop.m_shouldStop = true;

        var group = Add<TransitionCustom>(root, "T");
        group.m_transitionObjects.AddRange(new Component[] { tImg, tTr, tCg, tCf, tMc, tSh });
        Obj("engine", root).AddComponent<GameEngine>().m_systemGameObjects.AddRange(new[] { Obj("gp", root).AddComponent<GamePersisters>().gameObject, pm.gameObject });
        root.SetActive(true);
        // Called after activation, so the check six frames later can expect fx inactive.
        pm.StopAll();

        string clips = "";
        // Steps frames and appends the movieclip sprite name only when it changes, so consecutive
        // frames of one sprite add a single letter.
        void Frames(int n)
        {
            for (int i = 0; i < n; i++) { EngineLoop.RunFrame(); if (!clips.EndsWith(tMc.m_image.sprite.name)) clips += tMc.m_image.sprite.name; }
        }
        string Shown() { return (tCf.m_images[0].color.a > 0.99f ? tCf.m_images[0] : tCf.m_images[1]).sprite.name; }

        group.Play();
        tAn.Play();
        tPlay.Play();
        // Six frames are 0.1 s, inside the 0.2 s delay; after ten more (about 0.27 s) fx must be
        // playing.
        Frames(6);
        Assert.True(!fx.activeSelf && tPlay.IsPlaying());
        Frames(10);
        Assert.True(pm.IsPlaying("fx") && tPlay.IsPlaying());
        tStop.Play();
        Assert.False(pm.IsPlaying("fx"));
        Assert.True(tAn.IsPlaying() && tAn.m_animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"));
        // Ninety frames in all (1.5 s) outlast the one-second tweens, so every kind must rest at
        // its target.
        Frames(74);
        Assert.False(group.IsPlaying() || tAn.IsPlaying());
        Assert.Equal("ABCBA", clips);
        Assert.Equal(new Vector2(110f, 10f), img.rectTransform.anchoredPosition);
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), img.color);
        Assert.Equal(new Vector3(2f, 2f, 1f), img.transform.localScale);
        Assert.Equal(90f, img.transform.eulerAngles.z, 2);
        Assert.Equal(new Vector2(50f, 50f), tTr.m_rectTransform.anchoredPosition);
        Assert.Equal(3f, tTr.transform.localScale.x, 3);
        Assert.Equal(45f, tTr.transform.eulerAngles.z, 2);
        Assert.Equal(1f, tCg.m_canvasGroup.alpha);
        // After a full play the cross fade shows B, while FastForward below must leave C.
        Assert.Equal("B", Shown());
        // DeltaAngle maps 360 to 0, so a shake that settles back counts as zero.
        Assert.Equal(0f, Mathf.DeltaAngle(0f, tSh.transform.eulerAngles.z), 2);

        // A second play runs the same frames; FastForward then ends every kind at its final state.
        clips = "";
        group.Play();
        // Thirty frames (0.5 s) are enough for the whole ABCBA run, while the one-second shake is
        // still away from zero.
        Frames(30);
        Assert.Equal("ABCBA", clips);
        Assert.True(group.IsPlaying() && Mathf.Abs(Mathf.DeltaAngle(0f, tSh.transform.eulerAngles.z)) > 1f);
        // FastForward must end each kind at once: the movement at (120,20), the movieclip on C
        // rather than the A a normal play ends on, and the shake back at 0.
        group.FastForward();
        Assert.False(group.IsPlaying());
        Assert.Equal(new Vector2(120f, 20f), img.rectTransform.anchoredPosition);
        Assert.Equal(1f, tCg.m_canvasGroup.alpha);
        Assert.Equal("C", Shown());
        Assert.Equal("C", tMc.m_image.sprite.name);
        Assert.Equal(0f, Mathf.DeltaAngle(0f, tSh.transform.eulerAngles.z), 2);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ManagersPlayInTurnOrTogetherAndContainerForwards()
    {
        TestGame.Fresh();
        TransitionableInspector a = Insp("a", "Back", "Go"), b = Insp("b", "Back", "Go");
        a.gameObject.SetActive(true);
        b.gameObject.SetActive(true);
        // Both inspectors are activated before the log is cleared, so only manager calls are
        // recorded.
        s_log = "";
        var q = new TransitionManagerQueue();
        q.AddTransition(new Spy(a), "Go");
        q.AddTransition(new Spy(b), "Go");
        // Queue: after 20 frames (0.33 s) only a plays Go; b starts once a's 0.5 s fade ends, and
        // 70 frames in total cover both.
        Run(q, 20);
        Assert.True(a.IsPlaying("Go") && !b.IsPlaying("Go"));
        Run(q, 20);
        Assert.True(q.IsPlaying() && b.IsPlaying("Go"));
        Run(q, 30);
        Assert.False(q.IsPlaying());
        // Each entry gets SetPlay, WillPlay and DidPlay before the next one starts.
        Assert.Equal("aP aW aD bP bW bD ", s_log);

        s_log = "";
        var p = new TransitionManagerParallel();
        p.AddTransition(new Spy(a), "Back");
        p.AddTransition(new Spy(b), "Back");
        // One step starts both; for these two entries the expected log has b's calls before a's at
        // both start and finish.
        Run(p, 1);
        Assert.True(a.IsPlaying("Back") && b.IsPlaying("Back"));
        Run(p, 35);
        Assert.False(p.IsPlaying());
        Assert.Equal("bP bW aP aW bD aD ", s_log);

        // c takes a's "Go" and b's "Back"; the container plays c.
        var c = Obj("c").AddComponent<TransitionableInspector>();
        c.m_transitionableId = "c";
        // Index 1 is a's hide fade (id Go); b's first fade is its show (id Back), so playing Go
        // through c moves only a.
        c.m_transitionObjects.Add(a.GetComponents<TransitionCanvasGroup>()[1]);
        c.m_transitionObjects.Add(b.GetComponent<TransitionCanvasGroup>());
        var box = Obj("box").AddComponent<TransitionableContainer>();
        box.m_transitionableObjects.Add(c.gameObject);
        // The container and c were built inactive, so SetPlay has to activate both.
        box.SetPlay("Go");
        Assert.True(box.gameObject.activeSelf && c.gameObject.activeSelf && a.IsPlaying("Go") && !b.IsPlaying("Back"));
        Assert.True(box.IsPlaying("Go") && box.IsPlayingAny());
        // 35 frames outlast the 0.5 s fade, after which the container reports nothing playing.
        EngineLoop.RunFrames(35);
        Assert.False(box.IsPlaying("Go") || box.IsPlayingAny());
    }

    [Fact]
    public void ScreensOpenOneAtATimeWithListenersAndDropEventsWhileTransitioning()
    {
        TestGame.Fresh();
        // shop keeps its object active when it disappears and can also be opened through the
        // shopButton id.
        CScreen menu = Screen("menu"), shop = Screen("shop"), help = Screen("help");
        shop.m_hideOnDisappear = false;
        shop.m_buttonOpenerIds.Add("shopButton");
        s_log = "";
        CSceneController ctl = Scene(menu, shop, help);
        EngineLoop.RunFrames(40);
        Assert.True(menu.gameObject.activeSelf && !shop.gameObject.activeSelf && !ctl.IsTransitioning());
        Assert.Equal("menu.WA menu.DA ", s_log);
        s_log = "";
        // help is requested one frame later, while the controller is still transitioning; the log
        // below has no help entries, so that request is dropped.
        ctl.ProcessSceneEvent(new SetVisibleData("shop", true, true));
        EngineLoop.RunFrame();
        ctl.ProcessSceneEvent(new SetVisibleData("help", true, true));
        EngineLoop.RunFrames(40);
        Assert.True(shop.gameObject.activeSelf && !menu.gameObject.activeSelf && !help.gameObject.activeSelf);
        Assert.Equal(1f, shop.GetComponent<CanvasGroup>().alpha);
        // New screen will-appear, old will-disappear, then did-appear followed by did-disappear.
        Assert.Equal("shop.WA menu.WD shop.DA menu.DD ", s_log);

        // shop stays active when it disappears, yet counts as hidden: help does not close it again, and its button shows it.
        ctl.ProcessSceneEvent(new SetVisibleData("menu", true, true));
        EngineLoop.RunFrames(40);
        s_log = "";
        // No shop.WD is expected here, because shop already counts as hidden though still active.
        ctl.ProcessSceneEvent(new SetVisibleData("help", true, true));
        EngineLoop.RunFrames(40);
        // The button opener id resolves to shop, which then replaces help.
        ctl.ProcessSceneEvent(new ButtonOpenerData("shopButton", true));
        EngineLoop.RunFrames(40);
        Assert.Equal("help.WA menu.WD help.DA menu.DD help.WD shop.WA help.DD shop.DA ", s_log);
        Assert.True(shop.gameObject.activeSelf && !help.gameObject.activeSelf && shop.GetComponent<CanvasGroup>().alpha == 1f);
    }

    [Fact]
    public void ScreenNotOneAtATimeLeavesTheOpenScreenOpen()
    {
        TestGame.Fresh();
        // shop is built with one-at-a-time off, so showing it must leave menu active at full
        // alpha.
        CScreen menu = Screen("menu"), shop = Screen("shop", false);
        CSceneController ctl = Scene(menu, shop);
        EngineLoop.RunFrames(40);
        ctl.ProcessSceneEvent(new SetVisibleData("shop", true, false));
        EngineLoop.RunFrames(40);
        Assert.True(shop.gameObject.activeSelf && menu.gameObject.activeSelf);
        Assert.Equal(1f, menu.GetComponent<CanvasGroup>().alpha);
    }
}
