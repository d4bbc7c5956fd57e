/*
 * Defines the network message records that are exchanged as byte streams, each implementing
 * LanmeLor.Memory.IByteArraySerialize with a Serialize/Deserialize pair. Serialize writes fields
 * to a ByteArrayBuffer in a fixed order, and Deserialize reads them back in that same order, so
 * the order of calls is the wire layout. Composite messages call the Serialize/Deserialize of
 * nested RNet_ structs or RDB records at their position in the stream. Many array sizes (7, 13, 5,
 * 50, 100) and char widths (10, 30, 60) are fixed in the reader, so writers must supply exactly
 * those lengths. RNet_GuildInfo also carries in-memory helpers that keep its member and
 * join-request arrays aligned slot by slot with the matching arrays in its RDBGuild.
 */
using UnityEngine;


/// <summary>
/// Variable-length list of build changes prefixed by a one-byte count, so at most 255 entries fit.
/// </summary>
public struct RNet_BuildChangeS : LanmeLor.Memory.IByteArraySerialize
{
    public byte Num;
    public RNet_BuildChange[] Item;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {

        // The reader sizes its array from Num, but this method writes every element of Item; Num
        // must equal Item.Length or the stream misaligns, and Item must not be null.
        iData.WriteByte(Num);
        foreach(RNet_BuildChange Data in Item)
        {
            Data.Serialize(iData);
        }

    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Num =       iData.ReadByte();
        // The count comes from the stream, so a Num of 0 yields an empty array and no elements are
        // read.
        Item = new RNet_BuildChange[Num];
        for (int i = 0; i < Item.Length; i++)
        {
            // Indexing the array element calls Deserialize on the stored struct itself, so the
            // values read stay in the array rather than in a copy.
            Item[i].Deserialize(iData);
        }
    }
}

/// <summary>
/// Single-field message that carries a gold amount as one int.
/// </summary>
public struct RNet_BuildSpeed : LanmeLor.Memory.IByteArraySerialize
{
    public int Gold;


    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(Gold);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Gold =  iData.ReadInt();
    }
}

/// <summary>
/// Two int limits written and read in the order attack first, camp second.
/// </summary>
public struct RNet_Troop_Atk_Camp : LanmeLor.Memory.IByteArraySerialize
{
    public int Max_TroopAttack;
    public int Max_TroopCamp;


    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(Max_TroopAttack);
        iData.WriteInt(Max_TroopCamp);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Max_TroopAttack = iData.ReadInt();
        Max_TroopCamp = iData.ReadInt();
    }
}

/// <summary>
/// Result of creating a troop, embedding an RDBTroopS_Create record between the index bytes and the
/// resource totals.
/// </summary>
public struct RNet_TroopCreateResult : LanmeLor.Memory.IByteArraySerialize
{
    public byte TroopRow;
    public byte Index;
    public RDBTroopS_Create TroopCreate;
    public double CreateTime;
    public int NowFood;
    public int NowStone;
    public byte NowItemID;
    public byte NowItemQuant;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(TroopRow);
        iData.WriteByte(Index);
        // TroopCreate is a reference-type record here and must be set before serializing.
        TroopCreate.Serialize(iData);
        iData.WriteDouble(CreateTime);
        iData.WriteInt(NowFood);
        iData.WriteInt(NowStone);
        iData.WriteByte(NowItemID);
        iData.WriteByte(NowItemQuant);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        TroopRow                = iData.ReadByte();
        Index                   = iData.ReadByte();
        // Reuses an existing TroopCreate instance if one is present, and allocates one only when
        // it is null, before reading into it.
        if (TroopCreate == null)
        {
            TroopCreate = new RDBTroopS_Create();
        }
        TroopCreate.Deserialize(iData);
        CreateTime              = iData.ReadDouble();
        NowFood                 = iData.ReadInt();
        NowStone                = iData.ReadInt();
        NowItemID               = iData.ReadByte();
        NowItemQuant            = iData.ReadByte();

    }
}

/// <summary>
/// Deletion result that always carries exactly five RDBTroopS_Create records followed by a time,
/// the resource totals and an item pair.
/// </summary>
public struct RNet_TroopDeleteResult : LanmeLor.Memory.IByteArraySerialize
{
    public RDBTroopS_Create[] TroopsCreateInfo;
    public double TroopSCreateTime;
    public int NowFood;
    public int NowStone;
    public byte NowItemID;
    public byte NowItemQuant;
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // Serialize first forces the array to five slots; an array of any other length is replaced
        // by five empty slots, and its contents are not sent.
        if (TroopsCreateInfo == null || TroopsCreateInfo.Length != 5)
        {
            TroopsCreateInfo = new RDBTroopS_Create[5];
        }

