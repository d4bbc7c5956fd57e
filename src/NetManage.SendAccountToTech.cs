/*
 * Builds and sends the client's outgoing request packets and handles failures during the login
 * stage. Each SendMsg method clears the shared _msg buffer, writes its fields in a fixed order
 * that the server must read back in the same order, and passes the buffer to SendMessage with a
 * main and sub command number. Some requests go through SendMsg_AfterCheckTrainning, which either
 * sends at once or hands the send to SetAfterCheckTrainningEvent as a callback. The login flow
 * runs AccountAuth or PlayerIDAuth, which stamp the send time. The Rcv and NetFailResult methods
 * then pass replies on to the result handlers, reconnect or restart the game.
 */
using System;
using System.Collections;
using LanmeLor.Memory;

using UnityEngine;


public partial class NetManage : MobileNetBase, IGameReStart
{
    /// <summary>
    /// 進入遊戲之流程失敗
    /// </summary>
    private void NetFailResult_001_001(byte _res, LanmeLor.Memory.ByteArrayBuffer msg)
    {
        // Picks the reaction from the error byte sent with a failed reply to command 1/1. Some
        // cases read further fields from msg, so their reads must match the order the server wrote
        // them in.
        switch (_res)
        {
            case 13:
                GlobalFunction.MessageBox("登入錯誤", "請您確認目前版本是否正確,並稍後再嘗試", false);
                break;
            case 14:
                // Case 14 carries the version the server wants as a byte-prefixed string, and it
                // is only logged next to Main.ClientVer. The dialog's callback opens the feedback
                // shop page.
                string cVer = msg.ReadStringByByte();
                AddDebugLog("Client version is " + Main.ClientVer + ".  Need to update to version " + cVer);
                GlobalFunction.MessageBox("登入錯誤", "請下載最新的巨龍守護者遊戲版本.", Main.WebviewManage.OpenFeedBackShop, 0);
                break;
            case 17:
                GlobalFunction.MessageBox("登入錯誤", "此遊戲服務目前不支援你所在的國家或地區", ReStartConnect, 0);
                break;
            case 18:
                GlobalFunction.MessageBox("訊息", "請更新遊戲版本", true);
                break;
            case 119:
                // The wait end is computed as the server-sent time plus 10 minutes 30 seconds,
                // minus the current server time. Example: sent 12:00:00, server now 12:04:00, end
                // 12:10:30, so the dialog shows 6分30秒. Only the Minutes and Seconds parts of the
                // TimeSpan are shown, so any whole hours are dropped.
                DateTime cNowT = msg.ReadDouble().DelphiToCSharpTime();
                // TroopID is read only to move past that field so that cPlayerName is read from
                // the right offset; the value is not used.
                int TroopID = msg.ReadInt();
                string cPlayerName = msg.ReadStringByByte();
                cNowT = cNowT.AddMinutes(10);
                cNowT = cNowT.AddSeconds(30);

                TimeSpan cT = cNowT.Subtract(GlobalFunction.ServerDateTime);
                string cDebugLog = string.Format("[Error]RcvMsg_{0}_{1} ErrorCode:{2}", 1, 1, _res);
                AddDebugLog(cDebugLog);
                GlobalFunction.MessageBox("訊息", string.Format("你正在被玩家 {0} 觀看或攻擊中, 請稍後{1}分{2}秒", cPlayerName,cT.Minutes,cT.Seconds), ReStartConnect, 0);
                break;
            case 132:
                GlobalFunction.MessageBox("登入錯誤", "因異常行為導致帳號被鎖定，請聯絡服務商", false);
                break;
            case 200:
                // Case 200 does not show an error. It shows the waiting UI, places the connecting
                // panel at local position (0, 0, -10) and reconnects at once, without asking the
                // player.
                ShowUI_WaitConnect();

                Main.UIManager.UIConnecting.transform.localPosition = new Vector3(0, 0, -10);
                ReStartConnect();

                break;
            default:
                // Unknown codes are logged with the command pair 1/1. The raw code is shown to the
                // player, and confirming the dialog reconnects.
                string cDebugLog2 = string.Format("[Error]RcvMsg_{0}_{1} ErrorCode:{2}", 1, 1, _res);
                AddDebugLog(cDebugLog2);
                GlobalFunction.MessageBox("訊息", string.Format("登入錯誤，錯誤代碼:{0}", _res), ReStartConnect, 0);
                break;
        }
    }

    /// <summary>
    /// 玩家驗證失敗Player Authenticate
    /// </summary>
    /// <param name="msg"> 1 = loginType
    ///                    2 = playerID
    ///                    3 = Token </param>
    private void NetFailResult_001_002(byte _res, LanmeLor.Memory.ByteArrayBuffer msg)
    {
        //msg = loginType  , playerID , Token
        string cDebugLog = string.Format("[Error]RcvMsg_{0}_{1} ErrorCode:{2}", 1, 2, _res);
        // Command 1/2 failures do not branch on the code. After logging, the stored PlayerID is
        // cleared to 0 and the whole game is restarted.
        AddDebugLog(cDebugLog);

        PlayerID = 0;
        ActionOK_ForNetFailResult();
    }
    /// <summary>
    /// 進入遊戲之流程失敗需重新開啟遊戲
    /// </summary>
    private void ActionOK_ForNetFailResult()
    {
        // Used when the login flow cannot carry on. It restarts the game through Main, not just
        // the connection.
        Main.ReStartGame();
    }
    /// <summary>
    /// 加入Debug Log
    /// </summary>
    protected override void AddDebugLog(string text)
    {
        // Passes straight to the base logger. AddDebugLogPublic below exposes the same logger to
        // callers outside this class hierarchy.
        base.AddDebugLog(text);
    }
    public void AddDebugLogPublic(string text)
    {
        AddDebugLog(text);
    }
    /// <summary>
    /// 解析Proto錯誤
    /// </summary>
    protected override void ShowUI_ProtoSerialErrorNeedReLogin()
    {
        // A proto parse error only writes a warning to the debug log here. No relogin dialog is
        // shown.
        AddDebugLog("[Warring] ShowUI_ProtoSerialErrorNeedReLogin");
    }

