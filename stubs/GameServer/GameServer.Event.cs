// Stands in for the game server's timed events and hero coins: the events the world runs (its own
// file stubs/GameServer/Events.txt, the login's slots, the 001_119 and 001_255 pushes), the Trojan
// horse (022_002..005, 003_029/030, the daily reset paying trojanaward.dat by mail), the event shop
// (022_001) from trojanshop.dat against the player's event points (RDBTrojanItem.Coin), and the hero
// coin bag (019_001..004) from hero.dat and the parameter row 247 (experience a coin gives).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using LanmeLor.Memory;

public partial class GameServer
{
    Timer _EventTimer;
    string _EventsRunning;

    /// <summary>
    /// Fills the world's event slots from its event file ("SLOT NAME MARKET FACTOR START END" lines,
    /// # starts a comment) and starts the once-a-second run of the events and the Trojan reset.
    /// </summary>
    void StartEvents()
    {
        string file = Path.Combine(_World.Tables, "..", "..", "..", "stubs", "GameServer", "Events.txt");
        lock (_World)
        {
            foreach (string row in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string[] f = row.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length != 6 || f[0].StartsWith("#"))
                    continue;
                ref rDb_EventControl_Info slot = ref _World.Event_Info[int.Parse(f[0])];
                int i = Array.FindIndex(slot.EndTime, t => t == EngineTools.DelphiToCSharpTime(0));
                DateTime[] start = slot.StartTime, end = slot.EndTime;
                start[i] = DateTime.Parse(f[4], CultureInfo.InvariantCulture);
                end[i] = DateTime.Parse(f[5], CultureInfo.InvariantCulture);
                slot.Name = f[1];
                slot.CountryID[i] = ushort.Parse(f[2]);
                slot.Discount[i] = double.Parse(f[3], CultureInfo.InvariantCulture);
                slot.StartTime = start;
                slot.EndTime = end;
                slot.IsChecked = true;
            }
            _EventsRunning = EventsRunning(DateTime.Now);
        }
        _EventTimer = new Timer(s => RunEvents(), null, 1000, 1000);
    }

    /// <summary>
    /// The slots' windows running at a time, as text ("15.0 " for slot 15's first window).
    /// </summary>
    string EventsRunning(DateTime now)
    {
        string running = "";
        for (int id = 1; id < 26; id++)
            for (int i = 0; i < 14; i++)
                if (_World.Event_Info[id].IsChecked && now >= _World.Event_Info[id].StartTime[i] && now <= _World.Event_Info[id].EndTime[i])
                    running += id + "." + i + " ";
        return running;
    }

    /// <summary>
    /// Once a second: an ended window is cleared from its slot; when a window has started or ended
    /// every logged-in session gets the slots (RcvMsg_001_119: slots 1..25), and 001_255 (the
    /// client answers it with its own 001_255) for a cleared one. Past the Trojan reset time the
    /// rank list's first places get the items of trojanaward.dat's rows (those running) by mail,
    /// and the next reset is a day on.
    /// </summary>
    void RunEvents()
    {
        lock (_World)
        {
            DateTime now = DateTime.Now;
            bool cleared = false;
            for (int id = 1; id < 26; id++)
            {
                DateTime[] start = _World.Event_Info[id].StartTime, end = _World.Event_Info[id].EndTime;
                for (int i = 0; i < 14; i++)
                    if (end[i] > EngineTools.DelphiToCSharpTime(0) && now > end[i])
                    {
                        start[i] = end[i] = EngineTools.DelphiToCSharpTime(0);
                        _World.Event_Info[id].Discount[i] = 0;
                        cleared = true;
                    }
                _World.Event_Info[id].StartTime = start;
                _World.Event_Info[id].EndTime = end;
            }
            string running = EventsRunning(now);
            if (running != _EventsRunning || cleared)
            {
                _EventsRunning = running;
                foreach (Connection c in _Connections)
                {
                    if (c.Player == null)
                        continue;
                    ByteArrayBuffer push = new ByteArrayBuffer();
                    for (int id = 1; id < 26; id++)
                        _World.Event_Info[id].Serialize(push);
                    try
                    {
                        Send(c, 1, 119, push, "events running: " + (running == "" ? "none" : running));
                        if (cleared)
                            Send(c, 1, 255, new ByteArrayBuffer(), "an ended event cleared");
                    }
                    catch (IOException e)
                    {
                        Log(c, "push failed: " + e.Message);
                    }
                }
            }
            if (now < _World.TrojanReset)
                return;
            _World.TrojanReset = DateTime.Today.AddDays(1);
            foreach (TrojanAwardData award in _World.TrojanAward.Values)
            {
                World.Player winner = award.Rank >= 1 && award.Rank <= _World.TrojanRanks.Count ? _World.FindByID(_World.TrojanRanks[award.Rank - 1]) : null;
                if (winner != null && award.ItemNumber > 0 && now >= award.StartDateTime && now <= award.EndDateTime)
                    _World.SendMail(winner, award.Name, null, "Trojan horse", award.ItemID, award.ItemNumber);
            }
        }
    }

    /// <summary>
    /// The factor of an event slot's running window (as GlobalFunction.CheckHaveEvent finds it), 1
    /// when none runs.
    /// </summary>
    double EventFactor(int id)
    {
        rDb_EventControl_Info slot = _World.Event_Info[id];
        for (int i = 0; slot.IsChecked && i < 14; i++)
            if (slot.CountryID[i] == 255 && DateTime.Now >= slot.StartTime[i] && DateTime.Now <= slot.EndTime[i])
                return slot.Discount[i];
        return 1;
    }

    /// <summary>A price or time as the client takes it while event slot <paramref name="id"/> runs: times its factor, rounded up.</summary>
    int WithEvent(int value, int id)
    {
        return (int)Math.Ceiling(value * EventFactor(id));
    }

    /// <summary>
    /// The client's answer to 001_255 (SendMsg_001_255, no body): nothing to reply.
    /// </summary>
    void Rcv_001_255(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (1,255) ended event cleared" + PlayerText(c));
    }
    /// <summary>
    /// The hero coin bag (SendMsg_019_001) -> RcvMsg_019_001: RDBHeroCoinBag.
    /// </summary>
    void Rcv_019_001(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (19,1) hero coins" + PlayerText(c));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        c.Player.MainInfo.CoinBag.Serialize(reply);
        Send(c, 19, 1, reply, "result 0, default hero " + c.Player.MainInfo.CoinBag.DefCoinIdx);
    }

    /// <summary>
    /// Summoning a hero (SendMsg_019_002: the hero id) -> RcvMsg_019_002: the hero id, then the bag.
    /// A silver coin, or thirty copper coins (the screen's "thirty copper make a silver"), give the
    /// hero level 1. 1 for a hero hero.dat hasn't, 2 when it is summoned already, 3 for too few coins.
    /// </summary>
    void Rcv_019_002(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        Log(c, string.Format("in  (19,2) summon hero {0}{1}", id, PlayerText(c)));
        RDBHeroCoinBag bag = c.Player.MainInfo.CoinBag;
        byte result = 0;
        if (!_World.Heroes.ContainsKey(id))
            result = 1;
        else if (bag.CoinS[id].Lv > 0)
            result = 2;
        else if (bag.CoinS[id].SilverCoin == 0 && bag.CoinS[id].CopperCoin < 30)
            result = 3;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 19, 2, reply, string.Format("result {0}", result));
            return;
        }
        RDBHeroCoin coin = bag.CoinS[id];
        if (coin.SilverCoin > 0)
            coin.SilverCoin--;
        else
            coin.CopperCoin -= 30;
        coin.Lv = 1;
        coin.Exp = 0;
        reply.WriteByte(id);
        bag.Serialize(reply);
        Send(c, 19, 2, reply, string.Format("result 0, hero {0} level 1, copper {1} silver {2} left", id, coin.CopperCoin, coin.SilverCoin));
    }

    /// <summary>
    /// Strengthening a hero (SendMsg_019_003: the hero id, a count, each source coin as its hero's
    /// SilverID or CopperID in hero.dat) -> RcvMsg_019_003: the bag, the hero id, the experience given.
    /// Each coin gives parameter 247's N1/N2 (silver/copper of the same hero) or N3/N4 (of another);
    /// levels follow hero.dat's exp1..exp5 up to level 6. 1 for a hero not summoned or at level 6,
    /// 2 for a coin the player hasn't.
    /// </summary>
    void Rcv_019_003(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        byte count = msg.ReadByte();
        ushort[] sources = new ushort[count];
        for (int i = 0; i < count; i++)
            sources[i] = msg.ReadUShort();
        Log(c, string.Format("in  (19,3) strengthen hero {0} with coins {1}{2}", id, string.Join(",", sources), PlayerText(c)));
        RDBHeroCoinBag bag = c.Player.MainInfo.CoinBag;
        RParm parm = _World.Parm(247);
        byte result = 0;
        int exp = 0;
        // The bag's coins are taken on a copy, so a refused request changes nothing.
        RDBHeroCoinBag left = new RDBHeroCoinBag();
        left.Deserialize(Copy(bag));
        if (id == 0 || id > 10 || bag.CoinS[id].Lv == 0 || bag.CoinS[id].Lv >= 6)
            result = 1;
        foreach (ushort source in sources)
        {
            bool found = false;
            foreach (HeroData hero in _World.Heroes.Values)
            {
                RDBHeroCoin coin = left.CoinS[hero.ID];
                if (source == hero.SilverID && coin.SilverCoin > 0)
                {
                    coin.SilverCoin--;
                    exp += hero.ID == id ? parm.N1 : parm.N3;
                }
                else if (source == hero.CopperID && coin.CopperCoin > 0)
                {
                    coin.CopperCoin--;
                    exp += hero.ID == id ? parm.N2 : parm.N4;
                }
                else
                    continue;
                found = true;
                break;
            }
            if (!found && result == 0)
                result = 2;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 19, 3, reply, string.Format("result {0}", result));
            return;
        }
        RDBHeroCoin target = left.CoinS[id];
        HeroData data = _World.Heroes[id];
        target.Exp += (ushort)exp;
        while (target.Lv < 6 && target.Exp >= data.NextLvExp(target.Lv))
        {
            target.Exp -= data.NextLvExp(target.Lv);
            target.Lv++;
        }
        if (target.Lv == 6)
            target.Exp = 0;
        c.Player.MainInfo.CoinBag = left;
        left.Serialize(reply);
        reply.WriteByte(id);
        reply.WriteUShort((ushort)exp);
        Send(c, 19, 3, reply, string.Format("result 0, hero {0} +{1} exp: level {2} exp {3}", id, exp, target.Lv, target.Exp));
    }

    /// <summary>
    /// The hero that guards the city (SendMsg_019_004: the hero id) -> RcvMsg_019_004: the hero id.
    /// 1 for a hero not summoned.
    /// </summary>
    void Rcv_019_004(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        Log(c, string.Format("in  (19,4) guard hero {0}{1}", id, PlayerText(c)));
        RDBHeroCoinBag bag = c.Player.MainInfo.CoinBag;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (id == 0 || id > 10 || bag.CoinS[id].Lv == 0)
        {
            reply.WriteByte(1);
            Send(c, 19, 4, reply, "result 1, hero not summoned");
            return;
        }
        bag.DefCoinIdx = id;
        reply.WriteByte(0);
        reply.WriteByte(id);
        Send(c, 19, 4, reply, "result 0, guard hero " + id);
    }

    /// <summary>
    /// A buy in the event shop (SendMsg_022_001: the shop row id) -> RcvMsg_022_001: the item id, the
    /// count, the event points left, RNet_StruggleReward (the resource totals; a chest item's
    /// treasure), then the flags changed: a row with an Exchange limit sets the next of flags 542-544,
    /// which UI_EventShop counts as the shop's exchanges. 1 for a row trojanshop.dat hasn't or out of
    /// its time, 2 for too few event points, 3 when the exchanges reach the row's limit.
    /// </summary>
    void Rcv_022_001(Connection c, ByteArrayBuffer msg)
    {
        ushort id = msg.ReadUShort();
        Log(c, string.Format("in  (22,1) event shop row {0}{1}", id, PlayerText(c)));
        World.Player p = c.Player;
        RDBTrojanItem points = p.MainInfo.Trojan.Item;
        double now = EngineTools.CSharpToDelphiTime(DateTime.Now);
        TrojanShopData row;
        // The shop's exchanges so far, as UI_EventShop.NowGetNum counts them: flags 542-544.
        ushort got = 0;
        while (got < 3 && p.MainInfo.FlagS.GetFlag_Infinity(542 + got))
            got++;
        byte result = 0;
        if (!_World.TrojanShop.TryGetValue(id, out row) || now < row.Start_Time || now > row.End_Time)
            result = 1;
        else if (points.Coin < row.CoinNum)
            result = 2;
        else if (row.Exchange > 0 && got >= row.Exchange)
            result = 3;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 22, 1, reply, string.Format("result {0}, {1} points", result, points.Coin));
            return;
        }
        points.Coin -= row.CoinNum;
        _World.AddItem(p, row.ItemID, row.ItemNum);
        RNet_StruggleReward reward = new RNet_StruggleReward();
        reward.TreasureS = new RNet_Reward_Treasure[0];
        reward.Food = p.MainInfo.Food;
        reward.Stone = p.MainInfo.Stone;
        reward.Money = p.MainInfo.Gold;
        reply.WriteUShort(row.ItemID);
        reply.WriteByte(row.ItemNum);
        reply.WriteInt(points.Coin);
        reward.Serialize(reply);
        bool counted = row.Exchange > 0 && got < 3;
        reply.WriteByte(counted ? (byte)1 : (byte)0);
        if (counted)
        {
            p.MainInfo.FlagS.SetFlag_Infinity(542 + got, true);
            reply.WriteUShort((ushort)(542 + got));
            reply.WriteBool(true);
        }
        Send(c, 22, 1, reply, string.Format("result 0, item {0} x{1}, {2} points left, exchanges {3}", row.ItemID, row.ItemNum, points.Coin, counted ? got + 1 : got));
    }

    /// <summary>
    /// The Trojan horse (SendMsg_022_002) -> RcvMsg_022_002: RNet_TrojanMatch, the player and up to
    /// ten rivals from the world's Trojan rank list (a player joins it at the end on the first ask),
    /// each with their formation, and the next daily reset.
    /// </summary>
    void Rcv_022_002(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (22,2) Trojan horse" + PlayerText(c));
        World.Player p = c.Player;
        List<int> ranks = _World.TrojanRanks;
        if (!ranks.Contains(p.ID))
            ranks.Add(p.ID);
        RNet_TrojanMatch match = new RNet_TrojanMatch();
        match.MySelf = RankInfo(p);
        match.Antagonist = new RRankInfo[10];
        int n = 0;
        foreach (int id in ranks)
            if (id != p.ID && n < 10)
                match.Antagonist[n++] = RankInfo(_World.FindByID(id));
        for (; n < 10; n++)
            match.Antagonist[n] = RankInfo(null);
        match.NextResetTime = EngineTools.CSharpToDelphiTime(_World.TrojanReset);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        match.Serialize(reply);
        Send(c, 22, 2, reply, string.Format("result 0, rank {0} of {1}", match.MySelf.Rank, ranks.Count));
    }

    /// <summary>
    /// The Trojan formation (SendMsg_022_003: RDBTrojanBattleArray) -> RcvMsg_022_003: the array
    /// kept, then its RNet_TrojanBattleArray. 1 for a formation RDBTrojanBattleArray.IsLegel refuses
    /// or with a troop the player hasn't opened.
    /// </summary>
    void Rcv_022_003(Connection c, ByteArrayBuffer msg)
    {
        RDBTrojanBattleArray array = new RDBTrojanBattleArray();
        array.Deserialize(msg);
        Log(c, string.Format("in  (22,3) Trojan formation {0},{1},{2}{3}", array.Front.TroopId, array.Middle.TroopId, array.Back.TroopId, PlayerText(c)));
        World.Player p = c.Player;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (!array.IsLegel() || !p.MainInfo.Tech_Tree.Opened(array.Front.TroopId) || !p.MainInfo.Tech_Tree.Opened(array.Middle.TroopId) || !p.MainInfo.Tech_Tree.Opened(array.Back.TroopId))
        {
            reply.WriteByte(1);
            Send(c, 22, 3, reply, "result 1, formation refused");
            return;
        }
        p.MainInfo.Trojan.Battle.BattleArray = array;
        reply.WriteByte(0);
        array.Serialize(reply);
        RankInfo(p).BattleArray.Serialize(reply);
        Send(c, 22, 3, reply, "result 0, formation kept");
    }

    /// <summary>
    /// Quick team (SendMsg_022_004: kind; kind 1 then rDb_EventControl_Info) -> RcvMsg_022_004: the
    /// kind, the gold left, then kind 1's RDBTrojanItem (apples refilled to parameter 89's N1 for
    /// (N1 - apples) * N3 / N1 gold) or kind 2's next battle time (the wait cleared for parameter
    /// 90's N2 gold; free when it has already ended, as the client's box, asked on its own clock,
    /// waits for the reply). 1 for nothing to buy (apples full), 3 for too little gold.
    /// </summary>
    void Rcv_022_004(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        if (kind == 1)
            new rDb_EventControl_Info().Deserialize(msg);
        Log(c, string.Format("in  (22,4) quick team kind {0}{1}", kind, PlayerText(c)));
        World.Player p = c.Player;
        RDBTrojan trojan = p.MainInfo.Trojan;
        RParm parm = _World.Parm(89);
        int apples = Apples(trojan.Item);
        bool waiting = EngineTools.DelphiToCSharpTime(trojan.Battle.NextBattleTime) > DateTime.Now;
        int cost = kind == 1 ? (parm.N1 - apples) * parm.N3 / parm.N1 : waiting ? _World.Parm(90).N2 : 0;
        byte result = 0;
        if (kind == 1 ? apples >= parm.N1 : kind != 2)
            result = 1;
        else if (p.MainInfo.Gold < cost)
            result = 3;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 22, 4, reply, string.Format("result {0}, {1} apples, gold {2}", result, apples, p.MainInfo.Gold));
            return;
        }
        p.MainInfo.Gold -= cost;
        reply.WriteByte(kind);
        reply.WriteInt(p.MainInfo.Gold);
        if (kind == 1)
        {
            SetApples(trojan.Item, parm.N1);
            trojan.Item.Serialize(reply);
        }
        else
        {
            trojan.Battle.NextBattleTime = 0;
            reply.WriteDouble(0);
        }
        Send(c, 22, 4, reply, string.Format("result 0, kind {0} for {1} gold, {2} apples", kind, cost, Apples(trojan.Item)));
    }

    /// <summary>
    /// Past records (SendMsg_022_005) -> RcvMsg_022_005: RTrojan_BattleHistory, the player's last ten
    /// Trojan fights (attacks and defences), newest first, empty rows after.
    /// </summary>
    void Rcv_022_005(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (22,5) Trojan records" + PlayerText(c));
        List<RTrojan_BattleHistoryInfo> kept = c.Player.TrojanHistory;
        RTrojan_BattleHistory history = new RTrojan_BattleHistory { ID = c.Player.ID, History = new RTrojan_BattleHistoryInfo[10] };
        for (int i = 0; i < 10; i++)
            history.History[i] = i < kept.Count ? kept[kept.Count - 1 - i] : new RTrojan_BattleHistoryInfo { MySelf = RankInfo(null), Antagonist = RankInfo(null) };
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        history.Serialize(reply);
        Send(c, 22, 5, reply, string.Format("result 0, {0} records", Math.Min(10, kept.Count)));
    }

    /// <summary>
    /// A Trojan fight's start (SendMsg_003_029: kind 1 with an apple, 2 with gold, then the rival's
    /// id; kind 2 then rDb_EventControl_Info) -> RcvMsg_003_029: RNet_TrojanPvpInfoPack, attacker
    /// and rival with their formations (guild skills none). The world keeps the rival for 003_030.
    /// 1 for a rival not on the rank list or a formation not complete, 2 while the wait after a
    /// fight runs, 3 for no apple, 4 for too little gold (TrojanFightGold).
    /// </summary>
    void Rcv_003_029(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        int target = msg.ReadInt();
        if (kind == 2)
            new rDb_EventControl_Info().Deserialize(msg);
        Log(c, string.Format("in  (3,29) Trojan fight kind {0} against {1}{2}", kind, target, PlayerText(c)));
        World.Player p = c.Player;
        World.Player rival = _World.FindByID(target);
        byte result = 0;
        if (rival == null || rival == p || !_World.TrojanRanks.Contains(target) || !rival.MainInfo.Trojan.Battle.BattleArray.IsLegel() || !p.MainInfo.Trojan.Battle.BattleArray.IsLegel())
            result = 1;
        else if (EngineTools.DelphiToCSharpTime(p.MainInfo.Trojan.Battle.NextBattleTime) > DateTime.Now)
            result = 2;
        else if (kind == 1 && Apples(p.MainInfo.Trojan.Item) == 0)
            result = 3;
        else if (kind == 2 && p.MainInfo.Gold < TrojanFightGold())
            result = 4;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 3, 29, reply, "result " + result);
            return;
        }
        p.TrojanTarget = target;
        RNet_TrojanPvpInfoPack pack = new RNet_TrojanPvpInfoPack();
        pack.AtkRankInfo = PvpRankInfo(p);
        pack.AtkGuildSkill.Lv = new byte[10];
        pack.DefRankInfo = PvpRankInfo(rival);
        pack.DefGuildSkill.Lv = new byte[10];
        pack.Serialize(reply);
        Send(c, 3, 29, reply, string.Format("result 0, rank {0} attacks rank {1}", pack.AtkRankInfo.Rank, pack.DefRankInfo.Rank));
    }

    /// <summary>
    /// A Trojan fight's end (SendMsg_003_030: kind, the rival's id, won; kind 2 then
    /// rDb_EventControl_Info) -> RcvMsg_003_030: the kind, the attacker's and rival's places,
    /// RDBTrojanItem, kind 2's gold, the apples left and the next battle time (parameter 90's N1
    /// minutes on). The fight costs its apple or gold; a win takes the rival's place when it is
    /// higher and pays event points as GlobalFunction.CountTrojanCoinWinTime counts them for the
    /// wins in a row; both players keep the record. 1 for a rival not the one the fight started with.
    /// </summary>
    void Rcv_003_030(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        int target = msg.ReadInt();
        bool win = msg.ReadBool();
        if (kind == 2)
            new rDb_EventControl_Info().Deserialize(msg);
        Log(c, string.Format("in  (3,30) Trojan fight kind {0} against {1} won {2}{3}", kind, target, win, PlayerText(c)));
        World.Player p = c.Player;
        World.Player rival = _World.FindByID(target);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (rival == null || p.TrojanTarget != target)
        {
            reply.WriteByte(1);
            Send(c, 3, 30, reply, "result 1, no such fight");
            return;
        }
        p.TrojanTarget = 0;
        RDBTrojan trojan = p.MainInfo.Trojan;
        if (kind == 1)
            SetApples(trojan.Item, Math.Max(0, Apples(trojan.Item) - 1));
        else
            p.MainInfo.Gold -= TrojanFightGold();
        RTrojan_BattleHistoryInfo record = new RTrojan_BattleHistoryInfo { MySelf = RankInfo(p), Antagonist = RankInfo(rival), BattleTime = EngineTools.CSharpToDelphiTime(DateTime.Now), isAtk = true, IsWin = win };
        p.TrojanStreak = win ? (byte)(p.TrojanStreak + 1) : (byte)0;
        if (win)
        {
            record.Coin = (int)(p.TrojanStreak / 2 * _World.Parm(92).N3 * EventFactor(15));
            trojan.Item.Coin += record.Coin;
            List<int> ranks = _World.TrojanRanks;
            int mine = ranks.IndexOf(p.ID), theirs = ranks.IndexOf(target);
            if (theirs < mine)
            {
                ranks[theirs] = p.ID;
                ranks[mine] = target;
                record.IsChange = true;
            }
        }
        trojan.Battle.NextBattleTime = EngineTools.CSharpToDelphiTime(DateTime.Now.AddMinutes(_World.Parm(90).N1));
        trojan.Battle.LastDefID = target;
        p.TrojanHistory.Add(record);
        RTrojan_BattleHistoryInfo defence = record;
        defence.MySelf = record.Antagonist;
        defence.Antagonist = record.MySelf;
        defence.isAtk = false;
        defence.IsWin = !win;
        defence.Coin = 0;
        rival.TrojanHistory.Add(defence);
        reply.WriteByte(0);
        reply.WriteByte(kind);
        reply.WriteInt(_World.TrojanRanks.IndexOf(p.ID) + 1);
        reply.WriteInt(_World.TrojanRanks.IndexOf(target) + 1);
        trojan.Item.Serialize(reply);
        if (kind == 2)
            reply.WriteInt(p.MainInfo.Gold);
        reply.WriteByte((byte)Apples(trojan.Item));
        reply.WriteDouble(trojan.Battle.NextBattleTime);
        Send(c, 3, 30, reply, string.Format("result 0, {0}, place {1}, +{2} points ({3}), {4} apples left", win ? "won" : "lost", _World.TrojanRanks.IndexOf(p.ID) + 1, record.Coin, trojan.Item.Coin, Apples(trojan.Item)));
    }

    /// <summary>
    /// A paid Trojan fight's gold as UI_EventMenu prices it: parameter 89's N3 / N1, times the
    /// running Trojan event's factor, rounded up.
    /// </summary>
    int TrojanFightGold()
    {
        return WithEvent(_World.Parm(89).N3 / _World.Parm(89).N1, 15);
    }

    /// <summary>
    /// The apples a player has as RDBTrojanItem.Apple counts them (the kept count, one more when
    /// the recovery time has passed and one for every parameter 89's N2 minutes after, at most N1).
    /// </summary>
    int Apples(RDBTrojanItem item)
    {
        RParm parm = _World.Parm(89);
        int apples = Copy(item).ReadByte();
        DateTime next = EngineTools.DelphiToCSharpTime(item._NextAppleRecoveryTime);
        if (apples < parm.N1 && item._NextAppleRecoveryTime != 0 && DateTime.Now >= next)
            apples += 1 + (int)(DateTime.Now - next).TotalMinutes / parm.N2;
        return Math.Min(apples, parm.N1);
    }

    /// <summary>
    /// Keeps n apples, as RDBTrojanItem.AddApple does: below parameter 89's N1 the next one comes
    /// N2 minutes on, at N1 there is no recovery time.
    /// </summary>
    void SetApples(RDBTrojanItem item, int n)
    {
        RParm parm = _World.Parm(89);
        ByteArrayBuffer buf = new ByteArrayBuffer();
        buf.WriteByte((byte)n);
        buf.WriteInt(item.Coin);
        buf.WriteDouble(n >= parm.N1 ? 0 : EngineTools.CSharpToDelphiTime(DateTime.Now.AddMinutes(parm.N2)));
        item.Deserialize(buf);
    }

    /// <summary>
    /// A Trojan fight's side (RNet_RankInfo): the rank row's fields and formation, and the wins in a row.
    /// </summary>
    RNet_RankInfo PvpRankInfo(World.Player p)
    {
        RRankInfo row = RankInfo(p);
        return new RNet_RankInfo { ID = row.ID, GameName = row.GameName, NPC_ID = row.NPC_ID, Rank = row.Rank, BattleAy = row.BattleArray, WinTimeS = p.TrojanStreak };
    }

    /// <summary>
    /// The badge event of the market (SendMsg_045_001: the market number) -> RcvMsg_045_001: the
    /// serial, badges, day and RNet_GMKillerInfo of a running badge event. The world runs none (no
    /// table describes one), so 1: the client reads nothing more and leaves the Fight tab hidden.
    /// </summary>
    void Rcv_045_001(Connection c, ByteArrayBuffer msg)
    {
        byte market = msg.ReadByte();
        Log(c, string.Format("in  (45,1) market {0} badge event{1}", market, PlayerText(c)));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(1);
        Send(c, 45, 1, reply, "result 1, no badge event running");
    }

    /// <summary>
    /// A Trojan rank row: the player's id, name, icon, place in the rank list and formation (troop,
    /// its level and the general of each row's bag slot: his item id, level, skills and awakening); an empty row (id 0) for no player.
    /// </summary>
    RRankInfo RankInfo(World.Player p)
    {
        RRankInfo info = new RRankInfo();
        info.Init();
        RDBTrojanBattleInfo[] rows = p == null ? new RDBTrojanBattleInfo[3] : new[] { p.MainInfo.Trojan.Battle.BattleArray.Front, p.MainInfo.Trojan.Battle.BattleArray.Middle, p.MainInfo.Trojan.Battle.BattleArray.Back };
        RNet_TrojanBattleInfo[] net = new RNet_TrojanBattleInfo[3];
        for (int i = 0; i < 3; i++)
        {
            net[i].GeneralSkills = new ushort[4];
            net[i].TroopEqis = new ushort[2];
            if (rows[i] == null)
                continue;
            RDBGeneralSpace general = p.MainInfo.GeneralBag.HasGeneral(rows[i].GeneralSId) ? p.MainInfo.GeneralBag.GeneralS[rows[i].GeneralSId] : new RDBGeneralSpace();
            net[i].GeneralSId = general.ID;
            net[i].GeneralLv = general.Lv;
            Array.Copy(general.SkillS, net[i].GeneralSkills, Math.Min(4, general.SkillS.Length));
            net[i].GeneralHpPlus = general.HpPlus;
            net[i].GeneralHumanPlus = general.HumanPlus;
            net[i].GeneralBuildingPlus = general.BuildingPlus;
            net[i].TroopId = rows[i].TroopId;
            net[i].TroopLV = (byte)(rows[i].TroopId == 0 ? 0 : Math.Max(1, (int)p.MainInfo.Tech_Tree.TroopSLv[rows[i].TroopId]));
        }
        info.BattleArray = new RNet_TrojanBattleArray { Front = net[0], Middle = net[1], Back = net[2] };
        if (p == null)
            return info;
        info.ID = p.ID;
        info.GameName = p.Info.GameName;
        info.NPC_ID = p.MainInfo.Local_Npc_ICON_ID;
        info.Rank = _World.TrojanRanks.IndexOf(p.ID) + 1;
        info.WinningStreakTime = p.TrojanStreak;
        return info;
    }

    /// <summary>
    /// A struct's bytes as its Serialize writes them, to be read back into a copy.
    /// </summary>
    static ByteArrayBuffer Copy(IByteArraySerialize data)
    {
        ByteArrayBuffer buf = new ByteArrayBuffer();
        data.Serialize(buf);
        return buf;
    }
}

