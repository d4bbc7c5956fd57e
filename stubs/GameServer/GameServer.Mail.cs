// Stands in for the game server's mail side: the mailbox (RNet_MainInfo.Mail: battle and raid
// records, text messages, the friend alliance) and the server mails with items, kept in World; the
// 000_004 push when World.SendMail reaches an online player.
using System;
using System.Collections.Generic;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>
    /// The connection's push for World.SendMail (000_004, new mail), set at login. A closed
    /// connection drops it.
    /// </summary>
    void SetPush(Connection c, World.Player p)
    {
        p.Push = (mainno, subno, msg) =>
        {
            try
            {
                Send(c, mainno, subno, msg, "push, player " + p.ID);
            }
            catch (Exception e)
            {
                p.Push = null;
                Log(c, "push failed: " + e.Message);
            }
        };
    }

    static string MailText(RDBMail mail)
    {
        return string.Format("{0} texts, {1} raids", mail.MailText_Count(), Array.FindAll(mail.RevengeRecord, r => r.Def_ID != 0).Length);
    }

    /// <summary>
    /// The home bar's community button binds Facebook (SendMsg_001_031: ushort login type, then
    /// for Facebook StringByUShort token, StringByByte name) -> RcvMsg_001_031: 0, then type (0
    /// bound; 1 the Facebook user is another player's: the client switches to it), ushort flag,
    /// bool, the name, byte login type. Binding sets flag 409, which swaps the community button for
    /// the invite button (UI_MailShop.OpenCheck).
    /// </summary>
    void Rcv_001_031(Connection c, ByteArrayBuffer msg)
    {
        eLoginType type = (eLoginType)msg.ReadUShort();
        msg.ReadStringByUShort();
        string name = msg.ReadStringByByte();
        Log(c, string.Format("in  (1,31) bind {0} '{1}'{2}", type, name, PlayerText(c)));
        if (c.Player == null)
        {
            Log(c, "(1,31) before a login on this connection: no reply");
            return;
        }
        World.Player other = _World.FindByFBName(name);
        byte result = (byte)(other != null && other != c.Player ? 1 : 0);
        if (result == 0)
        {
            c.Player.Info.FBName = name;
            c.Player.MainInfo.FlagS.SetFlag_Infinity(409, true);
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(result);
        reply.WriteUShort(409);
        reply.WriteBool(result == 0);
        reply.WriteStringByByte(name);
        reply.WriteByte((byte)type);
        Send(c, 1, 31, reply, result == 0 ? "result 0, bound, flag 409" : "result 0, type 1: player " + other.ID + " has it");
    }

    /// <summary>
    /// The mail index (SendMsg_013_001, no payload) -> RcvMsg_013_001: RDBMail (it opens the mailbox).
    /// The server mails the world holds unclaimed (those kept while the player was offline too) are
    /// told as World.SendMail tells an online player: 001_104 of no flags and no items, on which the
    /// client asks for them (013_010). Not at login: the client's 013_010 reply needs the mailbox
    /// that the home bar makes once the city is up.
    /// </summary>
    void Rcv_013_001(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (13,1) mail index" + PlayerText(c));
        SendMailbox(c, 13, 1);
        int held = c.Player.SqlMails.FindAll(m => m.MailState == 0).Count;
        if (held == 0)
            return;
        ByteArrayBuffer refresh = new ByteArrayBuffer();
        refresh.WriteByte(0);
        refresh.WriteByte(0);
        Send(c, 1, 104, refresh, string.Format("push, player {0}: {1} server mails held", c.Player.ID, held));
    }

    /// <summary>The reply of result 0 and the player's RDBMail.</summary>
    void SendMailbox(Connection c, byte mainno, byte subno)
    {
        HelperWorks(c.Player);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        c.Player.MainInfo.Mail.Serialize(reply);
        Send(c, mainno, subno, reply, "result 0, " + MailText(c.Player.MainInfo.Mail));
    }

    /// <summary>
    /// The last indexes seen (SendMsg_013_002: battle, revenge, message, alliance bytes) ->
    /// RcvMsg_013_002: the records are no longer new; RDBMail.
    /// </summary>
    void Rcv_013_002(Connection c, ByteArrayBuffer msg)
    {
        RDBMail mail = c.Player.MainInfo.Mail;
        mail.LastBattleIndex = msg.ReadByte();
        mail.LastRevengeIndex = msg.ReadByte();
        mail.LastMessageIndex = msg.ReadByte();
        mail.LastAllianceIndex = msg.ReadByte();
        Log(c, string.Format("in  (13,2) mail indexes {0} {1} {2} {3}{4}", mail.LastBattleIndex, mail.LastRevengeIndex, mail.LastMessageIndex, mail.LastAllianceIndex, PlayerText(c)));
        foreach (RDBBattleRecord r in mail.BattleRecord)
            r.IsNew = false;
        foreach (RDBBattleRecord r in mail.RevengeRecord)
            r.IsNew = false;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        mail.Serialize(reply);
        Send(c, 13, 2, reply, "result 0, " + MailText(mail));
    }

    /// <summary>
    /// A text message read and done with (SendMsg_013_003: int serial) -> RcvMsg_013_003: it is
    /// deleted; RDBMail. A serial the mailbox doesn't hold gets 1.
    /// </summary>
    void Rcv_013_003(Connection c, ByteArrayBuffer msg)
    {
        int serial = msg.ReadInt();
        Log(c, string.Format("in  (13,3) delete message {0}{1}", serial, PlayerText(c)));
        RDBMail mail = c.Player.MainInfo.Mail;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (serial == 0 || Array.FindIndex(mail.MessageS.MailText, t => t.SerialNo == serial) < 0)
        {
            reply.WriteByte(1);
            Send(c, 13, 3, reply, "result 1, no such message");
            return;
        }
        mail.DeleteMessage(serial);
        reply.WriteByte(0);
        mail.Serialize(reply);
        Send(c, 13, 3, reply, "result 0, " + MailText(mail));
    }

    /// <summary>
    /// The whole mailbox again (SendMsg_013_004, on resuming the app) -> RcvMsg_013_004: RDBMail,
    /// RDBFlagS, RDB_Event_T_FlagS.
    /// </summary>
    void Rcv_013_004(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (13,4) mail and flags" + PlayerText(c));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        m.Mail.Serialize(reply);
        m.FlagS.Serialize(reply);
        m.Event_T_FlagS.Serialize(reply);
        Send(c, 13, 4, reply, "result 0, " + MailText(m.Mail));
    }

    /// <summary>
    /// The server mails (SendMsg_013_010) -> RcvMsg_013_010: ushort count, RNet_SqlMailMessage each.
    /// </summary>
    void Rcv_013_010(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (13,10) server mails" + PlayerText(c));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteUShort((ushort)c.Player.SqlMails.Count);
        foreach (RNet_SqlMailMessage m in c.Player.SqlMails)
            m.Serialize(reply);
        Send(c, 13, 10, reply, string.Format("result 0, {0} mails", c.Player.SqlMails.Count));
    }

    /// <summary>
    /// Claiming server mails (SendMsg_013_011: ushort count, int serial each) -> RcvMsg_013_011:
    /// byte camp full, ushort count, (serial, state) each: 0 claimed, 2 gone (no such mail, already
    /// claimed or out of time); then ushort count, (item id, count) each of what was given, every one
    /// through World.AddItem.
    /// </summary>
    void Rcv_013_011(Connection c, ByteArrayBuffer msg)
    {
        ushort count = msg.ReadUShort();
        int[] serials = new int[count];
        for (int i = 0; i < count; i++)
            serials[i] = msg.ReadInt();
        Log(c, string.Format("in  (13,11) claim mails {0}{1}", string.Join(",", serials), PlayerText(c)));

        World.Player p = c.Player;
        ByteArrayBuffer states = new ByteArrayBuffer();
        ByteArrayBuffer items = new ByteArrayBuffer();
        ushort given = 0;
        string text = string.Empty;
        foreach (int serial in serials)
        {
            RNet_SqlMailMessage m = p.SqlMails.Find(x => x.SerialNo == serial);
            DateTime now = DateTime.Now;
            states.WriteInt(serial);
            if (m == null || m.MailState != 0 || now < m.ActiveTime || now > m.DisableTime)
            {
                states.WriteInt(2);
                text += string.Format(" {0} gone", serial);
                continue;
            }
            states.WriteInt(0);
            m.MailState = 1;
            foreach (RNet_SqlMailMessage.Iteminfo item in m.Items)
            {
                if (item.ID <= 0 || item.Nums <= 0)
                    continue;
                _World.AddItem(p, (ushort)item.ID, item.Nums);
                items.WriteInt(item.ID);
                items.WriteInt(item.Nums);
                given++;
            }
            text += string.Format(" {0} claimed", serial);
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte(0);
        reply.WriteUShort(count);
        reply.Write(states.ReadAllData());
        reply.WriteUShort(given);
        reply.Write(items.ReadAllData());
        Send(c, 13, 11, reply, string.Format("result 0,{0}; {1} items, gold {2}", text, given, p.MainInfo.Gold));
    }

    /// <summary>The alliance's helper, the member 014_021 hires (RcvMsg_014_015/_021 treat it apart).</summary>
    const int HelperID = 40;

    /// <summary>
    /// The helper's research points as the hours pass (UI_MailBox: "每小時生產 {0} 研發點數", base.dat
    /// parameter 167's N3 an hour for its N1 hours from the hire), kept as its food for the levy.
    /// </summary>
    void HelperWorks(World.Player p)
    {
        RDBAllianceMember helper = Array.Find(p.MainInfo.Mail.AllianceMember, x => x.MemberID == HelperID);
        if (helper == null)
            return;
        RParm parm = _World.Parm(167);
        int hours = (int)Math.Min(parm.N1, (DateTime.Now - EngineTools.DelphiToCSharpTime(helper.AddTime)).TotalHours);
        helper.DFood += (hours - p.HelperHours) * parm.N3;
        p.HelperHours = hours;
    }

    /// <summary>
    /// A won raid or challenge brings the winner's partners research points ("研發點數取決於盟友在PVP的勝場狀況"):
    /// the food and stone taken go to the winner's record in each partner's alliance, for the levy.
    /// </summary>
    void AllyWon(World.Player me, int food, int stone)
    {
        foreach (RDBAllianceMember x in me.MainInfo.Mail.AllianceMember)
        {
            World.Player partner = x.MemberID > 0 ? _World.FindByID(x.MemberID) : null;
            RDBAllianceMember record = partner == null ? null : Array.Find(partner.MainInfo.Mail.AllianceMember, y => y.MemberID == me.ID);
            if (record == null)
                continue;
            record.DFood += food;
            record.DStone += stone;
        }
    }

    /// <summary>
    /// The alliance (SendMsg_014_001) -> RcvMsg_014_001: warehouse food and stone, member count,
    /// master id and name, int count, then each member (id, food, stone, count, lv, dragon lv, name).
    /// </summary>
    void Rcv_014_001(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (14,1) alliance" + PlayerText(c));
        HelperWorks(c.Player);
        RDBMail mail = c.Player.MainInfo.Mail;
        RDBAllianceMember[] members = Array.FindAll(mail.AllianceMember, x => x.MemberID > 0);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteInt(mail.Alliance.WFood);
        reply.WriteInt(mail.Alliance.WStone);
        reply.WriteByte(mail.Alliance.MemberCount);
        reply.WriteInt(mail.Alliance.MasterID);
        reply.WriteStringByByte(mail.Alliance.MasterName);
        reply.WriteInt(members.Length);
        foreach (RDBAllianceMember x in members)
        {
            reply.WriteInt(x.MemberID);
            reply.WriteInt(x.DFood);
            reply.WriteInt(x.DStone);
            reply.WriteByte(x.MemberCount);
            reply.WriteUShort(x.Lv);
            reply.WriteUShort(x.DragonLv);
            reply.WriteStringByByte(x.MemberName);
        }
        Send(c, 14, 1, reply, string.Format("result 0, {0} members", members.Length));
    }

    /// <summary>
    /// Removing a member (SendMsg_014_005: int member) -> RcvMsg_014_005: the member's id; the
    /// remover leaves the member's list too, as 014_024 kept each as the other's. 1 for a member the
    /// alliance doesn't hold.
    /// </summary>
    void Rcv_014_005(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        Log(c, string.Format("in  (14,5) remove member {0}{1}", id, PlayerText(c)));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (id <= 0 || !c.Player.MainInfo.Mail.DelAllianceMemberByID(id))
        {
            reply.WriteByte(1);
            Send(c, 14, 5, reply, "result 1, no such member");
            return;
        }
        World.Player member = _World.FindByID(id);
        if (member != null)
            member.MainInfo.Mail.DelAllianceMemberByID(c.Player.ID);
        reply.WriteByte(0);
        reply.WriteInt(id);
        Send(c, 14, 5, reply, "result 0, member removed");
    }

    /// <summary>
    /// Leaving the team one joined (SendMsg_014_007) -> RcvMsg_014_007: 0, its master is
    /// forgotten; 1 (the game's "Already Delete") when there is none.
    /// </summary>
    void Rcv_014_007(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (14,7) leave the team" + PlayerText(c));
        RDBAlliance alliance = c.Player.MainInfo.Mail.Alliance;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte((byte)(alliance.MasterID == 0 ? 1 : 0));
        Send(c, 14, 7, reply, alliance.MasterID == 0 ? "result 1, in no team" : "result 0, left master " + alliance.MasterID);
        alliance.MasterID = 0;
    }

    static RDBAllianceMember MemberOf(World.Player p)
    {
        RDBAllianceMember member = new RDBAllianceMember();
        member.MemberID = p.ID;
        member.MemberName = p.Info.GameName;
        member.Lv = p.MainInfo.Lv;
        member.Local_Npc_ICON_ID = p.MainInfo.Local_Npc_ICON_ID;
        member.AddTime = DateTime.Now.CSharpToDelphiTime();
        return member;
    }

    /// <summary>
    /// The invitation code (a player's id) sent (SendMsg_014_024: StringByByte code) ->
    /// RcvMsg_014_024: 0, each is kept as the other's member (the client then fetches its
    /// mailbox); 101 no such player, 106 already a member, 102 either team full (base.dat
    /// parameter 27's N1 members).
    /// </summary>
    void Rcv_014_024(Connection c, ByteArrayBuffer msg)
    {
        string code = msg.ReadStringByByte();
        Log(c, string.Format("in  (14,24) invitation code '{0}'{1}", code, PlayerText(c)));
        int id;
        World.Player p = c.Player, other = int.TryParse(code, out id) ? _World.FindByID(id) : null;
        int max = _World.Parm(27).N1;
        byte result = 0;
        if (other == null || other == p)
            result = 101;
        else if (Array.Exists(p.MainInfo.Mail.AllianceMember, x => x.MemberID == other.ID))
            result = 106;
        else if (p.MainInfo.Mail.Alliance.MemberCount >= max || other.MainInfo.Mail.Alliance.MemberCount >= max)
            result = 102;
        else
        {
            p.MainInfo.Mail.AddAllianceMember(MemberOf(other));
            other.MainInfo.Mail.AddAllianceMember(MemberOf(p));
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        Send(c, 14, 24, reply, string.Format("result {0}, {1} members", result, p.MainInfo.Mail.Alliance.MemberCount));
    }

    /// <summary>
    /// A member's contribution taken (SendMsg_014_015: int member) -> RcvMsg_014_015: the member
    /// (nothing left to take), then the food and stone taken, which go to the alliance's warehouse.
    /// 1 for a member the alliance doesn't hold.
    /// </summary>
    void Rcv_014_015(Connection c, ByteArrayBuffer msg)
    {
        int id = msg.ReadInt();
        Log(c, string.Format("in  (14,15) contribution of member {0}{1}", id, PlayerText(c)));
        HelperWorks(c.Player);
        RDBMail mail = c.Player.MainInfo.Mail;
        RDBAllianceMember member = Array.Find(mail.AllianceMember, x => x.MemberID == id && id > 0);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (member == null)
        {
            reply.WriteByte(1);
            Send(c, 14, 15, reply, "result 1, no such member");
            return;
        }
        int food = member.DFood, stone = member.DStone;
        member.DFood = 0;
        member.DStone = 0;
        mail.Alliance.WFood += food;
        mail.Alliance.WStone += stone;
        reply.WriteByte(0);
        member.Serialize(reply);
        reply.WriteInt(food);
        reply.WriteInt(stone);
        Send(c, 14, 15, reply, string.Format("result 0, food {0} stone {1}, warehouse {2}/{3}", food, stone, mail.Alliance.WFood, mail.Alliance.WStone));
    }

    /// <summary>
    /// The research goal (UI_MailBox.GetGoalPoint): the castle level's food and stone store maxima
    /// (lvdetail.dat) times base.dat parameter 48's N1 / N2, each side apart.
    /// </summary>
    int GoalSide(byte castleLv, bool stone)
    {
        LevelData lv;
        if (castleLv == 0 || !_World.Levels.TryGetValue(castleLv, out lv))
            return 0;
        RParm parm = _World.Parm(48);
        return (stone ? lv.stonemax : lv.foodmax) * parm.N1 / parm.N2;
    }

    /// <summary>
    /// The research list refreshed for base.dat parameter 28's N2 gems (SendMsg_014_016: byte kind)
    /// -> RcvMsg_014_016: RDBResearchID, the gold left. The six slots are drawn from item.dat's
    /// food, ore, gem and item rows (species 1, 2, 3, 9) for the castle's level: food and ore as
    /// much as the goal's side of them, one of the others; none chosen. The first use sets flag
    /// 403 and gives item 701, as the client does. 250 (the game's too-few-gems message) when
    /// the gold is short.
    /// </summary>
    void Rcv_014_016(Connection c, ByteArrayBuffer msg)
    {
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (14,16) refresh the research list, kind {0}{1}", kind, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        int price = _World.Parm(28).N2;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (m.Gold < price)
        {
            reply.WriteByte(250);
            Send(c, 14, 16, reply, string.Format("result 250, gold {0} of {1}", m.Gold, price));
            return;
        }
        m.Gold -= price;
        List<ItemData> goods = new List<ItemData>();
        foreach (ItemData item in _World.Items.Values)
            if (item.Species <= 3 && item.Species >= 1 || item.Species == 9)
                goods.Add(item);
        byte castleLv = CastleLv(m);
        RDBResearchID research = m.ResearchID;
        for (int i = 0; i < research.ID.Length; i++)
        {
            ItemData item = goods[Random.Shared.Next(goods.Count)];
            research.ID[i] = item.ID;
            research.Num[i] = (ushort)(item.Species == 1 || item.Species == 2 ? Math.Min(ushort.MaxValue, GoalSide(castleLv, item.Species == 2)) : 1);
            research.CastleLv[i] = castleLv;
        }
        research.SelectIndex = 0;
        if (!m.FlagS.GetFlag_Infinity(403))
        {
            m.FlagS.SetFlag_Infinity(403, true);
            SetItemCount(ref m, 701, Math.Min(255, ItemCount(m, 701) + 1));
        }
        c.Player.MainInfo = m;
        reply.WriteByte(0);
        research.Serialize(reply);
        reply.WriteInt(m.Gold);
        Send(c, 14, 16, reply, string.Format("result 0, research {0}, gold {1}", string.Join(",", research.ID), m.Gold));
    }

    /// <summary>
    /// The tavern's table: a research chosen (SendMsg_014_017: byte slot 1..6) -> RcvMsg_014_017:
    /// RDBResearchID. A won research's empty slot (ID 0), which the list still offers, is answered
    /// with none chosen; 1 for an unknown slot.
    /// </summary>
    void Rcv_014_017(Connection c, ByteArrayBuffer msg)
    {
        byte slot = msg.ReadByte();
        Log(c, string.Format("in  (14,17) research slot {0}{1}", slot, PlayerText(c)));
        RDBResearchID research = c.Player.MainInfo.ResearchID;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (slot < 1 || slot > research.ID.Length)
        {
            reply.WriteByte(1);
            Send(c, 14, 17, reply, "result 1, no research in that slot");
            return;
        }
        if (research.ID[slot - 1] != 0)
            research.SelectIndex = slot;
        reply.WriteByte(0);
        research.Serialize(reply);
        Send(c, 14, 17, reply, research.SelectIndex == slot ? string.Format("result 0, research {0} chosen", research.ID[slot - 1]) : "result 0, the slot is empty: nothing chosen from it");
    }

    /// <summary>
    /// The transformation: the chosen research tried with the warehouse's food and stone
    /// (SendMsg_014_018, sent at more than 80% of the goal) -> RcvMsg_014_018: RDBResearchID, the
    /// warehouse emptied either way. It succeeds with the chance of the goal's share reached
    /// (always at 100%): 0, the slot's item (item.dat species as the client's GetResearchItem
    /// counts it) is given and the slot's ID left 0, an earlier won slot's count cleared (the
    /// client credits each ID-0 slot's count); else 100 (the game's "research failed"),
    /// none chosen. 1 when nothing is chosen or 80% isn't reached.
    /// </summary>
    void Rcv_014_018(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (14,18) try the research" + PlayerText(c));
        World.Player p = c.Player;
        RNet_MainInfo m = p.MainInfo;
        RDBResearchID research = m.ResearchID;
        int slot = research.SelectIndex - 1;
        int goal = slot < 0 || slot >= research.ID.Length ? 0 : GoalSide(research.CastleLv[slot], false) + GoalSide(research.CastleLv[slot], true);
        int rate = goal == 0 ? 0 : Math.Min(goal, m.Mail.Alliance.WFood + m.Mail.Alliance.WStone) * 100 / goal;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (rate <= 80)
        {
            reply.WriteByte(1);
            Send(c, 14, 18, reply, string.Format("result 1, slot {0}, {1}% of the goal", slot + 1, rate));
            return;
        }
        m.Mail.Alliance.WFood = 0;
        m.Mail.Alliance.WStone = 0;
        research.SelectIndex = 0;
        byte result = (byte)(Random.Shared.Next(100) < rate ? 0 : 100);
        string text = "failed";
        if (result == 0)
        {
            ushort id = research.ID[slot];
            for (int i = 0; i < research.ID.Length; i++)
                if (research.ID[i] == 0)
                    research.Num[i] = 0;
            research.ID[slot] = 0;
            text = string.Format("item {0} x{1} given", id, research.Num[slot]);
            if (_World.Items[id].Species == 8)
                m.TroopS.AddTroopQuant(id > 500 ? id - 500 : id, (byte)Math.Min(255, (int)research.Num[slot]));
            else if (_World.Items[id].Species == 12)
                SetItemCount(ref m, id, Math.Min(255, ItemCount(m, id) + research.Num[slot]));
            else
                _World.AddItem(p, id, research.Num[slot]);
        }
        reply.WriteByte(result);
        research.Serialize(reply);
        Send(c, 14, 18, reply, string.Format("result {0}, {1}% of the goal, {2}; food {3} stone {4} gold {5}", result, rate, text, m.Food, m.Stone, m.Gold));
    }

    /// <summary>
    /// The seal handed back: the chosen research given up (SendMsg_014_019) -> RcvMsg_014_019:
    /// RDBResearchID with none chosen; the warehouse is emptied. 1 when none is chosen.
    /// </summary>
    void Rcv_014_019(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (14,19) give up the research" + PlayerText(c));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (m.ResearchID.SelectIndex == 0)
        {
            reply.WriteByte(1);
            Send(c, 14, 19, reply, "result 1, no research chosen");
            return;
        }
        m.ResearchID.SelectIndex = 0;
        m.Mail.Alliance.WFood = 0;
        m.Mail.Alliance.WStone = 0;
        reply.WriteByte(0);
        m.ResearchID.Serialize(reply);
        Send(c, 14, 19, reply, "result 0, no research chosen");
    }

    /// <summary>
    /// The aura: the research helper hired (SendMsg_014_021) for base.dat parameter 167's N4 gold
    /// (it works N1 hours from its AddTime, N3 points an hour, as the helper cell shows) ->
    /// RcvMsg_014_021: the gold left, the helper (RDBAllianceMember). 1 (the game's too-little-gold
    /// message) when the gold is short or the helper is already there.
    /// </summary>
    void Rcv_014_021(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (14,21) hire the helper" + PlayerText(c));
        World.Player p = c.Player;
        RParm parm = _World.Parm(167);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (p.MainInfo.Gold < parm.N4 || Array.Exists(p.MainInfo.Mail.AllianceMember, x => x.MemberID == HelperID))
        {
            reply.WriteByte(1);
            Send(c, 14, 21, reply, string.Format("result 1, gold {0} of {1} or the helper is there", p.MainInfo.Gold, parm.N4));
            return;
        }
        p.MainInfo.Gold -= parm.N4;
        RDBAllianceMember helper = new RDBAllianceMember();
        helper.MemberID = HelperID;
        helper.AddTime = DateTime.Now.CSharpToDelphiTime();
        p.MainInfo.Mail.AddAllianceMember(helper);
        p.HelperHours = 0;
        reply.WriteByte(0);
        reply.WriteInt(p.MainInfo.Gold);
        helper.Serialize(reply);
        Send(c, 14, 21, reply, string.Format("result 0, gold {0}, helper hired for {1} hours", p.MainInfo.Gold, parm.N1));
    }

    /// <summary>
    /// The research points (assist points) (SendMsg_014_022: byte kind) -> RcvMsg_014_022: kind,
    /// int points. Exchange (0) moves them into the warehouse's food; Reactivate (1) reports them.
    /// </summary>
    void Rcv_014_022(Connection c, ByteArrayBuffer msg)
    {
        NetManage.Kind kind = (NetManage.Kind)msg.ReadByte();
        Log(c, string.Format("in  (14,22) research points {0}{1}", kind, PlayerText(c)));
        World.Player p = c.Player;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteByte((byte)kind);
        if (kind == NetManage.Kind.Exchange)
        {
            p.MainInfo.Mail.Alliance.WFood += p.MainInfo.ARMP;
            p.MainInfo.ARMP = 0;
        }
        reply.WriteInt(p.MainInfo.ARMP);
        Send(c, 14, 22, reply, string.Format("result 0, points {0}, warehouse food {1}", p.MainInfo.ARMP, p.MainInfo.Mail.Alliance.WFood));
    }

    /// <summary>
    /// The alliance's mailbox again (SendMsg_014_023) -> RcvMsg_014_023: RDBMail.
    /// </summary>
    void Rcv_014_023(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (14,23) alliance mail" + PlayerText(c));
        SendMailbox(c, 14, 23);
    }

    /// <summary>
    /// An award of Award.dat claimed from the mailbox (SendMsg_004_006: the award id, after
    /// UI_MailBox.Message_OnOKClick added its items on the screen) -> RcvMsg_004_006: 0 and
    /// RNet_Award (the totals, the award's MarkID flag now set, its items' counts). 1 for an award
    /// the mailbox wouldn't list (no such row, outside its window, its JudgeMarkID flag not set), 2
    /// when its MarkID flag is set already (claimed).
    /// </summary>
    void Rcv_004_006(Connection c, ByteArrayBuffer msg)
    {
        ushort id = msg.ReadUShort();
        Log(c, string.Format("in  (4,6) award {0}{1}", id, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        AwardData row;
        double now = DateTime.Now.ToOADate();
        byte result = 0;
        if (!_World.Awards.TryGetValue(id, out row) || now < row.Start_Time || now > row.End_Time
            || (row.JudgeMarkID != 0 && (row.JudgeMarkID < 10000 ? !m.FlagS.GetFlag_Infinity(row.JudgeMarkID) : _World.Progress(c.Player, row.JudgeMarkID) == 0)))
            result = 1;
        else if (row.MarkID < 10000 ? m.FlagS.GetFlag_Infinity(row.MarkID) : _World.Progress(c.Player, row.MarkID) != 0)
            result = 2;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        if (result != 0)
        {
            Send(c, 4, 6, reply, result == 1 ? "result 1, no such award now" : "result 2, claimed already");
            return;
        }
        if (row.MarkID < 10000)
            m.FlagS.SetFlag_Infinity(row.MarkID, true);
        else
            _World.AddProgress(c.Player, row.MarkID, 1);
        RNet_Award award = new RNet_Award();
        award.Init();
        for (int i = 0; i < row.Items.Length && i < award.Items.Length; i++)
        {
            if (row.Items[i].ItemId == 0)
                continue;
            award.Items[i].ItemId = row.Items[i].ItemId;
            award.Items[i].Number = (ushort)_World.AddItem(c.Player, row.Items[i].ItemId, row.Items[i].Number);
        }
        m = c.Player.MainInfo;
        award.Food = m.Food;
        award.Stone = m.Stone;
        award.Gold = m.Gold;
        award.Lv = m.Lv;
        award.Exp = m.Exp;
        award.ShieldTime = m.ShieldTime.CSharpToDelphiTime();
        award.ReceiveFlag = row.MarkID;
        award.ReceiveFlagStatus = 1;
        award.PVPPoint = m.PointS;
        award.Serialize(reply);
        Send(c, 4, 6, reply, string.Format("result 0, flag {0}, gold {1} food {2} stone {3}", row.MarkID, m.Gold, m.Food, m.Stone));
    }
}
