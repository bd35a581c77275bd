/*
 * Puzzle checking contracts: a checker is set up with its entity, its generator and a list of
 * solve conditions, and it can take more playability and solve conditions later. It reports
 * whether play is allowed, whether the puzzle is solved, whether it is busy and whether its
 * dependencies are solved; solve conditions can also be forced.
 */
namespace Norvelix
{
    public interface IPuzzlePlayabilityCondition
    {
        bool CanPlayPuzzle();
    }

    public interface IPuzzleSolveCondition
    {
        bool HasSolved();

        void ForceSolve();
    }

    public interface IPuzzleChecker
    {
        void Setup(PuzzleEntity puzzleEntity, IPuzzleGenerator puzzleGenerator, System.Collections.Generic.List<IPuzzleSolveCondition> solveConditions);

        bool CanPlay();

        bool HasSolved();

        bool UpdatePuzzleChecker();

        void AddPlayabilityCondition(IPuzzlePlayabilityCondition playCondition);
        void AddSolveCondition(IPuzzleSolveCondition solveCondition);

        bool IsBusy();    

        bool HasDependenciesSolved();
    }
}
