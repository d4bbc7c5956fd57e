using System.Text.RegularExpressions;
using Xunit;

/// <summary>The tutorial (BeginerManage, UI_Beginer, UI_Helper) as a new player follows it.</summary>
[Collection("Player")]
public class TutorialTests
{
    /// <summary>
    /// From the start: the opening panel, the replay battle, the naming, then step 3's panel (mail 78)
    /// and the war entry it points at; the world keeps the marks and flags the steps passed.
    /// </summary>
    [Fact]
    public void ANewPlayerFollowsTheTutorialFromTheOpeningToTheWarEntry()
    {
        using (PlayerSession game = new PlayerSession())
        {
            game.ShowUntil("Btn_LoginFast [button]");
            game.Send("tap Btn_LoginFast");
            game.ShowUntil("Btn_kakao_OK [button]");
            game.Send("tap Btn_kakao_OK");
            game.ShowUntil("UI_Beginer", "Sprite_BG_1 [button]");
            game.Send("tap Sprite_BG_1");
            game.ShowUntil("Btn_EndBattle [button]");
            game.Send("tap Btn_EndBattle");
            string name = Regex.Match(game.ShowUntil("Input_Name [button] input \""), "Input_Name \\[button\\] input \"([^\"]+)\"").Groups[1].Value;
            game.Send("tap Btn_Submit");
            game.ShowUntil("Lbl_Name \"" + name + "\"", "Lbl_Info_1 \"Message 78.\"", "ListItem_001 [button]", "Lbl_ListItem_1 \"戰鬥\"");
            lock (GameServers.World)
            {
                World.Player p = GameServers.World.FindByName(name);
                Assert.True(p.MainInfo.Beginer.Pass(1) && p.MainInfo.Beginer.Pass(2) && !p.MainInfo.Beginer.Pass(3));
                Assert.True(p.MainInfo.FlagS.GetFlag_Infinity(262) && p.MainInfo.FlagS.GetFlag_Infinity(239));
            }
            Assert.DoesNotContain("Exception", game.Log);
        }
    }
}