        for (int i = 0; i != TroopsCreateInfo.Length; i++)
        {
            // Null slots are filled with default records so that five records are always written,
            // keeping the reader's fixed count of five aligned.
            if (TroopsCreateInfo[i] == null)
            {
                TroopsCreateInfo[i] = new RDBTroopS_Create();
            }
            TroopsCreateInfo[i].Serialize(iData);
        }
        iData.WriteDouble(TroopSCreateTime);
        iData.WriteInt(NowFood);
        iData.WriteInt(NowStone);
        iData.WriteByte(NowItemID);
        iData.WriteByte(NowItemQuant);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // Deserialize applies the same five-slot normalisation, so an existing array of length 5
        // has its records reused and filled in place.
        if (TroopsCreateInfo == null || TroopsCreateInfo.Length != 5)
        {
            TroopsCreateInfo = new RDBTroopS_Create[5];
        }

        for (int i = 0; i != TroopsCreateInfo.Length; i++)
        {
            if (TroopsCreateInfo[i] == null)
            {
                TroopsCreateInfo[i] = new RDBTroopS_Create();
            }

            TroopsCreateInfo[i].Deserialize(iData);
        }
        TroopSCreateTime    = iData.ReadDouble();
        NowFood             = iData.ReadInt();
        NowStone            = iData.ReadInt();
        NowItemID           = iData.ReadByte();
        NowItemQuant        = iData.ReadByte();
    }
}

/// <summary>
/// Level-up result: a slot index, the RDBTroopS_LvUp record, then the food and stone costs.
/// </summary>
public struct RNet_TroopLvUpResult : LanmeLor.Memory.IByteArraySerialize
{
    public byte Index;
    public RDBTroopS_LvUp TroopS_LvUp;
    public int NeedFood;
    public int NeedStone;
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(Index);
        // TroopS_LvUp must be non-null when serializing; Deserialize creates one if it is missing.
        TroopS_LvUp.Serialize(iData);
        iData.WriteInt(NeedFood);
        iData.WriteInt(NeedStone);

    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Index       = iData.ReadByte();
        if (TroopS_LvUp == null)
        {
            TroopS_LvUp = new RDBTroopS_LvUp();
        }
        TroopS_LvUp.Deserialize(iData);
        NeedFood    = iData.ReadInt();
        NeedStone   = iData.ReadInt();

    }
}

/// <summary>
/// Wraps an RNet_TroopLvUpResult behind an ID and level byte, delegating the rest of the stream to
/// it.
/// </summary>
public struct RNet_TroopLvResult : LanmeLor.Memory.IByteArraySerialize
{
    public byte ID;
    public byte Lv;
    public RNet_TroopLvUpResult TroopLvUpResult;
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(ID);
        iData.WriteByte(Lv);
        TroopLvUpResult.Serialize(iData);

    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ID                  = iData.ReadByte();
        Lv                  = iData.ReadByte();
        // Resetting the nested struct clears its TroopS_LvUp reference, so the nested Deserialize
        // always allocates a fresh record and does not reuse the previous one.
        TroopLvUpResult     = new RNet_TroopLvUpResult();
        TroopLvUpResult.Deserialize(iData);

    }
}


/// <summary>
/// Two fixed 13-byte mark arrays, one for buildings and one for troops.
/// </summary>
public struct RNet_TechTreeMark : LanmeLor.Memory.IByteArraySerialize
{
    public byte[] BuildMark;
    public byte[] TroopMark;

    /// <summary>
    /// Allocates both arrays at the length the reader expects; call this before filling and
    /// serializing.
    /// </summary>
    public void Init()
    {
        BuildMark = new byte[13];
        TroopMark = new byte[13];

    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // The reader takes exactly 13 bytes per array, so arrays of any other length desynchronise
        // everything after them.
        iData.WriteByteS(BuildMark);
        iData.WriteByteS(TroopMark);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        BuildMark = iData.ReadByteS(13);
        TroopMark = iData.ReadByteS(13);
    }
}

/// <summary>
/// One fixed 7-byte array of marks.
/// </summary>
public struct RNet_BeginerMark : LanmeLor.Memory.IByteArraySerialize
{
    public byte[] BeginerMark;

    public void Init()
    {
        BeginerMark = new byte[7];
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByteS(BeginerMark);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // Always reads exactly 7 bytes, matching the length Init allocates.
        BeginerMark = iData.ReadByteS(7);
    }
}



