using System;
using Xunit;

/// <summary>The tutorial (BeginerManage, UI_Beginer, UI_Helper) as a new player follows it.</summary>
[Collection("Player")]
public class TutorialTests
{
    /// <summary>
    /// A new player on a fresh device follows every panel's pointer from the opening to the free
    /// city, paying each step with what the steps before brought him:
    /// the opening panel, the replay battle, the naming (an empty name stays on the panel: the
    /// game's own check), step 3's panel (mail 78) and the war entry it points at (003_022 answers
    /// "enter the war"): mission 1's battle, its panels (steps 74, 75, the boss's 6) and the troops
    /// they point at, the win; mission 2 on the map (79), its panels (80, 81) and the dragon's skill
    /// cast on the road's end near the rider step 82 points at; mission 3 (83), its panels (84-86)
    /// and the hero's skill (85), the win (103: flag 149), the map's panel (87) and its back button
    /// (52). The dragon lair's panel (7), upgrade (8; lvdetail.dat's level 2: stone, no crystal),
    /// OK (9) and finish (10, gems). Step 21's pointer into build mode, the road it lights (22)
    /// extended (23), the arrow tower dragged to its ghost at (9, 3) (25, 26), the panels of steps
    /// 36 and 41, Build (27, 005_007). Step 11's "...", the Technology button, tech 26 (12) and its
    /// OK (13, 008_001); the tree's Back (14), the troops entry, the support tab, unit 26 (15-17,
    /// 007_001) and finish-now (007_004). Step 95's panel (mail 79), the mailbox's gift tab that
    /// step 109 opens and its login chest (gift.dat's day 1: the general Arthur), step 110's panel
    /// (mails 80 and 81), the task entry and the one-time tab step 98 points at (flag 152); the
    /// general steps: 111 ("..."), the general button, 113 (the general), 114 (to the attack team,
    /// flag 268), 115, 116 (back), then 141 (the war entry, flag 351). Back from the mission map
    /// the city is free: the game's own feedback prompt for the battles won, put off (035_002 kind 1,
    /// flag 61), then no tutorial panel. The world keeps what each stretch did; the next login shows
    /// no prompt.
    /// </summary>
    [Fact]
    public void ANewPlayerFollowsTheTutorialFromTheOpeningToTheFreeCity()
    {
        string folder;
        using (PlayerSession game = new PlayerSession())
        {
            game.ShowUntil("Btn_LoginFast [button]");
            game.Send("tap Btn_LoginFast");
            game.ShowUntil("Btn_kakao_OK [button]");
            game.Send("tap Btn_kakao_OK");
            game.ShowUntil("UI_Beginer", "Sprite_BG_1 [button]", "Lbl_Open_Food \"2000\"", "Lbl_Open_Stone \"2000\"", "Lbl_Open_Money \"100\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Btn_EndBattle [button]");
            game.Send("tap Btn_EndBattle");
            game.ShowUntil("Input_Name [button] input \"");
            // An empty name: UI_Beginer.OnClick_Submit sends nothing and the panel stays.
            game.Send("type Input_Name\ntap Btn_Submit\nwait 2");
            game.ShowUntil("Input_Name [button] input \"\"", "Btn_Submit [button]");
            string name = "Tutor";
            game.Send("type Input_Name " + name + "\ntap Btn_Submit");
            game.ShowUntil("Lbl_Name \"" + name + "\"", "Lbl_Info_1 \"Tap Battle to lead your first attack.\"", "ListItem_001 [button]", "Lbl_ListItem_1 \"戰鬥\"");
            World.Player player;
            lock (GameServers.World)
            {
                player = GameServers.World.FindByName(name);
                Assert.True(player.MainInfo.Beginer.Pass(1) && player.MainInfo.Beginer.Pass(2) && !player.MainInfo.Beginer.Pass(3));
                Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(262) && player.MainInfo.FlagS.GetFlag_Infinity(239));
            }

            // Mission 1 from the war entry.
            game.Send("tap ListItem_001");
            game.ShowUntil("Lbl_Info_1 \"Your first battle! Your troops march down the road to the enemy.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_1 \"Tap your troops to send them into battle.\"", "Lbel_ListItem_Num_0 \"3\"");
            game.Send("tap ListItem_000");
            game.ShowUntil("Lbl_Info_1 \"The dragon waits at the end of the road. Slay it to win the battle!\"");
            game.Send("tap Sprite_BG_1\nwait 1\ntap ListItem_000\nwait 1\ntap ListItem_000");
            game.ShowUntil("UI_MissionDetail", "MissionObj001 [button]");

            // Mission 2: the dragon's skill, the troops.
            game.Send("tap MissionObj001");
            game.ShowUntil("Lbl_Info_1 \"Enemy riders hold this field. Your dragon can help.\"");
            int food = 2000 + GameServers.World.Missions[1].Food, stone = 2000 + GameServers.World.Missions[1].Stone;
            lock (GameServers.World)
            {
                Assert.True(player.MainInfo.Mission.Pass(1) && !player.MainInfo.Mission.Pass(2) && player.MainInfo.FlagS.GetFlag_Infinity(147));
                Assert.Equal(food, player.MainInfo.Food);
            }
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_14 \"Tap your dragon's skill.\\n\\nThen tap the road near the enemy riders to cast it there.\"", "Sprite_ListItem_0 GS_014", "Lbel_ListItem_Num_0 \"免費\"");
            game.Send("tap ListItem_000");
            game.Send("wait 1\ntap Ground 11 6");
            game.ShowUntil("Lbel_ListItem_Num_0 \"1\"");
            game.Send("tap ListItem_002\nwait 1\ntap ListItem_002\nwait 1\ntap ListItem_001\nwait 1\ntap ListItem_003");
            game.ShowUntil("Lbl_Result \"勝利\"");
            game.ShowUntil("UI_MissionDetail", "MissionObj002 [button]");

