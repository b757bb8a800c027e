using System;

/// <summary>An item that falls to a collector cell or the bottom of its column and is collected there.</summary>
public class HarvestCandy : CandyObject
{
    public FallDirection fallDirection;

    public override ItemKind GetKind() { throw new NotImplementedException(); }
}
