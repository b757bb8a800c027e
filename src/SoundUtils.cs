using System;
using UnityEngine;

public static class SoundUtils
{
    public static void PlaySound(AudioClip clip, float volume = 1f) { throw new NotImplementedException(); }
}
