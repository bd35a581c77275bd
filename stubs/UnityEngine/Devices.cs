// Stand-in for the Unity engine (UnityEngine): AudioSource, ParticleSystem, Animator and Camera as state holders
// whose playing state follows Time.time (with 1 ms slack for the float sum of frame times).
using System;

namespace UnityEngine
{
    // Plays for its clip's length; disabling the source or its object stops it, as in Unity.
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_start;

        public bool isPlaying { get { return m_playing && clip != null && (loop || Time.time - m_start + 1e-3f < clip.length); } }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_playing = true;
            m_start = Time.time;
        }
        public void Stop() { m_playing = false; }

        // Play on awake, as Unity's default.
        void OnEnable() { if (clip != null) Play(); }
        void OnDisable() { Stop(); }
    }

    // Alive (and playing) for one second from when its object becomes active (Unity's default duration and play on awake);
    // IsAlive also counts the systems below it.
    public class ParticleSystem : MonoBehaviour
    {
        public struct EmissionModule
        {
            internal ParticleSystem m_ps;
            public bool enabled { get { return m_ps.m_emission; } set { m_ps.m_emission = value; } }
        }

        [SerializeField] internal bool m_emission = true;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_start;

        public EmissionModule emission { get { return new EmissionModule { m_ps = this }; } }
        public bool isPlaying { get { return m_playing && Time.time - m_start + 1e-3f < 1f; } }

        public bool IsAlive() { return Array.Exists(GetComponentsInChildren<ParticleSystem>(true), p => p.isPlaying); }

        void OnEnable() { if (!isPlaying) { m_playing = true; m_start = Time.time; } }
        void OnDisable() { m_playing = false; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public float normalizedTime;
        public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
    }

    // SetTrigger makes the state of that name current; each state lasts one second (normalizedTime 0..1).
    public class Animator : Behaviour
    {
        [NonSerialized] string m_state = "";
        [NonSerialized] float m_start;

        public void SetTrigger(string name) { m_state = name; m_start = Time.time; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_name = m_state, normalizedTime = Time.time - m_start + 1e-3f };
        }
    }

    public class Camera : Behaviour { }
}
