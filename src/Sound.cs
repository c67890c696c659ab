/*
 * Serializable record of one sound: its clip, lookup name, volume, pitch, looping flag and runtime
 * AudioSource.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound
{
    public AudioClip clip;
    public string name;

    [Range(0,1)]
    public float volume;
    [Range(.1f,3)]
    public float pitch;
    public bool loop;

    [HideInInspector]
    public AudioSource source;
}
