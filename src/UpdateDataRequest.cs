/*
 * Builds a request that posts a data string to the account/updateData endpoint, written as JSON
 * that omits a null data and a false blockNotifications.
 */
using Boomlagoon.JSON;

public class UpdateDataRequest : AbstractRequest
{
    public string data;
    public bool blockNotifications;
    //------ Decoder region breakpoint ------

    public UpdateDataRequest()
    {
    
    }

    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

	public new JsonObject SerializeJson()
	{
		var result = new JsonObject();
		result.Add("_t", "UpdateDataRequest");
		if(data != null)
			result.Add("data", data);
		if(blockNotifications)
			result.Add("blockNotifications", blockNotifications);
		return result;
    }

	public override string url {
		get { return "account/updateData";   }
	}

	public static UpdateDataRequest GetUpdateDataRequest(string data)
	{
        var request = new UpdateDataRequest();
        request.data = data;
		// The wrapped result is cast back, so WrapRequest must return an UpdateDataRequest or the
		// cast throws.
		return (UpdateDataRequest) Server.WrapRequest(request);
	}
}
