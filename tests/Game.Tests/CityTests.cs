using System;
using Xunit;

/// <summary>The city's jobs: build, upgrade, speed up, collect, move and recycle.</summary>
public class CityTests
{
    /// <summary>
    /// A player past the tutorial (flag 153) with the dragon lair at level 6, farms and mines open to
    /// build, a city the build mode takes as legal (castle (10, 10), lair (15, 10) and camp (6, 12)
    /// stand on road and face no way, the farm (6, 6) and mine (16, 6) face the road right of them,
    /// every road joined to the start at (11, 0)), a free spot for a farm at (12, 5) with its
    /// road at (14, 5..6); the farm at (6, 6) last collected five hours ago.
    /// </summary>
    public static void PastTheTutorial(World.Player p, int food, int stone)
    {
        RNet_MainInfo m = p.MainInfo;
        m.FlagS.SetFlag_Infinity(153, true);
        m.Tech_Tree.SetOpen(104, true);
        m.Tech_Tree.SetOpen(105, true);
        m.Map.BuildS[1].LV = 6;
        byte[,] at = { { 10, 10, 4 }, { 15, 10, 4 }, { 6, 6, 0 }, { 16, 6, 0 }, { 6, 12, 4 }, { 11, 6, 4 } };
        for (int i = 0; i < at.GetLength(0); i++)
        {
            m.Map.BuildS[i].X = at[i, 0];
            m.Map.BuildS[i].Y = at[i, 1];
            m.Map.BuildS[i].Dir = at[i, 2];
        }
        m.Map.RoadS = new RDBRoadS();
        m.Map.BuildS[2].GetResTime = DateTime.Now.AddHours(-5);
        int[,] roads = { { 11, 0, 11, 6 }, { 8, 6, 8, 7 }, { 18, 6, 18, 7 }, { 8, 4, 18, 4 }, { 8, 5, 8, 5 }, { 18, 5, 18, 5 }, { 10, 5, 10, 9 }, { 15, 5, 15, 9 }, { 6, 8, 8, 8 }, { 6, 9, 6, 11 }, { 14, 5, 14, 6 }, { 10, 10, 13, 13 }, { 15, 10, 17, 12 }, { 6, 12, 7, 13 } };
        for (int i = 0; i < roads.GetLength(0); i++)
            for (int x = roads[i, 0]; x <= roads[i, 2]; x++)
                for (int y = roads[i, 1]; y <= roads[i, 3]; y++)
                    m.Map.RoadS[x, y] = 1;
        m.Food = food;
        m.Stone = stone;
        p.MainInfo = m;
    }

    /// <summary>The dragon lair (index 1, serial 2) in upgrade slot 1 until <paramref name="end"/>.</summary>
    static void LairUpgrading(World.Player p, DateTime end)
    {
        RNet_MainInfo m = p.MainInfo;
        m.Map.LvUpInfoS[1] = new RDBBuild_LvUp { Index = 1, Serial = 2, EndTime = end };
        p.MainInfo = m;
    }

    static RDBBuild At(World.Player p, int x, int y)
    {
        foreach (RDBBuild b in p.MainInfo.Map.BuildS)
            if (b.ID != 0 && b.X == x && b.Y == y) return b;
        return null;
    }

    /// <summary>
    /// Taps until the screen shows what the tap does. The game drops a tap while it waits for a reply
    /// (ContralManage.EventContral), and some replies show nothing to wait for (5.13's after build
    /// mode's 5.7, 4.8's after a collect or a speed-up, 5.5's after a guard is set, 5.2's after an
    /// upgrade ends on its own): as a player would, the test taps again when five looks (a second
    /// each) show nothing of the tap, where a second tap does no more than the first (selects the
    /// same building, taps the same empty cell).
    /// </summary>
    static string TapUntil(PlayerSession game, string tap, Predicate<string> shown)
    {
        string screen = string.Empty;
        for (int i = 0; i < 120; i++)
        {
            if (i % 5 == 0)
                game.Send(tap);
            screen = game.ShowUntil("Lbl_Open_Food");
            if (shown(screen))
                return screen;
        }
        throw new TimeoutException("the screen never showed what " + tap + " does:\n" + screen);
    }

