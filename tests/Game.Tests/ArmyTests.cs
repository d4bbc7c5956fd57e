using System;
using System.Threading;
using Xunit;

/// <summary>The army's jobs from the main city: troops, generals, technology and dragon skills.</summary>
public class ArmyTests
{
    /// <summary>Past the tutorial's end (flag 153), so the menu list offers every job.</summary>
    internal static void PastTutorial(World.Player p)
    {
        p.MainInfo.FlagS.SetFlag_Infinity(153, true);
    }

    internal static void SetDragonLv(World.Player p, byte lv)
    {
        foreach (RDBBuild b in p.MainInfo.Map.BuildS)
            if (b.ID == 103) b.LV = lv;
    }

    /// <summary>Past the tutorial, with general cards (item.dat ids) at level 1 resting in bag slots 1, 2 ...</summary>
    static Action<World.Player> WithGenerals(params ushort[] ids)
    {
        return pl =>
        {
            PastTutorial(pl);
            for (int i = 0; i < ids.Length; i++)
            {
                pl.MainInfo.GeneralBag.GeneralS[i + 1].ID = ids[i];
                pl.MainInfo.GeneralBag.GeneralS[i + 1].Lv = 1;
            }
        };
    }

    /// <summary>The camp's general screen, from the menu list's troops.</summary>
    static void OpenGenerals(PlayerSession game, params string[] texts)
    {
        game.Send("tap ListItem_002");
        game.ShowUntil("UI_Troop", "Btn_General [button]");
        game.Send("tap Btn_General");
        game.ShowUntil(texts);
    }

