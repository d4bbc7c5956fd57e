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
            game.ShowUntil("UI_HeroCoin", "UI_Select [button]");
            // A short turn of the coin wheel stops on the hero in its window: with thirty copper
            // coins the screen asks for the summon, then sets the hero to guard the city.
            game.Send("drag UI_Select 10 10");
            game.ShowUntil("Lbl_Hero_Name \"Silver Dragon\"", "Lbl_Ribbon \"裝備中\"");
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

    [Fact]
    public void TheEventShopSellsForEventPoints()
    {
        World.Player player;
        using (PlayerSession game = OpenEventShop(out player, 25))
        {
            // trojanshop.dat's row 1: a Food Crate for 20 points.
            game.Send("tap ListItem_003/Btn_Get");
            game.ShowUntil("Lbl_Message \"兌換成功\"", "Label_coin \"X5\"");
        }
        lock (GameServers.World)
        {
            Assert.Equal(5, player.MainInfo.Trojan.Item.Coin);
            Assert.Equal(2001, player.MainInfo.Food);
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
            game.ShowUntil("UI_EventMenu", "Label_T_Apple \"3/10\"", "Sprite_T_Info_Icon");
            // Seven apples for (10 - 3) * 50 / 10 gold (parameter 89).
            game.Send("tap Btn_T_AddApple");
            game.ShowUntil("Lbl_Message \"是否回滿金蘋果\"", "Btn_Boost_Num \"35\"");
            game.Send("tap Btn_Boost");
            game.ShowUntil("Label_T_Apple \"10/10\"");
        }
        lock (GameServers.World)
            Assert.Equal(65, player.MainInfo.Gold);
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
