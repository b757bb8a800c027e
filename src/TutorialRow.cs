/*
 * One row of a tutorial step: TutorialCell objects read from and written to JSON under "cells",
 * each through TutorialCell's own methods.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

[Serializable]
public class TutorialRow {
	public List<TutorialCell> cells;

	public static TutorialRow DeserializeJson(JsonObject source) {
		if(source == null) { return null; }
		var result = new TutorialRow();
		JSONArray jsonCells = source.GetArray("cells");
		// A missing "cells" array leaves cells null, and SerializeJson then omits the key, so
		// absence survives a round trip.
		if(jsonCells != null) {
			result.cells = new List<TutorialCell>();
			foreach(JSONValue jsonCellsItem in jsonCells) {
				result.cells.Add(TutorialCell.DeserializeJson(jsonCellsItem.Obj));
			}
		}
		return result;
	}

	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		if(cells != null) {
			JSONArray jsonCells = new JSONArray();
			foreach(var jsonCellsItem in cells) {
				jsonCells.Add(jsonCellsItem != null ? jsonCellsItem.SerializeJson() : new JSONValue((JsonObject)null));
			}
			result.Add("cells", jsonCells);
		}
		return result;
	}
}
