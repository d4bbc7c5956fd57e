/*
 * Binds one guild member row in the UI to a Data_Member record and wires its buttons. The
 * constructor runs Initialization, which scans the row's child components and caches the labels,
 * sprites and buttons by object name. It then sets fixed label texts and attaches the Delete and
 * Research click handlers. GetData fills the row with level, index, name, contribution, offline
 * time and the boss and self markers, and decides which action buttons show. The handlers read the
 * last stored mData and go through message boxes to NetManage requests and the shared UIGuildInfo
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Shell_Member
{
    /// <summary>
    /// Last record passed to GetData. The click handlers read it when they run, so it must be set
    /// before any button is used.
    /// </summary>
    Data_Member mData;

    public UIButton Btn_M_O_Delete, Btn_M_O_Challenge, Btn_M_O_Leave, Btn_M_O_Research;

    public UISprite Sprite_M_O_king, Sprite_M_O_star, Sprite_O_Challenge, Sprite_M_O_Intro;

    public UILabel Lbl_M_O_Name, Lbl_M_O_Intro, Lbl_M_O_Number, Lbl_M_O_lv, Lbl_M_O_Offline, Lbl_O_Challenge, Lbl_O_Delete, Lbl_O_Research;

    GameObject gameObject;

    /// <summary>
    /// Name-to-case table shared by every instance and built once, during the first component of
    /// the first scan; the switch below depends on these numbers.
    /// </summary>
    static Dictionary<string, int> _dicUI;

    public Shell_Member(GameObject obj)
    {
        gameObject = obj;
        Initialization();
    }
    void Initialization()
    {
        // Passing true includes inactive children, so hidden buttons and labels are still found
        // and cached.
        MonoBehaviour[] vComps = gameObject.GetComponentsInChildren<MonoBehaviour>(true);        
        foreach (MonoBehaviour vC in vComps)
        {
            string vName = vC.gameObject.name; //名稱
            if (vName == null) continue;

            if (_dicUI == null)
            {
                _dicUI = new Dictionary<string, int>(16)
                {
                    { "Btn_M_O_Delete", 0 }, 
                    { "Btn_M_O_Challenge", 1 },
                    { "Btn_M_O_Leave", 2 },
                    { "Btn_M_O_Research", 3 },
                    { "Sprite_M_O_king", 4 }, 
                    { "Sprite_M_O_star", 5 }, 
                    { "Sprite_O_Challenge", 6 },
                    { "Lbl_M_O_Intro", 7 },
                    { "Sprite_M_O_Intro", 8 },
                    { "Lbl_M_O_Number", 9 },
                    { "Lbl_M_O_lv", 10 },
                    { "Lbl_M_O_Offline", 11 },
                    { "Lbl_M_O_Name", 12 },
                    { "Lbl_O_Challenge", 13 },
                    { "Lbl_O_Delete", 14 }
                    ,{ "Lbl_O_Research", 15 }
                };
            }
            int vCase;
            // Names not in the table are ignored, and when several children share a name the last
            // one visited wins. The type test matters because one GameObject can carry several
            // components of different types under the same name.
            if (_dicUI.TryGetValue(vName, out vCase))
            {
                switch (vCase)
                {
                    case 0://Btn_M_O_Delete
                        if (vC is UIButton)
                        {
                            Btn_M_O_Delete = (UIButton)vC;
                        }
                        break;
                    case 1://Btn_M_O_Challenge
                        if (vC is UIButton)
                        {
                            Btn_M_O_Challenge = (UIButton)vC;
                        }
                        break;
                    case 2://Btn_M_O_Leave
                        if (vC is UIButton)
                        {
                            Btn_M_O_Leave = (UIButton)vC;
                        }
                        break;
                    case 3://Btn_M_O_Research
                        if (vC is UIButton)
                            Btn_M_O_Research = (UIButton)vC;
                        break;
                    case 4://Sprite_M_O_king
                        if (vC is UISprite)
                            Sprite_M_O_king = (UISprite)vC;
                        break;
                    case 5://Sprite_M_O_star
                        if (vC is UISprite)
                            Sprite_M_O_star = (UISprite)vC;
                        break;
                    case 6://Sprite_O_Challenge
                        if (vC is UISprite)
                            Sprite_O_Challenge = (UISprite)vC;
                        break;
                    case 7://Lbl_M_O_Intro
                        if (vC is UILabel)
                            Lbl_M_O_Intro = (UILabel)vC;
                        break;
                    case 8://Sprite_M_O_Intro
                        if (vC is UISprite)
                            Sprite_M_O_Intro = (UISprite)vC;
                        break;
                    case 9://Lbl_M_O_Number
                        if (vC is UILabel)
                            Lbl_M_O_Number = (UILabel)vC;
                        break;
                    case 10://Lbl_M_O_lv
                        if (vC is UILabel)
                            Lbl_M_O_lv = (UILabel)vC;
                        break;
                    case 11://Lbl_M_O_Offline
                        if (vC is UILabel)
                            Lbl_M_O_Offline = (UILabel)vC;
                        break;
                    case 12://Lbl_M_O_Name
                        if (vC is UILabel)
                            Lbl_M_O_Name = (UILabel)vC;                        
                        break;
                    case 13://Lbl_O_Challenge
                        if (vC is UILabel)
                            Lbl_O_Challenge = (UILabel)vC;
                        break;
                    case 14://Lbl_O_Delete
                        if (vC is UILabel)
                            Lbl_O_Delete = (UILabel)vC;
                        break;
                    case 15://Lbl_O_Research
                        if (vC is UILabel)
                            Lbl_O_Research = (UILabel)vC;
                        break;
                }
            }
        }
        // These fixed captions are set after the scan, so both labels must have been found by
        // then.
        Lbl_O_Delete.text = "刪除";
        Lbl_O_Research.text = "Team";

        Btn_M_O_Challenge.gameObject.SetActive(true);

        // onClick is assigned, not added, so running Initialization again replaces these handlers
        // instead of stacking them.
        UIEventListener.Get(Btn_M_O_Delete.gameObject).onClick = Act_Btn_Remove;
        UIEventListener.Get(Btn_M_O_Research.gameObject).onClick = Act_Btn_Research;
    }

    /// <summary>
    /// activeSelf reflects only this object's own flag, not whether a parent is inactive.
    /// </summary>
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void GetData(Data_Member vData)
    {
        // A null record leaves the row and mData unchanged.
        if (vData == null)
        {
            return;
        }
        // A missing level label is taken to mean the fields are not populated yet, so the scan
        // runs again before any label is written.
        if (Lbl_M_O_lv == null)
        {
            Initialization();
        }
        Lbl_M_O_lv.text = string.Format(": {0}", vData.DragonLv);
        Lbl_M_O_Number.text = vData.Index.ToString();
        Lbl_M_O_Name.text = vData.MemberName;
        Lbl_M_O_Intro.text = string.Format(": {0}", vData.Contribution);

        // Offline time is measured against local DateTime.Now. For example, a LastLogin 2 h 30 min
        // ago gives TotalMinutes 150, which is over 60, so the star becomes star00_u and the label
        // reads 離線 : 0d 2h 30m. Sixty minutes or less counts as online and clears the label.
        TimeSpan vTime = DateTime.Now.Subtract(vData.LastLogin);
        if (vTime.TotalMinutes > 60)
        {
            Sprite_M_O_star.spriteName = "star00_u";
            Lbl_M_O_Offline.text = string.Format("離線 : {0}d {1}h {2}m"
                , vTime.Days
                , vTime.Hours
                , vTime.Minutes);            
        }
        else
        {
            Sprite_M_O_star.spriteName = "star00";
            Lbl_M_O_Offline.text = string.Empty;
        }
        // Boss rows hide the star and, further down, show the king sprite instead.
        Sprite_M_O_star.gameObject.SetActive(!vData.isBoss);
        // Kicking is offered only when the local player leads the guild and the row belongs to
        // someone else.
        Btn_M_O_Delete.gameObject.SetActive(Main.UIManager.UIGuildInfo.IamTheBoss && !vData.isMe);
        // vChange ends up as the visibility of the Research button.
        bool vChange = true;
        // The player's own row never shows Challenge or Research.
        if (vData.isMe)
        {
            GlobalFunction.SetActiveCarefully(Btn_M_O_Challenge.gameObject, false);
            vChange = false;
            GlobalFunction.SetActiveCarefully(Btn_M_O_Research.gameObject, vChange);
        }
        else
        {
            Sprite_O_Challenge.spriteName = "BTN_001_N";
            Lbl_O_Challenge.text = "切搓";
            GlobalFunction.SetActiveCarefully(Btn_M_O_Challenge.gameObject, true);
            // The handler is reassigned on every refresh of another member's row; assignment
            // replaces any earlier handler.
            UIEventListener.Get(Btn_M_O_Challenge.gameObject).onClick = Act_Btn_Challenge;

            // Research shows only when Beginer.Pass(36) is true, the alliance MemberCount is below
            // N1 of table parameter 108, and this member is not already listed in AllianceMember.
            // Every other path sets vChange to false.
            if (Main.SaveData.Beginer.Pass(36))
            {
                if (Main.SaveData.Mail.Alliance.MemberCount < Main.TableManager.GetParm(108).N1)
                {
                    // Entries with MemberID 0, 39 or 40 are skipped without changing vChange, and
                    // a match on this member's id stops the loop with false. For example, ids [0,
                    // 57] with vData.MemberId 57 skip index 0, match index 1 and hide the button;
                    // with vData.MemberId 12 the loop ends true.
                    for (int i = 0; i < Main.SaveData.Mail.AllianceMember.Length; i++)
                    {
                        if (Main.SaveData.Mail.AllianceMember[i].MemberID == 0)
                            continue;

                        if (Main.SaveData.Mail.AllianceMember[i].MemberID == 39)
                            continue;

                        if (Main.SaveData.Mail.AllianceMember[i].MemberID == 40)
                            continue;

                        if (Main.SaveData.Mail.AllianceMember[i].MemberID == vData.MemberId)
                        {
                            vChange = false;
                            break;
                        }
                        vChange = true;
                    }
                }
                else
                {
                    vChange = false;
                }
            }
            else
            {
                vChange = false;
            }
            GlobalFunction.SetActiveCarefully(Btn_M_O_Research.gameObject, vChange);

        }

        // The king sprite is optional; if the scan did not find it, no boss marker is shown.
        if (Sprite_M_O_king != null)
        {
            Sprite_M_O_king.gameObject.SetActive(vData.isBoss);
        }
        // Stored last, so the handlers see the record only after every widget has been updated for
        // it.
        mData = vData;
    }

    /// <summary>
    /// Rechecks leadership at click time, then asks for confirmation using the name currently shown
    /// on the label.
    /// </summary>
    private void Act_Btn_Remove(GameObject sender)
    {//剔除
        if (Main.UIManager.UIGuildInfo.IamTheBoss)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MESSAGE_BOX, true, false);
            Main.UIManager.UIMessageBox.Setup("公會訊息"
                , string.Format("是否要剔除 {0}?", Lbl_M_O_Name.text)
                , delegate
                {
                    // Runs on confirm and reads mData at that moment, and an id of 0 sends
                    // nothing. The server request goes out only if KickMemberByName first removes
                    // the member from the local guild info.
                    if (mData.MemberId == 0)
                        return;

                    if (Main.UIManager.UIGuildInfo.mGuildInfo.KickMemberByName(mData.MemberName))
                    {
                        Main.NetManage.SendMsg_017_007(mData.MemberId);
                    }
                    return;
                }
                , delegate
                {
                    return;
                }
            );
        }
    }

    private void Act_Btn_Leave(GameObject sender)
    {//退出
        GlobalFunction.MessageBox("公會訊息", "退出公會，您所屬的龍魂將化為零，並且無法使用公會技能，是否確認退出公會？"
            , delegate
            {
                Main.NetManage.SendMsg_017_006();
                Main.UIManager.UIGuildInfo.LeaveGuild();
                return;
            }
            , null
            );
    }

    /// <summary>
    /// The confirmation text comes from mail table entry 532. On confirm, the FRDPublicInfo screen
    /// is closed before the challenge request is sent for this member.
    /// </summary>
    private void Act_Btn_Challenge(GameObject sender)
    {//公會成員切磋
        GlobalFunction.MessageBox("公會", Main.TableManager.GetMailData(532).message
            , delegate
            {
                Main.UIManager.CloseGameUI(GAMEUI.FRDPublicInfo);
                Main.NetManage.SendMsg_017_013(mData.MemberId);
                return;
            }
            , delegate
            {
                return;
            }
        );
    }

    private void Act_Btn_Demiss(GameObject sender)
    {//移交
        if(Main.UIManager.UIGuildInfo.mGuildInfo.GetMemberCount() > 1)
        {
            GlobalFunction.MessageBox("公會", "確認要將權力的寶座交給他人?"
            , delegate
            {
                int vNewBossId;
                if (Main.UIManager.UIGuildInfo.mGuildInfo.MasterDemise(out vNewBossId))
                {
                    Main.NetManage.SendMsg_017_014(vNewBossId);
                }
                return;
            }
            , delegate
            {
                return;
            }
            );
        }
        else
        {
            GlobalFunction.MessageBox("公會", "解散公會，您所屬的龍魂將化為零，並且無法使用公會技能，確認要解散公會?"
            , delegate
            {
                Main.NetManage.SendMsg_017_014(0);
                return;
            }            
            , delegate
            {
                return;
            }
            );            
        }
    }

    /// <summary>
    /// Opens the message box and asks for confirmation with a fixed text, passing vParmCheck false
    /// through to MessageBox. The member id is turned into a string at click time, so the request
    /// uses the record stored at that moment.
    /// </summary>
    private void Act_Btn_Research(GameObject sender)
    {
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_MESSAGE_BOX, true, false);
        string joinResearchID = mData.MemberId.ToString();
        string vContent = CONSTSTRING.UI_MAILBOX_RESEARCH_JOIN_INFO_NO_DIAMONDS;
        bool vParmCheck = false;
            
        GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_ALLIANCE_LEVY, vContent
        , delegate
        {
            // The message action, the Rcv014002_OpenMsgBox flag and the ActionAfterRcv callback
            // are all set before the request is sent, so they are in place when its reply is
            // handled. The callback refreshes the member tab.
            GlobalFunction.SetMsgAction(GAMEUI.MessageBox, SMessageActionType.AllianceMember_Invite);
            Main.NetManage.Rcv014002_OpenMsgBox = true;
            Main.NetManage.ActionAfterRcv = delegate(object obj)
            {
                Main.UIManager.UIGuildInfo.UpdateTabMember();
                return;
            };

            Main.NetManage.SendMsg_014_024(joinResearchID);
            return;
        }
        , null
        , vParmCheck
        );
    }
}

/// <summary>
/// Plain record for one member row. Index and DragonLv are shown as given and Contribution after a
/// ': ' prefix. LastLogin drives the offline display, and isMe and isBoss choose which buttons and
/// markers appear.
/// </summary>
public class Data_Member
{
    public string Index;
    public string DragonLv;
    public string MemberName;
    public int MemberId;
    public DateTime LastLogin;
    public int Contribution;
    public bool isMe;
    public bool isBoss;
}
