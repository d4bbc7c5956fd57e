/*
 * Tests the game's start-up against the local game servers: the patch download into the persistent
 * folder, its record of downloaded files (update2.dat), and the guest and returning logins. Most
 * tests drive a PlayerSession by sending taps and waiting on screen text with ShowUntil. Once the
 * session is disposed, they check files on disk and the server's player, found by the id read back
 * from SystemFile.xml. The downloader test instead calls HttpDownload's steps directly, in the
 * order DownloadUpdate3, LoadLocalUpdate2, CompareListDownload, DownloadAddList.
 */
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using LanmeLor.Download;
using Xunit;

/// <summary>The start of the game: the patch download, then the login to the main city.</summary>
[Collection("Player")]
public class BootTests
{
    /// <summary>The player id the game saved with its account (other tests' players come and go meanwhile).</summary>
    static int SavedPlayerID(string folder)
    {
        // Element returns null when PlayerID is missing, so .Value throws then; int.Parse throws
        // if the text is not an integer.
        return int.Parse(System.Xml.Linq.XDocument.Load(Path.Combine(folder, "SystemFile.xml")).Root.Element("PlayerID").Value);
    }

    /// <summary>
    /// Returns the main city's screen once its food label shows, so callers can read the resources
    /// from it.
    /// </summary>
    static string LoginAsGuest(PlayerSession game)
    {
        game.ShowUntil("Btn_LoginFast [button]");
        game.Send("tap Btn_LoginFast");
        game.ShowUntil("Btn_kakao_OK [button]");
        game.Send("tap Btn_kakao_OK");
        return game.ShowUntil("UI_Main", "Lbl_Open_Food");
    }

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
    public void ADownloaderWithNoCoroutineRunnerFetchesThePatchItself()
    {
        GameServers.Start();
        string folder = Directory.CreateTempSubdirectory("patch-").FullName + "/";
        // The progress callback discards its text; the patch address comes from the local server's
        // base address.
        HttpDownload patch = new HttpDownload(DownloadManage.GetFtpUrl("http://127.0.0.1:6061/"), folder, text => { });
        bool end = false;
        patch.OnGetDownloadListEnd += (sender, e) => end = true;
        // DownloadManage.Update's steps, each iterator run to its end here, as no OnCoroutine is subscribed.
        for (IEnumerator run = patch.DownloadUpdate3(); run.MoveNext(); ) System.Threading.Thread.Sleep(1);
        patch.LoadLocalUpdate2();
        patch.CompareListDownload();
        for (IEnumerator run = patch.DownloadAddList(); run.MoveNext(); ) System.Threading.Thread.Sleep(1);
        // The flag is set only if OnGetDownloadListEnd fired during the steps above.
        Assert.True(end);
        Assert.True(File.Exists(Path.Combine(folder, "Assetbundle", "Data", "base.dat")));
    }

    [Fact]
    public void BootWithARecordNamingAFileTwiceDownloadsItAgainAndRecordsItOnce()
    {
        string folder = Directory.CreateTempSubdirectory("game-").FullName;
        string record = Path.Combine(folder, "Android", "update2.dat");
        Directory.CreateDirectory(Path.GetDirectoryName(record));
        // The record of downloaded files (update2.dat) names base.dat twice, with an md5 the patch no longer has.
        File.WriteAllText(record, "AVWSEN\nAssetbundle/Data/base.dat     0     0\nAssetbundle/Data/base.dat     0     0\n");
        using (PlayerSession game = new PlayerSession(folder))
        {
            game.ShowUntil("UI_FTP", "Btn_LoginFast [button]");
        }
        Assert.True(File.Exists(Path.Combine(folder, "Android", "Assetbundle", "Data", "base.dat")));
        // Exactly one line may start with the path followed by a space, so the duplicate entry was
        // not written back.
        Assert.Single(File.ReadAllLines(record), l => l.StartsWith("Assetbundle/Data/base.dat "));
    }

    [Fact]
    public void GuestLoginReachesTheMainCityWithTheServersPlayer()
    {
        string screen, folder;
        using (PlayerSession game = new PlayerSession())
        {
            screen = LoginAsGuest(game);
            folder = game.Persistent;
        }
        // The session is disposed first, and the id is read from the file it left on disk.
        World.Player player = GameServers.World.FindByID(SavedPlayerID(folder));
        Assert.Contains("Lbl_Open_Food \"" + player.MainInfo.Food + "\"", screen);
        Assert.Contains("Lbl_Open_Stone \"" + player.MainInfo.Stone + "\"", screen);
        Assert.Contains("Lbl_Open_Money \"" + player.MainInfo.Gold + "\"", screen);
    }

    [Fact]
    public void ASecondStartDownloadsNothingAndLogsTheSavedAccountInAsTheSamePlayer()
    {
        string folder;
        using (PlayerSession game = new PlayerSession())
        {
            LoginAsGuest(game);
            folder = game.Persistent;
        }
        int id = SavedPlayerID(folder);
        string table = Path.Combine(folder, "Android", "Assetbundle", "Data", "base.dat");
        // base.dat's write time before the second start; an equal time afterwards means nothing
        // was downloaded.
        System.DateTime downloaded = File.GetLastWriteTimeUtc(table);
        using (PlayerSession game = new PlayerSession(folder))
        {
            // A returning start shows the saved id on its invitation label and offers Btn_LoginGen
            // instead of the guest button.
            game.ShowUntil("Lbl_InvitationCode \"ID : " + id + "\"", "Btn_LoginGen [button]");
            game.Send("tap Btn_LoginGen");
            game.ShowUntil("UI_Main", "Lbl_Open_Food");
        }
        Assert.Equal(id, SavedPlayerID(folder));
        Assert.Equal(downloaded, File.GetLastWriteTimeUtc(table));
    }

    [Fact]
    public void TheTutorialsNamingStepNamesThePlayerOnTheServer()
    {
        string name, folder;
        using (PlayerSession game = new PlayerSession())
        {
            LoginAsGuest(game);
            folder = game.Persistent;
            game.ShowUntil("UI_Beginer", "Sprite_BG_1 [button]");
            game.Send("tap Sprite_BG_1");
            // The tutorial's replay battle hides the play-again buttons: no "O.K" nor "重新播放" caption.
            Assert.DoesNotContain("Lbl_Back_Text", game.ShowUntil("Btn_EndBattle [button]"));
            Assert.DoesNotContain("Lbl_PlayAgain_Text", game.ShowUntil("Btn_EndBattle [button]"));
            game.Send("tap Btn_EndBattle");
            // The group captures the name the input holds (the text between its quotes), which is
            // submitted unchanged.
            Match input = Regex.Match(game.ShowUntil("Input_Name [button] input \""), "Input_Name \\[button\\] input \"([^\"]+)\"");
            name = input.Groups[1].Value;
            game.Send("tap Btn_Submit");
            game.ShowUntil("UI_Main", "Lbl_Name \"" + name + "\"");
        }
        // The server's stored name may carry trailing NUL characters, so they are trimmed before
        // comparing.
        Assert.Equal(name, GameServers.World.FindByID(SavedPlayerID(folder)).Info.GameName.TrimEnd((char)0));
    }
}
