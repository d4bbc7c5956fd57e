/*
 * Builds and drives a floating NGUI bubble that sits over a unit or building and shows either a
 * chat message, a pulsing resource icon, a build-placement warning or a countdown bar. The
 * constructor creates the panel and every widget once, with no sprites; InitTalk or InitTime then
 * gives them sprites, sizes and offsets for one TalkType, and the owner places the bubble through
 * Position and Depth. For the chat types, Update shows a message once _AppearTime has passed,
 * hides it after _DisappearTime, and reschedules the next one. Flags on Main.RenderManager are
 * claimed and released so that only one bubble of a kind is on screen at a time. SetTime switches
 * the same panel from message mode to countdown mode.
 */
using UnityEngine;

public class RenderTalk : ObjectInterface, RenderInterface
{
    //對話框跳出座標
    private static Vector3 OFFSET_BG_ARROW = new Vector3(0, -54, 0);
    private static Vector3 OFFSET_BG_ARROW_BUILD = new Vector3(0, 10, 0);
    private static Vector3 OFFSET_LABEL_DRAGON = new Vector3(-114, 30, -10);
    private static Vector3 OFFSET_LABEL_SOLDIER = new Vector3(-95, 30, -10);
    private static Vector3 OFFSET_LABEL_ROADLEGEL = new Vector3(-205, 138, -2);
    private static Vector3 OFFSET_LABEL_BUILDLEGEL = new Vector3(25, -125, -2);
    private static Vector3 OFFSET_BUILDLEGEL_ARROW = new Vector3(-84, 50, -1);
    private static Vector3 OFFSET_BUILDLEGEL_BG = new Vector3(-84,40,0);
    private static Vector3 OFFSET_ROADLEGEL_ARROW = new Vector3(-88, 194, -1);
    private static Vector3 OFFSET_ROADLEGEL_BG = new Vector3(-91, 150, 0);
    private static Vector3 OFFSET_TIME_LABEL = new Vector3(40, 0, 0);
    private static Vector3 OFFSET_LVUP = new Vector3(-60,0,0);

    /// <summary>
    /// Sizes given to the widgets through localScale; the offsets above are local positions
    /// relative to the bubble's own groups.
    /// </summary>
    private static Vector3 SCALE_DRAGON_TALK = new Vector3(268, 100, 1);
    private static Vector3 SCALE_SOLDIER_TALK = new Vector3(225, 100, 1);
    private static Vector3 SCALE_FOOD_ICON = new Vector3(63, 53, 1);
    private static Vector3 SCALE_GOLD_ICON = new Vector3(63, 56, 1);
    private static Vector3 SCLAE_BUILDLEGEL_BG = new Vector3(280, 225, 1);
    private static Vector3 SCLAE_ROADLEGEL_BG = new Vector3(302, 210, 1);
    private static Vector3 SCALE_ROADLEGEL_ARROW = new Vector3(138, 126, 1);
    private static Vector3 SCALE_TIME_SPRITE = new Vector3(220, 35, 1);
    private static Vector3 SCALE_LVUP_SPRITE = new Vector3(97, 64, 1);

    /// <summary>
    /// Components are written on a 0–255 scale and divided down to the 0–1 range that Unity's Color
    /// expects.
    /// </summary>
    private static readonly Color LABEL_COLOR = new Color(60.0f / 255.0f, 20.0f / 255.0f, 10.0f / 255.0f);
    private static readonly Color HELPLABEL_COLOR = new Color(1.0f, 1.0f, 1.0f);
    private static readonly Color HELPLABEL_OUTLINE_COLOR = new Color(1.0f, 0.0f, 0.0f);
    
    //Unit
    private BattleUnit _BU;
    //type
    private TalkType _type;
    /// <summary>
    /// Write-once: the setter only stores a unit while none is held yet, so a later assignment of
    /// another unit is ignored.
    /// </summary>
    public BattleUnit BU
    {
        get { return _BU; }
        set { if (_BU == null) _BU = value; }
    }
    public TalkType type
    {
        get { return _type; }
    }

    /// <summary>
    /// Stored by SetTalk so that Update can pick a fresh message for the same soldier type each
    /// time the bubble reappears.
    /// </summary>
    private byte _ArmyType;
    public byte ArmyType
    {
        get { return _ArmyType; }
    }

    /// <summary>
    /// Extra z offset that the Position setter adds after scaling z by heightRatio; any type
    /// without a case here, such as roadLegel, gets 0.
    /// </summary>
    public int DIFF_HEIGHT
    {
        get
        {
            switch (type)
            {
                   case TalkType.dragonCity:
                    return -8;
                   case TalkType.soldierCity:
                   case TalkType.soldierAtk:
                   case TalkType.soldierDef:
                   case TalkType.IntoSheep :
                   case TalkType.FoundDragon :
                    return -68;
                   case TalkType.collectFood:
                   case TalkType.collectGold:
                   case TalkType.buildLegel:
                    return -50;
                   default:
                    return 0;
            }
        }
    }

  
    /// <summary>
    /// Multiplies the z of every Position write. It starts at 1.0 and SetHeightRatio or
    /// SetHeightRatio_By_Num change it.
    /// </summary>
    private float heightRatio;
    //對話框
    private UIPanel _UIPanel_Talk;
    //文字內容
    private UILabel _UILabel;
    //操做指導文字內容
    private UILabel _UIHelpLabel;
    public UILabel TalkLabel
    {
        get { return _UILabel; }
        set { _UILabel = value; }
    }
    public UILabel HelpLabel
    {
        get { return _UIHelpLabel; }
        set { _UIHelpLabel = value; }
    }
    //倒數文字內容
    private UILabel _UITimeLabel;
    //倒數調整器
    private UISlider _UITimeSlider;
    private UISlicedSprite _UITimeSprite_FG;
    private UISlicedSprite _UITimeSprite_BG;
    private UISprite _UILvup;
    //對話框背景
    private UISprite _UIBG;
    //對話框小箭頭
    private UISprite _UIBGArrow;
    //設定大大小小必備
    private TweenScale _TS;

