/*
 * Handles server replies for login, account setup, resource and event refreshes, and stage and PVP
 * battles, and sends two cmd 255 requests. Each RcvMsg_ handler reads fields from the
 * ByteArrayBuffer in a fixed order, so every read must match the server's layout or later fields
 * shift. Most handlers first read a result byte: 0 means success, and other values go to
 * NetFailResult with the command and sub numbers. Login runs as a chain: RcvMsg_001_001 stores the
 * id and token and sends 002_001, RcvMsg_002_001 stores the account and sends 002_002, and
 * RcvMsg_002_002 loads the city and sends follow-up requests. Handlers share state through
 * Main.SaveData, Main.SystemFile, Main.UIManager and the reused _msg buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LanmeLor.Memory;
using UnityEngine;

public partial class NetManage : MobileNetBase, IGameReStart
{

    #region ///// Cmd 255 Send  /////

    /// <summary>
    /// Builds the 255/17 request in the shared _msg buffer as the ushort index followed by the
    /// general's serialized bytes. The buffer is cleared first so bytes left from an earlier send
    /// are not included.
    /// </summary>
    public void SendMsg_255_017(ushort idx, RDBGeneralSpace general)
    {
        this._msg.Clear();
        _msg.WriteUShort(idx);
        general.Serialize(_msg);
        SendMessage(255, 17, _msg);
    }

    /// <summary>
    /// Sends the item id as an int, followed by the player's current count of that item squeezed
    /// into one byte by Int_To_Byte.
    /// </summary>
    public void SendMsg_255_101(int aItemID)
    {
        _msg.Clear();
        _msg.WriteInt(aItemID);
        _msg.WriteByte(GlobalFunction.Int_To_Byte(GlobalFunction.GetItemNums((ushort)aItemID)));
        SendMessage(255, 101, _msg);
    }

    #endregion///// Cmd 255 End   /////

    #region ///// Cmd 000 Rcv /////

    /// <summary>
    /// The body is not read, so any payload in this message is ignored.
    /// </summary>
    void RcvMsg_000_000(ByteArrayBuffer msg)//測試使用
    {
    }

    void RcvMsg_000_001(ByteArrayBuffer msg)//開閉伺服器在此觸發
    {
        // Only kind 1 has a branch, which shows a message box. Every other kind is read and
        // ignored.
        byte kind = msg.ReadByte();
        string str = string.Empty;
        switch (kind)
        {
            case 1://閉伺服器時
                str = "伺服器 維護中";
                GlobalFunction.MessageBox("訊息", str, false);
                break;

        }

    }

    void RcvMsg_000_002(ByteArrayBuffer msg)//斷線訊息
    {
        // Kind 5 sets PlayerID to 0 and calls Clear. Kind 9 shows a locked-account message box.
        // Every kind, handled or not, is written to the debug log.
        byte kind = msg.ReadByte();
        string str = string.Empty;
        switch (kind)
        {
            case 5://嘗試過度時
                this.PlayerID = 0;
                this.Clear();
                break;
            case 9:
                str = "帳號鎖定，無法登入";
                GlobalFunction.MessageBox("訊息", str, false);
                break;
        }
        AddDebugLog(string.Format("000_002 kind = {0}", kind));
    }

    void RcvMsg_000_003(ByteArrayBuffer msg)//龍 IAP 結算
    {
        // The kind byte decides the rest of the layout: 1 reads a product id, a kind byte and two
        // Delphi time doubles; 2 reads a product id and a kind byte; 3 reads tech-tree marks and
        // then a temporary flag.
        byte kind = msg.ReadByte();
        switch (kind)
        {
            #region ///// 玄龍IAP /////

            case 1://季卡
                int productID_Sid = msg.ReadInt();
                byte Kind_Sid = msg.ReadByte();
                // Both times arrive as Delphi date doubles and are converted by
                // EngineTools.DelphiToCSharpTime. The pay date comes before the due date on the
                // wire.
                Main.SaveData.MonthlyPass_PayDate = EngineTools.DelphiToCSharpTime(msg.ReadDouble());
                Main.SaveData.MonthlyPass_DueDate = EngineTools.DelphiToCSharpTime(msg.ReadDouble());
                // A kind byte of 0 clears the permanent flag for this product id, and any non-zero
                // value sets it.
                Main.SaveData.FlagS.SetFlag_Infinity(productID_Sid, Kind_Sid < 1 ? false : true);
                break;
            case 2://禮包
                int productID_Gift = msg.ReadInt();
                byte Kind_Gift = msg.ReadByte();
                Main.SaveData.FlagS.SetFlag_Infinity(productID_Gift, Kind_Gift < 1 ? false : true);
                // Only product 133 triggers a reload of the open store list. Other products update
                // the flag only.
                if (productID_Gift == 133)
                 {
                    if (Main.UIManager.UIOnlineStore != null)
                    {
                        // The scroll panel's position and clip range are saved before LoadProducts
                        // and written back after it, so the visible part of the list stays where
                        // it was after the reload.
                        Vector3 ListPositionRememder = Main.UIManager.UIOnlineStore.ListPanel.cachedTransform.localPosition;
                        Vector4 ListRangeRemember = Main.UIManager.UIOnlineStore.ListPanel.clipRange;
                        Main.UIManager.UIOnlineStore.LoadProducts();
                        Main.UIManager.UIOnlineStore.ListPanel.clipRange = ListRangeRemember;
                        Main.UIManager.UIOnlineStore.ListPanel.cachedTransform.localPosition = ListPositionRememder;
                    }
                }
                break;
            case 3:
                RNet_TechTreeMark data = new RNet_TechTreeMark();
                data.Deserialize(msg);
                // CopyTo writes into the existing save arrays starting at index 0, so each
                // destination must be at least as long as the received mark array.
                data.BuildMark.CopyTo(Main.SaveData.Tech_Tree.BuildMark, 0);
                data.TroopMark.CopyTo(Main.SaveData.Tech_Tree.TroopMark, 0);

                // The temporary flag follows the tech-tree data in the same message, so it must be
                // read after data.Deserialize.
                RDBFlagTmpType Data = new RDBFlagTmpType();
                Data.EvntID = msg.ReadUShort();
                Data.EvntStatus = msg.ReadInt();
                Main.SaveData.FlagS.SetFlag_Temporary(Data);
                // The confirmation text is taken from mail table entry 226, not from the message.
                GlobalFunction.MessageBox("訊息", Main.TableManager.GetMailData(226).message);
                break;


            #endregion///// 玄龍IAP /////
        }

        AddDebugLog(string.Format("000_003 kind = {0}", kind));
    }
    void RcvMsg_000_004(ByteArrayBuffer msg)
    {
        // No payload is read. The only reaction is to send 013_001.
        this.SendMsg_013_001();
    }
    #endregion///// Cmd 000 End   /////

    #region ///// Cmd 001 Rcv /////

    #region ///// sub 001 登入 /////

    /// <summary>
    /// Login reply. The current bind type and account are saved up front so that the finally block
    /// can put them back if the login is not confirmed.
    /// </summary>
    void RcvMsg_001_001(ByteArrayBuffer msg)
    {
        int playerTemp = 0;
        eLoginType eLoginRRemember = Main.SystemFile.CommunityBind;
        string accountRemember = Main.SystemFile.Account;

        int accout_id_temp = 0;
        byte result = 0;
        try
        {
            #region ///// ///// /////
            // The bind type byte comes before the result byte, so it is read even when the login
            // fails.
            byte BType = msg.ReadByte();
            result = msg.ReadByte();
            if (result == 0)//成功
            {
                // The bind type and player id are committed only on success. accout_id_temp copies
                // the id so that the finally block can tell whether an id was received.
                Main.SystemFile.CommunityBind = (eLoginType)BType;
                PlayerID = msg.ReadInt();
                Main.SaveData.UserID = PlayerID;
                accout_id_temp = PlayerID;

                // Wire order after the id is account string, token, protocol serial, then server
                // time.
                string temptAcc = msg.ReadStringByByte();
                Token = msg.ReadStringByByte();
                ProtoSerial = msg.ReadInt();
                ServerTime = msg.ReadDateTime();

                Main.SystemFile.Account = temptAcc;

                // For role-id logins the stored account becomes the player id as text, and the
                // switch-login account info is saved at once.
                if (Main.SystemFile.CommunityBind == eLoginType.LoginType_RoleID)
                {
                    Main.SystemFile.Account = PlayerID.ToString();
                    Main.SystemFile.SaveAccountInfoSwitchLogin();
                }

                // +++++ SW 服務器時間 (登入時才更新，只做為儲值説明時用途) +++++
                Main.SaveData.ServerTime = ServerTime;
                // +++++ SW 服務器時間 (登入時才更新，只做為儲值説明時用途) +++++

                //在此化活動

                Main.SwitchInfo.Deserialize(msg);
                // Event slots 1 through 25 are filled in order, and slot 0 is not touched.
                // RcvMsg_001_119 reads the same block.
                for (int i = 1; i < 26; i++)
                {
                    Main.Event_Info[i].Deserialize(msg);
                }

                Main.Announcement_Info.Deserialize(msg);
                Main.Rolling_Announcement_Info.Deserialize(msg);

                // This int is read after all other login fields, and the login counts as accepted
                // only if it equals 999999.
                playerTemp = msg.ReadInt();
                AddDebugLog(string.Format("[GameInfo]RcvMsg_001_001 playerid={0} token={1} ProtoSerial={2} ServerTime={3}", PlayerID, Token, ProtoSerial, ServerTime));

                // A zero id or a wrong check value sets result to 200 and returns. The finally
                // block then restores the saved account and reports 200 through NetFailResult(1,
                // 1, ...).
                if (accout_id_temp == 0 || playerTemp != 999999)
                {
                    result = 200;
                    return;
                }

                // If the game is already in the Main state, this is a relogin, so the game is
                // restarted before account data is requested.
                if (Main.GameStatus == EGameStatus.Main)//重新登入
                    Main.ReStartGame();


                // Continues the login chain. The account reply is handled by RcvMsg_002_001.
                SendMsg_002_001();
            }
            else
            {//失敗
                // On a server failure accout_id_temp stays 0, so the finally block also restores
                // the saved bind and account. Because result is not 200, NetFailResult runs only
                // once, here.
                NetFailResult(1, 1, result, msg);
            }
            #endregion
        }
        finally
        {
            // This also runs when a read throws inside the try. For example, if the id was read as
            // 5 but the reader failed before playerTemp was set, playerTemp is still 0, so the
            // saved bind and account are restored.
            if (accout_id_temp == 0 || playerTemp != 999999)
            {
                Main.SystemFile.CommunityBind = eLoginRRemember;
                Main.SystemFile.Account = accountRemember;

                if (result == 200)
                    NetFailResult(1, 1, result, msg);
            }
        }
    }

    // 送出訊息 001_002,玩家嘗試使用 Token 重新連上遊戲，或使用連線帳號資訊重新登入
    byte RcvMsg_001_002(ByteArrayBuffer msg)
    {
        // Token reconnect reply. The result byte is returned to the caller as well as handled
        // here.
        byte result = msg.ReadByte();
        if (result == 0)//成功
        {
            int acc_id = msg.ReadInt();
            // The new token and time are taken only if the returned id matches the current
            // PlayerID.
            if (this.PlayerID == acc_id)
            {
                this.Token = msg.ReadStringByByte();
                this.ServerTime = msg.ReadDateTime();
                AddDebugLog(string.Format("[GameInfo]RcvMsg_001_002 playerid={0} Newtoken={1} ServerTime={2}", this.PlayerID, this.Token, this.ServerTime));

                // +++++ SW 服務器時間 (登入時才更新，只做為儲值説明時用途) +++++
                Main.SaveData.ServerTime = ServerTime;
                // +++++ SW 服務器時間 (登入時才更新，只做為儲值説明時用途) +++++

                if (Main.GameStatus == EGameStatus.Main)//重新登入
                    Main.ReStartGame();
            }
            else
            {
                // On an id mismatch the token and time fields are left unread, and the shared
                // failure action runs instead.
                ActionOK_ForNetFailResult();
            }
        }
        else
        {//失敗
            NetFailResult(1, 2, result, msg);
        }
        return result;
    }

    //[IOS_IAP_0_0_0]
    void RcvMsg_001_020(ByteArrayBuffer msg)
    {
        RNetIapResult data;
        data = new RNetIapResult();

        // On success the whole IAP result is deserialized, but only NowGold is applied, replacing
        // SaveData.Gold.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            data.Deserialize(msg);
            Main.SaveData.Gold = data.NowGold;
        }
        else
        {//失敗
            NetFailResult(1, 20, result, msg);
        }
    }


    void RcvMsg_001_021(ByteArrayBuffer msg)
    {
        // The battle record is deserialized in full and passed to the mail store.
        RDBBattleRecord temparray = new RDBBattleRecord();
        temparray.Deserialize(msg);

        if (Main.SaveData.Mail.AddBattleRecord(temparray) != -1)
        {
        }
    }

    //Table 8 
    void RcvMsg_001_031(ByteArrayBuffer msg)
    {
        // All five fields are read before the switch, so the stream is consumed the same way
        // whatever the type.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            byte type = msg.ReadByte();
            UInt16 Bonud_idx = msg.ReadUShort();

            bool Bonud_flags = msg.ReadBool();
            string nameBac = msg.ReadStringByByte();
            eLoginType eLoginType = (eLoginType)msg.ReadByte();

            switch (type)
            {
                // Type 0 means the bind succeeded. The bind button is swapped for the invite
                // button, the bind type, community name and bonus flag are stored, and text entry
                // 0 is shown.
                case 0:
                    Main.UIManager.UIMailShop.Btn_Community.gameObject.SetActive(false);
                    Main.UIManager.UIMailShop.Btn_Invite.gameObject.SetActive(true);
                    Main.SystemFile.CommunityBind = eLoginType;
                    Main.SaveData.CommunityName = nameBac;
                    Main.SaveData.FlagS.SetFlag_Infinity(Bonud_idx, Bonud_flags);
                    GlobalFunction.MessageBox(null, CONSTSTRING.OPTION_BindFB[type]);
                    break;

                case 1:
                    string ErrorMsg = CONSTSTRING.OPTION_BindFB[type];
                    // Type 1 shows text entry 1 with a callback. The callback resets the bind to
                    // LoginType_Select and starts the SwitchAccount coroutine on Main.Instance.
                    GlobalFunction.MessageBox(null, ErrorMsg, delegate()
                    {
                        Main.SystemFile.CommunityBind = eLoginType.LoginType_Select;
                        Main.Instance.StartCoroutine(Main.Instance.SwitchAccount());
                        return;
                    }, null);
                    break;
                // Type 2 has no handling.
                case 2:

                    break;

            }
        }
        else
        {//失敗
            NetFailResult(1, 31, result, msg);
        }
    }
    //Table 8 
    void RcvMsg_001_032(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            // If the switch-login window is not open there is nothing to restart with, because the
            // account and code come from its input fields and not from the message.
            if (Main.UIManager.UISwitchLogin == null)
                return;
            Main.SwitchAccountRestartGame(Main.UIManager.UISwitchLogin.Input_Account.text, Main.UIManager.UISwitchLogin.Input_Code.text);
        }
        else
        {//失敗
            // Any non-zero result shows a fixed wrong-account-or-password box instead of going
            // through NetFailResult.
            GlobalFunction.MessageBox("訊息", "帳號或密碼錯誤");
        }
    }

    #endregion///// sub 001 登入 /////

    #region ///// sub 080 刷新 /////

    //刷新資源
    void RcvMsg_001_080(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            // The gold total is replaced, the main UI is refreshed, and the store's resource
            // display is reloaded if the store is open.
            int _gold = msg.ReadInt();
            Main.SaveData.Gold = _gold;

            GlobalFunction.ReFreshMainUI(false);

            if (Main.UIManager.UIOnlineStore != null)
            {
                Main.UIManager.UIOnlineStore.LoadPlayerResources();
            }
        }
        else
        {//失敗
            NetFailResult(1, 80, result, msg);
        }
    }

    //刷新資源
    void RcvMsg_001_081(ByteArrayBuffer msg)
    {
        // This answers the 001_081 request sent at the end of RcvMsg_002_002. Success needs no
        // action, so only failures are handled.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {

        }
        else
        {//失敗
            NetFailResult(1, 81, result, msg);
        }
    }
    //KAKAO 
    void RcvMsg_001_082(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();
        // Unlike most handlers, success here is 1. The handler then unregisters if KakaoManager is
        // logged in and otherwise quits the application. 2 shows an error box, and every other
        // value, including 0, goes to NetFailResult.
        if (result == (byte)1)
        {
            if (Main.KakaoManager.IsLoggedIn)
                KakaoManage.Instance.Kakao_Unregister();
            else
            {
                Application.Quit();
            }
        }
        else if (result == (byte)2)
        {
            GlobalFunction.MessageBox("Kakao", CONSTSTRING.KAKAO_DELETE_ROLE_MESSAGE_ERROR_1);
        }
        else
        {//失敗
            NetFailResult(1, 82, result, msg);
        }
    }
    //玩家聊天頻道 
    void RcvMsg_001_083(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            // The chat fields are read in wire order: kind, voice id, name, text, guild id and
            // name, VIP bytes, image, level, exp, mission points, extra, and finally CCN.
            UI_Chat.ChatKind kind = (UI_Chat.ChatKind)msg.ReadByte();
            int Voice_ID = msg.ReadInt();

            string playerName = msg.ReadStringByByte();
            string Msg = msg.ReadStringByUShort();

            int guildId = msg.ReadInt();
            string GuildName = msg.ReadStringByUShort();

            byte _vipType = msg.ReadByte();
            byte vipStage = msg.ReadByte();

            byte GeneralImage = msg.ReadByte();

            byte LV = msg.ReadByte();

            int Exp = msg.ReadInt();

            int MissionPot = msg.ReadInt();

            int Extra = msg.ReadInt();

            UInt16 CCN = msg.ReadUShort();
            // Every field is read first so the stream stays in step. The message reaches the chat
            // window only when its CCN equals the player's saved CCN.
            if (Main.SaveData.CCN == CCN)
                Main.UIManager.UIChat.AddChatMsg(kind, Voice_ID, playerName, Msg, guildId, GuildName, _vipType, vipStage, GeneralImage, LV, Exp, MissionPot, Extra, true);
        }
        else
        {//失敗
            NetFailResult(1, 83, result, msg);
        }
    }

    //刷新資源新型 鑽石
    void RcvMsg_001_102(ByteArrayBuffer msg)
    {

        // There is no result byte. The gold total is replaced and the diamond display is notified.
        int NewGold = msg.ReadInt();
        Main.SaveData.Gold = NewGold;
        Main.UIManager.NotifyDiamond();

        AddDebugLog(string.Format("[Info]RcvMsg_001_102 Gold:{0}", NewGold.ToString()));
    }

    //刷新道具新型
    void RcvMsg_001_103(ByteArrayBuffer msg)
    {
        //嘗試處理不屬高階戰力卷軸，但會照常處理，因為會先寫在 高階 if 式中

        ushort _itemId = msg.ReadUShort();
        // For item 20010, the item number is used as a permanent flag index and that flag is set
        // true.
        ushort _itemNum = msg.ReadUShort();
        if (_itemId == 20010)
        {
            Main.SaveData.FlagS.SetFlag_Infinity(_itemNum, true);
        }


        GlobalFunction.ReFreshMainUI(false);
        RNet_StruggleReward data;
        data = new RNet_StruggleReward();

        // The layout depends on table data. If the item's Parm1 is not 2, a one-entry reward (Kind
        // 1, ChestKind 4) is built from the id and count. If Parm1 is 2, the reward is read from
        // the rest of the message.
        if (Main.TableManager.GetItemData(_itemId).Parm1 != 2)//高級獎勵
        {
            data.TreasureNum = 1;
            RNet_Reward_Treasure[] tempTreasureS = new RNet_Reward_Treasure[data.TreasureNum];
            tempTreasureS[0].ID = _itemId;
            tempTreasureS[0].Num = _itemNum;
            tempTreasureS[0].Kind = 1;
            tempTreasureS[0].ChestKind = 4;
            data.TreasureS = tempTreasureS;
        }
        else
        {
            data.Deserialize(msg);
        }

        // The reward is applied to save data and then shown in a reward message box.
        Main.SaveData.GetStruggleReward(data, true);
        GlobalFunction.MessageBox(data.TreasureS, true, false, false, null);

        AddDebugLog(String.Format("[Info]RcvMsg_001_103 ItemID:{0}, ItemNum:{1}", _itemId, _itemNum));
    }

    //一併刷新開關.道具
    void RcvMsg_001_104(ByteArrayBuffer msg)
    {
        // Flag ids below 10000 are permanent and stored as bools, so any non-zero status is true.
        // Ids of 10000 and up are temporary and keep their status value, so id 10005 with status 3
        // becomes a temporary flag with status 3.
        byte numFlag = msg.ReadByte();
        for (int i = 0; i < numFlag; i++)
        {
            UInt16 evntid = msg.ReadUShort();
            byte evntStatus = msg.ReadByte();
            if (evntid < 10000)
            {
                Main.SaveData.FlagS.SetFlag_Infinity(evntid, Convert.ToBoolean(evntStatus));
            }
            else
            {
                RDBFlagTmpType data = new RDBFlagTmpType();
                data.EvntID = evntid;
                data.EvntStatus = evntStatus;
                Main.SaveData.FlagS.SetFlag_Temporary(data);
            }
        }



        // Each item entry is an id/count pair. Entries with id 0 are skipped after both values are
        // read, so the stream stays aligned.
        byte Num = msg.ReadByte();
        for (int i = 0; i < Num; i++)
        {
            ushort itemId = msg.ReadUShort();
            ushort itemNum = msg.ReadUShort();


            if (itemId == 0)
                continue;


            if (itemId != 0)
            {

                RNet_StruggleReward data;
                data = new RNet_StruggleReward();

                // When Parm1 is 2, the reward is deserialized inside the loop, so its bytes sit
                // between this pair and the next one.
                if (Main.TableManager.GetItemData(itemId).Parm1 != 2)//高級獎勵
                {
                    data.TreasureNum = 1;
                    RNet_Reward_Treasure[] tempTreasureS = new RNet_Reward_Treasure[data.TreasureNum];
                    tempTreasureS[0].ID = itemId;
                    tempTreasureS[0].Num = itemNum;
                    tempTreasureS[0].Kind = 1;
                    tempTreasureS[0].ChestKind = 4;
                    data.TreasureS = tempTreasureS;
                }
                else
                {
                    data.Deserialize(msg);
                }

                Main.SaveData.GetStruggleReward(data, true);
                GlobalFunction.MessageBox(data.TreasureS, true, false, false, null);
            }
        }




        // After all flags and items are applied, 013_010 is sent.
        SendMsg_013_010();
        AddDebugLog(String.Format("[Info]RcvMsg_001_104"));
    }

    #endregion///// sub 080 刷新 /////

    #region ///// sub 119 ~ 126 活動刷新 /////

    //活動刷新
    void RcvMsg_001_119(ByteArrayBuffer msg)
    {
        // The same 25-slot event block as in the login reply, starting at slot 1.
        for (int i = 1; i < 26; i++)
        {
            Main.Event_Info[i].Deserialize(msg);
        }
        AddDebugLog(String.Format("[Info]RcvMsg_001_119"));
    }

    //遊戲管理者修改玩家資源
    void RcvMsg_001_120(ByteArrayBuffer msg)
    {
        int Index = msg.ReadInt();//目前用來判斷那種貨幣的,0:石頭 1:糧食 2:金幣
        int Fixnum = msg.ReadInt();//修改後要計算的數量
        int Serialno = msg.ReadInt();//GM端配發的流水編號

        // The currency index, amount and serial number are passed on unchanged, and the main UI is
        // refreshed afterwards to show the change.
        GlobalFunction.GameMasterFixResource(Index, Fixnum, Serialno);
        GlobalFunction.ReFreshMainUI(false);

        AddDebugLog(String.Format("[Info]RcvMsg_001_120 Index:{0} Fixnum:{1} Serial{2}", Index, Fixnum, Serialno));
    }

    //遊戲公告刷新
    void RcvMsg_001_122(ByteArrayBuffer msg)
    {
        // The current announcement data is kept as the previous set before Deserialize overwrites
        // it. The show index is then reset, and the announcement is displayed right away only in
        // the Main state.
        Main.Announcement_Info.AnnouncementDataPre = Main.Announcement_Info.AnnouncementData;

        Main.Announcement_Info.Deserialize(msg);
        Main.Announcement_Info.ClearShowIndex();
        if (Main.GameStatus == EGameStatus.Main)
            Main.Announcement_Info.ShowMeeseage();

        AddDebugLog(String.Format("[Info]RcvMsg_001_122"));
    }

    //遊戲跑馬燈刷新
    void RcvMsg_001_123(ByteArrayBuffer msg)
    {
        // Only the stored rolling announcement data is replaced here. Nothing is shown directly.
        Main.Rolling_Announcement_Info.Deserialize(msg);

        AddDebugLog(String.Format("[Info]RcvMsg_001_123"));
    }

    //活動清理回傳I
    void RcvMsg_001_255(ByteArrayBuffer msg)
    {
        // No payload is read. The handler answers by sending 001_255.
        this.SendMsg_001_255();
    }

    #endregion///// sub 120 ~ 126 活動刷新 /////

    #endregion///// Cmd 001 End   /////

    #region ///// Cmd 002 Rcv /////

    #region ///// sub 001 登入 /////

    void RcvMsg_002_001(ByteArrayBuffer msg)
    {
        RNet_Account data;
        data = new RNet_Account();

        // On success, the account data is stored first. Then the GS and DB ids and names are saved
        // as strings in GlobalFunction, and the main-city request 002_002 is sent.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            data.Deserialize(msg);
            Main.SaveData.WriteAccountData(data);
            UInt16 GsID = msg.ReadUShort();
            GlobalFunction.GSID = GsID.ToString();
            GlobalFunction.DBID = msg.ReadUShort().ToString();
            GlobalFunction.GSName = msg.ReadStringByByte().ToString();
            GlobalFunction.DBName = msg.ReadStringByByte().ToString();
            SendMsg_002_002();
        }
        else
        {//失敗
            NetFailResult(2, 1, result, msg);
        }
    }

    /// <summary>
    /// 送出訊息 002_002 ,玩家要求主堡資訊
    /// </summary>
    void RcvMsg_002_002(ByteArrayBuffer msg)
    {
        // Main-city reply. This is the last step of the login chain.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            #region
            RNet_MainInfo data;
            data = new RNet_MainInfo();
            // data is initialised before Deserialize and passed by ref to WriteMainData.
            data.Init();
            data.Deserialize(msg);
            Main.SaveData.WriteMainData(ref data);
            // SystemFile's player id is taken from the id just written into SaveData.
            Main.SystemFile.PlayerID = Main.SaveData.PlayerID.ToString();
            int rtn = GlobalFunction.CheckCityIsLegal(Main.SaveData.Map);
            // A non-zero check code shows the code and returns early. That skips the achievement
            // rebuild, GameStart and every follow-up request, so the game does not start.
            if (rtn != 0)
            {
                GlobalFunction.MessageBox("玩家地圖資料錯誤", string.Format("錯誤代碼:{0}", rtn));
                return;
            }
            #region ///// 戰鬥通關排行榜活動紀錄 /////

            //登入時檢查玩家資料過舊
            if (!Main.SaveData.Beginer.Pass(1))
                Main.SaveData.PlayerName = String.Empty;

            #region ///// 成就任務 /////

            // k runs from 1 to count1 - 1, and each group has three tiers at rows (k - 1) * 3 + j.
            // For k = 2 the rows are 4, 5 and 6.
            int count1 = Main.TableManager.GetAchieveGroupCount;
            for (byte k = 1; k < count1; k++)
            {
                // Holds each tier's threshold. A 0 means the tier does not apply, and it is
                // skipped below.
                int[] idx = new int[3] { 0, 0, 0 };

                for (byte j = 1; j <= 3; j++)
                {
                    int clcIdx = (k - 1) * 3 + j;
                    AchieveData TableData = Main.TableManager.GetAchieveData((ushort)clcIdx);
                    // The progress flag for an achievement kind is the temporary flag with id Kind
                    // + 10000, so Kind 3 uses flag 10003.
                    int tempFlagidx = TableData.Kind + 10000;
                    int idxFlag = Main.SaveData.FlagS.FindFlagT_Idx(tempFlagidx);
                    RDBFlagTmpType TempFlag = new RDBFlagTmpType();

                    switch (TableData.Kind)
                    {
                        // Kind 12 is a level achievement. It counts only when the level equals the
                        // tier value exactly, and the status is then set to that tier value.
                        case 12:
                            if (Main.SaveData.Lv == TableData.AchievedValue)
                            {
                                idx[j - 1] = TableData.AchievedValue;
                                TempFlag.EvntStatus = TableData.AchievedValue;
                            }
                            break;
                        default:
                            // For other kinds, the tier applies only if its progress flag exists.
                            // The flag's status is then read into TempFlag, and the threshold
                            // becomes AchievedValue.
                            if (idxFlag > -1)
                            {
                                Main.SaveData.FlagS.GetFlag_Temporary(idxFlag, out TempFlag, false);
                                idx[j - 1] = TableData.AchievedValue;
                            }
                            break;
                    }

                    if (idx[j - 1] == 0)
                        continue;

                    // A tier is marked shown once its progress status reaches its threshold. For
                    // Kind 12 the status was set equal to the threshold, so a matching level
                    // always passes.
                    if (TempFlag.EvntStatus >= idx[j - 1])
                    {
                        Main.MainSceneManager.AddShowedData(clcIdx, Main.TableManager.GetAchieveData((ushort)clcIdx));
                    }
                }
            }
            #endregion//成就任務

            // When none of the temporary flags 20004, 20005 and 20006 exist, the TodayDragon
            // PlayerPrefs key is deleted.
            if (Main.SaveData.FlagS.FindFlagT_Idx(20004) == -1 &&
                Main.SaveData.FlagS.FindFlagT_Idx(20005) == -1 &&
                Main.SaveData.FlagS.FindFlagT_Idx(20006) == -1)
                PlayerPrefs.DeleteKey("TodayDragon");

            #endregion//活動紀錄

            // After the city data passes its check, this runs in order: set cash flow, send
            // 001_081, set GameStart, show the rolling announcement if the main UI exists, send
            // 021_002, and ask for guild data only when GuildID is non-zero.
            GlobalFunction.SetCashFlow();

            SendMsg_001_081();

            Main.SaveData.GameStart = true;

            if (Main.UIManager.UIMain != null)
                Main.UIManager.UIMain.Show_Rolling_Announcement_Right_Now();

            SendMsg_021_002();

            if (Main.SaveData.GuildID != 0)
                SendMsg_017_012(false, false);

            #endregion

        }
        else
        {//失敗
            NetFailResult(2, 2, result, msg);
        }
    }

    #endregion///// sub 001 登入 /////

    #region ///////////////// sub 003 關卡(戰鬥) /////////////////

    void RcvMsg_003_001(ByteArrayBuffer msg)//回傳戰鬥結果
    {
        // Stage battle result. Reads in order: mission, stars, win flag, troop quantities, reward,
        // a temporary flag, the troop-full flag, create times, current troops, bottle count,
        // general reward, and finally morale.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;

            byte mission_idx = msg.ReadByte();
            byte stars = msg.ReadByte();
            bool isWin = msg.ReadBool();

            RDBTroopS_Quant _quant = new RDBTroopS_Quant();
            _quant.Deserialize(msg);

            RNet_Reward data;
            data = new RNet_Reward();
            data.Deserialize(msg);

            //圖鑑
            //圖館資料
            RDBFlagTmpType dataFlag = new RDBFlagTmpType();
            dataFlag.EvntID = msg.ReadUShort();
            dataFlag.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(dataFlag);

            bool isBottomFull = msg.ReadBool();
            Main.SaveData.TroopS.IS_TroopOverMax = isBottomFull;

            byte creatTroopNum = msg.ReadByte();
            // Fills CreateRowInfo from index 0 for each received time, so that array must hold at
            // least creatTroopNum rows.
            for (int i = 0; i < creatTroopNum; i++)
            {
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
            }

            Main.SaveData.TroopS.DeserializeNowTroop(msg);

            // The received bottle count is kept in TempMagicBottomNum and also applied right away.
            // It is applied again once the reward is processed.
            TempMagicBottomNum = msg.ReadByte();
            Main.SaveData.MagicBottleNum = TempMagicBottomNum;

            //Send android analytics level achieving level.
            if (data.LV != Main.SaveData.Lv)
            {
                Dictionary<string, object> eventParameters = new Dictionary<string, object>();
                eventParameters.Add("fb_description", "Set mission mark cause player lv changed");
                if (FB.IsInitialized) { FB.AppEvents.LogEvent("Player Levels Achieved", data.LV, eventParameters); }
            }

            //STD_004-008 處理玩家武將的戰功

            RNet_GeneralReward generalReward = new RNet_GeneralReward();

            generalReward.Deserialize(msg);

            GlobalFunction.HaveRankDragon_By_Flags();

            #region ///// 打關卡的記錄 /////

            // These differences compare the new totals in data with the save values before
            // GetBattleRewardByTreasure updates them, so they must be computed first. For example,
            // new food 1200 against saved 1000 gives Food 200. Money is stored as old and new
            // values rather than a difference.
            RClinet_Reward clientReward;
            clientReward = new RClinet_Reward();
            clientReward.AddPoint = data.AddPoint - Main.SaveData.Points;
            clientReward.Food = data.Food - Main.SaveData.Food;
            clientReward.Stone = data.Stone - Main.SaveData.Stone;
            clientReward.NewMoney = data.Money;
            clientReward.OldMoney = Main.SaveData.Gold;
            clientReward.ItemID = data.ItemID;
            // The item gain is the new count minus the held count, converted to one byte by
            // Int_To_Byte.
            clientReward.ItemNum = GlobalFunction.Int_To_Byte(data.ItemNum - GlobalFunction.GetItemNums(data.ItemID));
            clientReward.OldLV = Main.SaveData.Lv;
            clientReward.NewLV = data.LV;
            clientReward.OldExp = Main.SaveData.Exp;
            clientReward.NewExp = data.Exp;
            clientReward.CopyTreasure(data.TreasureS);

            clientReward.res = Main.FightDataManager.CanGetResData;
            clientReward.general = generalReward.CalGetExp();

            // Sets each treasure's chest mark from its item Species: 8 is Equipment; 9, 12, 13, 14
            // and 17 are ItemHighLV; anything else is ItemLowLV.
            for (int i = 0; i < data.TreasureS.Length; i++)
            {

                // An id of 0 is marked None, and the Species chain below is skipped for it.
                if (data.TreasureS[i].ID == 0)
                    data.TreasureS[i].ChestKind = (byte)RNet_Reward_Treasure.ChestMark.None;

                else if (Main.TableManager.GetItemData(data.TreasureS[i].ID).Species == 8)
                    data.TreasureS[i].ChestKind = (byte)RNet_Reward_Treasure.ChestMark.Equipment;
                else if (Main.TableManager.GetItemData(data.TreasureS[i].ID).Species == 9)
                    data.TreasureS[i].ChestKind = (byte)RNet_Reward_Treasure.ChestMark.ItemHighLV;
                else if (Main.TableManager.GetItemData(data.TreasureS[i].ID).Species == 12)
                    data.TreasureS[i].ChestKind = (byte)RNet_Reward_Treasure.ChestMark.ItemHighLV;
                else if (Main.TableManager.GetItemData(data.TreasureS[i].ID).Species == 13)
                    data.TreasureS[i].ChestKind = (byte)RNet_Reward_Treasure.ChestMark.ItemHighLV;
                else if (Main.TableManager.GetItemData(data.TreasureS[i].ID).Species == 14)
                    data.TreasureS[i].ChestKind = (byte)RNet_Reward_Treasure.ChestMark.ItemHighLV;
                else if (Main.TableManager.GetItemData(data.TreasureS[i].ID).Species == 17)
                    data.TreasureS[i].ChestKind = (byte)RNet_Reward_Treasure.ChestMark.ItemHighLV;
                else
                    data.TreasureS[i].ChestKind = (byte)RNet_Reward_Treasure.ChestMark.ItemLowLV;
            }

            // Mission progress, star rank and the win count change only on a win. The best-result
            // step runs only for missions up to 5 when the food-produce beginner condition holds.
            if (isWin)
            {
                if (Main.BeginerManager.BeginerCheck(BeginerCondition.eSolveFoodProduce) && mission_idx <= 5)
                    Main.FightDataManager.MakeBestFightResult();

                Main.SaveData.SetMissionPassed(mission_idx);
                Main.SaveData.SetMissionRank(mission_idx, stars);
                Main.BeginerManager.AddBattleWinCount();
            }

            Main.SaveData.TroopS.Quant = _quant;

            // Copied again after the chest marks are set, so the battle count screen gets the
            // classified treasures.
            clientReward.CopyTreasure(data.TreasureS);
            Main.SaveData.GetBattleRewardByTreasure(data, false);

            // After the reward is applied, the bottle count is written again and
            // TempMagicBottomNum goes back to 255, which marks no pending value.
            if (TempMagicBottomNum != 255)
            {
                Main.SaveData.MagicBottleNum = TempMagicBottomNum;
                TempMagicBottomNum = 255;
            }

            Main.SaveData.GetGeneralReward(generalReward);
            // Morale and its time are the last fields of the message, read after the general
            // reward has been applied.
            Main.SaveData.GeneralBag.Morale = msg.ReadByte();
            Main.SaveData.GeneralBag.AddMoraleTime = msg.ReadDateTime();
            Main.FightDataManager.ShowBattleCount(clientReward);

            #region ///// 戰鬥統計 /////
            Hashtable dimensions = new Hashtable();
            dimensions.Add("cd3*", string.Format("關卡ID({0})", Main.TableManager.GetMissionData(mission_idx).MissionName));
            dimensions.Add("cd4*", string.Format("龍等級({0})", Main.SaveData.DrogenLv));
            dimensions.Add("cd6*", string.Format("玩家等級({0})", Main.SaveData.Lv));
            // Food and stone are logged only when positive. Diamonds are logged only when new
            // minus old money is positive.
            if (clientReward.Food > 0)
                GoogleAnalytics.instance.LogEvent("War", "取得糧食", "PVE取得", "關卡取得糧食", clientReward.Food, dimensions);
            if (clientReward.Stone > 0)
                GoogleAnalytics.instance.LogEvent("War", "取得礦物", "PVE取得", "關卡取得礦物", clientReward.Stone, dimensions);

            if (clientReward.NewMoney - clientReward.OldMoney > 0)
                GoogleAnalytics.instance.LogEvent("War", "取得鑽石", "PVE取得", "關卡取得鑽石", clientReward.NewMoney - clientReward.OldMoney, dimensions);

            if (isWin)
            {
                // The value logged is Score_Time divided by 20 twice, so a Score_Time of 8000 logs
                // 20.
                GoogleAnalytics.instance.LogEvent("War", "戰鬥次數", "進行主線", "關卡成功", UI_BattleCount.FightResult.Score_Time / 20 / 20, dimensions);
            }
            else
            {
                GoogleAnalytics.instance.LogEvent("War", "戰鬥次數", "進行主線", "關卡失敗", UI_BattleCount.FightResult.Score_Time / 20 / 20, dimensions);
            }
            #endregion///// 戰鬥統計 /////


            // Scans achievements from the last id down. The first Kind 12 entry whose value equals
            // the current level flags a new achievement and ends the scan.
            for (UInt16 j = (UInt16)Main.TableManager.GetAchieveCount; j > 0; j--)
            {
                AchieveData _achievedData = Main.TableManager.GetAchieveData(j);
                if (_achievedData.Kind != 12)
                    continue;

                if (Main.SaveData.Lv == Main.TableManager.GetAchieveData(j).AchievedValue)
                {
                    MainSceneManager.SetNewAchieveOpen(true);
                    break;
                }
            }

            #endregion///// 打關卡的記錄 /////
        }
        else
        {
            NetFailResult(3, 1, result, msg);
        }

    }

    void RcvMsg_003_002(ByteArrayBuffer msg)
    {
        // PVP opponent search reply. The PVP status is set to Normal before the data is read.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Normal;

            RNet_Pvpinfo RnetPvp;
            RnetPvp = new RNet_Pvpinfo();
            RnetPvp.clear();
            RnetPvp.Deserialize(msg);

            //圖鑑
            //圖館資料
            RDBFlagTmpType data = new RDBFlagTmpType();
            data.EvntID = msg.ReadUShort();
            data.EvntStatus = msg.ReadInt();
            Main.SaveData.FlagS.SetFlag_Temporary(data);


            // Food used is the saved food minus the server's new food, for example 500 - 450 = 50,
            // and it is logged only when positive.
            int usefood = Main.SaveData.Food - RnetPvp.NowFood;
            if (usefood > 0)
            {
                GoogleAnalytics.instance.LogEvent("War", "消耗糧食", "開啟PVP", "搜尋對手消耗糧食", usefood, null);
            }

            Main.UIManager.CloseGameUI(11);
            Main.FightDataManager.HasLoserSavior = msg.ReadBool();

            RDBLastAtkRP LastRP = new RDBLastAtkRP();
            LastRP.Deserialize(msg);
            // The last-attack data is kept only when its MapSeed is above 0. Otherwise the
            // previous LastRP stays.
            if (LastRP.MapSeed > 0)
                Main.SaveData.LastRP = LastRP;

            // 同盟被動技能 /////
            if (Main.SaveData.GuildID > 0)
            {
                // The ten guild passive slots are copied from the PVP info only when the player is
                // in a guild.
                for (byte i = 0; i < 10; i++)
                {
                    Main.SaveData.Set_CombatGuildPassive(i, RnetPvp.CombatGuildPassive[i]);
                }
            }

            byte GMprize = msg.ReadByte();

            // A GM prize byte from 137 to 146 inclusive opens a GM fight with that value, and food
            // is not updated. Any other value stores the new food and opens the PVP city.
            if (GMprize >= 137 && GMprize <= 146)
            {
                Main.FightDataManager.ViewCity(FightDataManage.Kind.GMfight, GMprize);
            }
            else
            {
                Main.SaveData.Food = RnetPvp.NowFood;
                Main.FightDataManager.ViewCity(FightDataManage.Kind.PVP, RnetPvp);
            }
        }
        else
        {
            NetFailResult(3, 2, result, msg);
        }
    }

    void RcvMsg_003_003(ByteArrayBuffer msg)
    {
        // PVP battle end. The status goes back to None, and EndBattle runs before the remaining
        // fields are read.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;

            byte Creator = msg.ReadByte();

            Main.FightDataManager.EndBattle();
            //圖鑑
            RDBFlagTmpType data = new RDBFlagTmpType();
            RDBFlagTmpType dataCity = new RDBFlagTmpType();
            // Two temporary flags follow, each a ushort id and an int status. Both are stored
            // after both have been read.
            data.EvntID = msg.ReadUShort();
            data.EvntStatus = msg.ReadInt();
            dataCity.EvntID = msg.ReadUShort();
            dataCity.EvntStatus = msg.ReadInt();

            Main.SaveData.FlagS.SetFlag_Temporary(data);
            Main.SaveData.FlagS.SetFlag_Temporary(dataCity);

            bool isTroopBottomFull = msg.ReadBool();
            Main.SaveData.TroopS.IS_TroopOverMax = isTroopBottomFull;

            byte creatTroopNum = msg.ReadByte();
            // Same create-time layout as in RcvMsg_003_001: one time per row, filled from index 0.
            for (int i = 0; i < creatTroopNum; i++)
            {
                Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
            }

        }
        else
        {
            NetFailResult(3, 3, result, msg);
        }
    }

    void RcvMsg_003_004(ByteArrayBuffer msg)
    {
        // Shorter search reply. After the PVP info there is no flag, last-attack, guild passive or
        // GM prize data, and food is always updated before the PVP city is opened.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Normal;

            RNet_Pvpinfo RnetPvp = new RNet_Pvpinfo();
            RnetPvp.clear();
            RnetPvp.Deserialize(msg);

            int usefood = Main.SaveData.Food - RnetPvp.NowFood;
            if (usefood > 0)
            {
                GoogleAnalytics.instance.LogEvent("War", "消耗糧食", "開啟PVP", "搜尋對手消耗糧食", usefood, null);
            }
            Main.SaveData.Food = RnetPvp.NowFood;
            Main.FightDataManager.ViewCity(FightDataManage.Kind.PVP, RnetPvp);
        }
        else
        {
            NetFailResult(3, 4, result, msg);
        }
    }

    void RcvMsg_003_005(ByteArrayBuffer msg)
    {
        // On success one byte is read from the message. On failure, code 3/5 goes to
        // NetFailResult.
        byte result = msg.ReadByte();
        if (result == (byte)0)
        {
            byte _itemid = msg.ReadByte();
        }
        else
        {
            NetFailResult(3, 5, result, msg);
        }
    }

    #endregion///////////////// sub 003 關卡(戰鬥)「結算」 /////////////////

    #endregion///// Cmd 002 End   /////
}
