using System;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// One cell of a level: whether it is on the board (isAvalable) or lets candies pass through
/// (isPassable), what lies in it (cellKind) and the candy it starts with.
/// </summary>
[Serializable]
public class CellConfig {
	public bool isAvalable;
	public bool isPassable;
	public CellKind cellKind;
	public ItemKind startItem;
	public ColorKind startColor;
	public bool cage;
	public bool collector;
	public bool chocolate;
	//Start lives of a cage or a bomb.
	public int lives;

	/// <summary>Wipes what lies in the cell; whether the cell is on the board stays.</summary>
	public void Clear() {
		cellKind = CellKind.Normal;
		startItem = ItemKind.None;
		startColor = ColorKind.Random;
		cage = false;
		collector = false;
		chocolate = false;
		lives = 0;
	}

	/// <summary>Chocolate covers the cell's candy.</summary>
	public bool IsCellOverCandy() {
		return cellKind == CellKind.Chocolate;
	}

	/// <summary>Moving jelly is carried on top of the candy.</summary>
	public bool IsJellyOverCandy() {
		return cellKind == CellKind.MovingJelly;
	}

	public string Serialize() {
		return SerializeJson().ToString();
	}

	public static CellConfig DeserializeJson(JsonObject source) {
		if(source == null) { return null; }
		var result = new CellConfig();
		result.isAvalable = source.GetBoolean("isAvalable");
		result.isPassable = source.GetBoolean("isPassable");
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("cellKind")); if(buf!=string.Empty) { result.cellKind = (CellKind) Enum.Parse(typeof(CellKind), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("startItem")); if(buf!=string.Empty) { result.startItem = (ItemKind) Enum.Parse(typeof(ItemKind), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		try {string buf = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("startColor")); if(buf!=string.Empty) { result.startColor = (ColorKind) Enum.Parse(typeof(ColorKind), buf); }} catch(Exception e) { Debug.LogError("Enum parse error "+e);} ;
		result.cage = source.GetBoolean("cage");
		result.collector = source.GetBoolean("collector");
		result.chocolate = source.GetBoolean("chocolate");
		result.lives = (int)source.GetLong("lives");
		return result;
	}

	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		if(isAvalable) {
			result.Add("isAvalable", isAvalable);
		}
		if(isPassable) {
			result.Add("isPassable", isPassable);
		}
		result.Add("cellKind", Utils.EncodeNonAsciiCharacters(cellKind.ToString()));
		result.Add("startItem", Utils.EncodeNonAsciiCharacters(startItem.ToString()));
		result.Add("startColor", Utils.EncodeNonAsciiCharacters(startColor.ToString()));
		if(cage) {
			result.Add("cage", cage);
		}
		if(collector) {
			result.Add("collector", collector);
		}
		if(chocolate) {
			result.Add("chocolate", chocolate);
		}
		if(lives != 0) {
			result.Add("lives", (long)lives);
		}
		return result;
	}
}
