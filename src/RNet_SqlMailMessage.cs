/*
 * Holds one mail message with attached item slots, exchanged as a fixed-order record. The
 * constructor fills Items with three zeroed slots. Serialize and Deserialize both loop over
 * Items.Length, so the array's length decides how many ID/count pairs are written or read. Strings
 * go through the UShort string helpers. Four timestamps are stored as Delphi-style doubles and
 * exposed as DateTime properties that convert on each access.
 */
using System;
using LanmeLor.Memory;

public class RNet_SqlMailMessage : IByteArraySerialize
{
    public int					SerialNo;						// message serial number

    public string				SenderName;						// Sender's name.
    public string				ReceiverName;					// Receiver's name
    public string				KakaoID;						// Receiver's kakao user id
    public int					RoleID;							// Receiver's global role id.

    public Iteminfo[]			Items;							// message attach item

    //郵件「狀態」
    //-1 : 刪除
    //0 : 未閱讀
    //1: 有關聯項目
    //2: 22 : 無關連項目但還沒領獎
    //3: 無關連項目已經沒有按過確定領獎
    public int					  MailState;

    public string				MailTitle;						// message title
    public string				MailContent;					// message content

    /// <summary>
    /// These doubles are written and read as they are, so the wire carries the Delphi form. Only
    /// the DateTime properties below convert.
    /// </summary>
    private double				_activeTime;					// start activing time
    private double				_disableTime;					// force disable time.
    private double				_receiveTime;
    private double				_recTime;

    public RNet_SqlMailMessage()
    {
        SerialNo = 0;
        RoleID = 0;
        // Three zero slots are created up front. Deserialize fills them in place and never resizes
        // the array, so giving Items a different length changes how many pairs a read consumes.
        Items = new[]
        {
            new Iteminfo { ID = 0, Nums = 0 },
            new Iteminfo { ID = 0, Nums = 0 },
            new Iteminfo { ID = 0, Nums = 0 },
        };
        MailState = 0;
        // Every string starts empty rather than null, so a freshly built message serializes
        // without first being filled in.
        KakaoID = string.Empty;
        SenderName = string.Empty;
        ReceiverName = string.Empty;
        MailTitle = string.Empty;
        MailContent = string.Empty;
        _activeTime = 0;
        _disableTime = 0;
        _receiveTime = 0;
        _recTime = 0;
    }

    public DateTime ActiveTime
    {
        get { return _activeTime.DelphiToCSharpTime(); }
        set { _activeTime = value.CSharpToDelphiTime(); }
    }

    public DateTime DisableTime
    {
        get { return _disableTime.DelphiToCSharpTime(); }
        set { _disableTime = value.CSharpToDelphiTime(); }
    }

    public DateTime ReceiveTime
    {
        get { return _receiveTime.DelphiToCSharpTime(); }
        set { _receiveTime = value.CSharpToDelphiTime(); }
    }

    public DateTime RecTime
    {
        get { return _recTime.DelphiToCSharpTime(); }
        set { _recTime = value.CSharpToDelphiTime(); }
    }


    public void Serialize(ByteArrayBuffer iData)
    {
        iData.WriteInt(SerialNo);
        iData.WriteStringByUShort(SenderName);
        iData.WriteStringByUShort(ReceiverName);
        iData.WriteStringByUShort(KakaoID);
        iData.WriteInt(RoleID);
        // Writes one ID and then one count per slot. With the default three slots that is six ints
        // between RoleID and MailState.
        for (int i = 0; i < Items.Length; ++i ) 
        {
            iData.WriteInt(Items[i].ID);
            iData.WriteInt(Items[i].Nums);
        }
        iData.WriteInt(MailState);
        iData.WriteStringByUShort(MailTitle);
        iData.WriteStringByUShort(MailContent);
        iData.WriteDouble(_activeTime);
        iData.WriteDouble(_disableTime);
        iData.WriteDouble(_receiveTime);
        iData.WriteDouble(_recTime);
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        SerialNo = iData.ReadInt();
        SenderName = iData.ReadStringByUShort();
        ReceiverName = iData.ReadStringByUShort();
        KakaoID = iData.ReadStringByUShort();
        RoleID = iData.ReadInt();
        for (int i = 0; i < Items.Length; ++i)
        {
            // Items holds structs, so indexing the array assigns into the stored element itself.
            // Assigning through a foreach variable would only change a copy.
            Items[i].ID = iData.ReadInt();
            Items[i].Nums = iData.ReadInt();
        }
        MailState = iData.ReadInt();
        MailTitle = iData.ReadStringByUShort();
        MailContent = iData.ReadStringByUShort();
        _activeTime = iData.ReadDouble();
        _disableTime = iData.ReadDouble();
        _receiveTime = iData.ReadDouble();
        _recTime = iData.ReadDouble();
    }

    /// <summary>
    /// A value type, which is why Deserialize can update slots through Items[i] without replacing
    /// the array.
    /// </summary>
    public struct Iteminfo
    {
        public int ID;
        public int Nums;
    }
}
