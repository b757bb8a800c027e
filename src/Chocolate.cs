using System;

/// <summary>The chocolate blocker: it grows after a move that removed none and spawns on a timer.</summary>
public class Chocolate
{
    public static void SpawnChocolate() { throw new NotImplementedException(); }
    public static void CheckChocolate() { throw new NotImplementedException(); }
}