    /// <summary>
    /// 處理連線失敗問題
    /// </summary>
    protected override void ShowUI_AskPlayerProroTimeOut(Action callback)
    {
        // The callback passed in by the base class runs when the player confirms the
        // connection-failure dialog, so the retry behaviour belongs to that callback.
        GlobalFunction.MessageBox(
                            "連線失敗",
                            string.Format("請到網路良好的地方，再試一次!"),
                            callback, 0);

    }
    /// <summary>
    /// 驗證帳號
    /// </summary>
    protected override void AccountAuth(eLoginType aLoginType)
    {
        // The send time of the command 1 login request is stored globally before choosing
        // credentials, so it is set for every login type, even one that ends up sending nothing.
        GlobalFunction.Send_001_Timestamp = DateTime.Now;

        switch (aLoginType)
        {
            case eLoginType.LoginType_None:
                // LoginType_None and LoginType_RoleID both send the stored Account and PassWord
                // unchanged. Login types not listed in this switch send no request at all.
                SendMsg_001_001(aLoginType, Account, PassWord);
                break;
            case eLoginType.LoginType_RoleID:
                SendMsg_001_001(aLoginType, Account, PassWord);
                break;
            case eLoginType.LoginType_FB:
                string cAccount = string.Empty;
                // When the saved community binding is FB, the saved account is reused. Otherwise
                // the account is built from the FB user id, for example user id "123" becomes
                // "123@fb". The FB access token is sent as the password.
                if (Main.SystemFile.CommunityBind == eLoginType.LoginType_FB)
                {
                    cAccount = Main.SystemFile.Account;
                }
                else
                {
                    cAccount = string.Format("{0}@fb", FB.UserId);
                }
                string cPassword = FB.AccessToken;
                string cName = Main.FbManager.FB_SelfInfo.Name;

                SendMsg_001_001(aLoginType, cAccount,
                                     cPassword, cName);
                break;
        }
    }

    /// <summary>
    /// 收到---回應ACK 驗證帳號
    /// </summary>
    /// <param name="msg"></param>
    protected override void RcvAccountAuth(LanmeLor.Memory.ByteArrayBuffer msg)
    {
        // The full reply is copied into cSvel before the base handler reads msg. This lets
        // RcvMsg_001_001 parse the same bytes, however far the base call reads msg.
        LanmeLor.Memory.ByteArrayBuffer cSvel = new ByteArrayBuffer();
        cSvel.WriteByteS(msg.ReadAllData());

        base.RcvAccountAuth(msg);

        RcvMsg_001_001(cSvel);
    }

    /// <summary>
    /// 驗證PlayerID
    /// </summary>
    protected override void PlayerIDAuth()
    {
        // Stamps the same login timestamp as AccountAuth, then sends the stored Account, PlayerID
        // and Token as command 1/2.
        GlobalFunction.Send_001_Timestamp = DateTime.Now;

        SendMsg_001_002(Account, PlayerID, Token);
    }

    /// <summary>
    /// 收到---回應ACK 驗證PlayerID
    /// </summary>
    /// <param name="msg"></param>
    protected override void RcvPlayerIDAuth(LanmeLor.Memory.ByteArrayBuffer msg)
    {
        // The base success handling runs only when RcvMsg_001_002 returns result 0. Any other
        // result stops here.
        byte cRes = RcvMsg_001_002(msg);
        if (cRes == 0)
        {
            base.RcvPlayerIDAuth(msg);
        }
    }
    /// <summary>
    /// 傳送請求訓練的Cmd
    /// </summary>
    public void SendMsg_AfterCheckTrainning(byte mainno, byte subno, LanmeLor.Memory.ByteArrayBuffer msg)
    {
        // The local _msg hides the shared _msg field. The bytes are moved into a new buffer so
        // that a deferred callback keeps its own payload even after later sends clear the shared
        // field.
        byte[] cBuff = msg.CopyBuff();
        ByteArrayBuffer _msg = new ByteArrayBuffer();
        _msg.WriteByteS(cBuff);

        // When CheckTrainingFinish returns true, the send is not made now. It is stored as a
        // callback through SetAfterCheckTrainningEvent. Otherwise it is sent at once with the
        // copied payload.
        if (Main.TroopManager.CheckTrainingFinish())
        {
            SetAfterCheckTrainningEvent(() =>
            {
                SendMessage(mainno, subno, _msg);
            });
        }
        else
        {
            SendMessage(mainno, subno, _msg);
        }
    }

    /// <summary>
    /// EMail
    /// </summary>
    /// <param name="DecTroopS"></param>
    public void SendMsg_000_000(ref RNet_DecTroop[] DecTroopS)
    {

    }

    #region 0001 Fn Account
    /// <summary>
    /// 驗證來自ＦＢ帳號
    /// </summary>
    public void SendMsg_001_001(eLoginType aLoginType, string account, string password, string communityname = "", string secret = "")
    {
        // The OS byte sent in the login packet is always 2 here, whatever the runtime platform.
        byte cOS = 2;

        cOS = 2;

        RNet_AccountLogin cInfo = new RNet_AccountLogin();
        cInfo.Kind = (byte)aLoginType;
        cInfo.OS = cOS;
        cInfo.Version = Main.ClientVer;
        cInfo.Account = account;
        cInfo.Password = password;
        cInfo.Macaddress = EngineTools.GetMacAddress();
        cInfo.FBName = communityname;
        cInfo.Market = GlobalFunction.GetMarket();
        cInfo.Secret = secret;
        // The numeric client version is derived from the same version string written to Version,
        // so the two fields always agree.
        cInfo.ClinetVersion = GlobalFunction.StringVersion_To_IntVersion(cInfo.Version);

        RNet_CheckFileS cFils = new RNet_CheckFileS();
        // GetCheckMd5 fills cFils.FileCount through ref while it returns the checksum data. The
        // count and the list therefore come from the same call.
        cFils.CheckFile = Main.TableManager.GetCheckMd5(ref cFils.FileCount);

        // Payload order is the login record, then the file-check record, then a single trailing
        // byte 1.
        _msg.Clear();
        cInfo.Serialize(_msg);
        cFils.Serialize(_msg);
        _msg.WriteByte(1);
        SendMessage(1, 1, _msg);
    }

