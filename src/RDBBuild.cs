/*
 * Defines the grid position RBlockPos and the saved building record RDBBuild. RBlockPos
 * constructors clamp either to the 0..23 block grid or to the byte range; RDBBuild holds ID,
 * level, position, direction, a raw resource timestamp and garrison troop IDs, written in a fixed
 * field order that Deserialize reads back identically.
 */
using System;
using System.Collections.Generic;

using LanmeLor.Memory;

public struct RBlockPos
{
    public byte X;
    public byte Y;
	/// <summary>
	/// With Check set, values clamp to the block grid (x = 30 gives 23, x = -2 gives 0); otherwise
	/// only to 0..255 so the byte cast cannot wrap.
	/// </summary>
	public RBlockPos(int x, int y, bool Check)
	{
        if (Check)
        {
            if (x < 0)
                x = 0;
            if (x >= DBConst.MAX_BLOCK_NUMBER)
                x = DBConst.MAX_BLOCK_NUMBER - 1;

            if (y < 0)
                y = 0;
            if (y >= DBConst.MAX_BLOCK_NUMBER)
                y = DBConst.MAX_BLOCK_NUMBER - 1;
        }
        else
        {
            if (x < 0)
                x = 0;
            if (x > byte.MaxValue)
                x = byte.MaxValue;

            if (y < 0)
                y = 0;
            if (y > byte.MaxValue)
                y = byte.MaxValue;
        }

    	X = (byte)x;	
    	Y = (byte)y;	
	} 

	public RBlockPos(int x, int y)
	{
        if (x < 0)
            x = 0;
        if (x > byte.MaxValue)
            x = byte.MaxValue;

        if (y < 0)
            y = 0;
        if (y > byte.MaxValue)
            y = byte.MaxValue;

        X = (byte)x;	
    	Y = (byte)y;	
	} 
	
	public RBlockPos(byte x, byte y)
	{
    	X = x;	
    	Y = y;	
	} 

	/// <summary>
	/// Fractional parts are dropped by the casts, e.g. (3.9f, 7.2f) gives (3, 7).
	/// </summary>
	public RBlockPos(float x, float y)
	{
    	X = (byte)x;	
    	Y = (byte)y;	
	} 

	public static RBlockPos Zero
	{
		get
		{
			return new RBlockPos(0, 0);
		} 
	} 

	public bool Equals(RBlockPos target)
	{
		return ((target.X == X) && (target.Y == Y));
	} 

    public override string ToString()
    {
        return X.ToString() + "," + Y.ToString();
    }
} 

public class RDBBuild : IByteArraySerialize
{
	public byte ID;	
	public int Serial;
	public byte LV;		
	public ushort HP_Plus;
	public byte X;		
	public byte Y;		
	public byte Dir;		
	/// <summary>
	/// Raw double form converted by EngineTools.DelphiToCSharpTime; GetResTime converts on every
	/// get and set, and this raw value is what gets serialized.
	/// </summary>
	public double _GetResTime;	

	public byte[] TroopIDS;
	
	public RDBBuild()
	{
        ID = 0;
    	Serial = 0;
    	LV = 0;		
    	HP_Plus = 0;
    	X = 0;		
    	Y = 0;		
    	Dir = 0;		
    	_GetResTime = 0;	
	    TroopIDS = new byte[DBConst.MAX_NUMBER_BUILDGARRISON];
	}
    public DateTime GetResTime
    {
        get { return EngineTools.DelphiToCSharpTime(_GetResTime); }
        set { _GetResTime = EngineTools.CSharpToDelphiTime(value); }
    }

    public RDBBuild Clone()
    {
        RDBBuild _clone = new RDBBuild();
        _clone.ID = ID;
        _clone.Serial = Serial;
        _clone.LV = LV;		
        _clone.HP_Plus = HP_Plus;
        _clone.X = X;		
        _clone.Y = Y;		
        _clone.Dir = Dir;		
        _clone._GetResTime = _GetResTime; 	
        // Copies garrison IDs into the clone's own array so the two records don't share it.
        TroopIDS.CopyTo(_clone.TroopIDS, 0);
        return _clone; 
    }

    /// <summary>
    /// Write order must stay in step with Deserialize, which reads the same fields in the same
    /// sequence and then exactly MAX_NUMBER_BUILDGARRISON garrison bytes.
    /// </summary>
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteByte(ID);
        iData.WriteInt(Serial);
        iData.WriteByte(LV);
        iData.WriteUShort(HP_Plus);
        iData.WriteByte(X);
        iData.WriteByte(Y);
        iData.WriteByte(Dir);
        iData.WriteDouble(_GetResTime);
        iData.WriteByteS(TroopIDS); 
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        ID = (byte)iData.ReadByte();
        Serial = (int)iData.ReadInt();
        LV = (byte)iData.ReadByte();
        HP_Plus = (ushort)iData.ReadUShort(); 
        X = (byte)iData.ReadByte();
        Y = (byte)iData.ReadByte();
        Dir = (byte)iData.ReadByte();
        _GetResTime = (double)iData.ReadDouble();
        TroopIDS = (byte[])iData.ReadByteS((uint)DBConst.MAX_NUMBER_BUILDGARRISON);
    }

    public RBlockPos getMapPos()
    {
        return new RBlockPos(X, Y);
    }

    public bool IsLvMax
    {
        get
        {
            // IDs 101 and 103 top out at level 30, all others at 10; true only on exact equality,
            // e.g. ID 5 at LV 10.
            return LV == ((ID != 103) && (ID != 101) ? 10 : 30);
        }
    }
} 
