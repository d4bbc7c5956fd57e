using System;

namespace LanmeLor.SocketTool
{
    /// <summary>
    /// Raised by SockectClient.OnProtocolAnalyzer as a received message is unpacked, before its handler (a reply's handler runs with the net no longer busy).
    /// </summary>
    public class ProtocolAnalyzerEventArgs : EventArgs
    {
        public byte mainno;
        public byte subno;

        public ProtocolAnalyzerEventArgs(byte mainno, byte subno)
        {
            this.mainno = mainno;
            this.subno = subno;
        }
    }
}
