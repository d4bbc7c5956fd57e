/*
 * Binds the public widget fields of UI_MessageBox to components found under its own GameObject,
 * matching each child object by its name. StartComponentLinks walks every MonoBehaviour in the
 * hierarchy, inactive ones included, and turns each object name into an integer through a static
 * name table built on first use. A switch on that integer stores the component in the field for
 * that slot. Where one object carries several components, such as a button with its scale, offset,
 * sound and delegate parts, type tests pick which field each one goes to. The table and the switch
 * share the integer keys 0 to 239, so every new entry needs a matching case.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// MessageBox Script
/// </summary>
public partial class UI_MessageBox : UIBase
{
    #region Component

    /// <summary>
    /// Every public field from here on is a reference slot that StartComponentLinks fills from a
    /// child object found by name. The mapping from object name to field lives in
    /// componentNameCache and the switch below, not in these declarations. If a field's object is
    /// absent from the hierarchy, the field is left untouched and keeps whatever value it held
    /// before the call, null included.
    /// </summary>
    public UIPanel Pnl_MB;
    public UIPanel Pnl_MB2;
    public UIPanel Pnl_Chest;
    public UIPanel Pnl_Valkyria;
    /// <summary>
    /// Comes from the same object as Pnl_Valkyria (key 3). The UIPanel on that object goes to
    /// Pnl_Valkyria and a TweenPosition on it comes here, so both parts must sit on the one object
    /// named Pnl_Valkyria.
    /// </summary>
    public TweenPosition Tween_Pos_Valkyria;
    public UIPanel Pnl_CommonBuy;
    public UILabel Lbl_Title;
    public UILabel Lbl_Title2;
    public UILabel Lbl_Buy_Title;
    public UILabel Lbl_Message;
    /// <summary>
    /// Btn_OK, Btn_OK_Scale, Btn_OK_Offset, Btn_OK_Sound and Btn_OK_Delegate are all read from the
    /// single object named Btn_OK (key 9). Each component on that object is routed to one of these
    /// five fields by its type, and a component of any other type is ignored.
    /// </summary>
    public UIButton Btn_OK;
    public UIButtonScale Btn_OK_Scale;
    public UIButtonOffset Btn_OK_Offset;
    public UIButtonSound Btn_OK_Sound;
    public UIButtonDelegate Btn_OK_Delegate;
    /// <summary>
    /// The background sprite and the label of this button are separate child objects named
    /// Btn_OK_SSprite_BG and Btn_OK_Lbl. They are filled through keys 10 and 11 with plain casts,
    /// not through the button's own object.
    /// </summary>
    public UISprite Btn_OK_SSprite_BG;
    public UILabel Btn_OK_Lbl;
    /// <summary>
    /// The second OK set mirrors the first. Its five button parts come from the object Btn_OK2 (key
    /// 12), and its sprite and label come from keys 13 and 14.
    /// </summary>
    public UIButton Btn_OK2;
    public UIButtonScale Btn_OK_Scale2;
    public UIButtonOffset Btn_OK_Offset2;
    public UIButtonSound Btn_OK_Sound2;
    public UIButtonDelegate Btn_OK_Delegate2;
    public UISprite Btn_OK_SSprite_BG2;
    public UILabel Btn_OK_Lbl2;
    /// <summary>
    /// The Cancel button parts come from the object Btn_Cancel (key 15), and its sprite and label
    /// from keys 16 and 17. The Cancel2 set that follows uses keys 18 to 20 in the same
    /// arrangement.
    /// </summary>
    public UIButton Btn_Cancel;
    public UIButtonScale Btn_Cancel_Scale;
    public UIButtonOffset Btn_Cancel_Offset;
    public UIButtonSound Btn_Cancel_Sound;
    public UIButtonDelegate Btn_Cancel_Delegate;
    public UISprite Btn_Cancel_SSprite_BG;
    public UILabel Btn_Cancel_Lbl;
    public UIButton Btn_Cancel2;
    public UIButtonScale Btn_Cancel_Scale2;
    public UIButtonOffset Btn_Cancel_Offset2;
    public UIButtonSound Btn_Cancel_Sound2;
    public UIButtonDelegate Btn_Cancel_Delegate2;
    public UISprite Btn_Cancel_SSprite_BG2;
    public UILabel Btn_Cancel_Lbl2;
    /// <summary>
    /// Btn_Ruby (key 21) gets the five button parts and a background sprite under key 22. It has no
    /// label field of its own.
    /// </summary>
    public UIButton Btn_Ruby;
    public UIButtonScale Btn_Ruby_Scale;
    public UIButtonOffset Btn_Ruby_Offset;
    public UIButtonSound Btn_Ruby_Sound;
    public UIButtonDelegate Btn_Ruby_Delegate;
    public UISprite Btn_Ruby_SSprite_BG;
    /// <summary>
    /// Btn_Boost (key 23) gets the five button parts. Its sprite, label and number label are
    /// separate objects under keys 24, 25 and 26.
    /// </summary>
    public UIButton Btn_Boost;
    public UIButtonScale Btn_Boost_Scale;
    public UIButtonOffset Btn_Boost_Offset;
    public UIButtonSound Btn_Boost_Sound;
    public UIButtonDelegate Btn_Boost_Delegate;
    public UISprite Btn_Boost_SSprite_BG;
    public UILabel Btn_Boost_Lbl;
    public UILabel Btn_Boost_Num;
    /// <summary>
    /// Btn_Back (key 27) gets the five button parts, and its sprite is the object keyed 28.
    /// </summary>
    public UIButton Btn_Back;
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;
    public UISprite Btn_Back_SSprite_BG;
    /// <summary>
    /// Btn_Buy_Back (key 29) gets the five button parts. Its sprite is looked up under key 30,
    /// whose table entry is spelled Btn_But_Back_SSprite_BG, so only an object carrying exactly
    /// that name fills Btn_Buy_Back_SSprite_BG.
    /// </summary>
    public UIButton Btn_Buy_Back;
    public UIButtonScale Btn_Buy_Back_Scale;
    public UIButtonOffset Btn_Buy_Back_Offset;
    public UIButtonSound Btn_Buy_Back_Sound;
    public UIButtonDelegate Btn_Buy_Back_Delegate;
    public UISprite Btn_Buy_Back_SSprite_BG;
    public UISprite Mail_SSprite_rubyIcon;
    public UILabel Mail_Lbl_rubyNum;
    /// <summary>
    /// SSprite_Base, SSprite_WirteBG and SSprite_BG each share their object with a UIButtonDelegate
    /// (keys 33, 34 and 35). The sprite goes to the plain field and the delegate goes to the
    /// matching _Delegate field.
    /// </summary>
    public UISlicedSprite SSprite_Base;
    public UIButtonDelegate SSprite_Base_Delegate;
    public UISlicedSprite SSprite_WirteBG;
    public UIButtonDelegate SSprite_WirteBG_Delegate;
    public UISprite SSprite_BG;
    public UIButtonDelegate SSprite_BG_Delegate;
    /// <summary>
    /// TScale_Treasure and TScale_TreasureObj come from objects of those names (keys 36 and 37) and
    /// are cast to TweenScale.
    /// </summary>
    public TweenScale TScale_Treasure;
    public TweenScale TScale_TreasureObj;
    /// <summary>
    /// Lbl_Treasure and Sprite_Treasure are keyed through the Name_ constants (keys 38 and 39). The
    /// object names that fill these two fields are therefore fixed by those constants rather than
    /// by literals in the table.
    /// </summary>
    public UILabel Lbl_Treasure;
    public UISprite Sprite_Treasure;
    public UIButtonTween Btn_TweenControl;
    public UILabel Valkyria_Label_Congratulations;
    /// <summary>
    /// Btn_Buy (key 42) gets the five button parts, and its sprite and label come from keys 43 and
    /// 44.
    /// </summary>
    public UIButton Btn_Buy;
    public UIButtonScale Btn_Buy_Scale;
    public UIButtonOffset Btn_Buy_Offset;
    public UIButtonSound Btn_Buy_Sound;
    public UIButtonDelegate Btn_Buy_Delegate;
    public UISprite Btn_Buy_SSprite_BG;
    public UILabel Btn_Buy_Lbl;
    /// <summary>
    /// The fields from Pnl_UpBuildS through Valkyria_Sprite each map one to one to an object of the
    /// same name, keys 45 to 57, with a plain cast and no type test.
    /// </summary>
    public UIPanel Pnl_UpBuildS;
    public UILabel Lbl_UpBuildS;
    public UILabel Lbl_Money;
    public UIPanel Pnl_TrainSlot;
    public UISprite Sprite_Slot;
    public UISprite SSprite_BuyStoneIcon;
    public UILabel Lbl_BuyStone_Num;
    public UISprite SSprite_BuyFoodIcon;
    public UILabel Lbl_BuyFood_Num;
    public UILabel Lbl_SellGeneral_Num;
    public UISprite Sprite_SellGeneralIcon;
    public UILabel Lbl_SellGeneral_Lest;
    public UISprite Valkyria_Sprite;
    public UISprite Sprite_EQBG;
    /// <summary>
    /// Sprite_EQBG through Sprite_Army2 are keys 58 to 65. All of them are keyed by the Name_
    /// constants, so renaming one constant changes which object fills the field.
    /// </summary>
    public UISprite Sprite_EQBG2;
    public UISprite Sprite_EQBG3;
    public UISprite Sprite_Star1;
    public UISprite Sprite_Star2;
    public UISprite Sprite_Star3;
    public UISprite Sprite_Army1;
    public UISprite Sprite_Army2;
    /// <summary>
    /// Pnl_ToolTipS (key 66) is stored only when the component is a UIPanel. The tooltip sprite,
    /// label and TweenScale follow under keys 67 to 69.
    /// </summary>
    public UIPanel Pnl_ToolTipS;
    public UISprite Sprite_T_Bg;
    public UILabel Lbl_TipS;
    public TweenScale Obj_TipS;
    public UILabel Valkyria_message;
    public UISprite Valkyria_BG1;
    /// <summary>
    /// Pnl_MB3 and its widgets use keys 72 to 79. Every case in that range except the panel tests
    /// the component type first, so extra components on those objects cannot overwrite the field.
    /// </summary>
    public UIPanel Pnl_MB3;
    /// <summary>
    /// Only the UIButtonDelegate on the object named Btn_OK3 is kept here, and other components on
    /// that object are passed over. Btn_Cancel3_Delegate comes from the object Btn_Cancel3 in the
    /// same way.
    /// </summary>
    public UIButtonDelegate Btn_OK3_Delegate;
    public UILabel Btn_OK_Lbl3;
    public UIButtonDelegate Btn_Cancel3_Delegate;
    public UILabel Btn_Cancel_Lbl3;
    public UILabel Lbl_Title3;
    public UILabel Lbl_Message3;
    public UISprite SSprite_Upgrade_Target3;
    /// <summary>
    /// These three buttons keep only the UIButtonDelegate found on the objects named
    /// Btn_GeneralSell, Btn_GeneralMixture and Btn_ExpandG_Bag (keys 80, 82 and 84). Their labels
    /// and sprite are separate objects cast without a test.
    /// </summary>
    public UIButtonDelegate Btn_GeneralSellDelegate;
    public UILabel Lbl_GeneralSell;
    public UIButtonDelegate Btn_GeneralMixtureDelegate;
    public UILabel Lbl_GeneralMixture;
    public UIButtonDelegate Btn_ExpandG_BagDelegate;
    public UISprite Sprite_ExpandG_Bag;
    public UILabel Lbl_ExpandG_Bag;
    /// <summary>
    /// Pnl_GuildSKill and its labels and sprites use keys 87 to 99. Only the background object (key
    /// 93) is split between a sprite and a delegate.
    /// </summary>
    public UIPanel Pnl_GuildSKill;
    public UILabel Label_GuildSkill_title;
    public UILabel Label_GuildSkill_LV;
    public UILabel Label_GuildSKill_Infotitle;
    public UILabel Label_GuildSkill_Info;
    public UILabel Label_GuildSkill_General;
    public UISprite Sprite_GuildSKill_BG;
    /// <summary>
    /// Filled from the same object as Sprite_GuildSKill_BG (key 93). The UIButtonDelegate on that
    /// object lands here.
    /// </summary>
    public UIButtonDelegate Sprite_GuildSKill_BG_Delegate;
    public UISprite Sprite_GuildSkill_flowerL;
    public UISprite Sprite_GuildSkill_flowerR;
    public UISprite Sprite_GuildSkill_line01;
    public UISprite Sprite_GuildSkill_line02;
    public UISprite Sprite_GuildSkill_LVstar;
    public UISprite Sprite_GuildSkill_Infostar;
    /// <summary>
    /// Pnl_Kakusei (key 100) keeps only a UIPanel, so other components on that object leave it
    /// alone.
    /// </summary>
    public UIPanel Pnl_Kakusei;
    /// <summary>
    /// Read from the object named Sprite_KakuseiBack (key 101), not from an object bearing this
    /// field's name. Only the UIButtonDelegate on that object is stored.
    /// </summary>
    public UIButtonDelegate BtnKakuseiBackDelegate;
    public UILabel Label_KakuseiTitle;
    public UILabel Label_Collocation;
    public UILabel Label_shuffle;
    /// <summary>
    /// Read from the object Btn_Shuffle (key 105), delegate only. Sprite_Shuffle and
    /// Sprite_ShuffleDia are stored only when the component is a UISprite.
    /// </summary>
    public UIButtonDelegate BtnShuffleDelegate;
    public UISprite Sprite_Shuffle;
    public UISprite Sprite_ShuffleDia;
    public UILabel Label_Reassortment;
    public UISprite Sprite_CostItem;
    public UILabel Label_CostItem;
    /// <summary>
    /// Read from the object Btn_KakuseiOK (key 111), delegate only. The sprite and label for it use
    /// keys 112 and 113 with plain casts.
    /// </summary>
    public UIButtonDelegate BtnKakuseiOkDelegate;
    public UISprite Sprite_K_Ok;
    public UILabel Label_K_Ok;
    /// <summary>
    /// Read from the object Btn_Hp (key 114). The Hp, UD and BD groups follow one layout over keys
    /// 114–121, 122–129 and 130–137. In each group the button keeps only its delegate, the button
    /// sprite keeps only a UISprite, and the remaining six widgets use plain casts.
    /// </summary>
    public UIButtonDelegate BtnHpDelegate;
    public UISprite Sprite_HpBtn;
    public UISprite Sprite_HpBtnIcon;
    public UILabel Label_HpBtnCount;
    public UILabel Label_HpTitle;
    public UILabel Label_HPCount;
    public UILabel Label_HpCollocation;
    public UILabel Label_HpPlus;
    public UIButtonDelegate BtnUDDelegate;
    public UISprite Sprite_UDBtn;
    public UISprite Sprite_UDBtnIcon;
    public UILabel Label_UDBtnCount;
    public UILabel Label_UDTitle;
    public UILabel Label_UDCount;
    public UILabel Label_UDCollocation;
    public UILabel Label_UDPlus;
    public UIButtonDelegate BtnBDDelegate;
    public UISprite Sprite_BDBtn;
    public UISprite Sprite_BDBtnIcon;
    public UILabel Label_BDBtnCount;
    public UILabel Label_BDTitle;
    public UILabel Label_BDCount;
    public UILabel Label_BDCollocation;
    public UILabel Label_BDPlus;
    /// <summary>
    /// The general card sprites and labels map to keys 138 to 147, one object each, with plain
    /// casts.
    /// </summary>
    public UISprite Sprite_GeneralName;
    public UISprite Sprite_GeneralFlower01;
    public UISprite Sprite_GeneralFlower02;
    public UISprite Sprite_GeneralFlower03;
    public UISprite Sprite_GeneralFlower04;
    public UISprite Sprite_GeneralClass;
    public UISprite Sprite_General;
    public UISprite Sprite_General_back;
    public UILabel Label_GeneralName;
    public UILabel Label_GeneralLv;
    /// <summary>
    /// Pnl_General (key 148) keeps only a UIPanel. Its title label is key 149.
    /// </summary>
    public UIPanel Pnl_General;
    public UILabel Label_General_Title;
    /// <summary>
    /// Read from the object Btn_General_Back (key 150), delegate only.
    /// </summary>
    public UIButtonDelegate Btn_General_Back;
    /// <summary>
    /// Each of the four general slots starts with a delegate from Btn_General1 to Btn_General4,
    /// followed by five plain-cast widgets. Slot n therefore starts at key 151 + 6 × (n − 1). For
    /// example, slot 3 starts at 151 + 12 = 163, and its name label is 163 + 3 = 166.
    /// </summary>
    public UIButtonDelegate Btn_General1Delegate;
    public UISprite Sprite_General1;
    public UILabel Label_General1_LV;
    public UILabel Label_General1_Name;
    public UISprite Sprite_General1_Class;
    public UILabel Label_General1_Other;
    public UIButtonDelegate Btn_General2Delegate;
    public UISprite Sprite_General2;
    public UILabel Label_General2_LV;
    public UILabel Label_General2_Name;
    public UISprite Sprite_General2_Class;
    public UILabel Label_General2_Other;
    public UIButtonDelegate Btn_General3Delegate;
    public UISprite Sprite_General3;
    public UILabel Label_General3_LV;
    public UILabel Label_General3_Name;
    public UISprite Sprite_General3_Class;
    public UILabel Label_General3_Other;
    public UIButtonDelegate Btn_General4Delegate;
    public UISprite Sprite_General4;
    public UILabel Label_General4_LV;
    public UILabel Label_General4_Name;
    public UISprite Sprite_General4_Class;
    public UILabel Label_General4_Other;
    /// <summary>
    /// Pnl_GeneralSkill (key 175) keeps only a UIPanel. Its three icon and explanation pairs and
    /// the overall explanation use keys 176 to 182.
    /// </summary>
    public UIPanel Pnl_GeneralSkill;
    public UISprite Sprite_GeneralSkill_General_Icon;
    public UILabel Label_GeneralSkill_General_Explain;
    public UISprite Sprite_GeneralSkill_Unit_Icon;
    public UILabel Label_GeneralSkill_Unit_Explain;
    public UISprite Sprite_GeneralSkill_Troop_Icon;
    public UILabel Label_GeneralSkill_Troop_Explain;
    public UILabel Label_GeneralSkill_Explain;
    /// <summary>
    /// Pnl_Ask (key 183) keeps only a UIPanel. Its title, content and general details follow under
    /// keys 184 to 193.
    /// </summary>
    public UIPanel Pnl_Ask;
    public UILabel Label_AskTitle;
    public UILabel Label_AskContent;
    public UILabel Label_AskGeneralName;
    public UILabel Label_AskGeneralLv;
    public UILabel Label_AskGeneralHp;
    public UILabel Label_AskGeneralUD;
    public UILabel Label_AskGeneralBD;
    public UISprite Sprite_AskGeneralBD2;
    public UISprite Sprite_AskGeneralClass;
    public UISprite Sprite_AskGeneral;
    /// <summary>
    /// Read from the object named Sprite_AskOk (key 194), delegate only.
    /// </summary>
    public UIButtonDelegate BtnAskOkDelegate;
    /// <summary>
    /// Read from the object named Sprite_AskCancel (key 195), delegate only.
    /// </summary>
    public UIButtonDelegate BtnAskCancelDelegate;
    /// <summary>
    /// The gacha general widgets, keys 196 to 205, all test the type before storing, so only a
    /// matching component ever lands in them.
    /// </summary>
    public UISprite Sprite_GachaGeneral;
    public UILabel Label_GachaGeneralName;
    public UILabel Label_GachaGeneralLv;
    public UISprite Sprite_GachaGeneralFlower01;
    public UISprite Sprite_GachaGeneralFlower02;
    public UISprite Sprite_GachaGeneralFlower03;
    public UISprite Sprite_GachaGeneralFlower04;
    public UISprite Sprite_GachaGeneralClass;
    public UISprite Sprite_GachaGeneral_back;
    public UISprite Sprite_GachaGeneralName;
    /// <summary>
    /// Filled from the object named by Name_GachaCoin (key 206), cast to UI_CoinPrefab.
    /// </summary>
    public UI_CoinPrefab CoinScript;
    /// <summary>
    /// Pnl_SkillSetting and its background, title, line and two decoration sprites use keys 207 to
    /// 213.
    /// </summary>
    public UIPanel Pnl_SkillSetting;
    public UISprite Sprite_SkillSetting_BG;
    public UISprite Sprite_SkillSetting_TitleBG;
    public UILabel Label_SkillSetting_Title;
    public UISprite Sprite_SkillSetting_Line;
    public UISprite Sprite_SkillSetting_Flo1;
    public UISprite Sprite_SkillSetting_Flo2;
    /// <summary>
    /// The three skill setting slots take four objects each: the delegate, a background sprite, an
    /// icon sprite and a level label. Slot n starts at key 214 + 4 × (n − 1), so slot 2 starts at
    /// 218. These delegate cases cast without a type test.
    /// </summary>
    public UIButtonDelegate Btn_SkillSetting1_Delegate;
    public UISprite Sprite_SkillSetting1_BG;
    public UISprite Sprite_SkillSetting1;
    public UILabel Label_SkillSetting1_Lv;
    public UIButtonDelegate Btn_SkillSetting2_Delegate;
    public UISprite Sprite_SkillSetting2_BG;
    public UISprite Sprite_SkillSetting2;
    public UILabel Label_SkillSetting2_Lv;
    public UIButtonDelegate Btn_SkillSetting3_Delegate;
    public UISprite Sprite_SkillSetting3_BG;
    public UISprite Sprite_SkillSetting3;
    public UILabel Label_SkillSetting3_Lv;
    /// <summary>
    /// Btn_SkillSetting_Back (key 226) gets the five button parts. Its sprite is keyed as
    /// Sprite_Btn_Back_SSprite_BG (key 227).
    /// </summary>
    public UIButton Btn_SkillSetting_Back;
    public UIButtonScale Btn_SkillSetting_Back_Scale;
    public UIButtonOffset Btn_SkillSetting_Back_Offset;
    public UIButtonSound Btn_SkillSetting_Back_Sound;
    public UIButtonDelegate Btn_SkillSetting_Back_Delegate;
    public UISprite Sprite_Btn_Back_SSprite_BG;
    /// <summary>
    /// The object Pnl_ChooseSkill (key 228) supplies both this panel and
    /// UnitListPanel_DraggablePanel.
    /// </summary>
    public UIPanel Pnl_ChooseSkill;
    /// <summary>
    /// Comes from the object named Pnl_ChooseSkill, not from an object with this field's name. Only
    /// a UIDraggablePanel on that object is stored here.
    /// </summary>
    public UIDraggablePanel UnitListPanel_DraggablePanel;
    public UIGrid Grid_ChooseSkill;
    /// <summary>
    /// Read from the object named by Name_UnitCell_Root (key 230) and cast to UIDragPanelContents.
    /// </summary>
    public UIDragPanelContents UnitCellOrigin;
    /// <summary>
    /// Keyed by the object name Btn_ChooseSkillOringin_Delegate (key 231). The object name here
    /// carries the _Delegate suffix, unlike most button objects in the table.
    /// </summary>
    public UIButtonDelegate Btn_ChooseSkillOringin_Delegate;
    public UISprite Sprite_ChooseSkill_IconBG;
    public UISprite Sprite_ChooseSkill_Icon;
    public UISprite Sprite_ChooseSkill_BG;
    /// <summary>
    /// Shares the object Sprite_ChooseSkill_BG (key 234) with the sprite above. The
    /// UIButtonDelegate on it comes here.
    /// </summary>
    public UIButtonDelegate ChooseSkill_BG_Delegate;
    public UILabel Label_ChooseSkill_Name;
    public UILabel Label_ChooseSkill_artical;
    public UISprite Sprite_ChooseSkill_Check;
    public UISprite Sprite_ChooseSkill_BG2;
    public UISprite Sprite_ChooseSkill_Choose;

    // Names of the reward slot parts, looked up again in each copied slot.
    private const string Name_Lbl_Treasure = "Lbl_Treasure";
    /// <summary>
    /// Each of these constants is also a key in componentNameCache, so one string names both a slot
    /// part and an object in this hierarchy. Changing the string changes which object fills the
    /// matching field.
    /// </summary>
    private const string Name_Sprite_Treasure = "Sprite_Treasure";
    private const string Name_Sprite_EQBG = "Sprite_EQBG";
    private const string Name_Sprite_EQBG2 = "Sprite_EQBG2";
    private const string Name_Sprite_EQBG3 = "Sprite_EQBG3";
    private const string Name_Sprite_Star1 = "Sprite_Star1";
    private const string Name_Sprite_Star2 = "Sprite_Star2";
    private const string Name_Sprite_Star3 = "Sprite_Star3";
    private const string Name_Sprite_Army1 = "Sprite_Army1";
    private const string Name_Sprite_Army2 = "Sprite_Army2";
    /// <summary>
    /// Key 206 in the name table, filling CoinScript.
    /// </summary>
    private const string Name_GachaCoin = "GachaCoin";
    /// <summary>
    /// Key 230 in the name table, filling UnitCellOrigin.
    /// </summary>
    private const string Name_UnitCell_Root = "UnitCell";

    /// <summary>
    /// Static, so it is built once and then shared by every UI_MessageBox instance. Each value is a
    /// case number in StartComponentLinks' switch. A name added here without a matching case, or a
    /// case whose number no key carries, never fills anything.
    /// </summary>
    private static Dictionary<string, int> componentNameCache;

    /// <summary>
    /// Fills the public fields in one pass over the components under this object. It returns
    /// nothing and reports no missing parts. It only assigns and never clears, so a second call
    /// refreshes the fields whose objects are found and leaves the others as they were. Code
    /// reading these fields depends on this having run first.
    /// </summary>
    private void StartComponentLinks()
    {
        // The true argument includes components on inactive objects, so hidden panels are bound as
        // well. When two objects in the hierarchy share a name, the component later in this array
        // overwrites the field set by the earlier one.
        MonoBehaviour[] listObjs = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < listObjs.Length; ++i)
        {
            // Matching is by the GameObject's name, not by the component's type. The type tests
            // inside each case only choose among components on an object that has already matched.
            string name = listObjs[i].gameObject.name;
            // Dictionary.TryGetValue throws ArgumentNullException on a null key, so a null name is
            // skipped before the lookup.
            if (name != null)
            {
                // Checked inside the loop, so the table is made when the first named component is
                // reached. After that the static field is non-null, and this branch is skipped for
                // the rest of the pass and on later calls.
                if (componentNameCache == null)
                {
                    // The capacity of 240 matches the 240 entries, keys 0 to 239, so the table
                    // does not grow while filling. A collection initializer calls Add, so a name
                    // listed twice throws ArgumentException here on the first call, before any
                    // field is bound.
                    componentNameCache = new Dictionary<string, int>(240)
                    {
                        {"Pnl_MB", 0},
                        {"Pnl_MB2", 1},
                        {"Pnl_Chest", 2},
                        {"Pnl_Valkyria", 3},
                        {"Pnl_CommonBuy", 4},
                        {"Lbl_Title", 5},
                        {"Lbl_Title2", 6},
                        {"Lbl_Buy_Title", 7},
                        {"Lbl_Message", 8},
                        {"Btn_OK", 9},
                        {"Btn_OK_SSprite_BG", 10},
                        {"Btn_OK_Lbl", 11},
                        {"Btn_OK2", 12},
                        {"Btn_OK_SSprite_BG2", 13},
                        {"Btn_OK_Lbl2", 14},
                        {"Btn_Cancel", 15},
                        {"Btn_Cancel_SSprite_BG", 16},
                        {"Btn_Cancel_Lbl", 17},
                        {"Btn_Cancel2", 18},
                        {"Btn_Cancel_SSprite_BG2", 19},
                        {"Btn_Cancel_Lbl2", 20},
                        {"Btn_Ruby", 21},
                        {"Btn_Ruby_SSprite_BG", 22},
                        {"Btn_Boost", 23},
                        {"Btn_Boost_SSprite_BG", 24},
                        {"Btn_Boost_Lbl", 25},
                        {"Btn_Boost_Num", 26},
                        {"Btn_Back", 27},
                        {"Btn_Back_SSprite_BG", 28},
                        {"Btn_Buy_Back", 29},
                        {"Btn_But_Back_SSprite_BG", 30},
                        {"Mail_SSprite_rubyIcon", 31},
                        {"Mail_Lbl_rubyNum", 32},
                        {"SSprite_Base", 33},
                        {"SSprite_WirteBG", 34},
                        {"SSprite_BG", 35},
                        {"TScale_Treasure", 36},
                        {"TScale_TreasureObj", 37},
                        {Name_Lbl_Treasure, 38},
                        {Name_Sprite_Treasure, 39},
                        {"Btn_TweenControl", 40},
                        {"Valkyria_Label_Congratulations", 41},
                        {"Btn_Buy", 42},
                        {"Btn_Buy_SSprite_BG", 43},
                        {"Btn_Buy_Lbl", 44},
                        {"Pnl_UpBuildS", 45},
                        {"Lbl_UpBuildS", 46},
                        {"Lbl_Money", 47},
                        {"Pnl_TrainSlot", 48},
                        {"Sprite_Slot", 49},
                        {"SSprite_BuyStoneIcon", 50},
                        {"Lbl_BuyStone_Num", 51},
                        {"SSprite_BuyFoodIcon", 52},
                        {"Lbl_BuyFood_Num", 53},
                        {"Lbl_SellGeneral_Num", 54},
                        {"Sprite_SellGeneralIcon", 55},
                        {"Lbl_SellGeneral_Lest", 56},
                        {"Valkyria_Sprite", 57},
                        {Name_Sprite_EQBG, 58},
                        {Name_Sprite_EQBG2, 59},
                        {Name_Sprite_EQBG3, 60},
                        {Name_Sprite_Star1, 61},
                        {Name_Sprite_Star2, 62},
                        {Name_Sprite_Star3, 63},
                        {Name_Sprite_Army1, 64},
                        {Name_Sprite_Army2, 65},
                        {"Pnl_ToolTipS", 66},
                        {"Sprite_T_Bg", 67},
                        {"Lbl_TipS", 68},
                        {"Obj_TipS", 69},
                        {"Valkyria_message", 70},
                        {"Valkyria_BG1", 71},
                        {"Pnl_MB3", 72},
                        {"Btn_OK3", 73},
                        {"Btn_OK_Lbl3", 74},
                        {"Btn_Cancel3", 75},
                        {"Btn_Cancel_Lbl3", 76},
                        {"Lbl_Title3", 77},
                        {"Lbl_Message3", 78},
                        {"SSprite_Upgrade_Target3", 79},
                        {"Btn_GeneralSell", 80},
                        {"Lbl_GeneralSell", 81},
                        {"Btn_GeneralMixture", 82},
                        {"Lbl_GeneralMixture", 83},
                        {"Btn_ExpandG_Bag", 84},
                        {"Sprite_ExpandG_Bag", 85},
                        {"Lbl_ExpandG_Bag", 86},
                        {"Pnl_GuildSKill", 87},
                        {"Label_GuildSkill_title", 88},
                        {"Label_GuildSkill_LV", 89},
                        {"Label_GuildSKill_Infotitle", 90},
                        {"Label_GuildSkill_Info", 91},
                        {"Label_GuildSkill_General", 92},
                        {"Sprite_GuildSKill_BG", 93},
                        {"Sprite_GuildSkill_flowerL", 94},
                        {"Sprite_GuildSkill_flowerR", 95},
                        {"Sprite_GuildSkill_line01", 96},
                        {"Sprite_GuildSkill_line02", 97},
                        {"Sprite_GuildSkill_LVstar", 98},
                        {"Sprite_GuildSkill_Infostar", 99},
                        {"Pnl_Kakusei", 100},
                        {"Sprite_KakuseiBack", 101},
                        {"Label_KakuseiTitle", 102},
                        {"Label_Collocation", 103},
                        {"Label_shuffle", 104},
                        {"Btn_Shuffle", 105},
                        {"Sprite_Shuffle", 106},
                        {"Sprite_ShuffleDia", 107},
                        {"Label_Reassortment", 108},
                        {"Sprite_CostItem", 109},
                        {"Label_CostItem", 110},
                        {"Btn_KakuseiOK", 111},
                        {"Sprite_K_Ok", 112},
                        {"Label_K_Ok", 113},
                        {"Btn_Hp", 114},
                        {"Sprite_HpBtn", 115},
                        {"Sprite_HpBtnIcon", 116},
                        {"Label_HpBtnCount", 117},
                        {"Label_HpTitle", 118},
                        {"Label_HPCount", 119},
                        {"Label_HpCollocation", 120},
                        {"Label_HpPlus", 121},
                        {"Btn_UD", 122},
                        {"Sprite_UDBtn", 123},
                        {"Sprite_UDBtnIcon", 124},
                        {"Label_UDBtnCount", 125},
                        {"Label_UDTitle", 126},
                        {"Label_UDCount", 127},
                        {"Label_UDCollocation", 128},
                        {"Label_UDPlus", 129},
                        {"Btn_BD", 130},
                        {"Sprite_BDBtn", 131},
                        {"Sprite_BDBtnIcon", 132},
                        {"Label_BDBtnCount", 133},
                        {"Label_BDTitle", 134},
                        {"Label_BDCount", 135},
                        {"Label_BDCollocation", 136},
                        {"Label_BDPlus", 137},
                        {"Sprite_GeneralName", 138},
                        {"Sprite_GeneralFlower01", 139},
                        {"Sprite_GeneralFlower02", 140},
                        {"Sprite_GeneralFlower03", 141},
                        {"Sprite_GeneralFlower04", 142},
                        {"Sprite_GeneralClass", 143},
                        {"Sprite_General", 144},
                        {"Sprite_General_back", 145},
                        {"Label_GeneralName", 146},
                        {"Label_GeneralLv", 147},
                        {"Pnl_General", 148},
                        {"Label_General_Title", 149},
                        {"Btn_General_Back", 150},
                        {"Btn_General1", 151},
                        {"Sprite_General1", 152},
                        {"Label_General1_LV", 153},
                        {"Label_General1_Name", 154},
                        {"Sprite_General1_Class", 155},
                        {"Label_General1_Other", 156},
                        {"Btn_General2", 157},
                        {"Sprite_General2", 158},
                        {"Label_General2_LV", 159},
                        {"Label_General2_Name", 160},
                        {"Sprite_General2_Class", 161},
                        {"Label_General2_Other", 162},
                        {"Btn_General3", 163},
                        {"Sprite_General3", 164},
                        {"Label_General3_LV", 165},
                        {"Label_General3_Name", 166},
                        {"Sprite_General3_Class", 167},
                        {"Label_General3_Other", 168},
                        {"Btn_General4", 169},
                        {"Sprite_General4", 170},
                        {"Label_General4_LV", 171},
                        {"Label_General4_Name", 172},
                        {"Sprite_General4_Class", 173},
                        {"Label_General4_Other", 174},
                        {"Pnl_GeneralSkill", 175},
                        {"Sprite_GeneralSkill_General_Icon", 176},
                        {"Label_GeneralSkill_General_Explain", 177},
                        {"Sprite_GeneralSkill_Unit_Icon", 178},
                        {"Label_GeneralSkill_Unit_Explain", 179},
                        {"Sprite_GeneralSkill_Troop_Icon", 180},
                        {"Label_GeneralSkill_Troop_Explain", 181},
                        {"Label_GeneralSkill_Explain", 182},
                        {"Pnl_Ask", 183},
                        {"Label_AskTitle", 184},
                        {"Label_AskContent", 185},
                        {"Label_AskGeneralName", 186},
                        {"Label_AskGeneralLv", 187},
                        {"Label_AskGeneralHp", 188},
                        {"Label_AskGeneralUD", 189},
                        {"Label_AskGeneralBD", 190},
                        {"Sprite_AskGeneralBD2", 191},
                        {"Sprite_AskGeneralClass", 192},
                        {"Sprite_AskGeneral", 193},
                        {"Sprite_AskOk", 194},
                        {"Sprite_AskCancel", 195},
                        {"Sprite_GachaGeneral", 196},
                        {"Label_GachaGeneralName", 197},
                        {"Label_GachaGeneralLv", 198},
                        {"Sprite_GachaGeneralFlower01", 199},
                        {"Sprite_GachaGeneralFlower02", 200},
                        {"Sprite_GachaGeneralFlower03", 201},
                        {"Sprite_GachaGeneralFlower04", 202},
                        {"Sprite_GachaGeneralClass", 203},
                        {"Sprite_GachaGeneral_back", 204},
                        {"Sprite_GachaGeneralName", 205},
                        {Name_GachaCoin, 206},
                        {"Pnl_SkillSetting", 207},
                        {"Sprite_SkillSetting_BG", 208},
                        {"Sprite_SkillSetting_TitleBG", 209},
                        {"Label_SkillSetting_Title", 210},
                        {"Sprite_SkillSetting_Line", 211},
                        {"Sprite_SkillSetting_Flo1", 212},
                        {"Sprite_SkillSetting_Flo2", 213},
                        {"Btn_SkillSetting1", 214},
                        {"Sprite_SkillSetting1_BG", 215},
                        {"Sprite_SkillSetting1", 216},
                        {"Label_SkillSetting1_Lv", 217},
                        {"Btn_SkillSetting2", 218},
                        {"Sprite_SkillSetting2_BG", 219},
                        {"Sprite_SkillSetting2", 220},
                        {"Label_SkillSetting2_Lv", 221},
                        {"Btn_SkillSetting3", 222},
                        {"Sprite_SkillSetting3_BG", 223},
                        {"Sprite_SkillSetting3", 224},
                        {"Label_SkillSetting3_Lv", 225},
                        {"Btn_SkillSetting_Back", 226},
                        {"Sprite_Btn_Back_SSprite_BG", 227},
                        {"Pnl_ChooseSkill", 228},
                        {"Grid_ChooseSkill", 229},
                        {Name_UnitCell_Root, 230},
                        {"Btn_ChooseSkillOringin_Delegate", 231},
                        {"Sprite_ChooseSkill_IconBG", 232},
                        {"Sprite_ChooseSkill_Icon", 233},
                        {"Sprite_ChooseSkill_BG", 234},
                        {"Label_ChooseSkill_Name", 235},
                        {"Label_ChooseSkill_artical", 236},
                        {"Sprite_ChooseSkill_Check", 237},
                        {"Sprite_ChooseSkill_BG2", 238},
                        {"Sprite_ChooseSkill_Choose", 239},

                    };
                }
                // Holds the case number of the matched name. Objects whose names have no entry,
                // such as layout nodes with no field, fail the lookup and are skipped.
                int componentIndex;
                if (componentNameCache.TryGetValue(name, out componentIndex))
                {
                    // Each case reads the component as listObjs[i]. Every component on one object
                    // reaches the same case, one per pass of the loop, in array order.
                    switch (componentIndex)
                    {
                        // Plain cast with no type test, so this object should carry no other
                        // MonoBehaviour. Each component on it is visited, and a non-UIPanel seen
                        // after the panel sets Pnl_MB back to null. Every case below written as a
                        // bare cast keeps this same rule.
                        case 0://Pnl_MB
                            Pnl_MB = listObjs[i] as UIPanel;
                            break;
                        case 1://Pnl_MB2
                            Pnl_MB2 = listObjs[i] as UIPanel;
                            break;
                        case 2://Pnl_Chest
                            Pnl_Chest = listObjs[i] as UIPanel;
                            break;
                        case 3://Pnl_Valkyria
                            // Two fields come from one object. The UIPanel goes to Pnl_Valkyria
                            // and a TweenPosition goes to Tween_Pos_Valkyria; any other component
                            // skips both branches.
                            if (listObjs[i] is UIPanel) { Pnl_Valkyria = listObjs[i] as UIPanel; }
                            // Tween
                            else if (listObjs[i] is TweenPosition) { Tween_Pos_Valkyria = listObjs[i] as TweenPosition; }
                            break;
                        case 4://Pnl_CommonBuy
                            Pnl_CommonBuy = listObjs[i] as UIPanel;
                            break;
                        case 5://Lbl_Title
                            Lbl_Title = listObjs[i] as UILabel;
                            break;
                        case 6://Lbl_Title2
                            Lbl_Title2 = listObjs[i] as UILabel;
                            break;
                        case 7://Lbl_Buy_Title
                            Lbl_Buy_Title = listObjs[i] as UILabel;
                            break;
                        case 8://Lbl_Message
                            Lbl_Message = listObjs[i] as UILabel;
                            break;
                        case 9://Btn_OK
                            // Each component on Btn_OK takes the first branch whose type test it
                            // passes. For example, an object holding a UIButton, a UIButtonSound
                            // and a UIButtonDelegate maps to 9 three times and sets Btn_OK,
                            // Btn_OK_Sound and Btn_OK_Delegate. A component of another type falls
                            // through all five tests and changes nothing.
                            if (listObjs[i] is UIButton) { Btn_OK = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_OK_Scale = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_OK_Offset = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_OK_Sound = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_OK_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 10://Btn_OK_SSprite_BG
                            // Plain cast, so the sprite object should hold only its UISprite for
                            // this field to stay set.
                            Btn_OK_SSprite_BG = listObjs[i] as UISprite;
                            break;
                        case 11://Btn_OK_Lbl
                            Btn_OK_Lbl = listObjs[i] as UILabel;
                            break;
                        case 12://Btn_OK2
                            // Same five-way routing as key 9, writing the fields that end in 2.
                            if (listObjs[i] is UIButton) { Btn_OK2 = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_OK_Scale2 = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_OK_Offset2 = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_OK_Sound2 = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_OK_Delegate2 = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 13://Btn_OK_SSprite_BG2
                            Btn_OK_SSprite_BG2 = listObjs[i] as UISprite;
                            break;
                        case 14://Btn_OK_Lbl2
                            Btn_OK_Lbl2 = listObjs[i] as UILabel;
                            break;
                        case 15://Btn_Cancel
                            // Same five-way routing for the first Cancel button.
                            if (listObjs[i] is UIButton) { Btn_Cancel = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_Cancel_Scale = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_Cancel_Offset = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_Cancel_Sound = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_Cancel_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 16://Btn_Cancel_SSprite_BG
                            Btn_Cancel_SSprite_BG = listObjs[i] as UISprite;
                            break;
                        case 17://Btn_Cancel_Lbl
                            Btn_Cancel_Lbl = listObjs[i] as UILabel;
                            break;
                        case 18://Btn_Cancel2
                            // Same routing for the second Cancel button, writing the fields that
                            // end in 2.
                            if (listObjs[i] is UIButton) { Btn_Cancel2 = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_Cancel_Scale2 = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_Cancel_Offset2 = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_Cancel_Sound2 = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_Cancel_Delegate2 = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 19://Btn_Cancel_SSprite_BG2
                            Btn_Cancel_SSprite_BG2 = listObjs[i] as UISprite;
                            break;
                        case 20://Btn_Cancel_Lbl2
                            Btn_Cancel_Lbl2 = listObjs[i] as UILabel;
                            break;
                        case 21://Btn_Ruby
                            // Same routing for Btn_Ruby. It is followed by only one extra object,
                            // its sprite.
                            if (listObjs[i] is UIButton) { Btn_Ruby = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_Ruby_Scale = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_Ruby_Offset = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_Ruby_Sound = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_Ruby_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 22://Btn_Ruby_SSprite_BG
                            Btn_Ruby_SSprite_BG = listObjs[i] as UISprite;
                            break;
                        case 23://Btn_Boost
                            // Same routing for Btn_Boost. Its sprite and two labels follow as
                            // separate objects.
                            if (listObjs[i] is UIButton) { Btn_Boost = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_Boost_Scale = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_Boost_Offset = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_Boost_Sound = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_Boost_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 24://Btn_Boost_SSprite_BG
                            Btn_Boost_SSprite_BG = listObjs[i] as UISprite;
                            break;
                        case 25://Btn_Boost_Lbl
                            Btn_Boost_Lbl = listObjs[i] as UILabel;
                            break;
                        case 26://Btn_Boost_Num
                            Btn_Boost_Num = listObjs[i] as UILabel;
                            break;
                        case 27://Btn_Back
                            // Same routing for Btn_Back.
                            if (listObjs[i] is UIButton) { Btn_Back = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_Back_Scale = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_Back_Offset = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_Back_Sound = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_Back_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 28://Btn_Back_SSprite_BG
                            Btn_Back_SSprite_BG = listObjs[i] as UISprite;
                            break;
                        case 29://Btn_Buy_Back
                            // Same routing for Btn_Buy_Back.
                            if (listObjs[i] is UIButton) { Btn_Buy_Back = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_Buy_Back_Scale = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_Buy_Back_Offset = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_Buy_Back_Sound = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_Buy_Back_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 30:
                            // Key 30 belongs to the table entry Btn_But_Back_SSprite_BG. The child
                            // object must carry that exact spelling to reach this field.
                            Btn_Buy_Back_SSprite_BG = listObjs[i] as UISprite;
                            break;
                        case 31://Mail_SSprite_rubyIcon
                            Mail_SSprite_rubyIcon = listObjs[i] as UISprite;
                            break;
                        case 32://Mail_Lbl_rubyNum
                            Mail_Lbl_rubyNum = listObjs[i] as UILabel;
                            break;
                        case 33:
                            // The test accepts any UISprite, but the cast asks for UISlicedSprite,
                            // so the object must carry a UISlicedSprite for SSprite_Base to be
                            // non-null. The UIButtonDelegate on the same object goes to
                            // SSprite_Base_Delegate.
                            if (listObjs[i] is UISprite)
                            {
                                SSprite_Base = listObjs[i] as UISlicedSprite;
                            }
                            else if (listObjs[i] is UIButtonDelegate)
                            {
                                SSprite_Base_Delegate = listObjs[i] as UIButtonDelegate;
                            }
                            break;
                        case 34:
                            if (listObjs[i] is UISprite)
                            {
                                // Same split as key 33, with the sliced-sprite requirement, for
                                // SSprite_WirteBG and its delegate.
                                SSprite_WirteBG = listObjs[i] as UISlicedSprite;
                            }
                            else if (listObjs[i] is UIButtonDelegate)
                            {
                                SSprite_WirteBG_Delegate = listObjs[i] as UIButtonDelegate;
                            }
                            break;
                        case 35:
                            if (listObjs[i] is UISprite)
                            {
                                // Here the field type is UISprite itself, so any UISprite that
                                // passes the test is stored.
                                SSprite_BG = listObjs[i] as UISprite;
                            }
                            else if (listObjs[i] is UIButtonDelegate)
                            {
                                SSprite_BG_Delegate = listObjs[i] as UIButtonDelegate;
                            }
                            break;
                        case 36:
                            // Key 36 is cast to TweenScale. The object should hold only that
                            // tween.
                            TScale_Treasure = listObjs[i] as TweenScale;
                            break;
                        case 37:
                            TScale_TreasureObj = listObjs[i] as TweenScale;
                            break;
                        case 38://Lbl_Treasure
                            Lbl_Treasure = listObjs[i] as UILabel;
                            break;
                        case 39://Sprite_Treasure
                            Sprite_Treasure = listObjs[i] as UISprite;
                            break;
                        case 40://Btn_TweenControl
                            // Cast to UIButtonTween.
                            Btn_TweenControl = listObjs[i] as UIButtonTween;
                            break;
                        case 41://Valkyria_Label_Congratulations
                            Valkyria_Label_Congratulations = listObjs[i] as UILabel;
                            break;
                        case 42://Btn_Buy
                            // Same five-way routing for Btn_Buy.
                            if (listObjs[i] is UIButton) { Btn_Buy = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_Buy_Scale = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_Buy_Offset = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_Buy_Sound = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_Buy_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 43://Btn_Buy_SSprite_BG
                            Btn_Buy_SSprite_BG = listObjs[i] as UISprite;
                            break;
                        case 44://Btn_Buy_Lbl
                            Btn_Buy_Lbl = listObjs[i] as UILabel;
                            break;
                        case 45: // Pnl_UpBuildS
                            // Keys 45 to 57 each take one plain-cast widget from the object of the
                            // same name.
                            Pnl_UpBuildS = listObjs[i] as UIPanel;
                            break;
                        case 46: // Lbl_UpBuildS
                            Lbl_UpBuildS = listObjs[i] as UILabel;
                            break;
                        case 47: // Lbl_Money
                            Lbl_Money = listObjs[i] as UILabel;
                            break;
                        case 48: // Pnl_TrainSlot
                            Pnl_TrainSlot = listObjs[i] as UIPanel;
                            break;
                        case 49: // Sprite_Slot
                            Sprite_Slot = listObjs[i] as UISprite;
                            break;
                        case 50: // SSprite_BuyStoneIcon
                            SSprite_BuyStoneIcon = listObjs[i] as UISprite;
                            break;
                        case 51: // Lbl_BuyStone_Num
                            Lbl_BuyStone_Num = listObjs[i] as UILabel;
                            break;
                        case 52: // SSprite_BuyFoodIcon
                            SSprite_BuyFoodIcon = listObjs[i] as UISprite;
                            break;
                        case 53: // Lbl_BuyFood_Num
                            Lbl_BuyFood_Num = listObjs[i] as UILabel;
                            break;
                        case 54: // Lbl_SellGeneral_Num
                            Lbl_SellGeneral_Num = listObjs[i] as UILabel;
                            break;
                        case 55: // Sprite_SellGeneralIcon
                            Sprite_SellGeneralIcon = listObjs[i] as UISprite;
                            break;
                        case 56: // Lbl_SellGeneral_Lest
                            Lbl_SellGeneral_Lest = listObjs[i] as UILabel;
                            break;
                        case 57: // Valkyria_Sprite
                            Valkyria_Sprite = listObjs[i] as UISprite;
                            break;
                        case 58:
                            // Keys 58 to 65 come from objects named by the Name_ constants, with
                            // plain casts.
                            Sprite_EQBG = listObjs[i] as UISprite;
                            break;
                        case 59:
                            Sprite_EQBG2 = listObjs[i] as UISprite;
                            break;
                        case 60:
                            Sprite_EQBG3 = listObjs[i] as UISprite;
                            break;
                        case 61:
                            Sprite_Star1 = listObjs[i] as UISprite;
                            break;
                        case 62:
                            Sprite_Star2 = listObjs[i] as UISprite;
                            break;
                        case 63:
                            Sprite_Star3 = listObjs[i] as UISprite;
                            break;
                        case 64:
                            Sprite_Army1 = listObjs[i] as UISprite;
                            break;
                        case 65:
                            Sprite_Army2 = listObjs[i] as UISprite;
                            break;
                        case 66:
                            // Only a UIPanel is stored. Other components on the tooltip panel
                            // object pass through without touching the field.
                            if (listObjs[i] is UIPanel) { Pnl_ToolTipS = listObjs[i] as UIPanel; }
                            break;
                        case 67:
                            Sprite_T_Bg = listObjs[i] as UISprite;
                            break;
                        case 68:
                            Lbl_TipS = listObjs[i] as UILabel;
                            break;
                        case 69:
                            // The object Obj_TipS is read for its TweenScale.
                            Obj_TipS = listObjs[i] as TweenScale;
                            break;
                        case 70:
                            Valkyria_message = listObjs[i] as UILabel;
                            break;
                        case 71:
                            Valkyria_BG1 = listObjs[i] as UISprite;
                            break;
                        case 72: // Pnl_MB3
                            Pnl_MB3 = listObjs[i] as UIPanel;
                            break;
                        case 73: // Btn_OK3
                            // Guarded, so only the UIButtonDelegate is stored even if the object
                            // also carries button, scale or sound parts.
                            if (listObjs[i] is UIButtonDelegate) { Btn_OK3_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 74: // Btn_OK_Lbl3
                            if (listObjs[i] is UILabel) { Btn_OK_Lbl3 = listObjs[i] as UILabel; }
                            break;
                        case 75: // Btn_Cancel3
                            if (listObjs[i] is UIButtonDelegate) { Btn_Cancel3_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 76: // Btn_Cancel_Lbl3
                            if (listObjs[i] is UILabel) { Btn_Cancel_Lbl3 = listObjs[i] as UILabel; }
                            break;
                        case 77: // Lbl_Title3
                            // The Pnl_MB3 labels and sprite store only components of the tested
                            // type.
                            if (listObjs[i] is UILabel) { Lbl_Title3 = listObjs[i] as UILabel; }
                            break;
                        case 78: // Lbl_Message3
                            if (listObjs[i] is UILabel) { Lbl_Message3 = listObjs[i] as UILabel; }
                            break;
                        case 79: // SSprite_Upgrade_Target3
                            if (listObjs[i] is UISprite) { SSprite_Upgrade_Target3 = listObjs[i] as UISprite; }
                            break;
                        case 80: // Btn_GeneralSell
                            // The delegate alone is kept from Btn_GeneralSell. The matching label
                            // under key 81 is a plain cast.
                            if (listObjs[i] is UIButtonDelegate) { Btn_GeneralSellDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 81: // Lbl_GeneralSell
                            Lbl_GeneralSell = listObjs[i] as UILabel;
                            break;
                        case 82: // Btn_GeneralMixture
                            if (listObjs[i] is UIButtonDelegate) { Btn_GeneralMixtureDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 83: // Lbl_GeneralMixture
                            Lbl_GeneralMixture = listObjs[i] as UILabel;
                            break;
                        case 84: // Btn_ExpandG_Bag
                            if (listObjs[i] is UIButtonDelegate) { Btn_ExpandG_BagDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 85: // Sprite_ExpandG_Bag
                            Sprite_ExpandG_Bag = listObjs[i] as UISprite;
                            break;
                        case 86: // Lbl_ExpandG_Bag
                            Lbl_ExpandG_Bag = listObjs[i] as UILabel;
                            break;
                        case 87: // Pnl_GuildSKill
                            Pnl_GuildSKill = listObjs[i] as UIPanel;
                            break;
                        case 88: // Label_GuildSkill_title
                            Label_GuildSkill_title = listObjs[i] as UILabel;
                            break;
                        case 89: // Label_GuildSkill_LV
                            Label_GuildSkill_LV = listObjs[i] as UILabel;
                            break;
                        case 90: // Label_GuildSKill_Infotitle
                            Label_GuildSKill_Infotitle = listObjs[i] as UILabel;
                            break;
                        case 91: // Label_GuildSkill_Info
                            Label_GuildSkill_Info = listObjs[i] as UILabel;
                            break;
                        case 92: // Label_GuildSkill_General
                            Label_GuildSkill_General = listObjs[i] as UILabel;
                            break;
                        case 93: // Sprite_GuildSKill_BG
                            // A sprite and a delegate are split from one object, as in keys 33 to
                            // 35, here into a UISprite field.
                            if (listObjs[i] is UISprite) { Sprite_GuildSKill_BG = listObjs[i] as UISprite; }
                            else if (listObjs[i] is UIButtonDelegate) { Sprite_GuildSKill_BG_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 94: // Sprite_GuildSkill_flowerL
                            Sprite_GuildSkill_flowerL = listObjs[i] as UISprite;
                            break;
                        case 95: // Sprite_GuildSkill_flowerR
                            Sprite_GuildSkill_flowerR = listObjs[i] as UISprite;
                            break;
                        case 96: // Sprite_GuildSkill_line01
                            Sprite_GuildSkill_line01 = listObjs[i] as UISprite;
                            break;
                        case 97: // Sprite_GuildSkill_line02
                            Sprite_GuildSkill_line02 = listObjs[i] as UISprite;
                            break;
                        case 98: // Sprite_GuildSkill_LVstar
                            Sprite_GuildSkill_LVstar = listObjs[i] as UISprite;
                            break;
                        case 99: // Sprite_GuildSkill_Infostar
                            Sprite_GuildSkill_Infostar = listObjs[i] as UISprite;
                            break;
                        case 100: // Pnl_Kakusei
                            // Only a UIPanel is stored, so other components on Pnl_Kakusei leave
                            // it set.
                            if (listObjs[i] is UIPanel)
                            {
                                Pnl_Kakusei = listObjs[i] as UIPanel;
                            }
                            break;
                        case 101: // Sprite_KakuseiBack
                            // The back delegate is read from the object named Sprite_KakuseiBack.
                            if (listObjs[i] is UIButtonDelegate) { BtnKakuseiBackDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 102: // Label_KakuseiTitle
                            Label_KakuseiTitle = listObjs[i] as UILabel;
                            break;
                        case 103: // Label_Collocation
                            Label_Collocation = listObjs[i] as UILabel;
                            break;
                        case 104: // Label_shuffle
                            Label_shuffle = listObjs[i] as UILabel;
                            break;
                        case 105: // Btn_Shuffle
                            if (listObjs[i] is UIButtonDelegate) { BtnShuffleDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 106: // Sprite_Shuffle
                            if (listObjs[i] is UISprite) { Sprite_Shuffle = listObjs[i] as UISprite; }
                            break;
                        case 107: // Sprite_ShuffleDia
                            if (listObjs[i] is UISprite) { Sprite_ShuffleDia = listObjs[i] as UISprite; }
                            break;
                        case 108: // Label_Reassortment
                            Label_Reassortment = listObjs[i] as UILabel;
                            break;
                        case 109: // Sprite_CostItem
                            Sprite_CostItem = listObjs[i] as UISprite;
                            break;
                        case 110: // Label_CostItem
                            Label_CostItem = listObjs[i] as UILabel;
                            break;
                        case 111: // Btn_KakuseiOK
                            if (listObjs[i] is UIButtonDelegate) { BtnKakuseiOkDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 112: // Sprite_K_Ok
                            Sprite_K_Ok = listObjs[i] as UISprite;
                            break;
                        case 113: // Label_K_Ok
                            Label_K_Ok = listObjs[i] as UILabel;
                            break;
                        case 114: // Btn_Hp
                            // Start of the Hp group. The button object gives only its delegate,
                            // and the sprite under key 115 is guarded as well.
                            if (listObjs[i] is UIButtonDelegate) { BtnHpDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 115: // Sprite_HpBtn
                            if (listObjs[i] is UISprite) { Sprite_HpBtn = listObjs[i] as UISprite; }
                            break;
                        case 116: // Sprite_HpBtnIcon
                            Sprite_HpBtnIcon = listObjs[i] as UISprite;
                            break;
                        case 117: // Label_HpBtnCount
                            Label_HpBtnCount = listObjs[i] as UILabel;
                            break;
                        case 118: // Label_HpTitle
                            Label_HpTitle = listObjs[i] as UILabel;
                            break;
                        case 119: // Label_HPCount
                            Label_HPCount = listObjs[i] as UILabel;
                            break;
                        case 120: // Label_HpCollocation
                            Label_HpCollocation = listObjs[i] as UILabel;
                            break;
                        case 121: // Label_HpPlus
                            Label_HpPlus = listObjs[i] as UILabel;
                            break;
                        case 122: // Btn_UD
                            // Start of the UD group, the same layout as Hp shifted by 8 keys: 114
                            // + 8 = 122.
                            if (listObjs[i] is UIButtonDelegate) { BtnUDDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 123: // Sprite_UDBtn
                            if (listObjs[i] is UISprite) { Sprite_UDBtn = listObjs[i] as UISprite; }
                            break;
                        case 124: // Sprite_UDBtnIcon
                            Sprite_UDBtnIcon = listObjs[i] as UISprite;
                            break;
                        case 125: // Label_UDBtnCount
                            Label_UDBtnCount = listObjs[i] as UILabel;
                            break;
                        case 126: // Label_UDTitle
                            Label_UDTitle = listObjs[i] as UILabel;
                            break;
                        case 127: // Label_UDCount
                            Label_UDCount = listObjs[i] as UILabel;
                            break;
                        case 128: // Label_UDCollocation
                            Label_UDCollocation = listObjs[i] as UILabel;
                            break;
                        case 129: // Label_UDPlus
                            Label_UDPlus = listObjs[i] as UILabel;
                            break;
                        case 130: // Btn_BD
                            // Start of the BD group, shifted by another 8 keys: 122 + 8 = 130.
                            if (listObjs[i] is UIButtonDelegate) { BtnBDDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 131: // Sprite_BDBtn
                            if (listObjs[i] is UISprite) { Sprite_BDBtn = listObjs[i] as UISprite; }
                            break;
                        case 132: // Sprite_BDBtnIcon
                            Sprite_BDBtnIcon = listObjs[i] as UISprite;
                            break;
                        case 133: // Label_BDBtnCount
                            Label_BDBtnCount = listObjs[i] as UILabel;
                            break;
                        case 134: // Label_BDTitle
                            Label_BDTitle = listObjs[i] as UILabel;
                            break;
                        case 135: // Label_BDCount
                            Label_BDCount = listObjs[i] as UILabel;
                            break;
                        case 136: // Label_BDCollocation
                            Label_BDCollocation = listObjs[i] as UILabel;
                            break;
                        case 137: // Label_BDPlus
                            Label_BDPlus = listObjs[i] as UILabel;
                            break;
                        case 138:
                            // Keys 138 to 147 are the general card widgets, all plain casts.
                            Sprite_GeneralName = listObjs[i] as UISprite;
                            break;
                        case 139:
                            Sprite_GeneralFlower01 = listObjs[i] as UISprite;
                            break;
                        case 140:
                            Sprite_GeneralFlower02 = listObjs[i] as UISprite;
                            break;
                        case 141:
                            Sprite_GeneralFlower03 = listObjs[i] as UISprite;
                            break;
                        case 142:
                            Sprite_GeneralFlower04 = listObjs[i] as UISprite;
                            break;
                        case 143:
                            Sprite_GeneralClass = listObjs[i] as UISprite;
                            break;
                        case 144:
                            Sprite_General = listObjs[i] as UISprite;
                            break;
                        case 145:
                            Sprite_General_back = listObjs[i] as UISprite;
                            break;
                        case 146:
                            Label_GeneralName = listObjs[i] as UILabel;
                            break;
                        case 147:
                            Label_GeneralLv = listObjs[i] as UILabel;
                            break;
                        case 148:
                            if (listObjs[i] is UIPanel) { Pnl_General = listObjs[i] as UIPanel; }
                            break;
                        case 149:
                            Label_General_Title = listObjs[i] as UILabel;
                            break;
                        case 150:
                            if (listObjs[i] is UIButtonDelegate) { Btn_General_Back = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 151:
                            // First general slot delegate. Keys 152 to 156 fill its sprite, level,
                            // name, class sprite and other label in that order.
                            if (listObjs[i] is UIButtonDelegate) { Btn_General1Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 152:
                            Sprite_General1 = listObjs[i] as UISprite;
                            break;
                        case 153:
                            Label_General1_LV = listObjs[i] as UILabel;
                            break;
                        case 154:
                            Label_General1_Name = listObjs[i] as UILabel;
                            break;
                        case 155:
                            Sprite_General1_Class = listObjs[i] as UISprite;
                            break;
                        case 156:
                            Label_General1_Other = listObjs[i] as UILabel;
                            break;
                        case 157:
                            if (listObjs[i] is UIButtonDelegate) { Btn_General2Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 158:
                            Sprite_General2 = listObjs[i] as UISprite;
                            break;
                        case 159:
                            Label_General2_LV = listObjs[i] as UILabel;
                            break;
                        case 160:
                            Label_General2_Name = listObjs[i] as UILabel;
                            break;
                        case 161:
                            Sprite_General2_Class = listObjs[i] as UISprite;
                            break;
                        case 162:
                            Label_General2_Other = listObjs[i] as UILabel;
                            break;
                        case 163:
                            if (listObjs[i] is UIButtonDelegate) { Btn_General3Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 164:
                            Sprite_General3 = listObjs[i] as UISprite;
                            break;
                        case 165:
                            Label_General3_LV = listObjs[i] as UILabel;
                            break;
                        case 166:
                            Label_General3_Name = listObjs[i] as UILabel;
                            break;
                        case 167:
                            Sprite_General3_Class = listObjs[i] as UISprite;
                            break;
                        case 168:
                            Label_General3_Other = listObjs[i] as UILabel;
                            break;
                        case 169:
                            if (listObjs[i] is UIButtonDelegate) { Btn_General4Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 170:
                            Sprite_General4 = listObjs[i] as UISprite;
                            break;
                        case 171:
                            Label_General4_LV = listObjs[i] as UILabel;
                            break;
                        case 172:
                            Label_General4_Name = listObjs[i] as UILabel;
                            break;
                        case 173:
                            Sprite_General4_Class = listObjs[i] as UISprite;
                            break;
                        case 174:
                            Label_General4_Other = listObjs[i] as UILabel;
                            break;
                        case 175:
                            // Only a UIPanel is stored for Pnl_GeneralSkill.
                            if (listObjs[i] is UIPanel) { Pnl_GeneralSkill = listObjs[i] as UIPanel; }
                            break;
                        case 176:
                            Sprite_GeneralSkill_General_Icon = listObjs[i] as UISprite;
                            break;
                        case 177:
                            Label_GeneralSkill_General_Explain = listObjs[i] as UILabel;
                            break;
                        case 178:
                            Sprite_GeneralSkill_Unit_Icon = listObjs[i] as UISprite;
                            break;
                        case 179:
                            Label_GeneralSkill_Unit_Explain = listObjs[i] as UILabel;
                            break;
                        case 180:
                            Sprite_GeneralSkill_Troop_Icon = listObjs[i] as UISprite;
                            break;
                        case 181:
                            Label_GeneralSkill_Troop_Explain = listObjs[i] as UILabel;
                            break;
                        case 182:
                            Label_GeneralSkill_Explain = listObjs[i] as UILabel;
                            break;
                        case 183:
                            // Only a UIPanel is stored for Pnl_Ask.
                            if (listObjs[i] is UIPanel) { Pnl_Ask = listObjs[i] as UIPanel; }
                            break;
                        case 184:
                            Label_AskTitle = listObjs[i] as UILabel;
                            break;
                        case 185:
                            Label_AskContent = listObjs[i] as UILabel;
                            break;
                        case 186:
                            Label_AskGeneralName = listObjs[i] as UILabel;
                            break;
                        case 187:
                            Label_AskGeneralLv = listObjs[i] as UILabel;
                            break;
                        case 188:
                            Label_AskGeneralHp = listObjs[i] as UILabel;
                            break;
                        case 189:
                            Label_AskGeneralUD = listObjs[i] as UILabel;
                            break;
                        case 190:
                            Label_AskGeneralBD = listObjs[i] as UILabel;
                            break;
                        case 191:
                            Sprite_AskGeneralBD2 = listObjs[i] as UISprite;
                            break;
                        case 192:
                            Sprite_AskGeneralClass = listObjs[i] as UISprite;
                            break;
                        case 193:
                            Sprite_AskGeneral = listObjs[i] as UISprite;
                            break;
                        case 194:
                            // The delegate is taken from the object Sprite_AskOk.
                            if (listObjs[i] is UIButtonDelegate) { BtnAskOkDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 195:
                            if (listObjs[i] is UIButtonDelegate) { BtnAskCancelDelegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 196:
                            // Guarded so that only a UISprite fills Sprite_GachaGeneral.
                            if (listObjs[i] is UISprite) { Sprite_GachaGeneral = listObjs[i] as UISprite; }
                            break;
                        case 197:
                            if (listObjs[i] is UILabel) { Label_GachaGeneralName = listObjs[i] as UILabel; }
                            break;
                        case 198:
                            if (listObjs[i] is UILabel) { Label_GachaGeneralLv = listObjs[i] as UILabel; }
                            break;
                        case 199:
                            if (listObjs[i] is UISprite) { Sprite_GachaGeneralFlower01 = listObjs[i] as UISprite; }
                            break;
                        case 200:
                            if (listObjs[i] is UISprite) { Sprite_GachaGeneralFlower02 = listObjs[i] as UISprite; }
                            break;
                        case 201:
                            if (listObjs[i] is UISprite) { Sprite_GachaGeneralFlower03 = listObjs[i] as UISprite; }
                            break;
                        case 202:
                            if (listObjs[i] is UISprite) { Sprite_GachaGeneralFlower04 = listObjs[i] as UISprite; }
                            break;
                        case 203:
                            if (listObjs[i] is UISprite) { Sprite_GachaGeneralClass = listObjs[i] as UISprite; }
                            break;
                        case 204:
                            if (listObjs[i] is UISprite) { Sprite_GachaGeneral_back = listObjs[i] as UISprite; }
                            break;
                        case 205:
                            if (listObjs[i] is UISprite) { Sprite_GachaGeneralName = listObjs[i] as UISprite; }
                            break;
                        case 206: // Name_GachaCoin
                            // The coin object is read as UI_CoinPrefab.
                            CoinScript = listObjs[i] as UI_CoinPrefab;
                            break;
                        case 207: // Pnl_SkillSetting
                            Pnl_SkillSetting = listObjs[i] as UIPanel;
                            break;
                        case 208: // Sprite_SkillSetting_BG
                            Sprite_SkillSetting_BG = listObjs[i] as UISprite;
                            break;
                        case 209: // Sprite_SkillSetting_TitleBG
                            Sprite_SkillSetting_TitleBG = listObjs[i] as UISprite;
                            break;
                        case 210: // Label_SkillSetting_Title
                            Label_SkillSetting_Title = listObjs[i] as UILabel;
                            break;
                        case 211: // Sprite_SkillSetting_Line
                            Sprite_SkillSetting_Line = listObjs[i] as UISprite;
                            break;
                        case 212: // Sprite_SkillSetting_Flo1
                            Sprite_SkillSetting_Flo1 = listObjs[i] as UISprite;
                            break;
                        case 213: // Sprite_SkillSetting_Flo2
                            Sprite_SkillSetting_Flo2 = listObjs[i] as UISprite;
                            break;
                        case 214: // Btn_SkillSetting1
                            // Bare cast to UIButtonDelegate. The object Btn_SkillSetting1 should
                            // therefore carry no other MonoBehaviour.
                            Btn_SkillSetting1_Delegate = listObjs[i] as UIButtonDelegate;
                            break;
                        case 215: // Sprite_SkillSetting1_BG
                            Sprite_SkillSetting1_BG = listObjs[i] as UISprite;
                            break;
                        case 216: // Sprite_SkillSetting1
                            Sprite_SkillSetting1 = listObjs[i] as UISprite;
                            break;
                        case 217: // Label_SkillSetting1_Lv
                            Label_SkillSetting1_Lv = listObjs[i] as UILabel;
                            break;
                        case 218: // Btn_SkillSetting2
                            Btn_SkillSetting2_Delegate = listObjs[i] as UIButtonDelegate;
                            break;
                        case 219: // Sprite_SkillSetting2_BG
                            Sprite_SkillSetting2_BG = listObjs[i] as UISprite;
                            break;
                        case 220: // Sprite_SkillSetting2
                            Sprite_SkillSetting2 = listObjs[i] as UISprite;
                            break;
                        case 221: // Label_SkillSetting2_Lv
                            Label_SkillSetting2_Lv = listObjs[i] as UILabel;
                            break;
                        case 222: // Btn_SkillSetting3
                            // Third skill setting slot: 214 + 4 × 2 = 222.
                            Btn_SkillSetting3_Delegate = listObjs[i] as UIButtonDelegate; 
                            break;
                        case 223: // Sprite_SkillSetting3_BG
                            Sprite_SkillSetting3_BG = listObjs[i] as UISprite;
                            break;
                        case 224: // Sprite_SkillSetting3
                            Sprite_SkillSetting3 = listObjs[i] as UISprite;
                            break;
                        case 225: // Label_SkillSetting3_Lv
                            Label_SkillSetting3_Lv = listObjs[i] as UILabel;
                            break;
                        case 226: // Btn_SkillSetting_Back
                            // Same five-way routing for the skill setting back button.
                            if (listObjs[i] is UIButton) { Btn_SkillSetting_Back = listObjs[i] as UIButton; }
                            // Scale
                            else if (listObjs[i] is UIButtonScale) { Btn_SkillSetting_Back_Scale = listObjs[i] as UIButtonScale; }
                            // Position
                            else if (listObjs[i] is UIButtonOffset) { Btn_SkillSetting_Back_Offset = listObjs[i] as UIButtonOffset; }
                            // Sound
                            else if (listObjs[i] is UIButtonSound) { Btn_SkillSetting_Back_Sound = listObjs[i] as UIButtonSound; }
                            // Delegate
                            else if (listObjs[i] is UIButtonDelegate) { Btn_SkillSetting_Back_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 227: // Sprite_Btn_Back_SSprite_BG
                            Sprite_Btn_Back_SSprite_BG = listObjs[i] as UISprite;
                            break;
                        case 228: // Pnl_ChooseSkill
                            // Pnl_ChooseSkill gives its UIPanel to Pnl_ChooseSkill and a
                            // UIDraggablePanel to UnitListPanel_DraggablePanel.
                            if (listObjs[i] is UIPanel) { Pnl_ChooseSkill = listObjs[i] as UIPanel; }
                            else if (listObjs[i] is UIDraggablePanel) { UnitListPanel_DraggablePanel = listObjs[i] as UIDraggablePanel; }
                            break;
                        case 229: // Grid_ChooseSkill
                            Grid_ChooseSkill = listObjs[i] as UIGrid;
                            break;
                        case 230: // Name_UnitCell_Root
                            // The UnitCell object is read as UIDragPanelContents.
                            UnitCellOrigin = listObjs[i] as UIDragPanelContents;
                            break;
                        case 231: // Btn_ChooseSkillOringin_Delegate
                            Btn_ChooseSkillOringin_Delegate = listObjs[i] as UIButtonDelegate;
                            break;
                        case 232: // Sprite_ChooseSkill_IconBG
                            Sprite_ChooseSkill_IconBG = listObjs[i] as UISprite;
                            break;
                        case 233: // Sprite_ChooseSkill_Icon
                            Sprite_ChooseSkill_Icon = listObjs[i] as UISprite;
                            break;
                        case 234: // Sprite_ChooseSkill_BG
                            // The sprite goes to Sprite_ChooseSkill_BG and the delegate on the
                            // same object goes to ChooseSkill_BG_Delegate.
                            if (listObjs[i] is UISprite) { Sprite_ChooseSkill_BG = listObjs[i] as UISprite; }
                            else if (listObjs[i] is UIButtonDelegate) { ChooseSkill_BG_Delegate = listObjs[i] as UIButtonDelegate; }
                            break;
                        case 235: // Label_ChooseSkill_Name
                            Label_ChooseSkill_Name = listObjs[i] as UILabel;
                            break;
                        case 236: // Label_ChooseSkill_artical
                            Label_ChooseSkill_artical = listObjs[i] as UILabel;
                            break;
                        case 237: // Sprite_ChooseSkill_Check
                            Sprite_ChooseSkill_Check = listObjs[i] as UISprite;
                            break;
                        case 238: // Sprite_ChooseSkill_BG2
                            Sprite_ChooseSkill_BG2 = listObjs[i] as UISprite;
                            break;
                        case 239: // Sprite_ChooseSkill_Choose
                            // Key 239 is the last entry in the table. A new widget takes key 240,
                            // both here and in componentNameCache.
                            Sprite_ChooseSkill_Choose = listObjs[i] as UISprite;
                            break;
                    }
                }
            }
        }
    }
    #endregion
}