public partial class GameServer
{
    /// <summary>
    /// The Hall of Glory's challengers (SendMsg_030_001) -> RcvMsg_030_001: RNet_GloryBattleS (the
    /// five the player keeps in GloryBattleID, empty slots filled) and RNet_GloryTreasureS (each
    /// one's reward).
    /// </summary>
    void Rcv_030_001(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (30,1) Hall of Glory challengers" + PlayerText(c));
        ChooseChallengers(c.Player);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        WriteChallengers(reply, c.Player);
        Send(c, 30, 1, reply, "result 0, challengers " + string.Join(",", c.Player.MainInfo.GloryBattleID.ID));
    }

    /// <summary>
    /// Attacking a challenger (SendMsg_030_002: its slot, its dragon level) -> RcvMsg_030_002: a
    /// win mark (none yet), the challenger's RNet_Pvpinfo (a player's city, or a mission's boss
    /// whose city the client builds; nothing to plunder). The
    /// world keeps the slot for 030_003 and counts the challenge (temporary flag 20001, three a
    /// day as GlobalFunction.GetChallengeCount_By_FlagsID counts them). 1 for an empty slot or a
    /// challenger the world hasn't, 2 when the three challenges are used.
    /// </summary>
    void Rcv_030_002(Connection c, ByteArrayBuffer msg)
    {
        byte index = msg.ReadByte();
        byte dlv = msg.ReadByte();
        Log(c, string.Format("in  (30,2) Hall of Glory attack slot {0} (dragon level {1}){2}", index, dlv, PlayerText(c)));
        World.Player p = c.Player;
        int id = index < 5 ? p.MainInfo.GloryBattleID.ID[index] : 0;
        World.Player def = _World.FindByID(id);
        MissionData mission = new MissionData();
        bool npc = def == null && id > 0 && id < 256 && _World.Missions.TryGetValue((byte)id, out mission);
        byte result = 0;
        if ((def == null && !npc) || def == p)
            result = 1;
        else if (_World.Progress(p, 20001) >= 3)
            result = 2;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 30, 2, reply, "result " + result);
            return;
        }
        _World.AddProgress(p, 20001, 1);
        p.GloryTarget = id;
        RNet_Pvpinfo info = new RNet_Pvpinfo();
        info.clear();
        // A mission (MapRoleID 0): the client builds its city from its own mission tables.
        info.Info = npc ? new RDBPvpUser { UserID = id, GameName = mission.MissionName.Trim(), DragonLv = mission.BossLv, Lv = mission.BossLv } : PvpUser(def);
        info.Map = npc ? new RDBMap() : def.MainInfo.Map;
        info.MapRoleID = npc ? 0 : def.ID;
        info.BattleSeed = Random.Shared.Next();
        info.NowFood = p.MainInfo.Food;
        info.PvpEqiInfoAy = new RNet_PvpEqiInfo[0];
        info.CombatGuildPassive = new byte[10];
        info.BattleContinueData = new RNet_PvpDefMapState[0];
        reply.WriteByte(0);
        info.Serialize(reply);
        Send(c, 30, 2, reply, string.Format("result 0, attacks {0} ({1} challenges used)", info.Info.GameName, _World.Progress(p, 20001)));
    }

    /// <summary>
    /// A Hall of Glory battle's result (SendMsg_030_003: the challenger's id, RNet_FightResult,
    /// RNet_Replay, defence points) -> RcvMsg_030_003: the challengers, RNet_Reward (the totals, the
    /// glory score as AddPoint), the camp's fullness, no troop rows, the troops held, the
    /// treasures, the magic bottles and the morale. The troops sent leave the camp; gloriousbattle.dat's
    /// row of the challenger's dragon level gives winScore and its treasure (contentid1, value1) for
    /// a win, loseScore for a loss. 1 for a challenger not the one attacked.
    /// </summary>
    void Rcv_030_003(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        RNet_FightResult result = new RNet_FightResult();
        result.Deserialize(msg);
        new RNet_Replay().Deserialize(msg);
        msg.ReadInt();
        Log(c, string.Format("in  (30,3) Hall of Glory result against {0}: win {1}{2}", id, result.Win, PlayerText(c)));
        World.Player p = c.Player;
        World.Player def = _World.FindByID(id);
        MissionData mission;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (id == 0 || p.GloryTarget != id)
        {
            reply.WriteByte(1);
            Send(c, 30, 3, reply, "result 1, no such challenge");
            return;
        }
        p.GloryTarget = 0;
        RNet_MainInfo m = p.MainInfo;
        TroopsLost(p, result);
        GloriousBattleData row = GloryRow(def != null ? DragonLv(def.MainInfo) : _World.Missions.TryGetValue((byte)id, out mission) ? mission.BossLv : (byte)0);
        m.GloryScore += (uint)(result.Win ? row.winScore : row.loseScore);
        p.MainInfo = m;
        if (result.Win && row.contentid1 != 0)
            _World.AddItem(p, row.contentid1, row.value1);
        m = p.MainInfo;
        reply.WriteByte(0);
        RNet_GloryBattleS challengers = Challengers(p);
        challengers.Serialize(reply);
        RNet_Reward reward = Totals(m);
        reward.AddPoint = (int)m.GloryScore;
        if (result.Win && row.contentid1 != 0)
        {
            reward.ItemID = row.contentid1;
            reward.ItemNum = m.ItemS.Quant[row.contentid1];
        }
        reward.Serialize(reply);
        reply.WriteBool(m.TroopS.IS_TroopOverMax);
        reply.WriteByte(0);
        WriteNowTroop(reply, m.TroopS.Quant);
        Treasures(challengers).Serialize(reply);
        reply.WriteByte(m.ItemS.Quant[14]);
        reply.WriteByte(m.GeneralBag.Morale);
        reply.WriteDateTime(m.GeneralBag.AddMoraleTime);
        Send(c, 30, 3, reply, string.Format("result 0, {0}: glory score {1}, gold {2}", result.Win ? "won" : "lost", m.GloryScore, m.Gold));
    }

    /// <summary>
    /// The Hall of Glory's rank list (SendMsg_030_004) -> RcvMsg_030_004: the count, RNet_Rank of
    /// each player by glory score (at most a hundred), then the player's own place (1 the first).
    /// </summary>
    void Rcv_030_004(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (30,4) Hall of Glory rank list" + PlayerText(c));
        List<World.Player> ranked = GloryRanks();
        int count = Math.Min(100, ranked.Count);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteUShort((ushort)count);
        for (int i = 0; i < count; i++)
        {
            World.Player r = ranked[i];
            new RNet_Rank { UserID = r.ID, GameName = r.Info.GameName, Rank = (ushort)(i + 1), PointS = (int)r.MainInfo.GloryScore, Lv = r.MainInfo.Lv, DragonLv = DragonLv(r.MainInfo), NPC_ID = r.MainInfo.Local_Npc_ICON_ID }.Serialize(reply);
        }
        if (count > 0)
            reply.WriteInt(ranked.IndexOf(c.Player) + 1);
        Send(c, 30, 4, reply, string.Format("result 0, {0} ranked, own place {1}", count, ranked.IndexOf(c.Player) + 1));
    }

    /// <summary>
    /// The free refresh of the challengers (SendMsg_030_005) -> RcvMsg_030_005: new challengers,
    /// their treasures and the next free refresh (an hour on); 254 with only that time while it
    /// hasn't come.
    /// </summary>
    void Rcv_030_005(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (30,5) Hall of Glory refresh" + PlayerText(c));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (m.GloriousFreeTime > DateTime.Now)
        {
            reply.WriteByte(254);
            reply.WriteDateTime(m.GloriousFreeTime);
            Send(c, 30, 5, reply, "result 254, free at " + m.GloriousFreeTime.ToString("HH:mm:ss"));
            return;
        }
        Array.Clear(m.GloryBattleID.ID);
        ChooseChallengers(c.Player);
        m.GloriousFreeTime = DateTime.Now.AddHours(1);
        c.Player.MainInfo = m;
        reply.WriteByte(0);
        WriteChallengers(reply, c.Player);
        reply.WriteDateTime(m.GloriousFreeTime);
        Send(c, 30, 5, reply, "result 0, challengers " + string.Join(",", m.GloryBattleID.ID));
    }

    /// <summary>
    /// Fills a player's empty challenger slots: the other players nearest in dragon level, then the
    /// missions in turn (mission.dat, UID below 10000: the client shows their boss).
    /// </summary>
    void ChooseChallengers(World.Player p)
    {
        int lv = DragonLv(p.MainInfo);
        int[] slots = p.MainInfo.GloryBattleID.ID;
        List<World.Player> others = new List<World.Player>(_World.Players);
        others.RemoveAll(o => o == p);
        others.Sort((a, b) => Math.Abs(DragonLv(a.MainInfo) - lv).CompareTo(Math.Abs(DragonLv(b.MainInfo) - lv)));
        List<int> ids = others.ConvertAll(o => o.ID);
        ids.RemoveAll(id => Array.IndexOf(slots, id) >= 0);
        for (int i = 0; i < 5; i++)
            foreach (byte id in new SortedSet<byte>(_World.Missions.Keys))
                ids.Add(id);
        for (int i = 0, next = 0; i < 5; i++)
            if (slots[i] == 0 && next < ids.Count)
                slots[i] = ids[next++];
    }

    /// <summary>
    /// The challengers (id, icon, dragon level, place in the glory rank list) and their treasures.
    /// </summary>
    void WriteChallengers(ByteArrayBuffer reply, World.Player p)
    {
        RNet_GloryBattleS challengers = Challengers(p);
        challengers.Serialize(reply);
        Treasures(challengers).Serialize(reply);
    }

    RNet_GloryBattleS Challengers(World.Player p)
    {
        List<World.Player> ranked = GloryRanks();
        RNet_GloryBattleS challengers = new RNet_GloryBattleS { Info = new RNet_GloryBattle[5] };
        for (int i = 0; i < 5; i++)
        {
            int id = p.MainInfo.GloryBattleID.ID[i];
            World.Player o = _World.FindByID(id);
            MissionData mission;
            if (o != null)
                challengers.Info[i] = new RNet_GloryBattle { UID = o.ID, Local_Npc_ICON_ID = o.MainInfo.Local_Npc_ICON_ID, DragonLv = DragonLv(o.MainInfo), Rank = (byte)Math.Min(255, ranked.IndexOf(o) + 1) };
            else if (id > 0 && id < 256 && _World.Missions.TryGetValue((byte)id, out mission))
                challengers.Info[i] = new RNet_GloryBattle { UID = id, Local_Npc_ICON_ID = mission.PicName, DragonLv = mission.BossLv };
        }
        return challengers;
    }

    /// <summary>
    /// Each challenger's treasure: contentid1 of gloriousbattle.dat's row of its dragon level.
    /// </summary>
    RNet_GloryTreasureS Treasures(RNet_GloryBattleS challengers)
    {
        RNet_GloryTreasureS treasures = new RNet_GloryTreasureS { Ary_GloryRewardID = new ushort[5] };
        for (int i = 0; i < 5; i++)
            if (challengers.Info[i].UID != 0)
                treasures.Ary_GloryRewardID[i] = GloryRow(challengers.Info[i].DragonLv).contentid1;
        return treasures;
    }

    /// <summary>
    /// gloriousbattle.dat's row of a dragon level (found as the client's GetGloriousBattleDataByDLV
    /// finds it, by the row's id), the highest row below it for a level the table hasn't.
    /// </summary>
    GloriousBattleData GloryRow(byte dlv)
    {
        GloriousBattleData found = new GloriousBattleData();
        foreach (GloriousBattleData row in _World.Glory.Values)
            if (row.id <= Math.Max(dlv, (byte)1) && row.id >= found.id)
                found = row;
        return found;
    }

    /// <summary>
    /// The world's players by glory score, highest first.
    /// </summary>
    List<World.Player> GloryRanks()
    {
        List<World.Player> ranked = new List<World.Player>(_World.Players);
        ranked.Sort((a, b) => b.MainInfo.GloryScore.CompareTo(a.MainInfo.GloryScore));
        return ranked;
    }
}
