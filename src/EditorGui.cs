using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The in-game level editor: a mode bar, the main buttons, the options page, the tutorial header
/// and the cell grid, drawn with Unity's immediate-mode GUI. Subclasses say what a level of their
/// game holds; every change is saved to levelPath at once.
/// </summary>
public abstract class EditorGui
{
    internal const int HeaderSize = 100;

    public GamePrefabs prefabs;
    public string levelPath;
    protected LevelConfigAbstract level;
    protected List<BrushKind> brushKinds;
    protected List<ColorKind> brushColors;
    protected List<ItemKind> brushCandies;
    protected GUIContent[] brushes;
    protected BrushKind currentBrush;
    protected ItemKind currentBrushCandy;
    protected ColorKind currentBrushColor;
    protected LevelEditorMode currentMode;
    protected float cellScale = 1f;
    protected Vector2 scrollPosition;
    protected int tutorialStep;
    protected string[] tutorialNames;

    private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

    protected abstract Section currentSection { get; }
    public abstract int MaxNumberOfColumns { get; }

    protected abstract void FillBushes();
    protected abstract void EditOptionCustom();
    protected abstract void EditOptionsPostCustom();
    protected abstract bool HasColor(ItemKind itemKind);
    public abstract List<ItemKind> GetAllowedItemKindsForTarget();
    public abstract LevelConfigAbstract CreateNewLevel(int rows = 9, int columns = 7);
    protected abstract void EditCells(Vector2 rectSize, int headerSize);
    protected abstract List<LevelEditorMode> GetAllowedEditorModes();
    protected abstract void DrawMainButtons();
    protected abstract int GetNumberOfColumnsForRow(int row);
    protected abstract bool FixedHeight();
    protected abstract int DrawCustomHeader();
    protected abstract void DrawTutorialHeader();

    public virtual void OnLevelChanged(LevelConfigAbstract level)
    {
        this.level = level;
        FillBushes();
    }

    private LevelConfig Board
    {
        get { return (LevelConfig) level; }
    }

    /// <summary>Draws the editor over a screen of rectSize pixels; call it from OnGUI.</summary>
    public void Draw(Vector2 rectSize)
    {
        currentSection.numberOfRows = Board.numberOfRows;
        GUILayout.BeginHorizontal();
        List<LevelEditorMode> modes = GetAllowedEditorModes();
        if (!modes.Contains(LevelEditorMode.Tutorial))
            modes.Add(LevelEditorMode.Tutorial);
        foreach (LevelEditorMode mode in modes)
        {
            if (GUILayout.Button(mode.ToString()))
                currentMode = mode;
        }
        DrawMainButtons();
        GUILayout.EndHorizontal();
        int headerSize = HeaderSize + DrawCustomHeader();
        if (currentMode == LevelEditorMode.Options)
        {
            EditOptions();
            return;
        }
        if (currentMode == LevelEditorMode.Tutorial)
            DrawTutorialHeader();
        EditCells(rectSize, headerSize);
    }

    /// <summary>The level's goal, limits, target score and colours, between the subclass's own options.</summary>
    private void EditOptions()
    {
        EditOptionCustom();
        WinCondition winCondition = level.WinCondition;
        if (GUILayout.Button("Goal: " + winCondition))
        {
            level.WinCondition = Next(winCondition);
            save();
        }
        IntField("EditorMoveLimit", ref level.MoveLimit, x => Mathf.Max(0, x), true);
        IntField("EditorTimeLimit", ref level.TimeLimit, x => Mathf.Max(0, x), true);
        IntField("EditorTargetScore", ref level.TargetScore, x => Mathf.Max(0, x), true);
        IntField("EditorNumberOfColours", ref Board.numberOfColours, x => Mathf.Clamp(x, 4, 6), true);
        EditOptionsPostCustom();
    }

