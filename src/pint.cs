using System;

/// <summary>A protected int, kept apart from its plain value so that memory editing is noticed.</summary>
public struct pint
{
    public static implicit operator pint(int value) { throw new NotImplementedException(); }
    public static implicit operator int(pint p) { throw new NotImplementedException(); }
}
