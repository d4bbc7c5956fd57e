/*
 * Stores DefDragonCoinID plus 30 skill entries, each a level byte and an experience ushort,
 * serialized with a ushort entry count ahead of the entries.
 */
using LanmeLor.Memory;

public class RDBSkillInfo : IByteArraySerialize
{
	public byte Lv;		
	public ushort Exp;		

	public RDBSkillInfo()
	{
		Lv = 0;
		Exp = 0;
	} 

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteByte(Lv);
		iData.WriteUShort(Exp);
	} 

	public void Deserialize(ByteArrayBuffer iData)
	{
		Lv = iData.ReadByte();
		Exp = iData.ReadUShort();
	} 
}
public class RDBSkillS : IByteArraySerialize
{
	public byte DefDragonCoinID;
	public RDBSkillInfo[] SkillAy;

	public RDBSkillS()
	{
        DefDragonCoinID = 0;
        SkillAy = new RDBSkillInfo[DBConst.MAX_LENGHT_SKILL];
        for (int i = 0; i < DBConst.MAX_LENGHT_SKILL; i++)
        {
            SkillAy[i] = new RDBSkillInfo();
        }
	} 

	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteByte(DefDragonCoinID);
		iData.WriteUShort((ushort)(SkillAy.Length));
        foreach (RDBSkillInfo Info in SkillAy)
        {
            Info.Serialize(iData);
        } 
	} 

	public void Deserialize(ByteArrayBuffer iData)
	{
		int Len;
	
		DefDragonCoinID = iData.ReadByte();
		Len = (int)iData.ReadUShort();
		// Reads as many entries as the stored count says: entries beyond the 30 slots go into a
		// throwaway object so the buffer position stays right, and slots past a shorter count keep
		// their values.
		for (int i = 0; i < Len; i++)
        {
            if (i < SkillAy.Length)
            {
                SkillAy[i].Deserialize(iData);
            }
            else
            {
                new RDBSkillInfo().Deserialize(iData);
            }
        }
	} 
}
