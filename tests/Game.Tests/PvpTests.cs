using System;
using Xunit;

public class PvpTests
{
    /// <summary>A second player in the world, ahead of the test's player on points.</summary>
    internal static World.Player Rival(int points)
    {
        World.Player rival = GameServers.World.Login(new RNet_AccountLogin { Account = "rival-" + Guid.NewGuid().ToString("N") });
        rival.MainInfo.PointS = points;
        rival.Info.GameName = "Rival" + rival.ID;
        return rival;
    }

    /// <summary>More points than any player of the world has (the first row of the rank list).</summary>
    static int TopPoints()
    {
        int top = 0;
        foreach (World.Player q in GameServers.World.Players)
            top = Math.Max(top, q.MainInfo.PointS);
        return top + 1000;
    }

    [Fact]
    public void TheRankListShowsTheWorldsPlayersByScoreAndVisitsARivalsCity()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p => { p.MainInfo.PointS = 1; rival = Rival(TopPoints()); }))
        {
            string screen = VisitFromRank(game, rival);
            Assert.Contains("Lbl_Open_Score \"" + rival.MainInfo.PointS + "\"", screen);
            // Back home: the visit's screen closes.
            game.Send("tap Btn_Back");
            Assert.DoesNotContain("UI_BackHome", game.ShowUntil("UI_Main", "Lbl_Open_Food"));
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>The rank list from the "..." menu, its first row the rival (the world's most points), then the rival's city.</summary>
    static string VisitFromRank(PlayerSession game, World.Player rival)
    {
        OpenRank(game);
        string screen = game.ShowUntil("UI_Rank", "UnitCell_000", "UnitInfo1PlayerName_Lbl \"" + rival.Info.GameName + "\"");
        Assert.Contains("UnitInfo3Score_Lbl \"" + rival.MainInfo.PointS + "\"", screen);
        // No Facebook sign-in: its tab is hidden, caption and all.
        Assert.DoesNotContain("Tab2_Facebook", screen);
        game.Send("tap UnitCell_000/VisitButton");
        return game.ShowUntil("UI_BackHome", "Lbl_PlayerName \"" + rival.Info.GameName + "\"");
    }

    /// <summary>The rank screen from the "..." menu.</summary>
    internal static void OpenRank(PlayerSession game)
    {
        game.ShowUntil("UI_MenuList", "ListItem_004");
        game.Send("tap ListItem_004");
        game.ShowUntil("UI_OtherBtnPanel", "Btn_Rank [button]");
        game.Send("tap Btn_Rank");
    }

    [Fact]
    public void AChallengeFromAVisitedCityCostsItsItemsAndIsKeptForBothSides()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            rival = Raid(p, 1, 5000, 4000);
            rival.MainInfo.PointS = TopPoints();
            p.MainInfo.ItemS.Quant[3] = 7;
            p.MainInfo.ItemS.Quant[10] = 45;
        }))
        {
            VisitFromRank(game, rival);
            // The choice first, as a revenge's, the bold cost counting the bag's item 10; then the careful attack: parameter 37's 5 of item 3.
            game.Send("tap Btn_BattleStart");
            game.ShowUntil("UI_Challenge", "SSprite_Careful_Reward ICON_001", "SSprite_Brave_Reward ICON_002", "Lbl_Brave_Cost_Num \"45/20\"");
            game.Send("tap SSprite_Btn_BG");
            string battle = game.ShowUntil("UI_BattleInfo", "Lbl_DefName \"" + rival.Info.GameName + "\"");
            // The battle closes the visited city's info and the choice (UIType.MenuL2).
            Assert.DoesNotContain("UI_BackHome", battle);
            Assert.DoesNotContain("UI_Challenge", battle);
            lock (GameServers.World)
                Assert.Equal(2, player.MainInfo.ItemS.Quant[3]);
            // One troop, then given up: the result is kept for both sides.
            game.Send("tap Btn_BattleStart\nwait 2\ntap ListItem_000");
            game.ShowUntil("Lbl_ALive \"1\"");
            game.Send("tap Btn_EndBattle");
            game.ShowUntil("確定放棄戰鬥");
            game.Send("tap Btn_OK");
            game.ShowUntil("UI_BattleCount");
            lock (GameServers.World)
            {
                Assert.Equal(player.ID, rival.MainInfo.Mail.RevengeRecord[0].Atk_ID);
                // The troop sent fell: it leaves the camp.
                Assert.Equal(99, player.MainInfo.TroopS.Quant[1]);
                // Lost: no reward of the careful attack.
                Assert.Equal(0, player.MainInfo.ItemS.Quant[1]);
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>A raider past the tutorial (flags 147-149, 153 and 237) with 100 of troop 1, and a rival on the same points with no shield.</summary>
    internal static World.Player Raid(World.Player p, int points, int food, int stone)
    {
        foreach (ushort flag in new ushort[] { 147, 148, 149, 153, 237 })
            p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
        for (int i = 0; i < p.MainInfo.TroopS.Quant.Length; i++)
            p.MainInfo.TroopS.Quant[i] = 0;
        p.MainInfo.TroopS.Quant[1] = 100;
        p.MainInfo.PointS = points;
        World.Player rival = Rival(points);
        rival.MainInfo.ShieldTime = DateTime.Now.AddHours(-1);
        rival.MainInfo.Food = food;
        rival.MainInfo.Stone = stone;
        return rival;
    }

    /// <summary>The war entry, then its PvP raid: UI_BattleSelect shows the opponent found.</summary>
    static void OpenRaid(PlayerSession game, params string[] select)
    {
        game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
        game.Send("tap ListItem_001");
        game.ShowUntil("UI_MissionDetail", "Btn_PVP [button]");
        game.Send("tap Btn_PVP");
        string[] texts = new string[select.Length + 1];
        texts[0] = "UI_BattleSelect";
        select.CopyTo(texts, 1);
        game.ShowUntil(texts);
    }

    [Fact]
    public void ARaidWonOnTheWorldsOtherPlayerTakesTheirStoresAndIsKeptForBothSides()
    {
        World.Player player, rival = null;
        int gold = 0;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            rival = Raid(p, 4321, 5000, 4000);
            gold = p.MainInfo.Gold;
            // Research partners too: the raider's win brings the rival's record of him its spoils.
            p.MainInfo.Mail.AddAllianceMember(new RDBAllianceMember { MemberID = rival.ID });
            rival.MainInfo.Mail.AddAllianceMember(new RDBAllianceMember { MemberID = p.ID });
        }))
        {
            // The defender's stores offered: parameter 9's 30 percent of them.
            OpenRaid(game, "Lbl_DefName \"" + rival.Info.GameName + "\"", "Lbl_DefFood \"+1500\"", "Lbl_DefStone \"+1200\"", "Lbl_AtkFood \"1985\"");
            // Once the battle runs, the quick shop's extra troops, bought for parameter 69's gems.
            game.Send("tap Btn_BattleStart\nwait 13\ntap S02\nwait 1\ntap SHOP_Sprite_bb");
            // Troops walk the road from the gate to the podium and slay the dragon there.
            for (int i = 0; i < 15; i++)
                game.Send("wait 1\ntap ListItem_000");
            game.ShowUntil("UI_BattleCount", "Lbl_Result \"勝利\"");
            // The war screen closed, the mission map's back: the city shows the stores the raid left.
            game.Send("wait 3\ntap SSprite_BG\nwait 3\ntap SSprite_BG");
            game.ShowUntil("UI_MissionDetail", "Btn_Back [button]");
            game.Send("tap Btn_Back");
            game.ShowUntil("UI_Main", "Lbl_Open_Food \"3485\"", "Lbl_Open_Stone \"3200\"");
            // The home bar's mail opens on the attack tab, the raid listed.
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox", "BattleEnemyName \"" + rival.Info.GameName + "\"");
            lock (GameServers.World)
            {
                Assert.Equal(1985 + 1500, player.MainInfo.Food);
                Assert.Equal(2000 + 1200, player.MainInfo.Stone);
                Assert.Equal(gold - GameServers.World.Parm(69).N1, player.MainInfo.Gold);
                Assert.Equal(3500, rival.MainInfo.Food);
                Assert.Equal(2800, rival.MainInfo.Stone);
                Assert.Equal(rival.ID, player.MainInfo.Mail.BattleRecord[0].Def_ID);
                Assert.Equal(player.ID, rival.MainInfo.Mail.RevengeRecord[0].Atk_ID);
                Assert.True(rival.MainInfo.Mail.RevengeRecord[0].AtkIsWin);
                Assert.Equal(1500, rival.MainInfo.Mail.RevengeRecord[0].Chg_Food);
                RDBAllianceMember partner = Array.Find(rival.MainInfo.Mail.AllianceMember, m => m.MemberID == player.ID);
                Assert.Equal(1500 + 1200, partner.DFood + partner.DStone);
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>
    /// A raid's record in the player's mail (revenged already or not), the raider on 2150 points (none near another test's raid), and 7 of item 3; its revenge from the
    /// mail, the choice of parameters 35 and 36's rewards, then the careful attack (parameter 37's 5 of item 3).
    /// </summary>
    static PlayerSession Revenge(bool revenged, out World.Player player, out World.Player raider)
    {
        World.Player atk = null;
        PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            atk = Raid(p, 1, 5000, 4000);
            atk.MainInfo.PointS = 2150;
            p.MainInfo.ItemS.Quant[3] = 7;
            p.MainInfo.Mail.AddRevengeRecord(new RDBBattleRecord { AtkIsWin = true, IsRevenge = revenged, Atk_ID = atk.ID, Atk_GameName = atk.Info.GameName, Def_ID = p.ID, Def_GameName = p.Info.GameName });
        });
        raider = atk;
        game.Send("tap Btn_Mail");
        game.ShowUntil("UI_MailBox", "Tab1_RevengeRecord [button]");
        game.Send("tap Tab1_RevengeRecord");
        game.ShowUntil("BattleEnemyName \"" + raider.Info.GameName + "\"");
        game.Send("tap BattleRevenge");
        // The choice of parameters 35 and 36's rewards; the careful attack costs parameter 37's 5 of item 3.
        game.ShowUntil("UI_Challenge", "SSprite_Careful_Reward ICON_001", "SSprite_Brave_Reward ICON_002", "Lbl_Careful_Cost_Num \"7/5\"");
        game.Send("tap SSprite_Btn_BG");
        return game;
    }

    [Fact]
    public void ARevengeFromTheMailOffersTheChallengesChoiceThenAttacksTheRaider()
    {
        World.Player player, raider;
        using (PlayerSession game = Revenge(false, out player, out raider))
        {
            game.ShowUntil("UI_BattleInfo", "Lbl_DefName \"" + raider.Info.GameName + "\"", "Lbl_DefScore \"+2050\"");
            lock (GameServers.World)
            {
                Assert.Equal(2, player.MainInfo.ItemS.Quant[3]);
                Assert.True(player.MainInfo.Mail.RevengeRecord[0].IsRevenge);
            }
            // Won, the challenge gives the 2050 points its offer showed (the raider's 2150 over his safe medal).
            game.Send("tap Btn_BattleStart");
            for (int i = 0; i < 15; i++)
                game.Send("wait 1\ntap ListItem_000");
            game.ShowUntil("UI_BattleCount", "Lbl_Result \"勝利\"", "Lbl_Point \"2050\"");
            // And the careful attack's reward (drop.dat row 1: a Crystal and 500 gold ore).
            lock (GameServers.World)
                Assert.Equal(1, player.MainInfo.ItemS.Quant[1]);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    [Fact]
    public void ARevengeFromARecordRevengedAlreadyIsRefusedWithTheGamesBox()
    {
        World.Player player, raider;
        using (PlayerSession game = Revenge(true, out player, out raider))
        {
            game.ShowUntil("UI_MessageBox", "系統自動重新整理");
            lock (GameServers.World)
                Assert.Equal(7, player.MainInfo.ItemS.Quant[3]);
        }
    }

    /// <summary>The game on the saved account of a player already in the world, past the tutorial, in UI_Main.</summary>
    static PlayerSession LogIn(World.Player p)
    {
        lock (GameServers.World)
        {
            for (int id = 1; id <= 50; id++)
                p.MainInfo.Beginer.SetPass(id);
            p.MainInfo.FlagS.SetFlag_Infinity(153, true);
        }
        string folder = System.IO.Directory.CreateTempSubdirectory("game-").FullName;
        System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "SystemFile.xml"), string.Format(
            "<SystemFile><Account>{0}</Account><PlayerID>{1}</PlayerID><CommunityBind>LoginType_None</CommunityBind></SystemFile>", p.Account, p.ID));
        PlayerSession game = new PlayerSession(folder);
        game.ShowUntil("Btn_LoginGen [button]");
        game.Send("tap Btn_LoginGen");
        game.ShowUntil("UI_Main", "Lbl_Open_Food");
        return game;
    }

    /// <summary>A raid given up after one troop and the raider's general Arthur (kept for both sides, as a won one), then the defender's mail: its replay.</summary>
    [Fact]
    public void TheRaidedPlayerReplaysTheRaidFromTheMail()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            rival = Raid(p, 2345, 5000, 4000);
            p.MainInfo.GeneralBag.GeneralS[1].ID = 24;
            p.MainInfo.GeneralBag.GeneralS[1].Lv = 3;
            p.MainInfo.GeneralBag.GeneralS[1].SkillS[0] = 2;
            p.MainInfo.GeneralBag.AtkGeneral[0] = 1;
            p.MainInfo.GeneralBag.Morale = 3;
        }))
        {
            OpenRaid(game, "Lbl_DefName \"" + rival.Info.GameName + "\"");
            game.Send("tap Btn_BattleStart");
            game.Send("wait 2");
            game.Send("tap ListItem_000");
            game.ShowUntil("Lbl_ALive \"1\"");
            game.Send("tap IBTN_Legend\nwait 1\ntap ListItem_000");
            game.ShowUntil("Lbl_ALive \"2\"", "Label_Legend \"1/3\"");
            game.Send("tap Btn_EndBattle");
            game.ShowUntil("確定放棄戰鬥");
            game.Send("tap Btn_OK");
            game.ShowUntil("UI_BattleCount");
        }
        using (PlayerSession game = LogIn(rival))
        {
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox", "Tab1_RevengeRecord [button]");
            game.Send("tap Tab1_RevengeRecord");
            game.ShowUntil("BattleEnemyName \"" + player.Info.GameName + "\"");
            game.Send("tap BattleReplay");
            // The battle plays again from its record: the troop and the general go out again (the troop's node is no dragon
            // skill, which would spend magic bottles; the general is the one the result named), up to the attacker's giving up,
            // and their count shows.
            // The viewer's own side (the raid's defender) is labelled "Attacker" (in his colour and place), the raider's "Defender".
            string replay = game.ShowUntil("UI_BattleTime", "Lbl_ALive \"2\"", "Lbl_Def_1");
            Assert.Contains("Lbl_Def_1 \"Attacker\"", replay);
            Assert.Contains("Lbl_Atk_1 \"Defender\"", replay);
            game.ShowUntil("UI_ReplayCount", "Lbl_AtkName \"" + player.Info.GameName + "\"", "Lbl_DefName \"" + rival.Info.GameName + "\"");
            // Then back in the city by itself, as after a live battle: the battle's info closed, the chat there.
            string city = game.ShowUntil("UI_MenuList", "UI_MailShop", "UI_Main");
            Assert.DoesNotContain("UI_BattleInfo", city);
            Assert.DoesNotContain("UI_Combo", city);
            Assert.Contains("UI_Chat", city);
            Assert.DoesNotContain("水瓶不足", game.Log);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    [Fact]
    public void FindingTheNextOpponentWithoutFoodShowsTheGamesMessage()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p => { rival = Raid(p, 1234, 5000, 4000); p.MainInfo.Food = 15; }))
        {
            OpenRaid(game, "Lbl_Find_Next_Food \"15\"", "Lbl_AtkFood \"0\"");
            game.Send("tap Btn_Find_Next");
            game.ShowUntil("UI_MessageBox", "所需糧食不足");
            lock (GameServers.World)
                Assert.Equal(0, player.MainInfo.Food);
        }
    }

    /// <summary>
    /// A raid the world kept on the player (as 003_006 keeps a won one) with his stores after it: the record, the
    /// losses in parameter 8's flags 20061 (stone), 20062 (food) and 20063 (points, as many as the food, of his 500); buildings upgraded (flag 10002, parameter 210's
    /// counter) let the loss message's close open the retrieve, none the paid gift. He logs in, the loss message names
    /// the raider, and he closes it.
    /// </summary>
    static PlayerSession LossMessageClosed(out World.Player player, int stone, int food, int lostStone, int lostFood, int upgrades)
    {
        World.Player raider = null;
        PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            raider = Rival(1);
            foreach (ushort flag in new ushort[] { 147, 148, 149, 153, 237 })
                p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
            p.MainInfo.Food = food;
            p.MainInfo.Stone = stone;
            p.MainInfo.Mail.AddRevengeRecord(new RDBBattleRecord { AtkIsWin = true, IsNew = true, Atk_ID = raider.ID, Atk_GameName = raider.Info.GameName, Def_ID = p.ID, Def_GameName = p.Info.GameName, Chg_Stone = lostStone, Chg_Food = lostFood });
            GameServers.World.AddProgress(p, 20061, lostStone);
            GameServers.World.AddProgress(p, 20062, lostFood);
            GameServers.World.AddProgress(p, 20063, lostFood);
            p.MainInfo.PointS = 500;
            GameServers.World.AddProgress(p, 10002, upgrades);
        });
        game.ShowUntil("UI_PvP_LoseMessage", raider.Info.GameName);
        game.Send("tap Sprite_BG_1");
        return game;
    }

    /// <summary>The next login opens the city with no loss message and no restart box.</summary>
    static void LogsInWithoutTheLossMessage(World.Player p)
    {
        using (PlayerSession game = LogIn(p))
        {
            game.Send("wait 3");
            string screen = game.ShowUntil("UI_Main", "Lbl_Open_Food");
            Assert.DoesNotContain("UI_PvP_LoseMessage", screen);
            Assert.DoesNotContain("系統自動重新整理", screen);
        }
    }

    /// <summary>
    /// A raid that took 1000 stone and 2000 food; one that took nothing from a player with no food and no stone; and the
    /// first on a player whose food stood over its castle's cap (5000) at login, so the message led to the paid gift, until
    /// a raid search took the food under the cap and the message, back in the city, led to the retrieve.
    /// </summary>
    [Theory]
    [InlineData(1000, 1000, 1000, 2000)]
    [InlineData(0, 0, 0, 0)]
    [InlineData(1000, 5010, 1000, 2000)]
    public void ARaidedPlayerSeesTheRaidAtLoginAndRetrievesPartOfTheLosses(int stone, int food, int lostStone, int lostFood)
    {
        World.Player player;
        using (PlayerSession game = LossMessageClosed(out player, stone, food, lostStone, lostFood, 1))
        {
            if (food > 5000)
            {
                game.ShowUntil("UI_PaidGift", "SSprite_PaidGift_BlackBG [button]");
                game.Send("tap SSprite_PaidGift_BlackBG");
                lock (GameServers.World)
                    Rival(0).MainInfo.ShieldTime = DateTime.Now.AddHours(-1);
                OpenRaid(game);
                BattleTests.LeaveBattle(game);
                game.Send("tap Btn_Back");
                game.ShowUntil("UI_PvP_LoseMessage", "Sprite_BG_1 [button]");
                game.Send("tap Sprite_BG_1");
                lock (GameServers.World)
                    food = player.MainInfo.Food;
            }
            // Each card's cross holds its caption.
            Assert.Matches(@"Pnl_Cross\s+Lbl_Card", game.ShowUntil("UI_Retrieve", "Btn_C [button]"));
            game.Send("tap Btn_C");
            string screen = game.ShowUntil("UI_Retrieve", "Lbl_Food \"+");
            lock (GameServers.World)
            {
                // The tier's share: copper 10, silver 30 or gold 50 percent (parameters 12, 11, 13); of nothing, nothing.
                Assert.Contains(player.MainInfo.Food - food, new[] { lostFood / 10, lostFood * 3 / 10, lostFood / 2 });
                Assert.Equal(player.MainInfo.Food - food, 2 * (player.MainInfo.Stone - stone));
                Assert.Equal(0, GameServers.World.Progress(player, 20062));
                Assert.Contains("Lbl_Food \"+" + (player.MainInfo.Food - food) + "\"", screen);
                // The raid is no longer new.
                Assert.False(player.MainInfo.Mail.RevengeRecord[0].IsNew);
                // The points given back (10 to 50 percent of 2000) pass parameter 113's 500: rank level 2 is reached.
                Assert.Equal(lostFood > 0, player.MainInfo.FlagS.GetFlag_Infinity(81));
            }
            // Closed, the city shows the food given back, and no restart box.
            game.Send("tap SSprite_BBG");
            Assert.DoesNotContain("系統自動重新整理", game.ShowUntil("UI_Main", "Lbl_Open_Food \"" + player.MainInfo.Food + "\"", "Lbl_Open_Stone \"" + player.MainInfo.Stone + "\""));
            // The war map and back, in the same session: the city opens with no loss message.
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "Btn_Back [button]");
            game.Send("tap Btn_Back\nwait 3");
            Assert.DoesNotContain("UI_PvP_LoseMessage", game.ShowUntil("UI_Main", "Lbl_Open_Food"));
            Assert.DoesNotContain("Exception", game.Log);
        }
        LogsInWithoutTheLossMessage(player);
    }

    /// <summary>A raid on a player who has upgraded no building: the loss message leads to the paid gift.</summary>
    [Fact]
    public void ARaidWhoseLossMessageLeadsToThePaidGiftIsNotBroughtBackAtTheNextLogin()
    {
        World.Player player;
        using (PlayerSession game = LossMessageClosed(out player, 700, 1400, 300, 600, 0))
        {
            game.ShowUntil("UI_PaidGift", "SSprite_PaidGift_BlackBG [button]");
            // The login carried the raid; the paid gift tells the server nothing.
            lock (GameServers.World)
                Assert.False(player.MainInfo.Mail.RevengeRecord[0].IsNew);
            // In this session the client's own copy brings the message back as the city opens again.
            game.Send("tap SSprite_PaidGift_BlackBG\ntap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "Btn_Back [button]");
            game.Send("tap Btn_Back");
            game.ShowUntil("UI_PvP_LoseMessage", "Sprite_BG_1 [button]");
        }
        LogsInWithoutTheLossMessage(player);
    }

    /// <summary>The rank screen's 規則 tab holds the daily gift (drop.dat's row 1801, a Speed Scroll), given once.</summary>
    [Fact]
    public void TheRankScreensDailyGiftIsGivenOnceOnItsRuleTab()
    {
        World.Player player;
        // Yesterday's gift taken (flag 533): the day's first login offers it again.
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            p.MainInfo.PointS = TopPoints();
            p.MainInfo.ItemS.Quant[9] = 0;
            p.MainInfo.FlagS.SetFlag_Infinity(533, true);
            p.LoginDay = System.DateTime.MinValue;
        }))
        {
            OpenRank(game);
            Assert.DoesNotContain("Btn_RankDallyReward", game.ShowUntil("UI_Rank", "UnitCell_000"));
            game.Send("tap Tab4_Rule");
            game.ShowUntil("Btn_RankDallyReward [button]");
            game.Send("tap Btn_RankDallyReward");
            game.ShowUntil("UI_MessageBox", "Speed Scroll");
            Assert.DoesNotContain("Btn_RankDallyReward", game.ShowUntil("UI_Rank", "RankLevelGrid"));
            lock (GameServers.World)
            {
                Assert.Equal(1, player.MainInfo.ItemS.Quant[9]);
                Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(533));
            }
            // The tab's event button lists the rank rewards, each cell its own range and prize.
            game.Send("tap BtnRankEvent");
            string rewards = game.ShowUntil("UnitCell_002", "UnitCellRewardIcon P074");
            Assert.Contains("UnitCellReward_ItemRank_Lbl \"排行榜第 2~5名獎勵\"", rewards);
            // The rank level cells' template stays hidden under the list.
            Assert.DoesNotContain("Lbl_RankLevel \"\"", rewards);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>
    /// A raid won on a rival of 305 points, the player's own (dragon level 1, safe medal 100), takes his 205 over the medal:
    /// the player passes parameter 113's 500, and the 規則 tab's level 2 reward (drop.dat's row 1802, a Magic Bottle) is claimed once.
    /// </summary>
    [Fact]
    public void ARaidWonMovesTheOfferedPointsAndTheRankLevelRewardIsClaimedOnce()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p => { rival = Raid(p, 305, 5000, 4000); }))
        {
            OpenRaid(game, "Lbl_DefName \"" + rival.Info.GameName + "\"", "Lbl_DefScore \"+205\"");
            game.Send("tap Btn_BattleStart");
            for (int i = 0; i < 15; i++)
                game.Send("wait 1\ntap ListItem_000");
            game.ShowUntil("UI_BattleCount", "Lbl_Result \"勝利\"", "Lbl_Point \"205\"");
            game.Send("wait 3\ntap SSprite_BG\nwait 3\ntap SSprite_BG");
            game.ShowUntil("UI_MissionDetail", "Btn_Back [button]");
            game.Send("tap Btn_Back");
            game.ShowUntil("UI_Main", "Lbl_Open_Score \"510\"");
            OpenRank(game);
            game.ShowUntil("UI_Rank", "UnitLocalInfo1PlayerName_Lbl");
            game.Send("tap Tab4_Rule");
            game.ShowUntil("RankLevelGrid");
            game.Send("tap UnitRankLevel_2/Btn_RankLevelReward");
            game.ShowUntil("UI_MessageBox", "Magic Bottle");
            lock (GameServers.World)
            {
                Assert.Equal(510, player.MainInfo.PointS);
                Assert.Equal(100, rival.MainInfo.PointS);
                Assert.Equal(205, rival.MainInfo.Mail.RevengeRecord[0].Chg_Point);
                Assert.Equal(205, GameServers.World.Progress(rival, 20063));
                Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(86));
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>
    /// The war screen's area map (戰場): the player's forts on pvpmap.dat's entry 1, his map level, the boss with its
    /// level's talk (mail.dat 3001-3005) and its prize (parameter 14's pvpmap.dat row: drop row 1); back on the
    /// missions, a won raid brings the area map up to take the next fort, the last (18) of the 17 taken; the next won
    /// raid, on the boss's fort, opens the boss's chest on its prize.
    /// </summary>
    [Fact]
    public void TheAreaMapShowsTheFortsAndTheBossAndAWonRaidTakesTheNextFort()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            rival = Raid(p, 6161, 5000, 4000);
            p.MainInfo.Struggle.NowMapStage = p.MainInfo.Struggle.OldMapStage = 17;
            // Eleven raids today (flag 20008), past parameter 30's ten.
            GameServers.World.AddProgress(p, 20008, 11);
        }))
        {
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            // The next raid's food: the dragon lair's 15, raised twice by parameter 30's 150 percent (33.75), cut to 33.
            game.ShowUntil("UI_MissionDetail", "Lbl_ChangeMap \"戰場\"", "Lbl_food_PVP \"33\"");
            game.Send("tap Btn_ChangeMap");
            string map = game.ShowUntil("Lbl_ChangeMap \"任務\"", "PVPMapFort_1 PVP01", "PVPMapFort_18 PVP01", "PVPMapFort_19 DRA01", "Lbl_Level \"001\"");
            Assert.Matches("Label \"(So, a new challenger|These forts are mine|I have eaten|Go home, little lord|Every fort you take)", map);
            game.Send("tap BossBlock");
            game.ShowUntil("UI_Fudai", "Crystal", "x 500");
            game.Send("tap UI_Fudai(Clone)/Btn_Back\ntap Btn_ChangeMap");
            game.ShowUntil("Lbl_ChangeMap \"戰場\"");
            WinRaid(game, rival, 15);
            // Back from the raid, the screen turns to the area map by itself to take fort 18.
            game.ShowUntil("UI_MissionDetail", "Lbl_ChangeMap \"任務\"", "Lbl_Level \"001\"");
            lock (GameServers.World)
            {
                Assert.Equal(18, player.MainInfo.Struggle.NowMapStage);
                Assert.Equal(18, player.MainInfo.Struggle.OldMapStage);
                // The win moved both players' points: the same rival stays the nearest among the other tests' players.
                player.MainInfo.PointS = rival.MainInfo.PointS;
            }
            // The boss's fort: its chest shows each of the prize's items (a crystal, or 500 ore) with its picture and caption.
            WinRaid(game, rival, 20);
            game.ShowUntil("Pnl_Chest", "Sprite_Treasure P224");
            game.Send("tap Btn_TweenControl\nwait 3");
            string chest = game.ShowUntilGone("Lbl_Treasure \"\"", "Pnl_Chest");
            Assert.Matches("Lbl_Treasure \"(Crystal x1|\\+500)\"\\n *Sprite_Treasure (ICON_001|SALE009)", chest);
            lock (GameServers.World)
                Assert.Equal(2, player.MainInfo.Struggle.MapLevel);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>The raid from the PvP entry on the rival, troops sent a second apart (taps times) until it is won, its result closed.</summary>
    internal static void WinRaid(PlayerSession game, World.Player rival, int taps)
    {
        game.Send("tap Btn_PVP");
        game.ShowUntil("UI_BattleSelect", "Lbl_DefName \"" + rival.Info.GameName + "\"");
        game.Send("tap Btn_BattleStart");
        for (int i = 0; i < taps; i++)
            game.Send("wait 1\ntap ListItem_000");
        game.ShowUntil("UI_BattleCount", "Lbl_Result \"勝利\"");
        game.Send("wait 3\ntap SSprite_BG\nwait 3\ntap SSprite_BG");
    }

    /// <summary>
    /// A raid on a rival who set Robin (item 17) to defend and whose guild learnt Iron Wall (skills.dat row 16, effect
    /// 340 at level 1): Robin holds the castle, and the guild's skill reaches its defenders; the raid given up, the record
    /// keeps both for the replay.
    /// </summary>
    [Fact]
    public void ARaidMeetsTheDefendersGeneralAndHisGuildsDefenceSkills()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            rival = Raid(p, 5757, 5000, 4000);
            rival.MainInfo.GeneralBag.GeneralS[1].ID = 17;
            rival.MainInfo.GeneralBag.GeneralS[1].Lv = 1;
            rival.MainInfo.GeneralBag.GeneralS[1].SkillS[0] = 2;
            rival.MainInfo.GeneralBag.DefGeneral = 1;
            World.Guild g = new World.Guild { Info = GameServer.NewGuildInfo(GameServers.World.NextGuildID++, "Walls", "We hold") };
            g.Info.Base.Member[0].ID = rival.ID;
            g.Info.Base.PassiveSkill[0].Lv = 1;
            GameServers.World.Guilds[g.Info.Base.ID] = g;
            rival.MainInfo.GuildID = g.Info.Base.ID;
            // The castle, on road at (6, 1), and the small camp below it, at (6, 5), each keep a Champion Swordsman (troop 1,
            // whom Robin's skill 2 "Troop HP +10%" targets) at their origin: the castle's is Robin's.
            rival.MainInfo.Tech_Tree.TroopSLv[1] = 1;
            foreach (RDBBuild b in rival.MainInfo.Map.BuildS)
                if (b.ID == 101 || b.ID == 110)
                {
                    b.X = 6;
                    b.Y = (byte)(b.ID == 101 ? 1 : 5);
                    b.TroopIDS[0] = 1;
                }
            for (int x = 6; x < 10; x++)
                for (int y = 1; y < 7; y++)
                    rival.MainInfo.Map.RoadS[x, y] = 1;
        }))
        {
            OpenRaid(game, "Lbl_DefName \"" + rival.Info.GameName + "\"");
            game.Send("tap Btn_BattleStart");
            game.Send("wait 12\ntap IBTN_Magic");
            // Robin at the castle: an enemy general's ground light (111).
            game.ShowUntil("Lbel_ListItem_Num_0 \"免費\"", "RenderObject LT111_RB_");
            // The dragon's breath on the camp's Swordsman (a general takes none): Iron Wall and Robin's +10% HP keep its bar
            // at 0.93 (0.83 with Iron Wall alone).
            game.Send("wait 1\ntap ListItem_000\nwait 1\ntap Ground 7 5");
            game.ShowUntil("Label_Magic \"1/4\"", "HPBarObject slider 0.93");
            game.Send("tap Btn_EndBattle");
            game.ShowUntil("確定放棄戰鬥");
            game.Send("tap Btn_OK");
            game.ShowUntil("UI_BattleCount");
        }
        lock (GameServers.World)
        {
            RDBReplay replay = GameServers.World.Replays[player.MainInfo.Mail.BattleRecord[0].Replay_Serial];
            Assert.Equal(17, replay.DefGeneralInfo.ID);
            Assert.Equal(new ushort[] { 340 }, replay.DefGuildDefSkill);
        }
    }
}

