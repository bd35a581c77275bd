namespace Norvelix
{
    /// <summary>
    /// Sent to the observers of the other puzzle entities when generator m_puzzleGeneratorId of the
    /// entity m_puzzleId is solved.
    /// </summary>
    public struct OnSolvedOtherPuzzleGeneratorEvent
    {
        public string m_puzzleId;
        public string m_puzzleGeneratorId;

        public OnSolvedOtherPuzzleGeneratorEvent(string puzzleId, string puzzleGeneratorId)
        {
            m_puzzleId = puzzleId;
            m_puzzleGeneratorId = puzzleGeneratorId;
        }
    }
}
