// Stands in for the game server's city side (main 5): building in build mode, upgrades and their
// finish, speed-up with gold or item 9, cancel, collecting from farms and mines. Costs and times come from
// the tables the client reads (datainfo.dat, lvinfo.dat, lvdetail.dat, sale.dat); the buildings
// are kept in the player's RDBMap (position, level, upgrade end time).
using System;
using System.Collections.Generic;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>The upgrade slots open to the player: two, and one more for each of flags 66, 67, 68.</summary>
    static int FreeLvUpSlot(RNet_MainInfo m)
    {
        int max = m.Map.LvUpInfoS.Length;
        foreach (int flag in new[] { 66, 67, 68 })
            if (!m.FlagS.GetFlag_Infinity(flag)) max--;
        for (int i = 0; i < max; i++)
            if (m.Map.LvUpInfoS[i].Serial == 0) return i;
        return -1;
    }

    /// <summary>
    /// The stone and seconds from level lv to lv + 1, as GlobalFunction.GetLvUpStone/GetLvUpMinute read
    /// them: castle (army type 11) and dragon lair (13) from lvdetail.dat, others from lvinfo.dat. False
    /// at the level cap or for an unknown building.
    /// </summary>
    bool LvUpCost(byte id, byte lv, out int stone, out int seconds, out byte dragonLv)
    {
        stone = seconds = dragonLv = 0;
        DataInfo d = _World.GetDataInfo(id);
        bool dragonType = d.Kind == 6 || d.ArmyType == 11 || d.ArmyType == 13;
        if (d.ID == 0 || lv >= (dragonType ? 30 : 10)) return false;
        byte next = (byte)(lv + 1);
        LevelData level;
        _World.Levels.TryGetValue(next, out level);
        if (d.ArmyType == 11 || d.ArmyType == 13)
        {
            stone = d.ArmyType == 11 ? level.clvupstone : level.dlvupstone;
            seconds = (d.ArmyType == 11 ? level.clvtime : level.dlvtime) * 60;
            dragonLv = d.ArmyType == 11 ? level.clvup : lv;
            return true;
        }
        NpcLevelData rows;
        if (!_World.NpcLevels.TryGetValue(id, out rows)) return false;
        NpcLevelTableData row = rows.Level[dragonType ? (next % 3 == 0 ? next / 3 - 1 : next / 3) : next - 1];
        stone = row.upgradeMatel;
        seconds = row.upgradeTime * 60;
        dragonLv = row.dragonLv;
        return true;
    }

    /// <summary>The crystals (item slot 1) lvdetail.dat's dlvupcrystal asks for the dragon lair's next level.</summary>
    byte Crystal(RDBBuild b)
    {
        return _World.GetDataInfo(b.ID).ArmyType == 13 && _World.Levels.TryGetValue((byte)(b.LV + 1), out LevelData level) ? level.dlvupcrystal : (byte)0;
    }

    /// <summary>What 5.2, 5.4, 5.7 and 5.11 replies carry after the buildings: troop caps (counted from the city they leave, and kept), build mode's coin flag 10027, no troop rows.</summary>
    void WriteCampAndFlag(ByteArrayBuffer reply, World.Player p)
    {
        RNet_Troop_Atk_Camp camp = new RNet_Troop_Atk_Camp();
        p.MainInfo.TroopS.Max_TroopAttack = _World.TroopAttackMax(p.MainInfo);
        p.MainInfo.TroopS.Max_TroopCamp = _World.CampMax(p.MainInfo);
        camp.Max_TroopAttack = p.MainInfo.TroopS.Max_TroopAttack;
        camp.Max_TroopCamp = p.MainInfo.TroopS.Max_TroopCamp;
        camp.Serialize(reply);
        reply.WriteUShort(10027);
        reply.WriteInt(_World.Progress(p, 10027));
        reply.WriteBool(p.MainInfo.TroopS.IS_TroopOverMax);
        reply.WriteByte(0);
    }

    static RDBBuild BuildAt(RNet_MainInfo m, ushort index, int serial)
    {
        if (index >= m.Map.BuildS.Length || m.Map.BuildS[index].ID == 0 || m.Map.BuildS[index].Serial != serial) return null;
        return m.Map.BuildS[index];
    }

    void Fail(Connection c, byte main, byte sub, string why)
    {
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(1);
        Send(c, main, sub, reply, "result 1, " + why);
    }

    /// <summary>
    /// An upgrade (SendMsg_005_001: index, serial, kind 1) -> RcvMsg_005_001: RDBBuild_LvUpS, the crystals
    /// (item slot 1), stone, the stone spent, gold, 0 (no diamonds). The stone (and the lair's crystals) is taken and the building
    /// put in a free upgrade slot until now plus its time; stone and time as UI_LvupDetail shows them, with the running events'
    /// factors (6 the stone, 5 the time), and kind 2's gems for the stone missing from that price.
    /// </summary>
    void Rcv_005_001(Connection c, ByteArrayBuffer msg)
    {
        ushort index = msg.ReadUShort();
        int serial = msg.ReadInt();
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (5,1) upgrade index {0} serial {1} kind {2}{3}", index, serial, kind, PlayerText(c)));
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        RDBBuild b = BuildAt(m, index, serial);
        int stone, seconds, slot = FreeLvUpSlot(m);
        byte dragonLv;
        if (b == null || !LvUpCost(b.ID, b.LV, out stone, out seconds, out dragonLv))
        {
            Fail(c, 5, 1, "no such building or at its top level");
            return;
        }
        stone = WithEvent(stone, 6);
        seconds = WithEvent(seconds, 5);
        if (m.Map.Find_BuildLvUpInfoS(serial) >= 0 || slot < 0)
            Fail(c, 5, 1, "already upgrading or no free upgrade slot");
        else if ((kind == 1 ? m.Stone < stone : m.Gold < MissingStoneGold(m, stone)) || kind > 2 || DragonLv(m) < dragonLv || m.ItemS.Quant[1] < Crystal(b))
            Fail(c, 5, 1, string.Format("kind {0}, stone {1} of {2}, gold {3}, dragon lair {4} of {5}, crystals {6} of {7}", kind, m.Stone, stone, m.Gold, DragonLv(m), dragonLv, m.ItemS.Quant[1], Crystal(b)));
        else
        {
            int gold = MissingStoneGold(m, stone);
            m.Gold -= gold;
            m.Stone = Math.Max(m.Stone - stone, 0);
            m.ItemS.Quant[1] -= Crystal(b);
            m.Map.LvUpInfoS[slot].Index = index;
            m.Map.LvUpInfoS[slot].Serial = serial;
            m.Map.LvUpInfoS[slot].EndTime = DateTime.Now.AddSeconds(seconds);
            // Counted for the achievement "Upgrade buildings" (kind 2) and the task of the same name.
            _World.AddProgress(c.Player, 10002, 1);
            _World.AddProgress(c.Player, 10012, 1);
            ByteArrayBuffer reply = new ByteArrayBuffer();
            reply.WriteByte(0);
            m.Map.LvUpInfoS.Serialize(reply);
            reply.WriteByte(m.ItemS.Quant[1]);
            reply.WriteInt(m.Stone);
            reply.WriteInt(stone);
            reply.WriteInt(m.Gold);
            reply.WriteByte((byte)(gold > 0 ? 1 : 0));
            Send(c, 5, 1, reply, string.Format("result 0, building {0} lv {1} upgrading for {2} s, stone -{3} = {4}, gold -{5} = {6}", b.ID, b.LV, seconds, stone, m.Stone, gold, m.Gold));
        }
    }

    /// <summary>
    /// Finished upgrades (SendMsg_005_002: a count of index and serial) -> RcvMsg_005_002: the raised
    /// buildings (RNet_BuildChangeS), RDBBuild_LvUpS, troop caps and flag. An upgrade whose end time
    /// is still ahead (a few seconds' clock slack allowed) stays.
    /// </summary>
    void Rcv_005_002(Connection c, ByteArrayBuffer msg)
    {
        byte count = msg.ReadByte();
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        List<RNet_BuildChange> done = new List<RNet_BuildChange>();
        string text = string.Empty;
        for (int i = 0; i < count; i++)
        {
            RNet_BuildLvUp_Comp comp = new RNet_BuildLvUp_Comp();
            comp.Deserialize(msg);
            int slot = m.Map.Find_BuildLvUpInfoS(comp.Serial);
            RDBBuild b = BuildAt(m, comp.Index, comp.Serial);
            if (slot < 0 || b == null || m.Map.LvUpInfoS[slot].EndTime > DateTime.Now.AddSeconds(5)) continue;
            done.Add(RaiseLevel(m, slot, b, comp.Index));
            text += string.Format(" building {0} serial {1} lv {2}", b.ID, b.Serial, b.LV);
        }
        Log(c, string.Format("in  (5,2) {0} upgrades finished{1}", count, PlayerText(c)));
        if (done.Count == 0)
        {
            Fail(c, 5, 2, "none of them has finished");
            return;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        RNet_BuildChangeS changes = new RNet_BuildChangeS();
        changes.Num = (byte)done.Count;
        changes.Item = done.ToArray();
        changes.Serialize(reply);
        m.Map.LvUpInfoS.Serialize(reply);
        WriteCampAndFlag(reply, c.Player);
        Send(c, 5, 2, reply, "result 0," + text);
    }

    static RNet_BuildChange RaiseLevel(RNet_MainInfo m, int slot, RDBBuild b, ushort index)
    {
        b.LV++;
        m.Map.LvUpInfoS[slot].Clear();
        RNet_BuildChange change = new RNet_BuildChange();
        change.Index = index;
        change.Build = b;
        return change;
    }

    /// <summary>Reads a request's index and serial and logs it; the upgrade slot of that serial, or -1.</summary>
    int ReadUpgrade(Connection c, ByteArrayBuffer msg, byte sub, string what, out ushort index, out int serial)
    {
        index = msg.ReadUShort();
        serial = msg.ReadInt();
        Log(c, string.Format("in  (5,{0}) {1} index {2} serial {3}{4}", sub, what, index, serial, PlayerText(c)));
        return c.Player.MainInfo.Map.Find_BuildLvUpInfoS(serial);
    }

    /// <summary>
    /// A running upgrade cancelled (SendMsg_005_003: index, serial) -> RcvMsg_005_003: RDBBuild_LvUpS
    /// without it.
    /// </summary>
    void Rcv_005_003(Connection c, ByteArrayBuffer msg)
    {
        ushort index;
        int serial;
        int slot = ReadUpgrade(c, msg, 3, "cancel upgrade", out index, out serial);
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        if (slot < 0)
        {
            Fail(c, 5, 3, "that building is not upgrading");
            return;
        }
        m.Map.LvUpInfoS[slot].Clear();
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        m.Map.LvUpInfoS.Serialize(reply);
        Send(c, 5, 3, reply, "result 0, upgrade of serial " + serial + " cancelled");
    }

    /// <summary>
    /// A running upgrade finished with gold (SendMsg_005_004: index, serial) -> RcvMsg_005_004: the
    /// building, RDBBuild_LvUpS, gold left (RNet_BuildSpeed), troop caps, flag, the gold spent. The
    /// price is the seconds left at sale.dat's rate, as GlobalFunction.SecondToMoney counts it, times
    /// event 10's factor while it runs (UI_Hint).
    /// </summary>
    void Rcv_005_004(Connection c, ByteArrayBuffer msg)
    {
        ushort index;
        int serial;
        int slot = ReadUpgrade(c, msg, 4, "speed up", out index, out serial);
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        RDBBuild b = BuildAt(m, index, serial);
        if (slot < 0 || b == null)
        {
            Fail(c, 5, 4, "that building is not upgrading");
            return;
        }
        int seconds = (int)(m.Map.LvUpInfoS[slot].EndTime - DateTime.Now).TotalSeconds;
        int gold = WithEvent(SecondToMoney(seconds), 10);
        if (m.Gold < gold)
        {
            Fail(c, 5, 4, string.Format("gold {0} of {1}", m.Gold, gold));
            return;
        }
        m.Gold -= gold;
        RNet_BuildChange change = RaiseLevel(m, slot, b, index);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        change.Serialize(reply);
        m.Map.LvUpInfoS.Serialize(reply);
        RNet_BuildSpeed speed = new RNet_BuildSpeed();
        speed.Gold = m.Gold;
        speed.Serialize(reply);
        WriteCampAndFlag(reply, c.Player);
        reply.WriteInt(gold);
        Send(c, 5, 4, reply, string.Format("result 0, building {0} lv {1}, gold -{2} = {3}", b.ID, b.LV, gold, m.Gold));
    }

    /// <summary>The boost slot of a serial (Find_BuildBuffInfoS), or else the first free one; -1 if none.</summary>
    static int BoostSlot(RDBBuild_BuffS buffs, int serial)
    {
        int free = -1;
        for (int i = 0; i < 50; i++)
        {
            if (buffs[i].Serial == serial) return i;
            if (free < 0 && buffs[i].Serial == 0) free = i;
        }
        return free;
    }

    /// <summary>
    /// A building strengthened (騎士訓練: the hint's Btn_R, UI_LvupDetail.CheckHPPlus; SendMsg_005_008:
    /// index, serial, kind 1 stone / 2 gold for the missing stone) -> RcvMsg_005_008: the building
    /// (RNet_BuildChange) with HP_Plus at its level's cap (GlobalFunction.GetMaxHPPlus: BaseHP plus
    /// BaseHP x (level - 1) x lvinfo.dat's strengthFactor / 10000), food, stone, gold, 1 when gold paid.
    /// It costs the level's produceFood and produceMatel. 1 for a building without datainfo.dat's
    /// Flags bit 0 or a cost, at its cap, below dragon lair 5 (UI_Hint), or too little food, stone or gold.
    /// </summary>
    void Rcv_005_008(Connection c, ByteArrayBuffer msg)
    {
        ushort index = msg.ReadUShort();
        int serial = msg.ReadInt();
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (5,8) strengthen index {0} serial {1} kind {2}{3}", index, serial, kind, PlayerText(c)));
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        RDBBuild b = BuildAt(m, index, serial);
        DataInfo d = _World.GetDataInfo(b == null ? (byte)0 : b.ID);
        NpcLevelData rows;
        NpcLevelTableData row = b != null && _World.NpcLevels.TryGetValue(b.ID, out rows) ? rows.Level[Math.Max((int)b.LV, 1) - 1] : default(NpcLevelTableData);
        ushort cap = (ushort)(d.BaseHP + (ushort)(d.BaseHP * (float)(b == null ? 0 : b.LV - 1) * (row.strengthFactor / 10000f)));
        if (b == null || (d.Flags & 1) == 0 || (row.produceFood == 0 && row.produceMatel == 0) || b.HP_Plus >= cap || DragonLv(m) < 5)
        {
            Fail(c, 5, 8, "no building to strengthen there, or at its cap");
            return;
        }
        if (m.Food < row.produceFood || kind < 1 || kind > 2 || !CanPayStone(m, kind, row.produceMatel))
        {
            Fail(c, 5, 8, string.Format("kind {0}, food {1} of {2}, stone {3} of {4}, gold {5}", kind, m.Food, row.produceFood, m.Stone, row.produceMatel, m.Gold));
            return;
        }
        m.Food -= row.produceFood;
        int gold = PayStone(ref m, row.produceMatel);
        b.HP_Plus = cap;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        new RNet_BuildChange { Index = index, Build = b }.Serialize(reply);
        reply.WriteInt(m.Food);
        reply.WriteInt(m.Stone);
        reply.WriteInt(m.Gold);
        reply.WriteByte((byte)(gold > 0 ? 1 : 0));
        Send(c, 5, 8, reply, string.Format("result 0, building {0} lv {1} HP plus {2}, food {3} stone {4} gold -{5} = {6}", b.ID, b.LV, cap, m.Food, m.Stone, gold, m.Gold));
    }

    /// <summary>
    /// A farm's or mine's output boost bought (SendMsg_005_009: kind 0 normal / 1 the other, index,
    /// serial, an event row) -> RcvMsg_005_009: RDBBuild_BuffS, gold left. Its price, minutes and
    /// percent are base.dat parameter 206 (normal) or 207's N3, N1 and N2, as UI_Strengthen reads
    /// them; one boost at a time for a building.
    /// </summary>
    void Rcv_005_009(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        ushort index = msg.ReadUShort();
        int serial = msg.ReadInt();
        Log(c, string.Format("in  (5,9) boost kind {0} index {1} serial {2}{3}", kind, index, serial, PlayerText(c)));
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        RDBBuild b = BuildAt(m, index, serial);
        int army = b == null ? 0 : _World.GetDataInfo(b.ID).ArmyType;
        RParm parm = _World.Parm((byte)(kind == 0 ? 206 : 207));
        int slot = BoostSlot(m.Map.BuffInfoS, serial);
        if ((army != 14 && army != 15) || kind > 1 || slot < 0 || m.Map.BuffInfoS[slot].Serial != 0 || parm.N1 <= 0 || parm.N3 <= 0 || m.Gold < parm.N3)
        {
            Fail(c, 5, 9, string.Format("building {0}, slot {1}, gold {2} of {3}", army, slot, m.Gold, parm.N3));
            return;
        }
        RDBBuild_Buff buff = m.Map.BuffInfoS[slot];
        buff.Index = index;
        buff.Serial = serial;
        buff.Effect = (ushort)parm.N2;
        buff.EffectTime = (ushort)parm.N1;
        double end = DateTime.Now.AddMinutes(parm.N1).CSharpToDelphiTime();
        buff._N_Buff_EndTime = kind == 0 ? end : 0;
        buff._V_Buff_EndTime = kind == 0 ? 0 : end;
        m.Gold -= parm.N3;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        m.Map.BuffInfoS.Serialize(reply);
        reply.WriteInt(m.Gold);
        Send(c, 5, 9, reply, string.Format("result 0, slot {0} +{1}% for {2} min, gold -{3} = {4}", slot, parm.N2, parm.N1, parm.N3, m.Gold));
    }

    /// <summary>
    /// A finished boost collected (SendMsg_005_010: index, serial) -> RcvMsg_005_010: RDBBuild_BuffS
    /// without it, food and stone. It gives percent x its hours x the level's hourly output
    /// (lvdetail.dat) / 100, as UI_Strengthen.Cal_TotalOutput counts it; refused while the boost runs
    /// (by more than the 5 seconds 5.2 allows the client's clock) or the store is full.
    /// </summary>
    void Rcv_005_010(Connection c, ByteArrayBuffer msg)
    {
        ushort index = msg.ReadUShort();
        int serial = msg.ReadInt();
        Log(c, string.Format("in  (5,10) boost collected index {0} serial {1}{2}", index, serial, PlayerText(c)));
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        RDBBuild b = BuildAt(m, index, serial);
        int army = b == null ? 0 : _World.GetDataInfo(b.ID).ArmyType;
        int slot = BoostSlot(m.Map.BuffInfoS, serial);
        RDBBuild_Buff buff = slot < 0 ? new RDBBuild_Buff() : m.Map.BuffInfoS[slot];
        double end = Math.Max(buff._N_Buff_EndTime, buff._V_Buff_EndTime);
        LevelData level, castle;
        _World.Levels.TryGetValue(b == null ? (byte)0 : b.LV, out level);
        _World.Levels.TryGetValue(CastleLv(m), out castle);
        bool food = army == 15;
        if ((army != 14 && !food) || buff.Serial != serial || end <= 0 || end > DateTime.Now.AddSeconds(5).CSharpToDelphiTime()
            || (food ? m.Food >= castle.foodmax : m.Stone >= castle.stonemax))
        {
            Fail(c, 5, 10, "no finished boost there, or the store is full");
            return;
        }
        int total = (int)((long)buff.Effect * buff.EffectTime * (food ? level.foutput : level.soutput) / (60 * 100));
        if (food) m.Food += total;
        else m.Stone += total;
        buff.Clear();
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        m.Map.BuffInfoS.Serialize(reply);
        reply.WriteInt(m.Food);
        reply.WriteInt(m.Stone);
        Send(c, 5, 10, reply, string.Format("result 0, {0} +{1}, food {2} stone {3}", food ? "food" : "stone", total, m.Food, m.Stone));
    }

    /// <summary>
    /// An upgrade finished at once (SendMsg_005_011: index, serial, three event rows; the client sends
    /// it when no upgrade slot is free) -> RcvMsg_005_011: the raised building, gold left
    /// (RNet_BuildSpeed), troop caps, flag, the stone item count. The price is UI_LvupDetail's: the
    /// stone's gems (Translate_MetalToMoney) and the time's (SecondToMoney), with the running events'
    /// factors (6 the stone, 5 the time, 10 the time's gems); the dragon lair's crystals are taken as
    /// 5.1 takes them.
    /// </summary>
    void Rcv_005_011(Connection c, ByteArrayBuffer msg)
    {
        ushort index;
        int serial;
        ReadUpgrade(c, msg, 11, "finish at once", out index, out serial);
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        RDBBuild b = BuildAt(m, index, serial);
        int stone, seconds, gold = 0;
        byte dragonLv;
        if (b == null || !LvUpCost(b.ID, b.LV, out stone, out seconds, out dragonLv) || m.Map.Find_BuildLvUpInfoS(serial) >= 0)
        {
            Fail(c, 5, 11, "no such building, at its top level or upgrading");
            return;
        }
        gold = ResourceGold(m, WithEvent(stone, 6), false) + WithEvent(SecondToMoney(WithEvent(seconds, 5)), 10);
        if (m.Gold < gold || DragonLv(m) < dragonLv || m.ItemS.Quant[1] < Crystal(b))
        {
            Fail(c, 5, 11, string.Format("gold {0} of {1}, dragon lair {2} of {3}, crystals {4} of {5}", m.Gold, gold, DragonLv(m), dragonLv, m.ItemS.Quant[1], Crystal(b)));
            return;
        }
        m.Gold -= gold;
        m.ItemS.Quant[1] -= Crystal(b);
        b.LV++;
        _World.AddProgress(c.Player, 10002, 1);
        _World.AddProgress(c.Player, 10012, 1);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        new RNet_BuildChange { Index = index, Build = b }.Serialize(reply);
        new RNet_BuildSpeed { Gold = m.Gold }.Serialize(reply);
        WriteCampAndFlag(reply, c.Player);
        reply.WriteByte(m.ItemS.Quant[1]);
        Send(c, 5, 11, reply, string.Format("result 0, building {0} lv {1}, gold -{2} = {3}", b.ID, b.LV, gold, m.Gold));
    }

    /// <summary>
    /// A running upgrade shortened by item 9 (SendMsg_005_012: index, serial) -> RcvMsg_005_012: the
    /// upgrade slot and its new end time, Parm3 minutes (item.dat) sooner; 1 without the item.
    /// </summary>
    void Rcv_005_012(Connection c, ByteArrayBuffer msg)
    {
        ushort index;
        int serial;
        int slot = ReadUpgrade(c, msg, 12, "item speed-up", out index, out serial);
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        ItemData item;
        if (slot < 0 || m.ItemS.Quant[9] < 1 || !_World.Items.TryGetValue(9, out item))
        {
            Fail(c, 5, 12, "no such upgrade or no item 9");
            return;
        }
        m.ItemS.Quant[9]--;
        RDBBuild_LvUp lvUp = m.Map.LvUpInfoS[slot];
        lvUp.EndTime = lvUp.EndTime.AddMinutes(-item.Parm3);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteInt(slot);
        reply.WriteDouble(lvUp.EndTime.ToOADate());
        Send(c, 5, 12, reply, string.Format("result 0, slot {0} ends {1:HH:mm:ss}, {2} items left", slot, lvUp.EndTime, m.ItemS.Quant[9]));
    }

    /// <summary>
    /// The gems for the stone missing from need, as BuildingManager.Translate_MetalToMoney prices it
    /// (the castle level's sale.dat MetalFull for each started percent of its store); 0 if none is missing.
    /// </summary>
    int MissingStoneGold(RNet_MainInfo m, int need)
    {
        return need <= m.Stone ? 0 : ResourceGold(m, need - m.Stone, false);
    }

    /// <summary>The gems for an amount of food (FoodFull, the food store) or stone (MetalFull, the stone store), priced so.</summary>
    int ResourceGold(RNet_MainInfo m, int amount, bool food)
    {
        byte lv = CastleLv(m);
        float percent = amount / (float)(food ? _World.Levels[lv].foodmax : _World.Levels[lv].stonemax) * 100;
        return Math.Max((food ? _World.SaleResources[lv].FoodFull : _World.SaleResources[lv].MetalFull) * (int)Math.Ceiling(percent) / 100, 1);
    }

    float SaleMoneyRate()
    {
        return _World.TimeMoney.Money == 0 ? _World.TimeMoney.UnitTime : (float)_World.TimeMoney.Money / _World.TimeMoney.UnitTime;
    }

    /// <summary>
    /// A building's guard troops set (SendMsg_005_005: index, serial, five troop ids, whether they
    /// are the castle's general, the general's index) -> RcvMsg_005_005: the building with them. As
    /// UI_Hint.SetTroop and SceneManage.AssignDefGeneral take them: troops (datainfo.dat kind 0, not
    /// army type 35) or a general's unit (kind 2), only in the building's TroopNumOfBuild slots.
    /// </summary>
    void Rcv_005_005(Connection c, ByteArrayBuffer msg)
    {
        ushort index = msg.ReadUShort();
        int serial = msg.ReadInt();
        RNet_BuildTroopSet set = new RNet_BuildTroopSet();
        set.Deserialize(msg);
        bool general = msg.ReadByte() == 1;
        ushort generalIndex = msg.ReadUShort();
        Log(c, string.Format("in  (5,5) guards index {0} serial {1}: {2}, general {3} ({4}){5}", index, serial, string.Join(",", set.TroopIDs), general, generalIndex, PlayerText(c)));
        RDBBuild b = BuildAt(c.Player.MainInfo, index, serial);
        DataInfo d = b == null ? new DataInfo() : _World.GetDataInfo(b.ID);
        for (int i = 0; i < set.TroopIDs.Length; i++)
        {
            DataInfo t = _World.GetDataInfo(set.TroopIDs[i]);
            if (b == null || (set.TroopIDs[i] != 0 && (t.ID == 0 || i >= d.TroopNumOfBuild || !(t.Kind == 0 && t.ArmyType != 35 || general && t.Kind == 2))))
            {
                Fail(c, 5, 5, "no such building or troop " + set.TroopIDs[i] + " cannot guard slot " + i);
                return;
            }
        }
        set.TroopIDs.CopyTo(b.TroopIDS, 0);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        new RNet_BuildChange { Index = index, Build = b }.Serialize(reply);
        Send(c, 5, 5, reply, string.Format("result 0, building {0} guards {1}", b.ID, string.Join(",", b.TroopIDS)));
    }

    /// <summary>
    /// Collecting (SendMsg_005_006: a count of index, serial and the amounts the client counted, then
    /// the collect kind) -> RcvMsg_005_006: the collected buildings with a new collect time, then food,
    /// stone and 1 (the client takes them as its totals). Each farm (army type 15) or mine (14) gives
    /// its level's hourly output for the hours since its last collect, up to its store (lvdetail.dat),
    /// as MainSceneManager.GetStoreResource counts it; the totals stop at the castle's stores.
    /// </summary>
    void Rcv_005_006(Connection c, ByteArrayBuffer msg)
    {
        byte count = msg.ReadByte();
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        DateTime now = DateTime.Now;
        List<RNet_BuildChange> changed = new List<RNet_BuildChange>();
        int food = 0, stone = 0;
        for (int i = 0; i < count; i++)
        {
            RNet_BuildGetRes res = new RNet_BuildGetRes();
            res.Deserialize(msg);
            RDBBuild b = BuildAt(m, res.Index, res.Serial);
            DataInfo d = b == null ? new DataInfo() : _World.GetDataInfo(b.ID);
            LevelData level;
            if (b == null || b._GetResTime == 0 || (d.ArmyType != 14 && d.ArmyType != 15) || !_World.Levels.TryGetValue(b.LV, out level)) continue;
            double hours = (int)(now - b.GetResTime).TotalSeconds / 3600.0;
            if (d.ArmyType == 15) food += Math.Min((int)Math.Floor(hours * level.foutput), level.foodcap);
            else stone += Math.Min((int)Math.Floor(hours * level.soutput), level.stonecap);
            b.GetResTime = now;
            RNet_BuildChange change = new RNet_BuildChange();
            change.Index = res.Index;
            change.Build = b;
            changed.Add(change);
        }
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (5,6) collect from {0} buildings, kind {1}{2}", count, kind, PlayerText(c)));
        if (changed.Count == 0)
        {
            Fail(c, 5, 6, "nothing to collect there");
            return;
        }
        LevelData castle;
        _World.Levels.TryGetValue(CastleLv(m), out castle);
        m.Food = Math.Max(m.Food, Math.Min(m.Food + food, castle.foodmax));
        m.Stone = Math.Max(m.Stone, Math.Min(m.Stone + stone, castle.stonemax));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        RNet_BuildChangeS changes = new RNet_BuildChangeS();
        changes.Num = (byte)changed.Count;
        changes.Item = changed.ToArray();
        changes.Serialize(reply);
        reply.WriteInt(m.Food);
        reply.WriteInt(m.Stone);
        reply.WriteByte(1);
        Send(c, 5, 6, reply, string.Format("result 0, food +{0} = {1}, stone +{2} = {3}", food, m.Food, stone, m.Stone));
    }

    /// <summary>
    /// Build mode's result (SendMsg_005_007: kind 1, RNet_BuildSet) -> RcvMsg_005_007: the new RDBMap,
    /// food, stone, gold, troop caps, flag, 0 (no diamonds), the stone spent. Recycled buildings go,
    /// moved ones move, the roads are replaced (no more than the dragon lair's level allows), and each
    /// new building costs its datainfo.dat food and stone and stands at level 0 in an upgrade slot
    /// until its level 1 time (lvinfo.dat) has passed; a recycled one gives its cost back (and frees
    /// its upgrade slot). Each new building gives a gold, as GlobalFunction.SetShowLight counts it:
    /// from dragon lair level 2, while flag 10027 counts fewer than 3.
    /// </summary>
    void Rcv_005_007(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        RNet_BuildSet set = new RNet_BuildSet();
        set.Deserialize(msg);
        Log(c, string.Format("in  (5,7) build mode kind {0}: {1} recycled, {2} added, {3} moved{4}", kind, set.DeleteNum, set.AddNum, set.MoveNum, PlayerText(c)));
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        RDBMap map = m.Map.Clone();
        int food = 0, stone = 0, serial = 0, roads = 0;
        foreach (RDBBuild b in map.BuildS)
            serial = Math.Max(serial, b.Serial);
        for (int i = 0; i < set.DeleteNum; i++)
        {
            int index = map.Find_BuildSFor(set.BuildDeleteS[i].Serial);
            DataInfo d = index < 0 ? new DataInfo() : _World.GetDataInfo(map.BuildS[index].ID);
            if (d.ID == 0 || d.ID == 101 || d.ID == 103 || !map.RemoveBuild(index, set.BuildDeleteS[i].Serial)) { Fail(c, 5, 7, "cannot recycle serial " + set.BuildDeleteS[i].Serial); return; }
            food -= d.Build_NeedFood;
            stone -= d.Build_NeedStone;
        }
        for (int i = 0; i < set.MoveNum; i++)
        {
            RNet_BuildMove move = set.BuildMoveS[i];
            int index = map.Find_BuildSFor(move.Serial);
            if (index < 0 || !map.MoveBuild(index, move.Serial, move.X, move.Y, move.Dir)) { Fail(c, 5, 7, "cannot move serial " + move.Serial); return; }
        }
        for (int x = 0; x < GLOBALCONST.cBlockWidth; x++)
            for (int y = 0; y < GLOBALCONST.cBlockWidth; y++)
                roads += set.Road[x, y];
        LevelData dragon;
        _World.Levels.TryGetValue(DragonLv(m), out dragon);
        if (roads > dragon.road) { Fail(c, 5, 7, string.Format("{0} roads, {1} allowed", roads, dragon.road)); return; }
        map.RoadS = set.Road;
        DateTime now = DateTime.Now;
        string added = string.Empty;
        for (int i = 0; i < set.AddNum; i++)
        {
            RNet_BuildAdd add = set.BuildAddS[i];
            DataInfo d = _World.GetDataInfo(add.ID);
            int index = map.FindEmty_BuildS();
            int ignored, seconds;
            byte dragonLv;
            if (d.ID == 0 || d.ID == 101 || d.ID == 103 || index < 0 || !LvUpCost(add.ID, 0, out ignored, out seconds, out dragonLv)) { Fail(c, 5, 7, "cannot add building " + add.ID); return; }
            RDBBuild b = map.BuildS[index];
            b.ID = add.ID;
            b.Serial = ++serial;
            b.X = add.X;
            b.Y = add.Y;
            b.Dir = add.Dir;
            b.GetResTime = now;
            food += d.Build_NeedFood;
            stone += d.Build_NeedStone;
            int slot = FreeLvUpSlot(new RNet_MainInfo { Map = map, FlagS = m.FlagS });
            if (slot < 0 || seconds == 0)
                b.LV = 1;
            else
            {
                map.LvUpInfoS[slot] = new RDBBuild_LvUp { Index = (ushort)index, Serial = b.Serial, EndTime = now.AddSeconds(seconds) };
            }
            added += string.Format(" {0} at {1},{2} serial {3} lv {4}", b.ID, b.X, b.Y, b.Serial, b.LV);
        }
        int gold = MissingStoneGold(m, stone);
        if (kind < 1 || kind > 2 || m.Food < food || (kind == 1 ? m.Stone < stone : m.Gold < gold))
        {
            Fail(c, 5, 7, string.Format("kind {0}, food {1} of {2}, stone {3} of {4}, gold {5} of {6}", kind, m.Food, food, m.Stone, stone, m.Gold, gold));
            return;
        }
        m.Map = map;
        m.Food -= food;
        m.Stone = Math.Max(m.Stone - stone, 0);
        m.Gold -= gold;
        int coins = DragonLv(m) < 2 ? 0 : Math.Max(Math.Min(set.AddNum, 3 - _World.Progress(c.Player, 10027)), 0);
        _World.AddProgress(c.Player, 10027, coins);
        m.Gold += coins;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        map.Serialize(reply);
        reply.WriteInt(m.Food);
        reply.WriteInt(m.Stone);
        reply.WriteInt(m.Gold);
        WriteCampAndFlag(reply, c.Player);
        reply.WriteByte((byte)(gold > 0 ? 1 : 0));
        reply.WriteInt(Math.Max(stone, 0));
        Send(c, 5, 7, reply, string.Format("result 0, food {0} stone {1} gold {2} (coins +{3}), {4} recycled, {5} moved, added{6}", m.Food, m.Stone, m.Gold, coins, set.DeleteNum, set.MoveNum, added.Length == 0 ? " none" : added));
    }

    /// <summary>
    /// Build mode's coins (SendMsg_005_013: flag 10027 and the coins the client counted, at most 3) ->
    /// RcvMsg_005_013: the flag as the world keeps it; the coins counted past the world's are a gold each.
    /// </summary>
    void Rcv_005_013(Connection c, ByteArrayBuffer msg)
    {
        ushort flag = msg.ReadUShort();
        int status = msg.ReadInt();
        Log(c, string.Format("in  (5,13) flag {0} status {1}{2}", flag, status, PlayerText(c)));
        int coins = Math.Max(Math.Min(status, 3) - _World.Progress(c.Player, 10027), 0);
        _World.AddProgress(c.Player, 10027, coins);
        c.Player.MainInfo.Gold += coins;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteUShort(flag);
        reply.WriteInt(_World.Progress(c.Player, 10027));
        Send(c, 5, 13, reply, string.Format("result 0, flag {0} = {1}, gold +{2} = {3}", flag, _World.Progress(c.Player, 10027), coins, c.Player.MainInfo.Gold));
    }
}
