/*
 * Runs the guild window. At Awake it binds child widgets by GameObject name and wires the click
 * and submit handlers. After that, the CurrentProcess setter is the single switch between panels:
 * create, search, announcement, members, join requests, intro, message board, skills, activities
 * and rank. Each switch hides the previous panel, rebuilds the tab highlight and left-side
 * buttons, and runs the matching InitPnl method. Guild data is read live from
 * Main.SaveData.GuildInfo. Network replies arrive through the Act_RecMsg/Act_RcvResult methods,
 * and many requests pair GlobalFunction.SetMsgAction with a callback on
 * Main.NetManage.ActionAfterRcv just before sending. Member and guild lists draw a fixed pool of
 * row shells over a data array, shifted by an index as the list scrolls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_GuildInfo : UIBase
{
    /// <summary>
    /// Parameterless action type for the pending guild search; FixedUpdate invokes it once its
    /// delay has passed.
    /// </summary>
    private delegate void delegateSendMsg();

    #region inspector link

    public UIButton Btn_T1;

    public UIButtonScale Btn_LeaveGuild;

    public UILabel Lbl_LeaveGuild;

    public UIDraggablePanel Pnl_OptionS;

    public UIButtonScale Btn_SendMsg;

    public UISprite Sprite_T1_Bg;

    public UILabel Lbl_T1;

    public UIButton Btn_T2;

    public UISprite Sprite_T2_Bg;

    public UILabel Lbl_T2;

    public UIButton Btn_T3;

    public UISprite Sprite_T3_Bg;

    public UISprite Sprite_01_Bg;

    public UISprite Sprite_01_Confirm_Pic_02;

    public UISprite Sprite_01_Confirm_Pic_01;

    public UISprite Sprite_Activity_Start_Pic1;

    public UISprite Sprite_Activity_Start_Pic2;

    public UISprite Sprite_Activity_Title_lv_0;

    public UISprite Sprite_C_GuildLv_0;

    public UISprite Sprite_O_Lv_0;

    public UISprite Sprite_R_GuildLv_1;

    public UILabel Lbl_T3;

    public UIButton Btn_T4;

    public UISprite Sprite_T4_Bg;

    public UILabel Lbl_T4;

    /// <summary>
    /// Red badge on tab 4; RefreshRedMail shows it only while GetDrawTreasureTimes is above zero.
    /// </summary>
    public UISprite Tab4_RedBG;
    public UILabel Tab4_RedLabel;

    public UIButton Btn_T5;

    /// <summary>
    /// Private, so StartComponentLinks never sets it; Initialization looks it up by name in the
    /// whole scene, and RefreshResourceBar toggles it.
    /// </summary>
    private GameObject Group_Resource;
    public UILabel Lbl_R_GuildLv;

    public UILabel Lbl_R_Soul;

    public UILabel Lbl_R_Stone;

    public UISprite Sprite_T5_Bg;

    public UILabel Lbl_T5;

    #region 公會公告

    public UIPanel Panel_Announcement;

    public UIInput Input_Ann_Intro;

    public UISprite Sprite_Ann_Intro_Bg;

    public UILabel Lbl_Ann_Intro;

    public UILabel Lbl_Ann_GuildName;

    public UILabel Lbl_Ann_GuildLvExplain;

    public UIButton Btn_Ann_Confirm;

    public UISprite Sprite_Ann_Confirm_Bg;

    public UILabel Lbl_Ann_Confirm_Content;

    public UILabel Lbl_Ann_Count;

    public UILabel Lbl_01_Confirm_Content;

    public UISprite Sprite_Ann_line;

    public UISprite Sprite_Ann_star;

    #endregion 公會公告

    #region 成員名單

    public UIPanel Panel_Member;

    public UIPanel Panel_MemberList;

    /// <summary>
    /// The myLoopObj on the same GameObject as Panel_MemberList; its option objects become
    /// ShellMemberS, and its OnOffset drives Event_OnMemberOffset.
    /// </summary>
    public myLoopObj Panel_MemberList_mLoopOption;

    public UIGrid Grid_MemberList;

    public UIDragPanelContents Option_Member;

    public UISprite Sprite_M_O_Bg;

    public UIButton Btn_M_O_Delete;

    public UISprite Sprite_O_Delete;

    public UILabel Lbl_O_Delete;

    public UILabel Lbl_M_O_Name;

    public UILabel Lbl_M_O_Intro;

    public UISprite Sprite_M_O_line;

    public UISprite Sprite_M_O_star;

    public UILabel Lbl_M_O_Number;

    public UIPanel Pnl_01_Confirm_02;

    public UILabel Lbl_M_O_lv;

    public UISprite Sprite_M_O_lv;

    public UISprite Sprite_Activity_Title_line01;

    public UISprite Sprite_Activity_Title_line02;

    public UIButton Btn_M_O_00;

    public UIPanel Panel_Activities;

    public UILabel Lbl_Activity_T;

    public UILabel Lbl_Activity_Title_lv;

    public UILabel Lbl_Activity_Title_point;

    public UILabel Lbl_Activity_Title_01;

    public UILabel Lbl_Activity_Info;

    public UISprite Sprite_O_00;

    public UILabel Lbl_O_00;

    public UISprite Sprite_M_O_king;

    public UIButton Btn_Activity_Start;

    #endregion 成員名單

    #region 公會技能

    public UIPanel Panel_Skills;

    public UIPanel Panel_Skillsrequip;

    public mLoopOption Panel_Skillsrequip_mLoopOption;

    public UIGrid Grid_Skillsequip;

    public UIDragPanelContents Option_Skillsequip;
    public UIButton Btn_SSG_equip;

    public UISprite Sprite_SSG_equip;

    public UILabel Lbl_SSG_equip;

    public UISprite Sprite_SSG_Bg;

    public UILabel Lbl_SSG_Name;

    public UISprite Sprite_SSG_ICON;

    public UISprite Sprite_SSG_nike;

    public UISprite Sprite_SSG_line;

    public UILabel Lbl_SSG_lvcd;

    public UIButton Btn_SSG_details;

    public UISprite Sprite_SSG_details;

    public UILabel Lbl_SSG_details;

    public UILabel Lbl_SSG_lv;

    public UIPanel Skills_Details;

    public UILabel Lbl_SS_Title;

    public UILabel Lbl_SS_00;

    public UISprite Sprite_SS_line;

    public UISprite Sprite_SS_I_Bg;

    public UIPanel Panel_SkillsrList;

    /// <summary>
    /// Private and bound only by StartComponentLinks from the Panel_SkillsrList object; reset to
    /// its start whenever the skills panel opens or a skill type is picked.
    /// </summary>
    private UIDraggablePanel Panel_SkillsrList_Drag;

    public UIGrid Grid_Skills;

    public UISprite Sprite_SS_Bg;

    public UILabel Lbl_SS_Name;

    public UISprite Sprite_SS_ICON;

    public UILabel Lbl_SS_lv;

    public UIButton Btn_SS_up;

    public UISprite Sprite_SS_up;

    public UILabel Lbl_SS_up;

    public UISprite Sprite_Exp_SS_Back;

    public UISprite Sprite_Exp_SS_Forward;

    public UISprite Sprite_SS_NO;

    public UISprite Sprite_SS_NO_2;

    #endregion 公會技能

    #region 尋找公會

    public UIPanel Panel_SelectGuild;

    public UIInput Input_SG_Search;

    public UILabel Lbl_SB_IS_Intro;

    public UILabel Lbl_SB_IS;

    public UISprite Sprite_SB_Bubble;

    public UISprite Sprite_SB_I_Bg;

    public UIPanel Panel_GuildList;

    /// <summary>
    /// Pooled row list for search results; Initialization wraps each option object in an
    /// mSelectGuildShell.
    /// </summary>
    public myLoopObj Panel_GuildList_mLoopOption;

    public UIGrid Grid_GuildList;

    public UISprite Sprite_SG_O_Bg;

    public UIButton Btn_SG_O_Apply;

    public UISprite Sprite_O_A_Bg;

    public UILabel Lbl_O_A_Apply;

    public UILabel Lbl_SG_O_Name;

    public UILabel Lbl_SG_O_Intro;

    public UISprite Sprite_SG_O_line;

    public UISprite Sprite_SG_O_star;

    public UILabel Lbl_SG_O_Number;

    #endregion 尋找公會

    #region 創立公會

    public UIPanel Panel_CreateGuild;

    public UIInput Input_C_Name;

    public UISprite Sprite_C_Name_Bg;

    /// <summary>
    /// Highlight on the name field; it stays enabled while the name input is empty, and the input
    /// handler clears its colour.
    /// </summary>
    public TweenColor Sprite_C_Name_Effect;

    public UILabel Lbl_C_Name;

    public UIInput Input_C_Intro;

    public UISprite Sprite_C_Intro_Bg;

    public TweenColor Sprite_C_Intro_Effect;

    public UILabel Lbl_C_Intro;

    public UILabel Lbl_G_C_Name;

    public UILabel Lbl_G_C_Intro;

    public UIButton Btn_C_Confirm;

    public UISprite Sprite_C_Confirm_Bg;

    public UILabel Lbl_C_Confirm_Content;

    public UILabel Lbl_G_C_I_Count;

    public UILabel Label_I_Food;

    public UILabel Label_I_line;
    public UILabel Label_I_Stone;
    public UILabel Lbl_Activity_Start_Content;
    public UILabel Label_I_Gold;

    public UILabel Label_I_Lv;

    public UISprite Sprite_I_Food;

    public UISprite Sprite_I_Lv;

    public UISprite Sprite_I_Gold;

    public UISprite Sprite_I_Stone;

    public UISprite Sprite_I_line;

    #endregion 創立公會

    #region 聊天留言

    public UIPanel Panel_Message;

    public UIInput Input_Msg;

    public UILabel Lbl_Msg_Intro;

    public UILabel Lbl_Msg_Conent;

    public UISprite Sprite_Msg_Bubble;

    public UISprite Sprite_Msg_I_Bg;

    public UIPanel Panel_MsgList;

    public UIPanel Panel_Activity_SoulAlchemy;

    public UIButton Btn_01_Confirm;

    /// <summary>
    /// Listener whose onClick ShowActivity_SoulAlchemy assigns directly; it only flips
    /// SoulAlchemy_IsSingle to true.
    /// </summary>
    public UIEventListener Btn_Alchemy_Single;

    /// <summary>
    /// Selects the full option; ShowActivity_SoulAlchemy removes its click handler once the dragon
    /// activity flag is non-zero.
    /// </summary>
    public UIEventListener Btn_Alchemy_Full;

    public UILabel Lbl_AS_Intro;

    public UILabel Lbl_AS_Price;

    public UILabel Lbl_AF_Intro;

    public UILabel Lbl_AF_Price;

    public UISprite Sprite_AS_Confirm;

    public UISprite Sprite_AF_Confirm;

    public UILabel Lbl_01_Intro_Title;

    public UILabel Lbl_01_Intro_Content;

    /// <summary>
    /// Paged message list; its OnUpdate calls Event_mLoopMsg_Update, and its ListData holds the
    /// mMsg_Data used for merging.
    /// </summary>
    public mLoopOption Panel_MsgList_mLoopOption;

    public UIGrid Grid_MsgList;

    public UISprite Sprite_OM_Bg;

    public UILabel Lbl_OM_Name;

    public UILabel Lbl_OM_Intro;

    public UISprite Sprite_OM_line;

    public UISprite Sprite_OM_king;

    #endregion 聊天留言

    public UISprite Sprite_P_Right;

    public UIPanel Panel_Apply;

    public UILabel Lbl_A_List;

    public UIPanel Panel_ApplyList;

    public mLoopOption Panel_ApplyList_mLoopOption;

    public UIGrid Grid_ApplyList;

    public UISprite Sprite_OA_Bg;

    public UIButton Btn_OA_N;

    public UISprite Sprite_OA_N;

    public UILabel Lbl_OA_N;

    public UILabel Lbl_OA_Name;

    public UISprite Sprite_OA_line;

    public UISprite Sprite_OA_star;

    public UILabel Lbl_OA_Number;

    public UILabel Lbl_OA_lv;

    public UISprite Sprite_OA_lv;

    public UIButton Btn_OA_Y;

    public UISprite Sprite_OA_Y_0;

    public UISprite Sprite_OA_Y_1;

    public UISprite Sprite_A_Art_0;

    public UISprite Sprite_A_Art_1;

    public UISprite Sprite_A_Art_2;

    public UISprite Sprite_A_Art_3;

    public UISprite Sprite_A_Art_4;

    public UISprite Sprite_A_Art_5;

    public UIGrid Grid;

    /// <summary>
    /// Template for the left-side buttons. Initialization renames it "0" and makes it the first
    /// entry, and ButtonLink clones it for every further entry.
    /// </summary>
    public GameObject Btn_Option;

    public UISprite Sprite_O_Bg;

    public UILabel Lbl_O;

    public UISprite Sprite_P_Left;

    public UISprite Sprite_Background;

    public UIPanel Title;

    public UILabel Lbl_Title;

    public UISprite Sprite_title;

    public UIButton Btn_Back;

    /// <summary>
    /// A wrapper object rather than a component; StartComponentLinks constructs it from the
    /// Panel_GuildRank GameObject.
    /// </summary>
    public UI_GuildRank UI_GuildRank;

    #endregion inspector link

    #region components

    /// <summary>
    /// Walks every MonoBehaviour below this object, inactive ones included because of the true
    /// argument, and assigns each field whose expected type matches the component. An object with
    /// several components is visited once per component. That is how Panel_MemberList,
    /// Panel_GuildList and similar names can fill both a panel field and a loop-list field. When
    /// two objects share a name, the one visited last wins. Names that are never matched leave the
    /// inspector value in place.
    /// </summary>
    private void StartComponentLinks()
    {
        MonoBehaviour[] mbs = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < mbs.Length; i++)
        {
            string _GoName = mbs[i].gameObject.name;
            switch (_GoName)
            {
                // The scene object is named "BtnBack" while the field is Btn_Back, so renaming
                // either side breaks the binding.
                case "BtnBack":
                    if (mbs[i] is UIButton) { Btn_Back = mbs[i] as UIButton; }
                    break;
                case "Btn_T1":
                    if (mbs[i] is UIButton) { Btn_T1 = mbs[i] as UIButton; }
                    break;
                case "Btn_LeaveGuild":
                    if (mbs[i] is UIButtonScale) { Btn_LeaveGuild = mbs[i] as UIButtonScale; }
                    break;
                case "Lbl_LeaveGuild":
                    if (mbs[i] is UILabel) { Lbl_LeaveGuild = mbs[i] as UILabel; }
                    break;
                case "Pnl_OptionS":
                    if (mbs[i] is UIDraggablePanel) { Pnl_OptionS = mbs[i] as UIDraggablePanel; }
                    break;
                case "Btn_SendMsg":
                    if (mbs[i] is UIButtonScale) { Btn_SendMsg = mbs[i] as UIButtonScale; }
                    break;
                case "Sprite_T1_Bg":
                    if (mbs[i] is UISprite) { Sprite_T1_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_T1":
                    if (mbs[i] is UILabel) { Lbl_T1 = mbs[i] as UILabel; }
                    break;
                case "Btn_T2":
                    if (mbs[i] is UIButton) { Btn_T2 = mbs[i] as UIButton; }
                    break;
                case "Sprite_T2_Bg":
                    if (mbs[i] is UISprite) { Sprite_T2_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_T2":
                    if (mbs[i] is UILabel) { Lbl_T2 = mbs[i] as UILabel; }
                    break;
                case "Btn_T3":
                    if (mbs[i] is UIButton) { Btn_T3 = mbs[i] as UIButton; }
                    break;
                case "Sprite_T3_Bg":
                    if (mbs[i] is UISprite) { Sprite_T3_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_T3":
                    if (mbs[i] is UILabel) { Lbl_T3 = mbs[i] as UILabel; }
                    break;
                case "Btn_T4":
                    if (mbs[i] is UIButton) { Btn_T4 = mbs[i] as UIButton; }
                    break;
                case "Sprite_T4_Bg":
                    if (mbs[i] is UISprite) { Sprite_T4_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_T4":
                    if (mbs[i] is UILabel) { Lbl_T4 = mbs[i] as UILabel; }
                    break;
                case "Tab4_RedLabel":
                    if (mbs[i] is UILabel) { Tab4_RedLabel = mbs[i] as UILabel; }
                    break;
                case "Tab4_RedBG":
                    if (mbs[i] is UISprite) { Tab4_RedBG = mbs[i] as UISprite; }
                    break;
                case "Btn_T5":
                    if (mbs[i] is UIButton) { Btn_T5 = mbs[i] as UIButton; }
                    break;
                case "Sprite_T5_Bg":
                    if (mbs[i] is UISprite) { Sprite_T5_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_T5":
                    if (mbs[i] is UILabel) { Lbl_T5 = mbs[i] as UILabel; }
                    break;
                case "Panel_Announcement":
                    if (mbs[i] is UIPanel) { Panel_Announcement = mbs[i] as UIPanel; }
                    break;
                case "Panel_Activities":
                    if (mbs[i] is UIPanel) { Panel_Activities = mbs[i] as UIPanel; }
                    break;
                case "Lbl_Activity_T":
                    if (mbs[i] is UILabel) { Lbl_Activity_T = mbs[i] as UILabel; }
                    break;
                case "Lbl_Activity_Title_lv":
                    if (mbs[i] is UILabel) { Lbl_Activity_Title_lv = mbs[i] as UILabel; }
                    break;
                case "Lbl_Activity_Title_point":
                    if (mbs[i] is UILabel) { Lbl_Activity_Title_point = mbs[i] as UILabel; }
                    break;
                case "Lbl_Activity_Title_01":
                    if (mbs[i] is UILabel) { Lbl_Activity_Title_01 = mbs[i] as UILabel; }
                    break;
                case "Lbl_Activity_Info":
                    if (mbs[i] is UILabel) { Lbl_Activity_Info = mbs[i] as UILabel; }
                    break;
                case "Input_Ann_Intro":
                    if (mbs[i] is UIInput) { Input_Ann_Intro = mbs[i] as UIInput; }
                    break;
                case "Sprite_Ann_Intro_Bg":
                    if (mbs[i] is UISprite) { Sprite_Ann_Intro_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_Ann_Intro":
                    if (mbs[i] is UILabel) { Lbl_Ann_Intro = mbs[i] as UILabel; }
                    break;
                case "Lbl_Ann_GuildName":
                    if (mbs[i] is UILabel) { Lbl_Ann_GuildName = mbs[i] as UILabel; }
                    break;
                case "Lbl_Ann_GuildLvExplain":
                    if (mbs[i] is UILabel) { Lbl_Ann_GuildLvExplain = mbs[i] as UILabel; }
                    break;
                case "Btn_Ann_Confirm":
                    if (mbs[i] is UIButton) { Btn_Ann_Confirm = mbs[i] as UIButton; }
                    break;
                case "Sprite_Ann_Confirm_Bg":
                    if (mbs[i] is UISprite) { Sprite_Ann_Confirm_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_Ann_Confirm_Content":
                    if (mbs[i] is UILabel) { Lbl_Ann_Confirm_Content = mbs[i] as UILabel; }
                    break;
                case "Lbl_Ann_Count":
                    if (mbs[i] is UILabel) { Lbl_Ann_Count = mbs[i] as UILabel; }
                    break;
                case "Lbl_R_GuildLv":
                    if (mbs[i] is UILabel) { Lbl_R_GuildLv = mbs[i] as UILabel; }
                    break;
                case "Lbl_R_Soul":
                    if (mbs[i] is UILabel) { Lbl_R_Soul = mbs[i] as UILabel; }
                    break;
                case "Lbl_R_Stone":
                    if (mbs[i] is UILabel) { Lbl_R_Stone = mbs[i] as UILabel; }
                    break;
                case "Lbl_Activity_Start_Content":
                    if (mbs[i] is UILabel) { Lbl_Activity_Start_Content = mbs[i] as UILabel; }
                    break;
                case "Sprite_Ann_line":
                    if (mbs[i] is UISprite) { Sprite_Ann_line = mbs[i] as UISprite; }
                    break;
                case "Sprite_Ann_star":
                    if (mbs[i] is UISprite) { Sprite_Ann_star = mbs[i] as UISprite; }
                    break;
                case "Panel_Activity_SoulAlchemy":
                    if (mbs[i] is UIPanel) { Panel_Activity_SoulAlchemy = mbs[i] as UIPanel; }
                    break;
                case "Btn_01_Confirm":
                    if (mbs[i] is UIButton) { Btn_01_Confirm = mbs[i] as UIButton; }
                    break;
                case "Btn_Alchemy_Single":
                    if (mbs[i] is UIEventListener) { Btn_Alchemy_Single = mbs[i] as UIEventListener; }
                    break;
                case "Btn_Alchemy_Full":
                    if (mbs[i] is UIEventListener) { Btn_Alchemy_Full = mbs[i] as UIEventListener; }
                    break;
                case "Lbl_AS_Intro":
                    if (mbs[i] is UILabel) { Lbl_AS_Intro = mbs[i] as UILabel; }
                    break;
                case "Lbl_AS_Price":
                    if (mbs[i] is UILabel) { Lbl_AS_Price = mbs[i] as UILabel; }
                    break;
                case "Lbl_AF_Intro":
                    if (mbs[i] is UILabel) { Lbl_AF_Intro = mbs[i] as UILabel; }
                    break;
                case "Lbl_AF_Price":
                    if (mbs[i] is UILabel) { Lbl_AF_Price = mbs[i] as UILabel; }
                    break;
                case "Sprite_AS_Confirm":
                    if (mbs[i] is UISprite) { Sprite_AS_Confirm = mbs[i] as UISprite; }
                    break;
                case "Sprite_AF_Confirm":
                    if (mbs[i] is UISprite) { Sprite_AF_Confirm = mbs[i] as UISprite; }
                    break;
                case "Lbl_01_Intro_Title":
                    if (mbs[i] is UILabel) { Lbl_01_Intro_Title = mbs[i] as UILabel; }
                    break;
                case "Lbl_01_Intro_Content":
                    if (mbs[i] is UILabel) { Lbl_01_Intro_Content = mbs[i] as UILabel; }
                    break;
                case "Panel_Member":
                    if (mbs[i] is UIPanel) { Panel_Member = mbs[i] as UIPanel; }
                    break;
                // No type check here, so the wrapper is built once for each MonoBehaviour on that
                // object, and the last one built is kept.
                case "Panel_GuildRank":
                    UI_GuildRank = new UI_GuildRank(mbs[i].gameObject);
                    break;
                case "Panel_MemberList":
                    if (mbs[i] is UIPanel) { Panel_MemberList = mbs[i] as UIPanel; }
                    if (mbs[i] is myLoopObj) { Panel_MemberList_mLoopOption = mbs[i] as myLoopObj; }
                    break;
                case "Grid_MemberList":
                    if (mbs[i] is UIGrid) { Grid_MemberList = mbs[i] as UIGrid; }
                    break;
                case "Option_Member":
                    if (mbs[i] is UIDragPanelContents) { Option_Member = mbs[i] as UIDragPanelContents; }
                    break;
                case "Sprite_M_O_Bg":
                    if (mbs[i] is UISprite) { Sprite_M_O_Bg = mbs[i] as UISprite; }
                    break;
                case "Btn_M_O_Delete":
                    if (mbs[i] is UIButton) { Btn_M_O_Delete = mbs[i] as UIButton; }
                    break;
                case "Btn_Activity_Start":
                    if (mbs[i] is UIButton) { Btn_Activity_Start = mbs[i] as UIButton; }
                    break;
                case "Sprite_O_Delete":
                    if (mbs[i] is UISprite) { Sprite_O_Delete = mbs[i] as UISprite; }
                    break;
                case "Lbl_O_Delete":
                    if (mbs[i] is UILabel) { Lbl_O_Delete = mbs[i] as UILabel; }
                    break;
                case "Lbl_M_O_Name":
                    if (mbs[i] is UILabel) { Lbl_M_O_Name = mbs[i] as UILabel; }
                    break;
                case "Lbl_M_O_Intro":
                    if (mbs[i] is UILabel) { Lbl_M_O_Intro = mbs[i] as UILabel; }
                    break;
                case "Sprite_M_O_line":
                    if (mbs[i] is UISprite) { Sprite_M_O_line = mbs[i] as UISprite; }
                    break;
                case "Sprite_M_O_star":
                    if (mbs[i] is UISprite) { Sprite_M_O_star = mbs[i] as UISprite; }
                    break;
                case "Lbl_M_O_Number":
                    if (mbs[i] is UILabel) { Lbl_M_O_Number = mbs[i] as UILabel; }
                    break;
                case "Lbl_M_O_lv":
                    if (mbs[i] is UILabel) { Lbl_M_O_lv = mbs[i] as UILabel; }
                    break;
                case "Sprite_M_O_lv":
                    if (mbs[i] is UISprite) { Sprite_M_O_lv = mbs[i] as UISprite; }
                    break;
                case "Sprite_Activity_Title_line01":
                    if (mbs[i] is UISprite) { Sprite_Activity_Title_line01 = mbs[i] as UISprite; }
                    break;
                case "Sprite_Activity_Title_line02":
                    if (mbs[i] is UISprite) { Sprite_Activity_Title_line02 = mbs[i] as UISprite; }
                    break;
                case "Btn_M_O_00":
                    if (mbs[i] is UIButton) { Btn_M_O_00 = mbs[i] as UIButton; }
                    break;
                case "Sprite_O_00":
                    if (mbs[i] is UISprite) { Sprite_O_00 = mbs[i] as UISprite; }
                    break;
                case "Lbl_O_00":
                    if (mbs[i] is UILabel) { Lbl_O_00 = mbs[i] as UILabel; }
                    break;
                case "Sprite_M_O_king":
                    if (mbs[i] is UISprite) { Sprite_M_O_king = mbs[i] as UISprite; }
                    break;
                case "Pnl_01_Confirm_02":
                    if (mbs[i] is UIPanel) { Pnl_01_Confirm_02 = mbs[i] as UIPanel; }
                    break;
                case "Panel_Skills":
                    if (mbs[i] is UIPanel) { Panel_Skills = mbs[i] as UIPanel; }
                    break;
                case "Panel_Skillsrequip":
                    if (mbs[i] is UIPanel) { Panel_Skillsrequip = mbs[i] as UIPanel; }
                    if (mbs[i] is mLoopOption) { Panel_Skillsrequip_mLoopOption = mbs[i] as mLoopOption; }
                    break;
                case "Grid_Skillsequip":
                    if (mbs[i] is UIGrid) { Grid_Skillsequip = mbs[i] as UIGrid; }
                    break;
                case "Option_Skillsequip":
                    if (mbs[i] is UIDragPanelContents) { Option_Skillsequip = mbs[i] as UIDragPanelContents; }
                    break;
                case "Btn_SSG_equip":
                    if (mbs[i] is UIButton) { Btn_SSG_equip = mbs[i] as UIButton; }
                    break;
                case "Sprite_SSG_equip":
                    if (mbs[i] is UISprite) { Sprite_SSG_equip = mbs[i] as UISprite; }
                    break;
                case "Lbl_SSG_equip":
                    if (mbs[i] is UILabel) { Lbl_SSG_equip = mbs[i] as UILabel; }
                    break;
                case "Sprite_SSG_Bg":
                    if (mbs[i] is UISprite) { Sprite_SSG_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_SSG_Name":
                    if (mbs[i] is UILabel) { Lbl_SSG_Name = mbs[i] as UILabel; }
                    break;
                case "Sprite_SSG_ICON":
                    if (mbs[i] is UISprite) { Sprite_SSG_ICON = mbs[i] as UISprite; }
                    break;
                case "Sprite_SSG_nike":
                    if (mbs[i] is UISprite) { Sprite_SSG_nike = mbs[i] as UISprite; }
                    break;
                case "Sprite_SSG_line":
                    if (mbs[i] is UISprite) { Sprite_SSG_line = mbs[i] as UISprite; }
                    break;
                case "Lbl_SSG_lvcd":
                    if (mbs[i] is UILabel) { Lbl_SSG_lvcd = mbs[i] as UILabel; }
                    break;
                case "Btn_SSG_details":
                    if (mbs[i] is UIButton) { Btn_SSG_details = mbs[i] as UIButton; }
                    break;
                case "Sprite_SSG_details":
                    if (mbs[i] is UISprite) { Sprite_SSG_details = mbs[i] as UISprite; }
                    break;
                case "Lbl_SSG_details":
                    if (mbs[i] is UILabel) { Lbl_SSG_details = mbs[i] as UILabel; }
                    break;
                case "Lbl_SSG_lv":
                    if (mbs[i] is UILabel) { Lbl_SSG_lv = mbs[i] as UILabel; }
                    break;
                case "Skills_Details":
                    if (mbs[i] is UIPanel) { Skills_Details = mbs[i] as UIPanel; }
                    break;
                case "Lbl_SS_Title":
                    if (mbs[i] is UILabel) { Lbl_SS_Title = mbs[i] as UILabel; }
                    break;
                case "Lbl_SS_00":
                    if (mbs[i] is UILabel) { Lbl_SS_00 = mbs[i] as UILabel; }
                    break;
                case "Sprite_SS_line":
                    if (mbs[i] is UISprite) { Sprite_SS_line = mbs[i] as UISprite; }
                    break;
                case "Sprite_SS_I_Bg":
                    if (mbs[i] is UISprite) { Sprite_SS_I_Bg = mbs[i] as UISprite; }
                    break;
                case "Panel_SkillsrList":
                    if (mbs[i] is UIPanel) { Panel_SkillsrList = mbs[i] as UIPanel; }
                    if (mbs[i] is UIDraggablePanel) { Panel_SkillsrList_Drag = mbs[i] as UIDraggablePanel; }
                    break;
                case "Grid_Skills":
                    if (mbs[i] is UIGrid) { Grid_Skills = mbs[i] as UIGrid; }
                    break;
                case "Sprite_SS_Bg":
                    if (mbs[i] is UISprite) { Sprite_SS_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_SS_Name":
                    if (mbs[i] is UILabel) { Lbl_SS_Name = mbs[i] as UILabel; }
                    break;
                case "Sprite_SS_ICON":
                    if (mbs[i] is UISprite) { Sprite_SS_ICON = mbs[i] as UISprite; }
                    break;
                case "Lbl_SS_lv":
                    if (mbs[i] is UILabel) { Lbl_SS_lv = mbs[i] as UILabel; }
                    break;
                case "Btn_SS_up":
                    if (mbs[i] is UIButton) { Btn_SS_up = mbs[i] as UIButton; }
                    break;
                case "Sprite_SS_up":
                    if (mbs[i] is UISprite) { Sprite_SS_up = mbs[i] as UISprite; }
                    break;
                case "Sprite_Activity_Title_lv_0":
                    if (mbs[i] is UISprite) { Sprite_Activity_Title_lv_0 = mbs[i] as UISprite; }
                    break;
                case "Sprite_C_GuildLv_0":
                    if (mbs[i] is UISprite) { Sprite_C_GuildLv_0 = mbs[i] as UISprite; }
                    break;
                case "Sprite_O_Lv_0":
                    if (mbs[i] is UISprite) { Sprite_O_Lv_0 = mbs[i] as UISprite; }
                    break;
                case "Sprite_R_GuildLv_1":
                    if (mbs[i] is UISprite) { Sprite_R_GuildLv_1 = mbs[i] as UISprite; }
                    break;
                case "Lbl_SS_up":
                    if (mbs[i] is UILabel) { Lbl_SS_up = mbs[i] as UILabel; }
                    break;
                case "Sprite_Exp_SS_Back":
                    if (mbs[i] is UISprite) { Sprite_Exp_SS_Back = mbs[i] as UISprite; }
                    break;
                case "Sprite_Exp_SS_Forward":
                    if (mbs[i] is UISprite) { Sprite_Exp_SS_Forward = mbs[i] as UISprite; }
                    break;
                case "Sprite_SS_NO":
                    if (mbs[i] is UISprite) { Sprite_SS_NO = mbs[i] as UISprite; }
                    break;
                case "Sprite_SS_NO_2":
                    if (mbs[i] is UISprite) { Sprite_SS_NO_2 = mbs[i] as UISprite; }
                    break;
                case "Panel_SelectGuild":
                    if (mbs[i] is UIPanel) { Panel_SelectGuild = mbs[i] as UIPanel; }
                    break;
                case "Input_SG_Search":
                    if (mbs[i] is UIInput) { Input_SG_Search = mbs[i] as UIInput; }
                    break;
                case "Lbl_SB_IS_Intro":
                    if (mbs[i] is UILabel) { Lbl_SB_IS_Intro = mbs[i] as UILabel; }
                    break;
                case "Lbl_SB_IS":
                    if (mbs[i] is UILabel) { Lbl_SB_IS = mbs[i] as UILabel; }
                    break;
                case "Sprite_SB_Bubble":
                    if (mbs[i] is UISprite) { Sprite_SB_Bubble = mbs[i] as UISprite; }
                    break;
                case "Sprite_SB_I_Bg":
                    if (mbs[i] is UISprite) { Sprite_SB_I_Bg = mbs[i] as UISprite; }
                    break;
                case "Panel_GuildList":
                    if (mbs[i] is UIPanel) { Panel_GuildList = mbs[i] as UIPanel; }
                    if (mbs[i] is myLoopObj) { Panel_GuildList_mLoopOption = mbs[i] as myLoopObj; }
                    break;
                case "Grid_GuildList":
                    if (mbs[i] is UIGrid) { Grid_GuildList = mbs[i] as UIGrid; }
                    break;
                case "Sprite_SG_O_Bg":
                    if (mbs[i] is UISprite) { Sprite_SG_O_Bg = mbs[i] as UISprite; }
                    break;
                case "Btn_SG_O_Apply":
                    if (mbs[i] is UIButton) { Btn_SG_O_Apply = mbs[i] as UIButton; }
                    break;
                case "Sprite_O_A_Bg":
                    if (mbs[i] is UISprite) { Sprite_O_A_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_O_A_Apply":
                    if (mbs[i] is UILabel) { Lbl_O_A_Apply = mbs[i] as UILabel; }
                    break;
                case "Lbl_SG_O_Name":
                    if (mbs[i] is UILabel) { Lbl_SG_O_Name = mbs[i] as UILabel; }
                    break;
                case "Lbl_SG_O_Intro":
                    if (mbs[i] is UILabel) { Lbl_SG_O_Intro = mbs[i] as UILabel; }
                    break;
                case "Sprite_SG_O_line":
                    if (mbs[i] is UISprite) { Sprite_SG_O_line = mbs[i] as UISprite; }
                    break;
                case "Sprite_SG_O_star":
                    if (mbs[i] is UISprite) { Sprite_SG_O_star = mbs[i] as UISprite; }
                    break;
                case "Lbl_SG_O_Number":
                    if (mbs[i] is UILabel) { Lbl_SG_O_Number = mbs[i] as UILabel; }
                    break;
                case "Panel_CreateGuild":
                    if (mbs[i] is UIPanel) { Panel_CreateGuild = mbs[i] as UIPanel; }
                    break;
                case "Input_C_Name":
                    if (mbs[i] is UIInput) { Input_C_Name = mbs[i] as UIInput; }
                    break;
                case "Sprite_C_Name_Bg":
                    if (mbs[i] is UISprite) { Sprite_C_Name_Bg = mbs[i] as UISprite; }
                    break;
                case "Sprite_C_Name_Effect":
                    if (mbs[i] is TweenColor) { Sprite_C_Name_Effect = mbs[i] as TweenColor; }
                    break;
                case "Lbl_C_Name":
                    if (mbs[i] is UILabel) { Lbl_C_Name = mbs[i] as UILabel; }
                    break;
                case "Input_C_Intro":
                    if (mbs[i] is UIInput) { Input_C_Intro = mbs[i] as UIInput; }
                    break;
                case "Sprite_C_Intro_Bg":
                    if (mbs[i] is UISprite) { Sprite_C_Intro_Bg = mbs[i] as UISprite; }
                    break;
                case "Sprite_C_Intro_Effect":
                    if (mbs[i] is TweenColor) { Sprite_C_Intro_Effect = mbs[i] as TweenColor; }
                    break;
                case "Lbl_C_Intro":
                    if (mbs[i] is UILabel) { Lbl_C_Intro = mbs[i] as UILabel; }
                    break;
                case "Lbl_G_C_Name":
                    if (mbs[i] is UILabel) { Lbl_G_C_Name = mbs[i] as UILabel; }
                    break;
                case "Lbl_G_C_Intro":
                    if (mbs[i] is UILabel) { Lbl_G_C_Intro = mbs[i] as UILabel; }
                    break;
                case "Btn_C_Confirm":
                    if (mbs[i] is UIButton) { Btn_C_Confirm = mbs[i] as UIButton; }
                    break;
                case "Sprite_C_Confirm_Bg":
                    if (mbs[i] is UISprite) { Sprite_C_Confirm_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_C_Confirm_Content":
                    if (mbs[i] is UILabel) { Lbl_C_Confirm_Content = mbs[i] as UILabel; }
                    break;
                case "Lbl_G_C_I_Count":
                    if (mbs[i] is UILabel) { Lbl_G_C_I_Count = mbs[i] as UILabel; }
                    break;
                case "Label_I_Food":
                    if (mbs[i] is UILabel) { Label_I_Food = mbs[i] as UILabel; }
                    break;
                case "Label_I_line":
                    if (mbs[i] is UILabel) { Label_I_line = mbs[i] as UILabel; }
                    break;
                case "Label_I_Stone":
                    if (mbs[i] is UILabel) { Label_I_Stone = mbs[i] as UILabel; }
                    break;
                case "Label_I_Gold":
                    if (mbs[i] is UILabel) { Label_I_Gold = mbs[i] as UILabel; }
                    break;
                case "Label_I_Lv":
                    if (mbs[i] is UILabel) { Label_I_Lv = mbs[i] as UILabel; }
                    break;
                case "Sprite_I_Food":
                    if (mbs[i] is UISprite) { Sprite_I_Food = mbs[i] as UISprite; }
                    break;
                case "Sprite_I_Lv":
                    if (mbs[i] is UISprite) { Sprite_I_Lv = mbs[i] as UISprite; }
                    break;
                case "Sprite_I_Gold":
                    if (mbs[i] is UISprite) { Sprite_I_Gold = mbs[i] as UISprite; }
                    break;
                case "Sprite_I_Stone":
                    if (mbs[i] is UISprite) { Sprite_I_Stone = mbs[i] as UISprite; }
                    break;
                case "Sprite_I_line":
                    if (mbs[i] is UISprite) { Sprite_I_line = mbs[i] as UISprite; }
                    break;
                case "Panel_Message":
                    if (mbs[i] is UIPanel) { Panel_Message = mbs[i] as UIPanel; }
                    break;
                case "Input_Msg":
                    if (mbs[i] is UIInput) { Input_Msg = mbs[i] as UIInput; }
                    break;
                case "Lbl_Msg_Intro":
                    if (mbs[i] is UILabel) { Lbl_Msg_Intro = mbs[i] as UILabel; }
                    break;
                case "Lbl_Msg_Conent":
                    if (mbs[i] is UILabel) { Lbl_Msg_Conent = mbs[i] as UILabel; }
                    break;
                case "Sprite_Msg_Bubble":
                    if (mbs[i] is UISprite) { Sprite_Msg_Bubble = mbs[i] as UISprite; }
                    break;
                case "Sprite_Msg_I_Bg":
                    if (mbs[i] is UISprite) { Sprite_Msg_I_Bg = mbs[i] as UISprite; }
                    break;
                case "Panel_MsgList":
                    if (mbs[i] is UIPanel) { Panel_MsgList = mbs[i] as UIPanel; }
                    if (mbs[i] is mLoopOption) { Panel_MsgList_mLoopOption = mbs[i] as mLoopOption; }
                    break;
                case "Grid_MsgList":
                    if (mbs[i] is UIGrid) { Grid_MsgList = mbs[i] as UIGrid; }
                    break;
                case "Sprite_OM_Bg":
                    if (mbs[i] is UISprite) { Sprite_OM_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_OM_Name":
                    if (mbs[i] is UILabel) { Lbl_OM_Name = mbs[i] as UILabel; }
                    break;
                case "Lbl_OM_Intro":
                    if (mbs[i] is UILabel) { Lbl_OM_Intro = mbs[i] as UILabel; }
                    break;
                case "Sprite_OM_line":
                    if (mbs[i] is UISprite) { Sprite_OM_line = mbs[i] as UISprite; }
                    break;
                case "Sprite_OM_king":
                    if (mbs[i] is UISprite) { Sprite_OM_king = mbs[i] as UISprite; }
                    break;
                case "Sprite_P_Right":
                    if (mbs[i] is UISprite) { Sprite_P_Right = mbs[i] as UISprite; }
                    break;
                case "Panel_Apply":
                    if (mbs[i] is UIPanel) { Panel_Apply = mbs[i] as UIPanel; }
                    break;
                case "Lbl_A_List":
                    if (mbs[i] is UILabel) { Lbl_A_List = mbs[i] as UILabel; }
                    break;
                case "Panel_ApplyList":
                    if (mbs[i] is UIPanel) { Panel_ApplyList = mbs[i] as UIPanel; }
                    if (mbs[i] is mLoopOption) { Panel_ApplyList_mLoopOption = mbs[i] as mLoopOption; }
                    break;
                case "Grid_ApplyList":
                    if (mbs[i] is UIGrid) { Grid_ApplyList = mbs[i] as UIGrid; }
                    break;
                case "Sprite_OA_Bg":
                    if (mbs[i] is UISprite) { Sprite_OA_Bg = mbs[i] as UISprite; }
                    break;
                case "Btn_OA_N":
                    if (mbs[i] is UIButton) { Btn_OA_N = mbs[i] as UIButton; }
                    break;
                case "Sprite_OA_N":
                    if (mbs[i] is UISprite) { Sprite_OA_N = mbs[i] as UISprite; }
                    break;
                case "Lbl_OA_N":
                    if (mbs[i] is UILabel) { Lbl_OA_N = mbs[i] as UILabel; }
                    break;
                case "Lbl_OA_Name":
                    if (mbs[i] is UILabel) { Lbl_OA_Name = mbs[i] as UILabel; }
                    break;
                case "Sprite_OA_line":
                    if (mbs[i] is UISprite) { Sprite_OA_line = mbs[i] as UISprite; }
                    break;
                case "Sprite_OA_star":
                    if (mbs[i] is UISprite) { Sprite_OA_star = mbs[i] as UISprite; }
                    break;
                case "Lbl_OA_Number":
                    if (mbs[i] is UILabel) { Lbl_OA_Number = mbs[i] as UILabel; }
                    break;
                case "Lbl_OA_lv":
                    if (mbs[i] is UILabel) { Lbl_OA_lv = mbs[i] as UILabel; }
                    break;
                case "Sprite_OA_lv":
                    if (mbs[i] is UISprite) { Sprite_OA_lv = mbs[i] as UISprite; }
                    break;
                case "Sprite_01_Bg":
                    if (mbs[i] is UISprite) { Sprite_01_Bg = mbs[i] as UISprite; }
                    break;
                case "Sprite_01_Confirm_Pic_02":
                    if (mbs[i] is UISprite) { Sprite_01_Confirm_Pic_02 = mbs[i] as UISprite; }
                    break;
                case "Sprite_01_Confirm_Pic_01":
                    if (mbs[i] is UISprite) { Sprite_01_Confirm_Pic_01 = mbs[i] as UISprite; }
                    break;
                case "Sprite_Activity_Start_Pic1":
                    if (mbs[i] is UISprite) { Sprite_Activity_Start_Pic1 = mbs[i] as UISprite; }
                    break;
                case "Sprite_Activity_Start_Pic2":
                    if (mbs[i] is UISprite) { Sprite_Activity_Start_Pic2 = mbs[i] as UISprite; }
                    break;
                case "Btn_OA_Y":
                    if (mbs[i] is UIButton) { Btn_OA_Y = mbs[i] as UIButton; }
                    break;
                case "Sprite_OA_Y_0":
                    if (mbs[i] is UISprite) { Sprite_OA_Y_0 = mbs[i] as UISprite; }
                    break;
                case "Sprite_OA_Y_1":
                    if (mbs[i] is UISprite) { Sprite_OA_Y_1 = mbs[i] as UISprite; }
                    break;
                case "Sprite_A_Art_0":
                    if (mbs[i] is UISprite) { Sprite_A_Art_0 = mbs[i] as UISprite; }
                    break;
                case "Sprite_A_Art_1":
                    if (mbs[i] is UISprite) { Sprite_A_Art_1 = mbs[i] as UISprite; }
                    break;
                case "Sprite_A_Art_2":
                    if (mbs[i] is UISprite) { Sprite_A_Art_2 = mbs[i] as UISprite; }
                    break;
                case "Sprite_A_Art_3":
                    if (mbs[i] is UISprite) { Sprite_A_Art_3 = mbs[i] as UISprite; }
                    break;
                case "Sprite_A_Art_4":
                    if (mbs[i] is UISprite) { Sprite_A_Art_4 = mbs[i] as UISprite; }
                    break;
                case "Sprite_A_Art_5":
                    if (mbs[i] is UISprite) { Sprite_A_Art_5 = mbs[i] as UISprite; }
                    break;
                case "Grid":
                    if (mbs[i] is UIGrid) { Grid = mbs[i] as UIGrid; }
                    break;

                // Only the GameObject is stored, because ButtonLink instantiates it as a template
                // rather than using any one component.
                case "Btn_Option":
                    Btn_Option = mbs[i].gameObject;
                    break;
                case "Sprite_O_Bg":
                    if (mbs[i] is UISprite) { Sprite_O_Bg = mbs[i] as UISprite; }
                    break;
                case "Lbl_O":
                    if (mbs[i] is UILabel) { Lbl_O = mbs[i] as UILabel; }
                    break;
                case "Lbl_01_Confirm_Content":
                    if (mbs[i] is UILabel) { Lbl_01_Confirm_Content = mbs[i] as UILabel; }
                    break;

                case "Sprite_P_Left":
                    if (mbs[i] is UISprite) { Sprite_P_Left = mbs[i] as UISprite; }
                    break;
                case "Sprite_Background":
                    if (mbs[i] is UISprite) { Sprite_Background = mbs[i] as UISprite; }
                    break;
                case "Title":
                    if (mbs[i] is UIPanel) { Title = mbs[i] as UIPanel; }
                    break;
                case "Lbl_Title":
                    if (mbs[i] is UILabel) { Lbl_Title = mbs[i] as UILabel; }
                    break;
                case "Sprite_title":
                    if (mbs[i] is UISprite) { Sprite_title = mbs[i] as UISprite; }
                    break;
                default:
                    break;
            }
        }
    }

    #endregion components end

    /// <summary>
    /// Food figure left by ChkCreateGuildCondition: the requirement from parameter row 132, or the
    /// player's own stock when that is smaller.
    /// </summary>
    public int mFood
    {
        get { return _mFood; }
    }

    /// <summary>
    /// Stone figure set the same way as mFood by ChkCreateGuildCondition.
    /// </summary>
    public int mStone
    {
        get { return _mStone; }
    }

    /// <summary>
    /// Diamond figure from row 132, raised in CreateGuild_By_Money by the diamonds spent on missing
    /// resources.
    /// </summary>
    public int mGold
    {
        get { return _mGold; }
    }

    /// <summary>
    /// Reads Main.SaveData.GuildInfo on every access, so assigning a new value there, as the leave
    /// and kick paths do, shows up here at once.
    /// </summary>
    public RNet_GuildInfo mGuildInfo
    {
        get { return Main.SaveData.GuildInfo; }
    }

    /// <summary>
    /// Left-column mode. Its integer value is written into UIButtonDelegate.Tag on every left
    /// button, and Event_LeftBtn_Collection casts it back to pick the branch, while Tag2 carries
    /// the button's position.
    /// </summary>
    private enum LeftOptionStatus
    {
        NoGuild,
        Member,
        Skill,
        Activity,
        Rank
    }

    /// <summary>
    /// Sub-panel shown inside the activity panel. Assigning a value hides the previous object and
    /// shows the new one, and assigning null just hides the current one.
    /// </summary>
    private GameObject LastActivity
    {
        get
        {
            return _LastActivity;
        }

        set
        {
            if (_LastActivity != null)
                GlobalFunction.SetActiveCarefully(_LastActivity, false);
            _LastActivity = value;
            if (_LastActivity != null)
                GlobalFunction.SetActiveCarefully(_LastActivity, true);
        }
    }

    /// <summary>
    /// Main content panel. Assigning it hides the old panel before showing the new one, so at most
    /// one panel set through here is visible.
    /// </summary>
    private GameObject LastPnl
    {
        get
        {
            return _LastPnl;
        }

        set
        {
            if (_LastPnl != null)
                GlobalFunction.SetActiveCarefully(_LastPnl, false);
            _LastPnl = value;
            if (_LastPnl != null)
                GlobalFunction.SetActiveCarefully(_LastPnl, true);
        }
    }

    /// <summary>
    /// Central state switch. The setter first hides any activity sub-panel and stores the value.
    /// For None it stops there, leaving the current panel, tabs and left buttons untouched; this is
    /// how Close and the activity start button use it. Otherwise it scrolls the left list back to
    /// the top and calls UpdateTabSprite, which rebuilds the left buttons. Only then does the
    /// switch choose the panel, so the _LeftIndex highlight applies to the freshly built buttons.
    /// </summary>
    public GuildProcessName CurrentProcess
    {
        get
        {
            return _CurrentProcess;
        }

        set
        {
            LastActivity = null;
            _CurrentProcess = value;
            if (_CurrentProcess == GuildProcessName.None) return;
            Pnl_OptionS.SetDragAmount(0, 0, false);
            UpdateTabSprite();
            // -1 means no left button is highlighted; Message and Rank keep that value.
            int _LeftIndex = -1;
            switch (_CurrentProcess)
            {
                case GuildProcessName.None: LastPnl = null; break;
                case GuildProcessName.CreateGuild:
                    LastPnl = Panel_CreateGuild.gameObject;
                    _LeftIndex = 0;
                    InitPnl_CreateGuild(); break;
                case GuildProcessName.SelectGuild:
                    LastPnl = Panel_SelectGuild.gameObject;
                    _LeftIndex = 1;
                    InitPnl_SelectGuild(); break;

                case GuildProcessName.Announcement:
                    LastPnl = Panel_Announcement.gameObject;
                    _LeftIndex = 0;
                    InitPnl_Announcement(); break;
                case GuildProcessName.Member:
                    LastPnl = Panel_Member.gameObject;
                    _LeftIndex = 1;
                    InitPnl_Member(); break;
                case GuildProcessName.Apply:
                    LastPnl = Panel_Apply.gameObject;
                    _LeftIndex = 2;
                    InitPnl_Apply(); break;
                case GuildProcessName.Intro:
                    // Intro reuses the announcement panel; InitPnl_Intro only swaps its texts,
                    // limits and confirm handler.
                    LastPnl = Panel_Announcement.gameObject;
                    _LeftIndex = 3;
                    InitPnl_Intro(); break;
                case GuildProcessName.Message:
                    LastPnl = Panel_Message.gameObject;
                    InitPnl_Message(); break;

                case GuildProcessName.Skills:
                    LastPnl = Panel_Skills.gameObject;
                    InitPnl_Skills(LastSelectSkillType);
                    // True selects active skills at left index 0, false selects passive skills at
                    // index 1.
                    _LeftIndex = LastSelectSkillType ? 0 : 1;
                    Panel_SkillsrList_Drag.ResetPosition();
                    break;

                case GuildProcessName.Activity:
                    LastPnl = Panel_Activities.gameObject;
                    // _NowActivityID is the zero-based left-button position, while activity table
                    // IDs start at 1; position 1, for example, loads activity 2.
                    InitPnl_Activity(GlobalFunction.Int_To_Byte(_NowActivityID + 1));
                    _LeftIndex = _NowActivityID;
                    break;

                case GuildProcessName.Rank:
                    LastPnl = UI_GuildRank.CachedObject;
                    InitPnl_Rank();
                    break;

                default: break;
            }
            UpdateLeftSprite(_LeftIndex);
        }
    }

    /// <summary>
    /// Rebuilds the left column for a mode. NoGuild returns before _LeftOptionsNow is stored, so
    /// that branch writes the button tags itself and leaves only tab 1 visible. Every other mode
    /// falls through to the shared code, which stores the mode, retags all left buttons and shows
    /// tabs 2 to 5.
    /// </summary>
    private LeftOptionStatus LeftOptionNow
    {
        get
        {
            return _LeftOptionsNow;
        }

        set
        {
            switch (value)
            {
                case LeftOptionStatus.NoGuild:
                    ButtonLink(CONSTSTRING.UI_Guild_LeftSide_NoGuild);
                    for (int i = 0; i < List_LeftButtons.Count; i++)
                        UIButtonDelegate.Get(List_LeftButtons[i].gameObject).Tag = (int)value;
                    GlobalFunction.SetActiveCarefully(Btn_T1.gameObject, true);
                    GlobalFunction.SetActiveCarefully(Btn_T2.gameObject, false);
                    GlobalFunction.SetActiveCarefully(Btn_T3.gameObject, false);
                    GlobalFunction.SetActiveCarefully(Btn_T4.gameObject, false);
                    GlobalFunction.SetActiveCarefully(Btn_T5.gameObject, false);
                    return;

                case LeftOptionStatus.Member:
                    if (mGuildInfo.IsBoss())
                    {
                        ButtonLink(CONSTSTRING.UI_Guild_LeftSide_Boss);
                    }
                    else
                    {
                        ButtonLink(CONSTSTRING.UI_Guild_LeftSide_Member);
                    }
                    // Runs after ButtonLink because ButtonLink overwrites the texts of buttons 1
                    // and 2 that this call fills with counts.
                    UpdateMemberCount();
                    break;

                case LeftOptionStatus.Activity:
                    ButtonLink(CONSTSTRING.UI_Guild_LeftSide_Activity);
                    // btnLight is shared with InitPnl_Activity, so the old glow is destroyed
                    // before a new one is attached to the second left button.
                    if (btnLight != null) btnLight.Destroy();
                    btnLight = Main.RenderManager.ShowUILightObject((ushort)RenderLight.RescourceId.ButtonLightBLUE, 1, List_LeftButtons[1].gameObject,
                        List_LeftButtons[1].transform.position, List_LeftButtons[1].transform.position);
                    // Set after ButtonLink, which resets every RedNum to 0.
                    List_LeftButtons[1].RedNum = GetDrawTreasureTimes();
                    break;

                case LeftOptionStatus.Skill:
                    ButtonLink(CONSTSTRING.UI_Guild_LeftSide_Skill);
                    break;

                case LeftOptionStatus.Rank:
                    // An empty array makes ButtonLink hide every left button.
                    ButtonLink(new string[] { });
                    break;

                default:
                    break;
            }
            _LeftOptionsNow = value;
            for (int i = 0; i < List_LeftButtons.Count; i++)
                UIButtonDelegate.Get(List_LeftButtons[i].gameObject).Tag = (int)_LeftOptionsNow;
            GlobalFunction.SetActiveCarefully(Btn_T2.gameObject, true);
            GlobalFunction.SetActiveCarefully(Btn_T3.gameObject, true);
            GlobalFunction.SetActiveCarefully(Btn_T4.gameObject, true);
            GlobalFunction.SetActiveCarefully(Btn_T5.gameObject, true);
        }
    }

    /// <summary>
    /// One-time hook run by Act_RecMsg_017_012 when called with true, then cleared.
    /// </summary>
    public static Action AfterOpen = null;

    /// <summary>
    /// Shared static colours for other UI code; nothing in the methods below reads them.
    /// </summary>
    public static Color ColorBlue = new Color(79f / 255f, 129f / 255f, 189f / 255f);

    public static Color ColorRed = new Color(1899f / 255f, 79f / 255f, 79f / 255f);

    public static Color chooseColor = new Color(246 / 255f, 134 / 255f, 49 / 255f, 1);
    public static Color notChooseColor = new Color(126 / 255f, 57 / 255f, 32 / 255f, 1);
    /// <summary>
    /// StartComponentLinks must run first, because Initialization dereferences the fields it binds.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Initialization();
    }

    private void Initialization()
    {
        //--<< Close >>--//
        UIEventListener.Get(this.Btn_Back.gameObject).onClick = Event_UI_Close;
        // Clicking the window's own root object also closes the guild UI.
        UIEventListener.Get(this.gameObject).onClick = Event_UI_Close;
        // The details popup closes itself when clicked; Event_SkillInfo_Close deactivates the
        // sender.
        UIEventListener.Get(this.Skills_Details.gameObject).onClick = Event_SkillInfo_Close;
        UIEventListener.Get(this.Btn_LeaveGuild.gameObject).onClick = OnClick_LeaveGuild;

        //--<< Function >>--//
        UIButtonDelegate.Get(this.Btn_T1.gameObject, 1).OnClick_Event = Event_Tab_Collection;
        UIButtonDelegate.Get(this.Btn_T2.gameObject, 2).OnClick_Event = Event_Tab_Collection;
        UIButtonDelegate.Get(this.Btn_T3.gameObject, 3).OnClick_Event = Event_Tab_Collection;
        UIButtonDelegate.Get(this.Btn_T4.gameObject, 4).OnClick_Event = Event_Tab_Collection;
        UIButtonDelegate.Get(this.Btn_T5.gameObject, 5).OnClick_Event = Event_Tab_Collection;
        UIEventListener.Get(this.Btn_C_Confirm.gameObject).onClick = Event_Btn_ConfirmCreateGuild;
        // Passes an empty string because Event_Input_Msg reads Input_Msg.text and ignores its
        // argument.
        UIEventListener.Get(this.Btn_SendMsg.gameObject).onClick = delegate (GameObject sender) { Event_Input_Msg(string.Empty); };

        //--<< SetString >>--//
        Btn_Option.name = "0";
        List_LeftButtons.Add(new m_LeftOption(Btn_Option));
        UIButtonDelegate.Get(List_LeftButtons[0].gameObject).OnClick_Event = Event_LeftBtn_Collection;
        Lbl_C_Confirm_Content.text = "建立公會";
        Lbl_01_Confirm_Content.text = "按我";
        Lbl_Ann_GuildLvExplain.text = Main.TableManager.GetMailData(688).message;

        //--<< Initialization >>--//
        List_Panel.Add(Panel_Announcement.gameObject);
        List_Panel.Add(Panel_Apply.gameObject);
        List_Panel.Add(Panel_CreateGuild.gameObject);
        List_Panel.Add(Panel_Member.gameObject);
        List_Panel.Add(Panel_Message.gameObject);
        List_Panel.Add(Panel_SelectGuild.gameObject);
        List_Panel.Add(Panel_Skills.gameObject);
        for (int i = 0; i < List_Panel.Count; i++)
            GlobalFunction.SetActiveCarefully(List_Panel[i].gameObject, false);
        Input_Msg.onSubmit = Event_Input_Msg;
        Input_C_Intro.onSubmit = Event_Input_C_Intro;
        Input_C_Name.onSubmit = Event_Input_C_Name;

        Panel_MsgList_mLoopOption.Deviation = 30;
        // Scrolling the message list reports the visible line to Event_mLoopMsg_Update, which
        // requests older pages.
        Panel_MsgList_mLoopOption.OnUpdate = Event_mLoopMsg_Update;
        // Tab order here, index 0 to 4, is the index SortTabDepth receives.
        List_TabBg.Add(new m_Tab(this.Btn_T1.gameObject));
        List_TabBg.Add(new m_Tab(this.Btn_T2.gameObject));
        List_TabBg.Add(new m_Tab(this.Btn_T3.gameObject));
        List_TabBg.Add(new m_Tab(this.Btn_T4.gameObject));
        List_TabBg.Add(new m_Tab(this.Btn_T5.gameObject));

        // Parameter row 132 supplies the creation requirements in order: level N1, food N2, stone
        // N3 and diamonds N4. InitPnl_CreateGuild and ChkCreateGuildCondition read the same
        // fields.
        string str1 = Main.TableManager.GetParm(132).N1.ToString();
        string str2 = Main.TableManager.GetParm(132).N2.ToString();
        string str3 = Main.TableManager.GetParm(132).N3.ToString();
        string str4 = Main.TableManager.GetParm(132).N4.ToString();
        Label_I_line.text = "創立公會條件 :";
        Label_I_Lv.text = string.Format("≧{0}", str1);
        Label_I_Food.text = string.Format("x{0}", str2);
        Label_I_Stone.text = string.Format("x{0}", str3);
        Label_I_Gold.text = string.Format("x{0}", str4);

        Lbl_Title.text = "公會";
        Lbl_T1.text = "公會";
        Lbl_T2.text = "留言板";
        Lbl_T3.text = "技能";
        // The bracketed hex prefix is an NGUI colour tag, so the activity tab text is drawn in
        // that colour.
        Lbl_T4.text = "[c80000]活動";
        Lbl_T5.text = "排行榜";
        Lbl_G_C_Name.text = "＊輸入公會名";
        Lbl_G_C_Intro.text = "＊輸入公會簡介";
        Lbl_Activity_Start_Content.text = "開始";
        Input_Msg.defaultText = "輸入文字";
        Input_Msg.text = "輸入文字";
        Lbl_SB_IS.text = "輸入公會名";
        Lbl_A_List.text = "入會請求";
        //--<< ShellInit 2017/06/01 >>--//
        GameObject[] go_MemberS = Panel_MemberList_mLoopOption.GetOptionS();
        int len = go_MemberS.Length;
        ShellMemberS = new Shell_Member[len];
        for (int i = 0; i < len; i++)
            ShellMemberS[i] = new Shell_Member(go_MemberS[i]);
        GameObject[] go_GuildS = Panel_GuildList_mLoopOption.GetOptionS();
        len = go_GuildS.Length;
        ShellSelectGuildS = new mSelectGuildShell[len];
        for (int i = 0; i < len; i++)
            ShellSelectGuildS[i] = new mSelectGuildShell(go_GuildS[i]);

        // The loop lists report a step up or down, and the handlers shift the data window by one
        // row.
        Panel_GuildList_mLoopOption.OnOffset = Event_OnSelectGuildOffset;
        Panel_MemberList_mLoopOption.OnOffset = Event_OnMemberOffset;

        //--<< ConfirmPanel >>--//
        UIEventListener.Get(Btn_Activity_Start.gameObject).onClick = Event_Btn_Activity_Start;

        //--<< 內容預設 >>--//
        GlobalFunction.SetSprite(Sprite_01_Confirm_Pic_02, "AC010", string.Empty);
        GlobalFunction.SetSprite(Sprite_01_Confirm_Pic_01, "AC010", string.Empty);
        GlobalFunction.SetSprite(Sprite_Activity_Start_Pic1, "AC010", string.Empty);
        GlobalFunction.SetSprite(Sprite_Activity_Start_Pic2, "AC005", string.Empty);
        GlobalFunction.SetSprite(Sprite_01_Bg, "PushMap_a", string.Empty);

        GlobalFunction.SetSprite(Sprite_O_Lv_0, "Main_11", string.Empty);
        GlobalFunction.SetSprite(Sprite_R_GuildLv_1, "Main_11", string.Empty);

        GlobalFunction.SetSprite(Sprite_Activity_Start_Pic1, "AC010", string.Empty);
        GlobalFunction.SetSprite(Sprite_Activity_Start_Pic2, "AC005", string.Empty);

        GlobalFunction.SetSprite(Sprite_C_GuildLv_0, "Main_11", string.Empty);
        GlobalFunction.SetSprite(Sprite_O_Lv_0, "Main_11", string.Empty);

        //--<< 內容預設 >>--//
        InitPnl_Skills(true);
        InitPnl_Rank();
        // GameObject.Find returns only active objects, so Group_Resource is found only if it is
        // active in the scene when Awake runs.
        Group_Resource = GameObject.Find("Group_Resource");
    }

    /// <summary>
    /// Requests the guild state before base.Open; the reply reaches Act_RecMsg_017_012, whose
    /// CheckGuild call picks the first panel. Main scene dragging stays locked until Close clears
    /// the flag.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        Main.NetManage.SendMsg_017_012(true, true);
        base.Open(AniPlayer);
        Main.MainSceneManager.LockDrag = true;
        Main.UIManager.ClearResChgObjList((ushort)UI_NUM.UI_ALLIANCE, true);
        RefreshRedMail();
    }

    /// <summary>
    /// Shows the reward count on tab 4's badge, capped in text: 3 shows "3", 12 shows "9+", and 0
    /// clears the text and hides the badge.
    /// </summary>
    public void RefreshRedMail()
    {
        int times = GetDrawTreasureTimes();
        if (times > 0)
        {
            GlobalFunction.SetActiveCarefully(Tab4_RedBG.cachedGameObject, true);
            if (times > 9)
                Tab4_RedLabel.text = "9+";
            else
                Tab4_RedLabel.text = times.ToString();
        }
        else
        {
            Tab4_RedLabel.text = string.Empty;
            GlobalFunction.SetActiveCarefully(Tab4_RedBG.cachedGameObject, false);
        }
    }

    /// <summary>
    /// Ends by setting None, which hides only the activity sub-panel; the last content panel stays
    /// assigned until the next switch.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        Main.MainSceneManager.LockDrag = false;
        Main.UIManager.ClearResChgObjList((ushort)UI_NUM.UI_ALLIANCE, false);
        base.Close(AniPlayer);
        CurrentProcess = GuildProcessName.None;
    }

    /// <summary>
    /// Chooses the entry panel from Main.SaveData.GuildID. With ID 0 the create flow opens and the
    /// search box's submit is wired. Otherwise the player's leader status is cached in IamTheBoss
    /// and the member list opens. Only the leader gets the announcement submit handler, and
    /// IamTheBoss is also what InitPnl_Announcement uses to enable the input. The resource bar and
    /// mail shop are refreshed either way.
    /// </summary>
    public void CheckGuild()
    {
        if (Main.SaveData.GuildID == 0)
        {
            CurrentProcess = GuildProcessName.CreateGuild;
            // The search handler has a sender parameter it never uses, so the lambda passes null
            // to adapt it to UIInput's single-string submit.
            Input_SG_Search.onSubmit = (string vstr) => Event_Input_SearchGuild(null, vstr);
        }
        else
        {
            IamTheBoss = mGuildInfo.IsBoss();
            if (IamTheBoss) Input_Ann_Intro.onSubmit = Event_Input_Ann_Intro;
            CurrentProcess = GuildProcessName.Member;
        }
        RefreshResourceBar();
        if (Main.UIManager.UIMailShop)
        {
            Main.UIManager.UIMailShop.OpenCheck();
        }
    }

    /// <summary>
    /// Resets creation to step 0, the name check. The confirm button stays disabled until
    /// Event_Input_C_Name sees a non-empty name. Each requirement label turns red when the player
    /// falls short. For example, a food requirement of 500 against 300 in stock colours the food
    /// label red, while a met requirement uses Color_Blue.
    /// </summary>
    private void InitPnl_CreateGuild()
    {
        CreateGuildProcess = 0;
        Lbl_C_Confirm_Content.text = "名稱檢查";
        Btn_C_Confirm.isEnabled = false;
        Sprite_C_Name_Effect.enabled = true;
        Sprite_C_Intro_Effect.color = new Color(0, 0, 0, 0);
        Sprite_C_Intro_Effect.enabled = false;
        Input_C_Name.defaultText = "輸入文字";
        Input_C_Intro.defaultText = "輸入文字";
        Input_C_Name.text = "輸入文字";
        Lbl_C_Name.text = "輸入文字";
        Lbl_C_Intro.text = "輸入文字";
        Lbl_G_C_I_Count.text = "0 / 40";

        int lv = Main.TableManager.GetParm(132).N1;
        int food = Main.TableManager.GetParm(132).N2;
        int stone = Main.TableManager.GetParm(132).N3;
        int gold = Main.TableManager.GetParm(132).N4;

        Label_I_Lv.color   = Main.SaveData.Lv    < lv    ? Color.red : Color_Blue;
        Label_I_Food.color = Main.SaveData.Food  < food  ? Color.red : Color_Blue;
        Label_I_Stone.color= Main.SaveData.Stone < stone ? Color.red : Color_Blue;
        Label_I_Gold.color = Main.SaveData.Gold  < gold  ? Color.red : Color_Blue;

        GlobalFunction.SetActiveCarefully(Btn_LeaveGuild.gameObject, false);
    }
    /// <summary>
    /// Turns the last search results into row data with one-based display numbers and the player's
    /// applied flag for each guild. An empty result shows a "guild not found" box but still
    /// installs an empty array. The window then restarts at row 0, and each active shell is filled
    /// from data at its own position.
    /// </summary>
    private void InitPnl_SelectGuild()
    {
        List<Data_ApplyJoinGuild> vDataS = new List<Data_ApplyJoinGuild>();
        for (int i = 0; i < List_SelectGuild.Count; i++)
        {
            var data = new Data_ApplyJoinGuild();
            data.Guild_Name = List_SelectGuild[i].Name;
            data.Guild_Intro = List_SelectGuild[i].Introduction;
            data._ID = List_SelectGuild[i].ID.ToString();
            data.Guild_Index = (i + 1).ToString();
            data.Guild_PeopleMax = List_SelectGuild[i].Max;
            data.Guild_People = List_SelectGuild[i].People;
            data.HasApplied = Main.SaveData.HasAppliedForGuild(List_SelectGuild[i].ID);
            vDataS.Add(data);
        }
        if (List_SelectGuild.Count == 0)
        {
            Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_MESSAGE_BOX, true);
            Main.UIManager.UIMessageBox.Setup("公會訊息", "查無此公會", delegate { });
        }
        DataSelectGuildS = vDataS.ToArray();
        Panel_GuildList_mLoopOption.DataCount = DataSelectGuildS.Length;
        SelectGuildIndex = 0;
        //--<< ShellInit 2017/06/01 >>--//
        for (int i = 0; i < ShellSelectGuildS.Length; i++)
        {
            if (ShellSelectGuildS[i].IsActive())
                ShellSelectGuildS[i].GetData(DataSelectGuildS[SelectGuildIndex + i]);
        }
    }

    /// <summary>
    /// Builds member rows over the ExtendMember length while reading Base.Member at the same
    /// positions. Entries whose ID is under 10000 are skipped, and Index counts only kept entries.
    /// For example, IDs 10500, 0 and 12000 give rows numbered "1" and "2". Position 0 marks the
    /// leader, which matches the leader test in OnClick_LeaveGuild and RefreshResourceBar.
    /// </summary>
    private void InitPnl_Member()
    {
        List<Data_Member> _DataList = new List<Data_Member>();
        int _Index = 0;
        int LoopTime = 0;
        while (LoopTime < mGuildInfo.ExtendMember.Length)
        {
            if (mGuildInfo.Base.Member[LoopTime].ID < 10000) { ++LoopTime; continue; }

            RDBGuildMember tempMem = mGuildInfo.Base.Member[LoopTime];
            Data_Member data = new Data_Member();
            ++_Index;
            data.Index = _Index.ToString();
            data.isBoss = LoopTime == 0;
            data.MemberName = mGuildInfo.ExtendMember[LoopTime].GameName;
            data.DragonLv = mGuildInfo.ExtendMember[LoopTime].DragonLv.ToString();
            data.LastLogin = mGuildInfo.ExtendMember[LoopTime].LoginTime;

            data.isMe = (mGuildInfo.Base.Member[LoopTime].ID == Main.SaveData.PlayerID);
            data.MemberId = tempMem.ID;
            data.Contribution = tempMem.Contribution;

            _DataList.Add(data);
            ++LoopTime;
        }
        DataMemberS = _DataList.ToArray();
        Panel_MemberList_mLoopOption.DataCount = DataMemberS.Length;
        MemberIndex = 0;
        //--<< ShellInit 2017/06/01 >>--//
        for (int i = 0; i < ShellMemberS.Length; i++)
        {
            if (ShellMemberS[i].IsActive())
                ShellMemberS[i].GetData(DataMemberS[MemberIndex + i]);
        }
    }

    /// <summary>
    /// Builds join-request rows and skips IDs under 10000. Unlike the member list, Number uses the
    /// raw position, so the IDs 0 and 15000 yield one row numbered "2". UpdateSource hands the rows
    /// to the loop list.
    /// </summary>
    private void InitPnl_Apply()
    {
        List<mApply_Data> _List = new List<mApply_Data>();
        var LoopTime = 0;
        mApply_Data data;
        while (LoopTime < mGuildInfo.ExtendJoinApplyID.Length)
        {
            if (mGuildInfo.Base.JoinApplyID[LoopTime] < 10000) { ++LoopTime; continue; }

            data = new mApply_Data();
            data.Lv = string.Format(": {0}", mGuildInfo.ExtendJoinApplyID[LoopTime].DragonLv);
            data.Name = mGuildInfo.ExtendJoinApplyID[LoopTime].GameName;
            data.Number = (LoopTime + 1).ToString();
            data.JoinId = mGuildInfo.Base.JoinApplyID[LoopTime];
            _List.Add(data);
            ++LoopTime;
        }

        Panel_ApplyList_mLoopOption.UpdateSource<mApply_Shell, mApply_Data>(_List);
    }

    /// <summary>
    /// An empty bulletin shows a default welcome line, and the count then measures that line's
    /// length. Only the leader can edit. The confirm button stays hidden until
    /// Event_Input_Ann_Intro sees a change. Its click handler is reassigned here because
    /// InitPnl_Intro points it elsewhere on the same panel.
    /// </summary>
    private void InitPnl_Announcement()
    {
        if (mGuildInfo.Base.Bulletin == string.Empty)
        {
            Lbl_Ann_Intro.text = "歡迎加入本公會";
        }
        else
        {
            Lbl_Ann_Intro.text = mGuildInfo.Base.Bulletin;
        }

        Lbl_Ann_GuildName.text = mGuildInfo.Base.Name;
        Input_Ann_Intro.maxChars = 300;
        Lbl_Ann_Count.text = string.Format("{0} / 300", Lbl_Ann_Intro.text.Length);
        Lbl_Ann_Intro.maxLineCount = 10;
        Input_Ann_Intro.enabled = IamTheBoss;
        Btn_Ann_Confirm.gameObject.SetActive(false);
        Lbl_Ann_Confirm_Content.text = "完成";
        UIEventListener.Get(Btn_Ann_Confirm.gameObject).onClick = Event_Btn_Ann_Confirm;
    }

    /// <summary>
    /// Reuses the announcement widgets with a 40-character, 3-line limit and routes the confirm
    /// click to the introduction update.
    /// </summary>
    private void InitPnl_Intro()
    {
        Lbl_Ann_Intro.text = mGuildInfo.Base.Introduction;
        Lbl_Ann_GuildName.text = "招生簡介";
        Input_Ann_Intro.maxChars = 40;
        Lbl_Ann_Count.text = string.Format("{0} / 40", Lbl_Ann_Intro.text.Length);
        Lbl_Ann_Intro.maxLineCount = 3;
        Input_Ann_Intro.enabled = IamTheBoss;
        Btn_Ann_Confirm.gameObject.SetActive(false);
        Lbl_Ann_Confirm_Content.text = "完成";
        UIEventListener.Get(Btn_Ann_Confirm.gameObject).onClick = Event_Btn_Intro_Confirm;
    }

    /// <summary>
    /// MessageNo 0 makes the next Act_RecMsg_017_010 replace the list instead of merging into it.
    /// </summary>
    private void InitPnl_Message()
    {
        MessageNo = 0;
    }

    /// <summary>
    /// Takes a one-based activity table ID. Each requirement line turns red when the player's
    /// dragon level or guild contribution is below the table value. The start button is enabled
    /// only while the current time is inside the activity's start and end window, and outside it
    /// the title gets a "not yet open" suffix. ID 1 shows the first picture. ID 2 shows the second
    /// picture and moves the shared glow onto the start button's TweenScale child.
    /// </summary>
    public void InitPnl_Activity(byte ActivityID)
    {
        ActivityData _data = Main.TableManager.GetActivityData(ActivityID);
        Lbl_Activity_T.text = "活動說明";
        Lbl_Activity_Title_point.text = string.Format(" ≧ {0}", _data.Contribution);
        Lbl_Activity_Title_lv.text = string.Format(" ≧ {0}", _data.DragonLevel);
        Lbl_Activity_Title_01.text = string.Format("活動條件-{0}", _data.Title);
        Sprite_Activity_Title_line01.color = _data.Color_MainCaption;
        Sprite_Activity_Title_line02.color = _data.Color_ViceCaption;
        Lbl_Activity_Title_lv.color = _data.DragonLevel <= Main.SaveData.DrogenLv ? Color.white : Color.red;
        Lbl_Activity_Title_point.color = _data.Contribution <= Main.SaveData.GuildInfo.Contribution ? Color.white : Color.red;
        Lbl_Activity_Info.text = _data.Intro;
        bool Active = GlobalFunction.DuringTheTime(GlobalFunction.Double_To_DateTime(_data.Start_Time), GlobalFunction.Double_To_DateTime(_data.End_Time));
        Btn_Activity_Start.isEnabled = Active;
        if (!Active)
        {
            Lbl_Activity_Title_01.text += "(活動尚未開啟)";
        }
        switch (ActivityID)
        {
            case 1:
                GlobalFunction.SetActiveCarefully(Sprite_Activity_Start_Pic1.cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Sprite_Activity_Start_Pic2.cachedGameObject, false);
                break;

            case 2:
                GlobalFunction.SetActiveCarefully(Sprite_Activity_Start_Pic2.cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Sprite_Activity_Start_Pic1.cachedGameObject, false);
                if (btnLight != null) btnLight.Destroy();
                btnLight = Main.RenderManager.ShowUILightObject((ushort)RenderLight.RescourceId.ButtonLightYELLOW, 1,
                    Btn_Activity_Start.gameObject.GetComponentInChildren<TweenScale>().gameObject,
                    Sprite_Activity_Start_Pic2.transform.position, Sprite_Activity_Start_Pic2.transform.position);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Builds the shell pool the first time: the first child of Grid_Skills is wrapped, and then
    /// cloned for the other 14 slots. Each call registers a reply callback and sends the skill
    /// request, and vActive is captured so the reply fills the type that was asked for. Active
    /// skills use table IDs i+1 and passive skills use i+16; passive slot 0, for example, reads
    /// table entry 16. A shell is shown only if its slot is within the returned array and the table
    /// entry's GLv is non-zero.
    /// </summary>
    private void InitPnl_Skills(bool vActive)
    {
        if (SkillShell[0] == null)
        {
            SkillShell[0] = new mSkill_Shell(Grid_Skills.transform.GetChild(0).gameObject);
            for (int i = 1; i < SkillShell.Length; i++)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(SkillShell[0].CachedObj);
                obj.transform.parent = Grid_Skills.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                SkillShell[i] = new mSkill_Shell(obj);
            }
            Grid_Skills.repositionNow = true;
        }

        GlobalFunction.SetMsgAction((byte)ePACKET_ID.UPSERVER_CTRL, (byte)eUPSERVER_CTRL.Guild);
        Main.NetManage.ActionAfterRcv = (object obj) =>
        {
            RDBSkillInfo[] SkillArray;
            if (vActive) SkillArray = mGuildInfo.Base.ActiveSkill;
            else SkillArray = mGuildInfo.Base.PassiveSkill;
            for (int i = 0; i < SkillShell.Length; i++)
            {
                if (SkillArray.Length > i)
                {
                    ushort SerialID = (ushort)(vActive ? 0 : 15);
                    ushort TableID = (ushort)(i + 1 + SerialID);
                    if (Main.TableManager.GetGuildSkillData(TableID).GLv != 0)
                    {
                        var data = new mSkill_Data();
                        data.GetData(TableID);
                        SkillShell[i].GetData(data);
                        SkillShell[i].Visible = true;
                    }
                    else
                    {
                        SkillShell[i].Visible = false;
                    }
                }
                else
                {
                    SkillShell[i].Visible = false;
                }
            }
            Grid_Skills.repositionNow = true;
        };
        Main.NetManage.SendMsg_017_017();
    }

    private void InitPnl_ActivityStart()
    {
    }

    /// <summary>
    /// The rank panel fills itself through its wrapper's Open.
    /// </summary>
    private void InitPnl_Rank()
    {
        UI_GuildRank.Open();
    }

    #region barFunction

    /// <summary>
    /// Makes the left column show exactly vBtns. Existing buttons are reused and relabelled, and
    /// extra entries are cloned from Btn_Option. Each clone is named after its position, placed
    /// under the same parent and given Tag2 equal to that position. For example, with 2 buttons and
    /// 4 labels, positions 2 and 3 are cloned. A later call with 2 labels hides them but keeps them
    /// for reuse. Every button is deselected and has its red count cleared, and the grid then lays
    /// them out.
    /// </summary>
    private void ButtonLink(string[] vBtns)
    {
        int ActiveCount = vBtns.Length - List_LeftButtons.Count;
        for (int i = 0; i < vBtns.Length; i++)
        {
            if (i < List_LeftButtons.Count)
            {
                List_LeftButtons[i].SetActive(true);
                List_LeftButtons[i].text = vBtns[i];
            }
            else
            {
                m_LeftOption tempL = new m_LeftOption(Instantiate(Btn_Option) as GameObject);
                tempL.gameObject.name = i.ToString();
                tempL.transform.parent = List_LeftButtons[0].transform.parent;
                tempL.transform.localScale = List_LeftButtons[0].transform.localScale;
                tempL.transform.localPosition = List_LeftButtons[0].transform.localPosition;
                var iHanlder = UIButtonDelegate.Get(tempL.gameObject);
                iHanlder.OnClick_Event = Event_LeftBtn_Collection;
                iHanlder.Tag2 = i;
                tempL.text = vBtns[i];
                List_LeftButtons.Add(tempL);
            }
        }
        for (int i = 0; i < List_LeftButtons.Count; i++)
        {
            List_LeftButtons[i].SetActive(i < vBtns.Length);
            List_LeftButtons[i].Select(false);
            List_LeftButtons[i].RedNum = 0;
        }
        Grid.repositionNow = true;
    }

    /// <summary>
    /// Deselects whatever m_LeftOption last marked selected, then selects the given position.
    /// Passing -1, or a position beyond the current buttons, leaves nothing selected.
    /// </summary>
    public void UpdateLeftSprite(int index)
    {
        if (m_LeftOption.LastItem != null)
        {
            m_LeftOption.LastItem.Select(false);
        }
        if (index == -1) return;
        if (List_LeftButtons.Count <= index) return;
        List_LeftButtons[index].Select(true);
    }

    /// <summary>
    /// Shows and refills the member panel without going through CurrentProcess, so the tabs and
    /// left-column mode stay as they were.
    /// </summary>
    public void UpdateTabMember()
    {
        LastPnl = Panel_Member.gameObject;
        InitPnl_Member();
        UpdateLeftSprite(1);
    }

    /// <summary>
    /// Tabs are hidden during the create and search flows. For every other process the selected tab
    /// is raised through SortTabDepth. Message does not touch LeftOptionNow, so the left column
    /// keeps whatever the previous process built.
    /// </summary>
    private void UpdateTabSprite()
    {
        bool _SetActive = CurrentProcess != GuildProcessName.SelectGuild && CurrentProcess != GuildProcessName.CreateGuild;
        for (int i = 0; i < List_TabBg.Count; i++)
            List_TabBg[i].SetActive(_SetActive);

        switch (CurrentProcess)
        {
            case GuildProcessName.CreateGuild:
            case GuildProcessName.SelectGuild:
                LeftOptionNow = LeftOptionStatus.NoGuild;
                SortTabDepth(0);
                break;

            case GuildProcessName.Announcement:
            case GuildProcessName.Apply:
            case GuildProcessName.Member:
            case GuildProcessName.Intro:
                LeftOptionNow = LeftOptionStatus.Member;
                SortTabDepth(0);
                break;

            case GuildProcessName.Message: SortTabDepth(1); break;
            case GuildProcessName.Skills:
                SortTabDepth(2);
                LeftOptionNow = LeftOptionStatus.Skill;
                break;

            case GuildProcessName.Activity:
                SortTabDepth(3);
                LeftOptionNow = LeftOptionStatus.Activity;
                break;

            case GuildProcessName.Rank:
                SortTabDepth(4);
                LeftOptionNow = LeftOptionStatus.Rank;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Resets the window locally in the same way as a leave confirmation from the server.
    /// </summary>
    public void LeaveGuild()
    {
        // 1.Clear Data  
        // 2.Init。
        Act_RcvResult_155();

    }
    /// <summary>
    /// Overwrites the labels of left buttons 1 and 2 with the member count and, for the leader
    /// only, the join-request count.
    /// </summary>
    private void UpdateMemberCount()
    {
        if (Main.SaveData.GuildID != 0 && List_LeftButtons[1] != null)
        {
            List_LeftButtons[1].text = string.Format("成員 ({0})", mGuildInfo.GetMemberCount());
            if (IamTheBoss)
                List_LeftButtons[2].text = string.Format("請求 ({0})", mGuildInfo.GetJoinCount());
        }
    }

    /// <summary>
    /// 獲取 公會 申請數量
    /// </summary>
    public int GetApplyCount()
    {
        // Counts join requests with an ID of 10000 or more. Non-leaders, and guilds with no
        // request array, get 0.
        int ApplyCount = 0;
        if (!mGuildInfo.IsBoss()) return ApplyCount;
        if (mGuildInfo.ExtendJoinApplyID == null) return ApplyCount;

        for (int i = 0; i < mGuildInfo.ExtendJoinApplyID.Length; i++)
        {
            if (mGuildInfo.Base.JoinApplyID[i] < 10000) continue;
            ++ApplyCount;
        }
        return ApplyCount;
    }

    /// <summary>
    /// Adds the player's DrawTreasureTimes to the number of indexes from 0 to 99 for which
    /// GetNormalReward is true. For example, 2 draws plus rewards at indexes 0 and 3 give 4. If the
    /// player is not in the member list, both parts contribute nothing, because myReward stays a
    /// fresh object. A missing Base or Member array returns 0 right away.
    /// </summary>
    public int GetDrawTreasureTimes()
    {
        if (Main.SaveData.GuildInfo.Base == null)
            return 0;
        if (Main.SaveData.GuildInfo.Base.Member == null)
            return 0;
        int result = 0;

        for (int i = 0; i < Main.SaveData.GuildInfo.Base.Member.Length; i++)
        {
            if (Main.SaveData.GuildInfo.Base.Member[i].ID == Main.SaveData.PlayerID)
            {
                // 開寶箱次數
                result = Main.SaveData.GuildInfo.Base.Member[i].DrawTreasureTimes;
            }
        }
        RDBGuildStory_Reward myReward = new RDBGuildStory_Reward();
        for (int i = 0; i < Main.SaveData.GuildInfo.Base.Member.Length; i++)
        {
            if (Main.SaveData.GuildInfo.Base.Member[i].ID == Main.SaveData.PlayerID)
            {
                myReward = Main.SaveData.GuildInfo.Base.Member[i].StoryRewardData;
                break;
            }
        }

        for (int i = 0; i < 100; i++)
        {
            if (myReward.GetNormalReward(i))
            {
                result += 1;
            }
        }

        return result;
    }

    #endregion barFunction end

    #region Evnet

    #region Close

    /// <summary>
    /// Closes through UIManager so that this window's Close override runs and unlocks scene
    /// dragging.
    /// </summary>
    private void Event_UI_Close(GameObject sender)
    {
        Main.UIManager.CloseGameUI((ushort)UI_NUM.UI_ALLIANCE);
    }

    private void Event_SkillInfo_Close(GameObject sender)
    {
        sender.SetActive(false);
    }

    #endregion Close

    /// <summary>
    /// The chosen tab gets depth 11, and each step away lowers it by 2. With _now set to 2, the
    /// five tabs get depths 7, 9, 11, 9 and 7, so the selected tab draws above its neighbours.
    /// </summary>
    private void SortTabDepth(int _now)
    {
        for (int i = 0; i < List_TabBg.Count; i++)
        {
            List_TabBg[i].Select(i == _now);
            List_TabBg[i].Depth = 11 - Math.Abs(i - _now) * 2;
        }
    }



    /// <summary>
    /// Lets other code trigger a tab as if it were clicked, passing the tab's handler so that
    /// Event_Tab_Collection reads its Tag.
    /// </summary>
    public void EventTabCollection(int tag)
    {
        switch (tag)
        {
            case 1:
                Event_Tab_Collection(UIButtonDelegate.Get(Btn_T1.gameObject), null);
                break;
            case 2:
                Event_Tab_Collection(UIButtonDelegate.Get(Btn_T2.gameObject), null);
                break;
            case 3:
                Event_Tab_Collection(UIButtonDelegate.Get(Btn_T3.gameObject), null);
                break;
            case 4:
                Event_Tab_Collection(UIButtonDelegate.Get(Btn_T4.gameObject), null);
                break;
            case 5:
                Event_Tab_Collection(UIButtonDelegate.Get(Btn_T5.gameObject), null);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Tab 1 does nothing without a guild. Tab 2 only requests the first message page; the panel
    /// switches when the reply reaches Act_RecMsg_017_010. Tabs 3 to 5 switch the process directly.
    /// </summary>
    private void Event_Tab_Collection(object Sender, object e)
    {
        UIButtonDelegate iHanlder = (UIButtonDelegate)Sender;
        switch (iHanlder.Tag)
        {
            case 1:// 公會
                if (Main.SaveData.GuildID == 0) return;
                CurrentProcess = GuildProcessName.Member;
                break;

            case 2:// 聊天室
                Main.NetManage.SendMsg_017_010(0);
                break;

            case 3:
                CurrentProcess = GuildProcessName.Skills;
                break;

            case 4:// 活動
                CurrentProcess = GuildProcessName.Activity;
                break;

            case 5:
                CurrentProcess = GuildProcessName.Rank;
                break;
        }
    }
    /// <summary>
    /// Clicks the left button whose label equals the second activity entry. It does nothing unless
    /// the activity buttons are currently built.
    /// </summary>
    public void EventLeftBtnToEpicEvent()
    {
        m_LeftOption leftOption = List_LeftButtons.Find(m => m.text.Equals(CONSTSTRING.UI_Guild_LeftSide_Activity[1]));
        if (leftOption == null) return;
        Event_LeftBtn_Collection(UIButtonDelegate.Get(leftOption.gameObject), null);
    }

    /// <summary>
    /// Tag holds the left-column mode and Tag2 the button position, and together they choose the
    /// action. In no-guild mode, position 1 sends an empty search, and the panel opens when
    /// Act_RecMsg_017_003 handles the reply. Rank mode has no case, so its buttons do nothing.
    /// </summary>
    private void Event_LeftBtn_Collection(object Sender, object e)
    {
        UIButtonDelegate iHanlder = (UIButtonDelegate)Sender;
        LeftOptionStatus _LeftOptionTag = (LeftOptionStatus)iHanlder.Tag;
        switch (_LeftOptionTag)
        {
            case LeftOptionStatus.NoGuild:
                switch (iHanlder.Tag2)
                {
                    case 0:
                        CurrentProcess = GuildProcessName.CreateGuild;
                        break;

                    case 1:
                        Main.NetManage.SendMsg_017_003(string.Empty);
                        break;

                    default:
                        break;
                }
                break;

            case LeftOptionStatus.Member:
                switch (iHanlder.Tag2)
                {
                    case 0:// 公會公告
                        CurrentProcess = GuildProcessName.Announcement;
                        break;

                    case 1:// 成員名單
                        CurrentProcess = GuildProcessName.Member;
                        break;

                    case 2:// 申請名單
                        CurrentProcess = GuildProcessName.Apply;
                        break;

                    case 3:// 公會簡介
                        CurrentProcess = GuildProcessName.Intro;
                        break;

                    default:
                        break;
                }
                break;

            case LeftOptionStatus.Skill:
                // The setter has already run InitPnl_Skills with the previous type. Calling it
                // again below replaces the single ActionAfterRcv delegate, so the reply draws the
                // newly chosen type. The highlight is reapplied afterwards because the setter
                // marked the old type's position.
                CurrentProcess = GuildProcessName.Skills;
                switch (iHanlder.Tag2)
                {
                    case 0:
                        LastSelectSkillType = true;
                        InitPnl_Skills(LastSelectSkillType);
                        break;

                    case 1:
                        LastSelectSkillType = false;
                        InitPnl_Skills(LastSelectSkillType);
                        break;

                    default:
                        break;
                }
                Panel_SkillsrList_Drag.ResetPosition();
                UpdateLeftSprite(iHanlder.Tag2);
                break;

            case LeftOptionStatus.Activity:
                // Stored before the setter, which reads _NowActivityID to load and highlight the
                // activity.
                _NowActivityID = iHanlder.Tag2;
                CurrentProcess = GuildProcessName.Activity;
                UpdateLeftSprite(iHanlder.Tag2);
                InitPnl_Activity((byte)(iHanlder.Tag2 + 1));
                break;
        }
    }

    /// <summary>
    /// Setting None first hides the activity sub-panel. The player's dragon level and the guild
    /// level are then checked against the activity table. Position 0 opens soul alchemy and
    /// position 1 loads the story field.
    /// </summary>
    private void Event_Btn_Activity_Start(GameObject snder)
    {
        CurrentProcess = GuildProcessName.None;

        ActivityData _data = Main.TableManager.GetActivityData((byte)(_NowActivityID + 1));

        if (Main.SaveData.DrogenLv < _data.DragonLevel || Main.SaveData.GuildInfo.Base.LV < _data.GuildLevel)
        {
            GlobalFunction.MessageBox("公會", "公會等級或者玩家龍等級不足", delegate { });
            return;
        }

        switch (_NowActivityID)
        {
            case 0:// 龍魂鍊金
                ShowActivity_SoulAlchemy(_data);
                break;

            case 1:// 時空裂隙
                Main.MissionManager.LoadGuildStoryField();
                break;
        }
    }

    /// <summary>
    /// Shows the resource bar only when guild base data exists. The leave button appears when
    /// GuildID is 10000 or more. The leader, at member position 0, sees the abdicate text while
    /// other members remain. The leave text is shown to a lone leader and to any non-leader.
    /// </summary>
    public void RefreshResourceBar()
    {
        bool HasGuild;

        HasGuild = Main.SaveData.GuildInfo.Base != null;
        GlobalFunction.SetActiveCarefully(Group_Resource, HasGuild);

        if (HasGuild)
        {
            Lbl_R_GuildLv.text = Main.SaveData.GuildInfo.Base.LV.ToString();
            Lbl_R_Soul.text = Main.SaveData.DragonSoul.ToString();
            Lbl_R_Stone.text = Main.SaveData.Stone.ToString();
        }

        if (Main.SaveData.GuildID >= 10000)
        {
            GlobalFunction.SetActiveCarefully(Btn_LeaveGuild.gameObject, true);
            if (Main.SaveData.GuildInfo.Base.Member[0].ID == Main.SaveData.PlayerID)
            {
                if (Main.SaveData.GuildInfo.GetMemberCount() > 1)
                {
                    Lbl_LeaveGuild.text = "退位";
                }
                else
                {
                    Lbl_LeaveGuild.text = "離開";
                }
            }
            else
            {
                Lbl_LeaveGuild.text = "離開";
            }
        }
        else
        {
            GlobalFunction.SetActiveCarefully(Btn_LeaveGuild.gameObject, false);
        }
    }

    /// <summary>
    /// Maps a dragon activity level from 0 to 10 onto the clip rectangle's vertical centre, at -270
    /// + 27 × level. Level 0 gives -270, level 5 gives -135 and level 10 gives 0. The prompt label
    /// is visible only at level 0.
    /// </summary>
    public void SetActDragonLevel(float _lv)
    {
        Pnl_01_Confirm_02.clipRange = new Vector4(0, -270 + 270 * (_lv / 10), 280, 270);
        Lbl_01_Confirm_Content.gameObject.SetActive(_lv == 0);
    }

    /// <summary>
    /// Stored in the UI itself: the single mode is on exactly when the single confirm sprite is
    /// active, and setting it shows one check sprite and hides the other.
    /// </summary>
    private bool SoulAlchemy_IsSingle
    {
        get { return Sprite_AS_Confirm.gameObject.activeSelf; }
        set
        {
            Sprite_AS_Confirm.gameObject.SetActive(value);
            Sprite_AF_Confirm.gameObject.SetActive(!value);
        }
    }

    /// <summary>
    /// Fills and shows the soul alchemy sub-panel. The static texts are written only when the intro
    /// label does not already hold them. Each price is a percentage of MaxStone. For example, N1 =
    /// 5 and MaxStone = 20000 show 1000. Row 234 feeds the single price and row 241 the full price.
    /// </summary>
    public void ShowActivity_SoulAlchemy(ActivityData vActivity)
    {
        IsBusy = false;

        if (Lbl_AS_Intro.text != "投入金礦：")
        {
            Lbl_AS_Intro.text = "投入金礦：";
            Lbl_AF_Intro.text = "一次投滿金礦";
            Lbl_01_Intro_Title.text = vActivity.Title;
            Lbl_01_Intro_Content.text = vActivity.Explain;
        }

        if (LastActivity != Panel_Activity_SoulAlchemy.gameObject)
            LastActivity = Panel_Activity_SoulAlchemy.gameObject;

        RParm ParamData = Main.TableManager.GetParm(234);
        int SilverStone = (int)((ParamData.N1 / 100f) * (Main.SaveData.MaxStone));
        Lbl_AS_Price.text = SilverStone.ToString();
        Btn_Alchemy_Single.onClick = (GameObject vSender) => SoulAlchemy_IsSingle = true;
        ParamData = Main.TableManager.GetParm(241);
        int GoldenEgg = (int)((ParamData.N1 / 100f) * (Main.SaveData.MaxStone));
        Lbl_AF_Price.text = GoldenEgg.ToString();
        Btn_Alchemy_Full.onClick = (GameObject vSender) => SoulAlchemy_IsSingle = false;
        UIEventListener.Get(Btn_01_Confirm.gameObject).onClick =
        (GameObject vSender) =>
        {
            if (IsBusy) return;
            // The charge in this handler always uses row 234 times the count, 1 or 10. With
            // integer math, 20000 × 5 / 100 × 10 = 10000. The request is sent with flag 0 only
            // when that cost is strictly below the player's stone.
            int timeS = SoulAlchemy_IsSingle ? 1 : 10;
            int SilverStoneS = (Main.SaveData.MaxStone * Main.TableManager.GetParm(234).N1) / 100 * timeS;

            if (SilverStoneS < Main.SaveData.Stone)
            {
                Main.NetManage.SendMsg_017_030(timeS, 0);
            }
            else
            {
                // The shortfall is converted to diamonds. If the player cannot afford those, a
                // hint is shown; otherwise the box closes and the request is sent with flag 1.
                var needResource = SilverStoneS - Main.SaveData.Stone;

                var moneyNeed = Main.BuildingManager.Translate_MetalToMoney(needResource);

                GlobalFunction.MessageBox(UI_MessageBox.BoostKind.SoulAlchemy, "龍魂鍊金", "金礦不足，是否使用鑽石購買金礦?",
                   needResource.ToString(), moneyNeed.ToString(), () =>
                   {
                       if (Main.SaveData.Gold < moneyNeed)
                       {
                           GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
                           return;
                       }
                       if (Main.UIManager.UIMessageBox != null) Main.UIManager.UIMessageBox.Close();
                       Main.NetManage.SendMsg_017_030(timeS, 1);
                   },
                   null);
            }
        };

        // The daily count comes from player flag 20023 against N2 of row 242, and it turns red
        // when the two are equal. For example, 3 of 5 stays plain, while 5 of 5 is wrapped in a
        // red colour tag.
        int _AlreadyGet = Main.SaveData.FlagS.GetFlagT_Info(20023).EvntStatus;
        int _MaxGet = Main.TableManager.GetParm(242).N2;
        string _TodayGet = _AlreadyGet != _MaxGet ? "{0}" : "[FF0000]{0}[-]";

        string _explain = string.Format(vActivity.Explain, string.Format(_TodayGet, string.Format("({0} / {1})", _AlreadyGet, _MaxGet)));
        Lbl_01_Intro_Content.text = _explain;

        // Flag 10049 drives the dragon bar. At 10 the method returns before greying options and
        // before the reply hook and refresh request. Any non-zero value greys the full option and
        // removes its click, leaving only the single option.
        int DragonAct = Main.SaveData.FlagS.GetFlagT_Info(10049).EvntStatus;
        SetActDragonLevel(DragonAct);
        if (DragonAct == 10) return;
        Lbl_AF_Price.color = DragonAct == 0 ? Color.white : Color.grey;
        Lbl_AF_Intro.color = DragonAct == 0 ? Color.white : Color.grey;

        if (DragonAct != 0) Btn_Alchemy_Full.onClick = null;

        GlobalFunction.SetMsgAction((byte)ePACKET_ID.UPSERVER_CTRL, (byte)eUPSERVER_CTRL.f17_GUILD_ALCHEMY);
        // When the alchemy reply arrives, the method calls itself with the same activity to redraw
        // the prices, the count and the dragon state.
        Main.NetManage.ActionAfterRcv = (object vObj) =>
        {
            _AlreadyGet = Main.SaveData.FlagS.GetFlagT_Info(20023).EvntStatus;
            _MaxGet = Main.TableManager.GetParm(242).N2;
            string temp = _AlreadyGet != _MaxGet ? "{0}" : "[FF0000]{0}[-]";
            _TodayGet = string.Format("({0} / {1})", _AlreadyGet, _MaxGet);
            string _TodayGetWithColor = string.Format(temp, _TodayGet);
            _explain = string.Format(vActivity.Explain, _TodayGetWithColor);
            ShowActivity_SoulAlchemy(vActivity);
        };
        Main.NetManage.SendMsg_017_031();
    }

    #endregion Evnet

    #region mButtonEvent

    /// <summary>
    /// Runs in two steps. Step 0 needs a non-empty name and sends it for checking. The check reply
    /// moves to step 1, relabels the button and enables it once the intro has at least 10
    /// characters. Step 1 builds the request from the name input and the intro label. It then sends
    /// only if ChkCreateGuildCondition passes, and stores the returned guild before calling
    /// CheckGuild.
    /// </summary>
    private void Event_Btn_ConfirmCreateGuild(GameObject sender)
    {
        // 0.名稱檢查 1.創立
        switch (CreateGuildProcess)
        {
            case 0:
                if (Input_C_Name.text == string.Empty) return;
                GlobalFunction.SetMsgAction((byte)ePACKET_ID.UPSERVER_CTRL, (byte)eUPSERVER_CTRL.f17_GUILD_NAME_CHECK);
                Main.NetManage.ActionAfterRcv = (object vObj) =>
                {
                    CreateGuildProcess = 1;
                    Lbl_C_Confirm_Content.text = "建立公會";
                    Btn_C_Confirm.isEnabled = Input_C_Intro.text.Length >= 10;
                    Sprite_C_Intro_Effect.enabled = true;
                };
                Main.NetManage.SendMsg_017_002(Input_C_Name.text);
                break;

            case 1:
                string vName = Input_C_Name.text;
                string vIntro = Lbl_C_Intro.text.ToString();
                var createGuild = new RNet_CreateGuild { Name = vName, Introduction = vIntro };
                if (ChkCreateGuildCondition())
                {
                    GlobalFunction.SetMsgAction((byte)ePACKET_ID.UPSERVER_CTRL, (byte)eUPSERVER_CTRL.f17_GUILD_CREATE);
                    Main.NetManage.ActionAfterRcv = (object vObj) =>
                    {
                        Main.SaveData.GuildInfo = (RNet_GuildInfo)vObj;
                        CheckGuild();
                    };
                    Main.NetManage.SendMsg_017_001(createGuild, (byte)eGuildResultCode.SucceedCrtCaption);
                }
                break;
        }
    }

    /// <summary>
    /// Fails with a message when the level or the full diamond requirement is not met. Food and
    /// stone shortfalls are allowed but routed to a purchase box. For example, needing 500 food
    /// with 300 in stock gives vFood = 200 and sets _mFood to 300. When any shortfall exists, the
    /// box offers the diamond cost and calls CreateGuild_By_Money on confirm. This method then
    /// returns false, so creation continues only from that callback.
    /// </summary>
    public bool ChkCreateGuildCondition()
    {
        int vFood = 0;
        int vStone = 0;
        int ReqLv = Main.TableManager.GetParm(132).N1;
        _mFood = Main.TableManager.GetParm(132).N2; // 購買需要食物量
        _mStone = Main.TableManager.GetParm(132).N3; // 購買需要金礦量
        _mGold = Main.TableManager.GetParm(132).N4; // 購買需要鑽石量

        if (Main.SaveData.Lv < ReqLv) //等級不足提示
        {
            Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_MESSAGE_BOX, true);
            Main.UIManager.UIMessageBox.Setup("建立公會", "等級不足", delegate { });
            return false;
        }

        if (Main.SaveData.Food < mFood)
        {
            vFood = mFood - Main.SaveData.Food;
            _mFood = Main.SaveData.Food;
        }
        if (Main.SaveData.Stone < mStone)
        {
            vStone = mStone - Main.SaveData.Stone;
            _mStone = Main.SaveData.Stone;
        }
        if (Main.SaveData.Gold < mGold)//異元消耗不足 並提示
        {
            Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_MESSAGE_BOX, true);
            Main.UIManager.UIMessageBox.Setup("建立公會", "鑽石不足", delegate { });
            return false;
        }

        bCreateGuildRes = vStone + vFood;
        if (bCreateGuildRes != 0)
        {
            GlobalFunction.MessageBox(UI_MessageBox.BoostKind.CreateGuild, CONSTSTRING.UI_HINT_UPGRADECLICK_009
                , CONSTSTRING.RESOURCE_ERROR_DIAMONDS, vFood.ToString(), vStone.ToString(),
                NeedCostMoney(vFood, vStone).ToString()
                , CreateGuild_By_Money, null);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Diamond price of the missing stone plus the missing food, each converted by BuildingManager.
    /// </summary>
    private int NeedCostMoney(int FoodNeed, int StoneNeed)
    {
        return Main.BuildingManager.Translate_MetalToMoney(StoneNeed) + Main.BuildingManager.Translate_FoodToMoney(FoodNeed);
    }

    /// <summary>
    /// Reads the diamond cost from the boost number shown in the message box; if that text is not
    /// an integer, it logs an error and stops. The player's diamonds are checked against that cost
    /// alone, and the cost is added to _mGold. The create request is then sent with the currency
    /// result code.
    /// </summary>
    private void CreateGuild_By_Money()
    {
        bool ParseResult;
        ParseResult = Int32.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out bCreateGuildRes);
        if (ParseResult == false)
        {
            Debug.LogError("Int32.TryParse could not parse to an int.\n");
            return;
        }

        if (Main.SaveData.Gold < bCreateGuildRes)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
            return;
        }
        if (Main.UIManager.UIMessageBox != null) Main.UIManager.UIMessageBox.Close();
        _mGold = bCreateGuildRes + _mGold;
        string vName = Input_C_Name.text;
        string vIntro = Lbl_C_Intro.text.ToString();
        var createGuild = new RNet_CreateGuild { Name = vName, Introduction = vIntro };
        Main.NetManage.SendMsg_017_001(createGuild, (byte)eGuildResultCode.SucceedCrtCurrency);
    }

    /// <summary>
    /// Updates the local bulletin right after sending, so later input checks compare against the
    /// new text; the button then hides itself.
    /// </summary>
    private void Event_Btn_Ann_Confirm(GameObject sender)
    {
        Main.NetManage.SendMsg_017_005(Input_Ann_Intro.text);
        mGuildInfo.Base.Bulletin = Input_Ann_Intro.text;
        sender.SetActive(false);
    }

    /// <summary>
    /// Same as the announcement confirm, but for the guild introduction.
    /// </summary>
    private void Event_Btn_Intro_Confirm(GameObject sender)
    {
        Main.NetManage.SendMsg_017_009(Input_Ann_Intro.text);
        mGuildInfo.Base.Introduction = Input_Ann_Intro.text;
        sender.SetActive(false);
    }

    /// <summary>
    /// Time at which the pending search fires; float.MaxValue means nothing is pending.
    /// </summary>
    float _SendMsgTime = float.MaxValue;

    private delegateSendMsg OnSendMsg;

    /// <summary>
    /// Null or blank text, full-width spaces included, only drops input focus. Other text schedules
    /// a search 0.6 s later, replacing any pending one. Repeated submits therefore send only the
    /// last, and the text is read from the input when it fires.
    /// </summary>
    private void Event_Input_SearchGuild(GameObject sender, string vStr)
    {
        if (vStr == null)
            return;
        if (string.IsNullOrEmpty(vStr.Trim(' ', '　')))
        {
            UIInput.current = null;
        }
        else
        {
            _SendMsgTime = Time.fixedTime + 0.6f;
            OnSendMsg = () =>
            {
                Input_SG_Search.selected = false;
                UIInput.current = null;
                Main.NetManage.SendMsg_017_003(Input_SG_Search.text);
            };
        }
    }

    /// <summary>
    /// Fires the pending search once its deadline has passed, then clears both fields so it cannot
    /// fire again.
    /// </summary>
    void FixedUpdate()
    {
        if (Time.fixedTime > _SendMsgTime && OnSendMsg != null)
        {
            OnSendMsg();
            _SendMsgTime = float.MaxValue;
            OnSendMsg = null;
        }
    }

    /// <summary>
    /// Shows the confirm button only when the text differs from the stored bulletin, and updates
    /// the counter, for example to "12 / 300".
    /// </summary>
    private void Event_Input_Ann_Intro(string vStr)
    {
        Btn_Ann_Confirm.gameObject.SetActive(Input_Ann_Intro.text != mGuildInfo.Base.Bulletin);
        Lbl_Ann_Count.text = string.Format("{0} / {1}", Input_Ann_Intro.text.Length, Input_Ann_Intro.maxChars);
    }

    private void Event_Input_Ann_Intro(GameObject sender, string vStr)
    {
        Btn_Ann_Confirm.gameObject.SetActive(Input_Ann_Intro.text != mGuildInfo.Base.Bulletin);
        Lbl_Ann_Count.text = string.Format("{0} / {1}", Input_Ann_Intro.text.Length, Input_Ann_Intro.maxChars);
    }

    private void Event_Input_C_Name(GameObject sender, string vStr)
    {
        Event_Input_C_Name(vStr);
    }

    /// <summary>
    /// Any name change sends creation back to step 0. It hides and clears the intro highlight,
    /// enables the button for a non-empty name, and keeps the name highlight on only while the
    /// input is empty.
    /// </summary>
    private void Event_Input_C_Name(string vStr)
    {
        CreateGuildProcess = 0;
        Lbl_C_Confirm_Content.text = "名稱檢查";
        Sprite_C_Intro_Effect.enabled = false;
        Sprite_C_Intro_Effect.color = new Color(0, 0, 0, 0);
        Sprite_C_Name_Effect.color = new Color(0, 0, 0, 0);
        Btn_C_Confirm.isEnabled = vStr != string.Empty;
        Sprite_C_Name_Effect.enabled = string.IsNullOrEmpty(Input_C_Name.text);
    }

    /// <summary>
    /// Colours the counter red below 10 characters. The button is toggled only in step 1, so during
    /// step 0 it stays tied to the name check.
    /// </summary>
    private void Event_Input_C_Intro(string vStr)
    {
        int count = Input_C_Intro.text.Length;
        Lbl_G_C_I_Count.text = string.Format("{0} / 40", count);
        Lbl_G_C_I_Count.color = count < 10 ? Color.red : Color.white;
        if (CreateGuildProcess == 1)
        {
            Btn_C_Confirm.isEnabled = Input_C_Intro.text.Length >= 10;
        }
    }

    private void Event_Input_C_Intro(GameObject sender, string vStr)
    {
        int count = Input_C_Intro.text.Length;
        Lbl_G_C_I_Count.text = string.Format("{0} / 40", count);
        Lbl_G_C_I_Count.color = count < 10 ? Color.red : Color.white;
        if (CreateGuildProcess == 1)
        {
            Btn_C_Confirm.isEnabled = Input_C_Intro.text.Length >= 10;
        }
    }

    /// <summary>
    /// Ignores its argument and reads Input_Msg. Empty or whitespace-only text, full-width space
    /// included, is dropped. Sending is allowed only 30 s after the last send, measured in fixed
    /// time. LastMsgTime starts at 0, so the first message also waits until fixed time passes 30.
    /// For example, last send at 100 and now 115 shows a wait of (int)(130 − 115) = 15 s.
    /// </summary>
    private void Event_Input_Msg(string vStr)
    {
        if (string.IsNullOrEmpty(Input_Msg.text))
            return;
        if (string.IsNullOrEmpty(Input_Msg.text.Trim('　', ' ')))
        {
            Input_Msg.text = string.Empty;
            return;
        }
        if (Time.fixedTime > LastMsgTime + 30)
        {
            // Reset so that the reply replaces the list with the newest page instead of merging.
            MessageNo = 0;
            GlobalFunction.SetMsgAction((byte)ePACKET_ID.UPSERVER_CTRL, (byte)eUPSERVER_CTRL.f17_GUILD_CHAT);
            Main.NetManage.ActionAfterRcv = (object vObj) =>
            {
                if (vObj is List<RNet_GuildMessage>)
                {
                    List<RNet_GuildMessage> list = (List<RNet_GuildMessage>)vObj;
                    Act_RecMsg_017_010(list);
                }
                else
                {
                    byte cudef = (byte)vObj;
                    // Being kicked clears local guild data and returns the window to the create
                    // flow, just like leaving.
                    if (cudef == (byte)eGuildResultCode.KickSelf)// 被踢掉
                    {
                        Main.SaveData.GuildInfo = default(RNet_GuildInfo);
                        CheckGuild();
                        CurrentProcess = GuildProcessName.CreateGuild;
                        Focus();
                        GlobalFunction.SetActiveCarefully(this.gameObject, true);
                    }
                    else
                    {
                        Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_MESSAGE_BOX, true);
                        Main.UIManager.UIMessageBox.Setup("公會訊息", string.Format("請等候{0}秒再留言", (int)((LastMsgTime + 30 - Time.fixedTime))), delegate { });
                    }
                }
            };

            Main.NetManage.SendMsg_017_011(Input_Msg.text);
            Input_Msg.selected = false;
            UIInput.current = null;
            Input_Msg.text = string.Empty;
            LastMsgTime = Time.fixedTime;
        }
        else
        {
            Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_MESSAGE_BOX, true);
            Main.UIManager.UIMessageBox.Setup("公會訊息", string.Format("請等候{0}秒再留言", (int)((LastMsgTime + 30 - Time.fixedTime))), delegate { });
        }
    }

    #endregion mButtonEvent end

    #region loop 公會搜尋

    private void Event_mLoopMsg_Update(int line)
    {
        if (line == MessageNo + 5)
        {
            MessageNo += 10;
            Main.NetManage.SendMsg_017_010((ushort)MessageNo);
        }
    }

    #endregion loop end

    #region Receieve

    /// <summary>
    /// Cached by CheckGuild while in a guild; it controls announcement editing and the join-request
    /// label.
    /// </summary>
    public bool IamTheBoss;

    private mSelectGuildShell[] ShellSelectGuildS;
    /// <summary>
    /// Last search reply, stored by Act_RecMsg_017_003 and converted by InitPnl_SelectGuild.
    /// </summary>
    private List<RNet_GuildList> List_SelectGuild;

    private Data_ApplyJoinGuild[] DataSelectGuildS;
    private Shell_Member[] ShellMemberS;
    private Data_Member[] DataMemberS;
    /// <summary>
    /// 0 while the name still needs a server check, 1 once it has passed and the next click creates
    /// the guild.
    /// </summary>
    private int CreateGuildProcess = 0;

    /// <summary>
    /// The single button glow shared by the activity left column and the activity start button;
    /// each new glow destroys the previous one.
    /// </summary>
    public RenderLight btnLight;

    /// <summary>
    /// Zero-based position of the selected activity button; table lookups add 1.
    /// </summary>
    public int _NowActivityID;

    /// <summary>
    /// 訊息索引值 0-2 區間為 00-20 依序類推
    /// </summary>
    private int MessageNo;

    /// <summary>
    /// Stores the results before switching, because the setter's InitPnl_SelectGuild reads
    /// List_SelectGuild.
    /// </summary>
    public void Act_RecMsg_017_003(List<RNet_GuildList> vData)
    {
        List_SelectGuild = vData;
        CurrentProcess = GuildProcessName.SelectGuild;
    }

    /// <summary>
    /// Re-enters the search panel with the stored results, which refreshes the applied flags.
    /// </summary>
    public void Act_RecMsg_017_004()
    {
        CurrentProcess = GuildProcessName.SelectGuild;
    }

    public void Act_RecMsg_017_006()
    {
        Act_RcvResult_155();
    }

    /// <summary>
    /// Refreshes the member list only while the guild window is active.
    /// </summary>
    public void Act_RecMsg_017_007()
    {
        if (Main.UIManager.UIGuildInfo.gameObject.activeSelf)
        {
            CurrentProcess = GuildProcessName.Member;
        }
    }

    /// <summary>
    /// 取得公會訊息
    /// </summary>
    /// <param name="vList"></param>
    public void Act_RecMsg_017_010(List<RNet_GuildMessage> vList)
    {
        // Switching here runs InitPnl_Message, which sets MessageNo to 0, so a reply that arrives
        // from another panel always rebuilds the list.
        if (CurrentProcess != GuildProcessName.Message)
        {
            CurrentProcess = GuildProcessName.Message;
        }
        var MessageList = new List<mMsg_Data>();
        mMsg_Data tmp;
        string tempMsgStr;
        // 取得所有訊息
        if (MessageNo == 0)
        {
            // Full rebuild. System entries are converted to readable text and dropped when that
            // text is empty, and the leader's posts are flagged by comparing IDs with member
            // position 0.
            for (int i = 0; i < vList.Count; i++)
            {
                tmp = new mMsg_Data();
                tmp.SerialId = vList[i].SerialNo;
                tmp.Speaker = vList[i].GameName;
                if (tmp.Speaker == "System")
                {
                    tempMsgStr = GlobalFunction.GuildSystemMsgConvert(vList[i].GuildMessage);
                    if (tempMsgStr == string.Empty) continue;
                    tmp.Speaker = "系統訊息";
                    tmp.Content = tempMsgStr;
                    tmp.IsSystem = true;
                }
                else
                {
                    tmp.Content = vList[i].GuildMessage;
                }
                tmp.PublishTime = vList[i].Time;
                tmp.IsBoss = Main.UIManager.UIGuildInfo.mGuildInfo.Base.Member[0].ID == vList[i].ID;
                MessageList.Add(tmp);
            }
            Panel_MsgList_mLoopOption.StopForce();
        }
        // 增加訊息
        else
        {
            // Merge mode keeps the loaded messages and tracks their lowest and highest serial
            // numbers.
            List<System.Object> ListData = Panel_MsgList_mLoopOption.ListData;
            int MaxSerialId = 0, MinSerialId = int.MaxValue;
            mMsg_Data tmpData;
            for (int i = 0; i < ListData.Count; ++i)
            {
                tmpData = (mMsg_Data)ListData[i];
                MessageList.Add(tmpData);
                if (MinSerialId > tmpData.SerialId)
                    MinSerialId = tmpData.SerialId;
                if (MaxSerialId < tmpData.SerialId)
                    MaxSerialId = tmpData.SerialId;
            }

            for (int Num = 0; Num < vList.Count; Num++)
            {
                // Incoming serials strictly inside the loaded range are skipped as already
                // present. For example, with 20 to 30 loaded, 25 is skipped and 18 is added; the
                // comparer then orders the combined list.
                if (vList[Num].SerialNo < MaxSerialId && vList[Num].SerialNo > MinSerialId) continue;
                tmp = new mMsg_Data();
                tmp.SerialId = vList[Num].SerialNo;
                tmp.Speaker = vList[Num].GameName;
                tmp.Content = vList[Num].GuildMessage;
                tmp.PublishTime = vList[Num].Time;
                tmp.IsBoss = Main.UIManager.UIGuildInfo.mGuildInfo.Base.Member[0].ID == vList[Num].ID;
                MessageList.Add(tmp);
            }
            var comparer = new MsgSerialComparer();
            MessageList.Sort(comparer);
        }
        Panel_MsgList_mLoopOption.UpdateSource<mMsg_Shell, mMsg_Data>(MessageList);
    }

    /// <summary>
    /// Shows the remaining cooldown, from the same 30-second rule as Event_Input_Msg.
    /// </summary>
    public void Act_RecMsg_017_011()
    {
        Main.UIManager.ShowGameUI((ushort)UI_NUM.UI_MESSAGE_BOX, true);
        Main.UIManager.UIMessageBox.Setup("公會訊息", string.Format("請等候{0}秒再留言", (int)((LastMsgTime + 30 - Time.fixedTime))), delegate { });
    }


    public void Act_RecMsg_017_011(List<RNet_GuildMessage> vList)
    {
        Act_RecMsg_017_010(vList);
    }

    /// <summary>
    /// Stores the server's guild data, then lets CheckGuild choose the panel.
    /// </summary>
    public void Act_RecMsg_017_012(RNet_GuildInfo vGuildInfo)
    {
        Main.SaveData.GuildInfo = vGuildInfo;
        CheckGuild();
    }

    /// <summary>
    /// After CheckGuild, a caller that opened the UI gets AfterOpen run once, and the hook is
    /// cleared either way.
    /// </summary>
    public void Act_RecMsg_017_012(bool isOpenUi)
    {
        CheckGuild();
        if (isOpenUi)
        {
            if (AfterOpen != null)
            {
                AfterOpen();
            }
            AfterOpen = null;
        }
    }


    /// <summary>
    /// Shared reset for leaving, being removed, and the local LeaveGuild call. The process is set
    /// to CreateGuild explicitly after CheckGuild, and the window is focused and reactivated.
    /// </summary>
    public void Act_RcvResult_155()
    {
        /// (int)eGuildResultCode.LeaveGuild
        /// 1. 本地公會資料一律先做清除
        Main.SaveData.GuildInfo = default(RNet_GuildInfo);

        /// 2. 清除後重新取得資料
        CheckGuild();

        /// 3. 無公會則進入創建流程
        CurrentProcess = GuildProcessName.CreateGuild;
        Focus();
        GlobalFunction.SetActiveCarefully(this.gameObject, true);
    }

    #endregion Receieve end

    /// <summary>
    /// Three outcomes. A non-leader confirms leaving, and the local reset runs right after the
    /// request is sent. A leader with other members hands over leadership, but only if MasterDemise
    /// yields a successor ID. A lone leader disbands by sending ID 0.
    /// </summary>
    private void OnClick_LeaveGuild(GameObject sender)
    {
        if (Main.SaveData.GuildInfo.Base.Member[0].ID != Main.SaveData.PlayerID)
        {
            GlobalFunction.MessageBox("公會訊息", "退出公會，您所屬的龍魂將化為零，並且無法使用公會技能，是否確認退出公會？", () =>
            {
                Main.NetManage.SendMsg_017_006();
                Main.UIManager.UIGuildInfo.LeaveGuild();
            }, (Action)null);
        }
        else if (Main.UIManager.UIGuildInfo.mGuildInfo.GetMemberCount() > 1)
        {
            GlobalFunction.MessageBox("公會", "確認要將權力的寶座交給他人?", () =>
            {
                int newMasterId;
                if (Main.UIManager.UIGuildInfo.mGuildInfo.MasterDemise(out newMasterId))
                    Main.NetManage.SendMsg_017_014(newMasterId);
            }, delegate { });
        }
        else
        {
            GlobalFunction.MessageBox("公會", "解散公會，您所屬的龍魂將化為零，並且無法使用公會技能，確認要解散公會?", () =>
            {
                Main.NetManage.SendMsg_017_014(0);
            }, delegate { });
        }
    }

    /// <summary>
    /// Moves the visible window one row and clamps it between 0 and the data count minus the pool
    /// size. For example, 20 members and 8 shells allow indexes 0 to 12, so index 12 shows rows 12
    /// to 19. Every shell is then refilled.
    /// </summary>
    private void Event_OnMemberOffset(bool IsMax)
    {
        if (IsMax) ++MemberIndex;
        else --MemberIndex;
        MemberIndex = Mathf.Clamp(MemberIndex, 0, DataMemberS.Length - ShellMemberS.Length);
        for (int i = 0; i < ShellMemberS.Length; i++)
            ShellMemberS[i].GetData(DataMemberS[MemberIndex + i]);
    }

    /// <summary>
    /// Same windowing as the member list, applied to search results.
    /// </summary>
    private void Event_OnSelectGuildOffset(bool IsMax)
    {
        if (IsMax) ++SelectGuildIndex;
        else --SelectGuildIndex;
        SelectGuildIndex = Mathf.Clamp(SelectGuildIndex, 0, DataSelectGuildS.Length - ShellSelectGuildS.Length);
        for (int i = 0; i < ShellSelectGuildS.Length; i++)
            ShellSelectGuildS[i].GetData(DataSelectGuildS[SelectGuildIndex + i]);
    }

    /// <summary>IsBusy-避免按兩次</summary>
    public bool IsBusy;

    /// <summary>
    /// Fixed time of the last accepted chat send, used for the 30-second cooldown and the wait
    /// messages.
    /// </summary>
    private float LastMsgTime;

    /// <summary>
    /// 左側按鈕(多行程建議使用List)
    /// </summary>
    private List<m_LeftOption> List_LeftButtons = new List<m_LeftOption>();

    private List<m_Tab> List_TabBg = new List<m_Tab>();

    private List<GameObject> List_Panel = new List<GameObject>();

    /// <summary>
    /// Colour for met creation requirements in InitPnl_CreateGuild.
    /// </summary>
    private Color Color_Blue = new Color(0.3f, 0.5f, 0.74f);

    private GameObject _LastActivity;

    private GameObject _LastPnl;

    private GuildProcessName _CurrentProcess;

    private LeftOptionStatus _LeftOptionsNow;

    /// <summary>
    /// True means active skills; it decides which array the skill reply draws and which left button
    /// is highlighted.
    /// </summary>
    private bool LastSelectSkillType = true;

    /// <summary>
    /// Fixed pool of 15 skill rows, built lazily by InitPnl_Skills and shown or hidden per slot.
    /// </summary>
    private mSkill_Shell[] SkillShell = new mSkill_Shell[15];

    /// <summary>
    /// Data index drawn by the top member shell, kept in range by Event_OnMemberOffset.
    /// </summary>
    private int MemberIndex;

    private int SelectGuildIndex;

    /// <summary>
    /// Holds the food plus stone shortfall in ChkCreateGuildCondition, then the parsed diamond cost
    /// in CreateGuild_By_Money.
    /// </summary>
    private int bCreateGuildRes;

    private int _mFood;
    private int _mStone;
    private int _mGold;
}
