/// <summary>A request to the game server: its JSON and the address it goes to (null: batched statistics).</summary>
public abstract class AbstractRequest
{
    public abstract string Serialize();
    public abstract string url { get; }
}
