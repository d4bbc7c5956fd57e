// Stands in for the game server's social side: chat (world channels and guild, kept in the world and
// pushed to every session), coupons from the world's own file (stubs/GameServer/Coupons.txt), the
// push device, switching to another player by its id and invitation code, and the announcements, pushed to
// every session when the world's serial of them changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>
    /// UI_Chat's MaxMsgCount: the chat lines a list reply carries at most.
    /// </summary>
    const int ChatListSize = 50;

    List<Connection> _Connections = new List<Connection>();
    Timer _AnnouncementTimer;
    int _AnnouncementSent;

    /// <summary>
    /// A new session; the first one starts the check for changed announcements (once a second).
    /// </summary>
    void Register(Connection c)
    {
        lock (_World)
        {
            _Connections.Add(c);
            if (_AnnouncementTimer == null)
            {
                _AnnouncementSent = _World.AnnouncementSerial;
                _AnnouncementTimer = new Timer(s => PushAnnouncements(), null, 1000, 1000);
            }
        }
    }

    /// <summary>
    /// Announcements (RcvMsg_001_122: rDB_Announcement_Data) and the rolling line (RcvMsg_001_123:
    /// the same) to every logged-in session, when the world's AnnouncementSerial has changed.
    /// </summary>
    void PushAnnouncements()
    {
        lock (_World)
        {
            if (_AnnouncementSent == _World.AnnouncementSerial)
                return;
            _AnnouncementSent = _World.AnnouncementSerial;
            foreach (Connection c in _Connections)
            {
                if (c.Player == null)
                    continue;
                try
                {
                    ByteArrayBuffer reply = new ByteArrayBuffer();
                    _World.Announcement_Info.Serialize(reply);
                    Send(c, 1, 122, reply, _World.Announcement_Info.AnnouncementData.Length + " announcements");
                    reply = new ByteArrayBuffer();
                    _World.Rolling_Announcement_Info.Serialize(reply);
                    Send(c, 1, 123, reply, _World.Rolling_Announcement_Info.AnnouncementData.Length + " rolling lines");
                }
                catch (IOException e)
                {
                    Log(c, "push failed: " + e.Message);
                }
            }
        }
    }

    /// <summary>
    /// Switch to another player (SendMsg_001_032: player id, code) -> RcvMsg_001_032: 0 when the
    /// world has that player and the code is its invitation code (UI_Option shows it as "Code:"),
    /// the client then logs in by role id; else 1.
    /// </summary>
    void Rcv_001_032(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        string code = msg.ReadStringByByte();
        Log(c, string.Format("in  (1,32) switch to player {0}{1}", id, PlayerText(c)));
        World.Player p = _World.FindByID(id);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (p == null || p.MainInfo.Mail.Alliance.InvitationCode.Length == 0 || p.MainInfo.Mail.Alliance.InvitationCode != code)
        {
            reply.WriteByte(1);
            Send(c, 1, 32, reply, p == null ? "result 1, no such player" : "result 1, the code does not match");
            return;
        }
        reply.WriteByte(0);
        Send(c, 1, 32, reply, "result 0, player " + id);
    }

    /// <summary>
    /// Push device (SendMsg_001_081) -> RcvMsg_001_081.
    /// </summary>
    void Rcv_001_081(Connection c, ByteArrayBuffer msg)
    {
        byte os = msg.ReadByte();
        string device = msg.ReadStringByByte();
        Log(c, string.Format("in  (1,81) push device os {0} token '{1}'{2}", os, device, PlayerText(c)));
        if (c.Player == null)
        {
            Log(c, "(1,81) before a login on this connection: no reply");
            return;
        }
        c.Player.DeviceToken = device;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        Send(c, 1, 81, reply, "result 0");
    }

    /// <summary>
    /// A chat line (SendMsg_001_083: background colour, UI_Chat.ChatKind, text) -> RcvMsg_001_083 to
    /// every session that hears it (the world kind: all, each client keeps its channel's; the guild
    /// kind: the speaker's guild). An empty line, a guild line without a guild, or a coloured line
    /// the player's gold can't pay, gets result 1.
    /// </summary>
    void Rcv_001_083(Connection c, ByteArrayBuffer msg)
    {
        byte color = msg.ReadByte();
        byte kind = msg.ReadByte();
        string text = msg.ReadStringByUShort();
        Log(c, string.Format("in  (1,83) chat kind {0} colour {1} '{2}'{3}", kind, color, text, PlayerText(c)));
        if (c.Player == null)
        {
            Log(c, "(1,83) before a login on this connection: no reply");
            return;
        }
        RNet_MainInfo m = c.Player.MainInfo;
        // A coloured line (the send button's tag 2 or more) costs the gold N4 of parameter 140
        // (world) or 141 (guild), as UI_Chat.OnSendSpeakClick charges it.
        int cost = color >= 2 ? _World.Parm(kind == (byte)UI_Chat.ChatKind.Guild ? (byte)141 : (byte)140).N4 : 0;
        string refused = text.Trim().Length == 0 ? "an empty line" : kind == (byte)UI_Chat.ChatKind.Guild && m.GuildID == 0 ? "no guild" : m.Gold < cost ? "too little gold" : null;
        if (refused != null)
        {
            ByteArrayBuffer fail = new ByteArrayBuffer();
            fail.WriteByte(1);
            Send(c, 1, 83, fail, "result 1, " + refused);
            return;
        }
        c.Player.MainInfo.Gold -= cost;
        World.ChatLine line = new World.ChatLine
        {
            Kind = kind, CCN = m.CCN, GuildID = m.GuildID, RoleID = c.Player.ID,
            Name = c.Player.Info.GameName, Text = text, BGColor = color, Time = DateTime.Now,
        };
        _World.ChatLines.Add(line);
        if (_World.ChatLines.Count > ChatListSize * 4)
            _World.ChatLines.RemoveAt(0);

        foreach (Connection other in _Connections)
        {
            if (other.Player == null)
                continue;
            if (line.Kind == (byte)UI_Chat.ChatKind.Guild && other.Player.MainInfo.GuildID != line.GuildID)
                continue;
            ByteArrayBuffer reply = new ByteArrayBuffer();
            reply.WriteByte(0);
            reply.WriteByte(line.Kind);
            WriteChatLine(reply, line);
            reply.WriteUShort(line.CCN);
            try
            {
                Send(other, 1, 83, reply, string.Format("'{0}' from player {1}, channel {2}, cost {3} gold", line.Text, line.RoleID, line.CCN, cost));
            }
            catch (IOException e)
            {
                Log(other, "push failed: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Friends' ranks (SendMsg_010_005: kind, count, the friends' social ids) -> RcvMsg_010_005:
    /// 0, then each friend who plays in this world (a Facebook login's account "ID@fb") and the player
    /// as its id and RNet_Rank, its rank being its place by points among them.
    /// </summary>
    void Rcv_010_005(Connection c, ByteArrayBuffer msg)
    {
        ushort kind = msg.ReadUShort();
        ushort count = msg.ReadUShort();
        List<long> ids = new List<long>();
        List<World.Player> friends = new List<World.Player>();
        for (int i = 0; i < count; i++)
        {
            long id = msg.ReadLong();
            World.Player f = _World.FindByAccount(id + "@fb");
            if (f == null)
                continue;
            ids.Add(id);
            friends.Add(f);
        }
        Log(c, string.Format("in  (10,5) friends' ranks, kind {0}, {1} ids{2}", kind, count, PlayerText(c)));
        // The player too, with the social id of its account, so that the client places it among them.
        long self;
        long.TryParse(c.Player.Account.Replace("@fb", string.Empty), out self);
        ids.Add(self);
        friends.Add(c.Player);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteUShort((ushort)friends.Count);
        for (int i = 0; i < friends.Count; i++)
        {
            World.Player f = friends[i];
            RNet_Rank r = new RNet_Rank();
            r.UserID = f.ID;
            r.GameName = f.Info.GameName;
            r.Rank = (ushort)(friends.FindAll(o => o.MainInfo.PointS > f.MainInfo.PointS).Count + 1);
            r.PointS = f.MainInfo.PointS;
            r.Lv = f.MainInfo.Lv;
            r.DragonLv = DragonLv(f.MainInfo);
            r.NPC_ID = f.MainInfo.Local_Npc_ICON_ID;
            reply.WriteLong(ids[i]);
            r.Serialize(reply);
        }
        Send(c, 10, 5, reply, string.Format("result 0, {0} friends play here and the player", friends.Count - 1));
    }

    /// <summary>
    /// A coupon code (SendMsg_012_002) -> RcvMsg_012_002: 1 for a code the world's file doesn't
    /// hold, 3 for one this player used already; else its gold is given (pushed first with
    /// RcvMsg_001_102, the new gold) and 0.
    /// </summary>
    void Rcv_012_002(Connection c, ByteArrayBuffer msg)
    {
        string code = msg.ReadStringByUShort();
        Log(c, string.Format("in  (12,2) coupon '{0}'{1}", code, PlayerText(c)));
        int gold = CouponGold(code);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (gold < 0)
        {
            reply.WriteByte(1);
            Send(c, 12, 2, reply, "result 1, no such code");
            return;
        }
        if (c.Player.UsedCoupons.Contains(code))
        {
            reply.WriteByte(3);
            Send(c, 12, 2, reply, "result 3, used already by this player");
            return;
        }
        c.Player.UsedCoupons.Add(code);
        c.Player.MainInfo.Gold += gold;
        ByteArrayBuffer push = new ByteArrayBuffer();
        push.WriteInt(c.Player.MainInfo.Gold);
        Send(c, 1, 102, push, "gold " + c.Player.MainInfo.Gold);
        reply.WriteByte(0);
        Send(c, 12, 2, reply, string.Format("result 0, {0} gold", gold));
    }

    /// <summary>
    /// The gold a code of the world's coupon file gives ("CODE gold N" lines, # starts a comment),
    /// or -1 when the file has no such code.
    /// </summary>
    int CouponGold(string code)
    {
        // The tables are Assets/Bundles/Data; the coupon file is stubs/GameServer/Coupons.txt.
        string file = Path.Combine(_World.Tables, "..", "..", "..", "stubs", "GameServer", "Coupons.txt");
        if (!File.Exists(file))
            return -1;
        foreach (string row in File.ReadAllLines(file))
        {
            string[] f = row.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int gold;
            if (f.Length == 3 && !f[0].StartsWith("#") && f[0] == code && f[1] == "gold" && int.TryParse(f[2], out gold))
                return gold;
        }
        return -1;
    }

    /// <summary>
    /// The world channel (SendMsg_021_001) -> RcvMsg_021_001: 0 and the channel the world keeps
    /// for the player (the client then asks for its list).
    /// </summary>
    void Rcv_021_001(Connection c, ByteArrayBuffer msg)
    {
        ushort ccn = msg.ReadUShort();
        Log(c, string.Format("in  (21,1) chat channel {0}{1}", ccn, PlayerText(c)));
        c.Player.MainInfo.CCN = ccn;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteUShort(ccn);
        Send(c, 21, 1, reply, "result 0, channel " + ccn);
    }

    /// <summary>
    /// Chat list (SendMsg_021_002) -> RcvMsg_021_002: the count, then the world lines of the
    /// player's channel, oldest first (id, name, text, guild, colour; no decorations or colours).
    /// </summary>
    void Rcv_021_002(Connection c, ByteArrayBuffer msg)
    {
        int userid = msg.ReadInt();
        Log(c, string.Format("in  (21,2) chat list, user {0}{1}", userid, PlayerText(c)));
        List<World.ChatLine> lines = _World.ChatLines.FindAll(l => l.Kind == (byte)UI_Chat.ChatKind.Global && l.CCN == c.Player.MainInfo.CCN);
        if (lines.Count > ChatListSize)
            lines.RemoveRange(0, lines.Count - ChatListSize);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte((byte)lines.Count);
        foreach (World.ChatLine l in lines)
            WriteChatLine(reply, l);
        Send(c, 21, 2, reply, lines.Count + " messages");
    }

    /// <summary>
    /// A chat line as RcvMsg_001_083 and RcvMsg_021_002 read it: speaker id, name, text, guild id,
    /// talk id (none here), background colour, three decoration bytes and three colours (none).
    /// </summary>
    static void WriteChatLine(ByteArrayBuffer reply, World.ChatLine line)
    {
        reply.WriteInt(line.RoleID);
        reply.WriteStringByByte(line.Name);
        reply.WriteStringByUShort(line.Text);
        reply.WriteInt(line.GuildID);
        reply.WriteStringByUShort(string.Empty);
        reply.WriteByte(line.BGColor);
        for (int i = 0; i < 3; i++)
            reply.WriteByte(0);
        for (int i = 0; i < 3; i++)
            reply.WriteInt(0);
    }

    /// <summary>
    /// Invites sent (SendMsg_015_001: kind, the count of Facebook friends invited; SendMsg_015_003:
    /// kind, one Kakao invite message) -> RcvMsg_015_001 (result, kind) / RcvMsg_015_003: the invite
    /// count, temporary flag 10019, that UI_Kakao's rewards (base.dat parameters 133..136) reach.
    /// </summary>
    void Rcv_015_001(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        byte count = msg.ReadByte();
        Invited(c, 1, count, kind);
    }

    void Rcv_015_003(Connection c, ByteArrayBuffer msg)
    {
        Invited(c, 3, 1, msg.ReadByte());
    }

    void Invited(Connection c, byte sub, int count, byte kind)
    {
        Log(c, string.Format("in  (15,{0}) {1} invited, kind {2}{3}", sub, count, kind, PlayerText(c)));
        _World.AddProgress(c.Player, 10019, count);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        if (sub == 1)
            reply.WriteByte(kind);
        reply.WriteUShort(10019);
        reply.WriteInt(_World.Progress(c.Player, 10019));
        Send(c, 15, sub, reply, "result 0, invites " + _World.Progress(c.Player, 10019));
    }

    /// <summary>
    /// The first post to a social network (SendMsg_015_002: kind; sent once, after a share of
    /// UI_AchievementMessage) -> RcvMsg_015_002: 0 and flag 535 set, which the share button reads as
    /// "shared before" (no reward offered). No table gives the share a reward, so none is given.
    /// </summary>
    void Rcv_015_002(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (15,2) first post, kind {0}{1}", kind, PlayerText(c)));
        c.Player.MainInfo.FlagS.SetFlag_Infinity(535, true);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteUShort(535);
        reply.WriteBool(true);
        Send(c, 15, 2, reply, "result 0, flag 535 set");
    }

    /// <summary>
    /// An invite reward claimed (SendMsg_015_004: parameter 133..136) -> RcvMsg_015_004: item id and
    /// count, the parameter's N3 and N4 (given as AddCommItem gives them), once (flag N2) when the
    /// invite count (flag 10019) has reached N1; 1 otherwise.
    /// </summary>
    void Rcv_015_004(Connection c, ByteArrayBuffer msg)
    {
        byte no = msg.ReadByte();
        Log(c, string.Format("in  (15,4) invite reward {0}{1}", no, PlayerText(c)));
        RParm parm = _World.Parm(no);
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        if (no < 133 || no > 136 || _World.Progress(c.Player, 10019) < parm.N1 || m.FlagS.GetFlag_Infinity(parm.N2))
        {
            Fail(c, 15, 4, string.Format("invites {0} of {1}, or claimed", _World.Progress(c.Player, 10019), parm.N1));
            return;
        }
        m.FlagS.SetFlag_Infinity(parm.N2, true);
        _World.AddItem(c.Player, (ushort)parm.N3, parm.N4);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteInt(parm.N3);
        reply.WriteInt(parm.N4);
        Send(c, 15, 4, reply, string.Format("result 0, item {0} x{1}", parm.N3, parm.N4));
    }
}
