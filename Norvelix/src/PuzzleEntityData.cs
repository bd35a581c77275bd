using System;
using System.Collections.Generic;

namespace Norvelix
{
    /// <summary>
    /// Saved state of one puzzle entity of a scene: its prefab and the data of its generators.
    /// </summary>
    [Serializable]
    public class PuzzleEntityData
    {
        public string m_id;
        public string m_prefabName;
        public bool m_hasSolved;
        public bool m_isAlwaysAccessible;
        public List<PuzzleGeneratorData> m_puzzleDatas = new List<PuzzleGeneratorData>();
    }
}
