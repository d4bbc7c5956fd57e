/*
 * Defines the fixed-size, byte-serializable records that make up saved game data: options, account
 * info, mission progress bits, achievement bits, permanent and timed flags, daily sign-in state,
 * PvP opponent info and two map-related records. Each class writes and reads its fields through
 * ByteArrayBuffer in one fixed order, and the sizes passed to the Read calls must equal the array
 * sizes used when writing. Mission and permanent flags pack one boolean per ID into byte arrays,
 * using byte ID / 8 and bit position ID % 8. Timed flags live in slot arrays searched by event ID.
 * RDBFlagS forwards IDs 19980 to 20000 to the separate 21-slot RDB_Event_T_FlagS held in
 * Main.SaveData.
 */
using LanmeLor.Memory;
using System;
using System.Collections.Generic;
#region ST_Option class
/// <summary>
/// Two booleans, both false at construction and serialized Music first, then Sound_Effects.
/// </summary>
public class RDBOptionS : IByteArraySerialize
{
    // 是否開啟音效
    public bool Music;

    // 是否開啟聲音
    public bool Sound_Effects;
    #region Constructor
    public RDBOptionS()
    {
        Music = false;
        Sound_Effects = false;
    }
    #endregion
    #region Clone
    public RDBOptionS Clone()
    {
        RDBOptionS iData		= new RDBOptionS();
        iData.Music 			= this.Music;
        iData.Sound_Effects 	= this.Sound_Effects;
        return iData;
    }
    #endregion
    #region Serialize
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteBool(Music);
        iData.WriteBool(Sound_Effects);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        Music = iData.ReadBool();
        Sound_Effects = iData.ReadBool();
    }
    #endregion
}
#endregion
#region RDBAccInfo class
/// <summary>
/// Account data kept as fixed-length, zero-padded char buffers behind string properties; UserID is
/// not part of the byte layout, and only Clone carries it.
/// </summary>
public class RDBAccInfo : IByteArraySerialize
{
    public int UserID;
    private char[] _Account;
    private char[] _GameName;

    private Char[]				_ube_FBName;
    public Int64				ube_FBID ;

    private char[] _APPID;

    private char[] _Token;
    #region Constructor
    public RDBAccInfo()
    {
        UserID = 0;
        _Account = new char[255];
        _GameName = new char[30];
        _ube_FBName = new char[255];
        _APPID = new char[50];
        ube_FBID = 0;
        _Token = new char[255];
    }
    #endregion
    #region Account
    /// <summary>
    /// The getter removes every '\0' from the buffer, not just trailing padding. The setter
    /// allocates a fresh 255-char buffer and copies the string in, so a longer string makes CopyTo
    /// throw and a null value throws as well. The properties below follow the same pattern with 30,
    /// 255, 50 and 255 chars.
    /// </summary>
    public string Account
    {
        get
        {
            string value = new string(_Account);
            return value.Replace("\0", string.Empty);
        }
        set
        {
            _Account = new char[255];
            value.CopyTo(0, _Account, 0, value.Length);
        }
    }
    #endregion
    #region GameName
    public string GameName
    {
        get
        {
            string value = new string(_GameName);
            return value.Replace("\0", string.Empty);
        }
        set
        {
            _GameName = new char[30];
            value.CopyTo(0, _GameName, 0, value.Length);
        }
    }
    #endregion
    #region ube_FBName
    public string ube_FBName
    {
        get
        {
            string value = new string(_ube_FBName);
            return value.Replace("\0", string.Empty);
        }
        set
        {
            _ube_FBName = new char[255];
            value.CopyTo(0, _ube_FBName, 0, value.Length);
        }
    }
    #endregion
    #region APPID
    public string APPID
    {
        get
        {
            string value = new string(_APPID);
            return value.Replace("\0", string.Empty);
        }
        set
        {
            _APPID = new char[50];
            value.CopyTo(0, _APPID, 0, value.Length);
        }
    }
    #endregion
    #region Token
    public string Token
    {
        get
        {
            string value = new string(_Token);
            return value.Replace("\0", string.Empty);
        }
        set
        {
            _Token = new char[255];
            value.CopyTo(0, _Token, 0, value.Length);
        }
    }
    #endregion
    #region Clone
    public RDBAccInfo Clone()
    {
        RDBAccInfo iData		= new RDBAccInfo();
        iData.UserID			= this.UserID;
        // Copies the raw buffers into the new object's own arrays, so later edits to either object
        // do not affect the other.
        _Account.CopyTo(iData._Account,0);
        _GameName.CopyTo(iData._GameName,0);
        _ube_FBName.CopyTo(iData._ube_FBName,0);
        _APPID.CopyTo(iData._APPID,0);
        iData.ube_FBID	    	= this.ube_FBID ;
        _Token.CopyTo(iData._Token,0);
        return iData;
    }
    #endregion
    #region Serialize
    public void Serialize(ByteArrayBuffer iData)
    {
        // Order here is Account, GameName, FB name, FB ID, APPID, Token, which differs from the
        // field declarations; Deserialize must read in this order with the same lengths.
        iData.WriteCharS(_Account);
        iData.WriteCharS(_GameName);
        iData.WriteCharS(_ube_FBName);											
        iData.WriteLong(ube_FBID);											
        iData.WriteCharS(_APPID);
        iData.WriteCharS(_Token);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        _Account = iData.ReadCharS(255);
        _GameName = iData.ReadCharS(30);
        _ube_FBName = iData.ReadCharS(255);
        ube_FBID = iData.ReadLong();
        _APPID = iData.ReadCharS(50);
        _Token = iData.ReadCharS(255);
    }
    #endregion
}
#endregion
#region RDBMission class
/// <summary>
/// Per-stage progress: MarkS holds one pass bit per ID, and StarS holds four rank planes with the
/// same bit layout, 26 bytes each, enough for IDs 0 to 207, though the methods accept only up to
/// 200.
/// </summary>
public class RDBMission : IByteArraySerialize
{
    public byte[] MarkS;
    public byte[,] StarS;