            // Mission 3: the hero's skill, the troops, back to the city.
            game.Send("tap MissionObj002");
            game.ShowUntil("Lbl_Info_1 \"A hard fight lies ahead. Your hero fights at your side.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_1 \"Tap your hero to cast its skill.\"", "Sprite_ListItem_0 HERO_03");
            game.Send("tap ListItem_000");
            game.ShowUntil("Lbl_Info_1 \"Well done! Now send your troops to finish the fight.\"");
            game.Send("tap Sprite_BG_1");
            game.Send("wait 1\ntap ListItem_003\nwait 1\ntap ListItem_003\nwait 1\ntap ListItem_002\nwait 1\ntap ListItem_004");
            game.ShowUntil("Lbl_Result \"勝利\"");
            game.ShowUntil("Lbl_Info_1 \"Victory! Your first three missions are won.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_1 \"Tap Back to leave the map and return to your city.\"", "Btn_Back [button]");
            game.Send("tap Btn_Back");
            food += GameServers.World.Missions[2].Food + GameServers.World.Missions[3].Food;
            stone += GameServers.World.Missions[2].Stone + GameServers.World.Missions[3].Stone;
            game.ShowUntil("Lbl_Info_1 \"Tap your Dragon Lair to upgrade it.\"", "Lbl_Open_Food \"" + food + "\"", "Lbl_Open_Stone \"" + stone + "\"");
            lock (GameServers.World)
            {
                RNet_MainInfo m = player.MainInfo;
                Assert.True(m.FlagS.GetFlag_Infinity(148) && m.FlagS.GetFlag_Infinity(149));
                Assert.True(m.Mission.Pass(2) && m.Mission.Pass(3));
                Assert.Equal(food, m.Food);
                Assert.Equal(stone, m.Stone);
            }

            // The dragon lair's upgrade, paid with the missions' stone, finished with gems.
            LevelData lair = GameServers.World.Levels[2];
            game.Send("tap Ground 15 10");
            game.ShowUntil("UI_Hint", "Lbl_Level \"LV 1\"", "Btn_L [button]");
            game.Send("tap Btn_L");
            game.ShowUntil("UI_LvupDetail", "Lbl_Stone \"" + lair.dlvupstone + "\"", "Lbl_Item \"" + lair.dlvupcrystal + "\"");
            game.Send("tap Btn_OK");
            stone -= lair.dlvupstone;
            game.ShowUntil("Lbl_Info_1 \"The upgrade has begun.\\nTap Finish to complete it at once with gems.\"", "Btn_Finish [button]", "Lbl_Open_Stone \"" + stone + "\"");
            game.Send("tap Btn_Finish");
            game.ShowUntil("Lbl_Level \"LV 2\"");
            lock (GameServers.World)
                Assert.Equal(2, Array.Find(player.MainInfo.Map.BuildS, b => b.ID == 103).LV);

