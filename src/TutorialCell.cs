using System;
using Boomlagoon.JSON;

/// <summary>One cell of a tutorial step: shown or darkened, and whether the player may move it.</summary>
[Serializable]
public class TutorialCell {
	public bool isVisible;
	public bool canMove;

	public static TutorialCell DeserializeJson(JsonObject source) {
		if(source == null) { return null; }
		var result = new TutorialCell();
		result.isVisible = source.GetBoolean("isVisible");
		result.canMove = source.GetBoolean("canMove");
		return result;
	}

	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		if(isVisible) {
			result.Add("isVisible", isVisible);
		}
		if(canMove) {
			result.Add("canMove", canMove);
		}
		return result;
	}
}
