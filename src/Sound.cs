/*
 * Serializable description of one sound, holding its clip, volume, pitch, looping and mixer group,
 * with its AudioSource hidden from the Inspector.
 */
using UnityEngine.Audio;
using UnityEngine;
using System;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    [Range(0f, 1f)]
    public float volume;

    [Range(.1f, 3f)]
    public float pitch;

    public bool loop;

    public AudioMixerGroup mix;

    [HideInInspector]
    public AudioSource source;
}