            // The build steps: the road extended, the arrow tower.
            game.ShowUntil("Lbl_Info_1 \"Tap Build to arrange your city.\"", "ListItem_000 [button]");
            game.Send("tap ListItem_000");
            game.ShowUntil("UI_EndBuilding", "Lbl_Info_1 \"Tap the lit road, then the tile beside it, to lay a new road.\"", "Lbel_ListItem_Num_0 \"36 / 40\"");
            game.Send("tap Ground 10 2\nwait 1\ntap Ground 9 2");
            game.ShowUntil("Lbl_Info_4 \"Drag the Arrow Tower from the list onto the marked spot by the road.\"", "Lbel_ListItem_Num_0 \"37 / 40\"");
            game.Send("drag ListItem_003 9 3");
            game.ShowUntil("Lbl_Info_5_1 \"Your Arrow Tower stands by the road, ready to shoot passing enemies.\"",
                "Lbl_Info_5_2 \"This is how many troops you can send to battle; camps raise it.", "Sprite_Quant1 P107");
            game.Send("tap Sprite_BG_5");
            game.ShowUntil("Lbl_Info_7 \"Tap Build to keep your new city layout.\"");
            game.Send("tap Sprite_BG_7\nwait 1\ntap Btn_Build");
            DataInfo arrowTower = GameServers.World.GetDataInfo(107);
            food -= arrowTower.Build_NeedFood;
            stone -= arrowTower.Build_NeedStone;
            game.ShowUntil("Lbl_Info_1 \"Tap the ... button, then Technology, to research a new unit.\"", "Lbl_Open_Food \"" + food + "\"", "Lbl_Open_Stone \"" + stone + "\"");
            lock (GameServers.World)
            {
                RDBBuild tower = Array.Find(player.MainInfo.Map.BuildS, b => b.ID == 107);
                Assert.True(tower.X == 9 && tower.Y == 3 && tower.LV == 0 && player.MainInfo.Map.Find_BuildLvUpInfoS(tower.Serial) >= 0);
                Assert.Equal(1, player.MainInfo.Map.RoadS[9, 2]);
                Assert.Equal(food, player.MainInfo.Food);
                foreach (ushort mark in new ushort[] { 5, 6, 11, 12, 13, 14, 15, 16, 24, 29 })
                    Assert.True(player.MainInfo.Beginer.Pass(mark), "mark " + mark);
            }

            // Technology 26 and the first support unit.
            game.Send("tap ListItem_004");
            game.ShowUntil("UI_OtherBtnPanel", "Btn_Technology [button]");
            game.Send("tap Btn_Technology");
            // Node 25 is datainfo.dat's tech 26: dragon level 2.
            Assert.DoesNotContain("Tap the ... button, then Technology, to research a new unit.", game.ShowUntil("UI_Technology", "Lbl_LV_25 \"2\""));
            game.Send("tap Technology_25");
            int tech = GameServers.World.GetDataInfo(26).Technology_NeedStone;
            game.ShowUntil("UI_LvupDetail", "Lbl_Stone \"" + tech + "\"", "Btn_OK [button]");
            game.Send("tap Btn_OK");
            stone -= tech;
            game.ShowUntil("UI_Technology", "Lbl_Stone \"" + stone + "\"");
            game.Send("tap Btn_Back");
            // No achievement is reached, so no achievement message opens after the research.
            Assert.DoesNotContain("UI_AchievementMessage", game.ShowUntil("Lbl_Info_1 \"Tap Troops to train your new unit.\"", "Lbl_ListItem_2 \"部隊\""));
            game.Send("tap ListItem_002");
            game.ShowUntil("UI_Troop", "Tab3_Support [button]");
            game.Send("tap Tab3_Support");
            game.ShowUntil("UnitIcon P026");
            game.Send("tap UnitCell_000/UnitButton");
            food -= GameServers.World.NpcLevels[26].Level[0].produceFood;
            game.ShowUntil("TrainingSlotIcon P026", "Lbl_Info_6 \"Your unit is in training. Tap Finish Now to have it at once.\"", "FoodNumber \"" + food + "\"");
            game.Send("tap ImmediateTrainingButton");
            game.ShowUntil("Lbl_TroopCamp \"31/42\"");
            game.Send("tap BackButton");
            game.ShowUntil("Lbl_Info_13_Message \"A gift waits for you in the mailbox. Tap to open it.\"", "Sprite_BG_13 [button]");
            lock (GameServers.World)
            {
                RNet_MainInfo m = player.MainInfo;
                Assert.True(m.Tech_Tree.Opened(26));
                Assert.Equal(1, m.TroopS.Quant[26]);
                Assert.Equal(food, m.Food);
                Assert.Equal(stone, m.Stone);
                Assert.True(m.Beginer.Pass(8) && m.Beginer.Pass(9) && !m.Beginer.Pass(10));
                Assert.True(m.FlagS.GetFlag_Infinity(146) && !m.FlagS.GetFlag_Infinity(237));
                Assert.False(m.GeneralBag.HasAnyCanFightGeneral);
            }

