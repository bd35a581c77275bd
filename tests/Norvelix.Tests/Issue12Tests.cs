/*
 * Covers one puzzle kind per test. Each test builds a generator under a Scenes.Puzzle root with
 * TestGame's Gen and Unit, imported statically along with Live, Pos and Tap. It starts the puzzle
 * with TestGame.Play, drives it with taps and drags, and checks positions, texts, sounds and the
 * solved flag. Drag moves an object by an offset from its world position, and DragOnto drops it on
 * another object's position. Each is followed by one frame. Solved also runs a frame and fails on
 * any logged engine error, so each solve check doubles as an error check.
 */
using System.Collections.Generic;
using System.Linq;
using Norvelix;
using NorvelixHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class Issue12Tests
{

    static void Drag(string name, float dx, float dy)
    {
        GameObject go = Live(name);
        Vector2 p = go.transform.position;
        PointerInput.Drag(go, p, p + new Vector2(dx, dy));
        EngineLoop.RunFrame();
    }

    static void DragOnto(string name, string target)
    {
        Vector2 from = Live(name).transform.position;
        PointerInput.Drag(Live(name), from, Live(target).transform.position);
        EngineLoop.RunFrame();
    }

    /// <summary>
    /// Reads the first puzzle data of the entity, not the entity's own flag. The frame run first
    /// lets the puzzle react to the last input.
    /// </summary>
    static bool Solved(PuzzleEntity entity)
    {
        EngineLoop.RunFrame();
        Assert.Empty(EngineLoop.Errors);
        return entity.m_puzzleEntityData.m_puzzleDatas[0].m_hasSolved;
    }

    [Fact]
    public void CardMonteShuffleThenRightPicksSolveAndWrongPickOnlySoundsIncorrect()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Monte");
        var gen = Gen<PuzzleCardMonte>(root, "MonteGen");
        var proc = Unit<CardMonteProcessor>(gen, "Cards");
        // Up to four swaps per round; the puzzle solves only after two correct rounds, matching
        // m_maxSequence = 2.
        proc.m_maxSequence = 2;
        proc.m_maxSwapPerSeq = 4;
        proc.m_sfxCorrect = Unit<SfxComponent>(proc, "Right");
        proc.m_sfxIncorrect = Unit<SfxComponent>(proc, "Wrong");
        for (int i = 0; i < 3; i++)
        {
            var card = Unit<CardMonteUnit>(proc, "Card" + i, 150 * i);
            card.m_rectTransform = (RectTransform)card.transform;
            // Card0 is the target, so its face is the one tracked through the test.
            card.m_isTarget = i == 0;
            // One 0.1 s tween serves both swaps and flips, short next to the one-second waits used
            // after each shuffle.
            card.m_swapTweenData = card.m_flipTweenData = new TweenData(0.1f);
            card.m_images.Add(Unit<Image>(card, "Back" + i));
            card.m_images.Add(Unit<Image>(card, "Face" + i));
            proc.m_cardUnits.Add(card);
        }
        gen.m_processors.Add(proc);
        Scenes.Click(Scenes.Obj("Shuffle", root.transform), proc.TrySwapCard);
        PuzzleEntity entity = TestGame.Play(root);

        // Before any shuffle the target's face is shown (scale x 1), and tapping it plays no
        // correct sound.
        Assert.Equal(1f, Live("Face0").transform.localScale.x);
        Tap("Card0");
        Assert.False(Live<SfxComponent>("Right").HasStarted);
        Tap("Shuffle");
        EngineLoop.RunSeconds(1f);
        // After a shuffle the face is flipped away (scale x 0). The three cards still occupy x 0,
        // 150 and 300 in some order, so sorting makes the check order-free.
        Assert.Equal(0f, Live("Face0").transform.localScale.x);
        Assert.Equal(new[] { 0f, 150f, 300f }, new[] { Pos("Card0").x, Pos("Card1").x, Pos("Card2").x }.Order());
        // A wrong pick plays only the incorrect sound and shows the target's face again.
        Tap("Card1");
        EngineLoop.RunSeconds(0.5f);
        Assert.True(Live<SfxComponent>("Wrong").HasStarted);
        Assert.False(Live<SfxComponent>("Right").HasStarted);
        Assert.Equal(1f, Live("Face0").transform.localScale.x);
        // The check at the loop head shows that neither the wrong pick nor the first correct round
        // solved the puzzle.
        for (int round = 0; round < 2; round++)
        {
            Assert.False(Solved(entity));
            Tap("Shuffle");
            EngineLoop.RunSeconds(1f);
            Tap("Card0");
        }
        Assert.True(Live<SfxComponent>("Right").HasStarted);
        Assert.True(Solved(entity));
    }

    [Fact]
    public void SwapTradesTwoTappedTilesUntilEachIsOnACorrectSlot()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Tiles");
        var gen = Gen<PuzzleSwap>(root, "TilesGen");
        // Allowed slots per tile, where slot n is the start x = 100·n: T0 must end at x 200, T1 at
        // 100 or 0, and T2 at 0.
        int[][] correct = { new[] { 2 }, new[] { 1, 0 }, new[] { 0 } };
        for (int i = 0; i < 3; i++)
        {
            var tile = Unit<Image>(gen, "T" + i, 100 * i, 0, true).gameObject.AddComponent<SwapUnit>();
            tile.m_correctOrders.AddRange(correct[i]);
            gen.m_swapUnits.Add(tile);
        }
        PuzzleEntity entity = TestGame.Play(root);

        // Tapping T0 twice deselects it, leaving T1 as the only selection, so no tiles have moved.
        Tap("T0", "T0", "T1");
        Assert.False(Live<SwapUnit>("T0").ToggleFlag());
        Assert.Equal(new[] { 0f, 100f }, new[] { Pos("T0").x, Pos("T1").x });
        // T0 swaps with the selected T1: T0 moves to 100 and T1 to 0.
        Tap("T0");
        Assert.Equal(new[] { 100f, 0f }, new[] { Pos("T0").x, Pos("T1").x });
        Assert.False(Solved(entity));
        // T0 at 100 swaps with T2 at 200, so T0 is in place but T2 sits at 100, not 0.
        Tap("T0", "T2");
        Assert.Equal(new[] { 200f, 0f, 100f }, new[] { Pos("T0").x, Pos("T1").x, Pos("T2").x });
        Assert.False(Solved(entity));
        // T1 at 0 and T2 at 100 trade places, giving T0 200, T1 100 and T2 0, each an allowed
        // slot.
        Tap("T1", "T2");
        Assert.True(Solved(entity));
    }

    [Fact]
    public void FuseWirePlugThenSocketSwapsAndWireFollowsButSocketFirstIsRefused()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Fuse");
        var gen = Gen<PuzzleUniversalSwap>(root, "FuseGen");
        var proc = Unit<CommonSwapProcessor>(gen, "Board");
        gen.m_processorObjects.Add(proc.gameObject);
        var wire = Unit<FuseWire>(proc, "Wire");
        wire.m_rectTransform = (RectTransform)wire.transform;
        proc.m_listenerObjects.Add(wire.gameObject);
        // Plug at (0, 0), Socket1 at (100, 0) and Socket2 at (0, 100); the plug's correct slot 2
        // is Socket2's position.
        Vector2[] at = { Vector2.zero, new Vector2(100, 0), new Vector2(0, 100) };
        for (int i = 0; i < 3; i++)
            proc.m_swapUnits.Add(Unit<Image>(proc, i == 0 ? "Plug" : "Socket" + i, at[i].x, at[i].y, true).gameObject.AddComponent<SwapUnit>());
        proc.m_swapUnits[0].m_correctOrders.Add(2);
        PuzzleEntity entity = TestGame.Play(root);

        // A socket tapped first is refused: Socket1 is still at (100, 0) later, so it was never
        // drawn into the following swap.
        Tap("Socket1");
        Assert.False(Solved(entity));
        // Plug then Socket2 swaps the two and puts the plug on its correct slot. The wire,
        // registered as a listener, becomes (100, 100) in size and turns to 90°.
        Tap("Plug", "Socket2");
        Assert.Equal(new Vector2(100, 0), Pos("Socket1"));
        Assert.Equal(new Vector2(0, 100), Pos("Plug"));
        Assert.Equal(new Vector2(100, 100), ((RectTransform)Live("Wire").transform).sizeDelta);
        Assert.Equal(90f, Live("Wire").transform.eulerAngles.z, 3);
        Assert.True(Solved(entity));
    }

    [Fact]
    public void WeightScaleSwapMovesItemsBetweenPansTipsTheScaleAndSolves()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Weights");
        var gen = Gen<PuzzleUniversalSwap>(root, "WeightsGen");
        var proc = Unit<UnorderedSwapProcessor>(gen, "Pans");
        gen.m_processorObjects.Add(proc.gameObject);
        // The scale listens to the swap processor and tips its pans using the weights 30 and 10.
        var scale = Unit<WeightScaleController>(gen, "Scale");
        scale.m_weights.AddRange(new[] { 30f, 10f });
        proc.m_swapProcessorListeners.Add(scale.gameObject);
        for (int i = 0; i < 2; i++)
        {
            var pan = Unit<RectTransform>(proc, "Pan" + i, 300 * i);
            scale.m_scales.Add(new WeightScaleData { m_rectTransform = pan });
            var item = Unit<Image>(pan, "Item" + i, 0, 0, true).gameObject.AddComponent<UnorderedSwapUnit>();
            // Item i starts in pan i, and the win condition asks each pan to hold the other item.
            item.m_checkerData = new SwapCheckerData(i, i, 0);
            proc.m_swapUnits.Add(item);
            proc.m_winCondition.Add(new SwapWinCondition { Contents = new List<int> { 1 - i } });
        }
        PuzzleEntity entity = TestGame.Play(root);

        // A single tapped item leaves both pans level (Pan0 at y 0) and the puzzle unsolved.
        Tap("Item0");
        EngineLoop.RunSeconds(1.5f);
        Assert.False(Solved(entity));
        Assert.Equal(0f, Pos("Pan0").y);
        Tap("Item1");
        EngineLoop.RunSeconds(1.5f);
        // The second tap swaps the items between pans, reparenting each.
        Assert.Equal("Pan1", Live("Item0").transform.parent.name);
        Assert.Equal("Pan0", Live("Item1").transform.parent.name);
        // With the items swapped, the pans tip to 16 and -16.
        Assert.Equal(new[] { 16f, -16f }, new[] { Pos("Pan0").y, Pos("Pan1").y });
        Assert.True(Solved(entity));
    }

    [Fact]
    public void GridBoardPieceDrawsItsPathRefusesAUsedSegmentAndResetReturnsIt()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Grid");
        var gen = Gen<PuzzleGridBoard>(root, "GridGen");
        // A one-row, three-column board: the piece starts in column 0, and the cells at x 100 and
        // 200 are empty.
        gen.m_gridRow = 1;
        gen.m_gridCol = 3;
        gen.m_lineContainer = Unit<GridBoardLineContainer>(gen, "Lines");
        var cell = new GridBoardUnitData[3];
        for (int c = 0; c < 3; c++)
        {
            var unit = Unit<GridBoardUnit>(gen, c == 0 ? "Piece" : "Cell" + c, 100 * c, 0, true);
            unit.m_isEmpty = c > 0;
            gen.m_boardUnits.Add(unit);
            // One cell record per column, shared by the desired moves and the lines so each line
            // matches one segment.
            cell[c] = new GridBoardUnitData(0, c, new Vec2(0, 0));
        }
        // The piece must move 0→1 and then 1→2. Each move has a line that starts hidden and shows
        // once that segment is drawn.
        for (int c = 0; c < 2; c++)
        {
            var move = new GridBoardMoveData(cell[c], cell[c + 1]);
            gen.m_boardUnits[0].m_desiredMovements.Add(move);
            var line = Unit<GridBoardLine>(gen.m_lineContainer, "Line" + c);
            line.m_moveData = move;
            line.m_image = line.gameObject.AddComponent<Image>();
            line.m_sprites.Add(Scenes.Picture("blue"));
            line.gameObject.SetActive(false);
            gen.m_lineContainer.m_gridBoardLines.Add(line);
        }
        Scenes.Click(Scenes.Obj("GridReset", root.transform), gen.Reset);
        PuzzleEntity entity = TestGame.Play(root);

        // The Cell2 tap in between does not move the piece. The piece then moves to Cell1, and the
        // two trade places (piece at 100, Cell1 at 0), showing Line0.
        Tap("Piece", "Cell2", "Cell1");
        Assert.Equal(new[] { 100f, 0f }, new[] { Pos("Piece").x, Pos("Cell1").x });
        Assert.True(Live("Line0"));
        // Cell1 is now back at column 0, and moving back over the drawn segment is refused, so the
        // piece stays at 100.
        Tap("Piece", "Cell1");
        Assert.Equal(100f, Pos("Piece").x);
        // Reset returns the piece to column 0 and hides Line0 again.
        Tap("GridReset");
        Assert.Equal(0f, Pos("Piece").x);
        Assert.False(Live("Line0"));
        // Two legal steps reach column 2 along both desired segments, which solves the puzzle.
        Tap("Piece", "Cell1", "Piece", "Cell2");
        Assert.Equal(200f, Pos("Piece").x);
        Assert.True(Live("Line1"));
        Assert.True(Solved(entity));
    }

    [Fact]
    public void JigsawPieceSnapsAndLocksNearItsPlaceAndReturnsWhenDroppedElsewhere()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Jigsaw");
        var gen = Gen<PuzzleJigsaw>(root, "JigsawGen");
        for (int i = 0; i < 2; i++)
        {
            // Pieces start at (0, 0) and (0, 200), and each belongs at (300, 200·i).
            var piece = Unit<DraggableObject>(gen, "Piece" + i, 0, 200 * i).gameObject.AddComponent<JigsawUnit>();
            piece.m_correctPoses.Add(new Vector2(300, 200 * i));
            gen.m_jigsawObjects.Add(piece.gameObject);
        }
        PuzzleEntity entity = TestGame.Play(root);

        // Dropped 150 short of its place, the piece goes back to its start.
        Drag("Piece0", 150, 0);
        Assert.Equal(Vector2.zero, Pos("Piece0"));
        // Dropped at (290, 15), about 18 units from (300, 0), the piece snaps exactly onto its
        // place.
        Drag("Piece0", 290, 15);
        Assert.Equal(new Vector2(300, 0), Pos("Piece0"));
        // A snapped piece is locked: dragging it again leaves it where it is.
        Drag("Piece0", -200, 0);
        Assert.Equal(new Vector2(300, 0), Pos("Piece0"));
        Assert.False(Solved(entity));
        // Piece1 dropped 10 units past (300, 200) snaps too, and with both pieces placed the
        // puzzle solves.
        Drag("Piece1", 310, 0);
        Assert.True(Solved(entity));
    }

    [Fact]
    public void DragMoveSlidesAlongItsAxisWithinLimitsOntoTargetAndListenerShows()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Slide");
        var gen = Gen<PuzzleDragMove>(root, "SlideGen");
        foreach (var (name, y) in new[] { ("Gate", 200f), ("Slider", 0f) })
        {
            var unit = Unit<DraggableObject>(gen, name, 0, y).gameObject.AddComponent<DragMoveUnit>();
            unit.m_draggableObject = unit.GetComponent<DraggableObject>();
            // Both units slide on x only, between -50 and 120. Each counts as placed within
            // m_offset 5 of x 100.
            unit.m_draggableObject.m_dragAxis = DragAxis.Horizontal;
            unit.m_rectTransform = (RectTransform)unit.transform;
            unit.m_desiredPos = new Vector2(100, y);
            unit.m_offset = 5;
            unit.m_leftLimit = new Vector2(-50, y);
            unit.m_rightLimit = new Vector2(120, y);
            gen.m_dragUnits.Add(unit);
        }
        var listener = Unit<DragMoveListener>(gen, "Reveal");
        listener.m_onSolvedTransitionId = "Open";
        // The listener hides the prize while the slider is off target and fades it in with "Open"
        // once it is on target.
        listener.m_shouldHideOnUnsolved = true;
        GameObject prize = Scenes.Obj("Prize", gen.transform);
        Scenes.Fades(prize, null, 0.1f, ("Open", 1f));
        prize.SetActive(false);
        listener.m_transitionableObjs.Add(prize);
        gen.m_dragUnits[1].m_dragListenerObjs.Add(listener.gameObject);
        PuzzleEntity entity = TestGame.Play(root);

        // The vertical 60 is ignored, and x is clamped at the right limit: 0 + 300 becomes 120.
        Drag("Slider", 300, 60);
        Assert.Equal(new Vector2(120, 0), Pos("Slider"));
        Assert.False(Solved(entity));
        Assert.False(Live("Prize"));
        // 120 − 18 = 102 is within 5 of 100, so the slider is on target and the prize shows. The
        // gate still at x 0 keeps the puzzle unsolved.
        Drag("Slider", -18, 0);
        Assert.False(Solved(entity));
        Assert.True(Live("Prize"));
        Drag("Gate", 100, 0);
        Assert.True(Solved(entity));
        // Once solved, the slider no longer moves and stays at 102.
        Drag("Slider", -100, 0);
        Assert.Equal(102f, Pos("Slider").x);
    }

    [Fact]
    public void KeyboardTypingTheAnswerSolvesAndAWrongFullEntryClears()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Keys");
        var gen = Gen<PuzzleKeyboard>(root, "KeysGen");
        // The answer is "12" with room for two characters, so an entry is judged once it has two.
        gen.m_answer = "12";
        gen.m_maxChars = 2;
        for (int i = 1; i <= 3; i++)
            gen.m_keyboardUnits.Add(Unit<KeyboardUnit>(gen, "Key" + i, 100 * i, 0, true));
        // Each key types the digit after "Key" in its name.
        gen.m_keyboardUnits.ForEach(k => k.m_key = k.name.Substring(3));
        var output = Unit<KeyboardOutput>(gen, "Typed");
        output.m_text = output.gameObject.AddComponent<Text>();
        gen.m_listenerObjects.Add(output.gameObject);
        PuzzleEntity entity = TestGame.Play(root);

        Tap("Key1");
        Assert.Equal("1", Live<Text>("Typed").text);
        // Key3 fills the entry as "13", which is wrong, so the output clears.
        Tap("Key3");
        Assert.Equal("", Live<Text>("Typed").text);
        Assert.False(Solved(entity));
        Tap("Key1", "Key2");
        Assert.Equal("12", Live<Text>("Typed").text);
        Assert.True(Solved(entity));
    }

    /// <summary>
    /// Drops each named animal on the raft, taps the raft and waits 0.5 s, longer than the 0.2 s
    /// raft tween. With no names, it sends the raft as already loaded.
    /// </summary>
    static void Cross(params string[] animals)
    {
        foreach (string a in animals) DragOnto(a, "Raft");
        Tap("Raft");
        EngineLoop.RunSeconds(0.5f);
    }

    [Fact]
    public void LionsAndGazellesCrossTwoAtATimeAndABankWithFewerGazellesResets()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("River");
        var gen = Gen<PuzzleLionGazelle>(root, "RiverGen");
        gen.Raft = Unit<LionGazelleRaft>(gen, "Raft", -300);
        gen.Raft.m_destinationPos = 300;
        // Seats are at the raft's x −300 ± 20, so the first seat is at −320 and the second at
        // −280.
        gen.Raft.m_deployPosOffsets.AddRange(new[] { new Vector2(-20, 0), new Vector2(20, 0) });
        gen.Raft.m_tweenData = new TweenData(0.2f);
        foreach (string name in new[] { "Lion0", "Lion1", "Gazelle0", "Gazelle1" })
        {
            // The count taken before each add gives Lion0 y 0, Lion1 y 100, Gazelle0 y 200 and
            // Gazelle1 y 300. All start at x −600 and head for x 600 at the same y.
            var unit = Unit<DraggableObject>(gen, name, -600, 100 * gen.Units.Count).gameObject.AddComponent<LionGazelleUnit>();
            ((RectTransform)unit.transform).sizeDelta = new Vector2(30, 30);
            unit.m_destPos = new Vector2(600, 100 * gen.Units.Count);
            // Type 0 for lions and 1 for gazelles, from the first letter of the name.
            unit.m_unitType = name[0] == 'L' ? 0 : 1;
            gen.Units.Add(unit);
        }
        PuzzleEntity entity = TestGame.Play(root);

        DragOnto("Gazelle0", "Raft");
        // The first animal takes the first free seat, at −320.
        Assert.Equal(new Vector2(-320, 0), Pos("Gazelle0"));
        DragOnto("Lion0", "Raft");
        Drag("Gazelle0", 0, 300);
        // Gazelle0 has been dragged off, so Gazelle1 takes the freed first seat while Lion0 keeps
        // the second.
        DragOnto("Gazelle1", "Raft");
        Assert.Equal(new[] { new Vector2(-280, 0), new Vector2(-320, 0) }, new[] { Pos("Lion0"), Pos("Gazelle1") });
        Drag("Gazelle1", 0, 300);
        Drag("Lion0", 0, 300);
        // An animal dragged off the raft returns to its bank spot, so Lion0 ends at (−600, 0).
        Drag("Lion0", 0, 50);
        Assert.Equal(new Vector2(-600, 0), Pos("Lion0"));
        // Two taps on the empty raft leave it at −300, and Gazelle0 is at its bank spot with
        // OffsetPos 1.
        Tap("Raft");
        EngineLoop.RunFrames(5);
        Tap("Raft");
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(new Vector2(-300, 0), Pos("Raft"));
        Assert.Equal(new Vector2(-600, 200), Pos("Gazelle0"));
        Assert.Equal(1, Live<LionGazelleUnit>("Gazelle0").CommonData.OffsetPos);
        DragOnto("Lion0", "Raft");
        DragOnto("Gazelle0", "Raft");
        // The raft holds two, so Lion1 is refused and stays on the bank.
        DragOnto("Lion1", "Raft");
        Assert.Equal(new Vector2(-600, 100), Pos("Lion1"));
        // Crossing unloads at the destination: the raft ends at 300 and Lion0 at (600, 0).
        Cross();
        Assert.Equal(new Vector2(300, 0), Pos("Raft"));
        Assert.Equal(new Vector2(600, 0), Pos("Lion0"));
        Assert.False(Solved(entity));
        // The remaining trips are a gazelle back, both gazelles over, one back, then Lion1 with
        // it. At no point does a bank with a gazelle have fewer gazelles than lions.
        Cross("Gazelle0");
        Cross("Gazelle0", "Gazelle1");
        Cross("Gazelle0");
        Cross("Lion1", "Gazelle0");
        Assert.True(Solved(entity));
    }

    // One stage a batch, each with three units "Pick<stage><unit>".
    static PuzzleEntity Matching(int tries, bool resetOnWrong, params int[][] batches)
    {
        GameObject root = Scenes.Puzzle("Match");
        var gen = Gen<PuzzleMatching>(root, "MatchGen");
        gen.m_maxTries = tries;
        for (int s = 0; s < batches.Length; s++)
        {
            var stage = Unit<MatchingProcessor>(gen, "Stage" + s);
            // Each stage fades to 1 on OnStart and to 0 on OnEnd.
            Scenes.Fades(stage.gameObject, "OnEnd", 0.1f, ("OnStart", 1f), ("OnEnd", 0f));
            // The unit indexes that make up the stage's round.
            stage.m_batch = new BatchData(new List<int>(batches[s]));
            stage.m_resetSegmentOnWrong = resetOnWrong;
            for (int i = 0; i < 3; i++)
                stage.m_units.Add(Unit<MatchingUnit>(stage, "Pick" + s + i, 100 * i, 0, true));
            gen.m_matchingProcessors.Add(stage);
            gen.m_transitionableObjects.Add(stage.gameObject);
        }
        // Restart calls RestartPuzzle, used by the mid-round restart checks.
        Scenes.Click(Scenes.Obj("Restart", root.transform), gen.RestartPuzzle);
        return TestGame.Play(root);
    }

    [Fact]
    public void MatchingStagesAdvanceOnTheirSetAndWrongRoundsUseTriesThenRestart()
    {
        TestGame.Fresh();
        // Two tries; stage 0 wants units 0 and 1, and stage 1 wants units 1 and 2.
        PuzzleEntity entity = Matching(2, true, new[] { 0, 1 }, new[] { 1, 2 });

        Assert.False(Live("Stage1"));
        Tap("Pick00", "Pick01");
        EngineLoop.RunSeconds(0.5f);
        Assert.False(Live("Stage0"));
        // A round with a wrong first tap costs one try, judged when the round is full.
        Tap("Pick10", "Pick11");
        EngineLoop.RunSeconds(0.5f);
        Assert.True(Live("Stage1"));
        // The second wrong round uses up both tries and sends the puzzle back to stage 0, hiding
        // Stage1.
        Tap("Pick10", "Pick11");
        EngineLoop.RunSeconds(0.5f);
        Assert.False(Live("Stage1"));
        // Stage 0 is completed again to reach stage 1.
        Tap("Pick00", "Pick01");
        EngineLoop.RunSeconds(0.5f);
        // A restart mid-round goes back to stage 0, every round afresh.
        Tap("Pick11", "Restart");
        EngineLoop.RunSeconds(0.5f);
        Assert.True(Live("Stage0") && !Live("Stage1"));
        // The restart after one tap clears it, and the full round that follows completes stage 0.
        Tap("Pick00", "Restart", "Pick00", "Pick01");
        EngineLoop.RunSeconds(0.5f);
        Assert.False(Live("Stage0"));
        // 0 is not in stage 1's set, so this round is wrong and the puzzle stays unsolved.
        Tap("Pick10", "Pick12");
        Assert.False(Solved(entity));
        // 1 and 2 complete the last stage, which solves the puzzle.
        Tap("Pick11", "Pick12");
        Assert.True(Solved(entity));
    }

    [Fact]
    public void NumberLockWheelsTappedToTheCodeSolve()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Lock");
        var gen = Gen<PuzzleNumberLock>(root, "LockGen");
        // Each wheel is {max, initial, correct}: Wheel0 counts 0–9 and goes from 0 to 2, Wheel1
        // counts 0–1 and goes from 1 to 0.
        int[][] wheels = { new[] { 9, 0, 2 }, new[] { 1, 1, 0 } };
        foreach (int[] w in wheels)
        {
            var unit = Unit<NumberLockUnit>(gen, "Wheel" + gen.m_units.Count);
            unit.m_text = unit.gameObject.AddComponent<Text>();
            unit.m_maxNumber = w[0];
            unit.m_initialNumber = w[1];
            unit.m_correctNumber = w[2];
            gen.m_units.Add(unit);
        }
        PuzzleEntity entity = TestGame.Play(root);

        Assert.Equal("1", Live<Text>("Wheel1").text);
        // Two taps step Wheel0 from 0 to 2.
        Tap("Wheel0", "Wheel0");
        Assert.Equal("2", Live<Text>("Wheel0").text);
        Assert.False(Solved(entity));
        // Wheel1, at its max of 1, wraps to 0, its correct number, so both wheels now match.
        Tap("Wheel1");
        Assert.Equal("0", Live<Text>("Wheel1").text);
        Assert.True(Solved(entity));
    }

    static int Pegs()
    {
        // Counts the pegs still on the board.
        return Live<PegBoard>("Board").m_pegUnits.Count(p => !p.IsEmpty());
    }

    [Fact]
    public void PegJumpsRemovePegsIllegalMovesChangeNothingAndResetRestores()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Pegs");
        var gen = Gen<PuzzlePeg>(root, "PegsGen");
        gen.m_pegBoard = Unit<PegBoard>(gen, "Board");
        gen.m_pegBoard.m_row = 5;
        // The puzzle solves once 12 pegs are left, two jumps from the start.
        gen.m_pegBoard.m_unitLeftToWin = 12;
        for (int r = 0; r < 5; r++)
            for (int c = 0; c <= r; c++)
                gen.m_pegBoard.m_pegUnits.Add(Unit<PegUnit>(gen.m_pegBoard, "Peg" + r + c, 0, 0, true));
        // Rows 0–4 give 15 pegs. Index 10 is the first peg of row 4, Peg40, the one hole at the
        // start, so 14 pegs remain.
        gen.m_pegBoard.m_pegUnits[10].m_isEmptyAtStart = true;
        Scenes.Click(Scenes.Obj("PegReset", root.transform), gen.m_pegBoard.Reset);
        PuzzleEntity entity = TestGame.Play(root);

        // This run of taps leaves all 14 pegs, with Peg40 still empty.
        Tap("Peg40", "Peg22", "Peg40", "Peg00", "Peg20", "Peg20", "Peg20", "Peg40");
        Assert.Equal(14, Pegs());
        Assert.True(Live<PegUnit>("Peg40").IsEmpty());
        // Peg20 jumps over Peg30 into Peg40, leaving 13 pegs with 20 and 30 now empty.
        Tap("Peg20", "Peg40");
        Assert.Equal(13, Pegs());
        Assert.Equal(new[] { true, true, false }, new[] { "Peg20", "Peg30", "Peg40" }.Select(n => Live<PegUnit>(n).IsEmpty()));
        // Reset restores the start: 14 pegs, with Peg40 the only hole.
        Tap("PegReset");
        Assert.Equal(14, Pegs());
        Assert.True(Live<PegUnit>("Peg40").IsEmpty());
        // Peg20→Peg40 and then Peg00 over Peg10 into the freed Peg20 leave 12 pegs, the win count.
        Tap("Peg20", "Peg40");
        Assert.False(Solved(entity));
        Tap("Peg00", "Peg20");
        Assert.True(Solved(entity));
    }

    [Fact]
    public void PhoneDialledByTapAndSwipeSolvesAfterTheWheelStopsAndAWrongDigitRestarts()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Phone");
        var gen = Gen<PuzzlePhone>(root, "PhoneGen");
        gen.m_phoneWheel = Unit<RectTransform>(gen, "Dial");
        gen.m_tweenData = new TweenData(0.3f);
        // The number to dial is 1 then 2.
        gen.m_correctIndexes.AddRange(new[] { 1, 2 });
        for (int i = 1; i <= 2; i++)
        {
            // Hole i sits at x 100·i on the dial and turns it by 30·i degrees.
            var hole = Unit<SwipeableObject>(gen.m_phoneWheel, "Hole" + i, 100 * i).gameObject.AddComponent<PhoneDial>();
            hole.m_index = i;
            hole.m_rotationAngle = 30 * i;
            gen.m_phoneDials.Add(hole);
        }
        PuzzleEntity entity = TestGame.Play(root);

        // Dialling 1, 1 and then 2, the 2 by a downward swipe, does not solve.
        Tap("Hole1", "Hole1");
        Drag("Hole2", 0, -80);
        EngineLoop.RunSeconds(0.5f);
        Assert.False(Solved(entity));
        Tap("Hole1");
        // 1 then 2 is the right number, but the puzzle solves only after the dial's 0.3 s turn
        // ends.
        Drag("Hole2", 0, -80);
        Assert.False(Solved(entity));
        EngineLoop.RunSeconds(0.5f);
        // The dial rests at 60°, Hole2's rotation angle.
        Assert.Equal(60f, Live("Dial").transform.eulerAngles.z, 3);
        Assert.True(Solved(entity));
    }

    [Fact]
    public void AbacusBeadsTappedToEachBarsTargetSolve()
    {
        TestGame.Fresh();
        GameObject root = Scenes.Puzzle("Abacus");
        var gen = Gen<PuzzleAbacus>(root, "AbacusGen");
        for (int b = 0; b < 2; b++)
        {
            // Beads sit at x 0, 30 and 60 on each bar, and a counted bead moves by m_countedOffset
            // (−50, 0). Bar0 needs 2 counted beads and Bar1 needs 1.
            var bar = Unit<AbacusBar>(gen, "Bar" + b, 0, 100 * b);
            bar.m_countedOffset = new Vector2(-50, 0);
            bar.m_targetCount = 2 - b;
            for (int i = 0; i < 3; i++)
                bar.m_beads.Add(Unit<RectTransform>(bar, "Bead" + b + i, 30 * i));
            gen.m_abacusBars.Add(bar);
        }
        PuzzleEntity entity = TestGame.Play(root);

        // Tapping Bead01 counts it and the bead before it: 0→−50 and 30→−20, with Bead02 left at
        // 60.
        Tap("Bead01");
        Assert.Equal(new[] { -50f, -20f, 60f }, new[] { Pos("Bead00").x, Pos("Bead01").x, Pos("Bead02").x });
        // Tapping the counted Bead00 uncounts it and the counted bead after it, back to 0 and 30.
        Tap("Bead00");
        Assert.Equal(new[] { 0f, 30f }, new[] { Pos("Bead00").x, Pos("Bead01").x });
        // Bar1 reaches its target of 1, but Bar0 has no counted beads.
        Tap("Bead10");
        Assert.False(Solved(entity));
        // Bar0 now has 2 counted, so both bars match.
        Tap("Bead01");
        Assert.True(Solved(entity));
    }

    [Fact]
    public void MatchingWithoutSegmentResetKeepsProgressOnAWrongTapUntilTriesRunOut()
    {
        TestGame.Fresh();
        // Two tries and a single stage wanting units 0 and 1.
        PuzzleEntity entity = Matching(2, false, new[] { 0, 1 });

        // Four taps, two of them wrong, leave the puzzle unsolved.
        Tap("Pick00", "Pick02", "Pick02", "Pick01");
        Assert.False(Solved(entity));
        // One more Pick00 solves, so the earlier Pick01 was still counted after the wrong taps.
        Tap("Pick00");
        Assert.True(Solved(entity));
    }
}
