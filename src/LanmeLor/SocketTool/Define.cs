/*
 * Defines a packed packet header, a message struct with main and sub numbers and a ByteArrayBuffer
 * body, and three delegate types.
 */
using System;
using System.Runtime.InteropServices;

namespace LanmeLor.SocketTool
{
    /// <summary>
    /// With Pack = 1 there is no padding, so the fields add up to the declared Size of 7: 2 + 2 + 1
    /// + 1 + 1 bytes, with the bool marshaled as U1.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1, Size = 7)]
    public struct PACKAGEHEAD
    {
        //封包版本編號
        public UInt16 Version;

        //DataLen
        public UInt16 DataLen;

        //MainNo
        public byte MainNo;

        //SubNo
        public byte SubNo;

        //是否採用壓縮
        [MarshalAs(UnmanagedType.U1)]
        public bool PackCompress;
    }

    [Serializable()]
    public struct NETMSG
    {
        public byte MainNo;
        public byte SubNo;
        public LanmeLor.Memory.ByteArrayBuffer Command;
    }

    public delegate void LogEvent(string text);
    public delegate void TNetMessageProc(LanmeLor.Memory.ByteArrayBuffer msg);
    public delegate void NetEvent(object sender, EventArgs e);
}
