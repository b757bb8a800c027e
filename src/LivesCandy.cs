using System;

/// <summary>A candy that takes several hits: lives counts them down and its label shows them.</summary>
public abstract class LivesCandy : CandyObject
{
    public int lives;

    protected virtual int GetLives() { throw new NotImplementedException(); }
    protected void SetText() { throw new NotImplementedException(); }
}
