/*
 * Holds the fields common to scheduled special events (id, type, game, place and a start window)
 * and converts them to and from JSON. Subclasses hide the static decoders and SerializeJson with
 * their own versions, which repeat these fields. Active, Expired and NotStarted compare startFrom
 * and startTo with the current Unix time in milliseconds.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System;

public class SpecialEvent: RequestDecoder<SpecialEvent>
{
    public long id;
    public SpecialEventType eventType;
    public string gameId;
    public long startFrom;
    public long startTo;
    public string place;
    //------ Decoder region breakpoint ------

    public static new SpecialEvent Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }
    
    public static SpecialEvent DeserializeJson(JsonObject source)
	{
        if(source == null)
            return null;
        var result = new SpecialEvent();
		result.id = source.GetLong("id");
		// SALE_POPUP is the fallback for an empty or unparsable name; errors are logged and
		// decoding continues.
		result.eventType = SpecialEventType.SALE_POPUP;
        try
        {
            string eventTypeStr = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("eventType"));
            if(eventTypeStr != string.Empty)
                result.eventType = (SpecialEventType) Enum.Parse(typeof(SpecialEventType), eventTypeStr);
        } catch(Exception e) {
            Debug.LogError("Enum parse error " + e);
        }
		result.gameId = source.GetString("gameId");
		result.startFrom = source.GetLong("startFrom");
		result.startTo = source.GetLong("startTo");
		result.place = source.GetString("place");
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
		result.Add("_t", "SpecialEvent");
		if(id != 0)
			result.Add("id", id);
		result.Add("eventType", Utils.EncodeNonAsciiCharacters(eventType.ToString()));
		if(gameId != null)
			result.Add("gameId", gameId);
		if(startFrom != 0)
			result.Add("startFrom", startFrom);
		if(startTo != 0)
			result.Add("startTo", startTo);
		if(place != null)
			result.Add("place", place);
		return result;
	}
    
    /// <summary>
    /// Inclusive at both ends: with startFrom 1000 and startTo 2000, a now of 2000 is still active
    /// and 2001 is expired.
    /// </summary>
    public bool Active()
    {
        return !Expired() && !NotStarted(); 
    }
    
    public bool Expired()
    {
        return startTo < Utils.UnixTimeMillis();
    }
    
    public bool NotStarted()
    {
        return startFrom > Utils.UnixTimeMillis();
    }
};
