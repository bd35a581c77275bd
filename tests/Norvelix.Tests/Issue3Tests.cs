/*
 * Exercises puzzle units through simulated pointer taps: a sequential processor reporting progress
 * to a listener, a batch that reshuffles after a miss, an image helper, and selection for toggle
 * units and pegs. Helpers build RectTransform objects under a root and wire each processor to a
 * checker before any tap.
 */
using System.Collections.Generic;
using Norvelix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class Issue3Tests
{
    /// <summary>
    /// Collects every reported match result in order, so a whole run of taps can be compared at
    /// once.
    /// </summary>
    class Results : ISequentialProcessorListener
    {
        public List<int> Got = new List<int>();
        public void OnProcessSequential(SequentialProcessorEvent ev) { Got.Add(ev.m_matchResult); }
    }

    static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Creates units u0 to u2 under one root, so a unit's index is the value a batch entry refers
    /// to; the batch is added before Setup.
    /// </summary>
    static SequentialProcessor Sequence(BatchSequenceData batch, Results results, List<GameObject> units)
    {
        var root = Go("seq");
        for (int i = 0; i < 3; i++) units.Add(Go("u" + i, root.transform).AddComponent<SequenceUnit>().gameObject);
        var processor = root.AddComponent<SequentialProcessor>();
        processor.m_batchSequences.Add(batch);
        processor.Setup(root.AddComponent<PuzzleChecker>(), null, results);
        return processor;
    }

    [Fact]
    public void SequenceTapsReportRemainingAndMissReturnsMinusOne()
    {
        TestGame.Fresh();
        var results = new Results();
        var units = new List<GameObject>();
        var batch = new BatchSequenceData(new List<int> { 0, 1, 2 });
        var processor = Sequence(batch, results, units);
        // Against the sequence 0,1,2: tap 0 leaves 2 remaining, the wrong tap 2 gives -1, and the
        // next tap 0 gives 2 again, so a miss restarts progress; then 1 and 2 count down to 0.
        foreach (int i in new[] { 0, 2, 0, 1, 2 }) PointerInput.Tap(units[i]);
        Assert.Equal(new[] { 2, -1, 2, 1, 0 }, results.Got);
        // Without a maximum the miss leaves the batch values as given.
        Assert.Equal(new[] { 0, 1, 2 }, batch.m_values);
        Assert.True(processor.HasSolved());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MissWithMaximumReshufflesBatch()
    {
        TestGame.Fresh();
        var results = new Results();
        var units = new List<GameObject>();
        // The second argument makes the batch hold five values, as asserted below, although three
        // are listed.
        var batch = new BatchSequenceData(new List<int> { 0, 1, 2 }, 5);
        var processor = Sequence(batch, results, units);
        List<int> before = batch.m_values;
        Assert.Equal(5, before.Count);
        // Tapping the unit after the expected one, modulo 3, is always a miss whatever was drawn;
        // an expected 2 taps u0.
        PointerInput.Tap(units[(before[0] + 1) % 3]);
        Assert.Equal(new[] { -1 }, results.Got);
        // NotSame checks that the miss put a new list in place rather than only changing its
        // contents.
        Assert.NotSame(before, batch.m_values);
        Assert.Equal(5, batch.m_values.Count);
        // Every reshuffle draws from the three units, and the new values are the ones matched.
        for (int miss = 0; miss < 10; miss++)
        {
            PointerInput.Tap(units[(batch.m_values[0] + 1) % 3]);
            Assert.All(batch.m_values, v => Assert.InRange(v, 0, 2));
        }
        // ToArray snapshots the current values, so the loop does not iterate the live list while
        // the taps are processed.
        foreach (int v in batch.m_values.ToArray()) PointerInput.Tap(units[v]);
        Assert.True(processor.HasSolved());
    }

    [Fact]
    public void ImageUtilSetsColorRotationAndPosition()
    {
        TestGame.Fresh();
        var image = Go("img").AddComponent<Image>();
        var util = new ImageUtil(image);
        util.SetColor("3498db");
        util.SetRotation(290);
        util.SetPos(new Vec2(12, -5));
        // Hex 3498db splits into the bytes 0x34, 0x98 and 0xdb, each divided by 255, and alpha is
        // 1 when no alpha is given.
        Assert.Equal(new Color(0x34 / 255f, 0x98 / 255f, 0xdb / 255f, 1f), util.GetImageColor());
        Assert.Equal(290f, util.GetRotation());
        Assert.Equal(new Vector2(12, -5), image.rectTransform.anchoredPosition);
    }

    static PegUnit Peg(Transform board)
    {
        var go = new GameObject("peg", typeof(RectTransform));
        // Inactive while the id is set and the peg is parented, so the inspector's Awake and
        // OnEnable run only once both are in place.
        go.SetActive(false);
        go.AddComponent<TransitionableInspector>().m_transitionableId = "peg";
        go.transform.SetParent(board, false);
        go.SetActive(true);
        return go.AddComponent<PegUnit>();
    }

    [Fact]
    public void ToggleSelectionIsExclusiveForToggleUnitsAndPairedForPegs()
    {
        TestGame.Fresh();
        var root = Go("toggles");
        root.AddComponent<PuzzleChecker>();
        var puzzle = root.AddComponent<PuzzleToggleable>();
        puzzle.m_puzzleGeneratorData = new PuzzleGeneratorData();
        var a = Go("a", root.transform).AddComponent<ToggleUnit>();
        var b = Go("b", root.transform).AddComponent<ToggleUnit>();
        puzzle.Init(null);
        PointerInput.Tap(a.gameObject);
        Assert.True(a.ToggleFlag());
        PointerInput.Tap(b.gameObject);
        Assert.False(a.ToggleFlag());
        Assert.True(b.ToggleFlag());
        PointerInput.Tap(b.gameObject);
        // Tapping b again and then a must leave both flags set.
        PointerInput.Tap(a.gameObject);
        Assert.True(a.ToggleFlag() && b.ToggleFlag());

        var board = Go("board").AddComponent<PegBoard>();
        board.m_row = 2;
        for (int i = 0; i < 3; i++) board.m_pegUnits.Add(Peg(board.transform));
        // Row of 2 with three pegs; tapping 0, 1 and 2 in turn must leave only peg 2 selected.
        board.InitBoard(null);
        PointerInput.Tap(board.m_pegUnits[0].gameObject);
        Assert.True(board.m_pegUnits[0].ToggleFlag());
        PointerInput.Tap(board.m_pegUnits[1].gameObject);
        PointerInput.Tap(board.m_pegUnits[2].gameObject);
        Assert.Equal(new[] { false, false, true }, board.m_pegUnits.ConvertAll(p => p.ToggleFlag()));
        Assert.Empty(EngineLoop.Errors);
    }
}
