/// <summary>
/// Sound ids (SoundManager.PlaySound) of the replay count.
/// </summary>
public enum SystemSound
{
    Star = 133,
    CountUp = 134,
}

/// <summary>
/// Sound ids of training, gold and research (NetManage).
/// </summary>
public static class EGameSound_List
{
    public const int EGAMESOUND_SOLDIER_START1 = 130;
    public const int EGAMESOUND_GENERAL_GOLD1 = 131;
    public const int EGAMESOUND_TECH_START1 = 132;
}

/// <summary>
/// Sound id of a positive click.
/// </summary>
public enum SOUND
{
    CLICK_POSITIVE = 14,
}

/// <summary>
/// Sound ids of opening a screen.
/// </summary>
public static class SoundManager
{
    public static class eSound
    {
        public const int UI_Open = 17;
    }
}

/// <summary>
/// UI light objects (RenderManager.ShowUILightObject) of the chest box.
/// </summary>
public static class ASSET_UILIGHTOBJECT_INDEX
{
    public const int ASSET_UILIGHTOBJECT_UI_FLOWERS = 146;
    public const int ASSET_UILIGHTOBJECT_UI_MANY_BULINE = 147;
    public const int ASSET_UILIGHTOBJECT_UI_TREASURE = 148;
}

/// <summary>
/// UI light object of the exploit.
/// </summary>
public static class RES_UI_LIGHTOBJ
{
    public const int LO_EXOPLOIT = 149;
}

/// <summary>
/// UI light object of the paid gift.
/// </summary>
public static class RenderManager
{
    public enum UILight
    {
        PaidGift = 134,
    }
}

/// <summary>
/// UI light objects of the PvE stars (UI_ReplayCount).
/// </summary>
public enum SystemUnit
{
    CityPVEStar_1 = 151,
    CityPVEStar_2 = 152,
    CityPVEStar_3 = 153,
    CityPVEStar_4 = 154,
}

/// <summary>
/// Light object (RenderManager.ShowLightObject) of a coin.
/// </summary>
public enum CreateParticleType
{
    Coin = 150,
}

/// <summary>
/// The UI camera and the UI layer.
/// </summary>
public static class GameDefine
{
    public static class ECameraType
    {
        public const int UI = 1;
    }

    public enum ELayer
    {
        UI = 5,
    }
}
