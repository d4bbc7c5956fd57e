public partial class UI_EventMenu : UIBase {
    /// <summary>
    /// Static, so one value is shared by every UI_EventMenu instance; it stays Invalid until the
    /// private setter of _CurrentUnitTypes assigns it.
    /// </summary>
    private static UI_EventMenu.EventUnitTypes CurrentUnitTypes = UI_EventMenu.EventUnitTypes.Invalid;
    private static readonly string Name_Challenger_Root = "ChallengerSlot";
    private static readonly UnityEngine.Color FirstRankColor = new UnityEngine.Color(0.9372549f, 0.7529412f, 0.4f, 1f);
    private static readonly UnityEngine.Color SecondRankColor = new UnityEngine.Color(0.6666667f, 0.77254903f, 0.8592233f, 1f);
    private static readonly UnityEngine.Color ThirdRankColor = new UnityEngine.Color(0.69411767f, 0.3882353f, 0.37254903f, 1f);
    /// <summary>
    /// Static initializers run once, at type initialization, so both prices are read from
    /// OnlineStore at that moment and are not refreshed later unless reassigned.
    /// </summary>
    public static int resetPrice = OnlineStore.Inst.GetPriceByID(Main.TableManager.CurrentSaleResourceData, 14);
    public static int RefreshPrice = OnlineStore.Inst.GetPriceByID(Main.TableManager.CurrentSaleResourceData, 45);
    public static int nowSelectID = 0;
    public static byte selectIndex = 255;
    private static readonly string Name_Award_Root = "AwardSlot";
    /// <summary>
    /// Readable anywhere, but only code inside UI_EventMenu can change the shared unit type.
    /// </summary>
    public static UI_EventMenu.EventUnitTypes _CurrentUnitTypes {
        get {
            return CurrentUnitTypes;
        }
        private set {
            CurrentUnitTypes = value;
        }
    }
    /// <summary>
    /// Passes values straight through to _challengeCount with no range check, so any int, including
    /// negatives, is stored as given.
    /// </summary>
    public int challengeCount {
        get {
            return _challengeCount;
        }
        set {
            _challengeCount = value;
        }
    }
}
