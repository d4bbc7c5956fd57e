using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Achievements and tasks, and what the game keeps beside the server: its log file and its local notifications.</summary>
public class TasksTests
{
    [Fact]
    public void AnAchievementReachedIsClaimedAndItsRewardKept()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p => p.MainInfo.Lv = 5))
        {
            game.Send("tap ListItem_004");
            game.ShowUntil("Btn_Achievement [button]");
            game.Send("tap Btn_Achievement");
            game.ShowUntil("UI_Achievement", "Btn_Get [button]", "Lbl_Description \"Reach player level 5.\"");
            game.Send("tap Btn_Get");
            game.ShowUntil("Lbl_RubyNumber \"110\"", "Lbl_ProcessStr \"5 / 10\"");
        }
        lock (GameServers.World)
        {
            Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(GameServers.World.Achieve[1].ReceiveFlagID));
            Assert.Equal(110, player.MainInfo.Gold);
        }
    }

    [Fact]
    public void AnAchievementWhoseItemHasNoRoomShowsTheGamesMessage()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p => { p.MainInfo.Lv = 5; p.MainInfo.ItemS.Quant[1] = 254; }))
        {
            game.Send("tap ListItem_004");
            game.ShowUntil("Btn_Achievement [button]");
            game.Send("tap Btn_Achievement");
            game.ShowUntil("Btn_Get [button]");
            game.Send("tap Btn_Get");
            game.ShowUntil("空間不足無法領取獎勵！");
        }
        lock (GameServers.World)
            Assert.Equal(100, player.MainInfo.Gold);
    }

    [Fact]
    public void ATaskDoneGivesItsReward()
    {
        World.Player player;
        using (PlayerSession game = PlayerSession.Returning(out player, p =>
        {
            GameServers.World.AddProgress(p, GameServers.World.Tasks[1].FlagID, 1);
            // A Steel Blade once made (its "ever gained" flag 1101) leaves the tasks' award flags alone.
            p.MainInfo.FlagS.SetFlag_Infinity(1101, true);
        }))
        {
            game.Send("tap ListItem_003");
            // The daily tab: task 10 first, then every daily task; a task's food is its share of the castle's food room.
            string tasks = game.ShowUntil("UI_Task", "TaskTitle \"Daily tasks\"", "TaskTitle \"Win a battle\"", "TaskTitle \"Train troops\"", "TaskFoodNumber \"50\"", "OK [button]");
            // No task is claimed yet: no row shows "完成" (done), not even the one with OK.
            Assert.DoesNotContain("TaskCompleteLable \"完成\"", tasks);
            // No limited-time task runs: its tab is hidden, caption and all.
            Assert.DoesNotContain("Tab3_BattleRecord", tasks);
            game.Send("tap OK");
            tasks = game.ShowUntil("Lbl_Open_Food \"2050\"", "(1/3)", "Lbl_Treasure \"+50\"", "Sprite_Treasure SALE006", "TaskCompleteLable \"完成\"");
            // The claimed task's row alone shows it.
            foreach (string row in tasks.Split("TAskUnit_"))
                Assert.Equal(row.Contains("TaskTitle \"Win a battle\""), row.Contains("TaskCompleteLable \"完成\""));
        }
        lock (GameServers.World)
        {
            Assert.True(player.MainInfo.FlagS.GetFlag_Infinity(GameServers.World.Tasks[1].AwardFlagID));
            Assert.Equal(2050, player.MainInfo.Food);
            Assert.Equal(1, GameServers.World.Progress(player, GameServers.World.Tasks[10].FlagID));
        }
    }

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
            BattleTests.PastTheTutorial(p, 1, 20);
            // The farm (third building) finishes its upgrade in an hour.
            RDBBuild_LvUp lvup = p.MainInfo.Map.LvUpInfoS[0];
            lvup.Index = 2;
            lvup.Serial = p.MainInfo.Map.BuildS[2].Serial;
            lvup.EndTime = DateTime.Now.AddHours(1);
        }))
        {
            // Quit on a mission's battlefield, a troop sent onto it.
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]");
            game.Send("tap MissionObj000");
            game.ShowUntil("UI_BattleTime", "Lbel_ListItem_Num_0 \"20\"");
            game.Send("wait 12\ntap IBTN_ALL\ntap ListItem_000\nwait 2");
            game.Send("quit");
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end && !game.Log.Contains("scheduleNotification"); )
                System.Threading.Thread.Sleep(500);
            log = game.Log;
        }
        Match notice = Regex.Match(log, @"scheduleNotification: \d+ in (\d+) s: 您的建築已經完成升級！");
        Assert.True(notice.Success, log);
        Assert.InRange(int.Parse(notice.Groups[1].Value), 3500, 3600);
        // The troop on the field is reported (007_010) as the game goes on to quit.
        lock (GameServers.World)
            Assert.Equal(19, player.MainInfo.TroopS.Quant[1]);
    }
}
