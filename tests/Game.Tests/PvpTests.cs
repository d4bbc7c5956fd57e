using System;
using Xunit;

public class PvpTests
{
    /// <summary>A second player in the world, ahead of the test's player on points.</summary>
    static World.Player Rival(int points)
    {
        World.Player rival = GameServers.World.Login(new RNet_AccountLogin { Account = "rival-" + Guid.NewGuid().ToString("N") });
        rival.MainInfo.PointS = points;
        rival.Info.GameName = "Rival" + rival.ID;
        return rival;
    }

    [Fact]
    public void TheRankListShowsTheWorldsPlayersByScoreAndVisitsARivalsCity()
    {
        World.Player player, rival = null;
        using (PlayerSession game = PlayerSession.Returning(out player, p => { p.MainInfo.PointS = 1; rival = Rival(900000); }))
        {
            game.ShowUntil("UI_MenuList", "ListItem_004");
            game.Send("tap ListItem_004");
            game.ShowUntil("UI_OtherBtnPanel", "Btn_Rank [button]");
            game.Send("tap Btn_Rank");
            string screen = game.ShowUntil("UI_Rank", "UnitCell_000", "UnitInfo1PlayerName_Lbl \"" + rival.Info.GameName + "\"");
            Assert.Contains("UnitInfo3Score_Lbl \"900000\"", screen);
            game.Send("tap UnitCell_000/VisitButton");
            screen = game.ShowUntil("UI_BackHome", "Lbl_PlayerName \"" + rival.Info.GameName + "\"");
            Assert.Contains("Lbl_Open_Score \"900000\"", screen);
            Assert.DoesNotContain("Exception", game.Log);
        }
    }
}
