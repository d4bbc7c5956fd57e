// Stands in for the game server's protocol side: frames as SockectClient writes them (7-byte head,
// zlib above 1000 bytes), and for every main but 0, 1 and 255 the MoblicClient wrapping (request
// [token][serial][AES payload], reply [serial + 1][AES payload]). It answers the login chain, the
// main city's first requests and the tutorial's opening (flags, step marks, the player's name) from
// the world, and each group of jobs in its own part (GameServer.City.cs, .Army.cs, .Battle.cs ...);
// any other message is printed as having no reply.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AES;
using LanmeLor.Memory;
using LanmeLor.SocketTool;

public partial class GameServer
{
    /// <summary>
    /// MobileNetBase's _HeadCode and _PackCompressSize, and the AES password of MoblicClient.
    /// </summary>
    const ushort HeadCode = 0x71B8;
    const int PackCompressSize = 1000;
    const string AesKey = "00000000";

    class Connection
    {
        public NetworkStream Stream;
        public string Name;
        public World.Player Player;
        /// <summary>
        /// The serial of the request being answered (mains that are wrapped).
        /// </summary>
        public int Serial;
    }

    World _World;
    int _Port;
    string _Version = GlobalFunction.GetClientVer();

    public GameServer(World world, int port)
    {
        _World = world;
        _Port = port;
    }

