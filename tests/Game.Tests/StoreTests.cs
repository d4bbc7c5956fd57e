using Xunit;

/// <summary>The store, payment and daily gift, played from the main city of a returning player.</summary>
[Collection("Player")]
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

    [Fact]
    public void GemsBuyTenPercentFoodAndAPeaceShieldAtTheTablesPrices()
    {
        World.Player player;
        using (PlayerSession game = Returning(out player, 200))
        {
            game.Send("tap Sprite_Open_Money");
            game.ShowUntil("UI_OnlineStore", "ItemName \"10% Food\"", "FoodNumber \"2000\"", "RubyNumber \"200\"");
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
            // gift.dat day 1: food and ore 10% of the castle's caps, one Food Crate.
            string screen = game.ShowUntil("Lbl_Treasure \"Food Crate x1\"", "Lbl_Open_Food \"2500\"", "Lbl_Open_Stone \"2500\"");
            lock (GameServers.World)
            {
                Assert.Equal(1, player.MainInfo.ItemS.Quant[1]);
                Assert.Equal(1, player.GiftDays);
            }
            // Parameter 251 allows one gift a day: the button is gone and a second tap reaches nothing.
            game.Send("tap Btn_DailyGift");
            game.Send("wait 2");
            game.ShowUntil("Lbl_Open_Food \"2500\"");
            lock (GameServers.World)
                Assert.Equal(1, player.GiftDays);
        }
    }

    [Fact]
    public void APurchaseIsUnpaidUntilTheTestPaysItThenTheServerCreditsTheVerifiedReceipt()
    {
        // A real-money purchase asks for a Facebook sign-in first (UI_OnlineStore, Research 0): the
        // Facebook stand-in's one local user, prepared in World as a returning player.
        World.Player player;
        GameServers.Start();
        lock (GameServers.World)
        {
            player = GameServers.World.Login(new RNet_AccountLogin { Account = "100000000000001@fb" });
            for (int id = 1; id <= 50; id++)
                player.MainInfo.Beginer.SetPass(id);
            player.MainInfo.Gold = 100;
            player.MainInfo.FlagS.SetFlag_Infinity(153, true);
        }
        using (PlayerSession game = new PlayerSession())
        {
            game.ShowUntil("Btn_LoginFB [button]");
            game.Send("tap Btn_LoginFB");
            game.ShowUntil("Btn_kakao_OK [button]");
            game.Send("tap Btn_kakao_OK");
            game.ShowUntil("UI_Main", "Lbl_Open_Money \"100\"");
            game.Send("tap Sprite_Open_Money");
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
            string screen = game.ShowUntil("RubyNumber \"150\"", "Lbl_Open_Money \"150\"", "Lbl_Treasure \"Magic Bottle x2\"");
            Assert.DoesNotContain("Btn_PaidPrize", screen);
            lock (GameServers.World)
            {
                Assert.Equal(150, player.MainInfo.Gold);
                Assert.Contains("TEST.ORDER.1", GameServers.World.PaidOrders);
                Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(410));
                Assert.Equal(2, player.MainInfo.ItemS.Quant[6]);
            }
        }
    }
}
