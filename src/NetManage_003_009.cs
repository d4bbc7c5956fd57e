/*
 * Handles the reply to a revenge attack in the same way as the retry reply, with three
 * differences. A record type byte comes first. A shield cooldown goes to the mail box UI under the
 * current battleRecordIndex. On the normal path the mail box is closed and the main mode cleared,
 * with no food sync.
 */
using UnityEngine;
using LanmeLor.Memory;

public partial class NetManage : MobileNetBase, IGameReStart
{
    private void RcvMsg_003_009(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == (byte)NetResultCategory.Succese)
        {
            Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Revenge;

            // The record type byte precedes the kill-protection byte and must be consumed so the
            // later fields line up.
            byte battleRecordType = msg.ReadByte();
            byte killProtection =  msg.ReadByte();

            System.DateTime coldDownRetryTime;

            if (killProtection == (byte)PVP_KillProtection.ShieldMember)
            {
                coldDownRetryTime = msg.ReadDateTime();

                if (Main.UIManager.UIMailBox != null)
                {
                    // The cooldown is tied to the record chosen earlier in
                    // FightDataManager.battleRecordIndex.
                    Main.UIManager.UIMailBox.SetColdDownRevengeTime(coldDownRetryTime, Main.FightDataManager.battleRecordIndex);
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

                Main.UIManager.CloseGameUI(UI_ENUM.MailBox);
                Main.MainSceneManager.ClearMainMode();

                Main.FightDataManager.ViewCity(FightDataManage.Kind.PVP, info);
            }
        }
        else
        {
            NetFailResult((byte)MsgMainType.Pvp, (byte)ToServer_PVP.PvpFightRevenge, result, msg);
        }
    }
}
