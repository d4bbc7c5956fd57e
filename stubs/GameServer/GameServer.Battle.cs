// Stands in for the game server's battle side: troops sent onto a battlefield, and a mission's result
// with its reward from mission.dat's row.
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
            quant[t.TroopID] -= t.Num;
        reply.WriteByte(0);
        Send(c, 7, 10, reply, "result 0, " + quant.TotalQuant + " troops left in the camp");
    }

    /// <summary>
    /// A mission's result (SendMsg_003_001: mission id, defence points, RNet_FightResult) ->
    /// RcvMsg_003_001: 1 for a mission mission.dat doesn't have; else a win passes the mission
    /// with its stars, adds the row's food, stone and gold and counts a battle won (achievement
    /// kind 1, task 1), and the reply holds the world's troops,
    /// RNet_Reward (the totals), the troop rows, the magic bottles, no general's reward and the morale.
    /// </summary>
    void Rcv_003_001(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        int defPoint = msg.ReadInt();
        RNet_FightResult result = new RNet_FightResult();
        result.Deserialize(msg);
        Log(c, string.Format("in  (3,1) mission {0} result win {1} stars {2}, defence {3}{4}", id, result.Win, result.Star, defPoint, PlayerText(c)));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        MissionData mission;
        if (!_World.Missions.TryGetValue(id, out mission))
        {
            reply.WriteByte(1);
            Send(c, 3, 1, reply, "result 1, no such mission");
            return;
        }
        RNet_MainInfo m = c.Player.MainInfo;
        if (result.Win)
        {
            m.Mission.SetPass(id);
            if (result.Star > m.Mission.Rank(id) && result.Star < 4)
                m.Mission.StarS[result.Star, id / 8] = m.Mission.StarS[result.Star, id / 8].SetBitsBoolean((byte)(id % 8), true);
            m.Food += mission.Food;
            m.Stone += mission.Stone;
            m.Gold += mission.Money;
            c.Player.MainInfo = m;
            _World.AddProgress(c.Player, 10001, 1);
            _World.AddProgress(c.Player, 10011, 1);
        }

        reply.WriteByte(0);
        reply.WriteByte(id);
        reply.WriteByte(result.Star);
        reply.WriteBool(result.Win);
        m.TroopS.Quant.Serialize(reply);
        RNet_Reward reward = new RNet_Reward();
        reward.Clear();
        reward.AddPoint = m.PointS;
        reward.Food = m.Food;
        reward.Stone = m.Stone;
        reward.Money = m.Gold;
        reward.LV = m.Lv;
        reward.Exp = m.Exp;
        reward.TreasureS = new RNet_Reward_Treasure[0];
        reward.Serialize(reply);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        reply.WriteBool(m.TroopS.IS_TroopOverMax);
        reply.WriteByte(0);
        WriteNowTroop(reply, m.TroopS.Quant);
        reply.WriteByte(m.ItemS.Quant[14]);
        new RNet_GeneralReward { GeneralS = new RNet_GeneralExp[0] }.Serialize(reply);
        reply.WriteByte(m.GeneralBag.Morale);
        reply.WriteDateTime(m.GeneralBag.AddMoraleTime);
        Send(c, 3, 1, reply, string.Format("result 0, mission {0} {1}, food {2} stone {3} gold {4}", id, result.Win ? "passed" : "lost", m.Food, m.Stone, m.Gold));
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
}
