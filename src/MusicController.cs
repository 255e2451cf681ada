/*
 * Plays the clip assigned to the current scene through a list of audio sources. When crossfading
 * is enabled, it loops the clip by handing playback from one source to the next. The on/off choice
 * is saved in the user options: switching on picks the scene's clip, and switching off stops the
 * current source. _currentSource is shared by both paths: the crossfade coroutine advances it at
 * each loop, and SwitchMusic and UpdateAudioClip act on whichever source it names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public interface IMusicController : IInitializable
{
    void SwitchMusic();
    void UpdateAudioClip();
}

public class MusicController : IMusicController
{
    private readonly MusicView _view;
    private readonly IScenesController _scenesController;

    private int _currentSource;
    private int _sourcesCount;

    public MusicController(MusicView view, IScenesController scenesController)
    {
        _view = view;
        _scenesController = scenesController;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.SwitchMusic>();
        EventSubscriptions.Add<EventHandlers.UpdateMusic>();

        _currentSource = 0;
        // Reading UseCrossfade also sets loop on every source to the opposite value, so sources
        // loop on their own only when crossfading is off.
        _sourcesCount = _view.audioSources.Count;
        foreach (var item in _view.audioSources)
        {
            item.volume = _view.MaxVolume;
        }

        if (_view.UseCrossfade)
        {
            // Started before the saved music choice is applied; the coroutine waits until the
            // current source gets a clip.
            CoroutineExtensions.Execute(SmoothTheMusicCoroutine());
        }

        SwitchMusic(UserDataHolder.Options.Music);
    }

    public void SwitchMusic(bool value)
    {
        UserDataHolder.Options.Music = value;
        UserDataHolder.SaveOptions();
        if (value)
        {
            UpdateAudioClip();
        }
        else
        {

            _view.audioSources[_currentSource].Stop();
            _view.audioSources[_currentSource].clip = null;
        }
    }

    public void SwitchMusic()
    {
        SwitchMusic(!UserDataHolder.Options.Music);
    }

    public void UpdateAudioClip()
    {
        if (!UserDataHolder.Options.Music) return;
        var clip = GetAudioClipForScene(_scenesController.CurrentScene);
        // Leaves the source alone when it already holds this scene's clip, so the track is not
        // restarted.
        if (_view.audioSources[_currentSource].clip != null && _view.audioSources[_currentSource].clip == clip)
        {
            return;
        }

        if (_view.audioSources[_currentSource].clip != GetAudioClipForScene(_scenesController.CurrentScene))
        {
            _view.audioSources[_currentSource].clip = clip;
            _view.audioSources[_currentSource].Play();
        }
    }

    private AudioClip GetAudioClipForScene(SceneId scene)
    {
        foreach (var musicData in _view.musicData)
        {
            if (musicData.scene == scene) return musicData.audioClip;
        }
        return null;
    }

    /// <summary>
    /// Runs for the app's lifetime; clipLength is taken once the first clip is set and
    /// refreshed whenever the playing source's clip changes.
    /// </summary>
    private IEnumerator SmoothTheMusicCoroutine( AudioClip clip = null)
    {
        // Volume and crossfade length are read once at start, so later changes on the view do not
        // reach this loop.
        var MAX_VOLUME = _view.MaxVolume;
        var LOOP_CROSSFADE_DURATION = _view.LoopCrossfadeDuration;
        var playingSource = _view.audioSources[_currentSource];
        var clipLength = 0f;
        AudioClip cachedClip = null;

        bool isSmoothingLoop = false;
        int newSourceID = _currentSource;
        var targetSource = playingSource;

        // Cache current playback time
        var sampleTime = 0f;

        // Current crossfade time in seconds
        var crossFadeTime = 0f;

        // Cache clip length
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (playingSource != null && playingSource.clip != null)
            {
                clipLength = playingSource.clip.length;
                break;
            }
        }

        while (true)
        {
            yield return new WaitForEndOfFrame();

            // A new clip resets the cached length and the sampled time.
            if (playingSource.clip != null && playingSource.clip != cachedClip)
            {
                cachedClip = playingSource.clip;
                clipLength = cachedClip.length;
                sampleTime = 0f;
            }

            // If AudioSource playback position has changed,
            // respect that change
            if (playingSource.time < sampleTime)
            {
                continue;
            }

            // Set sample time to current playback time
            sampleTime = playingSource.time;

            // Get time left in track
            crossFadeTime = clipLength - sampleTime;

            // If we're close to the end, the start playing the
            // next track to create a crossfade.
            if (crossFadeTime < LOOP_CROSSFADE_DURATION)
            {
                // Setup new AudioSource
                if (!isSmoothingLoop)
                {
                    // Takes the next source in the list, wrapping around: with three sources and
                    // current index 2, the target is index 0. With a null clip argument, as when
                    // started from Initialize, the target replays the same clip.
                    newSourceID = _currentSource + 1 < _sourcesCount ? _currentSource + 1 : 0;
                    targetSource = _view.audioSources[newSourceID];

                    if(clip == null)
                    {
                        targetSource.clip = playingSource.clip;
                    }
                    else
                    {
                        targetSource.clip = clip;
                    }                    

                    targetSource.Play();
                    isSmoothingLoop = true;
                }

                // Volume follows the remaining time as a share of the crossfade length. MaxVolume
                // 0.9, duration 0.05 and 0.025 s left give 0.45 on each source.
                playingSource.volume = (crossFadeTime / LOOP_CROSSFADE_DURATION) * MAX_VOLUME;
                targetSource.volume = MAX_VOLUME - playingSource.volume;
            } else
            {
                continue;
            }

            if (isSmoothingLoop)
            {
                // The handover runs in the same pass that started the target: the old source
                // stops, the index moves on, and the new source takes full volume with its own
                // clip length.
                playingSource.Stop();
                _currentSource = newSourceID;

                playingSource = targetSource;
                playingSource.volume = MAX_VOLUME;
                isSmoothingLoop = false;
                clipLength = playingSource.clip.length;
            }

            sampleTime = 0f;

            yield return new WaitForEndOfFrame();
        }
    }
}
