using System;
using Boomlagoon.JSON;

/// <summary>What a level asks of the player before it opens; the levels here ask nothing yet.</summary>
[Serializable]
public class LevelRequirements {
	public static LevelRequirements DeserializeJson(JsonObject source) {
		if(source == null) { return null; }
		return new LevelRequirements();
	}

	public JsonObject SerializeJson() {
		return new JsonObject();
	}
}
