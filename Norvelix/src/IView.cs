/*
 * View with appear and disappear hooks, a showing query and a show setter.
 */
namespace Norvelix
{
    public interface IView
    {
        void OnDidAppear();
        void OnWillAppear();
        void OnDidDisappear();
        void OnWillDisappear();

        bool IsShowing();

        void SetShow(bool flag);
    }
}
