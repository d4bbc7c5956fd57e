/*
 * Drives a battle overlay with two jobs: a combo counter and a speech panel for unit portraits.
 * During battle, AddCombo refreshes the hit count, ChangeTitle swaps in a rank word sprite at set
 * thresholds and replays its scale and position tweens, and ClearCombo puts the counter away. The
 * talk methods share one panel and one set of timers read from a parameter row. Ordinary lines
 * obey a cooldown and a no-interrupt rule, while legend, death and flag-girl lines bypass them. A
 * guild story mode steps through table-driven lines with a Next button and blocks every other talk
 * while it runs. Awake must link child components before Init reads them.
 */
using System;
using UnityEngine;

// ReSharper disable All

public class UI_Combo : UIBase
{
    /// <summary>
    /// Tween duration for legend, death, flag-girl and guild story lines, used in place of the
    /// prefab's own duration that DEFAULT_DURATION keeps.
    /// </summary>
    private const float LEGEND_TALK_DURATION = 0.5f;

    /// <summary>
    /// Init moves the panel to these x and y each time; z keeps whatever the transform already had.
    /// </summary>
    private const float DefaultPosX = 0.0f;
    private const float DefaultPosY = 0.0f;

    #region INSPECTOREDIT
    /// <summary>
    /// StartComponentLinks assigns these at Awake from child GameObjects whose names match the
    /// field names. The one exception is Tween_NPCtalk, which comes from the child named "NPCtalk".
    /// </summary>
    public UILabel Lbl_Combo;
    public UISprite Sprite_Combo;
    public TweenPosition Tween_Pos;

    public UILabel Lbl_Combo_2;
    public UISprite Sprite_Combo_2;
    
    public UISprite NPCtalk_Sprite_line;
    public UISprite NPCtalk_Sprite_flower01;
    public UISprite NPCtalk_Sprite_flower02;
    public TweenPosition Tween_NPCtalk;
    public UISprite NPCtalk_Sprite_NPC;
    public UILabel NPCtalk_Label_talk;
    public UIButtonDelegate NPCtalk_NextButton;

    public UISprite NPCtalk_Crown;
    #endregion INSPECTOREDIT

    #region PRIVATE PROPERTIES
    /// <summary>
    /// Row 66 of the parameter table. N1 is the minimum time a normal line stays up before
    /// ClearTalk may hide it, N1+N2 is the gap before the next normal line, and N4 is the wait
    /// before the flag girl's empty-field tip.
    /// </summary>
    private RParm TalkTimeData;

    private float Show_Talk_During_Time = 0.0f;
    /// <summary>
    /// Despite its name, this holds the Time.time at which the latest line started; both cooldowns
    /// are measured forward from it.
    /// </summary>
    private float Next_Can_Talk_Time = 0.0f;
    /// <summary>
    /// Time at which the alive troop count last dropped to zero, or 0 while troops remain.
    /// </summary>
    private float FlagGirl_Tip_Talk_Time = 0.0f;
    /// <summary>
    /// Troop count seen on the previous FlagGirlTalk call, used to catch the moment it falls to
    /// zero.
    /// </summary>
    private int PreAliveTroopNumber = 0;

    /// <summary>
    /// True while the talk panel is out. Normal talks will not replace a line that is still
    /// showing, and ClearTalk only hides the panel when this is set.
    /// </summary>
    private bool IsShowingTalk = false;

