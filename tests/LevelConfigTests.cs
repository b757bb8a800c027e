/*
 * Checks LevelConfig against data/level.json: loading, writing back the exact text, structure
 * checks, adding and removing rows, the structure hash, goal texts and lenient parsing, plus the
 * non-ASCII escape helpers in Utils. Each test gets a LevelConfig on a new GameObject named
 * Level7, and Check puts that name into its messages. LevelJson is read once for the class.
 * Because the first test compares the whole serialized text, any change to field order or
 * formatting in Serialize will fail it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelConfigTests
{
    static readonly string LevelJson = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "level.json"));

    static LevelConfig NewLevel()
    {
        return new GameObject("Level7").AddComponent<LevelConfig>();
    }

    static LevelConfig Load(string json)
    {
        return LevelConfig.Deserialize(json, NewLevel());
    }

    [Fact]
    public void LevelFileGivesBoardGoalsGeneratorsAndTutorialAndIsWrittenBackUnchanged()
    {
        var level = Load(LevelJson);

        Assert.Equal(4, level.numberOfColumns);
        Assert.Equal(3, level.rows.Count);
        // GetCell takes the column first: on this 4×3 board, 3 can only be a column.
        Assert.Equal(ItemKind.Bomb, level.GetCell(3, 0).startItem);
        Assert.Equal(5, level.GetCell(3, 0).lives);
        Assert.True(level.GetCell(1, 1).cage);
        Assert.Equal(CellKind.Chocolate, level.GetCell(2, 1).cellKind);
        Assert.True(level.GetCell(0, 2).isPassable);
        Assert.False(level.GetCell(0, 2).isAvalable);
        Assert.Equal(WinCondition.DestroyTargetItems, level.WinCondition);
        Assert.Equal(Campaign.FirstCampaign, level.Campaign);
        // A count of -1 is kept as stored, and the goal texts recount such targets from the board.
        Assert.Equal(-1, level.TargetCandies[0].Count);
        Assert.Equal(ItemKind.Harvest, level.ItemGenerator[0].ItemKind);
        Assert.Equal(4, level.ItemGenerator[0].Interval);
        Assert.True(level.tutorial[0].rows[0].cells[0].canMove);
        Assert.True(level.IsTimeLimit && level.IsMoveLimit);
        Assert.Equal("Анна", level.author);

        Assert.Equal(LevelJson, level.Serialize());
    }

    [Fact]
    public void CheckNamesTheBrokenStructure()
    {
        var level = NewLevel();
        level.numberOfColumns = 4;
        level.numberOfRows = 3;
        // Check returns only the first broken rule. Row(0, 3) has three cells against four columns
        // and gives the columnStructures message, while one full row against three gives the
        // cells.Count message.
        Assert.Equal("Level7: RowStructures = null", level.Check());
        level.rows = new System.Collections.Generic.List<Row>();
        Assert.Equal("Level7: RowStructures empty", level.Check());
        level.rows.Add(new Row(0, 3));
        Assert.Equal("Level7: columnStructures.Count < numberOfColumns", level.Check());
        level.rows[0] = new Row(0, 4);
        Assert.Equal("Level7: columnStructures[0].cells.Count < numberOfRows", level.Check());
        level.rows.Add(new Row(1, 4));
        level.rows.Add(new Row(2, 4));
        Assert.Null(level.Check());
    }

    [Fact]
    public void AddRowAppendsDefaultCellsAndRemoveRowStopsAtZero()
    {
        var level = Load(LevelJson);
        // AddRow turns the 4×3 board into 4×4 and fills the new row with available Normal cells of
        // Random color.
        level.AddRow();
        Assert.Equal(4, level.numberOfRows);
        CellConfig added = level.GetCell(3, 3);
        Assert.True(added.isAvalable);
        Assert.Equal(ItemKind.Normal, added.startItem);
        Assert.Equal(ColorKind.Random, added.startColor);

        // Six removals from four rows show that RemoveRow stops at zero instead of throwing or
        // going negative.
        for (int i = 0; i < 6; i++)
            level.RemoveRow();
        Assert.Empty(level.rows);
        Assert.Equal(0, level.numberOfRows);
    }

    [Fact]
    public void StructureHashFollowsEveryCell()
    {
        var level = Load(LevelJson);
        string hash = level.GetStructureHash();
        // The hash holds one serialized cell per line, 12 for this board starting with 0,0, so a
        // change to any cell changes it.
        Assert.Equal(12, hash.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
        Assert.StartsWith(level.GetCell(0, 0).Serialize() + "\n", hash);

        level.GetCell(2, 2).startColor = ColorKind.Blue;
        Assert.NotEqual(hash, level.GetStructureHash());
    }

    [Fact]
    public void GoalTextsNameTheTargetsRecountingNegativeCountsFromTheBoard()
    {
        var level = Load(LevelJson);
        string targets = "\n3 [NormalRed] red candies\n2 [BombRandom] bombs\n";

        // The full text adds the limits, here 1 minute 30 seconds and 20 moves.
        Assert.Equal("Destroy:" + targets + " in 1 minute 30 seconds and 20 moves", level.GetFullTargetText());
        Assert.Equal("Destroy:" + targets.TrimEnd(), level.GetShortTargetText());
        // Only MovesOut puts a reason line in front of the list; Bomb gives just the list.
        Assert.Equal("No moves left!\nYou did not destroy:" + targets.TrimEnd(), level.GetLostTargetText(LostCondition.MovesOut));
        Assert.Equal("You did not destroy:" + targets.TrimEnd(), level.GetLostTargetText(LostCondition.Bomb));

        level.WinCondition = WinCondition.Scores;
        level.TimeLimit = 0;
        level.MoveLimit = 1;
        // With one move the singular "move" is used, and with no time limit the time part is left
        // out.
        Assert.Equal("Score 3000 points in 1 move", level.GetFullTargetText());
    }

    [Fact]
    public void UnknownEnumNamesKeepTheDefaultAndAbsentNumbersKeepTheOldValue()
    {
        var level = NewLevel();
        level.secondStarKoef = 1.7f;
        level.ChocolateSpawnDelay = 4f;
        level.WinCondition = WinCondition.Scores;
        // The unknown names Sideways, Nobody and Rock fall back to None, and the known Red still
        // loads. Unlike absent numbers, which keep their earlier values, an unknown WinCondition
        // replaces the earlier Scores.
        LevelConfig.Deserialize("{\"WinCondition\":\"Sideways\",\"follow\":\"Nobody\",\"rows\":[{\"cells\":[{\"startItem\":\"Rock\",\"startColor\":\"Red\"}]}]}", level);

        Assert.Equal(WinCondition.None, level.WinCondition);
        Assert.Equal(ItemKind.None, level.follow);
        Assert.Equal(ItemKind.None, level.GetCell(0, 0).startItem);
        Assert.Equal(ColorKind.Red, level.GetCell(0, 0).startColor);
        Assert.Equal(1.7f, level.secondStarKoef);
        Assert.Equal(4f, level.ChocolateSpawnDelay);
        Assert.Equal(0, level.MoveLimit);
    }

    [Fact]
    public void NonAsciiNamesSurviveTheEncodingAsPlainAscii()
    {
        string encoded = Utils.EncodeNonAsciiCharacters("Кампания1");
        Assert.Equal("\\u041a\\u0430\\u043c\\u043f\\u0430\\u043d\\u0438\\u044f1", encoded);
        Assert.Equal("Кампания1", Utils.DecodeEncodedNonAsciiCharacters(encoded));
    }
}
