/// <summary>
/// Carries a friend's campaign level status as a LevelsStatus value.
/// </summary>
public class FriendInfoResponse
{
    public LevelsStatus campaigns;
}
