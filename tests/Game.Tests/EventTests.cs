using System;
using Xunit;

/// <summary>Timed events and hero coins.</summary>
public class EventTests
{
    [Fact]
    public void AHeroIsSummonedStrengthenedAndSetToGuard()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            p.MainInfo.CoinBag.CoinS[2].CopperCoin = 33;
            p.MainInfo.CoinBag.CoinS[1].CopperCoin = 2;
        }))
        {
            game.Send("tap ListItem_004");
            game.ShowUntil("Btn_HeroCoin [button]");
            game.Send("tap Btn_HeroCoin");
            string open = game.ShowUntil("UI_HeroCoin", "UI_Select [button]");
            // The intensify page's buttons wait for it: its coins are laid out when it opens.
            Assert.DoesNotContain("Btn_Intensify", open);
            Assert.DoesNotContain("Btn_AddSource", open);
            // The backpack page lists the coins held, each with its count.
            game.Send("tap Btn_HeroCoinSwitch");
            game.ShowUntil("Lbl_20 \"33\"", "Lbl_20 \"2\"");
            game.Send("tap Btn_HeroCoinSwitch");
            // A short turn of the coin wheel stops on the hero in its window: with thirty copper
            // coins the screen asks for the summon, then sets the hero to guard the city.
            game.Send("drag UI_Select 10 10");
            // The hero's own skills (hero.dat's effect_ID1/effect_ID2, effect.dat's rows of its level) and their texts.
            game.ShowUntil("Lbl_Hero_Name \"Silver Dragon\"", "Lbl_Ribbon \"裝備中\"",
                "Lbl_Skill_Attack_Intro \"The Silver Dragon rains frost: each enemy soldier and building takes damage for a while.\"",
                "Lbl_Skill_Defend_Intro \"The Silver Dragon guards the city: its soldiers and buildings regain health for a while.\"",
                // Its passive (hero.dat's Passive, effect.dat's row of its level, the text mail.dat's).
                "Lbl_Hero_Skill \"The Silver Dragon's blessing: each Lancer's health +20 ", "Sprite_Hero_Skill PR002");
            game.Send("tap Btn_GoIntensify");
            game.Send("tap Btn_AddSource");
            game.ShowUntil("Lbl_Intensify_Percent \"下一個等級 [00999D]5\"");
            game.Send("tap Btn_Intensify");
            for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end; System.Threading.Thread.Sleep(500))
                lock (GameServers.World)
                    if (player.MainInfo.CoinBag.CoinS[2].Exp > 0) break;
        }
        lock (GameServers.World)
        {
            RDBHeroCoinBag bag = player.MainInfo.CoinBag;
            Assert.Equal(2, bag.DefCoinIdx);
            Assert.Equal(1, bag.CoinS[2].Lv);
            Assert.Equal(5, bag.CoinS[2].Exp);
            Assert.Equal(0, bag.CoinS[2].CopperCoin);
            Assert.Equal(0, bag.CoinS[1].CopperCoin);
        }
    }

    /// <summary>
    /// A raid on a rival whose Silver Dragon (level 1) guards the city: the hero casts its defence as the
    /// raid starts, and its passive reaches the castle's Lancer; the raid given up, its record keeps the
    /// guard for the replay.
    /// </summary>
    [Fact]
    public void AGuardingHeroDefendsItsOwnersCityInARaid()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            foreach (ushort flag in new ushort[] { 147, 148, 149, 153, 237 })
                p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
            p.MainInfo.TroopS.Quant[1] = 100;
            rival = PvpTests.Rival(p.MainInfo.PointS = 5656);
            rival.MainInfo.ShieldTime = DateTime.Now.AddHours(-1);
            rival.MainInfo.CoinBag.CoinS[2].Lv = 1;
            rival.MainInfo.CoinBag.DefCoinIdx = 2;
            // The castle, on road at (6, 1), keeps a Recruit Lancer (troop 10, 260 health) at its origin.
            rival.MainInfo.Tech_Tree.TroopSLv[10] = 1;
            foreach (RDBBuild b in rival.MainInfo.Map.BuildS)
                if (b.ID == 101)
                {
                    b.X = 6;
                    b.Y = 1;
                    b.TroopIDS[0] = 10;
                }
            for (int x = 6; x < 10; x++)
                for (int y = 1; y < 5; y++)
                    rival.MainInfo.Map.RoadS[x, y] = 1;
        }))
        {
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "Btn_PVP [button]");
            game.Send("tap Btn_PVP");
            game.ShowUntil("UI_BattleSelect", "Lbl_DefName \"" + rival.Info.GameName + "\"");
            game.Send("tap Btn_BattleStart");
            // The cast's page alone: the level-up page's caption stays hidden with it.
            Assert.DoesNotContain("Lbl_GE_Caption", game.ShowUntil("UI_HeroCoinBattle", "Lbl_EA_Caption \"Silver Dragon\"", "Sprite_Hero_Photo HERO_02"));
            // The dragon's breath (100) on the castle's Lancer: the guard's passive (+20 health) takes the
            // first 20, so its bar shows 180 of 260.
            game.Send("wait 12\ntap IBTN_Magic");
            game.ShowUntil("Lbel_ListItem_Num_0 \"免費\"");
            game.Send("wait 1\ntap ListItem_000\nwait 1\ntap Ground 7 1");
            game.ShowUntil("Label_Magic \"1/4\"", "HPBarObject slider 0.69");
            game.Send("tap Btn_EndBattle");
            game.ShowUntil("確定放棄戰鬥");
            game.Send("tap Btn_OK");
            game.ShowUntil("UI_BattleCount");
        }
        lock (GameServers.World)
        {
            RDBReplay replay = GameServers.World.Replays[player.MainInfo.Mail.BattleRecord[0].Replay_Serial];
            Assert.Equal(2, replay.DragonCoinID);
            Assert.Equal(1, replay.DragonCoinLV);
        }
    }

    [Fact]
    public void TheEventShopSellsForEventPoints()
    {
        World.Player player;
        using (PlayerSession game = OpenEventShop(out player, 25))
        {
            // trojanshop.dat's row 1: a Food Crate (200 food, item 20001) for 20 points, the first of its three exchanges.
            // The shop's page alone: the team chooser's shortcut stays hidden with its page.
            Assert.DoesNotContain("Btn_Shortcut", game.ShowUntil("Label_Get \"兌換(0/3)\""));
            game.Send("tap ListItem_003/Btn_Get");
            game.ShowUntil("Lbl_Message \"兌換成功\"", "Label_coin \"X5\"", "Label_Get \"兌換(1/3)\"");
        }
        lock (GameServers.World)
        {
            Assert.Equal(5, player.MainInfo.Trojan.Item.Coin);
            Assert.Equal(2200, player.MainInfo.Food);
            Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(542));
        }
    }

    [Fact]
    public void TooFewEventPointsAreRefusedByTheGame()
    {
        World.Player player;
        using (PlayerSession game = OpenEventShop(out player, 10))
        {
            game.Send("tap ListItem_003/Btn_Get");
            game.ShowUntil("Lbl_Message \"古代硬幣數量不夠，無法進行兌換\"");
        }
        lock (GameServers.World)
            Assert.Equal(10, player.MainInfo.Trojan.Item.Coin);
    }

    [Fact]
    public void TrojanHorseApplesAreBoughtWithGold()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            TrojanPlayer(p, 0);
            // Apples as the database keeps them (RDBTrojanItem: apples, points, recovery time).
            LanmeLor.Memory.ByteArrayBuffer item = new LanmeLor.Memory.ByteArrayBuffer();
            item.WriteByte(3);
            item.WriteInt(0);
            item.WriteDouble(0);
            p.MainInfo.Trojan.Item.Deserialize(item);
        }))
        {
            game.ShowUntil("Btn_Event [button]");
            game.Send("tap Btn_Event");
            // The Trojan tab alone: the Hall of Glory's rank button stays hidden with its tab.
            Assert.DoesNotContain("Btn_Rank", game.ShowUntil("UI_EventMenu", "Label_T_Apple \"3/10\"", "Sprite_T_Info_Icon"));
            // Seven apples for (10 - 3) * 50 / 10 gold (parameter 89).
            game.Send("tap Btn_T_AddApple");
            game.ShowUntil("Lbl_Message \"是否回滿金蘋果\"", "Btn_Boost_Num \"35\"");
            game.Send("tap Btn_Boost");
            game.ShowUntil("Label_T_Apple \"10/10\"");
        }
        lock (GameServers.World)
            Assert.Equal(65, player.MainInfo.Gold);
    }

    [Fact]
    public void ATrojanHorseFightIsFoughtAndPaysEventPoints()
    {
        World.Player player, rival = null;
        // The second win in a row pays parameter 92's N3 points, times the Trojan event's factor
        // (Events.txt: 2); the fight for gold costs parameter 89's N3 / N1 times it (10 of 100).
        int points = 0;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            points = GameServers.World.Parm(92).N3 * 2;
            TrojanPlayer(p, 0);
            Formation(p, 3, 2, 1);
            // Troops of level 5 against level 1: the attacker wins.
            foreach (byte id in new byte[] { 1, 2, 3 })
                p.MainInfo.Tech_Tree.TroopSLv[id] = 5;
            rival = GameServers.World.Login(new RNet_AccountLogin { Account = "trojan-" + Guid.NewGuid().ToString("N") });
            rival.Info.GameName = "Horse" + rival.ID;
            Formation(rival, 1, 2, 3);
            GameServers.World.TrojanRanks.Insert(0, rival.ID);
            GameServers.World.TrojanRanks.Add(p.ID);
            p.TrojanStreak = 1;
        }))
        {
            game.ShowUntil("Btn_Event [button]");
            game.Send("tap Btn_Event");
            game.ShowUntil("UI_EventMenu", "Label_T_ChallengerName \"Horse" + rival.ID);
            // No apple: a fight for gold, at the Trojan event's price.
            game.Send("tap Btn_T_Money");
            // The battle info's bars divide by the player's castle level's room: none is NaN.
            Assert.DoesNotContain("slider NaN", game.ShowUntil("UI_BattleInfo", "PBar_AtkFood slider"));
            // The fight is won: the player takes the rival's place, and the event points it paid
            // are in the event shop.
            game.ShowUntil("UI_BattleCount", "Lbl_Result \"勝利\"", "Lbl_Info \"1 : 2");
            game.Send("tap SSprite_BG");
            game.ShowUntil("Btn_Event [button]");
            game.Send("tap Btn_Event");
            game.ShowUntil("UI_EventMenu", "Btn_T_Shop [button]");
            game.Send("tap Btn_T_Shop");
            game.ShowUntil("UI_EventShop", "Label_coin \"X" + points + "\"");
            Assert.DoesNotContain("Exception", game.Log);
        }
        lock (GameServers.World)
        {
            Assert.Equal(points, player.MainInfo.Trojan.Item.Coin);
            Assert.Equal(90, player.MainInfo.Gold);
            Assert.Equal(0, GameServers.World.TrojanRanks.IndexOf(player.ID));
            GameServers.World.TrojanReset = DateTime.Now;
        }
        // The reset pays the first place trojanaward.dat's rank 1 row by mail.
        for (DateTime end = DateTime.Now.AddSeconds(5); DateTime.Now < end; System.Threading.Thread.Sleep(200))
            lock (GameServers.World)
                if (player.SqlMails.Count > 0) break;
        lock (GameServers.World)
        {
            TrojanAwardData first = new System.Collections.Generic.List<TrojanAwardData>(GameServers.World.TrojanAward.Values).Find(a => a.Rank == 1);
            Assert.Contains(player.SqlMails, m => m.Items[0].ID == first.ItemID && m.Items[0].Nums == first.ItemNumber);
        }
    }

    [Fact]
    public void AHallOfGloryBattleIsFoughtAndScored()
    {
        World.Player player, rival = null;
        int lose = 0;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            lose = GameServers.World.Glory[1].loseScore;
            // Past the tutorial (flags 147-149, 153, 237); the Hall of Glory is open from level 15
            // with flag 529, on the home bar too.
            foreach (ushort flag in new ushort[] { 147, 148, 149, 153, 237, 529 })
                p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
            p.MainInfo.Lv = 15;
            p.MainInfo.TroopS.Quant[1] = 100;
            rival = GameServers.World.Login(new RNet_AccountLogin { Account = "glory-" + Guid.NewGuid().ToString("N") });
            rival.Info.GameName = "Glory" + rival.ID;
            // The challengers the player was given last time: the rival first.
            p.MainInfo.GloryBattleID.ID[0] = rival.ID;
            // Yesterday's three challenges used (temporary flag 20001): the day's first login gives them back.
            GameServers.World.AddProgress(p, 20001, 3);
            p.LoginDay = System.DateTime.MinValue;
        }))
        {
            game.ShowUntil("Btn_Event [button]");
            game.Send("tap Btn_Event");
            game.ShowUntil("UI_EventMenu", "Tab1_GloriousBattle [button]");
            game.Send("tap Tab1_GloriousBattle");
            // Each challenger's treasure: gloriousbattle.dat's Glory Chest.
            // The Fight tab (hidden in this version) keeps its medal buttons: none can be tapped here.
            Assert.DoesNotContain("Fight_MedalGet", game.ShowUntil("ChallengerSlot0 [button]", "Lbl_AwardName \"Glory Chest\""));
            // No challenger chosen yet: the OK button is hidden, caption and all.
            Assert.DoesNotContain("Lbl_Btn_OK", game.ShowUntil("ChallengerSlot0 [button]"));
            game.Send("tap ChallengerSlot0");
            game.Send("tap Btn_OK");
            game.ShowUntil("UI_BattleSelect", "Lbl_DefName \"" + rival.Info.GameName + "\"");
            game.Send("tap Btn_BattleStart");
            game.Send("wait 2");
            game.Send("tap ListItem_000");
            // A battle that isn't the Trojan horse's: its speed-up button stays hidden with its page.
            Assert.DoesNotContain("Btn_Skip", game.ShowUntil("Lbl_ALive \"1\""));
            game.Send("tap Btn_EndBattle");
            game.ShowUntil("確定放棄戰鬥");
            game.Send("tap Pnl_MB/Btn_OK");
            // A battle given up is lost: gloriousbattle.dat's loseScore of the rival's dragon level.
            game.ShowUntil("UI_BattleCount", "Lbl_Result \"失敗\"", "Lbl_Point \"" + lose + "\"");
            Assert.DoesNotContain("Exception", game.Log);
        }
        lock (GameServers.World)
        {
            Assert.Equal((uint)lose, player.MainInfo.GloryScore);
            Assert.Equal(1, GameServers.World.Progress(player, 20001));
        }
    }

    [Fact]
    public void TheHallOfGlorysRankListShowsEachPlayersRowAndTheOwnPlaceAndAVisitClosesTheEventMenu()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            foreach (ushort flag in new ushort[] { 147, 148, 149, 153, 237, 529 })
                p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
            p.MainInfo.Lv = 15;
            p.MainInfo.GloryScore = 900000;
            rival = GameServers.World.Login(new RNet_AccountLogin { Account = "glory-" + Guid.NewGuid().ToString("N") });
            rival.Info.GameName = "Glory" + rival.ID;
            rival.MainInfo.GloryScore = 900001;
        }))
        {
            game.ShowUntil("Btn_Event [button]");
            game.Send("tap Btn_Event");
            game.ShowUntil("UI_EventMenu", "Tab1_GloriousBattle [button]");
            game.Send("tap Tab1_GloriousBattle");
            game.ShowUntil("Btn_Rank [button]");
            game.Send("tap Btn_Rank");
            // Each row shows its player; the player's own place is second.
            string rank = game.ShowUntil("UnitCell_000", "UnitInfo1PlayerName_Lbl \"" + rival.Info.GameName + "\"", "UnitInfo3Score_Lbl \"900001\"", "UnitLocalTopIconRank WORD_2nd");
            // The hidden preset tab and the own row's hidden visit button leave no caption: each 拜訪 stands in a button.
            Assert.DoesNotContain("Tab2_PreSet", rank);
            Assert.Equal(rank.Split("VisitButton [button]").Length, rank.Split("VisitButtonLabel").Length);
            game.Send("tap UnitCell_000/VisitButton");
            string visit = game.ShowUntil("UI_BackHome", "Lbl_PlayerName \"" + rival.Info.GameName + "\"");
            Assert.DoesNotContain("UI_EventMenu", visit);
        }
    }

    [Fact]
    public void TheTrojanTeamsGeneralAndTroopButtonsOpenThoseScreensAndComeBackToTheTrojanTab()
    {
        World.Player player;
        // Arthur (bag slot 1, Lv10) leads the front row: the team shows him (the server sends his item id and level).
        using (PlayerSession game = PlayerSession.Returning(out player, p => { TrojanPlayer(p, 0); Formation(p, 1, 2, 3); p.MainInfo.Trojan.Battle.BattleArray.Front.GeneralSId = 1; p.MainInfo.GeneralBag.GeneralS[1].ID = 24; p.MainInfo.GeneralBag.GeneralS[1].Lv = 10; }))
        {
            game.ShowUntil("Btn_Event [button]");
            game.Send("tap Btn_Event");
            game.ShowUntil("UI_EventMenu", "Btn_T_Team [button]");
            game.Send("tap Btn_T_Team");
            game.ShowUntil("Btn_General [button]", "Label_Front_Call \"Arthur", "Label_Front_GeneralLV \"Lv10\"", "Sprite_Front_GeneralIcon P001");
            // The front row's troop chooser lists the troops, each row with its own name and numbers, under parameter 92's N2 (a row without a general).
            game.Send("tap Btn_Front_Troop");
            game.ShowUntil("UI_EventShop", "Btn_Choose_000 [button]", "Label_Choose_Name \"Champion Swordsman ", "Label_ChooseTeam_Explan \"A row with no general holds 10 troops.\"");
            game.Send("tap UI_EventShop(Clone)/Btn_Back");
            game.ShowUntil("Btn_General [button]");
            game.Send("tap Btn_General");
            game.ShowUntil("UI_General(Clone)", "Label_BagCount");
            game.Send("tap UI_General(Clone)/BackButton");
            // Back on the Trojan tab's team (Sprite_Tab4_BG lit), whose troop button opens the troops.
            game.ShowUntil("UI_EventMenu", "Sprite_Tab4_BG BTN_003_N", "Btn_Troop [button]");
            game.Send("tap Btn_Troop");
            game.ShowUntil("UI_Troop(Clone)");
            Assert.DoesNotContain("無介面編號", game.Log);
        }
    }

    /// <summary>Before the free time the Hall of Glory's refresh costs sale.dat product 45's gems and draws the
    /// challengers again; with the day's challenges used, Btn_Retry buys product 14 and gives them back; with
    /// the gems spent, the refresh is refused with the game's message.</summary>
    [Fact]
    public void TheHallOfGlorysRefreshAndResetAreBoughtAndTooFewGemsRefused()
    {
        World.Player player;
        int refresh = 0, reset = 0;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            refresh = GameServers.World.SaleProducts[45].Ruby;
            reset = GameServers.World.SaleProducts[14].Ruby;
            foreach (ushort flag in new ushort[] { 147, 148, 149, 153, 237, 529 })
                p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
            p.MainInfo.Lv = 15;
            p.MainInfo.Gold = refresh + reset;
            p.MainInfo.GloriousFreeTime = DateTime.Now.AddHours(1);
            GameServers.World.AddProgress(p, 20001, 3);
        }))
        {
            game.ShowUntil("Btn_Event [button]");
            game.Send("tap Btn_Event");
            game.ShowUntil("UI_EventMenu", "Tab1_GloriousBattle [button]");
            game.Send("tap Tab1_GloriousBattle");
            game.ShowUntil("ChallengerSlot0 [button]", "Lbl_Btn_Refresh_RubyNumber \"" + refresh + "\"", "Lbl_Btn_Retry_RubyNumber \"" + reset + "\"");
            game.Send("tap Btn_Refresh");
            game.ShowUntil("Lbl_Open_Money \"" + reset + "\"");
            game.Send("tap Btn_Retry");
            game.ShowUntil("Lbl_Open_Money \"0\"");
            game.Send("wait 1\ntap Btn_Refresh");
            game.ShowUntil("鑽石不足");
            Assert.DoesNotContain("Exception", game.Log);
        }
        lock (GameServers.World)
        {
            Assert.Equal(0, player.MainInfo.Gold);
            Assert.Equal(0, GameServers.World.Progress(player, 20001));
        }
    }

    /// <summary>A Trojan formation of three troops (front, middle, back), each opened.</summary>
    static void Formation(World.Player p, byte front, byte middle, byte back)
    {
        RDBTrojanBattleArray array = p.MainInfo.Trojan.Battle.BattleArray;
        array.Front.TroopId = front;
        array.Middle.TroopId = middle;
        array.Back.TroopId = back;
        foreach (byte id in new[] { front, middle, back })
            p.MainInfo.Tech_Tree.SetOpen(id, true);
    }

    /// <summary>A player the Trojan horse is open to (switch 0, the dragon lair at parameter 89's N4,
    /// three troops opened, past the tutorial), with event points, in the event shop: the home bar's
    /// event button opens the event menu on the Trojan tab, whose shop button opens the shop.</summary>
    static PlayerSession OpenEventShop(out World.Player player, int points)
    {
        PlayerSession game = PlayerSession.Returning(out player, p => TrojanPlayer(p, points));
        game.ShowUntil("Btn_Event [button]");
        game.Send("tap Btn_Event");
        game.ShowUntil("UI_EventMenu", "Btn_T_Shop [button]");
        game.Send("tap Btn_T_Shop");
        game.ShowUntil("UI_EventShop", "Label_Item_Title \"Food Crate\"");
        return game;
    }

    /// <summary>Prepares a player the Trojan horse is open to: switch 0, the dragon lair at
    /// parameter 89's N4, three troops opened, past the tutorial; with event points.</summary>
    static void TrojanPlayer(World.Player p, int points)
    {
        p.MainInfo.FlagS.SetFlag_Infinity(153, true);
        for (int i = 0; i < p.MainInfo.Map.BuildS.Length; i++)
            if (p.MainInfo.Map.BuildS[i].ID == 103)
                p.MainInfo.Map.BuildS[i].LV = (byte)GameServers.World.Parm(89).N4;
        for (int id = 1; id <= 3; id++)
            p.MainInfo.Tech_Tree.SetOpen(id, true);
        p.MainInfo.Trojan.Item.Coin = points;
    }
}
