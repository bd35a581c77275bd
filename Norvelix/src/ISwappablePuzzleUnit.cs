/*
 * Unit holding a current swap value of type T that can be swapped.
 */
namespace Norvelix
{
    public interface ISwappablePuzzleUnit<T>
    {
        T GetCurSwap();

        void Swap(T t);
    }
}
