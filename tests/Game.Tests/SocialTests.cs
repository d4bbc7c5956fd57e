/*
 * Drives game clients through PlayerSession against the shared GameServers.World. Each test taps
 * and types by UI object name, waits with ShowUntil for text to appear, then checks the world's
 * state, mostly while holding a lock on the world object. Players are set up in the world first,
 * in one of two ways. Returning builds on PlayerSession.Returning and sets flag 153; other tests
 * log an account in directly and write a SystemFile.xml into a temporary folder for a new session
 * to read. The Player collection makes these tests run one after another, and a test that changes
 * world-wide fields puts them back in a finally block.
 */
using System;
using System.IO;
using Xunit;

/// <summary>Chat, coupons, options and switching, friends, announcements: jobs through the Player.</summary>
[Collection("Player")]
public class SocialTests
{
    /// <summary>A returning player who skipped the tutorial (flag 153), as the world keeps one.</summary>
    static PlayerSession Returning(out World.Player p, Action<World.Player> prepare = null)
    {
        // The prepare delegate runs after flag 153 is set, so a caller's own setup can still
        // change it; a null prepare is allowed and skipped.
        return PlayerSession.Returning(out p, pl =>
        {
            pl.MainInfo.FlagS.SetFlag_Infinity(153, true);
            if (prepare != null) prepare(pl);
        });
    }

    [Fact]
    public void TwoPlayersChatEachSeesTheOthersLineAndOneVisitsTheOthersCityFromIt()
    {
        // Both sessions are open at once against the same world, so each can see the other's chat
        // lines.
        World.Player a, b;
        using (PlayerSession first = Returning(out a))
        using (PlayerSession second = Returning(out b))
        {
            // A chat line goes out when Sprite_SpeakBG is tapped after typing into
            // Sprite_Speak_bg02; each player opens the chat with Btn_Active first.
            first.Send("tap Btn_Active");
            first.Send("type Sprite_Speak_bg02 hello from the first");
            first.Send("tap Sprite_SpeakBG");
            second.Send("tap Btn_Active");
            // The second player waits for the first player's line, prefixed by the sender's game
            // name and a full-width colon, before replying, so the two lines arrive in a known
            // order.
            second.ShowUntil("Lbl_Message \"" + a.Info.GameName + "：hello from the first\"");
            second.Send("type Sprite_Speak_bg02 hi back");
            second.Send("tap Sprite_SpeakBG");
            // The first session checks its own line by its suffix only, and the reply by the
            // second player's name.
            first.ShowUntil("：hello from the first\"", "Lbl_Message \"" + b.Info.GameName + "：hi back\"");
            // Tapping the Msg00 row's background brings up Btn_ViewCity, which leads to the visit.
            second.Send("tap Msg00/Btn_MessageBG");
            second.ShowUntil("Btn_ViewCity [button]");
            second.Send("tap Btn_ViewCity");
            // A visit from the chat room hides the ranking and battle buttons, captions and art too.
            string visit = second.ShowUntil("UI_BackHome", "Lbl_PlayerName \"" + a.Info.GameName + "\"");
            Assert.DoesNotContain("Lbl_Rank", visit);
            Assert.DoesNotContain("Lbl_BattleStart_Text", visit);
        }
        // The chat record is checked after both sessions are disposed; b.ID must match the role ID
        // the world stored for the second player's line.
        lock (GameServers.World)
            Assert.Contains(GameServers.World.ChatLines, l => l.RoleID == b.ID && l.Text == "hi back");
    }

    /// <summary>
    /// Opens the options panel from the main screen's ListItem_004 menu and returns once the music
    /// caption shows; callers must be on the main screen, and any caption of a hidden button fails
    /// the test.
    /// </summary>
    static void OpenOptions(PlayerSession game)
    {
        game.Send("tap ListItem_004");
        game.ShowUntil("UI_OtherBtnPanel", "Btn_Option [button]");
        game.Send("tap Btn_Option");
        string options = game.ShowUntil("UI_Option", "Lbl_BGM_IO");
        // The buttons the options hide (Facebook binding, feedback, logout, deregistering) leave no caption.
        foreach (string hidden in new[] { "Lbl_BindFB", "Lbl_FeedBack", "Lbl_Social_" })
            Assert.DoesNotContain(hidden, options);
    }

