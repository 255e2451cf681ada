/*
 * Holds one inspector-editable clip and the volume scale it plays at.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioData
{
    public AudioClip AudioClip;
    public float VolumeScale = 1;
}
