  /*
   * Drives a two-mode event window: a shop list of items bought with event coins, and a picker
   * that puts generals or troops into the front, middle and back slots of a saved battle array.
   * Awake links every named child component to its field, records the names of the template cells'
   * children, and wraps those template cells before hiding them. Callers set the mode, team type
   * and target slot through the static SetEType and then call Open, which shows the matching panel
   * and fills a pool of cloned cells that only grows. Cell clicks either request a purchase or
   * edit the battle array and send it through the network layer. Update rotates a hint line and,
   * once a time-limited shop period ends, reloads the list.
   */
  using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LanmeLor.Memory;

/// <summary>
/// UI類別:商店物品類別。
/// 在這個類別裡添加本UI裡的元件物件與本類別的相關方法。
/// </summary>
[System.Serializable]
public class UI_EventShop : UIBase
{
    /// <summary>
    /// Static, so the values stored by SetEType outlive any one instance; Open branches on curUI
    /// and every TeamCell handler reads curTeam, so both must be set before Open runs.
    /// </summary>
    private static EContentType curUI;
    private static ETeamType curTeam;

    public enum EContentType
    {
        Shop,
        Team,
    }

    public enum ETeamType
    {
        General,
        Soldier,
    }

    /// <summary>
    /// The declared order matters: CompareSoldier and CompareGeneral sort by these values, so units
    /// in Front come first, then Middle, then Back, and units not placed in any slot (None) come
    /// last.
    /// </summary>
    public enum ETeamPos
    {
        Front,
        Middle,
        Back,
        None,
    }

    /// <summary>
    /// The battle-array slot a picked general or troop is written to. While it stays None, the
    /// general and soldier click handlers return at once and the empty-cell handler falls into its
    /// default case and returns without closing or sending.
    /// </summary>
    private static ETeamPos curPos = ETeamPos.None;
    //****************************************************************//
    // 開始自動取得所有元件物件                                       //
    //****************************************************************//
    #region 本UI內的所有元件物件，已經宣告好(含在..\Assets\Script\Script_UI\UI_Prefab.cs)
    #region //*** 自動以元件類型分類。原始碼查詢：Auto_Get_Component_Type ***

    //*** UIPanel ***//
    public UIPanel ChooseTeam;
    public UIPanel ChoosePanel;
    /// <summary>
    /// Lives on the same GameObject as ChoosePanel; StartComponentLinks tells the two apart by
    /// type. DragTeamCell resets this panel's scroll after every rebuild of the team list.
    /// </summary>
    public UIDraggablePanel ChoosePanel_UIDraggablePanel;
    public UIPanel WindowPanel;
    public UIPanel Shop;
    public UIPanel Pnl_Item;
    /// <summary>
    /// Shares its GameObject with Pnl_Item; DragShopCell scrolls it back to its start after every
    /// shop rebuild.
    /// </summary>
    public UIDraggablePanel Pnl_Item_UIDraggablePanel;

    //*** UIGrid ***//
    public UIGrid ChooseGrid;
    /// <summary>
    /// Parent of all cloned shop rows; RefreshTrojanShop repositions it with sorting on so rows
    /// follow their zero-padded names.
    /// </summary>
    public UIGrid Grid_Item;

    //*** UIButtonDelegate ***//
    public UIButtonDelegate Btn_Choose;
    /// <summary>
    /// Hooked to OnClick_ShortCut in Init; its label and crown are switched by RefreshShortCut.
    /// </summary>
    public UIButtonDelegate Btn_Shortcut_UIButtonDelegate;
    /// <summary>
    /// Clicking the window background closes the window the same way as the back button, through
    /// OnCloseClick.
    /// </summary>
    public UIButtonDelegate Event_Menu_SSprite_BG_UIButtonDelegate;
    public UIButtonDelegate Sprite_title_UIButtonDelegate;
    public UIButtonDelegate Btn_Back_UIButtonDelegate;
    /// <summary>
    /// Button delegate on the template row; each shop cell fetches its own copy by the recorded
    /// Btn_Get name.
    /// </summary>
    public UIButtonDelegate Btn_Get_Delegate;

    //*** UISprite ***//
    public UISprite Sprite_Choose_Crown;
    public UISprite Sprite_Choose_Skill1;
    public UISprite Sprite_Choose_Skill2;
    public UISprite Sprite_Choose_Skill3;
    public UISprite Sprite_Choose_Skill4;
    public UISprite Sprite_Choose_Bg01;
    public UISprite Sprite_Quality_Person;
    public UISprite Sprite_Choose_Fight;
    public UISprite Sprite_Choose_Class;
    public UISprite Sprite_Choose_Bg02;
    public UISprite Sprite_Choose_RowBG;
    public UISprite Sprite_Choose_IconBg;
    public UISprite Sprite_Choose_Icon;
    public UISprite Sprite_Choose_Line2;
    public UISprite Sprite_Choose_Bg;
    public UISprite Sprite_Choose_Line1;
    public UISprite Sprite_Crown;
    public UISprite Sprite_line;
    public UISprite Sprite_FoodIcon;
    public UISprite Sprite_RubyIcon;
    public UISprite Sprite_StoneIcon;
    public UISprite Sprite_title;
    public UISprite WindowPanelBG;
    public UISprite Sprite_Flower01;
    public UISprite Sprite_Flower02;
    public UISprite Sprite_coin;
    public UISprite Sprite_Item_BG;
    public UISprite Sprite_Item_Icon;
    public UISprite Sprite_Item_line;
    public UISprite Sprite_Item_Coin;
    public UISprite Sprite_BG;
    public UISprite Sprite_Item_EQBG01;
    public UISprite Sprite_Item_EQBG02;
    public UISprite Sprite_Item_EQ;
    public UISprite Sprite_Item_EQStar01;
    public UISprite Sprite_Item_EQStar02;
    public UISprite Sprite_Item_EQStar03;
    public UISprite Sprite_Item_EQBG03;
    public UISprite Sprite_Item_EQBG04;
    public UISprite Sprite_Item_Limit;
    public UISprite Sprite_Star01;
    public UISprite Sprite_Star02;
    public UISprite Sprite_Star03;
    public UISprite Sprite_Star04;
    public UISprite Sprite_ExplaneBG;
    public UISprite Sprite_LimitTime;

    //*** UILabel ***//
    public UILabel Label_Choose_Skill1;
    public UILabel Label_Choose_Skill2;
    public UILabel Label_Choose_Skill3;
    public UILabel Label_Choose_Skill4;
    public UILabel Label_Choose_Skill_None;
    public UILabel Label_Choose_Lv;
    public UILabel Label_Choose_Ohter;
    public UILabel Label_Choose_HP;
    public UILabel Label_Choose_Quality1;
    public UILabel Label_Choose_Quality2;
    /// <summary>
    /// Named unlike its three Label_Choose_Quality siblings; SetupCellName uses it both for the
    /// third quality label name and for the name of its parent group.
    /// </summary>
    public UILabel Label_Quality3;
    public UILabel Label_Choose_Range;
    public UILabel Label_Choose_Hit;
    public UILabel Label_Choose_Quality4;
    public UILabel Label_Choose_Row;
    public UILabel Label_Choose_Name;
    public UILabel Label_Choose_None;
    public UILabel Label_ChooseTeam_Explan;
    public UILabel Label_noGeneral;
    public UILabel Label_Btn_Shortcut;
    public UILabel Lbl_FoodNumber;
    /// <summary>
    /// UpdateResources fills this label with SaveData.Gold.
    /// </summary>
    public UILabel Lbl_RubyNumber;
    public UILabel Lbl_StoneNumber;
    public UILabel Lbl_Title;
    public UILabel Label_coin;
    public UILabel Label_Item_Coin;
    public UILabel Label_Get;
    public UILabel Label_Item_Title;
    public UILabel Label_Item_Limit;
    /// <summary>
    /// Shows the time left in the current shop period; Update hides it together with
    /// Sprite_LimitTime while endTime is 0.
    /// </summary>
    public UILabel Label_LimitTime;
    /// <summary>
    /// Update replaces its text with a randomly chosen hint every five seconds.
    /// </summary>
    public UILabel Label_Explane;

    //*** UIButton ***//
    public UIButton Btn_Choose_UIButton;    //皮膚位移、大小縮放用
    public UIButton Btn_Shortcut;
    public UIButton Btn_Back;
    public UIButton Btn_Get;

    //*** UIButtonOffset ***//
    public UIButtonOffset Btn_Back_UIButtonOffset;

    //*** UIButtonScale ***//
    public UIButtonScale Btn_Back_UIButtonScale;

    //*** UIButtonSound ***//
    public UIButtonSound Btn_Shortcut_UIButtonSound;
    public UIButtonSound Btn_Back_UIButtonSound;

    //*** UIButtonPlayAnimation ***//
    public UIButtonPlayAnimation Btn_Shortcut_UIButtonPlayAnimation;

    //*** UISlicedSprite ***//
    public UISlicedSprite SSprite_Btn_Shortcut_BG;
    public UISlicedSprite Event_Menu_SSprite_BG;
    public UISlicedSprite SSprite_TabBG;
    public UISlicedSprite SSprite_Btn_BackBG;

    //*** Other ***//
    public UIDragPanelContents Sprite_Item_BG_UIDragPanelContents;
    

    #endregion


    #endregion
    //****************************************************************//


    //****************************************************************//
    // 開始連結實體檔案(Prefab)中的每個元件物件與編輯器中的元件宣告    //
    //****************************************************************//
    #region 將每個元件一一連結起來(以元件名稱字串相比對做連結)

