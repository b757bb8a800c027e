using System;
using UnityEngine;

public class SoundFxManager : MonoBehaviour
{
    public static SoundFxManager instance;
    public AudioClip BombExplosion;
    public AudioClip BombTick;
    public AudioClip[] HighlightCandy;
    public AudioClip StartGame;
    public AudioClip Shuffle;
    public AudioClip Line;
    public AudioClip Win;
    public AudioClip GameFailed;
    public AudioClip HarvestCollected;

    public void PlaySpawn() { throw new NotImplementedException(); }
    public void PlayLineBurn(int index) { throw new NotImplementedException(); }
}