    #region Constructor
    public RDBMission()
    {
        MarkS = new byte[26];
        StarS = new byte[4, 26];
    }
    #endregion
    #region Clone
    public RDBMission Clone()
    {
        RDBMission iData = new RDBMission();
        MarkS.CopyTo(iData.MarkS,0);
        for (int j = 0 ; j < 4 ; j ++ )
        for (int i = 0 ; i < 26 ; i ++ )
            iData.StarS[j, i] = this.StarS[j, i];
        return iData;
    }
    #endregion
    #region Pass
    /// <summary>
    /// ID 0 always counts as passed, and IDs outside 0..200 never do. Example: ID 13 reads byte 1,
    /// bit position 5 of MarkS.
    /// </summary>
    public bool Pass(int ID)
    {
        if (ID > 200)
            return false;

        if (ID < 0)
            return false;

        if (ID == 0)
            return true;

        int IDX = ID / 8;
        int BitPos = ID % 8;

        if (MarkS[IDX].GetBitsBoolean((byte)BitPos))
            return true;

        return false;
    }
    #endregion
    #region Rank
    /// <summary>
    /// Scans the rank planes from 3 down and returns the first whose bit is set, so the highest set
    /// rank wins. If none is set, or the ID is 0 or out of range, the result is 0, the same value
    /// as rank 0.
    /// </summary>
    public byte Rank(int ID)
    {
        if (ID > 200)
            return 0;

        if (ID < 0)
            return 0;

        if (ID == 0)
            return 0;

        int IDX		= ID / 8 ;
        int BitPos	= ID % 8 ;

        for (int i = 3 ; i >= 0 ; i -- )
        {
            if (StarS[i, IDX].GetBitsBoolean((byte)BitPos))
                return (byte)i ;
        }
        return 0 ;
    }
    #endregion
    #region SetPass
    /// <summary>
    /// Unlike Pass, this rejects ID 0, so neither SetPass overload ever writes the bit for ID 0.
    /// </summary>
    public void SetPass(int ID)
    {
        if (ID > 200)
            return;

        if (ID <= 0)
            return;

        int IDX = ID / 8;
        int BitPos = ID % 8;

        MarkS[IDX] = MarkS[IDX].SetBitsBoolean((byte)BitPos, true);
    }
    public void SetPass(int ID,bool IsPass) 
    {
        if (ID > 200)
            return ;

        if (ID <= 0 )
            return ;

        int IDX =  ID / 8 ;
        int BitPos = ID % 8 ;
        
        MarkS[IDX] = MarkS[IDX].SetBitsBoolean((byte)BitPos,IsPass) ;
    }
    #endregion
    #region SetStar
    /// <summary>
    /// Sets one bit in the chosen rank plane without clearing the others, so several planes can
    /// hold the same ID and Rank reports the highest. Ranks 4 and above are ignored.
    /// </summary>
    public void SetStar(int ID, byte Rank)
    {
        if (ID > 200)
            return;
        if (ID <= 0)
            return;
        if (Rank >= 4)
            return;
        if (Rank < 0)
            return;

        int IDX		= ID / 8 ;
        int BitPos	= ID % 8 ;

        StarS[Rank, IDX] = StarS[Rank, IDX].SetBitsBoolean((byte)BitPos, true);
    }
    #endregion
    #region TotalStar
    /// <summary>
    /// Sums over every passed bit in all 26 bytes, adding the highest set rank plus one. Example: a
    /// passed stage with bits in planes 0 and 2 adds 3, a passed stage with no star bits adds 0,
    /// and stars on unpassed stages are ignored.
    /// </summary>
    public int TotalStar
    {
        get
        {
            int StarNum = 0;
            for (int i = 0 ; i < 26 ; i ++ )
            for (byte j = 0 ; j < 8 ; j ++ )
            {
                if (MarkS[i].GetBitsBoolean(j))
                {
                    for (int k = 3 ; k >= 0 ; k -- )
                    {
                        if (StarS[k, i].GetBitsBoolean(j))
                        {
                            StarNum += (k + 1);
                            break;
                        }
                    }
                }
            }
            return StarNum;
        }
    }
    #endregion
    #region Serialize
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteByteS(MarkS);
        iData.WriteByteSArray2(StarS);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        // The read sizes 26 and 4 x 26 must match the constructor, since the arrays are replaced
        // by whatever is read.
        MarkS = iData.ReadByteS(26);
        StarS = iData.ReadByteSArray2(4, 26);
    }
    #endregion
}
#endregion
#region RDBAchievement class
/// <summary>
/// Achievement marks: 11 bytes copied and serialized as one block, with no bit helpers in this
/// class.
/// </summary>
public class RDBAchievement : IByteArraySerialize
{
    public byte[] MarkS;

