using System;


using UnityEngine;

/// <summary>
/// 玩家軍隊資料
/// </summary>
public class TroopData
{
    public byte ID = 0;
    public byte ArmyType = 0;
}

/// <summary>
/// 建築/城牆類資料
/// </summary>
public struct DataInfo : IDataDeserializer
{

    /// <summary>
    /// 物件ID
    /// </summary>
    public byte ID;
    /// <summary>
    /// 種類
    /// </summary>
    public byte Kind;
    /// <summary>
    /// 物件組合名稱
    /// </summary>
    public string ComponentName;
    /// <summary>
    /// 物件地圖Tag
    /// </summary>
    public string TextureName;
    /// <summary>
    /// 子物件種類種類
    /// </summary>
    public byte SubObjKind; 
    /// <summary>
    /// 科技需求前置科技
    /// </summary>
    public byte Technology_NeedNo;
    /// <summary>
    /// 科技需求主堡等級
    /// </summary>
    public byte Technology_NeedFortLevel;
    /// <summary>
    /// 科技需求堡石需求
    /// </summary>
    public int Technology_NeedStone;
    /// <summary>
    /// 科技需求達文西段數
    /// </summary>
    public byte Technology_NeedSpec;
    /// <summary>
    /// 科技樹位置
    /// </summary>
    public int Technology_X;
    /// <summary>
    /// 科技樹位置
    /// </summary>
    public int Technology_Y;
    /// <summary>
    /// 科技樹顯示為何種條件
    /// </summary>
    public byte Techshow;
    /// <summary>
    /// 建築需要食物
    /// </summary>
    public int Build_NeedFood;
    /// <summary>
    /// 建築需要堡石
    /// </summary>
    public int Build_NeedStone;
    /// <summary>
    /// 建築需要道具
    /// </summary>
    public byte Build_NeedItem;

