/*
 * Tracks opened tech IDs as bits in two 13-byte arrays, troop IDs 1..100 in TroopMark and IDs
 * 101..200 in BuildMark, plus per-troop tech levels in RDBTroopS_Lv; all three are written and
 * read in the same order.
 */
using System.Collections.Generic;

using LanmeLor.Memory;

public class RDBTech_Tree : IByteArraySerialize
{
	public byte[] BuildMark;	
	public byte[] TroopMark;	
    public RDBTroopS_Lv TroopSLv;

	public RDBTech_Tree()
	{
		BuildMark = new byte[13];
		TroopMark = new byte[13];
        TroopSLv = new RDBTroopS_Lv();
	} 

    public RDBTech_Tree Clone()
    {
        RDBTech_Tree _clone = new RDBTech_Tree();
        BuildMark.CopyTo(_clone.BuildMark, 0);
        TroopMark.CopyTo(_clone.TroopMark, 0);
        _clone.TroopSLv = TroopSLv.Clone();
        return _clone;
    }

	public bool Opened(int ID)
	{
		if (ID > 200)
			return false;

		if (ID <= 0)
		{
			return false;
		}

		if ((ID > 0) && (ID <= 100))
		{
			// Troop IDs use the ID directly: ID 100 maps to bit 4 of byte 12, the last of the 13
			// bytes.
			int _iPageID = ID / 8;
			int _iBit = ID % 8;
			if (EngineTools.GetBitsBoolean(TroopMark[_iPageID], (byte)_iBit))
			{
				return true;
			}

			return false;
		}

        {
		// Build IDs are shifted down by 100 first, e.g. ID 117 becomes 17, bit 1 of byte 2 in
		// BuildMark.
		int _iPageID = (ID - 100) / 8; 
		int _iBit = (ID - 100) % 8;
		if (EngineTools.GetBitsBoolean(BuildMark[_iPageID], (byte)_iBit))
		{
			return true;
		}

		return false;
        }
	} 

	public void SetOpen(int ID, bool IsOpen)
	{
		if (ID > 200)
			return;

		if (ID <= 0)
		{
			return; 		
		}
		else if ((ID > 0) && (ID <= 100))
		{
			int _iPageID = ID / 8; 
			int _iBit = ID % 8;
			// IsOpen false clears the bit, so SetOpen both opens and closes entries.
			TroopMark[_iPageID] = EngineTools.SetBitsBoolean(TroopMark[_iPageID], (byte)_iBit, IsOpen);
		}
		else
		{
			int _iPageID = (ID - 100) / 8; 
			int _iBit = (ID - 100) % 8; 
			BuildMark[_iPageID] = EngineTools.SetBitsBoolean(BuildMark[_iPageID], (byte)_iBit, IsOpen);
		} 
	} 

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteByteS(BuildMark);
		iData.WriteByteS(TroopMark);
        TroopSLv.Serialize(iData);
	} 

	public void Deserialize(ByteArrayBuffer iData)
	{
		BuildMark = iData.ReadByteS(13);
		TroopMark = iData.ReadByteS(13);
        TroopSLv.Deserialize(iData);
	} 
} 