    [Fact]
    public void ACouponFromTheWorldsFileGivesItsGoldOnceAndAnUnknownOrUsedCodeShowsTheGamesMessage()
    {
        World.Player p;
        using (PlayerSession game = Returning(out p))
        {
            // Gold is read before the first redemption, so the expected total is that value plus
            // the coupon's 120; starting at 200, the screen must show 320.
            int gold = p.MainInfo.Gold;
            OpenOptions(game);
            game.Send("tap Btn_Coupon");
            game.ShowUntil("UI_Coupon", "Input_CouponNum");
            // An unknown code is tried first; the later check of gold plus 120 would fail if it
            // had paid anything.
            game.Send("type Input_CouponNum NOSUCHCODE");
            game.Send("tap Btn_Get");
            game.ShowUntil("無效的號碼");
            game.Send("type Input_CouponNum DRAGONDAY");
            game.Send("tap Btn_Get");
            // The new gold total together with the emptied coupon field marks the redemption as
            // done.
            game.ShowUntil("Lbl_Open_Money \"" + (gold + 120) + "\"", "Lbl_CouponNum \"\"");
            // Entering the same code again must bring the used-code message instead of a second
            // 120.
            game.Send("type Input_CouponNum DRAGONDAY");
            game.Send("tap Btn_Get");
            game.ShowUntil("此號碼已經被使用");
        }
        // After the session closes, the session's player and the world's record found by ID must
        // agree on gold.
        lock (GameServers.World)
            Assert.Equal(p.MainInfo.Gold, GameServers.World.FindByID(p.ID).MainInfo.Gold);
        Assert.Contains("DRAGONDAY", p.UsedCoupons);
    }

    [Fact]
    public void MutedMusicAndNotificationsAreKeptAcrossARestartAndSwitchingLoadsTheOtherPlayersCity()
    {
        World.Player other;
        string code;
        // The second account is made ready in the world before the session that switches to it
        // starts.
        GameServers.Start();
        lock (GameServers.World)
        {
            // An account name from a new GUID keeps this switch target apart from accounts made by
            // earlier runs.
            other = GameServers.World.Login(new RNet_AccountLogin { Account = "test-" + Guid.NewGuid().ToString("N") });
            other.Info.GameName = "SwitchTarget";
            // The invitation code and the player's ID are the pair the switch form is filled with
            // later.
            code = other.MainInfo.Mail.Alliance.InvitationCode;
            // Tutorial steps 1 to 50 are marked passed and flag 153 set, as for a returning
            // player.
            for (int id = 1; id <= 50; id++)
                other.MainInfo.Beginer.SetPass(id);
            other.MainInfo.FlagS.SetFlag_Infinity(153, true);
        }
        World.Player p;
        string folder;
        using (PlayerSession game = Returning(out p))
        {
            OpenOptions(game);
            game.Send("tap Btn_BGM");
            // Each toggle's caption changes to the off text once tapped; the test waits for it
            // before the next tap.
            game.ShowUntil("Lbl_BGM_IO \"關閉\"");
            game.Send("tap Btn_Notify");
            game.ShowUntil("Lbl_Notify_IO \"關閉\"");
            game.Send("tap Btn_Back");
            // The persistent folder is kept after disposal so a second session can start from the
            // same saved settings.
            folder = game.Persistent;
        }
        // The muted music setting is on disk in SystemFile.xml once the first session has closed.
        Assert.Contains("<Music>False</Music>", File.ReadAllText(Path.Combine(folder, "SystemFile.xml")));
        // A session built on an existing folder starts at the login screen, so it signs in with
        // Btn_LoginGen.
        using (PlayerSession game = new PlayerSession(folder))
        {
            game.ShowUntil("Btn_LoginGen [button]");
            game.Send("tap Btn_LoginGen");
            game.ShowUntil("UI_Main", "Lbl_Open_Food");
            OpenOptions(game);
            // Both muted settings come back from the file.
            game.ShowUntil("Lbl_BGM_IO \"關閉\"", "Lbl_Notify_IO \"關閉\"");
            game.Send("tap Btn_SwitchAccount");
            game.ShowUntil("UI_SwitchLogin", "Btn_Submit");
            game.Send("type Input_Account " + other.ID);
            game.Send("type Input_Code " + code);
            game.Send("tap Btn_Submit");
            // The main screen's name label shows that the client loaded the other player.
            game.ShowUntil("UI_Main", "Lbl_Name \"SwitchTarget\"");
            OpenOptions(game);
            // The options' game code label shows the switched-to player's invitation code.
            game.ShowUntil("Lbl_Game_Code \"Code: " + code + "\"");
        }
    }

