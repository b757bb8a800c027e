/*
 * Holds one grid row's cells and converts it to and from a JsonObject under the key "cells". Each
 * element is handled by CellConfig's own DeserializeJson and SerializeJson.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>A row of the level grid: rows[row].cells[column].</summary>
[Serializable]
public class Row {
	public List<CellConfig> cells;

	/// <summary>
	/// Leaves cells null. DeserializeJson fills it only when the source has a "cells" array, and
	/// SerializeJson then skips the key, so a missing array stays missing.
	/// </summary>
	public Row() {
	}

	/// <summary>A new row at this index of numberOfColumns available cells, each a random normal candy.</summary>
	public Row(int index, int numberOfColumns) {
		cells = new List<CellConfig>();
		for (int i = 0; i < numberOfColumns; i++) {
			cells.Add(new CellConfig { isAvalable = true, startItem = ItemKind.Normal });
		}
	}

	public static Row DeserializeJson(JsonObject source) {
		if(source == null) { return null; }
		var result = new Row();
		JSONArray jsonCells = source.GetArray("cells");
		if(jsonCells != null) {
			result.cells = new List<CellConfig>();
			foreach(JSONValue jsonCellsItem in jsonCells) {
				result.cells.Add(CellConfig.DeserializeJson(jsonCellsItem.Obj));
			}
		}
		return result;
	}

	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		if(cells != null) {
			JSONArray jsonCells = new JSONArray();
			foreach(var jsonCellsItem in cells) {
				// A null cell is written as JSON null rather than dropped, so later cells keep
				// their positions.
				jsonCells.Add(jsonCellsItem != null ? jsonCellsItem.SerializeJson() : new JSONValue((JsonObject)null));
			}
			result.Add("cells", jsonCells);
		}
		return result;
	}
}