/// <summary>
/// Reward payload: an item given as a ushort ID and a byte count, three int resource amounts, then
/// an embedded RDBOnlineReward record.
/// </summary>
public struct RNet_OnlineReward : LanmeLor.Memory.IByteArraySerialize
{
    public ushort ItemID;
    public byte ItemNum;
    public int Food;
    public int Stone;
    public int Gold;
    public RDBOnlineReward OnlineReward;
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(ItemID);
        iData.WriteByte(ItemNum);
        iData.WriteInt(Food);
        iData.WriteInt(Stone);
        iData.WriteInt(Gold);

        OnlineReward.Serialize(iData);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ItemID          = iData.ReadUShort();
        ItemNum         = iData.ReadByte();
        Food            = iData.ReadInt();
        Stone           = iData.ReadInt();
        Gold            = iData.ReadInt();
        // A new record is allocated on every read, so any previous OnlineReward instance is
        // replaced rather than reused.
        OnlineReward    = new RDBOnlineReward();
        OnlineReward.Deserialize(iData);
    }
}

/// <summary>
/// Award payload of resources, level, experience, shield time, a receive flag with its status, PVP
/// points, then a fixed list of item pairs.
/// </summary>
public struct RNet_Award : LanmeLor.Memory.IByteArraySerialize
{
    public int Food;
    public int Stone;
    public int Gold;
    public ushort Lv;
    public int Exp;
    public double ShieldTime;
    public ushort ReceiveFlag;
    public int ReceiveFlagStatus;
    public int PVPPoint;
    public RNet_Award.RNet_Iteminfo[] Items;
    /// <summary>
    /// Allocates the three item slots. Deserialize fills Items without allocating it, so Init must
    /// run before reading, or Items is null.
    /// </summary>
    public void Init()
    {
        Items = new RNet_Award.RNet_Iteminfo[3];
    }
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(Food);
        iData.WriteInt(Stone);
        iData.WriteInt(Gold);
        iData.WriteUShort(Lv);
        iData.WriteInt(Exp);
        iData.WriteDouble(ShieldTime);
        iData.WriteUShort(ReceiveFlag);
        iData.WriteInt(ReceiveFlagStatus);
        iData.WriteInt(PVPPoint);

        // Each item is written as two ushorts, ID then number; the item count is not on the wire,
        // so both sides depend on Items having three entries, giving six ushorts.
        for (int i = 0; i < Items.Length; i++)
        {
            iData.WriteUShort(Items[i].ItemId);
            iData.WriteUShort(Items[i].Number);
        }
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Food = iData.ReadInt();
        Stone = iData.ReadInt();
        Gold = iData.ReadInt();
        Lv = iData.ReadUShort();
        Exp = iData.ReadInt();
        ShieldTime = iData.ReadDouble();
        ReceiveFlag = iData.ReadUShort();
        ReceiveFlagStatus = iData.ReadInt();
        PVPPoint = iData.ReadInt();

        // The number of items read is taken from the local Items.Length, not from the stream,
        // which is why Init must size the array to match the sender.
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].ItemId = iData.ReadUShort();
            Items[i].Number = iData.ReadUShort();
        }
    }

    /// <summary>
    /// Plain pair of item ID and quantity. It has no serializer of its own and is written field by
    /// field by RNet_Award.
    /// </summary>
    public struct RNet_Iteminfo
    {
        public ushort ItemId;
        public ushort Number;
    }
}

/// <summary>
/// Identifies a completed building level-up by a ushort slot index and an int serial.
/// </summary>
public struct RNet_BuildLvUp_Comp : LanmeLor.Memory.IByteArraySerialize
{
    public ushort Index;
    public int Serial;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(Index);
        iData.WriteInt(Serial);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Index       = iData.ReadUShort();
        Serial      = iData.ReadInt();
    }
}


/// <summary>
/// Resource collection result: building index and serial, then the food and stone added.
/// </summary>
public struct RNet_BuildGetRes : LanmeLor.Memory.IByteArraySerialize
{
    public ushort Index;
    public int Serial;
    public int addfood;
    public int addstone;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteUShort(Index);
        iData.WriteInt(Serial);
        iData.WriteInt(addfood);
        iData.WriteInt(addstone);
        
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Index = iData.ReadUShort();
        Serial = iData.ReadInt();
        addfood = iData.ReadInt();
        addstone = iData.ReadInt();
    }
}

/// <summary>
/// Purchase result holding a state code and the resulting gold, both ints.
/// </summary>
public struct RNetIapResult : LanmeLor.Memory.IByteArraySerialize
{
    public int State;
    public int NowGold;
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(State);
        iData.WriteInt(NowGold);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        State   = iData.ReadInt();
        NowGold = iData.ReadInt();
    }
}

