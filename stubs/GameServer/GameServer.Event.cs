// Stands in for the game server's timed events and hero coins: the event shop (022_001) from
// trojanshop.dat against the player's event points (RDBTrojanItem.Coin), and the hero coin bag
// (019_001..004) from hero.dat and the parameter row 247 (experience a coin gives).
using System;
using System.Collections.Generic;
using LanmeLor.Memory;

public partial class GameServer
{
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
    /// treasure), then the flags changed (none). 1 for a row trojanshop.dat hasn't or out of its
    /// time, 2 for too few event points.
    /// </summary>
    void Rcv_022_001(Connection c, ByteArrayBuffer msg)
    {
        ushort id = msg.ReadUShort();
        Log(c, string.Format("in  (22,1) event shop row {0}{1}", id, PlayerText(c)));
        World.Player p = c.Player;
        RDBTrojanItem points = p.MainInfo.Trojan.Item;
        double now = EngineTools.CSharpToDelphiTime(DateTime.Now);
        TrojanShopData row;
        byte result = 0;
        if (!_World.TrojanShop.TryGetValue(id, out row) || now < row.Start_Time || now > row.End_Time)
            result = 1;
        else if (points.Coin < row.CoinNum)
            result = 2;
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
        reply.WriteByte(0);
        Send(c, 22, 1, reply, string.Format("result 0, item {0} x{1}, {2} points left", row.ItemID, row.ItemNum, points.Coin));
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
