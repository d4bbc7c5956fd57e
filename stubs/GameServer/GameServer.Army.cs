// Stands in for the game server's army side: troops (main 7: training rows, level ups; 3,28 a
// battle's lost troops bought back), technology (main 8), generals (main 16) and skills (main 18),
// kept in the player's RNet_MainInfo (TroopS, Tech_Tree, GeneralBag ...). Costs and times come from
// the tables the client reads (lvinfo.dat's NpcLevelData, lvdetail.dat's LevelData, datainfo.dat,
// sale.dat's gold for time and resources, general.dat, GeneralEXP.dat, base.dat's parameters),
// loaded by World.
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>
    /// A troop's row of lvinfo.dat at level <paramref name="lv"/> (GlobalFunction.GetLVGap: troops
    /// use lv - 1, level 0 reads as 1).
    /// </summary>
    NpcLevelTableData TroopLevel(byte id, int lv)
    {
        return _World.NpcLevels[id].Level[Math.Max(lv, 1) - 1];
    }

    /// <summary>GlobalFunction.SecondToMoney with sale.dat's first row.</summary>
    int SecondToMoney(int seconds)
    {
        if (seconds <= 0)
            return 0;
        return (int)Math.Ceiling(seconds * SaleMoneyRate());
    }

    /// <summary>Kind 1 pays stone alone; kind 2 pays the stone missing in gold (MissingStoneGold).</summary>
    bool CanPayStone(RNet_MainInfo m, byte kind, int stone)
    {
        return kind == 1 ? m.Stone >= stone : m.Gold >= MissingStoneGold(m, stone);
    }

    /// <summary>Takes the stone there is and the gold for the rest; returns that gold.</summary>
    int PayStone(ref RNet_MainInfo m, int stone)
    {
        int gold = MissingStoneGold(m, stone);
        m.Gold -= gold;
        m.Stone = Math.Max(m.Stone - stone, 0);
        return gold;
    }

    static void SkipEvents(ByteArrayBuffer msg, int count)
    {
        for (int i = 0; i < count; i++)
            new rDb_EventControl_Info().Deserialize(msg);
    }

    /// <summary>
    /// Trains what is due in every row: each unit of the row's first slot takes its level's
    /// traintime seconds from the row's time on, while the camp has room; a row left empty gets
    /// no time. The troops whose count changed are added to <paramref name="changes"/>; true when
    /// the camp is full.
    /// </summary>
    bool TrainDue(RNet_MainInfo m, DateTime now, List<RTroopChange> changes)
    {
        RDBTroopS troops = m.TroopS;
        bool full = false;
        foreach (RDBTroopS_RowInfo row in troops.CreateRowInfo)
        {
            while (row.TroopSCreateTime > 0 && row.CreateInfo[0].ID != 0)
            {
                RDBTroopS_Create slot = row.CreateInfo[0];
                DateTime done = row.CreateTime.AddSeconds(TroopLevel(slot.ID, m.Tech_Tree.TroopSLv[slot.ID]).traintime);
                full = troops.Quant.TotalQuant >= troops.Max_TroopCamp;
                if (full || done > now)
                    break;
                troops.Quant[slot.ID]++;
                changes.RemoveAll(t => t.ID == slot.ID);
                changes.Add(new RTroopChange { ID = slot.ID, Num = troops.Quant[slot.ID] });
                row.CreateTime = done;
                if (--slot.Quant == 0)
                    ShiftSlots(row);
            }
            if (row.CreateInfo[0].ID == 0)
                row.TroopSCreateTime = 0;
        }
        troops.IS_TroopOverMax = full;
        return full;
    }

    /// <summary>A row's slots move up over its first, emptied one.</summary>
    static void ShiftSlots(RDBTroopS_RowInfo row)
    {
        for (int i = 0; i < row.CreateInfo.Length - 1; i++)
            row.CreateInfo[i] = row.CreateInfo[i + 1];
        row.CreateInfo[row.CreateInfo.Length - 1] = new RDBTroopS_Create();
    }

    /// <summary>
    /// Train troops (SendMsg_007_001: troop id, count, row, events 1 and 4) -> RcvMsg_007_001:
    /// RNet_TroopCreateResult, then the food spent. 1 too little food, 2 no open troop or no slot in
    /// the row (UI_Troop.CheckTraining's room: the first row the dragon level's slots and those bought,
    /// flags 69 and 70, the second page's row only those bought, flags 71 to 75);
    /// a failure carries the row's first slot as it is.
    /// </summary>
    void Rcv_007_001(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        byte num = msg.ReadByte();
        byte rowNo = msg.ReadByte();
        SkipEvents(msg, 2);
        Log(c, string.Format("in  (7,1) train troop {0} x{1} row {2}{3}", id, num, rowNo, PlayerText(c)));

        RNet_MainInfo m = c.Player.MainInfo;
        byte result = 0;
        int index = -1;
        int food = 0;
        if (rowNo >= m.TroopS.CreateRowInfo.Length || !_World.NpcLevels.ContainsKey(id) || m.Tech_Tree.TroopSLv[id] == 0)
            result = 2;
        else
        {
            RDBTroopS_RowInfo row = m.TroopS.CreateRowInfo[rowNo];
            LevelData lv = _World.Levels[DragonLv(m)];
            int bought = 0;
            for (int flag = rowNo == 0 ? 69 : 71; flag <= (rowNo == 0 ? 70 : 75); flag++)
                bought += m.FlagS.GetFlag_Infinity(flag) ? 1 : 0;
            for (int i = 0; i < row.CreateInfo.Length && i < (rowNo == 0 ? lv.trainslot : 0) + bought; i++)
            {
                if (row.CreateInfo[i].ID == 0 || (row.CreateInfo[i].ID == id && row.CreateInfo[i].Quant + num <= lv.trainmax))
                {
                    index = i;
                    break;
                }
            }
            food = TroopLevel(id, m.Tech_Tree.TroopSLv[id]).produceFood * num;
            if (index < 0)
                result = 2;
            else if (m.Food < food)
                result = 1;
        }
        if (rowNo >= m.TroopS.CreateRowInfo.Length)
            rowNo = 0;
        RDBTroopS_RowInfo r = m.TroopS.CreateRowInfo[rowNo];
        if (result == 0)
        {
            m.Food -= food;
            r.CreateInfo[index].ID = id;
            r.CreateInfo[index].Quant += num;
            if (r.TroopSCreateTime <= 0)
                r.CreateTime = DateTime.Now;
            c.Player.MainInfo = m;
        }
        else
        {
            index = 0;
            food = 0;
        }

        RNet_TroopCreateResult re = new RNet_TroopCreateResult();
        re.TroopRow = rowNo;
        re.Index = (byte)index;
        re.TroopCreate = r.CreateInfo[index];
        re.CreateTime = r.TroopSCreateTime;
        re.NowFood = m.Food;
        re.NowStone = m.Stone;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        re.Serialize(reply);
        reply.WriteInt(food);
        Send(c, 7, 1, reply, string.Format("result {0}, row {1} slot {2}: troop {3} x{4}, food {5}", result, rowNo, index, re.TroopCreate.ID, re.TroopCreate.Quant, m.Food));
    }

    /// <summary>
    /// The level of the dragon lair (building 103), as PlayerData.DrogenLv reads it; 1 without one.
    /// </summary>
    internal static byte DragonLv(RNet_MainInfo m)
    {
        foreach (RDBBuild b in m.Map.BuildS)
        {
            if (b.ID == 103)
                return b.LV;
        }
        return 1;
    }

    /// <summary>
    /// The camp's rows now (SendMsg_007_002: event 4) -> RcvMsg_007_002: what is due is trained
    /// (TrainDue); RNet_CalcTroopCreateResult, then whether the camp is full.
    /// </summary>
    void Rcv_007_002(Connection c, ByteArrayBuffer msg)
    {
        SkipEvents(msg, 1);
        Log(c, "in  (7,2) training rows" + PlayerText(c));
        RNet_MainInfo m = c.Player.MainInfo;
        List<RTroopChange> changes = new List<RTroopChange>();
        bool full = TrainDue(m, DateTime.Now, changes);
        // Counted for the achievement "Train troops" (kind 3) and the task of the same name.
        int trained = changes.Sum(t => (int)t.Num);
        _World.AddProgress(c.Player, 10003, trained);
        _World.AddProgress(c.Player, 10013, trained);

        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        RowsResult(m, changes).Serialize(reply);
        reply.WriteBool(full);
        Send(c, 7, 2, reply, string.Format("result 0, {0} troops {1}, camp {2}/{3}{4}", changes.Count, string.Join(" ", changes.ConvertAll(t => t.ID + "=" + t.Num)),
            m.TroopS.Quant.TotalQuant, m.TroopS.Max_TroopCamp, full ? " full" : string.Empty));
    }

    static RNet_CalcTroopCreateResult RowsResult(RNet_MainInfo m, List<RTroopChange> changes)
    {
        RNet_CalcTroopCreateResult re = new RNet_CalcTroopCreateResult();
        for (int i = 0; i < re.TroopsRowInfo.Length; i++)
            re.TroopsRowInfo[i] = m.TroopS.CreateRowInfo[i];
        re.ChangeNum = (byte)changes.Count;
        re.TroopSChange = changes.ToArray();
        return re;
    }

    /// <summary>
    /// Cancel training (SendMsg_007_003: slot, troop id, count, row, events 1 and 4) ->
    /// RcvMsg_007_003: RNet_TroopDeleteResult (the row's five slots, its time, food and stone),
    /// then the row. The food comes back; 1 when the slot holds less of that troop.
    /// </summary>
    void Rcv_007_003(Connection c, ByteArrayBuffer msg)
    {
        byte index = msg.ReadByte();
        byte id = msg.ReadByte();
        byte num = msg.ReadByte();
        byte rowNo = msg.ReadByte();
        SkipEvents(msg, 2);
        Log(c, string.Format("in  (7,3) cancel troop {0} x{1} row {2} slot {3}{4}", id, num, rowNo, index, PlayerText(c)));

        RNet_MainInfo m = c.Player.MainInfo;
        if (rowNo >= m.TroopS.CreateRowInfo.Length)
            rowNo = 0;
        RDBTroopS_RowInfo row = m.TroopS.CreateRowInfo[rowNo];
        byte result = 1;
        if (index < row.CreateInfo.Length && id != 0 && row.CreateInfo[index].ID == id && row.CreateInfo[index].Quant >= num)
        {
            result = 0;
            m.Food += TroopLevel(id, m.Tech_Tree.TroopSLv[id]).produceFood * num;
            row.CreateInfo[index].Quant -= num;
            if (row.CreateInfo[index].Quant == 0)
            {
                for (int i = index; i < row.CreateInfo.Length - 1; i++)
                    row.CreateInfo[i] = row.CreateInfo[i + 1];
                row.CreateInfo[row.CreateInfo.Length - 1] = new RDBTroopS_Create();
            }
            if (row.CreateInfo[0].ID == 0)
                row.TroopSCreateTime = 0;
            c.Player.MainInfo = m;
        }

        RNet_TroopDeleteResult re = new RNet_TroopDeleteResult();
        re.TroopsCreateInfo = row.CreateInfo;
        re.TroopSCreateTime = row.TroopSCreateTime;
        re.NowFood = m.Food;
        re.NowStone = m.Stone;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        re.Serialize(reply);
        reply.WriteByte(rowNo);
        Send(c, 7, 3, reply, string.Format("result {0}, row {1}, food {2}", result, rowNo, m.Food));
    }

    /// <summary>
    /// Finish a row at once (SendMsg_007_004: gold, row, events 4 and 10) -> RcvMsg_007_004:
    /// RNet_CalcTroopCreateResult, gold, camp full, gold spent. The row's troops that the camp
    /// holds are trained for the gold of their remaining time, times event 10's factor while it runs
    /// (free up to dragon level 4, as UI_Troop takes none then); 1 when the gold is short.
    /// </summary>
    void Rcv_007_004(Connection c, ByteArrayBuffer msg)
    {
        ushort gold = msg.ReadUShort();
        byte rowNo = msg.ReadByte();
        SkipEvents(msg, 2);
        Log(c, string.Format("in  (7,4) finish row {0} for {1} gold{2}", rowNo, gold, PlayerText(c)));

        RNet_MainInfo m = c.Player.MainInfo;
        DateTime now = DateTime.Now;
        List<RTroopChange> changes = new List<RTroopChange>();
        TrainDue(m, now, changes);
        if (rowNo >= m.TroopS.CreateRowInfo.Length)
            rowNo = 0;
        RDBTroopS_RowInfo row = m.TroopS.CreateRowInfo[rowNo];
        int room = m.TroopS.Max_TroopCamp - m.TroopS.Quant.TotalQuant;
        int seconds = row.TroopSCreateTime > 0 ? -(int)(now - row.CreateTime).TotalSeconds : 0;
        foreach (RDBTroopS_Create slot in row.CreateInfo)
        {
            if (slot.ID == 0)
                continue;
            int n = Math.Min(slot.Quant, Math.Max(room, 0));
            seconds += n * TroopLevel(slot.ID, m.Tech_Tree.TroopSLv[slot.ID]).traintime;
            room -= n;
        }
        int cost = DragonLv(m) <= 4 ? 0 : WithEvent(SecondToMoney(seconds), 10);

        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (m.Gold < cost)
        {
            reply.WriteByte(1);
            Send(c, 7, 4, reply, string.Format("result 1, {0} gold for {1} s, the player has {2}", cost, seconds, m.Gold));
            return;
        }
        m.Gold -= cost;
        room = m.TroopS.Max_TroopCamp - m.TroopS.Quant.TotalQuant;
        for (int i = 0; i < row.CreateInfo.Length; i++)
        {
            RDBTroopS_Create slot = row.CreateInfo[i];
            int n = Math.Min(slot.Quant, Math.Max(room, 0));
            if (slot.ID == 0 || n == 0)
                continue;
            m.TroopS.Quant[slot.ID] += (byte)n;
            room -= n;
            slot.Quant -= (byte)n;
            changes.RemoveAll(t => t.ID == slot.ID);
            changes.Add(new RTroopChange { ID = slot.ID, Num = m.TroopS.Quant[slot.ID] });
        }
        while (row.CreateInfo[0].ID != 0 && row.CreateInfo[0].Quant == 0)
            ShiftSlots(row);
        row.CreateTime = now;
        if (row.CreateInfo[0].ID == 0)
            row.TroopSCreateTime = 0;
        m.TroopS.IS_TroopOverMax = m.TroopS.Quant.TotalQuant >= m.TroopS.Max_TroopCamp;
        c.Player.MainInfo = m;

        reply.WriteByte(0);
        RowsResult(m, changes).Serialize(reply);
        reply.WriteInt(m.Gold);
        reply.WriteBool(m.TroopS.IS_TroopOverMax);
        reply.WriteInt(cost);
        Send(c, 7, 4, reply, string.Format("result 0, {0} gold spent, troops {1}, camp {2}/{3}", cost, string.Join(" ", changes.ConvertAll(t => t.ID + "=" + t.Num)),
            m.TroopS.Quant.TotalQuant, m.TroopS.Max_TroopCamp));
    }

    /// <summary>
    /// Level up a troop kind (SendMsg_007_005: troop id, kind 1 stone / 2 gold for the missing
    /// stone, event 9) -> RcvMsg_007_005: RNet_TroopLvUpResult, food, stone, gold, gold used. The
    /// next level's row of lvinfo.dat gives food, stone, dragon level and minutes; kind 2 pays the
    /// stone missing in gold (MissingStoneGold). 1 not open, at the top or an unknown kind, 2 short of
    /// food, stone or gold, or the dragon too low, 3 a level up running.
    /// </summary>
    void Rcv_007_005(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        byte kind = msg.ReadByte();
        SkipEvents(msg, 1);
        Log(c, string.Format("in  (7,5) level up troop {0} kind {1}{2}", id, kind, PlayerText(c)));

        RNet_MainInfo m = c.Player.MainInfo;
        int lv = Math.Max((int)m.Tech_Tree.TroopSLv[id], 1);
        byte result = 0;
        NpcLevelTableData next = default(NpcLevelTableData);
        if (!_World.NpcLevels.ContainsKey(id) || !m.Tech_Tree.Opened(id) || lv >= 10 || kind < 1 || kind > 2)
            result = 1;
        else
        {
            next = TroopLevel(id, lv + 1);
            if (m.Food < next.upgradeFood || !CanPayStone(m, kind, next.upgradeMatel) || DragonLv(m) < next.dragonLv)
                result = 2;
            else if (m.TroopS.LvUpInfo[0].ID != 0)
                result = 3;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 7, 5, reply, string.Format("result {0}, troop {1} lv {2}", result, id, lv));
            return;
        }
        m.Food -= next.upgradeFood;
        int gold = PayStone(ref m, next.upgradeMatel);
        m.TroopS.LvUpInfo[0].ID = id;
        m.TroopS.LvUpInfo[0].Time = DateTime.Now.AddMinutes(next.upgradeTime);
        c.Player.MainInfo = m;

        RNet_TroopLvUpResult re = new RNet_TroopLvUpResult();
        re.Index = 0;
        re.TroopS_LvUp = m.TroopS.LvUpInfo[0];
        re.NeedFood = next.upgradeFood;
        re.NeedStone = next.upgradeMatel;
        re.Serialize(reply);
        reply.WriteInt(m.Food);
        reply.WriteInt(m.Stone);
        reply.WriteInt(m.Gold);
        reply.WriteByte((byte)(gold > 0 ? 1 : 0));
        Send(c, 7, 5, reply, string.Format("result 0, troop {0} to lv {1} at {2:HH:mm:ss}, food {3} stone {4}, gold -{5} = {6}", id, lv + 1, re.TroopS_LvUp.Time, m.Food, m.Stone, gold, m.Gold));
    }

    /// <summary>
    /// Cancel a troop's level up (SendMsg_007_006: troop id) -> RcvMsg_007_006: RNet_TroopLvUpResult
    /// with the emptied slot. Nothing is paid back (UI_Troop's box says so); 1 when that troop
    /// isn't levelling up.
    /// </summary>
    void Rcv_007_006(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        Log(c, string.Format("in  (7,6) cancel level up of troop {0}{1}", id, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        if (id == 0 || m.TroopS.LvUpInfo[0].ID != id)
        {
            Fail(c, 7, 6, string.Format("troop {0} is not levelling up", id));
            return;
        }
        m.TroopS.LvUpInfo[0].ID = 0;
        m.TroopS.LvUpInfo[0].Time = EngineTools.DelphiToCSharpTime(0);
        c.Player.MainInfo = m;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        new RNet_TroopLvUpResult { Index = 0, TroopS_LvUp = m.TroopS.LvUpInfo[0] }.Serialize(reply);
        Send(c, 7, 6, reply, string.Format("result 0, troop {0} level up cancelled at lv {1}", id, m.Tech_Tree.TroopSLv[id]));
    }

    /// <summary>
    /// A troop's level now (SendMsg_007_007: troop id) -> RcvMsg_007_007: RNet_TroopLvResult, then an
    /// event flag (none: 0, 0). A level up whose time has come is done first.
    /// </summary>
    void Rcv_007_007(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        Log(c, string.Format("in  (7,7) troop {0} level{1}", id, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        RDBTroopS_LvUp up = m.TroopS.LvUpInfo[0];
        bool done = up.ID == id && id != 0 && up.Time <= DateTime.Now;
        if (done)
            FinishLevelUp(m);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        LevelResult(m, id).Serialize(reply);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        Send(c, 7, 7, reply, string.Format("result 0, troop {0} lv {1}{2}", id, m.Tech_Tree.TroopSLv[id], done ? ", level up done" : string.Empty));
    }

    static void FinishLevelUp(RNet_MainInfo m)
    {
        RDBTroopS_LvUp up = m.TroopS.LvUpInfo[0];
        m.Tech_Tree.TroopSLv[up.ID] = (byte)(Math.Max((int)m.Tech_Tree.TroopSLv[up.ID], 1) + 1);
        up.ID = 0;
        up.Time = EngineTools.DelphiToCSharpTime(0);
    }

    static RNet_TroopLvResult LevelResult(RNet_MainInfo m, byte id)
    {
        RNet_TroopLvResult re = new RNet_TroopLvResult();
        re.ID = id;
        re.Lv = m.Tech_Tree.TroopSLv[id];
        re.TroopLvUpResult.Index = 0;
        re.TroopLvUpResult.TroopS_LvUp = m.TroopS.LvUpInfo[0];
        return re;
    }

    /// <summary>
    /// Finish the level up at once (SendMsg_007_008: gold, event 10) -> RcvMsg_007_008: a count of
    /// RNet_TroopLvResult, gold, gold spent, an event flag (0, 0). The gold of the remaining time,
    /// times event 10's factor while it runs (UI_Troop); 1 when nothing levels up, 2 when the gold is short.
    /// </summary>
    void Rcv_007_008(Connection c, ByteArrayBuffer msg)
    {
        ushort gold = msg.ReadUShort();
        SkipEvents(msg, 1);
        Log(c, string.Format("in  (7,8) finish level up for {0} gold{1}", gold, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        RDBTroopS_LvUp up = m.TroopS.LvUpInfo[0];
        int cost = WithEvent(SecondToMoney((int)Math.Ceiling((up.Time - DateTime.Now).TotalSeconds)), 10);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        byte result = up.ID == 0 ? (byte)1 : m.Gold < cost ? (byte)2 : (byte)0;
        if (result != 0)
        {
            reply.WriteByte(result);
            Send(c, 7, 8, reply, string.Format("result {0}, {1} gold needed, the player has {2}", result, cost, m.Gold));
            return;
        }
        byte id = up.ID;
        FinishLevelUp(m);
        m.Gold -= cost;
        c.Player.MainInfo = m;
        reply.WriteByte(0);
        reply.WriteByte(1);
        LevelResult(m, id).Serialize(reply);
        reply.WriteInt(m.Gold);
        reply.WriteInt(cost);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        Send(c, 7, 8, reply, string.Format("result 0, troop {0} lv {1}, {2} gold spent", id, m.Tech_Tree.TroopSLv[id], cost));
    }

    /// <summary>
    /// A troop's level and the gold now (SendMsg_007_009: troop id) -> RcvMsg_007_009: troop id,
    /// level, the player's gold (the handler keeps it as Gold). A level up whose time has come is
    /// done first; 1 for a troop the tables don't know.
    /// </summary>
    void Rcv_007_009(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        Log(c, string.Format("in  (7,9) troop {0} level and gold{1}", id, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        if (!_World.NpcLevels.ContainsKey(id))
        {
            Fail(c, 7, 9, "no troop " + id);
            return;
        }
        if (m.TroopS.LvUpInfo[0].ID == id && m.TroopS.LvUpInfo[0].Time <= DateTime.Now)
            FinishLevelUp(m);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(id);
        reply.WriteByte(m.Tech_Tree.TroopSLv[id]);
        reply.WriteInt(m.Gold);
        Send(c, 7, 9, reply, string.Format("result 0, troop {0} lv {1}, gold {2}", id, m.Tech_Tree.TroopSLv[id], m.Gold));
    }

    /// <summary>
    /// The checks of (8,1) and (8,2) on datainfo.dat's row: 1 refused, not known, open already or
    /// an unknown kind, 2 the needed tech or dragon level missing, 3 too little stone (kind 1) or
    /// gold (kind 2). A failure is sent and gives null; else the reply begins with 0.
    /// </summary>
    ByteArrayBuffer TechReply(Connection c, byte sub, RNet_MainInfo m, ushort tech, byte kind, bool refused, out DataInfo info)
    {
        info = default(DataInfo);
        byte result = 0;
        if (refused || tech > 200 || !_World.DataInfoS.TryGetValue((byte)tech, out info) || m.Tech_Tree.Opened(tech) || kind < 1 || kind > 2)
            result = 1;
        else if ((info.Technology_NeedNo != 0 && !m.Tech_Tree.Opened(info.Technology_NeedNo)) || DragonLv(m) < info.Technology_NeedFortLevel)
            result = 2;
        else if (!CanPayStone(m, kind, info.Technology_NeedStone))
            result = 3;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result == 0)
            return reply;
        Send(c, 8, sub, reply, string.Format("result {0}, tech {1} kind {2}", result, tech, kind));
        return null;
    }

    /// <summary>
    /// Research a technology (SendMsg_008_001: tech id, kind 1 stone / 2 gold for the missing
    /// stone, event 11) -> RcvMsg_008_001: RNet_TechTreeMark, stone, an event flag, the tech id,
    /// gold, gold used, stone spent, a second event flag (none: 0, 0). datainfo.dat's row gives the
    /// tech it needs, the dragon level and the stone; an opened troop kind starts at level 1.
    /// Kind 2 pays the stone missing in gold (MissingStoneGold). 1 open already, not known or an
    /// unknown kind, 2 the needed tech or dragon level missing, 3 too little stone or gold.
    /// </summary>
    void Rcv_008_001(Connection c, ByteArrayBuffer msg)
    {
        ushort tech = msg.ReadUShort();
        byte kind = msg.ReadByte();
        SkipEvents(msg, 1);
        Log(c, string.Format("in  (8,1) research tech {0} kind {1}{2}", tech, kind, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        DataInfo info;
        ByteArrayBuffer reply = TechReply(c, 1, m, tech, kind, false, out info);
        if (reply == null)
            return;
        int gold = PayStone(ref m, info.Technology_NeedStone);
        m.Tech_Tree.SetOpen(tech, true);
        if (tech <= 100 && m.Tech_Tree.TroopSLv[tech] == 0)
            m.Tech_Tree.TroopSLv[tech] = 1;
        c.Player.MainInfo = m;

        RNet_TechTreeMark marks = new RNet_TechTreeMark();
        marks.BuildMark = m.Tech_Tree.BuildMark;
        marks.TroopMark = m.Tech_Tree.TroopMark;
        marks.Serialize(reply);
        reply.WriteInt(m.Stone);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        reply.WriteUShort(tech);
        reply.WriteInt(m.Gold);
        reply.WriteByte((byte)(gold > 0 ? 1 : 0));
        reply.WriteInt(info.Technology_NeedStone);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        Send(c, 8, 1, reply, string.Format("result 0, tech {0} open, stone {1}, gold -{2} = {3}", tech, m.Stone, gold, m.Gold));
    }

    /// <summary>
    /// Buy a troop technology that has a training battle (SendMsg_008_002: tech id, kind 1 stone /
    /// 2 gold for the missing stone, event 11) -> RcvMsg_008_002: stone, the tech's training flag
    /// (GlobalFunction.GetTechEducationFlag) now 1 (bought, UI_LvupDetail then offers the practice),
    /// the tech id (the talk that starts its training battle), gold, gold used, the stone cost.
    /// datainfo.dat's row gives the tech it needs, the dragon level and the stone. 1 open, bought
    /// already, without a training battle (CheckNeedTechEducation) or an unknown kind, 2 the needed
    /// tech or dragon level missing, 3 too little stone or gold.
    /// </summary>
    void Rcv_008_002(Connection c, ByteArrayBuffer msg)
    {
        ushort tech = msg.ReadUShort();
        byte kind = msg.ReadByte();
        SkipEvents(msg, 1);
        Log(c, string.Format("in  (8,2) buy tech {0} with its training kind {1}{2}", tech, kind, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        DataInfo info;
        ushort flag = (ushort)Math.Max(GlobalFunction.GetTechEducationFlag(tech), 0);
        bool refused = !GlobalFunction.CheckNeedTechEducation(tech) || _World.Progress(c.Player, flag) != 0;
        ByteArrayBuffer reply = TechReply(c, 2, m, tech, kind, refused, out info);
        if (reply == null)
            return;
        int gold = PayStone(ref m, info.Technology_NeedStone);
        c.Player.MainInfo = m;
        _World.AddProgress(c.Player, flag, 1);
        reply.WriteInt(m.Stone);
        reply.WriteUShort(flag);
        reply.WriteInt(_World.Progress(c.Player, flag));
        reply.WriteUShort(tech);
        reply.WriteInt(m.Gold);
        reply.WriteByte((byte)(gold > 0 ? 1 : 0));
        reply.WriteInt(info.Technology_NeedStone);
        Send(c, 8, 2, reply, string.Format("result 0, tech {0} bought, flag {1} = 1, stone {2}, gold -{3} = {4}", tech, flag, m.Stone, gold, m.Gold));
    }

    /// <summary>
    /// The hero skills (SendMsg_018_001) -> RcvMsg_018_001: 0 and the player's RDBSkillS as the
    /// world keeps it (MainInfo.SkillS).
    /// </summary>
    void Rcv_018_001(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (18,1) skills" + PlayerText(c));
        RDBSkillS skills = c.Player.MainInfo.SkillS;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        skills.Serialize(reply);
        Send(c, 18, 1, reply, string.Format("result 0, {0} skills, dragon coin {1}", skills.SkillAy.Length, skills.DefDragonCoinID));
    }

    /// <summary>
    /// Skill info (SendMsg_018_002: a type no caller names) -> RcvMsg_018_002: 0, a ushort count and
    /// each RDBSkillInfo (level, exp) of the player's skills as the world keeps them.
    /// </summary>
    void Rcv_018_002(Connection c, ByteArrayBuffer msg)
    {
        byte type = msg.ReadByte();
        Log(c, string.Format("in  (18,2) skill info type {0}{1}", type, PlayerText(c)));
        RDBSkillInfo[] infos = c.Player.MainInfo.SkillS.SkillAy;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteUShort((ushort)infos.Length);
        foreach (RDBSkillInfo info in infos)
            info.Serialize(reply);
        Send(c, 18, 2, reply, string.Format("result 0, {0} skills", infos.Length));
    }

    /// <summary>
    /// Level the dragon's skill (SendMsg_018_010: kind 1 stone, 2 gold for the stone) ->
    /// RcvMsg_018_010: level, stone, gold. Parameter 68 gives the dragon level it needs
    /// ((level - 1) / N1 + 1) and the stone (N2 + level^3 * N3 / 100, at least 1), as
    /// UI_DSkill.CalcDSkillUpLimit counts them; the top is 30 * N1. Kind 2 pays the whole stone in
    /// gold (Translate_MetalToMoney, as UI_DSkill prices it). 1 at the top or an unknown kind, 2 the
    /// dragon too low, 3 too little stone or gold.
    /// </summary>
    void Rcv_018_010(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (18,10) dragon skill level up kind {0}{1}", kind, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        RParm parm = _World.Parm(68);
        int lv = m.DragonSkillLv;
        int dragon = lv <= 1 ? 1 : (lv - 1) / parm.N1 + 1;
        int stone = Math.Max(1, (int)(parm.N2 + Math.Pow(lv, 3) * (parm.N3 / 100f)));
        int gold = kind == 2 ? ResourceGold(m, stone, false) : 0;
        byte result = lv >= 30 * parm.N1 || kind < 1 || kind > 2 ? (byte)1 : dragon > DragonLv(m) ? (byte)2 : (kind == 1 ? m.Stone < stone : m.Gold < gold) ? (byte)3 : (byte)0;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 18, 10, reply, string.Format("result {0}, skill lv {1}, {2} stone, dragon lv {3} needed", result, lv, stone, dragon));
            return;
        }
        m.DragonSkillLv++;
        if (kind == 1)
            m.Stone -= stone;
        m.Gold -= gold;
        c.Player.MainInfo = m;
        reply.WriteByte(m.DragonSkillLv);
        reply.WriteInt(m.Stone);
        reply.WriteInt(m.Gold);
        Send(c, 18, 10, reply, string.Format("result 0, skill lv {0} for {1} stone or {2} gold, stone {3}, gold {4}", m.DragonSkillLv, stone, gold, m.Stone, m.Gold));
    }

    /// <summary>
    /// A general operation (SendMsg_016_002_00N: the kind first) -> RcvMsg_016_002. Kind 2 with
    /// its way 1 strengthens (TrainGeneral), with way 2 evolves (EvolveGeneral); kind 4 awakens
    /// (AwakenGeneral), kind 5 reshuffles the awakening's points (ReshuffleGeneral), kind 6 passes
    /// skills on (InheritSkill), kind 8 the skill lesson's (TeachPracticeSkill). Kind 3 sells:
    /// a count and the server indexes; each general resting in the bag gives its SellGold
    /// (parameter 44 by general.dat's class, parameter 45 by level and skills) as stone; the reply
    /// is 0, 3, the count, the indexes and the stone. A general on duty or an empty slot: 1. The
    /// other kinds get no reply.
    /// </summary>
    void Rcv_016_002(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        byte way = kind == 2 ? msg.ReadByte() : (byte)0;
        Log(c, string.Format("in  (16,2) general kind {0}{1}{2}", kind, kind == 2 ? " way " + way : string.Empty, PlayerText(c)));
        if (kind == 2 && way == 1)
        {
            TrainGeneral(c, msg);
            return;
        }
        if (kind == 2 && way == 2)
        {
            EvolveGeneral(c, msg);
            return;
        }
        if (kind == 6)
        {
            InheritSkill(c, msg);
            return;
        }
        if (kind == 8)
        {
            TeachPracticeSkill(c, msg);
            return;
        }
        if (kind == 4)
        {
            AwakenGeneral(c, msg);
            return;
        }
        if (kind == 5)
        {
            ReshuffleGeneral(c, msg);
            return;
        }
        if (kind != 3)
        {
            Log(c, "(16,2) kind " + kind + ": no reply written for this kind");
            return;
        }
        RNet_MainInfo m = c.Player.MainInfo;
        RDBGeneralBag bag = m.GeneralBag;
        ushort[] sell = new ushort[msg.ReadByte()];
        int stone = 0;
        byte result = 0;
        for (int i = 0; i < sell.Length; i++)
        {
            sell[i] = msg.ReadUShort();
            if (!bag.HasGeneral(sell[i]) || bag.GetGeneralStatus(sell[i]) != EGeneralStatus.Rest)
                result = 1;
            else
                stone += SellGold(bag.GeneralS[sell[i]]);
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 16, 2, reply, "result 1, a general sold is on duty or missing");
            return;
        }
        foreach (ushort index in sell)
            bag.GeneralS[index] = new RDBGeneralSpace(index);
        m.Stone += stone;
        c.Player.MainInfo = m;
        reply.WriteByte(3);
        reply.WriteByte((byte)sell.Length);
        foreach (ushort index in sell)
            reply.WriteUShort(index);
        reply.WriteInt(m.Stone);
        Send(c, 16, 2, reply, string.Format("result 0, {0} generals sold for {1} stone, stone {2}", sell.Length, stone, m.Stone));
    }

    /// <summary>
    /// Strengthen (SendMsg_016_002_002 way 1: index, a count, the materials' indexes) -> the
    /// general takes the materials' GainExp and levels as RDBGeneralSpace.GetLvAfterStrengthen
    /// counts it (GeneralEXP.dat by class, up to MaxLv); reaching parameter 76's N2 he learns
    /// general.dat's LearnSkillID in a free skill slot, as the client gives it (FightDataManage,
    /// BeginerManage); the materials leave the bag. After the
    /// strengthen tutorial (flag 270) it costs their CostGold in stone, as UI_General shows it.
    /// Reply 0, 1, the index, the materials, the general, stone, gold; 1 for a general missing or
    /// at the top, a material missing, not resting or given twice, or too little stone.
    /// </summary>
    void TrainGeneral(Connection c, ByteArrayBuffer msg)
    {
        ushort index = msg.ReadUShort();
        ushort[] materials = new ushort[msg.ReadByte()];
        for (int i = 0; i < materials.Length; i++)
            materials[i] = msg.ReadUShort();
        RNet_MainInfo m = c.Player.MainInfo;
        RDBGeneralBag bag = m.GeneralBag;
        bool ok = index < bag.GeneralS.Length && bag.HasGeneral(index) && bag.GeneralS[index].Lv < MaxLv(bag.GeneralS[index]) && materials.Length > 0;
        int exp = 0, stone = 0;
        for (int i = 0; i < materials.Length && ok; i++)
        {
            ushort at = materials[i];
            ok = at != index && at < bag.GeneralS.Length && bag.HasGeneral(at) && bag.GetGeneralStatus(at) == EGeneralStatus.Rest && Array.IndexOf(materials, at) == i;
            if (ok)
            {
                exp += GainExp(bag.GeneralS[at]);
                stone += MaterialStone(bag.GeneralS[at]);
            }
        }
        if (!m.FlagS.GetFlag_Infinity(270))
            stone = 0;
        if (!ok || m.Stone < stone)
        {
            Fail(c, 16, 2, string.Format("strengthen {0} with {1}: {2}", index, string.Join(" ", materials), ok ? stone + " stone needed" : "a general missing, on duty or at the top"));
            return;
        }
        RDBGeneralSpace g = bag.GeneralS[index];
        int cls = _World.GeneralOf(g.ID).GeneralClass;
        int have = g.Exp + exp, lv = g.Lv;
        for (; lv < MaxLv(g) && cls >= 1 && cls <= 4; lv++)
        {
            int need = ClassExp(_World.GeneralExps[(byte)(lv + 1)], cls);
            if (have < need)
                break;
            have -= need;
        }
        ushort learn = _World.GeneralOf(g.ID).LearnSkillID;
        int free = Array.IndexOf(g.SkillS, (ushort)0);
        if (g.Lv < _World.Parm(76).N2 && lv >= _World.Parm(76).N2 && learn != 0 && free >= 0 && Array.IndexOf(g.SkillS, learn) < 0)
            g.SkillS[free] = learn;
        g.Lv = (byte)lv;
        g.Exp = lv >= MaxLv(g) ? 0 : have;
        UseMaterials(c, 1, index, materials, stone, string.Format("general {0} +{1} exp: lv {2} exp {3}, {4} stone spent", index, exp, g.Lv, g.Exp, stone));
    }

    /// <summary>
    /// A strengthen's or an evolution's end (way 1 or 2): the materials leave the bag and the stone is
    /// paid; the reply is 0, the way, the index, the materials, the general, stone, gold.
    /// </summary>
    void UseMaterials(Connection c, byte way, ushort index, ushort[] materials, int stone, string note)
    {
        RNet_MainInfo m = c.Player.MainInfo;
        foreach (ushort at in materials)
            m.GeneralBag.GeneralS[at] = new RDBGeneralSpace(at);
        m.Stone -= stone;
        c.Player.MainInfo = m;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(way);
        reply.WriteUShort(index);
        reply.WriteByte((byte)materials.Length);
        foreach (ushort at in materials)
            reply.WriteUShort(at);
        m.GeneralBag.GeneralS[index].Serialize(reply);
        reply.WriteInt(m.Stone);
        reply.WriteInt(m.Gold);
        Send(c, 16, 2, reply, "result 0, " + note);
    }

    /// <summary>A material general's price in stone, as UI_General's tabs show it (general.dat's CostGold).</summary>
    int MaterialStone(RDBGeneralSpace g)
    {
        GeneralData data = _World.GeneralOf(g.ID);
        return data.BaseGold + data.BaseGoldVar * 100 * g.Lv;
    }

    /// <summary>
    /// Evolve (SendMsg_016_002_002 way 2: index, a count, the materials' indexes), as UI_General's
    /// Upgrade tab allows it (RDBGeneralSpace.CanEvolution, EvolutionNeedLv, EvolutionNeedNum:
    /// parameter 31's N1, N2 for class 1, N3, N4 for class 2) -> the general becomes one of the two
    /// the tab shows (GlobalFunction.SetGeneralUpgradeNPC: NpcID + 1 or + 2, + 2 or + 3 for the
    /// second of five, one class up; the card whose general.dat row that is), at level 1 with his
    /// skills and points; the materials leave the bag and their CostGold is paid in stone, as the
    /// tab shows it. Reply 0, 2, the index, the materials, the general, stone, gold; 1 for a general
    /// that can't evolve, on duty or below the level, materials not as many as needed, one missing,
    /// on duty, below the level, of another class or given twice, or too little stone.
    /// </summary>
    void EvolveGeneral(Connection c, ByteArrayBuffer msg)
    {
        ushort index = msg.ReadUShort();
        ushort[] materials = new ushort[msg.ReadByte()];
        for (int i = 0; i < materials.Length; i++)
            materials[i] = msg.ReadUShort();
        RNet_MainInfo m = c.Player.MainInfo;
        RDBGeneralBag bag = m.GeneralBag;
        GeneralData data = index < bag.GeneralS.Length && bag.HasGeneral(index) ? _World.GeneralOf(bag.GeneralS[index].ID) : new GeneralData();
        RParm parm = _World.Parm(31);
        int needLv = data.GeneralClass == 1 ? parm.N1 : parm.N3, tech = data.NpcID % 5;
        bool ok = (data.GeneralClass == 1 || data.GeneralClass == 2) && tech >= 1 && tech <= 3 && bag.GetGeneralStatus(index) == EGeneralStatus.Rest
            && bag.GeneralS[index].Lv >= needLv && materials.Length == (data.GeneralClass == 1 ? parm.N2 : parm.N4);
        int stone = 0;
        for (int i = 0; i < materials.Length && ok; i++)
        {
            ushort at = materials[i];
            ok = at != index && at < bag.GeneralS.Length && bag.HasGeneral(at) && bag.GetGeneralStatus(at) == EGeneralStatus.Rest && Array.IndexOf(materials, at) == i
                && bag.GeneralS[at].Lv >= needLv && _World.GeneralOf(bag.GeneralS[at].ID).GeneralClass == data.GeneralClass;
            if (ok)
                stone += MaterialStone(bag.GeneralS[at]);
        }
        int npc = data.NpcID + (tech == 2 ? 2 : 1) + Random.Shared.Next(2);
        ItemData card = new ItemData();
        foreach (ItemData item in _World.Items.Values)
            if (item.Species == 17 && _World.GeneralDataS.TryGetValue(item.Parm2, out GeneralData to) && to.NpcID == npc && to.GeneralClass == data.GeneralClass + 1)
                card = item;
        if (!ok || card.ID == 0 || m.Stone < stone)
        {
            Fail(c, 16, 2, string.Format("evolve {0} with {1}: {2}", index, string.Join(" ", materials), !ok ? "a general can't evolve, is on duty, too low or of another class" : card.ID == 0 ? "no general of NpcID " + npc : stone + " stone needed"));
            return;
        }
        RDBGeneralSpace g = bag.GeneralS[index];
        g.ID = card.ID;
        g.Lv = 1;
        g.Exp = 0;
        UseMaterials(c, 2, index, materials, stone, string.Format("general {0} evolved to item {1} ({2}), {3} stone spent", index, card.ID, card.Name, stone));
    }

    /// <summary>
    /// Pass skills on (SendMsg_016_002_006: the way, the giver's index, the taker's, then the
    /// skills the taker keeps), as the Info tab's skill chooser allows it (the taker at parameter
    /// 76's N2) -> the taker keeps those of the skills sent that he or the giver has, and learns
    /// the giver's others in the free slots of his general.dat LearnSpaceNum; the giver leaves
    /// the bag. Reply 0, 6, the giver's index, the taker's, the taker, stone, gold; 1 for a
    /// general missing or the same, the giver on duty, the taker too low, a skill sent that
    /// neither has, or no skill of the giver's that fits.
    /// </summary>
    void InheritSkill(Connection c, ByteArrayBuffer msg)
    {
        msg.ReadByte();
        ushort from = msg.ReadUShort(), to = msg.ReadUShort();
        ushort[] keep = new ushort[msg.Available / 2];
        for (int i = 0; i < keep.Length; i++)
            keep[i] = msg.ReadUShort();
        RNet_MainInfo m = c.Player.MainInfo;
        RDBGeneralBag bag = m.GeneralBag;
        bool ok = from != to && from < bag.GeneralS.Length && to < bag.GeneralS.Length && bag.HasGeneral(from) && bag.HasGeneral(to)
            && bag.GetGeneralStatus(from) == EGeneralStatus.Rest && bag.GeneralS[to].Lv >= _World.Parm(76).N2;
        List<ushort> skills = new List<ushort>();
        foreach (ushort s in keep)
        {
            if (s == 0 || skills.Contains(s))
                continue;
            ok = ok && (Array.IndexOf(bag.GeneralS[to].SkillS, s) >= 0 || Array.IndexOf(bag.GeneralS[from].SkillS, s) >= 0);
            skills.Add(s);
        }
        int space = ok ? Math.Min(bag.GeneralS[to].SkillS.Length, _World.GeneralOf(bag.GeneralS[to].ID).LearnSpaceNum) : 0;
        for (int i = 0; ok && i < bag.GeneralS[from].SkillS.Length; i++)
        {
            ushort s = bag.GeneralS[from].SkillS[i];
            if (s != 0 && !skills.Contains(s) && skills.Count < space)
                skills.Add(s);
        }
        if (!ok || !skills.Exists(s => Array.IndexOf(bag.GeneralS[to].SkillS, s) < 0))
        {
            Fail(c, 16, 2, string.Format("skills of {0} to {1}: a general missing, on duty or too low, or no skill to pass on", from, to));
            return;
        }
        RDBGeneralSpace g = bag.GeneralS[to];
        for (int i = 0; i < g.SkillS.Length; i++)
            g.SkillS[i] = i < skills.Count ? skills[i] : (ushort)0;
        bag.GeneralS[from] = new RDBGeneralSpace(from);
        c.Player.MainInfo = m;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(6);
        reply.WriteUShort(from);
        reply.WriteUShort(to);
        g.Serialize(reply);
        reply.WriteInt(m.Stone);
        reply.WriteInt(m.Gold);
        Send(c, 16, 2, reply, string.Format("result 0, general {0}'s skills to {1}: {2}", from, to, string.Join(" ", g.SkillS)));
    }

    /// <summary>
    /// The skill lesson's inherit (SendMsg_016_002_008: the taker's index), whose giver, item
    /// 30101 that step 132 adds, is the client's alone -> the taker learns that general's
    /// LearnSkillID in his first free slot, nothing taken from the bag. Reply 0, 8, the taker's
    /// index, the taker, stone, gold (RcvMsg_016_002 case 8); 1 for a taker missing, below
    /// parameter 76's N2, knowing the skill or with no free slot.
    /// </summary>
    void TeachPracticeSkill(Connection c, ByteArrayBuffer msg)
    {
        ushort to = msg.ReadUShort();
        ushort skill = _World.GeneralOf(30101).LearnSkillID;
        RNet_MainInfo m = c.Player.MainInfo;
        RDBGeneralBag bag = m.GeneralBag;
        RDBGeneralSpace g = to < bag.GeneralS.Length && bag.HasGeneral(to) ? bag.GeneralS[to] : null;
        int slot = g == null || g.Lv < _World.Parm(76).N2 || Array.IndexOf(g.SkillS, skill) >= 0 ? -1 : Array.IndexOf(g.SkillS, (ushort)0);
        if (slot < 0)
        {
            Fail(c, 16, 2, string.Format("practice skill {0} to {1}: the taker missing, too low, knowing it or full", skill, to));
            return;
        }
        g.SkillS[slot] = skill;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(8);
        reply.WriteUShort(to);
        g.Serialize(reply);
        reply.WriteInt(m.Stone);
        reply.WriteInt(m.Gold);
        Send(c, 16, 2, reply, string.Format("result 0, general {0} learns the practice skill {1}", to, skill));
    }

    /// <summary>
    /// Awaken (SendMsg_016_002_004: index and the general's new HpPlus, HumanPlus, BuildingPlus) ->
    /// the points added are paid first from his reset points, the rest with parameter 82's N3
    /// stones (item N2) a point, up to N1 points in all, as UI_MessageBox.SetupKakuseiUI prices
    /// them. Reply 0, 4, the index, the general, the stones left; 1 for a general missing, a point
    /// taken away or none added, past the cap or too few stones.
    /// </summary>
    void AwakenGeneral(Connection c, ByteArrayBuffer msg)
    {
        ushort index = msg.ReadUShort();
        byte hp = msg.ReadByte(), human = msg.ReadByte(), building = msg.ReadByte();
        RNet_MainInfo m = c.Player.MainInfo;
        RParm parm = _World.Parm(82);
        RDBGeneralSpace g = index < m.GeneralBag.GeneralS.Length && m.GeneralBag.HasGeneral(index) ? m.GeneralBag.GeneralS[index] : null;
        int added = hp + human + building - (g == null ? 0 : g.TotalPlus);
        int stones = g == null ? 0 : Math.Max(0, added - g.ResetPlusVal) * parm.N3;
        if (g == null || hp < g.HpPlus || human < g.HumanPlus || building < g.BuildingPlus || added <= 0
            || hp + human + building > parm.N1 || m.ItemS.Quant[parm.N2] < stones)
        {
            Fail(c, 16, 2, string.Format("awaken {0} to {1}/{2}/{3}: a general missing, no point added, past {4} or {5} stones needed", index, hp, human, building, parm.N1, stones));
            return;
        }
        g.ResetPlusVal = (byte)Math.Max(0, g.ResetPlusVal - added);
        g.HpPlus = hp;
        g.HumanPlus = human;
        g.BuildingPlus = building;
        m.ItemS.Quant[parm.N2] -= (byte)stones;
        c.Player.MainInfo = m;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(4);
        reply.WriteUShort(index);
        g.Serialize(reply);
        reply.WriteByte(m.ItemS.Quant[parm.N2]);
        Send(c, 16, 2, reply, string.Format("result 0, general {0} points {1}/{2}/{3} for {4} stones, {5} left", index, hp, human, building, stones, m.ItemS.Quant[parm.N2]));
    }

    /// <summary>
    /// Reshuffle (SendMsg_016_002_005: index) -> the general's points become reset points to place
    /// again, for parameter 82's N4 gold, which RcvMsg_016_002 case 5 takes itself. Reply 0, 5, the
    /// index, the general; 1 for a general missing or without points, or too little gold.
    /// </summary>
    void ReshuffleGeneral(Connection c, ByteArrayBuffer msg)
    {
        ushort index = msg.ReadUShort();
        RNet_MainInfo m = c.Player.MainInfo;
        int gold = _World.Parm(82).N4;
        RDBGeneralSpace g = index < m.GeneralBag.GeneralS.Length && m.GeneralBag.HasGeneral(index) ? m.GeneralBag.GeneralS[index] : null;
        if (g == null || g.TotalPlus <= 0 || m.Gold < gold)
        {
            Fail(c, 16, 2, string.Format("reshuffle {0}: a general missing or without points, or {1} gold needed", index, gold));
            return;
        }
        g.ResetPlusVal = (byte)(g.ResetPlusVal + g.TotalPlus);
        g.HpPlus = g.HumanPlus = g.BuildingPlus = 0;
        m.Gold -= gold;
        c.Player.MainInfo = m;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(5);
        reply.WriteUShort(index);
        g.Serialize(reply);
        Send(c, 16, 2, reply, string.Format("result 0, general {0} reshuffled: {1} reset points for {2} gold, gold {3}", index, g.ResetPlusVal, gold, m.Gold));
    }

    /// <summary>RDBGeneralSpace.MaxLv: 1 for class 5, else parameter 43's N1.</summary>
    int MaxLv(RDBGeneralSpace g)
    {
        return _World.GeneralOf(g.ID).GeneralClass == 5 ? 1 : _World.Parm(43).N1;
    }

    static int ClassExp(GeneralExpData row, int cls)
    {
        return cls == 1 ? row.FirstClassExp : cls == 2 ? row.SecClassExp : cls == 3 ? row.ThirdClassExp : row.FourthClassExp;
    }

    /// <summary>
    /// RDBGeneralSpace.GainExp: the exp of each level up to the general's by its class (parameter
    /// 33's N3 for another class), parameter 34's N3 percent of it but for class 5.
    /// </summary>
    int GainExp(RDBGeneralSpace g)
    {
        int cls = _World.GeneralOf(g.ID).GeneralClass, exp = 0;
        for (int j = 1; j <= g.Lv; j++)
            exp += cls >= 1 && cls <= 4 ? ClassExp(_World.GeneralExps[(byte)j], cls) : (ushort)_World.Parm(33).N3;
        return cls != 5 ? (int)(exp * _World.Parm(34).N3 / 100f) : exp;
    }

    /// <summary>RDBGeneralSpace.SellGold with the world's tables.</summary>
    int SellGold(RDBGeneralSpace g)
    {
        int cls = _World.GeneralOf(g.ID).GeneralClass;
        RParm price = _World.Parm(44);
        int skills = Array.FindAll(g.SkillS, s => s != 0).Length;
        return (cls >= 1 && cls <= 4 ? price[cls] : 0) + g.Lv * _World.Parm(45).N1 + skills * _World.Parm(45).N2;
    }

    /// <summary>
    /// The generals on duty (SendMsg_016_003, both overloads: the four attack indexes, then the
    /// defender's) -> RcvMsg_016_003: 0 and the five indexes kept; 1 when an index holds no general
    /// or is given twice. A request of another length gets no reply.
    /// </summary>
    void Rcv_016_003(Connection c, ByteArrayBuffer msg)
    {
        ushort[] duty = new ushort[msg.Available / 2];
        for (int i = 0; i < duty.Length; i++)
            duty[i] = msg.ReadUShort();
        Log(c, string.Format("in  (16,3) generals on duty {0}{1}", string.Join(" ", duty), PlayerText(c)));
        if (duty.Length != 5)
        {
            Log(c, "(16,3) " + duty.Length + " indexes: no reply written for this length");
            return;
        }
        RDBGeneralBag bag = c.Player.MainInfo.GeneralBag;
        byte result = 0;
        for (int i = 0; i < duty.Length; i++)
        {
            if (duty[i] != 0 && (!bag.HasGeneral(duty[i]) || Array.IndexOf(duty, duty[i]) != i))
                result = 1;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result == 0)
        {
            for (int i = 0; i < 4; i++)
                bag.AtkGeneral[i] = duty[i];
            bag.DefGeneral = duty[4];
            foreach (ushort index in duty)
                reply.WriteUShort(index);
        }
        Send(c, 16, 3, reply, string.Format("result {0}, attack {1} {2} {3} {4}, defence {5}", result, bag.AtkGeneral[0], bag.AtkGeneral[1], bag.AtkGeneral[2], bag.AtkGeneral[3], bag.DefGeneral));
    }

    /// <summary>
    /// Bag space or morale for gold (SendMsg_016_004: 1 bag; 2 morale and a count) ->
    /// RcvMsg_016_004: 0, the kind and the new BagPlusTimes or Morale (the client takes off
    /// parameter 74's N1 a bag step, N4 a morale point). The bag grows while its MaxCapacity
    /// (parameter 73 by dragon level, plus N2 a step) is below N3; morale (a point back an hour)
    /// tops at 3. 1 when the bag can't grow, the morale would pass 3, or the gold is short.
    /// </summary>
    void Rcv_016_004(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.Available > 0 ? msg.ReadByte() : (byte)0;
        byte count = kind == 2 ? msg.ReadByte() : (byte)1;
        Log(c, string.Format("in  (16,4) general kind {0} x{1}{2}", kind, count, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        RDBGeneralBag bag = m.GeneralBag;
        RParm price = _World.Parm(74), cap = _World.Parm(73);
        // Morale comes back a point an hour after AddMoraleTime, as UI_General.UpdateMoraleTime counts it.
        for (; bag.Morale < 3 && bag.AddMoraleTime.AddHours(1) <= DateTime.Now; bag.Morale++)
            bag.AddMoraleTime = bag.AddMoraleTime.AddHours(1);
        int dragon = DragonLv(m);
        int capacity = Math.Min(cap.N1 + (dragon >= cap.N2 ? cap.N3 : 0) + (dragon >= cap.N4 ? cap.N3 : 0) + bag.BagPlusTimes * price.N2, 100);
        int gold = kind == 1 ? price.N1 : price.N4 * count;
        if (kind == 1 ? capacity >= price.N3 : kind != 2 || bag.Morale + count > 3)
        {
            Fail(c, 16, 4, string.Format("kind {0}: bag {1} of {2}, morale {3} + {4}", kind, capacity, price.N3, bag.Morale, count));
            return;
        }
        if (m.Gold < gold)
        {
            Fail(c, 16, 4, string.Format("{0} gold needed, the player has {1}", gold, m.Gold));
            return;
        }
        m.Gold -= gold;
        if (kind == 1)
            bag.BagPlusTimes++;
        else
            bag.Morale += count;
        c.Player.MainInfo = m;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(kind);
        reply.WriteByte(kind == 1 ? bag.BagPlusTimes : bag.Morale);
        Send(c, 16, 4, reply, string.Format("result 0, kind {0}: bag steps {1}, morale {2}, gold -{3} = {4}", kind, bag.BagPlusTimes, bag.Morale, gold, m.Gold));
    }

    /// <summary>
    /// Buy back the troops a battle lost (SendMsg_003_028: the gold the client expects left, the
    /// battle's RNet_FightResult) -> RcvMsg_003_028: 0, the RNet_FightResult of the troops given
    /// back (the client adds its TotalDecTroopS to the camp), gold, camp full. The price is
    /// UI_RecoverTroop.RecoverTroopNeedGold's: the lost troops of open, own kinds (datainfo.dat's
    /// Kind 0), SecondToMoney of their training time plus sale.dat's FoodFull share of their food.
    /// 1 when the gold is short.
    /// </summary>
    void Rcv_003_028(Connection c, ByteArrayBuffer msg)
    {
        int expected = msg.ReadInt();
        RNet_FightResult result = new RNet_FightResult();
        result.Deserialize(msg);
        Log(c, string.Format("in  (3,28) recover {0} expecting {1} gold left{2}", string.Join(" ", Array.ConvertAll(result.TotalDecTroopS, t => t.Num + "x" + t.TroopID)), expected, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        List<RNet_DecTroop> back = new List<RNet_DecTroop>();
        int food = 0, seconds = 0;
        foreach (RNet_DecTroop t in result.TotalDecTroopS)
        {
            DataInfo info;
            if (t.TroopID == 0 || t.Num == 0 || !m.Tech_Tree.Opened(t.TroopID) || !_World.DataInfoS.TryGetValue(t.TroopID, out info) || info.Kind > 0)
                continue;
            NpcLevelTableData lv = TroopLevel(t.TroopID, m.Tech_Tree.TroopSLv[t.TroopID]);
            food += lv.produceFood * t.Num;
            seconds += lv.traintime * t.Num;
            back.Add(t);
        }
        int gold = SecondToMoney(seconds) + ResourceGold(m, food, true);
        if (m.Gold < gold)
        {
            Fail(c, 3, 28, string.Format("{0} gold needed, the player has {1}", gold, m.Gold));
            return;
        }
        m.Gold -= gold;
        foreach (RNet_DecTroop t in back)
            m.TroopS.Quant[t.TroopID] += t.Num;
        m.TroopS.IS_TroopOverMax = m.TroopS.Quant.TotalQuant >= m.TroopS.Max_TroopCamp;
        c.Player.MainInfo = m;
        result.TotalDecTroopS = back.ToArray();
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        result.Serialize(reply);
        reply.WriteInt(m.Gold);
        reply.WriteBool(m.TroopS.IS_TroopOverMax);
        Send(c, 3, 28, reply, string.Format("result 0, {0} troops back for {1} gold, gold {2}, camp {3}/{4}", back.Sum(t => t.Num), gold, m.Gold, m.TroopS.Quant.TotalQuant, m.TroopS.Max_TroopCamp));
    }
}
