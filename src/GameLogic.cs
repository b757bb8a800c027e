/*
 * Runs one match-three level from setup to result, attached to a Unity object as the game's main
 * logic. Awake loads and clones the level and sets move and time limits, and Start builds the cell
 * grid, fills it, marks spawning cells and scrolls the board into view. Each frame, Update
 * advances timers, makes candies fall, runs queued effects and scrolling, then handles the end of
 * a move, hints and the win and lose checks. Several counters (locked, lockedFall, inputIsBlocked,
 * timerLock) hold the flow while animations, popups or coroutines run, so every increment must be
 * paired with its decrement. Win and lose checks feed coroutines that spend leftover moves, offer
 * extra moves or time, and show the result popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : GameLogicAbstract
{
    public bool forceProd;

    public Transform Board;
    public Transform CandiesHolder;

    public Transform TopBorder;
    public Transform BottomBorder;

    /// <summary>
    /// Speed, in board units per second, at which ShiftLevel slides CandiesHolder toward the row it
    /// must follow.
    /// </summary>
    private const float LevelShiftSpeed = 3f;
    /// <summary>
    /// Height of the visible window in rows; levels taller than this scroll, and maxVisibleRow is
    /// minVisibleRow plus this minus one.
    /// </summary>
    internal const int MaxVerticalVisibleRows = 9;

    public List<PrefabConfig> prefabConfig;

    /// <summary>
    /// Running level counters, written through the TotalNoOf* properties below, which log an error
    /// when a value drops under zero.
    /// </summary>
    internal pint totalNoOfJellies;

    internal pint totalNoOfChocolate;

    internal pint totalNoOfMovingJellies;

    private static ProjectConfig config;

    internal Cell[,] cells;

    internal bool dev;

    internal int ScoreMult;

    /// <summary>
    /// Set for the whole run of ReshuffleCoroutine so a second Reshuffle call while one is in
    /// progress does nothing.
    /// </summary>
    private bool shuffling;

    private List<ItemCount> TargetCandies;

    private bool hintShowed;

    /// <summary>
    /// Reference count: each BlockInput adds one and each UnblockInput takes one away; input is
    /// blocked while it is above zero.
    /// </summary>
    private int inputIsBlocked;

    /// <summary>
    /// Reference count for LockFall and UnlockFall; Update skips Fall while it is above zero.
    /// </summary>
    private int lockedFall;

    private bool killerActivated;

    private int killerRadius;

    private bool CheatsAi;

    /// <summary>
    /// Counts every AddNewCandy call, normal candies included; AddNewCandy divides it by each
    /// generator's Interval to decide which special item is owed.
    /// </summary>
    private int generated;

    /// <summary>
    /// Frame of the last AddScore call, used to keep every score gained in one frame at the same
    /// multiplier.
    /// </summary>
    private int lastScoreMultIncreaseFrame;

    /// <summary>
    /// Reference count for Lock and Unlock; IsUnlocked is true only at exactly zero.
    /// </summary>
    private int locked;

    /// <summary>
    /// While above zero, passedTime and the chocolate timer stop advancing; ReshuffleCoroutine and
    /// ShiftLevel raise it for their duration.
    /// </summary>
    private int timerLock;

    /// <summary>
    /// Keeps a single CheckLoseCoroutine running; the popup callbacks clear it when the player gets
    /// more moves or time.
    /// </summary>
    private bool checkLoseStarted;

    private Timer checkLoseTimer = new Timer();

    /// <summary>
    /// Values seen in the previous Update, so the GUI syncs only when a counter changes.
    /// </summary>
    private int totalNoOfJelliesPrev;

    private int totalNoOfChocolatePrev;

    private List<CandyObject> hint = new List<CandyObject>();

    /// <summary>
    /// Multiplies Time.deltaTime for the level timers; BoosterTimeFreeze sets it to 0.5 and nothing
    /// in this class restores it.
    /// </summary>
    private float timerScale = 1f;

    private Vector3 originalCandiesHolderPosition;

    private pfloat chocolateNextSpawnTimer;

    internal int TotalNoOfChocolate
    {
        get { return totalNoOfChocolate; }
        set
        {
            totalNoOfChocolate = value;
            if (totalNoOfChocolate < 0)
                Debug.LogError("totalNoOfChocolate < 0");
        }
    }

    internal int TotalNoOfJellies
    {
        get { return totalNoOfJellies; }
        set
        {
            totalNoOfJellies = value;
            if (totalNoOfJellies < 0)
                Debug.LogError("totalNoOfJellies < 0");
        }
    }

    internal int TotalNoOfMovingJellies
    {
        get { return totalNoOfMovingJellies; }
        set
        {
            totalNoOfMovingJellies = value;
            if (totalNoOfMovingJellies < 0)
                Debug.LogError("totalNoOfMovingJellies < 0");
        }
    }

    /// <summary>
    /// Top visible row; CalculateBounds only ever raises it, so the board scrolls in one direction
    /// only.
    /// </summary>
    internal int minVisibleRow;

    internal int maxVisibleRow;

    /// <summary>
    /// Middle of the visible rows, (min + max) / 2 with integer division; ShiftLevel moves
    /// CandiesHolder by this many units.
    /// </summary>
    private int followRow;

    /// <summary>
    /// Cleared by MakeMove and set again in Update just before AfterMove runs, so AfterMove runs
    /// once per move, after the board has settled.
    /// </summary>
    private bool afterMoveCalled = true;

    public override void Awake()
    {
        base.Awake();
        GlobalSetup.CheckProjectSettings();

        score = 0;
        moves = 0;
        totalNoOfJellies = 0;
        totalNoOfChocolate = 0;
        totalNoOfMovingJellies = 0;

        // Registered first so that anything reached later through The can find this logic.
        The.gameLogicAbstract = this;
        PrefabLibrary.Add(prefabConfig);

        Music.Play(MusicTrackKind.InGame, false);

        LevelConfig level;
        // Campaign, editor and random server games play the level in The.nextLevel; any other kind
        // plays DevLevel in dev mode with a fixed random seed and a default save.
        if (The.gameKind == GameKind.Campaign || The.gameKind == GameKind.Editor ||
            The.gameKind == GameKind.RandomServerLevel)
        {
            level = The.nextLevel as LevelConfig;
            Debug.Log("Loaded level " + level.Campaign + " " + level.Index);
        }
        else
        {
            dev = true;
            level = DevLevel as LevelConfig;
            UnityEngine.Random.seed = 0;
            The.progress = Progress.CreateDefaultSave();
        }

        IntegrationCallbacks.OnProgressReady = OnAuthorizationSuccessSaveReady;
        IntegrationCallbacks.OnLoginFailed = OnLoginFailed;
        IntegrationCallbacks.OnConnectionFailed = OnConnectionFailed;
        IntegrationCallbacks.OnLoadFromBackup = OnLoadFromBackup;
        IntegrationCallbacks.OnFriendsReceived = OnFriendsReceived;
        IntegrationCallbacks.OnPaymentSystemInit = OnPaymentSystemInit;
        IntegrationCallbacks.UpdateBoosterButton = BoosterButton.UpdateBoosterButton;
        Integration.Init();

        // Recorded before any scrolling, so ShiftLevel can measure the holder's shift against it.
        originalCandiesHolderPosition = CandiesHolder.localPosition;

        // The level is played on a fresh instance of the configured object, and from here on
        // The.level refers to that instance.
        GameObject go = GameObject.Instantiate(level.gameObject);
        The.levelAbstract = go.GetComponent<LevelConfig>();

        The.level.Check();
        // Both limits come from the level's values, adjusted by GlobalLogic's dynamic difficulty.
        MoveLimit = GlobalLogic.GetLimitUsingDynamicDifficulty(The.level, The.level.MoveLimit);
        TimeLimit = GlobalLogic.GetLimitUsingDynamicDifficulty(The.level, The.level.TimeLimit);


        // A new list, but its ItemCount entries are shared with the level, since foreach below can
        // assign Count only on a reference type.
        TargetCandies = new List<ItemCount>(The.level.TargetCandies);

        BoosterButton.UpdateAllButtons();
    }

    // Use this for initialization
    private void Start()
    {
        // Reports a screen view named level_<campaign>_<index>, then takes one life for campaign
        // play unless lives are unlimited.
        ZenmerexHelper.SendAppScreenHit("level_" + The.level.Campaign + "_" + The.level.Index, string.Empty);

        if (The.gameKind == GameKind.Campaign && !Wealth.HasUnlimitedLives())
            Wealth.Consume(WealthType.LIVES, 1, TransactionType.SpendLife);

        ResetScoreMult();
        GameGuiJelly.instance.SetLevel(The.level);

        // The grid is indexed [row, column]; GetCell takes (x = column, y = row) and turns them
        // around.
        cells = new Cell[The.level.numberOfRows, The.level.numberOfColumns];
        for (var column = 0; column < The.level.numberOfColumns; column++)
            for (var row = 0; row < The.level.numberOfRows; row++)
                cells[row, column] = new Cell(column, row);

        // In each column the first available cell from row 0 down becomes the generator.
        // Unavailable but passable cells are skipped; an unavailable, impassable cell ends the
        // search and leaves that column with no generator. Example: rows 0 and 1 passable gaps and
        // row 2 available, so row 2 spawns candies.
        for (var column = 0; column < The.level.numberOfColumns; column++)
            for (var row = 0; row < The.level.numberOfRows; row++)
            {
                var cell = cells[row, column];
                if (!cell.cellConfig.isAvalable)
                {
                    if (cell.cellConfig.isPassable)
                        continue;
                    break;
                }
                cell.IsGenerator = true;
                break;
            }

        // Neighbour links are filled only after every cell exists, because a cell can point to any
        // of the others.
        foreach (var cell in cells)
            cell.FillNeighbours();

        FillCandies();

        // A negative target count means "as many as the board starts with", so FillCandies must
        // run first to give GetCandyCount something to count.
        foreach (var itemCount in TargetCandies)
        {
            if (itemCount.Count < 0)
                itemCount.Count = GetCandyCount(itemCount);
        }

        // This BlockInput and the Lock below keep the board idle until StartGame releases both,
        // either at once or after the mission popup closes.
        BlockInput();
        if (The.level.WinCondition == WinCondition.None)
            Debug.LogError("No win condition");

        Lock();
        CalculateBounds();
        // Levels taller than the window start offset by the top row plus 9 / 2 + 2, which is 6
        // rows; ShiftLevel then slides the board back to followRow. Shorter levels need no
        // scrolling and hide both borders.
        CandiesHolder.transform.localPosition = new Vector3(0, followRow, 0);

        var bottom = Cell.GetTargetPosition(0, maxVisibleRow);
        var top = Cell.GetTargetPosition(0, minVisibleRow);

        BottomBorder.transform.localPosition = new Vector2(0, bottom.y - 0.5f);
        TopBorder.transform.localPosition = new Vector2(0, top.y + 0.5f);

        BottomBorder.transform.parent = Board.transform;
        TopBorder.transform.parent = Board.transform;

        if (The.level.numberOfRows > MaxVerticalVisibleRows)
        {
            CandiesHolder.transform.localPosition = new Vector3(0, GetMaxPossibleTopRow() + MaxVerticalVisibleRows / 2 + 2,
                0);
        }
        else
        {
            BottomBorder.gameObject.SetActive(false);
            TopBorder.gameObject.SetActive(false);
        }

        // The first callback tells FillCorners which coordinates are playable, off-grid counting
        // as not playable; the second places each corner prefab half a cell up and to the left of
        // the cell's position.
        GamePrefabs.instance.corners.FillCorners(The.level.numberOfColumns, The.level.numberOfRows,
            (x, y) =>
            {
                var c = GetCell(x, y);

                if (c == null || !c.cellConfig.isAvalable)
                    return false;

                return true;
            }, (x, y, prefab) => { AddChild(prefab, Cell.GetTargetPosition(x, y) + new Vector3(-0.5f, 0.5f)); },
            false);

        // Dev and editor games start at once; other games wait one second and show the mission
        // popup, whose close calls StartGame.
        if (dev || The.gameKind == GameKind.Editor)
        {
            StartGame();
        }
        else
        {
            UIUtils.SetTimeout(() => { MissionPopup.ShowPopup(The.level, StartGame); }, 1000, "StartGame");
        }
    }

    /// <summary>
    /// Counts the cells whose candy fits the given target entry.
    /// </summary>
    private int GetCandyCount(ItemCount itemCount)
    {
        var total = 0;
        foreach (var cell in cells)
        {
            if (cell.candy != null && cell.candy.Fit(itemCount))
                total++;
        }

        return total;
    }

    private void StartGame()
    {
        // Releases the Lock and BlockInput taken in Start and zeroes both timers, so time used by
        // the intro and popup does not count.
        Unlock();
        gameStarted = true;
        chocolateNextSpawnTimer = 0f;
        passedTime = 0;

        UnblockInput();
        GameGuiJelly.instance.Sync();
        SoundUtils.PlaySound(SoundFxManager.instance.StartGame);
    }

    private void ResetScoreMult()
    {
        ScoreMult = 1;
    }

    /// <summary>
    /// A start color of 0 means no preset color, passed on as null. An exception from one cell is
    /// logged and the loop moves on to the next cell.
    /// </summary>
    private void FillCandies()
    {
        foreach (var cell in cells)
        {
            if (!cell.CanFill())
                continue;

            ColorKind? startColor = null;

            if (cell.cellConfig.startColor != 0)
                startColor = cell.cellConfig.startColor;
            ItemKind startKind = cell.cellConfig.startItem;
            try
            {
                cell.FillCandy(null, startKind, startColor, true, cell.cellConfig);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        ResetHintTimer();
    }

    private void Reshuffle()
    {
        // The shuffling flag also keeps ShowHint from starting a second reshuffle while the board
        // is locked.
        if (shuffling)
            return;
        shuffling = true;

        GuiBase.SpawnBigText(Localization.Get("ShuffleAction"), null, 1.3f);
        SoundUtils.PlaySound(SoundFxManager.instance.Shuffle);
        StartCoroutine(ReshuffleCoroutine());
    }

    private IEnumerator ReshuffleCoroutine()
    {
        // Timer and board stay locked for the whole shuffle; both are released at the end, or the
        // game is lost if no attempt works.
        LockTimer();
        Lock();
        yield return new WaitForSeconds(1f);

        bool success = false;
        // Up to 300 attempts. Each one takes every shuffleable candy out of its cell, shuffles the
        // list and deals it back into the same cells. It stops at the first layout in which
        // CalculateHints finds a move.
        for (var i = 0; i < 300; i++)
        {
            if (i > 0)
                Debug.Log("Shuffle " + i);
            var candies = new List<CandyObject>();
            // This local list shadows the field, so the grid is reached through this.cells inside
            // the loop.
            var cells = new List<Cell>();
            foreach (var cell in this.cells)
            {
                if (cell.CanShuffle())
                {
                    var c = cell.candy;
                    cells.Add(cell);
                    c.ClearCell();
                    candies.Add(c);
                }
            }

            candies.Shuffle();
            var candyIndex = 0;
            foreach (var cell in cells)
            {
                if (candyIndex < candies.Count)
                {
                    var candy = candies[candyIndex];
                    // Candies that ReplaceOnShuffle are killed without effects and their cell gets
                    // a new normal candy; others are placed raw in the new cell.
                    if (candy.ReplaceOnShuffle())
                    {
                        candy.KillSilent(true, false);
                        cell.AddNormalCandy();
                    }
                    else
                    {
                        candy.SetCellRaw(cell);
                    }

                    candyIndex++;
                }
            }

            if (candyIndex < candies.Count)
            {
                Debug.LogError("i < candies");
            }

            // Only the visible rows are searched, because CalculateHints scans minVisibleRow to
            // maxVisibleRow.
            var candyHints = CalculateHints(false);
            if (candyHints.Count > 0)
            {
                success = true;
                // The layout is committed only on success: each single-cell candy is set into its
                // cell with SetCell.
                foreach (Cell cell in this.cells)
                {
                    if (cell.candy != null && !CandyHelper.IsMultiCellCandy(cell.candy.GetKind()))
                    {
                        cell.candy.SetCell(cell, null, false, true);
                    }
                }

                break;
            }
        }

        // After 300 failed attempts the level is lost with NoPossibleMoves, and the timer and
        // board locks taken above are kept.
        if (!success)
        {
            Lose(LostCondition.NoPossibleMoves);
            shuffling = false;
            yield break;
        }

        // Waits until every candy is Ready, then one more second, before handing the board back.
        while (true)
        {
            var ready = true;
            foreach (var cell in this.cells)
            {
                ready &= cell.candy == null || cell.candy.Ready;
            }

            if (ready)
                break;

            yield return null;
        }

        yield return new WaitForSeconds(1f);
        Unlock();
        ResetHintTimer();
        UnlockTimer();
        shuffling = false;
    }

    private void LockTimer()
    {
        timerLock++;
    }

    private void UnlockTimer()
    {
        timerLock--;
    }

    private bool IsTimerLocked()
    {
        return timerLock > 0;
    }

    /// <summary>
    /// Returns null for any coordinate off the grid, so callers can probe neighbours without
    /// checking bounds.
    /// </summary>
    public Cell GetCell(int x, int y)
    {
        if (x < 0 || x >= The.level.numberOfColumns || y < 0 || y >= The.level.numberOfRows)
            return null;
        return cells[y, x];
    }

    public void MakeMove()
    {
        // Order matters: pending neighbour hits are applied, the pending multiplier reset is
        // cancelled so combos carry on, and afterMoveCalled is cleared so Update runs AfterMove
        // once the board settles.
        KillNeighbours();
        CancelInvoke("ResetScoreMult");
        afterMoveCalled = false;
        CancelHint();
        moves++;
        ResetHintTimer();
        foreach (Cell cell in cells)
        {
            if (cell.candy != null)
                cell.candy.AfterMove();
        }

        GameGuiJelly.instance.Sync();
    }

    /// <summary>
    /// Stops the hinted candies and also every candy on the board, then starts an empty hint list.
    /// </summary>
    public void CancelHint()
    {
        foreach (var candy in hint)
            candy.StopAnimating();
        hint = new List<CandyObject>();
        foreach (var cell in cells)
        {
            if (cell.candy != null)
                cell.candy.StopAnimating();
        }
    }

    public void ResetHintTimer()
    {
        hintShowed = false;
    }

    /// <summary>
    /// Reads as CheatsAi || (gameStarted &amp;&amp; !gameFinished); the AI cheat allows moves even
    /// before the start or after the end.
    /// </summary>
    private bool CanMove()
    {
        return CheatsAi || gameStarted && !gameFinished;
    }

    /// <summary>
    /// Swaps the cells of two candies in both directions; both must already have a cell.
    /// </summary>
    public void SpawnCandyTemp(CandyObject a, CandyObject b)
    {
        var cell = a.Cell;
        a.Cell = b.Cell;
        b.Cell = cell;
        a.Cell.candy = a;
        b.Cell.candy = b;
    }

    private void Update()
    {
        // Bounds are recalculated every frame so the visible window follows the tracked item as
        // the board changes.
        CalculateBounds();

        if (TotalNoOfJellies != totalNoOfJelliesPrev)
        {
            totalNoOfJelliesPrev = TotalNoOfJellies;
            GameGuiJelly.instance.Sync();
        }

        if (TotalNoOfChocolate != totalNoOfChocolatePrev)
        {
            totalNoOfChocolatePrev = TotalNoOfChocolate;
            GameGuiJelly.instance.Sync();
        }

        PintHelper.CheckHacking();

        if (!gameStarted)
            return;

        // Both timers run only while the game is live, no timer lock is held and no in-game popup
        // is open, scaled by timerScale.
        if (!gameFinished && gameStarted && !IsTimerLocked() && !IngamePopup.PopupsShown())
        {
            passedTime += Time.deltaTime * timerScale;
            chocolateNextSpawnTimer += Time.deltaTime * timerScale;
        }

        // When the chocolate timer passes the level's delay, it restarts from zero and chocolate
        // spawns; the hint is reset since the board changed.
        if (The.level.IsChocolateTimer && chocolateNextSpawnTimer > The.level.ChocolateSpawnDelay)
        {
            chocolateNextSpawnTimer = 0f;
            Chocolate.SpawnChocolate();
            ResetHintTimer();
        }

        Cheats();

        if (!IsFallLocked())
            Fall();

        // AnimateBonusBurnEffects returns at once with no lock when there is nothing to play.
        // Otherwise it takes Lock before its first yield, which fails the same check on the next
        // line.
        if (!IsInputLocked() && IsReady() && IsUnlocked())
            StartCoroutine(AnimateBonusBurnEffects());

        if (!IsInputLocked() && IsReady() && IsUnlocked())
        {
            // ShiftLevel locks and, if no scroll is needed, unlocks before its first yield. So the
            // IsUnlocked check just below is true only when the board is already in place; during
            // a scroll, input, AfterMove and the win and lose checks wait.
            StartCoroutine(ShiftLevel());

            if (IsUnlocked())
            {
                BoardTouch.ManualUpdate();
                // Runs only once the board is ready and unlocked after a move, so effects of
                // falling candies are included.
                if (afterMoveCalled == false)
                {
                    afterMoveCalled = true;
                    AfterMove();
                }
                // IsReady is checked again because AfterMove may have changed the board.
                if (IsReady())
                {
                    CheckHint();
                    CheckWin();
                    CheckLoseTimeLimit();

                    if (GlobalSetup.bot && !IngamePopup.PopupsShown())
                    {
                        ShowHint();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the queued bonus line effects: each flies to a random normal candy and turns it into a
    /// vertical or horizontal line candy on arrival. Effects beyond the number of available candies
    /// are destroyed.
    /// </summary>
    private IEnumerator AnimateBonusBurnEffects()
    {
        if (Chain.burnEffects.Count == 0)
        {
            yield break;
        }

        // Copied, then cleared at once, so effects queued while this runs are not played twice.
        var burnCandyLineEffects = new List<BurnCandyLineEffect>(Chain.burnEffects);
        Chain.burnEffects.Clear();


        var duration = 1f;
        Lock();
        LockFall();
        BlockInput();

        var normalCandies = Chain.ListRandomNormalCandies();

        for (var index = 0; index < burnCandyLineEffects.Count; index++)
        {
            BurnCandyLineEffect burnEffect = burnCandyLineEffects[index];
            if (index < normalCandies.Count)
            {
                bool isVertical = UnityEngine.Random.value < 0.5f;
                NormalCandy victim = normalCandies[index];
                The.gameLogic.AnimateFlyLineCandy(burnEffect.effectObject, victim, burnEffect.origin, isVertical, duration,
                    aVictim =>
                    {
                        SoundUtils.PlaySound(SoundFxManager.instance.Line);
                        aVictim.AddBurnEffect(isVertical ? BurnEffect.Vertical : BurnEffect.Horizontal);
                    });
                // A 0.1-second gap between launches; the board, fall and input stay locked until
                // the last flight of 1 second has landed.
                yield return new WaitForSeconds(.1f);
            }
            else
            {
                Destroy(burnEffect.effectObject.gameObject);
            }
        }

        yield return new WaitForSeconds(duration);
        UnlockFall();
        Unlock();
        UnblockInput();
    }

    /// <summary>
    /// Win is checked before lose, so a last move that reaches the goal wins instead of running out
    /// of moves.
    /// </summary>
    private void AfterMove()
    {
        KillNeighbours();

        CheckBurn();
        MovingJelly.CheckMovingJelly();
        GameGuiJelly.instance.Sync();
        Chocolate.CheckChocolate();

        CheckWin();

        if (!gameFinished)
        {
            CheckLose();
            ScheduleResetScoreMove();
            CheckHint();
        }
    }

    /// <summary>
    /// Applies the queued neighbour hits. Cells also recorded through AddToBurned are skipped, so a
    /// cell burned itself is not hit again as a neighbour. Both sets are cleared afterward.
    /// </summary>
    private void KillNeighbours()
    {
        foreach (var cell in killedNeighbours)
        {
            if (!burned.Contains(cell))
                cell.OnNeighbourKilled();
        }

        killedNeighbours.Clear();
        burned.Clear();
    }

    /// <summary>
    /// Cancelling first keeps a single pending reset; ScoreMult returns to 1 one second after the
    /// last move ends unless another move comes first.
    /// </summary>
    private void ScheduleResetScoreMove()
    {
        CancelInvoke("ResetScoreMult");
        Invoke("ResetScoreMult", 1);
    }

    /// <summary>
    /// Shows a hint once per board state, while no chain is being built; if a chain exists it
    /// resets so it can try again later.
    /// </summary>
    private void CheckHint()
    {
        if (hintShowed)
        {
        }
        else
        {
            if (Chain.IsEmpty())
            {
                hintShowed = true;
                ShowHint();
            }
            else
            {
                ResetHintTimer();
            }
        }
    }

    /// <summary>
    /// Hints are computed only on a settled board. Developer mode picks the highest-scoring chain,
    /// otherwise a random one. No chain at all starts a reshuffle.
    /// </summary>
    private void ShowHint()
    {
        CancelHint();
        CheckBurn();
        if (!IsReady())
        {
            ResetHintTimer();
            return;
        }

        var bestHint = GlobalSetup.developer;

        var candyHints = CalculateHints(bestHint);
        if (candyHints.Count > 0)
        {
            if (bestHint)
                hint = GetBestHint(candyHints);
            else
                hint = GetRandomHint(candyHints);

            UpdateHint();

            ProcessAI(candyHints);
        }
        else
        {
            Reshuffle();
        }
    }

    /// <summary>
    /// Iterate over matrix to find matches.
    /// </summary>
    /// <returns>List of Hints i.e. list of candies to click</returns>
    private List<List<CandyObject>> CalculateHints(bool bestHint)
    {
        // Scans visible rows top to bottom, building one chain from each candy. A chain counts
        // when it holds at least 3 candies and Chain.CanBurnChain accepts it.
        List<List<CandyObject>> result = new List<List<CandyObject>>();
        for (var row = minVisibleRow; row <= maxVisibleRow; row++)
        for (var column = 0; column < The.level.numberOfColumns; column++)
        {
            var cell = GetCell(column, row);
            if (cell.candy == null)
                continue;

            // Outside best-hint mode, a candy already in a found chain does not start a new one,
            // so each group gives at most one hint; best-hint mode tries every start.
            if (!bestHint)
            {
                bool alreadyExists = false;
                foreach (var chains in result)
                    alreadyExists |= chains.Contains(cell.candy);

                if (alreadyExists)
                    continue;
            }

            List<CandyObject> hint = new List<CandyObject>();
            GetHintChain(cell, new List<CandyObject>(), hint);
            if (hint.Count >= 3 && Chain.CanBurnChain(hint))
                result.Add(hint);
        }

        return result;
    }

    private static List<CandyObject> GetRandomHint(List<List<CandyObject>> hints)
    {
        return hints[UnityEngine.Random.Range(0, hints.Count)];
    }

    /// <summary>
    /// Depth-first search over the 8 neighbours. It returns false without adding anything for an
    /// empty, invisible, already visited or unfitting cell, and true once the candy is added. The
    /// first neighbour that extends the chain ends the search at this level, so the result is one
    /// path, not the whole group.
    /// </summary>
    private bool GetHintChain(Cell cell, List<CandyObject> processed, List<CandyObject> chain)
    {
        var candyObject = cell.candy;
        if (candyObject == null || processed.Contains(candyObject) || !cell.IsVisible() || cell.candy == null)
            return false;
        processed.Add(candyObject);
        if (!candyObject.CanContinueChain(chain))
            return false;
        chain.Add(candyObject);
        foreach (var n in Neighbours8)
        {
            var neighbour = cell.GetNeighbour(n.x, n.y);
            if (neighbour != null && neighbour.CanContinueChain(chain) &&
                GetHintChain(neighbour.Cell, processed, chain))
                break;
        }

        return true;
    }

    private void UpdateHint()
    {
        foreach (CandyObject candy in hint)
        {
            candy.StopAnimating();
            candy.AnimateIn(2f);
        }
    }

    /// <summary>
    /// Global cheats run first; the rest only when GlobalSetup.cheats is on.
    /// </summary>
    private void Cheats()
    {
        GlobalLogic.Cheats();
        if (!GlobalSetup.cheats)
            return;

        // Keypad plus and minus scale time by 1.5, clamped to about 0.01 to 100.
        if (Utils.GetKeyDown(KeyCode.KeypadPlus, false, false, false))
            Utils.SetTimeScale(Mathf.Clamp(Time.timeScale * 1.5f, 0.011f, 99f));
        else if (Utils.GetKeyDown(KeyCode.KeypadMinus, false, false, false))
            Utils.SetTimeScale(Mathf.Clamp(Time.timeScale / 1.5f, 0.01f, 100f));

        // Holding a shift key sets time scale to 0.1 or 10, and letting go restores 1. A time
        // scale at zero is left alone.
        if (Input.GetKeyDown(KeyCode.LeftShift) && Math.Abs(Time.timeScale) > 0.0001f)
            Utils.SetTimeScale(0.1f);

        if (Input.GetKeyDown(KeyCode.RightShift) && Math.Abs(Time.timeScale) > 0.0001f)
            Utils.SetTimeScale(10f);

        if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
        {
            if (Math.Abs(Time.timeScale) > 0.0001f)
                Utils.SetTimeScale(1f);
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            Debug.Log("Locked count = " + locked);
            Debug.Log("Locked fall = " + lockedFall);
            Debug.Log("inputIsBlocked = " + inputIsBlocked);
            foreach (var cell in cells)
            {
                var candy = cell.candy;
                if (candy != null)
                {
                    if (candy.IsLocked())
                        Debug.Log("Locked " + candy);
                    if (candy.IsLockedSoft())
                        Debug.Log("Locked soft " + candy);
                }
            }
        }

        if (Utils.GetKeyDown(KeyCode.F10, false, false, false))
            Reshuffle();

        if (Utils.GetKeyDown(KeyCode.F11, false, false, false))
            Win();

        // The F11 variant whose last GetKeyDown flag is true sets moves and passed time to their
        // limits, so the lose check fires.
        if (Utils.GetKeyDown(KeyCode.F11, false, false, true))
        {
            moves = MoveLimit;
            passedTime = TimeLimit.GetValue();
            GameGuiJelly.instance.Sync();
        }

        // Toggles the AI cheat, which lets ProcessAI play; the move limit is raised to 1000000.
        if (Utils.GetKeyDown(KeyCode.F12, false, false, false))
        {
            CheatsAi = !CheatsAi;
            MoveLimit = 1000000;
        }

        if (Utils.GetKeyDown(KeyCode.F8, false, false, false))
            Wealth.Add(WealthType.RUBIES, 1000, TransactionType.Cheats);
    }

    /// <summary>
    /// Does nothing before the start, after the end, while the AI cheat is on, or once
    /// PintHelper.WasHacked is set; otherwise calls Win when the level's condition is met.
    /// </summary>
    private bool CheckWin()
    {
        if (!gameStarted || gameFinished || CheatsAi || PintHelper.WasHacked)
            return false;
        var win = IsWin();
        if (win)
            Win();
        return false;
    }

    /// <summary>
    /// Maps the level's win condition to its test. None never wins, and an unknown value throws.
    /// </summary>
    private bool IsWin()
    {
        bool win = false;
        switch (The.level.WinCondition)
        {
            case WinCondition.None:
                break;
            case WinCondition.Scores:
                if (WinByScores())
                    win = true;
                break;
            case WinCondition.DestroyTargetItems:
            case WinCondition.CollectTargetItems:
            case WinCondition.ShowTargetItems:
                if (WinByEmptyTargetItems())
                    win = true;
                break;
            case WinCondition.DestroyAllMovingJelly:
                if (WinByDestroyAllMovingJelly())
                    win = true;
                break;
            case WinCondition.DestroyAllJelly:
                if (WinByDestroyAllJelly())
                    win = true;
                break;
            case WinCondition.DestroyAllChocolate:
                if (WinByDestroyAllChocolate())
                    win = true;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return win;
    }

    /// <summary>
    /// True when no target entry has a count above zero, including when the list is empty.
    /// </summary>
    private bool WinByEmptyTargetItems()
    {
        foreach (var itemCount in TargetCandies)
            if (itemCount.Count > 0)
                return false;
        return true;
    }

    private bool WinByDestroyAllChocolate()
    {
        return TotalNoOfChocolate <= 0;
    }

    private bool WinByDestroyAllJelly()
    {
        return TotalNoOfJellies <= 0;
    }

    private bool WinByDestroyAllMovingJelly()
    {
        return TotalNoOfMovingJellies <= 0;
    }

    /// <summary>
    /// On time-limited levels the score can only win once time has run out; without a time limit,
    /// reaching TargetScore wins at once.
    /// </summary>
    private bool WinByScores()
    {
        return (!The.level.IsTimeLimit || IsGameEndedByTimeLimit()) && score >= The.level.TargetScore;
    }

    public override void Win()
    {
        // Only the first call has any effect; gameFinished is set right after base.Win.
        if (gameFinished)
            return;

        base.Win();
        gameFinished = true;
        StartCoroutine(WinCoroutine());
    }

    private IEnumerator WinCoroutine()
    {
        BlockInput();
        yield return StartCoroutine(WaitForCrash());

        // Leftover moves are spent after the win. Each one turns a random visible plain normal
        // candy into a line candy that flies in from the moves panel. Candies are converted in
        // batches of up to five, with the gap shrinking by 10% each time (0.25 s, 0.225 s, 0.2025
        // s...). MakeMove counts each conversion as a move, and WaitForCrash clears the board
        // between batches. A batch that finds no candy to convert at its start ends the spending.
        bool candiesLeft = true;
        while (candiesLeft && moves < MoveLimit)
        {
            float delay = 0.25f;
            for (int i = 0; i < 5; i++)
            {
                List<NormalCandy> possibleCandies = new List<NormalCandy>();
                foreach (Cell cell in The.gameLogic.cells)
                {
                    if (cell.IsVisible())
                    {
                        NormalCandy candy = cell.candy as NormalCandy;
                        if (candy != null && candy.GetKind() == ItemKind.Normal)
                        {
                            possibleCandies.Add(candy);
                        }
                    }
                }

                if (possibleCandies.Count > 0)
                {
                    NormalCandy victim = possibleCandies[UnityEngine.Random.Range(0, possibleCandies.Count)];
                    bool isVertical = UnityEngine.Random.value < 0.5f;

                    AnimateFlyLineCandy(
                        Instantiate(GamePrefabs.instance.bonusEffect),
                        victim,
                        GuiBase.FromUIPositionToWorld(GameGuiJelly.instance.timeMovesPanel.transform.position),
                        isVertical,
                        0.4f);

                    yield return new WaitForSeconds(delay);
                    victim.AddBurnEffect(isVertical ? BurnEffect.Vertical : BurnEffect.Horizontal);
                    delay *= 0.9f;

                    MakeMove();
                    if (moves >= MoveLimit)
                        break;
                }
                else
                {
                    candiesLeft = i > 0;
                    break;
                }
            }

            yield return StartCoroutine(WaitForCrash());
        }

        yield return new WaitForSeconds(1f);
        LevelComplete();
    }

    /// <summary>
    /// Places the effect at initialPos under Board, tweens it to the victim and destroys it when
    /// the flight ends. onComplete, if given, runs after the same delay.
    /// </summary>
    public void AnimateFlyLineCandy(GameObject effectObject, NormalCandy victim, Vector3 initialPos, bool isVertical,
        float timeToFly = 0.4f, Action<NormalCandy> onComplete = null)
    {
        effectObject.transform.position = initialPos;
        effectObject.transform.parent = Board.transform;
        effectObject.transform.localScale = new Vector3(1f, 1f, 1f);
        iTween.MoveTo(effectObject.gameObject, victim.transform.position, timeToFly);
        Destroy(effectObject.gameObject, timeToFly);
        if (onComplete != null)
            StartCoroutine(RunWithDelay(() => { onComplete(victim); }, timeToFly));
    }

    private IEnumerator RunWithDelay(Action onComplete, float timeToFly)
    {
        yield return new WaitForSeconds(timeToFly);
        onComplete();
    }

    /// <summary>
    /// Only campaign games record progress, statistics and rewards; every kind plays the win sound
    /// and shows the win popup, which quits through QuitGame.
    /// </summary>
    void LevelComplete()
    {
        if (The.gameKind == GameKind.Campaign)
        {
            var isFirstTime = false;
            if (The.progress != null)
            {
                // First-time completion must be read before SetLevelCompleted marks the level
                // done.
                if (!ProgressLogic.IsLevelCompleted(The.level))
                    isFirstTime = true;

                ProgressLogic.SetLevelCompleted(The.level.Campaign, The.level.Index, score);
                var starCount = ProgressLogic.GetStars(The.level);
                // The rubies argument after startingRubies is the change since the level began:
                // current rubies minus startingRubies.
                LevelStat.CollectLevelStat(The.level.IndexTotal, score, starCount, string.Empty, true, !isFirstTime,
                    UsedBoostersCount(), startingRubies, Wealth.Get(WealthType.RUBIES) - startingRubies,
                    Wealth.Get(WealthType.RUBIES));
            }

            GlobalLogic.ApplyReward(The.level, isFirstTime);
        }

        SoundUtils.PlaySound(SoundFxManager.instance.Win);

        WinLevelPopup.ShowPopup(The.scenesLogic.QuitGame);
    }

    private IEnumerator WaitForCrash()
    {
        // Up to 1000 rounds. Each round burns at most one explodable candy per visible row,
        // together with what its blast hits. It then applies neighbour hits, waits 0.2 s and until
        // the board is ready, and stops after a round that found nothing.
        for (int i = 0; i < 1000; i++)
        {
            List<BurnedCandy> chainCandies = new List<BurnedCandy>();
            HashSet<Cell> uniqueCells = new HashSet<Cell>();
            bool any = false;
            for (int y = minVisibleRow; y <= maxVisibleRow; y++)
            {
                for (int x = 0; x < The.level.numberOfColumns; x++)
                {
                    Cell cell = GetCell(x, y);
                    CandyObject c = cell.candy;
                    if (c != null && c.CanExplode())
                    {
                        List<BurnedCandy> candies = new List<BurnedCandy>();
                        List<CandyObject> one = new List<CandyObject>();
                        one.Add(c);
                        var burnCandies = Chain.GetBurnedCandies(one, false);
                        foreach (var bc in burnCandies)
                        {
                            // A cell already claimed this round is left out, so overlapping blasts
                            // do not burn the same cell twice.
                            if (uniqueCells.Contains(bc.candy.Cell))
                            {
                            }
                            else
                            {
                                uniqueCells.Add(bc.candy.Cell);
                                candies.Add(bc);
                            }
                        }

                        Chain.BurnCandies(candies, false, () => { });
                        chainCandies.AddRange(candies);
                        any = true;
                        // Leaves the column loop only, so the scan goes on to the next row.
                        break;
                    }
                }
            }

            KillNeighbours();

            yield return new WaitForSeconds(0.2f);

            while (!IsReady())
                yield return null;

            if (!any)
                break;
        }
    }

    private void CheckLose()
    {
        // Ignored before the start, after the end and while the AI cheat is on; otherwise starts
        // the lose check once moves or time are used up.
        if (!gameStarted || gameFinished || CheatsAi)
            return;

        if (IsGameEnded())
        {
            StartCoroutine(CheckLoseCoroutine());
        }
    }

    /// <summary>
    /// True while any candy could still fall, since a fall can still bring matches.
    /// </summary>
    private bool CanPossiblyFallDown()
    {
        foreach (var cell in cells)
        {
            if (cell.candy != null && cell.candy.CanPossiblyFallDown())
                return true;
        }

        return false;
    }

    private IEnumerator CheckLoseCoroutine()
    {
        // Only one instance runs; checkLoseStarted stays set while the offer popups are open.
        if (checkLoseStarted)
            yield break;
        checkLoseStarted = true;
        Debug.Log("CheckLoseCoroutine");
        BlockInput();

        // Loops while the limit is reached. It waits for falling to stop and for the lose timer,
        // which every BlockInput restarts, then tests win, moves and time in that order.
        while (IsGameEnded())
        {
            if (CanPossiblyFallDown())
            {
                yield return null;
                continue;
            }

            if (checkLoseTimer.IsEnded())
            {
                if (IsWin())
                {
                    UnblockInput();
                    yield break;
                }

                if (IsGameEndedByMoveLimit())
                {
                    Debug.Log("IsGameEndedByMoveLimit");
                    UnblockInput();
                    // Each callback checks the limit again, since the player may have won or
                    // bought more in between; a still-ended game loses with MovesOut, otherwise
                    // the check flag is cleared so a later check can run.
                    PreLose(() =>
                    {
                        if (IsGameEndedByMoveLimit())
                            MayLose(SpellKind.AddMoves, () =>
                            {
                                if (IsGameEndedByMoveLimit())
                                    Lose(LostCondition.MovesOut);
                                else
                                    checkLoseStarted = false;
                            }, () => { checkLoseStarted = false; });
                        else
                            checkLoseStarted = false;
                    });
                    yield break;
                }

                if (IsGameEndedByTimeLimit())
                {
                    UnblockInput();
                    Debug.Log("IsGameEndedByTimeLimit");
                    PreLose(() =>
                    {
                        if (IsGameEndedByTimeLimit())
                            MayLose(SpellKind.AddTime, () =>
                            {
                                if (IsGameEndedByTimeLimit())
                                    Lose(LostCondition.TimeOut);
                                else
                                    checkLoseStarted = false;
                            }, () => { checkLoseStarted = false; });
                        else
                            checkLoseStarted = false;
                    });
                    yield break;
                }
            }

            // Neither limit was confirmed in this pass, so check again in one second.
            yield return new WaitForSeconds(1f);
        }

        UnblockInput();
        checkLoseStarted = false;
        Debug.Log("CheckLoseCoroutine fiish");
    }

    private void PreLose(Action onIfNotWin)
    {
        StartCoroutine(PreLoseCoroutine(onIfNotWin));
    }

    /// <summary>
    /// CheckWin runs first, so a goal met on the last move starts Win, and with gameFinished set
    /// the Lose call further on returns without effect.
    /// </summary>
    private IEnumerator PreLoseCoroutine(Action onIfNotWin)
    {
        if (CheckWin() == false)
            onIfNotWin();
        yield break;
    }

    /// <summary>
    /// Holds the board locked while a popup is open. An owned booster shows SpellPopup; otherwise
    /// BuySpellPopup. After a purchase the booster is cast if it can be; after use the game
    /// continues if the limit is no longer reached.
    /// </summary>
    private void MayLose(SpellKind spell, Action onNotBuyBooster, Action onBuyBooster)
    {
        Lock();
        Action onFinishBuy = () =>
        {
            Unlock();
            if (GlobalLogic.CanCastNow(spell))
            {
                The.gameLogic.CastBooster(spell);
                onBuyBooster();
            }
            else
            {
                onNotBuyBooster();
            }
        };
        Action onFinishUse = () =>
        {
            Debug.LogError("onFinishUse Unlock on MayLose");
            Unlock();
            if (IsGameEnded())
            {
                onNotBuyBooster();
            }
            else
            {
                onBuyBooster();
            }
        };

        if (GlobalLogic.CanCastNow(spell))

        {
            SpellPopup.ShowPopup(spell, onFinishUse);
        }
        else
        {
            Debug.Log("BuySpellPopup.ShowPopup");
            BuySpellPopup.ShowPopup(spell, false, onFinishBuy);
        }
    }

    private bool IsGameEnded()
    {
        return IsGameEndedByMoveLimit() || IsGameEndedByTimeLimit();
    }

    private void CheckLoseTimeLimit()
    {
        if (!gameStarted || gameFinished || CheatsAi)
            return;

        if (IsGameEndedByTimeLimit())
        {
            StartCoroutine(CheckLoseCoroutine());
        }
    }

    /// <summary>
    /// A limit counts only if the level has it turned on; moves and time use the adjusted limits
    /// set in Awake plus any booster additions.
    /// </summary>
    private bool IsGameEndedByMoveLimit()
    {
        return The.level.IsMoveLimit && moves >= MoveLimit;
    }

    private bool IsGameEndedByTimeLimit()
    {
        return The.level.IsTimeLimit && passedTime >= TimeLimit;
    }

    public override void Lose(LostCondition lostCondition, Action afterLoseAction = null)
    {
        // The first Lose wins; later calls, including from popup callbacks, do nothing. Campaign
        // losses are counted per lost condition.
        if (gameFinished)
            return;

        if (afterLoseAction == null)
            afterLoseAction = The.scenesLogic.QuitGame;

        if (The.gameKind == GameKind.Campaign)
            GlobalLogic.UpdateTimesFailed(lostCondition);

        Debug.Log("Lose");
        gameFinished = true;
        SoundUtils.PlaySound(SoundFxManager.instance.GameFailed);
        LoseLevelPopup.ShowPopup(lostCondition, afterLoseAction);
    }

    /// <summary>
    /// True only when every candy is Ready, cannot fall and is not locked; an empty cell does not
    /// block readiness.
    /// </summary>
    public bool IsReady()
    {
        foreach (var cell in cells)
        {
            var candyObject = cell.candy;
            if (candyObject != null)
            {
                if (!candyObject.Ready || candyObject.CanFallDown() || candyObject.IsLocked())
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// False off the grid or while the board is locked; otherwise only the Ready flag of the
    /// column's candies is checked.
    /// </summary>
    public bool IsReadyColumn(int column)
    {
        if (column < 0 || column >= The.level.numberOfColumns || !IsUnlocked())
            return false;
        for (var row = 0; row < The.level.numberOfRows; row++)
            if (cells[row, column].candy != null && !cells[row, column].candy.Ready)
                return false;
        return true;
    }

    private void CheckBurn()
    {
        foreach (var cell in cells)
        {
            if (cell.candy != null)
                cell.candy.CheckBurn(false);
        }
    }

    /// <summary>
    /// One falling step per frame. Generators fill their empty cell first, then three passes run
    /// from the second-to-last row up (the last row cannot fall). The passes handle high-priority
    /// diagonal slides, then straight falls, then ordinary diagonal slides.
    /// </summary>
    private void Fall()
    {
        for (var column = 0; column < The.level.numberOfColumns; column++)
        {
            for (var row = 0; row < The.level.numberOfRows; row++)
            {
                // Only the first generator in each column, from row 0 down, is checked for
                // spawning.
                var c = cells[row, column];
                if (!c.IsGenerator)
                    continue;

                if (c.candy == null && c.CanMove())
                {
                    AddNewCandy(c);
                    SoundFxManager.instance.PlaySpawn();
                }

                break;
            }
        }

        // Once a column has a diagonal move, or a diagonal candy that is still busy, the later
        // passes skip that column for the rest of this frame.
        var stopped = new bool[The.level.numberOfColumns];

        for (var row = The.level.numberOfRows - 2; row >= 0; row--)
        {
            for (var column = 0; column < The.level.numberOfColumns; column++)
            {
                if (stopped[column]) continue;
                var c = cells[row, column];
                if (c.candy != null && c.candy.CanFallDiagonalHighPriority() && c.candy.CanFallDown() == false)
                {
                    if (!c.candy.IsUnlockedAndReadyOnProgress())
                    {
                        stopped[column] = true;
                        continue;
                    }

                    if (c.candy.CheckFallDiagonalHighPriority())
                    {
                        stopped[column] = true;
                    }
                }
            }
        }

        for (var row = The.level.numberOfRows - 2; row >= 0; row--)
        {
            for (var column = 0; column < The.level.numberOfColumns; column++)
            {
                if (stopped[column]) continue;
                var c = cells[row, column];
                if (c.candy != null && c.candy.CanFallDown())
                {
                    // A busy candy is skipped here, but unlike the diagonal passes it does not
                    // stop its column.
                    if (!c.candy.IsUnlockedAndReadyOnProgress())
                        continue;

                    if (c.candy.CheckAndFallDown())
                    {
                    }
                }
            }
        }

        for (var row = The.level.numberOfRows - 2; row >= 0; row--)
        {
            for (var column = 0; column < The.level.numberOfColumns; column++)
            {
                if (stopped[column]) continue;
                var c = cells[row, column];
                if (c.candy != null && c.candy.CanFallDiagonal() && c.candy.CanFallDown() == false)
                {
                    if (!c.candy.IsUnlockedAndReadyOnProgress())
                    {
                        stopped[column] = true;
                        continue;
                    }

                    if (c.candy.CheckFallDiagonal())
                    {
                        stopped[column] = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the generator entry that is most behind its schedule. Owed = generated / Interval,
    /// with integer division, minus already generated, and only a positive lead counts; ties go to
    /// the earlier entry. Example: Interval 10, generated 25, Generated 1 gives 2 - 1 = 1, so that
    /// item spawns. Entries that have reached Count are skipped, and with no pick a normal random
    /// candy appears if the level allows.
    /// </summary>
    private void AddNewCandy(Cell cell)
    {
        generated++;
        ItemGeneratorConfig itemToGenerate = null;
        var maxn = 0;
        foreach (var itemGeneratorConfig in The.level.ItemGenerator)
        {
            if (itemGeneratorConfig.Generated == itemGeneratorConfig.Count)
                continue;
            var itemGeneratedCount = generated / itemGeneratorConfig.Interval;
            var diff = itemGeneratedCount - itemGeneratorConfig.Generated;
            if (diff > maxn)
            {
                maxn = diff;
                itemToGenerate = itemGeneratorConfig;
            }
        }

        if (itemToGenerate != null)
        {
            cell.FillCandy(-1, itemToGenerate.ItemKind, itemToGenerate.ColorKind, true);
            itemToGenerate.Generated++;
        }
        else if (The.level.generateNormalCandies)
        {
            cell.FillCandy(-1, ItemKind.Normal, ColorKind.Random, true);
        }
    }

    public GameObject AddChild(GameObject prefab, Vector3 localPosition)
    {
        // A null prefab is logged and gives null; otherwise the copy goes under CandiesHolder at
        // unit scale.
        if (prefab == null)
        {
            Debug.LogError("Adding child failed! Prefab is null!");
            return null;
        }

        GameObject go = Instantiate(prefab);
        go.transform.parent = CandiesHolder;
        go.transform.localPosition = localPosition;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public ColorKind GetRandomColor()
    {
        // Random.Range with ints excludes the upper bound, so 5 colours give values 1 to 5; 0 is
        // never produced.
        return (ColorKind) UnityEngine.Random.Range(1, The.level.numberOfColours + 1);
    }

    public ColorKind GetRandomHarvestColor()
    {
        // Gives 1 up to harvest.Length - 1, so index 0 of the harvest array is never chosen.
        return (ColorKind) UnityEngine.Random.Range(1, GamePrefabs.instance.harvest.Length);
    }

    public struct XY
    {
        internal int x;
        internal int y;
    }

    /// <summary>
    /// Offsets of the four orthogonal neighbours as (column, row) steps, used for neighbour hits.
    /// </summary>
    public static XY[] Neighbours4 =
    {
        new XY() {x = -1, y = 0},
        new XY() {x = 1, y = 0},
        new XY() {x = 0, y = -1},
        new XY() {x = 0, y = 1}
    };

    /// <summary>
    /// The four orthogonal offsets followed by the four diagonals; GetHintChain tries them in this
    /// order, so straight links come first.
    /// </summary>
    public static XY[] Neighbours8 =
    {
        new XY() {x = -1, y = 0},
        new XY() {x = 1, y = 0},
        new XY() {x = 0, y = -1},
        new XY() {x = 0, y = 1},
        new XY() {x = -1, y = -1},
        new XY() {x = 1, y = 1},
        new XY() {x = 1, y = -1},
        new XY() {x = -1, y = 1}
    };

    /// <summary>
    /// Filled by OnNeighbourKilled and AddToBurned during a move and emptied by KillNeighbours; as
    /// sets, they hit a cell next to several destroyed candies only once.
    /// </summary>
    private HashSet<Cell> killedNeighbours = new HashSet<Cell>();
    private HashSet<Cell> burned = new HashSet<Cell>();

    /// <summary>
    /// Queues the four orthogonal neighbours of a destroyed cell that lie on the grid.
    /// </summary>
    public void OnNeighbourKilled(int column, int row)
    {
        foreach (var n in Neighbours4)
        {
            var cell = GetCell(column + n.x, row + n.y);
            if (cell != null)
                killedNeighbours.Add(cell);
        }
    }

    /// <summary>
    /// Add scores. Score do not directly used to count win
    /// </summary>
    /// <param name="scores"></param>
    /// <param name="context">GameObject that triggered score gaining i.e. candy</param>
    /// <param name="colorKind"></param>
    public void AddScoreNoMult(int scores, GameObject context, ColorKind colorKind)
    {
        // Adds the amount exactly as given and shows it as floating text at the context object's
        // position in the given color.
        score += scores;
        GameGuiJelly.instance.Sync();
        GuiBase.SpawnColoredText(context.transform.position, scores, (int) colorKind);
    }

    /// <summary>
    /// Adds score with Score Mult. Some scores also affect win process
    /// </summary>
    /// <param name="scores"></param>
    /// <param name="context">GameObject that triggered score gaining i.e. candy</param>
    /// <param name="colorKind"></param>
    public void AddScore(int scores, GameObject context, ColorKind colorKind)
    {
        // Every call in the same frame gets the same multiplier: the previous call raised it, so
        // it is lowered again first. Example from 1: first call scores x1 and sets 2; a second
        // call that frame lowers to 1, scores x1, sets 2; next frame scores x2 and sets 3. The cap
        // is 7, and the sound plays only on a frame's first call.
        if (lastScoreMultIncreaseFrame == Time.frameCount)
        {
            ScoreMult--;
        }
        else
        {
            SoundFxManager.instance.PlayLineBurn(ScoreMult - 1);
        }

        AddScoreNoMult(scores * ScoreMult, context, colorKind);
        lastScoreMultIncreaseFrame = Time.frameCount;
        ScoreMult++;
        if (ScoreMult > 7) ScoreMult = 7;
    }

    public void OnDestroyCandy(CandyObject candy)
    {
        // Destroying a hinted candy drops the hint so a new one can be shown.
        if (hint.Contains(candy))
        {
            CancelHint();
            ResetHintTimer();
        }

        // For destroy goals each fitting target entry goes down by one; a candy that fits two
        // entries lowers both.
        if (The.level.WinCondition == WinCondition.DestroyTargetItems)
        {
            foreach (var itemCount in TargetCandies)
            {
                if (candy.Fit(itemCount))
                {
                    itemCount.Decrease();
                    UpdateGoal();
                }
            }
        }

        CheckShowTargetItemOnDestroy(candy);
    }

    /// <summary>
    /// Update candy count for "level has to show target items" goal
    /// </summary>
    public void CheckShowTargetItemOnDestroy(CandyObject candy)
    {
        // For show goals a fitting candy that is destroyed no longer counts as shown, so its count
        // goes back up; creating one lowers it. Example: count 3, one created gives 2, that one
        // destroyed gives 3.
        if (The.level.WinCondition == WinCondition.ShowTargetItems)
        {
            foreach (var itemCount in TargetCandies)
            {
                if (candy.Fit(itemCount))
                {
                    itemCount.Count++;
                    UpdateGoal();
                }
            }
        }
    }

    public void OnCreateCandy(CandyObject candy)
    {
        CheckShowTargetItemsOnCreate(candy);
    }

    public void CheckShowTargetItemsOnCreate(CandyObject candy)
    {
        if (The.level.WinCondition == WinCondition.ShowTargetItems)
        {
            foreach (var itemCount in TargetCandies)
            {
                if (candy.Fit(itemCount))
                {
                    itemCount.Decrease();
                    Debug.Log("Left " + itemCount);
                    UpdateGoal();
                }
            }
        }
    }

    private void UpdateGoal()
    {
        GameGuiJelly.instance.Sync();
    }

    public Cell GetDownCell(int column, int row)
    {
        var cell = GetCell(column, row);
        if (cell == null) return null;
        return cell.Down;
    }

    public void OnHarvestCollected(CandyObject candy)
    {
        // For collect goals each harvest that fits a target entry lowers that entry by one and
        // plays the collect sound.
        if (The.level.WinCondition == WinCondition.CollectTargetItems)
        {
            var itemKind = candy.GetKind();
            var colorKind = candy.GetColor();
            Debug.Log("Collected:" + itemKind + " color:" + colorKind);

            foreach (var itemCount in TargetCandies)
            {
                if (candy.Fit(itemCount))
                {
                    itemCount.Count--;
                    Debug.Log("Left " + itemCount);
                    UpdateGoal();
                    SoundUtils.PlaySound(SoundFxManager.instance.HarvestCollected);
                }
            }
        }
    }

    public void BoosterTimeFreeze()
    {
        timerScale = 0.5f;
    }

    public void BoosterShuffle()
    {
        Reshuffle();
    }

    public override void CastBooster(SpellKind spellKind)
    {
        // Nothing happens without a booster in stock. Killer and QuadKiller only arm the next
        // touch; their stock is spent in ActivateKiller, not here.
        if (GlobalLogic.GetBoosterCount(spellKind) == 0)
            return;
        var used = false;
        switch (spellKind)
        {
            case SpellKind.TimeFreeze:
                used = true;
                The.gameLogic.BoosterTimeFreeze();
                break;
            case SpellKind.AddMoves:
                used = true;
                The.gameLogic.BoosterAddMoves(RubySetup.AddMovesCount);
                break;
            case SpellKind.AddTime:
                used = true;
                The.gameLogic.BoosterAddTime(RubySetup.AddTimeCount);
                break;
            case SpellKind.Shuffle:
                used = true;
                The.gameLogic.BoosterShuffle();
                break;
            case SpellKind.Killer:
                The.gameLogic.BoosterKillerCandy(1);
                break;
            case SpellKind.StarEffect:
                used = true;
                The.gameLogic.BoosterAddStartEffect();
                break;
            case SpellKind.QuadKiller:
                The.gameLogic.BoosterKillerCandy(2);
                break;
            default:
                Debug.LogError("Unknown booster " + spellKind);
                break;
        }

        if (used)
            OnBoosterUsed(spellKind);
    }

    protected override void OnBoosterUsed(SpellKind spellKind)
    {
        base.OnBoosterUsed(spellKind);
        GlobalLogic.AddBoosterCount(spellKind, -1, true);
    }

    public void BoosterAddTime(int seconds)
    {
        TimeLimit += seconds;
        Debug.Log("Now time: " + TimeLimit);
        GameGuiJelly.instance.Sync();
    }

    public void BoosterAddMoves(int movesToAdd)
    {
        MoveLimit += movesToAdd;
        Debug.Log("Now moves: " + MoveLimit);
        GameGuiJelly.instance.Sync();
    }

    public void BoosterKillerCandy(int radius)
    {
        killerRadius = radius;
        // The next CustomTouch on a candy or cell content is used up to fire the killer there.
        killerActivated = true;
    }

    public bool CustomTouch(CandyObject candy)
    {
        if (killerActivated)
        {
            killerActivated = false;
            ActivateKiller(candy.Cell);
            return true;
        }

        return false;
    }

    private void ActivateKiller(Cell cell)
    {
        // The square runs from -(radius - 1) to radius - 1 around the touched cell: radius 1 hits
        // only that cell, radius 2 a 3 by 3 block; off-grid cells are skipped.
        for (var w = -killerRadius + 1; w <= killerRadius - 1; w++)
        for (var h = -killerRadius + 1; h <= killerRadius - 1; h++)
        {
            var c = GetCell(cell.column + w, cell.row + h);
            if (c != null)
                c.ActivateKiller();
        }

        if (killerRadius == 1)
        {
            OnBoosterUsed(SpellKind.Killer);
        }
        else
        {
            OnBoosterUsed(SpellKind.QuadKiller);
        }
    }

    public bool CustomTouch(CellContent content)
    {
        if (killerActivated)
        {
            killerActivated = false;
            ActivateKiller(content.cell);
            return true;
        }

        return false;
    }

    public void Lock()
    {
        locked++;
    }

    public void Unlock()
    {
        locked--;
        if (locked < 0)
            Debug.LogError("locked < 0");
    }

    public bool IsUnlocked()
    {
        // True only at exactly zero; an unbalanced Unlock leaves it negative, which logs an error
        // and keeps the board reported as locked.
        return locked == 0;
    }

    public void BlockInput()
    {
        // Each block also restarts the lose timer, so a lose check waits for its timer to end
        // again after the input is blocked.
        inputIsBlocked++;
        ResetLoseTimer();
    }

    public void UnblockInput()
    {
        inputIsBlocked--;
        if (inputIsBlocked > 0)
            ResetLoseTimer();
        if (inputIsBlocked < 0)
            Debug.LogError("inputIsBlocked < 0");
    }

    /// <summary>
    /// Input also counts as locked while the board is not ready, even with no block held.
    /// </summary>
    public bool IsInputLocked()
    {
        return inputIsBlocked > 0 || !IsReady();
    }

    public void LockFall()
    {
        lockedFall++;
    }

    public void UnlockFall()
    {
        lockedFall--;
        if (lockedFall < 0)
            Debug.LogError("lockedFall < 0");
    }

    private bool IsFallLocked()
    {
        return lockedFall > 0;
    }

    public void ResetLoseTimer()
    {
        // Replaces the timer with a new Timer(1f) that CheckLoseCoroutine polls through IsEnded.
        checkLoseTimer = new Timer(1f);
    }

    public void CheckJelly()
    {
        // Debug check: counts the jelly contents on the grid and logs a mismatch with the running
        // counter.
        var count = 0;
        foreach (var cell in cells)
            if (cell.content is AbstractJelly)
                count++;

        if (count != TotalNoOfJellies)
            Debug.LogError(count + " " + TotalNoOfJellies);
    }


    public static string GetSpriteCell(CellKind startItem, ColorKind startColor = 0)
    {
        // Normal cells use the name Block and the listed special kinds use their enum name; any
        // other kind logs an error and gives an empty string.
        switch (startItem)
        {
            case CellKind.Normal:
            {
                return "Block";
            }
            case CellKind.Jelly:
            case CellKind.Jelly2:
            case CellKind.Chocolate:
            case CellKind.MovingJelly:
            {
                return startItem.ToString();
            }
        }

        Debug.LogError("Unknown start item:" + startItem);

        return string.Empty;
    }

    public static string GetSprite(ItemKind startItem, ColorKind startColor = 0)
    {
        // Colored kinds add the color's enum name to their own, uncolored kinds use their name
        // alone, and None or an unknown kind gives an empty string.
        switch (startItem)
        {
            case ItemKind.None:
            {
                return string.Empty;
            }
            case ItemKind.Harvest:
            case ItemKind.Cage:
            case ItemKind.VericalEffect:
            case ItemKind.HorizontalEffect:
            case ItemKind.QuadEffect:
            case ItemKind.Bomb:
            case ItemKind.Key:
            case ItemKind.Lock:
            case ItemKind.StarEffect:
            case ItemKind.Normal:
            {
                return startItem.ToString() + startColor;
            }
            case ItemKind.Creme:
            case ItemKind.Creme2:
            case ItemKind.Chocolate:
            {
                return startItem.ToString();
            }
        }

        Debug.LogError("Unknown start item:" + startItem);
        return string.Empty;
    }

    /// <summary>
    /// Get score for friend by level
    /// </summary>
    /// <param name="thisFriendInfo"></param>
    /// <param name="levelConfig"></param>
    /// <returns></returns>
    public int GetScore(FriendInfo thisFriendInfo, LevelConfig levelConfig)
    {
        // A friend's score for this level, or 0 when the level, any nested piece of the response,
        // the campaign or the level entry is missing.
        if (levelConfig == null)
            return 0;
        var campaign = levelConfig.Campaign;
        var index = levelConfig.Index;
        if (thisFriendInfo.friendInfoResponse != null && thisFriendInfo.friendInfoResponse.campaigns != null &&
            thisFriendInfo.friendInfoResponse.campaigns.levels != null &&
            thisFriendInfo.friendInfoResponse.campaigns.levels.ContainsKey(campaign) &&
            thisFriendInfo.friendInfoResponse.campaigns.levels[campaign].levelScores != null &&
            thisFriendInfo.friendInfoResponse.campaigns.levels[campaign].levelScores.ContainsKey(index))
            return thisFriendInfo.friendInfoResponse.campaigns.levels[campaign].levelScores[index];
        return 0;
    }


    private IEnumerator ShiftLevel()
    {
        // Holds timer and board locks while the holder moves toward original position plus
        // followRow at LevelShiftSpeed per second. When it is within 0.0001, both locks are
        // released, in the same call if no move was needed.
        LockTimer();
        Lock();
        while (true)
        {
            float needShiftRows = followRow;
            var currentShift = CandiesHolder.transform.localPosition.y - originalCandiesHolderPosition.y;
            if (Math.Abs(needShiftRows - currentShift) > 0.0001f)
            {
                CandiesHolder.transform.localPosition = Vector3.MoveTowards(CandiesHolder.transform.localPosition,
                    originalCandiesHolderPosition + new Vector3(0, needShiftRows, 0), Time.deltaTime * LevelShiftSpeed);
            }
            else
            {
                Unlock();
                UnlockTimer();
                break;
            }

            yield return null;
        }
    }

    private int GetTopRow()
    {
        int topRow = 0;
        // With nothing to follow the window stays at row 0.
        if (The.level.follow == ItemKind.None)
            return topRow;

        var maxTopRow = GetMaxPossibleTopRow();

        // Scans from the current top row down, row by row. NonEmpty puts the first movable candy's
        // row at the top. The followed kind, or for SpecialFollow any special item, moving jelly
        // or cell content, gets row - 6, placing it on the third row from the bottom. Example: row
        // 14 gives top row 8, clamped to 0 up to maxTopRow.
        for (int row = minVisibleRow; row < The.level.numberOfRows; row++)
        for (var column = 0; column < The.level.numberOfColumns; column++)
        {
            var cell = GetCell(column, row);
            if (The.level.follow == ItemKind.NonEmpty && cell.candy != null && cell.candy.CanMove())
            {
                return Mathf.Clamp(row, topRow, maxTopRow);
            }

            if (cell.candy != null && cell.candy.GetKind() == The.level.follow)
            {
                return Mathf.Clamp(row - MaxVerticalVisibleRows + 3, topRow, maxTopRow);
            }

            if (The.level.follow == ItemKind.SpecialFollow)
            {
                if ((cell.candy != null && (IsSpecialKind(cell.candy.GetKind()) || cell.candy.movingJelly != null))
                    || cell.content != null)
                {
                    return Mathf.Clamp(row - MaxVerticalVisibleRows + 3, topRow, maxTopRow);
                }
            }
        }

        // With nothing found the window scrolls as far down as it can.
        return maxTopRow;
    }

    private static int GetMaxPossibleTopRow()
    {
        // Negative for levels shorter than the window; CalculateBounds takes the max with the
        // current top row, so minVisibleRow stays at 0 there.
        return The.level.numberOfRows - MaxVerticalVisibleRows;
    }

    private bool IsSpecialKind(ItemKind kind)
    {
        return kind == ItemKind.Creme || kind == ItemKind.Creme2 || kind == ItemKind.Cage || kind == ItemKind.Harvest ||
               kind == ItemKind.Key || kind == ItemKind.Lock || kind == ItemKind.Bomb || kind == ItemKind.Chocolate;
    }

    private void CalculateBounds()
    {
        int oldMinVisibleRow = minVisibleRow;

        // Example: 15 rows and GetTopRow giving 4 produce rows 4 to 12 and followRow 8. A changed
        // window resets the hint, since hints only cover visible rows.
        minVisibleRow = Mathf.Max(minVisibleRow, GetTopRow());
        maxVisibleRow = Mathf.Min(minVisibleRow + MaxVerticalVisibleRows - 1, The.level.numberOfRows - 1);

        followRow = (minVisibleRow + maxVisibleRow) / 2;
        if (minVisibleRow != oldMinVisibleRow)
        {
            ResetHintTimer();
        }
    }

    private int GetComboScore(List<CandyObject> chain)
    {
        // Sum of the estimated scores of every candy the chain would burn, with
        // Chain.GetBurnedCandies called with true.
        var result = 0;
        List<BurnedCandy> burned = Chain.GetBurnedCandies(chain, true);
        foreach (var burnedCandy in burned)
        {
            result += burnedCandy.candy.GetObjectEstimatedScore();
        }

        return result;
    }

    private List<CandyObject> GetBestHint(List<List<CandyObject>> hints)
    {
        // Keeps the first hint with the highest combo score; returns null only for an empty list.
        var max = int.MinValue;
        List<CandyObject> result = null;
        foreach (var hint in hints)
        {
            var comboScore = GetComboScore(hint);
            if (comboScore > max)
            {
                max = comboScore;
                result = hint;
            }
        }

        return result;
    }

    /// <summary>
    /// Player is bot. Bot plays the best hint on the visible part of the board
    /// </summary>
    private void ProcessAI(List<List<CandyObject>> hints)
    {
        // Plays only under the AI cheat, or as the bot when input is free and no popup is open; on
        // time-limited levels each AI move adds 2 seconds of passed time.
        if (!(CheatsAi || GlobalSetup.bot && !IsInputLocked() && !IngamePopup.PopupsShown()))
            return;

        var best = GetBestHint(hints);
        if (best != null)
        {
            Chain.chain = best;
            Chain.CheckAndBurn();
            if (The.level.IsTimeLimit)
                passedTime += 2f;
        }
    }

    public void BoosterAddStartEffect()
    {
        // The board stays locked until the popups close and 0.1 s has passed; then a random
        // visible normal candy without a burn effect becomes a star candy.
        Lock();
        StartCoroutine(BoosterStarEffectCoroutine());
    }

    private IEnumerator BoosterStarEffectCoroutine()
    {
        while (IngamePopup.PopupsShown())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);
        Unlock();

        List<NormalCandy> possibleCandies = new List<NormalCandy>();
        foreach (Cell cell in The.gameLogic.cells)
        {
            NormalCandy candy = cell.candy as NormalCandy;
            if (candy != null && candy.GetBurnEffect() == BurnEffect.None && cell.IsVisible())
            {
                possibleCandies.Add(candy);
            }
        }

        if (possibleCandies.Count > 0)
        {
            NormalCandy victim = possibleCandies[UnityEngine.Random.Range(0, possibleCandies.Count)];
            victim.AddBurnEffect(BurnEffect.Star);
        }
        else
        {
            Debug.LogError("No space for Mega candy");
        }
    }

    public void AddToBurned(Cell cell)
    {
        // Marks a cell as burned this move so KillNeighbours does not also hit it as a neighbour.
        burned.Add(cell);
    }

    public override bool CanPopupsPauseGame()
    {
        // Popups may pause only a running game that is not in the middle of a lose check.
        return gameStarted && !gameFinished && !checkLoseStarted;
    }


    /// <summary>
    /// Empty handlers; Awake assigns all but OnRubiesChanged to IntegrationCallbacks, and they take
    /// no action here.
    /// </summary>
    public void OnRubiesChanged()
    {
    }

    public void OnLoadFromBackup()
    {
    }

    public void OnFriendsReceived()
    {
    }

    public void OnPaymentSystemInit()
    {
    }

    public void OnLoginFailed(string message)
    {
    }

    public void OnConnectionFailed(string errorMessage)
    {
    }

    public void OnAuthorizationSuccessSaveReady()
    {
    }
}
