/*
 * Serializable list of puzzle entity data entries.
 */
using System;
using System.Collections.Generic;

namespace Norvelix
{
    [Serializable]
    public struct PuzzleObjectData
    {
        public List<PuzzleEntityData> m_puzzlePrefabs;
    }
}
