/*
 * Nine one-byte switches written and read in the same order. A new field must go at the same
 * position in both methods, or later switches are read into the wrong fields.
 */
using LanmeLor.Memory;

public struct rDbToGS_SwitchInfo : IByteArraySerialize {
	public byte Shop;
	public byte GlorySwitch;
	public byte RankReward;
	public byte LockIosInviteActDia;
	public byte Coupon;
	public byte FiveSlot;
	public byte Research;
	public byte SwitchAccount;
	public byte Trojan;

	public void Serialize(ByteArrayBuffer iData) {
		iData.WriteByte(Shop);
		iData.WriteByte(GlorySwitch);
		iData.WriteByte(RankReward);
		iData.WriteByte(LockIosInviteActDia);
		iData.WriteByte(Coupon);
		iData.WriteByte(FiveSlot);
		iData.WriteByte(Research);
		iData.WriteByte(SwitchAccount);
		iData.WriteByte(Trojan);
	}

	public void Deserialize(ByteArrayBuffer iData) {
		Shop = iData.ReadByte();
		GlorySwitch = iData.ReadByte();
		RankReward = iData.ReadByte();
		LockIosInviteActDia = iData.ReadByte();
		Coupon = iData.ReadByte();
		FiveSlot = iData.ReadByte();
		Research = iData.ReadByte();
		SwitchAccount = iData.ReadByte();
		Trojan = iData.ReadByte();
	}
}
