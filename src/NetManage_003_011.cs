using UnityEngine;
using LanmeLor.Memory;

public partial class NetManage : MobileNetBase, IGameReStart
{



    /// <summary>
    /// Retrieve replies; each sub message id carries its own payload.
    /// </summary>
    private void RcvMsg_003_011(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == (byte)NetResultCategory.Succese)
        {
            byte subMsgID = msg.ReadByte();
            switch (subMsgID)
            {
                case (byte)SubMsgID.Misc_Retrieve:

                    // Only the retrieve kind is stored; no screen refresh happens here.
                    Main.UIManager.UIRetrieve.RetrieveKind = msg.ReadByte();

                    break;
                case (byte)SubMsgID.Misc_RetrieveAction:

                    Main.UIManager.UIRetrieve.GoldRefund = msg.ReadInt();
                    Main.UIManager.UIRetrieve.FoodRefund = msg.ReadInt();
                    Main.UIManager.UIRetrieve.RankRefund = msg.ReadInt();
                    // The losses taken, the raids won on this player are no longer new, as the
                    // server keeps them: the loss message names none of them again.
                    foreach (RDBBattleRecord record in Main.SaveData.Mail.RevengeRecord)
                        if (record.Def_ID == Main.SaveData.PlayerID && record.AtkIsWin)
                            record.IsNew = false;

                    //開轉動畫...回傳
                    Main.UIManager.UIRetrieve.StartRotate();

                    break;
            }
        }
        else
        {
            NetFailResult((byte)MsgMainType.Pvp, (byte)ToServer_PVP.Misc_Retrieve, result, msg);
        }
    }
}
