/*
 * Reads and writes a tutorial step's rows under the JSON key "rows". Each row goes to TutorialRow
 * and each of its cells to TutorialCell, so one call handles the whole nested grid.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>One step of a level's tutorial: which cells are shown and movable, row by row.</summary>
[Serializable]
public class TutorialStep {
	public List<TutorialRow> rows;

	public static TutorialStep DeserializeJson(JsonObject source) {
		if(source == null) { return null; }
		var result = new TutorialStep();
		JSONArray jsonRows = source.GetArray("rows");
		if(jsonRows != null) {
			result.rows = new List<TutorialRow>();
			foreach(JSONValue jsonRowsItem in jsonRows) {
				result.rows.Add(TutorialRow.DeserializeJson(jsonRowsItem.Obj));
			}
		}
		return result;
	}

	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		if(rows != null) {
			JSONArray jsonRows = new JSONArray();
			foreach(var jsonRowsItem in rows) {
				// A null row is written as JSON null rather than dropped, so later rows keep their
				// index.
				jsonRows.Add(jsonRowsItem != null ? jsonRowsItem.SerializeJson() : new JSONValue((JsonObject)null));
			}
			result.Add("rows", jsonRows);
		}
		return result;
	}
}
