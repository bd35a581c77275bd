/*
 * Puzzle controller contract, implemented by LAPuzzleParent: switching entities, solved queries
 * and notices, and scene changes.
 */
namespace Norvelix
{
    public interface IPuzzleController
    {
        bool SwitchPuzzleEntity(string id);

        void CheckAllPuzzleSolved(string puzzleId);

        bool HasPuzzleSolved(string puzzleId);
        
        bool HasAllPuzzleSolved();

        bool SetNextScene(string sceneId);

        void NotifyOtherPuzzleGenHasSolved(string puzzleId, string puzzleGeneratorId);
    }
}