    #region Constructor
    public RDBAchievement()
    {
        MarkS		= new byte[11];
    }
    #endregion
    #region Clone
    public RDBAchievement Clone()
    {
        RDBAchievement iData = new RDBAchievement();
        MarkS.CopyTo(iData.MarkS,0);
        return iData;
    }
    #endregion
    #region Serialize
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteByteS(MarkS);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        MarkS = iData.ReadByteS(11);
    }
    #endregion
}
#endregion
#region RDBFlagTmpType class

/// <summary>
/// 結構化
/// </summary>
public class RDBFlagTmpType : IByteArraySerialize
{
		public ushort EvntID;	//Delphi  Word

		public int EvntStatus;  //Delphi  Integer
		#region Constructor
		public RDBFlagTmpType()
		{
			EvntID = 0;
			EvntStatus = 0;
		}
		#endregion
		#region Serialize
		/// <summary>
		/// Writes the ushort ID, then the int status; the flag sets write their slots back to back
		/// with no count.
		/// </summary>
		public void Serialize( ByteArrayBuffer iData )
		{
			iData.WriteUShort( EvntID);
			iData.WriteInt(EvntStatus);
		}

		public void Deserialize( ByteArrayBuffer iData )
		{
			EvntID = iData.ReadUShort();
			EvntStatus = iData.ReadInt();
		}

		#endregion
}
#endregion
#region RDBFlagS class
/// <summary>
/// 結構化
/// </summary>
public class RDBFlagS: IByteArraySerialize
{
    //永久性的旗標
    //byte[201]
    public byte[] FlagS_Infinity;

    //時間性的旗標
    public RDBFlagTmpType[] FlagS_Temporary;

    #region Constructor
    public RDBFlagS()
    {
        // The 201 bytes hold permanent flags 1 to 1600, and 1600 / 8 = 200 is the last byte. Timed
        // slots with EvntID 0 count as free.
        FlagS_Infinity = new byte[201];
        FlagS_Temporary = new RDBFlagTmpType[200];
        for (int i = 0; i < 200; i++)
        {
            FlagS_Temporary[i] = new RDBFlagTmpType();
        }
    }
    #endregion
    #region Clone
    public RDBFlagS Clone()
    {
        RDBFlagS iData = new RDBFlagS();
        FlagS_Infinity.CopyTo(iData.FlagS_Infinity,0);
        // Copies the two values into the new object's own slots instead of sharing the slot
        // objects.
        for (int i = 0; i < 200; i++)
        {
            iData.FlagS_Temporary[i].EvntID = FlagS_Temporary[i].EvntID;
            iData.FlagS_Temporary[i].EvntStatus = FlagS_Temporary[i].EvntStatus;
        }
        return iData;
    }
    #endregion
    #region Serialize
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteByteS(FlagS_Infinity);
        for (int i = 0; i < 200; i++)
        {
            FlagS_Temporary[i].Serialize(iData);
        }
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        // Timed slots are filled in place, and since no count is stored, exactly 200 entries must
        // follow the 201 bytes in the stream.
        FlagS_Infinity = iData.ReadByteS(201);

