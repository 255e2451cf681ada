/*
 * Holds the inspector settings for music: the audio sources, a clip per scene, the volume ceiling
 * and the crossfade options.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MusicView : MonoBehaviour
{
    public List<AudioSource> audioSources;
    public List<MusicData> musicData;
    
    [Range(0f, 1f)]
    public float MaxVolume = 0.9f;

    [Range(0f, 5f)]
    [SerializeField]
    private float _loopCrossfadeDuration = .05f;

    [SerializeField]
    private bool _useCrossfade;

    [Serializable]
    public class MusicData
    {
        public SceneId scene;
        public AudioClip audioClip;
    }

    public bool UseCrossfade
    {
        get { return SetLoopOnSources(); }
        set
        {
            _useCrossfade = value;
            SetLoopOnSources();
        }
    }

    public float LoopCrossfadeDuration
    {
        get { return _loopCrossfadeDuration; }
        set { _loopCrossfadeDuration = value; }
    }

    /// <summary>
    /// Crossfading counts as usable only when it is enabled and the duration is at least 0.01 s.
    /// For example, 0.005 turns it off and each source loops natively. Both the getter and the
    /// setter of UseCrossfade call this, so reading the property also rewrites loop on every
    /// source.
    /// </summary>
    private bool SetLoopOnSources()
    {
        bool canUseCrossfade = _useCrossfade && _loopCrossfadeDuration >= .01f;
        foreach (var item in audioSources)
            item.loop = !canUseCrossfade;
        return canUseCrossfade;
    }
}
