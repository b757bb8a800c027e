/*
 * Reads and writes a video ad event as JSON: cooldown, reward type, amount and name, limits, show
 * period, ad type and extra data, on top of the fields inherited from SpecialEvent. The decoder
 * parses three enum names, each with its own fallback, then the inherited fields, and calls
 * OnDeserialized last. SerializeJson writes the "_t" tag, skips zero numbers and null strings, and
 * always writes all three enum names.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System;

public class VideoAdEvent: SpecialEvent
{
    public int cooldownSeconds;
    public RewardType rewardType;
    public int rewardAmount;
    public string rewardName;
    public int limitPerDay;
    public int limitAtOnce;
    public int showPeriod;
    public AdType adType;
    public string data;
    /// <summary>
    /// Not read or written by the JSON methods, so it starts at 0 in every decoded instance.
    /// </summary>
    internal int timesShown;
    //------ Decoder region breakpoint ------

    public static new VideoAdEvent Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }
    
    /// <summary>
    /// Hides the base decoder; a null source returns null. In an unchecked context, the int casts
    /// keep only the low 32 bits of an out-of-range long.
    /// </summary>
    public static new VideoAdEvent DeserializeJson(JsonObject source)
	{
        if(source == null)
            return null;
        var result = new VideoAdEvent();
		result.cooldownSeconds = (int) source.GetLong("cooldownSeconds");
		// RUBIES stays when the name is empty or fails to parse; the error is logged and decoding
		// carries on.
		result.rewardType = RewardType.RUBIES;
        try
        {
            string rewardTypeStr = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("rewardType"));
            if(rewardTypeStr != string.Empty)
                result.rewardType = (RewardType) Enum.Parse(typeof(RewardType), rewardTypeStr);
        } catch(Exception e) {
            Debug.LogError("Enum parse error " + e);
        }
		result.rewardAmount = (int) source.GetLong("rewardAmount");
		result.rewardName = source.GetString("rewardName");
		result.limitPerDay = (int) source.GetLong("limitPerDay");
		result.limitAtOnce = (int) source.GetLong("limitAtOnce");
		result.showPeriod = (int) source.GetLong("showPeriod");
		// Fallback None, handled the same way.
		result.adType = AdType.None;
        try
        {
            string adTypeStr = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("adType"));
            if(adTypeStr != string.Empty)
                result.adType = (AdType) Enum.Parse(typeof(AdType), adTypeStr);
        } catch(Exception e) {
            Debug.LogError("Enum parse error " + e);
        }
		result.data = source.GetString("data");
		result.id = source.GetLong("id");
		// Fallback SALE_POPUP, as in the base decoder.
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
	/// Hides the base writer rather than overriding it: Serialize, an override, reaches this one,
	/// but a call on a SpecialEvent-typed reference gets only the base fields.
	/// </summary>
	public new JsonObject SerializeJson()
	{
		var result = new JsonObject();
		result.Add("_t", "VideoAdEvent");
		if(cooldownSeconds != 0)
			result.Add("cooldownSeconds", (long) cooldownSeconds);
		result.Add("rewardType", Utils.EncodeNonAsciiCharacters(rewardType.ToString()));
		if(rewardAmount != 0)
			result.Add("rewardAmount", (long) rewardAmount);
		if(rewardName != null)
			result.Add("rewardName", rewardName);
		if(limitPerDay != 0)
			result.Add("limitPerDay", (long) limitPerDay);
		if(limitAtOnce != 0)
			result.Add("limitAtOnce", (long) limitAtOnce);
		if(showPeriod != 0)
			result.Add("showPeriod", (long) showPeriod);
		result.Add("adType", Utils.EncodeNonAsciiCharacters(adType.ToString()));
		if(data != null)
			result.Add("data", data);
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
