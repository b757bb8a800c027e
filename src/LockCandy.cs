using System.Collections.Generic;

/// <summary>A lock never moves, chains or burns until a key of its colour opens it into a candy.</summary>
public class LockCandy : CandyObject
{
    public override ItemKind GetKind()
    {
        return ItemKind.Lock;
    }

    public override bool CanContinueChain(List<CandyObject> chain)
    {
        return false;
    }

    public override bool CanMoveInternal()
    {
        return false;
    }

    protected override bool TryBurn(int pathLength, BurnKind burnKind)
    {
        return false;
    }

    public void Open()
    {
        Cell cell = Cell;
        KillSilent(true, true);
        cell.FillCandy(null, ItemKind.Normal, color, false);
    }
}
