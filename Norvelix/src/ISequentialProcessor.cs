/*
 * Sequence puzzle contracts: a processor takes units identified by an index and returns a bool.
 * Multi-sequential listeners get the maximum tries and stage in OnInit, then the current tries,
 * stage and event in OnPostProcess.
 */
using UnityEngine;

namespace Norvelix
{
    public interface IMultiSequentialListener
    {
        void OnInit(uint maxTries, int maxStage);

        void OnPostProcess(
            uint curTries,
            int curStage,
            SequentialProcessorEvent  seqEvent);
    }

    public interface ISequentialProcessorListener
    {
        void OnProcessSequential(SequentialProcessorEvent  ev);
    }

    public interface ISequentialProcessor
    {
        bool Process(ISequencePuzzleUnit unit);
    }

    public interface ISequencePuzzleUnit
    {
        int GetIndex();
    }
}
