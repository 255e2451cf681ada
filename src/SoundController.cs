/*
 * Plays sound effects by type through one scene audio source. The static Play method works only
 * after Initialize has stored the instance and loaded the type-to-clip map from the sounds
 * database. A type is skipped while a request for it is still pending, so the same sound cannot
 * queue twice. Types listed as unstackable wait until the end of the frame before playing.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Zenject;

public class SoundController : IInitializable
{

	private readonly SoundView _view;
	private static SoundController _instance;

	public SoundController(SoundView view)
	{
		_view = view;
	}

	public void Initialize()
	{
		_instance = this;

		EventSubscriptions.Add<EventHandlers.SwitchSound>();

		// A duplicate SoundType in the database makes Add throw; the static dictionary is
		// cleared first so that running Initialize again starts from an empty set.
		_sounds.Clear();
		foreach (var soundData in SoundsDatabase.Data.Data)
		{
			_sounds.Add(soundData.SoundType, soundData.Audio);
		}
	}

	private static Dictionary<SoundType, AudioData> _sounds = new Dictionary<SoundType, AudioData>();
	private static List<SoundType> _requestedSounds = new List<SoundType>();

	public static void Play(SoundType soundType)
	{
		if (!UserDataHolder.Options.Sound || _requestedSounds.Contains(soundType) || !_sounds.ContainsKey(soundType))
		{
			return;
		}

		_requestedSounds.Add(soundType);
		// The coroutine runs on the view's MonoBehaviour because this plain class cannot start
		// coroutines itself.
		_instance._view.StartCoroutine(PlayCoroutine(soundType));
	}

	private static IEnumerator PlayCoroutine(SoundType soundType)
	{
		if(_instance._view.Unstackable.Contains(soundType))
		{
			yield return new WaitForEndOfFrame();
		}

		var audioData = _sounds[soundType];
		if (audioData != null && audioData.AudioClip != null)
		{
			_instance._view.AudioSource.PlayOneShot(audioData.AudioClip, audioData.VolumeScale);
			_requestedSounds.Remove(soundType);
		}
	}
}
