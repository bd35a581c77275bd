using System;

namespace Norvelix
{
    /// <summary>
    /// Saved state of one puzzle generator, matched to its generator by m_id.
    /// </summary>
    [Serializable]
    public class PuzzleGeneratorData
    {
        public string m_id;
        public bool m_hasSolved;
    }
}