        for (int i = 0; i < 200; i++)
        {
            FlagS_Temporary[i].Deserialize(iData);
        }
    }
    #endregion

    #region SetFlag_Infinity
    /// <summary>
    /// Example: ID 9 maps to byte 1, bit position 1, and ID 1600 to byte 200, bit position 0; IDs
    /// of 0 or less and above 1600 are ignored.
    /// </summary>
    public void SetFlag_Infinity(int ID, bool aValue)
    {
        if (ID > 1600) { return; }
        if (ID <= 0) { return; }

        int IDX = ID / 8;
        int BitPos = ID % 8;

        FlagS_Infinity[IDX] = GlobalFunction.SetBitsBoolean(FlagS_Infinity[IDX], (byte)BitPos, aValue);
    }
    #endregion
    #region GetFlag_Infinity
    public bool GetFlag_Infinity(int ID)
    {
        if (ID > 1600) { return false; }
        if (ID <= 0) { return false; }

        int IDX = ID / 8;
        int BitPos = ID % 8;

        return GlobalFunction.GetBitsBoolean(FlagS_Infinity[IDX], (byte)BitPos);
    }
    #endregion
    #region SetFlag_Temporary
    /// <summary>
    /// IDs 19980 to 20000 are handed to the event store in Main.SaveData, and nothing is stored
    /// here; if that store is missing, the call does nothing. Otherwise the existing slot for the
    /// ID is reused, or else the first free slot, and the call returns quietly when all 200 are
    /// taken.
    /// </summary>
    public void SetFlag_Temporary(RDBFlagTmpType aValue)
    {
        if (aValue.EvntID >= 19980 && aValue.EvntID <= 20000)
        {
            if (Main.SaveData != null && Main.SaveData.Event_T_FlagS != null)
            {
                Main.SaveData.Event_T_FlagS.SetFlag_Temporary(aValue);
            }
        }
        else
        {
            int idx = FindFlagT_Idx(aValue.EvntID);
            if (idx == -1)
            {
                idx = FindEmptyT_Idx();
                if (idx == -1) { return; }
            }

            // A status of 0 frees the slot by zeroing the ID. The caller's object itself is
            // stored, not a copy, so it is altered here and any later edit to it changes the slot.
            if (aValue.EvntStatus == 0)
            {
                aValue.EvntID = 0;
                aValue.EvntStatus = 0;
            }

            FlagS_Temporary[idx] = aValue;
            MainSceneManager.SetNewAchieveOpen(true);
        }

        CheckFlag_Temporary();
    }
    public void SetFlag_Temporary(UInt16 evntID)
    {
        if (evntID >= 19980 && evntID <= 20000)
        {
            if (Main.SaveData != null && Main.SaveData.Event_T_FlagS != null)
            {
                Main.SaveData.Event_T_FlagS.SetFlag_Temporary(evntID);
            }
        }
        else
        {
            int aidx = FindFlagT_Idx(evntID);
            if (aidx == -1)
            {
                aidx = FindEmptyT_Idx();
                if (aidx == -1) { return; }
            }

            FlagS_Temporary[aidx].EvntID = evntID;
            // Adds one to the stored status; a slot freed by a status-0 SetFlag_Temporary holds 0,
            // so the first call there yields 1.
            FlagS_Temporary[aidx].EvntStatus++;
            MainSceneManager.SetNewAchieveOpen(true);

            CheckFlag_Temporary();
        }
    }
    public void CheckFlag_Temporary()
    {
    
    }
    #endregion
    #region ClearFlag_Temporary
    /// <summary>
    /// Unlike a status-0 SetFlag_Temporary, this keeps the ID in the slot with status 0, so the
    /// slot stays occupied; an unknown ID claims a free slot just to record status 0.
    /// </summary>
    public void ClearFlag_Temporary(UInt16 evntID)
    {
        if (evntID >= 19980 && evntID <= 20000)
        {
            if (Main.SaveData != null && Main.SaveData.Event_T_FlagS != null)
            {
                Main.SaveData.Event_T_FlagS.ClearFlag_Temporary(evntID);
            }
        }
        else
        {
            int aidx = FindFlagT_Idx(evntID);
            if (aidx == -1)
            {
                aidx = FindEmptyT_Idx();
                if (aidx == -1) { return; }
            }
            FlagS_Temporary[aidx].EvntID = evntID;
            FlagS_Temporary[aidx].EvntStatus = 0;
        }
    }
    #endregion
    #region GetFlag_Temporary
    /// <summary>
    /// With IsEvent_T_FlagS the index refers to the event store's 21 slots. The value returned is
    /// the slot object itself, so edits to it land in the array; an out-of-range index gives false
    /// and a fresh empty entry.
    /// </summary>
    public bool GetFlag_Temporary(int aIdx, out RDBFlagTmpType aValue,bool IsEvent_T_FlagS = false)
    {
        if (IsEvent_T_FlagS)
        {
            aValue = new RDBFlagTmpType();
            if (Main.SaveData != null && Main.SaveData.Event_T_FlagS != null)
            {
                return Main.SaveData.Event_T_FlagS.GetFlag_Temporary(aIdx, out aValue);
            }

            return false;
        }
        else
        {
            aValue = new RDBFlagTmpType();

            if (aIdx < 0) { return false; }
            if (aIdx >= FlagS_Temporary.Length) { return false; }

            aValue = FlagS_Temporary[aIdx];
            return true;
        }
    }
    #endregion

    #region FindFlagT_Idx
    /// <summary>
    /// For IDs 19980 to 20000 the result indexes the event store, not FlagS_Temporary, so it must
    /// not be used with this array. Passing 0 finds the first free slot, since free slots hold ID
    /// 0.
    /// </summary>
    public int FindFlagT_Idx(int aFlagID)
    {
        if (aFlagID >= 19980 && aFlagID <= 20000)
        {

            if (Main.SaveData != null && Main.SaveData.Event_T_FlagS != null)
            {
                return Main.SaveData.Event_T_FlagS.FindFlagT_Idx(aFlagID);
            }

            return -1;
        }

        int iMax = FlagS_Temporary.Length;
        for (int i = 0; i < iMax; i++)
        {
            if (FlagS_Temporary[i].EvntID != aFlagID) continue;
            return i;
        }

        return -1;
    }
    #endregion

    #region FindEmptyT_Idx
    public int FindEmptyT_Idx()
    {
        int iMax = FlagS_Temporary.Length;
        for (int i = 0; i < iMax; i++)
        {
            if (FlagS_Temporary[i].EvntID != 0) continue;
            return i;
        }

        return -1;
    }
    #endregion

    #region GetFlagT_Info
    /// <summary>
    /// An ID with no slot returns the first free slot object itself rather than a new entry, and
    /// returns a fresh empty entry only when every slot is taken; either way EvntID is 0.
    /// </summary>
    public RDBFlagTmpType GetFlagT_Info(int aFlagID)
    {
        if (aFlagID >= 19980 && aFlagID <= 20000)
        {
            if (Main.SaveData != null && Main.SaveData.Event_T_FlagS != null)
            {
                return Main.SaveData.Event_T_FlagS.GetFlagT_Info(aFlagID);
            }

            return new RDBFlagTmpType();
        }

        RDBFlagTmpType aValue = new RDBFlagTmpType();

        int idx = FindFlagT_Idx(aFlagID);
        if (idx == -1)
        {
            idx = FindEmptyT_Idx();
            if (idx == -1) { return aValue; }
        }

        return FlagS_Temporary[idx];
    }
    #endregion
}
#endregion
#region RDB_Event_T_FlagS class
/// <summary>
/// 結構化
/// </summary>
public class RDB_Event_T_FlagS : IByteArraySerialize
{
    //時間性的旗標
    public RDBFlagTmpType[] FlagS_Temporary;

