/// <summary>
/// What RcvMsg_014_022 (mailbox, alliance: the support points, ARMP) reports was done, as the
/// byte SendMsg_014_022 sent: exchange the points into the donated food, or reset them to the
/// server's value.
/// </summary>
public partial class NetManage
{
    public enum Kind : byte
    {
        Exchange = 0,
        Reactivate = 1,
    }
}
