using System.IO;
using Xunit;

/// <summary>The start of the game: the patch download, then the login to the main city.</summary>
[Collection("Player")]
public class BootTests
{
    [Fact]
    public void BootDownloadsThePatchAndShowsTheLoginButtons()
    {
        using (PlayerSession game = new PlayerSession())
        {
            game.ShowUntil("UI_FTP", "Btn_LoginFast [button]");
            string data = Path.Combine(game.Persistent, "Android", "Assetbundle", "Data");
            Assert.True(File.Exists(Path.Combine(data, "base.dat")));
            Assert.True(File.Exists(Path.Combine(game.Persistent, "Android", "update2.dat")));
        }
    }

    [Fact]
    public void GuestLoginReachesTheMainCityWithTheServersPlayer()
    {
        using (PlayerSession game = new PlayerSession())
        {
            game.ShowUntil("Btn_LoginFast [button]");
            game.Send("tap Btn_LoginFast");
            game.ShowUntil("Btn_kakao_OK [button]");
            game.Send("tap Btn_kakao_OK");
            string screen = game.ShowUntil("UI_Main", "Lbl_Open_Food");

            World.Player player = null;
            for (int id = 1; GameServers.World.FindByID(id) != null; id++)
                player = GameServers.World.FindByID(id);
            Assert.Contains("Lbl_Open_Food \"" + player.MainInfo.Food + "\"", screen);
            Assert.Contains("Lbl_Open_Stone \"" + player.MainInfo.Stone + "\"", screen);
            Assert.Contains("Lbl_Open_Money \"" + player.MainInfo.Gold + "\"", screen);
        }
    }
}