    /// <summary>
    /// 旗幟
    /// </summary>
    public byte Flags;
    /// <summary>
    /// 軍隊種類
    /// </summary>
    public byte ArmyType;
    /// <summary>
    /// 優先度選擇目標類型,0=建築優先、1=軍隊優先
    /// </summary>
    public byte PriorityKind;
    /// <summary>
    /// 優先度選擇目標類型2,NPC建築設施選用,實際可設定2個選項物件
    /// </summary>
    public byte PriorityKind2;
    /// <summary>
    /// 優先度選擇目標類型,0=自動替代、1=僅找尋軍隊、2=僅找尋建築
    /// </summary>
    public byte PriorityType;
    /// <summary>
    /// 優先度選擇目標類型,0=自動替代、1=僅找尋軍隊、2=僅找尋建築
    /// </summary>
    public byte PriorityType2;
    /// <summary>
    /// 優先度選擇目標類型,0=自動替代、1=僅找尋軍隊、2=僅找尋建築
    /// </summary>
    public byte PriorityType3;
    /// <summary>
    /// 基本HP(建築用)
    /// </summary>
    public ushort BaseHP;
    /// <summary>
    /// 移動速度（格/秒）
    /// </summary>
    public byte ActSpeed;
    /// <summary>
    /// 跳躍時間
    /// </summary>
    public byte JumpTime;
    /// <summary>
    /// 升級/修復秀光效
    /// </summary>
    public byte ShowLightTime;
    /// <summary>
    /// 軍隊動作組合
    /// </summary>
    public ushort ActOfTroop;
    /// <summary>
    /// 建築物動作表
    /// </summary>
    public ushort ActOfBuild;
    /// <summary>
    /// //0=永遠面向目標、1=移動時才會面向目標
    /// </summary>
    public byte ActType;
    /// <summary>
    /// //直指多少格內的目標
    /// </summary>
    public byte LookDis;
    /// <summary>
    /// 最小攻擊距離
    /// </summary>
    public byte MinActDis;
    /// <summary>
    /// 最大射擊距離
    /// </summary>
    public byte MaxActDis;
    /// <summary>
    /// 最大攻擊距離
    /// </summary>
    public byte ActBuildDis;
    /// <summary>
    /// 攻擊次數
    /// </summary>
    public byte NumOfAct;
    /// <summary>
    /// 攻擊光效
    /// </summary>
    public ushort AtkLight;
    /// <summary>
    /// 被打光效
    /// </summary>
    public ushort HitLight;
    /// <summary>
    /// 攻擊音效
    /// </summary>
    public ushort AtkSound;
    /// <summary>
    /// 被打音效
    /// </summary>
    public ushort HitSound;
    /// <summary>
    /// 光效右上角座標X
    /// </summary>
    public int LightOffsetRTX;
    /// <summary>
    /// 光效右上角座標Y
    /// </summary>
    public int LightOffsetRTY;
    /// <summary>
    /// 光效右下角座標X
    /// </summary>
    public int LightOffsetRBX;
    /// <summary>
    /// 光效右下角座標y
    /// </summary>
    public int LightOffsetRBY;
    /// <summary>
    /// 物件高度（給建築物用）
    /// </summary>
    public ushort ObjectHeight;
    /// <summary>
    /// 允許通過的防守方
    /// </summary>
    public byte DefCanPass;
    /// <summary>
    /// 允許穿越的攻擊方
    /// </summary>
    public byte ActCanPass;
    /// <summary>
    /// 可駐軍軍隊數（小）
    /// </summary>
    public byte TroopNumOfBuild;
    /// <summary>
    /// 巡邏範圍（小）
    /// </summary>
    public byte PatrolDis;
    /// <summary>
    /// 建築物大小（0=1x1 1=2x2 2=3x3）（小）
    /// </summary>
    public byte BuildSize;
    /// <summary>
    /// 可佔領格（小）
    /// </summary>
    public byte BuildPos;
    /// <summary>
    /// //行軍條態（0=移行 1=遊走 2=固定 3=飛行 4=一段式飛（二段式飛行時的第二段）
    /// </summary>
    public byte MoveType;
    /// <summary>
    /// //行軍速度（行軍時算(小)）
    /// </summary>
    public byte MoveSpeed;
    /// <summary>
    /// 是否派遣行軍（自動放置軍隊時使用）
    /// </summary>
    public byte SendTroopIdle;
    /// <summary>
    /// 實力評價此物件建造時的評分加成（無加成為0）
    /// </summary>
    public byte Evaluate;
    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        Kind = 0;
        ComponentName = string.Empty;
        TextureName = string.Empty;
        Technology_NeedNo = 0;
        Technology_NeedFortLevel = 0;
        Technology_NeedStone = 0;
        Technology_NeedSpec = 0;
        Technology_X = 0;
        Technology_Y = 0;
        Techshow = 0;
        Build_NeedFood = 0;
        Build_NeedStone = 0;
        Build_NeedItem = 0;
        Flags = 0;
        ArmyType = 0;
        PriorityKind = 0;
        PriorityKind2 = 0;
        PriorityType = 0;
        PriorityType2 = 0;
        PriorityType3 = 0;
        BaseHP = 0;
        ActSpeed = 0;
        JumpTime = 0;
        ShowLightTime = 0;
        ActOfTroop = 0;
        ActOfBuild = 0;
        ActType = 0;
        LookDis = 0;
        MinActDis = 0;
        MaxActDis = 0;
        ActBuildDis = 0;
        NumOfAct = 0;
        AtkLight = 0;
        HitLight = 0;
        AtkSound = 0;
        HitSound = 0;
        LightOffsetRTX = 0;
        LightOffsetRTY = 0;
        LightOffsetRBX = 0;
        LightOffsetRBY = 0;
        ObjectHeight = 0;
        DefCanPass = 0;
        ActCanPass = 0;
        TroopNumOfBuild = 0;
        PatrolDis = 0;
        BuildSize = 0;
        BuildPos = 0;
        MoveType = 0;
        MoveSpeed = 0;
        SendTroopIdle = 0;
        Evaluate = 0;
    }
    /// <summary>
    /// 清空資料
    /// </summary>
    public void Clear()
    {
        ID = 0;
        Kind = 0;
        ComponentName = string.Empty;
        TextureName = string.Empty;
        Technology_NeedNo = 0;
        Technology_NeedFortLevel = 0;
        Technology_NeedStone = 0;
        Technology_NeedSpec = 0;
        Technology_X = 0;
        Technology_Y = 0;
        Techshow = 0;
        Build_NeedFood = 0;
        Build_NeedStone = 0;
        Build_NeedItem = 0;
        Flags = 0;
        ArmyType = 0;
        PriorityKind = 0;
        PriorityKind2 = 0;
        PriorityType = 0;
        PriorityType2 = 0;
        PriorityType3 = 0;
        BaseHP = 0;
        ActSpeed = 0;
        JumpTime = 0;
        ShowLightTime = 0;
        ActOfTroop = 0;
        ActOfBuild = 0;
        ActType = 0;
        LookDis = 0;
        MinActDis = 0;
        MaxActDis = 0;
        ActBuildDis = 0;
        NumOfAct = 0;
        AtkLight = 0;
        HitLight = 0;
        AtkSound = 0;
        HitSound = 0;
        LightOffsetRTX = 0;
        LightOffsetRTY = 0;
        LightOffsetRBX = 0;
        LightOffsetRBY = 0;
        ObjectHeight = 0;
        DefCanPass = 0;
        ActCanPass = 0;
        TroopNumOfBuild = 0;
        PatrolDis = 0;
        BuildSize = 0;
        BuildPos = 0;
        MoveType = 0;
        MoveSpeed = 0;
        SendTroopIdle = 0;
        Evaluate = 0;
    }

    /// <summary>
    /// 取得Flags設定，Flags共用同一個byte，最多儲存8種設定
    /// </summary>
    /// <param name="Bits">儲存對應於取出設定資料使用的位元數</param>
    public bool GetFlags(byte Bits)
    {
        // Flags is a single byte, so at most 8 independent switches fit; Bits selects which one is
        // tested.
        return GlobalFunction.GetBitsBoolean(Flags, Bits);
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        // A null stream leaves every field as it was rather than clearing it; call Init or Clear
        // first when a blank record is needed.
        if (stream == null)
            return;

        // Fields are read in declaration order with fixed widths, so the read order here is the
        // row layout; adding, removing or reordering any read shifts every later field of this row
        // and of all rows after it.
        ID = stream.getByte();
        Kind = stream.getByte();
        // Strings come from fixed-width slots (30 bytes here, 10 for TextureName) and the padding
        // is stripped after reading; the width must match the table even when the text is shorter.
        ComponentName = GlobalFunction.Cutoutwhitespace(stream.getString(30));
        TextureName = GlobalFunction.Cutoutwhitespace(stream.getString(10));
        // SubObjKind is read from the row but neither Init nor Clear resets it, so a reused
        // instance keeps its previous value until the next Deserialize.
        SubObjKind = stream.getByte();
        Technology_NeedNo = stream.getByte();
        Technology_NeedFortLevel = stream.getByte();
        Technology_NeedStone = stream.getInt();
        Technology_NeedSpec = stream.getByte();
        Technology_X = stream.getInt();
        Technology_Y = stream.getInt();
        Techshow = stream.getByte();
        Build_NeedFood = stream.getInt();
        Build_NeedStone = stream.getInt();
        Build_NeedItem = stream.getByte();
        Flags = stream.getByte();
        ArmyType = stream.getByte();
        PriorityKind = stream.getByte();
        PriorityKind2 = stream.getByte();
        PriorityType = stream.getByte();
        PriorityType2 = stream.getByte();
        PriorityType3 = stream.getByte();
        // BaseHP is unsigned 16-bit, so building HP in the table tops out at 65535.
        BaseHP = stream.getuShort();
        ActSpeed = stream.getByte();
        JumpTime = stream.getByte();
        ShowLightTime = stream.getByte();
        ActOfTroop = stream.getuShort();
        ActOfBuild = stream.getuShort();
        ActType = stream.getByte();
        LookDis = stream.getByte();
        MinActDis = stream.getByte();
        MaxActDis = stream.getByte();
        ActBuildDis = stream.getByte();
        NumOfAct = stream.getByte();
        AtkLight = stream.getuShort();
        HitLight = stream.getuShort();
        AtkSound = stream.getuShort();
        HitSound = stream.getuShort();
        // The four light offsets are full 32-bit signed ints, so they may be negative, unlike most
        // distance fields in this row, which are single bytes.
        LightOffsetRTX = stream.getInt();
        LightOffsetRTY = stream.getInt();
        LightOffsetRBX = stream.getInt();
        LightOffsetRBY = stream.getInt();
        ObjectHeight = stream.getuShort();
        DefCanPass = stream.getByte();
        ActCanPass = stream.getByte();
        TroopNumOfBuild = stream.getByte();
        PatrolDis = stream.getByte();
        BuildSize = stream.getByte();
        BuildPos = stream.getByte();
        MoveType = stream.getByte();
        MoveSpeed = stream.getByte();
        SendTroopIdle = stream.getByte();
        Evaluate = stream.getByte();
    }
}

