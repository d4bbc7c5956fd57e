/// <summary>
/// The generals' bag (RDBGeneralBag): its slots, indexed from 1, and the attack team's places
/// (UI_General, UI_GeneralDefend and the 016_003 message hold four attackers and one defender).
/// </summary>
public static class Define
{
    public const byte GeneralMaxNum = 101;
    public const byte AtkGeneralMaxNum = 4;
}
