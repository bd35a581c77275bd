/*
 * Builds and owns the game's music and sound-effect players. AudioManager creates a BgmManager
 * with per-scene track lists and an SfxManager over a pool of BaseSound sources. It then applies
 * saved volumes once the persisted settings can be fetched. SfxManager loads clips by name from a
 * Resources folder and plays each request on the first inactive pooled source. SfxComponent and
 * SfxToggleController hold SfxData entries and play them through AudioManager.GetSfxManager().
 * When they do, a LoopCount of n ≥ 0 becomes n + 1 and anything below zero becomes -1. InitSystem
 * must run before StartSystem, because StartSystem dereferences both managers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
    public class AudioManager : MonoBehaviour, ISystem
    {
        /// <summary>
        /// Stored in InitSystem and read in StartSystem to fetch the persisters, so StartSystem
        /// depends on InitSystem having run first.
        /// </summary>
        private GameEngine m_gameEngine;
        private GamePersisters m_persisters;
        /// <summary>
        /// Assigned only in StartSystem, so SetSfxVolume and SetBgmVolume require StartSystem to
        /// have run.
        /// </summary>
        private SettingsData m_settingsData;

        public BaseSound m_bgmSource;
        /// <summary>
        /// SfxManager copies this list when InitSfx runs, so sources added to it afterwards never
        /// join the pool.
        /// </summary>
        public List<BaseSound> m_sfxSources = new List<BaseSound>();

        private BgmManager m_bgmManager;
        private SfxManager m_sfxManager;

        public SfxManager GetSfxManager()
        {
            return m_sfxManager;
        }

        public void SetSfxVolume(float vol)
        {
            // Writes into the shared settings object so the value is reapplied by the next
            // StartSystem, then pushes it to every pooled source.
            m_settingsData.FxVolume = vol;
            m_sfxManager.SetFXVolume(vol);
        }

        public void SetBgmVolume(float vol)
        {
            m_settingsData.BgmVolume = vol;
            m_bgmManager.SetBGMVolume(vol);
        }

        #region ISystem
        public BgmManager GetBgmManager()
        {
            return m_bgmManager;
        }

        public void InitSystem(GameEngine gameEngine)
        {
            // Neither manager needs the engine, so both are built before the engine reference is
            // stored.
            InitBgm();
            InitSfx();

            m_gameEngine = gameEngine;
        }

        public void StartSystem()
        {
            // GetSystem returns null if no GamePersisters is registered, and the next line then
            // fails.
            m_persisters = m_gameEngine.GetSystem<GamePersisters>();
            m_settingsData = m_persisters.GetData<SettingsData>();

            // Applies the persisted volumes once, after every system has been initialized by the
            // engine.
            m_bgmManager.SetBGMVolume(m_settingsData.BgmVolume);
            m_sfxManager.SetFXVolume(m_settingsData.FxVolume);
        }

        public void OnChangeScene(int index)
        {
            // The scene's build index is passed straight through, so it is expected to line up
            // with the order of the lists built in InitBgm.
            m_bgmManager.PlayBGMByLevel(index);
        }
        #endregion

        void InitBgm()
        {
            // Outer index is the level, and each inner list holds that level's BgmLevelData
            // entries in order; the credits level has four entries where the others have one.
            List<List<BgmLevelData>> bgmLevels = new List<List<BgmLevelData>>();

            // MAIN MENU
            bgmLevels.Add(new List<BgmLevelData>()
            {
                new BgmLevelData("menu", -1, true, 1.0f),
            });

            // GAMEPLAY
            bgmLevels.Add(new List<BgmLevelData>()
            {
                new BgmLevelData("gameplay", 1, true, 1.0f),
            });

            // CREDITS
            bgmLevels.Add(new List<BgmLevelData>()
            {
                new BgmLevelData("finale_1st", 1, true, 0.02f),
                new BgmLevelData("somber", 1, true, 1.0f),
                new BgmLevelData("finale_2nd", 1, true, 1.0f),
                new BgmLevelData("somber", 1, true, 0.5f),
            });

            // Music uses the single inspector-assigned m_bgmSource, with clips under the
            // "audio/bgm" Resources path.
            m_bgmManager = new BgmManager(
                "audio/bgm",
                m_bgmSource,
                bgmLevels);
        }

        void InitSfx()
        {
            m_sfxManager = new SfxManager(
                "audio/sfx",
                m_sfxSources);
        }

        void Update()
        {
            m_bgmManager.UpdateBgm();
        }
    }

    /// <summary>
    /// Designer-edited description of one effect; the three hidden fields are runtime playback
    /// state driven by SfxComponent.
    /// </summary>
    [Serializable]
    public class SfxData
    {
        public string SfxName;
        public int LoopCount;
        public bool IsFadeOnPlay;
        public float Delay;

        [HideInInspector]
        public float m_counterDelay;
        [HideInInspector]
        public bool m_hasPlayed;
        [HideInInspector]
        public bool m_canPlay;

        /// <summary>
        /// Defaults to no delay and LoopCount 0, which callers convert to a loop count of 1.
        /// </summary>
        public SfxData(string sfxName)
        {
            SfxName = sfxName;
            Delay = 0.0f;
            LoopCount = 0;
            IsFadeOnPlay = false;
        }
    }

    public class SfxComponent : MonoBehaviour
    {
        public List<SfxData> m_sfxData = new List<SfxData>();

        public bool HasStarted { get; private set; }

        private AudioManager m_audioManager;

        public void Setup(AudioManager audioManager)
        {
            m_audioManager = audioManager;
        }

        /// <summary>
        /// Counts down each entry's delay, then fires it once. Example with Delay 0.5 and dt 0.2:
        /// 0.3, 0.1, -0.1, and the fourth Update plays it.
        /// </summary>
        void Update()
        {
            for (int i = 0; i < m_sfxData.Count; ++i)
            {
                if (m_sfxData[i].m_counterDelay > 0.0f)
                {
                    m_sfxData[i].m_counterDelay -= Time.deltaTime;
                }
                else
                {
                    // m_canPlay is set only by Play, so nothing sounds before Play. m_hasPlayed
                    // stops repeats until the next Play.
                    if(m_sfxData[i].m_canPlay && !m_sfxData[i].m_hasPlayed)
                    {
                        m_sfxData[i].m_canPlay = false;
                        m_sfxData[i].m_hasPlayed = true;

                        // Converts LoopCount for the manager: 0 becomes 1, 2 becomes 3, and -1
                        // stays -1.
                        m_audioManager.GetSfxManager().PlaySound(
                                m_sfxData[i].SfxName, 
                                m_sfxData[i].LoopCount > -1 ? m_sfxData[i].LoopCount + 1 : -1, 
                                m_sfxData[i].IsFadeOnPlay);
                    }
                }
            }
        }

        /// <summary>
        /// Calling again restarts every entry's delay and allows it to play once more; Stop does
        /// not clear HasStarted.
        /// </summary>
        public void Play()
        {
            HasStarted = true;
            for (int i = 0; i < m_sfxData.Count; ++i)
            {
                m_sfxData[i].m_counterDelay = m_sfxData[i].Delay;
                m_sfxData[i].m_hasPlayed = false;
                m_sfxData[i].m_canPlay = true;
            }
        }

        /// <summary>
        /// Stops every pooled source holding each entry's clip name, fading when the entry fades on
        /// play; entries still waiting on their delay keep their flags and will still fire.
        /// </summary>
        public void Stop()
        {
            for (int i = 0; i < m_sfxData.Count; ++i)
            {
                m_audioManager.GetSfxManager().StopAudioByName(
                        m_sfxData[i].SfxName,
                        m_sfxData[i].IsFadeOnPlay);
            }
        }

        /// <summary>
        /// Matches by clip name on any pooled source, so a sound with the same name started
        /// elsewhere also counts.
        /// </summary>
        public bool IsPlaying()
        {
            for(int i = 0; i < m_sfxData.Count; ++i)
            {
                if(m_audioManager.GetSfxManager().IsSoundPlaying(m_sfxData[i].SfxName))
                {
                    return true;
                }
            }

            return false;
        }
    }

    public class SfxManager
    {
        /// <summary>
        /// Keyed by clip name; Dictionary.Add throws if two clips in the folder share a name.
        /// </summary>
        private Dictionary<string, AudioClip> m_audioClips = new Dictionary<string, AudioClip>();
        private List<BaseSound> m_soundSources;

        public SfxManager(string path, List<BaseSound> soundSources)
        {
            // Copies the caller's list so later changes to it do not alter the pool.
            m_soundSources = new List<BaseSound>(soundSources);

            AudioClip[] audioClips = Resources.LoadAll<AudioClip>(path);
            for(int i = 0; i < audioClips.Length; ++i)
            {
                m_audioClips.Add(audioClips[i].name, audioClips[i]);
            }

            // disable all  objs
            foreach(var source in m_soundSources)
            {
                // An inactive GameObject marks a free source; GetAvailableSound relies on this
                // flag.
                source.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the first free source and activates it to claim it, or null when every source is
        /// active.
        /// </summary>
        BaseSound GetAvailableSound()
        {
            foreach (var source in m_soundSources)
            {
                if (!source.gameObject.activeSelf)
                {
                    source.gameObject.SetActive(true);
                    return source;
                }
            }

            return null;
        }

        /// <summary>
        /// Unknown clip names and a fully busy pool are ignored without error.
        /// </summary>
        public void PlaySound(string audioClipName, int loopCount = 1, bool isFade = false, Action onStopCallback = null)
        {
            if (m_audioClips.ContainsKey(audioClipName))
            {
                BaseSound validSound = GetAvailableSound();
                if (null != validSound)
                {
                    validSound.PlaySound(m_audioClips[audioClipName], loopCount, isFade, 0.5f, onStopCallback);
                }
            }
        }

        /// <summary>
        /// With shouldBeUnique, the sound is skipped if any source is already playing a clip of
        /// that name.
        /// </summary>
        public void PlaySound(SfxData sfxData, bool shouldBeUnique = false)
        {
            if (shouldBeUnique && IsSoundPlaying(sfxData.SfxName))
            {
                return;
            }

            PlaySound(
                sfxData.SfxName,
                sfxData.LoopCount > -1 ?
                        sfxData.LoopCount + 1 :
                        -1,
                sfxData.IsFadeOnPlay);
        }

        /// <summary>
        /// Applies to every pooled source, active or not, so sources claimed later already carry
        /// the volume.
        /// </summary>
        public void SetFXVolume(float volume)
        {
            foreach (var source in m_soundSources)
            {
                source.SetVolume(volume);
            }
        }

        public void StopAllAudio()
        {
            foreach (var source in m_soundSources)
            {
                source.StopSoundImmediate();
            }
        }

        /// <summary>
        /// Matches on GetAudioName alone, whether or not the source is playing; delay is only used
        /// when fading.
        /// </summary>
        public void StopAudioByName(string audioClipName, bool isFade = false, float delay = 1.0f)
        {
            List<BaseSound> matchingSource = new List<BaseSound>();
            foreach (var source in m_soundSources)
            {
                if (source.GetAudioName() == audioClipName)
                {
                    matchingSource.Add(source);
                }
            }

            foreach (var source in matchingSource)
            {
                BaseSound bSound = source;
                if (isFade)
                {
                    // The callback given with the fade calls StopSoundImmediate on the same
                    // source.
                    bSound.StopFadeSound(
                        delay, 
                        () => { bSound.StopSoundImmediate(); });
                }
                else
                {
                    bSound.StopSoundImmediate();
                }
            }
        }

        /// <summary>
        /// Requires both a playing source and a matching name.
        /// </summary>
        public bool IsSoundPlaying(string audioClipName)
        {
            foreach (var source in m_soundSources)
            {
                if (source.IsPlaying() && source.GetAudioName() == audioClipName)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Pairs an effect with whether ToggleSfx should stop it rather than play it.
    /// </summary>
    [Serializable]
    public class SfxToggleData
    {
        public SfxData m_sfxData;
        public bool m_shouldStop;
    }

    public class SfxToggleController
    {
        private AudioManager m_audioManager;
        private List<SfxToggleData> m_sfxToggleData;

        public SfxToggleController(AudioManager audioManager, List<SfxToggleData> sfxData)
        {
            m_audioManager = audioManager;
            // Copies the list so later edits by the caller do not affect toggling.
            m_sfxToggleData = new List<SfxToggleData>(sfxData);
        }

        public void ToggleSfx()
        {
            for(int i = 0; i < m_sfxToggleData.Count; ++i)
            {
                if(m_sfxToggleData[i].m_shouldStop)
                {
                    // Stops without fading, using the default isFade of false, whatever
                    // IsFadeOnPlay holds.
                    m_audioManager.GetSfxManager().StopAudioByName(
                            m_sfxToggleData[i].m_sfxData.SfxName);
                }
                else
                {
                    m_audioManager.GetSfxManager().PlaySound(
                            m_sfxToggleData[i].m_sfxData.SfxName,
                            m_sfxToggleData[i].m_sfxData.LoopCount > -1 ?
                                    m_sfxToggleData[i].m_sfxData.LoopCount + 1 :
                                    -1,
                            m_sfxToggleData[i].m_sfxData.IsFadeOnPlay);
                }
            }
        }
    }
}