    /// <summary>
    /// Channels are written as 0-255 and divided by 255 to give Unity's 0-1 range; each speaker
    /// side has a line color and a darker flower color.
    /// </summary>
    private readonly Color FlagGirl_line_Color = new Color(255 / 255.0f, 215 / 255.0f, 210 / 255.0f, 255 / 255.0f);
    private readonly Color FlagGirl_Flower_Color = new Color(202 / 255.0f, 92 / 255.0f, 0 / 255.0f, 255 / 255.0f);
    private readonly Color BlueSoldier_line_Color = new Color(24 / 255.0f, 198 / 255.0f, 255 / 255.0f, 255 / 255.0f);
    private readonly Color BlueSoldier_Flower_Color = new Color(0 / 255.0f, 74 / 255.0f, 161 / 255.0f, 255 / 255.0f);
    private readonly Color RedSoldier_line_Color = new Color(255 / 255.0f, 68 / 255.0f, 68 / 255.0f, 255 / 255.0f);
    private readonly Color RedSoldier_Flower_Color = new Color(161 / 255.0f, 0 / 255.0f, 0 / 255.0f, 255 / 255.0f);
    /// <summary>
    /// Multiplying a scale by this negates x only, mirroring the portrait horizontally; applying it
    /// twice restores the original.
    /// </summary>
    private readonly Vector3 ChangeX = new Vector3(-1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Portrait placement for ordinary speakers; InitTalkData and GuildStoryTalk restore it after
    /// the larger princess layout below.
    /// </summary>
    private readonly Vector3 OringinTalkPosition = new Vector3(69.0f, 34.0f, -5.0f);
    private readonly Vector3 OringinTalkScale = new Vector3(104.0f, 102.0f, 1.0f);
    private readonly Vector3 PrincesTalkPosition = new Vector3(55.0f, 30.0f, -5.0f);
    private readonly Vector3 PrincesTalkScale = new Vector3(140.0f, 140.0f, 1.0f);
    #endregion PRIVATE PROPERTIES

    /// <summary>
    /// Duration of the prefab's talk tween, captured in Init before any method writes its own value
    /// into that tween.
    /// </summary>
    private float DEFAULT_DURATION;
    /// <summary>
    /// Any value other than None means a scripted sequence owns the talk panel, and every ad hoc
    /// talk method returns at once.
    /// </summary>
    private enum TalkStatus : byte
    {
        None = 0,
        GuildStory = 1,
    }
    /// <summary>
    /// Position of the next guild story line in the map's TalkMail list; it also decides whether
    /// finishing shows the battle count.
    /// </summary>
    public byte GuildStoryTalkIndx;
    /// <summary>
    /// Handed to ShowGuildBattleCount and then cleared when a guild story finishes at index 4 or
    /// beyond.
    /// </summary>
    public RClinet_Reward ShowReward;
    public RNet_FightGuildStory_CountPointS_Data GuildCountData;
    private TalkStatus Talk_Kind;

    #region Level Color
    /// <summary>
    /// Scale tweens created in Init with zero endpoints; ChangeTitle fills in from and to after the
    /// sprite is resized.
    /// </summary>
    private TweenScale Tween_Scale_Sprite;
    private TweenScale Tween_Scale_Sprite_2;
    /// <summary>
    /// Light effect attached only for the top combo title; kept so it can be destroyed before the
    /// next title or in ClearCombo.
    /// </summary>
    private RenderLight Light;
    #endregion Level Color


    private void StartComponentLinks()
    {
        // Passing true includes inactive children, so components under hidden objects such as the
        // Next button are found too.
        MonoBehaviour[] arrSubComponent = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < arrSubComponent.Length; ++i)
        {
            // Matching is by GameObject name, not by component type. Renaming a child in the
            // prefab drops its link and leaves the field as the inspector set it.
            string compoentName = arrSubComponent[i].gameObject.name;

            switch (compoentName)
            {
                case "Lbl_Combo":
                    Lbl_Combo = arrSubComponent[i] as UILabel;
                    break;
                case "Sprite_Combo":
                    Sprite_Combo = arrSubComponent[i] as UISprite;
                    break;
                case "Tween_Pos":
                    Tween_Pos = arrSubComponent[i] as TweenPosition;
                    break;
                case "Lbl_Combo_2":
                    Lbl_Combo_2 = arrSubComponent[i] as UILabel;
                    break;
                case "Sprite_Combo_2":
                    Sprite_Combo_2 = arrSubComponent[i] as UISprite;
                    break;
                case "NPCtalk_Sprite_line":
                    NPCtalk_Sprite_line = arrSubComponent[i] as UISprite;
                    break;
                case "NPCtalk_Sprite_flower01":
                    NPCtalk_Sprite_flower01 = arrSubComponent[i] as UISprite;
                    break;
                case "NPCtalk_Sprite_flower02":
                    NPCtalk_Sprite_flower02 = arrSubComponent[i] as UISprite;
                    break;
                case "NPCtalk":
                    Tween_NPCtalk = arrSubComponent[i] as TweenPosition;
                    break;
                case "NPCtalk_Sprite_NPC":
                    NPCtalk_Sprite_NPC = arrSubComponent[i] as UISprite;
                    break;
                case "NPCtalk_Label_talk":
                    NPCtalk_Label_talk = arrSubComponent[i] as UILabel;
                    break;
                case "NPCtalk_NextButton":
                    NPCtalk_NextButton = arrSubComponent[i] as UIButtonDelegate;
                    break;
                case "NPCtalk_Crown":
                    NPCtalk_Crown = arrSubComponent[i] as UISprite;
                    break;
            }
        }
    }

    /// <summary>
    /// Linking must come first because Init dereferences the labels, sprites, tweens and button
    /// found there.
    /// </summary>
    public void Awake ()
    {
        StartComponentLinks ();

        Init ();
    }

    public void Init()
    {
        transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, transform.localPosition.z);

        // The counter labels punch in from a larger scale down to 30. The second label's scale is
        // also set to 30 below, so it rests at the tween's end size before its first play.
        GlobalFunction.SetTweenScale(Lbl_Combo.gameObject, UITweener.Style.Once, UITweener.Method.EaseInOut, 0.3f, new Vector3(50, 50, 50), new Vector3(30, 30, 30));
        GlobalFunction.SetTweenScale(Lbl_Combo_2.gameObject, UITweener.Style.Once, UITweener.Method.EaseInOut, 0.3f, new Vector3(40, 40, 40), new Vector3(30, 30, 30));

        GlobalFunction.SetTweenAlpha(Lbl_Combo.gameObject, UITweener.Style.Once, UITweener.Method.EaseInOut, 0.5f, 0.15f, 0f);
        GlobalFunction.SetTweenAlpha(Lbl_Combo_2.gameObject, UITweener.Style.Once, UITweener.Method.EaseInOut, 0.5f, 0.5f, 1f, 0f);
        // ChangeTitle overwrites these zero endpoints before each play.
        Tween_Scale_Sprite = GlobalFunction.SetTweenScale(Sprite_Combo.gameObject, UITweener.Style.Once, UITweener.Method.EaseInOut, 0.3f, Vector3.zero, Vector3.zero);
        Tween_Scale_Sprite_2 = GlobalFunction.SetTweenScale(Sprite_Combo_2.gameObject, UITweener.Style.Once, UITweener.Method.EaseInOut, 0.3f, Vector3.zero, Vector3.zero);
        GlobalFunction.SetTweenAlpha(Sprite_Combo.gameObject, UITweener.Style.Once, UITweener.Method.EaseInOut, 0.5f, 0.2f, 0f);

