using System.Collections.Generic;

/// <summary>
/// An item that falls like a candy, slides to the side its fallDirection gives, and is collected
/// at a collector cell or the bottom of its column. It never chains or burns.
/// </summary>
public class HarvestCandy : CandyObject
{
    public FallDirection fallDirection;

    public override ItemKind GetKind()
    {
        return ItemKind.Harvest;
    }

    public override bool CanContinueChain(List<CandyObject> chain)
    {
        return false;
    }

    protected override bool TryBurn(int pathLength, BurnKind burnKind)
    {
        return false;
    }

    public override void CheckBurnPrivate(bool forced)
    {
        if (Ready && Cell != null && (Cell.cellConfig.collector || Cell.Down == null))
        {
            The.gameLogic.OnHarvestCollected(this);
            KillSilent(true, false);
        }
    }

    public override bool CanFallDiagonalHighPriority()
    {
        return GetSideTarget() != null;
    }

    public override bool CheckFallDiagonalHighPriority()
    {
        Cell target = GetSideTarget();
        if (target == null)
            return false;
        SetCell(target, null, false, true);
        return true;
    }

    /// <summary>The empty cell below on the fallDirection side.</summary>
    private Cell GetSideTarget()
    {
        if (Cell == null || !CanMove())
            return null;
        Cell target = The.gameLogic.GetCell(Cell.column + (fallDirection == FallDirection.Left ? -1 : 1), Cell.row + 1);
        return target != null && target.cellConfig.isAvalable && target.candy == null ? target : null;
    }
}
