/*
 * Runs a game-protocol TCP client whose background thread connects, cuts the byte stream into
 * frames and queues each event as an Item in _Items under a lock; Update, called on the owner's
 * thread, drains that queue and raises the events. A received message goes through PreUnPackProc
 * and then to the handler registered with AddEvent for its main and sub numbers. Items carry the
 * TcpClient they came from, and Update drops any whose client is no longer _Client, so a replaced
 * or closed connection is silent. SendMsg packs and writes on the calling thread and is refused
 * until Update has handled the Connect item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Ionic.Zlib;
using LanmeLor.Memory;

namespace LanmeLor.SocketTool
{
    /// <summary>
    /// TCP client of the game protocol. A frame is a PACKAGEHEAD written field by field (Version,
    /// DataLen = 7 + payload, MainNo, SubNo, PackCompress) and then the payload; a payload longer
    /// than packcompresssize is sent as [int length][zlib data] with PackCompress set. Connecting
    /// and receiving run on a background thread; every event is raised from Update, on the thread
    /// that calls it.
    /// </summary>
    public class SockectClient
    {
        /// <summary>
        /// Head bytes: Version and DataLen as 2-byte ushorts, then MainNo, SubNo and PackCompress
        /// as one byte each (2 + 2 + 1 + 1 + 1).
        /// </summary>
        public const int HEADSIZE = 7;

        private enum ItemKind
        {
            Connect,
            DisConnect,
            Error,
            SendMsg,
            Receive,
        }

        /// <summary>
        /// What the background thread hands to Update; Client tells which connection it came from.
        /// </summary>
        private class Item
        {
            public ItemKind Kind;
            public TcpClient Client;
            public NETMSG Msg;
            public Exception Error;
        }

        ushort _Version;
        ushort _PackCompressSize;
        /// <summary>
        /// Keyed by mainno &lt;&lt; 8 | subno, so main 5, sub 2 is key 0x0502 (1282).
        /// </summary>
        Dictionary<ushort, TNetMessageProc> _Events = new Dictionary<ushort, TNetMessageProc>();
        /// <summary>
        /// Filled by the background thread and drained by Update; every access holds a lock on the
        /// queue.
        /// </summary>
        Queue<Item> _Items = new Queue<Item>();
        /// <summary>
        /// The live connection; Connect sets it, while Close and a handled DisConnect clear it.
        /// Update compares each item's Client with it.
        /// </summary>
        TcpClient _Client;
        /// <summary>
        /// Set true only when Update handles the Connect item, so it lags the real connection by up
        /// to one Update call.
        /// </summary>
        bool _Connected;

        public SockectClient(ushort version, ushort packcompresssize, LogEvent logevent)
        {
            _Version = version;
            _PackCompressSize = packcompresssize;
            DoLog += logevent;
        }

        #region Event
        protected event LogEvent DoLog;

        /// <summary>
        /// 收到封包 (before it is handled)
        /// </summary>
        public event NetEvent OnReceive;
        public event NetEvent OnSendMsg;
        public event NetEvent OnConnect;

        /// <summary>
        /// The server closed the connection or it broke; Close() raises none.
        /// </summary>
        public event NetEvent OnDisConnect;

        /// <summary>
        /// e is a System.IO.ErrorEventArgs with the exception.
        /// </summary>
        public event NetEvent OnError;

        /// <summary>
        /// For each received message, before its handler, e is a ProtocolAnalyzerEventArgs.
        /// </summary>
        public event NetEvent OnProtocolAnalyzer;
        #endregion

        public bool IsConnected
        {
            get { return _Connected; }
        }

        protected void AddLog(string text)
        {
            if (DoLog != null)
            {
                DoLog(text);
            }
        }

        public void AddEvent(byte mainno, byte subno, TNetMessageProc proc)
        {
            // Registering a pair again replaces its earlier handler.
            _Events[(ushort)(mainno << 8 | subno)] = proc;
        }

        #region Pack
        /// <summary>
        /// 送出前處理 buf (the unread rest of buf is sent)
        /// </summary>
        protected virtual void PrePackProc(byte mainno, byte subno, ByteArrayBuffer buf)
        {
        }

        /// <summary>
        /// 收到後處理 buf; false drops the message before its handler.
        /// </summary>
        protected virtual bool PreUnPackProc(byte mainno, byte subno, ByteArrayBuffer buf)
        {
            return true;
        }
        #endregion

        #region Connect Close
        public void Connect(string ip, int port)
        {
            // Closing first makes any earlier connection stale, so its thread's remaining items
            // are skipped by Update.
            Close();
            TcpClient client = new TcpClient();
            _Client = client;
            AddLog(string.Format("[SockectClient] Connect {0}:{1}", ip, port));
            // The lambda captures the local client rather than _Client, so the thread keeps its
            // own connection even after _Client changes.
            Thread thread = new Thread(() => Run(client, ip, port));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Close()
        {
            TcpClient client = _Client;
            _Client = null;
            // No DisConnect event follows: the thread's DisConnect item carries a client that no
            // longer equals _Client, and Update skips it.
            _Connected = false;
            if (client != null)
            {
                client.Close();
                AddLog("[SockectClient] Close");
            }
        }

        /// <summary>
        /// 清除還沒處理的收到封包
        /// </summary>
        public void Clear()
        {
            lock (_Items)
            {
                // Rebuilds the queue keeping Connect, DisConnect, Error and SendMsg items in their
                // order; only Receive items are dropped.
                Queue<Item> items = new Queue<Item>();
                foreach (Item item in _Items)
                {
                    if (item.Kind != ItemKind.Receive)
                    {
                        items.Enqueue(item);
                    }
                }
                _Items = items;
            }
        }
        #endregion

        #region Thread
        private void Post(ItemKind kind, TcpClient client, Exception error)
        {
            Item item = new Item();
            item.Kind = kind;
            item.Client = client;
            item.Error = error;
            Post(item);
        }

        private void Post(Item item)
        {
            lock (_Items)
            {
                _Items.Enqueue(item);
            }
        }

        private static bool ReadFull(Stream stream, byte[] buf)
        {
            int pos = 0;
            while (pos < buf.Length)
            {
                // Read may return fewer bytes than asked, so it loops; 0 means the peer closed the
                // stream, even partway through the buffer.
                int n = stream.Read(buf, pos, buf.Length - pos);
                if (n == 0)
                {
                    return false;
                }
                pos += n;
            }
            return true;
        }

        /// <summary>
        /// One frame from the stream: its head, and its payload inflated when PackCompress is set
        /// ([int length][zlib data]); null at the end of the stream.
        /// </summary>
        public static byte[] ReadFrame(Stream stream, ushort version, out PACKAGEHEAD ph)
        {
            ph = new PACKAGEHEAD();
            byte[] head = new byte[HEADSIZE];
            if (!ReadFull(stream, head))
            {
                return null;
            }
            // The head goes through ByteArrayBuffer so its fields are decoded little-endian, in
            // the order Pack writes them.
            ByteArrayBuffer hbuf = new ByteArrayBuffer();
            hbuf.Write(head);
            ph.Version = hbuf.ReadUShort();
            ph.DataLen = hbuf.ReadUShort();
            ph.MainNo = hbuf.ReadByte();
            ph.SubNo = hbuf.ReadByte();
            ph.PackCompress = hbuf.ReadBool();
            // A thrown exception here ends Run's read loop, which then posts Error followed by
            // DisConnect.
            if (ph.Version != version || ph.DataLen < HEADSIZE)
            {
                throw new InvalidDataException(string.Format("bad head version {0:X4} datalen {1}", ph.Version, ph.DataLen));
            }

            // DataLen counts the head too: DataLen 7 gives an empty payload, and ReadFull then
            // returns true at once.
            byte[] data = new byte[ph.DataLen - HEADSIZE];
            if (!ReadFull(stream, data))
            {
                return null;
            }
            if (ph.PackCompress)
            {
                // The first 4 bytes are the uncompressed length that Pack writes; they are skipped
                // here.
                byte[] zdata = new byte[data.Length - 4];
                Buffer.BlockCopy(data, 4, zdata, 0, zdata.Length);
                data = ZlibStream.UncompressBuffer(zdata);
            }
            return data;
        }

        /// <summary>
        /// The frame of one message: the head written field by field, then the payload; a payload
        /// longer than packCompressSize goes as [int length][zlib data] with PackCompress set.
        /// </summary>
        public static byte[] Pack(ushort version, ushort packCompressSize, byte mainno, byte subno, byte[] data)
        {
            // Strictly greater: with packCompressSize 1024, a 1024-byte payload goes plain and a
            // 1025-byte one is compressed.
            bool compress = data.Length > packCompressSize;
            ByteArrayBuffer payload = new ByteArrayBuffer();
            if (compress)
            {
                payload.WriteInt(data.Length);
                payload.WriteByteS(ZlibStream.CompressBuffer(data));
            }
            else
            {
                payload.WriteByteS(data);
            }

            ByteArrayBuffer frame = new ByteArrayBuffer();
            frame.WriteUShort(version);
            // checked throws OverflowException when the frame would pass 65535 bytes, for example
            // a plain payload of 65529 bytes (7 + 65529 = 65536).
            frame.WriteUShort(checked((ushort)(HEADSIZE + payload.Available)));
            frame.WriteByte(mainno);
            frame.WriteByte(subno);
            frame.WriteBool(compress);
            frame.Write(payload.ReadAllData());
            return frame.ReadAllData();
        }

        /// <summary>
        /// Connects, then reads frames until the connection ends.
        /// </summary>
        private void Run(TcpClient client, string ip, int port)
        {
            // DisConnect is posted only after a successful connect; a failed Connect posts only
            // Error.
            bool connected = false;
            try
            {
                client.Connect(ip, port);
                connected = true;
                Post(ItemKind.Connect, client, null);

                NetworkStream stream = client.GetStream();
                PACKAGEHEAD ph;
                byte[] data;
                while ((data = ReadFrame(stream, _Version, out ph)) != null)
                {
                    Item item = new Item();
                    item.Kind = ItemKind.Receive;
                    item.Client = client;
                    item.Msg.MainNo = ph.MainNo;
                    item.Msg.SubNo = ph.SubNo;
                    // Each message gets its own buffer, with its read position at the start of the
                    // payload.
                    item.Msg.Command = new ByteArrayBuffer();
                    item.Msg.Command.Write(data);
                    Post(item);
                }
            }
            catch (Exception e)
            {
                // Catches a failed connect, a bad head, and the read failure caused when Close or
                // SendMsg closes this client from another thread.
                Post(ItemKind.Error, client, e);
            }
            finally
            {
                client.Close();
            }
            // Runs after finally, so the queue always holds Error before DisConnect.
            if (connected)
            {
                Post(ItemKind.DisConnect, client, null);
            }
        }
        #endregion

        #region Send
        public void SendMsg(byte mainno, byte subno, ByteArrayBuffer msg)
        {
            if (msg == null)
            {
                msg = new ByteArrayBuffer();
            }
            // Runs before packing and may change msg; Pack sends only its unread rest, and
            // ReadAllData leaves msg fully read.
            PrePackProc(mainno, subno, msg);

            // Pack is outside the try, so an oversized frame's OverflowException goes to the
            // caller instead of OnError.
            byte[] frame = Pack(_Version, _PackCompressSize, mainno, subno, msg.ReadAllData());

            // Taken once so the check, the write and the close below all use the same connection.
            TcpClient client = _Client;
            try
            {
                // _Connected stays false until Update has handled the Connect item, so a send made
                // right after Connect lands here.
                if (client == null || !_Connected)
                {
                    throw new InvalidOperationException(string.Format("SendMsg {0}_{1} while not connected", mainno, subno));
                }
                client.GetStream().Write(frame, 0, frame.Length);
                Post(ItemKind.SendMsg, client, null);
            }
            catch (Exception e)
            {
                // Closing the client makes its reading thread end and post its own Error and
                // DisConnect items.
                Post(ItemKind.Error, client, e);
                if (client != null)
                {
                    client.Close();
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises the events of everything that happened since the last call.
        /// </summary>
        public void Update()
        {
            while (true)
            {
                Item item;
                // The lock is held only while dequeuing, so handlers run unlocked, and items they
                // post (such as SendMsg) are raised in this same call.
                lock (_Items)
                {
                    if (_Items.Count == 0)
                    {
                        return;
                    }
                    item = _Items.Dequeue();
                }

                // Skips items of a connection that Close or Connect has replaced; a Connect item
                // passes because Connect set _Client to that client.
                if (item.Client != _Client)
                {
                    continue;
                }

                switch (item.Kind)
                {
                    case ItemKind.Connect:
                        _Connected = true;
                        AddLog("[SockectClient] Connected");
                        if (OnConnect != null)
                        {
                            OnConnect(this, EventArgs.Empty);
                        }
                        break;

                    case ItemKind.DisConnect:
                        _Connected = false;
                        // Clearing _Client makes every later item from this connection stale.
                        _Client = null;
                        AddLog("[SockectClient] DisConnect");
                        if (OnDisConnect != null)
                        {
                            OnDisConnect(this, EventArgs.Empty);
                        }
                        break;

                    case ItemKind.Error:
                        AddLog("[SockectClient] Error " + item.Error.Message);
                        if (OnError != null)
                        {
                            OnError(this, new ErrorEventArgs(item.Error));
                        }
                        break;

                    case ItemKind.SendMsg:
                        if (OnSendMsg != null)
                        {
                            OnSendMsg(this, EventArgs.Empty);
                        }
                        break;

                    case ItemKind.Receive:
                        Receive(item.Msg);
                        break;
                }
            }
        }

        private void Receive(NETMSG msg)
        {
            if (OnReceive != null)
            {
                OnReceive(this, EventArgs.Empty);
            }

            // OnProtocolAnalyzer is raised even when PreUnPackProc returns false and the message
            // is dropped.
            bool unpacked = PreUnPackProc(msg.MainNo, msg.SubNo, msg.Command);
            if (OnProtocolAnalyzer != null)
            {
                OnProtocolAnalyzer(this, new ProtocolAnalyzerEventArgs(msg.MainNo, msg.SubNo));
            }

            if (unpacked)
            {
                TNetMessageProc proc;
                // A message with no registered handler is only logged, and its buffer is discarded
                // unread.
                if (_Events.TryGetValue((ushort)(msg.MainNo << 8 | msg.SubNo), out proc))
                {
                    proc(msg.Command);
                }
                else
                {
                    AddLog(string.Format("[SockectClient] no event for {0}_{1}", msg.MainNo, msg.SubNo));
                }
            }
        }
    }
}
