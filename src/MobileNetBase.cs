/*
 * Runs a client network session on top of a socket client: it queues outgoing messages, keeps at
 * most one reply-tracked request outstanding, and drives connecting, login, retries and timeouts
 * from a per-frame Update call. Update lets the socket do its I/O, then advances the connection
 * state machine, then sends the next queued message if the session is idle. A tracked request is
 * held in _PreMsg/_PreMainno until a matching reply clears it, and the nested client wraps such
 * messages with the token, a serial number and AES encryption, checking the serial on each reply.
 * Subclasses supply the authentication steps and UI prompts through abstract methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using AES;
using LanmeLor.Memory;
using LanmeLor.SocketTool;

public abstract class MobileNetBase
{
    #region Property

    /// <summary>
    /// States read by Update_ReAutoConnect each frame; IsBusy treats every state except Normal and
    /// TimeOut as busy.
    /// </summary>
    private enum NetStatus
    {
        Normal,
        RunLogin,
        RunLogining,        
        Conneting,
        Wait_Rcv,
        TimeOut,
        ReStartConnect,
    }

    /// <summary>
    /// Seconds each connect attempt gets before it counts as timed out; with 4 seconds as the
    /// prompt threshold, the wait UI appears once about 1 second has passed.
    /// </summary>
    private const int TIMEOUT_SECOND_AUTO = 5;
    /// <summary>
    /// Seconds allowed for a reply in Wait_Rcv and for the ReStartConnect pause; with 29 as the
    /// prompt threshold, the wait UI appears after about 1 second.
    /// </summary>
    private const int TIMEOUT_SECOND = 30;
    private const int TIMEOUT_SHOWWAIT_SECOND = 29;
    private const int TIMEOUT_SHOWCONNECT_SECOND = 4;
    /// <summary>
    /// Silent reconnects allowed before the player is asked: the first attempt plus 2 retries of 5
    /// s each means roughly 15 s before the first prompt, and each prompt uses one of RETRYTIMES.
    /// </summary>
    private const int RETRYTIMES_AUTO = 2;
    private const int RETRYTIMES = 9999;
    

    MoblicClient _Socket;
    IMobileNetInfo _NetInfo;
    
    /// <summary>
    /// Reply-tracked messages deferred because another request is outstanding;
    /// Update_DetectSendQuene sends at most one per call.
    /// </summary>
    Queue<NETMSG> _SendQuene;

    /// <summary>
    /// Times a pending quit request so the callback is forced after 10000 ms.
    /// </summary>
    Stopwatch _AppReadyQuit_watch;
    NetStatus _Status;
    int _AutoRetryTimes;
    int _RetryTimes;
    /// <summary>
    /// Absolute deadline for the current Conneting, Wait_Rcv or ReStartConnect state.
    /// </summary>
    DateTime _Timeout;
    /// <summary>
    /// Main number of the request awaiting its reply; 0 means none, which works because main number
    /// 0 is never reply-tracked.
    /// </summary>
    byte _PreMainno;
    byte _PreSubno;

    ushort _HeadCode = 0x71B8;
    ushort _PackCompressSize = 1000;
    /// <summary>
    /// Scratch buffer reused by CheckReSendMessage to carry the resent body.
    /// </summary>
    public ByteArrayBuffer _msg = new ByteArrayBuffer();
    /// <summary>
    /// Copy of the outstanding request's body, kept so it can be resent after re-authentication.
    /// </summary>
    ByteArrayBuffer _PreMsg = new ByteArrayBuffer();

    
    #endregion

    public MobileNetBase(IMobileNetInfo netinfo, LogEvent debuglog )
    {
        // The client keeps a reference to this object so its pack and unpack hooks can read and
        // clear the pending-request fields.
        _Socket = new MoblicClient(this, _HeadCode, _PackCompressSize,debuglog);
        _NetInfo = netinfo;
        _Log = debuglog;        
        _Status = NetStatus.Normal;        
        _Socket.OnReceive += DoReceive;
        _Socket.OnSendMsg += DoSendMsg;
        _Socket.OnConnect += DoConnect;
        _Socket.OnDisConnect += DoDisConnect;
        _Socket.OnError += DoError;
        _Socket.OnProtocolAnalyzer += DoProtocolAnalyzer;

        _SendQuene = new Queue<NETMSG>();
        _AppReadyQuit = null;
        _AppReadyQuit_watch = new Stopwatch();

    }

    event Action<MobileNetBase> _AppReadyQuit;
    event LogEvent _Log;

    public MoblicClient Socket
    {
        get { return _Socket; }
        set { _Socket = value; }
    }

    NetStatus Status
    {
        get { return _Status; }
        set
        {
            _Status = value;

        }
    }

    /// <summary>
    /// Resets the session: drops queued and pending messages and returns to Normal. It also zeroes
    /// PlayerID, so the next StartLogin takes the account path, and it discards a pending quit
    /// callback without calling it.
    /// </summary>
    public void Clear()
    {
        _msg.Clear();
        _PreMsg.Clear();
        _PreMainno = 0;
        _PreSubno = 0;
        _SendQuene.Clear();
        Status = NetStatus.Normal;
        _AppReadyQuit = null;
        _AppReadyQuit_watch.Stop();
        PlayerID = 0;
        _Socket.Clear();
        AddDebugLog("[Info]MobileNetBase Clear");

    }
    

    /// <summary>
    /// True while connecting, logging in, waiting for a reply or restarting; Update_DetectSendQuene
    /// sends nothing then.
    /// </summary>
    public bool IsBusy
    {
        get
        {
            return Status != NetStatus.TimeOut && Status != NetStatus.Normal;
        }
    }

    /// <summary>
    /// An outstanding request counts as send data even with an empty queue, so Update keeps
    /// reconnecting until it is delivered.
    /// </summary>
    public bool HaveSendData()
    {
        return _SendQuene.Count != 0 || _PreMainno != 0; 
    }

    #region Information

    protected string Account
    {
        get { return _NetInfo.Account; }
    }

    protected string PassWord
    {
        get { return _NetInfo.PassWord; }
    }

    protected int PlayerID
    {
        get { return _NetInfo.PlayerID; }
        set { _NetInfo.PlayerID = value; }
    }

    protected string Token
    {
        get { return _NetInfo.Token; }
        set { _NetInfo.Token = value; }
    }

    /// <summary>
    /// Last accepted serial: PrePackProc writes it into each outgoing tracked message, and
    /// PreUnPackProc accepts only a reply carrying this value plus one.
    /// </summary>
    protected int ProtoSerial
    {
        get { return _NetInfo.ProtoSerial; }
        set { _NetInfo.ProtoSerial = value; }
    }

    protected string IP
    {
        get { return _NetInfo.IP; }
        set { _NetInfo.IP = value; }
    }

    protected int PORT
    {
        get { return _NetInfo.PORT; }
        set { _NetInfo.PORT = value; }
    }

    protected DateTime ServerTime
    {
        get { return _NetInfo.ServerTime; }
        set { _NetInfo.ServerTime = value; }
    }

#endregion

    #region DoProcess from _Socket

    protected virtual void DoReceive( System.Object sender, System.EventArgs e )
    {  
                        
    }

    protected virtual void DoSendMsg(System.Object sender, System.EventArgs e)
    {
        
    }

    /// <summary>
    /// RunLogin makes the next Update call StartLogin, so each successful connect logs in again
    /// before queued messages go out.
    /// </summary>
    protected virtual void DoConnect( System.Object sender, System.EventArgs e )
    {                                       
        Status = NetStatus.RunLogin;
    }

    /// <summary>
    /// A drop while a reply is awaited reconnects at once; otherwise the session goes idle and
    /// reconnects only when there is data to send.
    /// </summary>
    protected virtual void DoDisConnect( System.Object sender, System.EventArgs e )
    {                   
        if (Status == NetStatus.Wait_Rcv)
        {
            ReConnect();
        }
        else
        {
            Status = NetStatus.Normal;
        }
    }

    public class ProtoSerialErrorEventArgs : System.EventArgs
    {
        public byte MainNo;
        public byte SubNo;
    }

    public class PreUnPackProcErrorEventArgs : System.EventArgs
    {
        public byte MainNo;
        public byte SubNo;
    }

    /// <summary>
    /// Both error kinds return the session to Normal; only a serial mismatch asks the player to log
    /// in again.
    /// </summary>
    protected virtual void DoError(System.Object sender, System.EventArgs e)
    {                        
        if (e is ProtoSerialErrorEventArgs)
        {
            ProtoSerialErrorEventArgs args = e as ProtoSerialErrorEventArgs;
            Status = NetStatus.Normal;            
            AddDebugLog(string.Format("[Error]ProtoSerialError main:{0} sub:{1}", args.MainNo, args.SubNo));
            this.ShowUI_ProtoSerialErrorNeedReLogin();
        }

        if (e is PreUnPackProcErrorEventArgs)
        {
            PreUnPackProcErrorEventArgs args = e as PreUnPackProcErrorEventArgs;
            Status = NetStatus.Normal;
            AddDebugLog(string.Format("[Error]PreUnPackProcError main:{0} sub:{1}", args.MainNo, args.SubNo));
        }        
    }

    /// <summary>
    /// A reply matching the outstanding request clears it. Wait_Rcv ends only when nothing is
    /// outstanding, so replies with other numbers leave a tracked wait running.
    /// </summary>
    protected virtual void DoProtocolAnalyzer(System.Object sender, System.EventArgs e)
    {
        if( e is ProtocolAnalyzerEventArgs )
        {
            ProtocolAnalyzerEventArgs args = e as ProtocolAnalyzerEventArgs;
            if (_PreMainno == args.mainno && _PreSubno == args.subno)
            {
                _PreMsg.Clear();
                _PreMainno = 0;
                _PreSubno = 0;

            }

            if ( Status == NetStatus.Wait_Rcv && _PreMainno == 0 )
            {

                Status = NetStatus.Normal;

            }

        }
                                
    }    

#endregion

    /// <summary>
    /// Closes the socket and parks in ReStartConnect; once the deadline passes,
    /// Update_ReAutoConnect resets both retry budgets and reconnects.
    /// </summary>
    protected virtual void ReStartConnect()
    {
        CloseSocket();        
        Status = NetStatus.ReStartConnect;                
        _Timeout = DateTime.Now.AddSeconds(TIMEOUT_SECOND);
    }

    /// <summary>
    /// Calls the quit callback, then clears it and stops the watch so it cannot fire a second time.
    /// </summary>
    void CallAppReadyQuit()
    {
        _AppReadyQuit(this);
        _AppReadyQuit = null;
        _AppReadyQuit_watch.Stop();
    }

    void Update_ReAutoConnect()
    {
        TimeSpan calc;
        switch (Status)
        {                                                    
            case NetStatus.Normal:
                break;

            case NetStatus.RunLogin:
                // StartLogin moves the state to RunLogining, so login is started once per connect.
                StartLogin();
                break;

            case NetStatus.RunLogining:
                break;

            case NetStatus.Conneting:

                // Remaining time until the deadline; a negative value means it has passed.
                calc = _Timeout - DateTime.Now;
                if (calc.TotalSeconds < 0)
                {
                    if (_AutoRetryTimes > 0)
                    {
                        _AutoRetryTimes--;
                        ReConnect();
                    }
                    else if (_RetryTimes > 0)
                    {
                        _RetryTimes--;
                        _AutoRetryTimes = RETRYTIMES_AUTO;
                        // TimeOut leaves the state machine idle until the prompt's callback calls
                        // ReConnect, which starts with a fresh auto-retry budget.
                        Status = NetStatus.TimeOut;
                        ShowUI_AskPlayerConnectFail(_RetryTimes, ReConnect);
                    }
                    else
                    {
                        // Reached once every player retry is used up.
                        Status = NetStatus.TimeOut;
                        ShowUI_ConnectTimeOutNeedReLogin();
                    }
                }
                else if (calc.TotalSeconds < TIMEOUT_SHOWCONNECT_SECOND)
                {
                    ShowUI_WaitConnect();
                }

                break;

            case NetStatus.Wait_Rcv:

                calc = _Timeout - DateTime.Now;
                // A lost connection is handled like an expired wait.
                if (calc.TotalSeconds < 0 || Socket.IsConnected == false)
                {
                    CloseSocket();
                    // Both budgets are refilled so any later reconnect chain starts from the full
                    // counts.
                    _AutoRetryTimes = RETRYTIMES_AUTO;
                    _RetryTimes = RETRYTIMES;
                    _Status = NetStatus.TimeOut;
                    ShowUI_AskPlayerProroTimeOut(ReConnect);
                }
                else if (calc.TotalSeconds < TIMEOUT_SHOWWAIT_SECOND)
                {
                    ShowUI_WaitConnect();
                }
                break;               

            case NetStatus.TimeOut:
                break;

            case NetStatus.ReStartConnect:
                calc = _Timeout - DateTime.Now;
                if (calc.TotalSeconds < 0)
                {
                    CloseSocket();
                    _AutoRetryTimes = RETRYTIMES_AUTO;
                    _RetryTimes = RETRYTIMES;
                    _Status = NetStatus.TimeOut;
                    ReConnect();
                }
                else if (calc.TotalSeconds < TIMEOUT_SHOWWAIT_SECOND)
                {
                    ShowUI_WaitConnect();
                }
                break;
        }
    }

    void Update_DetectSendQuene()
    {        
        // Forces the quit callback after 10 s even if data is still pending or the session is
        // busy.
        if (_AppReadyQuit_watch.IsRunning == true && _AppReadyQuit_watch.ElapsedMilliseconds > 10000 )
        {
            CallAppReadyQuit();
        }
            
        if (IsBusy == true )
        {
            return;
        }
        
        if (HaveSendData() == false )
        {
            // With nothing left to send, a waiting quit callback runs straight away.
            if (_AppReadyQuit != null )
            {
                CallAppReadyQuit();
            }
            return;
        }            

        if (Socket.IsConnected == false && Status == NetStatus.Normal)
        {
            // Reconnecting goes through DoConnect and login before the queue resumes.
            ReConnect();
            return;
        }
       
        // The queue is drained only when nothing is outstanding; force=true skips the empty-queue
        // check in SendMessagePLus, which would otherwise put this message back behind the others.
        if (_PreMainno == 0 && Socket.IsConnected == true && 
            Status == NetStatus.Normal)
        {            
            NETMSG temp = _SendQuene.Dequeue();
            SendMessagePLus(temp.MainNo, temp.SubNo, temp.Command, true);
        }        
    }

    /// <summary>
    /// Order matters: socket I/O runs first so replies received this frame clear the pending
    /// request before timeouts are checked.
    /// </summary>
    public virtual void Update()
    {                
        if (_Socket != null)                             
        {                                           
            _Socket.Update();
            Update_ReAutoConnect();
            Update_DetectSendQuene();                
        }            
    }

    protected virtual void AddDebugLog(string text)
    {
        if (_Log != null)
        {
            _Log(text);
        }
    }

    /// <summary>
    /// A fresh connect refills both retry budgets; ReConnect leaves them alone, which is how the
    /// counts carry across attempts.
    /// </summary>
    public virtual void StartConnect(string ip, int port)
    {        
        if (_Socket != null )
        {                                    
            Status = NetStatus.Conneting;
            _Timeout = DateTime.Now.AddSeconds(TIMEOUT_SECOND_AUTO);
            _AutoRetryTimes = RETRYTIMES_AUTO;
            _RetryTimes = RETRYTIMES;
            _Socket.Connect(ip, port);
        }            
    }

    protected virtual void StartConnect()
    {        
        StartConnect(IP, PORT);
    }

    void ReConnect()
    {        
        Status = NetStatus.Conneting;
        _Timeout = DateTime.Now.AddSeconds(TIMEOUT_SECOND_AUTO);        
        _Socket.Connect(IP, PORT);
    }

    public virtual void CloseSocket()
    {                                      
        if (_Socket != null)                                                        
            _Socket.Close();                        
    }

    /// <summary>
    /// Registers a callback that runs once the session is idle with nothing left to send, or after
    /// 10 seconds, whichever comes first.
    /// </summary>
    public void ApplictionQuit(Action<MobileNetBase> obj)
    {           
        _AppReadyQuit = obj;
        _AppReadyQuit_watch.Reset();
        _AppReadyQuit_watch.Start();
    }

    /// <summary>
    /// Not forced: if anything is already queued, a tracked message joins the queue so order is
    /// kept.
    /// </summary>
    protected virtual void SendMessage( byte mainno, byte subno, ByteArrayBuffer msg )
    {   
        SendMessagePLus(mainno, subno, msg, false);
    }

    protected virtual void SendMessagePLus(byte mainno, byte subno, ByteArrayBuffer msg, bool force = false )
    {      
        if ( _Socket != null)
        {
            // Only main numbers other than 0, 1 and 255 are tracked.
            if (_Socket.NeedPreProc(mainno))
            {                                
                // The message becomes the outstanding request only when none is pending and it is
                // forced or the queue is empty.
                if ((force == true || _SendQuene.Count == 0) && _PreMainno == 0)
                {
                    _PreMsg.Clear();
                    if (msg != null)
                    {
                        // The body is copied so the caller can reuse its buffer.
                        _PreMsg.Write(msg.CopyBuff());
                    }
                    _PreMainno = mainno;
                    _PreSubno = subno;
                }
                else
                {
                    NETMSG temp = new NETMSG();
                    temp.MainNo = mainno;
                    temp.SubNo = subno;
                    temp.Command = new ByteArrayBuffer();
                    if (msg != null)
                    {
                        temp.Command.Write(msg.CopyBuff());
                    }
                    AddDebugLog(string.Format("[Info] SendQuene {0}_{1}", mainno, subno));
                    _SendQuene.Enqueue(temp);
                    return;                
                }
            }       

            // When disconnected, nothing is sent now: a tracked message stays pending and is
            // resent by CheckReSendMessage after PlayerID authentication, while an untracked
            // message is not stored.
            if (Socket.IsConnected == false)
            {
                StartConnect();
                return;
            }

            // Main number 0 expects no reply, so the state stays Normal; every other message waits
            // up to TIMEOUT_SECOND for a reply.
            if (mainno == 0)
            {
                Status = NetStatus.Normal;
            }
            else
            {
                Status = NetStatus.Wait_Rcv;
                _Timeout = DateTime.Now.AddSeconds(TIMEOUT_SECOND);
            }
            
            _Socket.SendMsg(mainno, subno, msg);
        }
    }

    /// <summary>
    /// Resends the outstanding request after re-authentication.
    /// </summary>
    void CheckReSendMessage()
    {
        if (_PreMainno == 0)
        {
            return;
        }
        // The body is copied out and the pending fields cleared first, because a forced
        // SendMessagePLus accepts a new pending request only when _PreMainno is 0.
        _msg.Clear();
        if (_PreMsg.Available > 0)
        {
            _msg.Write(_PreMsg.ReadAllData());
            AddDebugLog(string.Format("[Info] ReSendMessage {0}_{1}", _PreMainno, _PreSubno));
        }

        byte mainno = _PreMainno;
        byte subno = _PreSubno;

        _PreMsg.Clear();
        _PreMainno = 0;
        _PreSubno = 0;

        SendMessagePLus(mainno, subno, _msg, true );
    }        

    #region StartLogin

    public delegate void OnLoginGameDelegate(eLoginType aLoginType);

    public virtual void ConnectServer()
    {     
        if (Socket.IsConnected == false)
        {
            StartConnect();
        }
    }

    /// <summary>
    /// Copies the server settings into the save data, then authenticates by player ID if one is
    /// known, or otherwise through the social login, whose callback is AccountAuth.
    /// </summary>
    public virtual void StartLogin()
    {
        AddDebugLog("[NetBase]StartLogin");
        Main.SaveData.IP = Main.SystemFile.ServerIP;
        Main.SaveData.PORT = Main.SystemFile.ServerPORT;
        Main.SaveData.Account = Main.SystemFile.Account;
        // Leaving RunLogin keeps Update from starting login again on the next frame.
        Status = NetStatus.RunLogining;        

        if (PlayerID != 0)
        {
            PlayerIDAuth();
        }
        else
        {
            Main.ISocial.ILogin(new OnLoginGameDelegate(AccountAuth));
        }        
    }

    public delegate void OnBindGameDelegate(eLoginType logintype);
    
    /// <summary>
    /// A full account authentication resets the session through Clear, which drops any pending and
    /// queued messages.
    /// </summary>
    protected virtual void RcvAccountAuth(ByteArrayBuffer msg)
    {
        this.Clear();
        
    }

    /// <summary>
    /// Authentication by player ID resumes the session by resending the request that was
    /// outstanding.
    /// </summary>
    protected virtual void RcvPlayerIDAuth(ByteArrayBuffer msg)
    {
        this.CheckReSendMessage();
    }

    protected abstract void ShowUI_ConnectTimeOutNeedReLogin();

    protected abstract void ShowUI_AskPlayerConnectFail(int retrytimes, Action callback);

    protected abstract void ShowUI_AskPlayerProroTimeOut(Action callback);

    protected abstract void ShowUI_WaitConnect();

    protected abstract void ShowUI_ProtoSerialErrorNeedReLogin();

    protected abstract void AccountAuth(eLoginType aLoginType);

    protected abstract void PlayerIDAuth();

#endregion

    /// <summary>
    /// Socket client that frames and checks messages with tracked main numbers for its owning
    /// MobileNetBase.
    /// </summary>
    public class MoblicClient : SockectClient
    {
        MobileNetBase _netbase;
        /// <summary>
        /// Main numbers exempt from tracking, serials and encryption.
        /// </summary>
        List<byte> _NonPreMainNo = new List<byte>();

        public MoblicClient(MobileNetBase netbase, ushort version,
           ushort packcompresssize, LogEvent logevent)
            : base(version, packcompresssize, logevent)
        {
            _netbase = netbase;
            _NonPreMainNo.Add(0);
            _NonPreMainNo.Add(1);
            _NonPreMainNo.Add(255);
        }

        public bool NeedPreProc(byte mainno)
        {
            foreach (byte no in _NonPreMainNo)
            {
                if (mainno == no)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For a tracked reply, the numbers must match the outstanding request, and the leading
        /// serial must be ProtoSerial + 1. Example: with ProtoSerial 7, serial 8 is stored and the
        /// body decrypted; serial 7 is a repeat and is dropped silently; any other value raises a
        /// serial error.
        /// </summary>
        protected override bool PreUnPackProc(byte mainno, byte subno, ByteArrayBuffer buf)
        {
            bool flag = base.PreUnPackProc(mainno, subno, buf);
            if (flag == true && NeedPreProc(mainno))
            {            

                if (_netbase._PreMainno != mainno || _netbase._PreSubno != subno)
                {
                    _netbase.DoError(this, 
                        new MobileNetBase.PreUnPackProcErrorEventArgs()
                        {
                            MainNo = mainno,
                            SubNo = subno,
                        });
                    
                    return false;
                }
                // The pending request is cleared before the serial check, so even a rejected reply
                // ends it.
                _netbase._PreMsg.Clear();

                _netbase._PreMainno = 0;
                _netbase._PreSubno = 0;

                int serail = buf.ReadInt();
                if (_netbase.ProtoSerial + 1 == serail)
                {
                    _netbase.ProtoSerial = serail;
                    buf.DecodeByAes128("00000000");
                    return true;                
                }
                else
                {
                    if (_netbase.ProtoSerial == serail)
                    {
                        return false;
                    }

                    _netbase.DoError(this,
                        new MobileNetBase.ProtoSerialErrorEventArgs()
                        {
                            MainNo = mainno,
                            SubNo = subno,
                        });
                    return false; 
                }            
               
            }
            return flag;

        }

        /// <summary>
        /// Rebuilds a tracked message as the token string, then the current ProtoSerial, then the
        /// encrypted original payload; the serial is not advanced here, only when a reply's serial
        /// is accepted.
        /// </summary>
        protected override void PrePackProc(byte mainno, byte subno, ByteArrayBuffer buf)
        {
            base.PrePackProc(mainno, subno, buf);
            if (NeedPreProc(mainno))
            {
                byte[] data = buf.ReadAllData();
                data = TntCryptoUtils.AES128_Encrypt(data, "00000000");
                buf.Clear();
                buf.WriteStringByByte(_netbase.Token);
                buf.WriteInt(_netbase.ProtoSerial);            
                buf.WriteByteS(data);
            }
        }
    }
}
