using System;
using UnityEngine;

/// <summary>The corner pieces drawn around the board.</summary>
public class Corners
{
    public void FillCorners(int columns, int rows, Func<int, int, bool> isFilled, Action<int, int, GameObject> addCorner, bool inner) { throw new NotImplementedException(); }
}
