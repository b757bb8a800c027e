/*
 * A candy is linked to a cell in both directions by SetCellRaw and moved by SetCell, either at
 * once or by a slide that Update runs until it reaches the cell and then fires the stored
 * callback. Ready is false during a slide and while the locks counter is raised, which Burn does
 * for the whole BurnSimple run. KillSilent runs at most once per candy thanks to the killed flag,
 * then unlinks the cell, informs neighbours, jelly and goals, and destroys the object. Falling
 * tries straight down through CanFallDown, and diagonally through GetDiagonalTarget into cells
 * that no straight fall will fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece on the board: bound to its cell, selected in a chain, burned, killed and falling.
/// Moves are short slides to the cell's position; Ready is false while one runs.
/// </summary>
public abstract class CandyObject : MonoBehaviour
{
    /// <summary>
    /// Units per second; a slide over a distance of 1 takes one eighth of a second.
    /// </summary>
    private const float MoveSpeed = 8f;
    /// <summary>
    /// Every scored burn adds this 10, whatever the burn kind and index.
    /// </summary>
    private const int Score = 10;

    public bool killed;
    public MovingJelly movingJelly;
    public ColorKind color;
    public bool hinted;

    private bool moving;
    private Action onMoveFinished;
    /// <summary>
    /// Raised by Burn for the run of BurnSimple; while above zero, Ready is false and IsLocked is
    /// true.
    /// </summary>
    private int locks;

    public Cell Cell { get; set; }
    public bool Selected { get; set; }
    public bool Ready { get { return !moving && locks == 0; } }

    public void ManualStart(Cell cell)
    {
        // The candy is linked and placed at its cell without a slide before GameLogic is told it
        // exists.
        SetCellRaw(cell);
        transform.localPosition = cell.localPosition;
        The.gameLogic.OnCreateCandy(this);
    }

    public abstract ItemKind GetKind();

    public virtual ColorKind GetColor()
    {
        return color;
    }

    public virtual BurnEffect GetBurnEffect()
    {
        return BurnEffect.None;
    }

    public bool Fit(ItemCount itemCount)
    {
        return CandyHelper.Fit(itemCount, GetKind(), GetColor());
    }

    public virtual int GetObjectEstimatedScore()
    {
        return 1;
    }

    public virtual void AfterMove()
    {
    }

    public virtual void AddMovingJelly()
    {
        movingJelly = new MovingJelly();
        MovingJelly.CheckMovingJelly();
    }

    /// <summary>A candy of the chain's colour that is on view and not busy.</summary>
    public virtual bool CanContinueChain(List<CandyObject> chain)
    {
        // Killed, off-board, hidden and locked candies cannot join a chain, and neither can one of
        // Random colour.
        if (killed || Cell == null || !Cell.IsVisible() || IsLocked() || GetColor() == ColorKind.Random)
            return false;
        // The first candy sets the chain's colour: after a red one, only red candies fit.
        return chain.Count == 0 || chain[0].GetColor() == GetColor();
    }

    public bool CanBurnChain(List<CandyObject> chain)
    {
        return true;
    }

    public bool CanBeAffectedWithSplash()
    {
        return !killed;
    }

    public bool CanExplode()
    {
        return !killed && GetBurnEffect() != BurnEffect.None;
    }

    public virtual void NotifyBurn(int pathLength, BurnKind burnKind)
    {
    }

    public virtual void CancelNotifyBurn()
    {
    }

    public void StartBurn(int pathLength, BurnKind burnKind, int index)
    {
        if (killed)
            return;
        // The cell is marked burned even when TryBurn then refuses, so the burn is recorded either
        // way.
        if (Cell != null)
            The.gameLogic.AddToBurned(Cell);
        if (TryBurn(pathLength, burnKind))
            StartCoroutine(Burn(burnKind, index));
    }

    private IEnumerator Burn(BurnKind burnKind, int index)
    {
        locks++;
        // Waiting on BurnSimple keeps locks raised until an override that spans several frames has
        // finished.
        yield return StartCoroutine(BurnSimple(true, burnKind, index));
        locks--;
    }

    protected virtual bool TryBurn(int pathLength, BurnKind burnKind)
    {
        return true;
    }

    protected virtual IEnumerator BurnSimple(bool scores, BurnKind burnKind, int index)
    {
        if (scores)
            AddScore(burnKind, index);
        Kill();
        yield break;
    }

    public void CheckBurn(bool forced)
    {
        if (!killed)
            CheckBurnPrivate(forced);
    }

    public virtual void CheckBurnPrivate(bool forced)
    {
    }

    protected void AddScore(BurnKind burnKind, int index)
    {
        The.gameLogic.AddScore(Score, gameObject, GetColor());
    }

    /// <summary>Removes the candy, telling the goals and the four neighbours.</summary>
    protected void Kill()
    {
        KillSilent(false, true);
    }

    /// <summary>Removes the candy; silent spares the neighbours, notify counts it for the goals.</summary>
    public void KillSilent(bool silent, bool notify)
    {
        // A second kill does nothing, so goals and neighbours are told only once.
        if (killed)
            return;
        killed = true;
        // Neighbours are told before ClearCell, because after it Cell is null and its coordinates
        // are gone.
        if (!silent && Cell != null)
            The.gameLogic.OnNeighbourKilled(Cell.column, Cell.row);
        // The jelly is also read before ClearCell, and it burns only when notify is set.
        Jelly jelly = Cell != null ? Cell.content as Jelly : null;
        if (notify && jelly != null)
            jelly.Burn();
        ClearCell();
        if (notify)
            The.gameLogic.OnDestroyCandy(this);
        OnCandyKilled();
        // The GameObject is destroyed last, after every callback has run.
        Destroy(gameObject);
    }

    public virtual void OnNeighbourKilled()
    {
    }

    protected virtual void OnCandyKilled()
    {
    }

    public bool CanMove()
    {
        return !killed && CanMoveInternal();
    }

    public virtual bool CanMoveInternal()
    {
        return true;
    }

    public virtual bool CanShuffle()
    {
        return CanMove();
    }

    public bool ReplaceOnShuffle()
    {
        return false;
    }

    public void ClearCell()
    {
        // The cell's link is cleared only if it still points here, so a candy that has already
        // taken the cell keeps it.
        if (Cell != null && Cell.candy == this)
            Cell.candy = null;
        Cell = null;
    }

    public void SetCellRaw(Cell cell)
    {
        Cell = cell;
        cell.candy = this;
    }

    /// <summary>Moves the candy into cell, sliding there when animate is set, else at once.</summary>
    public void SetCell(Cell cell, Action onFinish, bool instant, bool animate)
    {
        // When the candy already sits in this cell, only its position is updated.
        if (Cell != cell)
        {
            ClearCell();
            SetCellRaw(cell);
        }
        // instant wins over animate; with a slide, the callback is stored for Update instead of
        // being called now.
        if (animate && !instant)
        {
            moving = true;
            onMoveFinished = onFinish;
            return;
        }
        transform.localPosition = cell.localPosition;
        if (onFinish != null)
            onFinish();
    }

    private void Update()
    {
        if (!moving || Cell == null)
            return;
        // MoveTowards never overshoots, so the exact comparison below does become true on arrival.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, Cell.localPosition, MoveSpeed * Time.deltaTime);
        if (transform.localPosition != Cell.localPosition)
            return;
        moving = false;
        // The callback is cleared before it runs, so a callback that starts a new slide keeps its
        // own callback.
        Action onFinish = onMoveFinished;
        onMoveFinished = null;
        if (onFinish != null)
            onFinish();
    }

    public bool CanFallDown()
    {
        // Both this cell and the one below must allow moving, and the one below must be empty.
        return !killed && Cell != null && Cell.Down != null && Cell.Down.candy == null && CanMove()
               && Cell.CanMove() && Cell.Down.CanMove();
    }

    /// <summary>Falls, moves or is about to stop, so the board may still change.</summary>
    public bool CanPossiblyFallDown()
    {
        // A candy still sliding counts too, so a board in motion is not taken as settled.
        return CanFallDown() || CanFallDiagonal() || moving;
    }

    public bool CheckAndFallDown()
    {
        if (!CanFallDown())
            return false;
        SetCell(Cell.Down, null, false, true);
        return true;
    }

    public bool CanFallDiagonal()
    {
        return GetDiagonalTarget() != null;
    }

    public bool CheckFallDiagonal()
    {
        Cell target = GetDiagonalTarget();
        if (target == null)
            return false;
        SetCell(target, null, false, true);
        return true;
    }

    /// <summary>
    /// An empty cell below to the left or right that no candy can reach from straight above.
    /// </summary>
    private Cell GetDiagonalTarget()
    {
        if (killed || Cell == null || !CanMove() || !Cell.CanMove())
            return null;
        // The left cell (dx -1) is tried before the right (dx +1).
        for (int dx = -1; dx <= 1; dx += 2)
        {
            Cell target = The.gameLogic.GetCell(Cell.column + dx, Cell.row + 1);
            // Cells that a candy can still reach straight from above are left for that straight
            // fall.
            if (target != null && target.cellConfig.isAvalable && target.candy == null && target.CanMove()
                && !target.IsFedFromAbove())
                return target;
        }
        return null;
    }

    public virtual bool CanFallDiagonalHighPriority()
    {
        return false;
    }

    public virtual bool CheckFallDiagonalHighPriority()
    {
        return false;
    }

    /// <summary>Not locked, and standing still or at least halfway into its cell.</summary>
    public bool IsUnlockedAndReadyOnProgress()
    {
        // A sliding candy counts once it is under 0.5 from its cell, for example 0.4 away on the
        // last part of its slide.
        return locks == 0 && (!moving || Vector3.Distance(transform.localPosition, Cell.localPosition) < 0.5f);
    }

    public bool IsLocked()
    {
        return locks > 0;
    }

    public bool IsLockedSoft()
    {
        return Selected;
    }

    public void StopAnimating()
    {
        // Only the hinted flag changes; while it is set, Program's Symbol shows "?" instead of the
        // kind letter.
        hinted = false;
    }

    public void AnimateIn(float time)
    {
        hinted = true;
    }
}
