using Xunit;

/// <summary>The store, payment and daily gift, played from the main city of a returning player.</summary>
public class StoreTests
{
    /// <summary>A returning player whose tutorial is finished (flag 153, as BeginerManage.IsFinishBeginer reads it).</summary>
    static PlayerSession Returning(out World.Player player, int gems)
    {
        return PlayerSession.Returning(out player, p =>
        {
            p.MainInfo.Gold = gems;
            p.MainInfo.FlagS.SetFlag_Infinity(153, true);
        });
    }

    /// <summary>A returning player holding one Bronze Blade (item 701, gained: flag 1100) and some Blade Fragments (201).</summary>
    static PlayerSession WithABlade(out World.Player player, byte fragments)
    {
        return PlayerSession.Returning(out player, p =>
        {
            p.MainInfo.FlagS.SetFlag_Infinity(153, true);
            p.MainInfo.Equipment.ItemAy[0].Quant = 1;
            p.MainInfo.FlagS.SetFlag_Infinity(1100, true);
            p.MainInfo.ItemS2.Quant[2] = fragments;
        });
    }

    /// <summary>
    /// A real-money purchase asks for a Facebook sign-in first (UI_OnlineStore, Research 0): the
    /// Facebook stand-in's one local user, prepared in World as a returning player with 100 gems,
    /// signed in to UI_Main.
    /// </summary>
    static PlayerSession SignedInWithFacebook(out World.Player player, System.Action<World.Player> prepare)
    {
        GameServers.Start();
        lock (GameServers.World)
        {
            player = GameServers.World.Login(new RNet_AccountLogin { Account = "100000000000001@fb" });
            for (int id = 1; id <= 50; id++)
                player.MainInfo.Beginer.SetPass(id);
            player.MainInfo.Gold = 100;
            player.MainInfo.FlagS.SetFlag_Infinity(153, true);
            prepare(player);
        }
        PlayerSession game = new PlayerSession();
        game.ShowUntil("Btn_LoginFB [button]");
        game.Send("tap Btn_LoginFB");
        game.ShowUntil("Btn_kakao_OK [button]");
        game.Send("tap Btn_kakao_OK");
        game.ShowUntil("UI_Main", "Lbl_Open_Money \"100\"");
        return game;
    }

    [Fact]
    public void GemsBuyTenPercentFoodAndAPeaceShieldAtTheTablesPrices()
    {
        World.Player player;
        using (PlayerSession game = Returning(out player, 200))
        {
            // The city's menu list hides its battle tabs, the general and magic counts with them.
            Assert.DoesNotContain("Label_Legend", game.ShowUntil("UI_MenuList", "Lbl_Open_Food"));
            game.Send("tap Sprite_Open_Money");
            // The row template stands in the list, whose children the store hides: no empty row shows.
            Assert.DoesNotContain(" Cell [button]", game.ShowUntil("UI_OnlineStore", "ItemName \"10% Food\"", "FoodNumber \"2000\"", "RubyNumber \"200\""));
            // Product 5's cell (UI_OnlineStore.SortedItem_Customize names it Product_003): 1 gem at castle level 1.
            game.Send("tap Product_003/Purchase");
            string screen = game.ShowUntil("Lbl_Message \"購買成功\"", "FoodNumber \"2500\"");
            Assert.Contains("Lbl_Open_Money \"199\"", screen);
            Assert.Contains("Lbl_Open_Food \"2500\"", screen);
            lock (GameServers.World)
            {
                Assert.Equal(199, player.MainInfo.Gold);
                Assert.Equal(2500, player.MainInfo.Food);
            }
            // The special tab's Peace Shield (product 11, cell Product_016): 100 gems, item 5's 8 hours, a 24-hour cooldown.
            System.DateTime shield;
            lock (GameServers.World)
                shield = player.MainInfo.ShieldTime;
            game.Send("tap Btn_Tab2");
            game.ShowUntil("ItemName \"Peace Shield\"");
            game.Send("tap Product_016/Purchase");
            game.ShowUntil("Lbl_ColdDown \"冷卻時間\"", "RubyNumber \"99\"");
            lock (GameServers.World)
            {
                Assert.Equal(99, player.MainInfo.Gold);
                Assert.Equal(shield.AddHours(8), player.MainInfo.ShieldTime, System.TimeSpan.FromSeconds(1));
            }
        }
    }

