// Stands in for the game server's battle side: troops sent onto a battlefield, a mission's result
// with its reward from mission.dat's and drop.dat's rows, a mission left before its battle or started
// again, a raid left or retried; explore (UI_Explore): tiles, the lucky and the super map's explores,
// an explore enemy's fight.
using System;
using System.Collections.Generic;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>
    /// Troops sent onto the battlefield (SendMsg_007_010: a count, then RNet_DecTroop each) ->
    /// RcvMsg_007_010: 0 when the world held them all (they leave the camp), else 1 and the troops
    /// the world holds (RDBTroopS.DeserializeNowTroop).
    /// </summary>
    void Rcv_007_010(Connection c, ByteArrayBuffer msg)
    {
        RDBTroopS_Quant quant = c.Player.MainInfo.TroopS.Quant;
        ushort count = msg.ReadUShort();
        RNet_DecTroop[] sent = new RNet_DecTroop[count];
        bool held = true;
        string text = string.Empty;
        for (int i = 0; i < count; i++)
        {
            sent[i].Deserialize(msg);
            held &= sent[i].TroopID < quant.Length && quant[sent[i].TroopID] >= sent[i].Num;
            text += string.Format(" {0}x{1}", sent[i].Num, sent[i].TroopID);
        }
        Log(c, string.Format("in  (7,10) troops sent{0}{1}", text, PlayerText(c)));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (!held)
        {
            reply.WriteByte(1);
            WriteNowTroop(reply, quant);
            Send(c, 7, 10, reply, "result 1, the world holds fewer troops: its troops");
            return;
        }
        foreach (RNet_DecTroop t in sent)
        {
            quant[t.TroopID] -= t.Num;
            c.Player.TroopsSent[t.TroopID] = c.Player.TroopsSent.GetValueOrDefault(t.TroopID) + t.Num;
        }
        reply.WriteByte(0);
        Send(c, 7, 10, reply, "result 0, " + quant.TotalQuant + " troops left in the camp");
    }

    /// <summary>
    /// A mission's result (SendMsg_003_001: mission id, defence points, RNet_FightResult) ->
    /// RcvMsg_003_001: 1 for a mission mission.dat doesn't have; else a win passes the mission with
    /// its stars and counts task 1, BattleReward gives what the battle gives, and the reply holds
    /// the world's troops, RNet_Reward (the totals, the treasures), the troop rows and the battle's
    /// end (WriteBattleEnd).
    /// </summary>
    void Rcv_003_001(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        int defPoint = msg.ReadInt();
        RNet_FightResult result = new RNet_FightResult();
        result.Deserialize(msg);
        Log(c, string.Format("in  (3,1) mission {0} result win {1} stars {2}, defence {3}{4}", id, result.Win, result.Star, defPoint, PlayerText(c)));
        MissionData mission;
        if (NoMission(c, 1, id, out mission))
            return;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (result.Win)
        {
            c.Player.MainInfo.Mission.SetPass(id);
            if (result.Star > c.Player.MainInfo.Mission.Rank(id) && result.Star < 4)
                c.Player.MainInfo.Mission.StarS[result.Star, id / 8] = c.Player.MainInfo.Mission.StarS[result.Star, id / 8].SetBitsBoolean((byte)(id % 8), true);
            _World.AddProgress(c.Player, 10011, 1);
        }
        RNet_Reward totals = BattleReward(c.Player, result, mission);
        RNet_MainInfo m = c.Player.MainInfo;

        reply.WriteByte(0);
        reply.WriteByte(id);
        reply.WriteByte(result.Star);
        reply.WriteBool(result.Win);
        m.TroopS.Quant.Serialize(reply);
        totals.Serialize(reply);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        reply.WriteBool(m.TroopS.IS_TroopOverMax);
        reply.WriteByte(0);
        WriteNowTroop(reply, m.TroopS.Quant);
        WriteBattleEnd(reply, m);
        Send(c, 3, 1, reply, string.Format("result 0, mission {0} {1}, food {2} stone {3} gold {4}, {5} treasures", id, result.Win ? "passed" : "lost", m.Food, m.Stone, m.Gold, totals.TreasureS.Length));
    }

    /// <summary>
    /// A tech's practice battle ended (UI_LvupDetail's 教學關卡, missions 112-119; SendMsg_003_024:
    /// mission id, defence points, RNet_FightResult) -> RcvMsg_003_024: 1 for a mission mission.dat
    /// doesn't have; else the mission, passed when won, the totals (RNet_Reward: a first win adds the
    /// row's food, stone, gold and drop, as the battle's loot shows only before a pass), the tech it
    /// teaches (GlobalFunction.GetEducationNPCID) open after a win, and its training flag
    /// (GetTechEducationFlag), 3 after a win: past the states 0-2 the tech tree badges. The practice's
    /// troops are lent by the client (none sent with 007_010), so none leave the camp.
    /// </summary>
    void Rcv_003_024(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        int defPoint = msg.ReadInt();
        RNet_FightResult result = new RNet_FightResult();
        result.Deserialize(msg);
        Log(c, string.Format("in  (3,24) practice {0} result win {1}, defence {2}{3}", id, result.Win, defPoint, PlayerText(c)));
        MissionData mission;
        if (NoMission(c, 24, id, out mission))
            return;
        World.Player p = c.Player;
        ushort tech = GlobalFunction.GetEducationNPCID(id);
        ushort flag = (ushort)Math.Max(GlobalFunction.GetTechEducationFlag(tech), 0);
        List<RNet_Reward_Treasure> drops = new List<RNet_Reward_Treasure>();
        if (result.Win)
        {
            if (!p.MainInfo.Mission.Pass(id))
            {
                p.MainInfo.Food += mission.Food;
                p.MainInfo.Stone += mission.Stone;
                p.MainInfo.Gold += mission.Money;
                drops = Drop(p, mission.DropID);
            }
            p.MainInfo.Mission.SetPass(id);
            p.MainInfo.Tech_Tree.SetOpen(tech, true);
            if (tech <= 100 && p.MainInfo.Tech_Tree.TroopSLv[tech] == 0)
                p.MainInfo.Tech_Tree.TroopSLv[tech] = 1;
            _World.AddProgress(p, flag, 3 - _World.Progress(p, flag));
        }
        RNet_Reward totals = Totals(p.MainInfo);
        totals.TreasureS = drops.ToArray();
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(id);
        reply.WriteBool(result.Win);
        totals.Serialize(reply);
        reply.WriteUShort(tech);
        reply.WriteBool(p.MainInfo.Tech_Tree.Opened(tech));
        reply.WriteUShort(flag);
        reply.WriteInt(_World.Progress(p, flag));
        Send(c, 3, 24, reply, string.Format("result 0, practice {0} {1}, tech {2} open {3}, flag {4} = {5}, food {6} stone {7}", id, result.Win ? "passed" : "lost", tech, p.MainInfo.Tech_Tree.Opened(tech), flag, _World.Progress(p, flag), p.MainInfo.Food, p.MainInfo.Stone));
    }

    /// <summary>A battle's mission that mission.dat doesn't have: the reply's 1, sent.</summary>
    bool NoMission(Connection c, byte subno, byte id, out MissionData mission)
    {
        if (_World.Missions.TryGetValue(id, out mission))
            return false;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(1);
        Send(c, 3, subno, reply, "result 1, no mission " + id);
        return true;
    }

    /// <summary>
    /// A battle ended: the troops it lost leave the camp, less those 007_010 already took, and the
    /// magic bottles it spent (MagicBottleUseNum) leave the bag (item 14).
    /// </summary>
    static void TroopsLost(World.Player p, RNet_FightResult result)
    {
        p.MainInfo.ItemS.Quant[14] = (byte)Math.Max(0, p.MainInfo.ItemS.Quant[14] - result.MagicBottleUseNum);
        RDBTroopS_Quant quant = p.MainInfo.TroopS.Quant;
        foreach (RNet_DecTroop t in result.TotalDecTroopS)
        {
            int left = t.Num - p.TroopsSent.GetValueOrDefault(t.TroopID);
            if (left > 0 && t.TroopID < quant.Length)
                quant[t.TroopID] = (byte)Math.Max(0, quant[t.TroopID] - left);
        }
        p.TroopsSent.Clear();
    }

    /// <summary>
    /// A battle on a mission's map ended: the troops it sent leave the camp (less those 007_010
    /// took), and the quick shop's purchases (TroopNumsPlus, UI_BattleMutual) cost parameter 69's N1
    /// gems each; a win adds the row's food, stone and gold and its drop.dat row's treasures and counts
    /// a battle won (achievement kind 1). The totals after it, with the treasures.
    /// </summary>
    RNet_Reward BattleReward(World.Player p, RNet_FightResult result, MissionData mission)
    {
        TroopsLost(p, result);
        p.MainInfo.Gold -= result.TroopNumsPlus * _World.Parm(69).N1;
        List<RNet_Reward_Treasure> drops = new List<RNet_Reward_Treasure>();
        if (result.Win)
        {
            p.MainInfo.Food += mission.Food;
            p.MainInfo.Stone += mission.Stone;
            p.MainInfo.Gold += mission.Money;
            _World.AddProgress(p, 10001, 1);
            drops = Drop(p, mission.DropID);
        }
        RNet_Reward totals = Totals(p.MainInfo);
        totals.TreasureS = drops.ToArray();
        return totals;
    }

    /// <summary>A battle result's last fields: the magic bottles, no general's reward, the morale.</summary>
    static void WriteBattleEnd(ByteArrayBuffer reply, RNet_MainInfo m)
    {
        reply.WriteByte(m.ItemS.Quant[14]);
        new RNet_GeneralReward { GeneralS = new RNet_GeneralExp[0] }.Serialize(reply);
        reply.WriteByte(m.GeneralBag.Morale);
        reply.WriteDateTime(m.GeneralBag.AddMoraleTime);
    }

    /// <summary>
    /// An explore's enemy fought (UI_Explore's enemy tile, the battle on Parm 222-225's mission map;
    /// SendMsg_003_015: the tile's kind, the mission id, defence points, RNet_FightResult, troops
    /// and buildings fallen) -> RcvMsg_003_015: the troops, RNet_Reward (a win gives the mission
    /// row's reward, as 003_001, and passes nothing), the troop rows, no flags, the battle's end;
    /// 1 for a mission mission.dat doesn't have.
    /// </summary>
    void Rcv_003_015(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        byte id = msg.ReadByte();
        msg.ReadInt();
        RNet_FightResult result = new RNet_FightResult();
        result.Deserialize(msg);
        Log(c, string.Format("in  (3,15) explore enemy {0} on mission {1}'s map, win {2}{3}", kind, id, result.Win, PlayerText(c)));
        MissionData mission;
        if (NoMission(c, 15, id, out mission))
            return;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        RNet_Reward totals = BattleReward(c.Player, result, mission);
        RNet_MainInfo m = c.Player.MainInfo;
        reply.WriteByte(0);
        m.TroopS.Quant.Serialize(reply);
        totals.Serialize(reply);
        reply.WriteBool(m.TroopS.IS_TroopOverMax);
        reply.WriteByte(0);
        WriteNowTroop(reply, m.TroopS.Quant);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        reply.WriteByte(0);
        WriteBattleEnd(reply, m);
        Send(c, 3, 15, reply, string.Format("result 0, explore enemy {0}, food {1} stone {2} gold {3}, {4} treasures", result.Win ? "beaten" : "not beaten", m.Food, m.Stone, m.Gold, totals.TreasureS.Length));
    }

    /// <summary>
    /// A drop.dat row's treasures, given to the player: Pack times one of its items, picked by the
    /// items' Rate, Value of it.
    /// </summary>
    List<RNet_Reward_Treasure> Drop(World.Player p, ushort id)
    {
        List<RNet_Reward_Treasure> found = new List<RNet_Reward_Treasure>();
        RDropItemData row;
        if (!_World.DropItems.TryGetValue(id, out row))
            return found;
        int total = 0;
        foreach (RDropItemInfo info in row.DropItemInfo)
            total += info.ContentID == 0 ? 0 : info.Rate;
        for (int n = 0; n < row.Pack && total > 0; n++)
        {
            int roll = Random.Shared.Next(total);
            foreach (RDropItemInfo info in row.DropItemInfo)
            {
                if (info.ContentID == 0 || (roll -= info.Rate) >= 0)
                    continue;
                _World.AddItem(p, info.ContentID, info.Value);
                found.Add(new RNet_Reward_Treasure { Kind = 1, ID = info.ContentID, Num = info.Value });
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// A mission left before its battle (SendMsg_003_003: the mission id as an int, troops and
    /// buildings fallen) -> RcvMsg_003_003: 0, no creator mark, no dex or city flag, the camp's
    /// fullness and no troop rows; the battle's troops that already left the camp (007_010) stay
    /// gone, and the mission is not passed.
    /// </summary>
    void Rcv_003_003(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        int dieArmy = msg.ReadInt();
        int dieBuild = msg.ReadInt();
        Log(c, string.Format("in  (3,3) mission {0} left, {1} troops and {2} buildings fallen{3}", id, dieArmy, dieBuild, PlayerText(c)));
        c.Player.TroopsSent.Clear();
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(0);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        reply.WriteBool(c.Player.MainInfo.TroopS.IS_TroopOverMax);
        reply.WriteByte(0);
        Send(c, 3, 3, reply, "result 0, mission " + id + " left");
    }

    /// <summary>
    /// A mission started again from UI_BattleSelect's repeat button (SendMsg_003_020: the button's
    /// tag, the mission id) -> RcvMsg_003_020: 0 and the stone left; a passed mission costs
    /// Parm 4's N1 ten-thousandths of the castle's stone room (rounded up), one not yet passed is
    /// free. 1 for a mission mission.dat doesn't have or too little stone.
    /// </summary>
    void Rcv_003_020(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        byte id = msg.ReadByte();
        Log(c, string.Format("in  (3,20) mission {0} started again (button {1}){2}", id, kind, PlayerText(c)));
        World.Player p = c.Player;
        int need = !p.MainInfo.Mission.Pass(id) ? 0
            : (int)Math.Ceiling(_World.Levels[CastleLv(p.MainInfo)].stonemax * (float)_World.Parm(4).N1 / 10000.0f);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (!_World.Missions.ContainsKey(id) || p.MainInfo.Stone < need)
        {
            reply.WriteByte(1);
            Send(c, 3, 20, reply, string.Format("result 1, no mission {0} or less stone than {1}", id, need));
            return;
        }
        p.MainInfo.Stone -= need;
        reply.WriteByte(0);
        reply.WriteInt(p.MainInfo.Stone);
        Send(c, 3, 20, reply, string.Format("result 0, {0} stone paid, {1} left", need, p.MainInfo.Stone));
    }

    /// <summary>
    /// A raid left while its city is viewed (UI_BattleTime's give-up, SendMsg_003_021) ->
    /// RcvMsg_003_021: 0; the raid offered ends without a result.
    /// </summary>
    void Rcv_003_021(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (3,21) raid left" + PlayerText(c));
        _World.Raids.Remove(c.Player.ID);
        c.Player.TroopsSent.Clear();
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        Send(c, 3, 21, reply, "result 0, raid left");
    }

    /// <summary>
    /// The last raid's defender attacked again (UI_MissionDetail's retry, SendMsg_003_007: the
    /// player's ReTryID, the PvP discount event) -> RcvMsg_003_007: 0, then 1 and the shield's end
    /// for a shielded defender, else 0 and RNet_Pvpinfo (after the raid's food, lvdetail.dat's
    /// pvpfood at the dragon's level, as StartRaid takes it); 1 for no such player, 2 for too
    /// little food.
    /// </summary>
    void Rcv_003_007(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        new rDb_EventControl_Info().Deserialize(msg);
        Log(c, string.Format("in  (3,7) raid player {0} again{1}", id, PlayerText(c)));
        World.Player me = c.Player, def = _World.FindByID(id);
        int cost = _World.Levels[DragonLv(me.MainInfo)].pvpfood;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (def == null || def == me || me.MainInfo.Food < cost)
        {
            reply.WriteByte(def == null || def == me ? (byte)1 : (byte)2);
            Send(c, 3, 7, reply, def == null || def == me ? "result 1, no such player" : "result 2, too little food");
            return;
        }
        reply.WriteByte(0);
        if (Shielded(c, 7, def, reply))
            return;
        me.MainInfo.Food -= cost;
        reply.WriteByte(0);
        Offer(me, def).Serialize(reply);
        Send(c, 3, 7, reply, string.Format("result 0, raid on player {0} '{1}' again, cost {2} food", def.ID, def.Info.GameName, cost));
    }

    /// <summary>
    /// A raid on a chosen player (retry, revenge) while that player has a shield: the reply's 1 and
    /// the shield's end, sent; false (nothing written) when the player has none.
    /// </summary>
    bool Shielded(Connection c, byte subno, World.Player def, ByteArrayBuffer reply)
    {
        if (def.MainInfo.ShieldTime <= DateTime.Now)
            return false;
        reply.WriteByte(1);
        reply.WriteDateTime(def.MainInfo.ShieldTime);
        Send(c, 3, subno, reply, string.Format("result 0, player {0} has a shield until {1}", def.ID, def.MainInfo.ShieldTime));
        return true;
    }

    /// <summary>
    /// The troops the world holds, as RDBTroopS.DeserializeNowTroop reads them: a count, then
    /// RNet_DecTroop (number, troop id) for each troop held.
    /// </summary>
    static void WriteNowTroop(ByteArrayBuffer reply, RDBTroopS_Quant quant)
    {
        List<RNet_DecTroop> held = new List<RNet_DecTroop>();
        for (int i = 0; i < quant.Length; i++)
            if (quant[i] > 0)
                held.Add(new RNet_DecTroop { TroopID = (byte)i, Num = quant[i] });
        reply.WriteUShort((ushort)held.Count);
        foreach (RNet_DecTroop t in held)
            t.Serialize(reply);
    }

    /// <summary>
    /// A battle result's RNet_Reward: the player's totals after it (points, food, stone, gold, level,
    /// experience), no treasure.
    /// </summary>
    static RNet_Reward Totals(RNet_MainInfo m)
    {
        RNet_Reward reward = new RNet_Reward();
        reward.Clear();
        reward.AddPoint = m.PointS;
        reward.Food = m.Food;
        reward.Stone = m.Stone;
        reward.Money = m.Gold;
        reward.LV = m.Lv;
        reward.Exp = m.Exp;
        reward.TreasureS = new RNet_Reward_Treasure[0];
        return reward;
    }

    /// <summary>
    /// A tile of the explore map explored (UI_Explore, SendMsg_003_014: the tile's kind, the explore
    /// discount event, the cost type 0 food / 1 stone) -> RcvMsg_003_014: RNet_StruggleReward (the
    /// totals after it and what was found), the day's explore count (flag Parm 219.N4), the day's
    /// prizes (flag Parm 216.N4), the lucky count, no third flag. Today's first Parm 215.N1 explores
    /// cost Parm 219's share of the castle's food or stone room, the rest up to 215.N2 sale row 33's
    /// gems; a treasure (kinds 1, 2) finds Parm 217.N1's item while the day's prizes are under
    /// 217.N2; a bomb (118) finds nothing and takes the stone held when it is less than the price;
    /// every explore adds 217.N3 to the luck. 1 past the day's explores or for too little to pay.
    /// </summary>
    void Rcv_003_014(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        new rDb_EventControl_Info().Deserialize(msg);
        byte costType = msg.ReadByte();
        Log(c, string.Format("in  (3,14) explore tile kind {0}, paid with {1}{2}", kind, costType == 0 ? "food" : "stone", PlayerText(c)));
        World.Player p = c.Player;
        ExploreToday(p);
        RParm times = _World.Parm(215), cost = _World.Parm(219);
        int count = _World.Progress(p, (ushort)cost.N4);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (count >= times.N2 || !PayExplore(ref p.MainInfo, count, costType, kind == 118))
        {
            reply.WriteByte(1);
            Send(c, 3, 14, reply, string.Format("result 1, {0} explores today of {1}, or too little to pay", count, times.N2));
            return;
        }
        _World.AddProgress(p, (ushort)cost.N4, 1);
        RNet_StruggleReward reward = ExploreReward(p, kind, kind == 1 || kind == 2 ? 1 : 0);
        reply.WriteByte(0);
        reward.Serialize(reply);
        WriteFlag(reply, p, (ushort)cost.N4);
        WriteFlag(reply, p, (ushort)_World.Parm(216).N4);
        reply.WriteByte(p.MainInfo.Explore_Lucky);
        WriteFlag(reply, p, 0);
        Send(c, 3, 14, reply, ExploreText(p, reward));
    }

    /// <summary>
    /// The lucky explore (UI_Explore's ore button at 100 luck, SendMsg_003_018) -> RcvMsg_003_018:
    /// RNet_StruggleReward (an explore's find, kind 1, outside the day's prizes, as the reply carries
    /// no count of them) and the luck, back to 0; 1 below 100 luck.
    /// </summary>
    void Rcv_003_018(Connection c, ByteArrayBuffer msg)
    {
        World.Player p = c.Player;
        Log(c, string.Format("in  (3,18) lucky explore at luck {0}{1}", p.MainInfo.Explore_Lucky, PlayerText(c)));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (p.MainInfo.Explore_Lucky < 100)
        {
            reply.WriteByte(1);
            Send(c, 3, 18, reply, "result 1, luck under 100");
            return;
        }
        RNet_StruggleReward reward = ExploreReward(p, 1, 1, false);
        p.MainInfo.Explore_Lucky = 0;
        reply.WriteByte(0);
        reward.Serialize(reply);
        reply.WriteByte(p.MainInfo.Explore_Lucky);
        Send(c, 3, 18, reply, ExploreText(p, reward));
    }

    /// <summary>
    /// Explores of the super map (UI_Explore, SendMsg_003_019: how many, 1 when the free time has
    /// come) -> RcvMsg_003_019: RNet_StruggleReward (each explore's find, kind 1), the day's super
    /// explores (flag Parm 231.N3), the day's prizes, the luck, the next free time, no third flag.
    /// One explore is free once a day (the next free time is the next day's start); else Parm
    /// 245's N1 explores cost its N2 gems, one sale row 37's. 1 past Parm 231.N2 explores a day or
    /// for too few gems.
    /// </summary>
    void Rcv_003_019(Connection c, ByteArrayBuffer msg)
    {
        byte num = msg.ReadByte();
        World.Player p = c.Player;
        bool free = msg.ReadByte() == 1 && num == 1 && DateTime.Now >= p.MainInfo.Explore_Spec_FreeTime;
        Log(c, string.Format("in  (3,19) {0} super explores{1}{2}", num, free ? ", free" : string.Empty, PlayerText(c)));
        ExploreToday(p);
        RParm super = _World.Parm(231), many = _World.Parm(245);
        SaleProductData sale;
        _World.SaleProducts.TryGetValue(37, out sale);
        int gems = free ? 0 : num == many.N1 ? many.N2 : sale.Ruby * num;
        int count = _World.Progress(p, (ushort)super.N3);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (num == 0 || count + num > super.N2 || p.MainInfo.Gold < gems)
        {
            reply.WriteByte(1);
            Send(c, 3, 19, reply, string.Format("result 1, {0} super explores today of {1}, or fewer gems than {2}", count, super.N2, gems));
            return;
        }
        p.MainInfo.Gold -= gems;
        if (free)
            p.MainInfo.Explore_Spec_FreeTime = DateTime.Today.AddDays(1);
        _World.AddProgress(p, (ushort)super.N3, num);
        RNet_StruggleReward reward = ExploreReward(p, 1, num);
        reply.WriteByte(0);
        reward.Serialize(reply);
        WriteFlag(reply, p, (ushort)super.N3);
        WriteFlag(reply, p, (ushort)_World.Parm(216).N4);
        reply.WriteByte(p.MainInfo.Explore_Lucky);
        reply.WriteDouble(EngineTools.CSharpToDelphiTime(p.MainInfo.Explore_Spec_FreeTime));
        WriteFlag(reply, p, 0);
        Send(c, 3, 19, reply, ExploreText(p, reward) + ", next free " + p.MainInfo.Explore_Spec_FreeTime);
    }

    /// <summary>
    /// The explore's price as UI_Explore.RefreshReward shows it: under Parm 215.N1 explores today,
    /// Parm 219's share (N1 + N2 a count, at most N3 percent) of the castle level's food or stone
    /// room, what is held short of it bought with gems as UI_Explore.Translate_MetalToMoney prices
    /// it (Explore_By_Money); after, sale row 33's gems. A bomb, which UI_Explore sends at once (its
    /// tap refuses only no stone, and only when Parm 215.N3 names the stone), takes what is held when
    /// that is less. False when the player holds too few gems.
    /// </summary>
    bool PayExplore(ref RNet_MainInfo m, int count, byte costType, bool bomb)
    {
        if (count >= _World.Parm(215).N1)
        {
            SaleProductData sale;
            _World.SaleProducts.TryGetValue(33, out sale);
            if (m.Gold < sale.Ruby)
                return false;
            m.Gold -= sale.Ruby;
            return true;
        }
        RParm cost = _World.Parm(219);
        int pct = Math.Min(cost.N1 + cost.N2 * count, cost.N3);
        LevelData lv = _World.Levels[CastleLv(m)];
        int need = (int)((costType == 0 ? lv.foodmax : lv.stonemax) * (pct / 100.0f)), held = costType == 0 ? m.Food : m.Stone;
        int gems = bomb || held >= need ? 0 : ResourceGold(m, need - held, costType == 0);
        if (m.Gold < gems)
            return false;
        m.Gold -= gems;
        need = Math.Min(need, held);
        if (costType == 0)
            m.Food -= need;
        else
            m.Stone -= need;
        return true;
    }

    /// <summary>
    /// What explores find: n (at most) of Parm 217.N1's item, when counted while the day's prizes
    /// (flag Parm 216.N4) stay within 217.N2, in the kind's chest (1 the super map's, else 2, as
    /// UI_Explore.SetReward sets them), the luck raised by 217.N3 (at most 100); the totals after it.
    /// </summary>
    RNet_StruggleReward ExploreReward(World.Player p, byte kind, int n, bool counted = true)
    {
        RParm prize = _World.Parm(217);
        ushort flag = (ushort)_World.Parm(216).N4;
        if (counted)
            n = Math.Min(n, prize.N2 - _World.Progress(p, flag));
        List<RNet_Reward_Treasure> found = new List<RNet_Reward_Treasure>();
        if (n > 0 && _World.Items.ContainsKey((ushort)prize.N1))
        {
            _World.AddItem(p, (ushort)prize.N1, n);
            if (counted)
                _World.AddProgress(p, flag, n);
            found.Add(new RNet_Reward_Treasure { ChestKind = kind == 1 ? kind : (byte)2, Kind = 1, ID = (ushort)prize.N1, Num = n });
        }
        p.MainInfo.Explore_Lucky = (byte)Math.Min(100, p.MainInfo.Explore_Lucky + prize.N3);
        return new RNet_StruggleReward { Food = p.MainInfo.Food, Stone = p.MainInfo.Stone, Money = p.MainInfo.Gold, TreasureS = found.ToArray(), Kind = kind };
    }

    static string ExploreText(World.Player p, RNet_StruggleReward reward)
    {
        string found = reward.TreasureS.Length == 0 ? "nothing" : reward.TreasureS[0].Num + "x item " + reward.TreasureS[0].ID;
        return string.Format("result 0, found {0}, luck {1}, food {2} stone {3} gold {4}", found, p.MainInfo.Explore_Lucky, p.MainInfo.Food, p.MainInfo.Stone, p.MainInfo.Gold);
    }

    /// <summary>
    /// A new day clears the explore's day counts (the flags of Parm 219.N4, 216.N4 and 231.N3, their
    /// slots freed as the client frees them), as UI_Explore's "come back tomorrow" says; the main
    /// info (002_002) and the explores ask it first.
    /// </summary>
    void ExploreToday(World.Player p)
    {
        if (p.ExploreDay == DateTime.Today)
            return;
        p.ExploreDay = DateTime.Today;
        int[] counts = { _World.Parm(219).N4, _World.Parm(216).N4, _World.Parm(231).N3 };
        foreach (RDBFlagTmpType t in p.MainInfo.FlagS.FlagS_Temporary)
        {
            if (t.EvntID != 0 && Array.IndexOf(counts, (int)t.EvntID) >= 0)
            {
                t.EvntID = 0;
                t.EvntStatus = 0;
            }
        }
    }

    /// <summary>A temporary flag as the replies carry it: its id and the world's count.</summary>
    void WriteFlag(ByteArrayBuffer reply, World.Player p, ushort id)
    {
        reply.WriteUShort(id);
        reply.WriteInt(id == 0 ? 0 : _World.Progress(p, id));
    }
}