/// <summary>
/// 角色動作幀資料格式
/// </summary>
public struct ActionData : IDataDeserializer
{
    public ushort ID; //動作表ID
    public byte NPCID; //動作姿態圖:0=正面,1=左斜昂,2=側面,3=左斜下, 4=背面
    public byte ActionID; //動作圖(不含動作姿態)圖:0=站立,1=走路,2=攻擊,3=受傷,4=死亡,5=移動
    public ActionCode[] ActionFrame;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        NPCID = 0;
        ActionID = 0;
        ActionFrame = new ActionCode[6];
        for (int i = 0; i < ActionFrame.Length; i++)
        {
            ActionFrame[i].ImageID = 0;
            ActionFrame[i].FrameTime = 0;
        }
    }
    /// <summary>
    /// 清空資料
    /// </summary>
    public void Clear()
    {
        // Clear needs ActionFrame to exist already; on a default struct that never ran Init or
        // Deserialize the array is null and the loop throws.
        ID = 0;
        NPCID = 0;
        ActionID = 0;
        for (int i = 0; i < ActionFrame.Length; i++)
        {
            ActionFrame[i].ImageID = 0;
            ActionFrame[i].FrameTime = 0;
        }
    }
    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        // Unlike the other records, this one has no null check, so a null stream throws here.
        ID = stream.getuShort();
        NPCID = stream.getByte();
        ActionID = stream.getByte();
        // Exactly 6 frames are read per row; the array is reallocated only when missing or the
        // wrong size, so an instance reused across rows keeps its array.
        if (ActionFrame == null || ActionFrame.Length != 6)
            ActionFrame = new ActionCode[6];
        for (int i = 0; i < ActionFrame.Length; i++)
        {
            // Each frame takes 5 bytes (1 byte image, 4-byte int time), so the frame block is 30
            // bytes after the 4-byte header.
            ActionFrame[i].ImageID = (byte)stream.getByte();
            ActionFrame[i].FrameTime = stream.getInt();
        }
    }
}

/// <summary>
/// 特效光資料
/// </summary>
public struct LightData : IDataDeserializer
{
    /// <summary>
    /// 特效光ID
    /// </summary>
    public ushort ID;
    /// <summary>
    /// 特效名稱
    /// </summary>
    public string PicName;
    /// <summary>
    /// 種類
    /// </summary>
    public byte Kind;
    /// <summary>
    /// 張數
    /// </summary>
    public byte LightNumber;
    /// <summary>
    /// 時間
    /// </summary>
    public byte FrameTime;
    /// <summary>
    /// 軌跡顯示
    /// </summary>
    public byte Locus;
    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        PicName = string.Empty;
        Kind = 0;
        LightNumber = 0;
        FrameTime = 0;
        Locus = 0;
    }
    /// <summary>
    /// 清空資料
    /// </summary>
    public void Clear()
    {
        // Clear and Init are identical here, so Clear also reallocates nothing and just resets
        // every field.
        Init();
    }
    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getuShort();
        // The name slot is 10 bytes wide; longer names cannot be stored in this table.
        PicName = GlobalFunction.Cutoutwhitespace(stream.getString(10));
        Kind = stream.getByte();
        LightNumber = stream.getByte();
        FrameTime = stream.getByte();
        Locus = stream.getByte();
    }
}

/// <summary>
/// 道具資料
/// </summary>
public struct ItemData : IDataDeserializer
{
    /// <summary>
    /// 道具ID
    /// </summary>
    public ushort ID;
    /// <summary>
    /// 道具名稱
    /// </summary>
    public string Name;
    /// <summary>
    /// 撿到顯示(icon)
    /// </summary>
    public string IconName;
    /// <summary>
    /// 種類
    /// </summary>
    public byte Species;
    /// <summary>
    /// 等級
    /// </summary>
    public byte Lv;
    /// <summary>
    /// 最多持有數
    /// </summary>
    public byte StackNum;
    /// <summary>
    /// 參數1
    /// </summary>
    public ushort Parm1;
    /// <summary>
    /// 參數2
    /// </summary>
    public ushort Parm2;
    /// <summary>
    /// 參數3
    /// </summary>
    public ushort Parm3;
    /// <summary>
    /// 參數4
    /// </summary>
    public int Parm4;
    /// <summary>
    /// 參數5
    /// </summary>
    public int Parm5;
    /// <summary>
    /// 參數6
    /// </summary>
    public int Parm6;
    /// <summary>
    /// 補充說明
    /// </summary>
    public string Description;

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getuShort();
        // Item strings are trimmed only at the end with TirmTrailingSpace, not with
        // Cutoutwhitespace as in the building rows, so leading spaces are kept.
        Name = GlobalFunction.TirmTrailingSpace(stream.getString(20));
        IconName = GlobalFunction.TirmTrailingSpace(stream.getString(20));
        Species = stream.getByte();
        Lv = stream.getByte();
        StackNum = stream.getByte();
        Parm1 = stream.getuShort();
        Parm2 = stream.getuShort();
        Parm3 = stream.getuShort();
        Parm4 = stream.getInt();
        Parm5 = stream.getInt();
        Parm6 = stream.getInt();
        // The description slot is 100 bytes, the widest string in this record.
        Description = GlobalFunction.TirmTrailingSpace(stream.getString(100));
    }
}

/// <summary>
/// 成就資料
/// </summary>
public struct AchieveData : IDataDeserializer
{
    /// <summary>
    /// 成就ID
    /// </summary>
    public ushort ID;
    /// <summary>
    /// 名稱
    /// </summary>
    public string Name;
    /// <summary>
    /// 圖名(25*25)
    /// </summary>
    public byte PicName;
    /// <summary>
    /// 成就組
    /// </summary>
    public byte Group;
    /// <summary>
    /// 成就等級
    /// </summary>
    public byte LV;
    /// <summary>
    /// 領獎標記
    /// </summary>
    public ushort ReceiveFlagID;
    /// <summary>
    /// 種類
    /// </summary>
    public byte Kind;
    /// <summary>
    /// 達成 
    /// </summary>
    public int AchievedValue;
    /// <summary>
    /// 物品ID
    /// </summary>
    public byte ItemId;
    /// <summary>
    /// 物品數量
    /// </summary>
    public byte Number;
    /// <summary>
    /// 金幣
    /// </summary>
    public int Money;
    /// <summary>
    /// 解說1
    /// </summary>
    public string Explain;
    /// <summary>
    /// 解說2
    /// </summary>
    public string Messages;
    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        Name = string.Empty;
        PicName = 0;
        Group = 0;
        LV = 0;
        ReceiveFlagID = 0;
        Kind = 0;
        AchievedValue = 0;
        ItemId = 0;
        Number = 0;
        Money = 0;
        Explain = string.Empty;
        Messages = string.Empty;
    }
    /// <summary>
    /// 清空資料
    /// </summary>
    public void Clear()
    {
        Init();
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getuShort();
        // The name slot is 30 bytes, then both explanation texts are 70 bytes each further down
        // the row.
        Name = GlobalFunction.TirmTrailingSpace(stream.getString(30));
        // PicName is a byte index, not a string, despite its name.
        PicName = stream.getByte();
        Group = stream.getByte();
        LV = stream.getByte();
        ReceiveFlagID = stream.getuShort();
        Kind = stream.getByte();
        AchievedValue = stream.getInt();
        ItemId = stream.getByte();
        Number = stream.getByte();
        Money = stream.getInt();
        Explain = GlobalFunction.TirmTrailingSpace(stream.getString(70));
        Messages = GlobalFunction.TirmTrailingSpace(stream.getString(70));
    }
}

