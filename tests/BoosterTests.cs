/*
 * Plays levels that use boosters and checks each one from its button to its effect on the running
 * game: the booster command opens SpellPopup, Use spends the booster, and a booster that is out of
 * stock opens BuySpellPopup instead. Start and Use bundle the steps that the tests repeat. Use
 * also asserts that the count drops to zero, so every booster passed to it must be held exactly
 * once at that moment. Other tests cover the offers made when moves or time run out, developer
 * cheat keys, the bot, screen resizing, and the cases in which CanCastNow allows a cast.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoosterTests
{
    static GameLogic Start(string level)
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data(level));
        PlayHelper.Run("click Play");
        return game;
    }

    static void Use(SpellKind spell)
    {
        PlayHelper.Run("booster " + spell);
        Assert.Equal("SpellPopup", PlayHelper.Popup().name);
        PlayHelper.Run("click Use");
        Assert.Equal(0, GlobalLogic.GetBoosterCount(spell));
    }

    [Fact]
    public void EachBoosterWorksFromItsButtonAndAMissingOneIsOfferedForRubies()
    {
        GameLogic game = Start("boosters.json");
        Use(SpellKind.AddMoves);
        // The limits are compared as text, so no cast to their own type is needed.
        Assert.Equal("25", game.MoveLimit.ToString());
        Use(SpellKind.AddTime);
        Assert.Equal("115", game.TimeLimit.ToString());
        Use(SpellKind.TimeFreeze);
        // Two seconds pass but passedTime grows by only about one, so the freeze holds the clock
        // for roughly half of that span.
        float before = game.passedTime;
        Host.Run(2);
        Assert.InRange(game.passedTime - before, 0.9f, 1.1f);

        CandyObject[] board = game.cells.Cast<Cell>().Select(c => c.candy).ToArray();
        Use(SpellKind.Shuffle);
        // Sorting both sides by hash code compares them as sets: the shuffle keeps the same candy
        // objects, and the next assert shows they are no longer in the same places.
        Assert.Equal(board.OrderBy(c => c.GetHashCode()), game.cells.Cast<Cell>().Select(c => c.candy).OrderBy(c => c.GetHashCode()));
        Assert.NotEqual(board, game.cells.Cast<Cell>().Select(c => c.candy).ToArray());

        PlayHelper.Run("booster Killer");
        PlayHelper.Run("click Use");
        // Killer is not spent when Use is clicked; its count stays at 1 until a cell is tapped.
        Assert.Equal(1, GlobalLogic.GetBoosterCount(SpellKind.Killer));
        CandyObject target = game.GetCell(3, 3).candy;
        PlayHelper.Run("tap 3,3");
        // The check uses == rather than Assert.Null, so an overloaded equality that reports
        // destroyed objects as null can pass while the reference is still held.
        Assert.True(target == null);
        Assert.Equal(0, GlobalLogic.GetBoosterCount(SpellKind.Killer));

        PlayHelper.Run("booster QuadKiller");
        PlayHelper.Run("click Use");
        // These are the nine candies whose column and row are both below 3, the 3×3 block around
        // the tapped cell 1,1.
        CandyObject[] block = game.cells.Cast<Cell>().Where(c => c.column < 3 && c.row < 3).Select(c => c.candy).ToArray();
        PlayHelper.Run("tap 1,1");
        Assert.All(block, candy => Assert.True(candy == null));

        Use(SpellKind.StarEffect);
        Assert.Single(game.cells.Cast<Cell>(), c => c.GetBurnEffect() == BurnEffect.Star);

        // With 10 rubies and no Shuffle left, Buy changes neither: the rubies stay at 10 and no
        // Shuffle is added.
        The.progress.rubies = 10;
        PlayHelper.Run("booster Shuffle");
        Assert.Equal("BuySpellPopup", PlayHelper.Popup().name);
        PlayHelper.Run("click Buy");
        Assert.Equal(10, Wealth.Get(WealthType.RUBIES));
        Assert.Equal(0, GlobalLogic.GetBoosterCount(SpellKind.Shuffle));
    }

    [Fact]
    public void OutOfMovesOffersMoreMovesAndDecliningLosesAndRaisesTheNextLimit()
    {
        GameLogic game = Start("lose.json");
        PlayHelper.Run("drag 0,0 0,1 0,2");
        Assert.Equal("SpellPopup", PlayHelper.WaitForPopup().name);
        PlayHelper.Run("click Use");
        // With AddMoves in stock, running out of moves offers SpellPopup, and using it sets the
        // limit to 6 without ending the game.
        Assert.Equal(6, (int) game.MoveLimit);
        Assert.False(game.gameFinished);

        game = Start("lose.json");
        // With AddMoves at zero the same loss offers BuySpellPopup instead, and Cancel ends the
        // game with the moves-out text.
        The.progress.boosters[SpellKind.AddMoves] = 0;
        PlayHelper.Run("drag 0,0 0,1 0,2");
        Assert.Equal("BuySpellPopup", PlayHelper.WaitForPopup().name);
        PlayHelper.Run("click Cancel");
        Assert.True(game.gameFinished);
        Assert.StartsWith("No moves left!", PlayHelper.Popup().text.text);

        // Failures are counted under a key made of the campaign name and the level number.
        Assert.Equal(1, The.progress.timesFailed["FirstCampaign_1"]);
        game = PlayHelper.StartWithProgress(PlayHelper.Data("lose.json"), The.progress);
        // After one recorded failure, the same level starts with a move limit of 2.
        Assert.Equal(2, (int) game.MoveLimit);
    }

    [Fact]
    public void TimedLevelCountsDownOnTheHudAndIsLostAtZero()
    {
        GameLogic game = Start("goal-timed.json");
        UILabel timeLeft = GameGuiJelly.instance.timeLeft.GetComponent<UILabel>();
        // The HUD shows minutes:seconds, so two seconds of play turn 0:04 into 0:02.
        Assert.Equal("0:04", timeLeft.text);
        Host.Run(2);
        Assert.Equal("0:02", timeLeft.text);
        // When time runs out, a SpellPopup is offered first, and only declining it shows the
        // time-out text.
        Assert.Equal("SpellPopup", PlayHelper.WaitForPopup().name);
        PlayHelper.Run("click Cancel");
        Assert.StartsWith("Time is up!", PlayHelper.Popup().text.text);
    }

    [Fact]
    public void DeveloperCheatsAndTheBotPlay()
    {
        GlobalSetup.developer = true;
        GameLogic game = Start("chain.json");
        PlayHelper.Run("key F8");
        // Rubies read 100 with only developer set and 1100 after Ctrl+Shift+F1 turns cheats on, so
        // with cheats enabled F8 adds 1000.
        Assert.Equal(100, Wealth.Get(WealthType.RUBIES));
        PlayHelper.Run("key LeftControl LeftShift F1");
        Assert.True(GlobalSetup.cheats);
        PlayHelper.Run("key F8");
        Assert.Equal(1100, Wealth.Get(WealthType.RUBIES));
        PlayHelper.Run("key KeypadPlus");
        Assert.Equal(1.5f, Time.timeScale);
        PlayHelper.Run("key F12");
        // F12 raises the move limit to 1,000,000, and F10 makes play go on by itself, so five
        // seconds later the score is above zero.
        Assert.Equal(1000000, (int) game.MoveLimit);
        PlayHelper.Run("key F10");
        Host.Run(5);
        Assert.True(game.score > 0);
        PlayHelper.Run("key F11");
        Assert.True(game.gameFinished);
        // These flags are static, so they are reset here to keep cheats from reaching the next
        // level.
        GlobalSetup.cheats = GlobalSetup.developer = false;

        game = Start("win.json");
        // Turning the bot on after the level has started is enough for it to play win.json to
        // completion.
        GlobalSetup.bot = true;
        Assert.StartsWith("Level complete!", PlayHelper.WaitForPopup().text.text);
    }

    [Fact]
    public void ResizingRefitsTheCameraAndThePopupBackgroundWhichClosesItsPopup()
    {
        PlayHelper.Start(PlayHelper.Data("chain.json"));
        Assert.Equal(7f, Camera.main.orthographicSize, 3);
        UIWidget background = PlayHelper.Popup().GetComponentInChildren<WindowBackgroundCloser>().GetComponent<UIWidget>();
        Assert.Equal(3840, background.height);
        PlayHelper.Run("screen 600x1280");
        // The size scales with the aspect ratio: 7 / (600/1280) × (800/1280) = 7 × 800 / 600 ≈
        // 9.333.
        Assert.Equal(7f / (600f / 1280f) * (800f / 1280f), Camera.main.orthographicSize, 3);
        Assert.Equal(1800, background.width);

        GameObject clone = new GameObject("Clone");
        clone.transform.parent = background.transform;
        clone.AddComponent<BoxCollider>();
        background.GetComponent<WindowBackgroundCloser>().DestroyColliderClones();
        // The stray child collider must be removed, leaving only the background's own BoxCollider.
        Assert.Same(background.GetComponent<BoxCollider>(), background.GetComponentsInChildren<BoxCollider>().Single());

        PlayHelper.Run("background");
        Assert.Null(PlayHelper.Popup());
        // Closing the popup by its background still leaves the game started.
        Assert.True(The.gameLogic.gameStarted);
    }

    [Fact]
    public void BoostersCanBeCastOnlyInPlayWhereTheyHelp()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data("chain.json"));
        // Before Play is clicked, even Shuffle cannot be cast.
        Assert.False(GlobalLogic.CanCastNow(SpellKind.Shuffle));
        PlayHelper.Run("click Play");
        Assert.True(GlobalLogic.CanCastNow(SpellKind.Shuffle));
        Assert.True(GlobalLogic.CanCastNow(SpellKind.AddMoves));
        Assert.False(GlobalLogic.CanCastNow(SpellKind.AddTime));
        Assert.False(GlobalLogic.CanCastNow(SpellKind.TimeFreeze));
        Assert.False(GlobalLogic.CanCastNow(SpellKind.Wiki));

        Start("goal-timed.json");
        Assert.False(GlobalLogic.CanCastNow(SpellKind.AddMoves));
        Assert.True(GlobalLogic.CanCastNow(SpellKind.AddTime));
        // With a stock of zero, even a booster that would help cannot be cast.
        The.progress.boosters[SpellKind.AddTime] = 0;
        Assert.False(GlobalLogic.CanCastNow(SpellKind.AddTime));
    }
}
