/*
 * Drives the game's mailbox through a real Player process: each test seeds the world's account
 * inside `Returning`'s setup callback, so the mails, flags and research slots already exist when
 * the client logs in. The test then taps through the screens and waits on the printed screen text.
 * Afterwards it checks the server-side `World.Player` under the world's lock, because the game
 * server's threads share that object. One test relaunches the client on the same persistent folder
 * to show that a deletion survives a new login.
 */
using System;
using LanmeLor.Memory;
using Xunit;

/// <summary>The mailbox: mails the world sends, read, claimed and deleted; the friend alliance's tabs.</summary>
public class MailTests
{
    /// <summary>
    /// Switches to the revenge tab and back so the message tab is drawn by an explicit tap; nothing
    /// waits after that last tap, so each caller waits for the rows it needs.
    /// </summary>
    static void OpenMessages(PlayerSession game)
    {
        game.Send("tap Btn_Mail");
        game.ShowUntil("UI_MailBox", "Tab2_Message [button]");
        game.Send("tap Tab1_RevengeRecord");
        game.ShowUntil("UI_MailBox");
        game.Send("tap Tab2_Message");
    }

    /// <summary>
    /// Changes the account in place and returns it, so that it chains inside a setup lambda; it
    /// runs under `Returning`'s lock.
    /// </summary>
    static World.Player Prepare(World.Player q)
    {
        // Past the tutorial: the home bar's mail button is open; Award.dat's launch gift claimed (its flag 1200).
        q.MainInfo.FlagS.SetFlag_Infinity(153, true);
        q.MainInfo.FlagS.SetFlag_Infinity(1200, true);
        return q;
    }

    [Fact]
    public void AMailTheWorldSentIsReadDeletedAndAGiftClaimedForGood()
    {
        World.Player p;
        string folder;
        using (PlayerSession game = PlayerSession.Returning(out p, q =>
        {
            // The raid record rides on the first mail, which is why the revenge tab lists Player9
            // before the messages are opened.
            RDBBattleRecord raid = new RDBBattleRecord() { Atk_ID = 9, Atk_GameName = "Player9", Def_ID = q.ID, AtkIsWin = true, Chg_Food = 100 };
            raid.PvpTime = System.DateTime.Now.CSharpToDelphiTime();
            GameServers.World.SendMail(Prepare(q), "Player9 raided your city", raid);
            // After the sender come item/amount pairs; the claim below shows three rewards, one
            // for each pair.
            GameServers.World.SendMail(q, "Rubies for you", null, "GM", 20001, 300, 20002, 400, 20003, 50);
        }))
        {
            World world = GameServers.World;
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox", "Tab2_Message [button]");
            game.Send("tap Tab1_RevengeRecord");
            game.ShowUntil("BattleEnemyName \"Player9\"");
            game.Send("tap Tab2_Message");
            // The world's mails come first, then the messages.
            string messages = game.ShowUntil("Mail000", "MessageLabel \"Rubies for you\"", "MessageLabel \"Player9 raided your city\"", "Sprite_MsgItem1 ICON_008", "Lbl_MsgItem1 \"300\"", "Sprite_MsgItem2 ICON_009", "Sprite_MsgItem3 ICON_016");
            // The alliance tab's page stays hidden behind the messages.
            Assert.DoesNotContain("AllianceReserchNotChooseBG", messages);
            // No gift button stands outside the rows.
            Assert.DoesNotContain("Button_GET", messages);
            // The server mail's claim button reads the view's caption (the message's reads 確認).
            game.ShowUntil("MessageBtnLabel \"領取\"", "MessageBtnLabel \"確認\"");
            // Mail000 is the server mail, the one with items, since the world's mails are listed
            // first.
            game.Send("tap Mail000/MessageContent/MessageBtn");
            // The totals fit a starting 100 rubies, 2000 food and 2000 stone plus the rewards +50,
            // +300 and +400: 150 rubies, 2300 food and 2400 stone.
            game.ShowUntil("RubyNumber \"150\"", "FoodNumber \"2300\"", "StoneNumber \"2400\"", "Lbl_Treasure \"+300\"", "Sprite_Treasure SALE006", "Lbl_Treasure \"+400\"", "Sprite_Treasure SALE009", "Lbl_Treasure \"+50\"");
            lock (world)
            {
                Assert.Equal(150, p.MainInfo.Gold);
                Assert.Equal(2300, p.MainInfo.Food);
                Assert.Equal(2400, p.MainInfo.Stone);
                // A state of 1 marks the mail as claimed, so a second claim finds it already used.
                Assert.Equal(1, p.SqlMails[0].MailState);
            }
            OpenMessages(game);
            game.ShowUntil("MessageLabel \"Player9 raided your city\"");
            // Only the raid message is left, so the first `MessageBtn` is its button, and tapping
            // it removes the message from the list.
            game.Send("tap MessageBtn");
            game.ShowUntil("EmptyHint \"");
            lock (world)
                Assert.Equal(0, p.MainInfo.Mail.MailText_Count());
            // The folder is kept so that a second Player process can start from what this session
            // saved.
            folder = game.Persistent;
        }
        // A plain constructor does no login, so the login button is tapped here, as `Returning`
        // does for itself.
        using (PlayerSession game = new PlayerSession(folder))
        {
            game.ShowUntil("Btn_LoginGen [button]");
            game.Send("tap Btn_LoginGen");
            game.ShowUntil("UI_Main", "Lbl_Open_Money \"150\"");
            OpenMessages(game);
            string screen = game.ShowUntil("EmptyHint \"");
            Assert.DoesNotContain("Player9 raided your city", screen);
        }
    }