    /// <summary>
    /// Builds a list with one announcement, valid from an hour ago to an hour ahead so it is
    /// current whenever the test runs; an empty title is used for the rolling line.
    /// </summary>
    static rDB_Announcement_Data Announcements(string title, string text)
    {
        rDB_Announcement_Info a = new rDB_Announcement_Info { ID = 1, Title = title, Text = text, Minute = 1, CountryID = 255 };
        a.StartTime = DateTime.Now.AddHours(-1);
        a.EndTime = DateTime.Now.AddHours(1);
        return new rDB_Announcement_Data { AnnouncementData = new[] { a } };
    }

    [Fact]
    public void TheWorldsAnnouncementsShowAtLoginAndWhenTheyChangeAndAPageOpensInTheWebView()
    {
        GameServers.Start();
        World world = GameServers.World;
        // The world's rolling announcement is saved first so the finally block can put it back.
        rDB_Announcement_Data none = world.Rolling_Announcement_Info;
        lock (world)
            world.Rolling_Announcement_Info = Announcements(string.Empty, "Double gold this weekend");
        try
        {
            World.Player p;
            using (PlayerSession game = Returning(out p))
            {
                game.ShowUntil("lbl_Rolling_Announcement \"Double gold this weekend");
                lock (world)
                {
                    // The new announcement and a raised serial are set under one lock; the running
                    // client must then show its title and text.
                    world.Announcement_Info = Announcements("Maintenance", "The world rests at midnight");
                    world.AnnouncementSerial++;
                }
                game.ShowUntil("Lbl_Title \"Maintenance\"", "Lbl_Message \"The world rests at midnight\"");
                // Btn_OK closes the announcement before the options are opened.
                game.Send("tap Btn_OK");
                OpenOptions(game);
                game.Send("tap Btn_Tutorial");
                // The tutorial button opens the web view at GameSet.OPTION_WIKI_URL, which the
                // session reports in its screen text.
                game.ShowUntil("webview " + GameSet.OPTION_WIKI_URL + " shown");
            }
        }
        finally
        {
            // The world is put back and the serial raised again even when an assertion failed,
            // since other tests share it.
            lock (world)
            {
                world.Rolling_Announcement_Info = none;
                world.Announcement_Info = none;
                world.AnnouncementSerial++;
            }
        }
    }

    [Fact]
    public void TheRankScreensFriendsListShowsTheLocalUsersFriendsWhoPlayInTheWorldAndInvitingTheOthersCountsThem()
    {
        GameServers.Start();
        World.Player p, friend;
        lock (GameServers.World)
        {
            // Looking the account up first reuses it when an earlier test already made it in the
            // shared world.
            p = GameServers.World.FindByAccount("100000000000001@fb") ?? GameServers.World.Login(new RNet_AccountLogin { Account = "100000000000001@fb" });
            for (int id = 1; id <= 50; id++)
                p.MainInfo.Beginer.SetPass(id);
            p.MainInfo.FlagS.SetFlag_Infinity(153, true);
            // Flag 409: the home bar shows the invite button (UI_MailShop) instead of the community one.
            p.MainInfo.FlagS.SetFlag_Infinity(409, true);
            // These points are compared later on the rank screen: 300 for the player, 500 for the
            // friend.
            p.MainInfo.PointS = 300;
            friend = GameServers.World.FindByAccount("100000000000002@fb") ?? GameServers.World.Login(new RNet_AccountLogin { Account = "100000000000002@fb" });
            friend.Info.GameName = "FriendTwo";
            friend.MainInfo.PointS = 500;
        }
        // A SystemFile.xml bound to LoginType_FB, holding this player's account and ID, makes the
        // new session offer the Facebook login.
        string folder = Directory.CreateTempSubdirectory("game-").FullName;
        File.WriteAllText(Path.Combine(folder, "SystemFile.xml"), string.Format(
            "<SystemFile><Account>{0}</Account><PlayerID>{1}</PlayerID><CommunityBind>LoginType_FB</CommunityBind></SystemFile>", p.Account, p.ID));
        using (PlayerSession game = new PlayerSession(folder))
        {
            game.ShowUntil("Btn_LoginFB [button]");
            game.Send("tap Btn_LoginFB");
            game.ShowUntil("Btn_kakao_OK [button]");
            game.Send("tap Btn_kakao_OK");
            game.ShowUntil("UI_Main", "Lbl_Open_Food");
            // Inviting the friends who don't play yet (015_001): the world counts them (flag 10019).
            int invited;
            // The invite count is read before inviting, so the later check is relative and holds
            // whatever earlier runs added.
            lock (GameServers.World)
                invited = GameServers.World.Progress(p, 10019);
            game.Send("tap Btn_Invite");
            game.ShowUntil("UI_Invite", "Btn_InviteAll [button]");
            // The new player's first invitation stage: its deadline and money show in their page.
            Assert.Matches(@"Pnl_Money\s+Lbl_DeadLine", game.ShowUntil("Lbl_Name \"Friend Six\""));
            game.Send("tap Btn_InviteAll");
            game.ShowUntil("Lbl_Invite \"[0A2D06]完成\"");
            // Even after the done label shows, the test sleeps two seconds before reading the
            // world's count.
            System.Threading.Thread.Sleep(2000);
            // The three local friends who don't play (Facebook/LocalUser.json) are invited.
            lock (GameServers.World)
                Assert.Equal(invited + 3, GameServers.World.Progress(p, 10019));
            // The invite panel is closed through its clone's own back button before the menu is
            // opened.
            game.Send("tap UI_Invite(Clone)/Btn_Back");
            game.Send("tap ListItem_004");
            game.ShowUntil("Btn_Rank [button]");
            game.Send("tap Btn_Rank");
            game.ShowUntil("Tab2_Facebook [button]");
            game.Send("tap Tab2_Facebook");
            // The player's 300 points rank below the friend's 500: second among them.
            game.ShowUntil("UnitInfo1PlayerName_Lbl \"FriendTwo\"", "UnitInfo3Score_Lbl \"500\"", "UnitLocalInfo3Score_Lbl \"300\"", "UnitLocalTopIconRank WORD_2nd");
            // The friend's row invites him to the research team (014_024): each is the other's member.
            game.Send("tap Btn_Research");
            game.ShowUntil("Lbl_Message \"確認是否加入這個研發團隊\"");
            game.Send("tap Btn_OK");
            // The sleep gives the team request time to reach the world before membership is
            // checked.
            System.Threading.Thread.Sleep(2000);
            lock (GameServers.World)
                Assert.Contains(p.MainInfo.Mail.AllianceMember, m => m.MemberID == friend.ID);

            // Any exception the client logged fails the test, even when every screen showed.
            Assert.DoesNotContain("Exception:", game.Log);
        }
    }