/// <summary>
/// Ranking row whose name travels as a fixed 30-char block between the user ID and the rank fields.
/// </summary>
public struct RNet_Rank : LanmeLor.Memory.IByteArraySerialize
{
    public int UserID;
    /// <summary>
    /// Backing store for GameName, always 30 chars when set through the property or read from the
    /// stream.
    /// </summary>
    char[] _GameName;
    public string GameName
    {
        // Trailing NUL padding is stripped on read; for example "Ann" stored as three letters plus
        // 27 '\0' returns "Ann".
        get { return new string(_GameName).Replace("\0", string.Empty); }
        set
        {
            // Allocates a fresh zero-filled 30-char buffer and copies the name into its start;
            // String.CopyTo throws if the name is longer than 30 chars.
            _GameName = new char[30];
            value.CopyTo(0, _GameName, 0, value.Length);
        }
    }

    public ushort Rank;
    public int PointS;
    public ushort Lv;
    public ushort DragonLv;
    public byte NPC_ID;
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(UserID);
        iData.WriteCharS(_GameName);
        iData.WriteUShort(Rank);
        iData.WriteInt(PointS);
        iData.WriteUShort(Lv);
        iData.WriteUShort(DragonLv);
        iData.WriteByte(NPC_ID);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        UserID      = iData.ReadInt();                 
        // Reads exactly 30 chars, matching the width the setter allocates.
        _GameName   = iData.ReadCharS(30);     
        Rank        = iData.ReadUShort();
        PointS      = iData.ReadInt();
        Lv          = iData.ReadUShort();
        DragonLv    = iData.ReadUShort();
        NPC_ID      = iData.ReadByte();
    }

    public void DebugLog()
    {
    }
}

/// <summary>
/// Pairs a user ID with that user's RDBMap record.
/// </summary>
public struct RNet_Friend : LanmeLor.Memory.IByteArraySerialize
{
    public int UserID;
    public RDBMap Map;


    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(UserID);
        Map.Serialize(iData);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        UserID  = iData.ReadInt();
        // Reuses an existing Map instance when present, and creates one only if it is null.
        if (Map == null)
        {
            Map = new RDBMap();
        }
        Map.Deserialize(iData);
    }
}

/// <summary>
/// Shop entry of item ID byte, int quantity and int price.
/// </summary>
public struct RNet_OnlineShop : LanmeLor.Memory.IByteArraySerialize
{
    public byte Item_id;
    public int quantity;
    public int price;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(Item_id);
        iData.WriteInt(quantity);
        iData.WriteInt(price);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Item_id     = iData.ReadByte();
        quantity    = iData.ReadInt();
        price       = iData.ReadInt();
    }
}

/// <summary>
/// Purchase result; the RDBShieldInfo record sits between the shield time and the food and stone
/// totals.
/// </summary>
public struct RNet_OnlineShopResult : LanmeLor.Memory.IByteArraySerialize
{
    public byte Item_id;
    public int Gold;
    public double ShieldTime;
    public RDBShieldInfo ShieldInfo;
    public int Food;
    public int Stone;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(Item_id);
        iData.WriteInt(Gold);
        iData.WriteDouble(ShieldTime);
        ShieldInfo.Serialize(iData);
        iData.WriteInt(Food);
        iData.WriteInt(Stone);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // A new ShieldInfo is allocated before any field is read, so a previously held record is
        // discarded rather than reused.
        ShieldInfo      = new RDBShieldInfo();
        Item_id         = iData.ReadByte();
        Gold            = iData.ReadInt();
        ShieldTime      = iData.ReadDouble();
        ShieldInfo.Deserialize(iData);
        Food            = iData.ReadInt();
        Stone           = iData.ReadInt();
    }
}

/// <summary>
/// Reward with a byte item ID and count, unlike RNet_OnlineReward, which uses a ushort ID.
/// </summary>
public struct RNet_SimpleReward : LanmeLor.Memory.IByteArraySerialize
{
    public byte ItemID;
    public byte ItemNum;
    public int Food;
    public int Stone;
    public int Gold;
    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(ItemID);
        iData.WriteByte(ItemNum);
        iData.WriteInt(Food);
        iData.WriteInt(Stone);
        iData.WriteInt(Gold);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ItemID  = iData.ReadByte();
        ItemNum = iData.ReadByte();
        Food    = iData.ReadInt();
        Stone   = iData.ReadInt();
        Gold    = iData.ReadInt();
    }
}

