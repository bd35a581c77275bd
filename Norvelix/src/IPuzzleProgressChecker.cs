/*
 * Progress tracking contracts: listeners receive the maximum stage and tries once, then progress
 * events. A checker moves to the next stage or resets stage and segment through the three flags of
 * CheckSegment, and it reports the current stage and the tries left.
 */
namespace Norvelix
{
    public interface IPuzzleProgressListener
    {
        void OnInitProgress(int maxStage, int maxTries);

        void OnProgress(PuzzleProgressEvent progressEv);
    }

    public interface IPuzzleProgressChecker
    {
        void AddProgressListener(IPuzzleProgressListener listener);

        void CheckSegment(
            bool shouldNext,
            bool shoudResetStage,
            bool shouldResetSegment);

        int GetCurStage();
        int GetTriesLeft();

        void ResetStage(bool shouldResetStage);
    }
}
