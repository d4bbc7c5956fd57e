/*
 * Handles server replies for equipment operations (protocol 16) and guild operations (protocol
 * 17), each handler reading one result or type byte and then the rest of the payload from the
 * ByteArrayBuffer. Fields must be read in exactly the order the server wrote them, so every step
 * that reads from the buffer depends on the reads before it. On success, handlers write the values
 * into Main.SaveData and then refresh the matching UI panels or fire delegates through
 * RunDelegate. Most guild failures go to RcvResult_017 first and reach NetFailResult only when it
 * returns false. Several handlers answer a result of 1 or 2 by sending message 17-12.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using LanmeLor.Memory;


public partial class NetManage : MobileNetBase, IGameReStart
{
    #region [ 裝備相關 ]
    /// <summary>
    /// A type2 of 0 means success; the next byte then selects which equipment operation the payload
    /// describes. Any other type2 is passed to NetFailResult as the error code.
    /// </summary>
    void RcvMsg_016_002(ByteArrayBuffer msg)
    {
        byte type2 = msg.ReadByte();

        if (type2 == (byte)0)
        {
            byte type3 = msg.ReadByte();
            #region
            switch (type3)
            {
                // Wire order here is target index, material count, that many material indexes, the
                // resulting general, Stone, then Gold. A count of 0 gives an empty array and no
                // index reads.
                case 1: //裝備鍊化/超限化
                    { 
                        ushort index = msg.ReadUShort();
                        byte materialCnt = msg.ReadByte();
                        ushort[] materialidx = new ushort[(int)materialCnt];
                        for (int i = 0; i < materialCnt; i++)
                        {
                            materialidx[i] = msg.ReadUShort();
                        }
                        // Deserialize consumes the general's bytes from the buffer, so the Stone
                        // and Gold reads after it get the right fields only if the general's
                        // layout matches the server's.
                        RDBGeneralSpace g = new RDBGeneralSpace();
                        g.Deserialize(msg);
                        Main.SaveData.Stone = msg.ReadInt();
                        Main.SaveData.Gold = msg.ReadInt();

                        if (Main.BeginerManager.BeginerCheck(300))
                        {
                            Main.BeginerManager.BeginerFinish(300);
                        }


                        // The bag slot is not replaced in this case; the new general g goes only
                        // to the mixture animation, as DestGeneral.
                        Main.UIManager.UIGeneral.CurMixtureAni.Init();
                        Main.UIManager.UIGeneral.CurMixtureAni.CurWorkType = true;
                        Main.UIManager.UIGeneral.CurMixtureAni.CurGeneral
                            = Main.SaveData.GeneralBag.GeneralS[index].CopySelf(false);
                        // The server index of the existing bag entry is copied onto g, so
                        // DestGeneral carries the same server identity as CurGeneral.
                        g.SetServerIdx(Main.SaveData.GeneralBag.GeneralS[index].ServerIndex);
                        Main.UIManager.UIGeneral.CurMixtureAni.DestGeneral = g.CopySelf(false);

                        Main.SaveData.GeneralBag.DecGeneral(materialCnt, materialidx);

                        Main.UIManager.UIGeneral.Materials.Clear();

                        Main.SoundManager.PlaySound((ushort)13);

                        break;
                    }
                case 2: //裝備進化
                    { 
                        // The read order is the same as in case 1. Here, though, the result is
                        // written into the bag instead of an animation.
                        ushort index = msg.ReadUShort();
                        byte materialCnt = msg.ReadByte();
                        ushort[] materialidx = new ushort[(int)materialCnt];
                        for (int i = 0; i < materialCnt; i++)
                        {
                            materialidx[i] = msg.ReadUShort();
                        }
                        RDBGeneralSpace g = new RDBGeneralSpace();
                        g.Deserialize(msg);
                        Main.SaveData.Stone = msg.ReadInt();
                        Main.SaveData.Gold = msg.ReadInt();

                        // The slot is reset to a fresh RDBGeneralSpace before AddGeneral writes g
                        // to the same index. DecGeneral is then given the material indexes only
                        // after the target slot already holds the result.
                        Main.SaveData.GeneralBag.GeneralS[index] = new RDBGeneralSpace();
                        Main.SaveData.GeneralBag.AddGeneral(g, (int)index);
                        Main.SaveData.GeneralBag.DecGeneral(materialCnt, materialidx);

                        Main.UIManager.UIGeneral.Materials.Clear();
                        Main.UIManager.UIGeneral.SpecifyUpdateContent(UI_General.ETabType.Info);

                        // Closes the message box only when it exists and is open, so the UI is not
                        // closed a second time. The existing note ties this to a lock action.
                        if (Main.UIManager.UIMessageBox != null && Main.UIManager.UIMessageBox.Opened) // because there will be lock action.
                            Main.UIManager.CloseGameUI((int)UI_NUM.UI_MESSAGE_BOX);

                        Main.RenderManager.ShowUILightObject(69, 1, Main.UIManager.UIGeneral.gameObject,
                               Main.UIManager.UIGeneral.gameObject.transform.position, Main.UIManager.UIGeneral.gameObject.transform.position);
                        Main.SoundManager.PlaySound((ushort)13);
                        break;
                    }
                // Unlike cases 1 and 2, this reply carries no target index, no general and no
                // Gold; after the material indexes it holds only Stone.
                case 3: //一般材料合成
                    { 
                        byte materialCnt = msg.ReadByte();
                        ushort[] materialidx = new ushort[materialCnt];
                        // The loop runs to materialidx.Length, which equals materialCnt, so a
                        // count of 0 reads nothing and DecGeneral gets an empty array.
                        for (int i = 0; i < materialidx.Length; i++)
                        {
                            materialidx[i] = msg.ReadUShort();
                        }
                        Main.SaveData.GeneralBag.DecGeneral(materialCnt, materialidx);

                        Main.SaveData.Stone = msg.ReadInt();

                        Main.UIManager.UIGeneral.Materials.Clear();
                        Main.UIManager.UIGeneralCommon.UpdateContent();
                        break;
                    }
                case 4: //傳承覺醒
                    { 
                        // The payload is the target index, the new general, then one byte that
                        // becomes the new quantity of an item.
                        ushort index = msg.ReadUShort();

                        RDBGeneralSpace g = new RDBGeneralSpace();
                        g.Deserialize(msg);
                        byte quant = msg.ReadByte();

                        var org = Main.SaveData.GeneralBag.GeneralS[index].CopySelf(false);
                        Main.SaveData.GeneralBag.GeneralS[index] = new RDBGeneralSpace();
                        Main.SaveData.GeneralBag.AddGeneral(g, (int)index);

                        // The item slot that is updated comes from parameter 82's N2 field in the
                        // table. The byte from the server is stored as the absolute quantity; it
                        // is not added to the current one.
                        Main.SaveData.ItemS.Quant[Main.TableManager.GetParm(82).N2] = quant;
                        
                        Main.UIManager.UIMessageBox.SetupKakuseiUI(Main.SaveData.GeneralBag.GeneralS[index], true);
                        Main.SoundManager.PlaySound((ushort)7);
                       
                        Main.UIManager.UIGeneral.UpdateContent();
                        Main.UIManager.UIGeneral.RunStrengthenAnimation(org, g);
                        break;
                    }
                case 5: //轉職
                    { 
                        // This reply has no Stone or Gold fields.
                        ushort index = msg.ReadUShort();

                        RDBGeneralSpace g = new RDBGeneralSpace();
                        g.Deserialize(msg);
                        Main.SaveData.GeneralBag.GeneralS[index] = new RDBGeneralSpace();
                        Main.SaveData.GeneralBag.AddGeneral(g, index);                        
                                              
                        Main.UIManager.UIMessageBox.SetupKakuseiUI(Main.SaveData.GeneralBag.GeneralS[index], true);
                        
                        // Gold is lowered locally by parameter 82's N4, not set from the server,
                        // so the shown gold depends on that table value matching the server's
                        // charge.
                        Main.SaveData.Gold -= Main.TableManager.GetParm(82).N4;
                       
                        Main.UIManager.UIGeneral.UpdateContent();

                        break;
                    }
                case 6: //裝備融合
                    { 
                        // The material index comes before the target index on the wire, so the
                        // reads must stay in this order. There is always exactly one material.
                        ushort[] MaterialsIdx = new ushort[1];
                        MaterialsIdx[0] = msg.ReadUShort();
                        ushort index = msg.ReadUShort();

                        RDBGeneralSpace g = new RDBGeneralSpace();
                        g.Deserialize(msg);
                        Main.SaveData.Stone = msg.ReadInt();
                        Main.SaveData.Gold = msg.ReadInt();

                        Main.SaveData.GeneralBag.GeneralS[index] = new RDBGeneralSpace();
                        Main.SaveData.GeneralBag.AddGeneral(g, (int)index);
                        Main.SaveData.GeneralBag.DecGeneral(1, MaterialsIdx);

                        // Both the message box and the merge window are closed before the light
                        // effect plays.
                        Main.UIManager.CloseGameUI((int)UI_NUM.UI_MESSAGE_BOX);
                        Main.UIManager.CloseGameUI((int)UI_NUM.UI_MERGE);

                        Main.RenderManager.ShowLightObject(100, 1, Main.UIManager.UIGeneral.gameObject.transform.position + new Vector3(0, 0, -0.1f),
                               Main.UIManager.UIGeneral.gameObject.transform.position + new Vector3(0, 0, -0.1f), null, Main.UIManager.UIGeneral.gameObject);

                        Main.SoundManager.PlaySound((ushort)13);

                        Main.UIManager.UIGeneral.UpdateContent();
                        break;
                    }
                // Tutorial variant of case 1. The single material index is not in the message; it
                // is taken from BeginerManager.TempGeneralIdx.
                case 7: //新手
                    { 
                        ushort index = msg.ReadUShort();

                        // The array is built before any buffer reads, which is possible only
                        // because its content is local state and not part of the payload.
                        ushort[] idx = {  Main.BeginerManager.TempGeneralIdx };

                        RDBGeneralSpace g = new RDBGeneralSpace();
                        g.Deserialize(msg);
                        Main.SaveData.Stone = msg.ReadInt();
                        Main.SaveData.Gold = msg.ReadInt();

                        if (Main.BeginerManager.BeginerCheck(300))
                        {
                            Main.BeginerManager.BeginerFinish(300);
                        }

                        Main.UIManager.UIGeneral.CurMixtureAni.Init();
                        Main.UIManager.UIGeneral.CurMixtureAni.CurWorkType = true;
                        Main.UIManager.UIGeneral.CurMixtureAni.CurGeneral
                            = Main.SaveData.GeneralBag.GeneralS[index].CopySelf(false);
                        g.SetServerIdx(Main.SaveData.GeneralBag.GeneralS[index].ServerIndex);
                        Main.UIManager.UIGeneral.CurMixtureAni.DestGeneral = g.CopySelf(false);
                        // idx.Length is always 1 here, so exactly the tutorial's temporary general
                        // index is passed.
                        Main.SaveData.GeneralBag.DecGeneral(idx.Length, idx);

                        Main.UIManager.UIGeneral.Materials.Clear();
                        Main.UIManager.UIGeneral.UpdateContent();

                        Main.SoundManager.PlaySound((ushort)13);
                        break; 
                    }
                // Tutorial variant of case 6. The wire holds only the target index, the general,
                // Stone and Gold; the material index again comes from TempGeneralIdx.
                case 8: //新手融合
                    { 
                        ushort[] MaterialsIdx = new ushort[1];
                        MaterialsIdx[0] = Main.BeginerManager.TempGeneralIdx;
                        ushort index = msg.ReadUShort();

                        RDBGeneralSpace g = new RDBGeneralSpace();
                        g.Deserialize(msg);
                        Main.SaveData.Stone = msg.ReadInt();
                        Main.SaveData.Gold = msg.ReadInt();

                        bool toShow = false;
                        // The check is for step 302, but step 301 is what gets finished. toShow
                        // records that 302 was pending, so it can be started after the effect.
                        if (Main.BeginerManager.BeginerCheck(302))
                        {
                            Main.BeginerManager.BeginerFinish(301);
                            toShow = true;
                        }

                        Main.SaveData.GeneralBag.GeneralS[index] = new RDBGeneralSpace();
                        Main.SaveData.GeneralBag.AddGeneral(g, (int)index);
                        Main.SaveData.GeneralBag.DecGeneral(1, MaterialsIdx);

                        Main.UIManager.CloseGameUI((int)UI_NUM.UI_MESSAGE_BOX);
                        Main.UIManager.CloseGameUI((int)UI_NUM.UI_MERGE);

                        // The callback passes toShow to RcvMsg_016_002_CallBack once the light
                        // effect finishes, which delays the tutorial step 302 until then.
                        Main.RenderManager.ShowLightObject(100, 1, Main.UIManager.UIGeneral.gameObject.transform.position + new Vector3(0, 0, -0.1f),
                               Main.UIManager.UIGeneral.gameObject.transform.position + new Vector3(0, 0, -0.1f), () => { RcvMsg_016_002_CallBack(toShow); }, Main.UIManager.UIGeneral.gameObject);				

                        Main.SoundManager.PlaySound((ushort)13);
                        Main.UIManager.UIGeneral.UpdateContent();
                        break;
                    }
            }
            #endregion
            
            // Runs after every subtype, including a type3 that matches no case, in which case
            // nothing more is read from the buffer.
            Main.UIManager.UIMain.RefreshResource();
            AddDiamondCostTimes();
        }
        else
        {
            NetFailResult((int)Protocol.Equipment, (int)EquipmentMsg.EquipmentOpResult, type2, msg);
        }
    }

    void RcvMsg_016_003(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == (byte)Error.OK)
        {

            // The reply always carries five indexes. Each is read even when it isn't copied, so
            // the buffer stays aligned.
            ushort[] generalIdx = new ushort[5];
            for (int i = 0; i < generalIdx.Length; i++)
            {
                generalIdx[i] = msg.ReadUShort();

                // Only the first AtkGeneral.Length slots are copied. For example, with four attack
                // slots, entries 0 to 3 go to AtkGeneral and entry 4 is used only as the defense
                // index.
                if (i < Main.SaveData.GeneralBag.AtkGeneral.Length)
                    Main.SaveData.GeneralBag.AtkGeneral[i] = generalIdx[i];
            }
            ushort defIndex = generalIdx[4];
 

            // Scene reassignment happens only when the defense index actually changes. The old
            // value is kept in backUpIndex before it is overwritten.
            if (defIndex != Main.SaveData.GeneralBag.DefGeneral)
            {
                ushort backUpIndex = Main.SaveData.GeneralBag.DefGeneral;
                Main.SaveData.GeneralBag.DefGeneral = defIndex;

                // A defense index of 0 makes AssignDefGeneral run with toLobby set.
                bool toLobby = (defIndex == 0);
                Main.SceneManager.AssignDefGeneral(defIndex, backUpIndex, toLobby);
            }

            // With the general window open, the handler plays a sound and updates that window;
            // otherwise it calls DoMove on the menu list.
            if (Main.UIManager.UIGeneral.Opened)
            {
                Main.SoundManager.PlaySound((ushort)3);
                Main.UIManager.UIGeneral.UpdateContent();
            }
            else
            {
                Main.UIManager.UIMenuList.DoMove();
            }
        }
        else
        {
            NetFailResult((int)Protocol.Equipment, (int)EquipmentMsg.AssignGeneralOpResult, result, msg);
        }
    }

    void RcvMsg_016_004(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == (byte)Error.OK)
        {
            // The status byte selects whether the reply is for bag slots (1) or morale (2). Any
            // other status reads nothing more but still refreshes resources below.
            byte status = msg.ReadByte();
            byte workTimes = 0;
            switch (status)
            {
                case 1: // bag
                    // The old count is saved before the new one is read, so that gold can be
                    // charged for the difference. For example, with old 2, new 3 and N1 of 50,
                    // Gold drops by 50 × |2 − 3| = 50.
                    workTimes = Main.SaveData.GeneralBag.BagPlusTimes;

                    Main.SaveData.GeneralBag.BagPlusTimes = msg.ReadByte();

                    //bag is currency-note, that you buy it only minus currency-note, not morale.
                    Main.SaveData.Gold -= Main.TableManager.GetParm(74).N1 * (Mathf.Abs(workTimes - Main.SaveData.GeneralBag.BagPlusTimes));
                    Main.UIManager.UIGeneral.UpdateContent();
                    break;
                case 2:// morale
                    // Same pattern as the bag case, using N4 as the unit price. For example,
                    // morale going from 10 to 13 with N4 of 20 lowers Gold by 60. Mathf.Abs makes
                    // the charge positive either way.
                    workTimes = Main.SaveData.GeneralBag.Morale;

                    Main.SaveData.GeneralBag.Morale = msg.ReadByte();

                    Main.SaveData.Gold -= Main.TableManager.GetParm(74).N4 * (Mathf.Abs(workTimes - Main.SaveData.GeneralBag.Morale));                    
                    Main.UIManager.UIGeneral.UpdateContent();

                    // Only the morale branch fires the delegate registered for
                    // AddMoralByCurrencyNoteResult.
                    this.RunDelegate((int)Protocol.Equipment, (int)EquipmentMsg.AddMoralByCurrencyNoteResult);
                    break;
            }

            Main.UIManager.UIMain.RefreshResource();
            AddDiamondCostTimes();
        }
        else
        {
            NetFailResult((int)Protocol.Equipment, (int)EquipmentMsg.AddMoralByCurrencyNoteResult, result, msg);
        }
    }

    #endregion

    #region [ 公會系統 ]

    void RcvMsg_017_001(ByteArrayBuffer msg) 
    {
        // On OK, the payload is the current resources and then the guild info, in that order.
        byte result = msg.ReadByte();

        switch (result)
        {
            case (byte)Error.OK:

                RNet_NowResources n = new RNet_NowResources();
                n.Deserialize(msg);
                RNet_GuildInfo g = new RNet_GuildInfo();
                g.Deserialize(msg);

                // Gold, Food and Stone are overwritten with the server's values, not adjusted, and
                // the whole guild info is replaced before CheckGuild reads it.
                Main.SaveData.Gold = n.Gold;
                Main.SaveData.Food = n.Food;
                Main.SaveData.Stone = n.Stone;
                Main.SaveData.GuildInfo = g;
                Main.UIManager.UIGuildInfo.CheckGuild();
                AddDiamondCostTimes();
                break;
            // A result of 2 does not report an error; it sends message 17-12.
            case 2:
                SendMsg_017_012();
                break;
            case 5:
                GlobalFunction.MessageBox("公會訊息", "你已經加入一個公會");
                break;

            //═══以下與發生的UI위치＆時機有關



            case 103:
                break;

            //═══以下 跳泡泡訊息
            case 104:
                GlobalFunction.MessageBox("公會訊息", "此名稱已經被使用");
                break;

            // Results not listed above go to RcvResult_017 first; NetFailResult runs only if that
            // call returns false.
            default:
                if (!RcvResult_017(result))
                    NetFailResult((int)Protocol.Guild, (int)GuildMsg.CreateGuildResult, result, msg);
                break;
        }        
    }

    void RcvMsg_017_002(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();
        string Name; // 可改公會名字時會有大小會
        switch (result)
        {
            case 0:
                // The name must be read to consume the payload, but only the delegate is fired
                // afterward; SaveData is not changed here.
                Name = msg.ReadStringByByte();
 
                this.RunDelegate((int)Protocol.Guild, (int)GuildMsg.AlterGuildNameResult);
                break;
            case 1:
                SendMsg_017_012();
                break;

            //═══以下與發生的UI위치＆時機有關

            //═══以下 跳泡泡訊息
            case 103:
                GlobalFunction.MessageBox("公會訊息", "此名稱已經被使用");                
                break;

            default:
                if (!RcvResult_017(result))
                    NetFailResult((int)Protocol.Guild, (int)GuildMsg.AlterGuildNameResult, result, msg);
                break;
        }       
    }

    void RcvMsg_017_003(ByteArrayBuffer msg) 
    {
        byte result = msg.ReadByte();
        switch (result)
        {
            case 0:
                // The count is one byte, so a single reply lists at most 255 guilds. With a count
                // of 0 the UI still receives an empty list.
                byte listCount = msg.ReadByte();
                List<RNet_GuildList> guilds = new List<RNet_GuildList>();
                if (listCount != 0)
                {
                    RNet_GuildList g = new RNet_GuildList();
                    for (int i = 0; i < listCount; i++)
                    {
                        // RNet_GuildList is a struct, so each pass adds a copy of the entry just
                        // read.
                        g.Deserialize(msg);
                        guilds.Add(g);
                    }
                }
                Main.UIManager.UIGuildInfo.Act_RecMsg_017_003(guilds);
                break;
            case 1:
                SendMsg_017_012();
                break;
            default:
                if (!RcvResult_017(result))
                    NetFailResult((int)Protocol.Guild, (int)GuildMsg.SearchGuildResult, result, msg);
                break;
        }
    }
    
    void RcvMsg_017_004(ByteArrayBuffer msg) 
    {
        byte result = msg.ReadByte();

        switch (result)
        {
            case 0:
                
                
                // If the guild panel in chat is active, the join success closes that panel;
                // otherwise the guild info window handles the reply.
                if ((Main.UIManager.UIChat != null && Main.UIManager.UIChat.Pnl_Guild.gameObject.activeInHierarchy))
                {
                    Main.UIManager.UIChat.ClosePnlGuild(null, null);                  
                }
                else
                {
                    Main.UIManager.UIGuildInfo.Act_RecMsg_017_004();
                }
                break;
            case 1:
                SendMsg_017_012();
                break;
            default:
                if (!RcvResult_017(result))
                    NetFailResult((int)Protocol.Guild, (int)GuildMsg.JoinGuildResult, result, msg);
                break;
        }      
    }

    void RcvMsg_017_005(ByteArrayBuffer msg) 
    {
        byte result = msg.ReadByte();

        if (result == (byte)Error.OK)
        {
            // On success the leave message is read from the buffer; nothing else is updated by
            // this handler.
            string leaveMsg = msg.ReadStringByUShort();
        }
        else
        {   
            if (!RcvResult_017(result))
                NetFailResult((int)Protocol.Guild, (int)GuildMsg.LeaveGuildResult, result, msg);
        }
    }

    void RcvMsg_017_006(ByteArrayBuffer msg) 
    {
        byte result = msg.ReadByte();

        if (result == (byte)Error.OK)
        {
            Main.UIManager.UIGuildInfo.Act_RecMsg_017_006();
        }
        else
        {
            if (!RcvResult_017(result))
                NetFailResult((int)Protocol.Guild, (int)GuildMsg.ManageGuildResult, result, msg);
        }
    }

    void RcvMsg_017_007(ByteArrayBuffer msg) 
    {
        byte result = msg.ReadByte();

        if (result == (byte)Error.OK)
        {
            // The gold value is read from the buffer and applied to save data.
            int nowGold = msg.ReadInt();
            // The resource bar is refreshed after Gold is set, so it shows the new value.
            Main.SaveData.Gold = nowGold;
            Main.UIManager.UIGuildInfo.RefreshResourceBar();
            Main.UIManager.UIGuildInfo.Act_RecMsg_017_007();
        }
        else
        {
            if (!RcvResult_017(result))
                NetFailResult((int)Protocol.Guild, (int)GuildMsg.SendGoldToPresidentResult, result, msg);
        }            
    }

    void RcvMsg_017_008(ByteArrayBuffer msg) 
    {
        byte result = msg.ReadByte();

        if (result == (byte)Error.OK)
        {
            //主畫面有新郵件的貼圖
            byte kind = msg.ReadByte();
            int count = msg.ReadInt();

            Main.UIManager.UIMenuList.RefreshNewMail();
            Main.UIManager.UIGuildInfo.RefreshResourceBar();
        }
        else if (result == (byte)Error.CanJoinGuildTarget)
        {
            // 彈跳訊息
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MESSAGE_BOX, true, false);
            GlobalFunction.MessageBox("公會", "對方有公會.", true);

            SendMsg_017_012();
        }
        else
        {   
            if (!RcvResult_017(result))
                NetFailResult((int)Protocol.Guild, (int)GuildMsg.InviteGuildResult, result, msg);
        }
    }

    void RcvMsg_017_009(ByteArrayBuffer msg) 
    {
        byte result = msg.ReadByte();

        if (result == (byte)Error.OK)
        {
            string kickMsg = msg.ReadStringByUShort();
        }
        else
        {
            if (!RcvResult_017(result))
                NetFailResult((int)Protocol.Guild, (int)GuildMsg.JoinOrKickGuildResult, result, msg);
        }
    }

    void RcvMsg_017_010(ByteArrayBuffer msg) 
    {
        byte result = msg.ReadByte();

        switch (result)
        {
            case 0:
                // The count is a ushort, so up to 65535 messages. A new instance is created for
                // each entry before it is added to the list.
                ushort listCount = msg.ReadUShort();
                List<RNet_GuildMessage> g = new List<RNet_GuildMessage>();
                for (int i = 0; i < listCount; i++)
                {
                    RNet_GuildMessage msgs = new RNet_GuildMessage();
                    msgs.Deserialize(msg);
                    g.Add(msgs);
                }
                Main.UIManager.UIGuildInfo.Act_RecMsg_017_010(g);
                break;
            case 1:
                SendMsg_017_012();
                break;
            default:
                if (!RcvResult_017(result))
                    NetFailResult((int)Protocol.Guild, (int)GuildMsg.GetGlobalGuildMsgResult, result, msg);
                break;
        }
    }
    void RcvMsg_017_011(ByteArrayBuffer msg) 
    {
        byte result = msg.ReadByte();
        switch (result)
        {
            case 0:
                // The list is created before the count is read; this order does not affect what is
                // read from the buffer.
                List<RNet_GuildMessage> g = new List<RNet_GuildMessage>();
                ushort listCount = msg.ReadUShort();
                for (int i = 0; i < listCount; i++)
                {
                    RNet_GuildMessage msgs = new RNet_GuildMessage();
                    msgs.Deserialize(msg);
                    g.Add(msgs);
                }
                this.RunDelegate((int)Protocol.Guild, (int)GuildMsg.GetGuildMsgResult, g);
                break;
            // Results 1 and 2 pass the raw result byte to the delegate instead of a list, so
            // listeners must check the argument's type. These results skip RcvResult_017.
            case 1:    // no guild
            case 2:    // no message.
                this.RunDelegate((int)Protocol.Guild, (int)GuildMsg.GetGuildMsgResult, result);
                break;
            default:
                NetFailResult((int)Protocol.Guild, (int)GuildMsg.GetGuildMsgResult, result, msg);
                break;
        }
    }

    void RcvMsg_017_012(ByteArrayBuffer msg) 
    {
        var result = msg.ReadByte();

        // On success the guild info is stored in SaveData before the delegate receives it, then
        // the handler returns.
        if (result == 0)
        {
            RNet_GuildInfo guildInfo = new RNet_GuildInfo();

            guildInfo.Deserialize(msg);

            Main.SaveData.GuildInfo = guildInfo;

            this.RunDelegate((int)Protocol.Guild, (int)GuildMsg.GetGuildInfoResult, guildInfo);
            return;
        }
        else if (result == 1)
        {
            // 彈跳訊息
            this.RunDelegate((int)Protocol.Guild, (int)GuildMsg.GetGuildInfoResult);
        }
        else
        {
            if (!RcvResult_017(result))
                NetFailResult((int)Protocol.Guild, (int)GuildMsg.GetGuildInfoResult, result, msg);
        }
    }

    void RcvMsg_017_013(ByteArrayBuffer msg) 
    {
        var result = msg.ReadByte();

        if (result == 0)
        {
            RNet_Pvpinfo roomInfo = new RNet_Pvpinfo();
            // The room info is cleared before Deserialize fills it.
            roomInfo.clear();

            roomInfo.Deserialize(msg);

			// PvpStatus is set to Guild before ViewCity starts the guild battle view. Main mode is
			// cleared afterward.
			Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Guild;
            Main.FightDataManager.ViewCity(FightDataManage.Kind.GuildBattle, roomInfo);
            Main.MainSceneManager.ClearMainMode();
        }
        else
        {
            if (!RcvResult_017(result))
                NetFailResult((int)Protocol.Guild, (int)GuildMsg.ReadyToGuildBattleResult, result, msg);
        }
    }

    /// <summary>
    /// Mirrors RcvMsg_017_012, but it updates the guild info window directly instead of firing a
    /// delegate. Its failures are still reported under GetGuildInfoResult.
    /// </summary>
    void RcvMsg_017_014(ByteArrayBuffer msg)
    {
        var result = msg.ReadByte();

        if (result == 0)
        {
            RNet_GuildInfo g = new RNet_GuildInfo();
            g.Deserialize(msg);
            Main.SaveData.GuildInfo = g;

                Main.UIManager.UIGuildInfo.Act_RecMsg_017_012(g);

            return;
        }
        else if (result == 1)
        {
            // 彈跳訊息
            Main.UIManager.UIGuildInfo.Act_RcvResult_155();
        }
        else
        {

            if (!RcvResult_017(result))
                NetFailResult((int)Protocol.Guild, (int)GuildMsg.GetGuildInfoResult, result, msg);
        }
    }

    void RcvMsg_017_015(ByteArrayBuffer msg)
    {
        var result = msg.ReadByte();
        if (result == 0)
        {
            RNet_GuildInfo g = new RNet_GuildInfo();
            g.Deserialize(msg);
            // The guild info read here is passed only to the chat UI; SaveData.GuildInfo is left
            // unchanged.
            Main.UIManager.UIChat.SetupGuildUI(g);
        }
        else
        {
            NetFailResult((int)Protocol.Guild, (int)GuildMsg.GetGuildInfoByGlobalChatResult, result, msg);
        }
    }

    void RcvMsg_017_016(ByteArrayBuffer msg)
    {
        // The result byte is read but not checked, so the rank list is always parsed.
        var result = msg.ReadByte();

        // The list of rank entries, up to 65535 of them, comes first, followed by one more entry,
        // which the UI receives separately as nowRankData.
        ushort RankCount = msg.ReadUShort();
        RDBGuildRankData[] allRankData = new RDBGuildRankData[RankCount];

        for (int i = 0; i < allRankData.Length; i++)
        {
            allRankData[i] = new RDBGuildRankData();
            allRankData[i].Deserialize(msg);
        }

        RDBGuildRankData nowRankData = new RDBGuildRankData();
        nowRankData.Deserialize(msg);

        Main.UIManager.UIGuildInfo.UI_GuildRank.UpdateRankList(allRankData, nowRankData);
    }

    void RcvMsg_017_017(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == (byte)Error.OK)
        {
            // Active skills come first, then passive skills. Each list has its own ushort count,
            // and the count variable is reused for the second list.
            int count = msg.ReadUShort();
            RDBSkillInfo[] active = new RDBSkillInfo[count];
            for (int i = 0; i < count; i++)
            {
                active[i] = new RDBSkillInfo();
                active[i].Deserialize(msg);
            }
            RNet_GuildInfo g = Main.SaveData.GuildInfo;
            g.Base.ActiveSkill = active;

            count = msg.ReadUShort();
            RDBSkillInfo[] passive = new RDBSkillInfo[count];
            for (int i = 0; i < count; i++)
            {
                passive[i] = new RDBSkillInfo();
                passive[i].Deserialize(msg);
            }
            Main.SaveData.GuildInfo.Base.PassiveSkill = passive;

            //有劍技的技能等級則要刷新暫存劍技資料
            Main.UIManager.UIGuildInfo.RefreshResourceBar();

            //公會技能升級時，刷新劍技等級、隨時可更改
            MainSceneManager.kindRefresh = (int)MainSceneManager.RefreshKind.GUILD;

            if (MainSceneManager.kindRefresh == (int)MainSceneManager.RefreshKind.GUILD)
            {
                //先更改暫存資料
                GlobalFunction.SaveSkillSlot();
                if (MainSceneManager.OldSkillLaunchData != null)
                {
                    // Entries of OldSkillLaunchData and TmpSkillLaunchData are matched by
                    // position, so Tmp must be at least as long as Old.
                    for (int m = 0; m < MainSceneManager.OldSkillLaunchData.Length; m++)
                    {
                        // Only the first entry whose Index is 1, 2 or 3 is examined; the break
                        // ends the loop after it, whether or not its level changed.
                        if (MainSceneManager.OldSkillLaunchData[m].Index == 1 ||
                            MainSceneManager.OldSkillLaunchData[m].Index == 2 ||
                            MainSceneManager.OldSkillLaunchData[m].Index == 3)
                        {
                            if (MainSceneManager.OldSkillLaunchData[m].LV != MainSceneManager.TmpSkillLaunchData[m].LV)
                            {
                                MainSceneManager.OldSkillLaunchData[m].ID = MainSceneManager.TmpSkillLaunchData[m].ID;
                                MainSceneManager.OldSkillLaunchData[m].LV = MainSceneManager.TmpSkillLaunchData[m].LV;
                            }
                            break;
                        }
                    }
                }
                // kindRefresh is reset to None, so later code does not treat this as a pending
                // guild refresh.
                MainSceneManager.kindRefresh = (int)MainSceneManager.RefreshKind.None;
            }

            // Only the passive skill array goes to the delegate; active skills are stored in guild
            // info only.
            this.RunDelegate((int)Protocol.Guild, (int)GuildMsg.GetGuildAllSkillInfoResult, passive);
        }
    }

    void RcvMsg_017_018(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        switch (result)
        {
            case (byte)Error.OK:
                {
                    // On OK the order is cooldown (double), skill index (int), skill info,
                    // contribution (int), then DragonSoul (ushort).
                    double LockDownTime = msg.ReadDouble();
                    int SkillIdx = msg.ReadInt();
                    RDBSkillInfo skillInfo = new RDBSkillInfo();
                    skillInfo.Deserialize(msg);

                    int contribution = msg.ReadInt();
                    for (int i = 0; i < Main.SaveData.GuildInfo.Base.Member.Length; i++)
                    {
                        if (Main.SaveData.GuildInfo.Base.Member[i].ID == Main.SaveData.PlayerID)
                        {
                            // The contribution int is always read, and it is stored only when the
                            // player's ID is found among the members.
                            Main.SaveData.GuildInfo.Base.Member[i].Contribution = contribution;
                        }
                    }

                    Main.SaveData.DragonSoul = msg.ReadUShort();

                    // The skill index is 1-based here. For example, SkillIdx 3 writes cooldown
                    // slot 2. A SkillIdx of 0 would index −1.
                    Main.SaveData.GuildInfo.Base.SkillCoolTime[SkillIdx - 1] = LockDownTime;

                    Main.SaveData.GuildInfo.Base.UpdateSkillInfo(SkillIdx, skillInfo);

                    this.RunDelegate((int)Protocol.Guild, (int)GuildMsg.LevelUpGuildSkillResult, (ushort)SkillIdx);
                    break;
                }
            // For Error.Over only DragonSoul is read before the message is shown. Any other result
            // reads nothing more.
            case (byte)Error.Over:
                {
                    Main.SaveData.DragonSoul = msg.ReadUShort();
                    GlobalFunction.MessageBox("公會技能升級失敗", "龍魂不足", () => { }, () => { });
                    break;
                }
        }

        // The resource bar is refreshed for every result, including ones that match no case.
        Main.UIManager.UIGuildInfo.RefreshResourceBar();
    }

    void RcvMsg_017_019(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();
        if (result == (byte)Error.OK)
        {
            // The quantity byte exists only when the flag is true. Item slot 14 is set to it and a
            // message from mail table entry 560 is shown.
            if (msg.ReadBool())
            {
                Main.SaveData.ItemS.Quant[14] = msg.ReadByte();
                GlobalFunction.MessageBox("公會", Main.TableManager.GetMailData(560).message, () => { }, 0);
            }
        }
    }

    void RcvMsg_017_030(ByteArrayBuffer msg)
    {
        // Gold, Stone, the current soul count, the level-break flag and the level are read for
        // every code before the switch, so all codes share this prefix.
        var code = msg.ReadByte();
        Main.SaveData.Gold = msg.ReadInt();
        Main.SaveData.Stone = msg.ReadInt();
        Main.UIManager.UIMain.RefreshResource();
        var soulNow = msg.ReadUShort();
        var breakLevel = msg.ReadBool();
        int lv = msg.ReadInt();
        switch (code)
        {
            case 0:
                // Temporary flag 10049 is set to the level read above.
                RDBFlagTmpType flag = new RDBFlagTmpType();
                flag.EvntID = 10049;
                flag.EvntStatus = lv;
                Main.SaveData.FlagS.SetFlag_Temporary(flag);
                if (breakLevel)
                {
                    // Reward data follows in the buffer only when breakLevel is true.
                    ActionAfterRcv = null;
                    RNet_StruggleReward rewardData = new RNet_StruggleReward();
                    rewardData.Deserialize(msg);
                    for (int i = 0; i < rewardData.TreasureNum; i++)
                    {
                        if (rewardData.TreasureS[i].ID == 20018)
                        {
                            rewardData.TreasureS[i].Num = soulNow - Main.SaveData.DragonSoul;
                            break;
                        }
                    }
                    Main.SaveData.DragonSoul = soulNow;
                    GlobalFunction.MessageBox(rewardData.TreasureS, false, true, false, () =>
					{
						GlobalFunction.GuildActEventCallback();
					}, "恭喜獲得鍊金龍魂");
                }
                else
                {
                    // Without a level break, the effect plays on the confirm button, the data of
                    // activity 1 is shown, and the soul count and resource bar are updated at
                    // once.
                    var activityEffect = Main.UIManager.UIGuildInfo.Btn_01_Confirm.gameObject;
                    Main.RenderManager.ShowUILightObject(108, 1, activityEffect.gameObject,
                        activityEffect.gameObject.transform.position, activityEffect.gameObject.transform.position);
                    var actdata = Main.TableManager.GetActivityData(1);

                    Main.UIManager.UIGuildInfo.ShowActivity_SoulAlchemy(actdata);

                    Main.SaveData.DragonSoul = soulNow;
                    Main.UIManager.UIGuildInfo.RefreshResourceBar();
                }
                // Runs in both branches of code 0. Codes 1 and 2 do not update the level.
                Main.UIManager.UIGuildInfo.SetActDragonLevel(lv);

                break;
            case 1://level not enough

                break;
            case 2:
                GlobalFunction.MessageBox("公會活動訊息", "金礦不足", () => { }, (ushort)Error.OK);
                break;
            default:

                break;
        }


    }
    void RcvMsg_017_031(ByteArrayBuffer msg)
    {
        var code = msg.ReadByte();

        // Temporary flag 20023 is set for every code, since the int is always read right after the
        // code.
        RDBFlagTmpType flag = new RDBFlagTmpType();
        flag.EvntID = 20023;
        flag.EvntStatus = msg.ReadInt();
        Main.SaveData.FlagS.SetFlag_Temporary(flag);

        // maybe dragon level hit highest
        if (code == 0)
        {
            // Only code 0 carries DragonSoul and reward data. The resource bar refresh and the
            // delegate wait until the reward box's callback runs.
            Main.SaveData.DragonSoul = msg.ReadUShort();
            RNet_StruggleReward rewardData = new RNet_StruggleReward();
            rewardData.Deserialize(msg);

            GlobalFunction.MessageBox(rewardData.TreasureS, false, true, false, () =>
            {
                Main.UIManager.UIGuildInfo.RefreshResourceBar();
                RunDelegate((int)Protocol.Guild, (int)GuildMsg.GuildActDragonCandyChangeResult);
            }, "恭喜獲得其他會員分享的龍魂");
        }
    }

    void RcvMsg_017_032(ByteArrayBuffer msg)
    {
        var code = msg.ReadByte();
        if (code == 0)
        {
            List<RNet_GuildStoryReplaySerial> allreplays = new List<RNet_GuildStoryReplaySerial>();

            // The replay list comes first in the buffer, then the full guild info.
            ushort replaysCount = msg.ReadUShort();

            for (int i = 0; i < replaysCount; i++)
            {
                RNet_GuildStoryReplaySerial replaysSerial = new RNet_GuildStoryReplaySerial();
                replaysSerial.Deserialize(msg);

                allreplays.Add(replaysSerial);
            }

            RNet_GuildInfo guildInfo = new RNet_GuildInfo();

            guildInfo.Deserialize(msg);


            // The replay list goes to the story UI only when it is non-empty and the UI exists.
            if (allreplays.Count > 0 && Main.UIManager.UIGuildStory != null)
            {
                Main.UIManager.UIGuildStory.UpdateReplayList(allreplays);
            }

            // SaveData.GuildInfo must be replaced before the Fresh calls and the contribution
            // check below, both of which read it.
            Main.SaveData.GuildInfo = guildInfo;

            if (Main.UIManager.UIGuildStory != null)
            {
                Main.UIManager.UIGuildStory.FreshFieldPoints();
                Main.UIManager.UIGuildStory.FreshGoldTreasure();
                Main.UIManager.UIGuildStory.FreshNormalTreasure();
                Main.UIManager.UIGuildStory.FreshChallengeTreasure();
            }
            // Each condition narrows the next: tech 120 not yet open, mission 33 cleared, then
            // either enough contribution or a one-time notice.
            if (!Main.SaveData.Tech_Tree.Opened(120))//15關不能解鎖
            {
                if (guildInfo.Base.GuildStroyData.GetMissionIsClear(33))//15關Boss必須打過
                {
                    if (Main.SaveData.GuildInfo.Base.GetContribution(Main.SaveData.PlayerID) >= 300)//公會貢獻度足夠
                    {
                        SendMsg_017_012(false);//貢獻度足夠，解除15關禁制, 15 defbuff done in callback
                    }
                    else if (!Main.SaveData.FlagS.GetFlag_Infinity(352))
                    {
                        // The flag is set locally before the message and the send, so the notice
                        // appears only once even if this reply comes again.
                        Main.SaveData.FlagS.SetFlag_Infinity(352, true);
                        GlobalFunction.MessageBox("訊息", Main.TableManager.GetMailData(256).message, null, 0);
                        SendMsg_009_004(352);//send flag to sever
                    }
                }
            }
        }
        else
        {
            NetFailResult((int)Protocol.Guild, (int)GuildMsg.GetGuildBossResult, code, msg);
        }
    }
    void RcvMsg_017_033(ByteArrayBuffer msg)
    {
        var code = msg.ReadByte();
        if (code == 0)
        {
            RDBReplay replay = new RDBReplay();

            replay.Deserialize(msg);

            // A version of 0 or less is changed to REPLAY_VERSION_V100 before the replay is
            // viewed.
            if (replay.ReplayVersion <= 0)
                replay.ReplayVersion = NGUICommon.REPLAY_VERSION_V100;

            // Detail, story and card windows are closed and the story field is cleared before
            // ViewCity starts the replay with the guild story exit kind.
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_GENERAL_DETAIL);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_ALLIANCESTORY);
            Main.UIManager.CloseGameUI(Enum_UI.CardDetail);
            Main.MissionManager.ClearGuildStoryField();

            Main.FightDataManager.ViewCity(FightDataManage.Kind.Replay, replay, FightDataManage.ExitKind.GuildStroyBattle);

        }
        else if (code == 101)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_REPLAY, CONSTSTRING.UI_MAILBOX_BATTLERECORD_NO_REPLAY_DATA, ActionOK_ForNetFailResult, 0);
        }
        else
        {
            NetFailResult((int)Protocol.Guild, (int)GuildMsg.GetGuildStoryReplayInfoResult, code, msg);
        }
    }
    #endregion

    /// <summary>
    /// Runs when the effect of the tutorial equipment merge (16-2, type 8) ends. When the reply
    /// found step 302 pending, that step is shown now, so its guide does not cover the effect.
    /// </summary>
    void RcvMsg_016_002_CallBack(bool toShow)
    {
        if (toShow)
        {
            Main.BeginerManager.BeginerDo(302);
        }
    }
}
