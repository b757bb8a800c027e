using UnityEngine;

/// <summary>A countdown in game time; a timer made without a duration has already ended.</summary>
public class Timer
{
    private readonly float endTime;

    public Timer() : this(0f)
    {
    }

    public Timer(float seconds)
    {
        endTime = Time.time + seconds;
    }

    public bool IsEnded()
    {
        return Time.time >= endTime;
    }
}