    //*** 連結元件 ***//
    private void StartComponentLinks()
    {
        //*** 使用各個MonoBehaviour ***//
        MonoBehaviour[] items = (MonoBehaviour[])gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        //*** 依次查詢每一個MonoBehaviour類別的物件集合的名字與集合索引 ***//
        for (int i = 0; i < items.Length; i++)
        {
            //*** 標記為元件物件集合 ***//
            string name = items[i].gameObject.name;
            //*** 序列中的物件若有名字 ***//
            if (name != null)
            {
                //*** 使用Dictionary類別來查詢集合物件名稱 ***//
                switch (name)
                {
					//*** 【ChooseTeam】:UIPanel型態。連結到public UIPanel ChooseTeam;***//                                                
                    case "ChooseTeam":
                        // GetComponentsInChildren with true includes inactive children, so hidden
                        // parts such as the template team button and template shop row are linked
                        // too; every component is matched only by its GameObject's name.
                        ChooseTeam = items[i] as UIPanel;
                        break;
					//*** 【ChoosePanel】:UIPanel型態。連結到public UIPanel ChoosePanel;***//                                                
					//*** 【ChoosePanel】:UIDraggablePanel型態。連結到public UIDraggablePanel ChoosePanel_UIDraggablePanel;***//                                                
                    case "ChoosePanel":
                        // One GameObject can carry several linked components; the is-checks send
                        // each component on it to its own field, so both the UIPanel and the
                        // UIDraggablePanel of ChoosePanel get linked.
                        if( items[i] is UIPanel )
                            ChoosePanel = items[i] as UIPanel;
                        if( items[i] is UIDraggablePanel )
                            ChoosePanel_UIDraggablePanel = items[i] as UIDraggablePanel;
                        break;
					//*** 【ChooseGrid】:UIGrid型態。連結到public UIGrid ChooseGrid;***//                                                
                    case "ChooseGrid":
                        ChooseGrid = items[i] as UIGrid;
                        break;
					//*** 【Btn_Choose】:UIButtonDelegate型態。連結到public UIButtonDelegate Btn_Choose;***//                                                
					//*** 【Btn_Choose】:UIButton型態。連結到public UIButton Btn_Choose_UIButton;***//                                                
                    case "Btn_Choose":
                        // Btn_Choose is the team-cell template: InitTemplet wraps its GameObject
                        // and CreateTeamCell clones it for every entry in the picker.
                        if( items[i] is UIButtonDelegate )
                            Btn_Choose = items[i] as UIButtonDelegate;
                        if( items[i] is UIButton )
                            Btn_Choose_UIButton = items[i] as UIButton;
                        break;
					//*** 【Sprite_Choose_Crown】:UISprite型態。連結到public UISprite Sprite_Choose_Crown;***//                                                
                    case "Sprite_Choose_Crown":
                        Sprite_Choose_Crown = items[i] as UISprite;
                        break;
					//*** 【Sprite_Choose_Skill1】:UISprite型態。連結到public UISprite Sprite_Choose_Skill1;***//                                                
                    case "Sprite_Choose_Skill1":
                        Sprite_Choose_Skill1 = items[i] as UISprite;
                        break;
					//*** 【Label_Choose_Skill1】:UILabel型態。連結到public UILabel Label_Choose_Skill1;***//                                                
                    case "Label_Choose_Skill1":
                        Label_Choose_Skill1 = items[i] as UILabel;
                        break;
					//*** 【Sprite_Choose_Skill2】:UISprite型態。連結到public UISprite Sprite_Choose_Skill2;***//                                                
                    case "Sprite_Choose_Skill2":
                        Sprite_Choose_Skill2 = items[i] as UISprite;
                        break;
					//*** 【Label_Choose_Skill2】:UILabel型態。連結到public UILabel Label_Choose_Skill2;***//                                                
                    case "Label_Choose_Skill2":
                        Label_Choose_Skill2 = items[i] as UILabel;
                        break;
					//*** 【Sprite_Choose_Skill3】:UISprite型態。連結到public UISprite Sprite_Choose_Skill3;***//                                                
                    case "Sprite_Choose_Skill3":
                        Sprite_Choose_Skill3 = items[i] as UISprite;
                        break;
					//*** 【Label_Choose_Skill3】:UILabel型態。連結到public UILabel Label_Choose_Skill3;***//                                                
                    case "Label_Choose_Skill3":
                        Label_Choose_Skill3 = items[i] as UILabel;
                        break;
					//*** 【Sprite_Choose_Skill4】:UISprite型態。連結到public UISprite Sprite_Choose_Skill4;***//                                                
                    case "Sprite_Choose_Skill4":
                        Sprite_Choose_Skill4 = items[i] as UISprite;
                        break;
					//*** 【Label_Choose_Skill4】:UILabel型態。連結到public UILabel Label_Choose_Skill4;***//                                                
                    case "Label_Choose_Skill4":
                        Label_Choose_Skill4 = items[i] as UILabel;
                        break;
					//*** 【Label_Choose_Skill_None】:UILabel型態。連結到public UILabel Label_Choose_Skill_None;***//                                                
                    case "Label_Choose_Skill_None":
                        Label_Choose_Skill_None = items[i] as UILabel;
                        break;
					//*** 【Label_Choose_Lv】:UILabel型態。連結到public UILabel Label_Choose_Lv;***//                                                
                    case "Label_Choose_Lv":
                        Label_Choose_Lv = items[i] as UILabel;
                        break;
					//*** 【Label_Choose_Ohter】:UILabel型態。連結到public UILabel Label_Choose_Ohter;***//                                                
                    case "Label_Choose_Ohter":
                        Label_Choose_Ohter = items[i] as UILabel;
                        break;
					//*** 【Sprite_Choose_Bg01】:UISprite型態。連結到public UISprite Sprite_Choose_Bg01;***//                                                
                    case "Sprite_Choose_Bg01":
                        Sprite_Choose_Bg01 = items[i] as UISprite;
                        break;
					//*** 【Label_Choose_HP】:UILabel型態。連結到public UILabel Label_Choose_HP;***//                                                
                    case "Label_Choose_HP":
                        Label_Choose_HP = items[i] as UILabel;
                        break;
					//*** 【Label_Choose_Quality1】:UILabel型態。連結到public UILabel Label_Choose_Quality1;***//                                                
                    case "Label_Choose_Quality1":
                        Label_Choose_Quality1 = items[i] as UILabel;
                        break;
					//*** 【Sprite_Quality_Person】:UISprite型態。連結到public UISprite Sprite_Quality_Person;***//                                                
                    case "Sprite_Quality_Person":
                        Sprite_Quality_Person = items[i] as UISprite;
                        break;
					//*** 【Sprite_Choose_Fight】:UISprite型態。連結到public UISprite Sprite_Choose_Fight;***//                                                
                    case "Sprite_Choose_Fight":
                        Sprite_Choose_Fight = items[i] as UISprite;
                        break;
					//*** 【Label_Choose_Quality2】:UILabel型態。連結到public UILabel Label_Choose_Quality2;***//                                                
                    case "Label_Choose_Quality2":
                        Label_Choose_Quality2 = items[i] as UILabel;
                        break;
					//*** 【Label_Quality3】:UILabel型態。連結到public UILabel Label_Quality3;***//                                                
                    case "Label_Quality3":
                        Label_Quality3 = items[i] as UILabel;
                        break;
					//*** 【Label_Choose_Range】:UILabel型態。連結到public UILabel Label_Choose_Range;***//                                                
                    case "Label_Choose_Range":
                        Label_Choose_Range = items[i] as UILabel;
                        break;
					//*** 【Label_Choose_Hit】:UILabel型態。連結到public UILabel Label_Choose_Hit;***//                                                
                    case "Label_Choose_Hit":
                        Label_Choose_Hit = items[i] as UILabel;
                        break;
					//*** 【Label_Choose_Quality4】:UILabel型態。連結到public UILabel Label_Choose_Quality4;***//                                                
                    case "Label_Choose_Quality4":
                        Label_Choose_Quality4 = items[i] as UILabel;
                        break;
					//*** 【Sprite_Choose_Class】:UISprite型態。連結到public UISprite Sprite_Choose_Class;***//                                                
                    case "Sprite_Choose_Class":
                        Sprite_Choose_Class = items[i] as UISprite;
                        break;
					//*** 【Sprite_Choose_Bg02】:UISprite型態。連結到public UISprite Sprite_Choose_Bg02;***//                                                
                    case "Sprite_Choose_Bg02":
                        Sprite_Choose_Bg02 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Choose_RowBG】:UISprite型態。連結到public UISprite Sprite_Choose_RowBG;***//                                                
                    case "Sprite_Choose_RowBG":
                        Sprite_Choose_RowBG = items[i] as UISprite;
                        break;
					//*** 【Label_Choose_Row】:UILabel型態。連結到public UILabel Label_Choose_Row;***//                                                
                    case "Label_Choose_Row":
                        Label_Choose_Row = items[i] as UILabel;
                        break;
					//*** 【Sprite_Choose_IconBg】:UISprite型態。連結到public UISprite Sprite_Choose_IconBg;***//                                                
                    case "Sprite_Choose_IconBg":
                        Sprite_Choose_IconBg = items[i] as UISprite;
                        break;
					//*** 【Sprite_Choose_Icon】:UISprite型態。連結到public UISprite Sprite_Choose_Icon;***//                                                
                    case "Sprite_Choose_Icon":
                        Sprite_Choose_Icon = items[i] as UISprite;
                        break;
					//*** 【Label_Choose_Name】:UILabel型態。連結到public UILabel Label_Choose_Name;***//                                                
                    case "Label_Choose_Name":
                        Label_Choose_Name = items[i] as UILabel;
                        break;
					//*** 【Sprite_Choose_Line2】:UISprite型態。連結到public UISprite Sprite_Choose_Line2;***//                                                
                    case "Sprite_Choose_Line2":
                        Sprite_Choose_Line2 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Choose_Bg】:UISprite型態。連結到public UISprite Sprite_Choose_Bg;***//                                                
                    case "Sprite_Choose_Bg":
                        Sprite_Choose_Bg = items[i] as UISprite;
                        break;
					//*** 【Sprite_Choose_Line1】:UISprite型態。連結到public UISprite Sprite_Choose_Line1;***//                                                
                    case "Sprite_Choose_Line1":
                        Sprite_Choose_Line1 = items[i] as UISprite;
                        break;
					//*** 【Label_Choose_None】:UILabel型態。連結到public UILabel Label_Choose_None;***//                                                
                    case "Label_Choose_None":
                        Label_Choose_None = items[i] as UILabel;
                        break;
					//*** 【Label_ChooseTeam_Explan】:UILabel型態。連結到public UILabel Label_ChooseTeam_Explan;***//                                                
                    case "Label_ChooseTeam_Explan":
                        Label_ChooseTeam_Explan = items[i] as UILabel;
                        break;
					//*** 【Label_noGeneral】:UILabel型態。連結到public UILabel Label_noGeneral;***//                                                
                    case "Label_noGeneral":
                        Label_noGeneral = items[i] as UILabel;
                        break;
					//*** 【Btn_Shortcut】:UIButton型態。連結到public UIButton Btn_Shortcut;***//                                                
					//*** 【Btn_Shortcut】:UIButtonSound型態。連結到public UIButtonSound Btn_Shortcut_UIButtonSound;***//                                                
					//*** 【Btn_Shortcut】:UIButtonDelegate型態。連結到public UIButtonDelegate Btn_Shortcut_UIButtonDelegate;***//                                                
					//*** 【Btn_Shortcut】:UIButtonPlayAnimation型態。連結到public UIButtonPlayAnimation Btn_Shortcut_UIButtonPlayAnimation;***//                                                
                    case "Btn_Shortcut":
                        // Four components on the shortcut button are each routed to their own
                        // field by type.
                        if( items[i] is UIButton )
                            Btn_Shortcut = items[i] as UIButton;
                        if( items[i] is UIButtonSound )
                            Btn_Shortcut_UIButtonSound = items[i] as UIButtonSound;
                        if( items[i] is UIButtonDelegate )
                            Btn_Shortcut_UIButtonDelegate = items[i] as UIButtonDelegate;
                        if( items[i] is UIButtonPlayAnimation )
                            Btn_Shortcut_UIButtonPlayAnimation = items[i] as UIButtonPlayAnimation;
                        break;
					//*** 【SSprite_Btn_Shortcut_BG】:UISlicedSprite型態。連結到public UISlicedSprite SSprite_Btn_Shortcut_BG;***//                                                
                    case "SSprite_Btn_Shortcut_BG":
                        SSprite_Btn_Shortcut_BG = items[i] as UISlicedSprite;
                        break;
					//*** 【Label_Btn_Shortcut】:UILabel型態。連結到public UILabel Label_Btn_Shortcut;***//                                                
                    case "Label_Btn_Shortcut":
                        Label_Btn_Shortcut = items[i] as UILabel;
                        break;
					//*** 【Sprite_Crown】:UISprite型態。連結到public UISprite Sprite_Crown;***//                                                
                    case "Sprite_Crown":
                        Sprite_Crown = items[i] as UISprite;
                        break;
					//*** 【WindowPanel】:UIPanel型態。連結到public UIPanel WindowPanel;***//                                                
                    case "WindowPanel":
                        WindowPanel = items[i] as UIPanel;
                        break;
					//*** 【Sprite_line】:UISprite型態。連結到public UISprite Sprite_line;***//                                                
                    case "Sprite_line":
                        Sprite_line = items[i] as UISprite;
                        break;
					//*** 【Event_Menu_SSprite_BG】:UISlicedSprite型態。連結到public UISlicedSprite Event_Menu_SSprite_BG;***//                                                
					//*** 【Event_Menu_SSprite_BG】:UIButtonDelegate型態。連結到public UIButtonDelegate Event_Menu_SSprite_BG_UIButtonDelegate;***//                                                
                    case "Event_Menu_SSprite_BG":
                        if( items[i] is UISlicedSprite )
                            Event_Menu_SSprite_BG = items[i] as UISlicedSprite;
                        if( items[i] is UIButtonDelegate )
                            Event_Menu_SSprite_BG_UIButtonDelegate = items[i] as UIButtonDelegate;
                        break;
					//*** 【Sprite_FoodIcon】:UISprite型態。連結到public UISprite Sprite_FoodIcon;***//                                                
                    case "Sprite_FoodIcon":
                        Sprite_FoodIcon = items[i] as UISprite;
                        break;
					//*** 【Lbl_FoodNumber】:UILabel型態。連結到public UILabel Lbl_FoodNumber;***//                                                
                    case "Lbl_FoodNumber":
                        Lbl_FoodNumber = items[i] as UILabel;
                        break;
					//*** 【Sprite_RubyIcon】:UISprite型態。連結到public UISprite Sprite_RubyIcon;***//                                                
                    case "Sprite_RubyIcon":
                        Sprite_RubyIcon = items[i] as UISprite;
                        break;
					//*** 【Lbl_RubyNumber】:UILabel型態。連結到public UILabel Lbl_RubyNumber;***//                                                
                    case "Lbl_RubyNumber":
                        Lbl_RubyNumber = items[i] as UILabel;
                        break;
					//*** 【Sprite_StoneIcon】:UISprite型態。連結到public UISprite Sprite_StoneIcon;***//                                                
                    case "Sprite_StoneIcon":
                        Sprite_StoneIcon = items[i] as UISprite;
                        break;
					//*** 【Lbl_StoneNumber】:UILabel型態。連結到public UILabel Lbl_StoneNumber;***//                                                
                    case "Lbl_StoneNumber":
                        Lbl_StoneNumber = items[i] as UILabel;
                        break;
					//*** 【SSprite_TabBG】:UISlicedSprite型態。連結到public UISlicedSprite SSprite_TabBG;***//                                                
                    case "SSprite_TabBG":
                        SSprite_TabBG = items[i] as UISlicedSprite;
                        break;
					//*** 【Lbl_Title】:UILabel型態。連結到public UILabel Lbl_Title;***//                                                
                    case "Lbl_Title":
                        Lbl_Title = items[i] as UILabel;
                        break;
					//*** 【Sprite_title】:UISprite型態。連結到public UISprite Sprite_title;***//                                                
					//*** 【Sprite_title】:UIButtonDelegate型態。連結到public UIButtonDelegate Sprite_title_UIButtonDelegate;***//                                                
                    case "Sprite_title":
                        if( items[i] is UISprite )
                            Sprite_title = items[i] as UISprite;
                        if( items[i] is UIButtonDelegate )
                            Sprite_title_UIButtonDelegate = items[i] as UIButtonDelegate;
                        break;
					//*** 【WindowPanelBG】:UISprite型態。連結到public UISprite WindowPanelBG;***//                                                
                    case "WindowPanelBG":
                        WindowPanelBG = items[i] as UISprite;
                        break;
					//*** 【Btn_Back】:UIButton型態。連結到public UIButton Btn_Back;***//                                                
					//*** 【Btn_Back】:UIButtonScale型態。連結到public UIButtonScale Btn_Back_UIButtonScale;***//                                                
					//*** 【Btn_Back】:UIButtonOffset型態。連結到public UIButtonOffset Btn_Back_UIButtonOffset;***//                                                
					//*** 【Btn_Back】:UIButtonSound型態。連結到public UIButtonSound Btn_Back_UIButtonSound;***//                                                
					//*** 【Btn_Back】:UIButtonDelegate型態。連結到public UIButtonDelegate Btn_Back_UIButtonDelegate;***//                                                
                    case "Btn_Back":
                        // Five components sit on the back button; its UIButtonDelegate is also the
                        // sender the team cells pass to OnCloseClick to close the window.
                        if( items[i] is UIButton )
                            Btn_Back = items[i] as UIButton;
                        if( items[i] is UIButtonScale )
                            Btn_Back_UIButtonScale = items[i] as UIButtonScale;
                        if( items[i] is UIButtonOffset )
                            Btn_Back_UIButtonOffset = items[i] as UIButtonOffset;
                        if( items[i] is UIButtonSound )
                            Btn_Back_UIButtonSound = items[i] as UIButtonSound;
                        if( items[i] is UIButtonDelegate )
                            Btn_Back_UIButtonDelegate = items[i] as UIButtonDelegate;
                        break;
					//*** 【SSprite_Btn_BackBG】:UISlicedSprite型態。連結到public UISlicedSprite SSprite_Btn_BackBG;***//                                                
                    case "SSprite_Btn_BackBG":
                        SSprite_Btn_BackBG = items[i] as UISlicedSprite;
                        break;
					//*** 【Sprite_Flower01】:UISprite型態。連結到public UISprite Sprite_Flower01;***//                                                
                    case "Sprite_Flower01":
                        Sprite_Flower01 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Flower02】:UISprite型態。連結到public UISprite Sprite_Flower02;***//                                                
                    case "Sprite_Flower02":
                        Sprite_Flower02 = items[i] as UISprite;
                        break;
					//*** 【Shop】:UIPanel型態。連結到public UIPanel Shop;***//                                                
                    case "Shop":
                        Shop = items[i] as UIPanel;
                        break;
					//*** 【Sprite_coin】:UISprite型態。連結到public UISprite Sprite_coin;***//                                                
                    case "Sprite_coin":
                        Sprite_coin = items[i] as UISprite;
                        break;
					//*** 【Label_coin】:UILabel型態。連結到public UILabel Label_coin;***//                                                
                    case "Label_coin":
                        Label_coin = items[i] as UILabel;
                        break;
					//*** 【Pnl_Item】:UIPanel型態。連結到public UIPanel Pnl_Item;***//                                                
					//*** 【Pnl_Item】:UIDraggablePanel型態。連結到public UIDraggablePanel Pnl_Item_UIDraggablePanel;***//                                                
                    case "Pnl_Item":
                        if( items[i] is UIPanel )
                            Pnl_Item = items[i] as UIPanel;
                        if( items[i] is UIDraggablePanel )
                            Pnl_Item_UIDraggablePanel = items[i] as UIDraggablePanel;
                        break;
					//*** 【Grid_Item】:UIGrid型態。連結到public UIGrid Grid_Item;***//                                                
                    case "Grid_Item":
                        if( items[i] is UIGrid )
                            Grid_Item = items[i] as UIGrid;
                        break;
					//*** 【Sprite_Item_BG】:UISprite型態。連結到public UISprite Sprite_Item_BG;***//                                                
					//*** 【Sprite_Item_BG】:UIDragPanelContents型態。連結到public UIDragPanelContents Sprite_Item_BG_UIDragPanelContents;***//                                                
                    case "Sprite_Item_BG":
                        // The background sprite of the template shop row; each shop cell later
                        // attaches its background click to the GameObject of its own copy of this
                        // sprite.
                        if( items[i] is UISprite )
                            Sprite_Item_BG = items[i] as UISprite;
                        if( items[i] is UIDragPanelContents )
                            Sprite_Item_BG_UIDragPanelContents = items[i] as UIDragPanelContents;
                        break;
					//*** 【Sprite_Item_Icon】:UISprite型態。連結到public UISprite Sprite_Item_Icon;***//                                                
                    case "Sprite_Item_Icon":
                        Sprite_Item_Icon = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_line】:UISprite型態。連結到public UISprite Sprite_Item_line;***//                                                
                    case "Sprite_Item_line":
                        Sprite_Item_line = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_Coin】:UISprite型態。連結到public UISprite Sprite_Item_Coin;***//                                                
                    case "Sprite_Item_Coin":
                        Sprite_Item_Coin = items[i] as UISprite;
                        break;
					//*** 【Label_Item_Coin】:UILabel型態。連結到public UILabel Label_Item_Coin;***//                                                
                    case "Label_Item_Coin":
                        Label_Item_Coin = items[i] as UILabel;
                        break;
					//*** 【Sprite_BG】:UISprite型態。連結到public UISprite Sprite_BG;***//                                                
                    case "Sprite_BG":
                        Sprite_BG = items[i] as UISprite;
                        break;
					//*** 【Label_Get】:UILabel型態。連結到public UILabel Label_Get;***//                                                
                    case "Label_Get":
                        Label_Get = items[i] as UILabel;
                        break;
					//*** 【Label_Item_Title】:UILabel型態。連結到public UILabel Label_Item_Title;***//                                                
                    case "Label_Item_Title":
                        Label_Item_Title = items[i] as UILabel;
                        break;
					//*** 【Sprite_Item_EQBG01】:UISprite型態。連結到public UISprite Sprite_Item_EQBG01;***//                                                
                    case "Sprite_Item_EQBG01":
                        Sprite_Item_EQBG01 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_EQBG02】:UISprite型態。連結到public UISprite Sprite_Item_EQBG02;***//                                                
                    case "Sprite_Item_EQBG02":
                        Sprite_Item_EQBG02 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_EQ】:UISprite型態。連結到public UISprite Sprite_Item_EQ;***//                                                
                    case "Sprite_Item_EQ":
                        Sprite_Item_EQ = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_EQStar01】:UISprite型態。連結到public UISprite Sprite_Item_EQStar01;***//                                                
                    case "Sprite_Item_EQStar01":
                        Sprite_Item_EQStar01 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_EQStar02】:UISprite型態。連結到public UISprite Sprite_Item_EQStar02;***//                                                
                    case "Sprite_Item_EQStar02":
                        Sprite_Item_EQStar02 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_EQStar03】:UISprite型態。連結到public UISprite Sprite_Item_EQStar03;***//                                                
                    case "Sprite_Item_EQStar03":
                        Sprite_Item_EQStar03 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_EQBG03】:UISprite型態。連結到public UISprite Sprite_Item_EQBG03;***//                                                
                    case "Sprite_Item_EQBG03":
                        Sprite_Item_EQBG03 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_EQBG04】:UISprite型態。連結到public UISprite Sprite_Item_EQBG04;***//                                                
                    case "Sprite_Item_EQBG04":
                        Sprite_Item_EQBG04 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Item_Limit】:UISprite型態。連結到public UISprite Sprite_Item_Limit;***//                                                
                    case "Sprite_Item_Limit":
                        Sprite_Item_Limit = items[i] as UISprite;
                        break;
					//*** 【Label_Item_Limit】:UILabel型態。連結到public UILabel Label_Item_Limit;***//                                                
                    case "Label_Item_Limit":
                        Label_Item_Limit = items[i] as UILabel;
                        break;
					//*** 【Label_LimitTime】:UILabel型態。連結到public UILabel Label_LimitTime;***//                                                
                    case "Label_LimitTime":
                        Label_LimitTime = items[i] as UILabel;
                        break;
					//*** 【Sprite_Star01】:UISprite型態。連結到public UISprite Sprite_Star01;***//                                                
                    case "Sprite_Star01":
                        Sprite_Star01 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Star02】:UISprite型態。連結到public UISprite Sprite_Star02;***//                                                
                    case "Sprite_Star02":
                        Sprite_Star02 = items[i] as UISprite;
                        break;
					//*** 【Label_Explane】:UILabel型態。連結到public UILabel Label_Explane;***//                                                
                    case "Label_Explane":
                        Label_Explane = items[i] as UILabel;
                        break;
					//*** 【Sprite_Star03】:UISprite型態。連結到public UISprite Sprite_Star03;***//                                                
                    case "Sprite_Star03":
                        Sprite_Star03 = items[i] as UISprite;
                        break;
					//*** 【Sprite_Star04】:UISprite型態。連結到public UISprite Sprite_Star04;***//                                                
                    case "Sprite_Star04":
                        Sprite_Star04 = items[i] as UISprite;
                        break;
					//*** 【Sprite_ExplaneBG】:UISprite型態。連結到public UISprite Sprite_ExplaneBG;***//                                                
                    case "Sprite_ExplaneBG":
                        Sprite_ExplaneBG = items[i] as UISprite;
                        break;
					//*** 【Sprite_LimitTime】:UISprite型態。連結到public UISprite Sprite_LimitTime;***//                                                
                    case "Sprite_LimitTime":
                        Sprite_LimitTime = items[i] as UISprite;
                        break;
					//*** 【Btn_Get】:UIButton型態。連結到public UIButton Btn_Get;***//                                                
					//*** 【Btn_Get】:UIButtonDelegate型態。連結到public UIButtonDelegate Btn_Get_Delegate;***//                                                
                    case "Btn_Get":
                        // The template row's get button; its name is recorded so every cloned row
                        // can find its own button.
                        if( items[i] is UIButton )
                            Btn_Get = items[i] as UIButton;
                        if( items[i] is UIButtonDelegate )
                            Btn_Get_Delegate = items[i] as UIButtonDelegate;
                        break;
                }
            }
        }
    }
    #endregion
    //*** 結束連結實體檔案(Prefab)中的每個元件物件與編輯器中的元件宣告 ***//
    //****************************************************************//




