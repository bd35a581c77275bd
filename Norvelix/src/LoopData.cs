using System;
using DG.Tweening;

namespace Norvelix
{
    /// <summary>
    /// How often a tween plays; a count of 0 or 1 plays it once, -1 forever.
    /// </summary>
    [Serializable]
    public struct LoopData
    {
        public int m_loopCount;
        public LoopType m_loopType;

        public LoopData(int loopCount)
        {
            m_loopCount = loopCount;
            m_loopType = LoopType.Restart;
        }
    }
}
