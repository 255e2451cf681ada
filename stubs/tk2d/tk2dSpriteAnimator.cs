// Stand-in for tk2d's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimation, tk2dSpriteAnimationClip, tk2dSpriteAnimationFrame): clips keep their name, fps, frames and wrap mode; the animator runs clip time in its LateUpdate on the player loop and calls AnimationCompleted when a one-shot clip ends. A clip name the library lacks is added with default frames and fps.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
    // Object-typed so that scene blanks leave it empty.
    [SerializeField] UnityEngine.Object _spriteCollection;
    public int spriteId;
    public bool triggerEvent;
    public string eventInfo = "";
    public int eventInt;
    public float eventFloat;

    public tk2dSpriteCollectionData spriteCollection
    {
        get { return _spriteCollection as tk2dSpriteCollectionData; }
        set { _spriteCollection = value; }
    }
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, LoopSection, Once, PingPong, RandomFrame, RandomLoop, Single }

    public string name = "";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30f;
    public int loopStart;
    public WrapMode wrapMode = WrapMode.Once;

    public tk2dSpriteAnimationClip() { }

    /// <summary>Stub-only: a clip of frameCount frames without sprites.</summary>
    public tk2dSpriteAnimationClip(string name, int frameCount, float fps, WrapMode wrapMode)
    {
        this.name = name;
        this.fps = fps;
        this.wrapMode = wrapMode;
        frames = new tk2dSpriteAnimationFrame[Math.Max(0, frameCount)];
        for (int i = 0; i < frames.Length; i++) frames[i] = new tk2dSpriteAnimationFrame();
    }

    public bool Empty { get { return string.IsNullOrEmpty(name) || frames == null || frames.Length == 0; } }

    /// <summary>Stub-only: frames / fps, the length of one pass in seconds.</summary>
    public float Duration { get { return fps <= 0f || frames == null ? 0f : frames.Length / fps; } }

    public tk2dSpriteAnimationFrame GetFrame(int frame) { return frames[frame]; }
}

public class tk2dSpriteAnimation : MonoBehaviour
{
    /// <summary>Stub-only: what a clip that nobody defined gets when it is first played (0.5 s, once).</summary>
    public static int DefaultFrameCount = 15;
    public static float DefaultFps = 30f;
    public static tk2dSpriteAnimationClip.WrapMode DefaultWrapMode = tk2dSpriteAnimationClip.WrapMode.Once;

