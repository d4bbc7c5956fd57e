using UnityEngine;

/// <summary>
/// The signed-in social account's own profile, as the social managers fill it. ID is the
/// network's id as text and ID64 the same as a number; the profile fields are kept as the network
/// sends them.
/// </summary>
public class TFB_SelfInfo
{
    public string ID = string.Empty;
    public long ID64;
    public string Name = string.Empty;
    public string FirstName = string.Empty;
    public string LastName = string.Empty;
    public string Link = string.Empty;
    public string Birthday = string.Empty;
    public string Gender = string.Empty;
    public string Email = string.Empty;
    public string Timezone = string.Empty;
    public string Locale = string.Empty;
    public string Verified = string.Empty;
    public string UpdatedTime = string.Empty;
    public string AvatarURL = string.Empty;
    public Texture2D Avatar;
}
