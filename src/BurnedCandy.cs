using System.Collections.Generic;

/// <summary>One entry of a burn plan.</summary>
public class BurnedCandy
{
    public CandyObject candy;
    public BurnKind burnKind;
    public int order;
    public int pathLength;
    public int addPathLength;
    public List<Cell> addedFrom = new List<Cell>();
}
