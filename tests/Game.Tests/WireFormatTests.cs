using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AES;
using Ionic.Zlib;
using LanmeLor.Memory;
using LanmeLor.SocketTool;
using Xunit;

/// <summary>
/// The wire format of DESIGN.md: ByteArrayBuffer fields and SockectClient frames.
/// </summary>
public class WireFormatTests
{
    /// <summary>
    /// Written as the first two bytes of every frame, both by the client under test and by
    /// RawServer.Write.
    /// </summary>
    const ushort Version = 0x71B8;
    /// <summary>
    /// Compression threshold given to the client: the tests show that a 1001-byte payload is
    /// compressed and a 1000-byte payload is not.
    /// </summary>
    const ushort PackCompressSize = 1000;

    static byte[] Hex(string hex)
    {
        // Spaces are removed so the expected bytes can be grouped by field.
        return Convert.FromHexString(hex.Replace(" ", string.Empty));
    }

    [Fact]
    public void EachKindOfFieldHasItsLayoutAndReadsBack()
    {
        ByteArrayBuffer buf = new ByteArrayBuffer();
        buf.WriteByte(0xAB);
        buf.WriteBool(true);
        buf.WriteUShort(0x1234);
        buf.WriteInt(-2);
        buf.WriteUInt(0xDEADBEEF);
        buf.WriteLong(0x0102030405060708);
        buf.WriteDouble(1.5);
        buf.WriteStringByByte("Ab");
        buf.WriteStringByUShort("é");
        buf.WriteString("xy");
        buf.WriteCharS(new char[] { 'Q', '\0' });
        buf.WriteByteS(new byte[] { 9, 8 });
        buf.WriteByteSArray2(new byte[,] { { 1, 2, 3 }, { 4, 5, 6 } });

        // Integers and doubles are little-endian and a bool is one byte. "Ab" becomes a one-byte
        // count 02 followed by UTF-16 chars 4100 6200. WriteStringByUShort uses a two-byte count
        // (0100 E900). WriteString, WriteCharS and WriteByteS write no length, and the 2x3 array
        // is written row by row with no dimensions.
        Assert.Equal(Hex(
            "AB 01 3412 FEFFFFFF EFBEADDE 0807060504030201 000000000000F83F" +
            "02 4100 6200  0100 E900  7800 7900  5100 0000  0908  010203040506"), buf.CopyBuff());

        Assert.Equal(0xAB, buf.ReadByte());
        Assert.True(buf.ReadBool());
        Assert.Equal(0x1234, buf.ReadUShort());
        Assert.Equal(-2, buf.ReadInt());
        Assert.Equal(0xDEADBEEF, buf.ReadUInt());
        Assert.Equal(0x0102030405060708, buf.ReadLong());
        Assert.Equal(1.5, buf.ReadDouble());
        Assert.Equal("Ab", buf.ReadStringByByte());
        Assert.Equal("é", buf.ReadStringByUShort());
        // The count has to be given here because WriteString wrote no length.
        Assert.Equal("xy", buf.ReadString(2));
        Assert.Equal(new char[] { 'Q', '\0' }, buf.ReadCharS(2));
        Assert.Equal(new byte[] { 9 }, buf.ReadByteS(1));
        // The uint overload reads the same way as the int overload above.
        Assert.Equal(new byte[] { 8 }, buf.ReadByteS(1u));
        // The reader must supply the 2x3 dimensions, since none were written.
        Assert.Equal(new byte[,] { { 1, 2, 3 }, { 4, 5, 6 } }, buf.ReadByteSArray2(2, 3));
        Assert.Equal(0, buf.Available);
        // Reading past the end throws instead of returning a default value.
        Assert.Throws<EndOfStreamException>(() => buf.ReadByte());

        // ReadAllData takes the unread rest, CopyBuff copies everything, Clear empties.
        buf.Clear();
        buf.Write(new byte[] { 1, 2, 3 });
        buf.ReadByte();
        Assert.Equal(2, buf.Available);
        // CopyBuff still includes the byte already read, while ReadAllData returns only what
        // follows the read position.
        Assert.Equal(new byte[] { 1, 2, 3 }, buf.CopyBuff());
        Assert.Equal(new byte[] { 2, 3 }, buf.ReadAllData());
        Assert.Equal(0, buf.Available);
    }

