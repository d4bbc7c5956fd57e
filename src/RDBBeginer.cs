/*
 * Keeps the set of passed beginner IDs as bits in a 7-byte array, bit ID % 8 of byte ID / 8;
 * Serialize writes those bytes raw and Deserialize reads exactly 7 back.
 */
using System.Collections.Generic;

using LanmeLor.Memory;

public class RDBBeginer : IByteArraySerialize
{
	public byte[] MarkS;
    public RDBBeginer()
    {
        MarkS = new byte[7];
    }
    
	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteByteS(MarkS);
	} 

	public void Deserialize(ByteArrayBuffer iData)
	{
		MarkS = iData.ReadByteS(7);
	} 

    public RDBBeginer Clone()
    {
        RDBBeginer _clone = new RDBBeginer();
        MarkS.CopyTo(_clone.MarkS, 0);
        return _clone;
    }

	public bool Pass(int ID)
	{
		if (ID > 50)
			return false;

		if (ID < 0)
			return false;

		// ID 0 reads as passed without any bit, and SetPass ignores it; other IDs map like 13 to
		// bit 5 of byte 1.
		if (ID == 0)
		{
			return true; 	
		}

		int _iPageID = ID / 8; 
		int _iBit = ID % 8; 
		if (EngineTools.GetBitsBoolean(MarkS[_iPageID], (byte)_iBit))
		{
			return true;
		}


		return false;
	} 

	public void SetPass(int ID)
	{
		if (ID > 50)
			return;

		if (ID <= 0)
			return; 	

		int _iPageID = ID / 8; 
		int _iBit = ID % 8; 

		MarkS[_iPageID] = EngineTools.SetBitsBoolean(MarkS[_iPageID], (byte)_iBit, true);
	} 

	public void Clear()
	{
		System.Array.Clear(MarkS, 0, MarkS.Length);
	} 
} 
