/*
 * Drives the level editor through Program.EditorCommand and checks the level file it writes. Each
 * test gets its own temporary path, and the constructor builds a fresh editor after Host.Reset.
 * Dispose deletes the file and sets the screen back to 800×1280. Edit requires every command to
 * return null, and Saved reads the file back into a new LevelConfig, so each check passes through
 * the saved JSON rather than the editor's memory. One test instead checks the minimap that the
 * mission popup draws in a running game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : IDisposable
{
    /// <summary>
    /// A new GUID for each instance keeps tests from sharing a file, since xUnit builds a new
    /// instance for every test.
    /// </summary>
    readonly string path = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N") + ".json");

    public EditorTests()
    {
        Host.Reset();
        Program.editor = GameScene.BuildEditor(path);
    }

    public void Dispose()
    {
        File.Delete(path);
        Host.SetScreenSize(800, 1280);
    }

    static void Edit(params string[] commands)
    {
        // Any command that returns a non-null result fails the test.
        foreach (string command in commands)
            Assert.Null(Program.EditorCommand(command));
    }

    LevelConfig Saved()
    {
        var go = new GameObject("Saved");
        // Adding the component to an inactive GameObject keeps Unity from running its Awake and
        // OnEnable before Deserialize fills it.
        go.SetActive(false);
        return LevelConfig.Deserialize(File.ReadAllText(path), go.AddComponent<LevelConfig>());
    }

    [Fact]
    public void EachBrushPaintsItsCellAndTheLevelIsSaved()
    {
        // Each brush is chosen with a click and applied with a cell command. The last pair
        // repaints 5,0 with Default, which is why the cage check below expects false.
        Edit("click Normal Red", "cell 0,0", "click Jelly", "cell 1,0", "click Jelly2", "cell 2,0", "click MovingJelly", "cell 3,0",
            "click Creme", "cell 4,0", "click Cage", "cell 5,0", "click Collector", "cell 6,0", "click Empty", "cell 0,1",
            "click Chocolate", "cell 1,1", "click Pasable", "cell 2,1", "click Available", "cell 3,1", "click Default", "cell 5,0");
        LevelConfig level = Saved();
        Assert.Equal(ColorKind.Red, level.GetCell(0, 0).startColor);
        Assert.Equal(CellKind.Jelly, level.GetCell(1, 0).cellKind);
        Assert.Equal(CellKind.Jelly2, level.GetCell(2, 0).cellKind);
        Assert.Equal(CellKind.MovingJelly, level.GetCell(3, 0).cellKind);
        Assert.Equal(ItemKind.Creme, level.GetCell(4, 0).startItem);
        Assert.False(level.GetCell(5, 0).cage);
        Assert.True(level.GetCell(6, 0).collector);
        Assert.Equal(ItemKind.None, level.GetCell(0, 1).startItem);
        Assert.Equal(ItemKind.Chocolate, level.GetCell(1, 1).startItem);
        Assert.True(level.GetCell(2, 1).isPassable);
        Assert.False(level.GetCell(3, 1).isAvalable);

        // The play command starts the edited level in Editor mode, and the running level keeps the
        // painted cells.
        Program.EditorCommand("play");
        Assert.Equal(GameKind.Editor, The.gameKind);
        Assert.True(The.gameLogic.gameStarted);
        Assert.Equal(CellKind.Jelly, The.level.GetCell(1, 0).cellKind);
    }

    [Fact]
    public void RowsAreAddedRemovedRandomizedClearedResetAndTheBoardShifts()
    {
        Edit("click Row+", "click Row+", "click Row-");
        // Two additions and one removal give 10 rows, so the new editor starts with 9.
        Assert.Equal(10, Saved().rows.Count);
        Edit("click Normal Red", "cell 0,0", "click Shift", "click Shift right", "click Shift down");
        // The red cell painted at 0,0 ends at 1,1 after shifting right and then down.
        Assert.Equal(ColorKind.Red, Saved().GetCell(1, 1).startColor);
        // The row commands act on rows[2]: R gives each cell a color from 1 to 6, C clears the
        // items, and ? resets each cell to an available Normal with a Random color.
        Edit("row 2 R");
        Assert.All(Saved().rows[2].cells, c => Assert.InRange((int) c.startColor, 1, 6));
        Edit("row 2 C");
        Assert.All(Saved().rows[2].cells, c => Assert.Equal(ItemKind.None, c.startItem));
        Edit("row 2 ?");
        Assert.All(Saved().rows[2].cells, c => Assert.True(c.isAvalable && c.startItem == ItemKind.Normal && c.startColor == ColorKind.Random));
    }

    [Fact]
    public void LivesModeSetsCageLivesAndTutorialStepsToggleTheirCells()
    {
        Edit("click Cage Blue", "cell 1,1", "click Lives", "lives 1,1 4", "lives 0,0 9");
        Assert.Equal(4, Saved().GetCell(1, 1).lives);
        // Lives mode sets the caged cell 1,1 to 4, while the same command leaves the uncaged 0,0
        // at 0.
        Assert.Equal(0, Saved().GetCell(0, 0).lives);

        Edit("click Tutorial", "click +", "click +", "click -", "visible 2,3", "move 2,3");
        // Two additions and one removal leave one step. Its cells are indexed by row first, so
        // cell 2,3 is rows[3].cells[2], and only that cell gets both flags.
        TutorialStep step = Assert.Single(Saved().tutorial);
        Assert.Equal(9, step.rows.Count);
        Assert.True(step.rows[3].cells[2].isVisible);
        Assert.True(step.rows[3].cells[2].canMove);
        Assert.False(step.rows[3].cells[1].isVisible);
    }

    [Fact]
    public void OptionsSetColumnsGoalTargetsGeneratorsAndFollow()
    {
        Edit("click Options");
        for (int i = 0; i < 8; i++)
            Edit("click Columns -");
        Assert.Equal(1, Saved().numberOfColumns);
        // A click on a labelled setting moves it on from the value the label names: the goal None
        // becomes Scores, the target Normal becomes Creme, and follow None becomes Normal, while
        // each + raises a value to 2.
        Edit("click Goal: None", "click TargetCandies add", "click TargetCandies 1: Normal", "click TargetCandies 1 count +",
            "click ItemGenerator add", "click ItemGenerator 1 interval +", "click ItemKind: None");
        LevelConfig level = Saved();
        Assert.Equal(WinCondition.Scores, level.WinCondition);
        Assert.Equal(ItemKind.Creme, level.TargetCandies[0].ItemKind);
        Assert.Equal(2, level.TargetCandies[0].Count);
        Assert.Equal(2, level.ItemGenerator[0].Interval);
        Assert.Equal(ItemKind.Normal, level.follow);
    }

    [Fact]
    public void MinimapOfTheMissionPopupShowsEveryAvailableCell()
    {
        PlayHelper.Start(PlayHelper.Data("minimap.json"));
        CellConfigSprite[] sprites = PlayHelper.Popup().GetComponentsInChildren<CellConfigSprite>();
        // Only available cells are drawn, and minimap.json has three of them.
        Assert.Equal(3, sprites.Length);
        CellConfigSprite caged = sprites.Single(s => s.cellConfig.cage);
        Assert.Equal("NormalRed", caged.item.spriteName);
        Assert.True(caged.item.gameObject.activeSelf && caged.cage.gameObject.activeSelf);
        CellConfigSprite collector = sprites.Single(s => s.cellConfig.collector);
        Assert.True(collector.collector.gameObject.activeSelf);
        // A collector cell shows its collector sprite and hides its item sprite.
        Assert.False(collector.item.gameObject.activeSelf);
        CellConfigSprite jelly = sprites.Single(s => s.cellConfig.cellKind == CellKind.Jelly2);
        Assert.Equal("Jelly2", jelly.block.spriteName);
        Assert.Equal("CageBlue", jelly.item.spriteName);

        // A panel that already holds objects is cleared of them all before the map is drawn.
        for (int i = 0; i < 3; i++)
            new GameObject("Old").transform.parent = GameGuiJelly.instance.minimapPrefab.transform;
        MissionPopup.ShowPopup(The.level, () => { });
        // The three children expected here are the sprites for the three cells.
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Minimap>().Last().transform.childCount);
    }

    [Fact]
    public void ChocolateBrushCyclesAndPasableMakesACellUnavailable()
    {
        Edit("click Chocolate", "cell 0,0");
        Assert.Equal(ItemKind.Chocolate, Saved().GetCell(0, 0).startItem);
        // The config is changed directly to set up both forms of chocolate before the brush is
        // applied.
        Program.editor.editor.levelConfig.GetCell(1, 0).cellKind = CellKind.Chocolate;
        Program.editor.editor.levelConfig.GetCell(2, 0).chocolate = true;
        Edit("cell 1,0", "cell 2,0");
        // On a cell whose kind is Chocolate, the brush turns the kind back to Normal, and on a
        // cell with the chocolate flag it clears the flag.
        Assert.Equal(CellKind.Normal, Saved().GetCell(1, 0).cellKind);
        Assert.False(Saved().GetCell(2, 0).chocolate);
        Edit("click Pasable", "cell 3,0");
        // The Pasable brush leaves the plain cell 3,0 unavailable.
        Assert.False(Saved().GetCell(3, 0).isAvalable);
    }
}