    [Fact]
    public void DateTimeTravelsAsDelphiTDateTime()
    {
        DateTime noon = new DateTime(2000, 1, 1, 12, 0, 0);
        // 2000-01-01 is 36526 days after 1899-12-30, and noon adds 0.5 of a day.
        Assert.Equal(36526.5, noon.CSharpToDelphiTime());
        Assert.Equal(new DateTime(1899, 12, 30), EngineTools.DelphiToCSharpTime(0));

        ByteArrayBuffer buf = new ByteArrayBuffer();
        buf.WriteDateTime(noon);
        // On the wire the date is just this double's eight bytes.
        Assert.Equal(BitConverter.GetBytes(36526.5), buf.CopyBuff());
        Assert.Equal(noon, buf.ReadDateTime());
    }

    [Fact]
    public void NestedStructRoundTrips()
    {
        RDBSkillS skills = new RDBSkillS();
        int last = skills.SkillAy.Length - 1;
        skills.DefDragonCoinID = 7;
        skills.SkillAy[0].Lv = 3;
        skills.SkillAy[0].Exp = 0x0102;
        skills.SkillAy[last].Lv = 9;
        skills.SkillAy[last].Exp = 500;

        ByteArrayBuffer buf = new ByteArrayBuffer();
        skills.Serialize(buf);
        // One byte for DefDragonCoinID, a two-byte count, and three bytes for each entry (Lv byte,
        // Exp ushort).
        Assert.Equal(1 + 2 + 3 * skills.SkillAy.Length, buf.Available);
        // The count is SkillAy.Length written little-endian, so its high byte is 0. Entry 0 then
        // gives Lv 3 and Exp 0x0102 as 03 02 01.
        Assert.Equal(new byte[] { 7, (byte)skills.SkillAy.Length, 0, 3, 2, 1 }, buf.CopyBuff()[..6]);

        RDBSkillS back = new RDBSkillS();
        back.Deserialize(buf);
        Assert.Equal(0, buf.Available);
        Assert.Equal(7, back.DefDragonCoinID);
        Assert.Equal(((byte)3, (ushort)0x0102), (back.SkillAy[0].Lv, back.SkillAy[0].Exp));
        Assert.Equal(((byte)9, (ushort)500), (back.SkillAy[last].Lv, back.SkillAy[last].Exp));
    }

    [Fact]
    public void DecodeByAes128DecryptsTheUnreadRestInPlace()
    {
        ByteArrayBuffer plain = new ByteArrayBuffer();
        plain.WriteInt(42);
        plain.WriteStringByByte("ok");

        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteInt(8);
        // The reply is a plain int followed by ciphertext, so only the part after the int needs
        // decrypting.
        reply.WriteByteS(TntCryptoUtils.AES128_Encrypt(plain.CopyBuff(), "00000000"));

        Assert.Equal(8, reply.ReadInt());
        // Called after the int has been read. Later reads continue from the same position over the
        // decrypted bytes.
        reply.DecodeByAes128("00000000");
        Assert.Equal(42, reply.ReadInt());
        Assert.Equal("ok", reply.ReadStringByByte());
        Assert.Equal(0, reply.Available);
    }

    #region loopback
    /// <summary>
    /// One accepted connection on 127.0.0.1 that reads and writes frames byte by byte as
    /// DESIGN.md gives them, without the client's code.
    /// </summary>
    class RawServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port, which Port reports to the client.
        /// </summary>
        TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
        TcpClient _Accepted;