    /// <summary>Polls the world (locked) until the condition holds.</summary>
    static void WorldUntil(Func<bool> condition)
    {
        for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end; Thread.Sleep(500))
            lock (GameServers.World)
                if (condition()) return;
        lock (GameServers.World)
            Assert.True(condition());
    }

    [Fact]
    public void TrainingARecruitInTheCampAddsItWhenItsTimeIsUp()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, PastTutorial))
        {
            game.Send("tap ListItem_002");
            // The change-troop panel's texts, its back and buy buttons and its price stay hidden with it.
            string troops = game.ShowUntil("UI_Troop", "Lbl_TroopCamp \"30/42\"", "Lbl_Number \"20\"");
            Assert.DoesNotContain("ChangeTroopTitle", troops);
            Assert.DoesNotContain("ChangeTroopBackButton", troops);
            Assert.DoesNotContain("ChangeTroopBuyButton", troops);
            game.Send("tap UnitButton");
            game.ShowUntil("TrainingSlotNumber \"1/15\"", "FoodNumber \"1980\"");
            lock (GameServers.World)
            {
                Assert.Equal(5, p.MainInfo.TroopS.CreateRowInfo[0].CreateInfo[0].ID);
                Assert.Equal(1980, p.MainInfo.Food);
            }
            // Lv 1 recruits take lvinfo.dat's 30 s.
            game.ShowUntil("Lbl_TroopCamp \"31/42\"", "Lbl_Number \"21\"");
            game.Send("tap BackButton");
            WorldUntil(() => p.MainInfo.TroopS.Quant[5] == 21 && p.MainInfo.TroopS.CreateRowInfo[0].CreateInfo[0].ID == 0);
        }
    }

    [Fact]
    public void FinishingTrainingAtOnceWithTooLittleGoldShowsTheGamesMessage()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            PastTutorial(pl);
            SetDragonLv(pl, 5);
            pl.MainInfo.Gold = 0;
            pl.MainInfo.FlagS.SetFlag_Infinity(237, true);
        }))
        {
            game.Send("tap ListItem_002");
            game.ShowUntil("UI_Troop", "Lbl_Number \"20\"");
            game.Send("tap UnitButton");
            game.ShowUntil("FoodNumber \"1980\"", "TrainingSlotNumber \"1/35\"");
            game.Send("tap ImmediateTrainingButton");
            game.ShowUntil("鑽石不足");
            // The fourth training slot costs sale.dat product 24's gems: refused, nothing sent.
            game.Send("tap Btn_OK\ntap TrainingSlot_003");
            game.ShowUntil("Lbl_Title \"購買產兵格\"", "Lbl_Message \"鑽石不足\"");
            // The second page's unlock is sale.dat product 26.
            game.Send("tap Btn_OK\ntap ChangeTroopButton");
            game.ShowUntil("ChangeTroopBuyButtonDiamondLB \"600\"");
            lock (GameServers.World)
            {
                Assert.Equal(0, p.MainInfo.Gold);
                Assert.Equal(20, p.MainInfo.TroopS.Quant[5]);
                Assert.False(p.MainInfo.FlagS.GetFlag_Infinity(69));
            }
        }
    }

    [Fact]
    public void ResearchingSwordsmenOpensTheirNodeInTheTechnologyTree()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => { PastTutorial(pl); SetDragonLv(pl, 3); }))
        {
            game.Send("tap ListItem_004");
            game.ShowUntil("UI_OtherBtnPanel", "Btn_Technology [button]");
            game.Send("tap Btn_Technology");
            // Node 3 is datainfo.dat's Swordsman (id 4): locked frame, dragon level 3.
            game.ShowUntil("UI_Technology", "Sprite_IconB_3 ICON_032", "Lbl_LV_3 \"3\"");
            game.Send("tap Technology_3");
            game.ShowUntil("UI_LvupDetail", "Lbl_Title \"Swordsman\"", "Lbl_Stone \"800\"");
            game.Send("tap Btn_OK");
            game.ShowUntil("Sprite_IconB_3 ICON_A", "Lbl_Stone \"1200\"");
            lock (GameServers.World)
            {
                Assert.True(p.MainInfo.Tech_Tree.Opened(4));
                Assert.Equal(1, p.MainInfo.Tech_Tree.TroopSLv[4]);
                Assert.Equal(1200, p.MainInfo.Stone);
            }
            // Opened, the swordsman trains in the same session (base.dat starts it at level 1).
            game.Send("tap Btn_Back");
            game.Send("tap ListItem_002");
            game.ShowUntil("UI_Troop", "UnitInfo1_ADD2 \"[ffd58c]Swordsman[-]");
            game.Send("tap UnitCell_001/UnitButton");
            game.ShowUntil("Lbl_TroopCamp \"31/42\"");
            game.Send("tap BackButton");
            WorldUntil(() => p.MainInfo.TroopS.Quant[4] == 1);
        }
    }

    [Fact]
    public void LevellingTheDragonsSkillAtTheLairSpendsParameter68sStone()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, PastTutorial))
        {
            game.Send("tap Ground 15 10");
            game.ShowUntil("UI_Hint", "Btn_DSkill [button]");
            game.Send("tap Btn_DSkill");
            // effect.dat's row of the level points at mail.dat's text of the skill (42).
            // Level 1 costs N2 + 1^3 * N3 / 100 stone.
            game.ShowUntil("UI_DSkill", "Lbl_DSkillTitle \"燄之龍息 LV1\"", "Lbl_DLvMoney \"1010\"", "Lbl_DSkillInfo \"The dragon breathes fire on a tile");
            game.Send("tap Sprite_DSkill");
            game.ShowUntil("Lbl_DSkillTitle \"燄之龍息 LV2\"", "Lbl_Open_Stone \"990\"");
            lock (GameServers.World)
            {
                Assert.Equal(2, p.MainInfo.DragonSkillLv);
                Assert.Equal(990, p.MainInfo.Stone);
            }
        }
    }

    [Fact]
    public void SellingAGeneralFromTheCampsGeneralScreenGivesItsPriceInStone()
    {
        World.Player p;
        // Four general cards (item.dat 24 Arthur, 17 Robin, 18 Merlin, 24 Arthur), the last on duty, which the list doesn't offer.
        using (PlayerSession game = PlayerSession.Returning(out p, pl => { WithGenerals(24, 17, 18, 24)(pl); pl.MainInfo.GeneralBag.AtkGeneral[0] = 4; }))
        {
            OpenGenerals(game, "UI_General", "Label_BagCount \"4/10\"");
            game.Send("tap Btn_MainInfo_Sell");
            game.ShowUntil("UI_GeneralCommon", "Lbl_Name \"Robin\"");
            game.Send("tap ChooseContent001/Btn_Choose");
            game.Send("tap Btn_Sell_Ok");
            // Robin, class 2 at level 1: parameter 44's N2 plus parameter 45's N1. The two resting left stay listed.
            string screen = game.ShowUntil("Lbl_ResChgObj(Clone) \"210\"");
            Assert.DoesNotContain("Robin", screen);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(screen, "ChooseContent00\\d").Count);
            Assert.Contains("Lbl_Name \"Merlin\"", screen);
            lock (GameServers.World)
            {
                Assert.False(p.MainInfo.GeneralBag.HasGeneral(2));
                Assert.True(p.MainInfo.GeneralBag.HasGeneral(1));
                Assert.Equal(2210, p.MainInfo.Stone);
            }
        }
    }

    /// <summary>
    /// Ten generals fill the bag of ten, so the war button shows the full bag's box: its buttons lead to the bag's
    /// offer (parameter 74), the strengthen tab and the sell chooser, and once one is sold the war screen opens.
    /// </summary>
    [Fact]
    public void TheFullBagsBoxLeadsToTheGeneralScreenWhereSellingOneOpensTheWar()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, WithGenerals(24, 24, 24, 24, 24, 24, 24, 24, 24, 17)))
        {
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("Lbl_Message \"將領背包已滿\"", "Lbl_ExpandG_Bag \"擴增背包\"");
            game.Send("tap Btn_ExpandG_Bag");
            game.ShowUntil("UI_General", "Btn_Boost_Num \"20\"");
            game.Send("tap Btn_Back\ntap BackButton\nwait 2\ntap ListItem_001");
            game.ShowUntil("Lbl_GeneralMixture \"強化\"");
            game.Send("tap Btn_GeneralMixture");
            game.ShowUntil("MixturePanel", "Label_Mixture_NoGeneral");
            game.Send("tap BackButton\nwait 2\ntap ListItem_001");
            game.ShowUntil("Lbl_GeneralSell \"販賣將領\"");
            game.Send("tap Btn_GeneralSell");
            game.ShowUntil("UI_GeneralCommon", "ChooseContent000");
            game.Send("tap ChooseContent000/Btn_Choose\ntap Btn_Sell_Ok");
            game.ShowUntil("Lbl_ResChgObj(Clone) \"110\"");
            game.Send("tap Btn_Back\nwait 2\ntap BackButton\nwait 2\ntap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]");
            lock (GameServers.World)
            {
                Assert.False(p.MainInfo.GeneralBag.HasGeneral(1));
                Assert.Equal(9, p.MainInfo.GeneralBag.TotalGeneralNums);
            }
        }
    }

    /// <summary>The (16,3) team is kept in World: the next login shows Arthur in it.</summary>
    [Fact]
    public void AssigningARestingGeneralPutsHimInTheAttackTeam()
    {
        World.Player p;
        string folder;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            WithGenerals(24)(pl);
            // The castle on screen, on road at (6, 1).
            foreach (RDBBuild b in pl.MainInfo.Map.BuildS)
                if (b.ID == 101)
                {
                    b.X = 6;
                    b.Y = 1;
                }
            for (int x = 6; x < 10; x++)
                for (int y = 1; y < 5; y++)
                    pl.MainInfo.Map.RoadS[x, y] = 1;
        }))
        {
            OpenGenerals(game, "UI_General", "Label_BagCount \"1/10\"");
            game.Send("tap GeneralContent_000/Btn_General");
            game.ShowUntil("Label_GeneralInfo_Name \"Arthur\"", "Label_GeneralInfo_Right \"出戰\"");
            game.Send("tap Btn_GeneralInfo_Right");
            game.ShowUntil("Label_GeneralInfo_Right \"休息\"");
            lock (GameServers.World)
                Assert.Equal(new ushort[] { 1, 0, 0, 0 }, p.MainInfo.GeneralBag.AtkGeneral);
            // The left button moves him from the attack team to the defence slot: he guards the castle, his own general's
            // ground light (107) there.
            game.Send("tap Btn_GeneralInfo_Left");
            game.ShowUntil("Label_GeneralInfo_Left \"休息\"", "Label_GeneralInfo_Right \"出戰\"", "RenderObject LT107_RB_");
            lock (GameServers.World)
            {
                Assert.Equal(new ushort[] { 0, 0, 0, 0 }, p.MainInfo.GeneralBag.AtkGeneral);
                Assert.Equal(1, p.MainInfo.GeneralBag.DefGeneral);
            }
            game.Send("tap Btn_GeneralInfo_Right");
            game.ShowUntil("Label_GeneralInfo_Right \"休息\"");
            folder = game.Persistent;
        }
        using (PlayerSession game = new PlayerSession(folder))
        {
            game.ShowUntil("Btn_LoginGen [button]");
            game.Send("tap Btn_LoginGen");
            game.ShowUntil("UI_Main", "Lbl_Open_Food");
            OpenGenerals(game, "UI_General", "Label_MainInfo_Atk \"Arthur Lv1\"", "Sprite_GeneralLeader P001");
        }
    }

    /// <summary>A mission won by twelve swordsmen sent at its dragon; the count offers them back for the gold the player has.</summary>
    [Fact]
    public void RecoveringTheTroopsABattleLostBuysThemBack()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            foreach (ushort flag in new ushort[] { 147, 148, 149, 150, 151, 153, 235, 237 })
                pl.MainInfo.FlagS.SetFlag_Infinity(flag, true);
            // The battle list holds troops 5 and 20 only, as this test counts them.
            pl.MainInfo.TroopS.Quant[2] = pl.MainInfo.TroopS.Quant[12] = 0;
            pl.MainInfo.TroopS.Quant[5] = 12;
            pl.MainInfo.Gold = 8;
        }))
        {
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]");
            game.Send("tap MissionObj000");
            game.ShowUntil("UI_BattleTime", "Lbl_EndBattle_Text \"放棄\"");
            game.Send("wait 12");
            for (int i = 0; i < 12; i++)
                game.Send("tap ListItem_000\nwait 1");
            game.ShowUntil("UI_BattleCount", "Lbl_Result \"勝利\"");
            // The first tap ends the count's playback, the second offers the troops back.
            game.Send("wait 3\ntap SSprite_BG\nwait 3\ntap SSprite_BG");
            // Twelve lv 1 swordsmen: SecondToMoney(12 x 30 s), 7 at the float 1/60 a second, plus sale.dat's food share.
            // The row template stays in the list, hidden: no empty row shows.
            Assert.DoesNotContain(" Cell [button]", game.ShowUntil("UI_RecoverTroop", "Lbl_Troops \"X12\"", "Lbl_Money \"8\""));
            game.Send("tap Btn_Get");
            game.ShowUntil("UI_MissionDetail", "Lbl_TroopCamp \"16/42\"");
            lock (GameServers.World)
            {
                Assert.Equal(12, p.MainInfo.TroopS.Quant[5]);
                Assert.Equal(0, p.MainInfo.Gold);
            }
        }
    }

    /// <summary>The strengthen tutorial isn't done (flag 270), so it costs no stone.</summary>
    [Fact]
    public void StrengtheningAGeneralWithAnotherRaisesHisLevel()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => { WithGenerals(24, 17)(pl); pl.MainInfo.GeneralBag.GeneralS[2].Lv = 5; }))
        {
            OpenGenerals(game, "UI_General", "Label_BagCount \"2/10\"");
            game.Send("tap GeneralContent_001/Btn_General");
            game.ShowUntil("Label_GeneralInfo_Name \"Arthur\"");
            game.Send("tap Btn_TabMixture\nwait 1\ntap Btn_Mixture_L");
            // Robin at level 5 gives GeneralEXP.dat's class-2 exp of levels 1-5 (parameter 34's share).
            string screen = game.ShowUntil("Label_Mixture_Exp \"2640\"", "Label_Mixture_NewLV \"4\"");
            // The strengthen tab hides the info and upgrade panels.
            Assert.DoesNotContain("Label_GeneralInfo_Name", screen);
            Assert.DoesNotContain("Btn_Upgrade_Strengthen", screen);
            game.Send("tap Btn_Mixture_R");
            game.ShowUntil("Label_BagCount \"1/10\"", "Label_Mixture_LV \"Lv4");
            lock (GameServers.World)
            {
                Assert.Equal(4, p.MainInfo.GeneralBag.GeneralS[1].Lv);
                Assert.Equal(1190, p.MainInfo.GeneralBag.GeneralS[1].Exp);
                Assert.False(p.MainInfo.GeneralBag.HasGeneral(2));
            }
        }
    }

    /// <summary>Parameter 74: 10 gold a morale point, 20 a bag step of 5 more.</summary>
    [Fact]
    public void BuyingMoraleAndBagSpaceForGold()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            WithGenerals(24)(pl);
            pl.MainInfo.GeneralBag.Morale = 1;
            pl.MainInfo.GeneralBag.AddMoraleTime = DateTime.Now;
        }))
        {
            OpenGenerals(game, "UI_General", "Label_BagCount \"1/10\"", "Label_MoraleCount \"1/3\"");
            game.Send("tap Btn_MoralePlus");
            game.ShowUntil("Btn_Boost_Num \"20\"");
            game.Send("tap Btn_Boost");
            game.ShowUntil("Label_MoraleCount \"3/3\"", "Lbl_Open_Money \"80\"");
            game.Send("tap Btn_BagPlus");
            game.ShowUntil("Btn_Boost_Num \"20\"");
            game.Send("tap Btn_Boost");
            game.ShowUntil("Label_BagCount \"1/15\"", "Lbl_Open_Money \"60\"");
            lock (GameServers.World)
            {
                Assert.Equal(3, p.MainInfo.GeneralBag.Morale);
                Assert.Equal(1, p.MainInfo.GeneralBag.BagPlusTimes);
                Assert.Equal(60, p.MainInfo.Gold);
            }
        }
    }

    /// <summary>Parameter 82: a point costs 1 Awakening Stone (item 12), the reshuffle 100 gold.</summary>
    [Fact]
    public void AwakeningAGeneralSpendsStonesAndTheReshuffleGivesThePointsBackForGold()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => { WithGenerals(24)(pl); pl.MainInfo.ItemS.Quant[12] = 2; pl.MainInfo.Gold = 150; }))
        {
            OpenGenerals(game, "UI_General", "Label_BagCount \"1/10\"");
            game.Send("tap GeneralContent_000/Btn_General");
            game.ShowUntil("Label_GeneralInfo_Name \"Arthur\"");
            game.Send("tap Btn_GeneralInfo_Awoken");
            game.ShowUntil("Label_Collocation \"已分配：0/30\"", "Label_CostItem \": 2\"");
            game.Send("tap Btn_Hp\ntap Btn_UD");
            game.ShowUntil("Label_HpCollocation \"目前配點:1\"", "Label_UDCollocation \"目前配點:1\"", "Label_CostItem \": 0\"");
            // No stone left: the panel refuses a third point.
            game.Send("tap Btn_BD\ntap Btn_KakuseiOK");
            game.ShowUntil("Label_Collocation \"已分配：2/30\"", "Label_BDCollocation \"目前配點:0\"");
            lock (GameServers.World)
            {
                RDBGeneralSpace g = p.MainInfo.GeneralBag.GeneralS[1];
                Assert.Equal(new[] { 1, 1, 0 }, new int[] { g.HpPlus, g.HumanPlus, g.BuildingPlus });
                Assert.Equal(0, p.MainInfo.ItemS.Quant[12]);
            }
            // Once the awakening's animation has run, the bag holds the general once.
            game.Send("wait 5");
            Assert.DoesNotContain("Label_BagCount \"2/10\"", game.ShowUntil("Label_BagCount \"1/10\""));
            game.Send("tap Btn_Shuffle");
            game.ShowUntil("Label_Collocation \"已分配：0/30\"", "Label_CostItem \"點數 : 2\"");
            lock (GameServers.World)
            {
                Assert.Equal(0, p.MainInfo.GeneralBag.GeneralS[1].TotalPlus);
                Assert.Equal(2, p.MainInfo.GeneralBag.GeneralS[1].ResetPlusVal);
                Assert.Equal(50, p.MainInfo.Gold);
            }
        }
    }
}