    protected void AddBrush(List<GUIContent> list, Texture2D texture, BrushKind brush, ItemKind candy = ItemKind.None, ColorKind color = ColorKind.Random, bool hasColor = false)
    {
        string caption = brush != BrushKind.Candy ? brush.ToString() : hasColor ? candy + " " + color : candy.ToString();
        list.Add(new GUIContent(texture) { text = caption });
        brushKinds.Add(brush);
        brushCandies.Add(candy);
        brushColors.Add(color);
    }

    protected void AddBrush(List<GUIContent> list, GameObject prefab, BrushKind brush, ItemKind candy = ItemKind.None)
    {
        AddBrush(list, GetTexture(() => prefab, brush + "x" + candy), brush, candy);
    }

    /// <summary>A blank placeholder texture for the prefab, cached under cacheKey.</summary>
    protected Texture2D GetTexture(Func<GameObject> getPrefab, string cacheKey)
    {
        Texture2D texture;
        if (!textures.TryGetValue(cacheKey, out texture))
        {
            GameObject prefab = getPrefab();
            texture = new Texture2D { name = prefab != null ? prefab.name : cacheKey };
            textures[cacheKey] = texture;
        }
        return texture;
    }

    /// <summary>A number with "-" and "+" buttons; limit keeps it in range.</summary>
    protected void IntField(string label, ref int value, Func<int, int> limit, bool saveOnChange)
    {
        string name = Localization.Get(label);
        GUILayout.Label(name + ": " + value);
        int newValue = value;
        if (GUILayout.Button(name + " -"))
            newValue = limit(value - 1);
        if (GUILayout.Button(name + " +"))
            newValue = limit(value + 1);
        if (newValue == value)
            return;
        value = newValue;
        if (saveOnChange)
            save();
    }

    /// <summary>Goal entries: kind, colour and count of each, and buttons to add and remove them.</summary>
    protected void EditItemCount(string label, List<ItemCount> items)
    {
        EditItems(label, items, (name, item) => EditKind(name, ref item.ItemKind, ref item.Color) || EditCount(name + " count", ref item.Count),
            () => new ItemCount { ItemKind = ItemKind.Normal, Count = 1 });
    }

    /// <summary>Generator entries: kind, colour, count and interval of each, and buttons to add and remove them.</summary>
    protected void EditItemGenerator(string label, List<ItemGeneratorConfig> items)
    {
        EditItems(label, items, (name, item) => EditKind(name, ref item.ItemKind, ref item.ColorKind)
            || EditCount(name + " count", ref item.Count) || EditCount(name + " interval", ref item.Interval),
            () => new ItemGeneratorConfig { ItemKind = ItemKind.Normal, Count = 1, Interval = 1 });
    }

    /// <summary>Each entry edited by editItem, with a button to remove it, and a button to add one; a change is saved.</summary>
    private void EditItems<T>(string label, List<T> items, Func<string, T, bool> editItem, Func<T> newItem)
    {
        GUILayout.Label(label);
        for (int i = 0; i < items.Count; i++)
        {
            string name = label + " " + (i + 1);
            bool changed = editItem(name, items[i]);
            if (!changed && GUILayout.Button(name + " remove"))
            {
                items.RemoveAt(i);
                changed = true;
            }
            if (changed)
            {
                save();
                return;
            }
        }
        if (GUILayout.Button(label + " add"))
        {
            items.Add(newItem());
            save();
        }
    }

    /// <summary>The entry's kind among those allowed for targets, and its colour where the kind has one.</summary>
    private bool EditKind(string name, ref ItemKind itemKind, ref ColorKind color)
    {
        if (GUILayout.Button(name + ": " + itemKind))
        {
            itemKind = Next(itemKind, GetAllowedItemKindsForTarget());
            return true;
        }
        if (!HasColor(itemKind) || !GUILayout.Button(name + " colour: " + color))
            return false;
        color = Next(color);
        return true;
    }

    private static bool EditCount(string name, ref int value)
    {
        GUILayout.Label(name + ": " + value);
        int delta = GUILayout.Button(name + " -") ? -1 : GUILayout.Button(name + " +") ? 1 : 0;
        value += delta;
        return delta != 0;
    }

