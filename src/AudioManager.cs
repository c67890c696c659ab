/*
 * Holds the scene's sounds and gives each its own AudioSource on Awake, set from the record's clip,
 * volume, pitch and loop. Play starts a sound by name and GetTimer gives its play position.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    public void Play(string name)
    {
        Array.Find(sounds, sound => sound.name == name).source.Play();
    }

    public float GetTimer(string name)
    {
        return Array.Find(sounds, sound => sound.name == name).source.time;
    }
}
