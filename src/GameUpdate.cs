/*
 * Bundles a client id with a batch of GameStat records and writes them as one JSON object, each
 * record through its own virtual SerializeJson.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;

public class GameUpdate : RequestDecoder<GameUpdate>
{
    public string clientid;
    //аллокация: копия списка
    public List<GameStat> stats;
    //------ Decoder region breakpoint ------

    public GameUpdate()
    {
    }

    /// <summary>
    /// requests must not be null. The new list holds the same record objects, so later changes to
    /// the caller's list do not reach stats, but changes to the records do.
    /// </summary>
    public GameUpdate(List<GameStat> requests, string clientid)
    {
        this.clientid = clientid;
        stats = new List<GameStat>(requests.Count);
        for(int i = 0; i < requests.Count; i++)
            stats.Add(requests[i]);
    }

	public override string Serialize()
	{
		return SerializeJson().ToString();
	}

	public JsonObject SerializeJson()
	{
		var result = new JsonObject();
		result.Add("_t", "GameUpdate");
		if(clientid != null)
			result.Add("clientid", clientid);
		if(stats != null)
		{
			JSONArray statsArray = new JSONArray();
			foreach(var elem in stats)
			{
				if(elem != null)
					statsArray.Add(elem.SerializeJson());
				else
					statsArray.Add(new JSONValue((JsonObject) null));
			}
			result.Add("stats", statsArray);
		}
		return result;
	}

}
