/*
 * End-to-end tests of playing a level through PlayHelper. They cover the mission popup, rejected
 * and accepted chains with their combo scoring, line candies, reshuffling a board that has no
 * chain, and winning. Candies flattens the board into its non-empty cells so that tests can count
 * candies and compare colours.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayLevelTests
{
    /// <summary>
    /// cells is a two-dimensional array, so Cast&lt;Cell&gt; flattens it, and empty cells are
    /// skipped.
    /// </summary>
    static List<CandyObject> Candies(GameLogic game)
    {
        return game.cells.Cast<Cell>().Where(c => c.candy != null).Select(c => c.candy).ToList();
    }

    [Fact]
    public void CampaignLevelStartsWithTheMissionPopupAndAFilledBoard()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data("chain.json"));
        // Before Play the mission popup is open, the game is not started, and the player has 4
        // lives.
        Assert.Equal("Score 10000 points in 20 moves", PlayHelper.Popup().text.text);
        Assert.False(game.gameStarted);
        Assert.Equal(4, Wealth.Get(WealthType.LIVES));

        PlayHelper.Run("click Play");
        Assert.Null(PlayHelper.Popup());
        Assert.True(game.gameStarted);
        // All 16 cells hold a candy once the game starts.
        Assert.Equal(16, Candies(game).Count);
        Assert.Equal(ColorKind.Blue, game.GetCell(3, 3).candy.GetColor());
    }

    [Fact]
    public void ChainOfThreeBurnsScoresWithTheComboAndRefillsWhileShortMixedOrBrokenPathsDoNot()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data("chain.json"));
        PlayHelper.Run("click Play");

        // Three paths are rejected: one only two cells long, one presumably of mixed colours, and
        // one jumping from row 0 to row 2. None of them scores or uses a move.
        PlayHelper.Run("drag 1,0 1,1");
        PlayHelper.Run("drag 2,0 2,1 2,2");
        PlayHelper.Run("drag 3,0 3,2 3,1");
        Assert.Equal(0, (int) game.score);
        Assert.Equal(0, (int) game.moves);

        CandyObject green = game.GetCell(0, 3).candy;
        PlayHelper.Run("drag 0,0 0,1 0,2");
        // Each burned candy scores 10 times its place in the chain: 10 + 20 + 30 = 60.
        Assert.Equal(10 * 1 + 10 * 2 + 10 * 3, (int) game.score);
        Assert.Equal(1, (int) game.moves);
        // The candy above the burned cells stays the same object, the board is refilled to 16, and
        // the moves label drops from 20 to 19.
        Assert.Same(green, game.GetCell(0, 3).candy);
        Assert.Equal(16, Candies(game).Count);
        Assert.Equal("19", GameGuiJelly.instance.movesLabel.text);

        PlayHelper.Run("drag 3,0 3,1 3,2");
        // A second chain adds another 60 to make 120, so the combo count starts again on each
        // move.
        Assert.Equal(60 + 60, (int) game.score);
    }

    [Fact]
    public void LongChainGivesLineBonusesAndALineCandyBurnsItsColumn()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data("long.json"));
        PlayHelper.Run("click Play");
        PlayHelper.Run("drag 0,0 1,0 2,0 3,0 3,1 2,2 1,2 0,2");
        // Exactly one candy with a vertical or horizontal burn effect remains on the board.
        Assert.Single(Candies(game), c => c.GetBurnEffect() == BurnEffect.Vertical || c.GetBurnEffect() == BurnEffect.Horizontal);

        game = PlayHelper.Start(PlayHelper.Data("chain.json"));
        PlayHelper.Run("click Play");
        // Column 1 is captured before the drag. Assert.True(candy == null) is used because Unity's
        // == treats a destroyed object as null.
        CandyObject[] column1 = Enumerable.Range(0, 3).Select(row => game.GetCell(1, row).candy).ToArray();
        PlayHelper.Run("drag 0,1 0,2 1,3");
        Assert.All(column1, candy => Assert.True(candy == null));
        Assert.Equal(1, (int) game.moves);
    }

    [Fact]
    public void BoardWithoutAChainIsReshuffledAndTheHintShowsAChain()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data("nomoves.json"));
        // The colours are sorted into one string, so a reshuffle that keeps the same set of
        // colours compares equal.
        string before = string.Concat(Candies(game).Select(c => c.GetColor().ToString()).OrderBy(c => c));
        PlayHelper.Run("click Play");

        Assert.Equal(before, string.Concat(Candies(game).Select(c => c.GetColor().ToString()).OrderBy(c => c)));
        List<CandyObject> hint = Candies(game).Where(c => c.hinted).ToList();
        // The hint marks at least three candies, all of one colour.
        Assert.True(hint.Count >= 3);
        Assert.Single(hint.Select(c => c.GetColor()).Distinct());
    }

    [Fact]
    public void ReachingTheTargetWinsSpendsLeftoverMovesAndKeepsScoreAndStars()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data("win.json"));
        PlayHelper.Run("click Play");
        PlayHelper.Run("drag 0,0 0,1 0,2");

        Assert.True(game.gameFinished);
        Assert.Equal(3, (int) game.moves);
        // The score exceeds the chain's 60, so the spent leftover moves added points.
        Assert.True(game.score > 60);
        Assert.StartsWith("Level complete!", PlayHelper.Popup().text.text);
        // The best score is stored under level index 3 of the first campaign.
        Assert.Equal((int) game.score, The.progress.levels.levels[Campaign.FirstCampaign].levelScores[3]);
        Assert.Equal(3, ProgressLogic.GetStars(The.level));

        PlayHelper.Run("click Continue");
        // Continue clears The.gameLogic. This is compared with == because of Unity's null check.
        Assert.True(The.gameLogic == null);

        // With no plain candy left to spend the leftover moves on, the level still completes.
        PlayHelper.Start(PlayHelper.Data("win-empty.json"));
        PlayHelper.Run("click Play");
        PlayHelper.Run("drag 0,0 0,1 0,2");
        // WaitForPopup is needed here, because this completion only shows after further frames.
        Assert.StartsWith("Level complete!", PlayHelper.WaitForPopup().text.text);
    }
}