    /// <summary>Award.dat's launch gift, listed while its window holds today, is claimed once (004_006); on the
    /// second login day (flag 10047) the new player's first day gift is listed too; the Hall of Glory's season
    /// (no items) is claimed at once.</summary>
    [Fact]
    public void TheLaunchGiftIsListedAndClaimedOnce()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, q => { q.MainInfo.FlagS.SetFlag_Infinity(153, true); GameServers.World.AddProgress(q, 10047, 1); }))
        {
            OpenMessages(game);
            // The new player's day gift is listed at Mail000 and the launch gift at Mail001; the
            // taps below use those positions.
            game.ShowUntil("Mail000", "MessageLabel \"New player gift, day 1: 20 Awakening Stones.\"", "Mail001", "MessageLabel \"Launch gift: 50 rubies.\"");
            game.Send("tap Mail001/MessageContent/MessageBtn");
            game.ShowUntil("RubyNumber \"150\"");
            // Claiming the second gift empties the list, so the empty hint appears.
            game.Send("tap Mail000/MessageContent/MessageBtn");
            game.ShowUntil("EmptyHint \"");
            Assert.DoesNotContain("Exception", game.Log);
        }
        lock (GameServers.World)
        {
            Assert.Equal(150, p.MainInfo.Gold);
            // Flag 1200 is the one `Prepare` sets to mark the launch gift as claimed, so the claim
            // here has set it.
            Assert.True(p.MainInfo.FlagS.GetFlag_Infinity(1200));
            Assert.True(p.MainInfo.FlagS.GetFlag_Infinity(122) && p.MainInfo.ItemS.Quant[12] == 20);
            Assert.True(p.MainInfo.FlagS.GetFlag_Infinity(529));
        }
    }

    [Fact]
    public void AMailsItemsOtherThanResourcesReachTheBag()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, q =>
        {
            // The bottles start at 0, so the asserted counts are exact.
            Prepare(q).MainInfo.ItemS.Quant[14] = 0;
            GameServers.World.SendMail(q, "Bottles for you", null, "GM", 14, 2);
            // This second mail becomes SqlMails[1] and Mail001, the row tapped below.
            GameServers.World.SendMail(q, "A crate of bottles", null, "GM", 14, 300);
        }))
        {
            OpenMessages(game);
            game.ShowUntil("MessageLabel \"Bottles for you\"", "MessageLabel \"A crate of bottles\"");
            // 300 bottles pass the bag's 255: the claim is refused as a full bag's, and nothing is given.
            game.Send("tap Mail001/MessageContent/MessageBtn");
            game.ShowUntil("空間不足，無法領取");
            game.Send("tap Btn_OK");
            lock (GameServers.World)
            {
                // A state of 0 means the refused mail is still unclaimed and can be tried again.
                Assert.Equal(0, p.MainInfo.ItemS.Quant[14]);
                Assert.Equal(0, p.SqlMails[1].MailState);
            }
            // The mail's item opens its preview (UI_Fudai): the bottles' row and no empty one.
            game.Send("tap Sprite_MsgItem1");
            Assert.DoesNotContain(" Cell [button]", game.ShowUntil("UI_Fudai", "Lbl_ItemDesr \"[f4e056]x 2[-]\""));
            game.Send("tap UI_Fudai(Clone)/Btn_Back");
            // The first `MessageBtn` belongs to Mail000, the two-bottle mail, which fits in the
            // bag.
            game.Send("tap MessageBtn");
            game.ShowUntil("Lbl_Treasure \"Magic Bottle x2\"");
            lock (GameServers.World)
                Assert.Equal(2, p.MainInfo.ItemS.Quant[14]);
        }
    }

    [Fact]
    public void ClaimingAMailThatIsAlreadyGoneShowsTheGamesMessage()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, q => Prepare(q)))
        {
            World world = GameServers.World;
            lock (world)
                world.SendMail(p, "Stones for you", null, "GM", 20002, 500);
            // The home bar counts the mail once its 013_010 reply is read; a tap while the game waits for it is dropped.
            game.ShowUntil("Lable_NewMail \"3\"");
            OpenMessages(game);
            game.ShowUntil("MessageLabel \"Stones for you\"");
            lock (world)
                p.SqlMails[0].MailState = 1;
            game.Send("tap MessageBtn");
            // The message box shows its text alone: none of its buttons' captions, no ruby button, no empty skill row.
            Assert.DoesNotMatch("Btn_(OK|Cancel|Ruby)|UnitCell", game.ShowUntil("領取失敗, 信件已失效"));
            // The stone is still the starting 2000, so the failed claim gave none of its 500.
            lock (world)
                Assert.Equal(2000, p.MainInfo.Stone);
        }
    }

    /// <summary>The monthly pass ends while the messages are shown: the tab is drawn again without the pass's
    /// cell, and a server mail that expired meanwhile leaves the list with it.</summary>
    [Fact]
    public void AServerMailThatExpiredLeavesTheListAsThePassEnds()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, q =>
        {
            // Prepare's flags are set before the monthly pass setup below.
            Prepare(q).MainInfo.FlagS.SetFlag_Infinity(91, true);
            // The pass ends 70 seconds in, after the mail's 60-second expiry and inside
            // ShowUntil's 120-second window.
            q.MainInfo.MonthlyPass_DueDate = DateTime.Now.AddSeconds(70);
            GameServers.World.SendMail(q, "Stones for you", null, "GM", 20002, 500);
            // SqlMails[0] is the only mail sent, so this sets the stones mail's expiry.
            q.SqlMails[0].DisableTime = DateTime.Now.AddSeconds(60);
        }))
        {
            OpenMessages(game);
            // The pass's button and the mail are both on screen before the pass ends; the next
            // wait only passes once the redraw has dropped the mail.
            game.ShowUntil("Btn_MPOK [button]", "MessageLabel \"Stones for you\"");
            Assert.DoesNotContain("Stones for you", game.ShowUntil("EmptyHint \""));
        }
    }

    [Fact]
    public void TheHomeBarsCommunityButtonBindsFacebook()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, q => Prepare(q)))
        {
            game.ShowUntil("Btn_Community [button]");
            game.Send("tap Btn_Community");
            game.ShowUntil("Btn_OK [button]");
            game.Send("tap Btn_OK");
            string screen = game.ShowUntil("Btn_Invite [button]");
            Assert.DoesNotContain("Btn_Community [button]", screen);
            lock (GameServers.World)
                Assert.True(p.MainInfo.FlagS.GetFlag_Infinity(409));
        }
    }

    [Fact]
    public void TheAllianceTabsHireTheHelperChooseAndGiveUpAResearchAndInviteAFriend()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, q =>
        {
            // Starting from 100 rubies, the helper's 10-ruby hire leaves the 90 asserted below.
            Prepare(q).MainInfo.Gold = 100;
            // These 50 points later go to the warehouse, adding to the helper's 200 food.
            q.MainInfo.ARMP = 50;
            for (int i = 0; i < 6; i++)
            {
                // `i % 3` fills the six slots with 20001, 20002, 20003 and then again 20001,
                // 20002, 20003.
                q.MainInfo.ResearchID.ID[i] = (ushort)(20001 + i % 3);
                q.MainInfo.ResearchID.Num[i] = 5;
                q.MainInfo.ResearchID.CastleLv[i] = 1;
            }
        }))
        {
            World world = GameServers.World;
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox", "Tab5_Alliance [button]");
            game.Send("tap Tab5_Alliance");
            // No research chosen yet: the take button is hidden, caption and all.
            Assert.DoesNotContain("AllianceGetButtonLabel", game.ShowUntil("AllianceHelperBtnLabel \"10\""));
            game.Send("tap AllianceHelperBtn");
            game.ShowUntil("HelperTimeLabel");
            game.Send("tap AllianceReserchNotChooseBG");
            // The confirm button waits for a choice.
            Assert.DoesNotContain("Btn_ChooseOk", game.ShowUntil("Lbl_ItemName \"Rubies\""));
            game.Send("tap Research3/Btn_Cell");
            game.ShowUntil("Btn_ChooseOk [button]");
            game.Send("tap Btn_ChooseOk");
            game.ShowUntil("AllianceReserchItemNum");
            lock (world)
            {
                // The chosen cell is Research3 and the index is 3, and giving up later sets it to
                // 0, so the index counts from 1 and 0 means no choice.
                Assert.Equal(3, p.MainInfo.ResearchID.SelectIndex);
                Assert.Equal(90, p.MainInfo.Gold);
                Assert.Contains(p.MainInfo.Mail.AllianceMember, m => m.MemberID == 40);
                // Two hours of the helper's work: parameter 167's 100 points an hour.
                Array.Find(p.MainInfo.Mail.AllianceMember, m => m.MemberID == 40).AddTime = DateTime.Now.AddHours(-2).CSharpToDelphiTime();
            }
            // The tab is left and opened again so that it is drawn from the changed member.
            game.Send("tap BackButton");
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox", "Tab5_Alliance [button]");
            game.Send("tap Tab5_Alliance");
            game.ShowUntil("AllianceHelperGoalNum \"200\"");
            game.Send("tap AllianceLevyBtn");
            game.ShowUntil("AllianceHelperGoalNum \"0\"");
            game.Send("tap Sprite_ARMP_BtnBG");
            game.ShowUntil("Label_ARMP_Nums \"0\"");
            lock (world)
                Assert.Equal(200 + 50, p.MainInfo.Mail.Alliance.WFood);
            game.Send("tap AllianceEditButton");
            game.Send("tap AllianceGetButton");
            game.ShowUntil("Btn_OK [button]");
            game.Send("tap Btn_OK");
            game.ShowUntil("AllianceEditButtonLabel \"編輯\"");
            lock (world)
                Assert.Equal(0, p.MainInfo.ResearchID.SelectIndex);
            World.Player friend;
            lock (world)
                friend = world.Login(new RNet_AccountLogin { Account = "friend-" + p.ID });
            game.Send("tap AllianceInvitationButton");
            game.ShowUntil("Input_Name [button]", "Btn_Submit2 [button]");
            game.Send("type Input_Name " + friend.ID);
            game.Send("tap Btn_Submit2");
            game.ShowUntil("Lbl_Message \"成功加入研發團\"");
            game.Send("tap Tab2_Message");
            // Switching tabs away and back redraws the alliance tab with the new member.
            game.Send("tap Tab5_Alliance");
            game.ShowUntil("AllianceMemberName \"" + friend.Info.GameName + "\"");
            lock (world)
                Assert.Contains(friend.MainInfo.Mail.AllianceMember, m => m.MemberID == p.ID);
        }
    }
    [Fact]
    public void TheChosenResearchIsWonWithAFullWarehouseAndTheListRefreshedForGems()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, q =>
        {
            Prepare(q).MainInfo.Gold = 100;
            q.MainInfo.ResearchID.ID[0] = 20001;
            q.MainInfo.ResearchID.Num[0] = 500;
            q.MainInfo.ResearchID.CastleLv[0] = 1;
            // With the index counting from 1, this picks slot 0 and its 500 count.
            q.MainInfo.ResearchID.SelectIndex = 1;
            // An earlier won research's slot: its count is not given again.
            q.MainInfo.ResearchID.Num[1] = 300;
            // These stores are what the win empties: WFood drops to 0.
            q.MainInfo.Mail.Alliance.WFood = 1500;
            q.MainInfo.Mail.Alliance.WStone = 1500;
        }))
        {
            World world = GameServers.World;
            int food;
            lock (world)
                food = p.MainInfo.Food;
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox", "Tab5_Alliance [button]");
            game.Send("tap Tab5_Alliance");
            game.ShowUntil("AllianceGetButton [button]");
            game.Send("tap AllianceGetButton");
            game.ShowUntil("MergeGainItemBlackBG");
            game.Send("tap MergeGainItemBlackBG");
            game.ShowUntil("研發成功，獲得研發物品！");
            lock (world)
            {
                Assert.Equal(food + 500, p.MainInfo.Food);
                Assert.Equal(0, p.MainInfo.ResearchID.ID[0]);
                Assert.Equal(0, p.MainInfo.ResearchID.Num[1]);
                Assert.Equal(0, p.MainInfo.Mail.Alliance.WFood);
            }
            game.Send("tap Btn_OK");
            game.Send("tap AllianceReserchNotChooseBG");
            game.ShowUntil("Btn_Refresh [button]");
            // The refresh costs 10 of the 100 rubies, which leaves the 90 shown and asserted.
            game.Send("tap Btn_Refresh");
            game.ShowUntil("花費 10 鑽石刷新所有的研發項目", "Btn_OK [button]");
            game.Send("tap Btn_OK");
            game.ShowUntil("RubyNumber \"90\"");
            lock (world)
            {
                // The refresh refilled every research slot, including slot 0 that the win had
                // cleared, so no slot is left empty.
                Assert.DoesNotContain((ushort)0, p.MainInfo.ResearchID.ID);
                Assert.Equal(90, p.MainInfo.Gold);
            }
        }
    }
}
