/// <summary>
/// Names for the numbers of the unit records (DataInfo).
/// </summary>
public static class RDBData
{
    /// <summary>
    /// DataInfo.MoveType. Land (0) units walk wherever there is road; other move types are also
    /// stopped by building cells.
    /// </summary>
    public enum MoveType : byte
    {
        Land = 0,
    }
}