/// <summary>
/// 活動獎勵資料
/// </summary>
public struct AwardData : IDataDeserializer
{
    /// <summary>
    /// 物品
    /// </summary>
    public struct Iteminfo
    {
        public ushort ItemId;
        public ushort Number;
    }

    /// <summary>
    /// ///型錄ID
    /// </summary>
    public ushort ID;
    /// <summary>
    /// ///判斷標記ID
    /// </summary>
    public ushort JudgeMarkID;
    /// <summary>
    /// ///領到幾次以上
    /// </summary>
    public ushort TagNumber;
    /// <summary>
    /// 領取後改變標記
    /// </summary>
    public ushort MarkID;
    /// <summary>
    /// 物品
    /// </summary>
    public Iteminfo[] Items;
    /// <summary>
    /// 活動開始時間
    /// </summary>
    public double Start_Time;
    /// <summary>
    /// 活動結束時間
    /// </summary>
    public double End_Time;
    /// <summary>
    /// 解說
    /// </summary>
    public string Explain;
    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        JudgeMarkID = 0;
        TagNumber = 0;
        MarkID = 0;
        Items = new Iteminfo[3];
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].ItemId = 0;
            Items[i].Number = 0;
        }
        Start_Time = 0;
        End_Time = 0;
        Explain = string.Empty;
    }
    /// <summary>
    /// 清空資料
    /// </summary>
    public void Clear()
    {
        Init();
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getuShort();
        JudgeMarkID = stream.getuShort();
        TagNumber = stream.getuShort();
        MarkID = stream.getuShort();
        // Always 3 reward slots per row, each 4 bytes (item id then count), so the block is 12
        // bytes; unused slots still occupy their bytes.
        if (Items == null || Items.Length != 3)
            Items = new Iteminfo[3];
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].ItemId = stream.getuShort();
            Items[i].Number = stream.getuShort();
        }
        // Start and end times are 8-byte doubles read after the item block; their unit is whatever
        // the table stores and is not converted here.
        Start_Time = stream.getDouble();
        End_Time = stream.getDouble();
        Explain = GlobalFunction.TirmTrailingSpace(stream.getString(70));
    }
}

/// <summary>
/// 玩家等級資料
/// </summary>
public struct LevelData : IDataDeserializer
{

    /// <summary>
    /// 玩家等級
    /// </summary>
    public byte Lv;
    /// <summary>
    /// 升級需求食糧
    /// </summary>
    public int dlvupfood;
    /// <summary>
    /// 升級需求石材
    /// </summary>
    public int dlvupstone;
    /// <summary>
    /// 升級需求結晶
    /// </summary>
    public byte dlvupcrystal;
    /// <summary>
    /// 升級時間（秒）
    /// </summary>
    public ushort dlvtime;
    /// <summary>
    /// 領取pvp防守獎勵之食物
    /// </summary>
    public byte pvpfood;
    /// <summary>
    /// 起始軍隊slot數
    /// </summary>
    public byte trainslot;
    /// <summary>
    /// 等級最多軍隊slot數
    /// </summary>
    public byte trainmax;
    /// <summary>
    /// 起始道路數
    /// </summary>
    public ushort road;
    /// <summary>
    /// 主堡從次等級升級到本等級需要多久（秒）
    /// </summary>
    public byte clvup;
    /// <summary>
    /// 主堡等級從次等級到本等級升級需求全國聯盟勳章
    /// </summary>
    public int safemedal;
    /// <summary>
    /// 主堡等級從次等級到本等級升級需求之堡石
    /// </summary>
    public int clvupstone;
    /// <summary>
    /// 主堡等級從次等級到本等級升級需求時間（秒）
    /// </summary>
    public ushort clvtime;
    /// <summary>
    /// 食物存量上限
    /// </summary>
    public int foodmax;
    /// <summary>
    /// 堡石存量上限
    /// </summary>
    public int stonemax;
    /// <summary>
    /// 農場所得食物/小時
    /// </summary>
    public ushort foutput;
    /// <summary>
    /// 食物安全庫存
    /// </summary>
    public int foodcap;
    /// <summary>
    /// 農場保管食物％
    /// </summary>
    public byte farmystore;
    /// <summary>
    /// 礦坑所得堡石/小時
    /// </summary>
    public ushort soutput;
    /// <summary>
    /// 堡石安全庫存
    /// </summary>
    public int stonecap;
    /// <summary>
    /// 礦坑保管堡石%
    /// </summary>
    public byte sarmystore;
    /// <summary>
    /// 小型兵營最大軍隊數
    /// </summary>
    public byte smallcamp;
    /// <summary>
    /// 中型兵營最大軍隊數
    /// </summary>
    public byte midcamp;
    /// <summary>
    /// 大型兵營最大軍隊數
    /// </summary>
    public byte bigcamp;
    /// <summary>
    /// 小兵營訓練軍隊時間折減
    /// </summary>
    public ushort smallgold;
    /// <summary>
    /// 中兵營訓練軍隊時間折減
    /// </summary>
    public ushort midgold;
    /// <summary>
    /// 大兵營訓練軍隊時間折減
    /// </summary>
    public ushort biggold;
    /// <summary>
    /// 使用時的D5（藏寶閣）
    /// </summary>
    public ushort towergold;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        Lv = 0;
        dlvupfood = 0;
        dlvupstone = 0;
        dlvupcrystal = 0;
        dlvtime = 0;
        pvpfood = 0;
        trainslot = 0;
        trainmax = 0;
        road = 0;
        clvup = 0;
        safemedal = 0;
        clvupstone = 0;
        clvtime = 0;
        foodmax = 0;
        stonemax = 0;
        foutput = 0;
        foodcap = 0;
        farmystore = 0;
        soutput = 0;
        stonecap = 0;
        sarmystore = 0;
        smallcamp = 0;
        midcamp = 0;
        bigcamp = 0;
        smallgold = 0;
        midgold = 0;
        biggold = 0;
        towergold = 0;
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        Lv = stream.getByte();
        dlvupfood = stream.getInt();
        dlvupstone = stream.getInt();
        dlvupcrystal = stream.getByte();
        dlvtime = stream.getuShort();
        pvpfood = stream.getByte();
        trainslot = stream.getByte();
        trainmax = stream.getByte();
        road = stream.getuShort();
        // clvup is a single byte, so it holds at most 255, while clvtime further down is a ushort
        // with a 65535 ceiling.
        clvup = stream.getByte();
        safemedal = stream.getInt();
        clvupstone = stream.getInt();
        clvtime = stream.getuShort();
        foodmax = stream.getInt();
        stonemax = stream.getInt();
        foutput = stream.getuShort();
        foodcap = stream.getInt();
        farmystore = stream.getByte();
        soutput = stream.getuShort();
        stonecap = stream.getInt();
        sarmystore = stream.getByte();
        smallcamp = stream.getByte();
        midcamp = stream.getByte();
        bigcamp = stream.getByte();
        smallgold = stream.getuShort();
        midgold = stream.getuShort();
        biggold = stream.getuShort();
        towergold = stream.getuShort();
    }
}

