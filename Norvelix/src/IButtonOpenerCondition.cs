/*
 * Condition that a button opener checks before allowing a tap.
 */
namespace Norvelix
{
    public interface IButtonOpenerCondition
    {
        bool CanTap();
    }
}
