/// <summary>
/// The store (market) a build is published in. GlobalFunction.GetMarket picks one by the build's
/// NATIONAL0n symbol and sends it at login; announcements and events carry the same number as
/// CountryID (255 for every market). The number is the n of NATIONAL0n.
/// </summary>
public class Market
{
    public enum StoreSerialID : byte
    {
        GP_TW = 1,
        GP_HK = 2,
        GP_Korea = 3,
        GP_Malay = 5,
        GP_Indon = 6
    }
}
