/*
 * Swap puzzle contracts: the generic processor adds Process on top of the non-generic Setup, so
 * callers holding ISwapProcessor can set up any variant. FuseWire is one
 * ICommonSwapProcessorListener.
 */
namespace Norvelix
{
    public interface ICommonSwapProcessorListener<T>
    {
        void OnObserveSwapTo(T unit1, T unit2, int idx);
    }

    public interface ISwapProcessorListener
    {
        void OnUpdateSwap(System.Collections.Generic.List<SwapCheckerData> swapData);
    }


    public interface ISwapProcessor
    {
        void Setup(IPuzzleChecker puzzleChecker, PuzzleEntity puzzleEntity);
    }

    public interface ISwapProcessor<T> : ISwapProcessor
    {
        bool Process(T unit);
    }
}
