/*
 * Scene component holding the audio source that sounds play through and the lists that group sound
 * types.
 */
using System.Collections.Generic;

using UnityEngine;

public class SoundView : MonoBehaviour
{
	public const float DefaultVolume = 1f;
	public const int MaxCombo = 6;
	public AudioSource AudioSource;
	public List<SoundType> Stackable;
	public List<SoundType> Unstackable;
	public List<SoundType> NotSorted;
}