    #region Constructor
    /// <summary>
    /// 21 slots, one per ID in 19980..20000, though the methods here accept any ID and apply
    /// RDBFlagS's find-or-claim rules without forwarding.
    /// </summary>
    public RDB_Event_T_FlagS()
    {
        FlagS_Temporary = new RDBFlagTmpType[21];
        for (int i = 0; i < 21; i++)
        {
            FlagS_Temporary[i] = new RDBFlagTmpType();
        }
    }
    #endregion
    #region Clone
    public RDB_Event_T_FlagS Clone()
    {
        RDB_Event_T_FlagS iData = new RDB_Event_T_FlagS();
        for (int i = 0; i < 21; i++)
        {
            iData.FlagS_Temporary[i].EvntID = FlagS_Temporary[i].EvntID;
            iData.FlagS_Temporary[i].EvntStatus = FlagS_Temporary[i].EvntStatus;
        }
        return iData;
    }
    #endregion
    #region Serialize
    public void Serialize(ByteArrayBuffer iData)
    {
        for (int i = 0; i < 21; i++)
        {
            FlagS_Temporary[i].Serialize(iData);
        }
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        for (int i = 0; i < 21; i++)
        {
            FlagS_Temporary[i].Deserialize(iData);
        }
    }
    #endregion

    #region SetFlag_Temporary
    /// <summary>
    /// As in RDBFlagS, status 0 frees the slot, and the passed object is stored by reference.
    /// </summary>
    public void SetFlag_Temporary(RDBFlagTmpType aValue)
    {
        int idx = FindFlagT_Idx(aValue.EvntID);
        if (idx == -1)
        {
            idx = FindEmptyT_Idx();
            if (idx == -1) { return; }
        }

        if (aValue.EvntStatus == 0)
        {
            aValue.EvntID = 0;
            aValue.EvntStatus = 0;
        }

        FlagS_Temporary[idx] = aValue;
        MainSceneManager.SetNewAchieveOpen(true);
    }
    /// <summary>
    /// Adds one to the status of the found or claimed slot; no ID range is checked here.
    /// </summary>
    public void SetFlag_Temporary(ushort evntID)
    {
        int idx = FindFlagT_Idx(evntID);
        if (idx == -1)
        {
            idx = FindEmptyT_Idx();
            if (idx == -1) { return; }
        }

        FlagS_Temporary[idx].EvntID = evntID;
        FlagS_Temporary[idx].EvntStatus++;
        MainSceneManager.SetNewAchieveOpen(true);
    }
    #endregion
    #region ClearFlag_Temporary
    /// <summary>
    /// Keeps the ID in the slot with status 0, so the slot is not freed.
    /// </summary>
    public void ClearFlag_Temporary(UInt16 evntID)
    {
        int aidx = FindFlagT_Idx(evntID);
        if (aidx == -1)
        {
            aidx = FindEmptyT_Idx();
            if (aidx == -1) { return; }
        }
        FlagS_Temporary[aidx].EvntID = evntID;
        FlagS_Temporary[aidx].EvntStatus = 0;
    }
    #endregion
    #region GetFlag_Temporary
    /// <summary>
    /// Returns the live slot object for indexes 0..20; any other index gives false and a fresh
    /// empty entry.
    /// </summary>
    public bool GetFlag_Temporary(int aIdx, out RDBFlagTmpType aValue)
    {
        aValue = new RDBFlagTmpType();
        if (aIdx < 0) { return false; }
        if (aIdx >= FlagS_Temporary.Length) { return false; }

        aValue = FlagS_Temporary[aIdx];
        return true;
    }
    #endregion
    #region FindFlagT_Idx
    /// <summary>
    /// 找到其旗標的陣列所在位置
    /// </summary>
    /// <param name="aFlagID"></param>
    /// <returns></returns>
    public int FindFlagT_Idx(int aFlagID)
    {
        int iMax = FlagS_Temporary.Length;
        for (int i = 0; i < iMax; i++)
        {
            if (FlagS_Temporary[i].EvntID != aFlagID) continue;
            return i;
        }

        return -1;
    }
    #endregion
    #region FindEmptyT_Idx
    /// <summary>
    /// 找到空的陣列來放置旗標
    /// </summary>
    /// <returns></returns>
    public int FindEmptyT_Idx()
    {
        int iMax = FlagS_Temporary.Length;
        for (int i = 0; i < iMax; i++)
        {
            if (FlagS_Temporary[i].EvntID != 0) continue;
            return i;
        }

        return -1;
    }
    #endregion
    #region GetFlagT_Info
    public RDBFlagTmpType GetFlagT_Info(int aFlagID)
    {
        RDBFlagTmpType aValue = new RDBFlagTmpType();

        int idx = FindFlagT_Idx(aFlagID);
        if (idx == -1)
        {
            idx = FindEmptyT_Idx();
            if (idx == -1) { return aValue; }
        }

        return FlagS_Temporary[idx];
    }
    #endregion
}
#endregion
#region RDBOnlineReward class
/// <summary>
/// 每日簽到
/// </summary>
public class RDBOnlineReward : IByteArraySerialize
{
    /// <summary>
    /// IsCanGet advances _RewardDate from 0 to 6 and back to 0, _Mark holds one claimed bit per
    /// cycle day, and _GetDate is the server day of year of the last claim.
    /// </summary>
    private byte _RewardDate;
    private byte _Mark;
    private UInt16 _GetDate;

