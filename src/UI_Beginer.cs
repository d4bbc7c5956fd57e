/*
 * Drives one dialog with fourteen panels, used for tutorial text, picking a player name, entering
 * invitation codes, feedback prompts and message boxes, and shows one panel per opening. Awake
 * first binds the public fields by scanning child components by GameObject name, then Init loads
 * sprites, texts and click handlers and hides every panel root. Callers set the static style and
 * step with SetUIStyle, and may set a one-shot message id with SetInfoStringId, before opening.
 * Each Open overload hides the panels, picks one by _NowStyle and fills it with the text
 * GetInfoString finds for _NowStep. The click handlers then branch on the same static _NowStep to
 * finish tutorial steps, send network messages or close the dialog.
 */
using UnityEngine;

public class UI_Beginer : UIBase
{
    public UILabel Lbl_Info_1;

    /// <summary>
    /// Background of the Info panel. RefreshInfo1UI stretches its scale to fit long text, starting
    /// from the value saved in DEFAULT_INFO1_BG_SCALE.
    /// </summary>
    public UISprite Sprite_BG_1;
    public UIButtonDelegate Sprite_BG_1_Delegate;

    public UILabel Lbl_Info_3;
    public UISprite Sprite_Troop_1;
    public UISprite Sprite_Troop_2;
    public UISprite Sprite_Troop_3;
    public UISprite Sprite_Arrow_1;
    public UISprite Sprite_Arrow_3;
    public UISprite Sprite_Arrow_2;
    public UISprite Sprite_BG_3;
    public UIButtonDelegate Sprite_BG_3_Delegate;

    /// <summary>
    /// Bound from a child named SSprite_BG_5, which is a different name from Sprite_BG_5 below.
    /// Init routes both of them to OnClick_UI.
    /// </summary>
    public UIButtonDelegate SSprite_BG_5_Delegate;

    public UILabel Lbl_Info_2;
    public UIButton Btn_Submit;
    public UIButtonScale Btn_Submit_Scale;
    public UIButtonOffset Btn_Submit_Offset;
    public UIButtonSound Btn_Submit_Sound;
    public UIButtonDelegate Btn_Submit_Delegate;
    public UIButtonDelegate Btn_Random_Delegate;
    public UISprite Sprite_btn_Submit;
    public UILabel Lbl_btn_Submit;
    public UILabel Lbl_btn_random;
    public UISprite Sprite_Name;
    public UIInput Input_Name;
    public UISprite Sprite_BG_2;
    public UILabel Lbl_Name;
    /// <summary>
    /// Not bound by name: Init takes it from the Empty_Info_2 panel root itself. Each Open case can
    /// reassign its click handler. Only the Alliance style sets it to OnClick_Back, most other
    /// styles clear it to null, and a few leave it as it was.
    /// </summary>
    public UIButtonDelegate Empty_Info_2_Delegate;

    public UISprite Sprite_ICON;
    public UILabel Lbl_Info_4;
    public UILabel Lbl_Info_5_1;
    public UILabel Lbl_Info_5_2;
    public UILabel Lbl_Info_6;

    public UISprite Sprite_BG_4;
    public UISprite Sprite_BG_5;
    public UISprite Sprite_BG_6;
    public UIButtonDelegate Sprite_BG_4_Delegate;
    public UIButtonDelegate Sprite_BG_5_Delegate;
    public UIButtonDelegate Sprite_BG_6_Delegate;
    public UISprite Sprite_Road;
    public UISprite Sprite_Quant1;
    public UISprite Sprite_Quant2;
    public UISprite Sprite_Quant3;
    public UISprite Sprite_Quant4;
    public UISprite Sprite_Quant5;
    public UISprite Sprite_Quant6;
    public UISprite Sprite_Quant7;
    public UISprite Sprite_BackButton;

    public UILabel Lbl_Info_7;
    public UISprite Sprite_BG_7;
    public UIButtonDelegate Sprite_BG_7_Delegate;
    public UISprite Sprite_InfoIcon;

    public UILabel Lbl_Info_8;
    public UISprite Sprite_HeadIcon;
    public UIButton Btn_Change;
    public UIButtonDelegate Btn_Change_Delegate;
    public UIButton Btn_ChangeOK;
    public UIButtonDelegate Btn_ChangeOK_Delegate;
    public UILabel Lbl_btn_Change;
    public UILabel Lbl_btn_ChangeOK;

    public UIButton Btn_Submit2;
    public UIButtonScale Btn_Submit2_Scale;
    public UIButtonOffset Btn_Submit2_Offset;
    public UIButtonSound Btn_Submit2_Sound;
    public UIButtonDelegate Btn_Submit2_Delegate;
    public UISprite Sprite_btn_Submit2;
    public UISprite Sprite_btn_D_Submit2;
    public UILabel Lbl_btn_Submit2;

    public UIButton Btn_Later;
    public UIButtonScale Btn_Later_Scale;
    public UIButtonOffset Btn_Later_Offset;
    public UIButtonSound Btn_Later_Sound;
    public UIButtonDelegate Btn_Later_Delegate;
    public UISprite Sprite_btn_Later;
    public UILabel Lbl_btn_Later;

    //Info 9
    public UIButtonDelegate Btn_feedBack_Back_delegate;
    public UILabel Lbl_feedback;
    public UILabel Btn_feedBack_Lbl_Get;
    public UILabel Btn_feedBack_Lbl_Diamond;

    public UISprite SSprite_Btn_feedBack_Diamond;
    public UISprite SSprite_Btn_feedBack_Like;
    public UILabel Lbl_NoThankQ;
    public UIButtonDelegate Btn_feedBack_NoThankQ_delegate;
    public UILabel Lbl_FeedBack_FiveStar_Now;
    public UISprite SSprite_Three_Diamond_BG;
    public UIButtonDelegate SSprite_feedBack_BBG_delegate;
    /// <summary>
    /// The four feedback delegates share CloseFeedBack as their handler. They are told apart only
    /// by the Tag values StartComponentLinks gives them: 0 for the back button and the background,
    /// 1 for the decline button and 2 for this one.
    /// </summary>
    public UIButtonDelegate Btn_feedBack_Delegate;

    //Info 10

    public UIButton Btn_Later_Info10;
    public UIButtonScale Btn_Later_Info10_Scale;
    public UIButtonOffset Btn_Later_Info10_Offset;
    public UIButtonSound Btn_Later_Info10_Sound;
    public UIButtonDelegate Btn_Later_Info10_Delegate;
    public UISprite Sprite_btn_Later_Info10;
    public UILabel Lbl_btn_Later_Info10;

    public UIButton Btn_Submit_Info10;
    public UIButtonScale Btn_Submit_Info10_Scale;
    public UIButtonOffset Btn_Submit_Info10_Offset;
    public UIButtonSound Btn_Submit_Info10_Sound;
    public UIButtonDelegate Btn_Submit_Info10_Delegate;
    public UISprite Sprite_btn_Submit_Info10;
    public UISprite Sprite_btn_D_Submit_Info10;
    public UILabel Lbl_btn_Submit_Info10;

    public UIButton Btn_Next;
    public UIButtonScale Btn_Next_Scale;
    public UIButtonOffset Btn_Next_Offset;
    public UIButtonSound Btn_Next_Sound;
    public UIButtonDelegate Btn_Next_Delegate;
    public UISprite Sprite_btn_Next;
    public UILabel Lbl_btn_Next;

    public UISprite Sprite_Name_Info10;
    public UIInput Input_Name_Info10;
    /// <summary>
    /// This label has two jobs. Init makes it the display label of Input_Name_Info10, and
    /// UpdateWhoInvitedPerson writes the inviter's code into it. OnClick_Submit_Info10 reads its
    /// text, not the text of the input.
    /// </summary>
    public UILabel Lbl_Code;
    public UILabel Lbl_FbName;
    public UILabel Lbl_Info_10;
    public UISprite Sprite_BG_10;
    public UISprite Sprite_FBBG;
    public UISprite Sprite_Line;
    public UISprite Sprite_Rose;
    /// <summary>
    /// Shows the inviter's avatar. UpdateWhoInvitedPerson gives it a material the first time that
    /// material is needed.
    /// </summary>
    public UITexture Texture_FB;

    //Info 11

    public UILabel Lbl_11_Info;
    public UILabel Lbl_11_01;
    public UILabel Lbl_11_02;
    public UILabel Lbl_11_03;

    public UISprite Sprite_11_01;
    public UISprite Sprite_11_02;
    public UISprite Sprite_11_03;

    public UIButtonDelegate Sprite_BG_11_Delegate;

    //Info 12

    public UILabel Lbl_Info_12;
    public UISprite Sprite_BG_12;

    public UIButtonDelegate Sprite_BG_12_Delegate;

    //Info 13
    public static UISprite Sprite_Troop_Win;
    /// <summary>
    /// These troop sprites, and the two skill sprites further down, are static so that the static
    /// SetAntiTroopPic and SetSkillPic can reach them without an instance. They are assigned when
    /// an instance runs StartComponentLinks, and they hold the sprites of whichever instance ran it
    /// last.
    /// </summary>
    public static UISprite Sprite_Troop_Lose;
    public static UISprite Sprite_TroopKind_Win;
    public static UISprite Sprite_TroopKind_Lose;
    public UISprite Sprite_Arrow;

    public UILabel Lbl_Info_13_Title;
    public UILabel Lbl_Info_13_Message;

    public UISprite Sprite_BG_13;
    public UIButtonDelegate Sprite_BG_13_Delegate;

    public UIButton Btn13_Submit;
    public UIButtonScale Btn13_Submit_Scale;
    public UIButtonOffset Btn13_Submit_Offset;
    public UIButtonSound Btn13_Submit_Sound;
    public UIButtonDelegate Btn13_Submit_Delegate;
    public UISprite Sprite_btn13_Submit;
    public UILabel Lbl_btn13_Submit;

    public UIButton Btn13_Cancel;
    public UIButtonScale Btn13_Cancel_Scale;
    public UIButtonOffset Btn13_Cancel_Offset;
    public UIButtonSound Btn13_Cancel_Sound;
    public UIButtonDelegate Btn13_Cancel_Delegate;
    public UISprite Sprite_btn13_Cancel;
    public UILabel Lbl_btn13_Cancel;

    /// <summary>
    /// OnClick_UI hides this sprite, together with its children, on step 108 when the ambush replay
    /// flag is 1.
    /// </summary>
    public UISprite FakeCameraFadOutSprite;

    //Info 14
    public UILabel Lbl_Info_14;
    public UISprite Sprite_BG_14;
    public UIButtonDelegate Sprite_BG_14_Delegate;

    /// <summary>
    /// Static for SetSkillPic, in the same way as the Info 13 troop sprites.
    /// </summary>
    public static UISprite Sprite_Up_14;
    public static UISprite Sprite_Down_14;
    #region --Component Binding--
    /// <summary>
    /// Root objects of the fourteen panels. Init looks them up by name and hides them. Open hides
    /// them again before it shows the ones its style needs.
    /// </summary>
    GameObject Empty_Info_1;
    GameObject Empty_Info_2;
    GameObject Empty_Info_3;
    GameObject Empty_Info_4;
    GameObject Empty_Info_5;
    GameObject Empty_Info_6;
    GameObject Empty_Info_7;
    GameObject Empty_Info_8;
    GameObject Empty_Info_9;
    GameObject Empty_Info_10;
    GameObject Empty_Info_11;
    GameObject Empty_Info_12;
    GameObject Empty_Info_13;
    GameObject Empty_Info_14;

    /// <summary>
    /// Each name must match a direct child of this GameObject exactly. Init looks it up with
    /// Transform.FindChild and dereferences the result at once, so a missing or renamed child
    /// throws there.
    /// </summary>
    const string EMPTY_NAME_1 = "Empty_Info_1";
    const string EMPTY_NAME_2 = "Empty_Info_2";
    const string EMPTY_NAME_3 = "Empty_Info_3";
    const string EMPTY_NAME_4 = "Empty_Info_4";
    const string EMPTY_NAME_5 = "Empty_Info_5";
    const string EMPTY_NAME_6 = "Empty_Info_6";
    const string EMPTY_NAME_7 = "Empty_Info_7";
    const string EMPTY_NAME_8 = "Empty_Info_8";
    const string EMPTY_NAME_9 = "Empty_Info_9";
    const string EMPTY_NAME_10 = "Empty_Info_10";
    const string EMPTY_NAME_11 = "Empty_Info_11";
    const string EMPTY_NAME_12 = "Empty_Info_12";
    const string EMPTY_NAME_13 = "Empty_Info_13";
    const string EMPTY_NAME_14 = "Empty_Info_14";

