using System;

namespace Norvelix
{
    /// <summary>
    /// One music track of a level: clip name, times to play it (-1 for ever), and its fade in.
    /// </summary>
    [Serializable]
    public class BgmLevelData
    {
        public string m_clipName;
        public int m_loopCount;
        public bool m_isFade;
        public float m_fadeTime;

        public BgmLevelData(string clipName, int loopCount, bool isFade, float fadeTime)
        {
            m_clipName = clipName;
            m_loopCount = loopCount;
            m_isFade = isFade;
            m_fadeTime = fadeTime;
        }
    }
}