        public RawServer()
        {
            _Listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; }
        }

        NetworkStream Stream
        {
            get
            {
                // The accept happens on first use, because the client connects only after the
                // server is built. It blocks until that connection arrives.
                if (_Accepted == null)
                {
                    _Accepted = _Listener.AcceptTcpClient();
                    // A read that gets no data fails the test after five seconds instead of
                    // hanging it.
                    _Accepted.ReceiveTimeout = 5000;
                }
                return _Accepted.GetStream();
            }
        }

        /// <summary>
        /// The 7-byte header is version, total length, main and sub numbers, and a compress flag of
        /// 1. The total length includes the header, so the payload is dataLen - 7 bytes.
        /// </summary>
        public (ushort version, ushort dataLen, byte main, byte sub, bool compress, byte[] payload) Read()
        {
            BinaryReader r = new BinaryReader(Stream);
            ushort version = r.ReadUInt16();
            ushort dataLen = r.ReadUInt16();
            byte main = r.ReadByte();
            byte sub = r.ReadByte();
            bool compress = r.ReadByte() == 1;
            return (version, dataLen, main, sub, compress, r.ReadBytes(dataLen - 7));
        }

        public void Write(byte main, byte sub, byte[] data, bool compress)
        {
            byte[] payload = data;
            if (compress)
            {
                // A compressed payload is the uncompressed length as an int32, followed by the
                // zlib data.
                byte[] z = ZlibStream.CompressBuffer(data);
                payload = new byte[4 + z.Length];
                BitConverter.GetBytes(data.Length).CopyTo(payload, 0);
                z.CopyTo(payload, 4);
            }
            BinaryWriter w = new BinaryWriter(Stream);
            w.Write(Version);
            // 7 for the header plus the payload length, the same rule Read uses.
            w.Write((ushort)(7 + payload.Length));
            w.Write(main);
            w.Write(sub);
            w.Write((byte)(compress ? 1 : 0));
            w.Write(payload);
            w.Flush();
        }

        public void Dispose()
        {
            if (_Accepted != null)
            {
                _Accepted.Close();
            }
            _Listener.Stop();
        }
    }

    /// <summary>
    /// The client raises its events only from Update, so this loop calls it until the condition
    /// holds or five seconds pass. The final assert fails the test on timeout.
    /// </summary>
    static void Pump(SockectClient client, Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!done() && DateTime.Now < end)
        {
            client.Update();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    static SockectClient Connected(RawServer server, List<string> events)
    {
        SockectClient client = new SockectClient(Version, PackCompressSize, null);
        client.OnConnect += (s, e) => events.Add("connect");
        client.OnProtocolAnalyzer += (s, e) =>
        {
            ProtocolAnalyzerEventArgs args = (ProtocolAnalyzerEventArgs)e;
            events.Add(string.Format("analyzer {0}_{1}", args.mainno, args.subno));
        };
        // Connect alone is not enough; IsConnected is only waited for by pumping Update.
        client.Connect("127.0.0.1", server.Port);
        Pump(client, () => client.IsConnected);
        return client;
    }
    #endregion

    [Fact]
    public void OneFrameIsSentAndReceivedOverLoopback()
    {
        using (RawServer server = new RawServer())
        {
            List<string> events = new List<string>();
            SockectClient client = Connected(server, events);
            // The handler for main 3, sub 4 gets the payload as a buffer it can read from.
            client.AddEvent(3, 4, msg => events.Add("handler " + msg.ReadStringByByte()));

            ByteArrayBuffer msg = new ByteArrayBuffer();
            msg.WriteInt(5);
            client.SendMsg(2, 7, msg);
            var frame = server.Read();
            // dataLen 11 is the 7-byte header plus the 4-byte int, and the compress flag is off.
            Assert.Equal((Version, (ushort)11, (byte)2, (byte)7, false), (frame.version, frame.dataLen, frame.main, frame.sub, frame.compress));
            Assert.Equal(BitConverter.GetBytes(5), frame.payload);

            ByteArrayBuffer reply = new ByteArrayBuffer();
            reply.WriteStringByByte("hi");
            server.Write(3, 4, reply.CopyBuff(), false);
            // Three events are expected: the connect from Connected, then the analyzer and the
            // handler for the frame.
            Pump(client, () => events.Count == 3);

            // The analyzer event is raised before the registered handler.
            Assert.Equal(new[] { "connect", "analyzer 3_4", "handler hi" }, events);
            client.Close();
        }
    }

    [Fact]
    public void PayloadsAboveTheThresholdAreCompressedBothWays()
    {
        using (RawServer server = new RawServer())
        {
            List<string> events = new List<string>();
            SockectClient client = Connected(server, events);
            // One byte over the threshold, so compression is triggered.
            byte[] big = Encoding.ASCII.GetBytes(new string('z', PackCompressSize + 1));
            byte[] received = null;
            client.AddEvent(5, 6, msg => received = msg.ReadAllData());

            ByteArrayBuffer msg = new ByteArrayBuffer();
            msg.WriteByteS(big);
            client.SendMsg(5, 6, msg);
            var frame = server.Read();
            Assert.True(frame.compress);
            Assert.Equal(frame.dataLen, 7 + frame.payload.Length);
            Assert.Equal(big.Length, BitConverter.ToInt32(frame.payload, 0));
            // Taking bytes from index 4 skips the length prefix before decompressing.
            Assert.Equal(big, ZlibStream.UncompressBuffer(frame.payload[4..]));

            ByteArrayBuffer exact = new ByteArrayBuffer();
            exact.WriteByteS(new byte[PackCompressSize]);
            client.SendMsg(5, 6, exact);
            // A payload exactly at the threshold is sent uncompressed, so the comparison is
            // strictly greater.
            Assert.False(server.Read().compress);

            // The client has to unpack the length prefix and zlib data before the handler's
            // ReadAllData sees the original bytes.
            server.Write(5, 6, big, true);
            Pump(client, () => received != null);
            Assert.Equal(big, received);
            client.Close();
        }
    }
}
