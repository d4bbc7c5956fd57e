/*
 * Handles server replies on the mail-box/alliance channel, the social channel and the pack-opening
 * channel, one method per message ID. Every handler first reads a result byte: zero means success
 * and the rest of the payload is read field by field in a fixed order, a few nonzero codes get
 * their own message boxes, and the rest go to NetFailResult with the channel and message ID.
 * Successful replies write into Main.SaveData and then refresh whichever Main.UIManager panels
 * apply. Some handlers send a follow-up request (SendMsg_014_023, SendMsg_004_008,
 * SendMsg_013_001), so a reply can start the next round trip.
 */
using System;
using UnityEngine;
using LanmeLor.Memory;
/// <summary>
/// Net訊息管理處理副程式
/// 郵箱相關、社交相關、開包相關
/// </summary>
public partial class NetManage : MobileNetBase, IGameReStart
{
    //郵箱-聯盟-訊息-貢獻
    void RcvMsg_014_015(ByteArrayBuffer msg)
    {
        // The result byte must be read before anything else; on a nonzero code the buffer is
        // passed on to NetFailResult at the position just after it.
        byte ret = msg.ReadByte();

        if (ret == 0)
        {
            // The member record, then food, then stone must be read in this order to match the
            // payload layout.
            RDBAllianceMember tmpMem = new RDBAllianceMember();
            tmpMem.Deserialize(msg);
            int getFood = msg.ReadInt();
            int getStone = msg.ReadInt();

            Main.SaveData.Mail.UpdataAllianceMember(tmpMem);
            // The donated amounts are added to the running work counters rather than replacing
            // them, e.g. WFood 300 plus getFood 50 gives 350.
            Main.SaveData.Mail.Alliance.WFood += getFood;
            Main.SaveData.Mail.Alliance.WStone += getStone;

            if (Main.UIManager.UIMailBox == null)
            {
                // UI 19 is opened when the mail-box panel is not up, because the lines below use
                // Main.UIManager.UIMailBox without another null check.
                Main.UIManager.ShowGameUI((System.Byte)(ushort)19);
            }
            Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Alliance);

            //---
            if (Main.BeginerManager.BeginerCheck(BeginerHandlingKind.Alliance_Donate))
            {
                // The tutorial only advances when BeginerCheck reports the donation step as the
                // active one.
                Main.BeginerManager.BeginerDo(BeginerHandlingKind.Alliance_Donate, true);
            }
            // Member ID 40 is handled specially: the static helpHasPoint flag is cleared and
            // message 014_023 is sent as a follow-up request.
            if (tmpMem.MemberID == 40)
            {
                UI_MailBox.helpHasPoint = false;
                SendMsg_014_023();
            }
            Main.UIManager.UIMailBox.UpdateResources();
        }
        else
        {
            // The failure is reported under the mail channel with the mail_cont message ID.
            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, (byte)NetMsg.msg_ch14.mail_cont, ret, msg);
        }
    }

    //郵箱-背包-回報-試煉成功
    void RcvMsg_014_016(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            // The research record comes first, then gold; gold is stored as the absolute value
            // sent by the server, not as a delta.
            RDBResearchID resID = new RDBResearchID();
            resID.Deserialize(msg);
            Main.SaveData.Gold = msg.ReadInt();
            Main.SaveData.ResearchID = resID;

            // This block runs only on the first success: it sets past_UsedResearch and grants one
            // item 701, so later replies skip it because the flag is now true.
            if (Main.SaveData.FlagS.GetFlag_Infinity((ushort)InfinityFlag_Typed.past_UsedResearch) == false)
            {
                Main.SaveData.FlagS.SetFlag_Infinity((ushort)InfinityFlag_Typed.past_UsedResearch, true);
                GlobalFunction.AddCommItem(701, 1);
            }
            Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Research);

            GlobalFunction.RefreshMenulistLight();

            if (Main.UIManager.UIMailBox != null)
            {
                Main.UIManager.UIMailBox.UpdateResources();
                Main.UIManager.UIMailBox.UpdateRefreshTime();
                Main.UIManager.UIMailBox.UpdateContent();
            }
            // AddDiamondCostTimes runs only on the success path, not on result 250.
            AddDiamondCostTimes();
        }
        else if (ret == 250)
        {
            // On result 250 nothing more is read from the buffer; the handler only shows a hint
            // and refreshes the research tab and resources.
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
            Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Research);

            GlobalFunction.RefreshMenulistLight();

            if (Main.UIManager.UIMailBox != null)
            {
                Main.UIManager.UIMailBox.UpdateResources();
            }
        }
        else
        {
            // Other codes are reported under the mail channel with the mail_plzplzplz message ID.
            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, (byte)NetMsg.msg_ch14.mail_plzplzplz, ret, msg);
        }
    }

    //郵箱-聯盟-回報-切換指定工作
    void RcvMsg_014_017(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {

            // The whole research record is replaced by the one from the server before the tab is
            // redrawn.
            RDBResearchID tmpResearchID = new RDBResearchID();
            tmpResearchID.Deserialize(msg);
            Main.SaveData.ResearchID = tmpResearchID;
            Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Alliance);

            if (Main.UIManager.UIMailBox != null)
            {
                // The preview tutorial step is finished before the change-research step is
                // advanced, so the two steps complete in order.
                if (Main.BeginerManager.BeginerCheck(BeginerHandlingKind.Alliance_Preview))
                {
                    Main.BeginerManager.BeginerFinish(BeginerHandlingKind.Alliance_Preview);
                }
                if (Main.BeginerManager.BeginerCheck(BeginerHandlingKind.Change_Research))
                {
                    Main.BeginerManager.BeginerDo(BeginerHandlingKind.Change_Research, true);
                }
                Main.UIManager.UIMailBox.UpdateResources();
            }

            // The follow-up request is sent only after the new research record has been saved.
            SendMsg_004_008();
        }
        else
        {
            // The message ID is passed as the literal 17, not through the msg_ch14 enum that the
            // other handlers use.
            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, 17, ret, msg);
        }
    }

    //郵箱-聯盟-回報-試煉結果
    void RcvMsg_014_018(ByteArrayBuffer msg)
    {
        // The success code is 0; code 100 also carries a research record, and any other code is a
        // failure.
        byte ret = msg.ReadByte();
        if (ret == 0)//成功
        {
            //先強行存住
            ushort IDTemp = Main.SaveData.ResearchID.ID[Main.SaveData.ResearchID.SelectIndex - 1];

            //---
            RDBResearchID tmpResearchID = new RDBResearchID();
            // IDTemp was taken from the old ResearchID before this replacement; SelectIndex is
            // treated as 1-based, so SelectIndex 2 reads ID[1]. That old ID is what the gain
            // animation below shows.
            tmpResearchID.Deserialize(msg);
            //---
            Main.SaveData.ResearchID = tmpResearchID;
            // Both work counters are reset to zero after a trial result, on both the success and
            // the code-100 path.
            Main.SaveData.Mail.Alliance.WFood = 0;
            Main.SaveData.Mail.Alliance.WStone = 0;
            Main.SaveData.GetResearchItem(tmpResearchID);
            // Game status and touch lock are restored on both the 0 and 100 paths, so input is not
            // left locked after the result.
            Main.GameStatus = EGameStatus.Main;
            Main.ContralManager.IsLockTouch = false;
            if (Main.BeginerManager.BeginerCheck(BeginerHandlingKind.Alliance_Donate))
            {
                // The beginner lock is released before the donation step is finished.
                Main.BeginerManager.IsLock = false;
                Main.BeginerManager.BeginerFinish(BeginerHandlingKind.Alliance_Donate);
            }
            //---
            Main.RenderManager.ShowLightObject((ushort)100, (byte)(GameDefine.ECameraType.UI), Main.UIManager.UIMailBox.gameObject.transform.position + new Vector3(0, 0, -0.1f), Main.UIManager.UIMailBox.gameObject.transform.position + new Vector3(0, 0, -0.1f), null, Main.UIManager.UIMailBox.gameObject);

            // The effect holder is named so that OnClose can find it again with GameObject.Find;
            // renaming it on one side would leave the object undestroyed.
            GameObject ItemInfoObj = new GameObject();
            ItemInfoObj.name = "LightEffect_GetResearch";
            ItemInfoObj.transform.parent = Main.UIManager.UIMailBox.transform;
            // The z offset of -100 places the holder in front of the mail-box panel's content.
            ItemInfoObj.transform.localPosition = new Vector3(0f, 0f, -100f);
            ItemInfoObj.transform.localScale = Vector3.one;
            ItemInfoObj.layer = (int)GameDefine.ELayer.UI;
            MergeGainItem itemStory = new MergeGainItem(ItemInfoObj, IDTemp);
            itemStory.ActAfterAll(Main.UIManager.UIMailBox.gameObject, "Act_AfterEffect");

            MergeGainItem Temp = itemStory;

            // When the gain display closes, the named effect object is destroyed, then a success
            // message box is shown, and its confirm callback may open UI 18.
            Temp.OnClose = () =>
                {
                    GameObject compObj = GameObject.Find("LightEffect_GetResearch");
                    if (compObj != null)
                    {
                        GameObject.Destroy(compObj);
                    }
                    GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_RESEARCH_SUCCESS_TITLE, CONSTSTRING.UI_MAILBOX_RESEARCH_SUCCESS_INFO, delegate()
                    {//接續演出

                        // UI 18 opens only when beginner step 46 has not been passed and
                        // past_UsedResearch is already set.
                        if (Main.SaveData.Beginer.Pass(46) == false
                            && Main.SaveData.FlagS.GetFlag_Infinity((ushort)InfinityFlag_Typed.past_UsedResearch) == true)
                        {
                            Main.UIManager.ShowGameUI((byte)(ushort)18);
                        }
                    }, 63);
                };
            if (Main.UIManager.UIMailBox != null)
            {
                Main.UIManager.UIMailBox.GetGoalPoint(Main.SaveData.CastleLv);
                Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Alliance);
                //---
                Main.UIManager.UIMailBox.UpdateResources();
                // UIMailShop is called here without its own null check, unlike UIMailBox.
                Main.UIManager.UIMailShop.UpdateRedMark();
            }
        }
        else if (ret == 100)//有聯盟再給
        {
            // On code 100 the locks are released and the failure message is shown before the new
            // research record is read.
            Main.BeginerManager.IsLock = false;
            Main.ContralManager.IsLockTouch = false;
            Main.GameStatus = EGameStatus.Main;
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_RESEARCH_FAIL_TITLE, CONSTSTRING.UI_MAILBOX_RESEARCH_FAIL_INFO);

            RDBResearchID tmpResearchID = new RDBResearchID();
            tmpResearchID.Deserialize(msg);
            //---
            Main.SaveData.ResearchID = tmpResearchID;
            Main.SaveData.Mail.Alliance.WFood = 0;
            Main.SaveData.Mail.Alliance.WStone = 0;
            if (Main.UIManager.UIMailBox != null)
            {
                Main.UIManager.UIMailBox.GetGoalPoint(Main.SaveData.CastleLv);
                Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Alliance);
                //---
                Main.UIManager.UIMailBox.UpdateResources();
            }
        }
        else
        {
            // Other codes are reported under the mail channel with the mail_result message ID.
            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, (byte)NetMsg.msg_ch14.mail_result, ret, msg);
        }
    }

    //郵箱-聯盟-回報-七日收獲切換(編輯模式)
    void RcvMsg_014_019(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            // The seven-day switch replaces the research record and resets both work counters,
            // just like a trial result.
            RDBResearchID tmpResearchID = new RDBResearchID();
            tmpResearchID.Deserialize(msg);
            Main.SaveData.ResearchID = tmpResearchID;
            Main.SaveData.Mail.Alliance.WFood = 0;
            Main.SaveData.Mail.Alliance.WStone = 0;
            if (Main.UIManager.UIMailBox != null)
            {
                Main.UIManager.UIMailBox.GetGoalPoint(Main.SaveData.CastleLv);
                // Edit mode is toggled before the tab is rebuilt, so the table is drawn in the new
                // mode.
                Main.UIManager.UIMailBox.SwitchEditMode();
                Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Alliance);
                Main.UIManager.UIMailBox.UpdateResources();
            }
        }
        else
        {
            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, (byte)NetMsg.msg_ch14.mail_seven, ret, msg);
        }
    }

    //郵箱-聯盟-回報-投降
    void RcvMsg_014_020(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            // The kind byte selects which sub-payload follows; a kind other than 1 or 2 reads
            // nothing more and changes nothing.
            byte Kind = msg.ReadByte();

            RDBFlagTmpType FlagTmp = new RDBFlagTmpType();
            switch (Kind)
            {
                case 1://接下招降
                    // Kind 1 carries a temporary flag (event ID, then status), which is stored,
                    // and infinity flag 536 is then set.
                    FlagTmp.EvntID = msg.ReadUShort();
                    FlagTmp.EvntStatus = msg.ReadInt();
                    Main.SaveData.FlagS.SetFlag_Temporary(FlagTmp);
                    Main.SaveData.FlagS.SetFlag_Infinity(536, true);
                    //---
                    if (Main.SaveData.FlagS.GetFlag_Infinity((ushort)InfinityFlag_Typed.past_SubdueADB) == false)
                    {
                        // The slider is filled to 1.0 only while past_SubdueADB is unset, meaning
                        // before the reward from kind 2 has been claimed.
                        Main.UIManager.UIMailBox.Sld_ADB.sliderValue = 1.0f;
                    }
                    Main.UIManager.UIMailBox.RefreshADB();
                    Main.UIManager.UIMailBox.ResetPnl_AD_TalkRender((byte)EADBTalkIdx.subdued);                  
                    break;
                case 2://領取招降
                    RNet_StruggleReward tmpStruggleReward = new RNet_StruggleReward();
                    tmpStruggleReward.Deserialize(msg);
                    // A TreasureNum of 255 ends the handler before any item, resource, flag or UI
                    // change.
                    if (tmpStruggleReward.TreasureNum == (byte)255)
                    {
                        return;
                    }
                    for (int i = 0; i < tmpStruggleReward.TreasureS.Length; i++)
                    {
                        // Each treasure in the reward is added to the inventory one entry at a
                        // time, using its own ID and count.
                        GlobalFunction.AddCommItem(tmpStruggleReward.TreasureS[i].ID, tmpStruggleReward.TreasureS[i].Num);
                    }
                    // Food and stone are overwritten with the server totals, not added to.
                    Main.SaveData.Food = tmpStruggleReward.Food;
                    Main.SaveData.Stone = tmpStruggleReward.Stone;
                    GlobalFunction.MessageBox(tmpStruggleReward.TreasureS, true);
                    // Temporary flag 10022 is reset locally to status 0; these values come from
                    // the code, not from the buffer.
                    FlagTmp = new RDBFlagTmpType();
                    FlagTmp.EvntID = 10022;
                    FlagTmp.EvntStatus = 0;
                    Main.SaveData.FlagS.SetFlag_Temporary(FlagTmp);
                    // Setting past_SubdueADB here is what makes a later kind-1 reply skip the
                    // slider reset.
                    Main.SaveData.FlagS.SetFlag_Infinity((ushort)InfinityFlag_Typed.past_SubdueADB, true);
                    Main.UIManager.UIMailBox.RefreshADB();
                    break;
            }
        }
        else
        {
            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, (byte)NetMsg.msg_ch14.mail_surrender, ret, msg);
        }
    }

    //郵箱-聯盟-回報-公會推進
    void RcvMsg_014_021(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            // Gold is stored as the absolute value from the server.
            int gold = msg.ReadInt();
            Main.SaveData.Gold = gold;
            // The static helper-purchase state is reset to NotGetPoint before the tab is redrawn.
            UI_MailBox.buyHelperKind = UI_MailBox.buyKind.NotGetPoint;
            Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Alliance);

            RDBAllianceMember tmpAllianceMember = new RDBAllianceMember();
            tmpAllianceMember.Deserialize(msg);
            // A MemberID of 0 or below means no new member, so only positive IDs are added.
            if (tmpAllianceMember.MemberID > 0)
            {
                Main.SaveData.Mail.AddAllianceMember(tmpAllianceMember);
            }

            if (Main.UIManager.UIMailBox != null)
            {
                if (tmpAllianceMember.MemberID == 40)
                {
                    // The refresh timer is updated only when the added member has ID 40.
                    Main.UIManager.UIMailBox.UpdateRefreshTime();
                }
                Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Alliance);
                Main.UIManager.UIMailBox.UpdateContent();
            }
            AddDiamondCostTimes();
        }
        else if (ret == 1)
        {
            // Result 1 shows a hint only; nothing else is read from the buffer.
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
        }
        else
        {
            // Other codes are reported under the mail channel with the msg_fight message ID.
            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, (byte)NetMsg.msg_ch14.msg_fight, ret, msg);
        }
    }

    //郵箱-聯盟-回報-兌換助戰點
    void RcvMsg_014_022(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            // The kind byte picks between exchange and reset; any other value reads nothing more.
            Kind Type;
            int theARMP;
            Type = (Kind)msg.ReadByte();
            switch (Type)
            {
                case Kind.Exchange://兌換助戰點
                    //Food 與 ARMP數值交換
                    theARMP = msg.ReadInt();
                    // The exchange moves all local ARMP into WFood and zeroes ARMP, e.g. WFood 100
                    // and ARMP 30 give WFood 130 and ARMP 0. The int read into theARMP only
                    // advances the buffer; the amount moved comes from Main.SaveData.ARMP.
                    Main.SaveData.Mail.Alliance.WFood += Main.SaveData.ARMP;
                    Main.SaveData.ARMP = 0;
                    if (Main.UIManager.UIMailBox == null)
                    {
                        // The panel is opened first because the label and tab lines below use
                        // UIMailBox directly.
                        Main.UIManager.ShowGameUI(19);
                    }
                    Main.UIManager.UIMailBox.Label_ARMP_Nums.text = Main.SaveData.ARMP.ToString();
                    Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Alliance);
                    Main.UIManager.UIMailBox.UpdateResources();
                    break;
                case Kind.Reactivate://重置助戰點
                    theARMP = msg.ReadInt();
                    // On reset, ARMP takes the server value as it is.
                    Main.SaveData.ARMP = theARMP;
                    Main.UIManager.UIMailBox.Label_ARMP_Nums.text = Main.SaveData.ARMP.ToString();
                    break;
            }
        }
        else
        {
            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, (byte)NetMsg.msg_ch14.msg_getmp, ret, msg);
        }
    }

    //郵箱-聯盟-回報-聯盟資訊
    void RcvMsg_014_023(ByteArrayBuffer msg)
    {
        // TheMsg is created before the result byte is checked but is only filled and stored on
        // success.
        RDBMail TheMsg = new RDBMail();
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            TheMsg.Deserialize(msg);
            // The whole mail record is replaced, including the alliance work counters and member
            // list that other handlers update in place.
            Main.SaveData.Mail = TheMsg;
            //刷新紅色標記
            Main.UIManager.UIMailShop.UpdateRedMark();

            Main.UIManager.UIMailBox.UpdateRefreshTime();
            Main.UIManager.UIMailBox.UpdateContent();
        }
        else
        {
            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, (byte)NetMsg.msg_ch14.msg_getfrend, ret, msg);
        }
    }

    /// <summary>
    /// Handles the reply to an alliance join request. A non-empty ErrorString at the end means a
    /// message box is shown and bSend014_024 is cleared.
    /// </summary>
    void RcvMsg_014_024(ByteArrayBuffer msg)
    {
        string ErrorString = string.Empty;
        byte ret = msg.ReadByte();

        // When SwitchInfo.Research is 1 the handler stops right after reading the result byte,
        // with no UI change and bSend014_024 left as it is.
        if (Main.SwitchInfo.Research == 1)//教育
        {
            return;
        }

        switch (ret)
        {
            // Codes 101, 102, 104 and 106 each map to a fixed message and are handled by the
            // shared block after the switch.
            case (byte)101:
                            ErrorString = "無效的邀請碼";
                            break;
            case (byte)102:
                            ErrorString = "對方聯盟成員已滿";
                            break;
            case (byte)104:
                            ErrorString = CONSTSTRING.UI_MAILBOX_ALLIANCE_INVIATION_FAIL;
                            break;
            case (byte)106:
                            ErrorString = CONSTSTRING.UI_MAILBOX_ALLIANCE_INVIATION_ALLREADY;
                            break;
            case (byte)0://成功
                            // On success the alliance UI is closed. If the chat panel is closed,
                            // it is opened and bSend13_1 is set; otherwise message 013_001 is sent
                            // at once.
                            Main.UIManager.CloseGameUI((byte)UI_NUM.UI_ALLIANCE);
                            if (Main.UIManager.UIChat.TweenPositionKind == UI_Chat.TP_Kind.Close)
                            {
                                Main.UIManager.UIChat.OnActiveClick(null, null);
                                Main.UIManager.UIChat.bSend13_1 = true;
                            }
                            else
                            {
                                SendMsg_013_001();
                            }
                            ErrorString = string.Empty;
                            break;
            default://Fail
                            // Unknown codes clear bSend014_024 here, since ErrorString stays empty
                            // and the block below does not run for them.
                            bSend014_024 = false;
                            NetFailResult((byte)CHANNELID.CHANNEL_MAIL, (byte)NetMsg.msg_ch14.mail_makejoin, ret, msg);
                            break;
        }
        // Only the four known error codes reach this block; success leaves ErrorString empty.
        if (ErrorString != string.Empty)
        {
            bSend014_024 = false;
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, ErrorString);
        }
    }

    //社交列表-邀請列表-邀請達標回傳
    void RcvMsg_015_001(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            // The event-kind byte is read so that the flag fields after it start at the right
            // position.
            byte evntKind = (byte)msg.ReadByte();
            //吃旗標
            RDBFlagTmpType FlagTmp = new RDBFlagTmpType();
            FlagTmp.EvntID = msg.ReadUShort();
            FlagTmp.EvntStatus = msg.ReadInt();
            // The temporary flag is stored before the invite list is refreshed, so the refresh
            // sees the new status.
            Main.SaveData.FlagS.SetFlag_Temporary(FlagTmp);
            Main.UIManager.UIInvite.RefreshInvite();
        }
        else
        {
            NetFailResult((byte)CHANNELID.CHANNEL_SOCIAL, (byte)NetMsg.msg_ch15.InvitationCon_Tg, ret, msg);
        }
    }

    //社交列表-邀請列表-點擊你的邀請碼回傳
    void RcvMsg_015_002(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            ushort flagID = msg.ReadUShort();
            bool value = msg.ReadBool();
            // The server chooses both the flag ID and its value, and both are stored as sent.
            Main.SaveData.FlagS.SetFlag_Infinity(flagID, value);
        }
        else
        {
            NetFailResult((byte)CHANNELID.CHANNEL_SOCIAL, (byte)NetMsg.msg_ch15.InvitationCon_ID, ret, msg);
        }
    }

    //社交列表-邀請列表-領取回傳
    void RcvMsg_015_003(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            RDBFlagTmpType FlagTmp = new RDBFlagTmpType();
            FlagTmp.EvntID = msg.ReadUShort();
            FlagTmp.EvntStatus = msg.ReadInt();
            // The flag status is stored first; the chain below compares that status with the
            // thresholds in params 133 to 136.
            Main.SaveData.FlagS.SetFlag_Temporary(FlagTmp);
            //檢查完成數字是否給過，沒給過直接幫玩家點擊領取	
            if (FlagTmp.EvntStatus >= Main.TableManager.GetParm(136).N1
                && Main.SaveData.FlagS.GetFlag_Infinity(Main.TableManager.GetParm(136).N2) == false)
            {
                // Params are checked from 136 down to 133, and the else-if chain stops at the
                // first one whose threshold N1 is met and whose flag N2 is unset. So one reply
                // claims at most one reward: if both 134 and 133 qualify, only 134 is claimed.
                Main.UIManager.UIKakao.OnClick_GetInviteReward(136);
            }
            else if (FlagTmp.EvntStatus >= Main.TableManager.GetParm(135).N1
               && Main.SaveData.FlagS.GetFlag_Infinity(Main.TableManager.GetParm(135).N2) == false)
            {
                Main.UIManager.UIKakao.OnClick_GetInviteReward(135);
            }
            else if (FlagTmp.EvntStatus >= Main.TableManager.GetParm(134).N1
               && Main.SaveData.FlagS.GetFlag_Infinity(Main.TableManager.GetParm(134).N2) == false)
            {
                Main.UIManager.UIKakao.OnClick_GetInviteReward(134);
            }
            else if(FlagTmp.EvntStatus >= Main.TableManager.GetParm(133).N1
               && Main.SaveData.FlagS.GetFlag_Infinity(Main.TableManager.GetParm(133).N2) == false)
            {
                Main.UIManager.UIKakao.OnClick_GetInviteReward(133);
            }

            // The content and resources are refreshed whether or not a reward was claimed.
            Main.UIManager.UIKakao.UpdateContent();
            Main.UIManager.UIKakao.UpdateResources();
        }
        else
        {
            NetFailResult((byte)CHANNELID.CHANNEL_SOCIAL, (byte)NetMsg.msg_ch15.InvitationCon_Tt, ret, msg);
        }
    }

    //社交列表-邀請列表-回報-賺取助戰點
    void RcvMsg_015_004(ByteArrayBuffer msg)
    {
        
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            int Itemid = 0;
            int count = 0;
            Itemid = msg.ReadInt();
            count = msg.ReadInt();
            // The item ID arrives as an int and is narrowed through Int_To_Ushort before it is
            // added with the received count.
            GlobalFunction.AddCommItem(GlobalFunction.Int_To_Ushort(Itemid), count, false);
            Main.UIManager.UIKakao.UpdateContent();
            Main.UIManager.UIKakao.UpdateResources();
        }
        else
        {
            NetFailResult((byte)CHANNELID.CHANNEL_SOCIAL, (byte)NetMsg.msg_ch15.msg_getmp2, ret, msg);
        }
    }

    //社交列表-Kakao列表-Kakao收禮回傳
    void RcvMsg_015_005(ByteArrayBuffer msg)
    {

        byte ret = msg.ReadByte();
        // These are declared outside the switch because more than one case assigns them.
        RDBFlagTmpType FlagTmp;
        RNet_StruggleReward tmpStruggleReward;
        switch (ret)
        {
            case (byte)255:
                GlobalFunction.MessageBox("信件", "此玩家不存在");
                //拒絕帳號不存在時收下，讓其消失
                Main.KakaoManager.Kakao_AcceptGameMessage(false, Main.UIManager.UIMailBox.TmpKKGiftMsgID);
                break;
            case (byte)0:
                // The gift message is accepted before the reward is read; the reward record comes
                // before the flag fields in the payload.
                Main.KakaoManager.Kakao_AcceptGameMessage(false, Main.UIManager.UIMailBox.TmpKKGiftMsgID);
                tmpStruggleReward = new RNet_StruggleReward();
                tmpStruggleReward.Deserialize(msg);
                //拿寶物
                Main.SaveData.GetStruggleReward(tmpStruggleReward, true);
                GlobalFunction.MessageBox(tmpStruggleReward.TreasureS, true);
                FlagTmp = new RDBFlagTmpType();
                FlagTmp.EvntID = msg.ReadUShort();
                FlagTmp.EvntStatus = msg.ReadInt();
                Main.SaveData.FlagS.SetFlag_Temporary(FlagTmp);
                // The mail-box refresh runs only while the panel is open.
                if (Main.UIManager.UIMailBox.Opened)
                {
                    Main.UIManager.UIMailBox.UpdateContent();
                    Main.UIManager.UIMailBox.UpdateResources();
                    Main.UIManager.UIMailBox.UpdateTabMark();
                }
                break;
            case (byte)254:
                FlagTmp = new RDBFlagTmpType();
                FlagTmp.EvntID = msg.ReadUShort();
                FlagTmp.EvntStatus = msg.ReadInt();
                Main.SaveData.FlagS.SetFlag_Temporary(FlagTmp);
                // On code 254 the flag is still stored; the cap shown is the literal 100, not a
                // value read from the server.
                GlobalFunction.MessageBox("信件", string.Format("收禮已達每日上限({0}個)", 100));
                break;
            default:
                NetFailResult((byte)CHANNELID.CHANNEL_SOCIAL, (byte)NetMsg.msg_ch15.msg_recv, ret, msg);
                break;
        }
    }

    //社交列表-Kakao列表-Kakao傳禮回傳
    void RcvMsg_015_006(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        switch (ret)
        {
            case (byte)255:
                // Codes 255, 254 and 253 each show a fixed message and read nothing more from the
                // buffer.
                GlobalFunction.MessageBox("Kakao", "送禮已達上限(30個)");
                break;
            case (byte)254:
                GlobalFunction.MessageBox("Kakao", "不能重複送同一個玩家");
                break;
            case (byte)253:
                GlobalFunction.MessageBox("Kakao", "此玩家非你的好友");
                break;
            case (byte)0:
                // On success the updated temporary flag is stored and the UIKakao content is
                // redrawn.
                RDBFlagTmpType FlagTmp = new RDBFlagTmpType();
                FlagTmp.EvntID = msg.ReadUShort();
                FlagTmp.EvntStatus = msg.ReadInt();
                Main.SaveData.FlagS.SetFlag_Temporary(FlagTmp);
                Main.UIManager.UIKakao.UpdateContent();
                break;
            default:
                NetFailResult((byte)CHANNELID.CHANNEL_SOCIAL, (byte)NetMsg.msg_ch15.msg_send, ret, msg);
                break;
        }
    }

    //開包-正常開包
    void RcvMsg_016_001(ByteArrayBuffer msg)
    {
        byte ret = msg.ReadByte();
        if (ret == 0)
        {
            #region 獲得獎勵
            // Vouchers is read to keep the wire order; the display array below is sized by generals plus items.
            int Vouchers = msg.ReadInt();//優惠卷數量
            //開出來的人
            byte GridNum = msg.ReadByte();//將領數
            // The general count is a byte, so at most 255 generals; each one is read and added to
            // the general bag as it arrives.
            RDBGeneralSpace[] GridS = new RDBGeneralSpace[GridNum];
            for (int i = 0; i < GridNum; i++)
            {
                GridS[i] = new RDBGeneralSpace();
                GridS[i].Deserialize(msg);
                Main.SaveData.GeneralBag.AddGeneral(GridS[i], 0);
            }
            //開出來的東西
            byte ItemNum = msg.ReadByte();//道具數
            // Each item ID is added with a quantity of 1, so a repeated ID in the list gives one
            // copy per occurrence.
            ushort[] ItemIDs = new ushort[ItemNum];
            for (int i = 0; i < ItemNum; i++)
            {
                ItemIDs[i] = msg.ReadUShort();
                GlobalFunction.AddCommItem(ItemIDs[i], 1, false);
            }
            //---
            byte GachaTicket = msg.ReadByte();
            // Gold and the gacha-point quantity are overwritten with the server values, not added
            // to.
            int Gold = msg.ReadInt();

            Main.SaveData.ItemS.Quant[16] = GachaTicket;//第16號物品為包子點數
            Main.SaveData.Gold = Gold;

            //記錄 免費抽卡 時間
            Main.SaveData.FreeDrawTime = msg.ReadDateTime();
            // Each panel is refreshed only if it exists, so the reply is safe to handle while
            // those panels are closed.
            if (Main.UIManager.UIMain != null)
            {
                Main.UIManager.UIMain.RefreshResource();
            }
            if (Main.UIManager.UIOnlineStore != null)
            {
                Main.UIManager.UIOnlineStore.LoadPlayerResources();
                Main.UIManager.UIOnlineStore.RefreshGachaNum();
            }
            #endregion

            #region 訊息顯示
            RNet_StruggleReward _StruggleReward = new RNet_StruggleReward();
            // Generals fill indices 0 to GridNum-1 and items follow at offset GridNum; for example
            // 2 generals and 3 items give length 5, with items at 2, 3 and 4.
            _StruggleReward.TreasureS = new RNet_Reward_Treasure[GridNum + ItemNum];
            //ChestKind 0:invaild 1:Gr_Get 2:Tr_Get
            //ID 武將:TimeS得背包武將ID 物品:物品ID
            // Num 武將:TimeS得背包武將Lv 物品:物品數量
            //Kind 0:無 1:武將 2:其他(Is_TheSameKind用)
            for (int i = 0; i < GridNum; i++)
            {
                if (i < GridNum)
                {
                    _StruggleReward.TreasureS[i].ChestKind = 1;
                    _StruggleReward.TreasureS[i].ID = GridS[i].ID;
                    // For a general entry, Num carries the general's level, not a count.
                    _StruggleReward.TreasureS[i].Num = GridS[i].Lv;
                    _StruggleReward.TreasureS[i].Kind = (byte)1;
                }
            }
            for (int i = 0; i < ItemNum; i++)
            {
                _StruggleReward.TreasureS[i + GridNum].ChestKind = 2;
                _StruggleReward.TreasureS[i + GridNum].ID = ItemIDs[i];
                // Each item entry shows a count of 1, matching the single copy added above.
                _StruggleReward.TreasureS[i + GridNum].Num = 1;
                _StruggleReward.TreasureS[i + GridNum].Kind = (byte)1;
            }

            GlobalFunction.MessageBox(_StruggleReward.TreasureS, true, delegate()
                                {
                                    // After the reward box closes, the gacha-end tutorial step, if
                                    // active, resets UI animation, closes the pack UI and advances
                                    // the tutorial.
                                    if (Main.BeginerManager.BeginerCheck(BeginerHandlingKind.GachaEnd))
                                    {
                                        Main.UIManager.ResetUIAniamtion();
                                        Main.UIManager.CloseGameUI((byte)UI_NUM.UI_FUDAI);
                                        Main.BeginerManager.BeginerDo(BeginerHandlingKind.GachaEnd, true);
                                    }
                                }, MsgBox_TreasureTypes.Gacha);



            if (Main.UIManager.UIOnlineStore != null)
            {
                Main.UIManager.UIOnlineStore.CheckReadyToSell();
            }
            #endregion
            // AddDiamondCostTimes runs only on the success path.
            AddDiamondCostTimes();
        }
        else
        {
            // Failures are reported under the opening channel with the msg_open message ID.
            NetFailResult((byte)CHANNELID.CHANNEL_OPENING, (byte)NetMsg.msg_ch16.msg_open, ret, msg);
        }
    }
}