/// <summary>Runs alone: every other player of the world is shielded, or has no points, for a test, then is as before again.</summary>
[Collection("Player")]
public class PvpAloneTests
{
    [Fact]
    public void ARaidWithNoOpponentShowsTheGamesBoxAndRestartsIntoTheCity()
    {
        World.Player player, rival = null;
        System.Collections.Generic.List<World.Player> shielded = new System.Collections.Generic.List<World.Player>();
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            foreach (World.Player q in GameServers.World.Players)
                if (q != p && q.MainInfo.ShieldTime <= DateTime.Now)
                {
                    q.MainInfo.ShieldTime = DateTime.Now.AddDays(1);
                    shielded.Add(q);
                }
            rival = PvpTests.Raid(p, 3170, 5000, 4000);
        }))
        {
            try
            {
                game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
                game.Send("tap ListItem_001");
                game.ShowUntil("UI_MissionDetail", "Btn_PVP [button]");
                game.Send("tap Btn_PVP");
                // The one free opponent is offered again by the next search; shielded, none is left.
                game.ShowUntil("UI_BattleSelect", "Lbl_DefName \"" + rival.Info.GameName + "\"", "Lbl_AtkFood \"1985\"");
                game.Send("tap Btn_Find_Next");
                Assert.DoesNotContain("系統自動重新整理", game.ShowUntil("UI_BattleSelect", "Lbl_DefName \"" + rival.Info.GameName + "\"", "Lbl_AtkFood \"1970\""));
                lock (GameServers.World)
                    rival.MainInfo.ShieldTime = DateTime.Now.AddDays(1);
                game.Send("tap Btn_Find_Next");
                game.ShowUntil("UI_MessageBox", "系統自動重新整理");
            }
            finally
            {
                lock (GameServers.World)
                    foreach (World.Player q in shielded)
                        q.MainInfo.ShieldTime = DateTime.MinValue;
            }
            // The game restarts: it logs in again (a second 001_001) and opens the city.
            game.Send("tap Btn_OK");
            for (DateTime end = DateTime.Now.AddSeconds(120); game.Log.Split("RcvMsg_001_001").Length < 3 && DateTime.Now < end; )
                System.Threading.Thread.Sleep(1000);
            Assert.DoesNotContain("UI_MissionDetail", game.ShowUntil("UI_Main", "Lbl_Open_Food"));
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    [Fact]
    public void TheRankListOfAWorldWithNoPointsShowsThePlayerUnrankedAfterOneRequest()
    {
        World.Player player;
        System.Collections.Generic.Dictionary<World.Player, int> points = new System.Collections.Generic.Dictionary<World.Player, int>();
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            foreach (World.Player q in GameServers.World.Players)
                if (q.MainInfo.PointS > 0)
                {
                    points[q] = q.MainInfo.PointS;
                    q.MainInfo.PointS = 0;
                }
        }))
        {
            try
            {
                // The server's list is empty: no rows, the player's own row unranked.
                PvpTests.OpenRank(game);
                game.ShowUntil("UI_Rank", "NoAvailableHint \"目前沒有排名\"", "UnitLocalInfo1PlayerName_Lbl \"" + player.Info.GameName + "\"", "UnitLocalRank_Lbl \"0\"");
                game.Send("tap Tab4_Rule");
                game.ShowUntil("Tab1_GlobalBG BTN_003_U", "Tab4_RuleBG BTN_003_N");
            }
            finally
            {
                lock (GameServers.World)
                    foreach (System.Collections.Generic.KeyValuePair<World.Player, int> q in points)
                        q.Key.MainInfo.PointS = q.Value;
            }
            // One opening, one request: each asks for the friends' list too, which a guest has not.
            Assert.Equal(2, game.Log.Split("can't get InApp Friends").Length);
            // Back: the screen closes as its animation ends.
            game.Send("tap BackButton");
            string city = game.ShowUntil("UI_Main", "Lbl_Open_Food");
            for (DateTime end = DateTime.Now.AddSeconds(60); city.Contains("UI_Rank") && DateTime.Now < end; )
                city = game.ShowUntil("UI_Main", "Lbl_Open_Food");
            Assert.DoesNotContain("UI_Rank", city);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }
}
