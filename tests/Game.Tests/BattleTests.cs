using Xunit;

/// <summary>Missions: the war menu, a mission's battlefield and troops sent onto it.</summary>
[Collection("Player")]
public class BattleTests
{
    /// <summary>A player past the tutorial (flags 147-149 and 153, as its steps leave them) holding only these troops.</summary>
    static void PastTheTutorial(World.Player p, byte troopID, byte count)
    {
        foreach (ushort flag in new ushort[] { 147, 148, 149, 153 })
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
