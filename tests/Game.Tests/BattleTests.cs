using System.IO;
using System.Xml.Linq;
using Xunit;

/// <summary>Missions: the war menu, a mission's battlefield, troops sent onto it, its end.</summary>
public class BattleTests
{
    /// <summary>A player past the tutorial (the flags its steps leave set) holding only these troops.</summary>
    internal static void PastTheTutorial(World.Player p, byte troopID, byte count)
    {
        foreach (ushort flag in new ushort[] { 147, 148, 149, 150, 151, 153, 235, 237 })
            p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
        for (int i = 0; i < p.MainInfo.TroopS.Quant.Length; i++)
            p.MainInfo.TroopS.Quant[i] = 0;
        p.MainInfo.TroopS.Quant[troopID] = count;
    }

    /// <summary>A player past the tutorial with 20 Champion Swordsmen and three magic bottles, in the city.</summary>
    static PlayerSession FirstMissionPlayer(out World.Player p)
    {
        return PlayerSession.Returning(out p, pl => { PastTheTutorial(pl, 1, 20); pl.MainInfo.ItemS.Quant[14] = 3; });
    }

    /// <summary>
    /// On the war screen the skill bar's setting (技能快捷設定): its first slot's tap lists the player's skills, the dragon's
    /// breath's cell puts it there; the slot shows its picture and level, and the settings file (SystemFile.xml) keeps it.
    /// </summary>
    static void BreathInFirstSlot(PlayerSession game)
    {
        game.Send("tap Btn_SkillLaunch\ntap Btn_SkillSetting1");
        game.ShowUntil("Label_SkillSetting_Title \"技能快捷設定\"", "UnitCell_000", "Label_ChooseSkill_Name \"燄之龍息\"");
        game.Send("tap UnitCell_000/Sprite_ChooseSkill_BG");
        game.ShowUntil("Sprite_SkillSetting1 ICON_079", "Label_SkillSetting1_Lv \"Lv.1\"");
        game.Send("tap Btn_SkillSetting_Back");
        Assert.Equal("1", (string)XDocument.Load(Path.Combine(game.Persistent, "SystemFile.xml")).Root.Element("Slot1_SkillKind"));
    }

