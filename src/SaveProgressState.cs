/// <summary>
/// Holds two hash strings, one for a local save and one remote.
/// </summary>
public class SaveProgressState
{
    public string localSaveHash;
    public string remoteSaveHash;
}