    #region Constructor
    public RDBOnlineReward()
    {
    }
    #endregion

    #region RewardDate
    public byte RewardDate
    {
        get { return _RewardDate; }
    }
    #endregion
    #region Mark
    public byte Mark
    {
        get { return _Mark; }
    }
    #endregion
    #region IsCanGet
    /// <summary>
    /// Not a pure check. When the current day is already claimed, the last claim fell on another
    /// day of year and the server hour is 4 or later, it moves to the next day; after day 6 it
    /// restarts at day 0 with all marks cleared. Example: day 2 claimed on day-of-year 100 and
    /// checked on 101 at 05:00 gives day 3 and true; at 03:00 it gives false with nothing changed.
    /// </summary>
    public bool IsCanGet()
    {
        if (_Mark.GetBitsBoolean(_RewardDate) == false)
            return true;

        if (_GetDate != GlobalFunction.ServerDateTime.DayOfYear)
        {
            if (GlobalFunction.ServerDateTime.Hour >= 4)
            {
                if (_RewardDate == 6)
                {
                    _RewardDate = 0;
                    _Mark = 0;
                }
                else
                {
                    _RewardDate += 1;
                }
                return true;
            }
        }
        return false;
    }
    #endregion
    #region GetReward
    /// <summary>
    /// Sets the bit for the day IsCanGet settled on and stamps today's day of year, so later calls
    /// return false until the next day after 04:00 server time.
    /// </summary>
    public bool GetReward()
    {
        if (IsCanGet() == false) return false;

        _Mark = _Mark.SetBitsBoolean(_RewardDate, true);
        _GetDate = (UInt16)GlobalFunction.ServerDateTime.DayOfYear;
        return true;
    }
    #endregion
    #region Clone
    public RDBOnlineReward Clone()
    {
        RDBOnlineReward iData	= new RDBOnlineReward();
        iData._RewardDate		= this._RewardDate;
        iData._Mark				= this._Mark;
        iData._GetDate			= this._GetDate;
        return iData;
    }
    #endregion
    #region Serialize
    public void Serialize(ByteArrayBuffer iData)
    {
        // Written through the read-only properties; Deserialize fills the private fields directly
        // in the same order.
        iData.WriteByte(RewardDate);
        iData.WriteByte(Mark);
        iData.WriteUShort(_GetDate);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        _RewardDate = iData.ReadByte();
        _Mark = iData.ReadByte();
        _GetDate = iData.ReadUShort();
    }
    #endregion
}
#endregion
#region RDBPvpinfo class
/// <summary>
/// 結構化
/// </summary>
public class RDBPvpinfo : IByteArraySerialize
{
		public int UserID;
		private char[] _GameName;
		public UInt16 Lv;
		public UInt16 DragonLv;
		public Int32 PointS;
		public RDBMap Map;
		public RDBTroopS_Lv TroopSLv;
		public Int32 BattleSeed;
		public Int32 CanGetFood; //可以得到的糧食
		public Int32 CanGetStone; //可以得到的石頭
		public Int32 MapRoleID;
		#region Constructor
		/// <summary>
		/// Map and TroopSLv are created here, and Deserialize recreates them if they are null;
		/// _GameName stays null until set or deserialized.
		/// </summary>
		public RDBPvpinfo()
		{
			Map = new RDBMap();
			TroopSLv = new RDBTroopS_Lv();
		}
		#endregion
		#region GameName
		/// <summary>
		/// Unlike the RDBAccInfo setters, this one truncates to 30 characters instead of throwing
		/// on a longer string.
		/// </summary>
		public string GameName
		{
			set
			{
				_GameName = new char[30];
				value.CopyTo(0, _GameName, 0, Math.Min(value.Length, _GameName.Length));
			}
			get
			{
				string value = new string(_GameName);
				return value.Replace("\0", string.Empty);
			}
		}
		#endregion
		#region Serialize
		public void Serialize(ByteArrayBuffer iData)
		{
			// UserID is written first here, unlike in RDBAccInfo; the 30 passed to ReadCharS must
			// match the buffer length.
			iData.WriteInt(UserID);
			iData.WriteCharS(_GameName);
			iData.WriteUShort(Lv);
			iData.WriteUShort(DragonLv);
			iData.WriteInt(PointS);
			Map.Serialize(iData);
			TroopSLv.Serialize(iData);
			iData.WriteInt(BattleSeed);
			iData.WriteInt(CanGetFood);
			iData.WriteInt(CanGetStone);
			iData.WriteInt(MapRoleID);
		}
		public void Deserialize(ByteArrayBuffer iData)
		{
			UserID 		= iData.ReadInt();
			_GameName 	= iData.ReadCharS(30);
			Lv 			= iData.ReadUShort();
			DragonLv 	= iData.ReadUShort();
			PointS 		= iData.ReadInt();
			if (Map == null) Map = new RDBMap();
			Map.Deserialize(iData);
			if (TroopSLv == null) TroopSLv = new RDBTroopS_Lv();
			TroopSLv.Deserialize(iData);
			BattleSeed 		= iData.ReadInt();
			CanGetFood 		= iData.ReadInt();
			CanGetStone 	= iData.ReadInt();
			MapRoleID 		= iData.ReadInt();
		}
		#endregion
}
#endregion
#region RDBStruggle class
/// <summary>
/// 結構化
/// </summary>
public class RDBStruggle : IByteArraySerialize
{
    public byte ID;
    public UInt16 MapLevel;
    public byte NowMapStage;
    public byte OldMapStage;
    public byte CanGetTreasureNumber;
    #region Constructor
    /// <summary>
    /// Fields keep their default zero values until deserialized; Clone and Serialize handle them in
    /// declaration order.
    /// </summary>
    public RDBStruggle()
    {
    }
    #endregion
    #region Clone
    public RDBStruggle Clone()
    {
        RDBStruggle iData = new RDBStruggle();
        iData.ID = this.ID;
        iData.MapLevel = this.MapLevel;
        iData.NowMapStage = this.NowMapStage;
        iData.OldMapStage = this.OldMapStage;
        iData.CanGetTreasureNumber = this.CanGetTreasureNumber;

        return iData;
    }
    #endregion
    #region Serialize
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteByte(ID);
        iData.WriteUShort(MapLevel);
        iData.WriteByte(NowMapStage);
        iData.WriteByte(OldMapStage);
        iData.WriteByte(CanGetTreasureNumber);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        ID = iData.ReadByte();
        MapLevel = iData.ReadUShort();
        NowMapStage =  iData.ReadByte();
        OldMapStage = iData.ReadByte();
        CanGetTreasureNumber = iData.ReadByte();
    }
    #endregion
}
#endregion
#region RDBLimitChest class
/// <summary>
/// 結構化
/// </summary>
public class RDBLimitChest : IByteArraySerialize
{
    public byte NextMapID;
    public byte NextMapStage;
    public byte ChestMapStage;
    /// <summary>
    /// The end time is kept as a double and converted through the DelphiToCSharpTime and
    /// CSharpToDelphiTime extensions on each access. The double, not the DateTime, is serialized,
    /// between ChestMapStage and ChestType.
    /// </summary>
    private double _ChestEndTime;
    public byte ChestType;
    #region Constructor
    public RDBLimitChest()
    {
    }
    #endregion
    #region ChestEndTime
    public DateTime ChestEndTime
    {
        get
        {
            return _ChestEndTime.DelphiToCSharpTime();
        }
        set
        {
            _ChestEndTime = value.CSharpToDelphiTime();
        }
    }
    #endregion
    #region Serialize
    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteByte(NextMapID);
        iData.WriteByte(NextMapStage);
        iData.WriteByte(ChestMapStage);
        iData.WriteDouble(_ChestEndTime);
        iData.WriteByte(ChestType);
    }
    public void Deserialize(ByteArrayBuffer iData)
    {
        NextMapID = iData.ReadByte();
        NextMapStage = iData.ReadByte();
        ChestMapStage = iData.ReadByte();
        _ChestEndTime = iData.ReadDouble();
        ChestType = iData.ReadByte();
    }
    #endregion
}
#endregion
