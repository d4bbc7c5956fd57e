/*
 * Configures the shared message-box UI for the different kinds of dialog. Each Setup variant turns
 * on the background sprite, activates the panels for its layout, hides the other panels, fills the
 * labels, positions and shows the buttons, and registers callbacks. Callbacks go into shared state
 * that later clicks consume: OK_Event_Queue for OK handlers, plus the DialogCancelEvent,
 * DialogBoostEvent, DialogBackEvent, DialogDefaultEvent and DialogOKEvent delegates, mostly added
 * with += so they pile up across calls. Boost dialogs store RefreshBoost, which OnGUI checks
 * through Check_RefreshBoost. Treasure dialogs copy the rewards into _treasure, build their
 * objects and set _Status to ShowTreasure.
 */
using UnityEngine;
using System; 
using System.Linq;

public partial class UI_MessageBox : UIBase
{
    /// <summary>
    /// Unity can call OnGUI several times per frame, so Check_RefreshBoost runs at least once per
    /// frame while the box is enabled. It works from whatever RefreshBoost the last boost Setup
    /// stored.
    /// </summary>
    public void OnGUI()
    {
        Check_RefreshBoost();
    }
    public void Awake()
    {
        // Both calls run before the tooltip handlers are attached below, so the handlers are added
        // once, after the component's own setup.
        StartComponentLinks();
        Init();
        // A click anywhere on the tooltip panel plays Obj_TipS backwards instead of closing the
        // box at once.
        UIEventListener.Get(Pnl_ToolTipS.gameObject).onClick = delegate(GameObject sender)
        {
            Obj_TipS.Play(false);
        };
        // Only a reverse finish closes the box. A forward play that finishes, such as the tooltip
        // opening, leaves it open, so the close always waits for the hide tween started by the
        // click handler.
        Obj_TipS.onFinished = delegate(UITweener tw)
        {
            if (tw.direction == AnimationOrTween.Direction.Reverse)
                Close();
        };
    }
    /// <summary>
    /// Read-only view of the treasure-play flag. Both treasure setups reset the backing field to
    /// false before they build the reward objects.
    /// </summary>
    public bool IsFinishTreasurePlay
    {
        get { return _IsFinishTreasurePlay; }
    }
    /// <summary>
    /// Plain message with no buttons: OK, Cancel, Boost, Back and the general button are all
    /// hidden. When closeEvent is true, the white background, the dimmed background and the base
    /// sprite all close the box on click. When it is false, those three click handlers are left as
    /// an earlier setup set them.
    /// </summary>
    public void Setup(string title, string message, bool closeEvent)
    {

        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject,true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);  
        Pnl_MB.gameObject.SetActive(true);        
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        // ?? replaces only a null title with the untitled text; an empty string is shown as is.
        // The string-comparing overloads below do the reverse.
        Lbl_Title.text = title ?? CONSTSTRING.UI_MB_UNTITLED;
        Lbl_Message.text = message ?? string.Empty;

