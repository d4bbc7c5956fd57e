using Xunit;

/// <summary>Missions: the war menu, a mission's battlefield and troops sent onto it.</summary>
[Collection("Player")]
public class BattleTests
{
    /// <summary>A player past the tutorial (the flags its steps leave set) holding only these troops.</summary>
    static void PastTheTutorial(World.Player p, byte troopID, byte count)
    {
        foreach (ushort flag in new ushort[] { 147, 148, 149, 150, 151, 153, 235, 237 })
            p.MainInfo.FlagS.SetFlag_Infinity(flag, true);
        for (int i = 0; i < p.MainInfo.TroopS.Quant.Length; i++)
            p.MainInfo.TroopS.Quant[i] = 0;
        p.MainInfo.TroopS.Quant[troopID] = count;
    }

    [Fact]
    public void AMissionsBattleTakesATroopTappedInTheListOntoTheField()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => PastTheTutorial(pl, 1, 20)))
        {
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]");
            game.Send("tap MissionObj000");
            game.ShowUntil("UI_BattleTime", "Lbel_ListItem_Num_1 \"20\"", "Lbl_EndBattle_Text \"放棄\"");
            // A troop is sent from the battle's first frames on.
            game.Send("wait 2");
            game.Send("tap ListItem_001");
            string screen = game.ShowUntil("Lbl_ALive \"1\"");
            Assert.Contains("Lbel_ListItem_Num_1 \"19\"", screen);
        }
    }

    [Fact]
    public void AMissionWonByTroopsThatSlayTheDragonGivesItsReward()
    {
        World.Player p;
        int food;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => PastTheTutorial(pl, 1, 20)))
        {
            lock (GameServers.World) food = p.MainInfo.Food;
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MissionDetail", "MissionObj000 [button]");
            game.Send("tap MissionObj000");
            game.ShowUntil("UI_BattleTime", "Lbl_EndBattle_Text \"放棄\"");
            // Troops go out once the battle's opening is over; they walk the road to the dragon.
            game.Send("wait 12");
            for (int i = 0; i < 3; i++)
                game.Send("tap ListItem_001\nwait 2");
            game.ShowUntil("UI_BattleCount", "Lbl_Result \"勝利\"");
        }
        lock (GameServers.World)
        {
            Assert.True(p.MainInfo.Mission.Pass(1));
            Assert.Equal(food + GameServers.World.Missions[1].Food, p.MainInfo.Food);
            Assert.Equal(1, GameServers.World.Progress(p, 10001));
        }
    }

    [Fact]
    public void AMissionWithoutTroopsShowsTheGamesMessage()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl => PastTheTutorial(pl, 1, 0)))
        {
            game.ShowUntil("ListItem_001 [button]", "\"戰鬥\"");
            game.Send("tap ListItem_001");
            game.ShowUntil("UI_MessageBox", "請生產訓練更多部隊");
        }
    }
}
