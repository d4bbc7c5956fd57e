/*
 * Defines records stored in ByteArrayBuffer form: a list of announcements that also picks the next
 * one to show, and event item records with their list. Each Serialize/Deserialize pair writes and
 * reads the same fields in the same order, and each list is prefixed by a ushort count.
 * ShowMeeseage walks AnnouncementData from a static cursor and shows at most one message per call.
 * It skips entries by OS, country, time window, or a match in AnnouncementDataPre. ClearShowIndex
 * rewinds the cursor. Times are stored as doubles and converted by EngineTools in property
 * accessors.
 */
using System;
using LanmeLor.Memory;

//---------------------------
public struct rDB_Announcement_Data:IByteArraySerialize{
	
	/// <summary>
	/// Holds the count read by Deserialize; Serialize writes AnnouncementData.Length and ignores
	/// Num.
	/// </summary>
	public ushort Num;
	public rDB_Announcement_Info[] AnnouncementData;
    /// <summary>
    /// Not serialized; used only to hide announcements that match one of its entries.
    /// </summary>
    public rDB_Announcement_Info[] AnnouncementDataPre;
    #region  IByteArraySerialize 實現
	public void Serialize(ByteArrayBuffer iData){
		// The count prefix is a ushort, so the length goes through GlobalFunction.Int_To_Ushort.
		iData.WriteUShort(GlobalFunction.Int_To_Ushort(AnnouncementData.Length));
		for(int i=0;i<AnnouncementData.Length;i++){
			AnnouncementData[i].Serialize(iData);
		}
	}
	public void Deserialize(ByteArrayBuffer iData){
		Num=iData.ReadUShort();
		AnnouncementData=new rDB_Announcement_Info[Num];
		for(int i=0;i<Num;i++){
			// The elements are structs, so Deserialize is called on the array slot itself and
			// fills the stored element in place.
			AnnouncementData[i].Deserialize(iData);
			
		}
	}
	#endregion
    /// <summary>
    /// Static, so the cursor and the done flag are shared by every instance of this struct, not
    /// kept per copy.
    /// </summary>
    static int ShowIndex = 0;
    static bool Is_See_All_Mesg = false;
    public void ShowMeeseage()
    {        
        // Nothing is shown while Main.BeginerManager.IsLock holds.
        if ((bool)Main.BeginerManager.IsLock) return;
        if (AnnouncementData == null) return;
        if (Is_See_All_Mesg) return;
        // Once the cursor passes the end, the open message box is closed and Is_See_All_Mesg
        // blocks further calls until ClearShowIndex.
        if (ShowIndex >= AnnouncementData.Length)
        {
            if(Main.UIManager.UIMessageBox!=null)  
                Main.UIManager.UIMessageBox.Close();
            Is_See_All_Mesg = true;
            return;
        }
        for (int i = ShowIndex; i < AnnouncementData.Length; i++)
        {
            // The cursor moves past each entry as it is examined, skipped ones included: if entry
            // 1 of 4 is shown, ShowIndex becomes 2 and the next call resumes there.
            ShowIndex = i + 1;

            //手機不顯示
            if (AnnouncementData[i].OS == 3) continue;
            //地區不進去
            if (AnnouncementData[i].CountryID != 255 && AnnouncementData[i].CountryID != GlobalFunction.GetMarket())
                continue;

            // The window includes both ends and is checked against server time.
            if (GlobalFunction.ServerDateTime >= AnnouncementData[i].StartTime &&
                GlobalFunction.ServerDateTime <= AnnouncementData[i].EndTime)
            {
                //如果資料內容相同就不顯示
                if (AnnouncementDataPre != null)
                {
                  bool isEquals = false;
                  // An entry counts as already seen when Text, OS, raw start and end times and
                  // CountryID all match one previous entry; Title is not compared.
                  for(int j=0;j<AnnouncementDataPre.Length;j++)
                  {
                     if(AnnouncementData[i].Text.Equals(AnnouncementDataPre[j].Text)&&
                        AnnouncementData[i].OS == AnnouncementDataPre[j].OS &&
                        AnnouncementData[i]._StartTime == AnnouncementDataPre[j]._StartTime &&
                        AnnouncementData[i]._EndTime == AnnouncementDataPre[j]._EndTime &&
                        AnnouncementData[i].CountryID == AnnouncementDataPre[j].CountryID
                        )
                     {
                         isEquals = true;
                         break;
                     }
                  }
                  if (isEquals) continue;
                }
                GlobalFunction.MessageBox(
                    AnnouncementData[i].Title,
                    AnnouncementData[i].Text,
                    Main.MainSceneManager.ShowAnnoundementMsg);    
                // Only one announcement is shown per call; later entries wait for the next call.
                break;
            }
        }
    }

