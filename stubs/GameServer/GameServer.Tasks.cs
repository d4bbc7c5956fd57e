// Stands in for the game server's achievements and tasks: an achievement's reward (035_001), the rating
// prompt's choice (035_002) and a task's reward (004_007), checked against the player's progress as
// achieve.dat and Tasks.dat count it (player and dragon levels, the world's progress flags).
using System;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>
    /// An achievement's reward (SendMsg_035_001: the achievement id) -> RcvMsg_035_001: the flag the
    /// client marks as claimed, 1, then RNet_SimpleReward (the reward item's new count, the resource
    /// totals). 1 for an unknown achievement, 2 when it is claimed already, 3 when it isn't reached.
    /// </summary>
    void Rcv_035_001(Connection c, ByteArrayBuffer msg)
    {
        ushort id = msg.ReadUShort();
        Log(c, string.Format("in  (35,1) achievement {0}{1}", id, PlayerText(c)));
        World.Player p = c.Player;
        AchieveData row;
        byte result = 0;
        if (!_World.Achieve.TryGetValue(id, out row))
            result = 1;
        else if (p.MainInfo.FlagS.GetFlag_Infinity(row.ReceiveFlagID))
            result = 2;
        else if (_World.AchieveProgress(p, row.Kind) < row.AchievedValue)
            result = 3;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 35, 1, reply, string.Format("result {0}", result));
            return;
        }

        p.MainInfo.FlagS.SetFlag_Infinity(row.ReceiveFlagID, true);
        p.MainInfo.Gold += row.Money;
        RNet_SimpleReward reward = new RNet_SimpleReward();
        if (row.ItemId > 0)
        {
            reward.ItemID = row.ItemId;
            reward.ItemNum = (byte)_World.AddItem(p, row.ItemId, row.Number);
        }
        reward.Food = p.MainInfo.Food;
        reward.Stone = p.MainInfo.Stone;
        reward.Gold = p.MainInfo.Gold;
        reply.WriteUShort(row.ReceiveFlagID);
        reply.WriteByte(1);
        reward.Serialize(reply);
        Send(c, 35, 1, reply, string.Format("result 0, flag {0}, item {1} now {2}, gold {3}", row.ReceiveFlagID, reward.ItemID, reward.ItemNum, reward.Gold));
    }

    /// <summary>
    /// The rating prompt's choice (SendMsg_035_002 from UI_Beginer.CloseFeedBack: 0 close, 1 later, 2 rate)
    /// -> RcvMsg_035_002: result, then the kind. The world keeps the flag the client set for it (62, 61, 49),
    /// so the next login's main info carries it.
    /// </summary>
    void Rcv_035_002(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (35,2) rating prompt kind {0}{1}", kind, PlayerText(c)));
        if (kind <= 2)
            c.Player.MainInfo.FlagS.SetFlag_Infinity(new ushort[] { 62, 61, 49 }[kind], true);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(kind <= 2 ? (byte)0 : (byte)1);
        reply.WriteByte(kind);
        Send(c, 35, 2, reply, kind <= 2 ? "result 0" : "result 1, no such kind");
    }

    /// <summary>
    /// A task's reward (SendMsg_004_007: the task id) -> RcvMsg_004_007: RNet_StruggleReward, the food
    /// and stone totals after Item1count's and Item2count's share of the castle's room, as UI_Task shows
    /// them; its treasures the food and ore gained (item 20001 kind 2, 20002 kind 3, as the mailbox builds
    /// them), then Item3 (kind 1), the third the client tags. 1 for an unknown task, 2 when it is claimed
    /// already, 3 when its flag isn't reached.
    /// </summary>
    void Rcv_004_007(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        Log(c, string.Format("in  (4,7) task {0}{1}", id, PlayerText(c)));
        World.Player p = c.Player;
        RDBFlagS flags = p.MainInfo.FlagS;
        TaskData row;
        byte result = 0;
        if (!_World.Tasks.TryGetValue(id, out row))
            result = 1;
        else if (flags.GetFlag_Infinity(row.AwardFlagID))
            result = 2;
        else if (row.FlagID < 10000 ? flags.GetFlag_Infinity(row.FlagID) != Convert.ToBoolean(row.FlagIDCount) : _World.Progress(p, row.FlagID) < row.FlagIDCount)
            result = 3;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 4, 7, reply, string.Format("result {0}", result));
            return;
        }

        flags.SetFlag_Infinity(row.AwardFlagID, true);
        // Task 10 counts the other tasks claimed.
        if (id != 10 && _World.Tasks.ContainsKey(10))
            _World.AddProgress(p, _World.Tasks[10].FlagID, 1);
        LevelData level = _World.Levels[CastleLv(p.MainInfo)];
        int food = p.MainInfo.Food, stone = p.MainInfo.Stone;
        p.MainInfo.Food = Math.Max(p.MainInfo.Food, Math.Min(p.MainInfo.Food + level.foodmax * row.Item1count / 100, level.foodmax));
        p.MainInfo.Stone = Math.Max(p.MainInfo.Stone, Math.Min(p.MainInfo.Stone + level.stonemax * row.Item2count / 100, level.stonemax));
        RNet_StruggleReward reward = new RNet_StruggleReward();
        bool item = row.Item3 != 0 && row.Item3count != 0;
        reward.TreasureS = new RNet_Reward_Treasure[item ? 3 : 2];
        reward.TreasureS[0] = new RNet_Reward_Treasure { ChestKind = 2, Kind = 2, ID = 20001, Num = p.MainInfo.Food - food };
        reward.TreasureS[1] = new RNet_Reward_Treasure { ChestKind = 2, Kind = 3, ID = 20002, Num = p.MainInfo.Stone - stone };
        if (item)
        {
            _World.AddItem(p, row.Item3, row.Item3count);
            reward.TreasureS[2] = new RNet_Reward_Treasure { ChestKind = 1, Kind = 1, ID = row.Item3, Num = row.Item3count };
        }
        reward.Food = p.MainInfo.Food;
        reward.Stone = p.MainInfo.Stone;
        reward.Money = p.MainInfo.Gold;
        reward.Serialize(reply);
        Send(c, 4, 7, reply, string.Format("result 0, {0} items, food {1} stone {2}", reward.TreasureS.Length, reward.Food, reward.Stone));
    }
}