/// <summary>
/// NPC等級資料
/// </summary>
public struct NpcLevelTableData : IDataDeserializer
{
    public ushort strengthFactor; //強度比例
    public byte score; //評分
    public byte dragonLv; //龍等級
    public int upgradeFood; //升級需求食糧
    public int upgradeMatel; //升級需求石材
    public int upgradeTime; //升級時間
    public int produceFood; //農場提供食糧
    public int produceMatel; //礦場提供石材
    public ushort traintime; //訓練時間加成％

    /// <summary>
    /// Reads one 27-byte level entry; NpcLevelData calls this repeatedly on the same stream, so the
    /// byte count must stay fixed.
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        strengthFactor = stream.getuShort();
        score = stream.getByte();
        dragonLv = stream.getByte();
        upgradeFood = stream.getInt();
        upgradeMatel = stream.getInt();
        upgradeTime = stream.getInt();
        produceFood = stream.getInt();
        produceMatel = stream.getInt();
        traintime = stream.getuShort();
    }
}

/// <summary>
/// NPC等級資料
/// </summary>
public struct NpcLevelData : IDataDeserializer
{
    public byte npcID; //NPC ID
    public NpcLevelTableData[] Level;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        npcID = 0;
        Level = new NpcLevelTableData[10];
        for (int i = 0; i < Level.Length; i++)
        {
            // dragonLv is not reset in this loop, but the fresh array from new already holds zero
            // for it.
            Level[i].strengthFactor = 0;
            Level[i].score = 0;
            Level[i].upgradeFood = 0;
            Level[i].upgradeMatel = 0;
            Level[i].upgradeTime = 0;
            Level[i].produceFood = 0;
            Level[i].produceMatel = 0;
            Level[i].traintime = 0;
        }
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        npcID = stream.getByte();
        // Ten level entries follow the one-byte NPC id, so a row is 1 + 10 × 27 = 271 bytes.
        if (Level == null || Level.Length != 10)
            Level = new NpcLevelTableData[10];
        for (int i = 0; i < Level.Length; i++)
        {
            // Level[i] is a struct array element, so Deserialize fills the element in place rather
            // than a copy.
            Level[i].Deserialize(stream);
        }
    }
}

/// <summary>
/// 征途資料
/// </summary>
public struct MissionData : IDataDeserializer
{

    /// <summary>
    /// 征途ID
    /// </summary>
    public byte ID;
    /// <summary>
    /// 區域ID
    /// </summary>
    public byte FieldID;
    /// <summary>
    /// 區域類型
    /// </summary>
    public byte FieldStyle;
    /// <summary>
    /// 本物件標題名稱
    /// </summary>
    public string MissionName;
    /// <summary>
    /// 本物件說明
    /// </summary>
    public string MissionInfo;
    /// <summary>
    /// 本物件在地圖上呈現時的X軸位置
    /// </summary>
    public int PosX;
    /// <summary>
    /// 本物件在地圖上呈現時的Y軸位置
    /// </summary>
    public int PosY;
    /// <summary>
    /// 前置ID
    /// </summary>
    public ushort PreID;
    /// <summary>
    /// 前置星級
    /// </summary>
    public byte PreRank;
    /// <summary>
    /// 圖片ID
    /// </summary>
    public byte PicName;
    /// <summary>
    /// 食糧獎勵基礎
    /// </summary>
    public int Food;
    /// <summary>
    /// 石料獎勵基礎
    /// </summary>
    public int Stone;
    /// <summary>
    /// 金幣獎勵基礎
    /// </summary>
    public int Money;
    /// <summary>
    /// 掉落物品ID
    /// </summary>
    public ushort DropID;
    /// <summary>
    /// 0=不顯示寶箱獎勵，1=顯示寶箱獎勵（討伐區選擇畫面使用）
    /// </summary>
    public byte Showbox;
    /// <summary>
    /// Boss等級
    /// </summary>
    public byte BossLv;
    /// <summary>
    /// 軍隊次數、軍種、軍隊等級1
    /// </summary>
    public MissionTroopLv[] TroopLv;
    /// <summary>
    /// 英雄道具ID
    /// </summary>
    public ushort GeneralItemID;
    /// <summary>
    /// 英雄等級
    /// </summary>
    public byte GeneralLv;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        FieldID = 0;
        FieldStyle = 0;
        MissionName = string.Empty;
        MissionInfo = string.Empty;
        PosX = 0;
        PosY = 0;
        PreID = 0;
        PreRank = 0;
        PicName = 0;
        Food = 0;
        Stone = 0;
        Money = 0;
        DropID = 0;
        Showbox = 0;
        BossLv = 0;
        // Init allocates 10 troop slots; Clear only zeroes them and throws if TroopLv is still
        // null.
        TroopLv = new MissionTroopLv[10];
        GeneralItemID = 0;
        GeneralLv = 0;
    }
    /// <summary>
    /// 清空資料
    /// </summary>
    public void Clear()
    {
        ID = 0;
        FieldID = 0;
        FieldStyle = 0;
        MissionName = string.Empty;
        MissionInfo = string.Empty;
        PosX = 0;
        PosY = 0;
        PreID = 0;
        PreRank = 0;
        PicName = 0;
        Food = 0;
        Stone = 0;
        Money = 0;
        DropID = 0;
        Showbox = 0;
        BossLv = 0;
        // Clear depends on Init or Deserialize having run first so that TroopLv is not null.
        for (int i = 0; i < TroopLv.Length; i++)
        {
            TroopLv[i].TroopID = 0;
            TroopLv[i].TroopLv = 0;
        }
        GeneralItemID = 0;
        GeneralLv = 0;
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getByte();
        FieldID = stream.getByte();
        FieldStyle = stream.getByte();
        // The mission name slot is only 8 bytes wide, then 30 for the info text.
        MissionName = GlobalFunction.Cutoutwhitespace(stream.getString(8));
        MissionInfo = GlobalFunction.Cutoutwhitespace(stream.getString(30));
        PosX = stream.getInt();
        PosY = stream.getInt();
        PreID = stream.getuShort();
        PreRank = stream.getByte();
        PicName = stream.getByte();
        Food = stream.getInt();
        Stone = stream.getInt();
        Money = stream.getInt();
        DropID = stream.getuShort();
        Showbox = stream.getByte();
        BossLv = stream.getByte();
        // Ten troop entries of two bytes each (id, level) are always read, so the block is 20
        // bytes even when fewer troops are used.
        if (TroopLv == null || TroopLv.Length != 10)
            TroopLv = new MissionTroopLv[10];
        for (int i = 0; i < TroopLv.Length; i++)
        {
            TroopLv[i].TroopID = stream.getByte();
            TroopLv[i].TroopLv = stream.getByte();
        }
        GeneralItemID = stream.getuShort();
        GeneralLv = stream.getByte();
    }
}