    public void ClearShowIndex()
    {        
        ShowIndex = 0;
        Is_See_All_Mesg = false;
    }
}

//---------------------------
public struct rDB_Event_Item_Info:LanmeLor.Memory.IByteArraySerialize
{
	/// <summary>
	/// The double time fields are what get serialized; the DateTime properties convert through
	/// EngineTools on every get and set.
	/// </summary>
	public ushort ID;
	public byte OS;
	public string Title;
	public double _StartTime;
    public DateTime StartTime
    {
        get { return EngineTools.DelphiToCSharpTime(_StartTime); }
        set { _StartTime = EngineTools.CSharpToDelphiTime(value); }
    }
	public double _EndTime;
    public DateTime EndTime
    {
        get { return EngineTools.DelphiToCSharpTime(_EndTime); }
        set { _EndTime = EngineTools.CSharpToDelphiTime(value); }
    }
	public double _MailEndTime;
    public DateTime MailEndTime
    {
        get { return EngineTools.DelphiToCSharpTime(_MailEndTime); }
        set { _MailEndTime = EngineTools.CSharpToDelphiTime(value); }
    }
	public int ItemID;
	public int ItemNum;
	public ushort Flag;
	public double _CreateTime;
    public DateTime CreateTime
    {
        get { return EngineTools.DelphiToCSharpTime(_CreateTime); }
        set { _CreateTime = EngineTools.CSharpToDelphiTime(value); }
    }
    public ushort CountryID;
	//---------------------------
	public void Serialize(ByteArrayBuffer iData){
        // The buffer has no field tags, so this order must match Deserialize exactly; Title is
        // written with a ushort length prefix.
        iData.WriteUShort(ID);
        iData.WriteByte(OS);
        iData.WriteStringByUShort(Title);
        iData.WriteDouble(_StartTime);
        iData.WriteDouble(_EndTime);
        iData.WriteDouble(_MailEndTime);
        iData.WriteInt(ItemID);
        iData.WriteInt(ItemNum);
        iData.WriteUShort(Flag);
        iData.WriteDouble(_CreateTime);
        iData.WriteUShort(CountryID);
	}
	public void Deserialize(ByteArrayBuffer iData){

        ID=iData.ReadUShort();
        OS=iData.ReadByte();
        Title=iData.ReadStringByUShort();
        _StartTime=iData.ReadDouble();
        _EndTime=iData.ReadDouble();
        _MailEndTime=iData.ReadDouble();
        ItemID=iData.ReadInt();
		ItemNum=iData.ReadInt();
		Flag=iData.ReadUShort();
		_CreateTime=iData.ReadDouble();
        CountryID = iData.ReadUShort();
	}
}
//---------------------------
public struct rDB_Event_Item_Data:LanmeLor.Memory.IByteArraySerialize{
	
	/// <summary>
	/// Set only by Deserialize; Serialize counts EventItemData.Length instead.
	/// </summary>
	public ushort Num;
	public rDB_Event_Item_Info[] EventItemData;
	
	public void Serialize(ByteArrayBuffer iData){
		iData.WriteUShort(GlobalFunction.Int_To_Ushort(EventItemData.Length));
		for(int i=0;i<EventItemData.Length;i++){
			EventItemData[i].Serialize(iData);
		}
	}
	public void Deserialize(ByteArrayBuffer iData){
		// The count read from the buffer sizes the array, and each struct slot is filled in place.
		Num=iData.ReadUShort();
		EventItemData=new rDB_Event_Item_Info[Num];
		for(int i=0;i<Num;i++){
			EventItemData[i].Deserialize(iData);
			
		}
	}
}
