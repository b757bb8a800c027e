/// <summary>A message decoded from the game server's JSON.</summary>
public abstract class RequestDecoder<T>
{
    public abstract string Serialize();

    /// <summary>Runs on a freshly decoded message.</summary>
    protected virtual void OnDeserialized()
    {
    }
}
