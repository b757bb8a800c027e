using System;
using UnityEngine;

/// <summary>
/// One cell of the running board, at cells[row, column]. Cells are one world unit apart,
/// columns centred on 0 and rows going down.
/// </summary>
public class Cell
{
    public int column;
    public int row;
    public CandyObject candy;
    public CellContent content;
    public CellConfig cellConfig;
    public bool IsGenerator;
    public Cell Down;
    public Vector3 localPosition;

    public Cell(int column, int row)
    {
        this.column = column;
        this.row = row;
        cellConfig = The.level.GetCell(column, row);
        localPosition = GetTargetPosition(column, row);
    }

    public static Vector3 GetTargetPosition(int column, int row)
    {
        return new Vector3(column - (The.level.numberOfColumns - 1) / 2f, -row, 0);
    }

    /// <summary>Down is the next available cell below; candies pass through passable holes.</summary>
    public void FillNeighbours()
    {
        Down = null;
        for (int r = row + 1; r < The.level.numberOfRows; r++)
        {
            Cell below = The.gameLogic.GetCell(column, r);
            if (below.cellConfig.isAvalable)
            {
                Down = below;
                return;
            }
            if (!below.cellConfig.isPassable)
                return;
        }
    }

    public CandyObject GetNeighbour(int dx, int dy)
    {
        Cell cell = The.gameLogic.GetCell(column + dx, row + dy);
        return cell == null ? null : cell.candy;
    }

    public bool IsVisible()
    {
        return cellConfig.isAvalable && row >= The.gameLogic.minVisibleRow && row <= The.gameLogic.maxVisibleRow;
    }

    public bool CanFill()
    {
        return cellConfig.isAvalable && candy == null;
    }

    public bool CanMove()
    {
        return cellConfig.isAvalable;
    }

    public bool CanShuffle()
    {
        return candy != null && candy.CanShuffle();
    }

    /// <summary>Whether a candy can still reach this empty cell straight from above.</summary>
    internal bool IsFedFromAbove()
    {
        if (IsGenerator)
            return true;
        for (int r = row - 1; r >= 0; r--)
        {
            Cell up = The.gameLogic.GetCell(column, r);
            if (!up.cellConfig.isAvalable)
            {
                if (up.cellConfig.isPassable)
                    continue;
                return false;
            }
            if (up.candy != null)
                return up.candy.CanMove();
            if (up.IsGenerator)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Puts a new candy of this kind into the cell; no colour (or Random) picks a random one. A
    /// spawn offset starts it that many rows lower (-1: one row above) and slides it in.
    /// </summary>
    public void FillCandy(int? spawnOffset, ItemKind itemKind, ColorKind? color, bool animate, CellConfig cellConfig = null)
    {
        if (cellConfig != null)
            itemKind = FillFromConfig(itemKind, cellConfig);
        if (itemKind == ItemKind.None)
            return;
        BurnEffect effect = NormalCandy.GetEffect(itemKind);
        ColorKind candyColor = color.HasValue && color.Value != ColorKind.Random
            ? color.Value
            : itemKind == ItemKind.Harvest ? The.gameLogic.GetRandomHarvestColor() : The.gameLogic.GetRandomColor();
        GameObject prefab = PrefabLibrary.Get(effect != BurnEffect.None ? ItemKind.Normal : itemKind, candyColor);
        CandyObject newCandy = The.gameLogic.AddChild(prefab, localPosition).GetComponent<CandyObject>();
        newCandy.color = candyColor;
        NormalCandy normalCandy = newCandy as NormalCandy;
        if (normalCandy != null)
            normalCandy.AddBurnEffect(effect);
        newCandy.ManualStart(this);
        LivesCandy livesCandy = newCandy as LivesCandy;
        if (cellConfig != null && cellConfig.lives > 0 && livesCandy != null)
            livesCandy.lives = cellConfig.lives;
        if (cellConfig != null && cellConfig.cellKind == CellKind.MovingJelly)
            newCandy.AddMovingJelly();
        if (spawnOffset.HasValue)
        {
            newCandy.transform.localPosition = GetTargetPosition(column, row + spawnOffset.Value);
            newCandy.SetCell(this, null, false, animate);
        }
    }

    /// <summary>
    /// Lays the cell's jelly and gives the start item: chocolate for a chocolate cell, a cage
    /// around a caged cell's candy.
    /// </summary>
    private ItemKind FillFromConfig(ItemKind itemKind, CellConfig cellConfig)
    {
        if (cellConfig.cellKind == CellKind.Jelly || cellConfig.cellKind == CellKind.Jelly2)
        {
            content = new Jelly { cell = this, layers = cellConfig.cellKind == CellKind.Jelly2 ? 2 : 1 };
            The.gameLogic.TotalNoOfJellies++;
        }
        if (cellConfig.cellKind == CellKind.Chocolate || cellConfig.chocolate)
            return ItemKind.Chocolate;
        if (cellConfig.cage && itemKind == ItemKind.Normal)
            return ItemKind.Cage;
        return itemKind;
    }

    public void AddNormalCandy()
    {
        FillCandy(null, ItemKind.Normal, null, false);
    }

    public BurnEffect GetBurnEffect()
    {
        return candy != null ? candy.GetBurnEffect() : BurnEffect.None;
    }

    public void OnNeighbourKilled()
    {
        if (candy != null)
            candy.OnNeighbourKilled();
    }

    /// <summary>A killer booster burns the candy in this cell.</summary>
    public void ActivateKiller()
    {
        if (candy != null && IsVisible())
            candy.StartBurn(1, BurnKind.Direct, 1);
    }
}
