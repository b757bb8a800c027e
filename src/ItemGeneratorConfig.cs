using System;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// Makes a generator cell drop Count items of a kind and colour, one every Interval new candies.
/// Generated counts the items dropped so far in the running level and is not saved.
/// </summary>
[Serializable]
public class ItemGeneratorConfig {
	public ItemKind ItemKind;
	public ColorKind ColorKind;
	public int Count;
	public int Interval;
	public int Generated;

	public static ItemGeneratorConfig DeserializeJson(JsonObject source) {
		if(source == null) { return null; }
		var result = new ItemGeneratorConfig();
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("ItemKind")); if(buf!=string.Empty) { result.ItemKind = (ItemKind) Enum.Parse(typeof(ItemKind), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("ColorKind")); if(buf!=string.Empty) { result.ColorKind = (ColorKind) Enum.Parse(typeof(ColorKind), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		result.Count = (int)source.GetLong("Count");
		result.Interval = (int)source.GetLong("Interval");
		return result;
	}

	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		result.Add("ItemKind", Utils.EncodeNonAsciiCharacters(ItemKind.ToString()));
		result.Add("ColorKind", Utils.EncodeNonAsciiCharacters(ColorKind.ToString()));
		if(Count != 0) {
			result.Add("Count", (long)Count);
		}
		if(Interval != 0) {
			result.Add("Interval", (long)Interval);
		}
		return result;
	}
}
