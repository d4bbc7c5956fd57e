/*
 * Builds and sends the client's outgoing request packets, grouped by major command number:
 * tutorial flags, player, shop, messages, friends and village battles, chat, generals, guild,
 * coins, equipment, achievements, market, and group 255, which the code marks as used for loading
 * backups. Most senders follow one pattern. They clear the shared _msg buffer, write fields in the
 * exact order the server reads them, then call SendMessage(major, minor, _msg). Because write
 * order and field width are the wire format, reordering a write or changing WriteByte to WriteInt
 * changes what the server receives. Several senders also read or change game state through Main
 * (UI panels, SaveData, SceneManager) before or after sending. The guild-info request additionally
 * throttles itself and registers a reply callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
public partial class NetManage : MobileNetBase, IGameReStart
{
    #region 封包發送
    #region 9 引導
    // 設置引導標記
    public void SendMsg_009_001(RNet_BeginerMark Mark, ushort aFlagID, byte aValue)
    {
        // Mark is serialized first, so the flag ID and value bytes follow its fields in the
        // payload.
        _msg.Clear();
        Mark.Serialize(_msg);
        _msg.WriteUShort(aFlagID);
        _msg.WriteByte(aValue);
        SendMessage(9, 1, _msg);
    }
    /// <summary>
    /// Sends the same flag-ID and value pair as 009_001, but without a leading RNet_BeginerMark and
    /// under minor 2.
    /// </summary>
    public void SendMsg_009_002(ushort aFlagID, byte aValue)
    {
        _msg.Clear();
        _msg.WriteUShort(aFlagID);
        _msg.WriteByte(aValue);
        SendMessage(9, 2, _msg);
    }
    // 批次送出所有，剛登入設置引導結果
    public void SendMsg_009_003()
    {
        // Nothing is sent when the loading UI is gone or holds no collected flags, so any entries
        // stay in the collector for a later call.
        if (Main.UIManager.UILoading == null)
            return;

        if (Main.UIManager.UILoading.BeginerFlagCollector.Count <= 0)
            return;

        _msg.Clear();
        // Layout is one count byte, then for each flag a ushort ID and a 1 or 0 byte for its bool.
        // Example: {5:true, 9:false} writes 2, then 5,1 and 9,0. The count passes through
        // GlobalFunction.Int_To_Byte to fit the one-byte field.
        _msg.WriteByte((GlobalFunction.Int_To_Byte(Main.UIManager.UILoading.BeginerFlagCollector.Count)));

        foreach (var x in Main.UIManager.UILoading.BeginerFlagCollector)
        {
            _msg.WriteUShort(x.Key);
            if (x.Value)
                _msg.WriteByte(1);
            else
                _msg.WriteByte(0);
        }

        SendMessage(9, 3, _msg);
        // Cleared only after SendMessage, so each collected flag is reported once; a following
        // call finds a count of 0 and returns early.
        Main.UIManager.UILoading.BeginerFlagCollector.Clear();
    }
    // 調皮鬼管理隨機的標記是否出現
    public void SendMsg_009_004(ushort aFlagID)
    {
        // IDs 147 and 148 only set bLockBeginerFlag and return without sending anything. IDs 149
        // and 262 clear the lock and then fall through to send. Every other ID just sends. For
        // those four IDs UILoading is dereferenced directly, so it must exist.
        switch (aFlagID)
        {
            case 147:
            case 148:
                Main.UIManager.UILoading.bLockBeginerFlag = true;
                return;
            case 149:
            case 262:
                Main.UIManager.UILoading.bLockBeginerFlag = false;
                break;
        }

        _msg.Clear();
        _msg.WriteUShort(aFlagID);
        SendMessage(9, 4, _msg);
    }
    //強制服務器進行連線
    public void SendMsg_009_005()
    {
        // Empty payload: the command pair alone is the request.
        _msg.Clear();
        SendMessage(9, 5, _msg);
    }
    #endregion
    #region ID 10 玩家
    public void SendMsg_010_001(byte Kind)
    {
        // One byte, Kind, is the whole payload.
        _msg.Clear();
        _msg.WriteByte(Kind);
        SendMessage(10, 1, _msg);
    }
    /// <summary>
    /// 更新Cloud ID
    /// </summary>
    /// <param name="fb_id">對方 FaceBookID</param>
    public void SendMsg_010_002(ushort num, long[] fb_id)
    {
        // num, not fb_id.Length, sets both the written count and the loop bound. fb_id must hold
        // at least num entries or the indexing throws; entries past num are ignored. Each ID is
        // written as an 8-byte long.
        _msg.Clear();
        _msg.WriteUShort(num);
        for (int i = 0; i < num; i++) {
            _msg.WriteLong(fb_id[i]);
        }

        SendMessage(10, 2, _msg);
    }
    /// <summary>
    /// 檢查玩家名字沒有重複
    /// </summary>
    public void SendMsg_010_003()
    {
        _msg.Clear();
        SendMessage(10, 3, _msg);
    }
    /// <summary>
    /// 要求取得排名
    /// </summary>
    /// <param name="rankArea">0:Trojan 1:Trojan公會  2:啟程 3:啟程公會 4:RandBattle 5:ExpressWar排行榜 6:ExpressWar公會排行榜 7:Guild 問卷排行榜 8:免費鑽石 9:光榮戰役</param>
    public void SendMsg_010_004(byte rankArea)
    {
        _msg.Clear();
        _msg.WriteByte(rankArea);
        SendMessage(10, 4, _msg);
    }
    /// <summary>
    /// 送出分享的fb id
    /// </summary>
    public void SendMsg_010_005(ushort type, ushort num, long[] idAy)
    {
        // Same num-driven loop as 010_002, so idAy needs at least num entries; the two ushorts
        // precede the longs.
        _msg.Clear();
        _msg.WriteUShort(type);  // 分享型態  0:一般物品英雄、1.武勳、2.猜拳
        _msg.WriteUShort(num);   // 分享數量
        for (int i = 0; i < num; i++)
        {
            _msg.WriteLong(idAy[i]);
        }
        SendMessage(10, 5, _msg);
    }
    // 請求資料
    public void SendMsg_011_001(int PlayerID)
    {
        _msg.Clear();
        _msg.WriteInt(PlayerID);
        SendMessage(11, 1, _msg);
    }
    /// <summary>
    /// 刪除我的封鎖好友
    /// </summary>
    public void SendMsg_011_002(int PlayerID)
    {
        _msg.Clear();
        _msg.WriteInt(PlayerID);
        SendMessage(11, 2, _msg);
    }
    #endregion
    #region ID 12 商城
    public void SendMsg_012_001(byte id, int quantity, int price)
    {
        // The struct is filled and then serialized as a unit, so the byte layout follows
        // RNet_OnlineShop.Serialize rather than the parameter order of this method.
        RNet_OnlineShop vOnlineShop = default(RNet_OnlineShop);
        vOnlineShop.Item_id = id;
        vOnlineShop.quantity = quantity;
        vOnlineShop.price = price;
        _msg.Clear();
        vOnlineShop.Serialize(_msg);
        SendMessage(12, 1, _msg);
    }
    /// <summary>
    /// 發送優惠代碼
    /// </summary>
    /// <param name="couponCode"></param>
    public void SendMsg_012_002(string couponCode)
    {
        _msg.Clear();
        _msg.WriteStringByUShort(couponCode);
        SendMessage(12, 2, _msg);
    }
    #endregion
    #region ID 13 註冊
    /// <summary>
    /// 取得訊息索引
    /// </summary>
    public void SendMsg_013_001()
    {
        _msg.Clear();
        SendMessage(13, 1, _msg);
    }
    /// <summary>
    /// 設置訊息索引
    /// </summary>
    public void SendMsg_013_002(byte LastBattleIndex, byte LastRevengeIndex, byte LastMessageIndex, byte LastAllianceIndex)
    {
        _msg.Clear();
        // Four one-byte indexes in fixed order: battle, revenge, message, alliance.
        _msg.WriteByte(LastBattleIndex);
        _msg.WriteByte(LastRevengeIndex);
        _msg.WriteByte(LastMessageIndex);
        _msg.WriteByte(LastAllianceIndex);
        SendMessage(13, 2, _msg);
    }
    /// <summary>
    /// 取得若干序號的註冊訊息
    /// </summary>
    public void SendMsg_013_003(int iserialNo)
    {
        _msg.Clear();
        _msg.WriteInt(iserialNo);
        SendMessage(13, 3, _msg);
    }
    /// <summary>
    /// 送出自己的新手訊息
    /// </summary>
    public void SendMsg_013_004()
    {
        _msg.Clear();
        SendMessage(13, 4, _msg);
    }
    /// <summary>
    /// 自己要班的新手訊息
    /// </summary>
    public void SendMsg_013_005()
    {
        _msg.Clear();
        SendMessage(13, 5, _msg);
    }
    /// <summary>
    /// 要求最新戰報紀錄
    /// </summary>
    public void SendMsg_013_010()
    {
        _msg.Clear();
        SendMessage(13, 10, _msg);
    }
    /// <summary>
    /// 由RowID，要求特定戰報紀錄
    /// </summary>
    public void SendMsg_013_011(int[] RowIDAy)
    {
        _msg.Clear();
        // The count is the array length cast to ushort, followed by one int per RowID. An empty
        // array sends a count of 0 and no IDs.
        _msg.WriteUShort((ushort)RowIDAy.Length);
        for (int i = 0; i < RowIDAy.Length; i++)
        {
            _msg.WriteInt(RowIDAy[i]);
        }
        SendMessage(13, 11, _msg);
    }
    #endregion
    #region ID 14
    /// <summary>
    /// 取得好友畫面資料
    /// </summary>
    public void SendMsg_014_001()
    {
        _msg.Clear();
        SendMessage(14, 1, _msg);
    }
    /// <summary>
    /// 發送邀請碼
    /// </summary>
    /// <param name="vInvitationCode"></param>
    public void SendMsg_014_002(string vInvitationCode)
    {
        _msg.Clear();
        // Codes longer than 10 characters are dropped and no message is sent. _msg has already
        // been cleared at that point, so the buffer is simply left empty.
        if (vInvitationCode.Length > 10)
            return;
        _msg.WriteStringByByte(vInvitationCode);
        SendMessage(14, 2, _msg);
    }
    /// <summary>
    /// 攻村
    /// </summary>
    /// <param name="MemberID">對方ID</param>
    /// <param name="DFood">扣除對方原來的食物，零時</param>
    /// <param name="DStone">扣除對方原來的礦石，零時</param>
    public void SendMsg_014_003(int MemberID, int DFood, int DStone)
    {
        _msg.Clear();
        // Three ints in order: target member ID, then the food deduction, then the stone
        // deduction.
        _msg.WriteInt(MemberID);
        _msg.WriteInt(DFood);
        _msg.WriteInt(DStone);
        SendMessage(14, 3, _msg);
    }
    public void SendMsg_014_004(int WFood, int WStone)
    {
        _msg.Clear();
        // Two ints, food then stone, with no target ID, unlike 014_003.
        _msg.WriteInt(WFood);
        _msg.WriteInt(WStone);
        SendMessage(14, 4, _msg);
    }
    /// <summary>
    /// 守城要求(作廢)
    /// </summary>
    /// <param name="MemberID"></param>
    public void SendMsg_014_005(int MemberID)
    {
        _msg.Clear();
        _msg.WriteInt(MemberID);
        SendMessage(14, 5, _msg);
    }
    /// <summary>
    /// 離線募兵要求
    /// </summary>
    /// <param name="aDeferUserID">離線募兵對象</param>
    public void SendMsg_014_006(int aDeferUserID)
    {
        _msg.Clear();
        _msg.WriteInt(aDeferUserID);
        SendMessage(14, 6, _msg);
    }
    /// <summary>
    /// 取得戰鬥結果
    /// </summary>
    public void SendMsg_014_007()
    {
        _msg.Clear();
        SendMessage(14, 7, _msg);
    }
    /// <summary>
    /// 送出戰鬥結果
    /// </summary>
    public void SendMsg_014_008(int pvpid, RNet_FightResult fightresult)
    {
        // Wire order is attacker ID, the serialized fight result, then DefPoint. DefPoint is read
        // from the current map at send time, so Main.SceneManager.Map must be available when this
        // is called.
        _msg.Clear();
        _msg.WriteInt(pvpid);  // 送出主動攻擊的ID
        fightresult.Serialize(_msg);
        _msg.WriteInt(Main.SceneManager.Map.DefPoint); // 本因戰損
        SendMessage(14, 8, _msg);
    }
    public void SendMsg_014_014()
    {
        _msg.Clear();
        SendMessage(14, 14, _msg);
    }
    /// <summary>
    /// 要求資訊
    /// </summary>
    public void SendMsg_014_015(int MemberID)
    {
        _msg.Clear();
        _msg.WriteInt(MemberID);
        SendMessage(14, 15, _msg);
    }
    /// <summary>
    /// 要求酒館英雄
    /// </summary>
    /// <param name="kind">0:食物,1:礦石</param>
    public void SendMsg_014_016(byte kind)
    {
        _msg.Clear();
        // A single kind byte; per the doc comment, 0 is food and 1 is stone.
        _msg.WriteByte(kind);
        SendMessage(14, 16, _msg);
    }
    /// <summary>
    /// 選用酒館桌位
    /// </summary>
    /// <param name="selectIndex"></param>
    public void SendMsg_014_017(byte selectIndex)
    {
        _msg.Clear();
        _msg.WriteByte(selectIndex);
        SendMessage(14, 17, _msg);
    }
    /// <summary>
    /// 要求變身狀態
    /// </summary>
    public void SendMsg_014_018()
    {
        _msg.Clear();
        SendMessage(14, 18, _msg);

        // GameStatus switches to LightEffect immediately after the request is handed to
        // SendMessage, without waiting for any reply.
        Main.GameStatus = EGameStatus.LightEffect;
    }
    /// <summary>
    /// 要求交回玉璽
    /// </summary>
    public void SendMsg_014_019()
    {
        _msg.Clear();
        SendMessage(14, 19, _msg);
    }
    /// <summary>
    /// 要求交回玉璽
    /// </summary>
    /// <param name="aKind">0:當前狀態/1:返照之陣 /2:奇門遁甲</param>
    public void SendMsg_014_020(byte aKind)
    {
        _msg.Clear();
        // Writes a kind byte using the same 0 to 2 key as the doc comment; 014_022 repeats this
        // layout and adds kind 3.
        _msg.WriteByte(aKind);
        SendMessage(14, 20, _msg);
    }
    /// <summary>
    /// 要求進入光環狀態
    /// </summary>
    public void SendMsg_014_021()
    {
        _msg.Clear();
        SendMessage(14, 21, _msg);
    }
    /// <param name="aKind">0:當前狀態/1:返照之陣 /2:奇門遁甲/3:無敵之陣</param>
    public void SendMsg_014_022(byte aKind)
    {
        _msg.Clear();
        _msg.WriteByte(aKind);
        SendMessage(14, 22, _msg);
    }
    /// <summary>
    /// 要求解除防守要塞
    /// </summary>
    public void SendMsg_014_023()
    {
        _msg.Clear();
        SendMessage(14, 23, _msg);
    }
    /// <summary>
    /// 送邀請碼給其它人
    /// </summary>
    /// <param name="vInvitationCode">邀請碼</param>
    public void SendMsg_014_024(string vInvitationCode)
    {
        // The flag is set before the length check, so it becomes true even when the code is too
        // long and nothing is sent.
        bSend014_024 = true;
        _msg.Clear();
        if (vInvitationCode.Length > 10)
            return;
        _msg.WriteStringByByte(vInvitationCode);
        SendMessage(14, 24, _msg);
    }
    #endregion
    #region ID 15 聊天
    public void SendMsg_015_001(long[] ids)
    {
        // kind is fixed at 2, which the inline key maps to team chat. The next byte is the array
        // length converted through Int_To_Byte.
        byte kind = 2;

        _msg.Clear();
        _msg.WriteByte(kind);  //0: 世界, 1: 區域 , 2: 組隊, 3: 公會
        _msg.WriteByte(GlobalFunction.Int_To_Byte(ids.Length));

        SendMessage(15, 1, _msg);
    }
    public void SendMsg_015_002()
    {
        byte kind = 2;
        _msg.Clear();
        _msg.WriteByte(kind);  //0: 世界, 1: 區域 , 2: 組隊, 3: 公會
        SendMessage(15, 2, _msg);
    }
    /// <summary>
    /// 作業管理員在聊天室左下角的呼叫
    /// </summary>
    public void SendMsg_015_003()
    {
        byte kind = 2;
        _msg.Clear();
        _msg.WriteByte(kind);  //0: 世界, 1: 區域 , 2: 組隊, 3: 公會
        SendMessage(15, 3, _msg);
    }
    /// <summary>
    /// 要求封鎖他人
    /// </summary>
    /// <param name="ParmID">0:命名聊天室 , 1:自己的聊天訊息, 2其它人的聊天訊息</param>
    public void SendMsg_015_004(byte ParmID)
    {
        _msg.Clear();
        _msg.WriteByte(ParmID);
        SendMessage(15, 4, _msg);
    }
    /// <summary>
    /// 取得訊息
    /// </summary>
    /// <param name="playerID"></param>
    public void SendMsg_015_005(int playerID)
    {
        _msg.Clear();
        _msg.WriteInt(playerID);
        SendMessage(15, 5, _msg);
    }
    /// <summary>
    /// 加一個訊息
    /// </summary>
    /// <param name="playerID"></param>
    public void SendMsg_015_006(int playerID)
    {
        _msg.Clear();
        _msg.WriteInt(playerID);
        SendMessage(15, 6, _msg);
    }
    #endregion
    #region ID 16 主角
    public void SendMsg_016_001(byte times, byte Kind)
    {
        // Two bytes: the count of times, then the summon kind.
        _msg.Clear();
        _msg.WriteByte(times);
        _msg.WriteByte(Kind);  // 一般/奇門召喚
        SendMessage(16, 1, _msg);
    }
    /// <summary>
    /// 詢問指定英雄被自動添加的資訊
    /// </summary>
    public void SendMsg_016_002_001(byte CostKind, ushort aGeneralIdx)
    {
        _msg.Clear();
        // Sub-command byte 1 selects the query variant of the shared (16,2) message. The other
        // SendMsg_016_002_xxx methods put 2 to 8 in this same first byte.
        _msg.WriteByte(1);                  // 要求
        _msg.WriteByte(CostKind);           // 養成方式
        _msg.WriteUShort(aGeneralIdx);      // 武將ID

        byte vDamageCount = 0;              // 血量有減少的自動添加武將數

        // The first pass only counts. It walks UIGeneral.Materials, skips generals with
        // SkipAutoSelect, and stops after 5 non-skipped entries. Among those it counts how many
        // the bag still holds. Example: A (skipped), B (held), C (not held), D (held) gives GetCnt
        // 3 and vDamageCount 2.
        int GetCnt = 0;          // 要送出的武將數      
        RDBGeneralSpace iGeneral = new RDBGeneralSpace();
        for (int i = 0; i < Main.UIManager.UIGeneral.Materials.Count; i++)
        {
            if (GetCnt >= 5)
            {
                break;
            }
            // Materials holds indexes into GeneralBag.GeneralS, cast to int before the lookup.
            iGeneral = Main.SaveData.GeneralBag.GeneralS[(int)Main.UIManager.UIGeneral.Materials[i]];
            if (iGeneral.SkipAutoSelect)
                continue;

            // 新加入自動累計傷血訊息
            if (Main.SaveData.GeneralBag.HasGeneral(iGeneral.ServerIndex))
            {
                vDamageCount += 1;
            }
            GetCnt += 1;
        }
        // The second pass must repeat the same skip rule, 5-entry cap and HasGeneral test. That
        // keeps the number of IDs written equal to vDamageCount; changing one loop without the
        // other makes the count byte disagree with the list.
        GetCnt = 0;     // 重新初始化，在準備送出時的合計值

        _msg.WriteByte(vDamageCount);       // 受到傷血影響的武將數
        if ( vDamageCount > 0)
        {
            for (int i = 0; i < Main.UIManager.UIGeneral.Materials.Count; i++)
            {
                if (GetCnt >= 5)
                {
                    break;
                }
                iGeneral = Main.SaveData.GeneralBag.GeneralS[(int)Main.UIManager.UIGeneral.Materials[i]];
                if (iGeneral.SkipAutoSelect)
                    continue;

                // 新加入自動累計傷血訊息
                if (Main.SaveData.GeneralBag.HasGeneral(iGeneral.ServerIndex))
                {
                    // ServerIndex is narrowed to ushort for the wire.
                    ushort aidx = (ushort)iGeneral.ServerIndex;
                    _msg.WriteUShort(aidx);
                }
                GetCnt += 1;
            }
        }
        SendMessage(16, 2, _msg);
    }
    /// <summary>
    /// 武將養成試算
    /// </summary>
    /// <param name="kind">養成方式</param>
    /// <param name="materials">消耗武將，或者賣掉時0</param>
    public void SendMsg_016_002_002(byte kind, ushort index, ushort[] materials)
    {
        // An empty materials array returns before _msg is cleared, and nothing is sent.
        if (materials.Length == 0)
            return;

        _msg.Clear();
        // Layout: sub-command 2, kind, target ServerIndex, one count byte from materials.Length,
        // then each material's ServerIndex as a ushort.
        _msg.WriteByte(2);                  // 子命令, 2:養成試算
        _msg.WriteByte(kind);               // 養成方式, 0: 攻, 1: 防, 2: 生產量, 4:施放記錄
        _msg.WriteUShort(index);            // ServerIndex
        _msg.WriteByte((byte)materials.Length); // 消耗的武將數
        for ( int i=0; i<materials.Length; ++i )
        {
            _msg.WriteUShort(materials[i]);     // 消耗的ServerIndex
        }
        SendMessage(16, 2, _msg);
    }
    /// <summary>
    /// 武將出售試算
    /// </summary>
    public void SendMsg_016_002_003(ushort[] sell)
    {
        // Only 1 to 10 generals are accepted; any other count returns before _msg is cleared or
        // sent.
        if (sell.Length == 0)
            return;
        if (sell.Length > 10)   // 武將出售最多10
            return;

        _msg.Clear();
        _msg.WriteByte(3);                       // 子命令, 3:出售試算
        _msg.WriteByte((byte)sell.Length);       // 消耗的武將數
        for (int i = 0; i < sell.Length; ++i)
        {
            _msg.WriteUShort(sell[i]);       // 出售的ServerIndex
        }
        SendMessage(16, 2, _msg);
    }
    /// <summary>
    /// 武將屬性試算
    /// </summary>
    public void SendMsg_016_002_004(RDBGeneralSpace aGeneral)
    {
        _msg.Clear();
        _msg.WriteByte(4);                       // 子命令, 4:武將屬性試算
        // The index and the three plus values are read from the struct as it stands, so any trial
        // values must already be set on aGeneral before the call.
        _msg.WriteUShort((ushort)aGeneral.ServerIndex);
        _msg.WriteByte(aGeneral.HpPlus);
        _msg.WriteByte(aGeneral.HumanPlus);
        _msg.WriteByte(aGeneral.BuildingPlus);
        SendMessage(16, 2, _msg);
    }
    /// <summary>
    /// 陰陽雙生試算
    /// </summary>
    /// <param name="aGeneralIdx">武將Idx</param>
    public void SendMsg_016_002_005(ushort aGeneralIdx)
    {
        _msg.Clear();
        _msg.WriteByte(5);                       // 子命令, 5:陰陽雙生試算
        _msg.WriteUShort(aGeneralIdx);           // 武將Idx
        SendMessage(16, 2, _msg);
    }
    /// <summary>
    /// 傳承武技
    /// </summary>
    /// <param name="CostKind">養成方式</param>
    /// <param name="aFromIdx">武將Idx</param>
    public void SendMsg_016_002_006(byte CostKind, ushort aFromIdx, RDBGeneralSpace aToGeneral)
    {
        _msg.Clear();
        _msg.WriteByte(6);              // 子命令, 6:傳承武技
        _msg.WriteByte(CostKind);           // 養成方式, 0: 攻, 1: 防, 2: 生產量
        _msg.WriteUShort(aFromIdx);     // 武將Idx
        ushort vidx = (ushort)aToGeneral.ServerIndex;
        _msg.WriteUShort(vidx);          // 被傳承武將Idx
        // Writes one skill ID per LearnSkillBuffAy entry, stopping once SkillS.Length IDs are
        // written. Example: 6 learned entries and 4 skill slots write 4 IDs; 3 entries and 4 slots
        // write 3. No count byte precedes the IDs.
        int changecnt = 0;
        for (int i = 0; i < aToGeneral.LearnSkillBuffAy.Length; i++)
        {
            if (changecnt >= aToGeneral.SkillS.Length)
                break;
            _msg.WriteUShort(aToGeneral.LearnSkillBuffAy[i].SkillID);   // 被傳承武將技能Idx , 此送值時對應技能列表未進行調整，待Server送回
            changecnt += 1;
        }
        SendMessage(16, 2, _msg);
    }
    /// <summary>
    /// 克隆武將
    /// </summary>
    public void SendMsg_016_002_007(ushort aGeneralIdx)
    {
        // When Infinity flag 270 is set the request is skipped entirely.
        if (Main.SaveData.FlagS.GetFlag_Infinity(270))
            return;

        _msg.Clear();
        _msg.WriteByte(7);              // 子命令, 7:克隆武將
        _msg.WriteUShort(aGeneralIdx);     // 武將Idx
        SendMessage(16, 2, _msg);
    }
    /// <summary>
    /// 快速轉生
    /// </summary>
    /// <param name="aToGeneral"></param>
    public void SendMsg_016_002_008(RDBGeneralSpace aToGeneral)
    {
        // When Infinity flag 276 is set the request is skipped entirely.
        if (Main.SaveData.FlagS.GetFlag_Infinity(276))
            return;

        _msg.Clear();
        _msg.WriteByte(8);              // 子命令, 8:快速轉生
        ushort vidx = (ushort)aToGeneral.ServerIndex;
        _msg.WriteUShort(vidx);     // 施術目標武將ID
        SendMessage(16, 2, _msg);
    }
    /// <summary>
    /// 武將出售
    /// </summary>
    /// <param name="idx">武將ID</param>
    public void SendMsg_016_003(ushort[] idx)
    {
        // Writes each index back to back with no count prefix; an empty array sends an empty
        // payload.
        _msg.Clear();
        for (int i = 0; i < idx.Length; i++)
        {
            _msg.WriteUShort(idx[i]);
        }
        SendMessage(16, 3, _msg);
    }
    /// <summary>
    /// 配對功能 設定武將
    /// </summary>
    /// <param name="atkGeneral">配對武將</param>
    /// <param name="defGeneral">配對武將</param>
    public void SendMsg_016_003(ushort[] atkGeneral, ushort defGeneral)
    {
        // This overload shares command (16,3) with the sale overload above. It accepts at most 4
        // attack generals, writes them with no count, then writes the defender. More than 4
        // returns before clearing or sending.
        if (atkGeneral.Length > 4)
            return;

        _msg.Clear();
        for (int i = 0; i < atkGeneral.Length; i++)
        {
            _msg.WriteUShort(atkGeneral[i]);
        }
        _msg.WriteUShort(defGeneral);
        SendMessage(16, 3, _msg);
    }
    #region 加值的處理
    public void SendMsg_016_004(UI_MessageBox.BoostKind aKind, byte aVal = 0)
    {
        _msg.Clear();
        // AddGeneralBag writes sub-code 1 only. AddGeneralMorale writes 2 plus a repeat count,
        // where aVal 0 becomes 1 and aVal 3 stays 3. Any other kind writes nothing, and the
        // message still goes out with an empty payload.
        switch (aKind)
        {
            case UI_MessageBox.BoostKind.AddGeneralBag:
                _msg.WriteByte(1);  // 擴充武將囊
                break;
            case UI_MessageBox.BoostKind.AddGeneralMorale:
                _msg.WriteByte(2);  // 啟發武將
                if (aVal <= 0)
                {
                    _msg.WriteByte(1); // 補1次
                }
                else
                {
                    _msg.WriteByte(aVal); // 補自訂次數
                }
                break;
        }
        SendMessage(16, 4, _msg);
    }
    #endregion
    #endregion
    #region ID 17 公會
    public void SendMsg_017_001(RNet_CreateGuild createGuild, byte aKindUse = 0)
    {
        // Food, Stone and Gold are deducted locally by the costs held on UIGuildInfo, and the main
        // resource display is refreshed, all before the request is sent. The UI therefore shows
        // the spend without waiting for the server.
        Main.SaveData.Food = Main.SaveData.Food - Main.UIManager.UIGuildInfo.mFood;
        Main.SaveData.Stone = Main.SaveData.Stone - Main.UIManager.UIGuildInfo.mStone;
        Main.SaveData.Gold = Main.SaveData.Gold - Main.UIManager.UIGuildInfo.mGold;
        GlobalFunction.ReFreshMainUI_Resource(false);
        _msg.Clear();
        createGuild.Serialize(_msg);
        _msg.WriteByte(aKindUse);   // 結案: 沒有用的欄位
        SendMessage(17, 1, _msg);
    }
    public void SendMsg_017_002(string guildName)
    {
        // Trimming first means surrounding whitespace is never part of the sent name.
        guildName = guildName.Trim();
        _msg.Clear();
        _msg.WriteStringByByte(guildName);
        SendMessage(17, 2, _msg);
    }
    public void SendMsg_017_003(string keyWord)
    {
        _msg.Clear();
        _msg.WriteStringByByte(keyWord);
        SendMessage(17, 3, _msg);
    }
    public void SendMsg_017_004(int oldGuildId, int newGuildId)
    {
        // Two ints: the old guild ID first, then the new one.
        _msg.Clear();
        _msg.WriteInt(oldGuildId);
        _msg.WriteInt(newGuildId);
        SendMessage(17, 4, _msg);
    }
    public void SendMsg_017_005(string bulletin)
    {
        _msg.Clear();
        _msg.WriteStringByUShort(bulletin);
        SendMessage(17, 5, _msg);
    }
    public void SendMsg_017_006()
    {
        _msg.Clear();
        SendMessage(17, 6, _msg);
    }
    public void SendMsg_017_007(int memberid)
    {
        _msg.Clear();
        _msg.WriteInt(memberid);
        SendMessage(17, 7, _msg);
    }
    public void SendMsg_017_008(byte kind, int memberID)
    {
        _msg.Clear();
        // The kind byte precedes the member ID.
        _msg.WriteByte(kind);
        _msg.WriteInt(memberID);
        SendMessage(17, 8, _msg);
    }
    public void SendMsg_017_009(string introduction)
    {
        _msg.Clear();
        _msg.WriteStringByUShort(introduction);
        SendMessage(17, 9, _msg);
    }
    public void SendMsg_017_010(ushort startNo)
    {
        _msg.Clear();
        _msg.WriteUShort(startNo);
        SendMessage(17, 10, _msg);
    }
    /// <summary>
    /// 傳送公會訊息
    /// </summary>
    /// <param name="guildMessage"></param>
    public void SendMsg_017_011(string guildMessage)
    {
        string vguildMessage = guildMessage;
        // Messages over 40 characters keep only their first 40, because Remove(40) drops index 40
        // onward. A 55-character message sends characters 0 to 39.
        if (guildMessage.Length > 40)
        {
            vguildMessage = vguildMessage.Remove(40);
        }
        _msg.Clear();
        _msg.WriteStringByUShort(vguildMessage);
        SendMessage(17, 11, _msg);
    }

    // 要求公會資料
    // 被呼叫的地方有很多個    
    public void SendMsg_017_012(bool RefreshUI = true, bool isOpenUI = false)
    {
        // Throttled to one send per second using Time.fixedTime. Example: a call at 10.0 stores
        // 11.0. A call at 10.5 sees 11.0 > 10.5, hands isOpenUI straight to Act_RecMsg_017_012 as
        // if no reply came, and sends nothing. A call at 11.0 goes through.
        float vNow = Time.fixedTime;
        // 如果要求量過載，就將要求回傳到UI公會界面，當作沒回應處理才不會閃
        if (this.LastTime_17_12 > vNow)
        {
            Main.UIManager.UIGuildInfo.Act_RecMsg_017_012(isOpenUI);
            return;
        }
        this.LastTime_17_12 = vNow + 1.0f;          // 1秒只能過一次

        // With RefreshUI, a (17,19) request goes out first when Infinity flag 263 is clear and
        // GuildID is non-zero. That call clears and reuses _msg, which works because the (17,12)
        // payload is built only afterwards, at the end.
        if (RefreshUI)
        {

            // 在ActionAfterRcv收到後更新UI，有推棧避免二包也來搶礦
            if (!Main.SaveData.FlagS.GetFlag_Infinity(263))
                if (Main.SaveData.GuildID != 0) // 只有在有公會的情況下
                    SendMsg_017_019();                      // 請求變更貢獻的紀錄

            // Registers the reply handler. A non-null object is cast to RNet_GuildInfo and passed
            // to the guild UI; null is reported through Act_RcvResult_155. With isOpenUI, any
            // pending UI_GuildInfo.AfterOpen runs once and is then cleared in either case. Without
            // RefreshUI, no handler is set here.
            GlobalFunction.SetMsgAction(17, 12);
            ActionAfterRcv = new delegateEvent((obj) =>
            {
                if (obj != null)
                {
                    // 有傳回資料逕行更新
                    var iData = (RNet_GuildInfo)obj;
                    if (Main.UIManager.UIGuildInfo != null)
                    {
                        Main.UIManager.UIGuildInfo.Act_RecMsg_017_012(iData);
                    }
                }
                else
                {
                    // 當伺服器沒有回應時告知
                    if (Main.UIManager.UIGuildInfo != null)
                    {
                        Main.UIManager.UIGuildInfo.Act_RcvResult_155();
                    }
                }

                // 無論有接到沒有，執行延後執行堆棧處理
                if ( isOpenUI)
                {
                    if (UI_GuildInfo.AfterOpen != null)
                    {
                        UI_GuildInfo.AfterOpen();
                    }
                    UI_GuildInfo.AfterOpen = null;  // 存檔後置
                }

            }
            );
        }
        // The (17,12) request itself carries no fields.
        _msg.Clear();
        SendMessage(17, 12, _msg);
    }
    /// <summary>
    /// 請求訓練所的饋贈禮物
    /// </summary>
    /// <param name="targetID"></param>
    public void SendMsg_017_013(int targetID)
    {
        _msg.Clear();
        _msg.WriteInt(targetID);
        // Routed through SendMsg_AfterCheckTrainning rather than calling SendMessage directly.
        SendMsg_AfterCheckTrainning(17, 13, _msg);
    }
    /// <summary>
    /// 挑戰公會要求目標
    /// </summary>
    /// <param name="NextIndex"></param>
    public void SendMsg_017_014(int NextIndex)
    {
        _msg.Clear();
        _msg.WriteInt(NextIndex);
        SendMessage(17, 14, _msg);
    }
    public void SendMsg_017_015(int RoleID, int GuildID)
    {
        _msg.Clear();
        _msg.WriteInt(RoleID);
        _msg.WriteInt(GuildID);
        SendMessage(17, 15, _msg);
    }
    public void SendMsg_017_016(int GuildID, byte SortType)
    {
        _msg.Clear();
        // The guild ID int precedes the sort-type byte.
        _msg.WriteInt(GuildID);
        _msg.WriteByte(SortType);
        SendMessage(17, 16, _msg);
    }
    // 要解散公會
    public void SendMsg_017_017()
    {
        _msg.Clear();
        SendMessage(17, 17, _msg);
    }
    /// <summary>
    /// 要求使用公會技能
    /// </summary>
    /// <param name="vSkillID"></param>
    /// <param name="vTimes"></param>
    public void SendMsg_017_018(ushort vSkillID, int vTimes = 1)
    {
        _msg.Clear();
        // The ushort skill ID is widened and written as a 4-byte int, followed by the times count,
        // which defaults to 1.
        _msg.WriteInt(vSkillID);
        _msg.WriteInt(vTimes);
        SendMessage(17, 18, _msg);
    }

    public void SendMsg_017_019()
    {
        _msg.Clear();
        SendMessage(17, 19, _msg);
    }

    /// <summary> 我要更多時間 </summary>
    /// <param name="vAddTimes">1: 看廣告加30秒; 2:花費星星</param>
    /// <param name="vConsumeType"> 1:星星不足, 0:第一次</param>
    public void SendMsg_017_030(int vAddTimes, int vConsumeType=0)
    {
        // IsBusy acts as a guard: while it is true this method returns without sending. The method
        // sets it true and never clears it itself.
        if (Main.UIManager.UIGuildInfo.IsBusy)
            return;

        Main.UIManager.UIGuildInfo.IsBusy = true;
        _msg.Clear();
        _msg.WriteInt(vAddTimes);
        _msg.WriteInt(vConsumeType);
        
        SendMessage(17, 30, _msg);
    }

    /// <summary> 展示公會戰戰報(準備放進 Save 方便所有人都可以看) </summary>
    public void SendMsg_017_031()
    {
        _msg.Clear();
        SendMessage(17, 31, _msg);
    }
    /// <summary> 獲得公會戰戰報 </summary>
    public void SendMsg_017_032()
    {
        _msg.Clear();
        SendMessage(17, 32, _msg);
    }

    /// <summary> 要求看 NormalReplay </summary>
    public void SendMsg_017_033(rGuildBattleDataSerial ReplaySerial)
    {
        _msg.Clear();
        // The payload is only the serialized replay serial.
        ReplaySerial.Serialize(_msg);
        SendMessage(17, 33, _msg);
    }

    public void SendMsg_017_034()
    {
        _msg.Clear();
        SendMessage(17, 34, _msg);
    }

    /// <summary> 要求展示打開寶箱 </summary>
    public void SendMsg_017_035(byte Kind, byte TreasureID)
    {
        _msg.Clear();
        // Kind byte first, then the treasure ID byte.
        _msg.WriteByte(Kind);
        _msg.WriteByte(TreasureID);
        SendMessage(17, 35, _msg);
    }

    #endregion
    #region ID 18 引導
    //////////////////////////////////////////////////////////////////////////////////
    // 村戰引導
    public void SendMsg_018_001()
    {
        _msg.Clear();
        SendMessage(18, 1, _msg);
    }

    public void SendMsg_018_010(byte aKind)
    {
        _msg.Clear();
        _msg.WriteByte(aKind);
        SendMessage(18, 10, _msg);
    }

    public void SendMsg_018_002(byte vType)
    {
        _msg.Clear();
        _msg.WriteByte(vType);
        SendMessage(18, 2, _msg);
    }
    #endregion
    #region ID 19 硬幣
    public void SendMsg_019_001()
    {
        _msg.Clear();
        SendMessage(19, 1, _msg);
    }
    public void SendMsg_019_002(byte CoinID)
    {
        // Valid coin IDs are 1 to 10; 0 or anything above 10 shows an error box and sends nothing.
        if (CoinID == 0 || CoinID > 10)
        {
            GlobalFunction.MessageBox("英雄硬幣", "錯誤", () => { });
            return;
        }
        _msg.Clear();
        _msg.WriteByte(CoinID);
        SendMessage(19, 2, _msg);
    }
    public void SendMsg_019_003(byte vTarID, UI_CoinPrefab[] vSourceAy)
    {
        if (vTarID == 0 || vTarID > 10)
        {
            GlobalFunction.MessageBox("英雄硬幣", "錯誤", () => { });
            return;
        }
        // An empty source list returns silently once the target ID has passed its check.
        if (vSourceAy.Length == 0)
            return;
        _msg.Clear();
        _msg.WriteByte(vTarID);
        // Layout: target byte, count byte, then one hero ID per source coin.
        _msg.WriteByte((byte)vSourceAy.Length);
        for (int i = 0; i < vSourceAy.Length; i++)
        {
            // Each source coin is sent as a hero ID from the table: CopperID when IsCopper is set,
            // otherwise SilverID.
            HeroData vDB = Main.TableManager.GetHeroData(vSourceAy[i].HeroId);
            ushort vTarHeroID = (vSourceAy[i].IsCopper) ? vDB.CopperID : vDB.SilverID;
            _msg.WriteUShort(vTarHeroID);
        }
        SendMessage(19, 3, _msg);
    }
    public void SendMsg_019_004(byte vDefID)
    {
        // Same 1 to 10 range and error box as the other coin senders.
        if (vDefID == 0 || vDefID > 10)
        {
            GlobalFunction.MessageBox("英雄硬幣", "錯誤", () => { });
            return;
        }
        _msg.Clear();
        _msg.WriteByte(vDefID);
        SendMessage(19, 4, _msg);
    }
    #endregion
    #region ID 20 裝備
    public void SendMsg_020_001()
    {
        _msg.Clear();
        // _msg is cleared even when nothing is sent. A missing equipment UI or an empty ChgEqitDic
        // means no request.
        if (Main.UIManager.UIEquipment == null)
        {
            return;
        }
        if (Main.UIManager.UIEquipment.ChgEqitDic.Count <= 0)
            return;

        // Layout: a byte count, then for each entry the value byte before the ushort key, which is
        // the reverse of the dictionary's key/value order.
        _msg.WriteByte((byte)Main.UIManager.UIEquipment.ChgEqitDic.Count);
        foreach (var x in Main.UIManager.UIEquipment.ChgEqitDic)
        {
            _msg.WriteByte(x.Value);
            _msg.WriteUShort(x.Key);
        }

        SendMessage(20, 1, _msg);
        // Cleared after sending, so each pending equipment change goes out once.
        Main.UIManager.UIEquipment.ChgEqitDic.Clear();
    }
    public void SendMsg_020_002(byte WorkType, ushort MergeDataIdx, byte aKindUse)
    {////////////   裝備寶石相關  //////////////////////////
        //0 : 移除寶石
        //1 : 裝設寶石
        //2 : 升級裝備
        //3 : 升級寶石
        //4 : 貼紙相關
        //255 : 檢查結果
        _msg.Clear();
        // WorkType picks the operation from the list above; MergeDataIdx and aKindUse follow in
        // that order.
        _msg.WriteByte(WorkType);
        _msg.WriteUShort(MergeDataIdx);
        _msg.WriteByte(aKindUse);
        SendMessage(20, 2, _msg);
    }
    public void SendMsg_020_003(ushort ItemID)
    {///////////   裝備開箱  /////////////
        _msg.Clear();
        _msg.WriteUShort(ItemID);
        SendMessage(20, 3, _msg);
    }
    #endregion
    #region ID 21 ?人(多玩用)
    public void SendMsg_021_001(ushort ChannelNums)
    {
        _msg.Clear();
        // A single ushort is the whole payload.
        _msg.WriteUShort(ChannelNums);
        SendMessage(21, 1, _msg);
    }

    public void SendMsg_021_002()
    {
        _msg.Clear();
        // Sends the local user's own ID from SaveData rather than a parameter.
        _msg.WriteInt(Main.SaveData.UserID);
        SendMessage(21, 2, _msg);
    }
    #endregion
    #region ID 22 其他所有指令
    public void SendMsg_022_001(ushort ID)
    {
        _msg.Clear();
        _msg.WriteUShort(ID);   //    測試指令　傳其標號就好
        SendMessage(22, 1, _msg);
    }
    // Main
    public void SendMsg_022_002()
    {
        _msg.Clear();
        SendMessage(22, 2, _msg);
    }
    // Infini
    public void SendMsg_022_004(byte Kind)
    {
        _msg.Clear();
        // Only Kind 1 appends the serialized Main.Event_Info[15]; every other kind sends the kind
        // byte alone.
        _msg.WriteByte(Kind);

        // 神裝如有修改，回送時則給的參數
        if (Kind == 1)
        {
            Main.Event_Info[15].Serialize(_msg);
        }
        
        SendMessage(22, 4, _msg);
    }
    // Event
    public void SendMsg_022_005()
    {
        _msg.Clear();
        SendMessage(22, 5, _msg);
    }

    //////////////////////////////////////////////////////////////////////////
    // 營區
    /// <summary>
    /// 要求禁地進行佈隊
    /// </summary>
    /// <param name="array">部隊</param>
    public void SendMsg_022_003(RDBTrojanBattleArray array)
    {
        _msg.Clear();
        // The payload is exactly what RDBTrojanBattleArray.Serialize writes.
        array.Serialize(_msg);
        SendMessage(22, 3, _msg);
    }
    #endregion
    #region 30 光榮戰役
    public void SendMsg_030_001()
    {
        _msg.Clear();
        SendMessage(30, 1, _msg);
    }
    public void SendMsg_030_002(byte index, byte dlv)
    {
        _msg.Clear();
        // Two bytes: index, then dlv.
        _msg.WriteByte(index);
        _msg.WriteByte(dlv);
        SendMessage(30, 2, _msg);
	}
	public void SendMsg_030_003(int pvpid, RNet_FightResult fightresult, RNet_Replay replay)
	{
		// Same layout as 014_008, with the replay serialized between the fight result and
		// DefPoint.
		_msg.Clear();
		_msg.WriteInt(pvpid);  // 送出主動攻擊的ID
		fightresult.Serialize(_msg);
		replay.Serialize(_msg);
		_msg.WriteInt(Main.SceneManager.Map.DefPoint); // 本因戰損
		SendMessage(30, 3, _msg);
		// Google Evnet
		int troopcount = 0;
		foreach (RNet_DecTroop unit in fightresult.TotalDecTroopS)
		{
			troopcount += unit.Num;
		}
		if (fightresult.Win)
			GoogleAnalytics.instance.LogEvent("War", "消耗兵力", "進行活動", "光榮戰役成功", troopcount, null);
		else
			GoogleAnalytics.instance.LogEvent("War", "消耗兵力", "進行活動", "光榮戰役失敗", troopcount, null);
	}
    // 要求購買所有英雄硬幣道具
    public void SendMsg_030_004()
    {
        _msg.Clear();
        SendMessage(30, 4, _msg);
    }
    public void SendMsg_030_005()
    {
        _msg.Clear();
        SendMessage(30, 5, _msg);
    }
    #endregion
    #region 35 成就
    public void SendMsg_035_001(ushort AchievementIdx)
    {
        _msg.Clear();
        // The achievement index as a ushort is the whole payload.
        _msg.WriteUShort(AchievementIdx);
        SendMessage(35, 1, _msg);
    }
    public void SendMsg_035_002(byte kind)
    {
        _msg.Clear();
        _msg.WriteByte(kind);

        SendMessage(35, 2, _msg);
    }
    #endregion
    #region 45 市集
    /// <summary>
    /// 找尋市集
    /// </summary>
    /// <param name="MarketNum"></param>
    public void SendMsg_045_001(byte MarketNum)
    {
        _msg.Clear();
        _msg.WriteByte(MarketNum);
        SendMessage(45, 1, _msg);
    }
    public void SendMsg_045_002(int index)
    {
    }
    #endregion
    #region ID 255
    // 載入備份用
    public void SendMsg_255_001(ref RDBRoleSave save)
    {
        _msg.Clear();
        // The whole role save is serialized into the payload.
        save.Serialize(_msg);
        SendMessage(255, 1, _msg);
    }
    public void SendMsg_255_002(byte ResourceKind, int Number)
    {
        _msg.Clear();
        // Resource kind byte, then the amount as an int; 255_011 uses the same layout under minor
        // 11.
        _msg.WriteByte(ResourceKind);
        _msg.WriteInt(Number);
        SendMessage(255, 2, _msg);
    }
    public void SendMsg_255_003(byte TroopID, byte Number)
    {
        _msg.Clear();
        // Two bytes: troop ID, then number.
        _msg.WriteByte(TroopID);
        _msg.WriteByte(Number);
        SendMessage(255, 3, _msg);
    }
    public void SendMsg_255_004(byte Mission, bool IsPass)
    {
        _msg.Clear();
        _msg.WriteByte(Mission);
        // Mission byte, then the pass result written with WriteBool.
        _msg.WriteBool(IsPass);
        SendMessage(255, 4, _msg);
    }
    public void SendMsg_255_005(bool IsPass)
    {
        _msg.Clear();
        _msg.WriteBool(IsPass);
        SendMessage(255, 5, _msg);
    }
    public void SendMsg_255_006(int playerid)
    {
        _msg.Clear();
        _msg.WriteInt(playerid);
        SendMessage(255, 6, _msg);
    }
    public void SendMsg_255_007(byte UnitID, byte Number)
    {
        _msg.Clear();
        _msg.WriteByte(UnitID);
        _msg.WriteByte(Number);
        SendMessage(255, 7, _msg);
    }
    public void SendMsg_255_008(ushort MarkID, byte Set_Value)
    {
        _msg.Clear();
        // Mark ID as ushort, then a one-byte value; 255_009 uses the same key followed by an int.
        _msg.WriteUShort(MarkID);
        _msg.WriteByte(Set_Value);
        SendMessage(255, 8, _msg);
    }
    public void SendMsg_255_009(ushort MarkID, int Number)
    {
        _msg.Clear();
        _msg.WriteUShort(MarkID);
        _msg.WriteInt(Number);
        SendMessage(255, 9, _msg);
    }
    public void SendMsg_255_010()
    {
        _msg.Clear();
        SendMessage(255, 10, _msg);
    }
    public void SendMsg_255_011(byte ResourceKind, int Number)
    {
        _msg.Clear();
        _msg.WriteByte(ResourceKind);
        _msg.WriteInt(Number);
        SendMessage(255, 11, _msg);
    }
    public void SendMsg_255_012(int UID, byte battlerecord_index, byte type)
    {
        _msg.Clear();
        // Layout: user ID int, then the battle-record index byte and the type byte.
        _msg.WriteInt(UID);
        _msg.WriteByte(battlerecord_index);
        _msg.WriteByte(type);
        SendMessage(255, 12, _msg);
    }
    public void SendMsg_255_013()
    {
        _msg.Clear();
        SendMessage(255, 13, _msg);
    }
    public void SendMsg_255_014(int itemID, int itemQuantity)
    {
        _msg.Clear();
        // Two ints: item ID, then quantity.
        _msg.WriteInt(itemID);
        _msg.WriteInt(itemQuantity);
        SendMessage(255, 14, _msg);
    }
    public void SendMsg_255_015(int HeroID, byte HeroLv, ushort HeroExp)
    {
        _msg.Clear();
        // Layout: hero ID as int, level as byte, experience as ushort.
        _msg.WriteInt(HeroID);
        _msg.WriteByte(HeroLv);
        _msg.WriteUShort(HeroExp);
        SendMessage(255, 15, _msg);
    }

    public void SendMsg_255_016(int food, int stone)
    {
        _msg.Clear();
        // Two ints: food, then stone.
        _msg.WriteInt(food);
        _msg.WriteInt(stone);
        SendMessage(255, 16, _msg);
    }
    #endregion
    #endregion
}
