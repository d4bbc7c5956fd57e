/*
 * Handles the reply to a challenge request. Sub-message 0 carries the outcome. With no fail kind,
 * two reward item ids are stored on the challenge UI and the cage choice opens. Otherwise the
 * chosen item id is fixed, an item count is written, the defender info is read and the challenge
 * city view opens, with optional guild and last-attack data. Any other sub-message shows the
 * stored challenge fail message.
 */
using UnityEngine;
using LanmeLor.Memory;

public partial class NetManage : MobileNetBase, IGameReStart
{
    private void RcvMsg_003_012(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == (byte)NetResultCategory.Succese)
        {
            byte subMsgID = msg.ReadByte();
            switch (subMsgID)
            {
                case 0:

                    //要求挑戰
                    Main.SaveData.ClearChallengeFail();

                    // ClearChallengeFail has just dropped the old fail state. Kind is the
                    // challenge source, and FailKind decides the branch.
                    byte Kind = msg.ReadByte();
                    byte FailKind = msg.ReadByte();
                    if (FailKind == (byte)Challenge_FailKind.None)
                    {
                        //set reward
                        ushort ID_1 = msg.ReadUShort();
                        // Both ids are kept on UIChallenge because a later reply with fail kind 1
                        // or 2 picks one of them as finalGetID, which the challenge result handler
                        // reads.
                        Main.UIManager.UIChallenge.item1GetID = ID_1;

                        ushort ID_2 = msg.ReadUShort();
                        Main.UIManager.UIChallenge.item2GetID = ID_2;

                        int Num = msg.ReadInt();

                        Main.UIManager.UIChallenge.SetRewardIcon(ID_1, ID_2);
                        Main.UIManager.ShowGameUI(UI_ENUM.CageChoice, true);
                    }
                    else
                    {
                        //set info
                        RParm _MCP = Main.TableManager.GetParm((int)ParmIndex.MILESTONE_COMPLETE_PART);

                        byte Item_Num = msg.ReadByte();

                        switch (FailKind)
                        {
                            case 1:

                                Main.UIManager.UIChallenge.finalGetID = Main.UIManager.UIChallenge.item1GetID;

                                // Item_Num overwrites the held count of the item at table
                                // parameter N1 for kind 1, or N3 for kind 2. Any other kind only
                                // shows a message, and the defender info is still read afterwards.
                                Main.SaveData.ItemS.Quant[_MCP.N1] = Item_Num;

                                break;
                            case 2:
                                Main.UIManager.UIChallenge.finalGetID = Main.UIManager.UIChallenge.item2GetID;

                                Main.SaveData.ItemS.Quant[_MCP.N3] = Item_Num;
                                break;
                            default:
                                GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, "挑戰");
                                break;
                        }

                        RNet_Pvpinfo info = new RNet_Pvpinfo();
                        info.clear();
                        info.Deserialize(msg);

                        // The ten guild passive values are copied only when the player belongs to
                        // a guild (GuildID > 0).
                        if (Main.SaveData.GuildID > 0)
                        {
                            //設定軍團資訊
                            for (byte _index = 0; _index < 10; _index++)
                                Main.SaveData.Set_CombatGuildPassive(_index, info.CombatGuildPassive[_index]);
                        }

                        //Get DefenseInfo
                        Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Challenge;

                        Main.FightDataManager.ChallengeFrom = Kind;

                        Main.FightDataManager.ViewCity(FightDataManage.Kind.Challenge, info);

                        //LastRP 同步重置
                        Main.SaveData.LastRP = null;
                        // LastRP was cleared just before. The extra last-attack block is in the
                        // stream only for a defender UserID of 10000 or more, and it is kept only
                        // when its MapSeed matches the map just received.
                        if (info.Info.UserID >= 10000)
                        {
                            RDBLastAtkRP LastRP = new RDBLastAtkRP();
                            LastRP.Deserialize(msg);

                            if (info.Map.MapSeed == LastRP.MapSeed)
                                Main.SaveData.LastRP = LastRP;
                        }

                    }
                    break;
                default:
                    GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, Main.TableManager.GetMailData(Main.SaveData.GetChallengeFailMessage()).message);
                    break;
            }
        }
        else
        {
            NetFailResult((byte)MsgMainType.Pvp, (byte)ToServer_PVP.Misc_Challenge, result, msg);
        }
    }
}
