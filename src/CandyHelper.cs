using System;

public static class CandyHelper
{
    /// <summary>
    /// A goal entry fits an item of its kind; a Random goal colour fits every colour.
    /// </summary>
    public static bool Fit(ItemCount item, ItemKind itemKind, ColorKind color)
    {
        return item.ItemKind == itemKind && (item.Color == ColorKind.Random || item.Color == color);
    }

    /// <summary>Every candy of this game takes one cell.</summary>
    public static void GetCandyDimensions(ItemKind itemKind, out int width, out int height)
    {
        width = 1;
        height = 1;
    }

    public static bool IsMultiCellCandy(ItemKind itemKind)
    {
        int width, height;
        GetCandyDimensions(itemKind, out width, out height);
        return width > 1 || height > 1;
    }
}
