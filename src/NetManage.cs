using System;
using LanmeLor.Memory;
using LanmeLor.SocketTool;
using UnityEngine;
#if DEBUG_NetMessage
#else
#endif


public partial class NetManage : MobileNetBase, IGameReStart {
    static NetManage s_Instance = null;
    byte m_TrojanKind = 0;
    static bool bSend014_024 = false;

    float LastTime_17_12 = 0;
    public bool isPayRecoverTroops;
    public bool isAddRecoverTroops;

    public static byte TempMagicBottomNum = 255;
    private string GA_Buff_Label = null;
    private int GA_Buff_Cost = 0;

    public int MainNO = 0;
    public int SecNo = 0;

    public delegateEvent ActionAfterRcv = null;

    public bool Rcv014002_OpenMsgBox;
    public event System.Action AfterCheckTrainning;

    public NetManage(IMobileNetInfo netinfo, LogEvent debuglog)
        : base( netinfo,debuglog)
    {
        //********** General (_000_) query data path **********
        Socket.AddEvent(0, 1, RcvMsg_000_001);
        Socket.AddEvent(0, 2, RcvMsg_000_002);
        Socket.AddEvent(0, 3, RcvMsg_000_003);
        Socket.AddEvent(0, 4, RcvMsg_000_004);

        //********** Login handling (_001_) query data path, process login and authentication actions **********
        Socket.AddEvent(1, 1, RcvAccountAuth);
        Socket.AddEvent(1, 2, RcvPlayerIDAuth);

        Socket.AddEvent(1, 20, RcvMsg_001_020);
        Socket.AddEvent(1, 21, RcvMsg_001_021);
        Socket.AddEvent(1, 31, RcvMsg_001_031);
        Socket.AddEvent(1, 32, RcvMsg_001_032);
        Socket.AddEvent(1, 80, RcvMsg_001_080);
        Socket.AddEvent(1, 81, RcvMsg_001_081);
        Socket.AddEvent(1, 82, RcvMsg_001_082);
        Socket.AddEvent(1, 83, RcvMsg_001_083);
        Socket.AddEvent(1, 102, RcvMsg_001_102);
        Socket.AddEvent(1, 103, RcvMsg_001_103);
        Socket.AddEvent(1, 104, RcvMsg_001_104);
        Socket.AddEvent(1, 119, RcvMsg_001_119);
        Socket.AddEvent(1, 120, RcvMsg_001_120);
        Socket.AddEvent(1, 122, RcvMsg_001_122);
        Socket.AddEvent(1, 123, RcvMsg_001_123);
        Socket.AddEvent(1, 255, RcvMsg_001_255);

        //********** Individual related (_002_) query data path **********
        Socket.AddEvent(2, 1, RcvMsg_002_001);
        Socket.AddEvent(2, 2, RcvMsg_002_002);
        //********** Resouce (_003_) query data path **********
        Socket.AddEvent(3, 1, RcvMsg_003_001);
        Socket.AddEvent(3, 2, RcvMsg_003_002);
        Socket.AddEvent(3, 3, RcvMsg_003_003);
        Socket.AddEvent(3, 4, RcvMsg_003_004);
        Socket.AddEvent(3, 5, RcvMsg_003_005);
        Socket.AddEvent(3, 6, RcvMsg_003_006);
        Socket.AddEvent(3, 7, RcvMsg_003_007);
        Socket.AddEvent(3, 8, RcvMsg_003_008);
        Socket.AddEvent(3, 9, RcvMsg_003_009);
        Socket.AddEvent(3, 11, RcvMsg_003_011);
        Socket.AddEvent(3, 12, RcvMsg_003_012);
        Socket.AddEvent(3, 13, RcvMsg_003_013);
        Socket.AddEvent(3, 14, RcvMsg_003_014);
        Socket.AddEvent(3, 15, RcvMsg_003_015);
        Socket.AddEvent(3, 16, RcvMsg_003_016);
        Socket.AddEvent(3, 17, RcvMsg_003_017);
        Socket.AddEvent(3, 18, RcvMsg_003_018);
        Socket.AddEvent(3, 19, RcvMsg_003_019);
        Socket.AddEvent(3, 20, RcvMsg_003_020);
        Socket.AddEvent(3, 21, RcvMsg_003_021);
        Socket.AddEvent(3, 22, RcvMsg_003_022);
        Socket.AddEvent(3, 23, RcvMsg_003_023);
        Socket.AddEvent(3, 24, RcvMsg_003_024);
        Socket.AddEvent(3, 25, RcvMsg_003_025);
        Socket.AddEvent(3, 26, RcvMsg_003_026);
        Socket.AddEvent(3, 27, RcvMsg_003_027);
        Socket.AddEvent(3, 28, RcvMsg_003_028);
        Socket.AddEvent(3, 29, RcvMsg_003_029);
        Socket.AddEvent(3, 30, RcvMsg_003_030);
        //********** Items related (_004_) query data path **********
        Socket.AddEvent(4, 1, RcvMsg_004_001);
        Socket.AddEvent(4, 2, RcvMsg_004_002);
        Socket.AddEvent(4, 3, RcvMsg_004_003);
        Socket.AddEvent(4, 4, RcvMsg_004_004);
        Socket.AddEvent(4, 5, RcvMsg_004_005);
        Socket.AddEvent(4, 6, RcvMsg_004_006);
        Socket.AddEvent(4, 7, RcvMsg_004_007);
        Socket.AddEvent(4, 8, RcvMsg_004_008);
        Socket.AddEvent(4, 9, RcvMsg_004_009);
        Socket.AddEvent(4, 10, RcvMsg_004_010);
        Socket.AddEvent(4, 20, RcvMsg_004_020);
        //********** Hero (_005_) query data path **********
        Socket.AddEvent(5, 1, RcvMsg_005_001);
        Socket.AddEvent(5, 2, RcvMsg_005_002);
        Socket.AddEvent(5, 3, RcvMsg_005_003);
        Socket.AddEvent(5, 4, RcvMsg_005_004);
        Socket.AddEvent(5, 5, RcvMsg_005_005);
        Socket.AddEvent(5, 6, RcvMsg_005_006);
        Socket.AddEvent(5, 7, RcvMsg_005_007);
        Socket.AddEvent(5, 8, RcvMsg_005_008);
        Socket.AddEvent(5, 9, RcvMsg_005_009);
        Socket.AddEvent(5, 10, RcvMsg_005_010);
        Socket.AddEvent(5, 11, RcvMsg_005_011);
        Socket.AddEvent(5, 12, RcvMsg_005_012);
        Socket.AddEvent(5, 13, RcvMsg_005_013);
        //********** Techonology (_006_) query data path **********
        Socket.AddEvent(6, 1, RcvMsg_006_001);
        //********** Skill (_007_) query data path **********
        Socket.AddEvent(7, 1, RcvMsg_007_001);
        Socket.AddEvent(7, 2, RcvMsg_007_002);
        Socket.AddEvent(7, 3, RcvMsg_007_003);
        Socket.AddEvent(7, 4, RcvMsg_007_004);
        Socket.AddEvent(7, 5, RcvMsg_007_005);
        Socket.AddEvent(7, 6, RcvMsg_007_006);
        Socket.AddEvent(7, 7, RcvMsg_007_007);
        Socket.AddEvent(7, 8, RcvMsg_007_008);
        Socket.AddEvent(7, 9, RcvMsg_007_009);
        Socket.AddEvent(7, 10, RcvMsg_007_010);

        //********** Ally (_008_) query data path **********
        Socket.AddEvent(8, 1, RcvMsg_008_001);
        Socket.AddEvent(8, 2, RcvMsg_008_002);
        //********** Soldier (_009_) query data path **********
        Socket.AddEvent(9, 1, RcvMsg_009_001);
        Socket.AddEvent(9, 2, RcvMsg_009_002);
        Socket.AddEvent(9, 3, RcvMsg_009_003);
        Socket.AddEvent(9, 4, RcvMsg_009_004);
        Socket.AddEvent(9, 5, RcvMsg_009_005);
        //********** Items (_010_) query data path **********
        Socket.AddEvent(10, 1, RcvMsg_010_001);
        Socket.AddEvent(10, 2, RcvMsg_010_002);
        Socket.AddEvent(10, 3, RcvMsg_010_003);
        Socket.AddEvent(10, 4, RcvMsg_010_004);
        Socket.AddEvent(10, 5, RcvMsg_010_005);
        //********** Ally (_011_) query data path **********
        Socket.AddEvent(11, 1, RcvMsg_011_001);
        Socket.AddEvent(11, 2, RcvMsg_011_002);
        //********** Ally (_012_) query data path **********
        Socket.AddEvent(12, 1, RcvMsg_012_001);
        Socket.AddEvent(12, 2, RcvMsg_012_002);
        //********** Chat Command (_013_) query data path **********
        Socket.AddEvent(13, 1, RcvMsg_013_001);
        Socket.AddEvent(13, 2, RcvMsg_013_002);
        Socket.AddEvent(13, 3, RcvMsg_013_003);
        Socket.AddEvent(13, 4, RcvMsg_013_004);
        Socket.AddEvent(13, 5, RcvMsg_013_005);
        Socket.AddEvent(13, 10, RcvMsg_013_010);
        Socket.AddEvent(13, 11, RcvMsg_013_011);
        //********** Map (_014_) query data path **********
        Socket.AddEvent(14, 1, RcvMsg_014_001);
        Socket.AddEvent(14, 2, RcvMsg_014_002);
        Socket.AddEvent(14, 3, RcvMsg_014_003);
        Socket.AddEvent(14, 4, RcvMsg_014_004);
        Socket.AddEvent(14, 5, RcvMsg_014_005);
        Socket.AddEvent(14, 6, RcvMsg_014_006);
        Socket.AddEvent(14, 7, RcvMsg_014_007);
        Socket.AddEvent(14, 8, RcvMsg_014_008);
        Socket.AddEvent(14, 14, RcvMsg_014_014);
        Socket.AddEvent(14, 15, RcvMsg_014_015);
        Socket.AddEvent(14, 16, RcvMsg_014_016);
        Socket.AddEvent(14, 17, RcvMsg_014_017);
        Socket.AddEvent(14, 18, RcvMsg_014_018);
        Socket.AddEvent(14, 19, RcvMsg_014_019);
        Socket.AddEvent(14, 20, RcvMsg_014_020);
        Socket.AddEvent(14, 21, RcvMsg_014_021);
        Socket.AddEvent(14, 22, RcvMsg_014_022);
        Socket.AddEvent(14, 23, RcvMsg_014_023);
        Socket.AddEvent(14, 24, RcvMsg_014_024);
        //********** Task condition (_015_) query data path **********
        Socket.AddEvent(15, 1, RcvMsg_015_001);
        Socket.AddEvent(15, 2, RcvMsg_015_002);
        Socket.AddEvent(15, 3, RcvMsg_015_003);
        Socket.AddEvent(15, 4, RcvMsg_015_004);
        Socket.AddEvent(15, 5, RcvMsg_015_005);
        Socket.AddEvent(15, 6, RcvMsg_015_006);
        //********** Task action (_016_) query data path **********
        Socket.AddEvent(16, 1, RcvMsg_016_001);
        Socket.AddEvent(16, 2, RcvMsg_016_002);
        Socket.AddEvent(16, 3, RcvMsg_016_003);
        Socket.AddEvent(16, 4, RcvMsg_016_004);
        //********** Building related (_017_) query data path **********
        Socket.AddEvent(17, 1, RcvMsg_017_001);
        Socket.AddEvent(17, 2, RcvMsg_017_002);
        Socket.AddEvent(17, 3, RcvMsg_017_003);
        Socket.AddEvent(17, 4, RcvMsg_017_004);
        Socket.AddEvent(17, 5, RcvMsg_017_005);
        Socket.AddEvent(17, 6, RcvMsg_017_006);
        Socket.AddEvent(17, 7, RcvMsg_017_007);
        Socket.AddEvent(17, 8, RcvMsg_017_008);
        Socket.AddEvent(17, 9, RcvMsg_017_009);
        Socket.AddEvent(17, 10, RcvMsg_017_010);
        Socket.AddEvent(17, 11, RcvMsg_017_011);
        Socket.AddEvent(17, 12, RcvMsg_017_012);
        Socket.AddEvent(17, 13, RcvMsg_017_013);
        Socket.AddEvent(17, 14, RcvMsg_017_014);
        Socket.AddEvent(17, 15, RcvMsg_017_015);
        Socket.AddEvent(17, 16, RcvMsg_017_016);
        Socket.AddEvent(17, 17, RcvMsg_017_017);
        Socket.AddEvent(17, 18, RcvMsg_017_018);
        Socket.AddEvent(17, 19, RcvMsg_017_019);
        Socket.AddEvent(17, 30, RcvMsg_017_030);
        Socket.AddEvent(17, 31, RcvMsg_017_031);
        Socket.AddEvent(17, 32, RcvMsg_017_032);
        Socket.AddEvent(17, 33, RcvMsg_017_033);
        Socket.AddEvent(17, 34, RcvMsg_017_034);
        Socket.AddEvent(17, 35, RcvMsg_017_035);
        //********** AI (_018_) query data path **********
        Socket.AddEvent(18, 1, RcvMsg_018_001);
        Socket.AddEvent(18, 2, RcvMsg_018_002);
        Socket.AddEvent(18, 10, RcvMsg_018_010);
        //********** AI (_019_) query data path **********
        Socket.AddEvent(19, 1, RcvMsg_019_001);
        Socket.AddEvent(19, 2, RcvMsg_019_002);
        Socket.AddEvent(19, 3, RcvMsg_019_003);
        Socket.AddEvent(19, 4, RcvMsg_019_004);
        //********** Enter AssaultHide Field (_020_) query data path **********
        Socket.AddEvent(20, 1, RcvMsg_020_001);
        Socket.AddEvent(20, 2, RcvMsg_020_002);
        Socket.AddEvent(20, 3, RcvMsg_020_003);
        //********** Landform (_021_) query data path **********
        Socket.AddEvent(21, 1, RcvMsg_021_001);
        Socket.AddEvent(21, 2, RcvMsg_021_002);
        //********** Evil magic (_022_) query data path **********
        Socket.AddEvent(22, 1, RcvMsg_022_001);
        Socket.AddEvent(22, 2, RcvMsg_022_002);
        Socket.AddEvent(22, 3, RcvMsg_022_003);
        Socket.AddEvent(22, 4, RcvMsg_022_004);
        Socket.AddEvent(22, 5, RcvMsg_022_005);

        //********** combat main (_030_) query data path **********
        Socket.AddEvent(30, 1, RcvMsg_030_001);
        Socket.AddEvent(30, 2, RcvMsg_030_002);
        Socket.AddEvent(30, 3, RcvMsg_030_003);
        Socket.AddEvent(30, 4, RcvMsg_030_004);
        Socket.AddEvent(30, 5, RcvMsg_030_005);
        //********** combat PVE (_035_) query data path **********
        Socket.AddEvent(35, 1, RcvMsg_035_001);
        Socket.AddEvent(35, 2, RcvMsg_035_002);
        //********** combat PVP (_045_) query data path **********
        Socket.AddEvent(45, 1, RcvMsg_045_001);
        Socket.AddEvent(45, 2, RcvMsg_045_002);

        //********** Payment (_255_) query data path **********
        Socket.AddEvent(255, 1, RcvMsg_255_001);
        Socket.AddEvent(255, 2, RcvMsg_255_002);
        Socket.AddEvent(255, 3, RcvMsg_255_003);
        Socket.AddEvent(255, 4, RcvMsg_255_004);
        Socket.AddEvent(255, 5, RcvMsg_255_005);
        Socket.AddEvent(255, 6, RcvMsg_255_006);
        Socket.AddEvent(255, 7, RcvMsg_255_007);
        Socket.AddEvent(255, 8, RcvMsg_255_008);
        Socket.AddEvent(255, 9, RcvMsg_255_009);
        Socket.AddEvent(255, 10, RcvMsg_255_010);
        Socket.AddEvent(255, 11, RcvMsg_255_011);
        Socket.AddEvent(255, 12, RcvMsg_255_012);
        Socket.AddEvent(255, 13, RcvMsg_255_013);
        Socket.AddEvent(255, 14, RcvMsg_255_014);
        Socket.AddEvent(255, 15, RcvMsg_255_015);
        Socket.AddEvent(255, 16, RcvMsg_255_016);
        Socket.AddEvent(255, 17, RcvMsg_255_017);
        Socket.AddEvent(255, 101, RcvMsg_255_101);
    }