    /// <summary>An item kind, changed to the next kind at each click.</summary>
    protected void EditItemKind(ref ItemKind itemKind)
    {
        if (!GUILayout.Button("ItemKind: " + itemKind))
            return;
        itemKind = Next(itemKind);
        save();
    }

    private static T Next<T>(T value) where T : struct
    {
        return Next(value, new List<T>((T[]) Enum.GetValues(typeof(T))));
    }

    private static T Next<T>(T value, List<T> values)
    {
        return values[(values.IndexOf(value) + 1) % values.Count];
    }

    /// <summary>The brushes in a grid of controlColumns on the right; a click picks the brush.</summary>
    protected void DrawPalette(int cellSize, int controlsSize, int controlColumns, Vector2 rectSize)
    {
        for (int i = 0; i < brushes.Length; i++)
        {
            Rect rect = new Rect(rectSize.x - controlsSize + i % controlColumns * cellSize, HeaderSize + i / controlColumns * cellSize, cellSize, cellSize);
            if (GUI.Button(rect, brushes[i].text))
            {
                currentBrush = brushKinds[i];
                currentBrushCandy = brushCandies[i];
                currentBrushColor = brushColors[i];
            }
        }
    }

    /// <summary>Buttons that shift the whole board one cell; what leaves one side comes in at the other.</summary>
    protected void ShiftButtons(int cellSize)
    {
        List<Row> rows = Board.rows;
        if (GUI.Button(new Rect(0, -cellSize, cellSize, cellSize), "Shift up"))
            Rotate(rows, 1);
        else if (GUI.Button(new Rect(cellSize, -cellSize, cellSize, cellSize), "Shift down"))
            Rotate(rows, rows.Count - 1);
        else if (GUI.Button(new Rect(2 * cellSize, -cellSize, cellSize, cellSize), "Shift left"))
            rows.ForEach(row => Rotate(row.cells, 1));
        else if (GUI.Button(new Rect(3 * cellSize, -cellSize, cellSize, cellSize), "Shift right"))
            rows.ForEach(row => Rotate(row.cells, row.cells.Count - 1));
        else
            return;
        save();
    }

    private static void Rotate<T>(List<T> list, int by)
    {
        if (list.Count == 0)
            return;
        List<T> rotated = list.GetRange(by % list.Count, list.Count - by % list.Count);
        rotated.AddRange(list.GetRange(0, by % list.Count));
        list.Clear();
        list.AddRange(rotated);
    }

    /// <summary>Whether a candy of this kind fits on the board at (x, y), all its cells included.</summary>
    protected bool CheckItem(int x, int y, ItemKind itemKind)
    {
        int width, height;
        CandyHelper.GetCandyDimensions(itemKind, out width, out height);
        return x + width <= GetNumberOfColumnsForRow(y) && y + height <= Board.numberOfRows;
    }

    /// <summary>Writes the edited level's JSON to its file.</summary>
    protected void save()
    {
        if (!string.IsNullOrEmpty(levelPath))
            File.WriteAllText(levelPath, level.Serialize());
    }

    /// <summary>Gives every cell of the row a normal candy of a random colour.</summary>
    protected void RandomizeRow(int row, int numberOfColours)
    {
        foreach (CellConfig cell in Board.rows[row].cells)
        {
            SetDefault(cell);
            cell.startColor = (ColorKind) UnityEngine.Random.Range(1, numberOfColours + 1);
        }
    }

    protected void ClearRow(int row)
    {
        Board.rows[row].cells.ForEach(cell => cell.Clear());
    }

    protected void SetDefaultRow(int row)
    {
        Board.rows[row].cells.ForEach(SetDefault);
    }

    /// <summary>An available cell with a normal candy of any colour, as a new level has.</summary>
    private static void SetDefault(CellConfig cell)
    {
        cell.Clear();
        cell.isAvalable = true;
        cell.isPassable = false;
        cell.startItem = ItemKind.Normal;
    }
}
