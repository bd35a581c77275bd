/*
 * Controller that processes the four view appear and disappear phases.
 */
namespace Norvelix
{
    public interface IViewController
    {
        void ProcessDidAppear();
        void ProcessWillAppear();
        void ProcessDidDisappear();
        void ProcessWillDisappear();
    }
}
