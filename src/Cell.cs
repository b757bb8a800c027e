using System;
using UnityEngine;

/// <summary>One cell of the running board, at cells[row, column].</summary>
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

    public Cell(int column, int row) { throw new NotImplementedException(); }

    public static Vector3 GetTargetPosition(int column, int row) { throw new NotImplementedException(); }
    public void FillNeighbours() { throw new NotImplementedException(); }
    public CandyObject GetNeighbour(int dx, int dy) { throw new NotImplementedException(); }
    public bool IsVisible() { throw new NotImplementedException(); }
    public bool CanFill() { throw new NotImplementedException(); }
    public bool CanMove() { throw new NotImplementedException(); }
    public bool CanShuffle() { throw new NotImplementedException(); }
    public void FillCandy(int? spawnOffset, ItemKind itemKind, ColorKind? color, bool animate, CellConfig cellConfig = null) { throw new NotImplementedException(); }
    public void AddNormalCandy() { throw new NotImplementedException(); }
    public BurnEffect GetBurnEffect() { throw new NotImplementedException(); }
    public void OnNeighbourKilled() { throw new NotImplementedException(); }
    public void ActivateKiller() { throw new NotImplementedException(); }
}
