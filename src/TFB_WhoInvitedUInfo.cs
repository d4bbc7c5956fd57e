/// <summary>
/// A friend who invited the player: who it is (FbData) and the invitation code the request
/// carried.
/// </summary>
public class TFB_WhoInvitedUInfo
{
    public TFB_FriendInfo FbData = new TFB_FriendInfo();
    public string InvitationCode = string.Empty;

    public void Clear()
    {
        FbData.Clear();
        InvitationCode = string.Empty;
    }
}