    public void Start()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, _Port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        StartPayment();
        StartEvents();
    }

    static bool NeedPreProc(byte mainno)
    {
        return mainno != 0 && mainno != 1 && mainno != 255;
    }

    static void Log(Connection c, string text)
    {
        Console.WriteLine("[game] {0} {1}", c.Name, text);
    }

    void Serve(TcpClient client)
    {
        Connection c = new Connection();
        c.Name = client.Client.RemoteEndPoint.ToString();
        c.Stream = client.GetStream();
        Register(c);
        Log(c, "connected");
        using (client)
        {
            try
            {
                PACKAGEHEAD ph;
                byte[] data;
                while ((data = SockectClient.ReadFrame(c.Stream, HeadCode, out ph)) != null)
                {
                    ByteArrayBuffer msg = new ByteArrayBuffer();
                    msg.Write(data);

                    lock (_World)
                    {
                        Receive(c, ph.MainNo, ph.SubNo, msg);
                    }
                }
            }
            catch (Exception e)
            {
                Log(c, "error " + e.Message);
            }
        }
        lock (_World) _Connections.Remove(c);
        Log(c, "closed");
    }

    void Receive(Connection c, byte mainno, byte subno, ByteArrayBuffer msg)
    {
        if (NeedPreProc(mainno))
        {
            string token = msg.ReadStringByByte();
            c.Serial = msg.ReadInt();
            msg.DecodeByAes128(AesKey);
            World.Player p = _World.FindByToken(token);
            if (p == null)
            {
                Log(c, string.Format("in  ({0},{1}) token '{2}' belongs to no player: no reply", mainno, subno, token));
                return;
            }
            c.Player = p;
        }

        switch (mainno << 8 | subno)
        {
            case 1 << 8 | 1: Rcv_001_001(c, msg); break;
            case 1 << 8 | 2: Rcv_001_002(c, msg); break;
            case 1 << 8 | 31: Rcv_001_031(c, msg); break;
            case 1 << 8 | 81: Rcv_001_081(c, msg); break;
            case 2 << 8 | 1: Rcv_002_001(c, msg); break;
            case 2 << 8 | 2: Rcv_002_002(c, msg); break;
            case 3 << 8 | 1: Rcv_003_001(c, msg); break;
            case 3 << 8 | 24: Rcv_003_024(c, msg); break;
            case 3 << 8 | 3: Rcv_003_003(c, msg); break;
            case 3 << 8 | 2: Rcv_003_002(c, msg); break;
            case 3 << 8 | 4: Rcv_003_004(c, msg); break;
            case 3 << 8 | 6: Rcv_003_006(c, msg); break;
            case 3 << 8 | 8: Rcv_003_008(c, msg); break;
            case 3 << 8 | 9: Rcv_003_009(c, msg); break;
            case 3 << 8 | 11: Rcv_003_011(c, msg); break;
            case 3 << 8 | 7: Rcv_003_007(c, msg); break;
            case 3 << 8 | 14: Rcv_003_014(c, msg); break;
            case 3 << 8 | 15: Rcv_003_015(c, msg); break;
            case 3 << 8 | 18: Rcv_003_018(c, msg); break;
            case 3 << 8 | 19: Rcv_003_019(c, msg); break;
            case 3 << 8 | 20: Rcv_003_020(c, msg); break;
            case 3 << 8 | 21: Rcv_003_021(c, msg); break;
            case 3 << 8 | 12: Rcv_003_012(c, msg); break;
            case 3 << 8 | 13: Rcv_003_013(c, msg); break;
            case 4 << 8 | 4: Rcv_004_004(c, msg); break;
            case 4 << 8 | 5: Rcv_004_005(c, msg); break;
            case 4 << 8 | 6: Rcv_004_006(c, msg); break;
            case 4 << 8 | 7: Rcv_004_007(c, msg); break;
            case 4 << 8 | 8: Rcv_004_008(c, msg); break;
            case 3 << 8 | 28: Rcv_003_028(c, msg); break;
            case 7 << 8 | 1: Rcv_007_001(c, msg); break;
            case 7 << 8 | 2: Rcv_007_002(c, msg); break;
            case 7 << 8 | 3: Rcv_007_003(c, msg); break;
            case 7 << 8 | 4: Rcv_007_004(c, msg); break;
            case 7 << 8 | 5: Rcv_007_005(c, msg); break;
            case 7 << 8 | 6: Rcv_007_006(c, msg); break;
            case 7 << 8 | 7: Rcv_007_007(c, msg); break;
            case 7 << 8 | 8: Rcv_007_008(c, msg); break;
            case 7 << 8 | 9: Rcv_007_009(c, msg); break;
            case 7 << 8 | 10: Rcv_007_010(c, msg); break;
            case 5 << 8 | 1: Rcv_005_001(c, msg); break;
            case 5 << 8 | 2: Rcv_005_002(c, msg); break;
            case 5 << 8 | 3: Rcv_005_003(c, msg); break;
            case 5 << 8 | 4: Rcv_005_004(c, msg); break;
            case 5 << 8 | 5: Rcv_005_005(c, msg); break;
            case 5 << 8 | 6: Rcv_005_006(c, msg); break;
            case 5 << 8 | 7: Rcv_005_007(c, msg); break;
            case 5 << 8 | 8: Rcv_005_008(c, msg); break;
            case 5 << 8 | 9: Rcv_005_009(c, msg); break;
            case 5 << 8 | 10: Rcv_005_010(c, msg); break;
            case 5 << 8 | 11: Rcv_005_011(c, msg); break;
            case 5 << 8 | 12: Rcv_005_012(c, msg); break;
            case 5 << 8 | 13: Rcv_005_013(c, msg); break;
            case 8 << 8 | 1: Rcv_008_001(c, msg); break;
            case 8 << 8 | 2: Rcv_008_002(c, msg); break;
            case 9 << 8 | 3: Rcv_009_003(c, msg); break;
            case 9 << 8 | 4: Rcv_009_004(c, msg); break;
            case 10 << 8 | 1: Rcv_010_001(c, msg); break;
            case 10 << 8 | 3: Rcv_010_003(c, msg); break;
            case 10 << 8 | 4: Rcv_010_004(c, msg); break;
            case 11 << 8 | 1: Rcv_011_001(c, msg); break;
            case 11 << 8 | 2: Rcv_011_002(c, msg); break;
            case 3 << 8 | 25: Rcv_003_025(c, msg); break;
            case 3 << 8 | 26: Rcv_003_026(c, msg); break;
            case 3 << 8 | 27: Rcv_003_027(c, msg); break;
            case 17 << 8 | 1: Rcv_017_001(c, msg); break;
            case 17 << 8 | 2: Rcv_017_002(c, msg); break;
            case 17 << 8 | 3: Rcv_017_003(c, msg); break;
            case 17 << 8 | 4: Rcv_017_004(c, msg); break;
            case 17 << 8 | 5: Rcv_017_005(c, msg); break;
            case 17 << 8 | 6: Rcv_017_006(c, msg); break;
            case 17 << 8 | 7: Rcv_017_007(c, msg); break;
            case 17 << 8 | 8: Rcv_017_008(c, msg); break;
            case 17 << 8 | 9: Rcv_017_009(c, msg); break;
            case 17 << 8 | 10: Rcv_017_010(c, msg); break;
            case 17 << 8 | 11: Rcv_017_011(c, msg); break;
            case 17 << 8 | 12: Rcv_017_012(c, msg); break;
            case 17 << 8 | 13: Rcv_017_013(c, msg); break;
            case 17 << 8 | 14: Rcv_017_014(c, msg); break;
            case 17 << 8 | 15: Rcv_017_015(c, msg); break;
            case 17 << 8 | 16: Rcv_017_016(c, msg); break;
            case 17 << 8 | 17: Rcv_017_017(c, msg); break;
            case 17 << 8 | 18: Rcv_017_018(c, msg); break;
            case 17 << 8 | 19: Rcv_017_019(c, msg); break;
            case 17 << 8 | 30: Rcv_017_030(c, msg); break;
            case 17 << 8 | 31: Rcv_017_031(c, msg); break;
            case 17 << 8 | 32: Rcv_017_032(c, msg); break;
            case 17 << 8 | 33: Rcv_017_033(c, msg); break;
            case 17 << 8 | 34: Rcv_017_034(c, msg); break;
            case 1 << 8 | 255: Rcv_001_255(c, msg); break;
            case 17 << 8 | 35: Rcv_017_035(c, msg); break;
            case 3 << 8 | 29: Rcv_003_029(c, msg); break;
            case 3 << 8 | 30: Rcv_003_030(c, msg); break;
            case 19 << 8 | 1: Rcv_019_001(c, msg); break;
            case 19 << 8 | 2: Rcv_019_002(c, msg); break;
            case 19 << 8 | 3: Rcv_019_003(c, msg); break;
            case 19 << 8 | 4: Rcv_019_004(c, msg); break;
            case 22 << 8 | 1: Rcv_022_001(c, msg); break;
            case 22 << 8 | 2: Rcv_022_002(c, msg); break;
            case 22 << 8 | 3: Rcv_022_003(c, msg); break;
            case 22 << 8 | 4: Rcv_022_004(c, msg); break;
            case 22 << 8 | 5: Rcv_022_005(c, msg); break;
            case 30 << 8 | 1: Rcv_030_001(c, msg); break;
            case 30 << 8 | 2: Rcv_030_002(c, msg); break;
            case 30 << 8 | 3: Rcv_030_003(c, msg); break;
            case 30 << 8 | 4: Rcv_030_004(c, msg); break;
            case 30 << 8 | 5: Rcv_030_005(c, msg); break;
            case 45 << 8 | 1: Rcv_045_001(c, msg); break;
            case 13 << 8 | 1: Rcv_013_001(c, msg); break;
            case 13 << 8 | 2: Rcv_013_002(c, msg); break;
            case 13 << 8 | 3: Rcv_013_003(c, msg); break;
            case 13 << 8 | 4: Rcv_013_004(c, msg); break;
            case 13 << 8 | 10: Rcv_013_010(c, msg); break;
            case 13 << 8 | 11: Rcv_013_011(c, msg); break;
            case 14 << 8 | 1: Rcv_014_001(c, msg); break;
            case 14 << 8 | 5: Rcv_014_005(c, msg); break;
            case 14 << 8 | 7: Rcv_014_007(c, msg); break;
            case 14 << 8 | 15: Rcv_014_015(c, msg); break;
            case 14 << 8 | 16: Rcv_014_016(c, msg); break;
            case 14 << 8 | 17: Rcv_014_017(c, msg); break;
            case 14 << 8 | 18: Rcv_014_018(c, msg); break;
            case 14 << 8 | 19: Rcv_014_019(c, msg); break;
            case 14 << 8 | 21: Rcv_014_021(c, msg); break;
            case 14 << 8 | 22: Rcv_014_022(c, msg); break;
            case 14 << 8 | 23: Rcv_014_023(c, msg); break;
            case 14 << 8 | 24: Rcv_014_024(c, msg); break;
            // Social (GameServer.Social.cs)
            case 1 << 8 | 32: Rcv_001_032(c, msg); break;
            case 1 << 8 | 83: Rcv_001_083(c, msg); break;
            case 10 << 8 | 5: Rcv_010_005(c, msg); break;
            case 12 << 8 | 2: Rcv_012_002(c, msg); break;
            case 15 << 8 | 1: Rcv_015_001(c, msg); break;
            case 15 << 8 | 2: Rcv_015_002(c, msg); break;
            case 15 << 8 | 3: Rcv_015_003(c, msg); break;
            case 15 << 8 | 4: Rcv_015_004(c, msg); break;
            case 21 << 8 | 1: Rcv_021_001(c, msg); break;
            case 16 << 8 | 2: Rcv_016_002(c, msg); break;
            case 16 << 8 | 3: Rcv_016_003(c, msg); break;
            case 16 << 8 | 4: Rcv_016_004(c, msg); break;
            case 18 << 8 | 1: Rcv_018_001(c, msg); break;
            case 18 << 8 | 2: Rcv_018_002(c, msg); break;
            case 18 << 8 | 10: Rcv_018_010(c, msg); break;
            case 21 << 8 | 2: Rcv_021_002(c, msg); break;
            case 35 << 8 | 1: Rcv_035_001(c, msg); break;
            case 35 << 8 | 2: Rcv_035_002(c, msg); break;
            // Store, payment, daily gift (GameServer.Store.cs)
            case 1 << 8 | 40: Rcv_001_040(c, msg); break;
            case 1 << 8 | 80: Rcv_001_080(c, msg); break;
            case 4 << 8 | 3: Rcv_004_003(c, msg); break;
            case 4 << 8 | 9: Rcv_004_009(c, msg); break;
            case 4 << 8 | 10: Rcv_004_010(c, msg); break;
            case 4 << 8 | 20: Rcv_004_020(c, msg); break;
            case 12 << 8 | 1: Rcv_012_001(c, msg); break;
            case 16 << 8 | 1: Rcv_016_001(c, msg); break;
            case 20 << 8 | 1: Rcv_020_001(c, msg); break;
            case 20 << 8 | 2: Rcv_020_002(c, msg); break;
            case 20 << 8 | 3: Rcv_020_003(c, msg); break;
            // Tutorial (GameServer.Tutorial.cs)
            case 3 << 8 | 22: Rcv_003_022(c, msg); break;
            case 9 << 8 | 1: Rcv_009_001(c, msg); break;
            case 9 << 8 | 2: Rcv_009_002(c, msg); break;
            case 9 << 8 | 5: Rcv_009_005(c, msg); break;
            case 14 << 8 | 2: Rcv_014_002(c, msg); break;
            case 14 << 8 | 14: Rcv_014_014(c, msg); break;
            default:
                Log(c, string.Format("in  ({0},{1}) {2} bytes{3}: no reply written for this message", mainno, subno, msg.Available, PlayerText(c)));
                break;
        }
    }

    static string PlayerText(Connection c)
    {
        return c.Player == null ? string.Empty : ", player " + c.Player.ID;
    }

    void Send(Connection c, byte mainno, byte subno, ByteArrayBuffer msg, string text)
    {
        byte[] data = msg.ReadAllData();
        if (NeedPreProc(mainno))
        {
            ByteArrayBuffer buf = new ByteArrayBuffer();
            c.Player.Serial = c.Serial + 1;
            buf.WriteInt(c.Player.Serial);
            buf.WriteByteS(TntCryptoUtils.AES128_Encrypt(data, AesKey));
            data = buf.ReadAllData();
        }

        byte[] bytes = SockectClient.Pack(HeadCode, PackCompressSize, mainno, subno, data);
        c.Stream.Write(bytes, 0, bytes.Length);
        Log(c, string.Format("out ({0},{1}) {2} bytes: {3}", mainno, subno, bytes.Length, text));
    }

    /// <summary>
    /// Account login (SendMsg_001_001) -> RcvMsg_001_001.
    /// </summary>
    void Rcv_001_001(Connection c, ByteArrayBuffer msg)
    {
        RNet_AccountLogin req = new RNet_AccountLogin();
        req.Deserialize(msg);
        RNet_CheckFileS files = new RNet_CheckFileS();
        files.Deserialize(msg);
        msg.ReadByte();
        Log(c, string.Format("in  (1,1) login kind {0} account '{1}' version {2}, {3} table md5s", req.Kind, req.Account, req.Version, files.FileCount));

        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(req.Kind);
        if (req.Version != _Version)
        {
            // NetFailResult_001_001 code 14: the version the server wants follows.
            reply.WriteByte(14);
            reply.WriteStringByByte(_Version);
            Send(c, 1, 1, reply, "result 14, the server wants version " + _Version);
            return;
        }

        World.Player p = _World.Login(req);
        p.Token = Guid.NewGuid().ToString("N");
        p.Serial = Random.Shared.Next(1, 1000000);
        c.Player = p;
        SetPush(c, p);

        reply.WriteByte(0);
        reply.WriteInt(p.ID);
        reply.WriteStringByByte(p.Account);
        reply.WriteStringByByte(p.Token);
        reply.WriteInt(p.Serial);
        reply.WriteDateTime(DateTime.Now);
        _World.SwitchInfo.Serialize(reply);
        for (int i = 1; i < 26; i++)
            _World.Event_Info[i].Serialize(reply);
        _World.Announcement_Info.Serialize(reply);
        _World.Rolling_Announcement_Info.Serialize(reply);
        reply.WriteInt(999999);
        Send(c, 1, 1, reply, string.Format("result 0, player {0} account '{1}' serial {2}", p.ID, p.Account, p.Serial));
    }

    /// <summary>
    /// Re-authentication by player id and token (SendMsg_001_002) -> RcvMsg_001_002: a new token.
    /// </summary>
    void Rcv_001_002(Connection c, ByteArrayBuffer msg)
    {
        string account = msg.ReadStringByByte();
        int playerid = msg.ReadInt();
        string token = msg.ReadStringByByte();
        Log(c, string.Format("in  (1,2) re-auth account '{0}' player {1}", account, playerid));

        ByteArrayBuffer reply = new ByteArrayBuffer();
        World.Player p = _World.FindByID(playerid);
        if (p == null || p.Token != token)
        {
            reply.WriteByte(1);
            Send(c, 1, 2, reply, "result 1, no such player or token");
            return;
        }
        p.Token = Guid.NewGuid().ToString("N");
        c.Player = p;
        SetPush(c, p);
        reply.WriteByte(0);
        reply.WriteInt(p.ID);
        reply.WriteStringByByte(p.Token);
        reply.WriteDateTime(DateTime.Now);
        Send(c, 1, 2, reply, "result 0, new token for player " + p.ID);
    }

    /// <summary>
    /// Account data (SendMsg_002_001) -> RcvMsg_002_001: RNet_Account, server ids and names.
    /// </summary>
    void Rcv_002_001(Connection c, ByteArrayBuffer msg)
    {
        msg.ReadStringByByte();
        Log(c, "in  (2,1) account data" + PlayerText(c));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        c.Player.Info.Serialize(reply);
        reply.WriteUShort(1);
        reply.WriteUShort(1);
        reply.WriteStringByByte("GameServer");
        reply.WriteStringByByte("World");
        Send(c, 2, 1, reply, string.Format("result 0, name '{0}'", c.Player.Info.GameName));
    }

    /// <summary>
    /// Main city data (SendMsg_002_002) -> RcvMsg_002_002: RNet_MainInfo (with the guild's passive
    /// skills and the troops sent as they stand); then the raids whose loss
    /// message leads to the paid gift are no longer new (EndPaidGiftLosses).
    /// </summary>
    void Rcv_002_002(Connection c, ByteArrayBuffer msg)
    {
        msg.ReadStringByByte();
        byte page = msg.ReadByte();
        Log(c, string.Format("in  (2,2) main info page {0}{1}", page, PlayerText(c)));
        ExploreToday(c.Player);
        RNet_MainInfo m = c.Player.MainInfo;
        m.CombatGuildPassive = CombatGuildPassive(c.Player);
        m.TroopS.Max_TroopAttack = _World.TroopAttackMax(m);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        m.Serialize(reply);
        Send(c, 2, 2, reply, string.Format("result 0, lv {0} food {1} stone {2} gold {3} buildings {4}", m.Lv, m.Food, m.Stone, m.Gold, m.Map.BuildSCount));
        EndPaidGiftLosses(c.Player);
    }

    /// <summary>
    /// The player's name (SendMsg_004_004) -> RcvMsg_004_004: 101 when another player has it,
    /// else the world keeps it.
    /// </summary>
    void Rcv_004_004(Connection c, ByteArrayBuffer msg)
    {
        string name = msg.ReadStringByByte();
        Log(c, string.Format("in  (4,4) name '{0}'{1}", name, PlayerText(c)));
        World.Player other = _World.FindByName(name);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        if (other != null && other != c.Player)
        {
            reply.WriteByte(101);
            Send(c, 4, 4, reply, string.Format("result 101, player {0} has the name", other.ID));
            return;
        }
        c.Player.Info.GameName = name;
        reply.WriteByte(0);
        Send(c, 4, 4, reply, string.Format("result 0, name '{0}'", name));
    }

    /// <summary>
    /// The player's flags (SendMsg_004_008) -> RcvMsg_004_008: RDBFlagS, then RDB_Event_T_FlagS.
    /// </summary>
    void Rcv_004_008(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (4,8) flags" + PlayerText(c));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        m.FlagS.Serialize(reply);
        m.Event_T_FlagS.Serialize(reply);
        Send(c, 4, 8, reply, "result 0, flags and event flags");
    }

    /// <summary>
    /// The tutorial steps passed (SendMsg_009_003: a count, then each mark id and 1 or 0) ->
    /// RcvMsg_009_003: each is set in or cleared from the player's RDBBeginer.
    /// </summary>
    void Rcv_009_003(Connection c, ByteArrayBuffer msg)
    {
        RDBBeginer beginer = c.Player.MainInfo.Beginer;
        byte count = msg.ReadByte();
        string marks = string.Empty;
        for (int i = 0; i < count; i++)
        {
            ushort id = msg.ReadUShort();
            bool pass = msg.ReadByte() != 0;
            if (pass)
                beginer.SetPass(id);
            else if (id > 0 && id <= 50)
                beginer.MarkS[id / 8] = EngineTools.SetBitsBoolean(beginer.MarkS[id / 8], (byte)(id % 8), false);
            marks += string.Format(" {0}={1}", id, pass ? 1 : 0);
        }
        Log(c, string.Format("in  (9,3) tutorial marks{0}{1}", marks, PlayerText(c)));
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        Send(c, 9, 3, reply, "result 0");
    }

    /// <summary>
    /// A tutorial flag kept for good (SendMsg_009_004) -> RcvMsg_009_004: 2 past the flags' last
    /// id (1600), 3 when it is set already, else it is set; flag 149 (the tutorial's mission 3 won)
    /// passes the tutorial missions with their rewards (PassTutorialMissions).
    /// </summary>
    void Rcv_009_004(Connection c, ByteArrayBuffer msg)
    {
        ushort flag = msg.ReadUShort();
        Log(c, string.Format("in  (9,4) infinity flag {0}{1}", flag, PlayerText(c)));
        RDBFlagS flags = c.Player.MainInfo.FlagS;
        byte result = 0;
        if (flag > 1600)
            result = 2;
        else if (flags.GetFlag_Infinity(flag))
            result = 3;
        else
            flags.SetFlag_Infinity(flag, true);
        if (flag == 149 && result == 0)
            PassTutorialMissions(c.Player, 4);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(result);
        Send(c, 9, 4, reply, string.Format("result {0}, flag {1}", result, flag));
    }
}
