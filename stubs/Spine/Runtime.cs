// Stand-in for the Spine runtime (namespace Spine): AnimationState with tracks and TrackEntry (track time runs by Update, Complete fires after the clip length), Skeleton and Skin (keep the skin set), Animation, AtlasPage. Nothing is posed or drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; private set; }
        /// <summary>Length in seconds (stand-in: from SkeletonDataAsset's stub-only durations).</summary>
        public float Duration { get; set; }
        public override string ToString() { return Name; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }
        /// <summary>Stub-only: how many times the pose was reset to the setup pose.</summary>
        public int SetupPoseCount { get; private set; }

        /// <summary>
        /// Any name makes a new skin and null or empty clears it; Spine throws when the skeleton
        /// data has no skin of that name.
        /// </summary>
        public void SetSkin(string skinName) { Skin = string.IsNullOrEmpty(skinName) ? null : new Skin(skinName); }
        public void SetSkin(Skin newSkin) { Skin = newSkin; }
        /// <summary>
        /// Only counts calls; Spine resets bones and slots to the setup pose.
        /// </summary>
        public void SetToSetupPose() { SetupPoseCount++; }
    }

    public class AtlasPage
    {
        public string name;
        public int width, height;
        public TextureWrap uWrap, vWrap;
        public object rendererObject;
    }

    public class TrackEntry
    {
        internal AnimationState m_state;
        internal TrackEntry m_next;
        internal bool m_startCalled, m_ended;
        internal int m_completions;

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float AnimationStart { get; set; }
        public float AnimationEnd { get; set; }
        public TrackEntry Next { get { return m_next; } }
        /// <summary>True once the track time reached the animation end (a looped entry: after its first pass).</summary>
        public bool IsComplete { get { return TrackTime >= AnimationEnd - AnimationStart; } }

        public event AnimationState.TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;

        internal void OnStart() { Call(Start); }
        internal void OnInterrupt() { Call(Interrupt); }
        internal void OnEnd() { Call(End); Call(Dispose); }
        internal void OnComplete() { Call(Complete); }

        void Call(AnimationState.TrackEntryDelegate d)
        {
            if (d == null) return;
            // Handler exceptions are logged here; Spine lets them propagate.
            try { d(this); } catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly Func<string, float> m_duration;
        readonly List<TrackEntry> m_tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;

        public float TimeScale { get; set; } = 1f;

        /// <summary>duration gives an animation's length by name.</summary>
        public AnimationState(Func<string, float> duration) { m_duration = duration ?? (n => 1f); }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry current = GetCurrent(trackIndex);
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            // No mix here: the old entry ends at once, where Spine keeps mixing from it until the
            // mix is done, and queued entries get End as well as Dispose, where Spine raises only
            // Dispose.
            if (current != null)
            {
                // queued entries after the current one are dropped, the current one is interrupted and ended
                for (TrackEntry q = current.m_next; q != null; q = q.m_next) q.OnEnd();
                current.m_next = null;
                current.OnInterrupt(); Interrupt?.Invoke(current);
                EndEntry(current);
            }
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = SetAnimation(trackIndex, animationName, loop);
                first.Delay = Math.Max(0f, delay);
                first.TrackTime = -first.Delay;
                return first;
            }
            while (last.m_next != null) last = last.m_next;
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            if (delay <= 0f) delay = Math.Max(0f, (last.AnimationEnd - last.AnimationStart) + delay);
            entry.Delay = delay;
            last.m_next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < m_tracks.Count ? m_tracks[trackIndex] : null;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < m_tracks.Count; i++) ClearTrack(i);
            m_tracks.Clear();
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            for (TrackEntry q = current.m_next; q != null; q = q.m_next) q.OnEnd();
            current.m_next = null;
            m_tracks[trackIndex] = null;
            EndEntry(current);
        }

        /// <summary>Advances every track: Complete at each end of the animation (each loop), queued entries start after their delay.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < m_tracks.Count; i++)
            {
                TrackEntry e = m_tracks[i];
                if (e == null) continue;
                float before = e.TrackTime;
                e.TrackTime += delta * e.TimeScale;
                // Start waits for the first Update with a non-negative track time and Complete
                // follows below in Update; Spine raises Start when the entry becomes current and
                // Complete while applying.
                if (!e.m_startCalled && e.TrackTime >= 0f) { e.m_startCalled = true; e.OnStart(); Start?.Invoke(e); }
                if (m_tracks[i] != e) continue;
                float length = e.AnimationEnd - e.AnimationStart;
                int completions = length <= 0f ? (e.TrackTime >= 0f ? 1 : 0)
                    : e.TrackTime < length - 1e-5f ? 0
                    : e.Loop ? (int)Math.Floor(e.TrackTime / length + 1e-5f) : 1;
                while (e.m_completions < completions && m_tracks[i] == e)
                {
                    e.m_completions++;
                    e.OnComplete();
                    Complete?.Invoke(e);
                    if (!e.Loop) break;
                }
                if (m_tracks[i] != e) continue;
                TrackEntry next = e.m_next;
                if (next != null && e.TrackTime >= next.Delay)
                {
                    float over = e.TrackTime - next.Delay;
                    e.m_next = null;
                    EndEntry(e);
                    next.TrackTime = over;
                    SetCurrent(i, next);
                    next.m_startCalled = true;
                    next.OnStart(); Start?.Invoke(next);
                }
            }
        }

        TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            // Any name gets an entry; Spine throws when the skeleton data has no animation of that
            // name.
            float duration = Math.Max(0f, m_duration(animationName));
            return new TrackEntry
            {
                m_state = this,
                Animation = new Animation(animationName, duration),
                TrackIndex = trackIndex,
                Loop = loop,
                AnimationStart = 0f,
                AnimationEnd = duration
            };
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (m_tracks.Count <= trackIndex) m_tracks.Add(null);
            m_tracks[trackIndex] = entry;
        }

        void EndEntry(TrackEntry e)
        {
            if (e.m_ended) return;
            e.m_ended = true;
            e.OnEnd();
            End?.Invoke(e);
            Dispose?.Invoke(e);
        }
    }
}
