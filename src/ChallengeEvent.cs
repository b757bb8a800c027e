/*
 * Reads and writes a challenge special event as JSON, adding a level count, reward type and
 * amount, and a duration in hours to the fields inherited from SpecialEvent. The decoder fills its
 * own fields, then the inherited ones, and calls OnDeserialized last, so that hook sees the whole
 * object. SerializeJson tags the output with "_t" and carries enum values as names passed through
 * the non-ASCII encode and decode helpers.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System;

public class ChallengeEvent: SpecialEvent
{
    public int levels;
    public RewardType rewardType;
    public int rewardAmount;
    public int durationHours;
    //------ Decoder region breakpoint ------

    public static new ChallengeEvent Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }
    
    /// <summary>
    /// Hides the base decoder rather than overriding it, so a call made through SpecialEvent never
    /// builds a ChallengeEvent; a null source gives null.
    /// </summary>
    public static new ChallengeEvent DeserializeJson(JsonObject source)
	{
        if(source == null)
            return null;
        var result = new ChallengeEvent();
		result.levels = (int) source.GetLong("levels");
		// RUBIES stays when the name is empty or parsing throws; the exception is logged and the
		// remaining fields still load.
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
		result.durationHours = (int) source.GetLong("durationHours");
		result.id = source.GetLong("id");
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
	/// Declared with new: Serialize reaches it, but a call through a SpecialEvent-typed reference
	/// gets only the base fields. Zero numbers and null strings are dropped, while both enum names
	/// are always written.
	/// </summary>
	public new JsonObject SerializeJson()
	{
		var result = new JsonObject();
		result.Add("_t", "ChallengeEvent");
		if(levels != 0)
			result.Add("levels", (long) levels);
		result.Add("rewardType", Utils.EncodeNonAsciiCharacters(rewardType.ToString()));
		if(rewardAmount != 0)
			result.Add("rewardAmount", (long) rewardAmount);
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
