// Stands in for the game server's mail side: the mailbox (RNet_MainInfo.Mail: battle and raid
// records, text messages, the friend alliance) and the server mails with items, kept in World; the
// 000_004 push when World.SendMail reaches an online player.
using System;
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
    /// The mail index (SendMsg_013_001, no payload) -> RcvMsg_013_001: RDBMail (it opens the mailbox).
    /// </summary>
    void Rcv_013_001(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (13,1) mail index" + PlayerText(c));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        c.Player.MainInfo.Mail.Serialize(reply);
        Send(c, 13, 1, reply, "result 0, " + MailText(c.Player.MainInfo.Mail));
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
    /// claimed or out of time); then ushort count, (item id, count) each of what was given. Food,
    /// stone and gold items (item.dat species 1, 2, 3) are added to the player.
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
                switch (_World.Item(item.ID).Species)
                {
                    case 1: p.MainInfo.Food += item.Nums; break;
                    case 2: p.MainInfo.Stone += item.Nums; break;
                    case 3: p.MainInfo.Gold += item.Nums; break;
                }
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
}
