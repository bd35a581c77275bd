/*
 * Runs Norvelix puzzle types end to end as xUnit facts. Each fact resets the game with
 * TestGame.Fresh, builds a puzzle scene out of components, and enters play with TestGame.Play. It
 * then feeds in taps or pointer drags, advances the engine by frames or seconds, and asserts on
 * rotations, anchored positions, alphas and solved flags. Static helpers build the recurring
 * pieces (wheels, tiles, markers) and pair each gesture with enough engine time for the result to
 * show. Most facts end by asserting EngineLoop.Errors is empty, so an error logged at any step
 * fails them.
 */
using System;
using System.Collections.Generic;
using Norvelix;
using NorvelixHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class Issue13Tests
{
    /// <summary>
    /// Reads the solved flag the entity stores for the puzzle data whose m_id is genId; the facts
    /// pass the same name they gave Gen when building the generator.
    /// </summary>
    static bool Solved(PuzzleEntity entity, string genId)
    {
        return entity.GetPuzzleEntityData().m_puzzleDatas.Find(d => d.m_id == genId).m_hasSolved;
    }

    [Fact]
    public void SequenceIsPlayedThenTappedBatchByBatchAndAWrongTapRestartsTheBatch()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Seq");
        var gen = Gen<PuzzleSequential>(root, "SeqGen");
        // The processor and its automator both sit on the generator's own GameObject, and the
        // automator is set to play the "Flash" id that each unit is given below.
        var proc = gen.m_sequentialProcessor = gen.gameObject.AddComponent<SequentialProcessor>();
        proc.m_sequenceAutomator = gen.gameObject.AddComponent<SequenceAutomator>();
        proc.m_sequenceAutomator.m_transitionId = "Flash";
        for (int i = 0; i < 3; i++)
        {
            var unit = Unit<SequenceUnit>(gen, "S" + i);
            Scenes.Fades(unit.gameObject, null, 0.2f, ("Flash", 1f));
            proc.m_sequenceUnits.Add(unit);
        }
        // Two batches: units 0 and 2 first, then unit 1 alone; the taps below follow these
        // indices.
        proc.m_batchSequences.Add(new BatchSequenceData(new List<int> { 0, 2 }));
        proc.m_batchSequences.Add(new BatchSequenceData(new List<int> { 1 }));
        Scenes.Click(Scenes.Obj("Play", root.transform), proc.AutomateSequence);
        PuzzleEntity entity = TestGame.Play(root);

        // While the automator plays the batches, CanPlayPuzzle reads false; after one second of
        // engine time it reads true again.
        Tap("Play");
        Assert.False(Live("SeqGen").GetComponent<SequenceAutomator>().CanPlayPuzzle());
        EngineLoop.RunSeconds(1f);
        Assert.True(Live("SeqGen").GetComponent<SequenceAutomator>().CanPlayPuzzle());
        // S0 is right, but S1 is wrong and restarts the first batch, so the S2 and S1 that follow
        // don't match its start (S0) either, and the puzzle stays unsolved.
        Tap("S0", "S1", "S2", "S1");
        Assert.False(Live("SeqGen").GetComponent<SequentialProcessor>().HasSolved());
        // A clean pass: S0, S2 finish batch {0, 2} and S1 finishes batch {1}, which solves both
        // the generator and the whole entity.
        Tap("S0", "S2", "S1");
        Assert.True(Solved(entity, "SeqGen"));
        Assert.True(entity.GetPuzzleEntityData().m_hasSolved);
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// Gives a marker an OnActive entry at alpha 1 and an OnInactive entry at 0.25; the 1 and 0.25
    /// alphas asserted later match these two entries.
    /// </summary>
    static GameObject Marker(Transform parent, string name)
    {
        GameObject go = Scenes.Obj(name, parent);
        Scenes.Fades(go, null, 0.1f, ("OnActive", 1f), ("OnInactive", 0.25f));
        return go;
    }

    [Fact]
    public void MultiSequenceAdvancesStagesShowsTriesAndStagesAndRestartsAfterTheLastTry()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Multi");
        var gen = Gen<PuzzleMultiSequential>(root, "MultiGen");
        // Two tries; the second wrong tap at stage 1 below uses both of them up.
        gen.m_maxTries = 2;
        var ind = Unit<SequenceProgressIndicator>(gen, "Ind");
        gen.m_listenerObjects.Add(ind.gameObject);
        for (int s = 0; s < 2; s++)
        {
            var proc = Unit<SequentialProcessor>(gen, "Stage" + s);
            // Stage objects get OnInit, OnStart and OnEnd entries and start in OnEnd; once stage 0
            // is finished, Live("Stage0") is asserted false.
            Scenes.Fades(proc.gameObject, "OnEnd", 0.1f, ("OnInit", 0f), ("OnStart", 1f), ("OnEnd", 0f));
            gen.m_transitionableObjects.Add(proc.gameObject);
            gen.m_sequentialProcessors.Add(proc);
            for (int i = 0; i < 2; i++)
            {
                proc.m_sequenceUnits.Add(Unit<SequenceUnit>(proc, "U" + s + i));
                Scenes.Fades(proc.m_sequenceUnits[i].gameObject, null, 0.1f, ("Flash", 1f));
            }
            // Stage s expects its units in the order s, 1 - s: U00 then U01 for stage 0, U11 then
            // U10 for stage 1.
            proc.m_batchSequences.Add(new BatchSequenceData(new List<int> { s, 1 - s }));
            ind.m_triesObjects.Add(Marker(ind.transform, "Try" + s));
            ind.m_stageObjects.Add(Marker(ind.transform, "Mark" + s));
            // Stage marks start dimmed to 0.25, so a finished stage shows as 1.
            ind.m_stageObjects[s].GetComponent<CanvasGroup>().alpha = 0.25f;
            ind.m_segmentObjects.Add(Marker(ind.transform, "Seg" + s));
        }
        // A second indicator without segments shows each finished batch on its own light.
        var bare = Unit<SequenceProgressIndicator>(gen, "Ind2");
        bare.m_seqObject = Scenes.Obj("Light", bare.transform);
        // Light's three alphas tell the events apart: 0.5 after a correct tap, 0.75 after a
        // finished batch, 0.25 after a wrong tap.
        Scenes.Fades(bare.m_seqObject, null, 0.1f, ("OnCorrect", 0.5f), ("OnIncorrect", 0.25f), ("OnCorrectSegment", 0.75f));
        // Both indicators share the same list of try markers.
        bare.m_triesObjects = ind.m_triesObjects;
        gen.m_listenerObjects.Add(bare.gameObject);
        // Stage 0 has a second batch, shown by its automator, and a segment marker for each batch.
        var first = gen.m_sequentialProcessors[0];
        first.m_batchSequences.Add(new BatchSequenceData(new List<int> { 1, 0 }));
        first.m_sequenceAutomator = first.gameObject.AddComponent<SequenceAutomator>();
        first.m_sequenceAutomator.m_transitionId = "Flash";
        // Only stage 0 has an automator, so the Play button replays stage 0's batches.
        Scenes.Click(Scenes.Obj("Play", root.transform), first.AutomateSequence);
        PuzzleEntity entity = TestGame.Play(root);

        Tap("Play");
        EngineLoop.RunSeconds(1f);
        Tap("U00");
        EngineLoop.RunSeconds(0.2f);
        // U00 is the first correct tap of batch {0, 1}, so Light shows its OnCorrect alpha.
        Assert.Equal(0.5f, Alpha("Light"));
        Tap("U01");
        EngineLoop.RunSeconds(0.5f);
        // U01 completes the first batch: Seg1 goes to 1 while Seg0 drops to 0.25, and Light shows
        // OnCorrectSegment.
        Assert.Equal(new[] { 0.25f, 1f, 0.75f }, new[] { Alpha("Seg0"), Alpha("Seg1"), Alpha("Light") });
        // The second batch {1, 0} finishes stage 0, which is then no longer live, and its mark
        // lights to 1.
        Tap("U01", "U00");
        EngineLoop.RunSeconds(0.5f);
        Assert.False(Live("Stage0"));
        Assert.Equal(1f, Alpha("Mark0"));
        // Stage 1 expects U11 first, so U10 is wrong and dims the first try marker.
        Tap("U10");
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(0.25f, Alpha("Try0"));
        // A second wrong tap uses the last try. The try markers refill, stage 0's mark dims again,
        // and stage 0 returns unsolved with its segments back at the first.
        Tap("U10");
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(new[] { 1f, 1f, 0.25f }, new[] { Alpha("Try0"), Alpha("Try1"), Alpha("Mark0") });
        Assert.False(Live("Stage0").GetComponent<SequentialProcessor>().HasSolved());
        Assert.Equal(new[] { 1f, 0.25f }, new[] { Alpha("Seg0"), Alpha("Seg1") });
        // Replaying both batches of stage 0 and then U11, U10 for stage 1 solves the generator; no
        // Play tap is needed this time.
        Tap("U00", "U01", "U01", "U00");
        EngineLoop.RunSeconds(0.5f);
        Tap("U11", "U10");
        EngineLoop.RunFrames(2);
        Assert.True(Solved(entity, "MultiGen"));
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// Keeps the tries left as reported to progress listeners: the maximum on init, then each
    /// event's count.
    /// </summary>
    class ProgressLog : MonoBehaviour, IPuzzleProgressListener
    {
        public int m_triesLeft;
        public void OnInitProgress(int maxStage, int maxTries) { m_triesLeft = maxTries; }
        public void OnProgress(PuzzleProgressEvent ev) { m_triesLeft = ev.m_triesLeft; }
    }

    static RotateOnSwipeUnit Wheel(Component parent, string name)
    {
        var wheel = Unit<RotateOnSwipeUnit>(parent, name);
        wheel.m_image = wheel.gameObject.AddComponent<Image>();
        return wheel;
    }

    // A finger drawn round the named wheel from one angle to another (at most 90 degrees apart).
    static void Turn(string name, float from, float to)
    {
        GameObject go = Live(name);
        Vector2 c = go.transform.position;
        // Gives the point 100 units from the wheel's centre at a degrees, counted counterclockwise
        // from +x; for example, at(90) is c + (0, 100).
        Func<float, Vector2> at = a => c + 100f * new Vector2(Mathf.Cos(a * Mathf.Deg2Rad), Mathf.Sin(a * Mathf.Deg2Rad));
        // One frame after the drag lets the wheel process the release before the caller asserts.
        PointerInput.Drag(go, at(from), at(to));
        EngineLoop.RunFrame();
    }

    static float Rot(string name) { return ((RectTransform)Live(name).transform).GetRotation(); }

    /// <summary>
    /// Builds one processor with one wheel "W" and four total rotations; each stage angle becomes a
    /// RotateCondition holding that single rotation, and the stages are met in order.
    /// </summary>
    static PuzzleRotateOnSwipe WheelPuzzle(bool snap, params float[] stages)
    {
        var gen = Gen<PuzzleRotateOnSwipe>(Scenes.Puzzle("Wheels"), "WheelGen");
        var proc = Unit<RotateSwipeProcessor>(gen, "Proc");
        gen.m_rotateProcessors.Add(proc);
        proc.m_isSnappable = snap;
        proc.m_totalRotation = 4;
        foreach (float angle in stages)
            proc.m_rotateConditions.Add(new RotateCondition { m_rotations = new List<float> { angle } });
        proc.m_rotateUnits.Add(Wheel(proc, "W"));
        return gen;
    }

    [Fact]
    public void WheelsTurnedToEachStageAngleSolveAtTheLastStageAndAWrongReleaseUsesATry()
    {
        TestGame.Fresh();
        var gen = WheelPuzzle(true, 90, 180);
        GameObject root = gen.transform.parent.gameObject;
        gen.m_maxTries = 2;
        gen.m_listeners.Add(Unit<ProgressLog>(gen, "Log").gameObject);
        var wheel = gen.m_rotateProcessors[0].m_rotateUnits[0];
        var mirror = Unit<RotateSwipeListener>(gen, "Mirror");
        mirror.m_rectTransform = (RectTransform)Scenes.Obj("Shadow", root.transform).transform;
        wheel.m_listenerObjs.Add(mirror.gameObject);
        PuzzleEntity entity = TestGame.Play(root);

        // Released at 80 degrees, the snappable wheel reads 90, while the Shadow listener follows
        // the raw 80.
        Turn("W", 0, 80);
        Assert.Equal(90f, Live("W").GetComponent<RotateOnSwipeUnit>().GetRotation());
        Assert.Equal(80f, Rot("Shadow"), 2);
        // Turning back to 0 misses the stage and uses a try, 2 to 1.
        Turn("W", 90, 0);
        Assert.Equal(1, Live("Log").GetComponent<ProgressLog>().m_triesLeft);
        // The tries run out: the combination starts again from its first angle.
        Turn("W", 0, 10);
        // The tries refill to 2.
        Assert.Equal(2, Live("Log").GetComponent<ProgressLog>().m_triesLeft);
        // 90 meets only the first stage, so the puzzle isn't solved yet.
        Turn("W", 0, 80);
        Assert.False(Solved(entity, "WheelGen"));
        // 170 snaps to 180, the last stage, which solves the puzzle.
        Turn("W", 90, 170);
        Assert.True(Solved(entity, "WheelGen"));
        // Once solved, a further turn to 270 leaves the wheel at 180.
        Turn("W", 180, 270);
        Assert.Equal(180f, Live("W").GetComponent<RotateOnSwipeUnit>().GetRotation());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TurningTheWheelMovesTheImageAndAReleaseNearTheTargetSolves()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Slider");
        var gen = Gen<PuzzleRotateMove>(root, "SliderGen");
        gen.m_swipeUnit = Wheel(gen, "Crank");
        gen.m_moveableImg = Unit<Image>(gen, "Bar");
        gen.m_maxLeft = -200;
        gen.m_maxRight = 200;
        gen.m_targetPos = -90;
        PuzzleEntity entity = TestGame.Play(root);

        // A 45-degree turn moves Bar to x -45, inside the -200 to 200 range.
        Turn("Crank", 0, 45);
        Assert.Equal(-45f, Live("Bar").GetComponent<RectTransform>().anchoredPosition.x, 2);
        Assert.False(Solved(entity, "SliderGen"));
        // Another 40 degrees brings Bar to about -85, near the target of -90, so the release
        // solves.
        Turn("Crank", 45, 85);
        Assert.True(Solved(entity, "SliderGen"));
        Assert.True(entity.GetPuzzleEntityData().m_hasSolved);
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// Runs at most 600 frames, until the piece is within 5 degrees of the angle, then taps it.
    /// DeltaAngle wraps, so 355 counts as 5 from 0. If the limit is reached, the piece is tapped
    /// anyway.
    /// </summary>
    static void StopNear(string piece, float angle)
    {
        for (int i = 0; i < 600 && Mathf.Abs(Mathf.DeltaAngle(Rot(piece), angle)) > 5; i++) EngineLoop.RunFrame();
        Tap(piece);
    }

    [Fact]
    public void SpinnersStoppedNearTheirAnglesSolveAndOneStoppedFarOffDoesNot()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Spin");
        var gen = Gen<PuzzleRotateTap>(root, "SpinGen");
        // P0 wants 90 and spins at 90; P1 wants 200 and spins at 120.
        foreach (var (name, angle, speed) in new[] { ("P0", 90f, 90f), ("P1", 200f, 120f) })
        {
            var piece = Unit<RotateTapPiece>(gen, name);
            piece.m_rectTransform = (RectTransform)piece.transform;
            piece.m_desiredRotation = angle;
            piece.m_rotationSpeed = speed;
            gen.m_rotateTapPiece.Add(piece);
        }
        PuzzleEntity entity = TestGame.Play(root);

        // The pieces are already turning once play begins.
        Assert.NotEqual(0f, Rot("P0"));
        // P0 is stopped near 270, 180 off its angle, so the puzzle stays unsolved even though P1
        // stops near its 200.
        StopNear("P0", 270);
        StopNear("P1", 200);
        float stopped = Rot("P0");
        // A stopped piece stays put over half a second.
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(stopped, Rot("P0"));
        Assert.False(Solved(entity, "SpinGen"));
        // Tapping P0 again restarts it, and stopping it near 90 solves the puzzle.
        Tap("P0");
        StopNear("P0", 90);
        Assert.True(Solved(entity, "SpinGen"));
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// Makes one tile per character of names, named by that character and placed at x = i * 100, as
    /// Xs reads back. A negative desired value marks the empty tile, which gets no target.
    /// SlideJustOneProcessor takes the target as SlideBlocksData's first argument; the other
    /// processors take it as the second.
    /// </summary>
    static void Tiles(Component proc, List<GameObject> objs, string names, params int[] desired)
    {
        for (int i = 0; i < names.Length; i++)
        {
            var tile = Unit<SlideBlocksUnit>(proc, names.Substring(i, 1), i * 100);
            tile.gameObject.AddComponent<Image>();
            tile.m_tweenData = new TweenData(0.1f);
            tile.m_isEmpty = desired[i] < 0;
            if (desired[i] >= 0) tile.m_desiredGrids.Add(proc is SlideJustOneProcessor ? new SlideBlocksData(desired[i], 0, Vector2.zero) : new SlideBlocksData(0, desired[i], Vector2.zero));
            objs.Add(tile.gameObject);
        }
    }

    /// <summary>
    /// Drags from the object's position by (dx, dy), then runs 0.3 seconds so the 0.1-second tile
    /// tween has finished.
    /// </summary>
    static void Swipe(string name, float dx, float dy = 0)
    {
        GameObject go = Live(name);
        Vector2 p = go.transform.position;
        PointerInput.Drag(go, p, p + new Vector2(dx, dy));
        EngineLoop.RunSeconds(0.3f);
    }

    /// <summary>
    /// Returns the anchored x of each single-letter object, in the order of the characters.
    /// </summary>
    static float[] Xs(string names)
    {
        return Array.ConvertAll(names.ToCharArray(), c => ((RectTransform)Live(c.ToString()).transform).anchoredPosition.x);
    }

    [Fact]
    public void SlidingTilesMoveByEachProcessorsRuleAndSolveOnTheirCells()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Slides");
        var one = Gen<PuzzleSlideBlocks>(root, "OneGen").gameObject.AddComponent<SlideJustOneProcessor>();
        one.m_row = 2;
        one.m_col = 1;
        Tiles(one, one.m_slideObjs, "AG", 1, -1);
        var num = Gen<PuzzleSlideBlocks>(root, "NumGen").gameObject.AddComponent<SlideNumbersProcessor>();
        num.m_row = 1;
        num.m_col = 3;
        Tiles(num, num.m_slideObjs, "BCH", 1, 2, -1);
        var rub = Gen<PuzzleSlideBlocks>(root, "RubGen").gameObject.AddComponent<SlideRubicProcessor>();
        rub.m_grid = new List<int> { 1, 3 };
        Tiles(rub, rub.m_slideObjs, "DEF", 1, 2, 0);
        foreach (Component proc in new Component[] { one, num, rub })
            proc.GetComponent<PuzzleSlideBlocks>().m_processorObjs.Add(proc.gameObject);
        PuzzleEntity entity = TestGame.Play(root);

        // Swiping left from the edge moves nothing: A and B both stay at x 0.
        Swipe("A", -100);
        Swipe("B", -100);
        Assert.Equal(new[] { 0f, 100f, 0f, 100f, 200f }, Xs("AGBCH"));
        // Swiping right trades A with the empty G (A to 100, G to 0), despite the 10-unit vertical
        // part. B pushes C along, so the empty H ends at 0.
        Swipe("A", 100, 10);
        Swipe("B", 100);
        Assert.Equal(new[] { 100f, 0f, 100f, 200f, 0f }, Xs("AGBCH"));
        // Started again, the solved grids are forced solved, the pivots without targets with them.
        SceneManager.LoadScene("Gameplay");
        EngineLoop.RunSeconds(1.5f);
        Assert.Empty(EngineLoop.Errors);
        // A left swipe on E turns the whole row by one cell with wrap: D 0 to 200, E 100 to 0, F
        // 200 to 100.
        Swipe("E", -100);
        Assert.Equal(new[] { 200f, 0f, 100f }, Xs("DEF"));
        Assert.False(Solved(entity, "RubGen"));
        // Reset puts the row back at 0, 100, 200.
        Live("RubGen").GetComponent<SlideRubicProcessor>().Reset();
        Assert.Equal(new[] { 0f, 100f, 200f }, Xs("DEF"));
        Vector2 e = Live("E").transform.position;
        // A vertical drag leaves the 1-by-3 row unchanged.
        PointerInput.Drag(Live("E"), e, e + new Vector2(0, 100));
        EngineLoop.RunSeconds(0.3f);
        Assert.Equal(new[] { 0f, 100f, 200f }, Xs("DEF"));
        // A right swipe gives D 100, E 200, F 0, which are cells 1, 2, 0, each tile's desired
        // cell, so all three grids are now solved.
        Swipe("E", 100);
        Assert.Equal(new[] { 100f, 200f, 0f }, Xs("DEF"));
        Assert.True(Solved(entity, "OneGen") && Solved(entity, "NumGen") && Solved(entity, "RubGen"));
        Assert.True(entity.GetPuzzleEntityData().m_hasSolved);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TogglesSolveWhenEachMatchesItsWantedStateAndTheListenerHearsEachToggle()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Toggles");
        var gen = Gen<PuzzleToggleable>(root, "ToggleGen");
        // A must end selected and B unselected.
        foreach (var (name, wanted) in new[] { ("A", true), ("B", false) })
        {
            var unit = Unit<ToggleUnit>(gen, name);
            unit.m_shouldSelected = wanted;
            gen.m_toggleUnits.Add(unit);
        }
        var listener = Unit<ToggleListener>(gen, "Lamp");
        Scenes.Fades(listener.gameObject, null, 0.1f, ("On", 1f), ("Off", 0.25f));
        listener.m_toggleOnId = "On";
        listener.m_toggleOffId = "Off";
        listener.m_transitionableObjs.Add(listener.gameObject);
        gen.m_listenerObjects.Add(listener.gameObject);
        PuzzleEntity entity = TestGame.Play(root);

        // One tap turns B's flag on.
        Tap("B");
        EngineLoop.RunSeconds(0.2f);
        Assert.True(Live("B").GetComponent<ToggleUnit>().ToggleFlag());
        Tap("B");
        EngineLoop.RunSeconds(0.2f);
        // Turning B back off leaves the lamp at its Off alpha.
        Assert.Equal(0.25f, Alpha("Lamp"));
        Tap("B", "A");
        EngineLoop.RunSeconds(0.2f);
        Assert.Equal(1f, Alpha("Lamp"));
        Assert.False(Live("B").GetComponent<ToggleUnit>().ToggleFlag());
        Assert.True(Solved(entity, "ToggleGen"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SwipeBlocksMoveUntilTheyWouldOverlapAndTheFreedTargetSlidesOutAndSolves()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Swipes");
        var gen = Gen<PuzzleSwipeBlocks>(root, "SwipeGen");
        var target = Unit<SwipeTargetUnit>(gen, "Key");
        // Key starts shifted by m_offset, so its x reads -50 right after play.
        target.m_offset = new Vector2(-50, 0);
        target.m_winPos = new Vector2(-300, 0);
        gen.m_swipeObjects.Add(target.gameObject);
        foreach (var (name, axis, y) in new[] { ("Bar", SwipeAxis.Vertical, 0f), ("Wall", SwipeAxis.None, 250f), ("Crate", SwipeAxis.Both, -230f) })
        {
            // All blocks share x -150; Wall at y 250 and Crate at y -230 sit above and below Bar's
            // start.
            var block = Unit<SwipeBlockUnit>(gen, name, -150, y);
            block.m_swipeAxis = axis;
            block.m_rectTransform = (RectTransform)block.transform;
            gen.m_swipeObjects.Add(block.gameObject);
        }
        PuzzleEntity entity = TestGame.Play(root);

        Assert.Equal(-50f, Pos("Key").x, 1);
        // Bar moves on the vertical axis only: the 30 in x is dropped, giving (-150, 100).
        PointerInput.Drag(Live("Bar"), Vector2.zero, new Vector2(30, 100));
        Assert.Equal(new Vector2(-150, 100), Pos("Bar"));
        // A further 100 would overlap Wall at y 250, so Bar stops at y 140.
        PointerInput.Drag(Live("Bar"), Vector2.zero, new Vector2(0, 100));
        Assert.Equal(new Vector2(-150, 140), Pos("Bar"));
        // Crate moves along x only and stops before it would overlap, at about 49.36, with its y
        // unchanged.
        PointerInput.Drag(Live("Crate"), Vector2.zero, new Vector2(250, 20));
        Assert.Equal(new[] { 49.36f, -230f }, new[] { Pos("Crate").x, Pos("Crate").y }, (a, b) => Mathf.Abs(a - b) < 0.1f);
        // With the path clear, Key slides out past its win x of -300 within four seconds, and the
        // puzzle solves.
        EngineLoop.RunSeconds(4f);
        Assert.True(Pos("Key").x < -300);
        Assert.True(Solved(entity, "SwipeGen"));
        // Reset puts Key at the origin, not at its offset, and Bar back at its start.
        Live("SwipeGen").GetComponent<PuzzleSwipeBlocks>().Reset();
        Assert.Equal(new[] { Vector2.zero, new Vector2(-150, 0) }, new[] { Pos("Key"), Pos("Bar") });
        Live("Key").GetComponent<SwipeTargetUnit>().ForceSolve();
        Assert.True(Live("Key").GetComponent<SwipeTargetUnit>().HasSolved());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WheelJustShortOfAFullTurnCountsAsAtZeroSnappedOrNot()
    {
        // For each case, a fresh game with a single stage at 0. Turning from 50 to -10 or -30
        // stays within Turn's 90 degrees. Unsnapped, -10 counts as 0; snapped, -30 counts as 0
        // too.
        foreach (var (snap, angle) in new[] { (false, -10f), (true, -30f) })
        {
            TestGame.Fresh();
            PuzzleEntity entity = TestGame.Play(WheelPuzzle(snap, 0).transform.parent.gameObject);
            Turn("W", 50, angle);
            Assert.True(Solved(entity, "WheelGen"));
        }
    }
}
