using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>What the game keeps for the player beside the server: its log file and its local notifications.</summary>
[Collection("Player")]
public class TasksTests
{
    [Fact]
    public void TheLogFileDecodesToTheGamesOwnLines()
    {
        string folder;
        using (PlayerSession game = new PlayerSession())
        {
            game.ShowUntil("Btn_LoginFast [button]");
            folder = game.Persistent;
        }
        // The key Main gives LogManage.Init.
        LogManage.SetEncodeKey("qwertyuiop");
        string output = Path.Combine(folder, "net.txt");
        LogManage.Decode_Log(Path.Combine(folder, "net.log"), output);
        Assert.Contains(File.ReadAllLines(output), line => line.EndsWith("[Log] [Main]GameStatus:DownloadFinish"));
    }

    [Fact]
    public void QuittingSchedulesANoticeForTheBuildingUnderUpgrade()
    {
        World.Player player;
        string log;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            // The farm (third building) finishes its upgrade in an hour.
            RDBBuild_LvUp lvup = p.MainInfo.Map.LvUpInfoS[0];
            lvup.Index = 2;
            lvup.Serial = p.MainInfo.Map.BuildS[2].Serial;
            lvup.EndTime = DateTime.Now.AddHours(1);
        }))
        {
            game.Send("quit");
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end && !game.Log.Contains("scheduleNotification"); )
                System.Threading.Thread.Sleep(500);
            log = game.Log;
        }
        Match notice = Regex.Match(log, @"scheduleNotification: \d+ in (\d+) s: 您的建築已經完成升級！");
        Assert.True(notice.Success, log);
        Assert.InRange(int.Parse(notice.Groups[1].Value), 3500, 3600);
    }
}
