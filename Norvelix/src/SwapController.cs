/*
 * Exchanges slot data between two units: the first unit's data is saved before it is overwritten,
 * and that saved copy is then handed to the second unit.
 */
namespace Norvelix
{
    public class SwapController
    {
        public void SetSwap<T>(ISwappablePuzzleUnit<T>  unit1, ISwappablePuzzleUnit<T> unit2)
        {
            var unit1Swap = unit1.GetCurSwap();
            unit1.Swap(unit2.GetCurSwap());
            unit2.Swap(unit1Swap);
        }
    }
}
