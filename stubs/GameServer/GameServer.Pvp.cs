// Stands in for the game server's PvP side: the rank lists (main 10), visiting another player's city
// (main 11), finding an opponent among the world's other players, the raid's result with the
// resources taken from the defender, and the battle record kept for both sides with its replay.
using System;
using System.Collections.Generic;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>
    /// The world's players with points, best first (the client drops rows with no points).
    /// </summary>
    List<World.Player> RankOrder()
    {
        List<World.Player> list = _World.Players.FindAll(x => x.MainInfo.PointS > 0);
        list.Sort((a, b) => b.MainInfo.PointS != a.MainInfo.PointS ? b.MainInfo.PointS.CompareTo(a.MainInfo.PointS) : a.ID.CompareTo(b.ID));
        return list;
    }

    static RNet_Rank RankRow(World.Player p, int rank)
    {
        RNet_Rank row = new RNet_Rank();
        row.UserID = p.ID;
        row.GameName = p.Info.GameName;
        row.Rank = (ushort)rank;
        row.PointS = p.MainInfo.PointS;
        row.Lv = p.MainInfo.Lv;
        row.DragonLv = DragonLv(p.MainInfo);
        row.NPC_ID = p.MainInfo.Local_Npc_ICON_ID;
        return row;
    }

    /// <summary>
    /// The global rank list (SendMsg_010_001: the kind, 0 global) -> RcvMsg_010_001: the highest rank
    /// level reached (flags 81..85, as UI_Rank.CheckCurPlayerMaxRankLV counts them), the rows, the
    /// player's own rank (0 when unranked) and the rank level from which rewards show (the client's 1).
    /// </summary>
    void Rcv_010_001(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (10,1) rank list kind {0}{1}", kind, PlayerText(c)));
        byte maxLv = 1;
        for (ushort flag = 81; flag <= 85; flag++)
        {
            if (c.Player.MainInfo.FlagS.GetFlag_Infinity(flag))
                maxLv = (byte)(flag - 79);
        }
        List<World.Player> list = RankOrder();
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(maxLv);
        reply.WriteUShort((ushort)list.Count);
        for (int i = 0; i < list.Count; i++)
            RankRow(list[i], i + 1).Serialize(reply);
        int own = list.IndexOf(c.Player) + 1;
        reply.WriteInt(own);
        reply.WriteByte(1);
        Send(c, 10, 1, reply, string.Format("result 0, {0} players, own rank {1}", list.Count, own));
    }

    /// <summary>The rank screen's gifts: drop.dat's row 1801 the daily gift, 1800 + N rank level N's reward (2-6).</summary>
    const ushort RankGiftDrop = 1801;

    /// <summary>
    /// The rank screen's daily gift (UI_Rank.OnDallyRewardClick, SendMsg_010_003) -> RcvMsg_010_003: 0,
    /// RNet_StruggleReward (the totals and the gift's items, drop.dat's row 1801) and the flag set with
    /// flag 533 (taken); 1 when it was taken already or the player is not among the rank list's first 100.
    /// </summary>
    void Rcv_010_003(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (10,3) rank daily gift" + PlayerText(c));
        RNet_MainInfo m = c.Player.MainInfo;
        int rank = RankOrder().IndexOf(c.Player) + 1;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (m.FlagS.GetFlag_Infinity(533) || rank < 1 || rank > 100)
        {
            reply.WriteByte(1);
            Send(c, 10, 3, reply, string.Format("result 1, {0}", rank < 1 || rank > 100 ? "not among the first 100" : "taken already"));
            return;
        }
        RankGift(c, 10, 3, reply, RankGiftDrop, 533);
    }

    /// <summary>
    /// A rank level's reward (UI_Rank.OnRankLevelRewardClick, SendMsg_010_004: the level N, 2-6) ->
    /// RcvMsg_010_004: 0, a result byte, RNet_StruggleReward (the totals and drop.dat's row 1800 + N) and the
    /// flag set with flag 84 + N (claimed); 1 when the level's flag 79 + N (reached) is unset or it was claimed.
    /// </summary>
    void Rcv_010_004(Connection c, ByteArrayBuffer msg)
    {
        byte level = msg.ReadByte();
        Log(c, string.Format("in  (10,4) rank level {0} reward{1}", level, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (level < 2 || level > 6 || !m.FlagS.GetFlag_Infinity((ushort)(79 + level)) || m.FlagS.GetFlag_Infinity((ushort)(84 + level)))
        {
            reply.WriteByte(1);
            Send(c, 10, 4, reply, "result 1, not reached or claimed already");
            return;
        }
        reply.WriteByte(0);
        RankGift(c, 10, 4, reply, (ushort)(RankGiftDrop - 1 + level), (ushort)(84 + level));
    }

    /// <summary>A rank gift given: its drop row's items, the flag set, then the reward and the flags written.</summary>
    void RankGift(Connection c, byte main, byte subno, ByteArrayBuffer reply, ushort drop, ushort flag)
    {
        RNet_Reward_Treasure[] items = Drop(c.Player, drop).ToArray();
        for (int i = 0; i < items.Length; i++)
            items[i].ChestKind = 4;
        RNet_MainInfo m = c.Player.MainInfo;
        m.FlagS.SetFlag_Infinity(flag, true);
        reply.WriteByte(0);
        new RNet_StruggleReward { Food = m.Food, Stone = m.Stone, Money = m.Gold, TreasureS = items }.Serialize(reply);
        m.FlagS.Serialize(reply);
        Send(c, main, subno, reply, string.Format("result 0, drop {0}: {1} items, flag {2}", drop, items.Length, flag));
    }

    /// <summary>
    /// Visit a player's city from a rank list or the Kakao list (SendMsg_011_001: the player id) ->
    /// RcvMsg_011_001: RNet_Friend (the id and the city map); 1 for a player the world doesn't know.
    /// </summary>
    void Rcv_011_001(Connection c, ByteArrayBuffer msg)
    {
        Visit(c, 1, msg);
    }

    /// <summary>
    /// Visit a player's city from the chat (SendMsg_011_002: the player id) -> RcvMsg_011_002: as
    /// 11.1, then what the chat's visit reads: dragon level, points, level and name.
    /// </summary>
    void Rcv_011_002(Connection c, ByteArrayBuffer msg)
    {
        Visit(c, 2, msg);
    }

    void Visit(Connection c, byte subno, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        Log(c, string.Format("in  (11,{0}) visit player {1}{2}", subno, id, PlayerText(c)));
        World.Player p = _World.FindByID(id);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (p == null)
        {
            reply.WriteByte(1);
            Send(c, 11, subno, reply, "result 1, no such player");
            return;
        }
        reply.WriteByte(0);
        new RNet_Friend { UserID = p.ID, Map = p.MainInfo.Map }.Serialize(reply);
        if (subno == 2)
        {
            reply.WriteUShort(DragonLv(p.MainInfo));
            reply.WriteInt(p.MainInfo.PointS);
            reply.WriteUShort(p.MainInfo.Lv);
            reply.WriteStringByByte(p.Info.GameName);
        }
        Send(c, 11, subno, reply, string.Format("result 0, city of player {0} '{1}', {2} buildings", p.ID, p.Info.GameName, p.MainInfo.Map.BuildSCount));
    }

    /// <summary>
    /// A building's level in a city (CastleLv reads 101, DrogenLv 103); 1 without one.
    /// </summary>
    static byte BuildLv(World.Player p, byte id)
    {
        RDBBuild b = Array.Find(p.MainInfo.Map.BuildS, x => x.ID == id);
        return b == null ? (byte)1 : b.LV;
    }

    static RDBPvpUser PvpUser(World.Player p)
    {
        return new RDBPvpUser
        {
            UserID = p.ID,
            TroopSLv = p.MainInfo.Tech_Tree.TroopSLv,
            GameName = p.Info.GameName,
            Lv = p.MainInfo.Lv,
            PointS = p.MainInfo.PointS,
            DragonLv = DragonLv(p.MainInfo),
            CastleLv = BuildLv(p, 101),
            Food = p.MainInfo.Food,
            Stone = p.MainInfo.Stone,
        };
    }

    /// <summary>
    /// An opponent for a raid: another player without a shield, not the one just raided while
    /// another is free, the nearest in points; null when the world has none.
    /// </summary>
    World.Player FindOpponent(World.Player attacker)
    {
        KeyValuePair<int, RNet_Pvpinfo> last;
        int skip = _World.Raids.TryGetValue(attacker.ID, out last) ? last.Key : 0;
        List<World.Player> list = _World.Players.FindAll(x => x != attacker && x.MainInfo.ShieldTime <= DateTime.Now);
        if (list.Count > 1)
            list.RemoveAll(x => x.ID == skip);
        list.Sort((a, b) => Math.Abs(a.MainInfo.PointS - attacker.MainInfo.PointS).CompareTo(Math.Abs(b.MainInfo.PointS - attacker.MainInfo.PointS)));
        return list.Count == 0 ? null : list[0];
    }

    /// <summary>
    /// Finds an opponent and takes the search's food (lvdetail.dat's pvpfood at the attacker's dragon
    /// level, as UI_MissionDetail and UI_BattleSelect show it); the attacker's shield ends, as the
    /// client ends it. Returns the defender's info (RNet_Pvpinfo), or null when no opponent is
    /// found (result 1) or the food is short (result 2).
    /// </summary>
    RNet_Pvpinfo? StartRaid(Connection c, byte subno, out byte result)
    {
        World.Player me = c.Player;
        int cost = _World.Levels[DragonLv(me.MainInfo)].pvpfood;
        World.Player def = FindOpponent(me);
        result = def == null ? (byte)1 : me.MainInfo.Food < cost ? (byte)2 : (byte)0;
        if (result != 0)
            return null;
        me.MainInfo.Food -= cost;
        Log(c, string.Format("(3,{0}) raid on player {1} '{2}', food {3} stone {4}, cost {5} food", subno, def.ID, def.Info.GameName, def.MainInfo.Food, def.MainInfo.Stone, cost));
        return Offer(me, def);
    }

    /// <summary>
    /// The defender's info for a raid, kept as the attacker's raid until its result: the city, and
    /// as what a win may take (UI_BattleInfo's share of it) the stores. The attacker's shield ends,
    /// as the client ends it.
    /// </summary>
    RNet_Pvpinfo Offer(World.Player me, World.Player def)
    {
        me.MainInfo.ShieldTime = DateTime.MinValue;
        RNet_Pvpinfo info = new RNet_Pvpinfo();
        info.clear();
        info.Info = PvpUser(def);
        info.Map = def.MainInfo.Map;
        info.BattleSeed = Random.Shared.Next();
        info.CanGetWareFood = def.MainInfo.Food;
        info.CanGetWareStone = def.MainInfo.Stone;
        info.CanGetFood = info.CanGetWareFood;
        info.CanGetStone = info.CanGetWareStone;
        // The points a win takes: the defender's above his dragon level's safe medal (GlobalFunction.CalSafeMedel).
        info.CanGetPointS = Math.Max(0, def.MainInfo.PointS - _World.Levels[DragonLv(def.MainInfo)].safemedal);
        info.NowFood = me.MainInfo.Food;
        info.MapRoleID = def.ID;
        // The hero that guards the defender's city (its defence skill cast as the raid starts, its passive on the defenders).
        info.DragonCoinID = def.MainInfo.CoinBag.DefCoinIdx;
        info.DragonCoinLV = def.MainInfo.CoinBag.CoinS[def.MainInfo.CoinBag.DefCoinIdx].Lv;
        info.PvpEqiInfoAy = new RNet_PvpEqiInfo[0];
        info.CombatGuildPassive = CombatGuildPassive(me);
        // The defender's general at the castle, and his guild's passives on the defenders (skills.dat row 15 + n at its level).
        info.General = def.MainInfo.GeneralBag.GetDefGeneral();
        List<ushort> guildSkills = new List<ushort>();
        byte[] defPassive = CombatGuildPassive(def);
        for (ushort n = 1; n < 10; n++)
            if (defPassive[n] > 0)
                guildSkills.Add((ushort)(_World.GuildSkills[(ushort)(n + 15)].SkillID + defPassive[n] - 1));
        info.DefGuildDefSkill = guildSkills.ToArray();
        info.DefGuildDefSkillNum = (byte)guildSkills.Count;
        info.BattleContinueData = new RNet_PvpDefMapState[0];
        _World.Raids[me.ID] = new KeyValuePair<int, RNet_Pvpinfo>(def.ID, info);
        return info;
    }

    /// <summary>
    /// The raid from the mission screen's PvP entry (SendMsg_003_002: the PvP discount event) ->
    /// RcvMsg_003_002: RNet_Pvpinfo, a temporary flag (none), no loser's savior, the last attack on
    /// the player, no GM prize; 1 when the world has no opponent, 2 when the food is short.
    /// </summary>
    void Rcv_003_002(Connection c, ByteArrayBuffer msg)
    {
        Raid(c, 2, msg);
    }

    /// <summary>
    /// The next opponent (UI_BattleSelect's "find next", SendMsg_003_004: the PvP discount event)
    /// -> RcvMsg_003_004: RNet_Pvpinfo; 1 when the world has no other opponent, 2 when the food is short.
    /// </summary>
    void Rcv_003_004(Connection c, ByteArrayBuffer msg)
    {
        Raid(c, 4, msg);
    }

    void Raid(Connection c, byte subno, ByteArrayBuffer msg)
    {
        new rDb_EventControl_Info().Deserialize(msg);
        Log(c, string.Format("in  (3,{0}) raid: find {1}opponent{2}", subno, subno == 2 ? "an " : "the next ", PlayerText(c)));
        byte result;
        RNet_Pvpinfo? info = StartRaid(c, subno, out result);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (info != null)
            info.Value.Serialize(reply);
        if (info != null && subno == 2)
        {
            reply.WriteUShort(0);
            reply.WriteInt(0);
            reply.WriteBool(false);
            c.Player.MainInfo.LastAtkRP.Serialize(reply);
            reply.WriteByte(0);
        }
        Send(c, 3, subno, reply, RaidText(result, info));
    }

    static string RaidText(byte result, RNet_Pvpinfo? info)
    {
        if (info == null)
            return string.Format("result {0}, {1}", result, result == 1 ? "no opponent in the world" : "too little food");
        return string.Format("result 0, opponent {0} '{1}', food left {2}", info.Value.Info.UserID, info.Value.Info.GameName, info.Value.NowFood);
    }

    /// <summary>
    /// A raid's result (SendMsg_003_006: the defender's id, RNet_FightResult, RNet_Replay, troops and
    /// buildings lost, defence points, 107) -> RcvMsg_003_006: 1 when the attacker is on no raid on
    /// that player. A win takes what its offer shows (Won, the points also in the record); the quick shop's purchases cost
    /// parameter 69's gems each, as a mission's (BattleReward); the record goes to both mailboxes and the replay is kept. The reply: RNet_Reward (the totals), no retry, the win count's flag, the
    /// troops' state, the defender's name, the plunder state and record, the troops held, no fixed flags, the
    /// dragon style, the magic bottles, no general's reward and the morale.
    /// </summary>
    void Rcv_003_006(Connection c, ByteArrayBuffer msg)
    {
        World.Player me = c.Player;
        World.Player def = EndRaid(c, 6, msg, out RNet_FightResult result, out RNet_Replay replay, out RNet_Pvpinfo raid);
        if (def == null)
            return;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        int food = 0, stone = 0, points = 0;
        if (result.Win)
            Won(me, def, raid, out food, out stone, out points);
        RNet_Reward_Treasure[] prize = result.Win ? TakeFort(me) : new RNet_Reward_Treasure[0];
        me.MainInfo.Gold -= result.TroopNumsPlus * _World.Parm(69).N1;
        RNet_MainInfo m = me.MainInfo;
        KeepRecord(me, def, raid, result, replay, food, stone, points);

        WriteResultHead(reply, me, def);
        m.Struggle.Serialize(reply);
        // Sent, the fort taken is the world's record too (a later Now above Old is CheckStruggle's "not synced").
        m.Struggle.OldMapStage = m.Struggle.NowMapStage;
        RNet_StruggleReward plunder = Plunder(m);
        plunder.TreasureS = prize;
        plunder.Kind = (byte)(prize.Length == 0 ? 0 : 1);
        plunder.Serialize(reply);
        m.LimitChest.Serialize(reply);
        WriteNowTroop(reply, m.TroopS.Quant);
        for (int i = 0; i < 2; i++)
        {
            reply.WriteUShort(0);
            reply.WriteInt(0);
        }
        WriteMorale(reply, m);
        Send(c, 3, 6, reply, string.Format("result 0, {0}: took food {1} stone {2} points {7}; attacker food {3} stone {4}, defender food {5} stone {6}; area map level {8} stage {9}, {10} boss treasures",
            result.Win ? "won" : "lost", food, stone, m.Food, m.Stone, def.MainInfo.Food, def.MainInfo.Stone, points, m.Struggle.MapLevel, m.Struggle.NowMapStage, prize.Length));
    }

    /// <summary>
    /// A won raid takes the area map's next fort (RDBStruggle: NowMapStage up by one, OldMapStage the stage before,
    /// which UI_MissionDetail.CheckStruggle animates). The raid from stage 18 was the boss fight (FightDataManage's
    /// CheckAmbush): the map level rises, the forts start again, and the boss's treasure is given, the items of the
    /// drop row (dragonID) of the pvpmap.dat item row UI_MissionDetail.CheckShowBossFudai shows for the level
    /// (parameter 14's N3, or below its mapFirst the first whose mapLast covers the level); food, ore and gems as their kinds 2-4.
    /// </summary>
    RNet_Reward_Treasure[] TakeFort(World.Player p)
    {
        RDBStruggle s = p.MainInfo.Struggle;
        RNet_Reward_Treasure[] items = new RNet_Reward_Treasure[0];
        if (s.NowMapStage < 18)
        {
            s.OldMapStage = s.NowMapStage++;
            return items;
        }
        int index = _World.Parm(14).N3;
        if (s.MapLevel < _World.PVPMapItems.GetValueOrDefault((byte)index).mapFirst)
            for (int i = 1; i < index; i++)
                if (s.MapLevel <= _World.PVPMapItems.GetValueOrDefault((byte)i).mapLast)
                {
                    index = i;
                    break;
                }
        RDropItemData drop;
        if (_World.DropItems.TryGetValue(_World.PVPMapItems.GetValueOrDefault((byte)index).dragonID, out drop))
            items = Give(p, drop.DropItemInfo, 0);
        s.MapLevel++;
        s.NowMapStage = 0;
        s.OldMapStage = 0;
        return items;
    }

    /// <summary>
    /// A won raid or challenge takes what UI_BattleInfo shows (parameter 9's N4 percent of the stores
    /// offered) and the points offered (RNet_Pvpinfo.CanGetPointS) from the defender, kept as its
    /// losses, sets the rank level the attacker's points reach, counts a won battle and brings the
    /// attacker's research partners the food and stone taken (AllyWon).
    /// </summary>
    void Won(World.Player me, World.Player def, RNet_Pvpinfo raid, out int food, out int stone, out int points)
    {
        RNet_MainInfo m = me.MainInfo;
        float share = _World.Parm(9).N4 / 100f;
        food = Math.Min(def.MainInfo.Food, (int)Math.Ceiling(raid.CanGetWareFood * share));
        stone = Math.Min(def.MainInfo.Stone, (int)Math.Ceiling(raid.CanGetWareStone * share));
        points = Math.Min(raid.CanGetPointS, Math.Max(0, def.MainInfo.PointS - _World.Levels[DragonLv(def.MainInfo)].safemedal));
        def.MainInfo.Food -= food;
        def.MainInfo.Stone -= stone;
        def.MainInfo.PointS -= points;
        // The defender's losses, which UI_Retrieve gives back a share of (parameter 8's flags).
        RParm lost = _World.Parm(8);
        _World.AddProgress(def, (ushort)lost.N1, stone);
        _World.AddProgress(def, (ushort)lost.N2, food);
        _World.AddProgress(def, (ushort)lost.N3, points);
        m.Food += food;
        m.Stone += stone;
        m.PointS += points;
        RankLevel(m);
        me.MainInfo = m;
        _World.AddProgress(me, 10001, 1);
        AllyWon(me, food, stone);
    }

    /// <summary>The rank level the player's points reach (flags 81-85, parameters 113-117), as PlayerData.Points sets it.</summary>
    void RankLevel(RNet_MainInfo m)
    {
        for (byte n = 5; n >= 1; n--)
            if (m.PointS > _World.Parm((byte)(112 + n)).N1)
            {
                m.FlagS.SetFlag_Infinity((ushort)(80 + n), true);
                break;
            }
    }

    /// <summary>
    /// The head of a raid's or a challenge's result (SendMsg_003_006/013: the defender's id,
    /// RNet_FightResult, RNet_Replay): the defender of the raid the player is on, which ends, and
    /// the attacker's fallen troops leave the camp (TroopsLost); null, with the reply 1, when the
    /// player is on none against that id.
    /// </summary>
    World.Player EndRaid(Connection c, byte subno, ByteArrayBuffer msg, out RNet_FightResult result, out RNet_Replay replay, out RNet_Pvpinfo raid)
    {
        int defID = msg.ReadInt();
        result = new RNet_FightResult();
        result.Deserialize(msg);
        replay = new RNet_Replay();
        replay.Deserialize(msg);
        string kind = subno == 6 ? "raid" : "challenge";
        Log(c, string.Format("in  (3,{0}) {1} on player {2}: win {3} stars {4}, {5} replay nodes{6}", subno, kind, defID, result.Win, result.Star, replay.Node.Length, PlayerText(c)));
        World.Player def = _World.FindByID(defID);
        KeyValuePair<int, RNet_Pvpinfo> kept;
        raid = default(RNet_Pvpinfo);
        if (def == null || !_World.Raids.TryGetValue(c.Player.ID, out kept) || kept.Key != defID)
        {
            ByteArrayBuffer reply = new ByteArrayBuffer();
            reply.WriteByte(1);
            Send(c, 3, subno, reply, "result 1, no " + kind + " on that player");
            return null;
        }
        _World.Raids.Remove(c.Player.ID);
        TroopsLost(c.Player, result);
        raid = kept.Value;
        return def;
    }

    /// <summary>
    /// The start of a raid's or a challenge's result: 0, RNet_Reward (the totals), no retry (the
    /// defender's troops), the win count's flag, the troops' state, no training rows and the
    /// defender's name.
    /// </summary>
    void WriteResultHead(ByteArrayBuffer reply, World.Player me, World.Player def)
    {
        RNet_MainInfo m = me.MainInfo;
        reply.WriteByte(0);
        Totals(m).Serialize(reply);
        reply.WriteInt(0);
        reply.WriteByte(1);
        reply.WriteUShort(10001);
        reply.WriteInt(_World.Progress(me, 10001));
        reply.WriteBool(m.TroopS.IS_TroopOverMax);
        reply.WriteByte(0);
        reply.WriteStringByByte(def.Info.GameName);
    }

    /// <summary>
    /// A raid's or a challenge's plunder record: the totals after it, which the city takes as the
    /// war screen closes (UI_MissionDetail.RefreshStruggleReward), no treasure.
    /// </summary>
    static RNet_StruggleReward Plunder(RNet_MainInfo m)
    {
        return new RNet_StruggleReward { Food = m.Food, Stone = m.Stone, Money = m.Gold, TreasureS = new RNet_Reward_Treasure[0] };
    }

    /// <summary>
    /// The end of a raid's or a challenge's result: the dragon style, the magic bottles, no
    /// general's reward and the morale.
    /// </summary>
    static void WriteMorale(ByteArrayBuffer reply, RNet_MainInfo m)
    {
        reply.WriteByte(m.DragonStyle);
        reply.WriteByte(m.ItemS.Quant[14]);
        new RNet_GeneralReward { GeneralS = new RNet_GeneralExp[0] }.Serialize(reply);
        reply.WriteByte(m.GeneralBag.Morale);
        reply.WriteDateTime(m.GeneralBag.AddMoraleTime);
    }

    /// <summary>
    /// The battle record for both sides (the attacker's battle list; the defender's raid mail, and
    /// to a defender online the 001_021 push of the record) and the replay it names.
    /// </summary>
    void KeepRecord(World.Player atk, World.Player def, RNet_Pvpinfo raid, RNet_FightResult result, RNet_Replay replay, int food, int stone, int points)
    {
        long serial = _World.Replays.Count + 1;
        RDBBattleRecord record = new RDBBattleRecord
        {
            AtkIsWin = result.Win,
            Atk_ID = atk.ID,
            Atk_GameName = atk.Info.GameName,
            Atk_Lv = atk.MainInfo.Lv,
            Atk_Dragon_Lv = DragonLv(atk.MainInfo),
            Atk_Rank_Icon = atk.MainInfo.Local_Npc_ICON_ID,
            Def_ID = def.ID,
            Def_GameName = def.Info.GameName,
            Def_Lv = def.MainInfo.Lv,
            Def_Dragon_Lv = DragonLv(def.MainInfo),
            Def_Rank_Icon = def.MainInfo.Local_Npc_ICON_ID,
            Star = result.Star,
            Chg_Point = points,
            Chg_Food = food,
            Chg_Stone = stone,
            IsNew = true,
            Replay_Serial = serial,
            PvpTime = EngineTools.CSharpToDelphiTime(DateTime.Now),
        };
        atk.MainInfo.Mail.AddBattleRecord(record);
        _World.SendMail(def, null, record);
        if (def.Push != null)
        {
            ByteArrayBuffer push = new ByteArrayBuffer();
            record.Serialize(push);
            def.Push(1, 21, push);
        }
        // The general the attacker sent (RNet_FightResult.AtkerGeneralID, his bag slot; 0 for none), as the replay sends him.
        RNet_PvpGeneralInfo general = new RNet_PvpGeneralInfo();
        general.SetGeneralSpace(atk.MainInfo.GeneralBag.GeneralS[result.AtkerGeneralID]);
        _World.Replays[serial] = new RDBReplay
        {
            Serial = serial,
            NodeNum = (ushort)replay.Node.Length,
            Node = replay.Node,
            DefMap = raid.Map,
            Atk = PvpUser(atk),
            Def = raid.Info,
            BattleSeed = raid.BattleSeed,
            AtkIsWin = result.Win,
            Time = result.Score_Time,
            Troop = result.Score_Troop,
            Build = result.Score_Build,
            Star = result.Star,
            Chg_Point = points,
            Chg_Food = food,
            Chg_Stone = stone,
            Dec_Point = -points,
            Dec_Food = food,
            Dec_Stone = stone,
            // The replay sends up to this many troops (FightDataManage.StartBattle): the attacker's cap, as its client clamps it.
            Max_TroopAttack = Math.Min(atk.MainInfo.TroopS.Max_TroopAttack, _World.Parm(1).N2),
            MapRoleID = raid.MapRoleID,
            AtkPvpEqiInfoAy = new RNet_PvpEqiInfo[0],
            DefPvpEqiInfoAy = new RNet_PvpEqiInfo[0],
            BattleContinueData = new RNet_PvpDefMapState[0],
            AtkIcon = atk.MainInfo.Local_Npc_ICON_ID,
            DefIcon = def.MainInfo.Local_Npc_ICON_ID,
            ReplayVersion = 1000000000,
            AtkGeneralInfo = general,
            DefGeneralInfo = result.DefGeneral,
            DefGuildDefSkillNum = raid.DefGuildDefSkillNum,
            DefGuildDefSkill = raid.DefGuildDefSkill,
            DragonCoinID = raid.DragonCoinID,
            DragonCoinLV = raid.DragonCoinLV,
        };
    }

    /// <summary>
    /// A battle record's replay (SendMsg_003_008: the record's index, and the mailbox's tab: 1 the
    /// battle list, 2 the revenge list) -> RcvMsg_003_008: RDBReplay; 101 when the record names no replay the world keeps.
    /// </summary>
    void Rcv_003_008(Connection c, ByteArrayBuffer msg)
    {
        byte index = msg.ReadByte();
        byte type = msg.ReadByte();
        Log(c, string.Format("in  (3,8) replay of record {0} in list {1}{2}", index, type, PlayerText(c)));
        RDBMail mail = c.Player.MainInfo.Mail;
        RDBBattleRecord[] list = type == 2 ? mail.RevengeRecord : mail.BattleRecord;
        RDBReplay replay = null;
        if (index < list.Length)
            _World.Replays.TryGetValue(list[index].Replay_Serial, out replay);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (replay == null)
        {
            reply.WriteByte(101);
            Send(c, 3, 8, reply, "result 101, no replay");
            return;
        }
        reply.WriteByte(0);
        WriteReplay(reply, replay);
        Send(c, 3, 8, reply, string.Format("result 0, replay {0}: '{1}' on '{2}', {3} nodes", replay.Serial, replay.Atk.GameName, replay.Def.GameName, replay.NodeNum));
    }

    /// <summary>
    /// RDBReplay as its Deserialize reads it in a client whose FightDataManager holds the battles'
    /// replay version (1000000000: with the equipment lists). RDBReplay.Serialize asks the client's
    /// FightDataManager for it, which a server doesn't have.
    /// </summary>
    static void WriteReplay(ByteArrayBuffer w, RDBReplay r)
    {
        w.WriteLong(r.Serial);
        w.WriteUShort(r.NodeNum);
        foreach (RDBReplay_Node node in r.Node)
            node.Serialize(w);
        r.DefMap.Serialize(w);
        r.Atk.Serialize(w);
        r.Def.Serialize(w);
        w.WriteInt(r.BattleSeed);
        w.WriteBool(r.AtkIsWin);
        w.WriteUShort(r.Time);
        w.WriteUShort(r.Troop);
        w.WriteUShort(r.Build);
        w.WriteByte(r.Star);
        foreach (int n in new int[] { r.Chg_Point, r.Chg_Food, r.Chg_Stone, r.Chg_MaxFood, r.Chg_MaxStone, r.Dec_Point, r.Dec_Food, r.Dec_Stone, r.Dec_MaxFood, r.Dec_MaxStone })
            w.WriteInt(n);
        w.WriteByte(r.GoldTreasure);
        w.WriteByte(r.TotalTreasure);
        w.WriteInt(r.Max_TroopAttack);
        w.WriteInt(r.MapRoleID);
        w.WriteInt(r.ReplayVersion);
        w.WriteUShort(0);
        w.WriteUShort(0);
        w.WriteByte(r.DefIsboss);
        w.WriteByte(r.DragonStyle);
        w.WriteByte(0);
        w.WriteByte(r.DefGuildDefSkillNum);
        for (int i = 0; i < r.DefGuildDefSkillNum; i++)
            w.WriteUShort(r.DefGuildDefSkill[i]);
        w.WriteUShort(0);
        w.WriteByte(r.AtkIcon);
        w.WriteByte(r.DefIcon);
        r.AtkGeneralInfo.Serialize(w);
        r.DefGeneralInfo.Serialize(w);
        w.WriteByte(r.DragonCoinID);
        w.WriteByte(r.DragonCoinLV);
    }

    /// <summary>
    /// Revenge on a raid's attacker (SendMsg_003_009: the index in the revenge list) ->
    /// RcvMsg_003_009: the list's type (1), then 1 and the shield's end while the attacker has a
    /// shield, else 0 and the attacker's RNet_Pvpinfo (its result comes as 003_006); 1 when the
    /// record is no raid on this player, 2 when it was revenged already.
    /// </summary>
    void Rcv_003_009(Connection c, ByteArrayBuffer msg)
    {
        byte index = msg.ReadByte();
        Log(c, string.Format("in  (3,9) revenge for record {0}{1}", index, PlayerText(c)));
        RDBBattleRecord record = index < c.Player.MainInfo.Mail.RevengeRecord.Length ? c.Player.MainInfo.Mail.RevengeRecord[index] : null;
        World.Player atk = record == null || record.Def_ID != c.Player.ID ? null : _World.FindByID(record.Atk_ID);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (atk == null || record.IsRevenge)
        {
            reply.WriteByte(atk == null ? (byte)1 : (byte)2);
            Send(c, 3, 9, reply, atk == null ? "result 1, no raid on this player" : "result 2, revenged already");
            return;
        }
        reply.WriteByte(0);
        reply.WriteByte(1);
        if (Shielded(c, 9, atk, reply))
            return;
        record.IsRevenge = true;
        reply.WriteByte(0);
        Offer(c.Player, atk).Serialize(reply);
        Send(c, 3, 9, reply, string.Format("result 0, revenge on player {0} '{1}'", atk.ID, atk.Info.GameName));
    }

    /// <summary>
    /// A challenge (SendMsg_003_012: from 0 the mail's revenge list, whose index targets the
    /// record's attacker, or 1 a visited player's id; the attack, 1 careful or 2 bold) ->
    /// RcvMsg_003_012: 0, sub 0, from and attack, the stock left of the item it costs (parameter
    /// 37: careful N2 of item N1, bold N4 of item N3), the target's RNet_Pvpinfo and the last
    /// attack on the player; a revenge's record is marked revenged. 1 for no such target (or a record revenged already, as
    /// 003_009 refuses it), 2 for too few items. Attack 0 (the mail's
    /// revenge) asks the choice: 0, sub 0, from, 0 and the two rewards it offers (parameters 35 and
    /// 36's N1, as UI_Challenge shows them), then a count the client skips.
    /// </summary>
    void Rcv_003_012(Connection c, ByteArrayBuffer msg)
    {
        byte from = msg.ReadByte();
        byte type = msg.ReadByte();
        int target = msg.ReadInt();
        Log(c, string.Format("in  (3,12) challenge from {0}, attack {1}, target {2}{3}", from, type, target, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (type != 1 && type != 2)
        {
            reply.WriteByte(0);
            reply.WriteByte(0);
            reply.WriteByte(from);
            reply.WriteByte(0);
            reply.WriteUShort((ushort)_World.Parm(35).N1);
            reply.WriteUShort((ushort)_World.Parm(36).N1);
            reply.WriteInt(0);
            Send(c, 3, 12, reply, string.Format("result 0, the choice: careful item {0}, bold item {1}", _World.Parm(35).N1, _World.Parm(36).N1));
            return;
        }
        RDBBattleRecord[] records = m.Mail.RevengeRecord;
        World.Player def = from == 1 ? _World.FindByID(target) : target < records.Length && !records[target].IsRevenge ? _World.FindByID(records[target].Atk_ID) : null;
        RParm cost = _World.Parm(37);
        int item = type == 1 ? cost.N1 : cost.N3, count = type == 1 ? cost.N2 : cost.N4;
        byte result = def == null || def == c.Player ? (byte)1 : m.ItemS.Quant[item] < count ? (byte)2 : (byte)0;
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 3, 12, reply, result == 1 ? "result 1, no such target" : "result 2, too few items");
            return;
        }
        m.ItemS.Quant[item] = (byte)(m.ItemS.Quant[item] - count);
        if (from == 0)
            records[target].IsRevenge = true;
        c.Player.MainInfo = m;
        _World.Challenges[c.Player.ID] = type;
        reply.WriteByte(0);
        reply.WriteByte(from);
        reply.WriteByte(type);
        reply.WriteByte(m.ItemS.Quant[item]);
        Offer(c.Player, def).Serialize(reply);
        m.LastAtkRP.Serialize(reply);
        Send(c, 3, 12, reply, string.Format("result 0, challenge on player {0} '{1}', item {2} left {3}", def.ID, def.Info.GameName, item, m.ItemS.Quant[item]));
    }

    /// <summary>
    /// A challenge's result (SendMsg_003_013: the target's id, RNet_FightResult, RNet_Replay,
    /// troops and buildings lost, defence points, from, 107) -> RcvMsg_003_013: 1 when the player
    /// is on no challenge of that player. The record goes to both sides and a win takes what its
    /// offer shows (UI_BattleInfo's "+" stores and points; the client reads the new totals), as a
    /// raid's do (Won), and the reward its choice offered: all of drop.dat's row of the attack's item
    /// (parameter 35's N1 careful, 36's bold, as UI_Fudai lists it). The reply: RNet_Reward (the totals), the defender's troops
    /// (none), the win count's flag, the troops' state, no training rows, the defender's name, the
    /// plunder record (with that reward, kind 2, which the city takes as the war screen closes), the troops held, the dragon style, the magic bottles, no general's reward and the morale.
    /// </summary>
    void Rcv_003_013(Connection c, ByteArrayBuffer msg)
    {
        World.Player me = c.Player;
        World.Player def = EndRaid(c, 13, msg, out RNet_FightResult result, out RNet_Replay replay, out RNet_Pvpinfo raid);
        if (def == null)
            return;
        int food = 0, stone = 0, points = 0;
        if (result.Win)
            Won(me, def, raid, out food, out stone, out points);
        KeepRecord(me, def, raid, result, replay, food, stone, points);
        RNet_MainInfo m = me.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        WriteResultHead(reply, me, def);
        RNet_Reward_Treasure[] chosen = new RNet_Reward_Treasure[0];
        RDropItemData drop;
        if (_World.Challenges.Remove(me.ID, out byte type) && result.Win && _World.DropItems.TryGetValue((ushort)_World.Parm((byte)(34 + type)).N1, out drop))
            chosen = Give(me, drop.DropItemInfo, 0);
        RNet_StruggleReward chest = Plunder(me.MainInfo);
        chest.TreasureS = chosen;
        chest.Kind = (byte)(chosen.Length > 0 ? 2 : 0);
        chest.Serialize(reply);
        WriteNowTroop(reply, m.TroopS.Quant);
        WriteMorale(reply, m);
        Send(c, 3, 13, reply, string.Format("result 0, {0} on player {1} '{2}': took food {3} stone {4} points {5}, reward {6}", result.Win ? "won" : "lost", def.ID, def.Info.GameName, food, stone, points,
            string.Join(" ", Array.ConvertAll(chosen, t => t.ID + "x" + t.Num))));
    }

    /// <summary>
    /// The player's look in the rank lists (SendMsg_004_005: the icon, 1 to UI_Rank's 42) ->
    /// RcvMsg_004_005: the icon and the gold left. The first change is free (flag 79, which the
    /// client sets as it takes the reply); later ones cost sale.dat's product 31 in gold, as UI_Rank
    /// prices it. OK with no icon chosen sends the picker's first index, 0:
    /// the look stays as it is, for nothing. 1 for an icon out of range, 2 for too little gold.
    /// </summary>
    void Rcv_004_005(Connection c, ByteArrayBuffer msg)
    {
        byte icon = msg.ReadByte();
        Log(c, string.Format("in  (4,5) look {0}{1}", icon, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        SaleProductData sale;
        _World.SaleProducts.TryGetValue(31, out sale);
        int cost = m.FlagS.GetFlag_Infinity(79) && icon != 0 ? sale.Ruby : 0;
        if (icon == 0)
            icon = m.Local_Npc_ICON_ID;
        byte result = icon > 42 ? (byte)1 : m.Gold < cost ? (byte)2 : (byte)0;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 4, 5, reply, string.Format("result {0}, {1}", result, result == 1 ? "no such look" : "too little gold"));
            return;
        }
        m.FlagS.SetFlag_Infinity(79, true);
        m.Gold -= cost;
        m.Local_Npc_ICON_ID = icon;
        c.Player.MainInfo = m;
        reply.WriteByte(icon);
        reply.WriteInt(m.Gold);
        Send(c, 4, 5, reply, string.Format("result 0, look {0} for {1} gold, gold left {2}", icon, cost, m.Gold));
    }

    /// <summary>
    /// Retrieving raid losses (UI_Retrieve, SendMsg_003_011: 1 draw the tier, 2 take it) ->
    /// RcvMsg_003_011: 1 and the tier drawn (1 copper, 2 silver, 3 gold), or 2 and the new stone,
    /// food and points totals, as UI_Retrieve.CalcRes reckons the tier's share (parameters 12, 11,
    /// 13) of the losses kept in parameter 8's flags, which then clear; the points given back set the
    /// rank level they reach, as a raid's do (RankLevel); and the raids won on the
    /// player are no longer new (UI_PvP_LoseMessage, which leads here, names none of them at the
    /// next login or mailbox). 1 when no raid was won on the player (UI_PvP_LoseMessage, whose
    /// close opens the retrieve for any such raid, also one that took nothing, as long as the client's
    /// copy holds it new: the whole session, also after EndPaidGiftLosses ended it here) or no tier was drawn.
    /// </summary>
    void Rcv_003_011(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (3,11) retrieve step {0}{1}", kind, PlayerText(c)));
        byte tier;
        _World.RetrieveTiers.TryGetValue(c.Player.ID, out tier);
        RParm lost = _World.Parm(8);
        int[] loss = { _World.Progress(c.Player, (ushort)lost.N1), _World.Progress(c.Player, (ushort)lost.N2), _World.Progress(c.Player, (ushort)lost.N3) };
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (!Array.Exists(c.Player.MainInfo.Mail.RevengeRecord, r => r.Def_ID == c.Player.ID && r.AtkIsWin) || (kind == 2 && tier == 0))
        {
            reply.WriteByte(1);
            Send(c, 3, 11, reply, "result 1, nothing to retrieve");
            return;
        }
        reply.WriteByte(0);
        reply.WriteByte(kind);
        if (kind == 1)
        {
            tier = (byte)Random.Shared.Next(1, 4);
            _World.RetrieveTiers[c.Player.ID] = tier;
            reply.WriteByte(tier);
            Send(c, 3, 11, reply, "result 0, tier " + tier);
            return;
        }
        RParm share = _World.Parm((byte)(13 - tier % 3));
        int[] back = new int[3];
        for (int i = 0; i < 3; i++)
        {
            back[i] = (int)Math.Ceiling(loss[i] * share[i + 1] / 100f);
            if (loss[i] > 0)
                _World.AddProgress(c.Player, (ushort)lost[i + 1], -loss[i]);
        }
        _World.RetrieveTiers.Remove(c.Player.ID);
        EndLosses(c.Player);
        RNet_MainInfo m = c.Player.MainInfo;
        m.Stone += back[0];
        m.Food += back[1];
        m.PointS += back[2];
        RankLevel(m);
        c.Player.MainInfo = m;
        reply.WriteInt(m.Stone);
        reply.WriteInt(m.Food);
        reply.WriteInt(m.PointS);
        Send(c, 3, 11, reply, string.Format("result 0, back stone {0} food {1} points {2}", back[0], back[1], back[2]));
    }

    /// <summary>
    /// After a login's main info (Rcv_002_002), which carries the raids won on the player to
    /// UI_PvP_LoseMessage: where the message's close leads to the paid gift (a store at its castle
    /// level's cap, or none of parameter 210's counters), which tells the server nothing (013_002,
    /// which would, has no caller), they are no longer new, so the next login no longer brings the
    /// message back; the client keeps its own copy for the session, where a store falling under its
    /// cap turns the close to the retrieve, which needs no newness. Where it leads to the retrieve
    /// they stay new until its step 2 (Rcv_003_011).
    /// </summary>
    void EndPaidGiftLosses(World.Player p)
    {
        RNet_MainInfo m = p.MainInfo;
        LevelData castle = _World.Levels[CastleLv(m)];
        RParm counters = _World.Parm(210);
        if (m.Food < castle.foodmax && m.Stone < castle.stonemax
            && (_World.Progress(p, (ushort)counters.N1) != 0 || _World.Progress(p, (ushort)counters.N2) != 0 || _World.Progress(p, (ushort)counters.N3) != 0))
            return;
        EndLosses(p);
    }

    /// <summary>The raids won on the player are no longer new: no loss message names them at the next login or mailbox.</summary>
    static void EndLosses(World.Player p)
    {
        foreach (RDBBattleRecord r in p.MainInfo.Mail.RevengeRecord)
            if (r.Def_ID == p.ID && r.AtkIsWin)
                r.IsNew = false;
    }
}
