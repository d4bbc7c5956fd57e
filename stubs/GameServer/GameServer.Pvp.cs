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

    /// <summary>
    /// The level of the dragon lair (building 103), as PlayerData.DrogenLv reads it; 1 without one.
    /// </summary>
    static byte DragonLv(World.Player p)
    {
        foreach (RDBBuild b in p.MainInfo.Map.BuildS)
        {
            if (b.ID == 103)
                return b.LV;
        }
        return 1;
    }

    static RNet_Rank RankRow(World.Player p, int rank)
    {
        RNet_Rank row = new RNet_Rank();
        row.UserID = p.ID;
        row.GameName = p.Info.GameName;
        row.Rank = (ushort)rank;
        row.PointS = p.MainInfo.PointS;
        row.Lv = p.MainInfo.Lv;
        row.DragonLv = DragonLv(p);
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
            reply.WriteUShort(DragonLv(p));
            reply.WriteInt(p.MainInfo.PointS);
            reply.WriteUShort(p.MainInfo.Lv);
            reply.WriteStringByByte(p.Info.GameName);
        }
        Send(c, 11, subno, reply, string.Format("result 0, city of player {0} '{1}', {2} buildings", p.ID, p.Info.GameName, p.MainInfo.Map.BuildSCount));
    }
}