    static tk2dSpriteAnimation s_default;

    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    /// <summary>Stub-only: the library that animators without one use (an asset, not in any scene).</summary>
    public static tk2dSpriteAnimation Default
    {
        get
        {
            if (!s_default)
            {
                Engine.s_assetDepth++;
                try { s_default = new GameObject("tk2d default animation").AddComponent<tk2dSpriteAnimation>(); }
                finally { Engine.s_assetDepth--; }
            }
            return s_default;
        }
    }

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        int id = GetClipIdByName(name);
        return id < 0 ? null : clips[id];
    }

    public int GetClipIdByName(string name)
    {
        if (clips == null || name == null) return -1;
        for (int i = 0; i < clips.Length; i++)
            if (clips[i] != null && clips[i].name == name) return i;
        return -1;
    }

    public tk2dSpriteAnimationClip GetClipById(int id)
    {
        return clips == null || id < 0 || id >= clips.Length ? null : clips[id];
    }

    /// <summary>Stub-only: adds (or replaces) a clip by name.</summary>
    public tk2dSpriteAnimationClip AddClip(tk2dSpriteAnimationClip clip)
    {
        var list = new List<tk2dSpriteAnimationClip>(clips ?? new tk2dSpriteAnimationClip[0]);
        int id = GetClipIdByName(clip.name);
        if (id >= 0) list[id] = clip; else list.Add(clip);
        clips = list.ToArray();
        return clip;
    }

    /// <summary>Stub-only: the named clip, added with the default frames, fps and wrap mode if missing.</summary>
    public tk2dSpriteAnimationClip EnsureClip(string name)
    {
        return GetClipByName(name) ?? AddClip(new tk2dSpriteAnimationClip(name, DefaultFrameCount, DefaultFps, DefaultWrapMode));
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    // Object-typed so that scene blanks leave it empty (an animator without one uses the default library).
    [SerializeField] UnityEngine.Object library;
    [SerializeField] int defaultClipId;
    public bool playAutomatically;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    [NonSerialized] tk2dSpriteAnimationClip m_clip;
    [NonSerialized] float m_time;            // seconds into the clip
    [NonSerialized] float m_fps = 30f;
    [NonSerialized] bool m_playing, m_paused;
    [NonSerialized] int m_frame = -1;

    public tk2dSpriteAnimation Library
    {
        get { var l = library as tk2dSpriteAnimation; return l ? l : tk2dSpriteAnimation.Default; }
        set { library = value; }
    }

    public int DefaultClipId { get { return defaultClipId; } set { defaultClipId = value; } }
    public tk2dSpriteAnimationClip DefaultClip { get { return Library.GetClipById(defaultClipId); } }

    public tk2dSpriteAnimationClip CurrentClip { get { return m_clip; } }
    public bool Playing { get { return m_playing && !m_paused; } }
    public bool Paused { get { return m_paused; } }
    public float ClipFps
    {
        get { return m_fps; }
        set { if (value > 0f) m_fps = value; }
    }
    public float ClipTimeSeconds { get { return m_time; } }
    public int CurrentFrame { get { return Math.Max(0, m_frame); } }
    public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

    public tk2dSpriteAnimationClip GetClipByName(string name) { return Library.GetClipByName(name); }
    public int GetClipIdByName(string name) { return Library.GetClipIdByName(name); }

    public bool IsPlaying(string name) { return Playing && m_clip != null && m_clip.name == name; }
    public bool IsPlaying(tk2dSpriteAnimationClip clip) { return Playing && m_clip == clip; }

    public void Play() { Play(m_clip ?? DefaultClip ?? (Library.clips != null && Library.clips.Length > 0 ? Library.clips[0] : null)); }
    public void Play(string name) { Play(Library.EnsureClip(name)); }
    public void Play(tk2dSpriteAnimationClip clip) { Play(clip, 0f, 0f); }
    public void Play(tk2dSpriteAnimationClip clip, float clipStartTime, float overrideFps)
    {
        if (clip == null) { Debug.LogWarning("tk2dSpriteAnimator.Play: no clip"); return; }
        // Playing the running looped clip again does not restart it (as in tk2d).
        if (m_playing && !m_paused && m_clip == clip && overrideFps <= 0f && clipStartTime == 0f
            && clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Once && clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single) return;
        m_clip = clip;
        m_fps = overrideFps > 0f ? overrideFps : clip.fps > 0f ? clip.fps : tk2dSpriteAnimation.DefaultFps;
        m_time = Math.Max(0f, clipStartTime);
        m_paused = false;
        m_frame = -1;
        m_playing = clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single;
        ShowFrame(FrameAt(m_time));
    }

    public void Stop() { m_playing = false; m_paused = false; }
    /// <summary>Stops and shows the clip's first frame again; Play() then starts it from the beginning.</summary>
    public void StopAndResetFrame() { Stop(); m_time = 0f; m_frame = -1; if (m_clip != null) ShowFrame(0); }
    public void Pause() { m_paused = true; }
    public void Resume() { m_paused = false; }

    /// <summary>Stub-only: advances the clip by a time step (the player loop calls it from LateUpdate).</summary>
    public void UpdateAnimation(float deltaTime)
    {
        if (!m_playing || m_paused || m_clip == null) return;
        tk2dSpriteAnimationClip clip = m_clip;
        int count = clip.frames == null ? 0 : clip.frames.Length;
        m_time += deltaTime;
        float length = count / m_fps;
        bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once || clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.RandomFrame;
        if (once && m_time >= length - 1e-5f)
        {
            if (count > 0) ShowFrame(count - 1);
            if (m_clip != clip || !m_playing) return;
            m_playing = false;
            m_time = length;
            Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> done = AnimationCompleted;
            if (done != null) done(this, clip);
            return;
        }
        if (count > 0) ShowFrame(FrameAt(m_time));
    }

    int FrameAt(float time)
    {
        tk2dSpriteAnimationClip clip = m_clip;
        int count = clip.frames == null ? 0 : clip.frames.Length;
        if (count == 0) return -1;
        int f = (int)Math.Floor(time * m_fps + 1e-4f);
        switch (clip.wrapMode)
        {
            case tk2dSpriteAnimationClip.WrapMode.Loop:
            // RandomLoop loops in order from frame 0 in this stub, whereas tk2d starts it at a
            // random frame.
            case tk2dSpriteAnimationClip.WrapMode.RandomLoop:
                return f % count;
            case tk2dSpriteAnimationClip.WrapMode.LoopSection:
                {
                    int start = Math.Min(Math.Max(0, clip.loopStart), count - 1);
                    if (f < count) return f;
                    return start + (f - start) % (count - start);
                }
            case tk2dSpriteAnimationClip.WrapMode.PingPong:
                {
                    if (count == 1) return 0;
                    int period = 2 * count - 2;
                    int p = f % period;
                    return p < count ? p : period - p;
                }
            case tk2dSpriteAnimationClip.WrapMode.Single:
                return 0;
            default:
                return Math.Min(f, count - 1);
        }
    }

    void ShowFrame(int frame)
    {
        if (frame < 0 || frame == m_frame || m_clip == null || m_clip.frames == null || frame >= m_clip.frames.Length) return;
        m_frame = frame;
        tk2dSpriteAnimationFrame f = m_clip.frames[frame];
        if (f == null) return;
        tk2dSpriteCollectionData c = f.spriteCollection;
        if (c)
        {
            tk2dBaseSprite sprite = Sprite;
            if (sprite != null) sprite.SetSprite(c, f.spriteId);
        }
        if (f.triggerEvent)
        {
            Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> ev = AnimationEventTriggered;
            if (ev != null) ev(this, m_clip, frame);
        }
    }

    void Start() { if (playAutomatically && m_clip == null && DefaultClip != null) Play(DefaultClip); }

    void LateUpdate() { UpdateAnimation(Time.deltaTime); }
}
