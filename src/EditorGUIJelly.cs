/*
 * Drives the jelly-board level editor on top of the EditorGui base, which calls these overrides to
 * build the palette, draw the grid and handle clicks. Every edit changes the LevelConfig in
 * levelConfig, which OnLevelChanged sets and which must be present before any drawing. EditCells
 * walks every row and column, stacking textures per cell and then acting by mode: Palette clicks
 * go through PainCell, Lives edits the hit counts of cage and bomb items, and Tutorial toggles
 * per-cell flags. Each change that is kept is followed by save().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Level editor for jelly boards: builds the brush palette, paints cells, and edits rows, lives and
/// tutorial steps of a LevelConfig held in levelConfig.
/// </summary>
public class EditorGuiJelly : EditorGui
{
    /// <summary>
    /// Returned by currentSection. DrawTutorialHeader takes its row count from this object.
    /// </summary>
    private Section section = new Section();

    internal LevelConfig levelConfig;

    protected override Section currentSection
    {
        get { return section; }
    }

    public EditorGuiJelly()
    {
    }

    /// <summary>
    /// The brush lists are recreated before any AddBrush call, so a repeated call starts from empty
    /// lists. Colored candy brushes come first, one for each of the ten candy types combined with
    /// every ColorKind value, including Random. These are followed by the fixed cell, overlay and
    /// reset brushes.
    /// </summary>
    protected override void FillBushes()
    {
        var bushList = new List<GUIContent>();
        brushKinds = new List<BrushKind>();
        brushColors = new List<ColorKind>();
        brushCandies = new List<ItemKind>();
        var candyTypes = new List<ItemKind>
        {
            ItemKind.Normal,
            ItemKind.Cage,
            ItemKind.Bomb,
            ItemKind.Key,
            ItemKind.Lock,
            ItemKind.Harvest,
            ItemKind.VericalEffect,
            ItemKind.HorizontalEffect,
            ItemKind.QuadEffect,
            ItemKind.StarEffect
        };
        foreach (var candyType in candyTypes)
        {
            foreach (ColorKind colorType in Enum.GetValues(typeof(ColorKind)))
                AddBrush(bushList, GetEditorTexture(candyType, colorType), BrushKind.Candy, candyType, colorType, true);
        }
        AddBrush(bushList, (Texture2D)null, BrushKind.NoJelly);
        AddBrush(bushList, prefabs.GetPrefab(CellKind.Jelly, true), BrushKind.Jelly);
        AddBrush(bushList, prefabs.GetPrefab(CellKind.Jelly2, true), BrushKind.Jelly2);
        AddBrush(bushList, prefabs.GetPrefab(CellKind.Chocolate, true), BrushKind.Chocolate);
        AddBrush(bushList, prefabs.GetPrefab(CellKind.MovingJelly, true), BrushKind.MovingJelly);
        AddBrush(bushList, prefabs.GetPrefab(ItemKind.Creme, ColorKind.Random, true), BrushKind.Candy, ItemKind.Creme);
        AddBrush(bushList, prefabs.GetPrefab(ItemKind.Creme2, ColorKind.Random, true), BrushKind.Candy, ItemKind.Creme2);
        AddBrush(bushList, prefabs.cagePrefab, BrushKind.Cage);
        AddBrush(bushList, prefabs.passable, BrushKind.Pasable);
        AddBrush(bushList, prefabs.available, BrushKind.Available);
        AddBrush(bushList, prefabs.Collector, BrushKind.Collector);
        AddBrush(bushList, (Texture2D)null, BrushKind.Empty);
        AddBrush(bushList, (Texture2D)null, BrushKind.Default);
        brushes = bushList.ToArray();
    }

    /// <summary>
    /// Prefers a dedicated editor texture. Otherwise it passes GetTexture a deferred prefab lookup
    /// and a key such as "NormalxRandom", built from kind and color.
    /// </summary>
    private Texture2D GetEditorTexture(ItemKind kind, ColorKind color)
    {
        var t = prefabs.GetEditorTexture(kind, color, false);
        if (t != null) return t;
        var prefab = prefabs.GetPrefab(kind, color, false);
        return GetTexture(() => prefab, string.Format("{0}x{1}", kind, color));
    }

    /// <summary>
    /// Available and Pasable only flip flags, and Pasable also makes the cell unavailable. Every
    /// other brush first makes the cell available.
    /// </summary>
    private void PainCell(CellConfig cell, BrushKind brush, ItemKind candy, ColorKind color)
    {
        if (brush == BrushKind.Available)
        {
            cell.isAvalable = !cell.isAvalable;
        }
        else if (brush == BrushKind.Pasable)
        {
            cell.isPassable = !cell.isPassable;
            cell.isAvalable = false;
        }
        else
        {
            cell.isAvalable = true;
            switch (brush)
            {
                case BrushKind.None:
                    cell.Clear();
                    break;
                case BrushKind.Cage:
                    cell.cage = !cell.cage;
                    break;
                case BrushKind.Collector:
                    cell.collector = !cell.collector;
                    break;
                // Only the item is removed; startColor is left as it was.
                case BrushKind.Empty:
                    cell.startItem = ItemKind.None;

                    break;
                case BrushKind.NoJelly:
                    cell.cellKind = CellKind.Normal;
                    break;
                case BrushKind.Jelly:
                    cell.cellKind = CellKind.Jelly;
                    break;
                case BrushKind.Jelly2:
                    cell.cellKind = CellKind.Jelly2;
                    break;
                // Repeated clicks cycle through three states. A Chocolate cell kind goes back to
                // Normal. Otherwise a set chocolate flag is cleared, and if neither applies the
                // chocolate becomes the start item.
                case BrushKind.Chocolate:
                    if (cell.cellKind == CellKind.Chocolate)
                        cell.cellKind = CellKind.Normal;
                    else
                    {
                        if (cell.chocolate)
                            cell.chocolate = false;
                        else
                        {
                            cell.startItem = ItemKind.Chocolate;
                        }
                    }
                    break;
                case BrushKind.MovingJelly:
                    cell.cellKind = CellKind.MovingJelly;
                    break;
                // If IsCellOverCandy reports that the cell layer would be drawn over this candy,
                // the cell kind is reset to Normal.
                case BrushKind.Candy:
                    cell.startItem = candy;
                    cell.startColor = color;
                    if (cell.IsCellOverCandy())
                        cell.cellKind = CellKind.Normal;
                    break;
                // Resets the cell to the same contents CreateNewLevel gives new cells: a Normal
                // item with Random color.
                case BrushKind.Default:
                    cell.Clear();
                    cell.startItem = ItemKind.Normal;
                    cell.startColor = ColorKind.Random;
                    break;
                default:
                    Debug.LogError("Unknown currentBrush " + brush);
                    break;
            }
        }
    }

    protected override void EditOptionCustom()
    {
        // The column count is kept between 1 and 7, so typing 9 stores 7 and typing 0 stores 1.
        IntField("EditorNumberOfColumns", ref levelConfig.numberOfColumns, x => Mathf.Clamp(x, 1, 7), true);
    }

    /// <summary>
    /// Holds the same ten kinds as the candyTypes list in FillBushes, and the two lists need to
    /// change together.
    /// </summary>
    protected override bool HasColor(ItemKind itemKind)
    {
        return
            itemKind == ItemKind.Normal
            || itemKind == ItemKind.Cage
            || itemKind == ItemKind.Bomb
            || itemKind == ItemKind.Key
            || itemKind == ItemKind.Lock
            || itemKind == ItemKind.Harvest
            || itemKind == ItemKind.VericalEffect
            || itemKind == ItemKind.HorizontalEffect
            || itemKind == ItemKind.QuadEffect
            || itemKind == ItemKind.StarEffect;
    }

    protected override void EditOptionsPostCustom()
    {
        EditItemCount("TargetCandies", levelConfig.TargetCandies);
        EditItemGenerator("ItemGenerator", levelConfig.ItemGenerator);
        GUILayout.Label(Localization.Get("Follow"));
        EditItemKind(ref levelConfig.follow);
    }

    public override List<ItemKind> GetAllowedItemKindsForTarget()
    {
        return new List<ItemKind>() { ItemKind.None, ItemKind.Normal, ItemKind.Creme, ItemKind.Creme2, ItemKind.Harvest, ItemKind.Cage, ItemKind.Bomb, ItemKind.Lock, ItemKind.Chocolate };
    }

    /// <summary>
    /// Adds a new GameObject named "Level" to the scene. It fills rows x columns cells, 9 x 7 by
    /// default, each available with a Normal cell kind and a Normal item of Random color.
    /// </summary>
    public override LevelConfigAbstract CreateNewLevel(int rows = 9, int columns = 7)
    {
        var obj = new GameObject("Level");
        LevelConfig level = obj.AddComponent<LevelConfig>();
        level.numberOfColumns = columns;
        level.numberOfRows = rows;
        level.rows = new List<Row>();
        for (int i = 0; i < rows; ++i)
        {
            Row row = new Row();
            row.cells = new List<CellConfig>();
            for (int j = 0; j < columns; ++j)
            {
                CellConfig cell = new CellConfig
                {
                    isAvalable = true,
                    startItem = ItemKind.Normal,
                    cellKind = CellKind.Normal,
                    startColor = ColorKind.Random
                };
                row.cells.Add(cell);
            }
            level.rows.Add(row);
        }
        return level;
    }

    /// <summary>
    /// The cell size scales with cellScale; at 0.5, for example, cells are 35 pixels and the
    /// seven-column palette is 245 pixels wide. Palette mode narrows the view by the palette width,
    /// while other modes widen the content by 1.5 cells for the row buttons.
    /// </summary>
    protected override void EditCells(Vector2 rectSize, int headerSize)
    {
        int cellSize = Mathf.RoundToInt(70 * cellScale);
        int controlColumns = 7;
        int controlsSize = cellSize * controlColumns;
        if (currentMode == LevelEditorMode.Palette)
        {
            DrawPalette(cellSize, controlsSize, controlColumns, rectSize);
            scrollPosition = GUI.BeginScrollView(new Rect(0, headerSize, rectSize.x - controlsSize, rectSize.y - headerSize), scrollPosition, new Rect(0, 0, MaxNumberOfColumns * cellSize, levelConfig.numberOfRows * cellSize), false, false);
        }
        else
        {
            scrollPosition = GUI.BeginScrollView(new Rect(0, headerSize, rectSize.x, rectSize.y - headerSize), scrollPosition, new Rect(0, 0, (MaxNumberOfColumns + 1.5f) * cellSize, levelConfig.numberOfRows * cellSize), false, false);
        }

        if (currentMode == LevelEditorMode.Shift)
        {
            ShiftButtons(cellSize);
        }

        for (int y = 0; y < levelConfig.numberOfRows; y++)
        {
            int columnCount = GetNumberOfColumnsForRow(y);
            if (currentMode == LevelEditorMode.Shift)
            {
                RowButtons(MaxNumberOfColumns, cellSize, y);
            }
            for (int x = 0; x < columnCount; x++)
            {
                CellConfig cell = levelConfig.GetCell(x, y);
                int left = x * cellSize;
                int top = y * cellSize;
                // The texture key includes item, color, cell kind and mode, so each combination is
                // requested under its own name.
                var cellTexture = GetTexture(() => prefabs.GetPrefab(cell.cellKind, true), string.Format("{0}x{1}x{2}x{3}xJelly", cell.startItem, cell.startColor, cell.cellKind, currentMode));
                var colorTexture = GetEditorTexture(cell.startItem, cell.startColor);

                Color originalColor = GUI.backgroundColor;
                // A clear background makes the buttons drawn over the textures invisible. The
                // original color is restored at the end of each cell.
                GUI.backgroundColor = Color.clear;

                Rect availbleButtonRect = new Rect(left, top, cellSize, cellSize);
                if (cell.isAvalable)
                {
                    int colorWidth;
                    int colorHeight;
                    // Candies larger than one cell are drawn across colorWidth x colorHeight
                    // cells, starting from this cell's corner.
                    CandyHelper.GetCandyDimensions(cell.startItem, out colorWidth, out colorHeight);

                    GUI.Label(availbleButtonRect, new GUIContent(GetTexture(() => Utils.GetArrayElement(prefabs.playingObjectBackPrefab, 0, true), "back")));
                    // The cell texture is drawn either under or over the candy, depending on
                    // IsJellyOverCandy. The candy itself is skipped when the cell layer covers it.
                    var isJeylly = cell.IsJellyOverCandy();
                    if (!isJeylly)
                        GUI.Label(availbleButtonRect, new GUIContent(cellTexture));
                    
                    if (!cell.IsCellOverCandy())
                        GUI.Label(new Rect(left, top, cellSize * colorWidth, cellSize * colorHeight), new GUIContent(colorTexture));
                    
                    if (isJeylly)
                        GUI.Label(availbleButtonRect, new GUIContent(cellTexture));


                    // The chocolate, cage and collector overlays are drawn last, in that order, on
                    // top of everything else in the cell.
                    if (cell.chocolate)
                        GUI.Label(availbleButtonRect, new GUIContent(GetTexture(() => prefabs.chocolate, "chocolate")));
                    if (cell.cage)
                    {
                        GUI.Label(availbleButtonRect, new GUIContent(GetTexture(() => prefabs.cagePrefab, "cage")));
                    }
                    if (cell.collector)
                    {
                        GUI.Label(availbleButtonRect, new GUIContent(GetTexture(() => prefabs.Collector, "collector")));
                    }

                }
                else if (cell.isPassable)
                {
                    GUI.Label(availbleButtonRect, new GUIContent(GetTexture(() => prefabs.passable, "passable")));
                }
                else
                {
                    GUI.Label(availbleButtonRect, new GUIContent(GetTexture(() => prefabs.notPassable, "notpassable")));
                }

                switch (currentMode)
                {
                    case LevelEditorMode.Palette:
                        if (GUI.Button(new Rect(left, top, cellSize, cellSize), string.Empty))
                        {
                            // A candy brush is applied only if CheckItem accepts the candy at this
                            // position. Other brushes always paint, and each paint is saved right
                            // away.
                            if (currentBrush != BrushKind.Candy || CheckItem(x, y, currentBrushCandy))
                            {
                                PainCell(cell, currentBrush, currentBrushCandy, currentBrushColor);
                                save();
                            }
                        }
                        break;
                    case LevelEditorMode.Tutorial:
                        TutorialEditor(originalColor, y, x, cell, left, top, cellSize);
                        break;
                    case LevelEditorMode.Lives:
                        GUI.backgroundColor = originalColor;
                        // Only Cage and Bomb items get a lives field. Text that does not parse is
                        // ignored and the field shows the stored value again on the next draw, and
                        // a save happens only when the number actually changes.
                        if (cell.startItem == ItemKind.Cage || cell.startItem == ItemKind.Bomb)
                        {
                            Rect livesRect = new Rect(left, top, 70, 15);
                            int lives;
                            if (int.TryParse(GUI.TextField(livesRect, cell.lives.ToString()), out lives))
                            {
                                if (lives != cell.lives)
                                {
                                    cell.lives = lives;
                                    save();
                                }
                            }
                        }
                        break;
                }
                GUI.backgroundColor = originalColor;
            }
        }
        GUI.EndScrollView();
    }

    protected override List<LevelEditorMode> GetAllowedEditorModes()
    {
        return new List<LevelEditorMode>() { LevelEditorMode.Palette, LevelEditorMode.Shift, LevelEditorMode.Lives, LevelEditorMode.Options };
    }

    /// <summary>
    /// Adds or removes a row through LevelConfig and saves straight after.
    /// </summary>
    protected override void DrawMainButtons()
    {
        if (GUILayout.Button("Row+"))
        {
            levelConfig.AddRow();
            save();
        }

        if (GUILayout.Button("Row-"))
        {
            levelConfig.RemoveRow();
            save();
        }
    }

    int LimitNumberOfColors(int x)
    {
        return Mathf.Clamp(x, 4, 6);
    }

    /// <summary>
    /// Every row has the same width, taken from levelConfig. MaxNumberOfColumns below reads the
    /// same value.
    /// </summary>
    protected override int GetNumberOfColumnsForRow(int row)
    {
        return levelConfig.numberOfColumns;
    }

    protected override bool FixedHeight()
    {
        return true;
    }

    /// <summary>
    /// The as-cast leaves levelConfig null when the level is not a LevelConfig.
    /// </summary>
    public override void OnLevelChanged(LevelConfigAbstract level)
    {
        base.OnLevelChanged(level);
        levelConfig = level as LevelConfig;
    }

    public override int MaxNumberOfColumns
    {
        get { return levelConfig.numberOfColumns; }
    }

    protected override int DrawCustomHeader()
    {
        return 0;
    }

    /// <summary>
    /// The three buttons sit to the right of the grid at 0.5, 1 and 1.5 cells past the last column,
    /// a quarter cell below the row's top. They randomize the row with the level's colour count,
    /// clear it, or reset it to the default, and each one saves.
    /// </summary>
    protected void RowButtons(int columnCount, int cellSize, int y)
    {
        if (GUI.Button(new Rect((columnCount + 0.5f) * cellSize, cellSize * (y + 0.25f), 32, 32), "R"))
        {
            RandomizeRow(y, levelConfig.numberOfColours);
            save();
        }
        if (GUI.Button(new Rect((columnCount + 1) * cellSize, cellSize * (y + 0.25f), 32, 32), "C"))
        {
            ClearRow(y);
            save();
        }
        if (GUI.Button(new Rect((columnCount + 1.5f) * cellSize, cellSize * (y + 0.25f), 32, 32), "?"))
        {
            SetDefaultRow(y);
            save();
        }
    }

    /// <summary>
    /// Draws controls only when the selected step, row and cell all exist and the cell is
    /// available. The "visible" toggle sits on top and "can move" sits 20 pixels below it, and each
    /// saves only when its value changes.
    /// </summary>
    protected void TutorialEditor(Color originalColor, int y, int x, CellConfig cell, int left, int top, int cellSize)
    {
        GUI.backgroundColor = originalColor;
        if (tutorialStep < levelConfig.tutorial.Count && levelConfig.tutorial[tutorialStep].rows.Count > y && levelConfig.tutorial[tutorialStep].rows[y].cells.Count > x)
        {
            TutorialCell tutCell = levelConfig.tutorial[tutorialStep].rows[y].cells[x];
            Rect tutRect;
            if (cell.isAvalable)
            {
                tutRect = new Rect(left, top, cellSize, 15);
                top += 20;
                bool visible = GUI.Toggle(tutRect, tutCell.isVisible, "visible");
                if (tutCell.isVisible != visible)
                {
                    tutCell.isVisible = visible;
                    save();
                }
                tutRect = new Rect(left, top, cellSize, 15);
                bool canMove = GUI.Toggle(tutRect, tutCell.canMove, "can move");
                if (tutCell.canMove != canMove)
                {
                    tutCell.canMove = canMove;
                    save();
                }
            }
        }
    }

    /// <summary>
    /// The step list is created on first use. "+" appends a step shaped to the current row and
    /// column counts, and "-" removes the last step only when one exists.
    /// </summary>
    protected override void DrawTutorialHeader()
    {
        if (levelConfig.tutorial == null)
            levelConfig.tutorial = new List<TutorialStep>();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("+"))
        {
            TutorialStep step = new TutorialStep
            {
                rows = new List<TutorialRow>()
            };
            for (int y = 0; y < currentSection.numberOfRows; y++)
            {
                int columnCount = GetNumberOfColumnsForRow(y);
                TutorialRow row = new TutorialRow
                {
                    cells = new List<TutorialCell>(columnCount)
                };
                for (int x = 0; x < columnCount; x++)
                {
                    row.cells.Add(new TutorialCell());
                }
                step.rows.Add(row);
            }
            levelConfig.tutorial.Add(step);
        }

        if (GUILayout.Button("-") && levelConfig.tutorial.Count > 0)
        {
            levelConfig.tutorial.RemoveAt(levelConfig.tutorial.Count - 1);
        }

        // The labels "1" to "n" are rebuilt only when the step count changes, and they are shown
        // as a single row of the selection grid.
        if (tutorialNames == null || tutorialNames.Length != levelConfig.tutorial.Count)
        {
            tutorialNames = new string[levelConfig.tutorial.Count];
            for (int i = 0; i < levelConfig.tutorial.Count; i++)
            {
                tutorialNames[i] = string.Format("{0}", i + 1);
            }
        }
        tutorialStep = GUILayout.SelectionGrid(tutorialStep, tutorialNames, tutorialNames.Length);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
}
