/*
 * Receives the new and the previous rotation of a rotate swipe.
 */
namespace Norvelix
{
    public interface IRotateSwipeListener
    {
        void OnRotateSwipe(float rotation, float prevRotation);
    }
}