            // The gift tab's login chest brings the first general; the tasks; the generals; the war entry.
            game.Send("tap Sprite_BG_13");
            game.ShowUntil("UI_MailBox", "Get [button]", "GetLabel \"領取\"");
            game.Send("tap Get");
            game.ShowUntil("Lbl_Info_13_Message \"You have your first general!\\nGenerals lead your troops into battle.\"", "Label_GachaGeneralName \"Arthur\"");
            lock (GameServers.World)
                Assert.Equal(GameServers.World.Gifts[0].ItemID, player.MainInfo.GeneralBag.GeneralS[1].ID);
            game.Send("tap Sprite_BG_13");
            game.ShowUntil("UI_MessageBox", "SSprite_BG [button]");
            game.Send("tap SSprite_BG");
            game.ShowUntil("Lbl_ListItem_3 \"任務\"", "Lbl_NewMail_3 \"!\"");
            game.Send("tap ListItem_003");
            game.ShowUntil("UI_Task", "Tab2_BattleRecordLabel \"一次性\"");
            game.Send("tap Tab2_BattleRecord");
            game.ShowUntil("Tab2_BattleRecordSprite BTN_003_N");
            game.Send("tap BackButton");
            game.ShowUntil("Lbl_Info_1 \"Tap the ... button, then Generals, to meet your general.\"");
            game.Send("tap ListItem_004");
            game.ShowUntil("UI_OtherBtnPanel", "Btn_General [button]");
            game.Send("tap Btn_General");
            game.ShowUntil("UI_General", "Lbl_Info_1 \"Tap your general.\"");
            game.Send("tap GeneralContent_000/Btn_General");
            game.ShowUntil("Lbl_Info_1 \"Tap Fight to put him in your attack team.\"", "Label_GeneralInfo_Right \"出戰\"");
            game.Send("tap Btn_GeneralInfo_Right");
            game.ShowUntil("Lbl_Info_1 \"He now leads your attack team.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_1 \"Tap Back to return to your city.\"");
            game.Send("tap BackButton\nwait 2\ntap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "Btn_Back [button]");
            game.Send("tap Btn_Back");
            // The three battles won bring the game's feedback prompt (parameter 109); put off, the city is free.
            game.ShowUntil("UI_Beginer", "Btn_feedBack_NoThankQ [button]");
            game.Send("tap Btn_feedBack_NoThankQ\nwait 2");
            string city = game.ShowUntilGone("UI_Beginer", "Lbl_ListItem_0 \"建設\"", "Btn_Mail [button]", "Lbl_Open_Food");
            Assert.DoesNotContain("UI_Beginer", city);
            lock (GameServers.World)
            {
                foreach (ushort flag in new ushort[] { 237, 238, 152, 268, 351, 61 })
                    Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(flag), "flag " + flag);
                Assert.False(player.MainInfo.FlagS.GetFlag_Infinity(153));
                Assert.Equal(1, player.MainInfo.GeneralBag.AtkGeneral[0]);
            }
            Assert.DoesNotContain("Exception", game.Log);
            folder = game.Persistent;
        }
        using (PlayerSession game = new PlayerSession(folder))
        {
            game.ShowUntil("Btn_LoginGen [button]");
            game.Send("tap Btn_LoginGen");
            game.ShowUntil("UI_Main", "Lbl_Open_Food");
            game.Send("wait 3");
            string city = game.ShowUntil("Lbl_ListItem_0 \"建設\"", "Btn_Mail [button]");
            Assert.DoesNotContain("Btn_feedBack_NoThankQ", city);
            // Put off, the home bar's feedback button stays hidden too.
            Assert.DoesNotContain("Btn_FeedBack", city);
        }
    }

    /// <summary>
    /// A player who closed the game after tapping step 22's lit road (mark 11 passed, 12 not), then went on
    /// past step 97 (flag 146, which opens the Build entry again), with the dragon lair at level 2, taps
    /// Build: build mode takes up step 23 (BuildSceneCheck, which hands it no spots), and the road
    /// extended from (10, 2) to (9, 2) brings step 25's panel.
    /// </summary>
    [Fact]
    public void BuildModeTakesUpTheRoadStepWhereThePlayerLeftIt()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            foreach (ushort mark in new ushort[] { 12, 13, 14, 15, 16, 24 })
                pl.MainInfo.Beginer.MarkS[mark / 8] &= (byte)~(1 << (mark % 8));
            foreach (ushort flag in new ushort[] { 146, 147, 148, 149, 152, 237, 238, 239, 262, 268, 280, 351 })
                pl.MainInfo.FlagS.SetFlag_Infinity(flag, true);
            pl.MainInfo.Map.BuildS[1].LV = 2;
        }))
        {
            game.Send("tap ListItem_000");
            game.ShowUntil("UI_EndBuilding", "Btn_Build [button]");
            game.Send("wait 1\ntap Ground 10 2\nwait 1\ntap Ground 9 2");
            game.ShowUntil("Lbl_Info_4 \"Drag the Arrow Tower from the list onto the marked spot by the road.\"");
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>
    /// A player past the tutorial (its flags, mark 10 unset) opens the mission map: step 18's panel (mail 10);
    /// tapped, it is done (mark 10, kept by the world) and the map opens again without it.
    /// </summary>
    [Fact]
    public void Steps18And30sPanelsAfterTheTutorialShowOnce()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            pl.MainInfo.Beginer.MarkS[1] ^= 1 << 2;
            pl.MainInfo.Beginer.MarkS[2] ^= 1 << 2;
            pl.MainInfo.Tech_Tree.SetOpen(6, true);
            foreach (ushort flag in new ushort[] { 146, 147, 148, 149, 152, 237, 238, 239, 262, 268, 280, 351 })
                pl.MainInfo.FlagS.SetFlag_Infinity(flag, true);
        }))
        {
            // Step 18's panel (mail 10), then step 30's, each at an opening of the mission map.
            foreach (string panel in new[] { "Lbl_Info_1 \"New missions wait on the map. Tap one to attack.\"", "UI_Beginer" })
            {
                game.Send("tap ListItem_001");
                game.ShowUntil("UI_MissionDetail", panel);
                game.Send("tap Sprite_BG_1\nwait 2\ntap Btn_Back");
                game.ShowUntil("UI_Main", "Lbl_ListItem_1 \"戰鬥\"");
            }
            game.Send("tap ListItem_001");
            Assert.DoesNotContain("UI_Beginer", game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]"));
            lock (GameServers.World)
                Assert.True(p.MainInfo.Beginer.Pass(10) && p.MainInfo.Beginer.Pass(18));
        }
    }

    /// <summary>
    /// A player past the general tutorial's strengthen steps (flags 270-274, not 276) taps his Lv10 (parameter
    /// 76's N2) Arthur: step 131's panel, then 132's, whose tap adds the practice general (item.dat 30101,
    /// Percival) with his learnable skill: his card shows in the list at once, and the skill slot step 133
    /// points at opens the chooser, which lists him.
    /// </summary>
    [Fact]
    public void TheSkillLessonsPracticeGeneralShowsInTheListAndTheChooser()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            foreach (ushort flag in new ushort[] { 146, 147, 148, 149, 152, 237, 238, 239, 262, 268, 270, 271, 272, 273, 274, 280, 351 })
                pl.MainInfo.FlagS.SetFlag_Infinity(flag, true);
            pl.MainInfo.GeneralBag.GeneralS[1].ID = 24;
            pl.MainInfo.GeneralBag.GeneralS[1].Lv = 10;
        }))
        {
            game.Send("tap ListItem_004");
            game.ShowUntil("UI_OtherBtnPanel", "Btn_General [button]");
            game.Send("tap Btn_General");
            game.ShowUntil("UI_General", "Label_BagCount \"1/10\"");
            game.Send("tap GeneralContent_000/Btn_General");
            game.ShowUntil("Lbl_Info_1 \"Your general is strong enough to learn a skill.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Lbl_Info_1 \"Tap a skill slot to teach him one.\"");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Label_BagCount \"2/10\"", "Sprite_General P005");
            game.Send("tap GeneralInfo_SkillContent_000/Btn_GeneralInfo_Skill");
            // Step 134's panel over the givers, 136's over the chosen one's skills (mail.dat 99, 100).
            game.ShowUntil("UI_GeneralCommon", "ChooseContent000", "Lbl_Name \"Percival\"", "Lbl_Info_1 \"Choose the general who will pass a skill on.\"");
            game.Send("tap ChooseContent000/Btn_Choose");
            game.ShowUntil("SkillContent001", "Lbl_Info_1 \"These are the skills he can pass on: tap one.\"");
            game.Send("tap Sprite_BG_1\ntap SkillContent001/Btn_Skill\ntap Btn_Skill_Ok\ntap Sprite_AskOk");
            game.ShowUntil("Label_BagCount \"1/10\"");
            Assert.DoesNotContain("Exception", game.Log);
            lock (GameServers.World)
            {
                Assert.Equal(3, p.MainInfo.GeneralBag.GeneralS[1].SkillS[0]);
                Assert.True(p.MainInfo.FlagS.GetFlag_Infinity(276));
            }
        }
    }
}
