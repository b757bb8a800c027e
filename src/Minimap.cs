/*
 * Builds a sprite for each available cell of a level configuration only once, since the mapDrawn
 * flag makes later configs skip drawing. Drawing first destroys the cached sprites and every child
 * of the panel. Sprites are cached under a "column_row" key, and GetCell and AddCell both insert
 * the key when absent, so lookups never throw.
 */
using UnityEngine;
using System.Collections.Generic;

using Jewelery.Match3.Ui;
using Jewelery.Match3.Model;

public class Minimap : MinimapAbstract {
	public CellConfigSprite spritePrefab;
	public GameObject mapPanel;
	
	LevelConfig levelConfig;
	
	bool mapDrawn;
	Dictionary <string, CellConfigSprite> cells = new Dictionary <string, CellConfigSprite>();

	
	internal override void SetLevelConfig (LevelConfigAbstract newlevelConfig) 
	{
		levelConfig = (LevelConfig) newlevelConfig;
		DrawMap ();
	}
	
	void DrawMap () 
	{
		if (!mapDrawn) {
			ClearCells();
			
			int numCols = levelConfig.numberOfColumns;
			int numRows = levelConfig.numberOfRows;
			// Adds half the missing cells against a 9 by 9 layout to the panel's current position,
			// for example 7 columns shift it right by one CellSize, and missing rows shift it
			// down.
			GetMapPanel().transform.localPosition += new Vector3 ((9 - numCols)*CellConfigSprite.CellSize/2.0f, -(9 - numRows)*CellConfigSprite.CellSize/2.0f, 0.0f );

			for (int column = 0; column < numCols; column++) {
				for (int row = 0; row < numRows; row++) {
					// Config is indexed row first, then column.
					CellConfig cellConfig = levelConfig.rows [row].cells [column];
					if (cellConfig.isAvalable) {
						CellConfigSprite cell = GetCell(column, row);
						
						if (cell == null) {
							cell = NGUITools.AddChild(GetMapPanel (), spritePrefab.gameObject).GetComponent <CellConfigSprite>();
							AddCell(column, row, cell);

						}
						
						cell.SetConfig (cellConfig);
						
						cell.SetPosition(column, row);
					}
				}
			}
			mapDrawn = true;
		}
	}
	
	GameObject GetMapPanel() 
	{
		if (mapPanel != null) {
			return mapPanel;
		} else {
			return this.gameObject;
		}
	}

	CellConfigSprite GetCell(int x, int y) 
	{
		string key = x+"_"+y;
		if (!cells.ContainsKey(key)) {
			cells.Add(key, null);
		}
		return cells[key];
	}

	void AddCell(int x, int y, CellConfigSprite cell) 
	{
		string key = x+"_"+y;
		if (!cells.ContainsKey(key)) {
			cells.Add(key, null);
		}
		cells[key] = cell;
	}
	
	void ClearCells() 
	{
		foreach (KeyValuePair<string, CellConfigSprite> kv in cells) {
			CellConfigSprite cell = kv.Value;
			if (cell != null) {
				NGUITools.DestroyImmediate(cell.gameObject);
			}
		}
		cells.Clear();
		for (int i = GetMapPanel().transform.childCount - 1; i >= 0; i--) {
			NGUITools.DestroyImmediate(GetMapPanel().transform.GetChild(i).gameObject);
		}
	}
}
