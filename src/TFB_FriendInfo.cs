using UnityEngine;

/// <summary>
/// A friend of the signed-in social account (Facebook, Kakao, Twitter), as the social managers
/// fill it: the account's id and names, where its picture is and, once downloaded, the picture.
/// </summary>
public class TFB_FriendInfo
{
    public string ID = string.Empty;
    public string Name = string.Empty;
    /// <summary>Twitter's @name.</summary>
    public string ScreenName = string.Empty;
    public string AvatarURL = string.Empty;
    public Texture2D Avatar;
    /// <summary>The friend takes no messages (Kakao).</summary>
    public bool BlockMsg;

    /// <summary>
    /// Empties the entry, so a reused slot keeps nothing of the friend before, picture included.
    /// </summary>
    public void Clear()
    {
        ID = string.Empty;
        Name = string.Empty;
        ScreenName = string.Empty;
        AvatarURL = string.Empty;
        Avatar = null;
        BlockMsg = false;
    }
}
