/*
 * Decodes a GM event's settings from a ByteArrayBuffer. Deserialize reads the enable flag, four
 * strings, the open time window, the duplicate flag and then five item ID/count pairs, so the read
 * order must match the sender's field order exactly.
 */
using System;
using LanmeLor.Memory;

public struct RNet_GMKillerInfo : IByteArraySerialize
{
    /// <summary>
    /// Fixed slot count: Deserialize reads exactly this many ID/count pairs, so changing it shifts
    /// every byte after the item block.
    /// </summary>
    public const int RNET_GMKILLER_ITEM_COUNT = 5;
    public bool bEnable;           //活動是否啟用
    public string Caption;         //活動標題
    public string Intro;           //活動前言
    public string Explain;         //活動說明
    public string Slogan;          //活動獎勵內文
    public DateTime BeginTime;     //開放起始時間
    public DateTime EndTime;       //開放結束時間
    public byte probability;       //抽獎機會
    public bool Duplicate;         //重複抽獎
    public int[] ItemID;           //活動項目
    public int[] ItemCount;        //活動項目價碼

    public void Serialize(ByteArrayBuffer iData)
    {            
    }

    public void Deserialize(ByteArrayBuffer iData)
    {
        this.bEnable = iData.ReadBool();
        this.Caption = iData.ReadStringByByte();
        this.Intro = iData.ReadStringByByte();
        this.Explain = iData.ReadStringByByte();
        this.Slogan = iData.ReadStringByByte();
        this.BeginTime = iData.ReadDateTime();
        this.EndTime = iData.ReadDateTime();
        this.Duplicate = iData.ReadBool();

        // Both arrays are allocated anew on every call, so arrays a caller took from an earlier
        // read are not overwritten.
        this.ItemID = new int[RNET_GMKILLER_ITEM_COUNT];
        this.ItemCount = new int[RNET_GMKILLER_ITEM_COUNT];
        for (int i = 0; i < RNET_GMKILLER_ITEM_COUNT; i++)
        {
            // Each slot reads its ID and then its count, so the stream interleaves them (ID0,
            // count0, ID1, count1 …) rather than sending all IDs first.
            this.ItemID[i] = iData.ReadInt();
            this.ItemCount[i] = iData.ReadInt();
        }
    }
}
