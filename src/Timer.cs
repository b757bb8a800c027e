using System;

public class Timer
{
    public Timer() { throw new NotImplementedException(); }
    public Timer(float seconds) { throw new NotImplementedException(); }
    public bool IsEnded() { throw new NotImplementedException(); }
}