/// <summary>
/// One glory-battle opponent: int UID followed by three single-byte fields.
/// </summary>
public struct RNet_GloryBattle : LanmeLor.Memory.IByteArraySerialize
{
    public int UID;
    public byte Local_Npc_ICON_ID;
    public byte DragonLv;
    public byte Rank;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(UID);
        iData.WriteByte(Local_Npc_ICON_ID);
        iData.WriteByte(DragonLv);
        iData.WriteByte(Rank);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        UID                 = iData.ReadInt();
        Local_Npc_ICON_ID   = iData.ReadByte();
        DragonLv            = iData.ReadByte();
        Rank                = iData.ReadByte();
    }
}

/// <summary>
/// Fixed list of glory-battle opponents; the reader always expects exactly five.
/// </summary>
public struct RNet_GloryBattleS : LanmeLor.Memory.IByteArraySerialize
{
    public RNet_GloryBattle[] Info;

    /// <summary>
    /// Builds a new RDBGloryBattleID whose ID array receives each entry's UID at the same index;
    /// Info must be populated first.
    /// </summary>
    public RDBGloryBattleID CloneTo()
    {
        RDBGloryBattleID Temp = new RDBGloryBattleID();

        for (int i = 0; i < Info.Length; i++)
        {
            Temp.ID[i] = Info[i].UID;
        }
        return Temp;
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // Writes Info.Length entries, while Deserialize always reads five, so Info should hold
        // exactly five.
        for(int i = 0; i < Info.Length;i++)
        {
            Info[i].Serialize(iData);
        }
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Info = new RNet_GloryBattle[5];
        for (int i = 0; i < Info.Length; i++)
        {
            Info[i] = new RNet_GloryBattle();
            Info[i].Deserialize(iData);
        }
    }
}

/// <summary>
/// Five glory reward IDs sent as consecutive ushorts with no count prefix.
/// </summary>
public struct RNet_GloryTreasureS : LanmeLor.Memory.IByteArraySerialize
{
    public ushort[] Ary_GloryRewardID;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        for (int i = 0; i < Ary_GloryRewardID.Length; i++)
        {
            iData.WriteUShort(Ary_GloryRewardID[i]);
        }
    }

    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // Always allocates and reads five, so the writer's array must also be five long.
        Ary_GloryRewardID = new ushort[5];
        for (int i = 0; i < Ary_GloryRewardID.Length; i++)
        {
            Ary_GloryRewardID[i] = iData.ReadUShort();
        }
    }
}


/// <summary>
/// Login request: two type bytes, several length-prefixed strings, a market byte, a secret string
/// and an int client version.
/// </summary>
public struct RNet_AccountLogin : LanmeLor.Memory.IByteArraySerialize
{
    public byte Kind;
    public byte OS;
    public string Version;
    public string Account;
    public string Password;
    public string Macaddress;
    public string FBName;
    public byte Market;
    public string Secret;
    public int ClinetVersion;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(Kind);
        iData.WriteByte(OS);
        iData.WriteStringByByte(Version);
        iData.WriteStringByByte(Account);
        // Password is the only string here written with the UShort variant; Deserialize mirrors
        // the variant chosen for each field, and changing one side alone breaks the read.
        iData.WriteStringByUShort(Password);
        iData.WriteStringByByte(Macaddress);
        iData.WriteStringByByte(FBName);
        iData.WriteByte(Market);
        iData.WriteStringByByte(Secret);
        iData.WriteInt(ClinetVersion);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Kind        = iData.ReadByte();         
        OS          = iData.ReadByte();         
        Version     = iData.ReadStringByByte();
        Account     = iData.ReadStringByByte();
        Password    = iData.ReadStringByUShort();
        Macaddress  = iData.ReadStringByByte();
        FBName      = iData.ReadStringByByte();
        Market      = iData.ReadByte(); 
        Secret      = iData.ReadStringByByte();
        ClinetVersion = iData.ReadInt();
    }
}

/// <summary>
/// A file name paired with its MD5 string, both written with the Byte string variant.
/// </summary>
public struct RNet_CheckFile : LanmeLor.Memory.IByteArraySerialize
{
    public string Name;
    public string Md5;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteStringByByte(Name);
        iData.WriteStringByByte(Md5);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Name = iData.ReadStringByByte();
        Md5 = iData.ReadStringByByte();
    }
}