    /// <summary>
    /// 驗證帳號資料
    /// </summary>
    public void SendMsg_001_002(string account, int playerid, string token)
    {
        _msg.Clear();
        _msg.WriteStringByByte(account);
        _msg.WriteInt(playerid);
        _msg.WriteStringByByte(token);
        // The connection type is a fixed ushort 1. The MAC address and the numeric client version
        // follow it, after account, player id and token.
        _msg.WriteUShort(1); // 連線類型
        _msg.WriteStringByByte(EngineTools.GetMacAddress());
        _msg.WriteInt(GlobalFunction.StringVersion_To_IntVersion(Main.ClientVer));
        SendMessage(1, 2, _msg);
    }
    /// <summary>
    /// 代幣購買請求交易驗證
    /// </summary>
    /// <param name="receipt"></param>
    public void SendMsg_001_020(string receipt)
    {
        _msg.Clear();
        // The receipt uses WriteStringByUShort rather than the WriteStringByByte used for most
        // strings in this file, so the server must read it in the matching form.
        _msg.WriteStringByUShort(receipt);
        SendMessage(1, 20, _msg);
    }
    /// <summary>
    /// 請求對方資訊
    /// </summary>
    public void SendMsg_001_031(eLoginType logintype)
    {
        _msg.Clear();
        // The login type is widened from byte to a ushort on the wire.
        _msg.WriteUShort((byte)logintype);

        // Only the FB login type sends anything: its access token and display name. Twitter, Kakao
        // and every other type return without sending, with _msg left cleared.
        if (logintype == eLoginType.LoginType_FB)
        {
            _msg.WriteStringByUShort(FB.AccessToken);
            _msg.WriteStringByByte(Main.FbManager.FB_SelfInfo.Name);
        }
        else if (logintype == eLoginType.LoginType_Twitter)
        {
            return;
        }
        else if (logintype == eLoginType.LoginType_Kakao)
        {
            return;
        }
        else
        {
            return;
        }

        SendMessage(1, 31, _msg);
    }

