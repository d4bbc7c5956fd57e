using System;
using Xunit;

/// <summary>Timed events and hero coins.</summary>
[Collection("Player")]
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
}