/// <summary>
/// List of files to check, prefixed by a one-byte count, so at most 255 entries.
/// </summary>
public struct RNet_CheckFileS : LanmeLor.Memory.IByteArraySerialize
{
    public byte FileCount;
    public RNet_CheckFile[] CheckFile;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteByte(FileCount);
        // The loop is driven by FileCount, not by the array length, so CheckFile must hold at
        // least FileCount entries; any extra entries are not sent.
        for(int i=0;i<FileCount;i++)
        {
            CheckFile[i].Serialize(iData);
        }
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        FileCount = iData.ReadByte();
        CheckFile = new RNet_CheckFile[FileCount];
        for (int i = 0; i < FileCount; i++)
        {
            CheckFile[i] = new RNet_CheckFile();
            CheckFile[i].Deserialize(iData);
        }
    }
}

/// <summary>
/// Guild creation request carrying a fixed 10-char name block and a 60-char introduction block.
/// </summary>
public struct RNet_CreateGuild : LanmeLor.Memory.IByteArraySerialize
{
    char[] _Name;
    public string Name
    {
        get { return new string(_Name).Replace("\0", string.Empty); }
        set
        {
            // Same pattern as RNet_Rank.GameName: a zero-padded fixed buffer, where longer input
            // makes CopyTo throw.
            _Name = new char[10];
            value.CopyTo(0, _Name, 0, value.Length);
        }
    }
    char[] _Introduction;
    public string Introduction
    {
        get { return new string(_Introduction).Replace("\0", string.Empty); }
        set
        {
            // Introduction is padded to 60 chars, and the getter strips the NULs again.
            _Introduction = new char[60];
            value.CopyTo(0, _Introduction, 0, value.Length);
        }
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteCharS(_Name);
        iData.WriteCharS(_Introduction);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        // Widths must match the setters: 10 chars for the name, then 60 for the introduction.
        _Name           = iData.ReadCharS(10);
        _Introduction   = iData.ReadCharS(60);
    }
}

/// <summary>
/// Display data for one guild member slot; an empty GameName marks the slot as free in
/// RNet_GuildInfo.
/// </summary>
public struct RNet_GuildInfo_ExtendMember : LanmeLor.Memory.IByteArraySerialize
{
    public string GameName;
    public byte DragonLv;
    /// <summary>
    /// The login time is stored and sent as a double and converted through EngineTools only when
    /// the LoginTime property is used.
    /// </summary>
    double _LoginTime;
    public System.DateTime LoginTime
    {
        get
        {
            return LanmeLor.Memory.EngineTools.DelphiToCSharpTime(_LoginTime);
        }
        set
        {
            _LoginTime = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value);
        }
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteStringByByte(GameName);
        iData.WriteByte(DragonLv);
        iData.WriteDouble(_LoginTime);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        GameName    = iData.ReadStringByByte();
        DragonLv    = iData.ReadByte();
        _LoginTime  = iData.ReadDouble();
    }
}

/// <summary>
/// Display data for one pending join request; an empty GameName marks the slot as free.
/// </summary>
public struct RNet_GuildInfo_ExtendJoinApplyID : LanmeLor.Memory.IByteArraySerialize
{
    public string GameName;
    public byte DragonLv;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteStringByByte(GameName);
        iData.WriteByte(DragonLv);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        GameName    = iData.ReadStringByByte();
        DragonLv    = iData.ReadByte();
    }
}