    public static NetManage Instance(IMobileNetInfo netinfo, LogEvent debuglog)
    {
        if (s_Instance == null)
        {
            s_Instance = new NetManage(netinfo, debuglog);
        }

        return s_Instance;
    }

    public void GameReStart() {
        CloseSocket();
        Clear();
    }

    protected override void StartConnect()
    {
        Main.SaveData.IP = Main.SystemFile.ServerIP;
        Main.SaveData.PORT = Main.SystemFile.ServerPORT;
        Main.SaveData.Account = Main.SystemFile.Account;
        base.StartConnect();
    }

    protected override void ShowUI_ConnectTimeOutNeedReLogin()
    {
        GlobalFunction.MessageBox("連線失敗", "網路不良，請重新啟動遊戲!", false);
    }

    protected override void ShowUI_AskPlayerConnectFail(int retrytimes,System.Action callback)
    {
        GlobalFunction.MessageBox("連線失敗", "伺服器無回應，請稍後再試!", callback, 0);
    }

    protected override void ShowUI_WaitConnect()
    {
        Main.UIManager.ShowGameUI(16, true, false);
    }

    public void SetAfterCheckTrainningEvent(System.Action action)
    {
        AfterCheckTrainning = action;
    }	

    private void NetFailResult(byte mainNo, byte subNo, byte _res, ByteArrayBuffer msg)
    {
        if (mainNo == 1 && subNo == 1)
        {
            NetFailResult_001_001(_res, msg);
            return;
        }
        if (mainNo == 1 && subNo == 2)
        {
            NetFailResult_001_002(_res, msg);
            return;
        }

        string strException = string.Format("[Error]RcvMsg_{0}_{1} ErrorCode:{2}", mainNo, subNo, _res);
        AddDebugLog(strException);
        GoogleAnalytics.instance.LogException(strException, false);

        if (mainNo == 0 ||
            mainNo == 1 ||
            mainNo == 255)
        {
            return;
        }

        if (mainNo == 7 && subNo == 1)
        {
            return;
        }
        if (mainNo == 7 && subNo == 2)
        {
            return;
        }
        if (mainNo == 7 && subNo == 3)
        {
            return;
        }
        ActionOK_ForNetFailResult();
        return;
    }
}
