/*
 * Handles the reply to an explore reward request. It reads a plunder reward, two flags, a luck
 * byte and a third flag. The three temporary flags are applied before the explore UI is checked,
 * so they take effect even when that UI is gone and the method returns early. With the UI present
 * it stores the luck byte, applies the reward, refreshes the UI and counts a diamond cost.
 */
using UnityEngine;
using LanmeLor.Memory;

public partial class NetManage : MobileNetBase, IGameReStart
{
    private void RcvMsg_003_014(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == (byte)NetResultCategory.Succese)
        {
            RNet_StruggleReward _StruggleRewardData = new RNet_StruggleReward();
            _StruggleRewardData.Deserialize(msg);
            RDBFlagTmpType _flag1 = new RDBFlagTmpType();
            RDBFlagTmpType _flag2 = new RDBFlagTmpType();
            RDBFlagTmpType _flag3 = new RDBFlagTmpType();
            _flag1.EvntID = msg.ReadUShort();
            _flag1.EvntStatus = msg.ReadInt();
            _flag2.EvntID = msg.ReadUShort();
            _flag2.EvntStatus = msg.ReadInt();

            // The luck byte sits between the second and third flag in the stream.
            byte _byteKnightType = msg.ReadByte();

            _flag3.EvntID = msg.ReadUShort();
            _flag3.EvntStatus = msg.ReadInt();

            Main.SaveData.FlagS.SetFlag_Temporary(_flag1);
            Main.SaveData.FlagS.SetFlag_Temporary(_flag2);
            Main.SaveData.FlagS.SetFlag_Temporary(_flag3);

            if (Main.UIManager.UIExplore == null)
            {
                Debug.Log("No Explore UI, Why Rcv 003_014?");
                return;
            }

            Main.SaveData.Explore_Lucky = _byteKnightType;

            Main.SaveData.GetStruggleReward(_StruggleRewardData, false);

            Main.UIManager.UIExplore.RefreshRes();
            Main.UIManager.UIExplore.SetReward(_StruggleRewardData);

            UI_Explore.RcvData();

            AddDiamondCostTimes();
        }
        else
        {
            NetFailResult((byte)MsgMainType.Pvp, (byte)ToServer_PVP.ExploreReward, result, msg);
        }
    }
}