/// <summary>
/// Full guild view: the RDBGuild record plus 50 member slots and 100 join-request slots, each
/// aligned by index with Base.Member and Base.JoinApplyID.
/// </summary>
public struct RNet_GuildInfo : LanmeLor.Memory.IByteArraySerialize
{
    public RDBGuild Base;
    public RNet_GuildInfo_ExtendMember[] ExtendMember;
    public RNet_GuildInfo_ExtendJoinApplyID[] ExtendJoinApplyID;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Base.Serialize(iData);
        // Counts are fixed at 50 and 100, so both arrays must be at least that long; Deserialize
        // allocates exactly those sizes.
        for (int i = 0; i < 50; i++)
            ExtendMember[i].Serialize(iData);
        for (int i = 0; i < 100; i++)
            ExtendJoinApplyID[i].Serialize(iData);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Base = new RDBGuild();
        Base.Deserialize(iData);
        ExtendMember = new RNet_GuildInfo_ExtendMember[50];
        for (int i = 0; i < 50; i++)
        {
            ExtendMember[i] = new RNet_GuildInfo_ExtendMember();
            ExtendMember[i].Deserialize(iData);
        }
        ExtendJoinApplyID = new RNet_GuildInfo_ExtendJoinApplyID[100];
        for (int i = 0; i < 100; i++)
        {
            ExtendJoinApplyID[i] = new RNet_GuildInfo_ExtendJoinApplyID();
            ExtendJoinApplyID[i].Deserialize(iData);
        }
    }

    
    /// <summary>
    /// Slot 0 is treated as the guild master; this returns true when that slot's name equals the
    /// local player's saved name.
    /// </summary>
    public bool IsBoss()
    {
        if (ExtendMember == null)
            return false;
        return ExtendMember[0].GameName == Main.SaveData.PlayerName;
    }

    /// <summary>
    /// Searches every join slot for a matching name and returns the ID stored in the same slot of
    /// Base.JoinApplyID, or -1 if none matches.
    /// </summary>
    public int GetJoinIdByName(string Name)
    {
        for (int i = 0; i < Base.JoinApplyID.Length;i++ )
        {
            if (ExtendJoinApplyID[i].GameName == Name)
            {
                return Base.JoinApplyID[i];
            }
        }
        return -1;
    }

    /// <summary>
    /// Clears the first matching request in both parallel arrays, setting the name to empty, the
    /// level to 0 and the ID to 0, so counts and lookups see the slot as free.
    /// </summary>
    public bool CancelJoinIdByName(string Name)
    {
        for (int i = 0; i < Base.JoinApplyID.Length; i++)
        {
            if (ExtendJoinApplyID[i].GameName == Name)
            {
                ExtendJoinApplyID[i].GameName = string.Empty;
                ExtendJoinApplyID[i].DragonLv = 0;
                Base.JoinApplyID[i] = 0;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Moves a named applicant into the first free member slot and clears the request; returns
    /// false if no applicant matches or no member slot is free, leaving the request untouched in
    /// that case.
    /// </summary>
    public bool ConfirmJoinByName(string vName, RDBGuildMember vMember)
    {
        for (int i = 0; i < Base.JoinApplyID.Length; i++)
        {
            if (ExtendJoinApplyID[i].GameName == vName)
            {
                int MemberId = GetMemberEmptyId();
                if (MemberId == -1)
                    return false;

                ExtendMember[MemberId].GameName = ExtendJoinApplyID[i].GameName;
                ExtendMember[MemberId].DragonLv = ExtendJoinApplyID[i].DragonLv;
                // The new member's login time is set from the local clock at the moment of
                // confirmation.
                ExtendMember[MemberId].LoginTime = System.DateTime.Now;

                ExtendJoinApplyID[i].GameName = string.Empty;
                ExtendJoinApplyID[i].DragonLv = 0;
                Base.JoinApplyID[i] = 0;

                // The supplied RDBGuildMember goes into Base.Member at the same index as the
                // extended data, keeping the two arrays aligned.
                Base.Member[MemberId] = vMember;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the index of the first slot whose name equals string.Empty, or -1 if none does; a
    /// null name counts as occupied.
    /// </summary>
    private int GetMemberEmptyId()
    {
        for (int i = 0; i < ExtendMember.Length; i++)
        {
            if (ExtendMember[i].GameName == string.Empty)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Looks up the member by name and returns the Base.Member entry at the same slot, or null if
    /// no name matches.
    /// </summary>
    public RDBGuildMember GetMemberByName(string vName)
    {
        for (int i = 0; i < Base.Member.Length; i++)
        {
            if (ExtendMember[i].GameName == vName)
            {
                return Base.Member[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Frees the slot by clearing the name and replacing the Base.Member entry with a default
    /// record; DragonLv and the login time stay until ConfirmJoinByName reuses the slot.
    /// </summary>
    public bool KickMemberByName(string vName)
    {
        for (int i = 0; i < Base.Member.Length; i++)
        {
            if (ExtendMember[i].GameName == vName)
            {
                ExtendMember[i].GameName = string.Empty;
                Base.Member[i] = new RDBGuildMember();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts the slots whose name is not string.Empty, so null names are counted as occupied.
    /// </summary>
    public int GetMemberCount()
    {
        int Count = 0;
        for (int i = 0; i < ExtendMember.Length; i++)
        {
            if (ExtendMember[i].GameName != string.Empty)
                Count++;
        }
        return Count;
    }

    /// <summary>
    /// Counts the occupied join-request slots by the same empty-name rule.
    /// </summary>
    public int GetJoinCount()
    {
        int Count = 0;
        for (int i = 0; i < ExtendJoinApplyID.Length; i++)
        {
            if (ExtendJoinApplyID[i].GameName != string.Empty)
                Count++;
        }
        return Count;
    }

    /// <summary>
    /// Picks a successor by scoring each slot from 1 upward as DragonLv plus
    /// Base.Member[i].Contribution, and keeps only a strictly higher score.
    /// </summary>
    public bool MasterDemise(out int nextid)
    {
        int count = ExtendMember.Length;
        int Index = -1;
        // Value starts at 0, so only a score above 0 can win, and ties keep the earlier slot. For
        // example, scores of 10 in slots 2 and 5 pick slot 2.
        int Value = 0;
        nextid = 0;

        for (int i = 1; i < count; i++)
        {
            int Val = ExtendMember[i].DragonLv + Base.Member[i].Contribution;
            if (Value < Val)
            {
                Index = i;
                Value = Val;
            }
        }

        if (Index != -1)
        {
            // The master and the successor swap places in both parallel arrays, so the successor
            // ends up in slot 0 and the old master in Index.
            RNet_GuildInfo_ExtendMember ExtendMember_Temp0 = ExtendMember[0];
            ExtendMember[0] = ExtendMember[Index];
            ExtendMember[Index] = ExtendMember_Temp0;

            RDBGuildMember Member_Temp0 = Base.Member[0];
            Base.Member[0] = Base.Member[Index];
            Base.Member[Index] = Member_Temp0;

            // nextid is the successor's former slot, which now holds the former master.
            nextid = Index;
            
            return true;
        }

        // No slot scored above 0: nothing is swapped and nextid remains 0.
        return false;
    }

    /// <summary>
    /// Guild contribution taken from Base, or 0 when Base has not been set.
    /// </summary>
    public int Contribution
    {
        get
        {
            if (Base != null)
            {
                return Base.GetContribution();
            }
            else
            {
                return 0;
            }
        }
    }
}

/// <summary>
/// Current gold, food and stone written in that order; note that this differs from the food, stone,
/// gold order used by the reward messages.
/// </summary>
public struct RNet_NowResources : LanmeLor.Memory.IByteArraySerialize
{
    public int Gold;
    public int Food;
    public int Stone;


    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(Gold);
        iData.WriteInt(Food);
        iData.WriteInt(Stone);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        Gold = iData.ReadInt();
        Food = iData.ReadInt();
        Stone = iData.ReadInt();
    }
}


/// <summary>
/// Guild list entry whose People and Max fields exist on the wire only for newer client versions.
/// </summary>
public struct RNet_GuildList : LanmeLor.Memory.IByteArraySerialize
{
    public int ID;
    public int People;
    public int Max;
    public string Name;
    public string Introduction;

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(ID);
        iData.WriteStringByByte(Name);
        iData.WriteStringByUShort(Introduction);
        // Both ends must evaluate the same version test. For example, if
        // StringVersion_To_IntVersion(Main.ClientVer) returns 107, the record ends after
        // Introduction and People and Max are neither written nor read.
        if (GlobalFunction.StringVersion_To_IntVersion(Main.ClientVer) > 107)
        {
            iData.WriteInt(People);
            iData.WriteInt(Max);
        }
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        ID = iData.ReadInt();
        Name = iData.ReadStringByByte();
        Introduction = iData.ReadStringByUShort();
        if (GlobalFunction.StringVersion_To_IntVersion(Main.ClientVer) > 107)
        {
            People = iData.ReadInt();
            Max = iData.ReadInt();
        }
    }
}


/// <summary>
/// Guild chat entry: serial number, ID, sender name, message text, then a timestamp double.
/// </summary>
public struct RNet_GuildMessage : LanmeLor.Memory.IByteArraySerialize
{
    public int SerialNo;
    public int ID;
    public string GameName;
    public string GuildMessage;
    /// <summary>
    /// Kept as a raw double for the wire; the Time property converts it to and from DateTime
    /// through EngineTools.
    /// </summary>
    double _Time;
    public System.DateTime Time
    {
        get
        {
            return LanmeLor.Memory.EngineTools.DelphiToCSharpTime(_Time);
        }
        set
        {
            _Time = LanmeLor.Memory.EngineTools.CSharpToDelphiTime(value);
        }
    }

    public void Serialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        iData.WriteInt(SerialNo);
        iData.WriteInt(ID);
        iData.WriteStringByByte(GameName);
        // The message body uses the UShort string variant and the name uses the Byte variant;
        // Deserialize reads them with the same pair.
        iData.WriteStringByUShort(GuildMessage);
        iData.WriteDouble(_Time);
    }
    public void Deserialize(LanmeLor.Memory.ByteArrayBuffer iData)
    {
        SerialNo = iData.ReadInt();                            
        ID = iData.ReadInt();          
        GameName = iData.ReadStringByByte();         
        GuildMessage = iData.ReadStringByUShort();   
        _Time = iData.ReadDouble();
    }
}
