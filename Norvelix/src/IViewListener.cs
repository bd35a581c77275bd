/*
 * Listener for view appear and disappear phases, as LALogo and LAMenu implement.
 */
namespace Norvelix
{
    public interface IViewListener
    {
        void OnDidAppear();
        void OnWillAppear();
        void OnDidDisappear();
        void OnWillDisappear();
    }
}
