// Stand-in for the Unity engine (UnityEngine): AudioSource, ParticleSystem, Animator and Camera as state holders
// whose playing state follows Time.time (with 1 ms slack for the float sum of frame times).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Plays for its clip's length (over pitch); disabling the source or its object stops it, as in Unity.
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_start, m_pausedAt = -1f, m_oneShotEnd;

        float Elapsed { get { return ((m_pausedAt >= 0f ? m_pausedAt : Time.time) - m_start) * pitch; } }
        bool ClipPlaying { get { return m_playing && clip != null && (loop || Elapsed + 1e-3f < clip.length); } }

        public bool isPlaying { get { return ClipPlaying && m_pausedAt < 0f || Time.time + 1e-3f < m_oneShotEnd; } }
        public float time { get { return !ClipPlaying ? 0f : loop && clip.length > 0f ? Elapsed % clip.length : Elapsed; } }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_playing = true;
            m_pausedAt = -1f;
            m_start = Time.time;
        }
        public void Stop() { m_playing = false; m_pausedAt = -1f; m_oneShotEnd = 0f; }
        public void Pause() { if (m_playing && m_pausedAt < 0f) m_pausedAt = Time.time; }
        public void UnPause() { if (m_pausedAt >= 0f) { m_start += Time.time - m_pausedAt; m_pausedAt = -1f; } }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c != null && isActiveAndEnabled) m_oneShotEnd = Mathf.Max(m_oneShotEnd, Time.time + c.length / pitch);
        }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }

    // Alive (and playing) from Play for main.duration seconds, or until Stop when main.loop; plays when its object
    // becomes active if main.playOnAwake.
    public class ParticleSystem : MonoBehaviour
    {
        public struct EmissionModule
        {
            internal ParticleSystem m_ps;
            public bool enabled { get { return m_ps.m_emission; } set { m_ps.m_emission = value; } }
        }
        public struct MainModule
        {
            internal ParticleSystem m_ps;
            public float duration { get { return m_ps.m_duration; } set { m_ps.m_duration = value; } }
            public bool loop { get { return m_ps.m_loop; } set { m_ps.m_loop = value; } }
            public bool playOnAwake { get { return m_ps.m_playOnAwake; } set { m_ps.m_playOnAwake = value; } }
        }

        [SerializeField] internal bool m_emission = true, m_loop, m_playOnAwake = true;
        [SerializeField] internal float m_duration = 1f;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_start;

        public EmissionModule emission { get { return new EmissionModule { m_ps = this }; } }
        public MainModule main { get { return new MainModule { m_ps = this }; } }
        bool Alive { get { return m_playing && (m_loop || Time.time - m_start + 1e-3f < m_duration); } }
        public bool isPlaying { get { return Alive; } }

        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return Array.Exists(Family(withChildren), p => p.Alive); }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
                if (!p.Alive) { p.m_playing = true; p.m_start = Time.time; }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.m_playing = false; }

        ParticleSystem[] Family(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        void OnEnable() { if (m_playOnAwake) Play(false); }
        void OnDisable() { m_playing = false; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public float normalizedTime;
        public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
    }

    // SetTrigger or Play makes the state of that name current; each state lasts one second (normalizedTime 0..1).
    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] string m_state = "";
        [NonSerialized] float m_start;
        [NonSerialized] Dictionary<string, object> m_params = new Dictionary<string, object>();

        public void SetTrigger(string name) { Play(name); }
        public void ResetTrigger(string name) { }
        public void Play(string stateName) { m_state = stateName; m_start = Time.time; }
        public void SetBool(string name, bool value) { m_params[name] = value; }
        public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int value) { m_params[name] = value; }
        public void SetFloat(string name, float value) { m_params[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_name = m_state, normalizedTime = (Time.time - m_start + 1e-3f) * speed };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }
}
