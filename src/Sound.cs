/*
 * Pairs a sound type with its clip, serializable for the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public struct Sound
{
    public SoundType type;
    public AudioClip clip;
}
