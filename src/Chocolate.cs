using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chocolate blocker: it never moves or chains, and goes when a neighbour is killed or a
/// splash reaches it. After a move that removed no chocolate, one chocolate grows onto a
/// neighbouring normal candy; on a chocolate timer, a random normal candy on view turns into one.
/// </summary>
public class Chocolate : CandyObject
{
    private static bool removedSinceCheck;

    public override ItemKind GetKind()
    {
        return ItemKind.Chocolate;
    }

    public override ColorKind GetColor()
    {
        return ColorKind.Random;
    }

    public override bool CanMoveInternal()
    {
        return false;
    }

    public override void OnNeighbourKilled()
    {
        KillSilent(true, true);
    }

    protected override void OnCandyKilled()
    {
        The.gameLogic.TotalNoOfChocolate--;
        removedSinceCheck = true;
    }

    private void Awake()
    {
        The.gameLogic.TotalNoOfChocolate++;
    }

    public static void SpawnChocolate()
    {
        List<Cell> candidates = FindNormalCandies(cell => true);
        if (candidates.Count > 0)
            Grow(candidates[UnityEngine.Random.Range(0, candidates.Count)]);
    }

    public static void CheckChocolate()
    {
        bool removed = removedSinceCheck;
        removedSinceCheck = false;
        if (removed || The.gameLogic.TotalNoOfChocolate <= 0)
            return;
        List<Cell> candidates = FindNormalCandies(cell =>
        {
            foreach (GameLogic.XY n in GameLogic.Neighbours4)
                if (cell.GetNeighbour(n.x, n.y) is Chocolate)
                    return true;
            return false;
        });
        if (candidates.Count > 0)
            Grow(candidates[UnityEngine.Random.Range(0, candidates.Count)]);
    }

    private static List<Cell> FindNormalCandies(System.Func<Cell, bool> where)
    {
        var result = new List<Cell>();
        foreach (Cell cell in The.gameLogic.cells)
        {
            if (cell.IsVisible() && cell.candy is NormalCandy && cell.candy.GetKind() == ItemKind.Normal && where(cell))
                result.Add(cell);
        }
        return result;
    }

    private static void Grow(Cell cell)
    {
        cell.candy.KillSilent(true, false);
        cell.FillCandy(null, ItemKind.Chocolate, null, false);
    }
}
