/*
 * Listener told when a bead is added, together with its movement.
 */
namespace Norvelix
{
    public interface IBeadContainerListener<T>
    {
        void OnAdd(T bead, BeadMovement movement);
    }
}
