using System.Collections.Generic;

/// <summary>A key chains like a candy of its colour; burning it opens every lock of that colour.</summary>
public class KeyCandy : BaseColorCandy
{
    public override ItemKind GetKind()
    {
        return ItemKind.Key;
    }

    public override bool FitColor(ColorKind checkColor)
    {
        return checkColor == ColorKind.Random || checkColor == color;
    }

    protected override void OnCandyKilled()
    {
        foreach (Cell cell in The.gameLogic.cells)
        {
            LockCandy lockCandy = cell.candy as LockCandy;
            if (lockCandy != null && lockCandy.GetColor() == color)
                lockCandy.Open();
        }
    }
}
