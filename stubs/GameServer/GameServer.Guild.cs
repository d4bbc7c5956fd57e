// Stands in for the game server's guild side (main 17): create, search, apply, accept or refuse,
// leave, kick, hand over, bulletin, introduction, the message board and the guild info, kept in
// the world's guilds; the costs are base.dat's parameter 132 (level, food, stone, gold), as the
// client's UI_GuildInfo reads them. The guild story's battles (main 3, subs 25-27) fight
// guildmap.dat's stages; their results are kept in the guild.
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>
    /// RcvMsg_017_010 and _011 show the board ten messages a page, newest first.
    /// </summary>
    const int GuildMessagePage = 10;

    World.Guild GuildOf(World.Player p)
    {
        World.Guild g;
        _World.Guilds.TryGetValue(p.MainInfo.GuildID, out g);
        return g;
    }

    /// <summary>
    /// The guild's passive skills as a battle reads them (CombatGuildPassive): the level of passive n,
    /// skills.dat row 15 + n, at index n, 1-9; none without a guild.
    /// </summary>
    byte[] CombatGuildPassive(World.Player p)
    {
        byte[] levels = new byte[10];
        World.Guild g = GuildOf(p);
        for (int i = 1; g != null && i < 10; i++)
            levels[i] = g.Info.Base.PassiveSkill[i - 1].Lv;
        return levels;
    }

    static string NameOf(World.Player p)
    {
        return p.Info.GameName.TrimEnd('\0');
    }

    /// <summary>
    /// A new guild of level 1 with every slot RNet_GuildInfo.Serialize writes, all empty.
    /// </summary>
    public static RNet_GuildInfo NewGuildInfo(int id, string name, string intro)
    {
        RNet_GuildInfo g = new RNet_GuildInfo();
        g.Base = new RDBGuild { ID = id, Name = name, Introduction = intro, Bulletin = string.Empty, LV = 1, FlagS = new byte[4], CreateTime = DateTime.Now };
        g.Base.Member = new RDBGuildMember[50];
        g.ExtendMember = new RNet_GuildInfo_ExtendMember[50];
        for (int i = 0; i < 50; i++)
        {
            g.Base.Member[i] = new RDBGuildMember();
            g.ExtendMember[i].GameName = string.Empty;
        }
        g.Base.JoinApplyID = new int[100];
        g.ExtendJoinApplyID = new RNet_GuildInfo_ExtendJoinApplyID[100];
        for (int i = 0; i < 100; i++)
            g.ExtendJoinApplyID[i].GameName = string.Empty;
        g.Base.ActiveSkill = new RDBSkillInfo[15];
        for (int i = 0; i < 15; i++)
            g.Base.ActiveSkill[i] = new RDBSkillInfo();
        g.Base.PassiveSkill = new RDBSkillInfo[10];
        for (int i = 0; i < 10; i++)
            g.Base.PassiveSkill[i] = new RDBSkillInfo();
        g.Base.SkillCoolTime = new double[25];
        return g;
    }

    /// <summary>
    /// Drops the player's applications (RNet_MainInfo.JoinGuildID) from every guild they name.
    /// </summary>
    void DropApplications(World.Player p)
    {
        for (int i = 0; i < p.MainInfo.JoinGuildID.Length; i++)
        {
            World.Guild g;
            if (_World.Guilds.TryGetValue(p.MainInfo.JoinGuildID[i], out g))
                g.Info.CancelJoinIdByName(NameOf(p));
            p.MainInfo.JoinGuildID[i] = 0;
        }
    }

    /// <summary>
    /// The guild as it is sent: each member's name, dragon level and last login as the world has them now.
    /// </summary>
    void WriteGuild(ByteArrayBuffer reply, World.Guild g)
    {
        for (int i = 0; i < 50; i++)
        {
            World.Player m = _World.FindByID(g.Info.Base.Member[i].ID);
            if (m == null)
                continue;
            g.Info.ExtendMember[i].GameName = NameOf(m);
            g.Info.ExtendMember[i].DragonLv = DragonLv(m.MainInfo);
        }
        g.Info.Serialize(reply);
    }

    void SendResult(Connection c, byte subno, byte result, string text)
    {
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        Send(c, 17, subno, reply, string.Format("result {0}, {1}", result, text));
    }

    /// <summary>
    /// Create a guild (SendMsg_017_001: RNet_CreateGuild, a kind byte) -> RcvMsg_017_001: 5 when the
    /// player has a guild, 104 when another guild has the name, 2 (the client asks for its guild
    /// again) when the player is below parameter 132's level, food, stone or gold; kind 2 buys the
    /// missing food and stone with gold, priced as UI_GuildInfo.NeedCostMoney does (Translate_FoodToMoney
    /// and Translate_MetalToMoney, at least a gem each). Else the costs are taken and RNet_NowResources
    /// and the new RNet_GuildInfo follow.
    /// </summary>
    void Rcv_017_001(Connection c, ByteArrayBuffer msg)
    {
        RNet_CreateGuild req = new RNet_CreateGuild();
        req.Deserialize(msg);
        byte kind = msg.ReadByte();
        World.Player p = c.Player;
        RNet_MainInfo m = p.MainInfo;
        Log(c, string.Format("in  (17,1) create guild '{0}' kind {1}{2}", req.Name, kind, PlayerText(c)));
        RParm cost = _World.Parm(132);
        if (GuildOf(p) != null)
        {
            SendResult(c, 1, 5, "the player has guild " + m.GuildID);
            return;
        }
        foreach (World.Guild other in _World.Guilds.Values)
        {
            if (other.Info.Base.Name == req.Name)
            {
                SendResult(c, 1, 104, string.Format("guild {0} has the name", other.Info.Base.ID));
                return;
            }
        }
        int foodBuy = kind == 2 ? Math.Max(cost.N2 - m.Food, 0) : 0, stoneBuy = kind == 2 ? Math.Max(cost.N3 - m.Stone, 0) : 0;
        int gold = cost.N4 + (kind == 2 ? ResourceGold(m, foodBuy, true) + ResourceGold(m, stoneBuy, false) : 0);
        if (kind < 1 || kind > 2 || m.Lv < cost.N1 || m.Food + foodBuy < cost.N2 || m.Stone + stoneBuy < cost.N3 || m.Gold < gold)
        {
            SendResult(c, 1, 2, string.Format("kind {0}, lv {1} food {2} stone {3} gold {4} against {5} {6} {7} {8}",
                kind, m.Lv, m.Food, m.Stone, m.Gold, cost.N1, cost.N2, cost.N3, gold));
            return;
        }
        p.MainInfo.Food -= cost.N2 - foodBuy;
        p.MainInfo.Stone -= cost.N3 - stoneBuy;
        p.MainInfo.Gold -= gold;
        DropApplications(p);

        World.Guild g = new World.Guild();
        g.Info = NewGuildInfo(_World.NextGuildID++, req.Name, req.Introduction);
        g.Info.Base.Member[0].ID = p.ID;
        g.Info.ExtendMember[0].LoginTime = DateTime.Now;
        _World.Guilds[g.Info.Base.ID] = g;
        p.MainInfo.GuildID = g.Info.Base.ID;
        m = p.MainInfo;

        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        new RNet_NowResources { Gold = m.Gold, Food = m.Food, Stone = m.Stone }.Serialize(reply);
        WriteGuild(reply, g);
        Send(c, 17, 1, reply, string.Format("result 0, guild {0} '{1}', gold {2} food {3} stone {4}", m.GuildID, req.Name, m.Gold, m.Food, m.Stone));
    }

    /// <summary>
    /// A guild name check (SendMsg_017_002) -> RcvMsg_017_002: 103 when a guild has the name, else
    /// 0 and the name.
    /// </summary>
    void Rcv_017_002(Connection c, ByteArrayBuffer msg)
    {
        string name = msg.ReadStringByByte();
        Log(c, string.Format("in  (17,2) guild name '{0}'{1}", name, PlayerText(c)));
        foreach (World.Guild other in _World.Guilds.Values)
        {
            if (other.Info.Base.Name == name)
            {
                SendResult(c, 2, 103, string.Format("guild {0} has the name", other.Info.Base.ID));
                return;
            }
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteStringByByte(name);
        Send(c, 17, 2, reply, string.Format("result 0, '{0}' is free", name));
    }

    /// <summary>
    /// A guild search (SendMsg_017_003: a word, empty for all) -> RcvMsg_017_003: a byte count of
    /// RNet_GuildList, the guilds whose name holds the word.
    /// </summary>
    void Rcv_017_003(Connection c, ByteArrayBuffer msg)
    {
        string word = msg.ReadStringByByte();
        Log(c, string.Format("in  (17,3) guild search '{0}'{1}", word, PlayerText(c)));
        List<RNet_GuildList> found = new List<RNet_GuildList>();
        foreach (World.Guild g in _World.Guilds.Values)
        {
            if (found.Count < 255 && g.Info.Base.Name.Contains(word))
                found.Add(new RNet_GuildList { ID = g.Info.Base.ID, Name = g.Info.Base.Name, Introduction = g.Info.Base.Introduction, People = g.Info.GetMemberCount(), Max = g.Info.Base.MaxMember() });
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte((byte)found.Count);
        foreach (RNet_GuildList row in found)
            row.Serialize(reply);
        Send(c, 17, 3, reply, string.Format("result 0, {0} guilds", found.Count));
    }

    /// <summary>
    /// Apply to a guild or take an application back (SendMsg_017_004: the old and the new guild id,
    /// 0 for none) -> RcvMsg_017_004: 160 (the client asks for its guild) when the player has a guild,
    /// 1 when the new guild is gone, 152 when it is full, 153 when its 100 application slots are,
    /// else 0.
    /// </summary>
    void Rcv_017_004(Connection c, ByteArrayBuffer msg)
    {
        int oldID = msg.ReadInt();
        int newID = msg.ReadInt();
        World.Player p = c.Player;
        Log(c, string.Format("in  (17,4) application from guild {0} to guild {1}{2}", oldID, newID, PlayerText(c)));
        if (GuildOf(p) != null)
        {
            SendResult(c, 4, 160, "the player has guild " + p.MainInfo.GuildID);
            return;
        }
        World.Guild to = null;
        int slot = -1;
        if (newID != 0)
        {
            if (!_World.Guilds.TryGetValue(newID, out to))
            {
                SendResult(c, 4, 1, "no guild " + newID);
                return;
            }
            if (to.Info.GetMemberCount() >= to.Info.Base.MaxMember())
            {
                SendResult(c, 4, 152, string.Format("guild {0} is full", newID));
                return;
            }
            slot = Array.IndexOf(to.Info.Base.JoinApplyID, 0);
            if (slot < 0)
            {
                SendResult(c, 4, 153, string.Format("guild {0} has 100 applications", newID));
                return;
            }
        }
        World.Guild from;
        if (oldID != 0 && _World.Guilds.TryGetValue(oldID, out from))
            from.Info.CancelJoinIdByName(NameOf(p));
        int mine = Array.IndexOf(p.MainInfo.JoinGuildID, oldID);
        if (mine >= 0)
            p.MainInfo.JoinGuildID[mine] = newID;
        if (to != null && to.Info.GetJoinIdByName(NameOf(p)) < 0)
        {
            to.Info.Base.JoinApplyID[slot] = p.ID;
            to.Info.ExtendJoinApplyID[slot].GameName = NameOf(p);
            to.Info.ExtendJoinApplyID[slot].DragonLv = DragonLv(p.MainInfo);
        }
        SendResult(c, 4, 0, string.Format("applications {0}", string.Join(" ", p.MainInfo.JoinGuildID)));
    }

    /// <summary>
    /// The guild bulletin (SendMsg_017_005) -> RcvMsg_017_005: 150 (nothing shown) for a member who
    /// doesn't lead the guild, else 0 and the bulletin kept (300 chars at most).
    /// </summary>
    void Rcv_017_005(Connection c, ByteArrayBuffer msg)
    {
        KeepGuildText(c, 5, msg.ReadStringByUShort());
    }

    /// <summary>
    /// The bulletin (sub 5) or the introduction (sub 9, 60 chars at most) of the guild the player leads.
    /// </summary>
    void KeepGuildText(Connection c, byte subno, string text)
    {
        string what = subno == 5 ? "bulletin" : "introduction";
        Log(c, string.Format("in  (17,{0}) {1} '{2}'{3}", subno, what, text, PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        if (g == null || g.Info.Base.Member[0].ID != c.Player.ID)
        {
            SendResult(c, subno, 150, "the player leads no guild");
            return;
        }
        int max = subno == 5 ? 300 : 60;
        text = text.Length > max ? text.Substring(0, max) : text;
        if (subno == 5)
            g.Info.Base.Bulletin = text;
        else
            g.Info.Base.Introduction = text;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteStringByUShort(text);
        Send(c, 17, subno, reply, "result 0, " + what + " kept");
    }

    /// <summary>
    /// Leave the guild (SendMsg_017_006) -> RcvMsg_017_006: 150 when the player has no guild or
    /// leads it (the leader hands over or disbands through 017_014), else 0; the dragon soul becomes
    /// zero, as the confirm says (so on a kick and a disband).
    /// </summary>
    void Rcv_017_006(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (17,6) leave the guild" + PlayerText(c));
        World.Guild g = GuildOf(c.Player);
        if (g == null || g.Info.Base.Member[0].ID == c.Player.ID)
        {
            SendResult(c, 6, 150, "no guild to leave, or the player leads it");
            return;
        }
        g.Info.KickMemberByName(NameOf(c.Player));
        c.Player.MainInfo.GuildID = 0;
        c.Player.MainInfo.DragonSoul = 0;
        SendResult(c, 6, 0, string.Format("left guild {0}", g.Info.Base.ID));
    }

    /// <summary>
    /// Kick a member (SendMsg_017_007: the member id) -> RcvMsg_017_007: 150 unless the player leads
    /// the guild and the id is another member, else 0 and the player's gold.
    /// </summary>
    void Rcv_017_007(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        Log(c, string.Format("in  (17,7) kick member {0}{1}", id, PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        World.Player member = _World.FindByID(id);
        if (g == null || g.Info.Base.Member[0].ID != c.Player.ID || member == null || member == c.Player || member.MainInfo.GuildID != g.Info.Base.ID)
        {
            SendResult(c, 7, 150, "not the leader, or no such member");
            return;
        }
        g.Info.KickMemberByName(NameOf(member));
        member.MainInfo.GuildID = 0;
        member.MainInfo.DragonSoul = 0;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteInt(c.Player.MainInfo.Gold);
        Send(c, 17, 7, reply, string.Format("result 0, player {0} left guild {1}", id, g.Info.Base.ID));
    }

    /// <summary>
    /// Accept (kind 1) or refuse (0) an application (SendMsg_017_008: kind, the applicant's id) ->
    /// RcvMsg_017_008: 150 unless the player leads a guild the id applied to, 161 when the applicant
    /// has joined another guild (the application is dropped), 152 when the guild is full; else 0,
    /// the kind and the count of new mail (this world sends none). An accepted applicant's other
    /// applications are dropped.
    /// </summary>
    void Rcv_017_008(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        int id = msg.ReadInt();
        Log(c, string.Format("in  (17,8) application of {0}: {1}{2}", id, kind == 1 ? "accept" : "refuse", PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        World.Player applicant = _World.FindByID(id);
        if (g == null || g.Info.Base.Member[0].ID != c.Player.ID || applicant == null || g.Info.GetJoinIdByName(NameOf(applicant)) != id)
        {
            SendResult(c, 8, 150, "not the leader, or no such application");
            return;
        }
        if (kind == 1 && GuildOf(applicant) != null)
        {
            g.Info.CancelJoinIdByName(NameOf(applicant));
            SendResult(c, 8, 161, string.Format("player {0} has guild {1}", id, applicant.MainInfo.GuildID));
            return;
        }
        if (kind == 1 && g.Info.GetMemberCount() >= g.Info.Base.MaxMember())
        {
            SendResult(c, 8, 152, "the guild is full");
            return;
        }
        if (kind == 1)
        {
            g.Info.ConfirmJoinByName(NameOf(applicant), new RDBGuildMember { ID = id });
            DropApplications(applicant);
            applicant.MainInfo.GuildID = g.Info.Base.ID;
        }
        else
            g.Info.CancelJoinIdByName(NameOf(applicant));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(kind);
        reply.WriteInt(0);
        Send(c, 17, 8, reply, string.Format("result 0, player {0} {1} guild {2}", id, kind == 1 ? "joined" : "refused by", g.Info.Base.ID));
    }

    /// <summary>
    /// The guild introduction (SendMsg_017_009) -> RcvMsg_017_009: 150 for a member who doesn't lead
    /// the guild, else 0 and the introduction kept.
    /// </summary>
    void Rcv_017_009(Connection c, ByteArrayBuffer msg)
    {
        KeepGuildText(c, 9, msg.ReadStringByUShort());
    }

    /// <summary>
    /// A page of the board, newest first, from the given offset.
    /// </summary>
    static void WriteMessages(ByteArrayBuffer reply, World.Guild g, int start)
    {
        int count = Math.Max(0, Math.Min(GuildMessagePage, g.Messages.Count - start));
        reply.WriteUShort((ushort)count);
        for (int i = 0; i < count; i++)
            g.Messages[g.Messages.Count - 1 - start - i].Serialize(reply);
    }

    /// <summary>
    /// The message board (SendMsg_017_010: the offset) -> RcvMsg_017_010: 1 without a guild, else 0
    /// and a ushort count of RNet_GuildMessage.
    /// </summary>
    void Rcv_017_010(Connection c, ByteArrayBuffer msg)
    {
        ushort start = msg.ReadUShort();
        Log(c, string.Format("in  (17,10) guild messages from {0}{1}", start, PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        if (g == null)
        {
            SendResult(c, 10, 1, "no guild");
            return;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        WriteMessages(reply, g, start);
        Send(c, 17, 10, reply, string.Format("result 0, {0} messages on the board", g.Messages.Count));
    }

    /// <summary>
    /// A guild message (SendMsg_017_011) -> RcvMsg_017_011: 1 without a guild, 2 for an empty one,
    /// else it is kept and 0 and the board's first page follow.
    /// </summary>
    void Rcv_017_011(Connection c, ByteArrayBuffer msg)
    {
        string text = msg.ReadStringByUShort();
        Log(c, string.Format("in  (17,11) guild message '{0}'{1}", text, PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        if (g == null || text.Trim().Length == 0)
        {
            SendResult(c, 11, (byte)(g == null ? 1 : 2), g == null ? "no guild" : "no message");
            return;
        }
        g.Messages.Add(new RNet_GuildMessage { SerialNo = g.Messages.Count + 1, ID = c.Player.ID, GameName = NameOf(c.Player), GuildMessage = text, Time = DateTime.Now });
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        WriteMessages(reply, g, 0);
        Send(c, 17, 11, reply, string.Format("result 0, message {0} on guild {1}'s board", g.Messages.Count, g.Info.Base.ID));
    }

    /// <summary>
    /// The player's guild (SendMsg_017_012) -> RcvMsg_017_012: 1 without a guild, else 0 and
    /// RNet_GuildInfo.
    /// </summary>
    void Rcv_017_012(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (17,12) the player's guild" + PlayerText(c));
        World.Guild g = GuildOf(c.Player);
        if (g == null)
        {
            SendResult(c, 12, 1, "no guild");
            return;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        WriteGuild(reply, g);
        Send(c, 17, 12, reply, string.Format("result 0, guild {0} '{1}', {2} members, {3} applications",
            g.Info.Base.ID, g.Info.Base.Name, g.Info.GetMemberCount(), g.Info.GetJoinCount()));
    }

    /// <summary>
    /// Hand the guild over or disband it (SendMsg_017_014: the slot the leader moves to, 0 to
    /// disband) -> RcvMsg_017_014: 150 unless the player leads the guild and the slot holds a
    /// member (or is 0 with no other member); 1 (the client drops its guild) after a disband, else 0
    /// and RNet_GuildInfo with the new leader in slot 0.
    /// </summary>
    void Rcv_017_014(Connection c, ByteArrayBuffer msg)
    {
        int slot = msg.ReadInt();
        Log(c, string.Format("in  (17,14) hand over to slot {0}{1}", slot, PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        bool alone = g != null && g.Info.GetMemberCount() == 1;
        if (g == null || g.Info.Base.Member[0].ID != c.Player.ID || slot < 0 || slot >= 50 || (slot == 0 ? !alone : g.Info.Base.Member[slot].ID == 0))
        {
            SendResult(c, 14, 150, "not the leader, or no member in that slot");
            return;
        }
        if (slot == 0)
        {
            _World.Guilds.Remove(g.Info.Base.ID);
            c.Player.MainInfo.GuildID = 0;
            c.Player.MainInfo.DragonSoul = 0;
            SendResult(c, 14, 1, string.Format("guild {0} disbanded", g.Info.Base.ID));
            return;
        }
        RDBGuildMember leader = g.Info.Base.Member[0];
        g.Info.Base.Member[0] = g.Info.Base.Member[slot];
        g.Info.Base.Member[slot] = leader;
        RNet_GuildInfo_ExtendMember extend = g.Info.ExtendMember[0];
        g.Info.ExtendMember[0] = g.Info.ExtendMember[slot];
        g.Info.ExtendMember[slot] = extend;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        WriteGuild(reply, g);
        Send(c, 17, 14, reply, string.Format("result 0, player {0} leads guild {1}", g.Info.Base.Member[0].ID, g.Info.Base.ID));
    }

    /// <summary>
    /// Another player's guild, from the chat (SendMsg_017_015: role id, guild id) -> RcvMsg_017_015:
    /// 1 when there is no such guild (the client's failure path), else 0 and RNet_GuildInfo.
    /// </summary>
    void Rcv_017_015(Connection c, ByteArrayBuffer msg)
    {
        int role = msg.ReadInt();
        int id = msg.ReadInt();
        Log(c, string.Format("in  (17,15) guild {0} of player {1}{2}", id, role, PlayerText(c)));
        World.Guild g;
        if (!_World.Guilds.TryGetValue(id, out g))
        {
            SendResult(c, 15, 1, "no guild " + id);
            return;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        WriteGuild(reply, g);
        Send(c, 17, 15, reply, string.Format("result 0, guild {0} '{1}'", id, g.Info.Base.Name));
    }

    /// <summary>
    /// The guild's skills (SendMsg_017_017) -> RcvMsg_017_017: 1 (nothing read) without a guild,
    /// else 0 and the 15 active and 10 passive RDBSkillInfo, each list after a ushort count.
    /// </summary>
    void Rcv_017_017(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (17,17) guild skills" + PlayerText(c));
        World.Guild g = GuildOf(c.Player);
        if (g == null)
        {
            SendResult(c, 17, 1, "no guild");
            return;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        foreach (RDBSkillInfo[] skills in new[] { g.Info.Base.ActiveSkill, g.Info.Base.PassiveSkill })
        {
            reply.WriteUShort((ushort)skills.Length);
            foreach (RDBSkillInfo skill in skills)
                skill.Serialize(reply);
        }
        Send(c, 17, 17, reply, string.Format("result 0, guild {0}'s skills", g.Info.Base.ID));
    }

    /// <summary>
    /// Changed contributions (SendMsg_017_019) -> RcvMsg_017_019: 0 and false, this world keeps no
    /// record of contribution changes.
    /// </summary>
    void Rcv_017_019(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (17,19) contribution changes" + PlayerText(c));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteBool(false);
        Send(c, 17, 19, reply, "result 0, no change");
    }

    /// <summary>
    /// The guild story's battle records and the guild (SendMsg_017_032) -> RcvMsg_017_032: 1 without
    /// a guild (the client's failure path), else 0, a ushort count of RNet_GuildStoryReplaySerial
    /// (the guild's records, 003_026 keeps them) and RNet_GuildInfo with the story's stages.
    /// </summary>
    void Rcv_017_032(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (17,32) guild story records" + PlayerText(c));
        World.Guild g = GuildOf(c.Player);
        if (g == null)
        {
            SendResult(c, 32, 1, "no guild");
            return;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteUShort((ushort)g.StoryRecords.Count);
        foreach (RNet_GuildStoryReplaySerial record in g.StoryRecords)
            record.Serialize(reply);
        WriteGuild(reply, g);
        Send(c, 17, 32, reply, string.Format("result 0, guild {0} story points {1}, {2} records", g.Info.Base.ID, g.Info.Base.GuildStroyData.stroypoint, g.StoryRecords.Count));
    }

    /// <summary>
    /// Reset the player's guild story attempts (SendMsg_017_034) -> RcvMsg_017_034: 1 (the client's
    /// failure path) without a guild, below parameter 85's N3 gold or past its N4 resets; else the
    /// gold is taken, the attempts start again and 0, RNet_GuildInfo and the gold follow.
    /// </summary>
    void Rcv_017_034(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (17,34) reset guild story attempts" + PlayerText(c));
        World.Guild g = GuildOf(c.Player);
        RParm reset = _World.Parm(85);
        int slot = g == null ? -1 : Array.FindIndex(g.Info.Base.Member, m => m.ID == c.Player.ID);
        if (slot < 0 || c.Player.MainInfo.Gold < reset.N3 || g.Info.Base.Member[slot].ResetTimes >= reset.N4)
        {
            SendResult(c, 34, 1, string.Format("no guild, gold {0} below {1}, or {2} resets used", c.Player.MainInfo.Gold, reset.N3, reset.N4));
            return;
        }
        c.Player.MainInfo.Gold -= reset.N3;
        g.Info.Base.Member[slot].StoryChallengeLimit = 0;
        g.Info.Base.Member[slot].ResetTimes++;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        WriteGuild(reply, g);
        reply.WriteInt(c.Player.MainInfo.Gold);
        Send(c, 17, 34, reply, string.Format("result 0, reset {0}, gold {1}", g.Info.Base.Member[slot].ResetTimes, c.Player.MainInfo.Gold));
    }

    /// <summary>
    /// The player's slot among the guild's members; -1 when not a member.
    /// </summary>
    static int MemberSlot(World.Guild g, World.Player p)
    {
        return g == null ? -1 : Array.FindIndex(g.Info.Base.Member, m => m.ID == p.ID);
    }

    /// <summary>
    /// Sets or clears bit id % 8 of byte offset + id / 8 of a record whose bits are private: a
    /// stage's clear bit in RDBGuildStory (offset 104, after the points and the 100 survive bytes),
    /// a stage's treasure in RDBGuildStory_Reward (offset 0) and a chapter's gold treasure (offset 13,
    /// after the 13 stage bytes), as their getters read them.
    /// </summary>
    static void SetBit(IByteArraySerialize record, int offset, int id, bool flag)
    {
        ByteArrayBuffer data = new ByteArrayBuffer();
        record.Serialize(data);
        byte[] bytes = data.CopyBuff();
        bytes[offset + id / 8] = bytes[offset + id / 8].SetBitsBoolean((byte)(id % 8), flag);
        data.Clear();
        data.Write(bytes);
        record.Deserialize(data);
    }

    /// <summary>
    /// A guild story stage's battle (SendMsg_003_025: the stage id, the field's map as the client
    /// builds it from the stage's FieldID) -> RcvMsg_003_025: 0 and RNet_Pvpinfo (UserID the stage,
    /// whose name the client takes from guildmap.dat; castle level 1, as PlayerData.CastleLv reads a
    /// city without a castle, whose room the replay's info bars divide by; the map sent, with its DefPoint; the guild's passive skills, the
    /// level of passive n, skills.dat row 15 + n, at index n, 1-9, as the battle's buffs read them);
    /// 1 without a guild, for a stage guildmap.dat doesn't have, one whose stage before it isn't
    /// cleared, or when the member's attempts (parameter 85's N2) are used.
    /// </summary>
    void Rcv_003_025(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        RDBMap map = new RDBMap();
        map.Deserialize(msg);
        Log(c, string.Format("in  (3,25) guild story stage {0}{1}", id, PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        int slot = MemberSlot(g, c.Player);
        GuildMapData stage;
        if (slot < 0 || !_World.GuildMaps.TryGetValue((byte)id, out stage) || (id > 1 && !g.Info.Base.GuildStroyData.GetMissionIsClear(id - 1))
            || g.Info.Base.Member[slot].StoryChallengeLimit >= _World.Parm(85).N2)
        {
            ByteArrayBuffer fail = new ByteArrayBuffer();
            fail.WriteByte(1);
            Send(c, 3, 25, fail, "result 1, no guild, no such stage, the stage before not cleared, or no attempts left");
            return;
        }
        RNet_Pvpinfo info = new RNet_Pvpinfo();
        info.clear();
        info.Info = new RDBPvpUser { UserID = id, GameName = stage.MissionName, TroopSLv = c.Player.MainInfo.Tech_Tree.TroopSLv, CastleLv = 1 };
        info.Map = map;
        // The field's defence points, as GlobalFunction.GetDefPointformMap counts them with the levels sent: each building's, its troops'
        // (ids up to 100) and the dragon's (71, DragonLv) datainfo.dat Evaluate + (LV - 1) x lvinfo.dat's score at GlobalFunction.GetLVGap.
        Func<byte, int, int> score = (n, lv) => { DataInfo d = _World.GetDataInfo(n); int l = Math.Max(lv, 1); int gap = d.Kind == 6 || d.ArmyType == 11 || d.ArmyType == 13 ? (l % 3 == 0 ? l / 3 - 1 : l / 3) : l - 1;
            return d.ID == 0 ? 0 : d.Evaluate + (lv - 1) * (_World.NpcLevels.TryGetValue(n, out NpcLevelData row) ? row.Level[gap < 10 ? gap : 0].score : 0); };
        map.DefPoint = score(71, info.Info.DragonLv);
        for (int i = 0; i < map.BuildS.Length && map.BuildS[i].ID != 0; i++)
        {
            map.DefPoint += score(map.BuildS[i].ID, map.BuildS[i].LV);
            for (int j = 0; j < map.BuildS[i].TroopIDS.Length && map.BuildS[i].TroopIDS[j] > 0 && map.BuildS[i].TroopIDS[j] <= 100; j++)
                map.DefPoint += score(map.BuildS[i].TroopIDS[j], info.Info.TroopSLv[map.BuildS[i].TroopIDS[j]]);
        }
        info.BattleSeed = Random.Shared.Next();
        info.NowFood = c.Player.MainInfo.Food;
        info.PvpEqiInfoAy = new RNet_PvpEqiInfo[0];
        info.CombatGuildPassive = CombatGuildPassive(c.Player);
        info.BattleContinueData = new RNet_PvpDefMapState[0];
        g.StoryFights[c.Player.ID] = info;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        info.Serialize(reply);
        Send(c, 3, 25, reply, string.Format("result 0, stage {0} '{1}' on field {2}", id, stage.MissionName, stage.FieldID));
    }

    /// <summary>
    /// A guild story battle's result (SendMsg_003_026: the stage, RNet_FightResult, RNet_Replay,
    /// troops and buildings destroyed, buildings' survive percent, dragon attacked, damage, time,
    /// the field's defence points ...) -> RcvMsg_003_026: 1 when the player fights no such stage.
    /// The attempt counts (RDBGuildMember.StoryChallengeLimit), the troops sent leave the camp, the
    /// stage keeps its survive percent and the record is kept; a win clears the stage, adds
    /// guildmap.dat's food, stone and gold and the field's defence points to the guild's story
    /// points and to the member's contribution (the record's aAddStoryPoint and aAddContribution,
    /// "關卡積分-地下勢力" and "關卡積分-貢獻值": the stage's points counted to both), gives the member a challenge draw for each multiple of base.dat parameter 84's N1
    /// that those points pass, and the stage's treasure (017_035); the replay, with the member's troop cap that it sends up to, is kept for 017_033. The reply: RNet_Reward (the totals), the camp's fullness, no troop rows, the troops
    /// held, the magic bottles, no general's reward, the morale, the battle's counts (DefPoint the
    /// points added), the guild and the dragon soul.
    /// </summary>
    void Rcv_003_026(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        RNet_FightResult result = new RNet_FightResult();
        result.Deserialize(msg);
        RNet_Replay replay = new RNet_Replay();
        replay.Deserialize(msg);
        RNet_FightGuildStory_CountPointS_Data count = new RNet_FightGuildStory_CountPointS_Data
        {
            DieArmyNums = msg.ReadInt(),
            DieBuildingNums = msg.ReadInt(),
            BuildingSurvivePercent = msg.ReadByte(),
            IsAttackDragon = msg.ReadByte(),
            TotalDamage = msg.ReadInt(),
            BattleUsingTime = msg.ReadInt(),
            DefPoint = msg.ReadInt(),
        };
        World.Player p = c.Player;
        Log(c, string.Format("in  (3,26) guild story stage {0}: win {1}, survive {2}%, defence {3}{4}", id, result.Win, count.BuildingSurvivePercent, count.DefPoint, PlayerText(c)));
        World.Guild g = GuildOf(p);
        RNet_Pvpinfo fought;
        if (g == null || !g.StoryFights.TryGetValue(p.ID, out fought) || fought.Info.UserID != id)
        {
            ByteArrayBuffer fail = new ByteArrayBuffer();
            fail.WriteByte(1);
            Send(c, 3, 26, fail, "result 1, no guild story battle on that stage");
            return;
        }
        g.StoryFights.Remove(p.ID);
        RNet_MainInfo m = p.MainInfo;
        TroopsLost(p, result);
        RDBGuildStory story = g.Info.Base.GuildStroyData;
        story.BuildingSurvivePercent[id - 1] = count.BuildingSurvivePercent;
        if (!result.Win)
            count.DefPoint = 0;
        if (result.Win)
        {
            GuildMapData stage = _World.GuildMaps[(byte)id];
            SetBit(story, 104, id, true);
            SetBit(g.Info.Base.Member[MemberSlot(g, p)].StoryRewardData, 0, id, true);
            g.Info.Base.Member[MemberSlot(g, p)].DrawTreasureTimes += (ushort)((story.stroypoint + count.DefPoint) / _World.Parm(84).N1 - story.stroypoint / _World.Parm(84).N1);
            story.stroypoint += count.DefPoint;
            g.Info.Base.Member[MemberSlot(g, p)].Contribution += count.DefPoint;
            m.Food += stage.Food;
            m.Stone += stage.Stone;
            m.Gold += stage.Money;
            _World.AddProgress(p, 10001, 1);
        }
        p.MainInfo = m;
        g.Info.Base.Member[MemberSlot(g, p)].StoryChallengeLimit++;
        long serial = _World.Replays.Count + 1;
        RNet_PvpGeneralInfo general = new RNet_PvpGeneralInfo();
        general.SetGeneralSpace(p.MainInfo.GeneralBag.GeneralS[result.AtkerGeneralID]);
        _World.Replays[serial] = new RDBReplay
        {
            Serial = serial, NodeNum = (ushort)replay.Node.Length, Node = replay.Node, DefMap = fought.Map, Atk = PvpUser(p), Def = fought.Info,
            BattleSeed = fought.BattleSeed, AtkIsWin = result.Win, Time = result.Score_Time, Troop = result.Score_Troop, Build = result.Score_Build,
            Star = result.Star, Max_TroopAttack = Math.Min(p.MainInfo.TroopS.Max_TroopAttack, _World.Parm(1).N2), AtkPvpEqiInfoAy = new RNet_PvpEqiInfo[0], DefPvpEqiInfoAy = new RNet_PvpEqiInfo[0], BattleContinueData = new RNet_PvpDefMapState[0],
            ReplayVersion = 1000000000, AtkGeneralInfo = general, DefGeneralInfo = result.DefGeneral,
        };
        g.StoryRecords.Add(new RNet_GuildStoryReplaySerial
        {
            SerialNo = g.StoryRecords.Count + 1, WarID = 1, PlayerID = p.ID, GameName = NameOf(p), MissionID = (byte)id,
            aAddStoryPoint = count.DefPoint, aAddContribution = count.DefPoint, TotalDamage = count.TotalDamage, BattleUsingTime = count.BattleUsingTime,
            KillTroop = count.DieArmyNums, KillBuilding = count.DieBuildingNums, CreateTime = DateTime.Now,
            ReplaySerial = new rGuildBattleDataSerial { CurDate = (int)DateTime.Now.ToOADate(), Serial = (int)serial },
        });

        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        Totals(m).Serialize(reply);
        reply.WriteBool(m.TroopS.IS_TroopOverMax);
        reply.WriteByte(0);
        WriteNowTroop(reply, m.TroopS.Quant);
        reply.WriteByte(m.ItemS.Quant[14]);
        new RNet_GeneralReward { GeneralS = new RNet_GeneralExp[0] }.Serialize(reply);
        reply.WriteByte(m.GeneralBag.Morale);
        reply.WriteDateTime(m.GeneralBag.AddMoraleTime);
        count.Serialize(reply);
        WriteGuild(reply, g);
        reply.WriteUShort(m.DragonSoul);
        Send(c, 3, 26, reply, string.Format("result 0, stage {0} {1}, guild {2} story points {3}, attempts {4}",
            id, result.Win ? "cleared" : "lost", g.Info.Base.ID, story.stroypoint, g.Info.Base.Member[MemberSlot(g, p)].StoryChallengeLimit));
    }

    /// <summary>
    /// A guild story battle left before it is fought (SendMsg_003_027) -> RcvMsg_003_027: 0, the
    /// slot index, two temporary flags (none), the camp's fullness and no troop rows; the stage is
    /// no longer being fought and no attempt counts.
    /// </summary>
    void Rcv_003_027(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (3,27) guild story battle left" + PlayerText(c));
        World.Guild g = GuildOf(c.Player);
        if (g != null)
            g.StoryFights.Remove(c.Player.ID);
        c.Player.TroopsSent.Clear();
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(0);
        for (int i = 0; i < 2; i++)
        {
            reply.WriteUShort(0);
            reply.WriteInt(0);
        }
        reply.WriteBool(c.Player.MainInfo.TroopS.IS_TroopOverMax);
        reply.WriteByte(0);
        Send(c, 3, 27, reply, "result 0, battle left");
    }

    /// <summary>
    /// The guild rank list (SendMsg_017_016: the player's guild id, the sort: 0 score, the members'
    /// contributions together, 1 level, 2 members) -> RcvMsg_017_016: 0, a ushort count of
    /// RDBGuildRankData (Place from 0), then the row of the guild asked about (an empty row for none).
    /// </summary>
    void Rcv_017_016(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        byte sort = msg.ReadByte();
        Log(c, string.Format("in  (17,16) guild ranks of guild {0} by {1}{2}", id, sort, PlayerText(c)));
        List<RDBGuildRankData> rows = new List<RDBGuildRankData>();
        foreach (World.Guild g in _World.Guilds.Values)
        {
            int score = 0;
            foreach (RDBGuildMember m in g.Info.Base.Member)
                score += m.Contribution;
            rows.Add(new RDBGuildRankData { ID = g.Info.Base.ID, Name = g.Info.Base.Name, Lv = (byte)g.Info.Base.LV, MemberCount = (byte)g.Info.GetMemberCount(), Contribution = score });
        }
        Func<RDBGuildRankData, int> key = sort == 1 ? r => r.Lv : sort == 2 ? r => r.MemberCount : r => r.Contribution;
        rows.Sort((x, y) => key(y) != key(x) ? key(y).CompareTo(key(x)) : x.ID.CompareTo(y.ID));
        RDBGuildRankData own = new RDBGuildRankData { Name = string.Empty };
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteUShort((ushort)rows.Count);
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].Place = (ushort)i;
            rows[i].Serialize(reply);
            if (rows[i].ID == id)
                own = rows[i];
        }
        own.Serialize(reply);
        Send(c, 17, 16, reply, string.Format("result 0, {0} guilds, guild {1} at place {2}", rows.Count, id, own.ID == 0 ? "none" : (own.Place + 1).ToString()));
    }

    /// <summary>
    /// A guild story record's replay (SendMsg_017_033: the record's rGuildBattleDataSerial) ->
    /// RcvMsg_017_033: 0 and RDBReplay (WriteReplay); 101 (the client's "no replay") when the world keeps none
    /// under that serial.
    /// </summary>
    void Rcv_017_033(Connection c, ByteArrayBuffer msg)
    {
        rGuildBattleDataSerial serial = new rGuildBattleDataSerial();
        serial.Deserialize(msg);
        Log(c, string.Format("in  (17,33) guild story replay {0} of day {1}{2}", serial.Serial, serial.CurDate, PlayerText(c)));
        RDBReplay replay;
        if (!_World.Replays.TryGetValue(serial.Serial, out replay))
        {
            SendResult(c, 33, 101, "no replay " + serial.Serial);
            return;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        WriteReplay(reply, replay);
        Send(c, 17, 33, reply, string.Format("result 0, replay {0}, {1} nodes", serial.Serial, replay.NodeNum));
    }

    /// <summary>
    /// A guild member's city to spar with (Shell_Member's challenge, SendMsg_017_013: the member id)
    /// -> RcvMsg_017_013: 0 and RNet_Pvpinfo (the member and the city, nothing to take); 150
    /// (RcvResult_017, nothing shown) when the id is the player or no member of the player's guild.
    /// </summary>
    void Rcv_017_013(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        Log(c, string.Format("in  (17,13) spar with member {0}{1}", id, PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        World.Player member = _World.FindByID(id);
        if (g == null || member == null || member == c.Player || member.MainInfo.GuildID != g.Info.Base.ID)
        {
            SendResult(c, 13, 150, "no such member of the player's guild");
            return;
        }
        RNet_Pvpinfo info = new RNet_Pvpinfo();
        info.clear();
        info.Info = PvpUser(member);
        info.Map = member.MainInfo.Map;
        info.BattleSeed = Random.Shared.Next();
        info.NowFood = c.Player.MainInfo.Food;
        info.MapRoleID = member.ID;
        info.PvpEqiInfoAy = new RNet_PvpEqiInfo[0];
        info.CombatGuildPassive = new byte[10];
        info.BattleContinueData = new RNet_PvpDefMapState[0];
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        info.Serialize(reply);
        Send(c, 17, 13, reply, string.Format("result 0, member {0} '{1}'", id, NameOf(member)));
    }

    /// <summary>
    /// Dragon soul other members shared (SendMsg_017_031, as the soul alchemy opens) ->
    /// RcvMsg_017_031: 1 (nothing to take: this world shares none) and today's alchemy count
    /// (temporary flag 20023).
    /// </summary>
    void Rcv_017_031(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (17,31) shared dragon soul" + PlayerText(c));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(1);
        reply.WriteInt(_World.Progress(c.Player, 20023));
        Send(c, 17, 31, reply, "result 1, no shared soul, alchemy today " + _World.Progress(c.Player, 20023));
    }

    /// <summary>
    /// The soul alchemy (SendMsg_017_030: 1 or 10 times, 0 paid with stone, 1 the missing stone
    /// bought with gems as UI_GuildInfo prices it) -> RcvMsg_017_030: the code, gems, stone, dragon
    /// soul, whether the alchemy level broke, the level (temporary flag 10049). Each time costs
    /// Parm 234's N1 percent of the castle's stone room and raises the level by one (ten times only
    /// from level 0, as the screen offers it); at 10 the level breaks back to 0 and activities.dat
    /// row 1's items follow as RNet_StruggleReward (its 20018 the dragon soul). Today's count is
    /// flag 20023 (at most Parm 242's N2). 1 without a guild, below the row's guild or dragon
    /// level, outside its window or past today's count; 2 too little stone or gems.
    /// </summary>
    void Rcv_017_030(Connection c, ByteArrayBuffer msg)
    {
        int times = msg.ReadInt();
        int type = msg.ReadInt();
        Log(c, string.Format("in  (17,30) soul alchemy {0} times, paid with {1}{2}", times, type == 0 ? "stone" : "gems", PlayerText(c)));
        World.Player p = c.Player;
        World.Guild g = GuildOf(p);
        ActivityData act = _World.Activities[1];
        int lv = _World.Progress(p, 10049), count = _World.Progress(p, 20023);
        double now = DateTime.Now.ToOADate();
        int cost = _World.Levels[CastleLv(p.MainInfo)].stonemax * _World.Parm(234).N1 / 100 * times;
        int gems = type == 0 ? 0 : MissingStoneGold(p.MainInfo, cost);
        byte code = 0;
        if (g == null || (times != 1 && (times != 10 || lv != 0)) || DragonLv(p.MainInfo) < act.DragonLevel || g.Info.Base.LV < act.GuildLevel
            || now < act.Start_Time || now > act.End_Time || count + times > _World.Parm(242).N2)
            code = 1;
        else if (type == 0 ? p.MainInfo.Stone <= cost : p.MainInfo.Gold < gems)
            code = 2;
        List<RNet_Reward_Treasure> items = new List<RNet_Reward_Treasure>();
        if (code == 0)
        {
            p.MainInfo.Gold -= gems;
            p.MainInfo.Stone = Math.Max(0, p.MainInfo.Stone - cost);
            _World.AddProgress(p, 20023, times);
            lv += times;
            if (lv >= 10)
            {
                lv = 0;
                foreach (ushort[] item in new ushort[][] { new[] { act.ItemID_1, act.ItemNums_1 }, new[] { act.ItemID_2, act.ItemNums_2 } })
                {
                    if (item[0] == 0)
                        continue;
                    if (item[0] == 20018)
                        p.MainInfo.DragonSoul += item[1];
                    else
                        _World.AddItem(p, item[0], item[1]);
                    items.Add(new RNet_Reward_Treasure { ChestKind = 2, Kind = 1, ID = item[0], Num = item[1] });
                }
            }
            _World.AddProgress(p, 10049, lv - _World.Progress(p, 10049));
        }
        RNet_MainInfo m = p.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(code);
        reply.WriteInt(m.Gold);
        reply.WriteInt(m.Stone);
        reply.WriteUShort(m.DragonSoul);
        reply.WriteBool(items.Count > 0);
        reply.WriteInt(lv);
        if (items.Count > 0)
            new RNet_StruggleReward { Food = m.Food, Stone = m.Stone, Money = m.Gold, TreasureNum = (byte)items.Count, TreasureS = items.ToArray() }.Serialize(reply);
        Send(c, 17, 30, reply, string.Format("result {0}, level {1}{2}, gems {3} stone {4} soul {5}, today {6}", code, lv, items.Count > 0 ? " (broke)" : "", m.Gold, m.Stone, m.DragonSoul, _World.Progress(p, 20023)));
    }

    /// <summary>
    /// Dragon soul put into a guild skill (mSkill_Shell's upgrade, SendMsg_017_018: the skill id,
    /// 1-15 active and 16-25 passive as RDBGuild.UpdateSkillInfo counts them, and the soul, one a
    /// point of experience) -> RcvMsg_017_018: 162 and the soul when the player holds less; 150
    /// (nothing shown) without a guild or for a skill skills.dat doesn't have; else the soul is
    /// taken, the skill gains a level each time its experience reaches
    /// skills.dat's Exp at that level, and 0, the skill's cooldown, id and RDBSkillInfo, the
    /// member's contribution (raised by the soul given, as the skill's experience is) and the soul follow. A skill above the guild's level takes it too:
    /// mSkill_Shell offers it (its button shows once out of cooldown) and has spent the soul on
    /// the screen, and RcvMsg_017_018 reads no refusal but 162, the soul short.
    /// </summary>
    void Rcv_017_018(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        int times = msg.ReadInt();
        Log(c, string.Format("in  (17,18) guild skill {0}, {1} soul{2}", id, times, PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        GuildSkillData data;
        if (g == null || id < 1 || id > 25 || times < 1 || !_World.GuildSkills.TryGetValue((ushort)id, out data))
        {
            SendResult(c, 18, 150, "no guild, or no such skill");
            return;
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (c.Player.MainInfo.DragonSoul < times)
        {
            reply.WriteByte(162);
            reply.WriteUShort(c.Player.MainInfo.DragonSoul);
            Send(c, 17, 18, reply, "result 162, dragon soul " + c.Player.MainInfo.DragonSoul);
            return;
        }
        c.Player.MainInfo.DragonSoul -= (ushort)times;
        g.Info.Base.Member[MemberSlot(g, c.Player)].Contribution += times;
        RDBSkillInfo skill = id <= 15 ? g.Info.Base.ActiveSkill[id - 1] : g.Info.Base.PassiveSkill[id - 16];
        int exp = skill.Exp + times;
        while (skill.Lv < data.Exp.Length && data.Exp[skill.Lv] > 0 && exp >= data.Exp[skill.Lv])
            exp -= data.Exp[skill.Lv++];
        skill.Exp = (ushort)exp;
        reply.WriteByte(0);
        reply.WriteDouble(g.Info.Base.SkillCoolTime[id - 1]);
        reply.WriteInt(id);
        skill.Serialize(reply);
        reply.WriteInt(g.Info.Base.Member[MemberSlot(g, c.Player)].Contribution);
        reply.WriteUShort(c.Player.MainInfo.DragonSoul);
        Send(c, 17, 18, reply, string.Format("result 0, skill {0} lv {1} exp {2}, dragon soul {3}", id, skill.Lv, skill.Exp, c.Player.MainInfo.DragonSoul));
    }

    /// <summary>
    /// Open a guild story treasure (SendMsg_017_035: the kind, 1 a chapter's gold treasure, 2 a
    /// stage's treasure, 3 a challenge card; the treasure's id: the chapter, whose stages are 11 a
    /// chapter, the stage, or the card 1-6) -> RcvMsg_017_035: 1 when the member has no such
    /// treasure (no gold or stage treasure bit, no draw left); else the treasure is taken (a card
    /// takes a draw) and guildmap.dat's DropID rows of drop.dat are given: the stage's, the
    /// chapter's stages', or for a card one item of every stage's, picked by Rate; then 0, the kind,
    /// the id, RNet_StruggleReward (the totals and the items; food, ore and gems as their kinds 2-4)
    /// and the guild follow.
    /// </summary>
    void Rcv_017_035(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        byte id = msg.ReadByte();
        Log(c, string.Format("in  (17,35) guild story treasure kind {0} id {1}{2}", kind, id, PlayerText(c)));
        World.Guild g = GuildOf(c.Player);
        int slot = MemberSlot(g, c.Player);
        RDBGuildMember member = slot < 0 ? null : g.Info.Base.Member[slot];
        List<RDropItemInfo> pool = new List<RDropItemInfo>();
        RDropItemData drop;
        foreach (GuildMapData stage in _World.GuildMaps.Values)
            if ((kind == 3 || stage.ID == id && kind == 2 || (stage.ID + 10) / 11 == id && kind == 1) && _World.DropItems.TryGetValue(stage.DropID, out drop))
                pool.AddRange(Array.FindAll(drop.DropItemInfo, info => info.ContentID != 0));
        if (member == null || pool.Count == 0 || !(kind == 1 ? member.StoryRewardData.GetGoldReward(id) : kind == 2 ? member.StoryRewardData.GetNormalReward(id) : kind == 3 && id >= 1 && id <= 6 && member.DrawTreasureTimes > 0))
        {
            SendResult(c, 35, 1, "the member has no such treasure");
            return;
        }
        if (kind == 3)
        {
            member.DrawTreasureTimes--;
            int roll = Random.Shared.Next(pool.Sum(info => info.Rate));
            pool = new List<RDropItemInfo> { pool.First(info => (roll -= info.Rate) < 0) };
        }
        else
            SetBit(member.StoryRewardData, kind == 1 ? 13 : 0, id, false);
        RNet_Reward_Treasure[] items = Give(c.Player, pool, kind);
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(kind);
        reply.WriteByte(id);
        new RNet_StruggleReward { Food = m.Food, Stone = m.Stone, Money = m.Gold, TreasureNum = (byte)items.Length, TreasureS = items }.Serialize(reply);
        WriteGuild(reply, g);
        Send(c, 17, 35, reply, string.Format("result 0, treasure kind {0} id {1}: {2} items, {3} draws left", kind, id, items.Length, member.DrawTreasureTimes));
    }

    /// <summary>
    /// The drop rows' items given (those with an item), as a reward's treasures in that chest kind: food, ore and gems
    /// (item.dat species 1-3) as their kinds 2-4, the rest kind 1.
    /// </summary>
    RNet_Reward_Treasure[] Give(World.Player p, IEnumerable<RDropItemInfo> infos, byte chestKind)
    {
        List<RNet_Reward_Treasure> items = new List<RNet_Reward_Treasure>();
        foreach (RDropItemInfo info in infos)
        {
            if (info.ContentID == 0)
                continue;
            _World.AddItem(p, info.ContentID, info.Value);
            byte species = _World.Items[info.ContentID].Species;
            items.Add(new RNet_Reward_Treasure { ChestKind = chestKind, Kind = species >= 1 && species <= 3 ? (byte)(species + 1) : (byte)1, ID = info.ContentID, Num = info.Value });
        }
        return items.ToArray();
    }
}
