/// <summary>
/// Builds one guild skill's display state from the skill table, the effect table and the saved
/// guild info, turning stored level, experience and cooldown into fields a skill slot can render.
/// </summary>
public class mSkill_Data
{
    /// <summary>
    /// 已解鎖
    /// </summary>
    public bool Enabled = false;

    /// <summary>
    /// 計算除UI外有用的
    /// </summary>
    public ushort ID;
    /// <summary>
    /// 從Table拉數值給Render使用
    /// </summary>
    public ushort EffectID;
    /// <summary>
    /// 等級
    /// </summary>
    public byte Lv=0;
    public string Name;
    public string Pic;
    ///<summary>說明文字</summary>
    public string Explain;
    public ushort EXP_Now;
    public int EXP_Max;

    public double CoolDown;

    public byte GuildLv;

    public mSkill_Data()
    {
    }

    public void GetData(ushort vID)
    {
        GuildSkillData TabGetSKillData =
            Main.TableManager.GetGuildSkillData(vID); 

        EffectData tempEffectData;
        RNet_GuildInfo tempGuild = Main.SaveData.GuildInfo;
        RDBSkillInfo SkillInfo = tempGuild.Base.GetSkillInfo(vID);

        int tempLv = SkillInfo.Lv;
        EXP_Now = SkillInfo.Exp;
        // The table's Exp array is indexed by the current level, so it needs an entry for each
        // reachable level, level 0 included.
        EXP_Max = TabGetSKillData.Exp[tempLv];
        ID = vID;

        tempLv -= 1;
        tempEffectData = Main.TableManager.GetEffectData(TabGetSKillData.SkillID);

        // Level 0 and level 1 both give the base effect ID, level 3 gives base + 2; Lv then adds
        // the 1 back.
        EffectID = (ushort)(tempLv < 0 ? tempEffectData.ID : tempEffectData.ID + tempLv);
        Name = (string)TabGetSKillData.SkillName;
        Pic = TabGetSKillData.PicName;
        Lv = (byte)(tempLv + 1);
        Explain = Main.TableManager.GetMailData(
            tempEffectData.explain).message;
        Enabled = TabGetSKillData.GLv <=
            Main.UIManager.UIGuildInfo.mGuildInfo.Base.LV;
        GuildLv = TabGetSKillData.GLv;

        double tempCurrentCD = GlobalFunction.DateTime_To_Double(GlobalFunction.ServerDateTime);

        // SkillCoolTime is indexed by vID - 1, so skill IDs start at 1; CoolDown keeps the stored
        // end time rather than the time left, and becomes 0 once that time has passed.
        if ((tempCurrentCD) - Main.SaveData.GuildInfo.Base.SkillCoolTime[vID - 1] >= 0)
            CoolDown = 0;
        else
            CoolDown = Main.SaveData.GuildInfo.Base.SkillCoolTime[(vID - 1)];

    }
}
