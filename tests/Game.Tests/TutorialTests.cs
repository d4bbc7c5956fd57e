using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The tutorial (BeginerManage, UI_Beginer, UI_Helper) as a new player follows it.</summary>
[Collection("Player")]
public class TutorialTests
{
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
            p.MainInfo.Beginer.MarkS = new byte[7];
            for (ushort mark = 1; mark <= 3; mark++)
                p.MainInfo.Beginer.SetPass(mark);
            foreach (ushort flag in new ushort[] { 262, 239, 147, 148, 149 })
                p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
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
            p.MainInfo.Beginer.MarkS = new byte[7];
            for (ushort mark = 1; mark <= 3; mark++)
                p.MainInfo.Beginer.SetPass(mark);
            foreach (ushort flag in new ushort[] { 262, 239, 147 })
                p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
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
}