    /// <summary>The war entry of the main menu, then the first mission: its field opens.</summary>
    static PlayerSession OpenFirstMission(PlayerSession game, bool breathInFirstSlot = false)
    {
        game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
        game.Send("tap ListItem_001");
        game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]");
        if (breathInFirstSlot)
            BreathInFirstSlot(game);
        game.Send("tap MissionObj000");
        return game;
    }

    /// <summary>A battle left before it starts, as the box asks: the mission map's screen, shown.</summary>
    internal static string LeaveBattle(PlayerSession game)
    {
        game.Send("tap Btn_EndBattle");
        game.ShowUntil("確定放棄戰鬥?");
        game.Send("tap Btn_OK");
        return game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]", "Btn_PVP [button]");
    }

    /// <summary>
    /// The player's raid opponent (the same points, no shield) whose castle stands at (6, 1), on road,
    /// with a Recruit Rider (troop 15) kept at its origin.
    /// </summary>
    static World.Player Rival(World.Player p)
    {
        World.Player rival = PvpTests.Rival(p.MainInfo.PointS = 37);
        rival.MainInfo.ShieldTime = System.DateTime.Now.AddHours(-1);
        foreach (RDBBuild b in rival.MainInfo.Map.BuildS)
            if (b.ID == 101)
            {
                b.X = 6;
                b.Y = 1;
                b.TroopIDS[0] = 15;
            }
        for (int x = 6; x < 10; x++)
            for (int y = 1; y < 5; y++)
                rival.MainInfo.Map.RoadS[x, y] = 1;
        return rival;
    }

    [Fact]
    public void AMissionWonByTroopsThatSlayTheDragonGivesItsReward()
    {
        World.Player p, rival;
        int food, stone, left;
        using (PlayerSession game = OpenFirstMission(FirstMissionPlayer(out p), true))
        {
            lock (GameServers.World)
            {
                food = p.MainInfo.Food;
                stone = p.MainInfo.Stone;
                rival = Rival(p);
            }
            game.ShowUntil("UI_BattleTime", "Lbel_ListItem_Num_0 \"20\"", "Lbl_EndBattle_Text \"放棄\"");
            // Troops go out once the battle's opening is over; they walk the road to the dragon.
            // Before them, the dragon's breath aimed at the road, twice: the battle's first cast is free,
            // the second, once the skill's cooldown has run, costs parameter 67's one bottle of the three. The second is cast
            // from the skill bar (戰場快捷鈕), whose first slot shows the breath set there on the war screen; its switch folds the
            // slots away and back.
            game.Send("wait 12\ntap IBTN_Magic");
            game.ShowUntil("Lbel_ListItem_Num_0 \"免費\"", "Label_Magic \"0/4\"", "Lbl_S03 \"3\"", "Skill1 [button]", "Sprite_Skill1_icon ICON_079");
            game.Send("tap Btn_Switch");
            Assert.DoesNotContain("Sprite_Skill1_icon", game.ShowUntilGone("Sprite_Skill1_icon", "UI_SkillLaunch", "Btn_Switch [button]"));
            game.Send("tap Btn_Switch");
            game.ShowUntil("Skill1 [button]", "Sprite_Skill1_icon ICON_079");
            for (int cast = 1; cast <= 2; cast++)
            {
                game.Send("wait 1\ntap " + (cast == 1 ? "ListItem_000" : "Skill1") + "\nwait 1\ntap Ground 11 5");
                game.ShowUntil("Lbel_ListItem_Num_0 \"1\"", "Label_Magic \"" + cast + "/4\"", "Lbl_S03 \"" + (cast == 1 ? 3 : 2) + "\"");
            }
            // A tapped tab shows itself chosen on its background, no other tab does, and no icon takes a
            // background's picture; the melee and the all tabs list the troop, the others not.
            string[] tabs = { "Melee", "Range", "Support", "Legend", "Magic", "ALL" };
            string tabScreen = null;
            foreach (string tab in tabs)
            {
                game.Send("tap IBTN_" + tab);
                tabScreen = game.ShowUntil("Sprite_" + tab + "_BG BTN_002_N");
                foreach (string other in tabs)
                {
                    Assert.DoesNotContain("Sprite_" + other + " BTN_002", tabScreen);
                    if (other != tab)
                        Assert.DoesNotContain("Sprite_" + other + "_BG BTN_002_N", tabScreen);
                }
                Assert.Equal(tab == "Melee" || tab == "ALL", tabScreen.Contains("Lbel_ListItem_Num_0 \"20\""));
            }
            foreach (string other in tabs)
                if (other != "ALL")
                    Assert.Contains("Sprite_" + other + "_BG BTN_002_U", tabScreen);
            for (int i = 0; i < 3; i++)
                game.Send("tap ListItem_000\nwait 2");
            game.ShowUntil("UI_BattleCount", "Lbl_Result \"勝利\"");
            // The spent bottle stays spent: the mission's next battle shows two.
            game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]");
            game.Send("tap MissionObj000");
            game.ShowUntil("UI_BattleTime", "Lbl_EndBattle_Text \"放棄\"", "Lbl_S03 \"2\"");
            // The breath hurts the enemy soldiers on the tile it is aimed at and the four around it: left,
            // a raid on a rival whose castle (on its road, at (6, 1)) keeps a Recruit Rider at its origin,
            // the breath aimed at the castle's (7, 1); the rider's health bar shows a third gone.
            // The map's drop info panel stays closed with its labels.
            Assert.DoesNotContain("Lbl_SBI_Name", LeaveBattle(game));
            lock (GameServers.World)
                left = p.MainInfo.Food + p.MainInfo.Stone;
            game.Send("tap Btn_PVP");
            // The "no next rival" panel stays hidden, its text with it.
            Assert.DoesNotContain("Lbl_NoFind_Next_Text", game.ShowUntil("UI_BattleSelect", "Lbl_DefName \"" + rival.Info.GameName + "\""));
            game.Send("tap Btn_BattleStart");
            game.ShowUntil("UI_BattleTime", "Lbl_EndBattle_Text");
            game.Send("wait 12\ntap IBTN_Magic");
            game.ShowUntil("Lbel_ListItem_Num_0 \"免費\"");
            Assert.DoesNotContain("HPBarObject", game.ShowUntil("UI_BattleTime"));
            game.Send("wait 1\ntap ListItem_000\nwait 1\ntap Ground 7 1");
            game.ShowUntil("Label_Magic \"1/4\"", "HPBarObject slider 0.67");
        }
        lock (GameServers.World)
        {
            Assert.Equal(2, p.MainInfo.ItemS.Quant[14]);
            Assert.True(p.MainInfo.Mission.Pass(1));
            // The row's food and stone, and one of its drop (drop.dat row 1: a crystal, item 1, or 500 ore, item 20002).
            MissionData mission = GameServers.World.Missions[1];
            Assert.Equal(food + stone + mission.Food + mission.Stone + (p.MainInfo.ItemS.Quant[1] == 1 ? 0 : 500), left);
            Assert.Equal(1, GameServers.World.Progress(p, 10001));
            Assert.Equal(17, p.MainInfo.TroopS.Quant[1]);
        }
    }

    [Fact]
    public void AMissionLeftBeforeItsBattleTakesNoTroopsAndPassesNothing()
    {
        World.Player p;
        using (PlayerSession game = OpenFirstMission(FirstMissionPlayer(out p)))
        {
            // While the field is viewed, before the battle starts.
            string field = game.ShowUntil("UI_BattleTime", "Btn_EndBattle [button]", "Lbl_RepeatBattle_Text \"進攻\"");
            // The mission's free run: the next-rival search and the plain start are hidden, captions and art too.
            Assert.DoesNotContain("Lbl_Find_Next_Text", field);
            Assert.DoesNotContain("Lbl_BattleStart_Text", field);
            // The troop bar's tabs stay hidden until the battle starts, the chosen tab's background too.
            Assert.DoesNotContain("Sprite_ALL_BG", field);
            Assert.DoesNotContain("UI_BattleInfo", LeaveBattle(game));
        }
        lock (GameServers.World)
        {
            Assert.False(p.MainInfo.Mission.Pass(1));
            Assert.Equal(20, p.MainInfo.TroopS.Quant[1]);
        }
    }

    /// <summary>
    /// A battle given up once it runs is lost: the hint on growing stronger, whose 升級部隊 (then, lost
    /// again, whose OK, then whose background) leads to the city without it, where the missions open
    /// again; after 升級部隊 the troop screen opens once on its upgrade page. Each battle buys the quick
    /// shop's extra troops, parameter 69's gems, which the server charges.
    /// </summary>
    [Fact]
    public void AMissionLostShowsTheHintThatLeadsBackToTheCity()
    {
        World.Player p;
        int gold;
        using (PlayerSession game = OpenFirstMission(FirstMissionPlayer(out p)))
        {
            lock (GameServers.World)
                gold = p.MainInfo.Gold;
            foreach (string close in new[] { "Btn_UpgradeTroop", "Btn_OK", "Sprite_BBG" })
            {
                // The counter chart, the quick shop and the hidden hero button's picture stay closed until code opens them.
                game.Send("wait 15");
                string battle = game.ShowUntil("UI_BattleMutual", "Btn_Allelopathy_Label_word");
                Assert.DoesNotContain("BIG_Label_word", battle);
                Assert.DoesNotContain("SHOP_Label_aa", battle);
                Assert.DoesNotContain("SSprite_Btn_Photo", battle);
                game.Send("tap S02");
                game.ShowUntil("SHOP_Label_aa \"+" + GameServers.World.Parm(69).N2 + "\"", "SHOP_Label_bb \"" + GameServers.World.Parm(69).N1 + "\"");
                game.Send("tap SHOP_Sprite_bb\nwait 5\ntap Btn_EndBattle");
                game.ShowUntil("確定放棄戰鬥?");
                game.Send("tap Btn_OK");
                game.ShowUntil("UI_BattleCount", "Lbl_Result \"失敗\"");
                game.Send("wait 1\ntap SSprite_BG");
                game.ShowUntil("UI_BattleFinishHint", "Lbl_Title \"增強能力的提示\"");
                game.Send("tap " + close);
                Assert.DoesNotContain("UI_BattleFinishHint", game.ShowUntil("UI_Main", "ListItem_001 [button]"));
                if (close == "Btn_UpgradeTroop")
                {
                    game.Send("tap ListItem_002");
                    game.ShowUntil("UI_Troop", "Lbl_Title \"部隊-升級\"");
                    game.Send("tap BackButton");
                }
                game.Send("tap ListItem_001");
                game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]");
                game.Send("tap MissionObj000");
                game.ShowUntil("UI_BattleTime", "Lbel_ListItem_Num_0 \"20\"");
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
        lock (GameServers.World)
            Assert.Equal(gold - 3 * GameServers.World.Parm(69).N1, p.MainInfo.Gold);
    }

    /// <summary>
    /// Tech 26's practice (the tree's Champion Worker, its 教學關卡): mission 113's field with the
    /// practice's lent troops; the dragon slain, 003_024 passes it with the row's reward, and the
    /// city comes back, the own troops kept and the training flag past the badge's states 0-2.
    /// </summary>
    [Fact]
    public void ATechsPracticeBattleIsWonAndLeadsBackToTheCity()
    {
        World.Player p;
        int food;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            PastTheTutorial(pl, 5, 7);
            pl.MainInfo.Tech_Tree.SetOpen(26, true);
            pl.MainInfo.Tech_Tree.SetOpen(14, true);
            foreach (RDBBuild b in pl.MainInfo.Map.BuildS)
                if (b.ID == 103) b.LV = 5;
        }))
        {
            lock (GameServers.World)
                food = p.MainInfo.Food;
            game.Send("tap ListItem_004");
            game.ShowUntil("UI_OtherBtnPanel", "Btn_Technology [button]");
            game.Send("tap Btn_Technology");
            game.ShowUntil("UI_Technology", "Sprite_IconB_25 ICON_A");
            game.Send("tap Technology_25");
            game.ShowUntil("UI_LvupDetail", "Lbl_Info \"教學關卡\"");
            game.Send("tap Btn_OK");
            game.ShowUntil("UI_BattleTime", "Lbl_VS_Text_Left \"Practice: Champion Worker.\"", "Lbel_ListItem_Num_1 \"10\"");
            // The practice's two panels (steps 200, 201), then the lent troops go out.
            game.Send("wait 16");
            game.ShowUntil("Lbl_Info_1 \"Champion Workers tear down buildings while your Champion Swordsmen fight the guards.\"");
            game.Send("tap Sprite_BG_1\nwait 2\ntap Sprite_BG_1\nwait 2\ntap IBTN_ALL");
            foreach (string item in new[] { "ListItem_000", "ListItem_000", "ListItem_001", "ListItem_001" })
                game.Send("tap " + item + "\nwait 2");
            game.ShowUntil("UI_BattleCount", "Lbl_Result \"勝利\"");
            game.ShowUntil("UI_Main", "Lbl_Open_Food \"" + (food + 100) + "\"");
            Assert.DoesNotContain("UI_BattleTime", game.ShowUntil("UI_Main"));
            // Troop 36's node (the ninth class, after the Rider at dragon level 5): bought, its practice 119 starts.
            game.Send("tap ListItem_004");
            game.ShowUntil("UI_OtherBtnPanel", "Btn_Technology [button]");
            game.Send("tap Btn_Technology");
            game.ShowUntil("UI_Technology", "Sprite_Icon_35 P036", "Sprite_IconB_35 ICON_032");
            game.Send("tap Technology_35");
            game.ShowUntil("UI_LvupDetail", "Lbl_Title \"Champion Knight\"");
            game.Send("tap Btn_OK");
            game.ShowUntil("Lbl_Info_1 \"One Champion Knight leads this practice against the enemy city.\"");
        }
        lock (GameServers.World)
        {
            Assert.Equal(1, GameServers.World.Progress(p, 20041));
            Assert.True(p.MainInfo.Mission.Pass(113));
            Assert.Equal(food + GameServers.World.Missions[113].Food, p.MainInfo.Food);
            Assert.Equal(3, GameServers.World.Progress(p, 20035));
            Assert.Equal(7, p.MainInfo.TroopS.Quant[5]);
        }
    }

    [Fact]
    public void AMissionWithoutTroopsShowsTheGamesMessage()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => PastTheTutorial(pl, 1, 0)))
        {
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MessageBox", "請生產訓練更多部隊");
        }
    }

    /// <summary>
    /// The explore map from the main menu's "..." list; each round taps every tile: the first chest
    /// in the grid's order opens its box (a treasure's, or an enemy's, which is closed again) or, a
    /// bomb, is explored at once. Then the treasure is explored with food, 20 short of its 50 bought
    /// with gems. First, at full luck, the lucky explore finds the prize outside the day's count (its
    /// reply carries none).
    /// </summary>
    [Fact]
    public void ExploringATreasureFindsTheDaysPrize()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            PastTheTutorial(pl, 1, 20);
            foreach (RDBBuild b in pl.MainInfo.Map.BuildS)
                if (b.ID == 103) b.LV = 5;
            pl.MainInfo.Explore_Lucky = 100;
            pl.MainInfo.Food = 30;
            pl.MainInfo.Gold = 120;
        }))
        {
            game.ShowUntil("ListItem_004 [button]");
            game.Send("tap ListItem_004");
            game.ShowUntil("Btn_Explore [button]");
            game.Send("tap Btn_Explore");
            game.ShowUntil("UI_Explore", "Lbl_RewardNum \"0/5\"", "Lbl_GoldT \"100%\"");
            game.Send("tap Btn_GoldT");
            game.ShowUntil("UI_Explore", "Lbl_RewardNum \"0/5\"", "Lbl_GoldT \"0%\"");
            string taps = string.Empty;
            for (int i = 0; i < 24; i++)
                taps += string.Format("tap Blocks_{0:000}\n", i);
            for (int round = 0; round < 20; round++)
            {
                game.Send(taps + "wait 1");
                string screen = game.ShowUntil("UI_Explore");
                if (screen.Contains("Lbl_M_Description \"派遣部隊前往此區 ("))
                {
                    if (!screen.Contains("/5)\\n"))
                    {
                        game.Send("tap Btn_Explore");
                        game.ShowUntil("UI_MessageBox", "Btn_Boost_Num \"1\"");
                        game.Send("tap Btn_Boost");
                        break;
                    }
                    game.Send("tap Btn_M_Back");
                }
                game.Send("wait 3");
            }
            game.ShowUntil("Lbl_Treasure \"Speed Scroll x1\"", "Lbl_RewardNum \"1/5\"", "Lbl_FoodNumber \"0\"", "Lbl_RubyNumber \"119\"");
        }
        lock (GameServers.World)
        {
            Assert.Equal(2, p.MainInfo.ItemS.Quant[9]);
            // The treasure paid with food: 1 % (Parm 219) of the castle's 5000 food room, the 20 short for
            // sale.dat's FoodFull share (1 gem); bombs pay stone.
            Assert.Equal(0, p.MainInfo.Food);
            Assert.Equal(119, p.MainInfo.Gold);
            Assert.Equal(1, GameServers.World.Progress(p, 10030));
            Assert.Equal(GameServers.World.Progress(p, 1) * 10, p.MainInfo.Explore_Lucky);
            // An enemy tile's kind is parameter 222-225; each names the tile's unit and the mission its battle is on.
            Assert.True(GameServers.World.Parm(225).N1 > 0 && GameServers.World.Missions.ContainsKey((byte)GameServers.World.Parm(225).N2));
        }
    }
}