    //對話框出現時間
    private float _AppearTime;
    public float AppearTime
    {
        get { return _AppearTime; }
        set { _AppearTime = value; }
    }
    //對話框消失時間
    private float _DisappearTime;
    public float DisappearTime
    {
        get { return _DisappearTime; }
        set { _DisappearTime = value; }
    }
    
    public UIPanel UIPanel_Talk
    {
        get { return _UIPanel_Talk; }
    }
    public UISlider UITimeSlider
    {
        get { return _UITimeSlider; }
    }
    /// <summary>
    /// Only roadLegel and buildLegel bubbles react here: showing the bubble marks that kind of
    /// placement as illegal, and hiding it marks it legal again.
    /// </summary>
    private void SwitchHelpType(bool val)
    {
        if (type == TalkType.roadLegel || type == TalkType.buildLegel)
        {
            // Opening the UI and closing it straight away is how an instance gets created when
            // none exists yet; the lines below read UIEndBuilding and call UIMode without any
            // further null check.
            if (Main.UIManager.UIEndBuilding == null)
            {
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_END_BUILDING, true, false);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_END_BUILDING);
            }
            if (Main.UIManager.UIMode == null)
            {
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_Mode, true, false);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_Mode);
            }
            // val is the bubble's new visibility, so a visible warning stores false as the legal
            // flag.
            if(type == TalkType.roadLegel)
                Main.UIManager.UIEndBuilding.bRoadLegal = !val;
            if (type == TalkType.buildLegel)
                Main.UIManager.UIEndBuilding.bBuildingLegal = !val;
            // The help button stays visible while either the road or the building is illegal. For
            // example, bRoadLegal false and bBuildingLegal true gives BuildState false, so the
            // button is shown.
            bool BuildState = (Main.UIManager.UIEndBuilding.bRoadLegal && Main.UIManager.UIEndBuilding.bBuildingLegal);
            GlobalFunction.SetActiveCarefully(Main.UIManager.UIEndBuilding.Btn_Help.gameObject, !BuildState);
            // Outside recycling, the drag editing mode is opened with its road flag when the road
            // is illegal, and otherwise with its building flag when only the building is illegal;
            // the road case is checked first.
            if (!Main.BuildingManager.IsRecycle)
            {
                if (!Main.UIManager.UIEndBuilding.bRoadLegal)
                {
                    Main.UIManager.UIMode.ShowEditingModeUI(UI_Mode.EditingMode.Drag, true, false);
                }
                else if(!Main.UIManager.UIEndBuilding.bBuildingLegal)
                {
                    Main.UIManager.UIMode.ShowEditingModeUI(UI_Mode.EditingMode.Drag, false, true);
                }
            }
        }
    }
    /// <summary>
    /// Turns the whole bubble on or off: the panel, the talk group and the timer group all follow
    /// value, and so do the legal flags of build-warning types.
    /// </summary>
    public bool Active
    {
        get { return _UIPanel_Talk.cachedGameObject.activeSelf; }
        set
        { 
            GlobalFunction.SetActiveCarefully(_UIPanel_Talk.cachedGameObject, value);
            GlobalFunction.SetActiveCarefully(_UIBG.cachedTransform.parent.gameObject, value);
            GlobalFunction.SetActiveCarefully(_UITimeSlider.transform.parent.gameObject, value);
            SwitchHelpType(value);
        }
    }
    /// <summary>
    /// The getter reads only the talk group, so it can be false while the panel and the timer stay
    /// visible. Turning it off leaves the panel active.
    /// </summary>
    public bool TalkActive
    {
        get { return _UIBG.cachedTransform.parent.gameObject.activeSelf; }
        set
        {
            if(value)
            GlobalFunction.SetActiveCarefully(_UIPanel_Talk.cachedGameObject, value);
            GlobalFunction.SetActiveCarefully(_UIBG.cachedTransform.parent.gameObject, value);
            SwitchHelpType(value);
        }
    }

    /// <summary>
    /// Showing the timer turns the panel on and hides the talk group, so a message and a countdown
    /// never show together.
    /// </summary>
    public bool TimeActive
    {
        get { return _UITimeSlider.gameObject.transform.parent.gameObject.activeSelf; }
        set
        {
            if (value)
            {
                GlobalFunction.SetActiveCarefully(_UIPanel_Talk.cachedGameObject, value);
                GlobalFunction.SetActiveCarefully(_UIBG.cachedTransform.parent.gameObject, !value);
            }
            GlobalFunction.SetActiveCarefully(_UITimeSlider.transform.parent.gameObject, value);
        }
    }
    private int halfX, halfY;
    /// <summary>
    /// The setter moves the bubble's centre to the given point: it subtracts halfX, adds halfY, and
    /// scales z. Example: value (100, 200, 40), halfX 50, halfY 20, heightRatio 1.3, dragonCity
    /// gives (50, 220, 40 × 1.3 − 8 = 44).
    /// </summary>
    public Vector3 Position 
    {
        get {return UIPanel_Talk.cachedTransform.position;}
        set {UIPanel_Talk.cachedTransform.position = new Vector3(value.x - halfX, value.y + halfY, value.z * heightRatio + DIFF_HEIGHT);}
    }

    /// <summary>
    /// Base depth for each widget inside one bubble; the Depth setter adds the same per-bubble
    /// value to each, so their order stays fixed: background under arrow under label, and the help
    /// label on top.
    /// </summary>
    private const int BG_DEPTH = 100001;
    private const int BG_ARROW_DEPTH = 100002;
    private const int LABEL_DEPTH = 100003;
    private const int TIMESPRITEBG_DEPTH = 100004;
    private const int TIMESPRITE_DEPTH = 100005;
    private const int TIMELABEL_DEPTH = 100006;
    private const int TIMELVUP_DEPTH = 100007;

    /// <summary>
    /// The getter returns the background's full depth, BG_DEPTH included, while the setter treats
    /// its value as an offset. Example: set 10 gives background 100011 and help label 100018. Both
    /// return or do nothing before the widgets exist.
    /// </summary>
    public int Depth
    { 
        get 
        {
            if (_UIBG == null) return 0;
            return _UIBG.depth;
        }
        set 
        {
            if (_UIBG == null) return;
            _UIBG.depth = value + BG_DEPTH;
            _UIBGArrow.depth = value + BG_ARROW_DEPTH;
            _UILabel.depth = value + LABEL_DEPTH;
            _UITimeLabel.depth = value + TIMELABEL_DEPTH;
            _UITimeSprite_BG.depth = value + TIMESPRITEBG_DEPTH;
            _UITimeSprite_FG.depth = value + TIMESPRITE_DEPTH;
            _UILvup.depth = value + TIMELVUP_DEPTH;
            _UIHelpLabel.depth = value + TIMELVUP_DEPTH + 1;
        }
    }

    //做畫面區域前後排序之用
    private float _ViewPosition;
    public float ViewPosition { get { return _ViewPosition; } }

    /// <summary>
    /// Builds the panel under GlobalFunction.RenderLightTop with two child groups: TalkObjChild
    /// holds the background, arrow and labels, and TalkObjTime holds the countdown slider, its two
    /// bars, the level-up sprite and the time label. Each object copies the panel's layer.
    /// </summary>
    public RenderTalk(BattleUnit battleUnit = null)
    {
        this.BU = battleUnit;
        heightRatio = 1.0f;
        GameObject UIObj = new GameObject("TalkObject");
        UIObj.transform.parent = GlobalFunction.RenderLightTop.transform;

        _UIPanel_Talk = UIObj.AddComponent<UIPanel>();
        // Takes the layer of the parent object, so the camera that draws RenderLightTop also draws
        // the bubble.
        _UIPanel_Talk.gameObject.layer = _UIPanel_Talk.gameObject.transform.parent.gameObject.layer;
        _UIPanel_Talk.cachedTransform.position = Vector3.zero;

        GameObject UIObjChild = new GameObject("TalkObjChild");
        _UIPanel_Talk.transform.AddChild(UIObjChild.transform);
        UIObjChild.layer = _UIPanel_Talk.gameObject.layer;

        _UIBG = NGUITools.AddWidget<UISprite>(UIObjChild);
        _UIBG.name = "Background";
        _UIBG.gameObject.layer = _UIPanel_Talk.gameObject.layer;
        _UIBG.cachedTransform.localPosition = Vector3.zero;
        _UIBG.type = UISprite.Type.Sliced;
        _UIBG.pivot = UIWidget.Pivot.Center;
        _UIBG.depth = BG_DEPTH;

        _UIBGArrow = NGUITools.AddWidget<UISprite>(UIObjChild);
        _UIBGArrow.name = "Arrow";
        _UIBGArrow.gameObject.layer = _UIPanel_Talk.gameObject.layer;
        _UIBGArrow.cachedTransform.localPosition = Vector3.zero;
        _UIBGArrow.type = UISprite.Type.Simple;
        _UIBGArrow.pivot = UIWidget.Pivot.Center;
        _UIBGArrow.depth = BG_ARROW_DEPTH;

        _UILabel = GlobalFunction.Add_Label(UIObjChild, 22);
        _UILabel.depth = LABEL_DEPTH;
        _UILabel.effectStyle = UILabel.Effect.None;
        _UILabel.pivot = UIWidget.Pivot.TopLeft;
        _UILabel.color = LABEL_COLOR;

        _UIHelpLabel = GlobalFunction.Add_Label(UIObjChild, 26);
        _UIHelpLabel.depth = 100008;
        _UIHelpLabel.effectStyle = UILabel.Effect.Outline;
        _UIHelpLabel.effectColor = HELPLABEL_OUTLINE_COLOR;
        _UIHelpLabel.pivot = UIWidget.Pivot.Center;
        _UIHelpLabel.color = HELPLABEL_COLOR;
        //|<-------時間介面設置------>|
        GameObject UITimeObjChild = new GameObject("TalkObjTime");
        _UIPanel_Talk.transform.AddChild(UITimeObjChild.transform);
        UITimeObjChild.layer = _UIPanel_Talk.gameObject.layer;

        //Timer
        _UITimeSlider = UITimeObjChild.AddComponent<UISlider>();
        _UITimeSlider.gameObject.layer = _UIPanel_Talk.gameObject.layer;
        _UITimeSlider.transform.localPosition = Vector3.zero;

        _UITimeSprite_BG = NGUITools.AddWidget<UISlicedSprite>(UITimeObjChild);
        _UITimeSprite_BG.gameObject.layer = _UITimeSlider.gameObject.layer;
        _UITimeSprite_BG.cachedTransform.localPosition = Vector3.zero;
        _UITimeSprite_BG.type = UISprite.Type.Simple;
        _UITimeSprite_BG.pivot = UIWidget.Pivot.Left;
        _UITimeSprite_BG.depth = TIMESPRITEBG_DEPTH;
        _UITimeSprite_BG.LocalScale(SCALE_TIME_SPRITE);

        _UITimeSprite_FG = NGUITools.AddWidget<UISlicedSprite>(UITimeObjChild);
        _UITimeSprite_FG.gameObject.layer = _UITimeSlider.gameObject.layer;
        _UITimeSprite_FG.cachedTransform.localPosition = Vector3.zero;
        _UITimeSprite_FG.type = UISprite.Type.Simple;
        _UITimeSprite_FG.pivot = UIWidget.Pivot.Left;
        _UITimeSprite_FG.depth = TIMESPRITE_DEPTH;
        _UITimeSprite_FG.LocalScale(SCALE_TIME_SPRITE);

        _UILvup = NGUITools.AddWidget<UISprite>(UITimeObjChild);
        _UILvup.gameObject.layer = _UITimeSlider.gameObject.layer;
        _UILvup.cachedTransform.localPosition = OFFSET_LVUP;
        _UILvup.cachedTransform.localScale = SCALE_LVUP_SPRITE;
        _UILvup.type = UISprite.Type.Sliced;
        _UILvup.pivot = UIWidget.Pivot.Center;
        _UILvup.depth = TIMELVUP_DEPTH;

        _UITimeLabel = GlobalFunction.Add_Label(UITimeObjChild, 28);
        _UITimeLabel.depth = TIMELABEL_DEPTH;
        _UITimeLabel.effectStyle = UILabel.Effect.Outline;
        _UITimeLabel.pivot = UIWidget.Pivot.Left;
        _UITimeLabel.color = Color.white;
        _UITimeLabel.cachedTransform.localPosition = -Vector3.forward;
        
        // Linking the foreground bar to the slider lets sliderValue in SetTime resize that bar.
        _UITimeSlider.foreground = _UITimeSprite_FG.transform;

        _AppearTime = 0;
        _DisappearTime = 0;
        //|<---------------------------->|
    }
    /// <summary>
    /// Deregisters the bubble first, then destroys the panel object, which takes every child widget
    /// with it, and clears all references. After this only Depth is guarded against the nulls;
    /// other members still expect the widgets.
    /// </summary>
    public void Destroy()
    {
        DeRegister();
        if (_UIPanel_Talk.cachedGameObject != null)
        GameObject.Destroy(_UIPanel_Talk.cachedGameObject);
        _UIPanel_Talk = null;
        _UIBG = null;
        _UIBGArrow = null;
        _UILabel = null;
        _UITimeLabel = null;
        _UITimeSlider = null;
        _UITimeSprite_FG = null;
        _UITimeSprite_BG = null;
        _UILvup = null;
        _TS = null;
        _UIHelpLabel = null;
    }

    /// <summary>
    /// Dragons get a z factor of 1.3 and every other unit 1.5; the value is applied on the next
    /// Position write.
    /// </summary>
    public void SetHeightRatio(bool isDragon)
    {
        if(isDragon)
            heightRatio = 1.3f;
        else
            heightRatio = 1.5f;
    }

    public void SetHeightRatio_By_Num(float Size)
    {
        heightRatio = Size;
    }

    /// <summary>
    /// Prepares countdown mode: sprites and pixel-perfect sizes for both bars and the level-up
    /// sprite, then the timer group is placed and left hidden until SetTime shows it.
    /// </summary>
    public void InitTime(int width)
    {
        GlobalFunction.SetSprite(_UITimeSprite_BG, "GUP_01a");
        GlobalFunction.SetSprite(_UITimeSprite_FG, "GUP_02a");
        GlobalFunction.SetSprite(_UILvup, "WORD_up");
        _UITimeSprite_BG.MakePixelPerfect();
        _UITimeSprite_FG.MakePixelPerfect();
        _UILvup.MakePixelPerfect();
        // The bars pivot on their left edge, so shifting left by half the width centres them.
        // Example: width 220 gives x = −110; integer division turns 221 into −110 as well.
        _UITimeSlider.transform.localPosition = 
            new Vector3(-width/2, 0, -800);
        TimeActive = false;
    }

    public void InitTalk(int width, int height, TalkType type)
    {
        _type = type;
        // A tween left over from an earlier InitTalk is removed, so re-initialising never stacks
        // two scale animations on the same group.
        if (_TS != null)
        {
            GameObject.Destroy(_TS);
            _TS = null;
        }
        // The four chat types share the bubble sprites. They differ in background size, label
        // offset and line width, and they are the only types that schedule their times and
        // register here.
        if (_type == TalkType.dragonCity || 
            _type == TalkType.soldierCity ||
            _type == TalkType.soldierAtk  ||
            _type == TalkType.soldierDef )
        {
            GlobalFunction.SetSprite(_UIBG, "BOD_025");
            GlobalFunction.SetSprite(_UIBGArrow, "BOD_026");
            switch (_type)
            {
                case TalkType.dragonCity :
                    _UIBG.cachedTransform.localScale = SCALE_DRAGON_TALK;
                    _UILabel.cachedTransform.localPosition = OFFSET_LABEL_DRAGON;
                    _UIBGArrow.cachedTransform.localPosition = OFFSET_BG_ARROW;
                    _UILabel.maxLineCount = MAX_LINE_COUNT;
                    _UILabel.lineWidth = DRAGON_LINE_WIDTH;
                    break;
                case TalkType.soldierCity :
                case TalkType.soldierAtk  :
                case TalkType.soldierDef  :
                    _UIBG.cachedTransform.localScale = SCALE_SOLDIER_TALK;
                    _UILabel.cachedTransform.localPosition = OFFSET_LABEL_SOLDIER;
                    _UIBGArrow.cachedTransform.localPosition = OFFSET_BG_ARROW;
                    _UILabel.maxLineCount = MAX_LINE_COUNT;
                    _UILabel.lineWidth = SOLDIER_LINE_WIDTH;
                    break;
            }
            _UIBG.MakePixelPerfect();
            _UIBGArrow.MakePixelPerfect();
            // Placeholder text only; Update replaces it through SetTalk once _AppearTime has
            // passed.
            _UILabel.text = NO_FIND_MSG;
            _AppearTime = Time.time + SetAppearTime();
            // Stored as Time.time plus an offset, the same way as _AppearTime on the line before.
            _DisappearTime = Time.time + Main.TableManager.GetParm(SOLDIER_LINE_WIDTH).N4;
            // Only the chat branch registers with the render manager; the icon and build-warning
            // branches leave registration to the caller.
            Register();
        }
        else if (_type == TalkType.collectFood ||
                _type == TalkType.collectGold)
        {
            // For resource icons, the arrow widget carries the food or gold icon, drawn over the
            // shared ICON_054 background.
            _UIBG.type = UISprite.Type.Simple;
            _UIBGArrow.type = UISprite.Type.Sliced;
            _UIBGArrow.cachedTransform.localPosition = OFFSET_BG_ARROW_BUILD;
            GlobalFunction.SetSprite(_UIBG, "ICON_054");
            switch (_type)
            {
                case TalkType.collectFood:
                    GlobalFunction.SetSprite(_UIBGArrow, "ICON_008");
                    _UIBGArrow.cachedTransform.localScale = SCALE_FOOD_ICON;
                    _TS = GlobalFunction.SetTweenScale(
                        _UIBG.transform.parent.gameObject,
                        UITweener.Style.Loop,
                        UITweener.Method.Linear, 1f,
                        _UIBG.transform.parent.gameObject.transform.localScale * 1.0f,
                        _UIBG.transform.parent.gameObject.transform.localScale * 1.15f);
                    // With the curve going from 0 at the start, up to 1 at the midpoint and back
                    // to 0 at the end, each one-second loop grows the group to 1.15 times its
                    // scale and returns it to 1.0.
                    _TS.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 0);
                    _TS.animationCurve.AddKey(0.5f, 1);
                    break;
                case TalkType.collectGold:
                    GlobalFunction.SetSprite(_UIBGArrow, "ICON_009");
                    _UIBGArrow.cachedTransform.localScale = SCALE_GOLD_ICON;
                    _TS = GlobalFunction.SetTweenScale(
                        _UIBG.transform.parent.gameObject,
                        UITweener.Style.Loop,
                        UITweener.Method.Linear, 1f,
                        _UIBG.transform.parent.gameObject.transform.localScale * 1.0f,
                        _UIBG.transform.parent.gameObject.transform.localScale * 1.15f);
                    _TS.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 0);
                    _TS.animationCurve.AddKey(0.5f, 1);
                    break;
            }
            _UIBG.MakePixelPerfect();
            _UIBGArrow.MakePixelPerfect();
        }
        else if (_type == TalkType.buildLegel || 
                 _type == TalkType.roadLegel)
        {
            // Set Parent Talk BG
            GlobalFunction.SetSprite(_UIBG, "ICON_054");
            switch (_type)
            {
                // Set Building Talk
                case TalkType.buildLegel:
                    GlobalFunction.SetSprite(_UIBGArrow, "BP01");
                    _UIBG.cachedTransform.localScale = SCLAE_BUILDLEGEL_BG;
                    _UIBG.cachedTransform.localPosition = OFFSET_BUILDLEGEL_BG;
                    _UIBGArrow.cachedTransform.localPosition = OFFSET_BUILDLEGEL_ARROW;

                    _UIHelpLabel.cachedTransform.localPosition = OFFSET_LABEL_BUILDLEGEL;
                    _UIHelpLabel.lineWidth = ROAD_LINE_WIDTH;
                    _UIHelpLabel.text = CONSTSTRING.BUILDMODE_ERROR_BUILDCONNECT_TALK;
                    break;
                // Set Road Talk
                case TalkType.roadLegel:
                    GlobalFunction.SetSprite(_UIBGArrow, "BP02");
                    _UIBGArrow.type = UISprite.Type.Sliced;
                    _UIBG.cachedTransform.localPosition = OFFSET_ROADLEGEL_BG;
                    _UIBG.cachedTransform.localScale = SCLAE_ROADLEGEL_BG;
                    _UIBGArrow.cachedTransform.localPosition = OFFSET_ROADLEGEL_ARROW;
                    _UIBGArrow.cachedTransform.localScale = SCALE_ROADLEGEL_ARROW;
                    _UILabel.cachedTransform.localPosition = OFFSET_LABEL_ROADLEGEL;
                    _UILabel.lineWidth = ROAD_LINE_WIDTH;
                    _UILabel.text = CONSTSTRING.BUILDMODE_ERROR_ROADCONNECT_TALK;
                    // Moves the whole talk group to z −500. Later InitTalk calls do not reset this
                    // offset.
                    _UIBG.cachedTransform.parent.transform.localPosition = new Vector3(0, 0, -500);
                    break;
            }
            _UIBG.MakePixelPerfect();
            _UIBGArrow.MakePixelPerfect();
        }
        // Half sizes used by the Position setter to centre the bubble. Example: width 101 gives
        // halfX 50.
        halfX = width / 2;
        halfY = height / 2;
        // Every initialised bubble starts hidden. For the build-warning types this also runs
        // SwitchHelpType(false), which marks that placement as legal until the bubble is shown.
        TalkActive = false;
    }
    /// <summary>
    /// Picks a random message for the given type (and, for soldierCity, the army type) from the id
    /// range in the parameter table, puts it on the label, and sets fresh absolute appear and
    /// disappear times.
    /// </summary>
    public void SetTalk(TalkType type, byte armyType)
    {
        _ArmyType = armyType;
        // A unit whose soldierAtk bubble turns into the FoundDragon line gives its soldierAtk flag
        // back here.
        if (type == TalkType.FoundDragon && TalkActive && _type == TalkType.soldierAtk)
            Main.RenderManager.IsShowingSoldierAtkTalk = false;
        // This assignment must follow the check above, which reads the old _type.
        _type = type;
        //正在顯示的string
        string text = string.Empty;
        // Get Message Range by Talk Type
        int SArea, TArea;
        // These defaults from row 202 stay in effect for types with no case below, and for
        // soldierCity army types that the inner switch does not list.
        SArea = Main.TableManager.GetParm(202).N1;
        TArea = Main.TableManager.GetParm(202).N2;
        switch (type)
        {
            case TalkType.dragonCity:
                SArea = Main.TableManager.GetParm(202).N1;
                TArea = Main.TableManager.GetParm(202).N2;
                break;
            case TalkType.soldierCity:
                switch (armyType)
                {
                    case (byte)SoldierType.Knight:
                        SArea = Main.TableManager.GetParm(202).N3;
                        TArea = Main.TableManager.GetParm(202).N4;
                        break;
                    case (byte)SoldierType.Archer_Melee:
                        SArea = Main.TableManager.GetParm(203).N1;
                        TArea = Main.TableManager.GetParm(203).N2;
                        break;
                    case (byte)SoldierType.Archer_Long:
                        SArea = Main.TableManager.GetParm(203).N3;
                        TArea = Main.TableManager.GetParm(203).N4;
                        break;
                    case (byte)SoldierType.Dragon_Melee:
                        SArea = Main.TableManager.GetParm(204).N1;
                        TArea = Main.TableManager.GetParm(204).N2;
                        break;
                    case (byte)SoldierType.Dragon_Long:
                        SArea = Main.TableManager.GetParm(204).N3;
                        TArea = Main.TableManager.GetParm(204).N4;
                        break;
                    case (byte)SoldierType.Siege_Melee:
                        SArea = Main.TableManager.GetParm(205).N1;
                        TArea = Main.TableManager.GetParm(205).N2;
                        break;
                    case (byte)SoldierType.Siege_Long:
                        SArea = Main.TableManager.GetParm(205).N3;
                        TArea = Main.TableManager.GetParm(205).N4;
                        break;
                }
                break;
            case TalkType.soldierAtk:
                SArea = Main.TableManager.GetParm(201).N1;
                TArea = Main.TableManager.GetParm(201).N2;
                break;
            case TalkType.soldierDef:
                SArea = Main.TableManager.GetParm(201).N3;
                TArea = Main.TableManager.GetParm(201).N4;
                break;
            case TalkType.IntoSheep:
                // When both ends of the range are equal, only that one id can be picked.
                SArea = 506;
                TArea = 506;
                break;
            case TalkType.FoundDragon:
                SArea = 507;
                TArea = 507;
                // FoundDragon is shown at once instead of waiting for Update, but only while no
                // other bubble holds the FoundDragon flag; otherwise the text and times change
                // while the bubble stays as it is.
                if(!Main.RenderManager.IsShowingSoldierAtk_Fuound_Dragon)
                {
                    TalkActive = true;
                    Main.RenderManager.IsShowingSoldierAtk_Fuound_Dragon = true;
                }
                break;
        }
        MailData mailData = new MailData();
        mailData.Init();

        //抓訊息
        ushort count = 0;
        int Index;
        // Keeps drawing random ids in [SArea, TArea] until a row has data. The cap equals
        // ushort.MaxValue, so the ushort counter stops at the cap instead of wrapping.
        for (count = 0; mailData.IsNullData() && count < MAX_MSG_SEARCH_TIME; count++)
        {
            Index = NGUITools.RandomRange(SArea, TArea);
            mailData = Main.TableManager.GetMailData((ushort)Index);
        }
        //抓到的話
        if (count != MAX_MSG_SEARCH_TIME)
        {
            _UILabel.text = mailData.message;
        }
        //抓不到的話
        else
        {
            _UILabel.text = NO_FIND_MSG;
        }
        // Both times are absolute here (Time.time plus an offset), the same as in InitTalk.
        _AppearTime = Time.time + SetAppearTime();
        _DisappearTime = Time.time + Main.TableManager.GetParm(SOLDIER_LINE_WIDTH).N4;
    }

    /// <summary>
    /// Countdown mode: hides any message, shows the timer, and sets both the text and the bar fill
    /// from the caller's values.
    /// </summary>
    public void SetTime(int second, float percent)
    {
        if (TalkActive) TalkActive = false;
        if (!TimeActive) TimeActive = true;
        _UITimeLabel.text = string.Format("{0}", GlobalFunction.SecondToTimeString2(second));
        _UITimeSlider.sliderValue = percent;
        // Shorter time text is pushed 40 units right to stay centred on the bar. Example: a
        // five-character string gets (40, 0, −1); six or more characters get (0, 0, −1). The −1 z
        // keeps the label in front of the bars.
        if (_UITimeLabel.text.Length < 6)
        {
            _UITimeLabel.cachedTransform.transform.localPosition = OFFSET_TIME_LABEL - Vector3.forward;
        }
        else
        {
            _UITimeLabel.cachedTransform.transform.localPosition = -Vector3.forward;
        }
    }
    /// <summary>
    /// Returns a random delay for the next appearance: the roll maps 1, 2 and 3 to N1, N2 and N3 of
    /// the row keyed by SOLDIER_LINE_WIDTH, and any other roll falls back to N1.
    /// </summary>
    private int SetAppearTime()
    {
        RParm parm = Main.TableManager.GetParm(SOLDIER_LINE_WIDTH);
        int randNum = NGUITools.RandomRange(1, 3);
        switch (randNum)
        {
            case 1: return parm.N1;
            case 2: return parm.N2;
            case 3: return parm.N3;
            default: return parm.N1;
        }
    }
    public void Register()
    {
        Main.RenderManager.Register(this);
    }
    public void DeRegister()
    {
        Main.RenderManager.DeRegister(this);
    }
    /// <summary>
    /// Runs three phases: show the bubble once due, hide it once expired, and hide chat bubbles of
    /// attacking units. Last it refreshes the sort key. soldierAtk, soldierDef, IntoSheep and
    /// FoundDragon read BU, so those types need a unit.
    /// </summary>
    public void Update()
    {
        // While the network is busy or a battle is counting down, nothing changes, and
        // ViewPosition is not refreshed either.
        if (Main.NetManage.IsBusy)
            return;
        if (Main.GameStatus == EGameStatus.Battle && Main.FightDataManager.ManageStatus == FightDataManage.status.BattleCount) return;
        // Only hidden bubbles whose time has come are handled here; FoundDragon and the non-chat
        // types have no case, so they never appear through this path.
        if (Time.time > _AppearTime && TalkActive == false)
        {
            switch (_type)
            {
                // Dragon bubbles use no shared flag, so any number of them may show at once.
                case TalkType.dragonCity:
                    SetTalk(_type, _ArmyType);
                    TalkActive = true;
                    break;
                case TalkType.soldierCity:
                    if (Main.RenderManager.IsShowingSoldierCityTalk)
                    {
                        _AppearTime = Time.time + SetAppearTime();
                    }
                    else
                    {
                        SetTalk(_type, _ArmyType);
                        TalkActive = true;
                        Main.RenderManager.IsShowingSoldierCityTalk = true;
                    }
                    break;
                case TalkType.soldierAtk:
                    // A unit that is attacking or moving to attack does not start talking; its
                    // next try is pushed back by a fresh random delay.
                    if (BU.BattleStatus == BattleUnit.EBattleStatus.Attacking ||
                        BU.BattleStatus == BattleUnit.EBattleStatus.MoveAtking)
                    {
                        _AppearTime = Time.time + SetAppearTime();
                    }
                    else
                    {
                        if (Main.RenderManager.IsShowingSoldierAtkTalk)
                        {
                            _AppearTime = Time.time + SetAppearTime();
                        }
                        else
                        {
                            SetTalk(_type, _ArmyType);
                            TalkActive = true;
                            Main.RenderManager.IsShowingSoldierAtkTalk = true;
                        }
                    }
                    break;
                case TalkType.soldierDef:
                    if (BU.BattleStatus == BattleUnit.EBattleStatus.Attacking ||
                        BU.BattleStatus == BattleUnit.EBattleStatus.MoveAtking)
                    {
                        _AppearTime = Time.time + SetAppearTime();
                    }
                    else
                    {
                        if (Main.RenderManager.IsShowingSoldierDefTalk)
                        {
                            _AppearTime = Time.time + SetAppearTime();
                        }
                        else
                        {
                            SetTalk(_type, _ArmyType);
                            TalkActive = true;
                            Main.RenderManager.IsShowingSoldierDefTalk = true;
                        }
                    }
                    break;
                case TalkType.IntoSheep:
                    if (BU.BattleStatus == BattleUnit.EBattleStatus.Attacking ||
                        BU.BattleStatus == BattleUnit.EBattleStatus.MoveAtking)
                    {
                        _AppearTime = Time.time + SetAppearTime();
                    }
                    else
                    {
                        if (Main.RenderManager.IsShowingSheep)
                        {
                            _AppearTime = Time.time + SetAppearTime();
                        }
                        else
                        {
                            SetTalk(_type, _ArmyType);
                            TalkActive = true;
                            Main.RenderManager.IsShowingSheep = true;
                        }
                    }
                    break;
            }
        }
        // Expired bubbles are hidden and rescheduled; each type then gives back the shared flag it
        // claimed, so another unit of that kind may speak.
        if (Time.time > _DisappearTime && TalkActive == true)
        {
            TalkActive = false;
            _AppearTime = Time.time + SetAppearTime();
            switch (_type)
            {
                case TalkType.soldierCity:
                    if (Main.RenderManager.IsShowingSoldierCityTalk)
                    {
                        Main.RenderManager.IsShowingSoldierCityTalk = false;
                    }
                    break;
                case TalkType.soldierAtk:
                    if (Main.RenderManager.IsShowingSoldierAtkTalk)
                    {
                        Main.RenderManager.IsShowingSoldierAtkTalk = false;
                    }
                    break;
                case TalkType.soldierDef:
                    if (Main.RenderManager.IsShowingSoldierDefTalk)
                    {
                        Main.RenderManager.IsShowingSoldierDefTalk = false;
                    }
                    break;
                case TalkType.IntoSheep:
                    if (Main.RenderManager.IsShowingSheep)
                    {
                        Main.RenderManager.IsShowingSheep = false;
                    }
                    break;
                // After its line, a FoundDragon bubble goes back to the soldierAtk or soldierDef
                // cycle, depending on which side its unit is on.
                case TalkType.FoundDragon:
                    if (_type == TalkType.FoundDragon)
                    {
                        if (BU.IsAttacker)
                        {
                            _type = TalkType.soldierAtk;
                        }
                        else
                        {
                            _type = TalkType.soldierDef;
                        }
                    }
                    Main.RenderManager.IsShowingSoldierAtk_Fuound_Dragon = false;
                    break;
            }
        }
        if (TalkActive)
        {
            if (_type == TalkType.soldierAtk ||
              _type == TalkType.soldierDef ||
              _type == TalkType.FoundDragon)
            {
                // A talking soldier that starts an attack loses its bubble at once instead of
                // waiting for _DisappearTime, and its next appearance is rescheduled.
                if (BU.BattleStatus == BattleUnit.EBattleStatus.Attacking ||
                    BU.BattleStatus == BattleUnit.EBattleStatus.MoveAtking)
                {
                    // The type is switched back before the flags are cleared; a unit that showed
                    // the FoundDragon line took only that flag, so it leaves the soldierAtk and
                    // soldierDef flags alone.
                    bool wasFoundDragon = _type == TalkType.FoundDragon;
                    if (_type == TalkType.FoundDragon)
                    {
                        if (BU.IsAttacker)
                        {
                            _type = TalkType.soldierAtk;
                        }
                        else
                        {
                            _type = TalkType.soldierDef;
                        }
                        Main.RenderManager.IsShowingSoldierAtk_Fuound_Dragon = false;
                    }
                    TalkActive = false;
                    _AppearTime = Time.time + SetAppearTime();
                    if (!wasFoundDragon && _type == TalkType.soldierAtk)
                    {
                        Main.RenderManager.IsShowingSoldierAtkTalk = false;
                    }
                    else if (!wasFoundDragon && _type == TalkType.soldierDef)
                    {
                        Main.RenderManager.IsShowingSoldierDefTalk = false;

                    }
                }
            }
        }
        // Runs every frame that gets past the two early returns, whether or not the bubble is
        // visible.
        ViewPositionUpdate();
    }

    /// <summary>
    /// The sort key is the panel's world x plus y. Example: a position of (120, −30) gives 90.
    /// Unity's == also reports a destroyed object as null, which resets the key to 0.
    /// </summary>
    private void ViewPositionUpdate()
    {
        if (_UIPanel_Talk.gameObject == null)
        {
            _ViewPosition = 0;
            return;
        }
        _ViewPosition = _UIPanel_Talk.gameObject.transform.position.x + _UIPanel_Talk.gameObject.transform.position.y;
    }
    /// <summary>
    /// The switches in DIFF_HEIGHT, InitTalk, SetTalk and Update all branch on these names, so a
    /// new type falls into their defaults until cases are added.
    /// </summary>
    public enum TalkType
    {
        dragonCity,
        soldierCity,
        soldierAtk,
        soldierDef,
        collectFood,
        collectGold,
        buildLegel,
        roadLegel,
        IntoSheep,
        FoundDragon
    }
    /// <summary>
    /// Equal to ushort.MaxValue, the largest value the search counter can hold.
    /// </summary>
    private const ushort MAX_MSG_SEARCH_TIME = 65535;
    private const string NO_FIND_MSG   = "No Find Message";
    private const int MAX_LINE_COUNT    = 2;
    private const int DRAGON_LINE_WIDTH  = 228;
    private const int SOLDIER_LINE_WIDTH = 200;
    private const int ROAD_LINE_WIDTH   = 330;
    private const int TIME_OBJECT_Z = -800;
    private const int TIME_TEXT_BORDER = 6;

}
