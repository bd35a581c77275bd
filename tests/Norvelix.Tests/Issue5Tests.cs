/*
 * Checks pointer gestures on puzzle units: a tap advancing a number lock while a drag does not, a
 * horizontal drag reported to a slide-block processor, and a jigsaw piece held to one axis that
 * snaps to its target and then locks. Puzzles get empty generator data through a helper, and Init
 * runs only after their units are attached.
 */
using System.Collections.Generic;
using Norvelix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class Issue5Tests
{
    /// <summary>
    /// Records what a slide block reports: the starting movement, each swipe delta and the number
    /// of ends.
    /// </summary>
    class SlideRecorder : ISlideBlocksProcessor
    {
        public SwipeMovement Start;
        public List<Vector2> Swiping = new List<Vector2>();
        public int Ends;
        public void Setup(PuzzleEntity puzzleEnt) { }
        public void StartSwipeUnit(SwipeMovement swipeMov, ISlideBlocksUnit unit) { Start = swipeMov; }
        /// <summary>
        /// The expected values 25 to 100 show that each Delta is the offset from the drag start,
        /// not the step since the previous call.
        /// </summary>
        public void SwipingUnit(SwipeMovement swipeMov) { Swiping.Add(swipeMov.Delta); }
        public void EndSwipeUnit() { Ends++; }
    }

    static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Empty generator data is set right after the component is added, before the tests call Init.
    /// </summary>
    static T Puzzle<T>(GameObject root) where T : MonoBehaviour, IPuzzleGenerator
    {
        var puzzle = root.AddComponent<T>();
        puzzle.SetPuzzleGeneratorData(new PuzzleGeneratorData());
        return puzzle;
    }

    [Fact]
    public void TapAdvancesNumberLockOnceAndDragDoesNot()
    {
        TestGame.Fresh();
        var root = Go("lock");
        var puzzle = Puzzle<PuzzleNumberLock>(root);
        var unit = Go("digit", root.transform).AddComponent<NumberLockUnit>();
        unit.m_maxNumber = 9;
        unit.m_text = unit.gameObject.AddComponent<Text>();
        puzzle.m_units.Add(unit);
        puzzle.Init(null);
        // One tap must move the digit to 1; the 40-unit drag must leave it there.
        PointerInput.Tap(unit.gameObject);
        Assert.Equal("1", unit.m_text.text);
        PointerInput.Drag(unit.gameObject, Vector2.zero, new Vector2(40, 0));
        Assert.Equal("1", unit.m_text.text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SwipeRightReachesSlideBlockProcessor()
    {
        TestGame.Fresh();
        var go = Go("tile");
        go.AddComponent<Image>();
        var recorder = new SlideRecorder();
        go.AddComponent<SlideBlocksUnit>().Setup(recorder, 0, 0);
        // Splitting the 100-unit drag into four steps gives offsets 25, 50, 75 and 100; a purely
        // rightward drag must read as Horizontal 1, Vertical 0, AxisIndex 0.
        PointerInput.Drag(go, Vector2.zero, new Vector2(100, 0), 4);
        Assert.Equal(new[] { 1, 0, 0 }, new[] { recorder.Start.Horizontal, recorder.Start.Vertical, recorder.Start.AxisIndex });
        Assert.Equal(new[] { 25f, 50f, 75f, 100f }, recorder.Swiping.ConvertAll(d => d.x));
        Assert.All(recorder.Swiping, d => Assert.Equal(0f, d.y));
        Assert.Equal(1, recorder.Ends);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void JigsawPieceDragsAlongItsAxisSnapsAndThenStaysLocked()
    {
        TestGame.Fresh();
        var root = Go("jigsaw");
        var puzzle = Puzzle<PuzzleJigsaw>(root);
        var piece = Go("piece", root.transform);
        // The horizontal axis means only the x part of a drag moves the piece.
        piece.AddComponent<DraggableObject>().m_dragAxis = DragAxis.Horizontal;
        var unit = piece.AddComponent<JigsawUnit>();
        unit.m_correctPoses.Add(new Vector2(100, 0));
        puzzle.Init(null);
        var rect = (RectTransform)piece.transform;
        // With both axes the drop at (100, 40) would miss the target and return to the start.
        PointerInput.Drag(piece, Vector2.zero, new Vector2(100, 40), 4);
        // Only x applies, so the drop lands at (100,0), exactly the single correct pose, and the
        // piece stays there solved.
        Assert.Equal(new Vector2(100, 0), rect.anchoredPosition);
        Assert.True(unit.HasSolved());
        // Once solved, a further drag to 300 must neither move the piece nor leave a drag in
        // progress.
        PointerInput.Drag(piece, new Vector2(100, 0), new Vector2(300, 0), 4);
        Assert.Equal(new Vector2(100, 0), rect.anchoredPosition);
        Assert.False(piece.GetComponent<DraggableObject>().IsDragging);
        Assert.Empty(EngineLoop.Errors);
    }
}