        Lbl_Combo_2.transform.localScale = new Vector3(30, 30, 30);

        Lbl_Combo.text = string.Empty;
        Lbl_Combo_2.text = string.Empty;

        Lbl_Combo.gameObject.SetActive(false);
        Lbl_Combo_2.gameObject.SetActive(false);

        // Must run before any talk method, since every cooldown check reads N1, N2 or N4 from it.
        TalkTimeData = Main.TableManager.GetParm(66);
        // Read here, before any talk method changes Tween_NPCtalk.duration, so later calls can
        // restore the prefab value.
        this.DEFAULT_DURATION = this.Tween_NPCtalk.duration;
        Talk_Kind = TalkStatus.None;
        // The Next button is shown only during guild story lines; its click handler decides
        // whether to advance or to finish.
        NPCtalk_NextButton.OnClick_Event = OnClickNextTalk_Event;
    }

    /// <summary>
    /// Each opening starts from a blank state: counter pieces hidden, the position tween reset, the
    /// talk panel snapped to its tween start, and all talk timers and story progress cleared.
    /// </summary>
    public override void Open()
    {
        base.Open();

        Sprite_Combo.gameObject.SetActive(false);
        Lbl_Combo.gameObject.SetActive(false);
        Sprite_Combo_2.gameObject.SetActive(false);
        Lbl_Combo_2.gameObject.SetActive(false);

        GlobalFunction.TweenTargetEvent(Tween_Pos.gameObject, false);
        // Setting the position directly skips the slide, so a panel left out by a previous battle
        // is not seen animating back.
        Tween_NPCtalk.transform.localPosition = Tween_NPCtalk.from;

        this.InitTalkData();
    }

    /// <summary>
    /// Same reset as Open(), for openings driven by a button animation.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);

        Sprite_Combo.gameObject.SetActive(false);
        Lbl_Combo.gameObject.SetActive(false);
        Sprite_Combo_2.gameObject.SetActive(false);
        Lbl_Combo_2.gameObject.SetActive(false);

        GlobalFunction.TweenTargetEvent(Tween_Pos.gameObject, false);
        Tween_NPCtalk.transform.localPosition = Tween_NPCtalk.from;

        this.InitTalkData();
    }
    
    public override void Close()
    {
        base.Close();

        // Disabling stops any talk tween mid-play, so it does not keep moving the panel while the
        // view is closed.
        Tween_NPCtalk.enabled = false;
    }

    /// <summary>
    /// Acts only while the fight manager exists and is in Battle; in any other state the counter
    /// text stays as it was.
    /// </summary>
    public void AddCombo()
    {
        if (Main.FightDataManager == null)
        {
            return;
        }

        if (Main.FightDataManager.ManageStatus != FightDataManage.status.Battle)
        {
            return;
        }

        // Both labels show the running total with an H suffix; for example, a total of 37 reads
        // "37H".
        Lbl_Combo.text = string.Format ("{0}H", Main.FightDataManager.TotalCombo);
        Lbl_Combo_2.text = string.Format("{0}H", Main.FightDataManager.TotalCombo);

		Sprite_Combo_2.gameObject.SetActive(true);
        GlobalFunction.TweenTargetEvent(Lbl_Combo_2.gameObject, true);

        // Random.Range with integer arguments excludes the upper bound, so this yields 0 to 4. The
        // larger label and the main sprite replay on roughly one hit in five, while the second
        // label replays on every hit.
        if (UnityEngine.Random.Range(0, 5) == 0)
        {
		    GlobalFunction.TweenTargetEvent (Lbl_Combo.gameObject, true);
	        GlobalFunction.TweenTargetEvent (Sprite_Combo.gameObject, true);
        }
        
    }

    /// <summary>
    /// Kind is the threshold reached: 1, 20, 50, 100 and 200 each pick their own word sprite. Any
    /// other value falls back to "w_cool" without touching the second sprite's tween style, so that
    /// sprite keeps whatever style the last call set.
    /// </summary>
    public void ChangeTitle (int Kind)
    {
        if (Main.FightDataManager == null)
        {
            return;
        }

        if (Main.FightDataManager.ManageStatus != FightDataManage.status.Battle)
        {
            return;
        }

        // Any light from a previous title is destroyed first, so at most one is alive at a time;
        // only Kind 200 creates a new one.
        if ( Light != null )
        {
            Light.Destroy ();
            Light = null;
        }

		string SpriteName = string.Empty;
        switch (Kind)
        {
            case 1:
                SpriteName = "w_cool";
                Tween_Scale_Sprite_2.style = UITweener.Style.Once;
                break;
            case 20:
                SpriteName = "w_bravo";
                Tween_Scale_Sprite_2.style = UITweener.Style.Once;
                break;
            case 50:
                SpriteName = "w_awesome";
                Tween_Scale_Sprite_2.style = UITweener.Style.Once;
                break;
            case 100:
                SpriteName = "w_superfever";
                // From 100 upward the second sprite pulses back and forth instead of playing once.
                Tween_Scale_Sprite_2.style = UITweener.Style.PingPong;
                break;
			case 200:
				SpriteName = "w_GOD";
				// The light receives Sprite_Combo's GameObject and a position offset 0.1 in z from
				// that sprite's world position.
				Light = Main.RenderManager.ShowUILightObject( 60 , 0 , Sprite_Combo.gameObject , Sprite_Combo.transform.position + new Vector3( 0,0,0.1f ) , Sprite_Combo.transform.position + new Vector3( 0,0,0.1f ) , 0 );

                Tween_Scale_Sprite_2.style = UITweener.Style.PingPong;
                break;
            default:
                SpriteName = "w_cool";
                break;
        }

        // Refreshes the count text and replays the counter before the sprite changes; the Battle
        // checks inside it have already passed here.
        this.AddCombo();

		GlobalFunction.SetSprite (Sprite_Combo, SpriteName);
		GlobalFunction.SetSprite (Sprite_Combo_2, SpriteName);

		// Sizes each sprite to its new art; the tweens below read the resulting scale as their
		// rest size.
		Sprite_Combo.MakePixelPerfect ();
        Sprite_Combo_2.MakePixelPerfect();

        // Example: if the resized sprite has scale (120, 40, 1), the main sprite shrinks from
        // (204, 68, 1.7) to (120, 40, 1). The second shrinks from (126, 42, 1.05) to the same rest
        // scale, because both tweens take Sprite_Combo's scale.
        Tween_Scale_Sprite.from = Sprite_Combo.transform.localScale * 1.7f;
        Tween_Scale_Sprite.to= Sprite_Combo.transform.localScale;

        Tween_Scale_Sprite_2.from = Sprite_Combo.transform.localScale * 1.05f;
        Tween_Scale_Sprite_2.to = Sprite_Combo.transform.localScale;

        // BounceIn is set for showing. ClearCombo switches the method to EaseOut before hiding, so
        // it has to be set again on every title.
        Tween_Pos.method = UITweener.Method.BounceIn;
	    GlobalFunction.TweenTargetEvent (Tween_Pos.gameObject, true);
        GlobalFunction.TweenTargetEvent (Tween_Scale_Sprite_2.gameObject, true);
    }

    /// <summary>
    /// Callable in any state, unlike the methods above. Removes the top-title light and calls
    /// TweenTargetEvent with false, the same call Open uses to put the counter away.
    /// </summary>
    public void ClearCombo()
    {
        if (Light != null)
        {
            Light.Destroy();
            Light = null;
        }
        Tween_Pos.method = UITweener.Method.EaseOut;
        GlobalFunction.TweenTargetEvent (Tween_Pos.gameObject, false);
    }

    #region TALK
    /// <summary>
    /// Called from both Open overloads. GeneralClass is static, so resetting it here also affects
    /// every other reader of that value. The Next button and portrait layout return to the
    /// non-story defaults, undoing any princess placement.
    /// </summary>
    private void InitTalkData()
    {
        this.IsShowingTalk = false;
        this.Show_Talk_During_Time = 0.0f;
        this.Next_Can_Talk_Time = 0.0f;
        this.FlagGirl_Tip_Talk_Time = 0.0f;
        this.PreAliveTroopNumber = 0;

        Talk_Kind = TalkStatus.None;
        this.GuildStoryTalkIndx = 0;
        GeneralClass = 0;
        GlobalFunction.SetActiveCarefully(this.NPCtalk_NextButton.gameObject, false);
        this.NPCtalk_Sprite_NPC.cachedTransform.localPosition = OringinTalkPosition;
        this.NPCtalk_Sprite_NPC.cachedTransform.localScale = OringinTalkScale;
    }

    /// <summary>
    /// Normal lines must wait until more than N1+N2 seconds after the previous line started and
    /// until nothing is showing. Legend lines skip both checks and can replace a line mid-display.
    /// Example: with N1 = 3 and N2 = 2, a line at t = 10 blocks normal talk through t = 15.
    /// </summary>
    public void TalkNow(string IconName, byte ArmyType, bool IsBlue, bool isLegend, bool IsFlagGirlFirstTalk = false)
    {
		// Trojanwar battles never show these lines; the other talk methods have no such check.
		if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Trojanwar)
		{
			return;
		}
		
        if (Talk_Kind != TalkStatus.None)
        {
            return;
        }

        if (isLegend == false)
        {
            if ((Time.time - this.Next_Can_Talk_Time) <= (TalkTimeData.N1 + TalkTimeData.N2))
            {
                return;
            }

            // 正在講話就不切講話了
            if (IsShowingTalk == true)
            {
                return;
            }
        }

        // Starting a line restarts both cooldowns from now, legend lines included.
        IsShowingTalk = true;
        Next_Can_Talk_Time = Time.time;

        GlobalFunction.SetSprite(NPCtalk_Sprite_NPC, IconName);
        SetGeneralCrown();

        // ArmyType 30 portraits always face the mirrored way (negative x). Every other type is
        // forced back to positive x, whatever the previous speaker left.
        if (ArmyType == 30)
        {
            Vector3 RoboInfo = NPCtalk_Sprite_NPC.transform.localScale;

            if (RoboInfo.x > 0)
            {
                NPCtalk_Sprite_NPC.transform.localScale = Vector3.Scale(NPCtalk_Sprite_NPC.transform.localScale, ChangeX);
            }
        }
        else if (NPCtalk_Sprite_NPC.transform.localScale.x < 0)
        {
            NPCtalk_Sprite_NPC.transform.localScale = Vector3.Scale(NPCtalk_Sprite_NPC.transform.localScale, ChangeX);
        }

        // An empty string from GetNPCTalk still opens the panel, just with no text.
        NPCtalk_Label_talk.text = GetNPCTalk(ArmyType, IsBlue, isLegend, false, IsFlagGirlFirstTalk);

        // The flag girl palette is used for her first line or for type 30; otherwise the palette
        // is blue or red by side.
        if ((IsFlagGirlFirstTalk == true) || (ArmyType == 30))
        {
            NPCtalk_Sprite_line.color = FlagGirl_line_Color;
            NPCtalk_Sprite_flower01.color = FlagGirl_Flower_Color;
            NPCtalk_Sprite_flower02.color = FlagGirl_Flower_Color;
        }
        else if (IsBlue == true)
        {
            NPCtalk_Sprite_line.color = BlueSoldier_line_Color;
            NPCtalk_Sprite_flower01.color = BlueSoldier_Flower_Color;
            NPCtalk_Sprite_flower02.color = BlueSoldier_Flower_Color;
        }
        else
        {
            NPCtalk_Sprite_line.color = RedSoldier_line_Color;
            NPCtalk_Sprite_flower01.color = RedSoldier_Flower_Color;
            NPCtalk_Sprite_flower02.color = RedSoldier_Flower_Color;
        }

        // Legend lines slide in over 0.5 s; normal lines use the prefab duration.
        Tween_NPCtalk.duration = (isLegend == false) ? DEFAULT_DURATION : LEGEND_TALK_DURATION;
        Tween_NPCtalk.method = UITweener.Method.EaseOut;
        GlobalFunction.TweenTargetEvent(Tween_NPCtalk.gameObject, true);
    }

    /// <summary>
    /// Applies the same cooldown and no-interrupt rules as a normal TalkNow line, with no legend
    /// bypass and no Trojanwar check. aKind picks the table pool; any other value leaves the
    /// label's previous text in place while the panel still opens.
    /// </summary>
    public void DirtyWordTime(string IconName, bool IsBlue, byte aKind)
    {
        if (Talk_Kind != TalkStatus.None)
        {
            return;
        }

        if ((Time.time - this.Next_Can_Talk_Time) <= (TalkTimeData.N1 + TalkTimeData.N2))
        {
            return;
        }

        // 正在講話就不切講話了
        if (IsShowingTalk == true)
        {
            return;
        }

        IsShowingTalk = true;
        Next_Can_Talk_Time = Time.time;

        GlobalFunction.SetSprite(NPCtalk_Sprite_NPC, IconName);
        SetGeneralCrown();

        // The portrait always faces the unmirrored way here.
        if (NPCtalk_Sprite_NPC.transform.localScale.x < 0)
        {
            NPCtalk_Sprite_NPC.transform.localScale = Vector3.Scale(NPCtalk_Sprite_NPC.transform.localScale, ChangeX);
        }

        switch (aKind)
        {
            case DirtyWord_Kind_Half:
                NPCtalk_Label_talk.text = GetDirtyWord_Half();
                break;
            case DirtyWord_Kind_Clean:
                NPCtalk_Label_talk.text = GetDirtyWord_Clean();
                break;
        }
        
        if (IsBlue == true)
        {
            NPCtalk_Sprite_line.color = BlueSoldier_line_Color;
            NPCtalk_Sprite_flower01.color = BlueSoldier_Flower_Color;
            NPCtalk_Sprite_flower02.color = BlueSoldier_Flower_Color;
        }
        else
        {
            NPCtalk_Sprite_line.color = RedSoldier_line_Color;
            NPCtalk_Sprite_flower01.color = RedSoldier_Flower_Color;
            NPCtalk_Sprite_flower02.color = RedSoldier_Flower_Color;
        }

        Tween_NPCtalk.duration = DEFAULT_DURATION;
        Tween_NPCtalk.method = UITweener.Method.EaseOut;
        GlobalFunction.TweenTargetEvent(Tween_NPCtalk.gameObject, true);
    }

    /// <summary>
    /// Only the guild story mode can block this. It ignores both cooldowns and IsShowingTalk, so it
    /// replaces any current line, and the fixed "P036" portrait is mirrored to negative x like type
    /// 30.
    /// </summary>
    public void FlagGirlSay(string aContent)
    {
        if (Talk_Kind != TalkStatus.None)
        {
            return;
        }

        IsShowingTalk = true;
        Next_Can_Talk_Time = Time.time;

        GlobalFunction.SetSprite(NPCtalk_Sprite_NPC, "P036");
        SetGeneralCrown();

        if (NPCtalk_Sprite_NPC.transform.localScale.x > 0)
        {
            NPCtalk_Sprite_NPC.transform.localScale = Vector3.Scale(NPCtalk_Sprite_NPC.transform.localScale, ChangeX);
        }

        NPCtalk_Label_talk.text = aContent;

        NPCtalk_Sprite_line.color = FlagGirl_line_Color;
        NPCtalk_Sprite_flower01.color = FlagGirl_Flower_Color;
        NPCtalk_Sprite_flower02.color = FlagGirl_Flower_Color;

        Tween_NPCtalk.duration = LEGEND_TALK_DURATION;
        Tween_NPCtalk.method = UITweener.Method.EaseOut;
        GlobalFunction.TweenTargetEvent(Tween_NPCtalk.gameObject, true);
    }

    /// <summary>
    /// Death line for a speaker. It bypasses the cooldowns like a legend line and always asks
    /// GetNPCTalk for the legend death pool. No side is passed in, so speakers other than type 30
    /// always get the blue palette.
    /// </summary>
    public void TalkDieNow(string IconName, byte ArmyType)
    {
        if (Talk_Kind != TalkStatus.None)
        {
            return;
        }

		IsShowingTalk = true;
        Next_Can_Talk_Time = Time.time;

		GlobalFunction.SetSprite (NPCtalk_Sprite_NPC, IconName);
        SetGeneralCrown();

		if (ArmyType == 30)
		{
			Vector3 RoboInfo = NPCtalk_Sprite_NPC.transform.localScale;
			
			if (RoboInfo.x > 0)
			{
				NPCtalk_Sprite_NPC.transform.localScale = Vector3.Scale (NPCtalk_Sprite_NPC.transform.localScale, ChangeX);
			}
		}
		else if (NPCtalk_Sprite_NPC.transform.localScale.x < 0)
		{
			NPCtalk_Sprite_NPC.transform.localScale = Vector3.Scale (NPCtalk_Sprite_NPC.transform.localScale, ChangeX);
		}
		
		NPCtalk_Label_talk.text = GetNPCTalk(ArmyType, true, true, true, false);
		
		if (ArmyType == 30)
		{
			NPCtalk_Sprite_line.color = FlagGirl_line_Color;
			NPCtalk_Sprite_flower01.color = FlagGirl_Flower_Color;
			NPCtalk_Sprite_flower02.color = FlagGirl_Flower_Color;
		}
		else
		{
			NPCtalk_Sprite_line.color = BlueSoldier_line_Color;
			NPCtalk_Sprite_flower01.color = BlueSoldier_Flower_Color;
			NPCtalk_Sprite_flower02.color = BlueSoldier_Flower_Color;
		}
		
		Tween_NPCtalk.duration = LEGEND_TALK_DURATION;
		Tween_NPCtalk.method = UITweener.Method.EaseOut;
		GlobalFunction.TweenTargetEvent (Tween_NPCtalk.gameObject, true);
    }

    /// <summary>
    /// Hides the panel only after the line has been up more than N1 seconds. Earlier calls are
    /// ignored rather than queued, so the hide happens on a later call.
    /// </summary>
    public void ClearTalk()
    {
        if (Talk_Kind != TalkStatus.None)
        {
            return;
        }

        if ((Time.time - this.Next_Can_Talk_Time) <= TalkTimeData.N1)
        {
            return;
        }

        if (IsShowingTalk == false)
        {
            return;
        }

        // Clearing the flag reopens the no-interrupt check, but the N1+N2 cooldown in TalkNow
        // still applies.
        IsShowingTalk = false;

        Tween_NPCtalk.duration = DEFAULT_DURATION;
        Tween_NPCtalk.method = UITweener.Method.EaseOut;
        GlobalFunction.TweenTargetEvent (Tween_NPCtalk.gameObject, false);
    }

    /// <summary>
    /// Tracks the falling edge of the alive troop count: while troops remain the timer is zeroed,
    /// and when the count first reads zero after being positive, the time is stamped. Example: with
    /// N4 = 5 and troops dropping from 2 to 0 at t = 40, the first call after t = 45 asks for a
    /// normal type 30 line, which TalkNow's cooldown can still refuse.
    /// </summary>
    public void FlagGirlTalk()
    {
        if (Talk_Kind != TalkStatus.None)
        {
            return;
        }

        if (Main.FightDataManager.AliveTroopNumber > 0)
        {
            FlagGirl_Tip_Talk_Time = 0.0f;
            PreAliveTroopNumber = Main.FightDataManager.AliveTroopNumber;
            return;
        }
        else
        {
            if (PreAliveTroopNumber > 0)
            {
                FlagGirl_Tip_Talk_Time = Time.time;
                PreAliveTroopNumber = 0;
            }
        }

        // If no troop has been seen alive since the last reset, the stamp stays 0, so this fires
        // once Time.time itself exceeds N4.
        if ((Time.time - FlagGirl_Tip_Talk_Time) > TalkTimeData.N4)
        {
            TalkNow("P036", 30, true, false, false);
        }
    }

    /// <summary>
    /// Public and static, so one value is shared by every instance; it selects the King lines in
    /// GetNPCTalk and the crown in SetGeneralCrown.
    /// </summary>
    public static byte GeneralClass;
    /// <summary>
    /// Returns a message from the mail table, chosen at random from an ID range that depends on
    /// army type, legend status, King class, death and side. NGUITools.RandomRange includes both
    /// ends, so (683, 687) can return any of five IDs. Non-King legends of every type except 30
    /// share the same pools, and unknown types return an empty string.
    /// </summary>
    private string GetNPCTalk(byte ArmyType, bool IsBlue, bool isLegend, bool isDie, bool IsFlagGirlFirstTalk = false)
    {
        switch (ArmyType)
        {
            case 1://military_category_knight			騎兵
                if (isLegend == true)
                {
                    {
                        if (GeneralClass == (byte)GeneralKind.King)
                        {
                            if (isDie == true)
                            { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(667, 668)).message; }
                            else
                            { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(654, 655)).message; }

                        }
                        else
                        {
                            if (isDie == true)
                            { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(683, 687)).message; }
                            else
                            { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(677, 682)).message; }
                        }
                    }
                }
                else
                {
                    // Normal knight, infantry and archer lines differ by side. Wizard and sapper
                    // lines ignore IsBlue, and lancers and scouts have no normal lines.
                    if (IsBlue == true)
                    {
                        return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(539, 540)).message;
                    }
                    else
                    {
                        return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(549, 550)).message;
                    }
                }
            case 2://military_category_warrior		步兵
                if (isLegend == true)
                {
                    if (GeneralClass == (byte)GeneralKind.King)
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(675, 676)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(662, 663)).message; }
                    }
                    else
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(683, 687)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(677, 682)).message; }
                    }
                }
                else
                {
                    if (IsBlue == true)
                    {
                        return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(541, 542)).message;
                    }
                    else
                    {
                        return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(551, 552)).message;
                    }
                }
            case 3://military_category_archer			弓手
                if (isLegend == true)
                {
                    if (GeneralClass == (byte)GeneralKind.King)
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(665, 666)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(652, 653)).message; }
                    }
                    else
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(683, 687)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(677, 682)).message; }
                    }
                }
                else
                {
                    if (IsBlue == true)
                    {
                        return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(543, 544)).message;
                    }
                    else
                    {
                        return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(553, 554)).message;
                    }
                }
            case 6://military_category_wizard			魔法
                if (isLegend == true)
                {
                    if (GeneralClass == (byte)GeneralKind.King)
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(673, 674)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(660, 661)).message; }
                    }
                    else
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(683, 687)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(677, 682)).message; }
                    }
                }
                else
                {
                    return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(545, 546)).message;
                }
            case 7://military_category_sapper			工兵
                if (isLegend == true)
                {
                    if (GeneralClass == (byte)GeneralKind.King)
                    {
                        // King sappers have no legend line at all.
                        return string.Empty;
                    }
                    else
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(683, 687)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(677, 682)).message; }
                    }
                }
                else
                {
                    return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(547, 548)).message;
                }
            case 5://military_category_lancer			騎兵
                if (isLegend == true)
                {
                    if (GeneralClass == (byte)GeneralKind.King)
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(669, 670)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(656, 657)).message; }
                    }
                    else
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(683, 687)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(677, 682)).message; }
                    }
                }
                else
                {
                    return string.Empty;
                }
            case 4://military_category_scout			斥侯
                if (isLegend == true)
                {
                    if (GeneralClass == (byte)GeneralKind.King)
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(671, 672)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(658, 659)).message; }
                    }
                    else
                    {
                        if (isDie == true)
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(683, 687)).message; }
                        else
                        { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(677, 682)).message; }
                    }
                }
                else
                {
                    return string.Empty;
                }
            case 30://goldensentry		時空守衛(城門開關)
                if (isLegend == true)
                {
                    // Type 30 has no death line, so TalkDieNow with type 30 opens an empty panel.
                    if (isDie == true)
                    { return string.Empty; }
                    else
                    { return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(650, 651)).message; }
                }
                else
                {
                    // Her first line is always ID 533, which is also the first ID of the random
                    // pool used afterwards.
                    if (IsFlagGirlFirstTalk == true)
                    {
                        return Main.TableManager.GetMailData((ushort)533).message;
                    }
                    else
                    {
                        return Main.TableManager.GetMailData((ushort)NGUITools.RandomRange(533, 538)).message;
                    }
                }
            default:
                return string.Empty;

        }
    }

    /// <summary>
    /// Shows the next scripted line of the current map and advances GuildStoryTalkIndx; each later
    /// line comes through the Next button. The crown is hidden for story lines, and outside a guild
    /// story battle hiding it is all this does.
    /// </summary>
    public void GuildStoryTalk()
    {
        GlobalFunction.SetActiveCarefully (NPCtalk_Crown.cachedGameObject, false);
        if (Main.FightDataManager.BattleKind != FightDataManage.Kind.GuildStroyBattle)
        {
            return;
        }
        Talk_Kind = TalkStatus.GuildStory;
        // The map number comes from the PvP info's UserID, converted to a byte. The map table is
        // indexed from zero, so map 1 uses entry 0.
        byte mapid = GlobalFunction.Int_To_Byte( Main.FightDataManager.TmpPvPinfo.Info.UserID );
        // Running past the end of the map's list quietly drops back to no story, without hiding
        // the panel or showing the count.
        if (this.GuildStoryTalkIndx >= Main.TableManager.GuildMapTable[mapid-1].TalkMail.Length)
        {
            Talk_Kind = TalkStatus.None;
            return;
        }

        // A MailID of 0 ends the story early, and from index 3 on it also bumps the index so
        // FinishGuildStoryTalk sees 4 or more and shows the battle count. For example, a zero at
        // index 3 becomes 4 and the count is shown, while a zero at index 1 finishes with no
        // count.
        if (Main.TableManager.GuildMapTable[mapid - 1].TalkMail[this.GuildStoryTalkIndx].MailID == 0)
        {
            if (GuildStoryTalkIndx >= 3)
            {
            	GuildStoryTalkIndx++;
			}
            this.FinishGuildStoryTalk();
            return;
        }

        GlobalFunction.SetSprite(this.NPCtalk_Sprite_NPC, Main.TableManager.GuildMapTable[mapid - 1].TalkMail[this.GuildStoryTalkIndx].Icon);
        string Icon = Main.TableManager.GuildMapTable[mapid - 1].TalkMail[this.GuildStoryTalkIndx].Icon;
        // Princess portraits use a larger, offset layout; every other icon restores the ordinary
        // one.
        switch (Icon)
        {
            case "Princess":
                this.NPCtalk_Sprite_NPC.cachedTransform.localPosition = this.PrincesTalkPosition;
                this.NPCtalk_Sprite_NPC.cachedTransform.localScale = this.PrincesTalkScale;
                break;
            default:
                this.NPCtalk_Sprite_NPC.cachedTransform.localPosition = this.OringinTalkPosition;
                this.NPCtalk_Sprite_NPC.cachedTransform.localScale = this.OringinTalkScale;
                break;
        }

        if (this.NPCtalk_Sprite_NPC.transform.localScale.x < 0)
        {
            this.NPCtalk_Sprite_NPC.transform.localScale = Vector3.Scale(this.NPCtalk_Sprite_NPC.transform.localScale, ChangeX);
        }
        this.NPCtalk_Label_talk.text = Main.TableManager.GetMailData((ushort)Main.TableManager.GuildMapTable[mapid - 1].TalkMail[this.GuildStoryTalkIndx].MailID ).message;

        this.NPCtalk_Sprite_line.color = FlagGirl_line_Color;
        this.NPCtalk_Sprite_flower01.color = FlagGirl_Flower_Color;
        this.NPCtalk_Sprite_flower02.color = FlagGirl_Flower_Color;

        Tween_NPCtalk.duration = LEGEND_TALK_DURATION;
        Tween_NPCtalk.method = UITweener.Method.EaseOut;
        GlobalFunction.TweenTargetEvent(this.Tween_NPCtalk.gameObject, true);

        // Incrementing after the line is shown means the index counts lines already shown; the
        // click handler finishes once it reaches 3.
        this.GuildStoryTalkIndx++;
        GlobalFunction.SetActiveCarefully(this.NPCtalk_NextButton.gameObject, true);
        this.IsShowingTalk = true;
    }

    /// <summary>
    /// Returns the panel to normal talk: duration back to the prefab value, panel hidden if a line
    /// is out, and Next button hidden. The battle count is shown only when the index is 4 or more,
    /// and the reward and count data are cleared right after being handed over.
    /// </summary>
    public void FinishGuildStoryTalk()
    {
        this.Talk_Kind = TalkStatus.None;
        this.Tween_NPCtalk.duration = DEFAULT_DURATION;
        this.Tween_NPCtalk.method = UITweener.Method.EaseOut;
        if (this.IsShowingTalk == true)
        {
            IsShowingTalk = false;
            GlobalFunction.TweenTargetEvent(Tween_NPCtalk.gameObject, false);
        }
        GlobalFunction.SetActiveCarefully(this.NPCtalk_NextButton.gameObject, false);

        if (GuildStoryTalkIndx >= 4)
        {
            Main.FightDataManager.ShowGuildBattleCount(this.ShowReward, this.GuildCountData);
            this.ShowReward.Clear();
            this.GuildCountData.Clear();
        }

    }

    /// <summary>
    /// Accepts clicks only from a UIButtonDelegate, in a guild story battle, while the manager is
    /// in ViewCity or WaitData. Once three lines have been shown, a click finishes the story;
    /// before that it shows the next line.
    /// </summary>
    private void OnClickNextTalk_Event(System.Object Sender, System.Object e)
    {
        UIButtonDelegate ButtonLink = Sender as UIButtonDelegate;
        if (ButtonLink == null)
        {
            return;
        }

        if (Main.FightDataManager.BattleKind != FightDataManage.Kind.GuildStroyBattle)
        {
            return;
        }

        if (Main.FightDataManager.ManageStatus != FightDataManage.status.ViewCity && Main.FightDataManager.ManageStatus != FightDataManage.status.WaitData)
        {
            return;
        }

        if (GuildStoryTalkIndx >= 3)
        {
            FinishGuildStoryTalk();
            return;
        }

        GuildStoryTalk();
    }
    #endregion TALK

    #region SET GENERALCROWN
    /// <summary>
    /// Turns the crown on first and then picks the icon; None and any unlisted class hide it again.
    /// Class 3 is matched as a bare number and shares the King icon.
    /// </summary>
    private void SetGeneralCrown()
    {
        NPCtalk_Crown.cachedGameObject.SetActive (true);
        switch (GeneralClass)
        {
            case (byte)GeneralKind.Rogue: // 流亡者(沒有可執行的任務)
                GlobalFunction.SetSprite(this.NPCtalk_Crown, "ICON_027");
                break;
            case (byte)GeneralKind.Dictator: // 傭兵
                GlobalFunction.SetSprite(this.NPCtalk_Crown, "ICON_026");
                break;
            case 3:					// 勇士(完成所有主線任務)
            case (byte)GeneralKind.King:// 國王
                GlobalFunction.SetSprite(this.NPCtalk_Crown, "ICON_025");
                break;
			case (byte)GeneralKind.None: // 訓練中
			default:
				NPCtalk_Crown.cachedGameObject.SetActive (false);	
				break;
        }
    }
    #endregion

    #region Dirty Word Talk
    /// <summary>
    /// Values for DirtyWordTime's aKind argument.
    /// </summary>
    public const byte DirtyWord_Kind_Half = 0;
    public const byte DirtyWord_Kind_Clean = 1;

    /// <summary>
    /// UnityEngine.Random.Range with integers excludes the upper bound, so this picks IDs 692 to
    /// 698, and the clean pool below picks 706 to 710.
    /// </summary>
    private string GetDirtyWord_Half()
    {
        return Main.TableManager.GetMailData((ushort)UnityEngine.Random.Range (692, 699)).message;
    }

    private string GetDirtyWord_Clean()
    {
        return Main.TableManager.GetMailData ((ushort)UnityEngine.Random.Range (706, 711)).message;
    }
	#endregion Dirty Word Talk
}
