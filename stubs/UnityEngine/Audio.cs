// Stand-in for UnityEngine's audio: AudioClip (a length), AudioSource (play state timed against the clip's length on
// unscaled time) and AudioListener. No sound is made.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Length in seconds; a blank placeholder clip lasts 1 s.</summary>
        [SerializeField] float m_Length = 1f;
        public float length => m_Length;
        public int frequency => 44100;
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;

        bool playing;
        bool paused;
        float startedAt;   // unscaled time the current play began (already shifted by any pause)
        float pausedAt;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }

        float Now => paused ? pausedAt : Time.unscaledTime;
        float ClipSeconds => m_Clip != null ? m_Clip.length / Math.Max(Math.Abs(m_Pitch), 1e-6f) : 0f;

        /// <summary>True from Play until the clip has run its length (forever when looping); false while paused.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || paused || m_Clip == null) return false;
                if (m_Loop) return true;
                if (Time.unscaledTime - startedAt < ClipSeconds) return true;
                playing = false;
                return false;
            }
        }

        /// <summary>Playback position in seconds within the clip.</summary>
        public float time
        {
            get
            {
                if (!playing || m_Clip == null) return 0f;
                float t = (Now - startedAt) * Math.Abs(m_Pitch);
                return m_Loop && m_Clip.length > 0f ? t % m_Clip.length : Math.Min(t, m_Clip.length);
            }
            set
            {
                float t = Math.Max(0f, value) / Math.Max(Math.Abs(m_Pitch), 1e-6f);
                startedAt = Now - t;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) { Play(); startedAt += delay; }
        public void Stop() { playing = false; paused = false; }
        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pausedAt = Time.unscaledTime;
        }
        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt += Time.unscaledTime - pausedAt;
        }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        /// <summary>Unity makes a temporary object that plays the clip once; with no sound, nothing is kept.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

        void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null) Play();
        }
        void OnDisable() => Stop();
    }

    public sealed class AudioListener : Behaviour
    {
        static float _volume = 1f;
        public static float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public static bool pause { get; set; }
    }
}