    /// <summary>The seconds the hint's upgrade timer (Lbl_TimeBar, under an hour) shows.</summary>
    static int TimerSeconds(string screen)
    {
        System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(screen, "Lbl_TimeBar \"時間:(\\d+)分 (\\d+)秒\"");
        Assert.True(m.Success, screen);
        return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value);
    }

    /// <summary>Taps the gold mine at (16, 6), its upgrade button, and the upgrade's OK (1200 stone, lvinfo.dat, or the
    /// <paramref name="stone"/> and the time beginning <paramref name="time"/> that its screen shows while events run).</summary>
    internal static void UpgradeTheMine(PlayerSession game, string stone = "1200", string time = "時間:")
    {
        TapUntil(game, "tap Ground 16 6", s => s.Contains("UI_Hint") && s.Contains("Lbl_Level \"LV 1\""));
        game.Send("tap Btn_L");
        game.ShowUntil("UI_LvupDetail", "Lbl_Stone \"" + stone + "\"", "Lbl_Time \"" + time);
        game.Send("tap Btn_OK");
    }

    [Fact]
    public void AchievementsCrystalsPayTheLairsThirdLevel()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => { PastTheTutorial(pl, 3000, 12000); pl.MainInfo.Map.BuildS[1].LV = 2; pl.MainInfo.Lv = 10; }))
        {
            // achieve.dat rows 1 and 2 (player levels 5 and 10) give 1 and 2 crystals (item 1).
            game.Send("tap ListItem_004");
            game.ShowUntil("Btn_Achievement [button]");
            game.Send("tap Btn_Achievement");
            // The claim button holds its caption.
            Assert.Matches("Btn_Get \\[button\\]\n +Lbl_Get_Text \"取得\"", game.ShowUntil("UI_Achievement", "Btn_Get [button]", "Lbl_Description \"Reach player level 5.\""));
            game.Send("tap Btn_Get");
            game.ShowUntil("Lbl_Description \"Reach player level 10.\"");
            game.Send("tap Btn_Get");
            game.ShowUntil("Lbl_ProcessStr \"10 / 20\"");
            game.Send("tap Btn_Back");
            // lvdetail.dat's level 3: 10800 stone and 3 crystals.
            game.Send("tap Ground 15 10");
            game.ShowUntil("UI_Hint", "Lbl_Level \"LV 2\"");
            game.Send("tap Btn_L");
            game.ShowUntil("UI_LvupDetail", "Lbl_Stone \"10800\"", "Lbl_Item \"3\"");
            game.Send("tap Btn_OK");
            game.ShowUntil("Lbl_Open_Stone \"1200\"");
        }
        lock (GameServers.World)
        {
            Assert.True(p.MainInfo.Map.Find_BuildLvUpInfoS(p.MainInfo.Map.BuildS[1].Serial) >= 0);
            Assert.Equal(0, p.MainInfo.ItemS.Quant[1]);
        }
    }

    [Fact]
    public void UpgradingAMineAndBuildingAFarmTakeStoneAndFoodAndShowTheirLevels()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => { PastTheTutorial(pl, 3000, 4000); LairUpgrading(pl, DateTime.Now.AddHours(1)); pl.MainInfo.ItemS.Quant[9] = 3; }))
        {
            // The lair's hint counts the Speed Scrolls (item 9); a tap spends one (5.12) and moves the upgrade's
            // end item.dat's Parm3 (30) minutes sooner, on the hint's timer and on the server.
            string timer = TapUntil(game, "tap Ground 15 10", s => s.Contains("UI_Hint") && s.Contains("Lbl_Count \"x 3\""));
            DateTime end;
            lock (GameServers.World)
                end = p.MainInfo.Map.LvUpInfoS[1].EndTime;
            game.Send("tap Btn_Item");
            string after = game.ShowUntil("Lbl_Count \"x 2\"", "Lbl_DecTime \"-30m\"");
            Assert.InRange(TimerSeconds(timer) - TimerSeconds(after), 1800, 1830);
            lock (GameServers.World)
            {
                Assert.Equal(end.AddMinutes(-30), p.MainInfo.Map.LvUpInfoS[1].EndTime);
                Assert.Equal(2, p.MainInfo.ItemS.Quant[9]);
            }
            TapUntil(game, "tap Ground 20 20", s => !s.Contains("UI_Hint"));

            // Upgrade the gold mine, then finish it with gold.
            UpgradeTheMine(game);
            game.ShowUntil("Lbl_Open_Stone \"2800\"");
            lock (GameServers.World)
                Assert.True(p.MainInfo.Map.Find_BuildLvUpInfoS(At(p, 16, 6).Serial) >= 0);
            game.Send("tap Btn_Finish");
            // Finished, the mine shows no upgrade time or price any more.
            string finished = game.ShowUntil("Lbl_Level \"LV 2\"");
            Assert.DoesNotContain("Lbl_TimeBar", finished);
            Assert.DoesNotContain("Lbl_Money", finished);
            int before;
            lock (GameServers.World)
            {
                Assert.Equal(2, At(p, 16, 6).LV);
                Assert.Equal(2800, p.MainInfo.Stone);
                // The camp's room counts the mine's level 2 (lvdetail.dat's sarmystore).
                Assert.Equal(GameServers.World.CampMax(p.MainInfo), p.MainInfo.TroopS.Max_TroopCamp);
                before = p.MainInfo.Gold;
            }
            // The speed-up's reply is followed by 4.8's: the mine's hint closes once the game takes taps again.
            TapUntil(game, "tap Ground 20 20", s => !s.Contains("UI_Hint"));

            // Build a farm at (12, 5): 100 food and 300 stone (datainfo.dat), under construction at level 0;
            // placing it gives build mode's coin, a gold (counted on flag 10027). The troops sent, as the login
            // gave them: parameter 1's 20 and the small camp's 3 (lvdetail.dat).
            Assert.Contains("Lbl_Open_TroopAtk \"23\"", timer);
            game.Send("tap ListItem_000");
            // Build mode's help page stays closed with its buttons.
            Assert.DoesNotContain("Btn_Pnl_Next", game.ShowUntil("UI_EndBuilding", "Btn_Build [button]", "Sprite_ListItem_2 P105", "Lbl_Open_TroopAtk \"23\""));
            game.Send("drag ListItem_002 12 5");
            game.ShowUntil("Lbl_Open_Money \"" + (before + 1) + "\"");
            game.Send("tap Btn_Build");
            game.ShowUntil("Lbl_Open_Food \"2900\"", "Lbl_Open_Stone \"2500\"", "Lbl_Open_Money \"" + (before + 1) + "\"");
            TapUntil(game, "tap Ground 12 5", s => s.Contains("Lbl_Level \"LV 0\"") && s.Contains("Lbl_TimeBar \"時間:"));
            lock (GameServers.World)
            {
                RDBBuild farm = At(p, 12, 5);
                Assert.Equal(105, farm.ID);
                Assert.Equal(0, farm.LV);
                Assert.True(p.MainInfo.Map.Find_BuildLvUpInfoS(farm.Serial) >= 0);
                Assert.Equal(2900, p.MainInfo.Food);
                Assert.Equal(before + 1, p.MainInfo.Gold);
                Assert.Equal(1, GameServers.World.Progress(p, 10027));
            }

            // Both upgrade slots busy (the lair, the farm): the mine's next level is bought at once with gold.
            // A tap collects what the mine made meanwhile (its bubble), the next (once the collect's 4.8 is answered) selects it.
            TapUntil(game, "tap Ground 16 6", s => s.Contains("UI_Hint") && s.Contains("Lbl_Level \"LV 2\""));
            game.Send("tap Btn_L");
            string screen = game.ShowUntil("UI_LvupDetail", "Lbl_Money \"");
            int price = int.Parse(System.Text.RegularExpressions.Regex.Match(screen, "Lbl_Money \"(\\d+)\"").Groups[1].Value), gold;
            lock (GameServers.World)
                gold = p.MainInfo.Gold;
            game.Send("tap Btn_OK");
            game.ShowUntil("Lbl_Level \"LV 3\"");
            lock (GameServers.World)
            {
                Assert.Equal(3, At(p, 16, 6).LV);
                Assert.True(price > 0);
                Assert.Equal(gold - price, p.MainInfo.Gold);
                Assert.Equal(GameServers.World.CampMax(p.MainInfo), p.MainInfo.TroopS.Max_TroopCamp);
            }
        }
    }

    [Fact]
    public void AnUpgradeThePlayerCannotPayForShowsTheGamesOwnMessageAndTheMissingStoneIsPaidWithGemsThenTheCastleGetsGuards()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            PastTheTutorial(pl, 3000, 100);
            for (int id = 1; id <= 10; id++)
                pl.MainInfo.Tech_Tree.SetOpen(id, true);
            pl.MainInfo.Gold = 40;
        }))
        {
            UpgradeTheMine(game);
            string screen = game.ShowUntil("UI_MessageBox", CONSTSTRING.UPGRADEMODE_ERROR_DIAMONDS, "Btn_Boost_Num \"");
            int price = int.Parse(System.Text.RegularExpressions.Regex.Match(screen, "Btn_Boost_Num \"(\\d+)\"").Groups[1].Value), gold;
            lock (GameServers.World)
            {
                Assert.Equal(100, p.MainInfo.Stone);
                Assert.Equal(1, At(p, 16, 6).LV);
                Assert.True(p.MainInfo.Map.Find_BuildLvUpInfoS(At(p, 16, 6).Serial) < 0);
                gold = p.MainInfo.Gold;
            }
            // The 1100 stone missing are paid with gems (5.1 kind 2): the upgrade runs, the stone is spent.
            game.Send("tap Btn_Boost");
            game.ShowUntil("Lbl_Open_Stone \"0\"");
            lock (GameServers.World)
            {
                Assert.True(p.MainInfo.Map.Find_BuildLvUpInfoS(At(p, 16, 6).Serial) >= 0);
                Assert.Equal(0, p.MainInfo.Stone);
                Assert.Equal(gold - price, p.MainInfo.Gold);
            }
            // The castle's next level lacks 6000 stone, 42 gems, more than the player has left: the plain box
            // that says so keeps no price or stone of the offer (Setup hides Btn_Boost and the stone's row).
            game.Send("tap Ground 10 10");
            game.ShowUntil("UI_Hint", "Sprite_BG_Delegate [button]");
            game.Send("tap Btn_L");
            game.ShowUntil("UI_LvupDetail", "Lbl_Stone \"6000\"");
            game.Send("tap Btn_OK");
            game.ShowUntil("UI_MessageBox", CONSTSTRING.UPGRADEMODE_ERROR_DIAMONDS, "Btn_Boost_Num \"42\"", "SSprite_BuyStoneIcon ICON_009");
            game.Send("tap Btn_Boost");
            screen = game.ShowUntil("Lbl_Message \"" + CONSTSTRING.UI_HINT_UPGRADECLICK_006 + "\"");
            Assert.DoesNotContain("Btn_Boost_Num", screen);
            Assert.DoesNotContain("SSprite_BuyStoneIcon", screen);
            game.Send("tap SSprite_BG");
            // The castle's guards (5.5): its first slot opens the troop list (the troops open in the
            // tech tree); troop 1 is picked and sent when the hint closes.
            game.Send("tap Ground 10 10");
            game.ShowUntil("UI_Hint", "Sprite_BG_Delegate [button]");
            game.Send("tap Sprite_BG_Delegate");
            game.ShowUntil("UI_MenuList", "Sprite_ListItem_0 P001");
            game.Send("tap ListItem_000");
            TapUntil(game, "tap Ground 20 20", s => !s.Contains("UI_Hint"));
            for (int i = 0; i < 10 && At(p, 10, 10).TroopIDS[0] == 0; i++)
                System.Threading.Thread.Sleep(1000);
            lock (GameServers.World)
                Assert.Equal(1, At(p, 10, 10).TroopIDS[0]);
        }
    }

    [Fact]
    public void CollectingFromAFarmThenMovingTheMineAndRecyclingTheCamp()
    {
        World.Player p;
        RParm boost = new RParm();
        int boosted = 0;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            PastTheTutorial(pl, 3000, 4000);
            boost = GameServers.World.Parm(206);
            boosted = boost.N2 * (boost.N1 / 60) * GameServers.World.Levels[2].soutput / 100;
            // The lair's upgrade ends on its own in a few seconds; the mine is at level 2, just
            // collected (no bubble), with a normal boost bought (parameter 206's percent for its
            // minutes) that has ended (its hours of level 2 stone, lvdetail.dat); the camp (level 1) is upgrading.
            LairUpgrading(pl, DateTime.Now.AddSeconds(5));
            RNet_MainInfo m = pl.MainInfo;
            m.Map.LvUpInfoS[0] = new RDBBuild_LvUp { Index = 4, Serial = m.Map.BuildS[4].Serial, EndTime = DateTime.Now.AddHours(1) };
            m.Map.BuildS[3].LV = 2;
            m.Map.BuildS[3].GetResTime = DateTime.Now.AddHours(1);
            RDBBuild_Buff buff = m.Map.BuffInfoS[0];
            buff.Index = 3;
            buff.Serial = 4;
            buff.Effect = (ushort)boost.N2;
            buff.EffectTime = (ushort)boost.N1;
            buff.N_Buff_EndTime = DateTime.Now.AddMinutes(-1);
            pl.MainInfo = m;
        }))
        {
            // Five hours of a level 1 farm: 100 food an hour (lvdetail.dat).
            TapUntil(game, "tap Ground 6 6", s => s.Contains("Lbl_Open_Food \"3500\"") && s.Contains("Lbl_Open_TroopAtk \"23\""));
            // The mine's ended boost is collected (5.10), then a new one bought with gems (5.9, base.dat parameter 206).
            int gold;
            lock (GameServers.World)
                gold = p.MainInfo.Gold;
            TapUntil(game, "tap Ground 16 6", s => s.Contains("UI_Hint") && s.Contains("Lbl_Level \"LV 2\"") && s.Contains("Btn_B [button]"));
            game.Send("tap Btn_B");
            game.ShowUntil("UI_Strengthen", "NBtn [button]");
            game.Send("tap NBtn");
            game.ShowUntil("Lbl_Open_Stone \"" + (4000 + boosted) + "\"");
            game.Send("tap Ground 16 6");
            game.ShowUntil("UI_Hint", "Btn_B [button]");
            game.Send("tap Btn_B");
            game.ShowUntil("UI_Strengthen", "NBtn [button]");
            game.Send("tap NBtn");
            game.ShowUntil("Lbl_Open_Money \"" + (gold - boost.N3) + "\"");
            game.Send("tap Ground 16 6");
            game.ShowUntil("UI_Hint");
            game.Send("tap ListItem_000");
            game.ShowUntil("UI_EndBuilding", "Btn_Build [button]");
            game.Send("tap Ground 6 12");
            game.ShowUntil("Btn_RecycleOne [button]");
            game.Send("tap Btn_RecycleOne");
            game.Send("tap Ground 16 6");
            game.Send("drag Ground 12 5");
            game.Send("tap Btn_Build");
            // The confirm box says what it asks (mail.dat 501).
            game.ShowUntil("UI_Build_OK_Message", "Btn_OK [button]", "The buildings you marked will be torn down. Keep the new layout?");
            game.Send("tap UI_Build_OK_Message(Clone)/Btn_OK");
            // The camp gives back its 200 food and 200 stone (datainfo.dat); the troops sent are parameter 1's 20 without its 3.
            game.ShowUntil("Lbl_Open_Food \"3700\"", "Lbl_Open_Stone \"" + (4200 + boosted) + "\"", "Lbl_Open_TroopAtk \"20\"");
            lock (GameServers.World)
            {
                Assert.Equal(7, p.MainInfo.Map.BuildS[1].LV);
                Assert.True(p.MainInfo.Map.Find_BuildLvUpInfoS(2) < 0);
                Assert.Equal(gold - boost.N3, p.MainInfo.Gold);
                Assert.True(p.MainInfo.Map.BuffInfoS[0].N_Buff_EndTime > DateTime.Now);
                Assert.Equal(104, At(p, 12, 5).ID);
                Assert.Null(At(p, 16, 6));
                Assert.Null(At(p, 6, 12));
                Assert.Equal(3700, p.MainInfo.Food);
            }
            // The camp's upgrade slot went with it: the farm's upgrade takes a slot, one of two in use.
            TapUntil(game, "tap Ground 6 6", s => s.Contains("UI_Hint") && s.Contains("Lbl_Level \"LV 1\""));
            game.Send("tap Btn_L");
            game.ShowUntil("UI_LvupDetail", "Btn_OK [button]");
            game.Send("tap Btn_OK");
            game.ShowUntil("Lbl_Open_LVUP \"1/2\"");
            lock (GameServers.World)
                Assert.True(p.MainInfo.Map.Find_BuildLvUpInfoS(At(p, 6, 6).Serial) >= 0);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    /// <summary>
    /// 騎士訓練: a catapult where the camp stood (6, 12), its hint's Btn_R; with 40 stone of the 100
    /// the strengthen asks, the game's offer of the missing stone for gems, paid (005_008 kind 2): the
    /// catapult's HP plus is at its cap, and its hint offers Btn_R no more.
    /// </summary>
    [Fact]
    public void StrengtheningACatapultTakesFoodAndStoneAndTheMissingStoneIsPaidWithGems()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => { PastTheTutorial(pl, 1000, 40); pl.MainInfo.Map.BuildS[4].ID = 108; }))
        {
            TapUntil(game, "tap Ground 6 12", s => s.Contains("UI_Hint") && s.Contains("Btn_R [button]"));
            game.Send("tap Btn_R");
            game.ShowUntil("UI_LvupDetail", "Lbl_Stone \"100\"");
            game.Send("tap Btn_OK");
            string screen = game.ShowUntil("UI_MessageBox", CONSTSTRING.UPGRADEMODE_ERROR_DIAMONDS, "Btn_Boost_Num \"");
            int price = int.Parse(System.Text.RegularExpressions.Regex.Match(screen, "Btn_Boost_Num \"(\\d+)\"").Groups[1].Value), gold;
            lock (GameServers.World)
            {
                Assert.Equal(0, At(p, 6, 12).HP_Plus);
                gold = p.MainInfo.Gold;
            }
            game.Send("tap Btn_Boost");
            game.ShowUntil("Lbl_Open_Food \"900\"", "Lbl_Open_Stone \"0\"");
            lock (GameServers.World)
            {
                Assert.Equal(1800, At(p, 6, 12).HP_Plus);
                Assert.Equal(gold - price, p.MainInfo.Gold);
            }
            TapUntil(game, "tap Ground 6 12", s => s.Contains("UI_Hint") && s.Contains("Btn_L [button]"));
            Assert.DoesNotContain("Btn_R [button]", game.ShowUntil("UI_Hint"));
        }
    }
}