    [Fact]
    public void DraggingTheIconPickerChoosesAnIconThatOkSetsOnTheScreenAndTheServer()
    {
        World.Player p;
        // Points rank the player in the global list, whose tab the picker opens from.
        using (PlayerSession game = Returning(out p, pl => { pl.MainInfo.Local_Npc_ICON_ID = 3; pl.MainInfo.PointS = 100; pl.MainInfo.Gold = 60; }))
        {
            // The rank screen is opened through the helper shared with the PvP tests.
            PvpTests.OpenRank(game);
            // OK with no icon chosen (the picker's first index, 0) keeps the look: the first change (flag 79) is done.
            game.ShowUntil("UnitLocalIcon ICON_056 [button]");
            game.Send("tap UnitLocalIcon");
            game.ShowUntil("UnitLocalChangeIconOK [button]");
            game.Send("tap UnitLocalChangeIconOK");
            // Starting from icon 3, the unchanged choice shows P003; with 60 gold and a cost of
            // 50, the paid change leaves 10, as checked below.
            game.ShowUntil("UnitLocalIcon P003");
            // Icon 5 dragged to where the centred one (cell 0) is: a later change costs sale.dat's product 31, 50 gems.
            game.Send("tap UnitLocalIcon");
            game.ShowUntil("UnitLocalChangeIconOK [button]", "UnitLocalChangeIconOKLabel \"50\"");
            // The drag moves cell 5 onto cell 0, the centre, which selects icon 5.
            game.Send("drag ChangeIconUnitCell_005 ChangeIconUnitCell_000");
            game.ShowUntil("UnitLocalChangeIconMassage \"Recruit Swordsman\"");
            game.Send("tap UnitLocalChangeIconOK");
            game.ShowUntil("UnitLocalIcon P005");
            lock (GameServers.World)
                Assert.Equal(5, p.MainInfo.Local_Npc_ICON_ID);
            lock (GameServers.World)
                Assert.Equal(10, p.MainInfo.Gold);
            Assert.DoesNotContain("Exception:", game.Log);
        }
    }