/// <summary>
/// 征途路線點資料
/// </summary>
public struct MissionPointData : IDataDeserializer
{
    /// <summary>
    /// 物件ID
    /// </summary>
    public ushort ID;
    /// <summary>
    /// 起點X位置
    /// </summary>
    public int StartPosX;
    /// <summary>
    /// 起點Y位置
    /// </summary>
    public int StartPosY;
    /// <summary>
    /// 起始切線X位置
    /// </summary>
    public int StartVecX;
    /// <summary>
    /// 起始切線Y位置
    /// </summary>
    public int StartVecY;
    /// <summary>
    /// 終點X位置
    /// </summary>
    public int EndPosX;
    /// <summary>
    /// 終點Y位置
    /// </summary>
    public int EndPosY;
    /// <summary>
    /// 終始切線X位置
    /// </summary>
    public int EndVecX;
    /// <summary>
    /// 終始切線Y位置
    /// </summary>
    public int EndVecY;
    /// <summary>
    /// 1=減慢鷹速 2=減慢龍速 4=虎主隨從必須列隊前進
    /// </summary>
    public byte PointDes;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        StartPosX = 0;
        StartPosY = 0;
        StartVecX = 0;
        StartVecY = 0;
        EndPosX = 0;
        EndPosY = 0;
        EndVecX = 0;
        EndVecY = 0;
        PointDes = 0;
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getuShort();
        StartPosX = stream.getInt();
        StartPosY = stream.getInt();
        StartVecX = stream.getInt();
        StartVecY = stream.getInt();
        EndPosX = stream.getInt();
        EndPosY = stream.getInt();
        EndVecX = stream.getInt();
        EndVecY = stream.getInt();
        // PointDes is a bit set: 1, 2 and 4 may be combined, so a value of 3 sets both of the
        // first two flags.
        PointDes = stream.getByte();
    }
}

/// <summary>
/// PVP地圖色塊伺服器資料
/// </summary>
public struct PVPMapItemData : IDataDeserializer
{
    /// <summary>
    /// 本身索引用且不重複，做為路徑編號使用
    /// </summary>
    public byte ID;
    /// <summary>
    /// 地圖區域ID
    /// </summary>
    public ushort mapFirst;
    /// <summary>
    /// 地圖區域ID上界
    /// </summary>
    public ushort mapLast;
    /// <summary>
    /// 目前衝突範圍，數值越大，需要檢查衝突的範圍就越窄
    /// </summary>
    public byte value;
    /// <summary>
    /// 代表，一般NPC城堡ID
    /// </summary>
    public ushort normalID;
    /// <summary>
    /// 不使用
    /// </summary>
    public ushort dragonID;
    /// <summary>
    /// 5級
    /// </summary>
    public byte DragonStyleFirst;
    /// <summary>
    /// 10級
    /// </summary>
    public byte DragonStyleLast;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        mapFirst = 0;
        mapLast = 0;
        value = 0;
        normalID = 0;
        dragonID = 0;
        DragonStyleFirst = 0;
        DragonStyleLast = 0;
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getByte();
        // mapFirst and mapLast bound a range of map region ids.
        mapFirst = stream.getuShort();
        mapLast = stream.getuShort();
        value = stream.getByte();
        normalID = stream.getuShort();
        dragonID = stream.getuShort();
        DragonStyleFirst = stream.getByte();
        DragonStyleLast = stream.getByte();
    }
}
/// <summary>
/// PVP地圖色塊伺服器座標
/// </summary>
public struct PVPMapData : IDataDeserializer
{
    /// <summary>
    /// 本身索引用且不重複，做為路徑編號使用
    /// </summary>
    public byte ID;
    /// <summary>
    /// 顏色
    /// </summary>
    public Color color;
    /// <summary>
    /// 地圖座標
    /// </summary>
    public PVPMapPoint[] point;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        color = Color.white;
        point = new PVPMapPoint[20];
        for (int i = 0; i < point.Length; i++)
        {
            point[i].X = 0;
            point[i].Y = 0;
        }
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getByte();
        // Four bytes are read into colour channels 0 to 3 (red, green, blue, alpha), each scaled
        // to 0..1, for example 128 becomes about 0.502.
        for (int i = 0; i < 4; i++)
            color[i] = stream.getByte() / 255f;
        // Twenty points of two ints each follow, 160 bytes, read whether or not all are used.
        if (point == null || point.Length != 20)
            point = new PVPMapPoint[20];
        for (int i = 0; i < point.Length; i++)
        {
            point[i].X = stream.getInt();
            point[i].Y = stream.getInt();
        }
    }
}
/// <summary>
/// PVP地圖色塊（龍王Boss）伺服器座標
/// </summary>
public struct PVPMapDragonStyle : IDataDeserializer
{
    /// <summary>
    /// 本身索引用且不重複，做為路徑編號使用
    /// </summary>
    public byte ID;
    /// <summary>
    /// 顏色
    /// </summary>
    public byte BossColorID;
    /// <summary>
    /// 地圖名稱
    /// </summary>
    public string Other_TextureName;
    public int Other_X;
    public int Other_Y;

    /// <summary>
    /// 地圖座標
    /// </summary>
    public PVPMapDragonStyleOneData[] DragonStyleData;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        // Init resets only the ID; the other fields keep earlier values until Deserialize
        // overwrites them.
        ID = 0;
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getByte();
        BossColorID = stream.getByte();
        // This uses TrimEnd instead of the GlobalFunction helpers, so only trailing whitespace is
        // removed.
        Other_TextureName = (stream.getString(30)).TrimEnd();
        Other_X = stream.getInt();
        Other_Y = stream.getInt();

        // A new array of 3 entries is made on every read, so references held from an earlier row
        // are not updated.
        DragonStyleData = new PVPMapDragonStyleOneData[3];
        for (int i = 0; i < DragonStyleData.Length; i++)
        {
            // Each of the 3 entries is 45 bytes: 1 id, two 4-byte coordinates, 1 count, 1 level, a
            // 30-byte name and 1 direction.
            DragonStyleData[i].Soldier_ID = stream.getByte();
            DragonStyleData[i].Soldier_X = stream.getInt();
            DragonStyleData[i].Soldier_Y = stream.getInt();
            DragonStyleData[i].Soldier_Num = stream.getByte();
            DragonStyleData[i].Soldier_LV = stream.getByte();
            DragonStyleData[i].Soldier_TextureName = (stream.getString(30)).TrimEnd();
            DragonStyleData[i].Soldier_DIR = stream.getByte();
        }
    }
}

