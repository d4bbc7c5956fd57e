/*
 * Handles the reply to a replay request. On success it reads the replay, closes the mail box,
 * marquee and equipment list, clears the main mode and opens the replay city view. Result 101
 * shows a no-replay message; any other result goes to NetFailResult.
 */
using UnityEngine;
using LanmeLor.Memory;

public partial class NetManage : MobileNetBase, IGameReStart
{
    private void RcvMsg_003_008(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();
        if (result == (byte)NetResultCategory.Succese)
        {
            RDBReplay info = new RDBReplay();
            info.Deserialize(msg);

            // A version of 0 or less is replaced with 100 before the replay is viewed.
            if (info.ReplayVersion <= 0)
            {
                //沒有版本號代表是0.3.26以前的版本
                info.ReplayVersion = 100;
            }

            Main.UIManager.CloseGameUI(UI_ENUM.MailBox);
            Main.UIManager.CloseGameUI(UI_ENUM.Marquee);
            Main.UIManager.CloseGameUI(UI_ENUM.EquipmentList);
            Main.MainSceneManager.ClearMainMode();

            Main.FightDataManager.ViewCity(FightDataManage.Kind.Replay, info);
        }
        else if (result == 101)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_REPLAY, CONSTSTRING.UI_MAILBOX_BATTLERECORD_NO_REPLAY_DATA,ActionOK_ForNetFailResult);
        }
        else
        {
            NetFailResult((byte)MsgMainType.Pvp, (byte)ToServer_PVP.InterceptReplay, result, msg);
        }

    }
}
