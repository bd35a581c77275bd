/*
 * Slide-block processor: set up per entity, then a swipe start with a unit, swiping, and an end.
 */
namespace Norvelix
{
    public interface ISlideBlocksProcessor
    {
        void Setup(PuzzleEntity puzzleEnt);

        void StartSwipeUnit(SwipeMovement swipeMov, ISlideBlocksUnit unit);

        void SwipingUnit(SwipeMovement swipeMov);

        void EndSwipeUnit();
    }
}
