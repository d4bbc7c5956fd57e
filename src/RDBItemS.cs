/*
 * Holds per-item counts as single bytes for two item sets. RDBItemS is a plain 51-byte array;
 * RDBItemS2 keeps 101 bytes for item IDs 200..299 at index ID - 200 + 1, and its AddItem and
 * DecItem refuse IDs outside that range or results outside 0..255, returning false and leaving the
 * count unchanged.
 */
using System.Collections.Generic;

using LanmeLor.Memory;

public class RDBItemS : IByteArraySerialize
{
	public byte[] Quant;		

	public RDBItemS()
	{
		Quant = new byte[DBConst.MAX_SAVENUMBER_ITEM];
	}

    public RDBItemS Clone()
    {
        RDBItemS _clone = new RDBItemS();
        Quant.CopyTo(_clone.Quant, 0);
        return _clone;
    } 

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteByteS(Quant);
	} 

	public void Deserialize(ByteArrayBuffer iData)
	{
		Quant = iData.ReadByteS((uint)DBConst.MAX_SAVENUMBER_ITEM);
	} 
} 

public class RDBItemS2 : IByteArraySerialize
{
    public byte[] Quant;        

    public RDBItemS2()
    {
        Quant = new byte[DBConst.MAX_SAVENUMBER_ITEM2];
    }

    public RDBItemS2 Clone()
    {
        RDBItemS2 _clone = new RDBItemS2();
        Quant.CopyTo(_clone.Quant, 0);
        return _clone;
    }

    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteByteS(Quant);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        Quant = iData.ReadByteS((uint)DBConst.MAX_SAVENUMBER_ITEM2);
    }

    /// <summary>
    /// Walks IDs 200 to 298, counting those whose table Species is 14 and whose stored count is
    /// above zero.
    /// </summary>
    public int GetAllDebrisTypeNums()
    {
        int _nums = 0;

        for (ushort i = 200; i < 299; i++)
        {
            if (Main.TableManager.GetItemData(i).Species != 14)
            {
                continue;
            }

            if (Quant[i - 200 + 1] > 0)
            {
                _nums++;
            }
        }

        return _nums;
    }

    /// <summary>
    /// Same walk, but counts species-14 table entries with a nonzero ID, whatever the stored
    /// quantities.
    /// </summary>
    public int GetTotalAvailDebris()
    {
        int _nums = 0;

        for (ushort i = 200; i < 299; i++)
        {
            ItemData _data = Main.TableManager.GetItemData(i);

            if (_data.Species != 14)
            {
                continue;
            }

            if (_data.ID > 0)
            {
                _nums++;
            }
        }

        return _nums;
    }

    public bool AddItem(ushort ItemID, byte Nums)
    {
        if (ItemID < 200)
            return false;

        if (ItemID > 299)
            return false;

        // The sum is taken in int so the limit is visible: count 250 plus 10 gives 260 > 255 and
        // is refused.
        if ((int)Quant[ItemID - 200 + 1] + (int)Nums > byte.MaxValue)
        {
            return false;
        }
        Quant[ItemID - 200 + 1] += Nums;
        return true;
    }

    public bool DecItem(ushort ItemID, byte Nums)
    {
        if (ItemID < 200)
            return false;

        if (ItemID > 299)
            return false;

        // Refuses to go below zero, e.g. count 3 minus 5 gives -2 and returns false.
        if ((int)Quant[ItemID - 200 + 1] - (int)Nums < 0)
        {
            return false;
        }
        Quant[ItemID - 200 + 1] -= Nums;
        return true;
    }

    public bool SetupItem(ushort ItemID, byte Nums)
    {
        if (ItemID < 200)
            return false;

        if (ItemID > 299)
            return false;

        if (Nums > byte.MaxValue)
        {
            return false;
        }

        if (Nums < 0)
        {
            return false;
        }

        Quant[ItemID - 200 + 1] = Nums;

        return true;
    }
}
