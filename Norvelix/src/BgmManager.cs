using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    /// <summary>
    /// Plays the music list of a level (scene build index) in order on one source. An index with no
    /// list leaves the music as it is.
    /// </summary>
    public class BgmManager
    {
        private Dictionary<string, AudioClip> m_audioClips = new Dictionary<string, AudioClip>();
        private BaseSound m_source;
        private List<List<BgmLevelData>> m_levels;

        private List<BgmLevelData> m_curLevel;
        private int m_curTrack;

        public BgmManager(string resourcesPath, BaseSound source, List<List<BgmLevelData>> levels)
        {
            m_source = source;
            m_levels = levels;

            AudioClip[] audioClips = Resources.LoadAll<AudioClip>(resourcesPath);
            for (int i = 0; i < audioClips.Length; ++i)
            {
                m_audioClips.Add(audioClips[i].name, audioClips[i]);
            }
        }

        public void SetBGMVolume(float volume)
        {
            m_source.SetVolume(volume);
        }

        public void PlayBGMByLevel(int level)
        {
            if (level < 0 || level >= m_levels.Count)
            {
                return;
            }

            m_curLevel = m_levels[level];
            PlayTrack(0);
        }

        void PlayTrack(int track)
        {
            m_curTrack = track;
            if (m_curTrack >= m_curLevel.Count)
            {
                // The list has ended.
                m_curLevel = null;
                return;
            }

            BgmLevelData data = m_curLevel[m_curTrack];
            m_source.PlaySound(m_audioClips[data.m_clipName], data.m_loopCount, data.m_isFade, data.m_fadeTime, null);
        }

        /// <summary>
        /// The source goes inactive once a track has played all its loops; then the next one starts.
        /// </summary>
        public void UpdateBgm()
        {
            if (m_curLevel != null && !m_source.gameObject.activeSelf)
            {
                PlayTrack(m_curTrack + 1);
            }
        }
    }
}
