/*
 * Plays levels through PlayHelper's text commands and checks board rules: filling a column that
 * has no generator, falling through passable holes, the reaction to a score changed from outside,
 * and star counts. The first three tests start a level from a file, press Play, make a drag and
 * then read the board through GetCell and cells.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BoardRuleTests
{
    [Fact]
    public void CandiesSlideDiagonallyUnderABlockedCellAndGeneratorsFollowTheirConfig()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data("holes.json"));
        PlayHelper.Run("click Play");
        PlayHelper.Run("drag 1,1 1,2 0,2");

        // Column 1 has no generator: its two cells are filled by slides from the sides.
        Assert.NotNull(game.GetCell(1, 1).candy);
        Assert.NotNull(game.GetCell(1, 2).candy);
        // The generator config gives two green candies, and no normal candies come after them.
        int empty = game.cells.Cast<Cell>().Count(c => c.cellConfig.isAvalable && c.candy == null);
        Assert.Equal(1, empty);
        Assert.Equal(2, The.level.ItemGenerator[0].Generated);
        Assert.Equal(4, game.cells.Cast<Cell>().Count(c => c.candy != null && c.candy.GetColor() == ColorKind.Green));
    }

    [Fact]
    public void CandiesFallThroughPassableHoles()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Sample("score.json"));
        PlayHelper.Run("click Play");
        // The candy object itself is kept, so Assert.Same proves that this exact candy moved from
        // 2,2 to 2,4.
        CandyObject above = game.GetCell(2, 2).candy;
        PlayHelper.Run("drag 1,6 2,6 3,6");
        Assert.Same(above, game.GetCell(2, 4).candy);
    }

    [Fact]
    public void ScoreChangedFromOutsideMarksTheGameHackedAndWinsNothing()
    {
        GameLogic game = PlayHelper.Start(PlayHelper.Data("win.json"));
        PlayHelper.Run("click Play");
        FieldInfo masked = typeof(pint).GetField("masked", BindingFlags.Instance | BindingFlags.NonPublic);
        // Going through a boxed object lets SetValue change the field even when pint is a struct,
        // and the changed copy is then written back to game.score.
        object score = game.score;
        masked.SetValue(score, (int) masked.GetValue(score) ^ 1);
        game.score = (pint) score;
        // Half a second of play gives the game a chance to notice the change before WasHacked is
        // read.
        Host.Run(0.5f);
        Assert.True(PintHelper.WasHacked);
        PlayHelper.Run("drag 0,0 0,1 0,2");
        Assert.False(game.gameFinished);
    }

    [Fact]
    public void StarsCountTheTargetAndEachCoefficientReached()
    {
        var level = new GameObject("Level").AddComponent<LevelConfig>();
        level.Campaign = Campaign.FirstCampaign;
        level.Index = 4;
        level.TargetScore = 100;
        level.secondStarKoef = 1.5f;
        level.thirdStarKoef = 2f;
        The.progress = Progress.CreateDefaultSave();
        Assert.Equal(0, ProgressLogic.GetStars(level));
        // Each threshold is TargetScore times a coefficient: 100, 100 × 1.5 = 150 and 100 × 2 =
        // 200, so 99 and 149 each fall one point short of the next star.
        foreach (var (score, stars) in new[] { (99, 0), (100, 1), (149, 1), (150, 2), (200, 3) })
        {
            ProgressLogic.SetLevelCompleted(Campaign.FirstCampaign, 4, score);
            Assert.Equal(stars, ProgressLogic.GetStars(level));
        }
        // A score of 300 = 100 × 3 earns a fourth star only once fourthStarKoef is set.
        level.fourthStarKoef = 3f;
        ProgressLogic.SetLevelCompleted(Campaign.FirstCampaign, 4, 300);
        Assert.Equal(4, ProgressLogic.GetStars(level));
    }
}
