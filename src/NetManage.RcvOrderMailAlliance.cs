/*
 * Handles the server's replies for store orders and coupons (group 12), mail (group 13) and
 * alliance actions (group 14). Each handler first reads a result byte. On the accepted code it
 * reads the rest of the buffer in a fixed field order into Main.SaveData, then refreshes the
 * affected UI panels. Most other codes go to NetFailResult together with the handler's group and
 * sub numbers. Because every read advances the same buffer, field order must match the server's
 * layout exactly. RunDelegate lets a caller queue ActionAfterRcv so that it runs once when the
 * matching reply is handled; it is checked against MainNO and SecNo.
 */
using UnityEngine;
using System;
using LanmeLor.Memory;

/// <summary>
/// 接收到Server回傳Msg的Process Function
/// </summary>
public partial class NetManage : MobileNetBase, IGameReStart
{
    #region 012 - Order and Coupons
    /// <summary>
    /// Purchase reply; result 0 and result 100 both take the success path. The reads happen in this
    /// order: shop result, troop quantities, item quantities, coupons, one temporary flag, glory
    /// battle, glory treasure. The follow-up actions are then chosen from
    /// UIOnlineStore.CurSelectProduct, so that selection must still be the product that was bought
    /// when this reply arrives.
    /// </summary>
    private void RcvMsg_012_001(ByteArrayBuffer msg)
    {
        byte _Res = msg.ReadByte();
        if (_Res == 0 || _Res == 100)
        {
            RNet_OnlineShopResult r = new RNet_OnlineShopResult();
            r.Deserialize(msg);
            // The current Food, Stone and Gold are copied to the feedback panel before
            // PurchaseReturn is called further down, so the panel keeps the values as they were
            // before this reply was applied.
            Main.UIManager.UIOStoreFeedback.PreFood = Main.SaveData.Food;
            Main.UIManager.UIOStoreFeedback.PreStone = Main.SaveData.Stone;
            Main.UIManager.UIOStoreFeedback.PreGold = Main.SaveData.Gold;
            // The troop list is an int count followed by (byte id, byte quantity) pairs. Each
            // quantity replaces the stored value rather than adding to it, and the id is used
            // directly as an index into TroopS.Quant.
            int troopCount = msg.ReadInt();
            byte id;
            byte quant;
            for (int i = 0; i < troopCount; i++)
            {
                id = msg.ReadByte();
                quant = msg.ReadByte();
                Main.SaveData.TroopS.Quant[id] = quant;
            }
            // Drop data is looked up by the selected product's ItemID; its Pack value decides
            // below whether the received item change is recorded for the feedback panel.
            RDropItemData Drop = Main.TableManager.GetDropItemData(Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID);
            troopCount = msg.ReadInt();
            for (int i = 0; i < troopCount; i++)
            {
                id = msg.ReadByte();
                quant = msg.ReadByte();
                //如果是單一物品包，紀錄下來...
                if (Drop.Pack == 0)
                {
                    Main.UIManager.UIOStoreFeedback.ItemID = id;
                    // The difference must be taken before the next line overwrites the stored
                    // quantity. For example, if 3 were held and 5 are received, ItemNums is 2. If
                    // several items arrive while Pack is 0, the last pair wins.
                    Main.UIManager.UIOStoreFeedback.ItemNums = quant - Main.SaveData.ItemS.Quant[id];
                }
                Main.SaveData.ItemS.Quant[id] = quant;
            }
            // Coupons are sent as an int count followed by that many ushort values, and they are
            // passed to PurchaseReturn.
            int couponsCount = msg.ReadInt();
            ushort[] coupons = new ushort[couponsCount];
            for (int i = 0; i < coupons.Length; i++)
            {
                coupons[i] = msg.ReadUShort();
            }

            // The temporary flag is a ushort event id followed by an int status, stored through
            // SetFlag_Temporary.
            RDBFlagTmpType tFlag = new RDBFlagTmpType();
            tFlag.EvntID = msg.ReadUShort();
            tFlag.EvntStatus = msg.ReadInt();

            Main.SaveData.FlagS.SetFlag_Temporary(tFlag);
            // The store receives the parsed result, the raw result code (0 or 100) and the coupon
            // list.
            OnlineStore.Inst.PurchaseReturn(r, _Res, coupons);

            // Both glory structures are read for every product, which keeps the read order fixed;
            // only the product 45 branch uses them.
            RNet_GloryBattleS gBattle = new RNet_GloryBattleS();
            RNet_GloryTreasureS gTreasure = new RNet_GloryTreasureS();
            gBattle.Deserialize(msg);
            gTreasure.Deserialize(msg);

            //支付功能善後
            AddDiamondCostTimes();
            // This if chain handles products 14, 21–23 and 45, and the switch below handles 24–30.
            // The two sets of ids do not overlap, so at most one of the two acts on any given
            // purchase.
            if (Main.UIManager.UIOnlineStore.CurSelectProduct.ID == 14)
            {        //挑戰卷
                Main.SaveData.FlagS.ClearFlag_Temporary(20001);
                Main.UIManager.UIEventMenu.challengeCount = 3;
                Main.UIManager.CloseGameUI(14);
                Main.UIManager.UIEventMenu.Refresh();
                Main.UIManager.UIMailShop.UpdateEventMark();
            }
            else if (Main.UIManager.UIOnlineStore.CurSelectProduct.ID == 21)
            {   //購買第一座升級格
                Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTechCourse1, true);
                GlobalFunction.ReFreshMainUI(false);
            }
            else if (Main.UIManager.UIOnlineStore.CurSelectProduct.ID == 22)
            {   //購買第二座升級格
                Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTechCourse2, true);
                GlobalFunction.ReFreshMainUI(false);
            }
            else if (Main.UIManager.UIOnlineStore.CurSelectProduct.ID == 23)
            {   //購買第三座升級格
                Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTechCourse3, true);
                GlobalFunction.ReFreshMainUI(false);
            }
            else if (Main.UIManager.UIOnlineStore.CurSelectProduct.ID == 45)
            {   //購買 榮耀戰役
                //支付記錄 gBattle ，並強制把頁面關掉，再重新刷新
                Main.SaveData.GloryBattleID = gBattle.CloneTo();
                // The server's battle and treasure data are handed to the event menu before the UI
                // is closed and the menu refreshed.
                Main.UIManager.UIEventMenu.GetChallengerInfoFromServer(gBattle, gTreasure);
                Main.UIManager.CloseGameUI(14);
                Main.UIManager.UIEventMenu.Refresh();
            }
            // Every product from 24 to 30 sets its own permanent flag. The shared follow-up that
            // closes the UI, blocks further buying and refreshes troops is driven by
            // isBuyTroopProduct.
            bool isBuyTroopProduct = false;
            switch (Main.UIManager.UIOnlineStore.CurSelectProduct.ID)
            {
                case 24:
                    Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTroopTrainCourse4ID, true);
                    isBuyTroopProduct = true;
                    break;
                case 25:
                    Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTroopTrainCourse5ID, true);
                    isBuyTroopProduct = true;
                    break;
                case 26:
                    Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTroopTrainCourse6ID, true);
                    isBuyTroopProduct = true;

                    // When the returned item is 26 and its current sale price is 0, the troop
                    // screen is switched straight to the second page, and its label and background
                    // are updated before the refresh.
                    if (r.Item_id == 26 && OnlineStore.Inst.GetPriceByID(Main.TableManager.CurrentSaleResourceData, r.Item_id) == 0)
                    {
                        Main.TroopManager.CurrentChangeTroopPage = TroopManage.ChangeTroopPages.NUM_2_Page;
                        Main.UIManager.UITroop.TroopNumberLb.text = "2";
                        Main.UIManager.UITroop.ChangeTroopBG.spriteName = "BTN_023";

                        Main.UIManager.UITroop.RefreshTroop();
                    }
                    // Product 26 logs its analytics event here, which is why the later check for
                    // 24–30 excludes 26: otherwise it would be logged twice.
                    GoogleAnalytics.instance.LogEvent("Event", "消耗鑽石", "介面消費", "第二產兵頁", OnlineStore.Inst.GetPriceByID(Main.TableManager.CurrentSaleResourceData, 26));
                    break;
                case 27:
                    Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTroopTrainCourse7ID, true);
                    isBuyTroopProduct = true;
                    break;
                case 28:
                    Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTroopTrainCourse8ID, true);
                    isBuyTroopProduct = true;
                    break;
                case 29:
                    Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTroopTrainCourse9ID, true);
                    isBuyTroopProduct = true;
                    break;
                case 30:
                    Main.SaveData.FlagS.SetFlag_Infinity((byte)NewUserStorageFlagId.BuyTroopTrainCourse10ID, true);
                    isBuyTroopProduct = true;
                    break;
                default:
                    break;
            }
            if (isBuyTroopProduct)
            {
                Main.UIManager.CloseGameUI(14);
                Main.UIManager.UITroop.canBuy = false;
                Main.UIManager.UITroop.RefreshTroop();
            }
            // Every successful purchase refreshes the entry of the selected product, whatever its
            // id.
            Main.UIManager.UIOnlineStore.RefreshProduct(Main.UIManager.UIOnlineStore.CurSelectProduct.ID);
            byte tid = Main.UIManager.UIOnlineStore.CurSelectProduct.ID;
            // Both analytics checks use the id read back from CurSelectProduct. Ids 21–23 share
            // one event label, and ids 24–30 other than 26 share another; each event includes the
            // product's price from the current sale table.
            if (tid >= 21 && tid <= 23)
            {
                GoogleAnalytics.instance.LogEvent("Event", "消耗鑽石", "介面消費", "購買建築升級格", OnlineStore.Inst.GetPriceByID(Main.TableManager.CurrentSaleResourceData, tid));
            }
            if (tid >= 24 && tid <= 30 && tid != 26)
            {
                GoogleAnalytics.instance.LogEvent("Event", "消耗鑽石", "介面消費", "購買產兵格", OnlineStore.Inst.GetPriceByID(Main.TableManager.CurrentSaleResourceData, tid));
            }
        }
        else
        {
            // Any code other than 0 or 100 is passed to NetFailResult with (12, 1) before
            // purchasefalse is called, and none of the rest of the buffer is read.
            NetFailResult(12, 1, _Res, msg);
            OnlineStore.Inst.purchasefalse();
        }
    }

    /// <summary>
    /// Coupon redemption reply, which reads only the result byte. Code 0 clears the input label.
    /// Codes 1 to 5 show a fixed message, with 1 and 2 sharing the same text. Any other code goes
    /// to NetFailResult.
    /// </summary>
    private void RcvMsg_012_002(ByteArrayBuffer msg)
    {
        byte _Res = msg.ReadByte();
        switch (_Res)
        {
            case 0:
                //清除數字框
                Main.UIManager.UICoupon.Lbl_CouponNum.text = string.Empty;
                break;
            case 1:   //不存在
                GlobalFunction.MessageBox("訊息", "無效的號碼");
                break;
            case 2: //已被使用
                GlobalFunction.MessageBox("訊息", "無效的號碼");
                break;
            case 3:
                GlobalFunction.MessageBox("訊息", "此號碼已經被使用");
                break;
            case 4:
                GlobalFunction.MessageBox("訊息", "Invalid Numbers");
                break;
            case 5:
                GlobalFunction.MessageBox("訊息", "伺服器 維護中");
                break;
            default:
                NetFailResult(12, 2, _Res, msg);
                break;
        }
    }
    #endregion

    #region 013 - Mail
    /// <summary>
    /// Full mailbox load. The deserialized RDBMail replaces SaveData.Mail as a whole, and
    /// FakeBattleMailCount is reset to 0.
    /// </summary>
    private void RcvMsg_013_001(ByteArrayBuffer msg)
    {
        RDBMail TMail = new RDBMail();
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            TMail.Deserialize(msg);
            Main.SaveData.Mail = TMail;
            Main.SaveData.FakeBattleMailCount = 0;
            Main.UIManager.UIMailShop.UpdateRedMark();
            // bSend014_024 is cleared as soon as it is seen, so the success message and the panel
            // reloads happen once per flag set. Panels 57, 29 and 19 are closed and reopened only
            // if they are currently active. Without the flag, panel 19 is simply shown.
            if (bSend014_024)
            {
                bSend014_024 = false;
                GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_ALLIANCE_BUTTONLABEL, CONSTSTRING.UI_MAILBOX_ALLIANCE_INVIATION_SUCCESS);
                if (Main.UIManager.UIGuildInfo.isActiveAndEnabled)
                {
                    Main.UIManager.CloseGameUI(57);
                    Main.UIManager.ShowGameUI(57);
                }
                if (Main.UIManager.UIRank.isActiveAndEnabled)
                {
                    Main.UIManager.CloseGameUI(29);
                    Main.UIManager.ShowGameUI(29);
                }
                if (Main.UIManager.UIMailBox.isActiveAndEnabled)
                {
                    Main.UIManager.CloseGameUI(19);
                    Main.UIManager.ShowGameUI(19);
                }
            }
            else
            {
                Main.UIManager.ShowGameUI(19);
            }
            Main.UIManager.UIMailBox.UpdateContent();

            // A pending alliance-tab request from chat switches the mailbox to the Alliance tab
            // once and then clears the request.
            if (Main.UIManager.UIChat.tabAlliance == true)
            {
                Main.UIManager.UIMailBox.Tab_OnClick((int)UI_MailBox.TabTypes.Alliance);
                Main.UIManager.UIChat.tabAlliance = false;
            }
        }
        else
        {
            NetFailResult(13, 1, _Res, msg);
        }
    }

    /// <summary>
    /// Mail refresh. Before the new mail is read, it totals Chg_Food and Chg_Stone over new revenge
    /// records in which this player defended and the attacker won, and logs any positive totals.
    /// For example, two such records losing 100 and 50 food log 150.
    /// </summary>
    private void RcvMsg_013_002(ByteArrayBuffer msg)
    {
        RDBMail TMail = new RDBMail();
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            int mailChg_Food = 0, mailChg_Stone = 0;
            // This loop has to read the old SaveData.Mail, so it must run before the assignment
            // below replaces it.
            foreach (var battle in Main.SaveData.Mail.RevengeRecord)
            {
                if (battle.IsNew && battle.Def_ID == Main.SaveData.PlayerID && battle.AtkIsWin)
                {
                    mailChg_Food += battle.Chg_Food;
                    mailChg_Stone += battle.Chg_Stone;
                }
            }
            if (mailChg_Food > 0)
            {
                GoogleAnalytics.instance.LogEvent("Mail", "消耗糧食", "PVP損失", "被掠奪損失糧食", mailChg_Food);
            }
            if (mailChg_Stone > 0)
            {
                GoogleAnalytics.instance.LogEvent("Mail", "消耗礦物", "PVP損失", "被掠奪損失礦物", mailChg_Stone);
            }

            TMail.Deserialize(msg);
            Main.SaveData.Mail = TMail;
            Main.UIManager.UIMailShop.UpdateRedMark();
        }
        else
        {
            NetFailResult(13, 2, _Res, msg);
        }
    }

    /// <summary>
    /// Same steps as RcvMsg_013_002: loss totals are logged from the old revenge records before the
    /// mail is replaced. The only difference is the failure sub number 3.
    /// </summary>
    private void RcvMsg_013_003(ByteArrayBuffer msg)
    {
        RDBMail TMail = new RDBMail();
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            int mailChg_Food = 0, mailChg_Stone = 0;
            foreach (var battle in Main.SaveData.Mail.RevengeRecord)
            {
                if (battle.IsNew && battle.Def_ID == Main.SaveData.PlayerID && battle.AtkIsWin)
                {
                    mailChg_Food += battle.Chg_Food;
                    mailChg_Stone += battle.Chg_Stone;
                }
            }
            if (mailChg_Food > 0)
            {
                GoogleAnalytics.instance.LogEvent("Mail", "消耗糧食", "PVP損失", "被掠奪損失糧食", mailChg_Food);
            }
            if (mailChg_Stone > 0)
            {
                GoogleAnalytics.instance.LogEvent("Mail", "消耗礦物", "PVP損失", "被掠奪損失礦物", mailChg_Stone);
            }
            
            TMail.Deserialize(msg);
            Main.SaveData.Mail = TMail;
            Main.UIManager.UIMailShop.UpdateRedMark();
        }
        else
        {
            NetFailResult(13, 3, _Res, msg);
        }
    }

    /// <summary>
    /// 刪除郵件回應
    /// </summary>
    /// <param name="msg"></param>
    private void RcvMsg_013_004(ByteArrayBuffer msg)
    {        
        // Mail-deletion reply. It reads the mail, the flags and the event flags in that order.
        // Clones of the flags replace SaveData.FlagS and Event_T_FlagS, and the mail replaces
        // SaveData.Mail. UIMailShop is null-checked here, and the beginner scene check runs only
        // while the game status is Main.
        RDBMail TMail = new RDBMail();
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            RDBFlagS TFlag = new RDBFlagS();
            RDB_Event_T_FlagS TEvtFlag = new RDB_Event_T_FlagS();
            TMail.Deserialize(msg);
            TFlag.Deserialize(msg);
            TEvtFlag.Deserialize(msg);
            Main.SaveData.FlagS = TFlag.Clone();
            Main.SaveData.Event_T_FlagS = TEvtFlag.Clone();
            Main.SaveData.Mail = TMail;
            Main.SaveData.FakeBattleMailCount = 0;
            if (Main.UIManager.UIMailShop != null)
            {
                Main.UIManager.UIMailShop.UpdateRedMark();
            }
            if(Main.GameStatus == EGameStatus.Main)
            {
                Main.BeginerManager.MainSceneCheck();
            }
        }
        else
        {
            NetFailResult(13, 4, _Res, msg);
        }
    }

    /// <summary>
    /// Sets one temporary flag from a ushort event id followed by an int status.
    /// </summary>
    private void RcvMsg_013_005(ByteArrayBuffer msg)
    {
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            RDBFlagTmpType tFlag = new RDBFlagTmpType();
            tFlag.EvntID = msg.ReadUShort();
            tFlag.EvntStatus = msg.ReadInt();

            Main.SaveData.FlagS.SetFlag_Temporary(tFlag);
        }
        else
        {
            NetFailResult(13, 5, _Res, msg);
        }
    }
    /// <summary>
    /// Server-stored mail list. A ushort count of 0 returns at once, leaving the mailbox and the
    /// red mark untouched. Otherwise each message is deserialized in order and the whole array is
    /// handed to InitSqlMail.
    /// </summary>
    private void RcvMsg_013_010(ByteArrayBuffer msg)
    {
        RNet_SqlMailMessage[] result;
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            ushort count = msg.ReadUShort();
            if (count <= 0)
                return;
            result = new RNet_SqlMailMessage[count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new RNet_SqlMailMessage();
                result[i].Deserialize(msg);
            }
            Main.UIManager.UIMailBox.InitSqlMail(result);
            Main.UIManager.UIMailShop.UpdateRedMark();
        }
        else
        {
            NetFailResult(13, 10, _Res, msg);
        }
    }
    /// <summary>
    /// Claim reply for server-stored mail. It reads a troop-full byte, a ushort count and (int id,
    /// int count) pairs, then a second ushort-counted list in the same shape. A first count of 0
    /// returns before the second list, the mailbox updates and the troop-full message.
    /// </summary>
    private void RcvMsg_013_011(ByteArrayBuffer msg)
    {
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            byte _isTroopFull;
            _isTroopFull = msg.ReadByte();
            ushort count = msg.ReadUShort();
            int[] itemID = new int[count];
            int[] itemCount = new int[count];
            if (count <= 0)
                return;
            for (int i = 0; i < itemID.Length; i++)
            {
                itemID[i] = msg.ReadInt();
                itemCount[i] = msg.ReadInt();
            }
            ushort count2 = msg.ReadUShort();
            int[] gachaItemID = new int[count2];
            int[] gachaItemCount = new int[count2];
            for (int i = 0; i < count2; i++)
            {
                gachaItemID[i] = msg.ReadInt();
                gachaItemCount[i] = msg.ReadInt();
            }
            Main.UIManager.UIMailBox.GiveSqlMailItem(itemID, itemCount, gachaItemID, gachaItemCount);
            Main.UIManager.UIMailBox.UpdateResources();
            Main.UIManager.UIMailBox.UpdateTabMark();
            // The message is shown only when the server's byte is exactly 1, and it comes after
            // the items have been handed to the mailbox.
            if (_isTroopFull == 1)
            {
                GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, "{0}空間不足，請清出空間後重新登入遊戲", null);
            }

        }
        else
        {
            NetFailResult(13, 11, _Res, msg);
        }
    }
    #endregion

    #region 014 - Alliance

    /// <summary>
    /// 聯盟相關信息-回應
    /// </summary>
    /// <param name="msg"></param>
    private void RcvMsg_014_001(ByteArrayBuffer msg)
    {
        // Alliance info reply. It reads warehouse food, warehouse stone, member count, master id
        // and master name, then an int count of member records, each read field by field in a
        // fixed order.
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            Main.SaveData.Mail.Alliance.WFood = msg.ReadInt();
            Main.SaveData.Mail.Alliance.WStone = msg.ReadInt();
            Main.SaveData.Mail.Alliance.MemberCount = msg.ReadByte();
            Main.SaveData.Mail.Alliance.MasterID = msg.ReadInt();
            Main.SaveData.Mail.Alliance.MasterName = msg.ReadStringByByte();
            int TListCount = msg.ReadInt();
            // When the count is 0 or less, both the merge and the prune below are skipped, so the
            // stored member list stays as it was.
            if (TListCount > 0)
            {

                RDBAllianceMember[] t;
                t = new RDBAllianceMember[TListCount];
                for (int i = 0; i < t.Length; i++)
                {
                    t[i] = new RDBAllianceMember();
                    t[i].MemberID = msg.ReadInt();
                    t[i].DFood = msg.ReadInt();
                    t[i].DStone = msg.ReadInt();
                    t[i].MemberCount = msg.ReadByte();
                    t[i].Lv = msg.ReadUShort();
                    t[i].DragonLv = msg.ReadUShort();
                    t[i].MemberName = msg.ReadStringByByte();
                }
                // Merge step: each received member with a positive id that matches a stored id
                // updates that stored entry in place. A received member with a positive id and no
                // match is added through AddAllianceMember.
                for (int i = 0; i < t.Length; i++)
                {
                    bool newMember = true;
                    for (int j = 0; j < Main.SaveData.Mail.AllianceMember.Length; j++)
                    {
                        if (Main.SaveData.Mail.AllianceMember[j].MemberID > 0
                            && Main.SaveData.Mail.AllianceMember[j].MemberID == t[i].MemberID)
                        {
                            newMember = false;
                            Main.SaveData.Mail.AllianceMember[j].DFood = t[i].DFood;
                            Main.SaveData.Mail.AllianceMember[j].DStone = t[i].DStone;
                            Main.SaveData.Mail.AllianceMember[j].MemberCount = t[i].MemberCount;
                            Main.SaveData.Mail.AllianceMember[j].Lv = t[i].Lv;
                            Main.SaveData.Mail.AllianceMember[j].DragonLv = t[i].DragonLv;
                            Main.SaveData.Mail.AllianceMember[j].MemberName = t[i].MemberName;
                        }
                    }
                    if (newMember && t[i].MemberID > 0)
                        Main.SaveData.Mail.AddAllianceMember(t[i]);
                }
                // Prune step: any stored member whose id is absent from the received list is
                // removed through DelAllianceMemberByID, so the stored list ends up mirroring the
                // server's list.
                bool needDel;
                int del_id = 0;
                for (int i = 0; i < Main.SaveData.Mail.AllianceMember.Length; i++)
                {
                    needDel = true;
                    del_id = Main.SaveData.Mail.AllianceMember[i].MemberID;
                    for (int j = 0; j < t.Length; j++)
                    {
                        if (del_id == t[j].MemberID)
                        {
                            needDel = false;
                        }
                    }
                    if (needDel)
                        Main.SaveData.Mail.DelAllianceMemberByID(del_id);
                }
            }
            Main.UIManager.UIMailShop.UpdateRedMark();
            Main.UIManager.ShowGameUI(19);
        }
        else
        {
            NetFailResult(14, 1, _Res, msg);
        }
    }

    /// <summary>
    /// Runs the queued ActionAfterRcv only when (_Main, _Sec) equals (MainNO, SecNo). A mismatch
    /// drops the queued action without running it, and a match clears it after running, so each
    /// queued action runs at most once.
    /// </summary>
    public void RunDelegate(int _Main, int _Sec, object obj = null)
    {
        if (_Main != MainNO || _Sec != SecNo)
        {
            ActionAfterRcv = null;
            return;
        }
        if (ActionAfterRcv != null)
        {
            ActionAfterRcv(obj);
            ActionAfterRcv = null;
        }
    }

    /// <summary>
    /// 加入別人聯盟 - 回覆
    /// </summary>
    /// <param name="msg"></param>
    private void RcvMsg_014_002(ByteArrayBuffer msg)
    {
        // Join-alliance reply. The ARMP label is refreshed whatever the result. Result 0 carries a
        // second code, _Cres, with its own success and error cases. The listed ServerMsg error
        // codes may also arrive directly as the result byte.
        byte _Res = msg.ReadByte();
        Debug.Log("_res =" + _Res);

        if (Main.UIManager.UIMailBox != null)
            Main.UIManager.UIMailBox.Label_ARMP_Nums.text = Main.SaveData.ARMP.ToString();

        if (_Res == 0)
        {
            Main.UIManager.CloseGameUI(26);

            
            byte _Cres = msg.ReadByte();
            Debug.Log("_Cres =" + _Cres);
            if (_Cres == 0)
            {
                // The server's gold value is taken as final; a mismatch with local gold is only
                // written to the debug log.
                int _gold = msg.ReadInt();
                if (_gold != Main.SaveData.Gold)
                {
                    AddDebugLog(string.Format("[Warning][RcvMsg_014_002]reward.Gold={0} does not match with Main.SaveData.Gold={1}", _gold, Main.SaveData.Gold));
                }
                Main.SaveData.Gold = _gold;

                // FirstGetDiamond is set at most once. Alliance.FirstGet is marked at the same
                // moment, so CheckalreadyGetDiamond can act on it.
                if (Main.SaveData.FlagS.GetFlag_Infinity((byte)FlagID.FirstGetDiamond) == false)
                {
                    Main.SaveData.Mail.Alliance.FirstGet = true;
                    Main.SaveData.FlagS.SetFlag_Infinity((byte)FlagID.FirstGetDiamond, true);
                }

                // Master id, NPC icon byte, Facebook id (long) and then the master name must be
                // read in exactly this order.
                Main.SaveData.Mail.Alliance.MasterID = msg.ReadInt();
                Main.SaveData.Mail.Alliance.Local_Npc_ICON_ID = msg.ReadByte();
                Main.SaveData.Mail.Alliance.FBID = msg.ReadLong();

                Main.SaveData.Mail.Alliance.Deserialize_MasterName(msg);
                // If the intro tutorial has been passed, an open mailbox has its friend texture
                // cleared and is redrawn. Otherwise the join is treated as completing the
                // FirstFBFriendIntro tutorial step.
                if (Main.SaveData.Beginer.Pass(BeginnerTutorial.FirstShowIntro))
                {
                    if (Main.UIManager.UIMailBox != null && Main.UIManager.UIMailBox.Opened)
                    {
                        Main.UIManager.UIMailBox.AllianceFriendFB.mainTexture = null;
                        Main.UIManager.UIMailBox.UpdateContent();
                        Main.UIManager.UIMailBox.CheckalreadyGetDiamond();
                    }
                }
                else
                {
                    Main.UIManager.CloseGameUI(26);
                    Main.BeginerManager.BeginerFinish(BeginnerTutorial.FirstFBFriendIntro);
                }
                string a = CONSTSTRING.UI_MB_UNTITLED;
                string b = CONSTSTRING.UI_MAILBOX_ALLIANCE_INVIATION_SUCCESS;
                // The rank-cell refresh is passed to MessageBox as its callback rather than run
                // here.
                Action act = () =>
                {
                    if (Main.UIManager.UIRank.gameObject)
                    {
                        Main.UIManager.UIRank.RefreshsetUnitcellAll(ref Main.MainSceneManager.VisitCityPlayerFacebookData);
                    }
                };
				
                GlobalFunction.MessageBox(a, b, act);
                // Uses this handler's own numbers, so an action queued for (14, 2) runs if MainNO
                // and SecNo match it.
                RunDelegate(14, 2, null);
            }
            else
            {
                
                // A failed join code still carries gold and still sets the first-diamond flag,
                // just as the success case does.
                int _gold = msg.ReadInt();
                if (_gold != Main.SaveData.Gold)
                {
                    AddDebugLog(string.Format("[Warning][RcvMsg_014_002]reward.Gold={0} does not match with Main.SaveData.Gold={1}", _gold, Main.SaveData.Gold));
                }
                Main.SaveData.Gold = _gold;

                if (Main.SaveData.FlagS.GetFlag_Infinity((byte)FlagID.FirstGetDiamond) == false)
                {
                    Main.SaveData.Mail.Alliance.FirstGet = true;
                    Main.SaveData.FlagS.SetFlag_Infinity((byte)FlagID.FirstGetDiamond, true);
                }
                if (Main.UIManager.UIMailBox != null)
                {
                    Main.UIManager.UIMailBox.CheckalreadyGetDiamond();
                }
                if (Main.UIManager.UIBeginer != null)
                {
                    Main.UIManager.UIBeginer.Input_Name.text = string.Empty;
                }
                string Msg = string.Empty;
                // Codes not listed here leave Msg as an empty string.
                switch (_Cres)
                {
                    case (byte)ServerMsg.Cres_UNexistIvitationMessage:
                        Msg = "無效的邀請碼";
                        break;

                    case (byte)ServerMsg.Cres_AllianceMasterFull:
                        Msg = "對方聯盟成員已滿";
                        break;

                    case (byte)ServerMsg.Cres_BlockForbidJoinIvitation:
						Msg = "你不可加入此人";
                        break;

                    case (byte)ServerMsg.Cres_AlreadyJoinForbidden:
                        Msg = CONSTSTRING.UI_MAILBOX_ALLIANCE_INVIATION_FAIL;
                        break;

                }
                // If Rcv014002_OpenMsgBox is set or the mailbox is open, only a message box is
                // shown. Otherwise the text is also placed in the beginner input's default text,
                // and the box's callback finishes the FirstFBFriendIntro step.
                if (Rcv014002_OpenMsgBox || (Main.UIManager.UIMailBox != null && Main.UIManager.UIMailBox.Opened))
                {
                    GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, Msg);
                }
                else
                {
                    if (Main.UIManager.UIBeginer != null)
                        Main.UIManager.UIBeginer.Input_Name.defaultText = Msg;
                    string a = CONSTSTRING.UI_MB_UNTITLED;
                    string b = Msg;
                    Action act = () =>
                    {
                        if (Main.UIManager.UIBeginer != null)
                        {
                            Main.BeginerManager.BeginerFinish(BeginnerTutorial.FirstFBFriendIntro);
                        }
                    };
                    GlobalFunction.MessageBox(a, b, act);
                }
                if (Main.UIManager.UIBeginer != null)
                {
                    Main.UIManager.UIBeginer.Sprite_btn_D_Submit2.gameObject.SetActive(false);
                    Main.UIManager.UIBeginer.Lbl_btn_Submit2.text = "提交";
                }
            }
        }
        else if(_Res == (byte)ServerMsg.Cres_UNexistIvitationMessage ||
                _Res == (byte)ServerMsg.Cres_AllianceMasterFull || 
                _Res == (byte)ServerMsg.Cres_BlockForbidJoinIvitation ||
                _Res == (byte)ServerMsg.Cres_AlreadyJoinForbidden)
        {
            // Handles the same error codes when they arrive as the result byte itself, with the
            // same texts. In the tutorial case the callback also runs GuildPanelFinish when
            // BeginerCheck allows it.
            string error = string.Empty;
            switch (_Res)
            {
                case (byte)ServerMsg.Cres_UNexistIvitationMessage:
                    error = "無效的邀請碼";
                    break;

                case (byte)ServerMsg.Cres_AllianceMasterFull:
                    error = "對方聯盟成員已滿";
                    break;

                case (byte)ServerMsg.Cres_BlockForbidJoinIvitation:
                    error = "你不可加入此人";
                    break;

                case (byte)ServerMsg.Cres_AlreadyJoinForbidden:
                    error = CONSTSTRING.UI_MAILBOX_ALLIANCE_INVIATION_FAIL;
                    break;
            }

            if (Rcv014002_OpenMsgBox || (Main.UIManager.UIMailBox != null && Main.UIManager.UIMailBox.Opened))
            {
                GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, error);
            }
            else
            {
                string a = CONSTSTRING.UI_MB_UNTITLED;
                string b = error;
                Action act = () =>
                {
                    if (Main.UIManager.UIBeginer != null)
                    {
                        Main.BeginerManager.BeginerFinish(BeginnerTutorial.FirstFBFriendIntro);
                        if (Main.BeginerManager.BeginerCheck(BeginnerTutorial.GuildPanelFinish))       //起始副本過關後
                            Main.BeginerManager.BeginerDo(BeginnerTutorial.GuildPanelFinish, true);
                    }
                };

                GlobalFunction.MessageBox(a, b, act);
            }

            // Rcv014002_OpenMsgBox is cleared only in this branch.
            Rcv014002_OpenMsgBox = false;
        }
        else
        {
            NetFailResult(14, 2, _Res, msg);
        }
    }

    /// <summary>
    /// 進入別人聯盟 - 回覆
    /// </summary>
    /// <param name="msg"></param>
    private void RcvMsg_014_003(ByteArrayBuffer msg)
    {
        // Visit-alliance reply. PvpStatus is set to Alliance and the main mode is cleared. Mailbox
        // panel 19 and panel 11 are closed before ViewCity opens the city from the freshly cleared
        // and deserialized Pvp info. Result 254 shows a storage-full message instead.
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Alliance;
            RNet_Pvpinfo Tpvp = new RNet_Pvpinfo();
            Tpvp.clear();
            Tpvp.Deserialize(msg);
            Main.MainSceneManager.ClearMainMode();
            Main.UIManager.CloseGameUI(19);
            Main.UIManager.CloseGameUI(11);
            Main.FightDataManager.ViewCity(FightDataManage.Kind.Alliance, Tpvp);
        }
        else if (_Res == 254)//臨時更改內容錯誤號碼...
		{
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_ALLIANCE, CONSTSTRING.UI_MAILBOX_ALLIANCE_STORAGE_HAS_FULL);
        }
        else
        {
            NetFailResult(14, 3, _Res, msg);
        }
    }

    /// <summary>
    /// 剝削資源 - 回覆
    /// </summary>
    /// <param name="msg"></param>
    private void RcvMsg_014_004(ByteArrayBuffer msg)
    {
        // Collection reply. The server sends total food and total stone. Each gain is the new
        // total minus the local value, worked out before the assignment, and it is logged only
        // when positive. For example, local food 1000 with server food 1500 logs 500.
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            // Any exception is caught and logged. If the stone read fails after food has been
            // stored, food stays updated while stone does not.
            try
            {
                int _Food = msg.ReadInt();
                int _Stone = msg.ReadInt();

                if (_Food != Main.SaveData.Food)
                {
                    AddDebugLog(string.Format("[Warning][RcvMsg_014_004]reward.Food={0} does not match with Main.SaveData.Food={1}", _Food, Main.SaveData.Food));
                }
                #region ChangeLog
                int gotFood = _Food - Main.SaveData.Food;
                if (gotFood > 0)
                {
                    GoogleAnalytics.instance.LogEvent("Mail", "消耗糧食", "徵收取得", "鼠倉獲得糧食", gotFood);
                }
                #endregion
                Main.SaveData.Food = _Food;

                if (_Stone != Main.SaveData.Stone)
                {
                    AddDebugLog(string.Format("[Warning][RcvMsg_014_004]reward.Stone={0} does not match with Main.SaveData.Stone={1}", _Stone, Main.SaveData.Stone));
                }
                #region ChangeLog
                int gotStone = _Stone - Main.SaveData.Stone;
                if (gotStone > 0)
                {
                    GoogleAnalytics.instance.LogEvent("Mail", "消耗礦物", "徵收取得", "鼠倉獲得礦物", gotStone);
                }
                #endregion
                Main.SaveData.Stone = _Stone;

                AddDebugLog(string.Format("[Info][RcvMsg_014_004]Food={0}, Stone={1}", _Food, _Stone));
            }
            catch (Exception err)
            {
                AddDebugLog(string.Format("[Error][RcvMsg_014_004]{0}", err));
            }
        }
        else if (_Res == 103)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_ALLIANCE, CONSTSTRING.UI_MAILBOX_Alliance_RESFULLMSG);
        }
        else
        {
            NetFailResult(14, 4, _Res, msg);
        }
    }


    /// <summary>
    /// 刪除聯盟成員 - 回覆
    /// </summary>
    /// <param name="msg"></param>
    private void RcvMsg_014_005(ByteArrayBuffer msg)
    {
        // Removes the member whose id the server returns, then redraws the mailbox.
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {

            int _MemberId = msg.ReadInt();
            Main.SaveData.Mail.DelAllianceMemberByID(_MemberId);
            Main.UIManager.UIMailBox.UpdateContent();
        }
        else
        {
            NetFailResult(14, 5, _Res, msg);
        }
    }

    /// <summary>
    /// 此次戰鬥結束  - 回覆
    /// </summary>
    /// <param name="msg"></param>
    private void RcvMsg_014_006(ByteArrayBuffer msg)
    {

        // Battle-end reply. The replay index byte is read, EndBattle runs, and PvpStatus is reset
        // to None.
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            byte _RepIndex = msg.ReadByte();

            Main.FightDataManager.EndBattle();
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;
        }
        else
        {
            NetFailResult(14, 6, _Res, msg);
        }
    }
    /// <summary>
    /// On success, clears the master id and ARMP to 0, updates the mailbox master, and marks
    /// FirstGet so the diamond check runs again. Result 1 shows a message instead.
    /// </summary>
    private void RcvMsg_014_007(ByteArrayBuffer msg)
    {
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            Main.SaveData.Mail.Alliance.MasterID = 0;
            Main.SaveData.ARMP = 0;
            Main.UIManager.UIMailBox.setMaster();

            Main.SaveData.Mail.Alliance.FirstGet = true;
            Main.UIManager.UIMailBox.CheckalreadyGetDiamond();
        }
        else if (_Res == 1)
        {
            GlobalFunction.MessageBox("Messeage", "Already Delete");
        }
        else
        {
            NetFailResult(14, 7, _Res, msg);
        }
    }

    /// <summary>
    /// 結算 - 回覆
    /// </summary>
    /// <param name="msg"></param>
    private void RcvMsg_014_008(ByteArrayBuffer msg)
    {

        // Settlement reply. It reads a reward and then one member record, and the stored member is
        // updated from that record. Level and experience are copied unchanged into both the old
        // and new fields. OldMoney is the local gold and NewMoney is the reward's money.
        byte _Res = msg.ReadByte();
        if (_Res == 0)
		{
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;
            RNet_Reward _Reward = new RNet_Reward();
            _Reward.Deserialize(msg);
            RDBAllianceMember _AMember = new RDBAllianceMember();
            _AMember.Deserialize(msg);
            Main.SaveData.Mail.UpdataAllianceMember(_AMember);
            RClinet_Reward res = new RClinet_Reward();
            res.AddPoint = 0;
            res.Food = _Reward.DFood;
            res.Stone = _Reward.DStone;
            res.NewMoney = _Reward.Money;
            res.OldMoney = Main.SaveData.Gold;
            res.ItemID = _Reward.ItemID;
            // The item count is the reward's total minus the count currently held, converted
            // through Int_To_Byte. For example, a total of 7 with 4 held gives 3.
            res.ItemNum = GlobalFunction.Int_To_Byte(_Reward.ItemNum - GlobalFunction.GetItemNums(_Reward.ItemID));
            res.OldLV = Main.SaveData.Lv;
            res.NewLV = Main.SaveData.Lv;
            res.OldExp = Main.SaveData.Exp;
            res.NewExp = Main.SaveData.Exp;
            // These static fields hold the reward's food and stone for the mailbox to display.
            UI_MailBox.allianceShowFood = _Reward.DFood;
            UI_MailBox.allianceShowStone = _Reward.DStone;
            res.CopyTreasure(_Reward.TreasureS);
            #region PVP_GET_FROM_COMBAT
            res.res = Main.FightDataManager.CanGetResData;
            #endregion
            Main.FightDataManager.ShowBattleCount(res);
        }
        else
        {
            NetFailResult(14, 8, _Res, msg);
        }
    }

    /// <summary>
    /// 戰鬥指令 - 回覆
    /// </summary>
    /// <param name="msg"></param>
    private void RcvMsg_014_014(ByteArrayBuffer msg)
    {

        // Alliance-battle command reply. The first time, it sets FirstJoinAllianceWar and
        // refreshes the red and tab marks. It then switches to the Alliance tab and adds the
        // returned member only when its id is positive.
        byte _Res = msg.ReadByte();
        if (_Res == 0)
        {
            if (Main.SaveData.FlagS.GetFlag_Infinity((byte)FlagID.FirstJoinAllianceWar) == false)
            {
                Main.SaveData.FlagS.SetFlag_Infinity((byte)FlagID.FirstJoinAllianceWar, true);
                Main.UIManager.UIMailShop.UpdateRedMark();
                Main.UIManager.UIMailBox.UpdateTabMark();
            }
            Main.UIManager.UIMailBox.TabUnitTable(UI_MailBox.TabTypes.Alliance);
            RDBAllianceMember _Member = new RDBAllianceMember();
            _Member.Deserialize(msg);
            if (_Member.MemberID > 0)
                Main.SaveData.Mail.AddAllianceMember(_Member);
            if (Main.UIManager.UIMailBox != null)
            {
                Main.UIManager.UIMailBox.UpdateContent();
                Main.UIManager.UIMailBox.AllianceMailGrid.Reposition();
            }
        }
        else
        {
            NetFailResult(14, 14, _Res, msg);
        }
    }
    #endregion
}
