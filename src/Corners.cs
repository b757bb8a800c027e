using System;
using UnityEngine;

/// <summary>
/// The corner pieces drawn around the board, one Corner per shape. A shape is the set of filled
/// cells around a grid point: 1 top-left, 2 top-right, 4 bottom-left, 8 bottom-right.
/// </summary>
[Serializable]
public class Corners
{
    public Corner[] corners = new Corner[16];

    public void FillCorners(int columns, int rows, Func<int, int, bool> isFilled, Action<int, int, GameObject> addCorner, bool randomVariant)
    {
        for (int y = 0; y <= rows; y++)
        for (int x = 0; x <= columns; x++)
        {
            int shape = (isFilled(x - 1, y - 1) ? 1 : 0) | (isFilled(x, y - 1) ? 2 : 0)
                        | (isFilled(x - 1, y) ? 4 : 0) | (isFilled(x, y) ? 8 : 0);
            Corner corner = corners[shape];
            if (corner == null || corner.variants == null || corner.variants.Length == 0)
                continue;
            int variant = randomVariant ? UnityEngine.Random.Range(0, corner.variants.Length) : 0;
            addCorner(x, y, corner.variants[variant]);
        }
    }
}
