/*
 * One goal entry with its JSON read and write: both enums are stored as their names passed through
 * the non-ASCII encoding, and Count only when it is nonzero.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// One goal entry: how many items of a kind and colour. A negative Count means "as many as the
/// start board holds".
/// </summary>
[Serializable]
public class ItemCount {
	public ItemKind ItemKind;
	public ColorKind Color;
	public int Count;

	public void Decrease() {
		Count--;
	}

	public static ItemCount DeserializeJson(JsonObject source) {
		if(source == null) { return null; }
		var result = new ItemCount();
		// An empty name keeps the default kind; a name that fails to parse is logged and also
		// keeps the default, so one bad field does not stop the rest being read.
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("ItemKind")); if(buf!=string.Empty) { result.ItemKind = (ItemKind) Enum.Parse(typeof(ItemKind), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("Color")); if(buf!=string.Empty) { result.Color = (ColorKind) Enum.Parse(typeof(ColorKind), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		result.Count = (int)source.GetLong("Count");
		return result;
	}

	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		result.Add("ItemKind", Utils.EncodeNonAsciiCharacters(ItemKind.ToString()));
		result.Add("Color", Utils.EncodeNonAsciiCharacters(Color.ToString()));
		if(Count != 0) {
			result.Add("Count", (long)Count);
		}
		return result;
	}

	public override string ToString() {
		// Kind and colour run together without a space, e.g. a Count of 3 gives "3 NormalRandom".
		return Count + " " + ItemKind + Color;
	}
}
