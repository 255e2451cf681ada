// Stand-in for UnityEngine.ParticleSystem: keeps its settings, whether it plays, and the particles emitted (each lives its start lifetime, counted down by a frame callback; a non-looping system stops after its duration). Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        static readonly List<ParticleSystem> s_active = new List<ParticleSystem>();
        static readonly Action s_tick = Tick;

        List<float> m_lives = new List<float>();

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float size { get; set; }
            public float startSize { get { return size; } set { size = value; } }
            public Color32 color { get; set; }
            public Color32 startColor { get { return color; } set { color = value; } }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
            public float lifetime { get { return remainingLifetime; } set { remainingLifetime = value; } }
            public float rotation { get; set; }
            public uint randomSeed { get; set; }
        }

        // the legacy (Unity 5) settings the game reads
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startDelay { get; set; }
        public float startRotation { get; set; }
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public float emissionRate { get; set; } = 10f;
        public int maxParticles { get; set; } = 1000;
        public float gravityModifier { get; set; }

        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public bool isEmitting { get { return isPlaying; } }
        public bool IsAlive() { return isPlaying || m_lives.Count > 0; }
        /// <summary>
        /// Children are ignored here. Unity's default also counts the particles of child systems.
        /// </summary>
        public bool IsAlive(bool withChildren) { return IsAlive(); }
        public float time { get; set; }
        public int particleCount { get { return m_lives.Count; } }
        /// <summary>Stub-only: how many particles were emitted in all (a dump or test can check it).</summary>
        public int EmittedCount { get; private set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            if (!isPaused) time = 0f;
            isPlaying = true;
            isPaused = false;
            Hook();
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; isPaused = false; time = 0f; }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { m_lives.Clear(); }
        public void Simulate(float t) { Advance(t); }

        public void Emit(int count)
        {
            for (int i = 0; i < count && m_lives.Count < Math.Max(1, maxParticles); i++) m_lives.Add(startLifetime);
            EmittedCount += Math.Max(0, count);
            Hook();
        }
        public void Emit(Particle particle)
        {
            m_lives.Add(particle.remainingLifetime > 0f ? particle.remainingLifetime : particle.startLifetime);
            EmittedCount++;
            Hook();
        }

        void Hook()
        {
            if (!s_active.Contains(this)) s_active.Add(this);
            Engine.RemoveFrameCallback(s_tick);
            Engine.AddFrameCallback(s_tick);
        }

        /// <summary>
        /// Only particles already emitted age here. Nothing is emitted by emissionRate, and
        /// startSpeed and gravity move nothing. Emit is the only way to add particles, unlike
        /// Unity, where a playing system keeps emitting.
        /// </summary>
        void Advance(float dt)
        {
            for (int i = m_lives.Count - 1; i >= 0; i--)
            {
                m_lives[i] -= dt;
                if (m_lives[i] <= 0f) m_lives.RemoveAt(i);
            }
            if (!isPlaying) return;
            time += dt;
            if (time >= duration)
            {
                if (loop) time = duration > 0f ? time % duration : 0f;
                else { isPlaying = false; time = 0f; }
            }
        }

        static void Tick()
        {
            foreach (ParticleSystem p in s_active.ToArray())
            {
                if (!Object.IsAlive(p)) { s_active.Remove(p); continue; }
                if (p.gameObject == null || !p.gameObject.activeInHierarchy) continue;
                p.Advance(Time.deltaTime * p.playbackSpeed);
                if (!p.IsAlive()) s_active.Remove(p);
            }
        }
    }
}
