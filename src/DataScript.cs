/// <summary>
/// Names for the numbers the battle code reads from the data tables and replays.
/// </summary>
public static class DataScript
{
    /// <summary>
    /// Replay format versions (FightDataManage.ReplayVersion, an int): a replay keeps the rules of
    /// the version it was recorded with. Elsewhere the code tests the same versions as 100, 101.
    /// </summary>
    public static class ReplayVersion
    {
        public const int FIRST_TEST = 100;
        public const int SECOND_TEST = 101;
        public const int THIRD_TEST = 102;
    }

    /// <summary>
    /// DataInfo.Kind. The player's troops are kind 0 (the troop lists and the tech tree take kind
    /// 0 as a trainable troop); the other values are not compared as numbers anywhere in the code
    /// and are chosen apart from the kinds it does compare (0, 1, 2, 9).
    /// </summary>
    public enum Kind : byte
    {
        AtkSoldier = 0,
        DeferSoldier = 3,
        Trap = 4,
        Boss = 5,
    }

    /// <summary>
    /// DataInfo.ArmyType. 8 is the boss (BattleUnit's target search); BossBuild is taken as 11, one
    /// of the army types the tech tree leaves out together with the boss.
    /// </summary>
    public enum ArmyType : byte
    {
        Boss = 8,
        BossBuild = 11,
    }

    /// <summary>
    /// The numbers of a general skill record (GeneralSkillData), as BattleUnit.SetGeneral reads them.
    /// </summary>
    public static class GeneralSkillData
    {
        /// <summary>
        /// GeneralSkillData.TargetKind. A troop's own NPC ID or 26 to 31 (army type groups) give the
        /// skill to troops (FightDataManage.SendGeneral); 32 gives it to the general himself, whose
        /// unit BattleUnit.SetGeneral raises (UI_General shows 32 as "對將領").
        /// </summary>
        public enum TargetKind : byte
        {
            Army = 32,
        }

        /// <summary>
        /// GeneralSkillData.BuffKind, the stat raised: 1 to 4 as BuffNPCData.SetGeneralSkill reads
        /// them (HP, both attacks, troop attack, building attack), then speed, attack count and
        /// attack distance in BattleUnit.SetGeneral's order.
        /// </summary>
        public enum BuffKind : byte
        {
            Hp = 1,
            Act = 2,
            ActOfTroop = 3,
            ActOfBuild = 4,
            Speed = 5,
            AtkTimes = 6,
            AtkDistance = 7,
        }

        /// <summary>
        /// GeneralSkillData.Parameter_2: 1 raises by Parameter_1 percent, 2 by Parameter_1 points
        /// (BuffNPCData.SetGeneralSkill).
        /// </summary>
        public enum ParameterType : byte
        {
            Rate = 1,
            Value = 2,
        }
    }

    /// <summary>
    /// The numbers of an effect record (EffectData), as BattleUnit.SetDefNpcDataBySkillID reads them.
    /// </summary>
    public static class EffectData
    {
        /// <summary>
        /// EffectData.Kind. 1 is the lasting kind that is never cast (BeCastData.IsCast leaves it
        /// out), which tactics (兵法) are.
        /// </summary>
        public enum Kind : byte
        {
            PingFa = 1,
        }

        /// <summary>
        /// EffectData.Set2, who takes the effect, as BuffNPCData.setSkill tests it: 9 a unit of
        /// ArmyType 8 (the boss), 10 any unit of another army type but 9.
        /// </summary>
        public enum Set2 : byte
        {
            All = 9,
            NoBossNpcBuild = 10,
        }

        /// <summary>
        /// EffectData.Set3, the stat changed by Set4 (rates in ten-thousandths), as
        /// BuffNPCData.setSkill reads it.
        /// </summary>
        public enum Set3 : byte
        {
            AddHpRate = 11,
            AddHpVal = 12,
            MovSpeedRate = 19,
            MovSpeedVal = 20,
            MovSpeedRateSubtract = 22,
            MovSpeedValSubtract = 23,
        }
    }
}
