using System;

namespace LanmeLor.SocketTool
{
    /// <summary>
    /// Raised by SockectClient.OnProtocolAnalyzer after a received message was handled.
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
