using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The tutorial (BeginerManage, UI_Beginer, UI_Helper) as a new player follows it.</summary>
[Collection("Player")]
public class TutorialTests
{
    /// <summary>
    /// A returning player whose tutorial stands where a stretch begins: only the marks and the
    /// flags given passed.
    /// </summary>
    static void PassedOnly(World.Player p, ushort[] marks, ushort[] flags)
    {
        p.MainInfo.Beginer.MarkS = new byte[7];
        foreach (ushort mark in marks)
            p.MainInfo.Beginer.SetPass(mark);
        foreach (ushort flag in flags)
            p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
    }

    /// <summary>
    /// From the start: the opening panel, the replay battle, the naming, then step 3's panel (mail 78)
    /// and the war entry it points at (003_022 answers "enter the war"): mission 1's battle, its
    /// panels (steps 74, 75, the boss's 6) and the troops they point at, the win, then mission 2
    /// chosen on the mission map (step 80's panel); the world keeps the marks and flags the steps
    /// passed, and mission 1 (won on the client only) passed with its reward once mission 2 is asked.
    /// </summary>
    [Fact]
    public void ANewPlayerFollowsTheTutorialFromTheOpeningToTheSecondMission()
    {
        using (PlayerSession game = new PlayerSession())
        {
            game.ShowUntil("Btn_LoginFast [button]");
            game.Send("tap Btn_LoginFast");
            game.ShowUntil("Btn_kakao_OK [button]");
            game.Send("tap Btn_kakao_OK");
            game.ShowUntil("UI_Beginer", "Sprite_BG_1 [button]");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Btn_EndBattle [button]");
            game.Send("tap Btn_EndBattle");
            string name = Regex.Match(game.ShowUntil("Input_Name [button] input \""), "Input_Name \\[button\\] input \"([^\"]+)\"").Groups[1].Value;
            game.Send("tap Btn_Submit");
            game.ShowUntil("Lbl_Name \"" + name + "\"", "Lbl_Info_1 \"Message 78.\"", "ListItem_001 [button]", "Lbl_ListItem_1 \"戰鬥\"");
            lock (GameServers.World)
            {
                World.Player p = GameServers.World.FindByName(name);
                Assert.True(p.MainInfo.Beginer.Pass(1) && p.MainInfo.Beginer.Pass(2) && !p.MainInfo.Beginer.Pass(3));
                Assert.True(p.MainInfo.FlagS.GetFlag_Infinity(262) && p.MainInfo.FlagS.GetFlag_Infinity(239));
            }
            game.Send("tap ListItem_001");
            game.ShowUntil("Lbl_Info_1 \"Message 60.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_1 \"Message 61.\"", "Lbel_ListItem_Num_1 \"3\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("Lbl_Info_1 \"Message 5.\"");
            game.Send("tap Sprite_BG_1\nwait 1\ntap ListItem_001\nwait 1\ntap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "MissionObj001 [button]");
            game.Send("tap MissionObj001");
            game.ShowUntil("Lbl_Info_1 \"Message 65.\"");
            lock (GameServers.World)
            {
                World.Player p = GameServers.World.FindByName(name);
                Assert.True(p.MainInfo.Mission.Pass(1) && !p.MainInfo.Mission.Pass(2) && p.MainInfo.FlagS.GetFlag_Infinity(147));
                Assert.Equal(2000 + GameServers.World.Missions[1].Food, p.MainInfo.Food);
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>
    /// A player past mission 1 (marks 1-3, flags 262, 239, 147) is led through missions 2 and 3:
    /// the war entry (step 100), mission 2 on the map (79), its panels (80, 81) and the dragon's
    /// skill they point at, cast on the road's end near the rider step 82 points at, the troops
    /// and the win; mission 3 (83), its panels (84-86) and the hero's skill (85), the win (103:
    /// flag 149 to the server), the map's panel (87) and the back button it points at (52), up to
    /// the dragon lair's panel (step 7).
    /// The world keeps flags 148 and 149 and missions 2 and 3 passed with their food and stone.
    /// </summary>
    [Fact]
    public void APlayerPastTheFirstMissionIsLedThroughMissionsTwoAndThreeToTheDragonLair()
    {
        World.Player player;
        int food = 0, stone = 0;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            PassedOnly(p, new ushort[] { 1, 2, 3 }, new ushort[] { 262, 239, 147 });
            p.MainInfo.Mission.SetPass(1);
            p.MainInfo.Mission.SetStar(1, 3);
            food = p.MainInfo.Food + GameServers.World.Missions[2].Food + GameServers.World.Missions[3].Food;
            stone = p.MainInfo.Stone + GameServers.World.Missions[2].Stone + GameServers.World.Missions[3].Stone;
        }))
        {
            game.ShowUntil("ListItem_001 [button]", "Lbl_ListItem_1 \"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "MissionObj001 [button]");
            game.Send("tap MissionObj001");
            game.ShowUntil("Lbl_Info_1 \"Message 65.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_14 \"Message 66.\\n\\nMessage 67.\"", "Sprite_ListItem_0 GS_014", "Lbel_ListItem_Num_0 \"免費\"");
            game.Send("tap ListItem_000");
            game.Send("wait 1\ntap Ground 11 6");
            game.ShowUntil("Lbel_ListItem_Num_0 \"1\"");
            game.Send("tap ListItem_003\nwait 1\ntap ListItem_003\nwait 1\ntap ListItem_002\nwait 1\ntap ListItem_004");
            game.ShowUntil("Lbl_Result \"勝利\"");
            game.ShowUntil("UI_MissionDetail", "MissionObj002 [button]");
            lock (GameServers.World)
                Assert.False(player.MainInfo.Mission.Pass(2));
            game.Send("tap MissionObj002");
            game.ShowUntil("Lbl_Info_1 \"Message 68.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_1 \"Message 102.\"", "Sprite_ListItem_0 HERO_03");
            game.Send("tap ListItem_000");
            game.ShowUntil("Lbl_Info_1 \"Message 103.\"");
            game.Send("tap Sprite_BG_1");
            game.Send("wait 1\ntap ListItem_004\nwait 1\ntap ListItem_004\nwait 1\ntap ListItem_003\nwait 1\ntap ListItem_005");
            game.ShowUntil("Lbl_Result \"勝利\"");
            game.ShowUntil("Lbl_Info_1 \"Message 104.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_1 \"Message 71.\"", "Btn_Back [button]");
            game.Send("tap Btn_Back");
            game.ShowUntil("Lbl_Info_1 \"Message 6.\"", "Lbl_Open_Food \"" + food + "\"");
            lock (GameServers.World)
            {
                RNet_MainInfo m = player.MainInfo;
                Assert.True(m.FlagS.GetFlag_Infinity(148) && m.FlagS.GetFlag_Infinity(149));
                Assert.True(m.Mission.Pass(2) && m.Mission.Pass(3));
                Assert.Equal(food, m.Food);
                Assert.Equal(stone, m.Stone);
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>
    /// A player past the three mission battles (flags 147-149, marks 1-3, the stone and crystals
    /// they brought) is led to the dragon lair: its panel (step 7), upgrade (8), OK (9) and finish
    /// (10); the world keeps the lair at level 2, and marks 5 and 6 once the game quits.
    /// </summary>
    [Fact]
    public void APlayerPastTheMissionBattlesIsLedToUpgradeTheDragonLair()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            PassedOnly(p, new ushort[] { 1, 2, 3 }, new ushort[] { 262, 239, 147, 148, 149 });
            p.MainInfo.Stone = 6000;
            p.MainInfo.ItemS.Quant[1] = 10;
        }))
        {
            game.ShowUntil("Lbl_Info_1 \"Message 6.\"");
            game.Send("tap Ground 15 10");
            game.ShowUntil("UI_Hint", "Lbl_Level \"LV 1\"", "Btn_L [button]");
            game.Send("tap Btn_L");
            game.ShowUntil("UI_LvupDetail", "Lbl_Stone \"4800\"");
            game.Send("tap Btn_OK");
            game.ShowUntil("Lbl_Info_1 \"Message 7.\\nMessage 77.\"", "Btn_Finish [button]");
            game.Send("tap Btn_Finish");
            game.ShowUntil("Lbl_Level \"LV 2\"");
            lock (GameServers.World)
                Assert.Equal(2, Array.Find(player.MainInfo.Map.BuildS, b => b.ID == 103).LV);
        }
        // The marks passed go to the server in one batch (9,3) as the game quits.
        lock (GameServers.World)
            Assert.True(player.MainInfo.Beginer.Pass(5) && player.MainInfo.Beginer.Pass(6));
    }

    /// <summary>
    /// A player past the dragon lair's upgrade (marks 1-3, 5, 6 and flags as test 2 leaves them, the
    /// lair at level 2) is led by step 21's pointer into build mode, taps the road it lights (22),
    /// extends it (23), drags the arrow tower to its ghost at (9, 3) (25; the road links it, 26),
    /// reads the panels of steps 36 and 41 and confirms (27, 005_007); back in the city step 11's
    /// panel begins. The world keeps the tower (building, at level 0), its road, what it cost
    /// (datainfo.dat) and the build steps' marks.
    /// </summary>
    [Fact]
    public void APlayerPastTheLairUpgradeIsLedToBuildAnArrowTower()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            PassedOnly(p, new ushort[] { 1, 2, 3, 5, 6 }, new ushort[] { 262, 239, 147, 148, 149 });
            Array.Find(p.MainInfo.Map.BuildS, b => b.ID == 103).LV = 2;
        }))
        {
            game.ShowUntil("Lbl_Info_1 \"Message 13.\"", "ListItem_000 [button]");
            game.Send("tap ListItem_000");
            game.ShowUntil("UI_EndBuilding", "Lbl_Info_1 \"Message 14.\"", "Lbel_ListItem_Num_0 \"36 / 40\"");
            game.Send("tap Ground 10 2\nwait 1\ntap Ground 9 2");
            game.ShowUntil("Lbl_Info_4 \"Message 15.\"", "Lbel_ListItem_Num_0 \"37 / 40\"");
            game.Send("drag ListItem_003 9 3");
            game.ShowUntil("Lbl_Info_5_1 \"Message 20.\"", "Sprite_Quant1 P107");
            game.Send("tap Sprite_BG_5");
            game.ShowUntil("Lbl_Info_7 \"Message 25.\"");
            game.Send("tap Sprite_BG_7\nwait 1\ntap Btn_Build");
            game.ShowUntil("Lbl_Info_1 \"Message 8.\"", "Lbl_Open_Food \"1500\"", "Lbl_Open_Stone \"1200\"");
            lock (GameServers.World)
            {
                RDBBuild tower = Array.Find(player.MainInfo.Map.BuildS, b => b.ID == 107);
                Assert.True(tower.X == 9 && tower.Y == 3 && tower.LV == 0 && player.MainInfo.Map.Find_BuildLvUpInfoS(tower.Serial) >= 0);
                Assert.Equal(1, player.MainInfo.Map.RoadS[9, 2]);
                Assert.Equal(2000 - GameServers.World.GetDataInfo(107).Build_NeedFood, player.MainInfo.Food);
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
        lock (GameServers.World)
            foreach (ushort mark in new ushort[] { 11, 12, 13, 14, 15, 16, 24, 29 })
                Assert.True(player.MainInfo.Beginer.Pass(mark), "mark " + mark);
    }

    /// <summary>
    /// A player past the lair (marks 1-6) and the build steps (marks 11-16, 24, 29) is led to the
    /// technology and the troops: step 11's panel points at "...", whose Technology button opens
    /// the tree; step 12 points at tech 26, step 13 at its OK (008_001); the tree's Back starts step
    /// 14, pointing at the troops entry; the troop screen's steps 15-17 point at the support tab,
    /// unit 26 (007_001; step 38 passes with it) and the finish-now button (007_004); back in the
    /// city step 95 begins. The world keeps tech 26 open, the trained unit and marks 8 and 9.
    /// </summary>
    [Fact]
    public void APlayerPastTheBuildStepsIsLedToResearchAndTrainTheFirstWorker()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            PassedOnly(p, new ushort[] { 1, 2, 3, 4, 5, 6, 11, 12, 13, 14, 15, 16, 24, 29 }, new ushort[] { 262, 239, 147, 148, 149 });
            Array.Find(p.MainInfo.Map.BuildS, b => b.ID == 103).LV = 2;
        }))
        {
            game.ShowUntil("Lbl_Info_1 \"Message 8.\"", "ListItem_004 [button]");
            game.Send("tap ListItem_004");
            game.ShowUntil("UI_OtherBtnPanel", "Btn_Technology [button]");
            game.Send("tap Btn_Technology");
            // Node 25 is datainfo.dat's tech 26: dragon level 2.
            Assert.DoesNotContain("Message 8.", game.ShowUntil("UI_Technology", "Lbl_LV_25 \"2\""));
            game.Send("tap Technology_25");
            game.ShowUntil("UI_LvupDetail", "Lbl_Stone \"800\"", "Btn_OK [button]");
            game.Send("tap Btn_OK");
            game.ShowUntil("UI_Technology", "Lbl_Stone \"1200\"");
            game.Send("tap Btn_Back");
            // No achievement is reached, so no achievement message opens after the research.
            Assert.DoesNotContain("UI_AchievementMessage", game.ShowUntil("Lbl_Info_1 \"Message 9.\"", "Lbl_ListItem_2 \"部隊\""));
            game.Send("tap ListItem_002");
            game.ShowUntil("UI_Troop", "Tab3_Support [button]");
            game.Send("tap Tab3_Support");
            game.ShowUntil("UnitIcon P026");
            game.Send("tap UnitCell_000/UnitButton");
            game.ShowUntil("TrainingSlotIcon P026", "Lbl_Info_6 \"Message 21.\"", "FoodNumber \"1980\"");
            game.Send("tap ImmediateTrainingButton");
            game.ShowUntil("Lbl_TroopCamp \"31/42\"");
            game.Send("tap BackButton");
            game.ShowUntil("Lbl_Info_13_Message \"Message 79.\"");
            lock (GameServers.World)
            {
                RNet_MainInfo m = player.MainInfo;
                Assert.True(m.Tech_Tree.Opened(26));
                Assert.Equal(1, m.TroopS.Quant[26]);
                Assert.Equal(1200, m.Stone);
                Assert.True(m.Beginer.Pass(8) && m.Beginer.Pass(9) && !m.Beginer.Pass(10));
                Assert.True(m.FlagS.GetFlag_Infinity(146) && !m.FlagS.GetFlag_Infinity(237));
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>
    /// A player past the battles, the lair, the build and the troops (marks 1-50, flags 262, 239 and
    /// 146-151, tech 26 open, the lair at level 2), with a general resting in the bag, is led to the
    /// tutorial's end: step 95's panel (mail 79), the mailbox's gift tab that step 109 opens, the
    /// daily reward taken, step 110's panel (mails 80 and 81), the task entry the menu marks "!" and
    /// the one-time tab that step 98 points at (flag 152, finished); as the task window closes, the
    /// general steps: 111 (the menu's "..."), the panel's general button, 113 (the general), 114 (to
    /// the attack team, flag 268), 115, 116 (back), then 141 (the war entry, flag 351). Back from
    /// the mission map the city is free: no tutorial panel, the build entry and the mail bar shown;
    /// the world keeps the flags (153, skipped, unset) and the general in the attack team.
    /// </summary>
    [Fact]
    public void APlayerPastTheTroopsIsLedToTheTutorialsEnd()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            foreach (ushort flag in new ushort[] { 262, 239, 146, 147, 148, 149, 150, 151 })
                p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
            p.MainInfo.Tech_Tree.SetOpen(26, true);
            Array.Find(p.MainInfo.Map.BuildS, b => b.ID == 103).LV = 2;
            p.MainInfo.GeneralBag.GeneralS[1].ID = 16;
            p.MainInfo.GeneralBag.GeneralS[1].Lv = 1;
        }))
        {
            game.ShowUntil("Lbl_Info_13_Message \"Message 79.\"", "Sprite_BG_13 [button]");
            game.Send("tap Sprite_BG_13");
            game.ShowUntil("UI_MailBox", "Get [button]", "GetLabel \"領取\"");
            game.Send("tap Get");
            game.ShowUntil("Lbl_Info_13_Message \"Message 80.\\nMessage 81.\"", "Lbl_Treasure \"Food Crate x1\"");
            game.Send("tap Sprite_BG_13");
            game.ShowUntil("UI_MessageBox", "SSprite_BG [button]");
            game.Send("tap SSprite_BG");
            game.ShowUntil("Lbl_ListItem_3 \"任務\"", "Lbl_NewMail_3 \"!\"");
            game.Send("tap ListItem_003");
            game.ShowUntil("UI_Task", "Tab2_BattleRecordLabel \"一次性\"");
            game.Send("tap Tab2_BattleRecord");
            game.ShowUntil("Tab2_BattleRecordSprite BTN_003_N");
            game.Send("tap BackButton");
            game.ShowUntil("Lbl_Info_1 \"Message 84.\"");
            game.Send("tap ListItem_004");
            game.ShowUntil("UI_OtherBtnPanel", "Btn_General [button]");
            game.Send("tap Btn_General");
            game.ShowUntil("UI_General", "Lbl_Info_1 \"Message 85.\"");
            game.Send("tap GeneralContent_000/Btn_General");
            game.ShowUntil("Lbl_Info_1 \"Message 86.\"", "Label_GeneralInfo_Right \"出戰\"");
            game.Send("tap Btn_GeneralInfo_Right");
            game.ShowUntil("Lbl_Info_1 \"Message 87.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_1 \"Message 88.\"");
            game.Send("tap BackButton\nwait 2\ntap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "Btn_Back [button]");
            game.Send("tap Btn_Back\nwait 3");
            string city = game.ShowUntil("Lbl_ListItem_0 \"建設\"", "Btn_Mail [button]", "Lbl_Open_Food");
            Assert.DoesNotContain("UI_Beginer", city);
            lock (GameServers.World)
            {
                foreach (ushort flag in new ushort[] { 237, 238, 152, 268, 351 })
                    Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(flag), "flag " + flag);
                Assert.False(player.MainInfo.FlagS.GetFlag_Infinity(153));
                Assert.Equal(1, player.MainInfo.GeneralBag.AtkGeneral[0]);
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }
}
