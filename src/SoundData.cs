/*
 * Serializable list of sound-type-to-audio entries that the sounds database asset stores.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class SoundsData
{
	public List<SoundData> Data;
}

[Serializable]
public class SoundData
{
	public SoundType SoundType;
	public AudioData Audio = new AudioData();
}
