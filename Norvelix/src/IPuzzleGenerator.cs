/*
 * Puzzle generator contract: get and set data, init with a PuzzleEntity, update and busy checks.
 */
namespace Norvelix
{
    public interface IPuzzleGenerator
    {
        PuzzleGeneratorData GetPuzzleGeneratorData();

        void SetPuzzleGeneratorData(PuzzleGeneratorData data);

        void Init(PuzzleEntity puzzleEntity);

        void OnDoneInitAll();

        void UpdatePuzzleGenerator();

        bool IsBusy();
    }
}
