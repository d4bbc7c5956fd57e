/*
 * Holds one replay entry, a frame and a troop id, written and read as two ushorts in that order.
 */
using LanmeLor.Memory;

public class RDBReplay_Node : IByteArraySerialize
{
    public ushort Frame;
    public ushort TroopID;

    public RDBReplay_Node()
    {
        
    }


	public void Serialize(ByteArrayBuffer iData)
	{
		iData.WriteUShort(Frame);
		iData.WriteUShort(TroopID);
	}
	
	public void Deserialize(ByteArrayBuffer iData)
	{
		Frame = iData.ReadUShort();
		TroopID = iData.ReadUShort();
	}
}
