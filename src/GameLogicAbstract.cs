/*
 * Base of the game logic. It holds the score, moves, limits and elapsed time, and records the
 * rubies held at Awake. It also counts boosters used.
 */
using System;
using UnityEngine;

/// <summary>The running game's state: score, moves, limits and time, and the win, lose and booster hooks.</summary>
public abstract class GameLogicAbstract : MonoBehaviour
{
    public pint score;
    public pint moves;
    public pint MoveLimit;
    public pfloat TimeLimit;
    public pfloat passedTime;
    public bool gameStarted;
    public bool gameFinished;
    public int startingRubies;
    public LevelConfigAbstract DevLevel;

    /// <summary>
    /// Only the base OnBoosterUsed increments this, so an override that skips the base leaves it
    /// unchanged.
    /// </summary>
    private int usedBoosters;

    public virtual void Awake()
    {
        startingRubies = Wealth.Get(WealthType.RUBIES);
    }

    public virtual void Win()
    {
        Debug.Log("Win");
    }

    public abstract void Lose(LostCondition lostCondition, Action afterLoseAction);
    public abstract void CastBooster(SpellKind spellKind);

    protected virtual void OnBoosterUsed(SpellKind spellKind)
    {
        usedBoosters++;
    }

    public abstract bool CanPopupsPauseGame();

    protected int UsedBoostersCount()
    {
        return usedBoosters;
    }
}