    //----------------------------------------------------------------//
    // 開始本UI的初始化(函式操作)                                     //
    //----------------------------------------------------------------//
    #region Awake
    //*** 物件喚醒 ***//
    void Awake()
    {
        //*** 元件物件連結 ***//
        StartComponentLinks();

        //*** 本類別初始化 ***//
        Init();
    }
    #endregion

    /// <summary>
    /// Converted from startTime with ToDateTime, while endDateTime below uses DelphiToCSharpTime;
    /// both raw values are written only by GetViewTrojanShop inside RefreshTrojanShop.
    /// </summary>
    public DateTime startDateTime
    {
        get{
            return startTime.ToDateTime();
        }
    }

    /// <summary>
    /// Read by Update for the countdown text and by RefreshTrojanShop to decide whether the loaded
    /// period has ended.
    /// </summary>
    public DateTime endDateTime
    {
        get{
            return endTime.DelphiToCSharpTime();
        }
    }

    /// <summary>
    /// Filled only through the out parameters of GetViewTrojanShop; an endTime of 0 is the case
    /// Update treats as no time limit, hiding the countdown widgets.
    /// </summary>
    private double startTime;
    private double endTime;

    /// <summary>
    /// Next Time.time at which Update redraws the countdown; pushed one second ahead each time, and
    /// starting at 0 so the first Update with a positive time runs the work at once.
    /// </summary>
    private float lastUpdate;
    /// <summary>
    /// Next Time.time at which a new hint is picked; set five seconds ahead after each pick.
    /// </summary>
    private float lastHint;

    /// <summary>
    /// Runs from Awake after StartComponentLinks, so every linked field is already set.
    /// SetupCellName must run before InitTemplet, because the TrojanShopCell constructor
    /// immediately looks up its background sprite and get button by the static names SetupCellName
    /// fills.
    /// </summary>
    private void Init()
    {
        // The skill and quality groups of the template team cell are found as the parents of their
        // first background sprites.
        SkillContent_Templet = Sprite_Choose_Bg01.cachedTransform.parent.gameObject;
        QualityContent_Templet = Sprite_Choose_Bg02.cachedTransform.parent.gameObject;

        SetupCellName();
        InitTemplet();

        // Both the back button and the window background close the window; OnCloseClick accepts
        // them because their senders are UIButtonDelegate objects.
        Btn_Back_UIButtonDelegate.OnClick_Event = OnCloseClick;
        Event_Menu_SSprite_BG_UIButtonDelegate.OnClick_Event = OnCloseClick;
        Btn_Shortcut_UIButtonDelegate.OnClick_Event = OnClick_ShortCut;
    }

    #region Init & Setup

    /// <summary>
    /// Wraps one shop row GameObject: it fetches its child widgets lazily by the static Name_Cell
    /// names, holds the TrojanShopData it shows, and handles the row's two clicks. The template row
    /// and every clone each get their own instance.
    /// </summary>
    private class TrojanShopCell
    {

        [SerializeField] private GameObject _root;
        [SerializeField] private UIButtonDelegate _Sprite_Item_BG_Delegate;
        [SerializeField] protected UISprite _Sprite_Item_BG;
        [SerializeField] protected UIButton _Btn_Get;
        [SerializeField] protected UIButtonDelegate _Btn_Get_Delegate;
        [SerializeField] protected UILabel _Lbl_Item_Limit;
        [SerializeField] protected UISprite _Sprite_Item_Limit;
        [SerializeField] protected UILabel _Label_Item_Title;
        [SerializeField] protected UILabel _Label_Item_Coin;
        [SerializeField] protected UISprite _Sprite_Item_Icon;
        [SerializeField] protected UISprite _Sprite_Item_EQ;
        [SerializeField] protected UISprite[] _Sprite_Item_EQBG;
        [SerializeField] protected UISprite[] _Sprite_Item_EQStar = null;
        [SerializeField] protected UILabel _Label_Get;
        private UI_EventShop ui;
        private TrojanShopData data; 

        /// <summary>
        /// Starts with a freshly initialized TrojanShopData, so clicks before SetData act on that
        /// record, and hooks both clicks right away; this needs Name_Cell_Sprite_Item_BG and
        /// Name_Cell_Btn_Get to be set before construction.
        /// </summary>
        public TrojanShopCell(UI_EventShop ui, GameObject root)
        {
            this.data = new TrojanShopData();
            this.data.Init();
            this.ui = ui;

            _root = root;

            Sprite_Item_BG_Delegate.OnClick_Event = OnClick_BG;
            Btn_Get_Delegate.OnClick_Event = OnClick_Get;
        }

        public GameObject Root
        {
            get { return _root; }
        }


        /// <summary>
        /// Obtained through UIButtonDelegate.Get on the background sprite's GameObject rather than
        /// by a name lookup, then cached for later calls.
        /// </summary>
        public UIButtonDelegate Sprite_Item_BG_Delegate
        {
            get
            {
                if (_Sprite_Item_BG_Delegate == null)
                    _Sprite_Item_BG_Delegate = UIButtonDelegate.Get(this.Sprite_Item_BG.cachedGameObject);

                return _Sprite_Item_BG_Delegate;
            }
        }
        

        /// <summary>
        /// Only replaces the record; the row shows the new values after Refresh is called.
        /// </summary>
        public void SetData(TrojanShopData iData)
        {
            data = iData;
        }

        /// <summary>
        /// Opens a store product view, but only for rows whose item has Species 9 and Parm1 2; that
        /// item's Parm2 becomes the selected product's ItemID before UI 37 is shown.
        /// </summary>
        public void OnClick_BG(System.Object sender, System.Object e)
        {
            // A record with ID 0 is treated as an empty row and the click does nothing.
            if (data.ID == 0)
                return;

            ItemData iData = Main.TableManager.GetItemData(data.ItemID);

            if (iData.Species != 9)
                return;

            if (iData.Parm1 != 2)
                return;

            // When UIOnlineStore is null, UI 13 is shown and closed again; the next line
            // dereferences UIOnlineStore, so it relies on that show and close pair leaving the
            // reference set.
            if (Main.UIManager.UIOnlineStore == null)
            {
                Main.UIManager.ShowGameUI(13, true, false);
                Main.UIManager.CloseGameUI(13);
            }

            Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = iData.Parm2;
            Main.UIManager.ShowGameUI(37, false, false);
        }