    /// <summary>
    /// 驗證家暴牌
    /// </summary>
    public void SendMsg_001_032(int cardID, string password)
    {
        _msg.Clear();
        _msg.WriteInt(cardID);
        _msg.WriteStringByByte(password);
        SendMessage(1, 32, _msg);
    }
    /// <summary>
    /// 解析度的失敗資料
    /// </summary>
    public void SendMsg_001_040(int aRes)
    {
        _msg.Clear();
        _msg.WriteInt(aRes);
        // Besides the result code, the product id and amount currently selected in the online
        // store UI are sent, so the call depends on the store UI's state at that moment.
        _msg.WriteInt(Main.UIManager.UIOnlineStore.CurProductID);
        _msg.WriteInt(Main.UIManager.UIOnlineStore.CurProductDia);
        SendMessage(1, 40, _msg);
    }
    /// <summary>
    /// 通知伺服器可以接收推播訊息
    /// </summary>
    public void SendMsg_001_080()
    {
        _msg.Clear();
        SendMessage(1, 80, _msg);
    }
    /// <summary>
    /// 推播設備訊息
    /// </summary>
    public void SendMsg_001_081()
    {
        byte cOS = 0;

        // The OS byte stays 0 unless notifyData[0] is 0 and the platform is Android (1) or iPhone
        // (2). Every other case sends 0 with the device token.
        if (EtceteraManage.notifyData[0] == 0)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    cOS = 1;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    cOS = 2;
                    break;
            }
        }

        _msg.Clear();
        _msg.WriteByte(cOS);
        _msg.WriteStringByByte(EtceteraManage.DeviceToken);
        SendMessage(1, 81, _msg);
    }
    public void SendMsg_001_082()
    {
        _msg.Clear();
        SendMessage(1, 82, _msg);
    }
    public void SendMsg_001_083(UI_Chat.ChatKind aKind, string Msg, byte BG_Color)
    {
        _msg.Clear();
        // Field order is background colour, chat kind, then the text with a ushort-form string.
        _msg.WriteByte(BG_Color);
        _msg.WriteByte((byte)aKind);
        _msg.WriteStringByUShort(Msg);
        SendMessage(1, 83, _msg);
    }
    public void SendMsg_001_085(byte aMissionID, bool aIsWin)
    {
        _msg.Clear();
        _msg.WriteByte(aMissionID);
        // The win flag goes out as one byte, 1 for a win and 0 for a loss.
        if (aIsWin)
        {
            _msg.WriteByte(1);
        }
        else
        {
            _msg.WriteByte(0);
        }
        SendMessage(1, 85, _msg);
    }
    /// <summary>
    /// 不接收推播訊息
    /// </summary>
    public void SendMsg_001_255()
    {
        _msg.Clear();
        SendMessage(1, 255, _msg);
    }
    #endregion

    #region 0002 Fn Notice

    /// <summary>
    /// 要求更新公告訊息
    /// </summary>
    public void SendMsg_002_001()
    {
        _msg.Clear();
        // Notice requests send the session Token. The list request also sends a fixed page value
        // of 2.
        _msg.WriteStringByByte(Token);
        SendMessage(2, 1, _msg);
    }
    /// <summary>
    /// 要求公告訊息
    /// </summary>
    public void SendMsg_002_002()
    {
        _msg.Clear();
        _msg.WriteStringByByte(Token);
        _msg.WriteByte(2); // Page
        SendMessage(2, 2, _msg);
    }
    #endregion

    #region 0003 Fn Game

    /// <summary>
    /// 傳送戰鬥結果
    /// </summary>
    public void SendMsg_003_001(byte missionid, int DefPoint, RNet_FightResult fightresult)
    {
        // Sends the mission id, defence points and fight result first. The analytics event is
        // logged only after SendMessage has been called.
        _msg.Clear();
        _msg.WriteByte(missionid);
        _msg.WriteInt(DefPoint);
        fightresult.Serialize(_msg);

        SendMessage(3, 1, _msg);
        Hashtable cParameter = new Hashtable();
        cParameter.Add("cd3*", string.Format("關卡ID({0})", Main.TableManager.GetMissionData(missionid).MissionName));
        cParameter.Add("cd4*", string.Format("龍等級({0})", Main.SaveData.DrogenLv));
        cParameter.Add("cd6*", string.Format("玩家等級({0})", Main.SaveData.Lv));
        // Consumed troops are the sum of Num over TotalDecTroopS. Example: entries of 5 and 3 give
        // 8, which is logged as the event value under a success or failure label chosen by
        // fightresult.Win.
        int UsedArmy = 0;

        foreach (var item in fightresult.TotalDecTroopS)
        {
            UsedArmy += item.Num;
        }
        if (fightresult.Win)
            GoogleAnalytics.instance.LogEvent("War", "消耗兵力", "進行主線", "關卡成功", UsedArmy, cParameter);
        else
            GoogleAnalytics.instance.LogEvent("War", "消耗兵力", "進行主線", "關卡失敗", UsedArmy, cParameter);
    }
    /// <summary>
    /// 進入遊戲地圖
    /// </summary>
    public void SendMsg_003_002()
    {
        _msg.Clear();
        
        // Event_Info[12] is the only payload, and the send may be deferred until training is
        // checked.
        Main.Event_Info[12].Serialize(_msg);
        SendMsg_AfterCheckTrainning(3, 2, _msg);

    }
    /// <summary>
    /// 離開進入遊戲地圖
    /// </summary>
    public void SendMsg_003_003(int aDeferUserID)
    {
        _msg.Clear();
        _msg.WriteInt(aDeferUserID);
        // Sends the defender id with the army and building death counts taken from
        // FightDataManager at call time.
        _msg.WriteInt(Main.FightDataManager.DieArmyNums);
        _msg.WriteInt(Main.FightDataManager.DieBuildingNums);

        SendMessage(3, 3, _msg);
    }

    public void SendMsg_003_004()
    {
        _msg.Clear();
        Main.Event_Info[12].Serialize(_msg);
        SendMessage(3, 4, _msg);
    }
    /// <summary>
    /// 取得情報
    /// </summary>
    public void SendMsg_003_005()
    {
        _msg.Clear();
        SendMessage(3, 5, _msg);
    }

    /// <summary>
    /// 傳送pvp戰鬥結果
    /// </summary>
    public void SendMsg_003_006(int pvpid, RNet_FightResult fightresult, RNet_Replay replay)
    {
        // PvP result payload: pvp id, fight result, replay, army and building death counts, the
        // map's defence points and a fixed trailing int 107, in that order.
        _msg.Clear();
        _msg.WriteInt(pvpid);

        fightresult.Serialize(_msg);
        replay.Serialize(_msg);

        _msg.WriteInt(Main.FightDataManager.DieArmyNums);
        _msg.WriteInt(Main.FightDataManager.DieBuildingNums);
        _msg.WriteInt(Main.SceneManager.Map.DefPoint);
        _msg.WriteInt(107);

        SendMessage(3, 6, _msg);

        int UsedArmy = 0;

        // Consumed troops are summed the same way as for mission results. The PvP events pass no
        // custom parameters.
        foreach (var item in fightresult.TotalDecTroopS)
        {
            UsedArmy += item.Num;
        }
        if (fightresult.Win)
            GoogleAnalytics.instance.LogEvent("War", "消耗兵力", "進行PVP", "PK成功", UsedArmy, null);
        else
            GoogleAnalytics.instance.LogEvent("War", "消耗兵力", "進行PVP", "PK失敗", UsedArmy, null);
    }
    /// <summary>
    /// 再次挑戰背包中的邀請碼
    /// </summary>
    public void SendMsg_003_007(int retryid)
    {
        // The retry id comes before Event_Info[12], and the request goes through the training
        // check.
        _msg.Clear();
        _msg.WriteInt(retryid);
       
        Main.Event_Info[12].Serialize(_msg);
        SendMsg_AfterCheckTrainning(3, 7, _msg);
    }

    /// <summary>
    /// 要求觀賞戰報
    /// </summary>
    public void SendMsg_003_008(byte battlerecord_index, byte type)
    {
        _msg.Clear();
        _msg.WriteByte(battlerecord_index);
        _msg.WriteByte(type);
        SendMessage(3, 8, _msg);
    }
    /// <summary>
    /// 要求複仇戰報
    /// </summary>
    public void SendMsg_003_009(byte battlerecord_index)
    {
        // Sending happens only when the stored revenge record names this player as defender and
        // has not been revenged yet. Otherwise the call returns without sending.
        if (Main.SaveData.Mail.RevengeRecord[battlerecord_index].Def_ID != Main.SaveData.PlayerID)
            return;
        if (Main.SaveData.Mail.RevengeRecord[battlerecord_index].IsRevenge == true)
            return;

        _msg.Clear();
        _msg.WriteByte(battlerecord_index);
        SendMessage(3, 9, _msg);
    }
    /// <summary>
    /// 搜尋封包
    /// </summary>
    public void SendMsg_003_011(byte kind)
    {
        _msg.Clear();
        _msg.WriteByte(kind);
        SendMessage(3, 11, _msg);
    }
    public void SendMsg_003_012(byte from, byte type, int targetID)
    {
        _msg.Clear();
        _msg.WriteByte(from);
        _msg.WriteByte(type);
        _msg.WriteInt(targetID);

        // The target id is saved to tmpChallengeID before the send, which may be deferred, so the
        // saved id is set even when the request waits for the training check.
        Main.SaveData.tmpChallengeID = targetID;
        SendMsg_AfterCheckTrainning(3, 12, _msg);
    }

    /// <summary>
    /// 傳送pvp戰鬥結果
    /// </summary>
    public void SendMsg_003_013(int pvpid, RNet_FightResult fightresult, RNet_Replay replay, byte from)
    {
        _msg.Clear();
        _msg.WriteInt(pvpid);

        fightresult.Serialize(_msg);
        replay.Serialize(_msg);

        _msg.WriteInt(Main.FightDataManager.DieArmyNums);
        _msg.WriteInt(Main.FightDataManager.DieBuildingNums);
        _msg.WriteInt(Main.SceneManager.Map.DefPoint);
        // Same layout as SendMsg_003_006, except that the from byte is placed between the defence
        // points and the trailing 107.
        _msg.WriteByte(from);
        _msg.WriteInt(107);
        

        SendMessage(3, 13, _msg);
    }
    /// <summary>
    /// 資源卷包
    /// </summary>
    public void SendMsg_003_014(byte hitKind, byte costType)
    {
        _msg.Clear();
        _msg.WriteByte(hitKind);
        // The hit kind, Event_Info[2] and the cost type are written in that order.
        Main.Event_Info[2].Serialize(_msg);
        _msg.WriteByte(costType);


        // Only hit kinds 222 to 225 go through the training check. Every other kind is sent
        // immediately.
        if (hitKind == 222 || hitKind == 223 || hitKind == 224 || hitKind == 225)
        {
            SendMsg_AfterCheckTrainning(3, 14, _msg);
        }
        else
        {
            SendMessage(3, 14, _msg);
        }
    }

    /// <summary>
    /// Like SendMsg_003_001 but with a leading hit kind byte and trailing death counts, and it logs
    /// no analytics event.
    /// </summary>
    public void SendMsg_003_015(byte hitKind, byte missionid, int DefPoint,  RNet_FightResult fightresult)
    {
        _msg.Clear();
        _msg.WriteByte(hitKind);
        _msg.WriteByte(missionid);
        _msg.WriteInt(DefPoint);
        fightresult.Serialize(_msg);

        _msg.WriteInt(Main.FightDataManager.DieArmyNums);
        _msg.WriteInt(Main.FightDataManager.DieBuildingNums);

        SendMessage(3, 15, _msg);
    }
    /// <summary>
    /// 進入主線地圖
    /// </summary>
    /// <param name="missionid"></param>
    public void SendMsg_003_016(byte missionid)
    {
        _msg.Clear();
        _msg.WriteByte(missionid);
        Main.Event_Info[12].Serialize(_msg);
        SendMsg_AfterCheckTrainning(3, 16, _msg);
    }

    /// <summary>
    /// 傳送dailyQ4戰鬥結果
    /// </summary>
    public void SendMsg_003_017(byte missionid, int DefPoint, RNet_FightResult fightresult)
    {
        _msg.Clear();
        _msg.WriteByte(missionid);
        _msg.WriteInt(DefPoint);
        // Same payload as SendMsg_003_001 plus the army and building death counts, and it logs the
        // same analytics event.
        fightresult.Serialize(_msg);

        _msg.WriteInt(Main.FightDataManager.DieArmyNums);
        _msg.WriteInt(Main.FightDataManager.DieBuildingNums);

        SendMessage(3, 17, _msg);

        Hashtable cParameter = new Hashtable();
        cParameter.Add("cd3*", string.Format("關卡ID({0})", Main.TableManager.GetMissionData(missionid).MissionName));
        cParameter.Add("cd4*", string.Format("龍等級({0})", Main.SaveData.DrogenLv));
        cParameter.Add("cd6*", string.Format("玩家等級({0})", Main.SaveData.Lv));
        int UsedArmy = 0;

        foreach (var item in fightresult.TotalDecTroopS)
        {
            UsedArmy += item.Num;
        }
        if (fightresult.Win)
            GoogleAnalytics.instance.LogEvent("War", "消耗兵力", "進行主線", "關卡成功", UsedArmy, cParameter);
        else
            GoogleAnalytics.instance.LogEvent("War", "消耗兵力", "進行主線", "關卡失敗", UsedArmy, cParameter);
    }
    /// <summary>
    /// 進入Daily
    /// </summary>
    public void SendMsg_003_018()
    {
        _msg.Clear();
        SendMessage(3, 18, _msg);
    }
    /// <summary>
    /// 探索模式
    /// </summary>
    public void SendMsg_003_019(byte num)
    {
        _msg.Clear();
        _msg.WriteByte(num);
        // The second byte is 1 once server time has reached Explore_Spec_FreeTime, and 0 before
        // that.
        if (GlobalFunction.ServerDateTime >= Main.SaveData.Explore_Spec_FreeTime)
        {
            _msg.WriteByte(1);
        }
        else
        {
            _msg.WriteByte(0);
        }
        SendMessage(3, 19, _msg);
    }
    /// <summary>
    /// 探索特殊資源內容
    /// </summary>
    /// <param name="kind"></param>
    public void SendMsg_003_020(byte kind, byte MissionID)
    {
        _msg.Clear();
        _msg.WriteByte(kind);
        _msg.WriteByte(MissionID);
        SendMessage(3, 20, _msg);
    }
    /// <summary>
    /// 要求跳關物件
    /// </summary>
    public void SendMsg_003_021()
    {

        _msg.Clear();
        SendMessage(3, 21, _msg);
    }
    /// <summary>
    /// 跳關：重新渲染 Mission 內已徵服項目以及下一關
    /// </summary>
    /// <param name="vMissionID"></param>
    public void SendMsg_003_022(byte vMissionID)
    {
        _msg.Clear();
        _msg.WriteByte(vMissionID);
        SendMessage(3, 22, _msg);
    }
    /// <summary>
    /// 要求傭兵資料
    /// </summary>
    /// <param name="vSerial"></param>
    /// <param name="vDate"></param>
    public void SendMsg_003_023(int vSerial, int vDate)
    {
        _msg.Clear();
        _msg.WriteInt(vSerial);
        _msg.WriteInt(vDate);
        SendMessage(3, 23, _msg);
    }
    /// <summary>
    /// 關卡戰後結算
    /// </summary>
    /// <param name="missionid"></param>
    /// <param name="DefPoint"></param>
    /// <param name="fightresult"></param>
    public void SendMsg_003_024(byte missionid, int DefPoint, RNet_FightResult fightresult)
    {
        _msg.Clear();
        _msg.WriteByte(missionid);
        _msg.WriteInt(DefPoint);
        fightresult.Serialize(_msg);


        SendMessage(3, 24, _msg);
    }

    /// <summary>
    /// 進入主線原始地圖
    /// </summary>
    public void SendMsg_003_025(int Missionid, int MapID)
    {
        // The map is built from mission data looked up by (byte)MapID, which keeps only the low 8
        // bits. For example, a MapID of 256 looks up 0. The mission id itself is written as a full
        // int.
        RDBMap cMap = Main.MissionManager.GetMissionData((byte)MapID).ConvertMissionMap();

        _msg.Clear();
        _msg.WriteInt(Missionid);
        cMap.Serialize(_msg);
        SendMsg_AfterCheckTrainning(3, 25, _msg);
    }


    /// <summary>
    /// 傳送pvp戰鬥結果
    /// </summary>
    public void SendMsg_003_026(int pvpid, RNet_FightResult fightresult, RNet_Replay replay)
    {
        _msg.Clear();
        _msg.WriteInt(pvpid);

        fightresult.Serialize(_msg);
        replay.Serialize(_msg);

        _msg.WriteInt(Main.FightDataManager.DieArmyNums);
        _msg.WriteInt(Main.FightDataManager.DieBuildingNums);

        // After the death counts come the building survival percent, the dragon-attack byte, total
        // damage, battle time, defence points and the fixed 107.
        _msg.WriteByte(Main.FightDataManager.BuildingSurvivePercent);
        _msg.WriteByte(Main.FightDataManager.IsAttackDragon);
        _msg.WriteInt(Main.FightDataManager.TotalDamage);
        _msg.WriteInt(Main.FightDataManager.BattleUsingTime);
        _msg.WriteInt(Main.SceneManager.Map.DefPoint);
        _msg.WriteInt(107);

        // 送出 ＰvP 演算過的單位位置(AI)
        _msg.WriteUShort((ushort)Main.FightDataManager.TmpPvPinfo.BattleContinueData.Length);
        // The count and entries written here come from TmpPvPinfo's existing BattleContinueData.
        // The next line then replaces that array with FightDataManager's, so the TmpPvPinfo record
        // serialized afterwards carries the newer data.
        foreach (var vdata in Main.FightDataManager.TmpPvPinfo.BattleContinueData)
        {
            vdata.Serialize(_msg);
        }
        Main.FightDataManager.TmpPvPinfo.BattleContinueData = Main.FightDataManager.BattleContinueData;
        // 送出 ＰvP 購物車
        Main.FightDataManager.TmpPvPinfo.Serialize(_msg);
        SendMessage(3, 26, _msg);
    }
    /// <summary>
    /// 傳送pvp戰鬥結果
    /// </summary>
    public void SendMsg_003_027()
    {
        _msg.Clear();
        SendMessage(3, 27, _msg);
    }
    /// <summary>
    /// 傳送wifi戰鬥結果
    /// </summary>
    public void SendMsg_003_028(ushort costGold, RNet_FightResult fightResult)
    {
        _msg.Clear();

        // The gold sent is what should remain after the cost. Example: Gold 500 and costGold 120
        // send 380. The fight result follows it.
        int cRealGold = Main.SaveData.Gold - costGold;

        Debug.Log(" 應剩 " + cRealGold + " 元");

        _msg.WriteInt(cRealGold);
        fightResult.Serialize(_msg);
        SendMessage(3, 28, _msg);

    }

    /// <summary>
    /// handle start TrojanHorse
    /// </summary>
    /// <param name="aTargetID">for PVP</param>
    /// <param name="Kind"> 1: Pvp 2: Locust 3: BarringTower </param>
    public void SendMsg_003_029(int aTargetID, byte Kind)
    {
        _msg.Clear();
        _msg.WriteByte(Kind);
        // The kind is stored in m_TrojanKind so that SendMsg_003_030 can send the same kind. For
        // that reason SendMsg_003_030 must run after this call.
        m_TrojanKind = Kind;
        _msg.WriteInt(aTargetID);
        // Only kind 2 appends Event_Info[15]. SendMsg_003_030 applies the same rule, using the
        // stored kind.
        if (m_TrojanKind == 2)
            Main.Event_Info[15].Serialize(_msg);

        SendMessage(3, 29, _msg);
    }



    /// <summary>
    /// handle result TrojanHorse
    /// </summary>
    /// <param name="Kind"> 1: Pvp 2: Locust 3: BarringTower </param>
    /// <param name="aIsWin"> True: Win Battle </param>
    public void SendMsg_003_030(int aTargetID, bool aIsWin)
    {
        _msg.Clear();
        _msg.WriteByte(m_TrojanKind);
        _msg.WriteInt(aTargetID);
        // The kind written here is the one stored by the last SendMsg_003_029 call, not a
        // parameter of this method.
        _msg.WriteBool(aIsWin);
        if (m_TrojanKind == 2)
            Main.Event_Info[15].Serialize(_msg);

        SendMessage(3, 30, _msg);
    }
    #endregion

    #region 0004 Fn User

   
    /// <summary>
    /// 發送玩家要求服務
    /// </summary>
    public void SendMsg_004_001(byte kind)
    {
        _msg.Clear();
        _msg.WriteByte(kind);
        SendMessage(4, 1, _msg);
    }
    /// <summary>
    /// 發送玩家Option
    /// </summary> 
    public void SendMsg_004_002(RDBOptionS OptionS)
    {
        _msg.Clear();
        OptionS.Serialize(_msg);
        SendMessage(4, 2, _msg);
    }
    /// <summary>
    /// 解除不能被攻擊狀態
    /// </summary>
    public void SendMsg_004_003()
    {
        _msg.Clear();
        SendMessage(4, 3, _msg);
    }
    /// <summary>
    /// 發送更新暱稱
    /// </summary>
    public void SendMsg_004_004(string Name)
    {
        _msg.Clear();
        // Names longer than 30 characters are dropped without sending anything.
        if (Name.Length > 30)
            return;

        _msg.WriteStringByByte(Name);
        SendMessage(4, 4, _msg);
    }
    /// <summary>
    /// 發送更新npc資料
    /// </summary>
    public void SendMsg_004_005(byte npcid)
    {
        _msg.Clear();
        _msg.WriteByte(npcid);
        SendMessage(4, 5, _msg);
    }
    /// <summary>
    /// 領取阻擋砲award
    /// </summary>
    public void SendMsg_004_006(ushort awardId)
    {
        _msg.Clear();
        _msg.WriteUShort(awardId);
        SendMessage(4, 6, _msg);
    }


    /// <summary>
    /// 觀看更新檔稿內容
    /// </summary>
    public void SendMsg_004_007(byte Id)
    {
        _msg.Clear();
        _msg.WriteByte(Id);
        SendMessage(4, 7, _msg);
    }
    /// <summary>
    /// 玩家購買遊戲中的超值組合
    /// </summary>
    public void SendMsg_004_008()
    {
        _msg.Clear();
        SendMessage(4, 8, _msg);
    }

    /// <summary>
    /// 領取登入獎勵
    /// </summary>
    public void SendMsg_004_009()
    {
        _msg.Clear();
        SendMessage(4, 9, _msg);
    }
    /// <summary>
    /// 通知領取登入獎勵
    /// </summary>
    public void SendMsg_004_010()
    {
        _msg.Clear();
        SendMessage(4, 10, _msg);
    }
    /// <summary>
    /// 通知玩家的組隊等級
    /// </summary>
    public void SendMsg_004_020()
    {
        _msg.Clear();
        SendMessage(4, 20, _msg);
    }
        #endregion

    #region 005 Fn Building
    /// <summary>
    /// 建設
    /// </summary>
    public void SendMsg_005_001(UInt16 index, int serial, byte kind)
    {
        _msg.Clear();
        _msg.WriteUShort(index);
        _msg.WriteInt(serial);
        _msg.WriteByte(kind);
        Main.Event_Info[5].Serialize(_msg);
        Main.Event_Info[6].Serialize(_msg);
        SendMessage(5, 1, _msg);
    }
    /// <summary>
    /// 建設完成通知
    /// </summary>
    public void SendMsg_005_002(params RNet_BuildLvUp_Comp[] list)
    {
        _msg.Clear();
        // The entry count is cast to byte, so the count field is correct only for up to 255
        // entries, while every entry is still serialized.
        byte num = (byte)list.Length;
        _msg.WriteByte(num);
        foreach (var item in list)
        {
            item.Serialize(_msg);
        }

        SendMessage(5, 2, _msg);
    }
    /// <summary>
    /// 加速
    /// </summary>
    public void SendMsg_005_003(UInt16 index, int serial)
    {
        _msg.Clear();
        _msg.WriteUShort(index);
        _msg.WriteInt(serial);
        SendMessage(5, 3, _msg);
    }
    /// <summary>
    /// 建築召募兵
    /// </summary>
    public void SendMsg_005_004(UInt16 index, int serial)
    {
        _msg.Clear();
        _msg.WriteUShort(index);
        _msg.WriteInt(serial);

        Main.Event_Info[10].Serialize(_msg);

        SendMessage(5, 4, _msg);
    }
    /// <summary>
    /// 建築編護兵
    /// </summary>
    public void SendMsg_005_005(UInt16 index, int serial, ref RNet_BuildTroopSet set, bool isGeneral, ushort gIdx)
    {
        _msg.Clear();
        _msg.WriteUShort(index);
        _msg.WriteInt(serial);
        set.Serialize(_msg);
        // isGeneral is sent as a byte, 1 for true and 0 for false, after the troop set.
        _msg.WriteByte(GlobalFunction.Int_To_Byte(isGeneral == false ? 0 : 1));
        _msg.WriteUShort(gIdx);
        SendMessage(5, 5, _msg);
    }
    /// <summary>
    /// 要求獲得資源
    /// </summary>
    public void SendMsg_005_006(byte force, params RNet_BuildGetRes[] list)
    {
        _msg.Clear();

        byte num = (byte)list.Length;
        _msg.WriteByte(num);

        foreach (var item in list)
        {
            item.Serialize(_msg);

            // Each entry with food or stone gained logs a separate analytics event with that
            // amount. The force byte is written only after the whole list.
            if (item.addfood > 0)
                GoogleAnalytics.instance.LogEvent("Main", "取得糧食", "建築取得", "建設取得糧食", item.addfood);
            if (item.addstone > 0)
                GoogleAnalytics.instance.LogEvent("Main", "取得礦物", "建築取得", "建設取得礦物", item.addstone);
        }
        _msg.WriteByte(force);

        SendMessage(5, 6, _msg);
    }
    /// <summary>
    /// 代幣設施設定
    /// </summary>
    public void SendMsg_005_007(byte kind, ref RNet_BuildSet set)
    {
        _msg.Clear();
        _msg.WriteByte(kind);
        set.Serialize(_msg);
        Main.Event_Info[3].Serialize(_msg);
        SendMessage(5, 7, _msg);
    }

    /// <summary>
    /// 取得建築資訊
    /// </summary>
    public void SendMsg_005_008(UInt16 index, int serial, byte kind)
    {
        _msg.Clear();
       
        _msg.WriteUShort(index);
        _msg.WriteInt(serial);
        _msg.WriteByte(kind);

        SendMessage(5, 8, _msg);
    }

    /// <summary>
    /// 採集類型增幅
    /// </summary>
    public void SendMsg_005_009(byte kind, UInt16 index, int serial, int cost)
    {
        _msg.Clear();
        _msg.WriteByte(kind);
        _msg.WriteUShort(index);
        _msg.WriteInt(serial);

        Main.Event_Info[14].Serialize(_msg);
        SendMessage(5, 9, _msg);
        // Nothing from cost goes into the packet. Index 2 sets the label to the food-doubling text
        // and any other index the mineral text, and both values are kept in fields after the send.
        GA_Buff_Label = index == 2 ? "糧食資源加倍" : "礦物資源加倍";
        GA_Buff_Cost = cost;
    }

    /// <summary>
    /// 資源採集於回巢
    /// </summary>
    public void SendMsg_005_010(UInt16 index, int serial)
    {
        _msg.Clear();
        _msg.WriteUShort(index);
        _msg.WriteInt(serial);
        
        SendMessage(5, 10, _msg);
    }
    /// <summary>
    /// 立即完成
    /// </summary>
    public void SendMsg_005_011(UInt16 index, int serial)
    {
        _msg.Clear();
        _msg.WriteUShort(index);
        _msg.WriteInt(serial);
        Main.Event_Info[5].Serialize(_msg);
        Main.Event_Info[6].Serialize(_msg);
        Main.Event_Info[10].Serialize(_msg);

        SendMessage(5, 11, _msg);
    }
    /// <summary>
    /// 測試狀態成功完成加速
    /// </summary>
    public void SendMsg_005_012(UInt16 index, int serial)
    {
        _msg.Clear();
        _msg.WriteUShort(index);
        _msg.WriteInt(serial);
        SendMessage(5, 12, _msg);
    }

    /// <summary>
    /// 爬棲龍塔任務描述
    /// </summary>
    public void SendMsg_005_013()
    {
        _msg.Clear();

        // Reads the temporary flag 10027. If it is missing, the flag is created with status 0 and
        // stored, so the packet always has a status to send.
        int cIdx = Main.SaveData.FlagS.FindFlagT_Idx(10027);
        RDBFlagTmpType cFlagTmp = new RDBFlagTmpType();
        if (!Main.SaveData.FlagS.GetFlag_Temporary(cIdx, out cFlagTmp, false))
        {
            cFlagTmp.EvntID = 10027.Int_To_Ushort();
            cFlagTmp.EvntStatus = 0;
            Main.SaveData.FlagS.SetFlag_Temporary(cFlagTmp);
        }

        _msg.WriteUShort(10027);
        _msg.WriteInt(cFlagTmp.EvntStatus);

        SendMessage(5, 13, _msg);
    }
    #endregion

    #region 006 Fn

    /// <summary>
    /// 發送科技集中類型之傳訊、
    /// </summary>
    public void SendMsg_006_001(byte kind, UInt16 num, byte[] data)
    {
        _msg.Clear();
        
        _msg.WriteByte(kind);
        _msg.WriteUShort(num);
        // The data length is sent as a single byte before the bytes themselves, so the length
        // field is correct only for up to 255 bytes.
        _msg.WriteByte((byte)data.Length);
        _msg.WriteByteS(data);
        SendMessage(6, 1, _msg);
    }
    #endregion

    #region 007 Fn Troop
    /// <summary>
    /// 再培訓
    /// </summary>
    public void SendMsg_007_001(byte troopid, byte num, byte Row)
    {
        _msg.Clear();
        _msg.WriteByte(troopid);
        _msg.WriteByte(num);
        _msg.WriteByte(Row);
        // Training requests append Event_Info[1] and then Event_Info[4] after the troop fields.
        Main.Event_Info[1].Serialize(_msg);

        Main.Event_Info[4].Serialize(_msg);
        SendMessage(7, 1, _msg);
    }
    /// <summary>
    /// 傭兵城市資訊
    /// </summary>
    public void SendMsg_007_002()
    {
        _msg.Clear();
        Main.Event_Info[4].Serialize(_msg);
        SendMessage(7, 2, _msg);
    }
    /// <summary>
    /// 編護兵
    /// </summary>
    public void SendMsg_007_003(byte index, byte troopid, byte num, byte TroopRow)
    {
        _msg.Clear();
        _msg.WriteByte(index);
        _msg.WriteByte(troopid);
        _msg.WriteByte(num);
        _msg.WriteByte(TroopRow);
        Main.Event_Info[1].Serialize(_msg);

        Main.Event_Info[4].Serialize(_msg);
        SendMessage(7, 3, _msg);
    }

    /// <summary>
    /// 衣廚穿衣
    /// </summary>
    public void SendMsg_007_004(ushort gold, byte page)
    {
        _msg.Clear();
        _msg.WriteUShort(gold);
        _msg.WriteByte(page);
        Main.Event_Info[4].Serialize(_msg);
        Main.Event_Info[10].Serialize(_msg);
        SendMessage(7, 4, _msg);
    }
    /// <summary>
    /// 轉換兵科
    /// </summary>
    public void SendMsg_007_005(byte troopid, byte kind)
    {
        _msg.Clear();
        _msg.WriteByte(troopid);
        _msg.WriteByte(kind);
        Main.Event_Info[9].Serialize(_msg);
        SendMessage(7, 5, _msg);
    }
    /// <summary>
    /// 繳交血清
    /// </summary>
    public void SendMsg_007_006(byte troopid)
    {
        _msg.Clear();
        _msg.WriteByte(troopid);
        SendMessage(7, 6, _msg);
    }
    /// <summary>
    /// 兵科重選
    /// </summary>
    public void SendMsg_007_007(byte troopid)
    {
        _msg.Clear();
        _msg.WriteByte(troopid);
        SendMessage(7, 7, _msg);
    }
    /// <summary>
    /// 驗證金額
    /// </summary>
    public void SendMsg_007_008(ushort gold)
    {
        _msg.Clear();
        _msg.WriteUShort(gold);
        Main.Event_Info[10].Serialize(_msg);
        SendMessage(7, 8, _msg);
    }

    /// <summary>
    /// 解療
    /// </summary>
    public void SendMsg_007_009(byte troopid)
    {
        _msg.Clear();
        _msg.WriteByte(troopid);
        SendMessage(7, 9, _msg);
    }

    /// <summary>
    /// 扣掉損傷兵
    /// </summary>
    public void SendMsg_007_010(ref RNet_DecTroop[]DecTroopS)
    {
        _msg.Clear();
        // The entry count is written as a ushort, then each entry is serialized in array order.
        _msg.WriteUShort((ushort)DecTroopS.Length);
        foreach (var item in DecTroopS)
        {
            item.Serialize(_msg);

        }
        SendMessage(7, 10, _msg);
    }
    #endregion

    #region 008 Fn Tech
    /// <summary>
    /// 研發
    /// </summary>
    public void SendMsg_008_001(UInt16 techid, byte kind)
    {
        _msg.Clear();
        _msg.WriteUShort(techid);
        _msg.WriteByte(kind);
        // Research and restore share one layout, tech id, kind and then Event_Info[11], and differ
        // only in the sub command number.
        Main.Event_Info[11].Serialize(_msg);
        SendMessage(8, 1, _msg);
    }
    /// <summary>
    /// 復育
    /// </summary>
    public void SendMsg_008_002(UInt16 techid, byte kind)
    {
        _msg.Clear();
        _msg.WriteUShort(techid);
        _msg.WriteByte(kind);
        Main.Event_Info[11].Serialize(_msg);
        SendMessage(8, 2, _msg);
    }

    #endregion

}