    #endregion

    #region --定義--
    /// <summary>
    /// Open switches on these values, and each one shows one panel root. Info shows 1, Name 2,
    /// Troop 3, Build 4, Quant 5, TroopEnough 6, IconAndTalk 7, SelectHeadIcon 8, FeedBack 9,
    /// Explore 11, AntiTroop 12, both MessageBox styles 13 and UseSkill 14. Alliance reuses panel
    /// 2. Alliance2 shows 10 when inviter data exists and 2 otherwise.
    /// </summary>
    public enum UIStyle
    {
        Info, Name, Troop, Build, Quant, TroopEnough, IconAndTalk, SelectHeadIcon, FeedBack, Alliance, Alliance2, Explore, AntiTroop,
        MessageBox, MessageBox2, UseSkill
    }
    /// <summary>
    /// Shared by every instance and set only through SetUIStyle. Open reads it to choose the panel.
    /// It holds Name until a caller sets it.
    /// </summary>
    static UIStyle _NowStyle = UIStyle.Name;
    /// <summary>
    /// Current tutorial step, also static. GetInfoString maps it to table text, and OnClick_UI,
    /// OnClick_Submit, OnClick_Back and the Info 13 handlers branch on it. It must be set before
    /// Open, and it stays in force until the next SetUIStyle(Style, InfoID) call.
    /// </summary>
    static ushort _NowStep = 0;

    /// <summary>
    /// Selects which of two texts GetInfoString returns. Only step 36 gives a different text for
    /// TwoMessage; every other step ignores this value.
    /// </summary>
    const byte GetInfoString_Normal = 0;
    const byte GetInfoString_TwoMessage = 1;

    /// <summary>
    /// One-shot override of the step text. When it is non-zero, the next GetInfoString call returns
    /// that mail entry and resets this field to 0, so 0 means no override is pending.
    /// </summary>
    static ushort _SpecifyString = 0;

    /// <summary>
    /// Head icon chosen by Init or OnClick_Change. OnClick_ChangeOK sends this value, so the most
    /// recent roll is the one that gets confirmed.
    /// </summary>
    byte npcid;
    /// <summary>
    /// Fixed icon position for the Explore layout. Open moves Sprite_ICON here, and the next Open
    /// puts it back at Icon_Pos_Default.
    /// </summary>
    Vector3 Icon_Pos_Info11 = new Vector3(-270, 220);
    /// <summary>
    /// Both are captured once in Init from the starting transform, before any Open has moved or
    /// stretched anything. They serve as the restore points for RefreshInfo1UI and for each Open.
    /// </summary>
    Vector3 DEFAULT_INFO1_BG_SCALE;
    Vector3 Icon_Pos_Default;

    /// <summary>
    /// Range for the random head icon; NGUITools.RandomRange includes both ends. With 1 and 35 the
    /// sprite names run from P001 to P035.
    /// </summary>
    const int MIN_NPC_ID = 1;
    const int MAX_NPC_ID = 35;

    /// <summary>
    /// Advanced by NextWhoInvitedPerson. Nothing in this class sets it back to 0, so reopening the
    /// panel continues the cycle from where it stopped.
    /// </summary>
    int Cur_Show_WhoInvitedU_Idx = 0; //現正顯示 邀請人資訊的Index
	#endregion