/// <summary>
/// 聯盟征途資料
/// </summary>
public struct GuildMapData : IDataDeserializer
{
    /// <summary>
    /// 征途ID
    /// </summary>
    public byte ID;
    /// <summary>
    /// 區域ID
    /// </summary>
    public ushort FieldID;
    /// <summary>
    /// 本物件標題名稱
    /// </summary>
    public string MissionName;
    /// <summary>
    /// 本物件說明
    /// </summary>
    public string MissionInfo;
    /// <summary>
    /// 本物件在地圖上呈現時的X軸位置
    /// </summary>
    public int PosX;
    /// <summary>
    /// 本物件在地圖上呈現時的Y軸位置
    /// </summary>
    public int PosY;
    /// <summary>
    /// 前置ID
    /// </summary>
    public ushort PreID;
    /// <summary>
    /// 前置星級
    /// </summary>
    public byte PreRank;
    /// <summary>
    /// 食糧獎勵基礎
    /// </summary>
    public int Food;
    /// <summary>
    /// 石料獎勵基礎
    /// </summary>
    public int Stone;
    /// <summary>
    /// 金幣獎勵基礎
    /// </summary>
    public int Money;
    /// <summary>
    /// 掉落物品ID
    /// </summary>
    public ushort DropID;
    /// <summary>
    /// 對話的圖標名和電子郵件ID
    /// </summary>
    public TalkMailData[] TalkMail;
    /// <summary>
    /// 初始Boss攻擊力
    /// </summary>
    public ushort BossAtk;
    /// <summary>
    /// 初始Boss血量
    /// </summary>
    public ushort BossHp;
    /// <summary>
    /// 對戰軍隊等級
    /// </summary>
    public MissionTroopLv[] TroopLv;
    /// <summary>
    /// 建築每日提升攻擊益率(百分比)
    /// </summary>
    public byte BuildingAtk;
    /// <summary>
    /// 建築每日提升血量益率(百分比)
    /// </summary>
    public byte BuildingHp;
    /// <summary>
    /// 軍隊每日提升攻擊益率(百分比)
    /// </summary>
    public byte TroopAtk;
    /// <summary>
    /// 軍隊每日提升血量益率(百分比)
    /// </summary>
    public byte TroopHp;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        FieldID = 0;
        MissionName = string.Empty;
        MissionInfo = string.Empty;
        PosX = 0;
        PosY = 0;
        PreID = 0;
        PreRank = 0;
        Food = 0;
        Stone = 0;
        Money = 0;
        DropID = 0;
        // Init allocates TalkMail but not TroopLv, and Deserialize never reads TroopLv, so it
        // stays null unless set elsewhere.
        TalkMail = new TalkMailData[4];
        BossAtk = 0;
        BossHp = 0;
        BuildingAtk = 0;
        BuildingHp = 0;
        TroopAtk = 0;
        TroopHp = 0;
    }
    /// <summary>
    /// 清空資料
    /// </summary>
    public void Clear()
    {
        ID = 0;
        FieldID = 0;
        MissionName = string.Empty;
        MissionInfo = string.Empty;
        PosX = 0;
        PosY = 0;
        PreID = 0;
        PreRank = 0;
        Food = 0;
        Stone = 0;
        Money = 0;
        DropID = 0;
        // Clear throws if TalkMail is still null, so Init or Deserialize must run first.
        for (int i = 0; i < TalkMail.Length; i++)
        {
            TalkMail[i].Icon = string.Empty;
            TalkMail[i].MailID = 0;
        }
        BossAtk = 0;
        BossHp = 0;
        BuildingAtk = 0;
        BuildingHp = 0;
        TroopAtk = 0;
        TroopHp = 0;
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getByte();
        FieldID = stream.getuShort();
        MissionName = GlobalFunction.Cutoutwhitespace(stream.getString(8));
        MissionInfo = GlobalFunction.Cutoutwhitespace(stream.getString(30));
        PosX = stream.getInt();
        PosY = stream.getInt();
        PreID = stream.getuShort();
        PreRank = stream.getByte();
        Food = stream.getInt();
        Stone = stream.getInt();
        Money = stream.getInt();
        DropID = stream.getuShort();
        // Four talk entries of 32 bytes each (a 30-byte icon name and a 2-byte mail id) are read
        // in a fixed block.
        if (TalkMail == null || TalkMail.Length != 4)
            TalkMail = new TalkMailData[4];
        for (int i = 0; i < TalkMail.Length; i++)
        {
            TalkMail[i].Icon = GlobalFunction.Cutoutwhitespace(stream.getString(30));
            TalkMail[i].MailID = stream.getuShort();
        }
        BossAtk = stream.getuShort();
        BossHp = stream.getuShort();
        BuildingAtk = stream.getByte();
        BuildingHp = stream.getByte();
        TroopAtk = stream.getByte();
        TroopHp = stream.getByte();
    }
}

/// <summary>
/// 聯盟征途故事資料
/// </summary>
public struct GuildMapStory : IDataDeserializer
{
    /// <summary>
    /// 各關的ID
    /// </summary>
    public byte ID;
    /// <summary>
    /// 字體底圖的名稱
    /// </summary>
    public string FgIcon;
    /// <summary>
    /// 字體背景的名稱
    /// </summary>
    public string BgIcon;
    /// <summary>
    /// 關卡說明
    /// </summary>
    public string MissionInfo;
    /// <summary>
    /// 解鎖的關卡ID
    /// </summary>
    public ushort MailID;
    /// <summary>
    /// 若大於本物件在地圖上呈現時的X軸位置時會在地圖外
    /// </summary>
    public int StartPosX;
    /// <summary>
    /// 若大於本物件在地圖上呈現時的Y軸位置時會在地圖外
    /// </summary>
    public int StartPosY;
    /// <summary>
    /// 需求聯盟功勳點數
    /// </summary>
    public int RqPt;
    /// <summary>
    /// 標題顏色
    /// </summary>
    public Color TitleColor;
    /// <summary>
    /// 按鈕底色
    /// </summary>
    public Color BgColor;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        FgIcon = string.Empty;
        BgIcon = string.Empty;
        MissionInfo = string.Empty;
        MailID = 0;
        StartPosX = 0;
        StartPosY = 0;
        RqPt = 0;
        TitleColor = Color.white;
        BgColor = Color.white;
    }
    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getByte();
        FgIcon = GlobalFunction.Cutoutwhitespace(stream.getString(30));
        BgIcon = GlobalFunction.Cutoutwhitespace(stream.getString(30));
        MissionInfo = GlobalFunction.Cutoutwhitespace(stream.getString(30));
        MailID = stream.getuShort();
        StartPosX = stream.getInt();
        StartPosY = stream.getInt();
        RqPt = stream.getInt();
        // Colours in this row have only 3 bytes (RGB); alpha stays at 1 because the colour is
        // first set to white.
        TitleColor = Color.white;
        for (int i = 0; i < 3; i++)
            TitleColor[i] = stream.getByte() / 255f;
        BgColor = Color.white;
        for (int i = 0; i < 3; i++)
            BgColor[i] = stream.getByte() / 255f;
    }
}

