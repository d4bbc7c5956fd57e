/// <summary>
/// Set flattens a replay record into attacker and defender display fields, and Clear resets them.
/// Both Gold fields are filled from the replay's stone values.
/// </summary>
public struct RClient_ReplayReward {
	public bool AtkIsWin;

	public byte Star;

	public string Atk_GameName;

	public byte Atk_DragonLv;

	public int Atk_Point;

	public int Atk_Food;

	public int Atk_Gold;

	public int Atk_MaxFood;

	public int Atk_MaxGold;

	public string Def_GameName;

	public byte Def_DragonLv;

	public int Def_Point;

	public int Def_Food;

	public int Def_Gold;

	public int Def_MaxFood;

	public int Def_MaxGold;

	public void Clear()
	{
		AtkIsWin = false;
		Star = 0;
		Atk_GameName = string.Empty;
		Atk_DragonLv = 0;
		Atk_Point = 0;
		Atk_Food = 0;
		Atk_Gold = 0;
		Atk_MaxFood = 0;
		Atk_MaxGold = 0;
		Def_GameName = string.Empty;
		Def_DragonLv = 0;
		Def_Point = 0;
		Def_Food = 0;
		Def_Gold = 0;
		Def_MaxFood = 0;
		Def_MaxGold = 0;
	}
    public void Set(RDBReplay replay)
    {
        AtkIsWin = replay.AtkIsWin;
        Star = replay.Star;
        Atk_GameName = replay.Atk.GameName;
        Atk_DragonLv = replay.Atk.DragonLv;
        Atk_Point = replay.Chg_Point;
        Atk_Food = replay.Chg_Food;
        Atk_Gold = replay.Chg_Stone;
        Atk_MaxFood = replay.Chg_MaxFood;
        Atk_MaxGold = replay.Chg_MaxStone;
        Def_GameName = replay.Def.GameName;
        // A defender UserID below 10000 is looked up as a mission ID, whose BossLv gives the
        // dragon level. If that lookup throws, the error is logged and the replay's own DragonLv
        // is used instead.
        if (replay.Def.UserID < 10000)
        {
            try
            {
                Def_DragonLv = Main.TableManager.GetMissionData((byte)replay.Def.UserID).BossLv;
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("Set Replay Data Exception:" + e.ToString());
                Def_DragonLv = replay.Def.DragonLv;
            }
        }
        else
        {
            Def_DragonLv = replay.Def.DragonLv;
        }
        // The defender's point change is negated: Dec_Point 15 gives -15.
        Def_Point = replay.Dec_Point * -1;
        // Defender values are max minus Dec value: Dec_MaxFood 1000 and Dec_Food 700 give 300.
        Def_Food = replay.Dec_MaxFood - replay.Dec_Food;
        Def_Gold = replay.Dec_MaxStone - replay.Dec_Stone;
        Def_MaxFood = replay.Dec_MaxFood;
        Def_MaxGold = replay.Dec_MaxStone;
    }
}
