/*
 * Drives a popup that shows up to four gifts from one fixed drop-table entry, with a floating hint
 * panel for the gift the player taps. Awake first binds every widget field by matching child
 * GameObject names, then Init records the hint panel's and the equipment rows' layout positions,
 * wires the click handlers, creates the UI light and hides the hint. Each Open calls Refresh,
 * which fills the four slots and stores each slot's item ID and slot index on its button delegate.
 * OnClick_ItemInfo reads those two values back to move the hint panel and fill it through
 * RefreshItemInfo. Clicks on the dark background close the hint first and the window on the next
 * click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_PaidGift : UIBase {

    /// <summary>
    /// Refresh reads entries 0 to 3 of this drop record unconditionally, so the record must hold at
    /// least four DropItemInfo entries.
    /// </summary>
    private const ushort	DROPID	= 1512;		// 商城累積送禮物的Droptable ID

	//---------------------------------- UI elements name -------------------------------------//
	// Gift
	public UIButtonDelegate[]	Btn_PaidGift_Delegate = new UIButtonDelegate[4];
	/// <summary>
	/// Every public widget field is filled at runtime by StartComponentLinks from the child
	/// object's name, so renaming a child in the prefab leaves its field null.
	/// </summary>
	public UIPanel				Pnl_PaidGift;
    public UIButton Btn_PaidGift_Buy;
    public UIButtonScale Btn_PaidGift_Buy_UIButtonScale;
    public UIButtonOffset Btn_PaidGift_Buy_UIButtonOffset;
    public UIButtonSound Btn_PaidGift_Buy_UIButtonSound;
    public UIButtonDelegate Btn_PaidGift_Buy_UIButtonDelegate;
    public UILabel Btn_Buy_Lbl;
    public UISprite Btn_Buy_SSprite_BG;
	public UILabel				Lbl_PaidGift_Title;
	public UILabel				Lbl_PaidGift_Artical;
    public UISprite SSprite_PaidGift_BlackBG;
    public UIButtonDelegate SSprite_PaidGift_BlackBG_Delegate;
    public UISprite SSprite_PaidGift_BG;
    public UISprite SSprite_PaidGift_WirteBG;
    public UIButtonDelegate SSprite_PaidGift_WirteBG_UIButtonDelegate;
    public UISprite SSprite_PaidGift_Flora1;
    public UISprite SSprite_PaidGift_Flora2;
    public UISprite SSprite_PaidGift_Flora3;
    public UISprite SSprite_PaidGift_Flora4;
    public UISprite SSprite_PaidGift_Flora5;
	/// <summary>
	/// These per-slot arrays share the index used by Btn_PaidGift_Delegate: index 0 holds the
	/// "...PaidGift1..." widgets, index 3 the "...PaidGift4..." ones, and Refresh walks all four
	/// together.
	/// </summary>
	public UISprite[]			Sprite_PaidGift_BG3 = new UISprite[4];
	public UISprite[]			Sprite_PaidGift_icon = new UISprite[4];
	public UILabel[]			Label_PaidGift_Name = new UILabel[4];
    public UISprite[] Sprite_PaidGift_NameBG = new UISprite[4];
    public UISprite[] Sprite_PaidGift_Class = new UISprite[4];
	public UILabel[]			Label_PaidGift_Num = new UILabel[4];
    public UISprite[] Sprite_PaidGift_BG2 = new UISprite[4];
	public UISprite[]			Sprite_PaidGift_BG = new UISprite[4];
    public UIGrid Grid;

	// Hint
    public UIPanel Pnl_PaidGiftHint;
    public UISprite SSprite_PaidGiftHint_BG;
    public UISprite SSprite_PaidGiftHint_WirteBG;
    public UIButtonDelegate SSprite_PaidGiftHint_WirteBG_UIButtonDelegate;
    public UISprite SSprite_PaidGiftHint_BGShadow;
    // General
    public UIButtonDelegate Btn_PaidGiftHint_1;
    public UISprite Sprite_GeneralHint_SkillBG;
    public UISprite Sprite_GeneralHint_AbBG1;
    public UISprite Sprite_GeneralHint_AbBG2;
    public UILabel Lbl_GeneralHint_HP;
    public UILabel Lbl_GeneralHint_AtkNPC;
    public UILabel Lbl_GeneralHint_AtkBuild;
    public UISprite Sprite_GeneralHint__AtkNPC_BG;
    public UILabel Lbl_GeneralHint_HP_Icon;
    public UISprite Sprite_GeneralHint_AtkBuild_BG;
    public UISprite Sprite_GeneralHint_AtkNPC;
    public UISprite Sprite_GeneralHint_AtkBuild;
    public UILabel Lbl_GeneralHint_Range;
    public UILabel Lbl_GeneralHint_Range_Icon;
    public UILabel Lbl_GeneralHint_Hit_Icon;
    public UILabel Lbl_GeneralHint_Hit;
    public UILabel Lbl_GeneralHint_Skill_0;
    public UISprite Sprite_GeneralHint_Skill_0;
    public UISprite Sprite_GeneralHint_Star1;
    public UISprite Sprite_GeneralHint_Star2;
    public UISprite Sprite_GeneralHint_Star3;
    public UISprite Sprite_GeneralHint_Star4;
    public UISprite Sprite_GeneralHint_StarB1;
    public UISprite Sprite_GeneralHint_StarB2;
    public UISprite Sprite_GeneralHint_StarB3;
    public UISprite Sprite_GeneralHint_StarB4;
    public UISprite Sprite_GeneralHint_StarB5;
    // Equipt
    public UIButtonDelegate Btn_PaidGiftHint_2;
    public UISprite Sprite_EQHint_BG;
    public UISprite Sprite_EQHint_AbBG1;
    public UISprite Sprite_EQHint_AbBG2;
    public UILabel Lbl_EQHint_Atk1;
    public UISprite Sprite_EQHint_troop1;
    public UISprite Sprite_EQHint_troop2;
    public UISprite Sprite_EQHint_Arrow1;
    public UILabel Lbl_EQHint_Atk2;
    public UISprite Sprite_EQHint_troop3;
    public UISprite Sprite_EQHint_troop4;
    public UISprite Sprite_EQHint_Arrow2;
    public UILabel Lbl_EQHint_Plus;
    public UISprite Sprite_EQHint_Star1;
    public UISprite Sprite_EQHint_Star2;
    public UISprite Sprite_EQHint_Star3;
    public UISprite Sprite_EQHint_Star4;
    public UISprite Sprite_EQHint_StarB1;
    public UISprite Sprite_EQHint_StarB2;
    public UISprite Sprite_EQHint_StarB3;
    public UISprite Sprite_EQHint_StarB4;
    public UISprite Sprite_EQHint_StarB5;
    public UILabel Lbl_EQHint_ItemName;
    // Item
    public UISprite Sprite_ItemHint_BG;
    public UISprite Sprite_ItemHint_AbBG1;
    public UISprite Sprite_ItemHint_AbBG2;
    public UILabel Lbl_ItemHint_Title;
    public UILabel Lb_ItemHint_Artical;
    public UISprite Sprite_ItemHint_Star1;
    public UISprite Sprite_ItemHint_Star2;
    public UISprite Sprite_ItemHint_Star3;
    public UISprite Sprite_ItemHint_Star4;
    public UISprite Sprite_ItemHint_StarB1;
    public UISprite Sprite_ItemHint_StarB2;
    public UISprite Sprite_ItemHint_StarB3;
    public UISprite Sprite_ItemHint_StarB4;
    public UISprite Sprite_ItemHint_StarB5;
   
    /// <summary>
    /// Holds the parent objects of the two attack labels; RefreshItemInfo shows or hides these as
    /// whole rows, and RePositionEqInfo moves them.
    /// </summary>
    private GameObject[] _EqInfoParent = new GameObject[2];

    // Default PosY
    private static Vector3 DEFAULT_HINT_POS;
    /// <summary>
    /// Static, so every instance shares these; each Init overwrites them with the layout positions
    /// read before any repositioning, and RePositionEqInfo keeps only their x and z.
    /// </summary>
    private static Vector3 DEFAULT_EQ1_POS;
    private static Vector3 DEFAULT_EQ2_POS;
    private static Vector3 DEFAULT_EQ3_POS;

    /// <summary>
    /// The single light created by ShowLight; it is destroyed before a replacement is made so that
    /// no two lights exist for this window.
    /// </summary>
    private RenderLight			_light = null;

	#region UI functions.
	public UI_PaidGift() {
	}
	/// <summary>
	/// Scans all child MonoBehaviours, including inactive ones because of the true argument, and
	/// assigns fields by GameObject name, so hidden parts of the hint panel are bound as well.
	/// </summary>
	void StartComponentLinks(){
		var componentLinks = this.gameObject.GetComponentsInChildren<MonoBehaviour>( true );
		foreach( var component in componentLinks ){
			switch( component.gameObject.name ){ 
				case "Pnl_PaidGift": Pnl_PaidGift = component as UIPanel; break; 
				case "Btn_PaidGift_Buy": 
                    // One object can carry several scripts, so each type check assigns only the
                    // matching field and skips the rest.
                    if (component is UIButton) Btn_PaidGift_Buy = component as UIButton;
                    if (component is UIButtonScale) Btn_PaidGift_Buy_UIButtonScale = component as UIButtonScale;
                    if (component is UIButtonOffset) Btn_PaidGift_Buy_UIButtonOffset = component as UIButtonOffset;
                    if (component is UIButtonSound) Btn_PaidGift_Buy_UIButtonSound = component as UIButtonSound;
                    if (component is UIButtonDelegate) Btn_PaidGift_Buy_UIButtonDelegate = component as UIButtonDelegate;
                    break; 
                case "Btn_Buy_Lbl": Btn_Buy_Lbl = component as UILabel; break; 
                case "Btn_Buy_SSprite_BG": Btn_Buy_SSprite_BG = component as UISprite; break; 
                case "Lbl_PaidGift_Title": Lbl_PaidGift_Title = component as UILabel; break; 
                case "Lbl_PaidGift_Artical": Lbl_PaidGift_Artical = component as UILabel; break; 
                case "SSprite_PaidGift_BlackBG": 
                    // The plain cases above assign with as, so an object handled that way must
                    // carry only that one script; a second script of another type would set the
                    // field to null when it is visited.
                    if (component is UISprite) SSprite_PaidGift_BlackBG = component as UISprite; 
                    else if (component is UIButtonDelegate) SSprite_PaidGift_BlackBG_Delegate = component as UIButtonDelegate; 
                    break; 
                case "SSprite_PaidGift_BG": SSprite_PaidGift_BG = component as UISprite; break; 
                case "SSprite_PaidGift_WirteBG": 
                    if (component is UISprite) SSprite_PaidGift_WirteBG = component as UISprite; 
                    if (component is UIButtonDelegate) SSprite_PaidGift_WirteBG_UIButtonDelegate = component as UIButtonDelegate; 
                    break; 
                case "SSprite_PaidGift_Flora1": SSprite_PaidGift_Flora1 = component as UISprite; break; 
                case "SSprite_PaidGift_Flora2": SSprite_PaidGift_Flora2 = component as UISprite; break; 
                case "SSprite_PaidGift_Flora3": SSprite_PaidGift_Flora3 = component as UISprite; break; 
                case "SSprite_PaidGift_Flora4": SSprite_PaidGift_Flora4 = component as UISprite; break; 
                case "SSprite_PaidGift_Flora5": SSprite_PaidGift_Flora5 = component as UISprite; break; 
                case "Grid": Grid = component as UIGrid; break; 
                // The number in each name picks the array slot: "Btn_PaidGift1" goes to index 0,
                // and so on through "Btn_PaidGift4" at index 3.
                case "Btn_PaidGift1": Btn_PaidGift_Delegate[0] = component as UIButtonDelegate; break; 
				case "Sprite_PaidGift1_BG3":Sprite_PaidGift_BG3[0] = component as UISprite; break;
				case "Sprite_PaidGift1_icon":Sprite_PaidGift_icon[0] = component as UISprite;break;
				case "Label_PaidGift1_Name":Label_PaidGift_Name[0] = component as UILabel;break;
                case "Sprite_PaidGift1_NameBG": Sprite_PaidGift_NameBG[0] = component as UISprite; break; 
                case "Sprite_PaidGift1_Class": Sprite_PaidGift_Class[0] = component as UISprite; break; 
				case "Label_PaidGift1_Num":Label_PaidGift_Num[0] = component as UILabel;break;
				case "Sprite_PaidGift1_BG2":Sprite_PaidGift_BG2[0] = component as UISprite;break;
				case "Sprite_PaidGift1_BG":Sprite_PaidGift_BG[0] = component as UISprite;break;
				case "Btn_PaidGift2":Btn_PaidGift_Delegate[1] = component as UIButtonDelegate;break;
				case "Sprite_PaidGift2_BG3":Sprite_PaidGift_BG3[1] = component as UISprite;break;
				case "Sprite_PaidGift2_icon":Sprite_PaidGift_icon[1] = component as UISprite;break;
				case "Label_PaidGift2_Name":Label_PaidGift_Name[1] = component as UILabel;break;
                case "Sprite_PaidGift2_NameBG": Sprite_PaidGift_NameBG[1] = component as UISprite; break; 
                case "Sprite_PaidGift2_Class": Sprite_PaidGift_Class[1] = component as UISprite; break; 
				case "Label_PaidGift2_Num":Label_PaidGift_Num[1] = component as UILabel;break;
				case "Sprite_PaidGift2_BG2":Sprite_PaidGift_BG2[1] = component as UISprite;break;
				case "Sprite_PaidGift2_BG":Sprite_PaidGift_BG[1] = component as UISprite;break;
				case "Btn_PaidGift3":Btn_PaidGift_Delegate[2] = component as UIButtonDelegate;break;
				case "Sprite_PaidGift3_BG3":Sprite_PaidGift_BG3[2] = component as UISprite;break;
				case "Sprite_PaidGift3_icon":Sprite_PaidGift_icon[2] = component as UISprite;break;
				case "Label_PaidGift3_Name":Label_PaidGift_Name[2] = component as UILabel;break;
                case "Sprite_PaidGift3_NameBG": Sprite_PaidGift_NameBG[2] = component as UISprite; break; 
                case "Sprite_PaidGift3_Class": Sprite_PaidGift_Class[2] = component as UISprite; break; 
				case "Label_PaidGift3_Num":Label_PaidGift_Num[2] = component as UILabel;break;
				case "Sprite_PaidGift3_BG2":Sprite_PaidGift_BG2[2] = component as UISprite;break;
				case "Sprite_PaidGift3_BG":Sprite_PaidGift_BG[2] = component as UISprite;break;
				case "Btn_PaidGift4":Btn_PaidGift_Delegate[3] = component as UIButtonDelegate;break;
				case "Sprite_PaidGift4_BG3":Sprite_PaidGift_BG3[3] = component as UISprite;break;
				case "Sprite_PaidGift4_icon":Sprite_PaidGift_icon[3] = component as UISprite;break;
				case "Label_PaidGift4_Name":Label_PaidGift_Name[3] = component as UILabel;break;

                case "Sprite_PaidGift4_NameBG": Sprite_PaidGift_NameBG[3] = component as UISprite; break; 
                case "Sprite_PaidGift4_Class": Sprite_PaidGift_Class[3] = component as UISprite; break; 
				case "Label_PaidGift4_Num":Label_PaidGift_Num[3] = component as UILabel;break;
				case "Sprite_PaidGift4_BG2":Sprite_PaidGift_BG2[3] = component as UISprite;break;
				case "Sprite_PaidGift4_BG":Sprite_PaidGift_BG[3] = component as UISprite;break;



				// Hint
                case "Pnl_PaidGiftHint": Pnl_PaidGiftHint = component as UIPanel; break; 
                case "SSprite_PaidGiftHint_BG": SSprite_PaidGiftHint_BG = component as UISprite; break; 
                case "SSprite_PaidGiftHint_WirteBG": 
                    if (component is UISprite) SSprite_PaidGiftHint_WirteBG = component as UISprite; 
                    if (component is UIButtonDelegate) SSprite_PaidGiftHint_WirteBG_UIButtonDelegate = component as UIButtonDelegate; 
                    break; 
                case "SSprite_PaidGiftHint_BGShadow": SSprite_PaidGiftHint_BGShadow = component as UISprite; break;
                // General
                case "Btn_PaidGiftHint_1": Btn_PaidGiftHint_1 = component as UIButtonDelegate; break; 
                case "Sprite_GeneralHint_SkillBG": Sprite_GeneralHint_SkillBG = component as UISprite; break; 
                case "Sprite_GeneralHint_AbBG1": Sprite_GeneralHint_AbBG1 = component as UISprite; break; 
                case "Sprite_GeneralHint_AbBG2": Sprite_GeneralHint_AbBG2 = component as UISprite; break; 
                case "Lbl_GeneralHint_HP": Lbl_GeneralHint_HP = component as UILabel; break; 
                case "Lbl_GeneralHint_AtkNPC": Lbl_GeneralHint_AtkNPC = component as UILabel; break; 
                case "Lbl_GeneralHint_AtkBuild": Lbl_GeneralHint_AtkBuild = component as UILabel; break; 
                case "Sprite_GeneralHint__AtkNPC_BG": Sprite_GeneralHint__AtkNPC_BG = component as UISprite; break; 
                case "Lbl_GeneralHint_HP_Icon": Lbl_GeneralHint_HP_Icon = component as UILabel; break; 
                case "Sprite_GeneralHint_AtkBuild_BG": Sprite_GeneralHint_AtkBuild_BG = component as UISprite; break; 
                case "Sprite_GeneralHint_AtkNPC": Sprite_GeneralHint_AtkNPC = component as UISprite; break; 
                case "Sprite_GeneralHint_AtkBuild": Sprite_GeneralHint_AtkBuild = component as UISprite; break; 
                case "Lbl_GeneralHint_Range": Lbl_GeneralHint_Range = component as UILabel; break; 
                case "Lbl_GeneralHint_Range_Icon": Lbl_GeneralHint_Range_Icon = component as UILabel; break; 
                case "Lbl_GeneralHint_Hit_Icon": Lbl_GeneralHint_Hit_Icon = component as UILabel; break; 
                case "Lbl_GeneralHint_Hit": Lbl_GeneralHint_Hit = component as UILabel; break; 
                case "Lbl_GeneralHint_Skill_0": Lbl_GeneralHint_Skill_0 = component as UILabel; break; 
                case "Sprite_GeneralHint_Skill_0": Sprite_GeneralHint_Skill_0 = component as UISprite; break; 
                case "Sprite_GeneralHint_Star1": Sprite_GeneralHint_Star1 = component as UISprite; break; 
                case "Sprite_GeneralHint_Star2": Sprite_GeneralHint_Star2 = component as UISprite; break; 
                case "Sprite_GeneralHint_Star3": Sprite_GeneralHint_Star3 = component as UISprite; break; 
                case "Sprite_GeneralHint_Star4": Sprite_GeneralHint_Star4 = component as UISprite; break; 
                case "Sprite_GeneralHint_StarB1": Sprite_GeneralHint_StarB1 = component as UISprite; break; 
                case "Sprite_GeneralHint_StarB2": Sprite_GeneralHint_StarB2 = component as UISprite; break; 
                case "Sprite_GeneralHint_StarB3": Sprite_GeneralHint_StarB3 = component as UISprite; break; 
                case "Sprite_GeneralHint_StarB4": Sprite_GeneralHint_StarB4 = component as UISprite; break; 
                case "Sprite_GeneralHint_StarB5": Sprite_GeneralHint_StarB5 = component as UISprite; break; 
                // Equip
                case "Btn_PaidGiftHint_2": Btn_PaidGiftHint_2 = component as UIButtonDelegate; break; 
                case "Sprite_EQHint_BG": Sprite_EQHint_BG = component as UISprite; break; 
                case "Sprite_EQHint_AbBG1": Sprite_EQHint_AbBG1 = component as UISprite; break; 
                case "Sprite_EQHint_AbBG2": Sprite_EQHint_AbBG2 = component as UISprite; break; 
                case "Lbl_EQHint_Atk1": Lbl_EQHint_Atk1 = component as UILabel; break; 
                case "Sprite_EQHint_troop1": Sprite_EQHint_troop1 = component as UISprite; break; 
                case "Sprite_EQHint_troop2": Sprite_EQHint_troop2 = component as UISprite; break; 
                case "Sprite_EQHint_Arrow1": Sprite_EQHint_Arrow1 = component as UISprite; break; 
                case "Lbl_EQHint_Atk2": Lbl_EQHint_Atk2 = component as UILabel; break; 
                case "Sprite_EQHint_troop3": Sprite_EQHint_troop3 = component as UISprite; break; 
                case "Sprite_EQHint_troop4": Sprite_EQHint_troop4 = component as UISprite; break; 
                case "Sprite_EQHint_Arrow2": Sprite_EQHint_Arrow2 = component as UISprite; break; 
                case "Lbl_EQHint_Plus": Lbl_EQHint_Plus = component as UILabel; break; 
                case "Sprite_EQHint_Star1": Sprite_EQHint_Star1 = component as UISprite; break; 
                case "Sprite_EQHint_Star2": Sprite_EQHint_Star2 = component as UISprite; break; 
                case "Sprite_EQHint_Star3": Sprite_EQHint_Star3 = component as UISprite; break;
                case "Sprite_EQHint_Star4": Sprite_EQHint_Star4 = component as UISprite; break; 
                case "Sprite_EQHint_StarB1": Sprite_EQHint_StarB1 = component as UISprite; break; 
                case "Sprite_EQHint_StarB2": Sprite_EQHint_StarB2 = component as UISprite; break; 
                case "Sprite_EQHint_StarB3": Sprite_EQHint_StarB3 = component as UISprite; break; 
                case "Sprite_EQHint_StarB4": Sprite_EQHint_StarB4 = component as UISprite; break; 
                case "Sprite_EQHint_StarB5": Sprite_EQHint_StarB5 = component as UISprite; break; 
                // Item
                case "Lbl_EQHint_ItemName": Lbl_EQHint_ItemName = component as UILabel; break; 
                case "Sprite_ItemHint_BG": Sprite_ItemHint_BG = component as UISprite; break; 
                case "Sprite_ItemHint_AbBG1": Sprite_ItemHint_AbBG1 = component as UISprite; break; 
                case "Sprite_ItemHint_AbBG2": Sprite_ItemHint_AbBG2 = component as UISprite; break; 
                case "Lbl_ItemHint_Title": Lbl_ItemHint_Title = component as UILabel; break; 
                case "Lb_ItemHint_Artical": Lb_ItemHint_Artical = component as UILabel; break; 
                case "Sprite_ItemHint_Star1": Sprite_ItemHint_Star1 = component as UISprite; break; 
                case "Sprite_ItemHint_Star2": Sprite_ItemHint_Star2 = component as UISprite; break; 
                case "Sprite_ItemHint_Star3": Sprite_ItemHint_Star3 = component as UISprite; break; 
                case "Sprite_ItemHint_Star4": Sprite_ItemHint_Star4 = component as UISprite; break; 
                case "Sprite_ItemHint_StarB1": Sprite_ItemHint_StarB1 = component as UISprite; break; 
                case "Sprite_ItemHint_StarB2": Sprite_ItemHint_StarB2 = component as UISprite; break; 
                case "Sprite_ItemHint_StarB3": Sprite_ItemHint_StarB3 = component as UISprite; break; 
                case "Sprite_ItemHint_StarB4": Sprite_ItemHint_StarB4 = component as UISprite; break; 
                case "Sprite_ItemHint_StarB5": Sprite_ItemHint_StarB5 = component as UISprite; break; 

			}
		}
	}
	/// <summary>
	/// Linking must come before Init, because Init dereferences many of the linked fields without
	/// null checks.
	/// </summary>
	void Awake(){
		StartComponentLinks ();
		Init ();
	}
	void Init(){
		InitText ();
		InitSprite ();

        // Taken from the prefab before OnClick_ItemInfo ever moves the panel; its y and z are
        // reused for every later placement.
        DEFAULT_HINT_POS = Pnl_PaidGiftHint.cachedTransform.localPosition;

        // The first two stored positions belong to the label parents (the rows), the third to the
        // plus label itself, matching what RePositionEqInfo moves.
        DEFAULT_EQ1_POS	 = Lbl_EQHint_Atk1.cachedTransform.parent.transform.localPosition;
        DEFAULT_EQ2_POS	 = Lbl_EQHint_Atk2.cachedTransform.parent.transform.localPosition;
        DEFAULT_EQ3_POS	 = Lbl_EQHint_Plus.cachedTransform.localPosition;

        // These parents let a whole attack row, label plus troop and arrow sprites, be toggled and
        // moved as one object.
        _EqInfoParent[0] = Lbl_EQHint_Atk1.cachedTransform.parent.gameObject;
        _EqInfoParent[1] = Lbl_EQHint_Atk2.cachedTransform.parent.gameObject;

        // The dark background closes the window; the buttons listed in Btn_PaidGift_Delegate all
        // share one handler and tell themselves apart by Tag2.
        SSprite_PaidGift_BlackBG_Delegate.OnClick_Event = this.OnClick_Close;
        // Runs for all four slots, so every gift button must be bound or this line throws.
        Array.ForEach(Btn_PaidGift_Delegate, delegt => delegt.OnClick_Event = this.OnClick_ItemInfo);
        Btn_PaidGift_Buy_UIButtonDelegate.OnClick_Event = this.OnClick_Deposit;

        // The hint panel starts hidden; it is shown only through OnClick_ItemInfo.
        ShowLight();
        RefreshItemInfo(false, 0);
	}

	/// <summary>
	/// Each label is null-checked, so a prefab lacking one of these widgets still opens; the three
	/// hint icon labels get fixed text rather than text from CONSTSTRING.
	/// </summary>
	void InitText(){
		if(Lbl_PaidGift_Title != null)
		{
			Lbl_PaidGift_Title.text				= CONSTSTRING.UI_PAID_GIFT_TITLE;
		}
		if(Lbl_PaidGift_Artical != null)
		{
			Lbl_PaidGift_Artical.text			= CONSTSTRING.UI_PAID_GIFT_DESCP;
		}
        if (Btn_Buy_Lbl != null)
        {
            Btn_Buy_Lbl.text = CONSTSTRING.UI_PAID_BTN;
        }

        if (Lbl_GeneralHint_HP_Icon != null)
        {
            Lbl_GeneralHint_HP_Icon.text = "HP";
        }
        if (Lbl_GeneralHint_Range_Icon != null)
        {
            Lbl_GeneralHint_Range_Icon.text = "距離";
        }
        if (Lbl_GeneralHint_Hit_Icon != null)
        {
            Lbl_GeneralHint_Hit_Icon.text = "攻擊數";
        }
	}

    /// <summary>
    /// Sets the fixed sprite for the building-attack icon once, since Refresh and the hint code
    /// never change it.
    /// </summary>
    void InitSprite()
    {
        if (Sprite_GeneralHint_AtkBuild != null)
        {
            GlobalFunction.SetSprite(Sprite_GeneralHint_AtkBuild, "PR008");
        }

        
    }
	#endregion

	/// <summary>
	/// Refreshes on every open, not only in Awake, so the slots follow the current table data each
	/// time the window appears.
	/// </summary>
	public override void Open ()
	{
		base.Open ();
		Refresh ();
	}

	/// <summary>
	/// Fills the four gift slots from the drop record. A slot is hidden when its drop entry has
	/// ContentID 0, when the item lookup returns ID 0, or when the species is none of 17, 12 or 9;
	/// for example an entry whose item has species 5 ends in the default branch and stays hidden.
	/// </summary>
	public void Refresh(){
		RDropItemData DropItemData = Main.TableManager.GetDropItemData (DROPID);
		for (int idxGift = 0; idxGift < 4; idxGift++) {
			RDropItemInfo stDropItemInfo = DropItemData.DropItemInfo [idxGift];
            // An empty entry hides the button and skips the rest, including the collider call at
            // the end of the loop.
            if (stDropItemInfo.ContentID == 0)
            {
                GlobalFunction.SetActiveCarefully(Btn_PaidGift_Delegate[idxGift].gameObject, false);
                continue;
            }

            // Reactivated first because an earlier Refresh may have hidden this slot.
            GlobalFunction.SetActiveCarefully(Btn_PaidGift_Delegate[idxGift].gameObject, true);

			ItemData iteminfo = Main.TableManager.GetItemData(stDropItemInfo.ContentID);
            // An item ID of 0 from the lookup is treated as no such item, and the slot is hidden
            // like an empty entry.
            if (iteminfo.ID == 0)
            {
                GlobalFunction.SetActiveCarefully(Btn_PaidGift_Delegate[idxGift].gameObject, false);
                continue;
            }

            // Tag carries the item ID that OnClick_ItemInfo looks up again, and Tag2 carries the
            // slot index that picks the hint panel's x position.
            Btn_PaidGift_Delegate[idxGift].Tag = iteminfo.ID;
            Btn_PaidGift_Delegate[idxGift].Tag2 = idxGift;
			switch(iteminfo.Species)
			{
			// A general shows its portrait frame, name background and class sprite and hides the
			// count and plain backgrounds; which pieces show differs for each species, so all six
			// are set in every branch.
			case 17://武將
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_BG3[idxGift].cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_NameBG[idxGift].cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_Class[idxGift].cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Label_PaidGift_Num[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_BG2[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_BG[idxGift].cachedGameObject, false);

                // Parm2 is the same value RefreshGeneralItemInfo uses to look up the GeneralData,
                // so for this species it names the general rather than the item.
                GlobalFunction.SetGeneralStyle(iteminfo.Parm2, 
                                            null, 
                                            null, 
                                            null, 
                                            null, 
                                            Sprite_PaidGift_NameBG[idxGift], 
                                            Sprite_PaidGift_Class[idxGift], 
                                            Sprite_PaidGift_icon[idxGift], 
                                            null, 
                                            Label_PaidGift_Name[idxGift]);
				break;
			case 12://裝備
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_BG3[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_NameBG[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_Class[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Label_PaidGift_Num[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_BG2[idxGift].cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_BG[idxGift].cachedGameObject, true);


                // Icon and frame are chosen by the item ID; the name is written separately right
                // after.
                GlobalFunction.SetEqiStarAndBG(iteminfo.ID, 
									           null, 
									           null, 
									           null, 
									           Sprite_PaidGift_icon[idxGift], 
									           Sprite_PaidGift_BG [idxGift]);
				Label_PaidGift_Name[idxGift].text = iteminfo.Name;
				break;
			case 9://道具
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_BG3[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_NameBG[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_Class[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Label_PaidGift_Num[idxGift].cachedGameObject, true);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_BG2[idxGift].cachedGameObject, false);
                GlobalFunction.SetActiveCarefully(Sprite_PaidGift_BG[idxGift].cachedGameObject, true);

                // Plain items take their icon straight from the item table, and the quantity comes
                // from the drop entry's Value rather than from the item.
                GlobalFunction.SetSprite(Sprite_PaidGift_icon[idxGift], iteminfo.IconName);
                GlobalFunction.ItemIconChgColor(iteminfo.ID, Sprite_PaidGift_icon[idxGift], true);


				Label_PaidGift_Num[idxGift].text = stDropItemInfo.Value.ToString();
				Label_PaidGift_Name[idxGift].text = iteminfo.Name;
				break;
			// Unknown species are hidden here but still reach the collider call below.
			default:
                GlobalFunction.SetActiveCarefully(Btn_PaidGift_Delegate[idxGift].gameObject, false);
				break;
			}
            // Runs for every slot that was not skipped by continue, so each shown button gets a
            // collider fitted to its current widgets.
            NGUITools.AddWidgetCollider(Btn_PaidGift_Delegate[idxGift].gameObject);
		}
	}

    /// <summary>
    /// Replaces any existing light and places the new one at world-local (-300, 0, 0) converted
    /// into camera-local space, with the gift panel's GameObject passed as an argument.
    /// </summary>
    private void ShowLight()
    {
        if (_light != null)
        {
            _light.Destroy();
            _light = null;
        }

		Vector3	CentreDisplay_LuaPos = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-300f,    0f,     0f));

		// The same converted position is passed for both position arguments, and the returned
		// light is kept in _light so a later call can destroy it.
		_light = Main.RenderManager.ShowUILightObjectNot_In_List((int)RenderManager.UILight.PaidGift,
																	0,
																	this.Pnl_PaidGift.gameObject,
																	CentreDisplay_LuaPos,
																	CentreDisplay_LuaPos,
																	00);
    }
    // click event.
    // --------------------------------------------
    public void OnClick_Close(object sender, object e)
    {
        // A first click on the background only hides an open hint; the window closes on a click
        // made while the hint is hidden.
        if (Pnl_PaidGiftHint.cachedGameObject.activeSelf)
        {
            RefreshItemInfo(false, 0);
            return;
        }

        Main.UIManager.CloseGameUI((ushort)UI_NUM.UI_PaidGift);
    }

    /// <summary>
    /// Shows the hint for the tapped slot: the sender must be one of the slot delegates, whose Tag
    /// and Tag2 were written by Refresh. Any other sender type returns without changes.
    /// </summary>
    public void OnClick_ItemInfo(object sender, object e)
    {
        if (sender == null) { return; }
        UIButtonDelegate dele = sender as UIButtonDelegate;
        if (dele == null) { return; }
        // Tag is an int on the delegate, so it is narrowed to the ushort item key before the table
        // lookup.
        ItemData itemdata = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(dele.Tag));

        // Each slot gets a fixed x so the hint sits near that slot, while y and z stay at the
        // captured defaults; for example slot 2 puts the panel at (153, default y, default z). A
        // Tag2 outside 0 to 3 restores the captured position.
        switch (dele.Tag2)
        {
            case 0:
                Pnl_PaidGiftHint.cachedTransform.localPosition = new Vector3(-115f, DEFAULT_HINT_POS.y, DEFAULT_HINT_POS.z);
                break;
            case 1:
                Pnl_PaidGiftHint.cachedTransform.localPosition = new Vector3(19f, DEFAULT_HINT_POS.y, DEFAULT_HINT_POS.z);
                break;
            case 2:
                Pnl_PaidGiftHint.cachedTransform.localPosition = new Vector3(153f, DEFAULT_HINT_POS.y, DEFAULT_HINT_POS.z);
                break;
            case 3:
                Pnl_PaidGiftHint.cachedTransform.localPosition = new Vector3(289.5f, DEFAULT_HINT_POS.y, DEFAULT_HINT_POS.z);
                break;
            default:
                Pnl_PaidGiftHint.cachedTransform.localPosition = DEFAULT_HINT_POS;
                break;
        }
        // The position is set before the panel is filled and activated, so it never appears at the
        // previous slot's position.
        RefreshItemInfo(true, itemdata.ID);
    }

    /// <summary>
    /// The order matters: the hint is hidden first so that the OnClick_Close call below takes the
    /// close path instead of just hiding the hint again.
    /// </summary>
    public void OnClick_Deposit(object sender, object e)
    {
        // 關閉提示資訊.
        RefreshItemInfo(false, 0);

        // 關閉 [聚寶盆視窗].
        OnClick_Close(SSprite_PaidGift_BlackBG_Delegate, null);

        // 打開商城視窗.
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_ONLINESTORE);
        // The diamond-zone scroll is requested only when the store UI object exists after
        // ShowGameUI.
        if (Main.UIManager.UIOnlineStore != null)
        {
            Main.UIManager.UIOnlineStore.MoveToDiamondZone_After_Animetion();

        }

    }
    // --------------------------------------------


    public void RefreshItemInfo(bool isOpen, ushort itemId)
    {
        // Close.
        if (isOpen == false)
        {
            // Closing ignores itemId; callers pass 0 or the current ID.
            GlobalFunction.SetActiveCarefully(Pnl_PaidGiftHint.cachedGameObject, false);
            return;
        }

        // Activated before the species check, so an unknown species briefly opens the panel and
        // then closes it again in the default branch.
        GlobalFunction.SetActiveCarefully(Pnl_PaidGiftHint.cachedGameObject, true);

        // The species values match those in Refresh: 17 uses the general layout, while 12 and 9
        // share the equipment layout with different parts shown.
        ItemData itemdata = Main.TableManager.GetItemData(itemId);
        switch (itemdata.Species)
        {
            case 17:       // 武將
                GlobalFunction.SetActiveCarefully(Btn_PaidGiftHint_1.gameObject, true);
                GlobalFunction.SetActiveCarefully(Btn_PaidGiftHint_2.gameObject, false);
                RefreshGeneralItemInfo(itemdata);
                break;
            // Both attack rows are re-enabled and the description hidden, since an earlier
            // plain-item hint may have switched them the other way.
            case 12:     // 裝備
                GlobalFunction.SetActiveCarefully(Btn_PaidGiftHint_1.gameObject, false);
                GlobalFunction.SetActiveCarefully(Btn_PaidGiftHint_2.gameObject, true);
                GlobalFunction.SetActiveCarefully(_EqInfoParent[0], true);
                GlobalFunction.SetActiveCarefully(_EqInfoParent[1], true);
                GlobalFunction.SetActiveCarefully(Lb_ItemHint_Artical.cachedGameObject, false);
                // The positioning must follow the fill, because RePositionEqInfo reads the label
                // active flags that the fill call leaves behind.
                RefreshEqItemInfo(itemdata);
                RePositionEqInfo();
                break;
            case 9:      // 道具
                // Plain items reuse the equipment hint frame, hiding its attack rows and plus
                // label and showing the description text instead.
                GlobalFunction.SetActiveCarefully(Btn_PaidGiftHint_1.gameObject, false);
                GlobalFunction.SetActiveCarefully(Btn_PaidGiftHint_2.gameObject, true);
                GlobalFunction.SetActiveCarefully(_EqInfoParent[0], false);
                GlobalFunction.SetActiveCarefully(_EqInfoParent[1], false);
                GlobalFunction.SetActiveCarefully(Lbl_EQHint_Plus.cachedGameObject, false);

                GlobalFunction.SetActiveCarefully(Lb_ItemHint_Artical.cachedGameObject, true);
                Lb_ItemHint_Artical.text = itemdata.Description;
                Lbl_EQHint_ItemName.text = itemdata.Name;
                break;
            default:
                // 類型錯誤時, 則關閉資訊框.
                RefreshItemInfo(false, itemId);
                break;
        }
    }

    /// <summary>
    /// Shows level-1 values for a general: the GeneralData key is Parm2, and its NpcID gives the
    /// NPC data used for range and number of attacks.
    /// </summary>
    private  void RefreshGeneralItemInfo(ItemData itemData)
    {
        GeneralData genData = Main.TableManager.GetGeneralData(itemData.Parm2);
        BattleData battleData = new BattleData();        
        battleData.Init(); 
        GlobalFunction.GetNPCBattleData(genData.NpcID, false, ref battleData);

        DataInfo dataInfo = Main.TableManager.GetDataInfo(genData.NpcID);
        // The stats are calculated for a stand-alone record holding this item's ID at level 1, not
        // for any general the player owns.
        RDBGeneralSpace generalspace = new RDBGeneralSpace();
        generalspace.ID = itemData.ID;
        generalspace.Lv = 1;
        
        int Out_HP =0, Out_Attack_To_NPC =0, Out_Attack_To_Build =0; 
        // The three values come back through ref parameters; they start at 0, so whatever the call
        // leaves unset shows as 0.
        GlobalFunction.CalcGeneralThreeAttr_ForUI(generalspace, ref Out_HP, ref Out_Attack_To_NPC, ref Out_Attack_To_Build);
        
        Lbl_GeneralHint_HP.text = Out_HP.ToString();
        Lbl_GeneralHint_AtkNPC.text = Out_Attack_To_NPC.ToString();
        Lbl_GeneralHint_AtkBuild.text = Out_Attack_To_Build.ToString();

        // Range and hit count come straight from the NPC's DataInfo and are not scaled by level.
        Lbl_GeneralHint_Range.text = dataInfo.MaxActDis.ToString();
        Lbl_GeneralHint_Hit.text = dataInfo.NumOfAct.ToString();

        GeneralSkillData generalskilldata = Main.TableManager.GetGeneralSkillData(genData.InnateSkillID);//基本技能
        // Explain is a format pattern: a pattern "Attack +{0}%" with Parameter_1 10 would show
        // "Attack +10%".
        Lbl_GeneralHint_Skill_0.text = string.Format(generalskilldata.Explain, generalskilldata.Parameter_1);
        GlobalFunction.SetSprite(Sprite_GeneralHint_Skill_0, generalskilldata.IconName);
    }

    /// <summary>
    /// Passes the name label, both troop rows each as troop, arrow, troop, and the three value
    /// labels to the shared equipment helper, which fills them in that grouping.
    /// </summary>
    private void RefreshEqItemInfo(ItemData itemData)
    {
        // 設定物件.
        GlobalFunction.SetSprite_and_Value_For_Equipment(itemData,	
													     Lbl_EQHint_ItemName,

													     Sprite_EQHint_troop1,
													     Sprite_EQHint_Arrow1,
													     Sprite_EQHint_troop2,
													    
													     Sprite_EQHint_troop3,
													     Sprite_EQHint_Arrow2,
													     Sprite_EQHint_troop4,
													    
													     Lbl_EQHint_Atk1,
													     Lbl_EQHint_Atk2,
													     Lbl_EQHint_Plus);
    }

    /// <summary>
    /// Lays out only the visible rows from top to bottom, using fixed y values chosen by how many
    /// are visible; x and z come from the captured defaults.
    /// </summary>
    private void RePositionEqInfo()
    {
        // The queue keeps the fixed order of first row, second row, then plus label, so the top y
        // always goes to the earliest visible one.
        Queue<GameObject> info_queue = new Queue<GameObject>();
        // Visibility is tested on the label itself, but the row parent is what gets moved.
        if (Lbl_EQHint_Atk1.cachedGameObject.activeSelf)
        {
            info_queue.Enqueue(_EqInfoParent[0]);
        }
        if (Lbl_EQHint_Atk2.cachedGameObject.activeSelf)
        {
            info_queue.Enqueue(_EqInfoParent[1]);
        }
        if (Lbl_EQHint_Plus.cachedGameObject.activeSelf)
        {
            info_queue.Enqueue(Lbl_EQHint_Plus.cachedGameObject);
        }
        GameObject go;
        Vector3 vec;
        // With three rows the y values are 3, -38 and -75; with two they are -10 and -60; with one
        // it is -30.
        switch (info_queue.Count)
        {
            case 3:
                go = info_queue.Dequeue(); // 第1個元素
                vec = GetDefaultVector(go);
                go.transform.localPosition = new Vector3(vec.x, 3f, vec.z);

                go = info_queue.Dequeue(); // 第2個元素
                vec = GetDefaultVector(go);
                go.transform.localPosition = new Vector3(vec.x, -38f, vec.z);

                go = info_queue.Dequeue(); // 第3個元素
                vec = GetDefaultVector(go);
                go.transform.localPosition = new Vector3(vec.x, -75f, vec.z);
                break;
            // For example, if only the second row is hidden, the first row moves to y -10 and the
            // plus label to y -60.
            case 2:
                
                go = info_queue.Dequeue(); // 第1個元素
                vec = GetDefaultVector(go);
                go.transform.localPosition = new Vector3(vec.x, -10f, vec.z);

                go = info_queue.Dequeue(); // 第2個元素
                vec = GetDefaultVector(go);
                go.transform.localPosition = new Vector3(vec.x, -60f, vec.z);
                break;
            // One row alone is centred at y -30.
            case 1:
                go = info_queue.Dequeue(); // 第1個元素
                vec = GetDefaultVector(go);
                go.transform.localPosition = new Vector3(vec.x, -30f, vec.z);
                break;
            // Zero visible rows logs an error and leaves all positions unchanged.
            default:
                Debug.LogError(string.Format("[UI_PaidGift] RePosition EqInfo, error count"));
                break;
        }
    }

    /// <summary>
    /// Maps each movable object to the position captured in Init, so a row keeps its own x and z
    /// when its y is changed.
    /// </summary>
    private Vector3 GetDefaultVector(GameObject go)
    {
        if (go == _EqInfoParent[0])
        {
            return DEFAULT_EQ1_POS;
        }
        else if(go == _EqInfoParent[1])
        {
            return DEFAULT_EQ2_POS;
        }
        else  if(go == Lbl_EQHint_Plus.cachedGameObject)
        {
            return DEFAULT_EQ3_POS;
        }
        // An object that is none of the three gets the zero vector, which would put it at x 0 and
        // z 0.
        return Vector3.zero;
    }
}
