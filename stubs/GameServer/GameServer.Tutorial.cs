// Stands in for the game server's tutorial side: the mission gate (003_022), the step marks
// (RDBBeginer) kept one at a time and sent whole, the skip, the tutorial's invitation code, its
// scripted battle command (the tutorial ally, member 39). The NPC look (004_005) is answered in GameServer.Pvp.cs.
using System;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>The tutorial ally's member id, as BeginerManage's alliance steps expect it.</summary>
    const int TutorialAllyID = 39;

    /// <summary>
    /// A tutorial mission chosen (SendMsg_003_022: mission id; UI_MenuList's war entry sends 1 at
    /// step 101, UI_MissionDetail missions 1-3 while flags 149 and 153 are unset) -> RcvMsg_003_022:
    /// 0, then 1 while the world's flag 147 is unset and mission 1 is asked (the first tutorial
    /// battle, which EnterWarMode leads), else 0 (ClickEventAfter: the chosen mission's battle).
    /// Missions 1-3 won in the tutorial are counted on the client only (FightDataManage.DoFake3_1),
    /// so asking for mission n tells the world the tutorial missions before it were won: each is
    /// passed with its mission.dat food, stone and gold, and flags 147/148 (which SendMsg_009_004
    /// keeps from the server) are set. 1 past the tutorial's missions (id 0 or over 3, flag 149
    /// or 153 set).
    /// </summary>
    void Rcv_003_022(Connection c, ByteArrayBuffer msg)
    {
        byte id = msg.ReadByte();
        Log(c, string.Format("in  (3,22) tutorial mission {0}{1}", id, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (id == 0 || id > 3 || m.FlagS.GetFlag_Infinity(149) || m.FlagS.GetFlag_Infinity(153))
        {
            reply.WriteByte(1);
            Send(c, 3, 22, reply, "result 1, not a tutorial mission");
            return;
        }
        PassTutorialMissions(c.Player, id);
        m = c.Player.MainInfo;
        byte returnsIdx = (byte)(id == 1 && !m.FlagS.GetFlag_Infinity(147) ? 1 : 0);
        reply.WriteByte(0);
        reply.WriteByte(returnsIdx);
        Send(c, 3, 22, reply, string.Format("result 0, {0}, food {1} stone {2} gold {3}",
            returnsIdx == 1 ? "1 enter the war" : "0 the mission's battle", m.Food, m.Stone, m.Gold));
    }

    /// <summary>
    /// Sets or clears one mark; false when the id has no bit in RDBBeginer's seven bytes.
    /// </summary>
    static bool SetMark(RDBBeginer beginer, ushort id, bool pass)
    {
        if (id / 8 >= beginer.MarkS.Length)
            return false;
        beginer.MarkS[id / 8] = EngineTools.SetBitsBoolean(beginer.MarkS[id / 8], (byte)(id % 8), pass);
        return true;
    }

    /// <summary>
    /// A mark set with the client's marks (SendMsg_009_001: RNet_BeginerMark, ushort mark id, byte
    /// value) -> RcvMsg_009_001: 0, then the marks the world keeps (RNet_BeginerMark); 2 for an id
    /// past the marks.
    /// </summary>
    void Rcv_009_001(Connection c, ByteArrayBuffer msg)
    {
        RNet_BeginerMark client = new RNet_BeginerMark();
        client.Deserialize(msg);
        ushort id = msg.ReadUShort();
        byte value = msg.ReadByte();
        Log(c, string.Format("in  (9,1) tutorial mark {0}={1}{2}", id, value, PlayerText(c)));
        RDBBeginer beginer = c.Player.MainInfo.Beginer;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (!SetMark(beginer, id, value != 0))
        {
            reply.WriteByte(2);
            Send(c, 9, 1, reply, "result 2, no such mark");
            return;
        }
        reply.WriteByte(0);
        new RNet_BeginerMark { BeginerMark = beginer.MarkS }.Serialize(reply);
        Send(c, 9, 1, reply, "result 0, marks " + BitConverter.ToString(beginer.MarkS));
    }

    /// <summary>
    /// One mark's update (SendMsg_009_002: ushort mark id, byte value) -> RcvMsg_009_002: 0; 2 for
    /// an id past the marks. Mark 16 passes the build chain with it (PassBuildChain).
    /// </summary>
    void Rcv_009_002(Connection c, ByteArrayBuffer msg)
    {
        ushort id = msg.ReadUShort();
        byte value = msg.ReadByte();
        Log(c, string.Format("in  (9,2) tutorial mark {0}={1}{2}", id, value, PlayerText(c)));
        byte result = SetMark(c.Player.MainInfo.Beginer, id, value != 0) ? (byte)0 : (byte)2;
        if (id == BuildChainMark && value != 0)
            PassBuildChain(c.Player.MainInfo.Beginer);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        Send(c, 9, 2, reply, "result " + result);
    }

    /// <summary>
    /// The tutorial skipped (SendMsg_009_005, no payload; the client has sent flag 153 and its marks
    /// already) -> RcvMsg_009_005: 0 once the world holds the skip flag 153, else 1. The world then
    /// holds what UI_Beginer's skip set on the client: missions 1-5 passed, the dragon lair at level 2.
    /// </summary>
    void Rcv_009_005(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (9,5) tutorial skipped" + PlayerText(c));
        byte result = c.Player.MainInfo.FlagS.GetFlag_Infinity(153) ? (byte)0 : (byte)1;
        for (int i = 1; result == 0 && i <= 5; i++)
            c.Player.MainInfo.Mission.SetPass(i, true);
        foreach (RDBBuild b in c.Player.MainInfo.Map.BuildS)
            if (result == 0 && b.ID == 103)
                b.LV = 2;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        Send(c, 9, 5, reply, "result " + result + ", flag 153 " + (result == 0 ? "set" : "not set"));
    }

    /// <summary>
    /// Joining an inviter's alliance with the invitation code (the inviter's id) (SendMsg_014_002:
    /// StringByByte code) -> RcvMsg_014_002: 0, then 0 joined: gold (the first join adds base.dat
    /// parameter 19's N1), the inviter's id, icon, Facebook id and name (30 chars); or a failure:
    /// 1 no such player, 2 an alliance full (parameter 27's N1), 3 oneself or a member already;
    /// then gold.
    /// </summary>
    void Rcv_014_002(Connection c, ByteArrayBuffer msg)
    {
        string code = msg.ReadStringByByte();
        Log(c, string.Format("in  (14,2) invitation code '{0}'{1}", code, PlayerText(c)));
        int id;
        World.Player p = c.Player, other = int.TryParse(code, out id) ? _World.FindByID(id) : null;
        RNet_MainInfo m = p.MainInfo;
        int max = _World.Parm(27).N1;
        byte result = 0;
        if (other == null)
            result = 1;
        else if (other == p || Array.Exists(m.Mail.AllianceMember, x => x.MemberID == other.ID))
            result = 3;
        else if (m.Mail.Alliance.MemberCount >= max || other.MainInfo.Mail.Alliance.MemberCount >= max)
            result = 2;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(result);
        if (result != 0)
        {
            reply.WriteInt(m.Gold);
            Send(c, 14, 2, reply, string.Format("result 0/{0}, gold {1}", result, m.Gold));
            return;
        }
        if (!m.FlagS.GetFlag_Infinity(201))
        {
            m.FlagS.SetFlag_Infinity(201, true);
            m.Gold += _World.Parm(19).N1;
            p.MainInfo = m;
        }
        m.Mail.AddAllianceMember(MemberOf(other));
        other.MainInfo.Mail.AddAllianceMember(MemberOf(p));
        string name = other.Info.GameName.TrimEnd((char)0);
        char[] chars = new char[30];
        name.CopyTo(0, chars, 0, Math.Min(name.Length, chars.Length));
        reply.WriteInt(m.Gold);
        reply.WriteInt(other.ID);
        reply.WriteByte(other.MainInfo.Local_Npc_ICON_ID);
        reply.WriteLong(other.MainInfo.Mail.Alliance.FBID);
        reply.WriteCharS(chars);
        Send(c, 14, 2, reply, string.Format("result 0/0, gold {0}, joined {1}", m.Gold, other.ID));
    }

    /// <summary>
    /// The tutorial's battle command (SendMsg_014_014, no payload) -> RcvMsg_014_014: 0, then the
    /// tutorial ally (member 39) that the alliance steps lead the player to; the world keeps it as
    /// the player's first member. 1 when the alliance is full (base.dat parameter 27's N1).
    /// </summary>
    void Rcv_014_014(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (14,14) battle command" + PlayerText(c));
        RDBMail mail = c.Player.MainInfo.Mail;
        RDBAllianceMember ally = Array.Find(mail.AllianceMember, x => x.MemberID == TutorialAllyID);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (ally == null && mail.Alliance.MemberCount >= _World.Parm(27).N1)
        {
            reply.WriteByte(1);
            Send(c, 14, 14, reply, "result 1, the alliance is full");
            return;
        }
        if (ally == null)
        {
            ally = new RDBAllianceMember();
            ally.MemberID = TutorialAllyID;
            ally.Lv = 1;
            ally.AddTime = DateTime.Now.CSharpToDelphiTime();
            mail.AddAllianceMember(ally);
        }
        reply.WriteByte(0);
        ally.Serialize(reply);
        Send(c, 14, 14, reply, string.Format("result 0, member {0}, {1} members", ally.MemberID, mail.Alliance.MemberCount));
    }

    /// <summary>STEP_27's mark, the only one of the build steps (21-27, 36, 41) the client sends.</summary>
    const ushort BuildChainMark = 16;

    /// <summary>
    /// The marks BeginerManage.BeginnerBuildFinish passes on the client with STEP_27's and never sends:
    /// steps 22-26 (marks 11-15), 36 (24) and 41 (29); the world passes them too, so that the next
    /// login's MainSceneCheck goes on past the build steps (STEP_21 asks for mark 11).
    /// </summary>
    static void PassBuildChain(RDBBeginer beginer)
    {
        foreach (ushort mark in new ushort[] { 11, 12, 13, 14, 15, 24, 29 })
            SetMark(beginer, mark, true);
    }

    /// <summary>
    /// The tutorial missions before <paramref name="id"/> won (counted on the client only,
    /// FightDataManage.DoFake3_1): each not passed yet is passed with three stars as the client
    /// counts it, its mission.dat food, stone and gold, and its flag (146 + its id, 147-149) set. The mission gate (003_022) calls it for
    /// the missions before the one asked, the tutorial's flag 149 (009_004, mission 3 won) for all three.
    /// </summary>
    void PassTutorialMissions(World.Player p, byte id)
    {
        RNet_MainInfo m = p.MainInfo;
        for (byte won = 1; won < id; won++)
        {
            MissionData mission;
            if (m.Mission.Pass(won) || !_World.Missions.TryGetValue(won, out mission))
                continue;
            m.Mission.SetPass(won);
            m.Mission.SetStar(won, 3);
            m.Food += mission.Food;
            m.Stone += mission.Stone;
            m.Gold += mission.Money;
            m.FlagS.SetFlag_Infinity((ushort)(146 + won), true);
        }
        p.MainInfo = m;
    }
}
