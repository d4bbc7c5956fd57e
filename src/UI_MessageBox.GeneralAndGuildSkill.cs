/*
 * Builds the message box's different faces by switching its sub-panels on and off and filling
 * labels for the face chosen. Each setup method first turns off the other panels it touches and
 * then turns on one: Pnl_MB for the bag-full notice and the general OK/Cancel dialog, Pnl_Ask for
 * a general's stats, or Pnl_GuildSKill for a guild skill. Setup queues the OK action on
 * OK_Event_Queue and adds the cancel action to vt, so those handlers build up on the instance
 * between calls. CreateUnitcell clones a template cell into a sorted grid and rebuilds
 * UnityRankcomponents as one flat list of every cell's scripts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_MessageBox : UIBase
{
    /// <summary>
    /// 單抽寶箱除魔戰的變數陣列
    /// </summary>
    #region Chest_Varable

    private struct Treasure
    {
        public TweenScale TScaleObj;

        public UISprite Texture;

        public UILabel Text;

        public UISprite TextureBG;

        //以下為捕獲動畫底圖
        public UISprite TextureBG2;

        //星星跟軍隊
        public UISprite TextureC;

        public UISprite Star1;

        public UISprite Star2;

        public UISprite Star3;

        public UISprite Army1;

        public UISprite Army2;

        public GameObject GeneralObj;

        public UISprite GeneralIcon;

        public UISprite GeneralBG;

        public UILabel GeneralName;

        public UISprite GeneralNameICON;

        public UILabel GeneralLV;

        public UISprite GeneralFlower1;

        public UISprite GeneralFlower2;

        public UISprite GeneralFlower3;

        public UISprite GeneralFlower4;

        //職業類型
        public UISprite GeneralClass;

        public GameObject CoinObj;

        public UI_CoinPrefab Coin_Script;
    }

    /// <summary>
    /// Declared as byte with ShowTreasure at 0, so the later members count up from there:
    /// ChangeTreasure is 1 and None is 6.
    /// </summary>
    public enum UIStatus : byte
    {
        ShowTreasure = 0,
        ChangeTreasure,
        FinishChangeTreasure,
        HideTreasure,
        CloseTreasure,
        Kakusei,
        None
    }
    #endregion

    /// <summary>
    /// No member is 0, so default(KakuseiCostType) matches neither Item nor Point.
    /// </summary>
    private enum KakuseiCostType : int
    {
        Item = 1,
        Point = 2
    }

    /// <summary>
    /// 要設置一般提示訊息面板時呼叫的function
    /// </summary>
    public void SetupGeneralBtn()
    {
        // The other panels are switched off first so a face shown by an earlier call does not stay
        // visible under this one.
        GlobalFunction.SetActiveCarefully(this.SSprite_BG.gameObject, true);
        this.Pnl_Chest.gameObject.SetActive(false);
        this.Pnl_MB2.gameObject.SetActive(false);
        this.Pnl_MB3.gameObject.SetActive(false);
        this.Pnl_MB.gameObject.SetActive(true);

        this.Pnl_Valkyria.gameObject.SetActive(false);
        this.Pnl_CommonBuy.gameObject.SetActive(false);
        this.Pnl_ToolTipS.gameObject.SetActive(false);
        this.Pnl_Kakusei.gameObject.SetActive(false);

        this.Pnl_General.gameObject.SetActive(false);
        this.Pnl_Ask.gameObject.SetActive(false);

        this.Pnl_GuildSKill.gameObject.SetActive(false);
        this.Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(this.Pnl_SkillSetting.gameObject, false);


        #region Common
        // This hides the label's parent object, which takes the whole buy-stone group off screen,
        // not just the number.
        this.Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);
        #endregion

        #region Pnl_MB's word
        this.Lbl_Title.text = "訊息";

        this.Lbl_Message.text = "將領背包已滿";

        // OK, Cancel, Boost and Back are all hidden; the only action left on this face is
        // GeneralBtn, turned on below.
        this.Btn_OK.gameObject.SetActive(false);

        this.Btn_Cancel.gameObject.SetActive(false);
        this.Btn_Boost.gameObject.SetActive(false);
        this.Btn_Back.gameObject.SetActive(false);

        GlobalFunction.SetActiveCarefully(GeneralBtn, true);
        GlobalFunction.SetActiveCarefully(this.Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);

        // Both lines test the same condition: when CanExpandG_Bag() is false the expand sprite is
        // grayed and Tag2 becomes 0; when it is true the sprite is white and Tag2 is 1.
        this.Sprite_ExpandG_Bag.color = !GlobalFunction.CanExpandG_Bag() ? GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR : Color.white;
        this.Btn_ExpandG_BagDelegate.Tag2 = !GlobalFunction.CanExpandG_Bag() ? 0 : 1;
        #endregion
    }

    public void SetAskUI(ushort aGeneralIdx)
    {
        // Unlike the bag-full notice, this face hides Pnl_MB and shows Pnl_Ask instead.
        GlobalFunction.SetActiveCarefully(this.SSprite_BG.gameObject, true);
        this.Pnl_Chest.gameObject.SetActive(false);
        this.Pnl_MB2.gameObject.SetActive(false);
        this.Pnl_MB3.gameObject.SetActive(false);
        this.Pnl_MB.gameObject.SetActive(false);

        this.Pnl_Valkyria.gameObject.SetActive(false);
        this.Pnl_CommonBuy.gameObject.SetActive(false);
        this.Pnl_ToolTipS.gameObject.SetActive(false);
        this.Pnl_Kakusei.gameObject.SetActive(false);

        this.Pnl_General.gameObject.SetActive(false);
        this.Pnl_Ask.gameObject.SetActive(true);

        this.Pnl_GuildSKill.gameObject.SetActive(false);
        this.Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(this.Pnl_SkillSetting.gameObject, false);
        #region Common
        this.Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);
        #endregion

        this.Btn_OK.gameObject.SetActive(false);

        this.Btn_Cancel.gameObject.SetActive(false);
        this.Btn_Boost.gameObject.SetActive(false);
        this.Btn_Back.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(this.Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);

        // aGeneralIdx is used directly as the index into GeneralS; the method does not check its
        // range.
        var tGeneral = Main.SaveData.GeneralBag.GeneralS[aGeneralIdx];
        GlobalFunction.SetGeneralStyle(tGeneral.GeneralID, null, null, null, null, null, Sprite_AskGeneralClass, Sprite_AskGeneral, null, Label_AskGeneralName);
        // A plus of zero leaves the name alone. A general named "X" with TotalPlus 3 shows as
        // "X[FF0000](+3)[-]", where the NGUI colour tag paints only "(+3)" red.
        if (tGeneral.TotalPlus > 0)
        {
            Label_AskGeneralName.text = string.Format("{0}[FF0000](+{1})[-]", Label_AskGeneralName.text, tGeneral.TotalPlus);
        }
        GlobalFunction.SetGeneralLv(Label_AskGeneralLv, tGeneral.ClassLevel, tGeneral.Lv, false);
        // All three stats start at 0 and are filled by reference in CalcGeneralThreeAttr_ForUI;
        // only HP gets a text prefix, so 1200 shows as "HP 1200".
        int hp = 0;
        int UD = 0;
        int BD = 0;
        GlobalFunction.CalcGeneralThreeAttr_ForUI(tGeneral, ref hp, ref UD, ref BD);
        Label_AskGeneralHp.text = string.Format("HP {0}", hp.ToString());
        Label_AskGeneralUD.text = UD.ToString();
        Label_AskGeneralBD.text = BD.ToString();
    }

    public void SetupGuildSKillUI(string title,byte lv,string info,byte effectSet9)
    {
        // Unlike the other setups, the shared background is turned off here; this face closes
        // through the guild skill's own background, wired at the end of the method.
        GlobalFunction.SetActiveCarefully(this.SSprite_BG.gameObject, false);
        this.Pnl_Chest.gameObject.SetActive(false);
        this.Pnl_MB2.gameObject.SetActive(false);
        this.Pnl_MB3.gameObject.SetActive(false);
        this.Pnl_MB.gameObject.SetActive(false);

        this.Pnl_Valkyria.gameObject.SetActive(false);
        this.Pnl_CommonBuy.gameObject.SetActive(false);
        this.Pnl_ToolTipS.gameObject.SetActive(false);
        this.Pnl_Kakusei.gameObject.SetActive(false);

        this.Pnl_General.gameObject.SetActive(false);
        this.Pnl_Ask.gameObject.SetActive(false);

        this.Pnl_GuildSKill.gameObject.SetActive(true);
        this.Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(this.Pnl_SkillSetting.gameObject, false);

        // lv is a byte, so this branch catches only 0. It hides the panel, closes the box and logs
        // an error before any label is written.
        if (lv <= 0)
        {
            Pnl_GuildSKill.gameObject.SetActive(false);
            Close();
            Debug.LogError("公會技能表的開放等級欄位填錯了");
            return;
        }
        // The level is drawn in yellow through the NGUI [ffff59]…[-] colour tag.
        Label_GuildSkill_LV.text = string.Format("公會等級需求 : [ffff59]{0}[-]", lv);
        Label_GuildSkill_title.text = title;
        Label_GuildSKill_Infotitle.text = "技能資訊:";
        Label_GuildSkill_Info.text = info;
        // effectSet9 picks one of three texts: 0 gives the "no effect on generals" line, 100 or
        // more leaves the label empty, and 1 to 99 shows the reduction, for example 30 gives
        // "此技能對將領效果-30％".
        if (effectSet9 <= 0)
        {
            Label_GuildSkill_General.text = "此技能對將領無效";
        }
        else if (effectSet9 >= 100)
        {
            Label_GuildSkill_General.text = string.Empty;
        }
        else
        {
            Label_GuildSkill_General.text = string.Format("此技能對將領效果-{0}％", effectSet9);
        }
       

        // The handler is assigned with =, not added, so each call leaves OnCloseClick2 as the one
        // click action on this background.
        Sprite_GuildSKill_BG_Delegate.OnClick_Event = OnCloseClick2;
    }

    /// <summary>
    /// 要設置一般提示訊息面板時呼叫的function
    /// </summary>
    /// <param name="title">這次的標題</param>
    /// <param name="message">這個訊息面板必須要表達話</param>
    /// <param name="okDelegate">若有要調用的function在按下ok就可以執行</param>
    public void Setup(string title, string message, string picMessage, string picNum, string picName, Action okDelegate, Action cancelDelegate)
    {
        #region Setup common
        //設置關閉底圖是否開啟
        GlobalFunction.SetActiveCarefully(this.SSprite_BG.gameObject, true);
        // The same panel switch as the bag-full notice: every listed panel except Pnl_MB is turned
        // off.
        this.Pnl_Chest.gameObject.SetActive(false);
        this.Pnl_MB2.gameObject.SetActive(false);
        this.Pnl_MB3.gameObject.SetActive(false);
        this.Pnl_MB.gameObject.SetActive(true);

        this.Pnl_Valkyria.gameObject.SetActive(false);
        this.Pnl_CommonBuy.gameObject.SetActive(false);
        this.Pnl_ToolTipS.gameObject.SetActive(false);
        this.Pnl_Kakusei.gameObject.SetActive(false);

        this.Pnl_General.gameObject.SetActive(false);
        this.Pnl_Ask.gameObject.SetActive(false);

        this.Pnl_GuildSKill.gameObject.SetActive(false);
        this.Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(this.Pnl_SkillSetting.gameObject, false);

        //不需要有購買體力的按鈕
        this.Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);
        #endregion

        #region Pnl_MB's word

        //設置MessageBox訊息標題欄
        this.Lbl_Title.text = title;

        //設置MessageBox訊息內文
        this.Lbl_Message.text = message;

        // The picture row gets its text, its sprite by name and its count here; its parent object
        // is shown further down.
        this.Lbl_SellGeneral_Lest.text = picMessage;

        GlobalFunction.SetSprite(Sprite_SellGeneralIcon, picName);

        Lbl_SellGeneral_Num.text = picNum;

        //顯示MessageBox訊息ok鈕
        this.Btn_OK.gameObject.SetActive(true);

        //顯示MessageBox訊息cancel鈕
        this.Btn_Cancel.gameObject.SetActive(true);

        // GeneralBtn is hidden on this face, and OK and Cancel take its place.
        this.Btn_Boost.gameObject.SetActive(false);
        this.Btn_Back.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        // The sell-general icon's parent holds the picture row filled above, so turning it on
        // shows the text, icon and count together.
        GlobalFunction.SetActiveCarefully(this.Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, true);
        #endregion

        #region Common

        //不需要有購買體力的按鈕
        this.Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);
        #endregion

        #region Pnl_MB's word

        //設置MessageBox訊息面板的標題 並且如果是空值的話 則給他預設標題
        Lbl_Title.text = (title != string.Empty) ? title : CONSTSTRING.UI_MB_UNTITLED;

        //設置MessageBox訊息內文
        Lbl_Message.text = message ?? string.Empty;

        //加入按ok時候的動作
        OK_Event_Queue.Enqueue(okDelegate);

        //預設ok的位置
        var tBtn_OK_locPosition = Btn_OK.transform.localPosition;
        // Only x is reset; y and z keep their current values. With Cancel placed at x = 100 the
        // two buttons sit 200 units apart, centred on the panel.
        Btn_OK.transform.localPosition = new Vector3(-100, tBtn_OK_locPosition.y, tBtn_OK_locPosition.z);

        //加入按cancel時候的動作
        if (cancelDelegate != null)
            vt += cancelDelegate;
        // The Cancel label is set to the shared cancel string on every call.
        Btn_Cancel_Lbl.text = CONSTSTRING.UI_COMMON_CANCEL;
        //預設cancel的位置
        var tBtn_Cancel_locPosition = Btn_Cancel.transform.localPosition;
        Btn_Cancel.transform.localPosition = new Vector3(100, tBtn_Cancel_locPosition.y, tBtn_Cancel_locPosition.z);
        #endregion
    }

    #region 複製Unitcell

    /// <summary>
    /// Adds Datalength copies of the template cell under the grid. Each copy is named from
    /// Name_UnitCell_Root with its three-digit place in the list, for example "_007" for the
    /// eighth, which keeps the names in order for the sorted grid.
    /// </summary>
    private void CreateUnitcell(int Datalength)
    {
        //複製

        for (int i = 0; i < Datalength; i++)
        {
            // The template cell is the parent of Sprite_ChooseSkill_IconBG, so each copy brings
            // along the whole cell with its children.
            GameObject newPackItemObj = GameObject.Instantiate(Sprite_ChooseSkill_IconBG.transform.parent.gameObject) as GameObject;
            // Reparenting under the grid is followed by resetting local position and scale, so
            // every copy starts at the grid origin at z = -3 and full size.
            newPackItemObj.transform.parent = this.Grid_ChooseSkill.transform;
            newPackItemObj.transform.localPosition = new Vector3(0, 0, -3);
            newPackItemObj.transform.localScale = Vector3.one;
            // The index comes from UnitCell_List.Count before the Add, so numbering carries on
            // across calls: with 7 cells already listed, the next copy ends in "_007".
            newPackItemObj.name = string.Format("{0}_{1:000}", Name_UnitCell_Root, UnitCell_List.Count);

            //拜Name_UnitCell_Root的賜，這邊可以用Name.Contain來區別，主得物件跟複製出來的物件        
            UnitCell_List.Add(newPackItemObj);
            // Each copy is switched on explicitly, because Instantiate keeps the template's active
            // state.
            newPackItemObj.SetActive(true);
        }

        //初始化作動用的腳本
        var components = UnitCell_List[UnitCell_List.Count - 1].GetComponentsInChildren<MonoBehaviour>(true);
        // The count is taken from the last cell, including inactive children, so the list must
        // hold at least one cell. Since all cells come from one template, it stands for the number
        // of scripts in a single cell.
        UnitcellOneCount = components.Length;
        // The list is rebuilt from every cell, including those from earlier calls, in list order.
        // If every cell has the same count, cell i's scripts start at i × UnitcellOneCount; for
        // example, 3 cells of 5 scripts give 15 entries, and cell 2 starts at 10.
        UnityRankcomponents = new List<MonoBehaviour>();

        for (int i = 0; i < UnitCell_List.Count; i++)
        {
            components = UnitCell_List[i].GetComponentsInChildren<MonoBehaviour>(true);
            #region 啟動被選到的部位(直接型)

            UnityRankcomponents.AddRange(components);

            #endregion
        }

        #region 其他處理

        // The original cell is hidden so only the numbered copies appear in the grid.
        GlobalFunction.SetActiveCarefully(UnitCellOrigin.gameObject, false);

        // A sorted grid orders its children by name, which is why the names are zero-padded.
        // Reposition lays the copies out, and ResetPosition brings the draggable panel back to its
        // start.
        Grid_ChooseSkill.sorted = true;
        Grid_ChooseSkill.Reposition();
        UnitListPanel_DraggablePanel.ResetPosition();
        #endregion
    }

    #endregion

    /// <summary>
    /// Values run from 0 to 13 as written; YESNO follows as 14 and None as 15.
    /// </summary>
    public enum BoostKind : int
    {
        BuildBuilding = 0,
        TroopUpgrading = 1,
        TroopTraining = 2,
        BuidingUpgradeOrTechUnlock = 3,
        TroopUpgrade = 4,
        ExploreFood = 5,
        ExploreStone = 6,
        Merge = 7,
        CreateGuild = 8,
        DSkillLvUp = 9,
        AddGeneralMorale = 10,
        AddGeneralBag = 11,
        MixtureGeneral = 12,
        SoulAlchemy = 13,
        YESNO,
        None
    }

    /// <summary>
    /// The index is a ushort, the same type SetAskUI takes to look up a general in the bag.
    /// </summary>
    public delegate void GenralHandler(ushort index);
}
