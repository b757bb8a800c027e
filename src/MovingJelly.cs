using System;

/// <summary>A jelly layer carried by a candy.</summary>
public class MovingJelly
{
    public static void CheckMovingJelly() { throw new NotImplementedException(); }
}
