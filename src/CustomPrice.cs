/*
 * Holds a time-limited price link between two purchase kinds and converts it to and from JSON.
 * Active, Expired and NotStarted judge the window against the current Unix time in milliseconds.
 * Decoding fills every field and calls OnDeserialized last; encoding always writes both product
 * names and skips a null gameId or zero timestamps.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System;

public class CustomPrice: RequestDecoder<CustomPrice>
{
    public PurchaseKind originProductId;
    public PurchaseKind targetProductId;
    public string gameId;
    //milliseconds
    public long startFrom;
    public long startTo;
    //------ Decoder region breakpoint ------

    public static new CustomPrice Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }
    
    public static CustomPrice DeserializeJson(JsonObject source)
	{
        if(source == null)
            return null;
        var result = new CustomPrice();
		// None stays when the name is empty or parsing throws; the error is logged and decoding
		// goes on.
		result.originProductId = PurchaseKind.None;
        try
        {
            string originProductIdStr = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("originProductId"));
            if(originProductIdStr != string.Empty)
                result.originProductId = (PurchaseKind) (int) Enum.Parse(typeof(PurchaseKind), originProductIdStr);
        } catch(Exception e) {
            Debug.LogError("Enum parse error " + e);
        }
		result.targetProductId = PurchaseKind.None;
        try
        {
            string targetProductIdStr = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("targetProductId"));
            if(targetProductIdStr != string.Empty)
                result.targetProductId = (PurchaseKind) (int) Enum.Parse(typeof(PurchaseKind), targetProductIdStr);
        } catch(Exception e) {
            Debug.LogError("Enum parse error " + e);
        }
		result.gameId = source.GetString("gameId");
		result.startFrom = source.GetLong("startFrom");
		result.startTo = source.GetLong("startTo");
		result.OnDeserialized();
		return result;
	}

	public override string Serialize()
	{
		return SerializeJson().ToString();
	}

	public JsonObject SerializeJson()
	{
		var result = new JsonObject();
		result.Add("_t", "CustomPrice");
		result.Add("originProductId", Utils.EncodeNonAsciiCharacters(originProductId.ToString()));
		result.Add("targetProductId", Utils.EncodeNonAsciiCharacters(targetProductId.ToString()));
		if(gameId != null)
			result.Add("gameId", gameId);
		if(startFrom != 0)
			result.Add("startFrom", startFrom);
		if(startTo != 0)
			result.Add("startTo", startTo);
		return result;
	}
    
    /// <summary>
    /// With startTo at 0, any positive current time counts as expired.
    /// </summary>
    public bool Expired()
    {
        return startTo < Utils.UnixTimeMillis();
    }
    
    public bool NotStarted()
    {
        return startFrom > Utils.UnixTimeMillis();
    }
    
    /// <summary>
    /// Both bounds are inclusive: with startFrom 1000 and startTo 2000, a now of 1000 or 2000 is
    /// active, 2001 is expired and 999 is not started.
    /// </summary>
    public bool Active()
    {
        return !Expired() && !NotStarted(); 
    }
};
