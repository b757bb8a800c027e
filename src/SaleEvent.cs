/*
 * Reads and writes a sale special event as JSON, adding trigger and offer data, a cooldown and a
 * duration to the fields inherited from SpecialEvent. The decoder fills its own fields, then the
 * inherited ones, and calls OnDeserialized last. SerializeJson writes the "_t" tag, skips null
 * strings and zero numbers, and always writes the eventType name.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System;

public class SaleEvent: SpecialEvent
{
    public string triggerData;
    public string offerData;
    public int cooldownHours;
    public int durationHours;
    //------ Decoder region breakpoint ------

    public static new SaleEvent Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }
    
    /// <summary>
    /// Hides the base decoder instead of overriding it, so only a call made on SaleEvent yields a
    /// SaleEvent; a null source gives null.
    /// </summary>
    public static new SaleEvent DeserializeJson(JsonObject source)
	{
        if(source == null)
            return null;
        var result = new SaleEvent();
		result.triggerData = source.GetString("triggerData");
		result.offerData = source.GetString("offerData");
		result.cooldownHours = (int) source.GetLong("cooldownHours");
		result.durationHours = (int) source.GetLong("durationHours");
		result.id = source.GetLong("id");
		// SALE_POPUP is kept when the name is empty or cannot be parsed; the exception is logged,
		// not rethrown.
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

	/// <summary>
	/// A call through a SpecialEvent-typed reference runs the base writer; Serialize, an override,
	/// always reaches this one.
	/// </summary>
	public new JsonObject SerializeJson()
	{
		var result = new JsonObject();
		result.Add("_t", "SaleEvent");
		if(triggerData != null)
			result.Add("triggerData", triggerData);
		if(offerData != null)
			result.Add("offerData", offerData);
		if(cooldownHours != 0)
			result.Add("cooldownHours", (long) cooldownHours);
		if(durationHours != 0)
			result.Add("durationHours", (long) durationHours);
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
};
