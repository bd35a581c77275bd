namespace Norvelix
{
    /// <summary>
    /// Sent by a puzzle entity to its observers before it is shown (IsShow true) or hidden.
    /// </summary>
    public struct WillShowPuzzleEntityEvent
    {
        public bool IsShow;

        public WillShowPuzzleEntityEvent(bool isShow)
        {
            IsShow = isShow;
        }
    }
}