        /// <summary>
        /// Checks run in order: a row with ID 0 does nothing; too few event coins shows a message
        /// and stops; a Species 17 item while the general bag overflows opens UI 14 with its
        /// general button set up instead of buying; otherwise the purchase request carries the
        /// row's ID. Example: 30 coins against a CoinNum of 50 stops at the message.
        /// </summary>
        public void OnClick_Get(System.Object sender, System.Object e)
        {
            if (data.ID == 0)
                return;

            if (Main.SaveData.Trojan.Item.Coin < data.CoinNum)
            {
                GlobalFunction.MessageBox("訊息", CONSTSTRING.UI_EVENTSHOP_NO_ENOUGH_COIN, null, 0);
                return;
            }

            if (Main.TableManager.GetItemData(data.ItemID).Species == 17 &&
                Main.SaveData.GeneralBag.IsOverflow)
            {
                Main.UIManager.ShowGameUI(14, true, false);
                Main.UIManager.UIMessageBox.SetupGeneralBtn();
            }
            else
            {
                Main.NetManage.SendMsg_022_001(data.ID);
            }
        }

        #region Prefab Method

        /// <summary>
        /// The accessors in this region share one pattern: on first use they look up the child with
        /// the matching Name_Cell name under Root and cache it, so later calls skip the search.
        /// </summary>
        public UISprite Sprite_Item_BG
        {
            get
            {
                if (_Sprite_Item_BG == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_BG, Name_Cell_Sprite_Item_BG);

                return _Sprite_Item_BG;
            }
        }

        public UIButton Btn_Get
        {
            get
            {
                if (_Btn_Get == null)
                    GlobalFunction.FetchComponent<UIButton>(Root, ref _Btn_Get, Name_Cell_Btn_Get);

                return _Btn_Get;
            }
        }

        public UIButtonDelegate Btn_Get_Delegate
        {
            get
            {
                if (_Btn_Get_Delegate == null)
                    GlobalFunction.FetchComponent<UIButtonDelegate>(Root, ref _Btn_Get_Delegate, Name_Cell_Btn_Get);

                return _Btn_Get_Delegate;
            }
        }

        public UILabel Lbl_Item_Limit
        {
            get
            {
                if (_Lbl_Item_Limit == null)
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _Lbl_Item_Limit, Name_Cell_Lbl_Item_Limit);

                return _Lbl_Item_Limit;
            }
        }

        public UISprite Sprite_Item_Limit
        {
            get
            {
                if (_Sprite_Item_Limit == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_Limit, Name_Cell_Sprite_Item_Limit);

                return _Sprite_Item_Limit;
            }
        }

