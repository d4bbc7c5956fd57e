/*
 * Sorts message data by SerialId in descending order, so the highest serial comes first.
 */
using System.Collections.Generic;

public class MsgSerialComparer : IComparer<mMsg_Data>
{
    #region Implementation of IComparer<in mMsg_Data>
    public int Compare(mMsg_Data x, mMsg_Data y)
    {
        return y.SerialId.CompareTo(x.SerialId);
    }
    #endregion
}
