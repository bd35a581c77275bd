/*
 * Rotational processor set up with checkers and an entity, then fed per-unit rotation deltas and
 * an end-rotate call.
 */
namespace Norvelix
{
    public interface IRotationalProcessor
    {
        void Setup(IPuzzleChecker puzzleChecker, IPuzzleProgressChecker progressChecker, PuzzleEntity puzzleEntity);

        void ProcessRotating(RotateOnSwipeUnit unit, float deltaRotation);

        void ProcessEndRotate(RotateOnSwipeUnit unit);
    }
}
