using System;
using Xunit;

/// <summary>The general screen's jobs from the camp: evolve, skills learnt and passed on.</summary>
public class GeneralTests
{
    /// <summary>
    /// Past the tutorial (flag 153) and the general skills' (flag 276, which a Lv10 general starts), with
    /// general cards (item.dat ids) at the levels given resting in bag slots 1, 2 ... and stone to pay with.
    /// </summary>
    static Action<World.Player> WithGenerals(ushort[] ids, byte[] lvs)
    {
        return pl =>
        {
            pl.MainInfo.FlagS.SetFlag_Infinity(153, true);
            pl.MainInfo.FlagS.SetFlag_Infinity(276, true);
            pl.MainInfo.Stone = 30000;
            for (int i = 0; i < ids.Length; i++)
            {
                pl.MainInfo.GeneralBag.GeneralS[i + 1].ID = ids[i];
                pl.MainInfo.GeneralBag.GeneralS[i + 1].Lv = lvs[i];
            }
        };
    }

    /// <summary>The camp's general screen, from the menu list's troops.</summary>
    static void OpenGenerals(PlayerSession game, params string[] texts)
    {
        game.Send("tap ListItem_002");
        game.ShowUntil("UI_Troop", "Btn_General [button]");
        game.Send("tap Btn_General");
        game.ShowUntil(texts);
    }

    /// <summary>
    /// Three Lv10 Arthurs (class 1: parameter 31 asks Lv10 and two materials): one evolves with the
    /// other two into NpcID 2 or 3 (Lancelot, Gawain) at Lv1, paying the materials' CostGold in stone.
    /// </summary>
    [Fact]
    public void EvolvingALevelTenGeneralWithTwoOthersMakesTheNextClassGeneral()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, WithGenerals(new ushort[] { 24, 24, 24 }, new byte[] { 10, 10, 10 })))
        {
            OpenGenerals(game, "UI_General", "Label_BagCount \"3/10\"");
            game.Send("tap GeneralContent_000/Btn_General");
            game.ShowUntil("Label_GeneralInfo_Name \"Arthur\"");
            game.Send("tap Btn_TabUpgrade\nwait 1\ntap Btn_Upgrade_Material1");
            game.ShowUntil("UI_GeneralCommon", "ChooseContent001");
            game.Send("tap ChooseContent000/Btn_Choose\ntap ChooseContent001/Btn_Choose\ntap Btn_Sell_Ok");
            // Each Lv10 Arthur costs 100 + 10 * 100 * 10 stone.
            game.ShowUntil("Label_Upgrade_Strengthen_Gold \"20200\"");
            game.Send("tap Btn_Upgrade_Strengthen");
            string screen = game.ShowUntil("Label_BagCount \"1/10\"", "Lbl_Open_Stone \"9800\"");
            Assert.Matches("Label_GeneralInfo_Name \"(Lancelot|Gawain)\"", screen);
            lock (GameServers.World)
            {
                RDBGeneralBag bag = p.MainInfo.GeneralBag;
                int at = Array.FindIndex(bag.GeneralS, g => g.ID != 0);
                Assert.Contains(bag.GeneralS[at].ID, new ushort[] { 20, 21 });
                Assert.Equal(1, bag.GeneralS[at].Lv);
                Assert.Equal(9800, p.MainInfo.Stone);
            }
        }
    }

    /// <summary>
    /// A Lv9 Arthur strengthened to Lv10 (parameter 76's N2) by a resting Arthur, the material chooser leaving out
    /// Merlin on duty, learns general.dat's LearnSkillID 2, then takes
    /// Robin's skill 3 from the chooser, which lists Robin by the skill the login gave him, with his portrait, and not
    /// Merlin, who has a skill too but is on duty, so the server would refuse him as giver.
    /// </summary>
    [Fact]
    public void AGeneralReachingLevelTenLearnsHisSkillAndInheritsAnothers()
    {
        World.Player p;
        using (PlayerSession game = PlayerSession.Returning(out p, pl =>
        {
            WithGenerals(new ushort[] { 24, 24, 17, 18 }, new byte[] { 9, 1, 10, 10 })(pl);
            pl.MainInfo.GeneralBag.GeneralS[1].Exp = 4990;
            pl.MainInfo.GeneralBag.GeneralS[3].SkillS[0] = 3;
            pl.MainInfo.GeneralBag.GeneralS[4].SkillS[0] = 3;
            pl.MainInfo.GeneralBag.AtkGeneral[0] = 4;
        }))
        {
            OpenGenerals(game, "UI_General", "Label_BagCount \"4/10\"");
            game.Send("tap GeneralContent_002/Btn_General");
            game.ShowUntil("Label_GeneralInfo_Name \"Arthur\"", "Label_GeneralInfo_LV \"Lv9");
            game.Send("tap Btn_TabMixture\nwait 1\ntap Btn_Mixture_Material1");
            Assert.DoesNotContain("Merlin", game.ShowUntil("UI_GeneralCommon", "ChooseContent001"));
            game.Send("tap ChooseContent000/Btn_Choose\ntap Btn_Sell_Ok");
            game.ShowUntil("Label_Mixture_NewLV \"10\"");
            game.Send("tap Btn_Mixture_R");
            game.ShowUntil("Label_BagCount \"3/10\"", "Label_Mixture_LV \"Lv10");
            game.Send("tap Btn_TabInfo");
            string screen = game.ShowUntil("Label_GeneralInfo_Skill \"Troop HP +10%");
            Assert.DoesNotContain("未解鎖", screen);
            lock (GameServers.World)
                Assert.Equal(new ushort[] { 2, 0, 0, 0 }, p.MainInfo.GeneralBag.GeneralS[1].SkillS);
            game.Send("tap GeneralInfo_SkillContent_001/Btn_GeneralInfo_Skill");
            screen = game.ShowUntil("UI_GeneralCommon", "Lbl_Name \"Robin\"");
            Assert.Contains("Sprite_Icon P016", screen);
            Assert.DoesNotContain("Merlin", screen);
            game.Send("tap ChooseContent000/Btn_Choose\ntap SkillContent001/Btn_Skill\ntap Btn_Skill_Ok\ntap Sprite_AskOk");
            game.ShowUntil("Label_BagCount \"2/10\"", "Label_GeneralInfo_Skill \"Build attack +10%");
            lock (GameServers.World)
            {
                Assert.Equal(new ushort[] { 2, 3, 0, 0 }, p.MainInfo.GeneralBag.GeneralS[1].SkillS);
                Assert.False(p.MainInfo.GeneralBag.HasGeneral(3));
            }
        }
    }
}
