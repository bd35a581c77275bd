namespace Norvelix
{
    /// <summary>
    /// Sent by a puzzle entity to its observers when one of its generators is solved.
    /// </summary>
    public struct OnSolvedPuzzleGeneratorEvent
    {
        public string m_puzzleGeneratorId;

        public OnSolvedPuzzleGeneratorEvent(string puzzleGeneratorId)
        {
            m_puzzleGeneratorId = puzzleGeneratorId;
        }
    }
}