/// <summary>The army's jobs at the prices of the world's running events, which every player sees: run alone.</summary>
[Collection("Player")]
public class ArmyEventTests
{
    /// <summary>Event slot <paramref name="id"/> (10 the finish at once's gems, 6 the upgrade's stone, 5 its time) runs at <paramref name="factor"/> from now, or none with 0.</summary>
    static void RunEvent(int id, double factor)
    {
        lock (GameServers.World)
        {
            ref rDb_EventControl_Info slot = ref GameServers.World.Event_Info[id];
            DateTime[] start = slot.StartTime, end = slot.EndTime;
            start[0] = factor > 0 ? DateTime.Now.AddMinutes(-1) : LanmeLor.Memory.EngineTools.DelphiToCSharpTime(0);
            end[0] = factor > 0 ? DateTime.Now.AddHours(1) : LanmeLor.Memory.EngineTools.DelphiToCSharpTime(0);
            slot.StartTime = start;
            slot.EndTime = end;
            slot.CountryID[0] = 255;
            slot.Discount[0] = factor;
            slot.IsChecked = true;
        }
    }

    [Fact]
    public void LevellingRecruitsAndFinishingAtOnceRaisesTheirLevel()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => { ArmyTests.PastTutorial(pl); ArmyTests.SetDragonLv(pl, 3); pl.MainInfo.Food = pl.MainInfo.Stone = 4000; }))
        {
            game.Send("tap ListItem_002");
            game.ShowUntil("UI_Troop", "UpgradeButton [button]");
            game.Send("tap UpgradeButton");
            game.ShowUntil("RequirementStoneNumber \"800\"");
            game.Send("tap UnitButton");
            // lvinfo.dat's level 2: 800 food, 800 stone, 10 minutes.
            game.ShowUntil("FoodNumber \"3200\"", "StoneNumber \"3200\"", "ImmediateUpgradeButtonRubyNumber \"10\"");
            lock (GameServers.World)
                Assert.Equal(5, p.MainInfo.TroopS.LvUpInfo[0].ID);
            game.Send("tap ImmediateUpgradeButton");
            game.ShowUntil("RubyNumber \"90\"", "等級：2 → [00569D]3[-]");
            lock (GameServers.World)
            {
                Assert.Equal(2, p.MainInfo.Tech_Tree.TroopSLv[5]);
                Assert.Equal(0, p.MainInfo.TroopS.LvUpInfo[0].ID);
                Assert.Equal(90, p.MainInfo.Gold);
            }
            // Level 3 (1800 food and stone, 15 minutes: 15 gems) while event 10 runs at 0.8: 12 gems, shown and taken.
            try
            {
                RunEvent(10, 0.8);
                game.Send("tap UnitButton");
                game.ShowUntil("FoodNumber \"1400\"", "ImmediateUpgradeButtonRubyNumber \"12\"");
                game.Send("tap ImmediateUpgradeButton");
                game.ShowUntil("RubyNumber \"78\"", "等級：3 → [00569D]4[-]");
                lock (GameServers.World)
                {
                    Assert.Equal(3, p.MainInfo.Tech_Tree.TroopSLv[5]);
                    Assert.Equal(78, p.MainInfo.Gold);
                }
            }
            finally
            {
                RunEvent(10, 0);
            }
        }
    }

    /// <summary>
    /// While events 6 (the upgrade's stone) and 5 (its time) run at 0.8 and 0.5, the gold mine's next level
    /// (1200 stone, 20 minutes) shows 960 stone and 10 minutes, and the server takes those: with 1000 stone it runs;
    /// the stone missing for the castle's is priced in gems on the event's price too.
    /// </summary>
    [Fact]
    public void AnUpgradeWhileTheStoneAndTimeEventsRunTakesTheirPrices()
    {
        World.Player p;
        GameServers.Start();
        try
        {
            RunEvent(6, 0.8);
            RunEvent(5, 0.5);
            using (PlayerSession game = PlayerSession.Returning(out p, pl => CityTests.PastTheTutorial(pl, 3000, 1000)))
            {
                CityTests.UpgradeTheMine(game, "960", "時間:10分");
                game.ShowUntil("Lbl_Open_Stone \"40\"");
                lock (GameServers.World)
                {
                    RNet_MainInfo m = p.MainInfo;
                    int slot = m.Map.Find_BuildLvUpInfoS(m.Map.BuildS[3].Serial);
                    Assert.True(slot >= 0);
                    Assert.Equal(40, m.Stone);
                    Assert.InRange((m.Map.LvUpInfoS[slot].EndTime - DateTime.Now).TotalSeconds, 590, 600);
                }
                // The castle's next level (6000 stone, 4800 at the event's price): the 4760 missing are bought with the gems the box asks.
                game.Send("tap Ground 10 10");
                game.ShowUntil("UI_Hint", "Sprite_BG_Delegate [button]");
                game.Send("tap Btn_L");
                game.ShowUntil("UI_LvupDetail", "Lbl_Stone \"4800\"");
                game.Send("tap Btn_OK");
                string box = game.ShowUntil("UI_MessageBox", "Btn_Boost_Num \"");
                int price = int.Parse(System.Text.RegularExpressions.Regex.Match(box, "Btn_Boost_Num \"(\\d+)\"").Groups[1].Value);
                game.Send("tap Btn_Boost");
                game.ShowUntil("Lbl_Open_Stone \"0\"");
                lock (GameServers.World)
                {
                    Assert.True(p.MainInfo.Map.Find_BuildLvUpInfoS(p.MainInfo.Map.BuildS[0].Serial) >= 0);
                    Assert.Equal(100 - price, p.MainInfo.Gold);
                }
                Assert.DoesNotContain("Exception", game.Log);
            }
        }
        finally
        {
            RunEvent(6, 0);
            RunEvent(5, 0);
        }
    }
}
