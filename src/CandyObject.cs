using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece on the board: bound to its cell, selected in a chain, burned, killed and falling.
/// </summary>
public abstract class CandyObject : MonoBehaviour
{
    public bool killed;
    public MovingJelly movingJelly;

    public Cell Cell { get; set; }
    public bool Selected { get; set; }
    public bool Ready { get { throw new NotImplementedException(); } }

    public void ManualStart(Cell cell) { throw new NotImplementedException(); }
    public abstract ItemKind GetKind();
    public virtual ColorKind GetColor() { throw new NotImplementedException(); }
    public virtual BurnEffect GetBurnEffect() { throw new NotImplementedException(); }
    public bool Fit(ItemCount itemCount) { throw new NotImplementedException(); }
    public virtual int GetObjectEstimatedScore() { throw new NotImplementedException(); }
    public virtual void AfterMove() { throw new NotImplementedException(); }
    public virtual void AddMovingJelly() { throw new NotImplementedException(); }
    public virtual bool CanContinueChain(List<CandyObject> chain) { throw new NotImplementedException(); }
    public bool CanBurnChain(List<CandyObject> chain) { throw new NotImplementedException(); }
    public bool CanBeAffectedWithSplash() { throw new NotImplementedException(); }
    public bool CanExplode() { throw new NotImplementedException(); }
    public virtual void NotifyBurn(int pathLength, BurnKind burnKind) { throw new NotImplementedException(); }
    public virtual void CancelNotifyBurn() { throw new NotImplementedException(); }
    public void StartBurn(int pathLength, BurnKind burnKind, int index) { throw new NotImplementedException(); }
    protected virtual bool TryBurn(int pathLength, BurnKind burnKind) { throw new NotImplementedException(); }
    protected virtual IEnumerator BurnSimple(bool scores, BurnKind burnKind, int index) { throw new NotImplementedException(); }
    public void CheckBurn(bool forced) { throw new NotImplementedException(); }
    public virtual void CheckBurnPrivate(bool forced) { throw new NotImplementedException(); }
    protected void AddScore(BurnKind burnKind, int index) { throw new NotImplementedException(); }
    protected void Kill() { throw new NotImplementedException(); }
    public void KillSilent(bool silent, bool notify) { throw new NotImplementedException(); }
    public virtual void OnNeighbourKilled() { throw new NotImplementedException(); }
    protected virtual void OnCandyKilled() { throw new NotImplementedException(); }
    public bool CanMove() { throw new NotImplementedException(); }
    public virtual bool CanMoveInternal() { throw new NotImplementedException(); }
    public virtual bool CanShuffle() { throw new NotImplementedException(); }
    public bool ReplaceOnShuffle() { throw new NotImplementedException(); }
    public void ClearCell() { throw new NotImplementedException(); }
    public void SetCellRaw(Cell cell) { throw new NotImplementedException(); }
    public void SetCell(Cell cell, Action onFinish, bool animate, bool fall) { throw new NotImplementedException(); }
    public bool CanFallDown() { throw new NotImplementedException(); }
    public bool CanPossiblyFallDown() { throw new NotImplementedException(); }
    public bool CheckAndFallDown() { throw new NotImplementedException(); }
    public bool CanFallDiagonal() { throw new NotImplementedException(); }
    public bool CheckFallDiagonal() { throw new NotImplementedException(); }
    public bool CanFallDiagonalHighPriority() { throw new NotImplementedException(); }
    public bool CheckFallDiagonalHighPriority() { throw new NotImplementedException(); }
    public bool IsUnlockedAndReadyOnProgress() { throw new NotImplementedException(); }
    public bool IsLocked() { throw new NotImplementedException(); }
    public bool IsLockedSoft() { throw new NotImplementedException(); }
    public void StopAnimating() { throw new NotImplementedException(); }
    public void AnimateIn(float time) { throw new NotImplementedException(); }
}
