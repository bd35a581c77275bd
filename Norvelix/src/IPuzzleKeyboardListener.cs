/*
 * Receives the current key string to show.
 */
namespace Norvelix
{
    public interface IPuzzleKeyboardListener
    {
        void ShowCurKeys(string curKeys);
    }
}
