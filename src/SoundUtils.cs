using UnityEngine;

/// <summary>There is no audio device here: a played clip is only recorded.</summary>
public static class SoundUtils
{
    public static AudioClip lastPlayed;

    public static void PlaySound(AudioClip clip, float volume = 1f)
    {
        if (clip != null)
            lastPlayed = clip;
    }
}
