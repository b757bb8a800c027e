/*
 * Tests for special board pieces and level goals. Each test loads a level file from the data
 * folder through Play, which builds the scene, clicks Play and runs the given drag commands,
 * settling the board after each one. The tests then check the game logic's counters and cells, the
 * goal panels, the popup and The.progress. PlayHelper resets the host and the shared globals on
 * every start, so a test can start a second level partway through, as the bomb test does.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PiecesTests
{
    /// <summary>
    /// PlayHelper.Start settles the board before "click Play" runs. The commands then run in order,
    /// and each one must return null from Program.Command before the board settles.
    /// </summary>
    static GameLogic Play(string level, params string[] commands)
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data(level));
        PlayHelper.Run("click Play");
        foreach (string command in commands)
            PlayHelper.Run(command);
        return game;
    }

    /// <summary>
    /// The moves array takes the trailing InlineData strings, so each row lists its level's drags
    /// in order. The moving jelly level needs two drags.
    /// </summary>
    [Theory]
    [InlineData("goal-jelly.json", "drag 0,0 0,1 0,2")]
    [InlineData("goal-chocolate.json", "drag 0,0 0,1 0,2")]
    [InlineData("goal-movingjelly.json", "drag 0,0 0,1 0,2", "drag 1,0 2,1 1,2")]
    [InlineData("goal-collect.json", "drag 0,1 0,2 1,2")]
    [InlineData("goal-show.json", "drag 0,0 0,1 0,2")]
    [InlineData("goal-timed.json", "drag 0,0 0,1 0,2")]
    [InlineData("goal-targets.json", "drag 0,0 0,1 1,2")]
    public void EachGoalIsWonWhenItsCountIsDone(string level, params string[] moves)
    {
        GameLogic game = Play(level);
        Assert.False(game.gameFinished);
        // The panel is fetched once before any move, so its label can be read after each drag.
        var movingJellyPanel = GameGuiJelly.instance.destroyAllMovingJellyPanel.GetComponent<DestroyAllMovingJellyPanel>();
        foreach (string move in moves)
        {
            PlayHelper.Run(move);
            // For the moving jelly level only, the panel label must match TotalNoOfMovingJellies
            // after every move, not just at the end.
            if (level == "goal-movingjelly.json")
                Assert.Equal(game.TotalNoOfMovingJellies.ToString(), movingJellyPanel.count.text);
        }
        // WaitForPopup steps frames until the popup exists, since the win popup may open later
        // than the settle that follows the last drag.
        Assert.StartsWith("Level complete!", PlayHelper.WaitForPopup().text.text);
    }

    [Fact]
    public void GoalPanelCountsDown()
    {
        Play("goal-jelly.json");
        UILabel left = GameGuiJelly.instance.destroyAllJellyPanel.GetComponent<DestroyAllJellyPanel>().leftJellies;
        // The label reads 3 before the move, and one three-cell drag takes it to 0.
        Assert.Equal("Jelly left: 3", left.text);
        PlayHelper.Run("drag 0,0 0,1 0,2");
        Assert.Equal("Jelly left: 0", left.text);
    }

    [Fact]
    public void BombAtZeroAndABoardNoShuffleHelpsAreLost()
    {
        GameLogic game = Play("bomb.json", "drag 0,0 0,1 0,2");
        Assert.True(game.gameFinished);
        Assert.Equal("LoseLevelPopup", PlayHelper.Popup().name);
        // The failure is counted under the key "FirstCampaign_1".
        Assert.Equal(1, The.progress.timesFailed["FirstCampaign_1"]);

        game = Play("stuck.json");
        // No move is made on this board, so the host runs on by itself until the loss is detected.
        Host.Run(5);
        Assert.True(game.gameFinished);
        Assert.Equal("LoseLevelPopup", PlayHelper.Popup().name);
    }

    [Fact]
    public void CageTakesThePathLengthJellyLosesALayerAndTheKeyOpensItsLocks()
    {
        GameLogic game = Play("pieces.json");
        var cage = (CageCandy) game.GetCell(2, 1).candy;
        // Program.Command is called without settling, so the cage label still reads 5 mid-move.
        // After settling, lives is 2: the three-cell path took 3 off the 5.
        Assert.Null(Program.Command("drag 0,2 1,2 2,1"));
        Assert.Equal("5", cage.livesLabel.text);
        Program.Settle();

        Assert.Equal(2, cage.lives);
        // The cage survives in its cell, the cell at (2,3) now holds a Normal candy, and the one
        // at (3,2) still holds a Lock.
        Assert.Same(cage, game.GetCell(2, 1).candy);
        Assert.Equal(ItemKind.Normal, game.GetCell(2, 3).candy.GetKind());
        Assert.Equal(ItemKind.Lock, game.GetCell(3, 2).candy.GetKind());

        Assert.Equal(1, ((Jelly) game.GetCell(0, 2).content).layers);
        Assert.Equal(1, game.TotalNoOfJellies);
    }

    [Fact]
    public void CremeGoesOnOneNearbyKillAndDoubleCremeTakesTwo()
    {
        GameLogic game = Play("creme.json", "drag 0,0 0,1 0,2");
        Assert.Equal(ItemKind.Creme, game.GetCell(1, 0).candy.GetKind());
        // After one drag, no Creme2 is left on the board and exactly one Creme remains.
        Assert.DoesNotContain(game.cells.Cast<Cell>(), c => c.candy != null && c.candy.GetKind() == ItemKind.Creme2);
        Assert.Single(game.cells.Cast<Cell>(), c => c.candy != null && c.candy.GetKind() == ItemKind.Creme);
    }

    [Fact]
    public void ChocolateGrowsAfterAMoveThatRemovedNone()
    {
        GameLogic game = Play("grow.json");
        Assert.Equal(1, game.TotalNoOfChocolate);
        // This diagonal drag removes nothing, so the chocolate count goes from 1 to 2, with the
        // new piece next to (0,0).
        PlayHelper.Run("drag 1,1 2,2 3,3");
        Assert.Equal(2, game.TotalNoOfChocolate);
        Assert.True(game.GetCell(1, 0).candy is Chocolate || game.GetCell(0, 1).candy is Chocolate);
    }

    [Fact]
    public void HarvestIsCollectedAtACollector()
    {
        GameLogic game = Play("collector.json", "drag 0,1 1,2 2,2");
        // The harvest target's count reads 1, and no HarvestCandy is left in any cell.
        Assert.Equal(1, The.level.TargetCandies[0].Count);
        Assert.DoesNotContain(game.cells.Cast<Cell>(), c => c.candy is HarvestCandy);
    }
}
