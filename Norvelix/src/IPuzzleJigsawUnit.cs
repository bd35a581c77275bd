/*
 * Jigsaw unit set up with its PuzzleJigsaw and a flag for locking on headstart.
 */
namespace Norvelix
{
    public interface IPuzzleJigsawUnit
    {
        void Setup(PuzzleJigsaw processor, bool shouldLockIfHeadstart);
    }
}