/// <summary>
/// 科技點透版資料
/// </summary>
public struct TechnologyData : IDataDeserializer
{
    /// <summary>
    /// 點透版ID
    /// </summary>
    public ushort ID;
    /// <summary>
    /// 點透版位置(Position X)
    /// </summary>
    public int PosX;
    /// <summary>
    /// 點透版位置(Position Y)
    /// </summary>
    public int PosY;
    /// <summary>
    /// Rotation-Z
    /// </summary>
    public int RotZ;
    /// <summary>
    /// Scale-X
    /// </summary>
    public int ScaleX;
    /// <summary>
    /// 科技ID
    /// </summary>
    public byte TechID;
    /// <summary>
    /// 顯示箭頭
    /// </summary>
    public byte HasArrow;
    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        PosX = 0;
        PosY = 0;
        RotZ = 0;
        ScaleX = 0;
        TechID = 0;
        HasArrow = 0;
    }
    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getuShort();
        PosX = stream.getInt();
        PosY = stream.getInt();
        // Rotation and scale are stored as ints; any scaling to degrees or fractions is not done
        // here.
        RotZ = stream.getInt();
        ScaleX = stream.getInt();
        TechID = stream.getByte();
        HasArrow = stream.getByte();
    }
}

/// <summary>
/// 封測禮包
/// </summary>
public struct GiftData : IDataDeserializer
{
    /// <summary>
    /// 第幾日
    /// </summary>
    public byte Day;
    /// <summary>
    /// 道具ID
    /// </summary>
    public ushort ItemID;
    /// <summary>
    /// 道具個數
    /// </summary>
    public byte ItemAmount;
    /// <summary>
    /// 食物數量
    /// </summary>
    public byte Food;
    /// <summary>
    /// 石材數量
    /// </summary>
    public byte Stone;
    /// <summary>
    /// 金幣數量
    /// </summary>
    public int Money;
    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        Day = 0;
        ItemID = 0;
        ItemAmount = 0;
        Food = 0;
        Stone = 0;
        Money = 0;
    }
    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        Day = stream.getByte();
        ItemID = stream.getuShort();
        ItemAmount = stream.getByte();
        // Food and Stone are single bytes here, so each gift holds at most 255, while Money is a
        // full int.
        Food = stream.getByte();
        Stone = stream.getByte();
        Money = stream.getInt();
    }
}

/// <summary>
/// 加入聯盟的OO感嘆號圈的資料
/// </summary>
public struct MailData : IDataDeserializer
{
    /// <summary>
    /// 物件ID
    /// </summary>
    public ushort ID;
    public byte PicName;
    public string message;

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void Init()
    {
        ID = 0;
        PicName = 0;
        message = string.Empty;
    }
    /// <summary>
    /// 是否為NULL值
    /// </summary>
    public bool IsNullData()
    {
        // This treats a record as empty only when all three fields are at their defaults; it
        // throws if message is null, which can happen on a default struct never passed through
        // Init or Deserialize.
        if (ID == 0 && PicName == 0 && message.Equals(string.Empty))
            return true;

        return false;
    }

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getuShort();
        PicName = stream.getByte();
        // The message is stored untrimmed, so its padding stays and a padded empty slot does not
        // equal string.Empty in IsNullData.
        message = stream.getString(100);
    }
}

/// <summary>
/// 販賣商店產品數值檔
/// </summary>
public struct SaleProductData : IDataDeserializer
{
    /// <summary>
    /// 順序驅通
    /// </summary>
    public byte ID;
    /// <summary>
    /// 道具ID(ItemID)
    /// </summary>
    public ushort ItemID;
    /// <summary>
    /// 商品名稱
    /// </summary>
    public string Name;
    /// <summary>
    /// 道具數量
    /// </summary>
    public int Nums;
    /// <summary>
    /// 分頁號碼
    /// </summary>
    public byte TabNo;
    public byte TabName;
    /// <summary>
    /// 限制標記類型
    /// </summary>
    public byte LimitKind;
    /// <summary>
    /// 限制每人購買次數
    /// </summary>
    public byte LimitNums;
    /// <summary>
    /// 折扣前鑽石數量
    /// </summary>
    public int OriPrize;
    /// <summary>
    /// 特價開始時間
    /// </summary>
    public double StartTime;
    /// <summary>
    /// 特價結束時間
    /// </summary>
    public double EndTime;
    /// <summary>
    /// 商品訊息
    /// </summary>
    public byte MsgKind;
    /// <summary>
    /// 圖示
    /// </summary>
    public byte PicName;
    /// <summary>
    /// 付款類型
    /// </summary>
    public byte Kind;
    /// <summary>
    /// 紅寶石數量
    /// </summary>
    public int Ruby;
    public int Money;
    /// <summary>
    /// S7 PHP 可購買次數重置時間
    /// </summary>
    public ushort Cooldown;
    /// <summary>
    /// 金流UDID
    /// </summary>
    public string ProductID;
    /// <summary>
    /// 商品說明
    /// </summary>
    public string Explain;
    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        ID = stream.getByte();
        ItemID = stream.getuShort();
        Name = GlobalFunction.TirmTrailingSpace(stream.getString(20));
        Nums = stream.getInt();
        TabNo = stream.getByte();
        // TabName is a byte code, not text.
        TabName = stream.getByte();
        LimitKind = stream.getByte();
        LimitNums = stream.getByte();
        OriPrize = stream.getInt();
        // The sale window times are 8-byte doubles, like the event times in AwardData.
        StartTime = stream.getDouble();
        EndTime = stream.getDouble();
        MsgKind = stream.getByte();
        PicName = stream.getByte();
        Kind = stream.getByte();
        Ruby = stream.getInt();
        Money = stream.getInt();
        Cooldown = stream.getuShort();
        // The product id slot is 20 bytes and the explanation 120, the widest string in these
        // tables.
        ProductID = GlobalFunction.TirmTrailingSpace(stream.getString(20));
        Explain = GlobalFunction.TirmTrailingSpace(stream.getString(120));
    }
}

/// <summary>
/// A shop row prefixed by a 2-byte dynamic flag id; the rest of the row has exactly the
/// SaleProductData layout.
/// </summary>
public struct LimitSP_Data : IDataDeserializer
{
    /// <summary>
    /// 動態標籤驅動ID
    /// </summary>
    public ushort DynaFlagID;
    public SaleProductData RSaleProductData;

    /// <summary>
    /// 實現IDataDeserializer成員函數，從Table Service取回的資料存到實體
    /// </summary>
    public void Deserialize(streamCutter stream)
    {
        if (stream == null)
            return;

        DynaFlagID = stream.getuShort();
        // RSaleProductData is a struct field, so this fills it in place; the inner null check is
        // redundant after the one above.
        RSaleProductData.Deserialize(stream);
    }
}