    [Fact]
    public void SharingAnAchievementOnFacebookPostsItAndTheWorldKeepsTheFirstPostsFlag()
    {
        GameServers.Start();
        World.Player p, rival;
        lock (GameServers.World)
        {
            p = GameServers.World.FindByAccount("100000000000001@fb") ?? GameServers.World.Login(new RNet_AccountLogin { Account = "100000000000001@fb" });
            for (int id = 1; id <= 50; id++)
                p.MainInfo.Beginer.SetPass(id);
            p.MainInfo.FlagS.SetFlag_Infinity(153, true);
            // Flag 405, which no share reads, set: Facebook's first post reads and sets 535, as Kakao's and Twitter's.
            p.MainInfo.FlagS.SetFlag_Infinity(405, true);
            // Flag 535 is cleared so the test can see the share set it.
            p.MainInfo.FlagS.SetFlag_Infinity(535, false);
            p.MainInfo.Lv = 5;
            // Nine battles won (achievement kind 1): the raid won below reaches Conqueror I's ten.
            rival = PvpTests.Raid(p, 8642, 5000, 4000);
            // AddProgress adds a difference, so adding nine minus the current count sets kind
            // 10001 to exactly nine; from 4, it adds 5.
            GameServers.World.AddProgress(p, 10001, 9 - GameServers.World.Progress(p, 10001));
            // The daily gifts of an earlier day claimed: the day's first login counts them again
            // (temporary flag 20033).
            p.MainInfo.DailyGiftTime = System.DateTime.MinValue;
            // Progress 20033 is raised by parameter 251's N2, and the gift and login dates are
            // reset to MinValue so this login counts as a new day.
            GameServers.World.AddProgress(p, 20033, GameServers.World.Parm(251).N2);
            p.LoginDay = System.DateTime.MinValue;
        }
        string folder = Directory.CreateTempSubdirectory("game-").FullName;
        File.WriteAllText(Path.Combine(folder, "SystemFile.xml"), string.Format(
            "<SystemFile><Account>{0}</Account><PlayerID>{1}</PlayerID><CommunityBind>LoginType_FB</CommunityBind></SystemFile>", p.Account, p.ID));
        using (PlayerSession game = new PlayerSession(folder))
        {
            game.ShowUntil("Btn_LoginFB [button]");
            game.Send("tap Btn_LoginFB");
            game.ShowUntil("Btn_kakao_OK [button]");
            game.Send("tap Btn_kakao_OK");
            // The daily gift's count (a temporary flag) looks for achievements reached: level 5, reached
            // before this login, brings no message.
            game.ShowUntil("UI_Main", "Btn_DailyGift [button]");
            game.Send("tap Btn_DailyGift");
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "Btn_PVP [button]");
            // WinRaid plays the raid against the rival from this mission screen and returns to it.
            PvpTests.WinRaid(game, rival, 15);
            game.ShowUntil("UI_MissionDetail", "Btn_Back [button]");
            game.Send("tap Btn_Back");
            // The raid's win count brings the message of the achievement reached (Conqueror I); signed in
            // with Facebook, it offers its share (UI_AchievementMessage.SetCommunityUI).
            string reached = game.ShowUntil("Lbl_Message_Title \"Conqueror I\"", "Btn_FBShare [button]", "Lbl_FB_Txt \"分享並領取\"");
            Assert.DoesNotContain("Rising Lord I", reached);
            game.Send("tap Btn_FBShare");
            // The share reaches the world in the background, so the flag is polled once a second
            // for up to ten seconds before the locked check.
            for (int i = 0; i < 10 && !p.MainInfo.FlagS.GetFlag_Infinity(535); i++)
                System.Threading.Thread.Sleep(1000);
            lock (GameServers.World)
                Assert.True(p.MainInfo.FlagS.GetFlag_Infinity(535));
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>
    /// The Kakao login button of a Kakao-bound device: the game's KakaoManage (Kakao closed in this
    /// build) logs it and falls back to no social login; nothing throws.
    /// </summary>
    [Fact]
    public void TheKakaoLoginButtonFallsBackToNoSocialLogin()
    {
        GameServers.Start();
        string folder = Directory.CreateTempSubdirectory("game-").FullName;
        // The file holds only the Kakao binding, with no account or player ID, and no player is
        // made in the world.
        File.WriteAllText(Path.Combine(folder, "SystemFile.xml"), "<SystemFile><CommunityBind>LoginType_Kakao</CommunityBind></SystemFile>");
        using (PlayerSession game = new PlayerSession(folder))
        {
            game.ShowUntil("Btn_LoginKakao [button]");
            game.Send("tap Btn_LoginKakao");
            // The log is polled once a second for up to ten seconds, and then its full line is
            // asserted.
            for (int i = 0; i < 10 && !game.Log.Contains("Close Kakao"); i++)
                System.Threading.Thread.Sleep(1000);
            Assert.Contains("Close Kakao, Why Call Login?", game.Log);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }
}
