/*
 * A scene component that makes itself the static instance on Awake and holds the audio clips. Its
 * play methods hand a clip to SoundUtils.PlaySound.
 */
using UnityEngine;

public class SoundFxManager : MonoBehaviour
{
    public static SoundFxManager instance;
    public AudioClip BombExplosion;
    public AudioClip BombTick;
    public AudioClip[] HighlightCandy = new AudioClip[0];
    public AudioClip StartGame;
    public AudioClip Shuffle;
    public AudioClip Line;
    public AudioClip Win;
    public AudioClip GameFailed;
    public AudioClip HarvestCollected;
    public AudioClip Spawn;
    public AudioClip[] LineBurn = new AudioClip[0];

    private void Awake()
    {
        // A later Awake replaces an earlier instance; until one runs, instance is null.
        instance = this;
    }

    public void PlaySpawn()
    {
        SoundUtils.PlaySound(Spawn);
    }

    /// <summary>The burst for this combo step; steps past the last clip repeat it.</summary>
    public void PlayLineBurn(int index)
    {
        // Example: with three clips, index 5 plays the third and -1 plays the first; with no clips
        // nothing plays.
        if (LineBurn.Length > 0)
            SoundUtils.PlaySound(LineBurn[Mathf.Clamp(index, 0, LineBurn.Length - 1)]);
    }
}