    [Fact]
    public void ASecondBuilderCostsTheTablesGemsAndTooFewGemsGetTheGamesMessage()
    {
        World.Player player;
        using (PlayerSession game = Returning(out player, 300))
        {
            // sale.dat product 21, 250 gems: the server keeps its flag 66.
            game.Send("tap Btn_BuyBuildS");
            game.ShowUntil("Lbl_Buy_Title \"建築升級工人\"", "Lbl_Money \"250\"");
            game.Send("tap Btn_Buy");
            game.ShowUntil("Lbl_Open_Money \"50\"");
            lock (GameServers.World)
            {
                Assert.Equal(50, player.MainInfo.Gold);
                Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(66));
            }
            // The third builder (product 22) costs 500: UI_Main refuses it before asking the server.
            game.Send("tap Btn_BuyBuildS");
            game.ShowUntil("Lbl_Money \"500\"");
            game.Send("tap Btn_Buy");
            game.ShowUntil("Lbl_Message \"鑽石不足\"");
            lock (GameServers.World)
            {
                Assert.Equal(50, player.MainInfo.Gold);
                Assert.False(player.MainInfo.FlagS.GetFlag_Infinity(67));
            }
        }
    }

    [Fact]
    public void TheDailyGiftIsClaimedOnceADay()
    {
        World.Player player;
        using (PlayerSession game = Returning(out player, 100))
        {
            game.ShowUntil("Lbl_DailyGift \"領取\"");
            game.Send("tap Btn_DailyGift");
            // gift.dat day 1: food and ore 10% of the castle's caps, the general Arthur (item 24).
            string screen = game.ShowUntil("Label_GachaGeneralName \"Arthur\"", "Lbl_Open_Food \"2500\"", "Lbl_Open_Stone \"2500\"");
            lock (GameServers.World)
            {
                Assert.Equal(24, player.MainInfo.GeneralBag.GeneralS[1].ID);
                Assert.Equal(1, player.GiftDays);
            }
            // Parameter 251 allows one gift a day: the button is gone and a second tap reaches nothing.
            game.Send("tap Btn_DailyGift");
            game.Send("wait 2");
            Assert.DoesNotContain("Lbl_DailyGift", game.ShowUntil("Lbl_Open_Food \"2500\""));
            lock (GameServers.World)
                Assert.Equal(1, player.GiftDays);
            // A later reward box (the 30-day track's first) shows its item's text after the general's box.
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox");
            game.Send("tap Tab3_Gift");
            game.ShowUntil("GiftIcon_1 ICON_004");
            game.Send("tap GiftIcon_1");
            game.ShowUntil("Lbl_Treasure \"Speed Scroll x2\"");
        }
    }

    [Fact]
    public void APurchaseIsUnpaidUntilTheTestPaysItThenTheServerCreditsTheVerifiedReceipt()
    {
        World.Player player;
        // The first top-up's gift not yet given (the monthly pass test uses the same account).
        using (PlayerSession game = SignedInWithFacebook(out player, p =>
        {
            p.MainInfo.FlagS.SetFlag_Infinity(410, false);
            p.MainInfo.ItemS.Quant[14] = 0;
        }))
        {
            string screen;
            // UI_Main's paid prize opens UI_PaidGift: drop 1512's third entry is the general Robin (item 17), his hint a general's.
            game.Send("tap Btn_PaidPrize");
            Assert.DoesNotContain("Btn_PaidGiftHint", game.ShowUntil("UI_PaidGift", "Label_PaidGift3_Name \"Robin\""));
            game.Send("tap Btn_PaidGift3");
            screen = game.ShowUntil("Btn_PaidGiftHint_1", "Lbl_GeneralHint_Skill_0 \"Troop HP +10%\"");
            Assert.DoesNotContain("Btn_PaidGiftHint_2", screen);
            game.Send("tap Btn_PaidGift_Buy");
            game.ShowUntil("ItemName \"50 Rubies\"", "PurchasePrice \"₩1,200\"");
            // Product 1 (50 rubies) is cell Product_006; the billing stand-in answers unpaid.
            game.Send("tap Product_006/Purchase");
            game.Send("wait 3");
            game.ShowUntil("RubyNumber \"100\"");
            lock (GameServers.World)
                Assert.Equal(100, player.MainInfo.Gold);

            GoogleIAB.PayNextPurchaseForTest(game.Persistent);
            game.Send("tap Product_006/Purchase");
            // The first top-up also brings UI_PaidGift's gift (drop 1512) and hides UI_Main's paid prize (flag 410).
            screen = game.ShowUntil("RubyNumber \"150\"", "Lbl_Open_Money \"150\"", "Lbl_Treasure \"Magic Bottle x2\"", "Label_GachaGeneralName \"Robin\"");
            Assert.DoesNotContain("PaidPrize", screen);
            lock (GameServers.World)
            {
                Assert.Equal(150, player.MainInfo.Gold);
                Assert.Contains(GameServers.World.PaidOrders, order => order.StartsWith("TEST.ORDER."));
                Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(410));
                Assert.Equal(2, player.MainInfo.ItemS.Quant[14]);
                Assert.Contains(player.MainInfo.GeneralBag.GeneralS, g => g.ID == 17);
            }
        }
    }

    [Fact]
    public void APaidMonthlyPassCreditsItsRubiesAndOpensThePassCellInTheMailbox()
    {
        World.Player player;
        // No pass yet; the first top-up's gift (UI_PaidGift, flag 410) is the payment test's.
        using (PlayerSession game = SignedInWithFacebook(out player, p =>
        {
            p.MainInfo.FlagS.SetFlag_Infinity(91, false);
            p.MainInfo.MonthlyPass_DueDate = System.DateTime.MinValue;
            p.MainInfo.FlagS.SetFlag_Infinity(410, true);
        }))
        {
            game.Send("tap Sprite_Open_Money");
            game.ShowUntil("ItemName \"50 Rubies\"");
            game.Send("tap Btn_Tab2");
            // sale.dat product 32 (kind 17), cell Product_005: 300 rubies and the pass.
            game.ShowUntil("ItemName \"Monthly Pass\"");
            GoogleIAB.PayNextPurchaseForTest(game.Persistent);
            game.Send("tap Product_005/Purchase");
            game.ShowUntil("RubyNumber \"400\"");
            lock (GameServers.World)
            {
                Assert.Equal(400, player.MainInfo.Gold);
                Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(91));
                Assert.Equal(System.DateTime.Now.AddDays(30), player.MainInfo.MonthlyPass_DueDate, System.TimeSpan.FromMinutes(1));
            }
            // The 000_003 push started the pass on the client: the mailbox shows its cell.
            game.Send("key escape");
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox");
            game.Send("tap Tab2_Message");
            game.ShowUntil("Mail000", "Btn_MPOK [button]", "Lbl_MP_Msg3 \"[513637]※ 活動 : 還剩 [ad0000]30[-] 天\"");
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    [Fact]
    public void TenFragmentsMakeABladeAndABladeWithAFragmentMergesIntoTheNextOne()
    {
        // item.dat 201 (fragment, Parm1 701), 701 and 702 (swords' equipment); merge.dat row 3: 701 + one 201 -> 702.
        World.Player player;
        using (PlayerSession game = WithABlade(out player, 22))
        {
            game.Send("tap ListItem_004");
            game.ShowUntil("Btn_PlayerInventory");
            game.Send("tap Btn_PlayerInventory");
            game.ShowUntil("UI_PlayerInventory");
            // The bag's item 14 is the magic bottles (PlayerData.MagicBottleNum's slot), with their text.
            game.Send("tap Item14/CellButton");
            // The equipment page's row template stays in its hidden list.
            Assert.DoesNotContain("CellBtnEquip", game.ShowUntil("Description \"Pays for the dragon's and the guild's skills in battle.\""));
            // The fragments' tab: parameter 233's ten fragments make one Bronze Blade (020_003), twice in the tab.
            game.Send("tap Btn_Tab4");
            foreach (string left in new[] { "12", "2" })
            {
                game.ShowUntil("Lbl_EquipNum \"" + (int.Parse(left) + 10) + "\"");
                game.Send("tap Equip201/Btn_Equip");
                game.Send("tap Btn_Compose");
                game.ShowUntil("成為 [FF0000]Bronze Blade");
                game.Send("tap Btn_OK");
                game.ShowUntil("MergeGainSprite ICON_701");
                game.Send("tap MergeGainItemBlackBG");
                game.ShowUntil("Lbl_EquipNum \"" + left + "\"");
            }
            lock (GameServers.World)
            {
                Assert.Equal(2, player.MainInfo.ItemS2.Quant[2]);
                Assert.Equal(3, player.MainInfo.Equipment.ItemAy[0].Quant);
            }
            // The materials' tab: a blade and a fragment merge into a Steel Blade (020_002).
            game.Send("tap Btn_Tab3");
            game.ShowUntil("Equip701");
            game.Send("tap Equip701/Btn_Equip");
            game.Send("tap Btn_Merge");
            // merge.dat row 3's cost: 500 ore (item 20002).
            // The fragment list's row template stays in the hidden list.
            Assert.DoesNotContain(" Cell [button]", game.ShowUntil("Lbl_RI_Name \"[0033CC]Steel Blade\"", "Lbl_MI6_Number \"2/1\"", "Lbl_DoBtnDesr \"500\""));
            // The fragment picker waits for the fragment slot's tap, its title and back button with it.
            Assert.DoesNotContain("Btn_DebrisBack", game.ShowUntil("Lbl_DoBtnDesr \"500\""));
            game.Send("tap Btn_DO");
            game.ShowUntil("消耗 [FF0000]500 金礦[-] 和一些物品來合成 [FF0000]Steel Blade");
            game.Send("tap Btn_OK");
            game.ShowUntil("MergeGainSprite ICON_702", "Lbl_Open_Stone \"1500\"");
            lock (GameServers.World)
            {
                Assert.Equal(1, player.MainInfo.ItemS2.Quant[2]);
                Assert.Equal(2, player.MainInfo.Equipment.ItemAy[0].Quant);
                Assert.Equal(1, player.MainInfo.Equipment.ItemAy[1].Quant);
                Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(1101));
                Assert.Equal(1500, player.MainInfo.Stone);
            }
            // A fragment short of ten: the game's own message, nothing asked of the server.
            game.Send("tap MergeGainItemBlackBG");
            game.Send("tap Btn_Tab4");
            game.ShowUntil("Lbl_EquipNum \"1\"");
            game.Send("tap Equip201/Btn_Equip");
            game.Send("tap Btn_Compose");
            game.ShowUntil("Lbl_Message \"碎片不足.\"");
            lock (GameServers.World)
                Assert.Equal(1, player.MainInfo.ItemS2.Quant[2]);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    [Fact]
    public void FiveFragmentsSummonABronzeBladeInTheInventorysSummonTab()
    {
        // merge.dat row 4 (aType 1): five Blade Fragments (201) summon a Bronze Blade (701), 020_002 work type 1.
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            p.MainInfo.FlagS.SetFlag_Infinity(153, true);
            p.MainInfo.ItemS2.Quant[2] = 5;
        }))
        {
            game.Send("tap ListItem_004");
            game.ShowUntil("Btn_PlayerInventory");
            game.Send("tap Btn_PlayerInventory");
            game.ShowUntil("UI_PlayerInventory");
            game.Send("tap Btn_Tab5");
            game.ShowUntil("Summon701", "Lbl_SBI_Name \"Bronze Blade\"", "Lbl_SMI1_Num \"5/5\"");
            game.Send("tap Btn_SendSummon");
            game.ShowUntil("招募 [FF0000]Bronze Blade");
            game.Send("tap Btn_OK");
            // Light 97 ends in the inventory: the blade gained, the fragments taken.
            game.ShowUntil("UI_PlayerInventory", "MergeGainSprite ICON_701", "Lbl_SMI1_Num \"0/5\"");
            game.Send("tap MergeGainItemBlackBG");
            game.Send("tap Btn_Tab3");
            game.ShowUntil("Equip701", "Lbl_EquipNum \"1\"");
            lock (GameServers.World)
            {
                Assert.Equal(0, player.MainInfo.ItemS2.Quant[2]);
                Assert.Equal(1, player.MainInfo.Equipment.ItemAy[0].Quant);
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    [Fact]
    public void TheMailboxGiftTabsFirstLoginChestIsClaimedOnce()
    {
        World.Player player;
        using (PlayerSession game = Returning(out player, 100))
        {
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox");
            game.Send("tap Tab3_Gift");
            // gift.dat day 1: 10% of the castle's food and ore caps and the general Arthur (item 24).
            game.ShowUntil("GiftDayNumber \"1\"", "GetLabel \"領取\"");
            game.Send("tap Mail0/GiftContent/Get");
            // The mailbox's own counts (day 5's GiftFoodNumber "2500" showed before the claim).
            string screen = game.ShowUntil(" FoodNumber \"2500\"", " StoneNumber \"2500\"");
            Assert.DoesNotContain("GetLabel \"領取\"", screen);
            lock (GameServers.World)
            {
                Assert.Equal(24, player.MainInfo.GeneralBag.GeneralS[1].ID);
                Assert.Equal(2500, player.MainInfo.Food);
                Assert.Equal(2500, player.MainInfo.Stone);
                Assert.Equal(1, player.MainInfo.OnlineReward.Mark);
            }
            // The handler logs a warning where the server's totals aren't the client's own.
            Assert.Contains("[Info][RcvMsg_004_003]", game.Log);
            Assert.DoesNotContain("[Warning][RcvMsg_004_003]", game.Log);
        }
    }

    [Fact]
    public void TheGiftTabsThirtyDayTrackGivesItsFirstRewardOnce()
    {
        World.Player player;
        using (PlayerSession game = Returning(out player, 100))
        {
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox");
            game.Send("tap Tab3_Gift");
            // The world counted today's login (flag 10047); parameter 238's first milestone is day 1, drop 1601.
            game.ShowUntil("RibbonLabel_1 \"1 日\"", "DayTimesLabel \"1 [FF8A00]/30日[-]\"", "GiftIcon_1 ICON_004");
            game.Send("tap GiftIcon_1");
            game.ShowUntil("Lbl_Treasure \"Speed Scroll x2\"");
            lock (GameServers.World)
            {
                Assert.Equal(1, GameServers.World.Progress(player, 10048));
                Assert.Equal(2, player.MainInfo.ItemS.Quant[9]);
            }
            // Claimed: a second tap only shows the reward, nothing is asked of the server.
            game.Send("tap GiftIcon_1");
            game.Send("wait 2");
            game.ShowUntil("UI_MailBox");
            lock (GameServers.World)
            {
                Assert.Equal(1, GameServers.World.Progress(player, 10048));
                Assert.Equal(2, player.MainInfo.ItemS.Quant[9]);
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    [Fact]
    public void ASubscriberClaimsTheMonthlyPasssRewardOnceADay()
    {
        // A subscriber as the world keeps one: the pass's flag 91 and its due date ten days on; a message below the pass.
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            p.MainInfo.FlagS.SetFlag_Infinity(153, true);
            p.MainInfo.FlagS.SetFlag_Infinity(91, true);
            p.MainInfo.MonthlyPass_DueDate = System.DateTime.Now.AddDays(10);
            GameServers.World.SendMail(p, "Player9 raided your city");
        }))
        {
            game.Send("tap Btn_Mail");
            game.ShowUntil("UI_MailBox");
            game.Send("tap Tab2_Message");
            // Parameter 220: 1000 food (item 20001) and 1000 ore (item 20002) a day.
            game.ShowUntil("Mail000", "Btn_MPOK [button]", "Lbl_MP_Item1Msg \"[052d7a]x1000[-]\"", "Lbl_MP_Item2Msg \"[052d7a]x1000[-]\"");
            game.Send("tap Btn_MPOK");
            // The pass's button is gone, and the message's row never had one.
            string screen = game.ShowUntil("Lbl_Done \"已領取\"", "FoodNumber \"3000\"", "StoneNumber \"3000\"", "MessageLabel \"Player9 raided your city\"");
            Assert.DoesNotContain("Btn_MPOK", screen);
            lock (GameServers.World)
            {
                Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(532));
                Assert.Equal(3000, player.MainInfo.Food);
                Assert.Equal(3000, player.MainInfo.Stone);
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    [Fact]
    public void TheGachasFreeDrawGivesOneFromItsPoolAndTenDrawsWithoutGemsGetTheGamesMessage()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p => { p.MainInfo.Gold = 0; p.MainInfo.FlagS.SetFlag_Infinity(153, true); p.MainInfo.ItemS.Quant[16] = 1; }))
        {
            game.Send("tap Sprite_Open_Money");
            // The gacha's page shows on its own tab only; the detail windows wait for a gacha item's tap.
            string store = game.ShowUntil("UI_OnlineStore", "Btn_Tab5 [button]");
            Assert.DoesNotContain("Lbl_ONE", store);
            Assert.DoesNotContain("GeneralDetail_Back_Btn", store);
            game.Send("tap Btn_Tab5");
            // Each prize shows its name, the Magic Bottle (item 14, no kind the store names) too.
            Assert.Contains("Contents03_Lbl_Name \"Magic Bottle\"", game.ShowUntil("Lbl_ONE \"免費\"", "Contents01_Lbl_Name \"Robin\""));
            // Its prize list (drop.dat row 1701's pool): a general's prize opens the general's detail window.
            game.Send("tap Contents01");
            game.ShowUntil("GeneralDetail_Lbl_Window_Title \"Robin");
            // drop.dat row 1701: Robin or Merlin (general cards) or a Magic Bottle; the next free draw a day later.
            game.Send("tap ONE");
            game.ShowUntil("TScale_TreasureObj", "後免費");
            lock (GameServers.World)
            {
                int generals = System.Array.FindAll(player.MainInfo.GeneralBag.GeneralS, g => g.HasGeneral).Length;
                Assert.Equal(1, generals + player.MainInfo.ItemS.Quant[14]);
                Assert.True(player.MainInfo.FreeDrawTime > System.DateTime.Now.AddHours(23));
            }
            // The summon feather (item 16) pays the next draw, its icon on the button; then parameter 246's gems do.
            game.Send("tap Btn_TweenControl");
            game.ShowUntil("Sprite_A ICON_017");
            game.Send("tap ONE");
            game.ShowUntil("Sprite_A ICON_016");
            lock (GameServers.World)
                Assert.Equal(0, player.MainInfo.ItemS.Quant[16]);
            // Ten draws cost parameter 246's N2 gems: with none, UI_OnlineStore refuses before asking the server.
            game.Send("tap Btn_TweenControl");
            game.Send("tap TEN");
            game.ShowUntil("Lbl_Message \"鑽石不足\"");
            Assert.DoesNotContain("Exception", game.Log);
        }
    }

    [Fact]
    public void ABladeIsWornByTheFirstSwordsmenAndTheWorldKeepsItsWearer()
    {
        World.Player player;
        using (PlayerSession game = WithABlade(out player, 0))
        {
            game.Send("tap ListItem_002");
            game.ShowUntil("UnitCell_000");
            game.Send("tap UnitCell_000/UnitButton_Equip1");
            // The item and no-item row templates stay in the list, hidden: only the blade's and the no-item rows show.
            Assert.DoesNotContain("Cell_NoItem", game.ShowUntil("Lbl_ItemName \"Bronze Blade\"", "Lbl_CellBtnName \"裝上\""));
            game.Send("tap 0 : Equipment_701/Btn_Cell");
            game.ShowUntil("Lbl_CellBtnName \"卸下\"");
            // UI_Troop sends the changes (020_001) when it closes.
            game.Send("key escape");
            game.Send("wait 1");
            game.Send("key escape");
            byte wearer = 0;
            for (int i = 0; i < 20 && wearer == 0; i++)
            {
                System.Threading.Thread.Sleep(1000);
                lock (GameServers.World)
                    wearer = player.MainInfo.Equipment.ItemAy[0].WhoEquip;
            }
            // The troop list's first cell: troop 2, the lowest of base.dat's troops for a new player.
            Assert.Equal(2, wearer);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }
}
