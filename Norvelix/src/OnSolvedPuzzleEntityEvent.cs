namespace Norvelix
{
    /// <summary>
    /// Sent to the observers of every puzzle entity of the scene when the entity m_puzzleId is solved.
    /// </summary>
    public struct OnSolvedPuzzleEntityEvent
    {
        public string m_puzzleId;

        public OnSolvedPuzzleEntityEvent(string puzzleId)
        {
            m_puzzleId = puzzleId;
        }
    }
}
