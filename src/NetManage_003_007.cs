/*
 * Handles the reply to a PVP retry. On success it sets the status to Retry and reads a
 * kill-protection byte. A shielded target brings a cooldown time, stored on the mission detail UI
 * if that UI is open, and a message. An online target only shows a message. Any other value is
 * followed by the defender info, which syncs food, closes mission detail and opens the city view.
 */
using UnityEngine;
using LanmeLor.Memory;

public partial class NetManage : MobileNetBase, IGameReStart
{
    private void RcvMsg_003_007(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == (byte)NetResultCategory.Succese)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Retry;

            byte killProtection = msg.ReadByte();
            System.DateTime coldDownRetryTime;

            if (killProtection == (byte)PVP_KillProtection.ShieldMember)
            {
                // The cooldown time is present in the stream only in the shielded case.
                coldDownRetryTime = msg.ReadDateTime();

                if (Main.UIManager.UIMissionDetail != null)
                {
                    Main.UIManager.UIMissionDetail.RetryColdDown = coldDownRetryTime;
                }

                GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, CONSTSTRING.UI_MAILBOX_TARGET_SHIELD);
            }
            else if (killProtection == (byte)PVP_KillProtection.OnlineMember)
            {
                GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, CONSTSTRING.UI_MAILBOX_TARGET_ONLINE);
            }
            else
            {
                RNet_Pvpinfo info = new RNet_Pvpinfo();
                info.clear();
                info.Deserialize(msg);

                Main.SaveData.Food = info.NowFood;

                Main.UIManager.CloseGameUI((int)UI_NUM.UI_MISSION_DETAIL);

                Main.FightDataManager.ViewCity(FightDataManage.Kind.PVP, info);
            }
        }
        else
        {
            NetFailResult((byte)MsgMainType.Pvp, (byte)ToServer_PVP.PvpRetry, result, msg);
        }
    }
}
