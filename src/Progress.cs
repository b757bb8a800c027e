using System;

/// <summary>The player's saved game.</summary>
public class Progress
{
    public static Progress CreateDefaultSave() { throw new NotImplementedException(); }
}