        public UILabel Label_Item_Title
        {
            get
            {
                if (_Label_Item_Title == null)
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _Label_Item_Title, Name_Cell_Lbl_Item_Title);

                return _Label_Item_Title;
            }
        }

        public UILabel Label_Item_Coin
        {
            get
            {
                if (_Label_Item_Coin == null)
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _Label_Item_Coin, Name_Cell_Lbl_Item_Coin);

                return _Label_Item_Coin;
            }
        }

        public UISprite Sprite_Item_Icon
        {
            get
            {
                if (_Sprite_Item_Icon == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_Icon, Name_Cell_Sprite_Item_Icon);

                return _Sprite_Item_Icon;
            }
        }

        public UISprite Sprite_Item_EQ
        {
            get
            {
                if (_Sprite_Item_EQ == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_EQ, Name_Cell_Sprite_Item_EQ);

                return _Sprite_Item_EQ;
            }
        }

        /// <summary>
        /// Four backgrounds are fetched together the first time; species 17 uses slot 0, species 12
        /// uses slots 0 and 1, and species 14 uses slots 2 and 3.
        /// </summary>
        public UISprite[] Sprite_Item_EQBG
        {
            get
            {
                if (_Sprite_Item_EQBG == null)
                {
                    _Sprite_Item_EQBG = new UISprite[4];

                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_EQBG[0], Name_Cell_Sprite_Item_EQBG01);
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_EQBG[1], Name_Cell_Sprite_Item_EQBG02);
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_EQBG[2], Name_Cell_Sprite_Item_EQBG03);
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_EQBG[3], Name_Cell_Sprite_Item_EQBG04);
                }

                return _Sprite_Item_EQBG;
            }
        }

        /// <summary>
        /// Three star sprites fetched together once; only species 12 items pass them to
        /// SetEqiStarAndBG.
        /// </summary>
        public UISprite[] Sprite_Item_EQStar
        {
            get
            {
                if (_Sprite_Item_EQStar == null)
                {
                    _Sprite_Item_EQStar = new UISprite[3];

                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_EQStar[0], Name_Cell_Sprite_Item_EQStar01);
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_EQStar[1], Name_Cell_Sprite_Item_EQStar02);
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Item_EQStar[2], Name_Cell_Sprite_Item_EQStar03);
                }

                return _Sprite_Item_EQStar;
            }
        }

        /// <summary>
        /// Searched under the get button's GameObject rather than Root, so the label has to sit
        /// below Btn_Get in the hierarchy.
        /// </summary>
        public UILabel Label_Get
        {
            get
            {
                if (_Label_Get == null)
                    GlobalFunction.FetchComponent<UILabel>(Btn_Get.gameObject, ref _Label_Get, Name_Cell_Label_Get);

                return _Label_Get;
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Redraws the row from its record. Limit marks, title, price and the get button are set
        /// before the item lookup, so a row whose item turns out unknown still gets them updated
        /// before it is hidden.
        /// </summary>
        public void Refresh()
        {
            if (data.ID == 0)
                return;

            // The limit label and its sprite are shown only when the record's Weight is 0.
            GlobalFunction.SetActiveCarefully(Lbl_Item_Limit.cachedGameObject, (data.Weight == 0));
            GlobalFunction.SetActiveCarefully(Sprite_Item_Limit.cachedGameObject, (data.Weight == 0));

            Label_Item_Title.text = data.Name;
            Label_Item_Coin.text = data.CoinNum.ToString();

            // With Exchange above 0 the row caps purchases using NowGetNum, the window-wide count
            // of three flags, so every capped row compares against the same number. Example:
            // Exchange 3 with two flags set enables the button and formats its text as the get
            // string followed by (2/3); with all three set the button is disabled and shows the
            // limit text.
            if (data.Exchange > 0 )
            {
                if (ui.NowGetNum < data.Exchange)
                {
                    Btn_Get.isEnabled = true;
                    Label_Get.text = string.Format("{0}({1}/{2})", CONSTSTRING.UI_EVENTSHOP_GET, ui.NowGetNum, data.Exchange);
                }
                else
                {
                    Btn_Get.isEnabled = false;
                    Label_Get.text = CONSTSTRING.UI_EVENTSHOP_GET_LIMIT;
                }
            }
            else
            {
                // An Exchange of 0 or below means no cap: the button is always enabled with the
                // plain get text.
                Btn_Get.isEnabled = true;
                Label_Get.text = CONSTSTRING.UI_EVENTSHOP_GET;
            }

            ItemData iData = Main.TableManager.GetItemData(data.ItemID);
            
            
            // Rows whose item is missing from the table, with ID 0 or named Unknown, are hidden;
            // Refresh itself never activates a root, so such a row stays hidden until
            // RefreshTrojanShop activates it again.
            if (iData.ID == 0 || iData.Name == "Unknown")
            {
                GlobalFunction.SetActiveCarefully(Root, false);
                return;
            }

            // Every visual is switched off first because cells are reused for different items; the
            // switch below turns on only what the item's Species needs, and a Species not listed
            // leaves all of them hidden.
            System.Array.ForEach(Sprite_Item_EQBG, s => GlobalFunction.SetActiveCarefully(s.cachedGameObject, false));
            System.Array.ForEach(Sprite_Item_EQStar, s => GlobalFunction.SetActiveCarefully(s.cachedGameObject, false));
            GlobalFunction.SetActiveCarefully(Sprite_Item_Icon.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Item_EQ.cachedGameObject, false);

            // The tint is reset because species 13 recolors the icon, and a reused cell would
            // otherwise keep that color for the next item.
            Sprite_Item_Icon.color = Color.white;
            
            switch (iData.Species)
            {
                // Species 17 draws a general's portrait and frame, picked by the item's Parm2.
                case 17:
                    GlobalFunction.SetActiveCarefully(Sprite_Item_Icon.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(Sprite_Item_EQBG[0].cachedGameObject, true);
                    GlobalFunction.SetGeneralStyle(iData.Parm2, null, null, null, null, null, null, Sprite_Item_Icon, Sprite_Item_EQBG[0], null);
                    break;
                // Species 12 passes the item ID to set the equipment sprite, its three stars and
                // the first background.
                case 12:
                    GlobalFunction.SetActiveCarefully(Sprite_Item_EQ.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(Sprite_Item_EQBG[0].cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(Sprite_Item_EQBG[1].cachedGameObject, true);

                    GlobalFunction.SetEqiStarAndBG(iData.ID, Sprite_Item_EQStar[0], Sprite_Item_EQStar[1], Sprite_Item_EQStar[2], Sprite_Item_EQ, Sprite_Item_EQBG[0]);
                    break;
                // Species 14 uses backgrounds 2 and 3 and lets SetSprite_and_Value_For_Debris fill
                // the equipment sprite from the item record.
                case 14:
                    GlobalFunction.SetActiveCarefully(Sprite_Item_EQ.cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(Sprite_Item_EQBG[2].cachedGameObject, true);
                    GlobalFunction.SetActiveCarefully(Sprite_Item_EQBG[3].cachedGameObject, true);
                    GlobalFunction.SetSprite_and_Value_For_Debris(iData, null, Sprite_Item_EQ, Sprite_Item_EQBG[2], Sprite_Item_EQBG[3], null, null);
                    break;
                case 9:
                case 13:
                    GlobalFunction.SetActiveCarefully(Sprite_Item_Icon.cachedGameObject, true);
                    GlobalFunction.SetSprite(Sprite_Item_Icon, iData.IconName);
                    Sprite_Item_Icon.MakePixelPerfect();
                    // Shrinks the icon to 0.68 of its pixel-perfect scale on x and y, with z fixed
                    // at 1; a 100 by 100 result becomes 68 by 68.
                    Sprite_Item_Icon.cachedTransform.localScale = new Vector3(Sprite_Item_Icon.cachedTransform.localScale.x * 0.68f, Sprite_Item_Icon.cachedTransform.localScale.y * 0.68f, 1);
                    if (iData.Species == 13)
                        GlobalFunction.ItemIconChgColor(iData.ID, Sprite_Item_Icon);
                        // This break ends the shared case for species 9 and 13; only the color
                        // call depends on the if above it.
                        break;
            }
        }

        #endregion
    }

    /// <summary>
    /// Wraps one entry of the team picker. Each cell is in one of three modes set by SetNone,
    /// SetGeneral or SetSoldier, which decide which single click handler is attached; the window
    /// calls the matching Refresh method to draw it. Its handlers edit the saved battle array at
    /// the static curPos and send it.
    /// </summary>
    private class TeamCell
    {
        private UI_EventShop ui;
        /// <summary>
        /// The troop table row in soldier mode; reset to an initialized DataInfo in the other two
        /// modes.
        /// </summary>
        private DataInfo tableData;
        /// <summary>
        /// Index into GeneralBag.GeneralS read by General; SetGeneral stores the general's
        /// ServerIndex here, and the other modes reset it to 0.
        /// </summary>
        private int GeneralIndex;

        private GameObject _Root;
        [SerializeField] private UIButtonDelegate _Btn_Choose_Delegate;
        [SerializeField] private UILabel _Lbl_Choose_None;
        [SerializeField] private UILabel _Lbl_Choose_Row;
        [SerializeField] private UISprite _Sprite_Choose_RowBG;
        [SerializeField] private UILabel _Lbl_Choose_Name;
        [SerializeField] private UISprite _Sprite_Choose_Icon;
        [SerializeField] private UISprite _Sprite_Choose_IconBg;
        [SerializeField] private UISprite _Sprite_Choose_Crown;
        [SerializeField] private UILabel _Lbl_Choose_Skill_None;
        [SerializeField] private UILabel _Lbl_Choose_Lv;
        [SerializeField] private UILabel _Lbl_Choose_Other;
        [SerializeField] private GameObject _SkillContent;
        [SerializeField] private GameObject[] _Choose_Skill;
        [SerializeField] private UILabel[] _Lbl_Choose_Skill;
        [SerializeField] private UISprite[] _Sprite_Choose_Skill;
        [SerializeField] private GameObject _QualityContent;
        [SerializeField] private GameObject[] _Choose_Quality;
        [SerializeField] private UISprite[] _Sprite_Choose_Bg;
        [SerializeField] private UILabel[] _Lbl_Choose_Quality;
        [SerializeField] private UISprite _Sprite_Choose_Class;
        [SerializeField] private UISprite[] _Sprite_Choose_Line;

        /// <summary>
        /// A new cell has no click handler attached; one is added only when SetNone, SetGeneral or
        /// SetSoldier runs.
        /// </summary>
        public TeamCell(UI_EventShop ui, GameObject root)
        {
            this.ui = ui;
            _Root = root;

            this.tableData.Init();

            GeneralIndex = 0;
        }

        public GameObject Root
        {
            get { return _Root; }
        }

        /// <summary>
        /// Read from the bag on every access, so it reflects the bag at the time of the call;
        /// outside general mode it reads element 0.
        /// </summary>
        public RDBGeneralSpace General
        {
            get
            {
                return Main.SaveData.GeneralBag.GeneralS[GeneralIndex];
            }
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect, so removing all three and adding
        /// one leaves exactly the soldier handler, whatever mode the cell was in before.
        /// </summary>
        public void SetSoldier(DataInfo iData)
        {
            this.tableData = iData;
            GeneralIndex = 0;
            
            Btn_Choose_Delegate.OnClick_Event -= OnClick_None;
            Btn_Choose_Delegate.OnClick_Event -= OnClick_General;
            Btn_Choose_Delegate.OnClick_Event -= OnClick_Soldier;
            Btn_Choose_Delegate.OnClick_Event += OnClick_Soldier;
        }

        /// <summary>
        /// Same pattern as SetSoldier; adding the general handler before the last removal still
        /// ends with only that handler attached.
        /// </summary>
        public void SetGeneral(int index)
        {
            GeneralIndex = index;

            this.tableData = new DataInfo();
            this.tableData.Init();
            
            Btn_Choose_Delegate.OnClick_Event -= OnClick_None;
            Btn_Choose_Delegate.OnClick_Event -= OnClick_General;
            Btn_Choose_Delegate.OnClick_Event += OnClick_General;
            Btn_Choose_Delegate.OnClick_Event -= OnClick_Soldier;
        }

        /// <summary>
        /// Puts the cell into empty-choice mode, whose click clears the general from the target
        /// slot.
        /// </summary>
        public void SetNone()
        {
            this.tableData = new DataInfo();
            this.tableData.Init();
            GeneralIndex = 0;

            Btn_Choose_Delegate.OnClick_Event -= OnClick_None;
            Btn_Choose_Delegate.OnClick_Event += OnClick_None;
            Btn_Choose_Delegate.OnClick_Event -= OnClick_General;
            Btn_Choose_Delegate.OnClick_Event -= OnClick_Soldier;
        }

        /// <summary>
        /// Clears the general in the target slot by writing 0; ignored while the picker shows
        /// soldiers, and an unset curPos returns before anything is closed or sent.
        /// </summary>
        public void OnClick_None(System.Object sender, System.Object e)
        {
            if (curTeam == ETeamType.Soldier)
                return;

            RDBTrojanBattleArray tmpAry = Main.SaveData.Trojan.Battle.BattleArray;

            switch (curPos)
            {
                case ETeamPos.Front:
                    tmpAry.Front.GeneralSId = 0;
                    break;
                case ETeamPos.Middle:
                    tmpAry.Middle.GeneralSId = 0;
                    break;
                case ETeamPos.Back:
                    tmpAry.Back.GeneralSId = 0;
                    break;
                default :
                    return;
            }

            // OnCloseClick ignores senders that are not a UIButtonDelegate, so the back button's
            // delegate is passed to make it close. The window closes before the updated array is
            // sent.
            ui.OnCloseClick(ui.Btn_Back_UIButtonDelegate, null);
            Main.NetManage.SendMsg_022_003(tmpAry);
        }

        /// <summary>
        /// Places the cell's general into the target slot, swapping with that slot's general when
        /// this one already stands elsewhere.
        /// </summary>
        public void OnClick_General(System.Object sender, System.Object e)
        {
            if (curTeam != ETeamType.General)
                return;

            if (curPos == ETeamPos.None)
                return;

            RDBTrojanBattleArray tmpAry = Main.SaveData.Trojan.Battle.BattleArray;
           
            // Slots store ushort IDs, so the general's ServerIndex is converted before searching
            // the array for it.
            ETeamPos oldPos = ui.FindGeneralPos(GlobalFunction.Int_To_Ushort(General.ServerIndex));

            switch (oldPos)
            {
                case ETeamPos.Front:
                case ETeamPos.Middle:
                case ETeamPos.Back:
                    // Swap: the general's old slot receives whoever is in the target slot, then
                    // the target gets this general. Example: general 7 in Front and general 3 in
                    // Back with curPos Back gives Front 3 and Back 7. If the old slot is the
                    // target, both writes store the same general and nothing changes.
                    SetGeneralIndex(ref tmpAry, oldPos, GetGeneralIndex(tmpAry, curPos));
                    SetGeneralIndex(ref tmpAry, curPos, General.ServerIndex);
                    break;
                case ETeamPos.None:
                    // A general not yet placed simply overwrites the target slot, so whoever stood
                    // there leaves the array.
                    SetGeneralIndex(ref tmpAry, curPos, General.ServerIndex);
                    break;
            }

            ui.OnCloseClick(ui.Btn_Back_UIButtonDelegate, null);
            Main.NetManage.SendMsg_022_003(tmpAry);
        }

        /// <summary>
        /// Takes the array by ref so the caller's local tmpAry is the one changed; a pos of None
        /// matches no case and writes nothing.
        /// </summary>
        private void SetGeneralIndex(ref RDBTrojanBattleArray ary, ETeamPos pos, int index)
        {
            switch (pos)
            {
                case ETeamPos.Front:
                    ary.Front.GeneralSId = GlobalFunction.Int_To_Ushort(index);
                    break;
                case ETeamPos.Middle:
                    ary.Middle.GeneralSId = GlobalFunction.Int_To_Ushort(index);
                    break;
                case ETeamPos.Back:
                    ary.Back.GeneralSId = GlobalFunction.Int_To_Ushort(index);
                    break;
            }
        }

        /// <summary>
        /// Troop counterpart of SetGeneralIndex; a pos of None also writes nothing.
        /// </summary>
        private void SetSoldierId(ref RDBTrojanBattleArray ary, ETeamPos pos, byte id)
        {
            switch (pos)
            {
                case ETeamPos.Front:
                    ary.Front.TroopId = id;
                    break;
                case ETeamPos.Middle:
                    ary.Middle.TroopId = id;
                    break;
                case ETeamPos.Back:
                    ary.Back.TroopId = id;
                    break;
            }
        }

        /// <summary>
        /// Returns 0 for None, the value that stands for an empty general slot in OnClick_None.
        /// </summary>
        private ushort GetGeneralIndex(RDBTrojanBattleArray ary, ETeamPos pos)
        {
            switch (pos)
            {
                case ETeamPos.Front:
                    return ary.Front.GeneralSId;
                case ETeamPos.Middle:
                    return ary.Middle.GeneralSId;
                case ETeamPos.Back:
                    return ary.Back.GeneralSId;
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 for None, like GetGeneralIndex.
        /// </summary>
        private byte GetTroopId(RDBTrojanBattleArray ary, ETeamPos pos)
        {
            switch (pos)
            {
                case ETeamPos.Front:
                    return ary.Front.TroopId;
                case ETeamPos.Middle:
                    return ary.Middle.TroopId;
                case ETeamPos.Back:
                    return ary.Back.TroopId;
            }

            return 0;
        }

        /// <summary>
        /// Mirrors OnClick_General with troop IDs: a troop already in another slot swaps with the
        /// target slot's troop, an unplaced troop replaces it. Example: troop 4 in Middle and troop
        /// 9 in Front with curPos Front gives Middle 9 and Front 4.
        /// </summary>
        public void OnClick_Soldier(System.Object sender, System.Object e)
        {
            if (curTeam != ETeamType.Soldier)
                return;

            if (curPos == ETeamPos.None)
                return;

            RDBTrojanBattleArray tmpAry = Main.SaveData.Trojan.Battle.BattleArray;

            ETeamPos oldPos = ui.FindTroopPos(tableData.ID);

            switch (oldPos)
            {
                case ETeamPos.Front:
                case ETeamPos.Middle:
                case ETeamPos.Back:
                    SetSoldierId(ref tmpAry, oldPos, GetTroopId(tmpAry, curPos));
                    SetSoldierId(ref tmpAry, curPos, tableData.ID);
                    break;
                case ETeamPos.None:
                    SetSoldierId(ref tmpAry, curPos, tableData.ID);
                    break;
            }

            ui.OnCloseClick(ui.Btn_Back_UIButtonDelegate, null);
            Main.NetManage.SendMsg_022_003(tmpAry);
        }

        #region Prefab Method

        /// <summary>
        /// Fetched without a child name, unlike the other accessors, so the delegate is looked up
        /// from Root itself.
        /// </summary>
        public UIButtonDelegate Btn_Choose_Delegate
        {
            get
            {
                if (_Btn_Choose_Delegate == null)
                    GlobalFunction.FetchComponent<UIButtonDelegate>(Root, ref _Btn_Choose_Delegate);

                return _Btn_Choose_Delegate;
            }
        }

        public UILabel Lbl_Choose_None
        {
            get
            {
                if (_Lbl_Choose_None == null)
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _Lbl_Choose_None, Name_Cell_Label_Choose_None);

                return _Lbl_Choose_None;
            }
        }

        public UILabel Lbl_Choose_Row
        {
            get
            {
                if (_Lbl_Choose_Row == null)
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _Lbl_Choose_Row, Name_Cell_Label_Choose_Row);

                return _Lbl_Choose_Row;
            }
        }

        public UISprite Sprite_Choose_RowBG
        {
            get
            {
                if (_Sprite_Choose_RowBG == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Choose_RowBG, Name_Cell_Sprite_Choose_RowBG);

                return _Sprite_Choose_RowBG;
            }
        }

        public UILabel Lbl_Choose_Name
        {
            get
            {
                if (_Lbl_Choose_Name == null)
                    GlobalFunction.FetchComponent<UILabel>(Root, ref _Lbl_Choose_Name, Name_Cell_Label_Choose_Name);

                return _Lbl_Choose_Name;
            }
        }

        public UISprite Sprite_Choose_Icon
        {
            get
            {
                if (_Sprite_Choose_Icon == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Choose_Icon, Name_Cell_Sprite_Choose_Icon);

                return _Sprite_Choose_Icon;
            }
        }

        public UISprite Sprite_Choose_IconBg
        {
            get
            {
                if (_Sprite_Choose_IconBg == null)
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Choose_IconBg, Name_Cell_Sprite_Choose_IconBg);

                return _Sprite_Choose_IconBg;
            }
        }

        public UISprite Sprite_Choose_Crown
        {
            get
            {
                // Searched under SkillContent rather than Root, as are the skill-none, level and
                // other labels below it.
                if (_Sprite_Choose_Crown == null)
                    GlobalFunction.FetchComponent<UISprite>(SkillContent, ref _Sprite_Choose_Crown, Name_Cell_Sprite_Choose_Crown);

                return _Sprite_Choose_Crown;
            }
        }

        public UILabel Lbl_Choose_Skill_None
        {
            get
            {
                if (_Lbl_Choose_Skill_None == null)
                    GlobalFunction.FetchComponent<UILabel>(SkillContent, ref _Lbl_Choose_Skill_None, Name_Cell_Label_Choose_Skill_None);

                return _Lbl_Choose_Skill_None;
            }
        }

        public UILabel Lbl_Choose_Lv
        {
            get
            {
                if (_Lbl_Choose_Lv == null)
                    GlobalFunction.FetchComponent<UILabel>(SkillContent, ref _Lbl_Choose_Lv, Name_Cell_Label_Choose_Lv);

                return _Lbl_Choose_Lv;
            }
        }

        public UILabel Lbl_Choose_Other
        {
            get
            {
                if (_Lbl_Choose_Other == null)
                    GlobalFunction.FetchComponent<UILabel>(SkillContent, ref _Lbl_Choose_Other, Name_Cell_Label_Choose_Ohter);

                return _Lbl_Choose_Other;
            }
        }


        /// <summary>
        /// Found by name as a direct child of Root with Transform.FindChild; if no such child
        /// exists, the .gameObject access throws instead of caching null.
        /// </summary>
        public GameObject SkillContent
        {
            get
            {
                if (_SkillContent == null)
                    _SkillContent = Root.transform.FindChild(Name_Cell_SkillContent).gameObject;

                return _SkillContent;
            }
        }

        /// <summary>
        /// Four skill slots, direct children of SkillContent; RefreshGeneral toggles these
        /// GameObjects and then reads their activeSelf to decide the no-skill label.
        /// </summary>
        public GameObject[] Choose_Skill
        {
            get
            {
                if (_Choose_Skill == null)
                {
                    _Choose_Skill = new GameObject[4];
                    _Choose_Skill[0] = SkillContent.transform.FindChild(Name_Cell_Choose_Skill1).gameObject;
                    _Choose_Skill[1] = SkillContent.transform.FindChild(Name_Cell_Choose_Skill2).gameObject;
                    _Choose_Skill[2] = SkillContent.transform.FindChild(Name_Cell_Choose_Skill3).gameObject;
                    _Choose_Skill[3] = SkillContent.transform.FindChild(Name_Cell_Choose_Skill4).gameObject;
                }

                return _Choose_Skill;
            }
        }

        public UILabel[] Lbl_Choose_Skill
        {
            get
            {
                if (_Lbl_Choose_Skill == null)
                {
                    _Lbl_Choose_Skill = new UILabel[4];

                    GlobalFunction.FetchComponent<UILabel>(Choose_Skill[0], ref _Lbl_Choose_Skill[0], Name_Cell_Label_Choose_Skill1);
                    GlobalFunction.FetchComponent<UILabel>(Choose_Skill[1], ref _Lbl_Choose_Skill[1], Name_Cell_Label_Choose_Skill2);
                    GlobalFunction.FetchComponent<UILabel>(Choose_Skill[2], ref _Lbl_Choose_Skill[2], Name_Cell_Label_Choose_Skill3);
                    GlobalFunction.FetchComponent<UILabel>(Choose_Skill[3], ref _Lbl_Choose_Skill[3], Name_Cell_Label_Choose_Skill4);
                }

                return _Lbl_Choose_Skill;
            }
        }

        public UISprite[] Sprite_Choose_Skill
        {
            get
            {
                if (_Sprite_Choose_Skill == null)
                {
                    _Sprite_Choose_Skill = new UISprite[4];

                    GlobalFunction.FetchComponent<UISprite>(Choose_Skill[0], ref _Sprite_Choose_Skill[0], Name_Cell_Sprite_Choose_Skill1);
                    GlobalFunction.FetchComponent<UISprite>(Choose_Skill[1], ref _Sprite_Choose_Skill[1], Name_Cell_Sprite_Choose_Skill2);
                    GlobalFunction.FetchComponent<UISprite>(Choose_Skill[2], ref _Sprite_Choose_Skill[2], Name_Cell_Sprite_Choose_Skill3);
                    GlobalFunction.FetchComponent<UISprite>(Choose_Skill[3], ref _Sprite_Choose_Skill[3], Name_Cell_Sprite_Choose_Skill4);
                }

                return _Sprite_Choose_Skill;
            }
        }


        public GameObject QualityContent
        {
            get
            {
                if (_QualityContent == null)
                    _QualityContent = Root.transform.FindChild(Name_Cell_QualityContent).gameObject;

                return _QualityContent;
            }
        }

        public GameObject[] Choose_Quality
        {
            get
            {
                if (_Choose_Quality == null)
                {
                    _Choose_Quality = new GameObject[4];
                    _Choose_Quality[0] = QualityContent.transform.FindChild(Name_Cell_Choose_Quality1).gameObject;
                    _Choose_Quality[1] = QualityContent.transform.FindChild(Name_Cell_Choose_Quality2).gameObject;
                    _Choose_Quality[2] = QualityContent.transform.FindChild(Name_Cell_Choose_Quality3).gameObject;
                    _Choose_Quality[3] = QualityContent.transform.FindChild(Name_Cell_Choose_Quality4).gameObject;
                }

                return _Choose_Quality;
            }
        }

        /// <summary>
        /// Three backgrounds from three parents: index 0 from Root, 1 from SkillContent and 2 from
        /// QualityContent. Of these, the Refresh methods toggle only index 0, shown for the empty
        /// choice.
        /// </summary>
        public UISprite[] Sprite_Choose_Bg
        {
            get
            {
                if (_Sprite_Choose_Bg == null)
                {
                    _Sprite_Choose_Bg = new UISprite[3];

                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Choose_Bg[0], Name_Cell_Sprite_Choose_Bg);
                    GlobalFunction.FetchComponent<UISprite>(SkillContent, ref _Sprite_Choose_Bg[1], Name_Cell_Sprite_Choose_Bg01);
                    GlobalFunction.FetchComponent<UISprite>(QualityContent, ref _Sprite_Choose_Bg[2], Name_Cell_Sprite_Choose_Bg02);
                }

                return _Sprite_Choose_Bg;
            }
        }

        public UILabel[] Lbl_Choose_Quality
        {
            get
            {
                if (_Lbl_Choose_Quality == null)
                {
                    _Lbl_Choose_Quality = new UILabel[4];

                    GlobalFunction.FetchComponent<UILabel>(Choose_Quality[0], ref _Lbl_Choose_Quality[0], Name_Cell_Label_Choose_Quality1);
                    GlobalFunction.FetchComponent<UILabel>(Choose_Quality[1], ref _Lbl_Choose_Quality[1], Name_Cell_Label_Choose_Quality2);
                    GlobalFunction.FetchComponent<UILabel>(Choose_Quality[2], ref _Lbl_Choose_Quality[2], Name_Cell_Label_Choose_Quality3);
                    GlobalFunction.FetchComponent<UILabel>(Choose_Quality[3], ref _Lbl_Choose_Quality[3], Name_Cell_Label_Choose_Quality4);
                }

                return _Lbl_Choose_Quality;
            }
        }

        public UISprite Sprite_Choose_Class
        {
            get
            {
                if (_Sprite_Choose_Class == null)
                    GlobalFunction.FetchComponent<UISprite>(QualityContent, ref _Sprite_Choose_Class, Name_Cell_Sprite_Choose_Class);

                return _Sprite_Choose_Class;
            }
        }
        

        /// <summary>
        /// Two separator lines, shown for generals and soldiers and hidden for the empty choice.
        /// </summary>
        public UISprite[] Sprite_Choose_Line
        {
            get
            {
                if (_Sprite_Choose_Line == null)
                {
                    _Sprite_Choose_Line = new UISprite[2];

                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Choose_Line[0], Name_Cell_Sprite_Choose_Line1);
                    GlobalFunction.FetchComponent<UISprite>(Root, ref _Sprite_Choose_Line[1], Name_Cell_Sprite_Choose_Line2);
                }

                return _Sprite_Choose_Line;
            }
        }
        #endregion
        
         #region Method

        /// <summary>
        /// Draws the empty choice: of the parts toggled here, only the main background and the none
        /// label stay visible.
        /// </summary>
        public void RefresNone()
        {
            GlobalFunction.SetActiveCarefully(SkillContent, false);
            GlobalFunction.SetActiveCarefully(QualityContent, false);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Bg[0].cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Lbl_Choose_None.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Line[0].cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Line[1].cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Lbl_Choose_Name.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Icon.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_IconBg.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Class.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Lbl_Choose_Row.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_RowBG.cachedGameObject, false);

            Lbl_Choose_None.text = CONSTSTRING.UI_EVENTSHOP_NO_CHOOSE;
        }

        /// <summary>
        /// Visibility is set before the ID check, so a cell with troop ID 0 still shows the soldier
        /// layout with whatever text it held before.
        /// </summary>
        public void RefreshSoldier()
        {
            GlobalFunction.SetActiveCarefully(SkillContent, false);
            GlobalFunction.SetActiveCarefully(QualityContent, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Bg[0].cachedGameObject,false);
            GlobalFunction.SetActiveCarefully(Lbl_Choose_None.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Line[0].cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Line[1].cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Lbl_Choose_Name.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Icon.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_IconBg.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Class.cachedGameObject, true);

            if (tableData.ID == 0)
                return;

            BattleData tmpBattleData = new BattleData();

            byte lv = 0;
            // The troop's level comes from the tech tree, indexed by troop ID, and feeds both the
            // battle stats lookup and the displayed name.
            lv = Main.SaveData.Tech_Tree.TroopSLv[tableData.ID];

            GlobalFunction.GetNPCBattleData(tableData.ID, lv, ref tmpBattleData);

            Lbl_Choose_Name.text = string.Format(CONSTSTRING.UI_EVENTSHOP_SOLDIER_NAME_FORMAT, tableData.ComponentName, lv);
            GlobalFunction.SetupSprite(Sprite_Choose_Icon, tableData.ID, GlobalFunction.GetUnitPicName);
            string pic = GlobalFunction.GetUnit_Army_TYPE_PicName(tableData.Kind, tableData.ArmyType);
            GlobalFunction.SetSprite(Sprite_Choose_Class, pic);

            // Parm 38 holds display multipliers: N1 for HP and N2 for attack. Example: MaxHP 120
            // with N1 10 shows 1200; range and action count are shown unscaled.
            RParm row = Main.TableManager.GetParm(38);
            int rateHP = row.N1;
            int rateAP = Main.TableManager.GetParm(38).N2;
            Lbl_Choose_Quality[0].text = string.Format("{0}", tmpBattleData.MaxHP*rateHP);
            Lbl_Choose_Quality[1].text = string.Format("{0}", tmpBattleData.ActOfTroop * rateAP);
            Lbl_Choose_Quality[2].text = tmpBattleData.MaxActDis.ToString();
            Lbl_Choose_Quality[3].text = tmpBattleData.NumOfAct.ToString();

            RefreshRow();
        }

        /// <summary>
        /// Shows the skill group instead of the quality group and hides the class icon; a slot in
        /// the bag with no general keeps this layout but returns before any text is set.
        /// </summary>
        public void RefreshGeneral()
        {
            GlobalFunction.SetActiveCarefully(SkillContent, true);
            GlobalFunction.SetActiveCarefully(QualityContent, false);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Bg[0].cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Lbl_Choose_None.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Line[0].cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Line[1].cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Lbl_Choose_Name.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Icon.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_IconBg.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_Choose_Class.cachedGameObject, false);

            if (!General.HasGeneral)
                return;

            GeneralData data = General.ReadTable();

            Lbl_Choose_Name.text = data.Name;
            GlobalFunction.SetGeneralStyle(data.ID, null, null, null, null, null, null, Sprite_Choose_Icon, null, null);
            GlobalFunction.SetGeneralLv(Lbl_Choose_Lv, data.GeneralClass, General.Lv, false);

            GlobalFunction.SetSprite(Sprite_Choose_Crown, GlobalFunction.GetGeneralClassNameByLevel(data.GeneralClass));
            
            // Example: a TotalPlus of 3 shows (+3).
            Lbl_Choose_Other.text = string.Format("(+{0})", General.TotalPlus);

            // Skills are queued in SkillS order and handed out one per slot; entries past the
            // fourth are never shown.
            Queue<ushort> skillQueue = new Queue<ushort>();
            skillQueue.Clear();

            for (int i = 0; i < General.SkillS.Length; i++)
            {
                // The General.ID check does not change between entries: a general with ID 0 queues
                // nothing, leaving each slot with a freshly initialized GeneralSkillData.
                if (General.ID != 0)
                    skillQueue.Enqueue(General.SkillS[i]);
            }

            for (int i = 0; i < Choose_Skill.Length; i++)
            {
                GeneralSkillData sData = new GeneralSkillData();
                sData.Init();

                if (skillQueue.Count > 0)
                    sData = Main.TableManager.GetGeneralSkillData(skillQueue.Dequeue());

                if (sData.ID != 0)
                {
                    GlobalFunction.SetActiveCarefully(Choose_Skill[i], true);
                    // Explain is a format string whose placeholder receives Parameter_1.
                    Lbl_Choose_Skill[i].text = string.Format(sData.Explain, sData.Parameter_1);
                    GlobalFunction.SetSprite(Sprite_Choose_Skill[i], sData.IconName);
                }
                else
                {
                    GlobalFunction.SetActiveCarefully(Choose_Skill[i], false);
                }
            }

            // Reads activeSelf, the flag each slot received in the loop above.
            bool noSkill = true;
            for (int i = 0; i < Choose_Skill.Length; i++)
            {
                if (Choose_Skill[i].activeSelf)
                    noSkill = false;
            }

            Lbl_Choose_Skill_None.text = "沒有技能";
            if (noSkill)
            {
                GlobalFunction.SetActiveCarefully(Lbl_Choose_Skill_None.cachedGameObject,true);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(Lbl_Choose_Skill_None.cachedGameObject,false);
            }

            RefreshRow();
        }

        /// <summary>
        /// Labels the cell with its current slot. The lookup is chosen by curTeam, not by the
        /// cell's mode: troop ID for soldiers, converted ServerIndex for generals. A unit in no
        /// slot gets empty text, which hides both the label and its background.
        /// </summary>
        private void RefreshRow()
        {
            ETeamPos pos = ETeamPos.None;

            switch (curTeam)
            {
                case ETeamType.Soldier:
                    pos = ui.FindTroopPos(tableData.ID);
                    break;
                case ETeamType.General:
                    pos = ui.FindGeneralPos(GlobalFunction.Int_To_Ushort(General.ServerIndex));
                    break;
            }

            string txt = string.Empty;

            switch (pos)
            {
                case ETeamPos.Front:
                    txt = CONSTSTRING.UI_EVENTSHOP_FRONT_ROW;
                    break;
                case ETeamPos.Middle:
                    txt = CONSTSTRING.UI_EVENTSHOP_MIDDLE_ROW;
                    break;
                case ETeamPos.Back:
                    txt = CONSTSTRING.UI_EVENTSHOP_BACK_ROW;
                    break;
            }

            Lbl_Choose_Row.text = txt;
            GlobalFunction.SetActiveCarefully(Lbl_Choose_Row.cachedGameObject, !txt.Equals(string.Empty));
            GlobalFunction.SetActiveCarefully(Sprite_Choose_RowBG.cachedGameObject, !txt.Equals(string.Empty));
        }
        #endregion
    }

    #region Name
    //----------------------------------------------------
    // TrojanShopCell

    protected static string Name_Cell_Btn_Get;
    /// <summary>
    /// These names are static, so every cell of both nested classes reads the same values;
    /// SetupCellName copies them from the linked template widgets so clones can find the same
    /// children by name.
    /// </summary>
    protected static string Name_Cell_Sprite_Item_BG;
    protected static string Name_Cell_Lbl_Item_Limit;
    protected static string Name_Cell_Sprite_Item_Limit;
    protected static string Name_Cell_Lbl_Item_Title;
    protected static string Name_Cell_Lbl_Item_Coin;
    protected static string Name_Cell_Sprite_Item_Icon;
    protected static string Name_Cell_Sprite_Item_EQBG01;
    protected static string Name_Cell_Sprite_Item_EQBG02;
    protected static string Name_Cell_Sprite_Item_EQBG03;
    protected static string Name_Cell_Sprite_Item_EQBG04;
    protected static string Name_Cell_Sprite_Item_EQStar01;
    protected static string Name_Cell_Sprite_Item_EQStar02;
    protected static string Name_Cell_Sprite_Item_EQStar03;
    protected static string Name_Cell_Sprite_Item_EQ;
    protected static string Name_Cell_Label_Get;

    /// <summary>
    /// Wraps the hidden template row that CreateTrojanShopCell clones.
    /// </summary>
    private TrojanShopCell TempletShop;

    private GameObject SkillContent_Templet;
    private GameObject QualityContent_Templet;

    protected static string Name_Cell_Label_Choose_None;
    protected static string Name_Cell_Label_Choose_Name;
    protected static string Name_Cell_Sprite_Choose_Icon;
    protected static string Name_Cell_Sprite_Choose_IconBg;
    protected static string Name_Cell_Sprite_Choose_RowBG;
    protected static string Name_Cell_Label_Choose_Row;

    /// <summary>
    /// Group objects have no widget of their own, so their names are taken from the parent of a
    /// known child widget.
    /// </summary>
    protected static string Name_Cell_SkillContent;
    protected static string Name_Cell_Choose_Skill1;
    protected static string Name_Cell_Choose_Skill2;
    protected static string Name_Cell_Choose_Skill3;
    protected static string Name_Cell_Choose_Skill4;
    protected static string Name_Cell_Sprite_Choose_Skill1;
    protected static string Name_Cell_Sprite_Choose_Skill2;
    protected static string Name_Cell_Sprite_Choose_Skill3;
    protected static string Name_Cell_Sprite_Choose_Skill4;
    protected static string Name_Cell_Label_Choose_Skill1;
    protected static string Name_Cell_Label_Choose_Skill2;
    protected static string Name_Cell_Label_Choose_Skill3;
    protected static string Name_Cell_Label_Choose_Skill4;
    protected static string Name_Cell_Label_Choose_Skill_None;
    protected static string Name_Cell_Sprite_Choose_Crown;
    protected static string Name_Cell_Label_Choose_Lv;
    protected static string Name_Cell_Label_Choose_Ohter;

    protected static string Name_Cell_QualityContent;
    protected static string Name_Cell_Choose_Quality1;
    protected static string Name_Cell_Choose_Quality2;
    protected static string Name_Cell_Choose_Quality3;
    protected static string Name_Cell_Choose_Quality4;
    protected static string Name_Cell_Sprite_Choose_Bg;
    protected static string Name_Cell_Sprite_Choose_Bg01;
    protected static string Name_Cell_Sprite_Choose_Bg02;
    protected static string Name_Cell_Label_Choose_Quality1;
    protected static string Name_Cell_Label_Choose_Quality2;
    protected static string Name_Cell_Label_Choose_Quality3;
    protected static string Name_Cell_Label_Choose_Quality4;

    protected static string Name_Cell_Sprite_Choose_Class;
    protected static string Name_Cell_Sprite_Choose_Line1;
    protected static string Name_Cell_Sprite_Choose_Line2;

    /// <summary>
    /// Wraps the hidden template team button that CreateTeamCell clones.
    /// </summary>
    private TeamCell TempletTeam;

    #endregion

    /// <summary>
    /// Records each template widget's name through SetupComponentName so the cell accessors can
    /// search for it later. Because the fields are static, a later instance overwrites them with
    /// the names from its own prefab.
    /// </summary>
    private void SetupCellName()
    {
        SetupComponentName(Sprite_Choose_RowBG, out Name_Cell_Sprite_Choose_RowBG);
        SetupComponentName(Label_Choose_Row, out Name_Cell_Label_Choose_Row);
        SetupComponentName(Label_Choose_None, out Name_Cell_Label_Choose_None);
        SetupComponentName(Label_Choose_Name, out Name_Cell_Label_Choose_Name);
        SetupComponentName(Sprite_Choose_Icon, out Name_Cell_Sprite_Choose_Icon);
        SetupComponentName(Sprite_Choose_IconBg, out Name_Cell_Sprite_Choose_IconBg);

        Name_Cell_SkillContent = Sprite_Choose_Bg01.cachedTransform.parent.name;
        Name_Cell_Choose_Skill1 = Label_Choose_Skill1.cachedTransform.parent.name;
        Name_Cell_Choose_Skill2 = Label_Choose_Skill2.cachedTransform.parent.name;
        Name_Cell_Choose_Skill3 = Label_Choose_Skill3.cachedTransform.parent.name;
        Name_Cell_Choose_Skill4 = Label_Choose_Skill4.cachedTransform.parent.name;
        SetupComponentName(Sprite_Choose_Skill1, out Name_Cell_Sprite_Choose_Skill1);
        SetupComponentName(Sprite_Choose_Skill2, out Name_Cell_Sprite_Choose_Skill2);
        SetupComponentName(Sprite_Choose_Skill3, out Name_Cell_Sprite_Choose_Skill3);
        SetupComponentName(Sprite_Choose_Skill4, out Name_Cell_Sprite_Choose_Skill4);
        SetupComponentName(Label_Choose_Skill1, out Name_Cell_Label_Choose_Skill1);
        SetupComponentName(Label_Choose_Skill2, out Name_Cell_Label_Choose_Skill2);
        SetupComponentName(Label_Choose_Skill3, out Name_Cell_Label_Choose_Skill3);
        SetupComponentName(Label_Choose_Skill4, out Name_Cell_Label_Choose_Skill4);
        SetupComponentName(Sprite_Choose_Crown, out Name_Cell_Sprite_Choose_Crown);
        SetupComponentName(Label_Choose_Skill_None, out Name_Cell_Label_Choose_Skill_None);
        SetupComponentName(Label_Choose_Lv, out Name_Cell_Label_Choose_Lv);
        SetupComponentName(Label_Choose_Ohter, out Name_Cell_Label_Choose_Ohter);


        Name_Cell_QualityContent = Sprite_Choose_Bg02.cachedTransform.parent.name;
        Name_Cell_Choose_Quality1 = Label_Choose_Quality1.cachedTransform.parent.name;
        Name_Cell_Choose_Quality2 = Label_Choose_Quality2.cachedTransform.parent.name;
        // The third quality group is located through Label_Quality3, the one quality label not
        // named Label_Choose_.
        Name_Cell_Choose_Quality3 = Label_Quality3.cachedTransform.parent.name;
        Name_Cell_Choose_Quality4 = Label_Choose_Quality4.cachedTransform.parent.name;
        SetupComponentName(Sprite_Choose_Bg, out Name_Cell_Sprite_Choose_Bg);
        SetupComponentName(Sprite_Choose_Bg01, out Name_Cell_Sprite_Choose_Bg01);
        SetupComponentName(Sprite_Choose_Bg02, out Name_Cell_Sprite_Choose_Bg02);
        SetupComponentName(Label_Choose_Quality1, out Name_Cell_Label_Choose_Quality1);
        SetupComponentName(Label_Choose_Quality2, out Name_Cell_Label_Choose_Quality2);
        SetupComponentName(Label_Quality3, out Name_Cell_Label_Choose_Quality3);
        SetupComponentName(Label_Choose_Quality4, out Name_Cell_Label_Choose_Quality4);
        SetupComponentName(Sprite_Choose_Class, out Name_Cell_Sprite_Choose_Class);

        SetupComponentName(Sprite_Choose_Line1, out Name_Cell_Sprite_Choose_Line1);
        SetupComponentName(Sprite_Choose_Line2, out Name_Cell_Sprite_Choose_Line2);

        SetupComponentName(Btn_Get, out Name_Cell_Btn_Get);
        SetupComponentName(Sprite_Item_BG, out Name_Cell_Sprite_Item_BG);
        SetupComponentName(Label_Item_Limit, out Name_Cell_Lbl_Item_Limit);
        SetupComponentName(Sprite_Item_Limit, out Name_Cell_Sprite_Item_Limit);
        SetupComponentName(Label_Item_Title, out Name_Cell_Lbl_Item_Title);
        SetupComponentName(Label_Item_Coin, out Name_Cell_Lbl_Item_Coin);
        SetupComponentName(Sprite_Item_Icon, out Name_Cell_Sprite_Item_Icon);
        SetupComponentName(Sprite_Item_EQ, out Name_Cell_Sprite_Item_EQ);
        SetupComponentName(Sprite_Item_EQBG01, out Name_Cell_Sprite_Item_EQBG01);
        SetupComponentName(Sprite_Item_EQBG02, out Name_Cell_Sprite_Item_EQBG02);
        SetupComponentName(Sprite_Item_EQBG03, out Name_Cell_Sprite_Item_EQBG03);
        SetupComponentName(Sprite_Item_EQBG04, out Name_Cell_Sprite_Item_EQBG04);
        SetupComponentName(Sprite_Item_EQStar01, out Name_Cell_Sprite_Item_EQStar01);
        SetupComponentName(Sprite_Item_EQStar02, out Name_Cell_Sprite_Item_EQStar02);
        SetupComponentName(Sprite_Item_EQStar03, out Name_Cell_Sprite_Item_EQStar03);
        SetupComponentName(Label_Get, out Name_Cell_Label_Get);
    }

    /// <summary>
    /// The shop template is the parent of Label_Item_Limit and the team template is Btn_Choose's
    /// GameObject. Both are hidden, so clones made from them by Instantiate also start hidden until
    /// a refresh activates them.
    /// </summary>
    private void InitTemplet()
    {
        TempletShop = new TrojanShopCell(this, Label_Item_Limit.cachedTransform.parent.gameObject);
        GlobalFunction.SetActiveCarefully(TempletShop.Root, false);

        TempletTeam = new TeamCell(this, Btn_Choose.gameObject);
        GlobalFunction.SetActiveCarefully(TempletTeam.Root, false);
    }
    #endregion



    #region Update
    /// <summary>
    /// Runs two timers on Time.time: a hint line picked at random every five seconds, and a
    /// once-per-second countdown that also lets RefreshTrojanShop reload the list once endDateTime
    /// has passed.
    /// </summary>
    private void Update()
    {
        if(Time.time > lastHint)
        {
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Length minus 1 can be picked.
            if(Label_Explane)
                Label_Explane.text = CONSTSTRING.UI_EVENTSHOP_HINT[UnityEngine.Random.Range(0, CONSTSTRING.UI_EVENTSHOP_HINT.Length)];
            
            lastHint = Time.time + 5;
        }

        // An endTime of 0 means no limited period is loaded: both countdown widgets are hidden and
        // the once-per-second work is skipped.
        if (endTime == 0)
        {
            if (Label_LimitTime)
                GlobalFunction.SetActiveCarefully(Label_LimitTime.cachedGameObject, false);

            if (Sprite_LimitTime)
                GlobalFunction.SetActiveCarefully(Sprite_LimitTime.cachedGameObject, false);

            return;
        }

        if (Time.time > lastUpdate)
        {
            GlobalFunction.SetActiveCarefully(Label_LimitTime.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(Sprite_LimitTime.cachedGameObject, true);

            if (Label_LimitTime)
            {
                Label_LimitTime.text = string.Format(CONSTSTRING.UI_EVENTSHOP_LIMIT_FORMAT, GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, endDateTime));
            }

            // Called without force, so it reloads only once server time has reached endDateTime;
            // before that it returns at once.
            RefreshTrojanShop();

            // One second until the countdown is redrawn again.
            lastUpdate = Time.time + 1.0f;
        }
    }
    #endregion

    #region 【Method_SetEType】【外部呼叫】設定UI
    /// <summary>
    /// 【外部呼叫】【立即設定】可i設定本UI物件的各種類型模式或相關狀態。
    /// </summary>
    public static void SetEType(EContentType ui, ETeamType team, ETeamPos pos)
    {
        // Static, so a caller can set the mode before the window exists or is opened; Open and the
        // TeamCell handlers read these values later.
        curUI = ui;
        curTeam = team;
        curPos = pos;
    }
    #endregion

    #region 【Method_Open】【外部呼叫】開啟UI
    /// <summary>
    /// 【外部呼叫】【立即設定】當開啟UI時的初始化涉及與遊戲及伺服器后台連結時初始化。
    /// </summary>
    /// <param name="AniPlayer">需要掛鉤的動畫物件集合</param>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        // The base class runs its part of opening before this window fills its content.
        base.Open(AniPlayer);

        // Called with true here and with false in OnCloseClick, both for id 79, the same id
        // CloseGameUI closes.
        Main.UIManager.ClearResChgObjList(79, true);

        switch (curUI)
        {
            case EContentType.Shop:
                GlobalFunction.SetActiveCarefully(ChooseTeam.cachedGameObject,false);
                GlobalFunction.SetActiveCarefully(Shop.cachedGameObject, true);
                Lbl_Title.text = CONSTSTRING.UI_EVENTSHOP_SHOP;
                // Not forced: the list reloads only if the stored period has ended; otherwise the
                // cells keep what they last showed.
                RefreshTrojanShop(false);
                break;
            case EContentType.Team:
                GlobalFunction.SetActiveCarefully(ChooseTeam.cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Shop.cachedGameObject, false);
                Lbl_Title.text = CONSTSTRING.UI_EVENTSHOP_TEAM; 
                // Fills the picker for the current curTeam.
                RefreshTeam();
                break;
        }

        // The resource labels are refreshed in both modes.
        UpdateResources();
    }
    #endregion

    #region 【Method_OnClick_***】【UIButton事件連結】物件按鈕事件方法



    /// <summary>
    /// 【UIButton事件連結】關閉本UI視窗
    /// </summary>
    /// <param name="sender">呼叫端的物件本身。也就是那一個物件呼叫這個方法。使用時必須轉型態成該物件類型(EX:UIButton)</param>
    /// <param name="e">呼叫端丟過來的額外訊息。這個參數需看呼叫端傳送甚麼來決定。若不傳送任何訊息則會是null值。</param>
    public void OnCloseClick(System.Object sender, System.Object e)
    {
        // Only a UIButtonDelegate sender closes the window; a null or other sender returns with
        // nothing done, which is why the team cells pass Btn_Back_UIButtonDelegate explicitly.
        if (sender == null)
            return;

        UIButtonDelegate button = sender as UIButtonDelegate;
        if (button == null)
            return;
        
        Main.UIManager.ClearResChgObjList(79, false);

        Main.UIManager.CloseGameUI(79);
    }

    public void UpdateResources()
    {
        Lbl_RubyNumber.text = Main.SaveData.Gold.ToString();
        Lbl_FoodNumber.text = Main.SaveData.Food.ToString();
        Lbl_StoneNumber.text = Main.SaveData.Stone.ToString();
    }

    /// <summary>
    /// Rebuilds the picker for curTeam and fills the explanation from mail text 704 or 705, trimmed
    /// and used as a format whose placeholder gets Parm 92's N1 for generals or N2 for soldiers.
    /// </summary>
    public void RefreshTeam()
    {
        switch (curTeam)
        {
            case ETeamType.General:
                RefreshTeamGeneral();
                Label_ChooseTeam_Explan.text = string.Format(Main.TableManager.GetMailData(704).message.TrimEnd(), Main.TableManager.GetParm(92).N1);
                break;
            case ETeamType.Soldier:
                RefreshTeamSoldier();
                Label_ChooseTeam_Explan.text = string.Format(Main.TableManager.GetMailData(705).message.TrimEnd(), Main.TableManager.GetParm(92).N2);
                break;
        }

        // The shortcut button is updated after the list so its text and crown match the same
        // curTeam.
        RefreshShortCut();
    }

    /// <summary>
    /// The crown icon shows only while the picker lists generals; the label text is taken from the
    /// menu text arrays.
    /// </summary>
    private void RefreshShortCut()
    {
        switch (curTeam)
        {
            case ETeamType.General:
                GlobalFunction.SetActiveCarefully(Sprite_Crown.cachedGameObject,true);
                Label_Btn_Shortcut.text = CONSTSTRING.UI_MAIN_OTHER_MENUITEM[6];
                break;
            case ETeamType.Soldier:
                GlobalFunction.SetActiveCarefully(Sprite_Crown.cachedGameObject, false);
                Label_Btn_Shortcut.text = CONSTSTRING.UI_MAIN_MENUITEM[2];
                break;
        }
    }

    /// <summary>
    /// Jumps to the screen that strengthens the current unit type: UI 74 on its mixture tab for
    /// generals, UI 18 for soldiers.
    /// </summary>
    public void OnClick_ShortCut(System.Object sender, System.Object e)
    {
        switch (curTeam)
        {
            case ETeamType.General:
                Main.UIManager.ShowGameUI(74, true);
                Main.UIManager.UIGeneral.OpenMixtureTab();
                break;
            case ETeamType.Soldier:
                // The flag is set before UI 18 is shown, so it is already in place when that UI
                // opens.
                UI_Troop.openToUpgrade = true;
                Main.UIManager.ShowGameUI(18, true);
                break;
        }
    }

    /// <summary>
    /// Lists generals that exist and whose ClassLevel is not 5, sorted by CompareGeneral, after an
    /// empty-choice cell kept at index 0. The eligible set is counted and then built again with the
    /// same two filters, so both passes must stay in step.
    /// </summary>
    private void RefreshTeamGeneral()
    {
        #region NumberList
        int number = 0;
        for (int i = 0; i < Main.SaveData.GeneralBag.GeneralS.Length; i++)
        {
            RDBGeneralSpace iGeneral = Main.SaveData.GeneralBag.GeneralS[i];

            if (!iGeneral.HasGeneral)
                continue;

            if (iGeneral.ClassLevel == 5)
                continue;

            number++;
        }

        // One extra cell for the empty choice. Example: four eligible generals need five cells;
        // with three in the pool, CreateTeamCell adds two.
        number++;

        if (number > teamCells.Count)
            CreateTeamCell(number - teamCells.Count);

        // Every pooled cell is hidden first, so cells left from a longer earlier list stay hidden;
        // only the cells filled below are activated again.
        CloaseAllTeamItem();
        
        #endregion

        #region TeamSetup
        List<RDBGeneralSpace> numberList = new List<RDBGeneralSpace>();

        for (int i = 0; i < Main.SaveData.GeneralBag.GeneralS.Length; i++)
        {
            RDBGeneralSpace iGeneral = Main.SaveData.GeneralBag.GeneralS[i];

            if (!iGeneral.HasGeneral)
                continue;

            if (iGeneral.ClassLevel == 5)
                continue;

            numberList.Add(iGeneral);
        }

        numberList.Sort(CompareGeneral);

        // Cell 0 is always the empty choice, so each general lands one index above its place in
        // the sorted list.
        GlobalFunction.SetActiveCarefully(teamCells[0].Root, true);
        teamCells[0].SetNone();
        teamCells[0].RefresNone();

        for (int i = 0; i < numberList.Count; i++)
        {
            GlobalFunction.SetActiveCarefully(teamCells[i+1].Root, true);
            teamCells[i+1].SetGeneral(numberList[i].ServerIndex);
            teamCells[i + 1].RefreshGeneral();
        }
        #endregion

        // Sorting is on only for this Reposition, so the grid orders its children by name;
        // zero-padded names such as Btn_Choose_009 and Btn_Choose_010 keep name order equal to
        // pool order.
        ChooseGrid.sorted = true;
        ChooseGrid.Reposition();
        ChooseGrid.sorted = false;
        
        // Started after the grid moves, so the coroutine can reset the scroll once the panel has
        // widgets.
        Main.MainCoroutine(DragTeamCell());
    }

    /// <summary>
    /// Lists troop types whose tech tree is open and whose table row exists, has Kind 0 and is not
    /// ArmyType 30. Unlike the general list there is no empty-choice cell, so troops start at index
    /// 0.
    /// </summary>
    private void RefreshTeamSoldier()
    {
        #region NumberList
        int number = 0;
        // IDs 0 to 100 inclusive are checked, 101 in all, which all fit the byte the table lookup
        // takes.
        for (int i = 0; i <= 100; i++)
        {
            if (!Main.SaveData.IsTechTreeOpend(i))
                continue;

            DataInfo iData = Main.TableManager.GetDataInfo(i.Int_To_Byte());
            if (iData.ID == 0)
                continue;

            if (iData.Kind != 0)
                continue;

            //*** 20130919 防守塔類別 ***//
            if (iData.ArmyType == 30)
                continue;

            number++;
        }

        if (number > teamCells.Count)
            CreateTeamCell(number - teamCells.Count);

        CloaseAllTeamItem();
        
        #endregion

        #region TeamSetup

        number = 0;
        List<DataInfo> numberList = new List<DataInfo>();

        for (int i = 0; i <= 100; i++)
        {
            if (!Main.SaveData.IsTechTreeOpend(i))
                continue;

            DataInfo iData = Main.TableManager.GetDataInfo(i.Int_To_Byte());
            if (iData.ID == 0)
                continue;

            if (iData.Kind != 0)
                continue;

            //*** 20130919 防守塔類別 ***//
            if (iData.ArmyType == 30)
                continue;

            numberList.Add(iData);
            number++;
        }

        // Sorting is skipped for a list of zero or one troop.
        if (numberList.Count > 1)
            numberList.Sort(CompareSoldier);

        for (int i = 0; i < numberList.Count; i++)
        {
            GlobalFunction.SetActiveCarefully(teamCells[i].Root, true);
            teamCells[i].SetSoldier(numberList[i]);
            teamCells[i].RefreshSoldier();
        }
        #endregion

        ChooseGrid.sorted = true;
        ChooseGrid.Reposition();
        ChooseGrid.sorted = false;
        Main.MainCoroutine(DragTeamCell());
    }

    /// <summary>
    /// With force false it does nothing while server time is before endDateTime. A reload refreshes
    /// startTime and endTime through out parameters, grows the pool if needed, hides every cell,
    /// then activates, fills and refreshes one cell per entry.
    /// </summary>
    public void RefreshTrojanShop(bool force = false)
    {
        if (!force && GlobalFunction.ServerDateTime < endDateTime)
            return;

        List<TrojanShopData> numberList = Main.TableManager.GetViewTrojanShop(out startTime, out endTime);

        // Example: six entries with four pooled cells creates two more.
        if (numberList.Count > shopCells.Count)
            CreateTrojanShopCell(numberList.Count - shopCells.Count);

        CloseAllTrojanShopItem();

        for (int i = 0; i < numberList.Count; i++)
        {
            GlobalFunction.SetActiveCarefully(shopCells[i].Root, true);
            shopCells[i].SetData(numberList[i]);
            shopCells[i].Refresh();
        }

        // Example: a balance of 25 event coins shows X25.
        Label_coin.text = string.Format("X{0}", Main.SaveData.Trojan.Item.Coin);

        // As in the team list, sorting is on only for this call, and names like ListItem_000 keep
        // name order equal to pool order.
        Grid_Item.sorted = true;
        Grid_Item.Reposition();
        Grid_Item.sorted = false;
        
        Main.MainCoroutine(DragShopCell());
    }

    #region Drag
    /// <summary>
    /// Waits at least one end of frame, then keeps waiting until the panel has widgets and the
    /// first pooled cell is active, or the pool is empty, and only then scrolls the list back to
    /// its start.
    /// </summary>
    IEnumerator DragTeamCell()
    {
        bool isRepeat = true;
        while (ChoosePanel.widgets.size <= 0 || isRepeat)
        {
            yield return new WaitForEndOfFrame();

            if (teamCells.Count > 0)
            {
                if (teamCells[0].Root.activeSelf)
                    isRepeat = false;
            }
            else
                isRepeat = false;
        }

        // A drag amount of 0,0 puts the list back at its start after a rebuild.
        ChoosePanel_UIDraggablePanel.SetDragAmount(0, 0, false);
    }

    /// <summary>
    /// Same wait as DragTeamCell, applied to the shop panel and its pooled rows.
    /// </summary>
    IEnumerator DragShopCell()
    {
        bool isRepeat = true;
        while (Pnl_Item.widgets.size <= 0 || isRepeat)
        {
            yield return new WaitForEndOfFrame();

            if (shopCells.Count > 0)
            {
                if (shopCells[0].Root.activeSelf)
                    isRepeat = false;
            }
            else
                isRepeat = false;
        }

        Pnl_Item_UIDraggablePanel.SetDragAmount(0, 0, false);
    }
    #endregion

    #region Compare
    /// <summary>
    /// Orders troops by slot (Front, Middle, Back, then unplaced), then by SendTroopIdle
    /// descending, then by ID ascending. Example: two unplaced troops with SendTroopIdle 5 and 3
    /// put the 5 first.
    /// </summary>
    private int CompareSoldier(DataInfo a1, DataInfo a2)
    {
        if (FindTroopPos(a1.ID) < FindTroopPos(a2.ID))
            return -1;

        if (FindTroopPos(a1.ID) > FindTroopPos(a2.ID))
            return 1;

        if (a1.SendTroopIdle > a2.SendTroopIdle)
            return -1;

        if (a1.SendTroopIdle < a2.SendTroopIdle)
            return 1;

        return a1.ID.CompareTo(a2.ID);
    }


    /// <summary>
    /// Orders generals by slot, then ClassLevel descending, Lv descending, then by the NPC table
    /// row of each: Kind 9 before Kind 0, lower NPC ID first, and finally by general data ID.
    /// </summary>
    private int CompareGeneral(RDBGeneralSpace a1, RDBGeneralSpace a2)
    {
        if (FindGeneralPos(GlobalFunction.Int_To_Ushort(a1.ServerIndex)) < FindGeneralPos(GlobalFunction.Int_To_Ushort(a2.ServerIndex)))
            return -1;

        if (FindGeneralPos(GlobalFunction.Int_To_Ushort(a1.ServerIndex)) > FindGeneralPos(GlobalFunction.Int_To_Ushort(a2.ServerIndex)))
            return 1;
           
        if (a1.ClassLevel > a2.ClassLevel)
            return -1;

        if (a1.ClassLevel < a2.ClassLevel)
            return 1;

        if (a1.Lv > a2.Lv)
            return -1;

        if (a1.Lv < a2.Lv)
            return 1;

        GeneralData d1 = a1.ReadTable();
        GeneralData d2 = a2.ReadTable();

        DataInfo t1 = Main.TableManager.GetDataInfo(d1.NpcID);
        DataInfo t2 = Main.TableManager.GetDataInfo(d2.NpcID);

        #region C
        // Only the pair of Kind 9 against Kind 0 is ranked here; any other pair of kinds falls
        // through to the NPC ID comparison.
        if (t1.Kind == 9 &&
            t2.Kind == 0)
            return -1;

        if (t1.Kind == 0 &&
            t2.Kind == 9)
            return 1;

        if (t1.ID < t2.ID)
            return -1;

        if (t1.ID > t2.ID)
            return 1;
        #endregion

        return d1.ID.CompareTo(d2.ID);
    }
    #endregion

    /// <summary>
    /// Checks Front, Middle and Back in that order, so if an ID sits in more than one slot the
    /// first match is reported; missing save data gives None.
    /// </summary>
    private ETeamPos FindTroopPos(byte id)
    {
        if (Main.SaveData == null)
            return ETeamPos.None;

        RDBTrojanBattleArray aryBof = Main.SaveData.Trojan.Battle.BattleArray;

        if (id == aryBof.Front.TroopId)
        {
            return ETeamPos.Front;
        }
        else if (id == aryBof.Middle.TroopId)
        {
            return ETeamPos.Middle;
        }
        else if (id == aryBof.Back.TroopId)
        {
            return ETeamPos.Back;
        }

        return ETeamPos.None;
    }

    /// <summary>
    /// Same search as FindTroopPos, comparing against each slot's GeneralSId.
    /// </summary>
    private ETeamPos FindGeneralPos(ushort index)
    {
        if (Main.SaveData == null)
            return ETeamPos.None;

        RDBTrojanBattleArray aryBof = Main.SaveData.Trojan.Battle.BattleArray;

        if (index == aryBof.Front.GeneralSId)
        {
            return ETeamPos.Front;
        }
        else if (index == aryBof.Middle.GeneralSId)
        {
            return ETeamPos.Middle;
        }
        else if (index == aryBof.Back.GeneralSId)
        {
            return ETeamPos.Back;
        }

        return ETeamPos.None;
    }

    /// <summary>
    /// Clones the template row under Grid_Item and wraps each clone in its own TrojanShopCell,
    /// whose constructor hooks the clone's clicks.
    /// </summary>
    private void CreateTrojanShopCell(int number)
    {
        for (int i = 0; i < number; i++)
        {
            GameObject obj = Instantiate(TempletShop.Root) as GameObject;

            // Named from the current pool size, so names stay unique and ascending: with three
            // cells, the next is ListItem_003.
            obj.name = string.Format("ListItem_{0:000}", shopCells.Count);
            obj.transform.parent = Grid_Item.transform;
            // Assigning transform.parent keeps world position and scale, so local position and
            // scale are set again from the template's x and y, with position z 0 and scale z 1.
            obj.transform.localPosition = new Vector3(TempletShop.Root.transform.localPosition.x, TempletShop.Root.transform.localPosition.y, 0);
            obj.transform.localScale = new Vector3(TempletShop.Root.transform.localScale.x, TempletShop.Root.transform.localScale.y, 1);

            TrojanShopCell iItem = new TrojanShopCell(this, obj);
            shopCells.Add(iItem);
        }
    }

    /// <summary>
    /// Team counterpart of CreateTrojanShopCell, cloning the template button under ChooseGrid with
    /// names Btn_Choose_000 onward.
    /// </summary>
    private void CreateTeamCell(int number)
    {
        for (int i = 0; i < number; i++)
        {
            GameObject obj = Instantiate(TempletTeam.Root) as GameObject;

            obj.name = string.Format("Btn_Choose_{0:000}", teamCells.Count);
            obj.transform.parent = ChooseGrid.transform;
            obj.transform.localPosition = new Vector3(TempletTeam.Root.transform.localPosition.x, TempletTeam.Root.transform.localPosition.y, 0);
            obj.transform.localScale = new Vector3(TempletTeam.Root.transform.localScale.x, TempletTeam.Root.transform.localScale.y, 1);

            TeamCell tItem = new TeamCell(this, obj);
            teamCells.Add(tItem);
        }
    }

    /// <summary>
    /// Hides every pooled row before a rebuild activates only the rows it fills.
    /// </summary>
    private void CloseAllTrojanShopItem()
    {
        for (int i = 0; i < shopCells.Count; i++)
        {
            GlobalFunction.SetActiveCarefully(shopCells[i].Root, false);
        }
    }

    private void CloaseAllTeamItem()
    {
        for (int i = 0; i < teamCells.Count; i++)
        {
            GlobalFunction.SetActiveCarefully(teamCells[i].Root, false);
        }
    }

    /// <summary>
    /// Cells are only ever added to these pools, so each keeps its largest size and surplus cells
    /// stay hidden.
    /// </summary>
    private List<TrojanShopCell> shopCells = new List<TrojanShopCell>();
    private List<TeamCell> teamCells = new List<TeamCell>();

    /// <summary>
    /// Counts how many of flags 542, 543 and 544 are set, giving 0 to 3; each capped row compares
    /// this against its Exchange. Missing save data counts as 0.
    /// </summary>
    public int NowGetNum
    {
        get
        {
            if (Main.SaveData == null)
                return 0;

            int num = 0;

            if (Main.SaveData.FlagS.GetFlag_Infinity(542)) 
                num += 1;

            if (Main.SaveData.FlagS.GetFlag_Infinity(543)) 
                num += 1;

            if (Main.SaveData.FlagS.GetFlag_Infinity(544)) 
                num += 1;

            return num;
        }
    }

    /// <summary>
    /// Redraws the coin total and every pooled cell from the data they already hold, without
    /// reloading the table; Refresh never activates a root, so hidden cells stay hidden.
    /// </summary>
    public void RefreshNowShop()
    {
        Label_coin.text = string.Format("X{0}", Main.SaveData.Trojan.Item.Coin);
        for (int i = 0; i < shopCells.Count; i++)
        {
            shopCells[i].Refresh();
        }
    }
    #endregion

}