        Btn_OK.gameObject.SetActive(false);
        Btn_Cancel.gameObject.SetActive(false);
        Btn_Boost.gameObject.SetActive(false);
        Btn_Back.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);

        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);

        if (closeEvent)
        {
            // Three separate click targets are wired so that a click on any visible layer behind
            // the text closes the box.
            SSprite_WirteBG_Delegate.OnClick_Event = OnCloseClick;
            SSprite_BG_Delegate.OnClick_Event = OnCloseClick;
            SSprite_Base_Delegate.OnClick_Event = OnCloseClick;
        }
    }
    /// <summary>
    /// Single-button variant. The OK label is reset to the common OK text, and the button is
    /// centred horizontally.
    /// </summary>
    public void Setup(string title, string message, Action okDelegate)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);  
        Pnl_MB.gameObject.SetActive(true);        
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);

        Lbl_Title.text = title ?? CONSTSTRING.UI_MB_UNTITLED;
        Lbl_Message.text = message ?? string.Empty;
        Btn_OK_Lbl.text = CONSTSTRING.UI_COMMON_OK;
        // The delegate goes on the queue even when it is null. Each call adds one entry, so
        // calling Setup again before the queue is drained leaves the earlier handler ahead of this
        // one.
        OK_Event_Queue.Enqueue(okDelegate);
        Vector3 v = Btn_OK.transform.localPosition;
        // Only x is changed. The y and z values from the scene are kept, so the vertical layout
        // follows the prefab.
        Btn_OK.transform.localPosition = new Vector3(0f, v.y, v.z);
        Btn_OK.gameObject.SetActive(true);
        Btn_Cancel.gameObject.SetActive(false);
        Btn_Boost.gameObject.SetActive(false);
        Btn_Back.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
    }
    /// <summary>
    /// Forwards to the six-string/delegate overload with the common OK and Cancel texts, so the two
    /// buttons sit at x = -100 and x = 100.
    /// </summary>
    public void Setup(string title, string message, Action okDelegate, Action cancelDelegate)
    {
        Setup(title, message, CONSTSTRING.UI_COMMON_OK, CONSTSTRING.UI_COMMON_CANCEL, okDelegate, cancelDelegate);
    }
    /// <summary>
    /// Layout on the third message panel with an image set by sprite name. It shares Btn_OK and
    /// Btn_Cancel with the other layouts, placing them at x = -110 and x = 110. Only this variant
    /// wires the background click to OnCloseClick2; the others use OnCloseClick.
    /// </summary>
    public void Setup(string title, string message, string LeftButtonName, string RightButtonName, Action LeftButtonDelegate, Action RightButtonDelegate, string Texurename, bool canClose = true)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(true);  
        Pnl_MB.gameObject.SetActive(false);        
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        // Only an empty string counts as missing here. For example, "" becomes the untitled text,
        // while null is assigned unchanged.
        Lbl_Title3.text = (title != string.Empty) ? title : CONSTSTRING.UI_MB_UNTITLED;
        Lbl_Message3.text = message ?? string.Empty;
        Btn_OK_Lbl3.text = (LeftButtonName != string.Empty) ? LeftButtonName : CONSTSTRING.UI_COMMON_OK;
        Btn_Cancel_Lbl3.text = (RightButtonName != string.Empty) ? RightButtonName : CONSTSTRING.UI_COMMON_CANCEL;
        GlobalFunction.SetSprite(SSprite_Upgrade_Target3, Texurename);
        // The left button's handler goes onto the same OK queue as the other layouts, so a later
        // OK click runs it whichever panel is showing.
        OK_Event_Queue.Enqueue(LeftButtonDelegate);
        Vector3 v = Btn_OK.transform.localPosition;
        Btn_OK.transform.localPosition = new Vector3(-110f, v.y, v.z);
        // += keeps any cancel handlers registered earlier, so repeated setups without clearing
        // will call all of them.
        if (RightButtonDelegate != null)
            DialogCancelEvent += RightButtonDelegate;
        if (canClose)
            SSprite_BG_Delegate.OnClick_Event = OnCloseClick2;
        // The right-hand text is written to the main panel's cancel label as well as to Lbl3. The
        // empty-string fallback to the common Cancel text applies to both.
        Btn_Cancel_Lbl.text = (RightButtonName != string.Empty) ? RightButtonName : CONSTSTRING.UI_COMMON_CANCEL;
        v = Btn_Cancel.transform.localPosition;
        Btn_Cancel.transform.localPosition = new Vector3(110f, v.y, v.z);

        Btn_OK.gameObject.SetActive(true);
        Btn_Cancel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Two-button variant on the main panel with custom texts. OK goes left at x = -100 and Cancel
    /// goes right at x = 100; y and z are kept from the scene.
    /// </summary>
    public void Setup(string title, string message, string btnOK, string btnCancrl, Action okDelegate, Action cancelDelegate)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);  
        Pnl_MB.gameObject.SetActive(true);        
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);

        Lbl_Title.text = (title != string.Empty) ? title : CONSTSTRING.UI_MB_UNTITLED;
        Lbl_Message.text = message ?? string.Empty;
        // An empty button text falls back to the common OK text, and a non-empty one is used as
        // given.
        Btn_OK_Lbl.text = (btnOK != string.Empty) ? btnOK : CONSTSTRING.UI_COMMON_OK;       
        OK_Event_Queue.Enqueue(okDelegate);
        Vector3 v = Btn_OK.transform.localPosition;
        Btn_OK.transform.localPosition = new Vector3(-100f, v.y, v.z);
        if (cancelDelegate != null)
            DialogCancelEvent += cancelDelegate;
        Btn_Cancel_Lbl.text = (btnCancrl != string.Empty) ? btnCancrl : CONSTSTRING.UI_COMMON_CANCEL;
        v = Btn_Cancel.transform.localPosition;
        Btn_Cancel.transform.localPosition = new Vector3(100f, v.y, v.z);
        
        Btn_OK.gameObject.SetActive(true);
        Btn_Cancel.gameObject.SetActive(true);

        Btn_Boost.gameObject.SetActive(false);
        Btn_Back.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
    }


    /// <summary>
    /// Boost/back dialog. The boost button shows the price in Btn_Boost_Num and has an empty
    /// caption. RefreshBoost records the kind for the per-frame Check_RefreshBoost. The stone-cost
    /// row is hidden.
    /// </summary>
    public void Setup(BoostKind kind, string title, string message, string money, Action boostDelegate, Action backDelegate)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);  
        Pnl_MB.gameObject.SetActive(true);        
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);

        RefreshBoost = kind;
        // The title is assigned without any fallback, so null or empty values are shown as given.
        Lbl_Title.text = title;
        Lbl_Message.text = message ?? string.Empty;
        Btn_Boost_Lbl.text = string.Empty;
        Btn_Boost_Num.text = money;

        // Both handlers are added with +=, unlike the stone-cost overload, which replaces them.
        if (boostDelegate != null)
            DialogBoostEvent += boostDelegate;
        Vector3 v = Btn_Boost.transform.localPosition;
        Btn_Boost.transform.localPosition = new Vector3(0f, v.y, v.z);

        if (backDelegate != null)
            DialogBackEvent += backDelegate;

        Btn_Boost.gameObject.SetActive(true);
        Btn_Back.gameObject.SetActive(true);

        Btn_OK.gameObject.SetActive(false);
        Btn_Cancel.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
    }


	/// <summary>
	/// Adds a food cost to the stone-cost boost dialog. It first calls the seven-argument overload,
	/// which shows and fills the stone row, then repositions and shows or hides both cost rows. For
	/// example, stone "30" with food "0" puts the stone row at the normal position and hides the
	/// food row. When both are positive, the rows take the two-resource positions.
	/// </summary>
	public void Setup(BoostKind kind, string title, string message, string CostStone, string CostFood, string money, Action boostDelegate, Action backDelegate)
	{
		Setup(kind, title, message,CostStone,money, boostDelegate, backDelegate);
		// If neither cost is positive, no branch runs. The positions set by the inner call are
		// kept, and both rows are hidden below.
		if(CostStone.ToInt() > 0 && CostFood.ToInt() > 0)
		{
			Lbl_BuyFood_Num.cachedTransform.parent.gameObject.transform.localPosition = TWO_RES_POSITION1;
            Lbl_BuyStone_Num.cachedTransform.parent.gameObject.transform.localPosition = TWO_RES_POSITION2;
		}
        else if (CostStone.ToInt() > 0 && CostFood.ToInt() <= 0)
        {
            Lbl_BuyStone_Num.cachedTransform.parent.gameObject.transform.localPosition = NORMAL_BOOST_STONE_POSITION;
        }
		else if (CostStone.ToInt() <= 0 && CostFood.ToInt() > 0)
		{
			Lbl_BuyFood_Num.cachedTransform.parent.gameObject.transform.localPosition = NORMAL_BOOST_STONE_POSITION;
		}

		// These lines override the inner call, which always activated the stone row. The rows stay
		// visible only for costs above zero.
		Lbl_BuyFood_Num.cachedTransform.parent.gameObject.SetActive(CostFood.ToInt() > 0);
		Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(CostStone.ToInt() > 0);
		
		// The food text is assigned whatever its visibility, so a hidden row still holds the last
		// value.
		Lbl_BuyFood_Num.text = CostFood;
        GlobalFunction.SetSprite(SSprite_BuyFoodIcon, "ICON_008");
	}
	
	/// <summary>
	/// Boost dialog with a visible stone-cost row. Unlike the money-only overload, the boost and
	/// back handlers are assigned with =. That drops any handlers registered before, so only the
	/// latest pair runs.
	/// </summary>
	public void Setup(BoostKind kind, string title, string message, string CostStone, string money, Action boostDelegate, Action backDelegate)
	{
	    GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

	    Pnl_Chest.gameObject.SetActive(false);
	    Pnl_MB2.gameObject.SetActive(false);
	    Pnl_MB3.gameObject.SetActive(false);  
	    Pnl_MB.gameObject.SetActive(true);        
	    Pnl_Valkyria.gameObject.SetActive(false);
	    Pnl_CommonBuy.gameObject.SetActive(false);
	    Pnl_ToolTipS.gameObject.SetActive(false);
	    Pnl_Kakusei.gameObject.SetActive(false);
	    Pnl_General.gameObject.SetActive(false);
	    Pnl_Ask.gameObject.SetActive(false);
	    Pnl_GuildSKill.gameObject.SetActive(false);
	    Pnl_GeneralSkill.gameObject.SetActive(false);
	    GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

	    Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(true);
	    Lbl_BuyStone_Num.text = CostStone;
	    
	    RefreshBoost = kind;
	    Lbl_Title.text = title;
	    Lbl_Message.text = message ?? string.Empty;
	    Btn_Boost_Lbl.text = string.Empty;
	    Btn_Boost_Num.text = money;

	    if (boostDelegate != null)
	        DialogBoostEvent = boostDelegate;
	    Vector3 v = Btn_Boost.transform.localPosition;
	    Btn_Boost.transform.localPosition = new Vector3(0f, v.y, v.z);

	    if (backDelegate != null)
	        DialogBackEvent = backDelegate;

	    Btn_Boost.gameObject.SetActive(true);
	    Btn_Back.gameObject.SetActive(true);

	    Btn_OK.gameObject.SetActive(false);
	    Btn_Cancel.gameObject.SetActive(false);
	    GlobalFunction.SetActiveCarefully(GeneralBtn, false);
	    GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);

        // The stone row is placed after the message text is set, because its position depends on
        // the message's printed height. When the measured height, truncated to int, is 5 or more,
        // the row uses the over-line position; otherwise it uses the normal position.
        if ((int)Lbl_Message.font.CalculatePrintedSize(Lbl_Message.processedText, true, UIFont.SymbolStyle.None).y >= 5)
	    {
            Lbl_BuyStone_Num.cachedTransform.parent.gameObject.transform.localPosition = OVER_LINE_BOOST_STONE_POSITION;
	    }
	    else
	    {
            Lbl_BuyStone_Num.cachedTransform.parent.gameObject.transform.localPosition = NORMAL_BOOST_STONE_POSITION;
	    }

        // For these two boost kinds the icon's atlas is cleared instead of setting a sprite. Every
        // other kind gets the same named sprite.
        if (kind == BoostKind.AddGeneralBag || kind == BoostKind.AddGeneralMorale)
        {
            SSprite_BuyStoneIcon.atlas = null;
        }
        else
        {
            GlobalFunction.SetSprite(SSprite_BuyStoneIcon, "ICON_009");
        }
	}

    /// <summary>
    /// OK/Cancel dialog that can also show a claimable amount. canGetDiamond chooses the icon
    /// sprite and controls whether the stone row and the icon's parent are visible. The boost and
    /// back buttons are hidden.
    /// </summary>
    public void Setup(string title, string message, Action okDelegate, Action cancelDelegate, bool canGetDiamond)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);  
        Pnl_MB.gameObject.SetActive(true);        
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        if (canGetDiamond)
        {
            GlobalFunction.SetSprite(SSprite_BuyStoneIcon, "ICON_016");
        }
        else
        {
            GlobalFunction.SetSprite(SSprite_BuyStoneIcon, "ICON_009");
        }

        // The depth is set whichever sprite was chosen, so the icon draws at depth 5 in both
        // cases.
        SSprite_BuyStoneIcon.depth = 5;

        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(canGetDiamond);
        // The amount comes from the N1 field of table parameter 101, with the fixed prefix in
        // front. The text is filled even when the row is hidden.
        Lbl_BuyStone_Num.text = "領取  " + Main.TableManager.GetParm(101).N1.ToString();

        SSprite_BuyStoneIcon.cachedTransform.parent.gameObject.SetActive(canGetDiamond);

        Lbl_Title.text = title;
        Lbl_Message.text = message ?? string.Empty;
        Btn_Boost_Lbl.text = string.Empty;

        OK_Event_Queue.Enqueue(okDelegate);
        if (cancelDelegate != null)
            DialogCancelEvent += cancelDelegate;

        Btn_Boost.gameObject.SetActive(false);
        Btn_Back.gameObject.SetActive(false);

        // Unlike the other overloads, all three coordinates are fixed here. Btn_Cancel is not
        // repositioned, so it stays wherever the last two-button setup placed it.
        Btn_OK.transform.localPosition = new Vector3(-106f, -125f, -2f);
        Btn_OK.gameObject.SetActive(true);
        Btn_Cancel.gameObject.SetActive(true);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
    }

    /// <summary>
    /// Reward-chest dialog. It stores the treasure type, shows the chest panel only, and resets the
    /// play-finished flag. The finish callback is added to DialogDefaultEvent. It copies the
    /// rewards, builds the reward objects for aType, and only then sets the status to ShowTreasure.
    /// </summary>
    public void Setup(RNet_Reward_Treasure[] treasureS, bool canClose, Action treasureFinish, MsgBox_TreasureTypes aType = MsgBox_TreasureTypes.None)
    {
        TreasureType = aType;
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(true);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);  
        Pnl_MB.gameObject.SetActive(false);        
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        _IsFinishTreasurePlay = false;
        if (treasureFinish != null)
            DialogDefaultEvent += treasureFinish;
        // A fresh array is allocated on every call, so later changes to the caller's array do not
        // affect _treasure. A null treasureS throws at .Length before anything is copied.
        _treasure = new RNet_Reward_Treasure[treasureS.Length];

        // Only ChestKind, Kind, Num and ID are copied, field by field, in the same order as the
        // input.
        for (int i = 0; i < _treasure.Length; ++i)
        {
            _treasure[i].ChestKind = treasureS[i].ChestKind;
            _treasure[i].Kind = treasureS[i].Kind;
            _treasure[i].Num = treasureS[i].Num;
            _treasure[i].ID = treasureS[i].ID;
        }

        // Unlike the two-button dialogs, only the dimmed background is wired to close the box
        // here.
        if (canClose)
            SSprite_BG_Delegate.OnClick_Event = OnCloseClick;

        InstantiateTreasureObj(aType);

        _Status = UIStatus.ShowTreasure;
    }
    /// <summary>
    /// Reward dialog that shows the Valkyria panel over the chest panel. It reuses the treasure
    /// copy and object building with the None type. It also places the treasure label, starts the
    /// position tween, shows a light effect at the box's position, hides the background sprite and
    /// plays a sound. The status changes to ShowTreasure last.
    /// </summary>
    public void SetupValkyria(RNet_Reward_Treasure[] treasureS, bool canClose, Action treasureFinish)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(true);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);  
        Pnl_MB.gameObject.SetActive(false);        
        Pnl_Valkyria.gameObject.SetActive(true);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);


		_IsFinishTreasurePlay = false;
        // These two objects are hidden by SetupValkyriaTalk, so they must be turned back on for
        // the reward view.
        Valkyria_Label_Congratulations.gameObject.SetActive(true);
        Valkyria_BG1.gameObject.SetActive(true);

		if(treasureFinish != null)
			DialogDefaultEvent += treasureFinish;
        // The label is anchored on its left edge at a fixed position, so reward text grows to the
        // right from that point.
        Lbl_Treasure.cachedTransform.localPosition = LIMIT_TREASURE_LABEL_POSITION;
        Lbl_Treasure.pivot = UIWidget.Pivot.Left;
		_treasure = new RNet_Reward_Treasure[treasureS.Length];
		
		for(int i = 0; i < _treasure.Length; ++i)
		{
			_treasure[i].ChestKind = treasureS[i].ChestKind;
			_treasure[i].Kind = treasureS[i].Kind;
			_treasure[i].Num = treasureS[i].Num;
			_treasure[i].ID = treasureS[i].ID;
		}

		if(canClose)
			SSprite_BG_Delegate.OnClick_Event = OnCloseClick;

        InstantiateTreasureObj(MsgBox_TreasureTypes.None);
        // The easing method is set after the tween is triggered through TweenTargetEvent.
        GlobalFunction.TweenTargetEvent(Tween_Pos_Valkyria.gameObject,true);
        Tween_Pos_Valkyria.method = UITweener.Method.EaseIn;

        // The effect is placed 0.1 units toward the camera in z from the box, with the same point
        // given for both position arguments.
        Main.RenderManager.ShowUI_TOP2D_LightObject(63, 1, gameObject, gameObject.transform.position + new Vector3(0, 0, -0.1f), gameObject.transform.position + new Vector3(0, 0, -0.1f), 0);
        // This disables only the sprite renderer. The object stays active, as SetActiveCarefully
        // left it, so its click delegate can still fire.
        SSprite_BG.enabled = false;

        Main.SoundManager.PlaySound(13);

        _Status = UIStatus.ShowTreasure;
    }
    /// <summary>
    /// Shows only the Valkyria panel with a text message. It hides the congratulations label and
    /// the first background that the reward view uses. No buttons or callbacks are set up; with
    /// closeEvent true, a background click closes the box.
    /// </summary>
    public void SetupValkyriaTalk(string message, bool closeEvent)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);  
        Pnl_MB.gameObject.SetActive(false);        
        Pnl_Valkyria.gameObject.SetActive(true);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        Valkyria_message.text = message;
        Valkyria_Label_Congratulations.gameObject.SetActive(false);
        Valkyria_BG1.gameObject.SetActive(false);

        if (closeEvent)
            SSprite_BG_Delegate.OnClick_Event = OnCloseClick;
    }
    /// <summary>
    /// Shows the common purchase panel. It stores buyID and adds the buy callback to DialogOKEvent
    /// instead of the OK queue, then refreshes the panel.
    /// </summary>
    public void Setup(byte buyID, string title, Action buy)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(true);
        Pnl_MB.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);  
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        Lbl_Buy_Title.text = title;
        _buyID = buyID;

        if(buy != null)
            DialogOKEvent += buy;

        // RefreshBuy is called only after _buyID and the title have been assigned.
        RefreshBuy();
    }
}
