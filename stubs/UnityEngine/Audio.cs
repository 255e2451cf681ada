// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: a source keeps its clip and settings, whether it plays, and its one-shots; a playing source's time advances each frame (by a frame callback) and stops or wraps at the clip's length. Nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        public AudioClip() { m_name = ""; }
        /// <summary>Seconds; settable here (the host may give a clip its length), 1 by default.</summary>
        public float length { get; set; } = 1f;
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public int samples { get { return (int)(length * frequency); } }
        /// <summary>
        /// Always returns true and loads nothing; in Unity it loads the clip's sample data.
        /// </summary>
        public bool LoadAudioData() { return true; }
    }

    public partial class AudioSource : Behaviour
    {
        static readonly List<AudioSource> s_playing = new List<AudioSource>();
        static readonly Action s_tick = Tick;
        double m_startAt = -1;     // scaled time at which a PlayDelayed source starts

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerPause { get; set; }
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        bool m_paused;

        /// <summary>Stub-only: the last clip given to PlayOneShot, its volume scale, and how many one-shots were played.</summary>
        public AudioClip LastOneShot { get; private set; }
        public float LastOneShotScale { get; private set; }
        public int OneShotCount { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            if (!m_paused) time = 0f;
            m_paused = false;
            m_startAt = -1;
            isPlaying = true;
            Hook();
        }
        public void Play(ulong delaySamples) { PlayDelayed(delaySamples / 44100f); }
        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            time = 0f;
            m_paused = false;
            isPlaying = true;
            m_startAt = Time.timeAsDouble + Math.Max(0f, delay);
            Hook();
        }
        public void Stop() { isPlaying = false; m_paused = false; time = 0f; m_startAt = -1; }
        public void Pause() { if (isPlaying) { isPlaying = false; m_paused = true; } }
        public void UnPause() { if (m_paused) { m_paused = false; isPlaying = true; Hook(); } }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            LastOneShot = clip;
            LastOneShotScale = volumeScale;
            OneShotCount++;
        }

        /// <summary>
        /// Plays nothing and creates no object, unlike Unity, which creates a temporary game object
        /// with an AudioSource that plays the clip and is destroyed when the clip ends.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

        void Hook()
        {
            if (!s_playing.Contains(this)) s_playing.Add(this);
            Engine.RemoveFrameCallback(s_tick);
            Engine.AddFrameCallback(s_tick);
        }

        static void Tick()
        {
            foreach (AudioSource s in s_playing.ToArray())
            {
                if (!IsAlive(s) || !s.isPlaying || s.clip == null) { s_playing.Remove(s); if (IsAlive(s) && s.clip == null) s.isPlaying = false; continue; }
                if (AudioListener.pause && !s.ignoreListenerPause) continue;
                if (s.m_startAt >= 0 && Time.timeAsDouble < s.m_startAt) continue;
                // Playback time follows scaled frame time, so Time.timeScale speeds it up or stops
                // it; Unity's audio plays on its own clock regardless of timeScale.
                s.time += Time.deltaTime * Math.Abs(s.pitch);
                float len = s.clip.length;
                if (len > 0f && s.time >= len)
                {
                    if (s.loop) s.time %= len;
                    else { s.Stop(); s_playing.Remove(s); }
                }
            }
        }
    }

    public sealed partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
