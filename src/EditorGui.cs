using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game level editor: a mode bar, the options page, the tutorial header and the cell grid,
/// drawn with Unity's immediate-mode GUI. Subclasses say what a level of their game holds.
/// </summary>
public abstract class EditorGui
{
    protected GamePrefabs prefabs;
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

    public virtual void OnLevelChanged(LevelConfigAbstract level) { throw new NotImplementedException(); }

    protected void AddBrush(List<GUIContent> list, Texture2D texture, BrushKind brush, ItemKind candy = ItemKind.None, ColorKind color = ColorKind.Random, bool hasColor = false) { throw new NotImplementedException(); }
    protected void AddBrush(List<GUIContent> list, GameObject prefab, BrushKind brush, ItemKind candy = ItemKind.None) { throw new NotImplementedException(); }
    protected Texture2D GetTexture(Func<GameObject> getPrefab, string cacheKey) { throw new NotImplementedException(); }
    protected void IntField(string label, ref int value, Func<int, int> limit, bool saveOnChange) { throw new NotImplementedException(); }
    protected void EditItemCount(string label, List<ItemCount> items) { throw new NotImplementedException(); }
    protected void EditItemGenerator(string label, List<ItemGeneratorConfig> items) { throw new NotImplementedException(); }
    protected void EditItemKind(ref ItemKind itemKind) { throw new NotImplementedException(); }
    protected void DrawPalette(int cellSize, int controlsSize, int controlColumns, Vector2 rectSize) { throw new NotImplementedException(); }
    protected void ShiftButtons(int cellSize) { throw new NotImplementedException(); }
    protected bool CheckItem(int x, int y, ItemKind itemKind) { throw new NotImplementedException(); }
    protected void save() { throw new NotImplementedException(); }
    protected void RandomizeRow(int row, int numberOfColours) { throw new NotImplementedException(); }
    protected void ClearRow(int row) { throw new NotImplementedException(); }
    protected void SetDefaultRow(int row) { throw new NotImplementedException(); }
}
