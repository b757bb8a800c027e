using Boomlagoon.JSON;

/// <summary>A message decoded from the game server's JSON.</summary>
public abstract class RequestDecoder<T>
{
    public abstract string Serialize();

    /// <summary>Decodes s through the message type's own DeserializeJson.</summary>
    public static T Deserialize(string s)
    {
        return (T) typeof(T).GetMethod("DeserializeJson", new[] { typeof(JsonObject) }).Invoke(null, new object[] { JsonObject.Parse(s) });
    }

    /// <summary>Runs on a freshly decoded message.</summary>
    protected virtual void OnDeserialized()
    {
    }
}