    #region --基本--
	#region --Init--
	/// <summary>
	/// Fills the public fields by walking every MonoBehaviour under this object and matching on the
	/// GameObject's name. The true argument includes inactive objects, which matters because the
	/// panel roots start hidden. When one GameObject carries several components, each arrives
	/// separately under the same name, and cases with is-checks send each type to its own field.
	/// Cases with a bare as cast take every component on that object in turn. Such a field keeps
	/// the last result, which is null if the last component is of another type.
	/// </summary>
	void StartComponentLinks()
    {
        MonoBehaviour[] _MonoBehaviours = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        string _Name;
        for (int i = 0; i < _MonoBehaviours.Length; i++)
        {
            _Name = _MonoBehaviours[i].gameObject.name;
            if (_Name == null)
                continue;

            switch (_Name)
            {
		        #region Info_Panel
                    case "Lbl_Info_1":
		                Lbl_Info_1 = _MonoBehaviours[i] as UILabel;
		                break;
		
		            case "Sprite_BG_1":
		                // A GameObject named Sprite_BG_1 carries both the sprite and its click
		                // delegate, so the type test decides which field this component fills.
		                if (_MonoBehaviours[i] is UISprite) {
		                    Sprite_BG_1 = _MonoBehaviours[i] as UISprite;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Sprite_BG_1_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;
		        #endregion

                #region Info_Panel_3
		            case "Lbl_Info_3":
		                Lbl_Info_3 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Sprite_Troop_1":
		                Sprite_Troop_1 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Troop_2":
		                Sprite_Troop_2 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Troop_3":
		                Sprite_Troop_3 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Arrow_1":
		                Sprite_Arrow_1 = _MonoBehaviours[i] as UISprite;
		                break;
		                
	                case "Sprite_Arrow_3":
		                Sprite_Arrow_3 = _MonoBehaviours[i] as UISprite;
		                break;
		                
	                case "Sprite_Arrow_2":
		                Sprite_Arrow_2 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_BG_3":
		                if (_MonoBehaviours[i] is UISprite) {
		                    Sprite_BG_3 = _MonoBehaviours[i] as UISprite;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Sprite_BG_3_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;
                #endregion

		        #region Info_Name_Panel
		            case "SSprite_BG_5":
		                if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    SSprite_BG_5_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;
		        #endregion

		        #region Info_Name
		            case "Lbl_Info_2":
		                Lbl_Info_2 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Btn_Submit":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Btn_Submit = _MonoBehaviours[i] as UIButton;
		                }
		                else if (_MonoBehaviours[i] is UIButtonScale) {
		                    Btn_Submit_Scale = _MonoBehaviours[i] as UIButtonScale;
		                }
		                else if (_MonoBehaviours[i] is UIButtonOffset) {
		                    Btn_Submit_Offset = _MonoBehaviours[i] as UIButtonOffset;
		                }
		                else if (_MonoBehaviours[i] is UIButtonSound) {
		                    Btn_Submit_Sound = _MonoBehaviours[i] as UIButtonSound;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_Submit_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Btn_Random":
		                if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_Random_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Sprite_btn_Submit":
		                Sprite_btn_Submit = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Lbl_btn_Submit":
		                Lbl_btn_Submit = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Lbl_btn_random":
		                Lbl_btn_random = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Input_Name":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Sprite_Name = _MonoBehaviours[i] as UISprite;
		                }
		                else if (_MonoBehaviours[i] is UIInput) {
		                    Input_Name = _MonoBehaviours[i] as UIInput;
		                }
		                break;

		            case "Sprite_BG_2":
		                Sprite_BG_2 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Lbl_Name":
		                Lbl_Name = _MonoBehaviours[i] as UILabel;
		                break;
		        #endregion

		        #region Info_Panel_4
		            case "Sprite_ICON":
		                Sprite_ICON = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Lbl_Info_4":
		                Lbl_Info_4 = _MonoBehaviours[i] as UILabel;
		                break;
		        #endregion

		        #region Info_Panel_5
		            case "Lbl_Info_5_1":
		                Lbl_Info_5_1 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Lbl_Info_5_2":
		                Lbl_Info_5_2 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Lbl_Info_6":
		                Lbl_Info_6 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Sprite_BG_4":
		                if (_MonoBehaviours[i] is UISprite) {
		                    Sprite_BG_4 = _MonoBehaviours[i] as UISprite;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Sprite_BG_4_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Sprite_Road":
		                Sprite_Road = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Quant1":
		                Sprite_Quant1 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Quant2":
		                Sprite_Quant2 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Quant3":
		                Sprite_Quant3 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Quant4":
		                Sprite_Quant4 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Quant5":
		                Sprite_Quant5 = _MonoBehaviours[i] as UISprite;
		                break;
		                
		            case "Sprite_Quant6":
		                Sprite_Quant6 = _MonoBehaviours[i] as UISprite;
		                break;
		            
		            case "Sprite_Quant7":
		                Sprite_Quant7 = _MonoBehaviours[i] as UISprite;
		                break;
		                
		            case "Sprite_BackButton":
		                Sprite_BackButton = _MonoBehaviours[i] as UISprite;
		                break;
		        #endregion

		        #region Info_Panel_6
		            case "Sprite_BG_5":
		                if (_MonoBehaviours[i] is UISprite) {
		                    Sprite_BG_5 = _MonoBehaviours[i] as UISprite;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Sprite_BG_5_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

                    case "Sprite_BG_6":
                        if(_MonoBehaviours[i] is UISprite) {
                            Sprite_BG_6 = _MonoBehaviours[i] as UISprite;
                        }
                        else if(_MonoBehaviours[i] is UIButtonDelegate) {
                            Sprite_BG_6_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
                        }
                        break;
		        #endregion

		        #region Info_Panel_7
		            case "Lbl_Info_7":
		                Lbl_Info_7 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Sprite_InfoIcon":
		                Sprite_InfoIcon = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_BG_7":
		                if (_MonoBehaviours[i] is UISprite) {
		                    Sprite_BG_7 = _MonoBehaviours[i] as UISprite;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Sprite_BG_7_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;
		        #endregion

		        #region Info_Panel_8
		            case "Lbl_Info_8":
		                Lbl_Info_8 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Sprite_HeadIcon":
		                Sprite_HeadIcon = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Btn_Change":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Btn_Change = _MonoBehaviours[i] as UIButton;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_Change_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Btn_ChangeOK":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Btn_ChangeOK = _MonoBehaviours[i] as UIButton;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_ChangeOK_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Lbl_btn_Change":
		                Lbl_btn_Change = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Lbl_btn_ChangeOK":
		                Lbl_btn_ChangeOK = _MonoBehaviours[i] as UILabel;
		                break;
		        #endregion

		        #region Info_Panel_9
		            case "Btn_feedBack_Back":
		                if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_feedBack_Back_delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                    // Tag 0 sends CloseFeedBack down its plain close branch; the
		                    // background delegate below gets the same tag.
		                    Btn_feedBack_Back_delegate.Tag = 0;
		                }
		                break;

		            case "Lbl_feedback":
		                if (_MonoBehaviours[i] is UILabel) {
		                    Lbl_feedback = _MonoBehaviours[i] as UILabel;
		                }
		                break;

		            case "Btn_feedBack_Lbl_Get":
		                if (_MonoBehaviours[i] is UILabel) {
		                    Btn_feedBack_Lbl_Get = _MonoBehaviours[i] as UILabel;
		                }
		                break;

		            case "Btn_feedBack_Lbl_Diamond":
		                if (_MonoBehaviours[i] is UILabel) {
		                    Btn_feedBack_Lbl_Diamond = _MonoBehaviours[i] as UILabel;
		                }
		                break;

		            case "SSprite_Btn_feedBack_Diamond":
		                if (_MonoBehaviours[i] is UISprite) {
		                    SSprite_Btn_feedBack_Diamond = _MonoBehaviours[i] as UISprite;
		                }
		                break;

		            case "SSprite_Btn_feedBack_Like":
		                if (_MonoBehaviours[i] is UISprite) {
		                    SSprite_Btn_feedBack_Like = _MonoBehaviours[i] as UISprite;
		                }
		                break;

		            case "Lbl_NoThankQ":
		                if (_MonoBehaviours[i] is UILabel) {
		                    Lbl_NoThankQ = _MonoBehaviours[i] as UILabel;
		                }
		                break;

		            case "Btn_feedBack_NoThankQ":
		                if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_feedBack_NoThankQ_delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                    // Tag 1 selects the decline branch of CloseFeedBack.
		                    Btn_feedBack_NoThankQ_delegate.Tag = 1;
		                }
		                break;

		            case "Lbl_FeedBack_FiveStar_Now":
		                if (_MonoBehaviours[i] is UILabel) {
		                    Lbl_FeedBack_FiveStar_Now = _MonoBehaviours[i] as UILabel;
		                }
		                break;

		            case "SSprite_Three_Diamond_BG":
		                if (_MonoBehaviours[i] is UISprite) {
		                    SSprite_Three_Diamond_BG = _MonoBehaviours[i] as UISprite;
		                }
		                break;

		            case "SSprite_feedBack_BBG":
		                if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    SSprite_feedBack_BBG_delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                    SSprite_feedBack_BBG_delegate.Tag = 0;
		                }
		                break;

		            case "Btn_feedBack":
		                if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_feedBack_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                    // Tag 2 selects the CloseFeedBack branch that calls OpenFeedBackShop.
		                    Btn_feedBack_Delegate.Tag = 2;
		                }
		                break;

		            //Info 10
		            case "Btn_Submit2":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Btn_Submit2 = _MonoBehaviours[i] as UIButton;
		                }
		                else if (_MonoBehaviours[i] is UIButtonScale) {
		                    Btn_Submit2_Scale = _MonoBehaviours[i] as UIButtonScale;
		                }
		                else if (_MonoBehaviours[i] is UIButtonOffset) {
		                    Btn_Submit2_Offset = _MonoBehaviours[i] as UIButtonOffset;
		                }
		                else if (_MonoBehaviours[i] is UIButtonSound) {
		                    Btn_Submit2_Sound = _MonoBehaviours[i] as UIButtonSound;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_Submit2_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Sprite_btn_Submit2":
		                Sprite_btn_Submit2 = _MonoBehaviours[i] as UISprite;
		                break;

                    case "Sprite_btn_D_Submit2":
		                Sprite_btn_D_Submit2 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Lbl_btn_Submit2":
		                Lbl_btn_Submit2 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Btn_Later":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Btn_Later = _MonoBehaviours[i] as UIButton;
		                }
		                else if (_MonoBehaviours[i] is UIButtonScale) {
		                    Btn_Later_Scale = _MonoBehaviours[i] as UIButtonScale;
		                }
		                else if (_MonoBehaviours[i] is UIButtonOffset) {
		                    Btn_Later_Offset = _MonoBehaviours[i] as UIButtonOffset;
		                }
		                else if (_MonoBehaviours[i] is UIButtonSound) {
		                    Btn_Later_Sound = _MonoBehaviours[i] as UIButtonSound;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_Later_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Sprite_btn_Later":
		                Sprite_btn_Later = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Lbl_btn_Later":
		                Lbl_btn_Later = _MonoBehaviours[i] as UILabel;
		                break;
		        #endregion

                #region Info_Panel_10
		            case "Btn_Later_Info10":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Btn_Later_Info10 = _MonoBehaviours[i] as UIButton;
		                }
		                else if (_MonoBehaviours[i] is UIButtonScale) {
		                    Btn_Later_Info10_Scale = _MonoBehaviours[i] as UIButtonScale;
		                }
		                else if (_MonoBehaviours[i] is UIButtonOffset) {
		                    Btn_Later_Info10_Offset = _MonoBehaviours[i] as UIButtonOffset;
		                }
		                else if (_MonoBehaviours[i] is UIButtonSound) {
		                    Btn_Later_Info10_Sound = _MonoBehaviours[i] as UIButtonSound;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_Later_Info10_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Sprite_btn_Later_Info10":
		                Sprite_btn_Later_Info10 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Lbl_btn_Later_Info10":
		                Lbl_btn_Later_Info10 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Btn_Submit_Info10":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Btn_Submit_Info10 = _MonoBehaviours[i] as UIButton;
		                }
		                else if (_MonoBehaviours[i] is UIButtonScale) {
		                    Btn_Submit_Info10_Scale = _MonoBehaviours[i] as UIButtonScale;
		                }
		                else if (_MonoBehaviours[i] is UIButtonOffset) {
		                    Btn_Submit_Info10_Offset = _MonoBehaviours[i] as UIButtonOffset;
		                }
		                else if (_MonoBehaviours[i] is UIButtonSound) {
		                    Btn_Submit_Info10_Sound = _MonoBehaviours[i] as UIButtonSound;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_Submit_Info10_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Sprite_btn_Submit_Info10":
		                Sprite_btn_Submit_Info10 = _MonoBehaviours[i] as UISprite;
		                break;

                    case "Sprite_btn_D_Submit_Info10":
		                Sprite_btn_D_Submit_Info10 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Lbl_btn_Submit_Info10":
		                Lbl_btn_Submit_Info10 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Btn_Next":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Btn_Next = _MonoBehaviours[i] as UIButton;
		                }
		                else if (_MonoBehaviours[i] is UIButtonScale) {
		                    Btn_Next_Scale = _MonoBehaviours[i] as UIButtonScale;
		                }
		                else if (_MonoBehaviours[i] is UIButtonOffset) {
		                    Btn_Next_Offset = _MonoBehaviours[i] as UIButtonOffset;
		                }
		                else if (_MonoBehaviours[i] is UIButtonSound) {
		                    Btn_Next_Sound = _MonoBehaviours[i] as UIButtonSound;
		                }
		                else if (_MonoBehaviours[i] is UIButtonDelegate) {
		                    Btn_Next_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                }
		                break;

		            case "Sprite_btn_Next":
		                Sprite_btn_Next = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Lbl_btn_Next":
		                Lbl_btn_Next = _MonoBehaviours[i] as UILabel;
		                break;
		                
		            case "Input_Name_Info10":
		                if (_MonoBehaviours[i] is UIButton) {
		                    Sprite_Name_Info10 = _MonoBehaviours[i] as UISprite;
		                }
		                else if (_MonoBehaviours[i] is UIInput) {
		                    Input_Name_Info10 = _MonoBehaviours[i] as UIInput;
		                }
		                break;

		            case "Lbl_Code":
		                Lbl_Code = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Lbl_FbName":
		                Lbl_FbName = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Lbl_Info_10":
		                Lbl_Info_10 = _MonoBehaviours[i] as UILabel;
		                break;

		            case "Sprite_BG_10":
		                Sprite_BG_10 = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_FBBG":
		                Sprite_FBBG = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Line":
		                Sprite_Line = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Sprite_Rose":
		                Sprite_Rose = _MonoBehaviours[i] as UISprite;
		                break;

		            case "Texture_FB":
		                Texture_FB = _MonoBehaviours[i] as UITexture;
		                break;
                #endregion

                #region Info_Panel_11

                    case "Lbl_11_Info":
		                        Lbl_11_Info = _MonoBehaviours[i] as UILabel;
		                        break;

                    case "Lbl_11_01":
		                        Lbl_11_01 = _MonoBehaviours[i] as UILabel;
		                        break;

                    case "Lbl_11_02":
		                        Lbl_11_02 = _MonoBehaviours[i] as UILabel;
		                        break;

                    case "Lbl_11_03":
		                        Lbl_11_03 = _MonoBehaviours[i] as UILabel;
		                        break;

                    case "Sprite_11_01":
		                        if (_MonoBehaviours[i] is UISprite) {
		                            Sprite_11_01 = _MonoBehaviours[i] as UISprite;
		                        }
		                        break;
                            case "Sprite_11_02":
		                        if (_MonoBehaviours[i] is UISprite) {
		                            Sprite_11_02 = _MonoBehaviours[i] as UISprite;
		                        }
		                        break;
                            case "Sprite_11_03":
		                        if (_MonoBehaviours[i] is UISprite) {
		                            Sprite_11_03 = _MonoBehaviours[i] as UISprite;
		                        }
		                        break;
                            case "Sprite_11_Bg":
		                        if (_MonoBehaviours[i] is UIButtonDelegate) {
		                            Sprite_BG_11_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
		                        }
		                        break;
                #endregion

                #region Info_Panel_12
                    case "Lbl_Info_12":
		                Lbl_Info_12 = _MonoBehaviours[i] as UILabel;
		                break;

                    case "Sprite_BG_12":
                        if(_MonoBehaviours[i] is UIButtonDelegate) {
                            Sprite_BG_12_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
                        }
                        break;
                #endregion

                #region Info_Panel_13
                    case "Sprite_Troop_Win":
		                Sprite_Troop_Win = _MonoBehaviours[i] as UISprite;
		                break;
                    case "Sprite_Troop_Lose":
                        Sprite_Troop_Lose = _MonoBehaviours[i] as UISprite;
		                break;
                    case "Sprite_TroopKind_Win":
                        Sprite_TroopKind_Win = _MonoBehaviours[i] as UISprite;
		                break;
                    case "Sprite_TroopKind_Lose":
                        Sprite_TroopKind_Lose = _MonoBehaviours[i] as UISprite;
		                break;
                    case "Sprite_Arrow":
		                Sprite_Arrow = _MonoBehaviours[i] as UISprite;
		                break;

                    case "Sprite_BG_13":
                        if(_MonoBehaviours[i] is UISprite) {
                            Sprite_BG_13 = _MonoBehaviours[i] as UISprite;
                        }
                        else if(_MonoBehaviours[i] is UIButtonDelegate) {
                            Sprite_BG_13_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
                        }
                        break;

                    case "Btn13_Submit":
                        if(_MonoBehaviours[i] is UIButton) {
                            Btn13_Submit = _MonoBehaviours[i] as UIButton;
                        }
                        else if(_MonoBehaviours[i] is UIButtonScale) {
                            Btn13_Submit_Scale = _MonoBehaviours[i] as UIButtonScale;
                        }
                        else if(_MonoBehaviours[i] is UIButtonOffset) {
                            Btn13_Submit_Offset = _MonoBehaviours[i] as UIButtonOffset;
                        }
                        else if(_MonoBehaviours[i] is UIButtonSound) {
                            Btn13_Submit_Sound = _MonoBehaviours[i] as UIButtonSound;
                        }
                        else if(_MonoBehaviours[i] is UIButtonDelegate) {
                            Btn13_Submit_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
                        }
                        break;

                    case "Sprite_btn13_Submit":
                        Sprite_btn13_Submit = _MonoBehaviours[i] as UISprite;
                        break;

                    case "Lbl_btn13_Submit":
                        Lbl_btn13_Submit = _MonoBehaviours[i] as UILabel;
                        break;

                    case "Btn13_Cancel":
                        if(_MonoBehaviours[i] is UIButton) {
                            Btn13_Cancel = _MonoBehaviours[i] as UIButton;
                        }
                        else if(_MonoBehaviours[i] is UIButtonScale) {
                            Btn13_Cancel_Scale = _MonoBehaviours[i] as UIButtonScale;
                        }
                        else if(_MonoBehaviours[i] is UIButtonOffset) {
                            Btn13_Cancel_Offset = _MonoBehaviours[i] as UIButtonOffset;
                        }
                        else if(_MonoBehaviours[i] is UIButtonSound) {
                            Btn13_Cancel_Sound = _MonoBehaviours[i] as UIButtonSound;
                        }
                        else if(_MonoBehaviours[i] is UIButtonDelegate) {
                            Btn13_Cancel_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
                        }
                        break;

                    case "Sprite_btn13_Cancel":
                        Sprite_btn13_Cancel = _MonoBehaviours[i] as UISprite;
                        break;

                    case "Lbl_btn13_Cancel":
                        Lbl_btn13_Cancel = _MonoBehaviours[i] as UILabel;
                        break;

                    case "Lbl_Info_13_Title":
                        Lbl_Info_13_Title = _MonoBehaviours[i] as UILabel;
                        break;

                    case "Lbl_Info_13_Message":
                        Lbl_Info_13_Message = _MonoBehaviours[i] as UILabel;
                        break;

                    case "FakeCameraFadOutSprite":
                        FakeCameraFadOutSprite = _MonoBehaviours[i] as UISprite;
                        break;
                #endregion

                #region
                    case "Lbl_Info_14":
                        Lbl_Info_14 = _MonoBehaviours[i] as UILabel;
                        break;

                    case "Sprite_BG_14":
                        if(_MonoBehaviours[i] is UIButtonDelegate) {
                            Sprite_BG_14_Delegate = _MonoBehaviours[i] as UIButtonDelegate;
                        }
                        break;

                    case "Sprite_Up_14":
                        Sprite_Up_14 = _MonoBehaviours[i] as UISprite;
                        break;

                    case "Sprite_Down_14":
                        Sprite_Down_14 = _MonoBehaviours[i] as UISprite;
                        break;
                #endregion
            }
        }
    }
	#endregion

    /// <summary>
    /// Binding has to come before Init, because Init dereferences the bound fields straight away
    /// and any field still null there throws.
    /// </summary>
    public void Awake()
    {
        //Component Binding
        StartComponentLinks();

        //Do Init
        Init();
    }

    /// <summary>
    /// Loads fixed sprites and texts, captures default transforms, hides every panel and wires the
    /// click handlers. Handlers assigned with = replace whatever the delegate held before.
    /// OnClick_Change, OnClick_ChangeOK and the Info 13 and 14 background handlers are appended
    /// with += instead, so calling this public method a second time would make those fire twice per
    /// click. At the end it asks the social layer for app requests when the Facebook SDK reports a
    /// logged-in user.
    /// </summary>
    public void Init()
    {
        GlobalFunction.SetSprite(Sprite_ICON, "P036", string.Empty);
        GlobalFunction.SetSprite(Sprite_Troop_1, "PR001", string.Empty);
        GlobalFunction.SetSprite(Sprite_Troop_2, "PR002", string.Empty);
        GlobalFunction.SetSprite(Sprite_Troop_3, "PR003", string.Empty);
        GlobalFunction.SetSprite(Sprite_Quant1, "P107", string.Empty);
        GlobalFunction.SetSprite(Sprite_Quant2, "ICON_035", string.Empty);
        GlobalFunction.SetSprite(Sprite_Quant3, "ICON_012", string.Empty);
        GlobalFunction.SetSprite(Sprite_Quant4, "P106", string.Empty);
        GlobalFunction.SetSprite(Sprite_Quant5, "P104", string.Empty);
        GlobalFunction.SetSprite(Sprite_Quant6, "ICON_035", string.Empty);
        GlobalFunction.SetSprite(Sprite_Quant7, "ICON_010", string.Empty);
        GlobalFunction.SetSprite(Sprite_BackButton, "BTN_004_N", string.Empty);
        GlobalFunction.SetSprite(SSprite_Three_Diamond_BG, "SALE001");

        GlobalFunction.SetSprite(Sprite_11_01, "P223");
        GlobalFunction.SetSprite(Sprite_11_02, "P118");
        GlobalFunction.SetSprite(Sprite_11_03, "P040");

        // Resizes the three troop sprites to the native size of the sprites that SetSprite has
        // just put in.
        Sprite_Troop_1.MakePixelPerfect();
        Sprite_Troop_2.MakePixelPerfect();
        Sprite_Troop_3.MakePixelPerfect();

        //Find GameObject Empty
        Empty_Info_1 = gameObject.transform.FindChild(EMPTY_NAME_1).gameObject;
        Empty_Info_2 = gameObject.transform.FindChild(EMPTY_NAME_2).gameObject;
        Empty_Info_3 = gameObject.transform.FindChild(EMPTY_NAME_3).gameObject;
        Empty_Info_4 = gameObject.transform.FindChild(EMPTY_NAME_4).gameObject;
        Empty_Info_5 = gameObject.transform.FindChild(EMPTY_NAME_5).gameObject;
        Empty_Info_6 = gameObject.transform.FindChild(EMPTY_NAME_6).gameObject;
        Empty_Info_7 = gameObject.transform.FindChild(EMPTY_NAME_7).gameObject;
        Empty_Info_8 = gameObject.transform.FindChild(EMPTY_NAME_8).gameObject;
        Empty_Info_9 = gameObject.transform.FindChild(EMPTY_NAME_9).gameObject;
        Empty_Info_10 = gameObject.transform.FindChild(EMPTY_NAME_10).gameObject;
        Empty_Info_11 = gameObject.transform.FindChild(EMPTY_NAME_11).gameObject;
        Empty_Info_12 = gameObject.transform.FindChild(EMPTY_NAME_12).gameObject;
        Empty_Info_13 = gameObject.transform.FindChild(EMPTY_NAME_13).gameObject;
        Empty_Info_14 = gameObject.transform.FindChild(EMPTY_NAME_14).gameObject;

        // Every panel starts hidden; Open turns on only what the chosen style needs.
        Empty_Info_1.SetActive(false);
        Empty_Info_2.SetActive(false);
        Empty_Info_3.SetActive(false);
        Empty_Info_4.SetActive(false);
        Empty_Info_5.SetActive(false);
        Empty_Info_6.SetActive(false);
        Empty_Info_7.SetActive(false);
        Empty_Info_8.SetActive(false);
        Empty_Info_9.SetActive(false);
        Empty_Info_10.SetActive(false);
        Empty_Info_11.SetActive(false);
        Empty_Info_12.SetActive(false);
        Empty_Info_13.SetActive(false);
        Empty_Info_14.SetActive(false);

        //Set UIInput Info
        Input_Name.label = Lbl_Name;
        // Limits typing to 14 characters, the same bound OnClick_Submit applies to non-Chinese
        // names. The invite code input below gets 10, which matches the checks in OnClick_Submit
        // and OnClick_Submit_Info10.
        Input_Name.maxChars = 14;

        // Text typed into the Info 10 input appears in Lbl_Code, and OnClick_Submit_Info10 reads
        // the code from that label.
        Input_Name_Info10.label = Lbl_Code;
        Input_Name_Info10.maxChars = 10;

        // Takes the delegate from the panel root, not from a named child, so clicks anywhere on
        // panel 2 reach it. After it is cleared, such a click does nothing until an Open case sets
        // a handler.
        Empty_Info_2_Delegate = Empty_Info_2.GetComponent<UIButtonDelegate>();
        Empty_Info_2_Delegate.OnClick_Event = null; //Important!

        //Btn Event          
        Lbl_btn_Submit.text = "完成";
        Lbl_btn_random.text = "隨機";
        Lbl_Name.text = "            請在此輸入名字";
        Lbl_btn_Change.text = "更換";
        Lbl_btn_ChangeOK.text = "確認";


        // The name panel and the alliance code panel share OnClick_Submit, which tells the two
        // uses apart by _NowStep.
        Btn_Submit_Delegate.OnClick_Event = OnClick_Submit;
        Btn_Random_Delegate.OnClick_Event = OnClick_RandomName;
        Btn_Submit2_Delegate.OnClick_Event = OnClick_Submit;
        Lbl_btn_Submit2.text = "提交";

        // The Later buttons on the name panel and on Info 10 both go through OnClick_Back. That
        // handler runs the tutorial chain only on step 51 and otherwise just closes.
        Btn_Later_Delegate.OnClick_Event = OnClick_Back;
        Lbl_btn_Later.text = "稍後";
        // The Explore panel texts come from mail table entries 35 to 38. They are set once here,
        // not on each Open.
        Lbl_11_Info.text = Main.TableManager.GetMailData(35).message;
        Lbl_11_01.text = Main.TableManager.GetMailData(36).message;
        Lbl_11_02.text = Main.TableManager.GetMailData(37).message;
        Lbl_11_03.text = Main.TableManager.GetMailData(38).message;

        Btn_Change_Delegate.OnClick_Event += OnClick_Change;
        Btn_ChangeOK_Delegate.OnClick_Event += OnClick_ChangeOK;

        // Every panel background click goes to OnClick_UI, which decides from _NowStep what the
        // click means.
        Sprite_BG_3_Delegate.OnClick_Event = OnClick_UI;
        Sprite_BG_1_Delegate.OnClick_Event = OnClick_UI;
        Sprite_BG_4_Delegate.OnClick_Event = OnClick_UI;
        Sprite_BG_5_Delegate.OnClick_Event = OnClick_UI;
        SSprite_BG_5_Delegate.OnClick_Event = OnClick_UI;
        Sprite_BG_6_Delegate.OnClick_Event = OnClick_UI;
        Sprite_BG_7_Delegate.OnClick_Event = OnClick_UI;
        Sprite_BG_11_Delegate.OnClick_Event = OnClick_UI;
        Sprite_BG_12_Delegate.OnClick_Event = OnClick_UI;

        Sprite_BG_13_Delegate.OnClick_Event += OnClick_UI;
        Sprite_BG_14_Delegate.OnClick_Event += OnClick_UI;

        Btn_Next_Delegate.OnClick_Event = OnClick_Next;
        Btn_Later_Info10_Delegate.OnClick_Event = OnClick_Back;
        Btn_Submit_Info10_Delegate.OnClick_Event = OnClick_Submit_Info10;

        // The Info 13 buttons react only on step 73; see OnClick_Submit_Info13 and
        // OnClick_Cancel_Info13.
        Btn13_Submit_Delegate.OnClick_Event = OnClick_Submit_Info13;
        Btn13_Cancel_Delegate.OnClick_Event = OnClick_Cancel_Info13;

        //Info 9
        Lbl_feedback.text = "評價";
        Btn_feedBack_Lbl_Get.text = "領取";
        // The reward amount is read once at init from table parameter 105 and shown as plain text.
        Btn_feedBack_Lbl_Diamond.text = Main.TableManager.GetParm(105).N1.ToString();
        Lbl_NoThankQ.text = "晚點再做評價";
        Lbl_FeedBack_FiveStar_Now.text = "現 在 評 價 獲 得 鑽 石";

        Btn_feedBack_Back_delegate.OnClick_Event = CloseFeedBack;
        Btn_feedBack_NoThankQ_delegate.OnClick_Event = CloseFeedBack;
        SSprite_feedBack_BBG_delegate.OnClick_Event = CloseFeedBack;
        Btn_feedBack_Delegate.OnClick_Event = CloseFeedBack;

        //ICon
        npcid = GlobalFunction.Int_To_Byte(NGUITools.RandomRange(MIN_NPC_ID, MAX_NPC_ID));
        // Builds the sprite name from the id padded to three digits, so npcid 7 gives P007. The
        // atlas holding that name is loaded before the name is set, so the sprite is looked up in
        // the right atlas.
        string _spritename = string.Format("P{0:000}", npcid);
        Sprite_HeadIcon.atlas = Main.TextureManager.GetAtlasFromTexture(_spritename);
        Sprite_HeadIcon.spriteName = _spritename;
        Sprite_HeadIcon.MakePixelPerfect();
        // Saved before any Open moves the icon, so Open and RefreshInfo1UI can put it back.
        Icon_Pos_Default = Sprite_ICON.transform.localPosition;

        DEFAULT_INFO1_BG_SCALE = Sprite_BG_1.cachedTransform.localScale;

        if (FB.IsLoggedIn == true)
        {
            Main.ISocial.IGetAppRequest();
        }

    }

    #endregion

    #region --UIMethod--

    /// <summary>
    /// Sets both the layout and the step in shared static state. It must be called before Open,
    /// which reads both at once. The values also remain for any later instance.
    /// </summary>
    public static void SetUIStyle(UIStyle Style, ushort InfoID)
    {
        _NowStyle = Style;                                //取得當下使用的UI類型
        _NowStep = InfoID;                                //取得當下使用的王國資訊訊息
    }

    /// <summary>
    /// Stores a mail id to show instead of the step text, for the next GetInfoString call only.
    /// Passing 0 cancels an override that is still pending.
    /// </summary>
    public static void SetInfoStringId(ushort SpecifyID)
    {
        _SpecifyString = SpecifyID;
    }

    /// <summary>
    /// Changes only the layout and keeps the previous step, so text lookup and click handling still
    /// use the last InfoID.
    /// </summary>
    public static void SetUIStyle(UIStyle Style)
    {
        _NowStyle = Style;                                //取得當下使用的UI類型
    }

    /// <summary>
    /// Fills the Info 13 winner and loser pictures from the unit table. Each side gets an army-type
    /// badge from the entry's Kind and ArmyType, and a unit picture through SetupSprite. Rotation
    /// is reset to identity before the optional 180-degree turn around Y, so a flip from an earlier
    /// call never carries over. Because the method is static, it can only work once some instance
    /// has bound the static sprite fields.
    /// </summary>
    public static void SetAntiTroopPic(byte WinID,byte LoseID, bool WinRotate = false, bool LoseRotate = false)
    {
        DataInfo d;
        d = Main.TableManager.GetDataInfo(WinID);
        GlobalFunction.SetSprite(Sprite_TroopKind_Win, GlobalFunction.GetUnit_Army_TYPE_PicName(d.Kind,d.ArmyType), string.Empty);
        GlobalFunction.SetupSprite(Sprite_Troop_Win, WinID, GlobalFunction.GetUnitPicName,true);
        // Ids above 100 get a fixed 95 by 95 scale. For lower ids this method does not touch the
        // scale.
        if(WinID > 100)
        {
            Sprite_Troop_Win.cachedTransform.localScale = new Vector3(95, 95, 1);
        }
        Sprite_Troop_Win.cachedTransform.localRotation = Quaternion.Euler(0,0,0);
        if(WinRotate == true)
        {
            Sprite_Troop_Win.cachedTransform.localRotation = Quaternion.Euler(0,180,0);
        }

        
        d = Main.TableManager.GetDataInfo(LoseID);
        GlobalFunction.SetSprite(Sprite_TroopKind_Lose, GlobalFunction.GetUnit_Army_TYPE_PicName(d.Kind,d.ArmyType), string.Empty);
        GlobalFunction.SetupSprite(Sprite_Troop_Lose, LoseID, GlobalFunction.GetUnitPicName,true);
        if(LoseID > 100)
        {
            Sprite_Troop_Lose.cachedTransform.localScale = new Vector3(95, 95, 1);
        }
        Sprite_Troop_Lose.cachedTransform.localRotation = Quaternion.Euler(0,0,0);
        if(LoseRotate == true)
        {
            Sprite_Troop_Lose.cachedTransform.localRotation = Quaternion.Euler(0,180,0);
        }
        

    }

    /// <summary>
    /// Static like SetAntiTroopPic, and likewise it needs an instance to have bound Sprite_Up_14
    /// and Sprite_Down_14 first.
    /// </summary>
    public static void SetSkillPic()
    {
        GlobalFunction.SetSprite(Sprite_Up_14, "GS_000");
        GlobalFunction.SetSprite(Sprite_Down_14, "I010");
    }


    /// <summary>
    /// Shows the panel chosen by _NowStyle with the text for _NowStep. The text is read first,
    /// which also uses up any SetInfoStringId override. Next it hides the panels and puts the
    /// shared name-panel widgets back in their default layout, and only then runs the style switch.
    /// The reset is needed because the Name style moves the same label, button, input and
    /// background elsewhere; without it, those moves would carry into the Alliance layouts.
    /// </summary>
    public override void Open()
    {
        base.Open();
        //取得當下顯示的資訊
        string _str = GetInfoString();

        //設置空物件
        Empty_Info_1.SetActive(false);
        // Empty_Info_11 is not part of this reset. The Explore style turns it on, and Init or
        // OnClick_UI on step 62 turns it off again.
        Empty_Info_2.SetActive(false);
        Empty_Info_3.SetActive(false);
        Empty_Info_4.SetActive(false);
        Empty_Info_5.SetActive(false);
        Empty_Info_6.SetActive(false);
        Empty_Info_7.SetActive(false);
        Empty_Info_8.SetActive(false);
        Empty_Info_9.SetActive(false);
        Empty_Info_10.SetActive(false);
        Empty_Info_12.SetActive(false);
        Empty_Info_13.SetActive(false);
        Empty_Info_14.SetActive(false);

        // These values form the default layout of the name panel; the Name case below replaces
        // them with its own.
        Lbl_Info_2.pivot = UIWidget.Pivot.Top;
        Lbl_Info_2.transform.localPosition = new Vector3(0, +80, -10);
        Btn_Submit.transform.localPosition = new Vector3(0, -68, -1);
        Input_Name.transform.localPosition = new Vector3(0f, 7f, -1);
        Input_Name.transform.localScale = new Vector3(450f, 60f, 1);

        Sprite_BG_2.transform.localPosition = Vector3.zero;
        Sprite_BG_2.transform.localScale = new Vector3(500f, 260, 1);
        Lbl_Name.pivot = UIWidget.Pivot.TopLeft;
        Lbl_Name.transform.localPosition = new Vector3(-220, 25, -10);
        // The random-name button is hidden by default; only the Name style below shows it.
        GlobalFunction.SetActiveCarefully(Btn_Random_Delegate.gameObject, false);

        // Undoes an Explore position or a RefreshInfo1UI placement left over from an earlier
        // opening.
        Sprite_ICON.transform.localPosition = Icon_Pos_Default;
        switch (_NowStyle)
        {
            case UIStyle.Info:
                Empty_Info_1.SetActive(true);
                Lbl_Info_1.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                // Must run after the text is set, because it sizes the background from the label's
                // measured height.
                RefreshInfo1UI(Lbl_Info_1);
                break;

            case UIStyle.Name:
                Empty_Info_2.SetActive(true);
                Lbl_Info_2.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                Btn_Submit.gameObject.SetActive(true);
                Btn_Submit2.gameObject.SetActive(false);
                Btn_Later.gameObject.SetActive(false);


                // The Name layout moves the shared widgets to positions used only by this style.
                // The reset above restores them for every other style.
                Lbl_Info_2.pivot = UIWidget.Pivot.TopLeft;
                Lbl_Info_2.transform.localPosition = new Vector3(-219, 80, -10);
                Btn_Submit.transform.localPosition = new Vector3(126, -146, -1);
                Input_Name.transform.localPosition = new Vector3(0f, -49f, -1);
                Input_Name.transform.localScale = new Vector3(450f, 88f, 1);

                Sprite_BG_2.transform.localPosition = new Vector3(0, -42, 0);
                Sprite_BG_2.transform.localScale = new Vector3(537f, 341, 1);
                Lbl_Name.pivot = UIWidget.Pivot.Top;
                Lbl_Name.transform.localPosition = new Vector3(0, -31, -10);

                GlobalFunction.SetActiveCarefully(Btn_Random_Delegate.gameObject, true);

                // Pre-fills the input with a random name. The null sender and event arguments do
                // no harm, because OnClick_RandomName does not read them.
                OnClick_RandomName(null, null);
                break;
            case UIStyle.Troop:
                Empty_Info_3.SetActive(true);
                Lbl_Info_3.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.Build:
                Empty_Info_4.SetActive(true);
                Lbl_Info_4.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.Quant:
                Empty_Info_5.SetActive(true);
                Lbl_Info_5_1.text = _str;
                // Second text of the Quant panel, which differs from the first only for step 36.
                // The first GetInfoString call has already used up any override, so this call
                // reads the step table.
                Lbl_Info_5_2.text = GetInfoString(GetInfoString_TwoMessage);
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.TroopEnough:
                Empty_Info_6.SetActive(true);
                Lbl_Info_6.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.IconAndTalk:
                Empty_Info_7.SetActive(true);
                Lbl_Info_7.text = _str;
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            // Explicitly hides the feedback panel too, although the reset above has already done
            // so.
            case UIStyle.SelectHeadIcon:
                Empty_Info_8.SetActive(true);
                Empty_Info_9.SetActive(false);
                Lbl_Info_8.text = _str;
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;

            case UIStyle.FeedBack:
                Empty_Info_9.SetActive(true);
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = null;
                // The feedback layout hides the reward label, the diamond count and icon, the
                // headline and the diamond background. That leaves the like button, placed at the
                // panel origin by the last line of this case.
                SSprite_Btn_feedBack_Like.cachedTransform.localPosition = new Vector3(-50, 0, 0);
                Btn_feedBack_Lbl_Get.gameObject.SetActive(false);
                Btn_feedBack_Lbl_Diamond.gameObject.SetActive(false);
                SSprite_Btn_feedBack_Diamond.gameObject.SetActive(false);

                Lbl_FeedBack_FiveStar_Now.gameObject.SetActive(false);
                SSprite_Three_Diamond_BG.gameObject.SetActive(false);

                SSprite_Btn_feedBack_Like.cachedTransform.localPosition = new Vector3(0, 0, 0);


                break;

            case UIStyle.Alliance:
                // Reuses the name panel for an invitation code. A fixed prompt replaces the step
                // text and the input is emptied. Btn_Submit2 takes the place of Btn_Submit, and a
                // click on the panel itself goes to OnClick_Back.
                Lbl_Info_2.text = "輸入邀請碼";
                Lbl_Name.text = "     請在此輸入邀請碼!";
                Input_Name.defaultText = "     請在此輸入邀請碼!";
                Input_Name.text = string.Empty;
                Empty_Info_2.SetActive(true);
                Sprite_ICON.gameObject.SetActive(true);
                Btn_Submit2.gameObject.SetActive(true);
                Btn_Submit.gameObject.SetActive(false);
                Btn_Later.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = OnClick_Back;
                break;

            case UIStyle.Alliance2:                
                // Checks whether inviter data has already arrived. If it has, the Info 10 panel
                // lets the user browse the inviters; if not, the name panel is reused for typing a
                // code, with Submit and Later buttons.
                if (Main.ISocial.IWhoInvitedU_Info != null)
                {
                    //如果 fb id有填過價碼
                    Sprite_ICON.gameObject.SetActive(true);
                    Lbl_Info_10.text = "輸入邀請碼";
                    Empty_Info_10.SetActive(true);
                    
                }
                else
                {
                    //如果 fb id 沒有填過價碼
                    Lbl_Info_2.text = "輸入邀請碼";

                    Lbl_Name.text = "     請在此輸入邀請碼!";
                    Input_Name.defaultText = "     請在此輸入邀請碼!";
                    Input_Name.text = string.Empty;
                    Empty_Info_2.SetActive(true);
                    Sprite_ICON.gameObject.SetActive(true);
                    Btn_Submit.gameObject.SetActive(false);
                    Btn_Submit2.gameObject.SetActive(true);
                    Btn_Later.gameObject.SetActive(true);
                    Empty_Info_2_Delegate.OnClick_Event = null;

                    Sprite_btn_D_Submit2.gameObject.SetActive(false);
                    Lbl_btn_Submit2.text = "提交";
                }
                break;

            case UIStyle.Explore:
                // Moves the icon to the Explore position and shows panel 11. The icon's visibility
                // stays as the previous opening left it.
                Sprite_ICON.transform.localPosition = Icon_Pos_Info11;
                Empty_Info_1.SetActive(false);
                Empty_Info_11.SetActive(true);
                break;
            case UIStyle.AntiTroop:
                // Neither this style nor UseSkill changes Sprite_ICON's visibility, so it keeps
                // whatever the previous opening left.
                Empty_Info_12.SetActive(true);
                Lbl_Info_12.text = _str;
                break;
                
            case UIStyle.MessageBox:
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_13.SetActive(true);
                Lbl_Info_13_Title.text = "訊息";
                // The bracketed hex prefix is an NGUI colour tag, applied to the second line of
                // the message.
                Lbl_Info_13_Message.text = "是否進行新手教學？\n[FE4847](如果跳過，將無法獲得新手獎勵!)";

                // Both buttons are shown for the choice; their handlers act only on step 73.
                Btn13_Submit_Delegate.gameObject.SetActive(true);
                Btn13_Cancel_Delegate.gameObject.SetActive(true);
                Lbl_btn13_Submit.text = "進行";
                Lbl_btn13_Cancel.text = "跳過";
                break;
            case UIStyle.MessageBox2:
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_13.SetActive(true);
                Lbl_Info_13_Title.text = "訊息";
                Lbl_Info_13_Message.text = _str;

                // MessageBox2 has no buttons. The only way out is the Sprite_BG_13 click, which
                // Init routes to OnClick_UI.
                Btn13_Submit_Delegate.gameObject.SetActive(false);
                Btn13_Cancel_Delegate.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;

            case UIStyle.UseSkill:
                Empty_Info_14.SetActive(true);
                Lbl_Info_14.text = _str;
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Chooses panels the same way as Open() but does less setup. It does not reset the name-panel
    /// layout or resize the Info background, and its Name case neither shows the random button nor
    /// pre-fills a name. Its Alliance case shows Btn_Submit instead of Btn_Submit2. Its Alliance2
    /// branch centres Lbl_Name and leaves Btn_Later as it was. The two overloads are separate
    /// copies, so a change to one does not reach the other.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);


        //取得當下顯示的資訊
        string _str = GetInfoString();


        //設置空物件
        Empty_Info_1.SetActive(false);
        Empty_Info_2.SetActive(false);
        Empty_Info_3.SetActive(false);
        Empty_Info_4.SetActive(false);
        Empty_Info_5.SetActive(false);
        Empty_Info_6.SetActive(false);
        Empty_Info_7.SetActive(false);
        Empty_Info_8.SetActive(false);
        Empty_Info_9.SetActive(false);
        Empty_Info_10.SetActive(false);
        Empty_Info_12.SetActive(false);
        Empty_Info_13.SetActive(false);
        Empty_Info_14.SetActive(false);
        Sprite_ICON.transform.localPosition = Icon_Pos_Default;

        switch (_NowStyle)
        {
            case UIStyle.Info:
                // Unlike Open(), this overload does not call RefreshInfo1UI, so the Info
                // background keeps the size an earlier opening gave it.
                Empty_Info_1.SetActive(true);
                Lbl_Info_1.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;

            case UIStyle.Name:
                Empty_Info_2.SetActive(true);
                Lbl_Info_2.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                Btn_Submit.gameObject.SetActive(true);
                Btn_Submit2.gameObject.SetActive(false);
                Btn_Later.gameObject.SetActive(false);
                break;
            case UIStyle.Troop:
                Empty_Info_3.SetActive(true);
                Lbl_Info_3.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.Build:
                Empty_Info_4.SetActive(true);
                Lbl_Info_4.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.Quant:
                Empty_Info_5.SetActive(true);
                Lbl_Info_5_1.text = _str;
                Lbl_Info_5_2.text = GetInfoString(GetInfoString_TwoMessage);
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.TroopEnough:
                Empty_Info_6.SetActive(true);
                Lbl_Info_6.text = _str;
                Sprite_ICON.gameObject.SetActive(true);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.IconAndTalk:
                Empty_Info_7.SetActive(true);
                Lbl_Info_7.text = _str;
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.SelectHeadIcon:
                Empty_Info_8.SetActive(true);
                Empty_Info_9.SetActive(false);
                Lbl_Info_8.text = _str;
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.FeedBack:
                Empty_Info_9.SetActive(true);
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;
            case UIStyle.Alliance:
                Lbl_Info_2.text = "輸入邀請碼";
                Lbl_Name.text = "     請在此輸入邀請碼!";
                Input_Name.defaultText = "     請在此輸入邀請碼!";
                Input_Name.text = string.Empty;
                Empty_Info_2.SetActive(true);
                Sprite_ICON.gameObject.SetActive(true);
                // Here Alliance shows Btn_Submit, which is bound to the same OnClick_Submit
                // handler as Btn_Submit2.
                Btn_Submit.gameObject.SetActive(true);
                Btn_Submit2.gameObject.SetActive(false);
                Btn_Later.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = OnClick_Back;
                break;

            case UIStyle.Alliance2:
                if (Main.ISocial.IWhoInvitedU_Info != null)
                {
                    //如果 fb id有填過價碼
                    Sprite_ICON.gameObject.SetActive(true);
                    Lbl_Info_10.text = "輸入邀請碼";
                    Empty_Info_10.SetActive(true);
                    
                }
                else
                {
                    //如果 fb id 沒有填過價碼
                    Lbl_Info_2.text = "輸入邀請碼";
                    Lbl_Name.text = "     請在此輸入邀請碼!";
                    // Centres the prompt, whereas the Alliance2 branch of Open() leaves the pivot
                    // as the reset set it.
                    Lbl_Name.pivot = UIWidget.Pivot.Center;
                    Input_Name.defaultText = "     請在此輸入邀請碼!";
                    Input_Name.text = string.Empty;
                    Empty_Info_2.SetActive(true);
                    Sprite_ICON.gameObject.SetActive(true);
                    Btn_Submit.gameObject.SetActive(false);
                    Btn_Submit2.gameObject.SetActive(true);
                    Empty_Info_2_Delegate.OnClick_Event = null;

                    Sprite_btn_D_Submit2.gameObject.SetActive(false);
                    Lbl_btn_Submit2.text = "提交";
                }
                break;

            case UIStyle.Explore:
                Sprite_ICON.transform.localPosition = Icon_Pos_Info11;
                Empty_Info_1.SetActive(false);
                Empty_Info_11.SetActive(true);
                break;
            case UIStyle.AntiTroop:
                Empty_Info_12.SetActive(true);
                Lbl_Info_12.text = _str;
                break;

            case UIStyle.MessageBox:
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_13.SetActive(true);
                Lbl_Info_13_Title.text = "訊息";
                Lbl_Info_13_Message.text = "是否進行新手教學？\n[FE4847](如果跳過，將無法獲得新手獎勵!)";

                Btn13_Submit_Delegate.gameObject.SetActive(true);
                Btn13_Cancel_Delegate.gameObject.SetActive(true);
                Lbl_btn13_Submit.text = "進行";
                Lbl_btn13_Cancel.text = "跳過";
                break;
            case UIStyle.MessageBox2:
                Sprite_ICON.gameObject.SetActive(false);
                Empty_Info_13.SetActive(true);
                Lbl_Info_13_Title.text = "訊息";
                Lbl_Info_13_Message.text = _str;

                Btn13_Submit_Delegate.gameObject.SetActive(false);
                Btn13_Cancel_Delegate.gameObject.SetActive(false);
                Empty_Info_2_Delegate.OnClick_Event = null;
                break;

            case UIStyle.UseSkill:
                Empty_Info_14.SetActive(true);
                Lbl_Info_14.text = _str;
                break;
        }
    }

    /// <summary>
    /// 取得訊息 
    /// </summary>
    /// <param name="MessageType"> 訊息的類型 </param>
    string GetInfoString(byte MessageType)
    {
        // A pending override wins over the step and is cleared before the lookup, so it applies to
        // one call only. MessageType is ignored on this path.
        if (_SpecifyString != 0)
        {
            ushort _id = _SpecifyString;
            _SpecifyString = 0;

            MailData _MsgData = Main.TableManager.GetMailData(_id);
            return _MsgData.message;
        }

        // Maps step numbers to mail table ids, and the mapping is irregular: step 3 reads entry 78
        // while step 5 reads entry 4. Each case therefore has to be checked by hand when a step is
        // added. Steps without a case, such as 4 or 62, fall to the default.
        switch (_NowStep)
        {
            case 1:
                MailData _MsgData1 = Main.TableManager.GetMailData(1);
                return _MsgData1.message;
            case 2:
                MailData _MsgData2 = Main.TableManager.GetMailData(2);
                return _MsgData2.message;
            case 3:
                MailData _MsgData3 = Main.TableManager.GetMailData(78);
                return _MsgData3.message;
            case 5:
                MailData _MsgData5 = Main.TableManager.GetMailData(4);
                return _MsgData5.message;
            case 6:
                MailData _MsgData6 = Main.TableManager.GetMailData(5);
                return _MsgData6.message;
            case 7:
                MailData _MsgData7 = Main.TableManager.GetMailData(6);
                return _MsgData7.message;
            case 10:
                // Combined messages trim trailing whitespace from each part before joining, so the
                // line breaks come only from the format string. Step 10 gives entry 7, a newline,
                // then entry 77.
                return string.Format("{0}\n{1}", Main.TableManager.GetMailData(7).message.TrimEnd(), Main.TableManager.GetMailData(77).message.TrimEnd());
            case 11:
                MailData _MsgData11 = Main.TableManager.GetMailData(8);
                return _MsgData11.message;
            case 14:
                MailData _MsgData14 = Main.TableManager.GetMailData(9);
                return _MsgData14.message;
            case 18:
                MailData _MsgData18 = Main.TableManager.GetMailData(10);
                return _MsgData18.message;
            case 19:
                MailData _MsgData19 = Main.TableManager.GetMailData(12);
                return _MsgData19.message;

            case 21:
                MailData _MsgData21 = Main.TableManager.GetMailData(13);
                return _MsgData21.message;

            case 22:
                MailData _MsgData22 = Main.TableManager.GetMailData(14);
                return _MsgData22.message;

            case 25:
                MailData _MsgData25 = Main.TableManager.GetMailData(15);
                return _MsgData25.message;

            case 28:
                MailData _MsgData28 = Main.TableManager.GetMailData(16);
                return _MsgData28.message;
            case 30:
                MailData _MsgData30 = Main.TableManager.GetMailData(17);
                return _MsgData30.message;

            case 35:
                MailData _MsgData35 = Main.TableManager.GetMailData(19);
                return _MsgData35.message;

            case 36:
                // The only step whose text depends on MessageType. Normal gives entry 20 and any
                // other value gives entry 22, which the Quant panel uses for its second label.
                if (MessageType == GetInfoString_Normal)
                {
                    MailData _MsgData36_1 = Main.TableManager.GetMailData(20);
                    return _MsgData36_1.message;
                }
                else
                {
                    MailData _MsgData36_2 = Main.TableManager.GetMailData(22);
                    return _MsgData36_2.message;
                }

            case 38:
                MailData _MsgData38 = Main.TableManager.GetMailData(21);
                return _MsgData38.message;

            case 39:
                MailData _MsgData39 = Main.TableManager.GetMailData(23);
                return _MsgData39.message;

            case 40:
                MailData _MsgData40 = Main.TableManager.GetMailData(24);
                return _MsgData40.message;

            case 41:
                MailData _MsgData41 = Main.TableManager.GetMailData(25);
                return _MsgData41.message;

            case 42:
                MailData _MsgData42 = Main.TableManager.GetMailData(26);
                return _MsgData42.message;
            case 43:
                MailData _MsgData43 = Main.TableManager.GetMailData(27);
                return _MsgData43.message;

            case 45:
                 MailData _MsgData45 = Main.TableManager.GetMailData(28);
                return _MsgData45.message;
                
            case 46:
                // Literal text rather than a table lookup.
                return "請選擇排行榜圖像";


            case 47:
                MailData _MsgData47 = Main.TableManager.GetMailData(29);
                return _MsgData47.message;
                
            case 48:
                 MailData _MsgData48 = Main.TableManager.GetMailData(30);
                return _MsgData48.message;

            case 49:
                 MailData _MsgData49 = Main.TableManager.GetMailData(31);
                return _MsgData49.message;
                
            case 50:
                 MailData _MsgData50 = Main.TableManager.GetMailData(32);
                return _MsgData50.message;
                
            case 52:
                 MailData _MsgData52 = Main.TableManager.GetMailData(71);
                return _MsgData52.message;
                
            case 53:
                 MailData _MsgData53 = Main.TableManager.GetMailData(33);
                return _MsgData53.message;
                
            case 61:
                 MailData _MsgData61 = Main.TableManager.GetMailData(34);
                return _MsgData61.message;
                
            case 63:
                MailData _MsgData63 = Main.TableManager.GetMailData(39);
                return _MsgData63.message;

            case 64:
                MailData _MsgData64 = Main.TableManager.GetMailData(40);
                return _MsgData64.message;

            case 69:
                MailData _MsgData69 = Main.TableManager.GetMailData(41);
                return _MsgData69.message;
                
            case 72:
                // Step 72 joins entries 56 to 59 in order, one per line, each trimmed at the end.
                return string.Format("{0}\n{1}\n{2}\n{3}", Main.TableManager.GetMailData(56).message.TrimEnd(),
                                                           Main.TableManager.GetMailData(57).message.TrimEnd(),
                                                           Main.TableManager.GetMailData(58).message.TrimEnd(),
                                                           Main.TableManager.GetMailData(59).message.TrimEnd());

            case 74:
                MailData _MsgData74 = Main.TableManager.GetMailData(60);
                return _MsgData74.message;

            case 75:
                MailData _MsgData75 = Main.TableManager.GetMailData(61);
                return _MsgData75.message;

            case 76:
                MailData _MsgData76 = Main.TableManager.GetMailData(62);
                return _MsgData76.message;

            case 77:
                MailData _MsgData77 = Main.TableManager.GetMailData(63);
                return _MsgData77.message;

            case 78:
                MailData _MsgData78 = Main.TableManager.GetMailData(64);
                return _MsgData78.message;

            case 80:
                MailData _MsgData80 = Main.TableManager.GetMailData(65);
                return _MsgData80.message;

            case 81:
                // Step 81 joins entries 66 and 67 with a blank line between them; step 82 below
                // shows entry 67 alone.
                return string.Format("{0}\n\n{1}", Main.TableManager.GetMailData(66).message.TrimEnd(),
                                                   Main.TableManager.GetMailData(67).message.TrimEnd());

            case 82:
                MailData _MsgData82 = Main.TableManager.GetMailData(67);
                return _MsgData82.message;

            case 84:
                MailData _MsgData84 = Main.TableManager.GetMailData(68);
                return _MsgData84.message;

            case 85:
                MailData _MsgData85 = Main.TableManager.GetMailData(102);
                return _MsgData85.message;

            case 86:
                MailData _MsgData86 = Main.TableManager.GetMailData(103);
                return _MsgData86.message;

            case 87:
                MailData _MsgData87 = Main.TableManager.GetMailData(104);
                return _MsgData87.message;
            case 89:
                MailData _MsgData89 = Main.TableManager.GetMailData(72);
                return _MsgData89.message;
            case 90:
                MailData _MsgData90 = Main.TableManager.GetMailData(73);
                return _MsgData90.message;
            case 91:
                MailData _MsgData91 = Main.TableManager.GetMailData(74);
                return _MsgData91.message;
            case 92:
                MailData _MsgData92 = Main.TableManager.GetMailData(75);
                return _MsgData92.message;
            case 94:
                MailData _MsgData94 = Main.TableManager.GetMailData(76);
                return _MsgData94.message;
            case 95:
                MailData _MsgData95 = Main.TableManager.GetMailData(79);
                return _MsgData95.message;

            case 108:
                MailData _MsgData108 = Main.TableManager.GetMailData(82);
                return _MsgData108.message;

            case 110:
                return string.Format("{0}\n{1}", Main.TableManager.GetMailData(80).message.TrimEnd(),
                                                 Main.TableManager.GetMailData(81).message.TrimEnd());

            case 111:
                MailData _MsgData111 = Main.TableManager.GetMailData(84);
                return _MsgData111.message;

            case 113:
                MailData _MsgData113 = Main.TableManager.GetMailData(85);
                return _MsgData113.message;

            case 114:
                MailData _MsgData114 = Main.TableManager.GetMailData(86);
                return _MsgData114.message;

            case 115:
                MailData _MsgData115 = Main.TableManager.GetMailData(87);
                return _MsgData115.message;

            case 116:
                MailData _MsgData116 = Main.TableManager.GetMailData(88);
                return _MsgData116.message;

            case 117:
                MailData _MsgData117 = Main.TableManager.GetMailData(89);
                return _MsgData117.message;

            case 119:
                MailData _MsgData119 = Main.TableManager.GetMailData(90);
                return _MsgData119.message;

            case 125:
                MailData _MsgData125 = Main.TableManager.GetMailData(91);
                return _MsgData125.message;

            case 126:
                MailData _MsgData126 = Main.TableManager.GetMailData(92);
                return _MsgData126.message;

            case 127:
                MailData _MsgData127 = Main.TableManager.GetMailData(93);
                return _MsgData127.message;

            case 128:
                MailData _MsgData128 = Main.TableManager.GetMailData(94);
                return _MsgData128.message;

            case 129:
                MailData _MsgData129 = Main.TableManager.GetMailData(95);
                return _MsgData129.message;

            case 130:
                MailData _MsgData130 = Main.TableManager.GetMailData(96);
                return _MsgData130.message;

            case 131:
                MailData _MsgData131 = Main.TableManager.GetMailData(97);
                return _MsgData131.message;
                
            case 132:
                MailData _MsgData132 = Main.TableManager.GetMailData(98);
                return _MsgData132.message;

            case 134:
                MailData _MsgData134 = Main.TableManager.GetMailData(99);
                return _MsgData134.message;
                
            case 136:
                MailData _MsgData136 = Main.TableManager.GetMailData(100);
                return _MsgData136.message;

            case 140:
                return Main.TableManager.GetMailData(101).message;

            default:
                // A step with no case shows nothing rather than failing, so a style opened with
                // such a step gets an empty label.
                return string.Empty;
        }
    }

    /// <summary>
    /// 取得訊息 
    /// </summary>
    string GetInfoString()
    {
        // Normal-type text with trailing whitespace removed. Open uses it for the main label of
        // every style that shows step text.
        return GetInfoString(GetInfoString_Normal).TrimEnd();
    }

    /// <summary>
    /// 更新 會顯示 王國資訊 數量的 物件
    /// </summary>
    void RefreshInfo1UI(UILabel lbl)
    {
        // Makes the Info background 25 units taller for each unit of label height beyond four,
        // then pins the icon near its top edge. The label's relative height is rounded up first.
        // Example: a height rounding up to 6 gives len 2, so the background grows by 50. If the
        // default height were 200 it would become 250, and the icon would sit at 250 / 2 - 5 =
        // 120. A height of four or less restores the saved scale and icon position.
        float len;

        if (Mathf.Ceil(lbl.relativeSize.y) > 4)
        {
            len = Mathf.Ceil(lbl.relativeSize.y) - 4;

            Sprite_BG_1.cachedTransform.localScale = DEFAULT_INFO1_BG_SCALE + new Vector3(0, len * 25 , 0);
            Sprite_ICON.cachedTransform.localPosition = new Vector3(Icon_Pos_Default.x, Mathf.Abs(Sprite_BG_1.cachedTransform.localScale.y / 2) - 5, Icon_Pos_Default.z);
        }
        else
        {
            Sprite_BG_1.cachedTransform.localScale = DEFAULT_INFO1_BG_SCALE;
            Sprite_ICON.cachedTransform.localPosition = Icon_Pos_Default;
        }
    }
    #endregion

    #region --Btn Event--

    void OnClick_RandomName(object Sender, object e)
    {
        // Puts the same random name into both the label and the input, so submitting sends the
        // name that is shown.
        Lbl_Name.text = Main.TableManager.GetRandomName();
        Input_Name.text = Lbl_Name.text;
    }

    /// <summary>
    /// Shared by Btn_Submit and Btn_Submit2; it chooses its job by _NowStep. Step 1 submits a new
    /// player name, and any other step submits an alliance invitation code. Rejected input returns
    /// without sending anything. Some rejections also clear the field and show the reason as
    /// placeholder text.
    /// </summary>
    void OnClick_Submit(object Sender, object e)
    {

        // Empty input is ignored.
        if (Input_Name.text.Length <= 0)
        {
            return;
        }

        // NGUI markup symbols are stripped before any length check, so the limits apply to the
        // cleaned text.
        Input_Name.text = NGUITools.StripSymbols(Input_Name.text);

		//New Player Name Input
		if (_NowStep == 1) {
			// Names that IsChinese accepts are capped at 7 characters, others at 14. An
			// 8-character Chinese name is cleared and a hint is shown. A non-Chinese name over 14
			// characters is ignored without any message.
			if (GlobalFunction.IsChinese (Input_Name.text)) {
				if (Input_Name.text.ToCharArray ().Length > 7) {
					Input_Name.defaultText = "最多輸入七個字";
					Input_Name.text = string.Empty;
					return;
				}
			} else if (Input_Name.text.Length > 14) {
				return;
			}

			// After the length checks the name must pass CheckDirtyName and then
			// IsNameInWhiteList. Either failure clears the input and shows the same hint.
			if (GlobalFunction.CheckDirtyName (Input_Name.text)) {
				Input_Name.defaultText = "禁用的名稱";
				Input_Name.text = string.Empty;
				return;
			}

			if (!GlobalFunction.IsNameInWhiteList (Input_Name.text)) {
				Input_Name.defaultText = "禁用的名稱";
				Input_Name.text = string.Empty;
				return;
			}

			// Sent only after every check has passed; this handler does not close the dialog
			// itself.
			Main.NetManage.SendMsg_004_004 (Input_Name.text);
		} else {
			//Alliance Input
			if (Input_Name.text.Length > 10)
			return;

	        // Codes over 10 characters are dropped. So is a code equal, as a string, to the
	        // MemberID of anyone already in the alliance member list.
	        for (int i = 0; i < Main.SaveData.Mail.AllianceMember.Length; i++) {
	            if (Input_Name.text == Main.SaveData.Mail.AllianceMember [i].MemberID.ToString ()) {
	                return;
	            }
	        }
			Main.NetManage.SendMsg_014_024 (Input_Name.text);
		}
    }

    /// <summary>
    /// Submits the code currently shown in Lbl_Code, whether it was typed or filled in by
    /// UpdateWhoInvitedPerson. The length must be between 1 and 10. After sending, it releases the
    /// social layer's inviter data.
    /// </summary>
    void OnClick_Submit_Info10(object Sender, object e)
    {
        if (Lbl_Code.text.Length <= 0)
        {
            return;
        }
        if (Lbl_Code.text.Length > 10)
        {
            return;
        }

        
        Main.NetManage.SendMsg_014_002(Lbl_Code.text);
        
        Main.ISocial.IRelease_WhoInviteFriendData();
    }

    /// <summary>
    /// Rerolls the head icon the same way Init does. Nothing is sent until OnClick_ChangeOK.
    /// </summary>
    void OnClick_Change(object Sender, object e)
    {
        npcid = GlobalFunction.Int_To_Byte(NGUITools.RandomRange(MIN_NPC_ID, MAX_NPC_ID));
        string _spritename = string.Format("P{0:000}", npcid);
        Sprite_HeadIcon.atlas = Main.TextureManager.GetAtlasFromTexture(_spritename);
        Sprite_HeadIcon.spriteName = _spritename;
        Sprite_HeadIcon.MakePixelPerfect();
    }

    /// <summary>
    /// Confirms the most recently rolled npcid: sends it to the server, stores it locally and
    /// refreshes the main UI. Clicking again sends the same id again.
    /// </summary>
    void OnClick_ChangeOK(object Sender, object e)
    {
        Main.NetManage.SendMsg_004_005(npcid);
        Main.SaveData.Local_Npc_ICON_ID = npcid;
        GlobalFunction.ReFreshMainUI(false);
    }

    /// <summary>
    /// Handles a click on any panel background according to the current step. Most cases report the
    /// step finished with UIBeginerClickFinish and start the next one with BeginerDo. The next step
    /// is not always the following number: 61 leads to 68 and 95 leads to 109. Steps 52, 73 and 85
    /// ignore the click, and 64 and 69 only close the dialog. Any step without a case closes the
    /// dialog, finishes the step and leaves UIBeginerClickCheck to pick what comes next.
    /// </summary>
    void OnClick_UI(object Sender, object e)
    {
        switch (_NowStep)
        {
            case (ushort)61:
                // Step 61 hides only the Info panel and leaves the dialog open while step 68
                // starts.
                Empty_Info_1.SetActive(false);
                Main.BeginerManager.UIBeginerClickFinish(61);
                Main.BeginerManager.BeginerDo(68, true);
                break;
            case (ushort)62:
                Empty_Info_11.SetActive(false);
                Main.BeginerManager.UIBeginerClickFinish(62);
                Main.BeginerManager.BeginerDo(63, true);
                break;
            case (ushort)63:
                Main.BeginerManager.UIBeginerClickFinish(63);
				Main.BeginerManager.BeginerDo(72, true);
                break;
            case (ushort)64:
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
                break;
            case (ushort)69:
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
                break;
			case (ushort)72:
				Main.BeginerManager.UIBeginerClickFinish(72);
				Main.BeginerManager.BeginerDo(64, true);
				break;

			case (ushort)73:
                break;

			case (ushort)74:
				Main.BeginerManager.UIBeginerClickFinish(74);
				Main.BeginerManager.BeginerDo(75, true);
				break;

			case (ushort)80:
				Main.BeginerManager.UIBeginerClickFinish(80);
				Main.BeginerManager.BeginerDo(81, true);
				break;

			case (ushort)81:
				Main.BeginerManager.UIBeginerClickFinish(81);
				Main.BeginerManager.BeginerDo(82, true);
				break;

			case (ushort)84:
				Main.BeginerManager.UIBeginerClickFinish(84);
				Main.BeginerManager.BeginerDo(85, true);
				break;
			case (ushort)85:
				break;

			case (ushort)87:
				Main.BeginerManager.UIBeginerClickFinish(87);
				Main.BeginerManager.BeginerDo(52, true);
				break;

			case (ushort)89:
				Main.BeginerManager.UIBeginerClickFinish(89);
				Main.BeginerManager.BeginerDo(90, true);
				break;

			case (ushort)90:
				Main.BeginerManager.UIBeginerClickFinish(90);
				Main.BeginerManager.BeginerDo(91, true);
				break;

			case (ushort)92:
                // Steps 92 and 95 close the dialog before finishing the step; steps such as 74 or
                // 80 keep it open for the follow-up.
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);//gameui 26
				Main.BeginerManager.UIBeginerClickFinish(92);
				Main.BeginerManager.BeginerDo(93, true);
				break;

			case (ushort)94:			
				Main.BeginerManager.UIBeginerClickFinish(94);
				Main.BeginerManager.BeginerDo(95, true);
				break;

			case (ushort)95:
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);//gameui 26
				Main.BeginerManager.UIBeginerClickFinish(95);
				Main.BeginerManager.BeginerDo(109, true);
			break;

			case (ushort)128:
				Main.BeginerManager.UIBeginerClickFinish(128);
				// Step 128 is the only case in this switch that starts its follow-up with false as
				// the second argument.
				Main.BeginerManager.BeginerDo(129, false);
				break;
			case (ushort)131:
				Main.BeginerManager.UIBeginerClickFinish(131);
				Main.BeginerManager.BeginerDo(132, true);
				break;
			case (ushort)132: 
				Main.BeginerManager.UIBeginerClickFinish(132);
                Main.BeginerManager.BeginerDo(133, true);
				break;
            case (ushort)52:
                break;
            case (ushort)108:
                // Step 108 depends on the replay flag. With value 1 it hides the fade sprite and
                // calls the replay counter's OK handler, passing that counter's own background
                // delegate as sender. With any other value it behaves like the default case.
                if (Main.FightDataManager.BeginerAmbushReplay == 1)
                {
                    FakeCameraFadOutSprite.SetActiveRecursively(false);
                    // Checks UIReplayCount before calling into it.
                    if (Main.UIManager.UIReplayCount != null)
                    {
                        Main.UIManager.UIReplayCount.ClickOK(Main.UIManager.UIReplayCount.SSprite_BG2_Delegate, null);
                    }
                    
                }
                else
                {
                    Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);//gameui 26
                    Main.BeginerManager.UIBeginerClickFinish(_NowStep);
                    Main.BeginerManager.UIBeginerClickCheck();
                }
				break;
            case (ushort)117:
                if (Main.UIManager.UIGeneral != null)
                {
                    Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
                    // Starts step 118 if its check passes for the selected general view, otherwise
                    // 119. If neither passes, the dialog is already closed and nothing starts.
                    if (Main.BeginerManager.BeginerCheck(118, Main.UIManager.UIGeneral.GetSelectedGeneralContentView))
                    {
                        Main.BeginerManager.BeginerDo(118, true, Main.UIManager.UIGeneral.GetSelectedGeneralContentView);
                    }
                    else if (Main.BeginerManager.BeginerCheck(119, Main.UIManager.UIGeneral.GetSelectedGeneralContentView))
                    {
                        Main.BeginerManager.BeginerDo(119, true, Main.UIManager.UIGeneral.GetSelectedGeneralContentView);
                    }
                }
                else//沒有開啟武將畫面則解除光明
                {
                    Main.BeginerManager.IsLock = false;
                }
                break;
            case (ushort)119:
				Main.BeginerManager.UIBeginerClickFinish(119);

                // Step 119 finishes without closing the dialog, then starts step 121 only if its
                // check passes.
                if (Main.BeginerManager.BeginerCheck(121))
                {
                    Main.BeginerManager.BeginerDo(121, true);
                }
                break;
            case (ushort)136:
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);//gameui 26
				Main.BeginerManager.BeginerDo(137, true);
                break;
            case (ushort)200://完成戰鬥教學
                // Step 200 hands over to the fight tutorial with the current mission id instead of
                // calling BeginerDo.
                Main.BeginerManager.DoFightEducation(201, Main.FightDataManager.GetMissionID(), true);
                break;
            default:
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);//gameui 26
                Main.BeginerManager.UIBeginerClickFinish(_NowStep);
                Main.BeginerManager.UIBeginerClickCheck();
                break;
        }
    }

    /// <summary>
    /// Only step 51 runs the tutorial chain that follows. From any other step this handler just
    /// calls Close.
    /// </summary>
    void OnClick_Back(object Sender, object e)
    {
		if (_NowStep == 51) {

            // Inviter data is released before closing, just as OnClick_Submit_Info10 releases it
            // after sending.
            Main.ISocial.IRelease_WhoInviteFriendData();
			Main.UIManager.CloseGameUI ((int)UI_NUM.UI_BEIGINER);
			Main.BeginerManager.BeginerFinish (51);

			//導師教學
            if (Main.BeginerManager.BeginerCheck(99))
            {
                // Under the 99 check, the first of 101, 102, 103 and 104 to pass picks the group,
                // and inside that group the first passing step starts. The 101 group tests 73 on
                // its own. Then it runs 74 if 4 fails and 74 passes, otherwise 75 if 74 fails and
                // 75 passes, so 73 and 74 can both start from one click.
                if (Main.BeginerManager.BeginerCheck(101))
                {
                    if (Main.BeginerManager.BeginerCheck(73))
                    {
                        Main.BeginerManager.BeginerDo(73, true);
                    }
                    if (!Main.BeginerManager.BeginerCheck(4) && Main.BeginerManager.BeginerCheck(74))
                    {
                        Main.BeginerManager.BeginerDo(74, true);
                    }
                    else if (!Main.BeginerManager.BeginerCheck(74) && Main.BeginerManager.BeginerCheck(75))
                    {
                        Main.BeginerManager.BeginerDo(75, true);
                    }
                }
                else if (Main.BeginerManager.BeginerCheck(102))
                {
                    if (Main.BeginerManager.BeginerCheck(80))
                    {
                        Main.BeginerManager.BeginerDo(80, true);
                    }
                    else if (Main.BeginerManager.BeginerCheck(81))
                    {
                        Main.BeginerManager.BeginerDo(81, true);
                    }
                }
                else if (Main.BeginerManager.BeginerCheck(103))
                {
                    if (Main.BeginerManager.BeginerCheck(85))
                    {
                        Main.BeginerManager.BeginerDo(85, true);
                    }
                    else if (Main.BeginerManager.BeginerCheck(86))
                    {
                        // Steps 86, 90 and 91 start with false as the second argument, while 73 to
                        // 85 in this chain pass true.
                        Main.BeginerManager.BeginerDo(86, false);
                    }
                }
                else if (Main.BeginerManager.BeginerCheck(104))
                {
                    if (Main.BeginerManager.BeginerCheck(90))
                    {
                        Main.BeginerManager.BeginerDo(90, false);
                    }
                    else if (Main.BeginerManager.BeginerCheck(91))
                    {
                        Main.BeginerManager.BeginerDo(91, false);
                    }
                }
            }
		} else {
			Close();
		}
    }

    /// <summary>
    /// Handles all four feedback buttons, telling them apart by the Tag set in StartComponentLinks.
    /// A sender that is not a UIButtonDelegate is ignored, and so is any tag other than 0, 1 or 2.
    /// Each branch sets its own save flag and sends SendMsg_035_002 with the tag value only while
    /// that flag is unset. A click made after the flag is set sends nothing.
    /// </summary>
    void CloseFeedBack(object Sender, object e)
    {
        UIButtonDelegate _Obj = Sender as UIButtonDelegate;

        if (_Obj == null)
            return;

        if (_Obj.Tag == 0)
        {
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);

            // The close branch guards its message with flag 62.
            if (Main.SaveData.FlagS.GetFlag_Infinity(62) == false)
            {
                Main.SaveData.FlagS.SetFlag_Infinity(62, true);
                Main.NetManage.SendMsg_035_002(0);
            }

            // The menu list is shown only if flag 61 is already set.
            if (Main.SaveData.FlagS.GetFlag_Infinity(61) == true)
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true);
        }
        else if (_Obj.Tag == 1)
        {
            // Flag 61 is read here, before this branch sets it further down. The first decline
            // therefore does not show the menu list; later declines do.
            if (Main.SaveData.FlagS.GetFlag_Infinity(61) == true)
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true);

            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
            if (Main.UIManager.UIMailShop != null)
            {
                // Declining hides the mail shop's feedback button but turns on the one in the
                // options screen. The Tag 2 branch hides both.
                Main.UIManager.UIMailShop.Btn_FeedBack.gameObject.SetActive(false);
            }
            if (Main.UIManager.UIOption != null)
            {
                Main.UIManager.UIOption.Btn_FeedBack_Delegate.gameObject.SetActive(true);
            }

            if (Main.SaveData.FlagS.GetFlag_Infinity(61) == false)
            {
                Main.SaveData.FlagS.SetFlag_Infinity(61, true);
                Main.NetManage.SendMsg_035_002(1);
            }
        }
        else if (_Obj.Tag == 2)
        {
            // Opens the feedback shop page first, then closes the dialog and hides both feedback
            // buttons. It guards its message with flag 49, yet it still shows the menu list based
            // on flag 61.
            Main.WebviewManage.OpenFeedBackShop();

            if (Main.SaveData.FlagS.GetFlag_Infinity(61) == true)
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true);

            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
            if (Main.UIManager.UIMailShop != null)
            {
                Main.UIManager.UIMailShop.Btn_FeedBack.gameObject.SetActive(false);
            }
            if (Main.UIManager.UIOption != null)
            {
                Main.UIManager.UIOption.Btn_FeedBack_Delegate.gameObject.SetActive(false);
            }

            if (Main.SaveData.FlagS.GetFlag_Infinity(49) == false)
            {
                Main.SaveData.FlagS.SetFlag_Infinity(49, true);
                Main.NetManage.SendMsg_035_002(2);
            }
        }
    }

    /// <summary>
    /// Shows the inviter at the current index and then moves the index on; see
    /// NextWhoInvitedPerson.
    /// </summary>
    void OnClick_Next(object Sender, object e)
    {
        NextWhoInvitedPerson();
    }
    #endregion

    #region--Info13/14 Btn Event--
    /// <summary>
    /// Only step 73 reacts. It closes the dialog, finishes the step and lets UIBeginerClickCheck
    /// continue. Other steps ignore this button.
    /// </summary>
    void OnClick_Submit_Info13(object Sender, object e)
    {
        if (_NowStep == (ushort)73)
        {
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
            Main.BeginerManager.UIBeginerClickFinish(_NowStep);
            Main.BeginerManager.UIBeginerClickCheck();
        }
    }

    /// <summary>
    /// Skipping at step 73 unlocks the tutorial lock before any UI change. It then closes the
    /// dialog and marks the first five missions as passed. It finishes steps 73 and 99, opens the
    /// main UI and moves the menu list. Finally it sets DrogenLv to 2, refreshes the main UI,
    /// records it as the open UI and sends one request.
    /// </summary>
    void OnClick_Cancel_Info13(object Sender, object e)
    {
        if (_NowStep == 73)
        {
            Main.BeginerManager.IsLock = false;
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
            //玩家選擇不完成劇降設定第一關 劇情完成 並將到更城
            for (int i = 1; i <= 5; i++)
            {
                // The loop bounds are inclusive, so missions 1 through 5 are marked.
                Main.SaveData.Mission.SetPass(i, true);
            }
            Main.BeginerManager.UIBeginerClickFinish(_NowStep);
            Main.BeginerManager.UIBeginerClickFinish(99);

            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            Main.UIManager.UIMenuList.DoMove();
            Main.BeginerManager.MainSceneCheck();

            Main.SaveData.DrogenLv = 2;
			Main.UIManager.UIMain.Refresh(false);
            Main.UIManager.CurOpenUI_ID = (int)UI_NUM.UI_MAIN;

            Main.NetManage.SendMsg_009_005();//打開時檢查一次

        }
    }
    #endregion

    #region --WhoInvited_Refresh--
    /// <summary>
    /// 更新UI上顯示的 邀請人資訊
    /// </summary>
    public void UpdateWhoInvitedPerson()
    {
        // Fills Lbl_Code, the name label and the avatar from entry _idx of the inviter list. The
        // index must be below the list's length, and IWhoInvitedU_Info must be non-null when this
        // runs.
        int _idx = Cur_Show_WhoInvitedU_Idx;

        Lbl_Code.text = Main.ISocial.IWhoInvitedU_Info[_idx].InvitationCode;
        // The name appears on a second line after a fixed prefix, inside an NGUI colour tag.
        Lbl_FbName.text = string.Format("FB 名稱 :\n[D6ED85]{0}", Main.ISocial.IWhoInvitedU_Info[_idx].FbData.Name);

        // The material is created once, on first use, with NGUI's unlit transparent coloured
        // shader, and is reused after that.
        if (Texture_FB.material == null)
        {
            Texture_FB.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        }
        // A missing avatar keeps whatever texture was shown before.
        if (Main.ISocial.IWhoInvitedU_Info[_idx].FbData.Avatar != null)
        {
            Texture_FB.mainTexture = Main.ISocial.IWhoInvitedU_Info[_idx].FbData.Avatar;
        }
        // The avatar is sized to 85 percent of its frame; for example, a 100 by 100 frame gives 85
        // by 85.
        Texture_FB.cachedTransform.localScale = Sprite_FBBG.cachedTransform.localScale * 0.85f;
    }

    /// <summary>
    /// 換 另一位邀請人 的資訊
    /// </summary>
    public void NextWhoInvitedPerson()
    {
        // Shows the current index first and then advances it. The first call shows entry 0 and
        // leaves the index at 1. With three inviters the entries shown run 0, 1, 2, 0 and so on,
        // because the modulo wraps the index.
        UpdateWhoInvitedPerson();
        Cur_Show_WhoInvitedU_Idx = (Cur_Show_WhoInvitedU_Idx + 1) % Main.ISocial.IWhoInvitedU_Info.Length;
    }
	#endregion

}
