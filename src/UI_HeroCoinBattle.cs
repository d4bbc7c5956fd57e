/*
 * Drives a full-screen result panel that plays one of three timed hero-coin sequences: obtaining a
 * hero, feeding a hero experience with possible level-ups, and showing a hero's cast effect. Each
 * public Play method fills the labels and sprites, picks the first state of the sequence and
 * tweens the panel from off-screen left to the centre. FixedUpdate then advances a frame-counted
 * state machine held in _NowProcess and _NowFrame. Every sequence finishes by sliding the panel
 * out to the right and reaching ShutDown, which runs the stored callback, parks the panel and
 * closes the UI. Awake must run first, because it resolves the child components by name and caches
 * the tween and animation used by every sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_HeroCoinBattle : UIBase
{
    #region static float
    /// <summary>
    /// Parking spot far above the visible area; the panel is moved here in Awake and again at
    /// ShutDown instead of being deactivated.
    /// </summary>
    static Vector3 Pos_Init= new Vector3(0, 9999f);
    /// <summary>
    /// Durations in FixedUpdate ticks for the obtain-hero phases; they are bytes because they are
    /// compared against the byte _NowFrame.
    /// </summary>
    const byte Max_Frame_GetHero_Begin= 20,
        Max_Frame_GetHero_HeroBounce= 100,
        Max_Frame_GetHero_End= 20;
    /// <summary>
    /// The panel slides along x from Pos_Begin to Pos_Center on entry and from Pos_Center to
    /// Pos_End on exit, each over a one-second tween, so it enters from the left and leaves to the
    /// right at a fixed depth.
    /// </summary>
    static Vector3 Pos_Begin= new Vector3(-4000, 0f, -50f),
        Pos_Center= new Vector3(0, 0, -50f),
        Pos_End= new Vector3(4000, 0f, -50f);

    /// <summary>
    /// Tick budgets for the intensify phases; GainExp has no limit of its own here, since that
    /// phase waits for the literal 20 in FixedUpdate once experience runs out.
    /// </summary>
    const byte Max_Frame_InstensifyHero_Begin= 20,
        Max_Frame_InstensifyHero_HeroBounce= 10,
        Max_Frame_InstensifyHero_GainExp= 20,
        Max_Frame_InstensifyHero_LvUp= 40;
    const byte Max_Frame_HeroCast_Begin= 20,
        Max_Frame_HeroCast_HeroBounce= 40;
    /// <summary>
    /// Color_Init tints both backgrounds for the obtain and intensify sequences; the cast sequence
    /// picks Color_Blue or Color_Red from its vIsRed argument.
    /// </summary>
    static Color Color_Init= Color.black,
        Color_Blue= new Color(0f, 0.08f, 0.47f),
        Color_Red= new Color(0.35f, 0f, 0.31f);
    #endregion

    //HeroGet
    public UIPanel Panel_Result;
    public UISprite Sprite_Exp_Back,
        Sprite_Rank_Arrow,
        Sprite_Rank_LeftStar,
        Sprite_Rank_RightStar;
    /// <summary>
    /// Six star sprites, filled by StartComponentLinks from the children named Sprite_Star_0 to
    /// Sprite_Star_5 and walked by the six-step loop in ApplyHeroCast.
    /// </summary>
    public UISprite[] Sprite_StarS= new UISprite[6];
        //Rank & Star

    public UIPanel Pnl_RankS;
    public UISprite Sprite_Rank_0, Sprite_Rank_1, Sprite_Rank_2,
        Sprite_Rank_3, Sprite_Rank_4, Sprite_Rank_5,
        Sprite_Rank_LvUp;

    public UILabel Lbl_Hero_Name,
        Lbl_Hero_Content,
        Lbl_Rank_Before,
        Lbl_Rank_Now;
    public UISprite Sprite_Content_Background_0,
        Sprite_Content_Background_1,
        Sprite_Exp_Forward;

    //HeroGet
    public UIPanel Pnl_GetHero;
    public UISprite Sprite_GH_Content_0;
    public UILabel Lbl_GH_Content,
        Lbl_GH_Caption,
        Lbl_GE_Caption;
    public UISprite Sprite_GH_Content_1;
    public UISprite Sprite_Hero_Photo;
    public UISprite Sprite_Background_0;
    public UISprite Sprite_Background_1;

    //HeroIntensify
    public UIPanel Pnl_GainExp;
    public UISlider Slider_GE;
    /// <summary>
    /// Experience added per tick during HeroIntensify_GainExp; it starts at 3 and is recomputed by
    /// UpdateGainExpRate each time PlayHeroIntensify runs.
    /// </summary>
    ushort GainExpRate= 3;

    //HeroCast
    public UIPanel Pnl_EffectApply;
    public UILabel Lbl_EA_Caption, Lbl_EA_Content;
    
    /// <summary>
    /// Cached in Awake from Panel_Result; _TweenTransform is the TweenPosition on that same object
    /// and is reused for every slide in and out.
    /// </summary>
    Transform _Transform;
    TweenPosition _TweenTransform;
    /// <summary>
    /// Coin index saved by PlayHeroIntensify and read back in HeroIntensify_LvUp to refresh the
    /// rank labels with the new level.
    /// </summary>
    byte NowCoinIdx;

    /// <summary>
    /// States of the frame-driven animation; None idles FixedUpdate, ShutDown tears the panel down,
    /// and the other states belong to the three sequences, with intensify and cast both borrowing
    /// GetHero_End for their exit slide.
    /// </summary>
    enum AnimationProcessList
    {
        None,
        ShutDown,
        GetHero_Begin,
        GetHero_HeroBounce,
        GetHero_End,
        HeroIntensify_Begin,
        HeroIntensify_HeroBounce,
        HeroIntensify_GainExp,
        HeroIntensify_LvUp,
        HeroCast_Begin,
        HeroCast_HeroBounce
    }
    AnimationProcessList _NowProcess;
    /// <summary>
    /// Ticks spent in the current state. It is reset to 0 on each transition and then raised by the
    /// increment at the end of FixedUpdate, so a new state is first examined with the value 1.
    /// </summary>
    byte _NowFrame;

    /// <summary>
    /// Static name-to-case table shared by all instances; it is built once on first use and maps
    /// each expected child object name to a switch case in StartComponentLinks.
    /// </summary>
    static Dictionary<string, int> tc;

    /// <summary>
    /// Fills the public component fields by scanning every MonoBehaviour under this object,
    /// inactive ones included, and matching each object's name through tc. A case assigns a field
    /// only when the component has the expected type, so an object carrying several scripts still
    /// yields the right one. When two children share a name, the one found later in the array
    /// overwrites the earlier one. Fields with no matching child keep whatever value they already
    /// had.
    /// </summary>
    void StartComponentLinks()
    {
        const string
            RST_Panel_Result = "Panel_Result",
            //HeroGet
            RST_Sprite_Exp_Back = "Sprite_Exp_Back",
            RST_Sprite_Rank_Arrow = "Sprite_Rank_Arrow",
            RST_Sprite_Rank_LeftStar = "Sprite_Rank_LeftStar",
            RST_Sprite_Rank_RightStar = "Sprite_Rank_RightStar",

            RST_Pnl_RankS = "Pnl_RankS",
            RST_Slider_GE = "Slider_GE",
            RST_Pnl_GainExp = "Pnl_GainExp",
            RST_Sprite_Rank_0 = "Sprite_Rank_0",
            RST_Sprite_Rank_1 = "Sprite_Rank_1",
            RST_Sprite_Rank_2 = "Sprite_Rank_2",
            RST_Sprite_Rank_3 = "Sprite_Rank_3",
            RST_Sprite_Rank_4 = "Sprite_Rank_4",
            RST_Sprite_Rank_5 = "Sprite_Rank_5",
            RST_Sprite_Rank_LvUp = "Sprite_Rank_LvUp",

            RST_Lbl_Hero_Name = "Lbl_Hero_Name",
            RST_Lbl_Hero_Content = "Lbl_Hero_Content",
            RST_Lbl_Rank_Before = "Lbl_Rank_Before",
            RST_Lbl_Rank_Now = "Lbl_Rank_Now",
            RST_Sprite_Content_Background_0 = "Sprite_Content_Background_0",
            RST_Sprite_Content_Background_1 = "Sprite_Content_Background_1",
            RST_Sprite_Exp_Forward = "Sprite_Exp_Forward",

            //HeroGet
            RST_Pnl_GetHero = "Pnl_GetHero",
            RST_Pnl_EffectApply= "Pnl_EffectApply",
            RST_Sprite_GH_Content_0 = "Sprite_GH_Content_0",
            RST_Lbl_GH_Content = "Lbl_GH_Content",
            RST_Lbl_GH_Caption = "Lbl_GH_Caption",
            RST_Lbl_GE_Caption = "Lbl_GE_Caption",
            RST_Sprite_GH_Content_1 = "Sprite_GH_Content_1",
            RST_Sprite_Hero_Photo = "Sprite_Hero_Photo",
            RST_Sprite_Background_0 = "Sprite_Background_0",
            RST_Sprite_Background_1 = "Sprite_Background_1",

            RST_Sprite_Star_0 = "Sprite_Star_0",
            RST_Sprite_Star_1 = "Sprite_Star_1",
            RST_Sprite_Star_2 = "Sprite_Star_2",
            RST_Sprite_Star_3 = "Sprite_Star_3",
            RST_Sprite_Star_4 = "Sprite_Star_4",
            RST_Sprite_Star_5 = "Sprite_Star_5",
            RST_Lbl_EA_Caption = "Lbl_EA_Caption",
            RST_Lbl_EA_Content = "Lbl_EA_Content";

        // Passing true includes inactive children, so panels that start hidden are still linked.
        MonoBehaviour[] ms= gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < ms.Length; i++)
        {
            string name = ms[i].gameObject.name;
            if (name != null)
            {
                // The table is created inside the loop on the first named component and never
                // rebuilt; Dictionary.Add throws on a duplicate key, so every name in the list
                // must stay unique.
                if (tc == null)
                {
                    tc= new Dictionary<string, int>(40);
                    tc.Add(RST_Panel_Result, 0);
                    //HeroGet
                    tc.Add(RST_Sprite_Exp_Back, 1);
                    tc.Add(RST_Sprite_Rank_Arrow, 2);
                    tc.Add(RST_Sprite_Rank_LeftStar, 3);
                    tc.Add(RST_Sprite_Rank_RightStar, 4);

                    tc.Add(RST_Pnl_RankS, 5);
                    tc.Add(RST_Slider_GE, 6);
                    tc.Add(RST_Pnl_GainExp, 7);
                    tc.Add(RST_Sprite_Rank_0, 8);
                    tc.Add(RST_Sprite_Rank_1, 9);
                    tc.Add(RST_Sprite_Rank_2, 10);
                    tc.Add(RST_Sprite_Rank_3, 11);
                    tc.Add(RST_Sprite_Rank_4, 12);
                    tc.Add(RST_Sprite_Rank_5, 13);
                    tc.Add(RST_Sprite_Rank_LvUp, 14);

                    tc.Add(RST_Lbl_Hero_Name, 15);
                    tc.Add(RST_Lbl_Hero_Content, 16);
                    tc.Add(RST_Lbl_Rank_Before, 17);
                    tc.Add(RST_Lbl_Rank_Now, 18);
                    tc.Add(RST_Sprite_Content_Background_0, 19);
                    tc.Add(RST_Sprite_Content_Background_1, 20);
                    tc.Add(RST_Sprite_Exp_Forward, 21);

                    //HeroCoin
                    //HeroGet
                    tc.Add(RST_Pnl_GetHero, 22);
                    tc.Add(RST_Pnl_EffectApply, 23);
                    tc.Add(RST_Sprite_GH_Content_0, 24);
                    tc.Add(RST_Lbl_GH_Content, 25);
                    tc.Add(RST_Lbl_GH_Caption, 26);
                    tc.Add(RST_Lbl_GE_Caption, 27);
                    tc.Add(RST_Sprite_GH_Content_1, 28);
                    tc.Add(RST_Sprite_Hero_Photo, 29);
                    tc.Add(RST_Sprite_Background_0, 30);
                    tc.Add(RST_Sprite_Background_1, 31);

                    tc.Add(RST_Sprite_Star_0, 32);
                    tc.Add(RST_Sprite_Star_1, 33);
                    tc.Add(RST_Sprite_Star_2, 34);
                    tc.Add(RST_Sprite_Star_3, 35);
                    tc.Add(RST_Sprite_Star_4, 36);
                    tc.Add(RST_Sprite_Star_5, 37);
                    tc.Add(RST_Lbl_EA_Caption, 38);
                    tc.Add(RST_Lbl_EA_Content, 39);
                }

                int key;
                // Names not in the table are skipped silently, so renaming a child in the scene
                // leaves its field unlinked without any error here.
                if (tc.TryGetValue(name, out key))
                {
                    switch (key)
                    {
                        case 0:
                            // Checking with is before the as cast keeps a component of the wrong
                            // type from overwriting the field with null.
                            if (ms[i] is UIPanel)
                                Panel_Result = ms[i] as UIPanel;
                            break;

                        case 1:
                            if (ms[i] is UISprite)
                                Sprite_Exp_Back = ms[i] as UISprite;
                            break;

                        case 2:
                            if (ms[i] is UISprite)
                                Sprite_Rank_Arrow = ms[i] as UISprite;
                            break;

                        case 3:
                            if (ms[i] is UISprite)
                                Sprite_Rank_LeftStar = ms[i] as UISprite;
                            break;

                        case 4:
                            if (ms[i] is UISprite)
                                Sprite_Rank_RightStar = ms[i] as UISprite;
                            break;

                        case 5:
                            if (ms[i] is UIPanel)
                                Pnl_RankS = ms[i] as UIPanel;
                            break;

                        case 6:
                            if (ms[i] is UISlider)
                                Slider_GE = ms[i] as UISlider;
                            break;

                        case 7:
                            if (ms[i] is UIPanel)
                                Pnl_GainExp = ms[i] as UIPanel;
                            break;

                        case 8:
                            if (ms[i] is UISprite)
                                Sprite_Rank_0 = ms[i] as UISprite;
                            break;

                        case 9:
                            if (ms[i] is UISprite)
                                Sprite_Rank_1 = ms[i] as UISprite;
                            break;

                        case 10:
                            if (ms[i] is UISprite)
                                Sprite_Rank_2 = ms[i] as UISprite;
                            break;

                        case 11:
                            if (ms[i] is UISprite)
                                Sprite_Rank_3 = ms[i] as UISprite;
                            break;

                        case 12:
                            if (ms[i] is UISprite)
                                Sprite_Rank_4 = ms[i] as UISprite;
                            break;

                        case 13:
                            if (ms[i] is UISprite)
                                Sprite_Rank_5 = ms[i] as UISprite;
                            break;

                        case 14:
                            if (ms[i] is UISprite)
                                Sprite_Rank_LvUp = ms[i] as UISprite;
                            break;

                        case 15:
                            if (ms[i] is UILabel)
                                Lbl_Hero_Name = ms[i] as UILabel;
                            break;

                        case 16:
                            if (ms[i] is UILabel)
                                Lbl_Hero_Content = ms[i] as UILabel;
                            break;

                        case 17:
                            if (ms[i] is UILabel)
                                Lbl_Rank_Before = ms[i] as UILabel;
                            break;

                        case 18:
                            if (ms[i] is UILabel)
                                Lbl_Rank_Now = ms[i] as UILabel;
                            break;

                        case 19:
                            if (ms[i] is UISprite)
                                Sprite_Content_Background_0 = ms[i] as UISprite;
                            break;

                        case 20:
                            if (ms[i] is UISprite)
                                Sprite_Content_Background_1 = ms[i] as UISprite;
                            break;

                        case 21:
                            if (ms[i] is UISprite)
                                Sprite_Exp_Forward = ms[i] as UISprite;
                            break;

                        case 22:
                            if (ms[i] is UIPanel)
                                Pnl_GetHero = ms[i] as UIPanel;
                            break;

                        case 23:
                            if (ms[i] is UIPanel)
                                Pnl_EffectApply = ms[i] as UIPanel;
                            break;

                        case 24:
                            if (ms[i] is UISprite)
                                Sprite_GH_Content_0 = ms[i] as UISprite;
                            break;

                        case 25:
                            if (ms[i] is UILabel)
                                Lbl_GH_Content = ms[i] as UILabel;
                            break;

                        case 26:
                            if (ms[i] is UILabel)
                                Lbl_GH_Caption = ms[i] as UILabel;
                            break;

                        case 27:
                            if (ms[i] is UILabel)
                                Lbl_GE_Caption = ms[i] as UILabel;
                            break;

                        case 28:
                            if (ms[i] is UISprite)
                                Sprite_GH_Content_1 = ms[i] as UISprite;
                            break;

                        case 29:
                            if (ms[i] is UISprite)
                                Sprite_Hero_Photo = ms[i] as UISprite;
                            break;

                        case 30:
                            if (ms[i] is UISprite)
                                Sprite_Background_0 = ms[i] as UISprite;
                            break;

                        case 31:
                            if (ms[i] is UISprite)
                                Sprite_Background_1 = ms[i] as UISprite;
                            break;

                        // Cases 32 to 37 fill the star array by position, so star index n comes
                        // from the object named Sprite_Star_n.
                        case 32:
                            if (ms[i] is UISprite)
                                Sprite_StarS[0] = ms[i] as UISprite;
                            break;
                        case 33:
                            if (ms[i] is UISprite)
                                Sprite_StarS[1] = ms[i] as UISprite;
                            break;
                        case 34:
                            if (ms[i] is UISprite)
                                Sprite_StarS[2] = ms[i] as UISprite;
                            break;
                        case 35:
                            if (ms[i] is UISprite)
                                Sprite_StarS[3] = ms[i] as UISprite;
                            break;
                        case 36:
                            if (ms[i] is UISprite)
                                Sprite_StarS[4] = ms[i] as UISprite;
                            break;
                        case 37:
                            if (ms[i] is UISprite)
                                Sprite_StarS[5] = ms[i] as UISprite;
                            break;

                        case 38:
                            if (ms[i] is UILabel)
                                Lbl_EA_Caption = ms[i] as UILabel;
                            break;
                        case 39:
                            if (ms[i] is UILabel)
                                Lbl_EA_Content = ms[i] as UILabel;
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Links the components, then caches the panel transform, its TweenPosition and the hero
    /// photo's Animation that FixedUpdate plays. Panel_Result and Sprite_Hero_Photo must have been
    /// found by the scan, since they are dereferenced right away.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        _Transform = Panel_Result.transform;
        _TweenTransform = Panel_Result.gameObject.GetComponent<TweenPosition>();
        _Ani_HeroPhoto = Sprite_Hero_Photo.gameObject.GetComponent<Animation>();

        // Starts parked off-screen; the first Play call tweens it in from Pos_Begin.
        _Transform.localPosition = Pos_Init;
    }

    /// <summary>
    /// Callback run when the sequence ends. Play methods replace it, and the level-up branch
    /// appends to it, so one delegate can hold several targets.
    /// </summary>
    Action _ActAfterAll;


    /// <summary>
    /// Runs the pending callback at most once: it is cleared after the call, so the cast sequence's
    /// early call and the later ShutDown call do not run it twice.
    /// </summary>
    void ActAferAll()
    {
        if (_ActAfterAll != null)
            _ActAfterAll();
        // Clearing after invocation also drops any targets added during a level-up, so they cannot
        // leak into the next sequence.
        _ActAfterAll = null;
    }

    Animation _Ani_HeroPhoto;
    #region 增加經驗值
    /// <summary>
    /// Experience still to be granted in the current intensify run; it drops by each AddExp result
    /// in HeroIntensify_GainExp.
    /// </summary>
    int _LeftExp;
    /// <summary>
    /// Coin index whose save data receives the experience; PlayHeroIntensify sets it to the same
    /// value as NowCoinIdx.
    /// </summary>
    byte _TarCoin;

    RenderLight _lightGE
        ;
    /// <summary>
    /// Lazily created light effect on the experience slider. Reading it builds the light at the
    /// slider's current fill, and assigning null destroys it, so the next read rebuilds it in a new
    /// position.
    /// </summary>
    RenderLight lightGE
    {
        get
        {
            if (_lightGE == null)
            {
                // The light's x follows the slider fill: 20 plus 330 times sliderValue, so a value
                // of 0.5 places it at x = 185, at a height of 165.
                Vector3 localpos= GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(20f + 330f * Slider_GE.sliderValue, 165f, -10f));
                _lightGE=
                    Main.RenderManager.ShowUILightObject(90, 0, Slider_GE.gameObject, Slider_GE.transform.position+ localpos, Slider_GE.transform.position+ localpos);
            }
            return _lightGE;
        }
        set
        {
            // Assigning null destroys the live light; any other value, or null while nothing
            // exists, is simply stored.
            if (value == null && _lightGE != null)
            {
                _lightGE.Destroy();
                _lightGE = null;
            }
            else
                _lightGE = value;
        }
    }
    #endregion

    /// <summary>
    /// Advances the active sequence by one tick. Each state waits until _NowFrame reaches its
    /// budget, starts the next state and resets the counter; a few states also fire a sound or
    /// animation at a fixed tick. For example GetHero_Begin switches on the 21st tick after
    /// PlayGetHero, when _NowFrame equals 20, and the photo animation then starts on the very next
    /// tick, because the new state begins at 1.
    /// </summary>
    void FixedUpdate()
    {
        if (_NowProcess == AnimationProcessList.None)
            return;

        // ShutDown returns before the counter increment; it runs the end callback, parks the panel
        // and asks the UI manager to close this UI.
        if (_NowProcess == AnimationProcessList.ShutDown)
        {
            ActAferAll();
            _Transform.localPosition = Pos_Init;
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_HEROCOINBATTLE);
            return;
        }
        switch (_NowProcess)
        {
            case AnimationProcessList.GetHero_Begin:
                // Switches on the 21st tick of this state; the sound at tick 10 plays halfway
                // through the slide-in.
                if (_NowFrame == Max_Frame_GetHero_Begin)
                {
                    _NowFrame = 0;
                    _NowProcess = AnimationProcessList.GetHero_HeroBounce;
                    RenderLight light=
                        Main.RenderManager.ShowUILightObject(104, 1, Sprite_Hero_Photo.gameObject, Vector3.zero, Vector3.zero);
                    light.UIUnit.cachedTransform.localPosition = new Vector3(0.1f, 0.37f);
                }
                else if (_NowFrame == 10)
                    Main.SoundManager.PlaySound(138);
                break;
            case AnimationProcessList.GetHero_HeroBounce:
                // After 100 ticks of the photo animation the panel starts its one-second exit
                // slide to the right, and GetHero_End then waits 20 more ticks before ShutDown.
                if (_NowFrame == Max_Frame_GetHero_HeroBounce)
                {
                    _NowFrame = 0;
                    _NowProcess = AnimationProcessList.GetHero_End;
                    // Reset before reassigning from and to so the shared TweenPosition restarts
                    // from Pos_Center, not from where the entry tween stopped.
                    _TweenTransform.Reset();
                    _TweenTransform.from = Pos_Center;
                    _TweenTransform.to = Pos_End;
                    _TweenTransform.duration = 1f;
                    _TweenTransform.Play(true);

                    Main.SoundManager.PlaySound(138);
                }
                else if (_NowFrame == 1)
                    _Ani_HeroPhoto.Play();
                break;
            case AnimationProcessList.GetHero_End:
                // Shared exit state for all three sequences: it only waits its 20 ticks and then
                // hands over to ShutDown.
                if (_NowFrame == Max_Frame_GetHero_End)
                {
                    _NowFrame = 0;
                    _NowProcess = AnimationProcessList.ShutDown;
                }
                break;
            case AnimationProcessList.HeroIntensify_Begin:
                // Intensify plays the photo animation as soon as the slide-in ends, then waits 10
                // more ticks before granting experience.
                if (_NowFrame == Max_Frame_InstensifyHero_Begin)
                {
                    _NowFrame = 0;
                    _NowProcess = AnimationProcessList.HeroIntensify_HeroBounce;
                    _Ani_HeroPhoto.Play();
                }
                else if(_NowFrame== 10)
                    Main.SoundManager.PlaySound(138);
                break;
            case AnimationProcessList.HeroIntensify_HeroBounce:
                // Entering GainExp with _NowFrame at 1 means that, if no experience is owed or the
                // coin is already at level 6, the exit begins 19 ticks later.
                if (_NowFrame == Max_Frame_InstensifyHero_HeroBounce)
                {
                    _NowFrame = 0;
                    _NowProcess = AnimationProcessList.HeroIntensify_GainExp;
                }
                break;
            case AnimationProcessList.HeroIntensify_GainExp:
                // Experience is granted only while some is owed and the coin's level is below 6;
                // each grant resets the counter, so the tick-20 exit below fires only 19 ticks
                // after the last grant.
                if(_LeftExp> 0 &&
                    Main.SaveData.CoinBag.CoinS[_TarCoin].Lv< 6)
                {
                    // AddExp is asked for GainExpRate points and returns the amount it added; that
                    // amount, not the rate, is subtracted from _LeftExp and drives the level-up
                    // check.
                    ushort addnum=
                        Main.SaveData.CoinBag.CoinS[_TarCoin].AddExp(GainExpRate);
                    _LeftExp -= addnum;
                    Slider_GE.sliderValue= Main.SaveData.CoinBag.CoinS[_TarCoin].IntensifyProcess;
                    Main.SoundManager.PlaySound(139);
                    // A return smaller than the requested rate is what this code treats as a
                    // level-up; for instance, with a rate of 5, a return of 2 switches to
                    // HeroIntensify_LvUp.
                    if(addnum!= GainExpRate)
                    {
                        //Lvup!
                        _NowFrame = 0;
                        // Destroys the slider light before the level-up pause; on return to
                        // GainExp the getter rebuilds it at the slider's new fill.
                        lightGE= null;
                        _NowProcess = AnimationProcessList.HeroIntensify_LvUp;
                        Vector3 localpos= GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(0f, 110f, -10f));
                        Main.RenderManager.ShowUILightObject(104, 1, Sprite_Hero_Photo.gameObject,
                            Sprite_Hero_Photo.transform.position + localpos, Sprite_Hero_Photo.transform.position+ localpos);
                        UpdateHeroColor(Main.SaveData.CoinBag.CoinS[_TarCoin].Lv);
                        Main.UIManager.UIHeroCoin.UpdateDraggableRow();
                        // Appends the star-up refresh to the caller's callback, so at ShutDown the
                        // caller's action runs first and then one refresh for each level gained.
                        _ActAfterAll+=()=> Main.UIManager.UIHeroCoin.SetHeroStarUp();

                        GlobalFunction.SetActiveCarefully(Sprite_Rank_Arrow.cachedGameObject, true);
                        GlobalFunction.SetActiveCarefully(Lbl_Rank_Now.cachedGameObject, true);
                        GlobalFunction.SetActiveCarefully(Sprite_Rank_RightStar.cachedGameObject, true);
                        // Reuses the TweenScale already on the next-rank label if there is one and
                        // resets it, otherwise adds a new one, so repeated level-ups do not stack
                        // tweens.
                        TweenScale tween= Lbl_Rank_Now.cachedGameObject.GetComponent<TweenScale>();
                        if(tween== null)
                            tween= Lbl_Rank_Now.cachedGameObject.AddComponent<TweenScale>();
                        else
                            tween.Reset();
                        tween.from= Pos_Center;
                        tween.to= Vector3.one* 28;
                        tween.method= UITweener.Method.BounceIn;
                        tween.duration= 0.5f;
                        tween.Play(true);

                        Main.SoundManager.PlaySound(137);
                    }
                    else
                        lightGE.LocalPosition= new Vector3(20f + 330f * Slider_GE.sliderValue, 165f, -10f);
                    // Restarts the tick count after every grant, so experience is added once per
                    // tick while any remains.
                    _NowFrame = 0;
                }
                else if (_NowFrame == 20)
                {
                    // Out of experience or at the level cap: the light is removed and the panel
                    // leaves through the shared GetHero_End exit.
                    lightGE= null;
                    _NowFrame = 0;
                    _NowProcess = AnimationProcessList.GetHero_End;
                    _TweenTransform.Reset();
                    _TweenTransform.from = Pos_Center;
                    _TweenTransform.to = Pos_End;
                    _TweenTransform.duration = 1f;
                    _TweenTransform.Play(true);

                    Main.SoundManager.PlaySound(138);
                }
                break;
            case AnimationProcessList.HeroIntensify_LvUp:
                // After 40 ticks the state returns to GainExp and the rank labels are rebuilt from
                // the coin's new level, showing the current level and the next one.
                if(_NowFrame== Max_Frame_InstensifyHero_LvUp)
                {
                    _NowFrame = 0;
                    _NowProcess = AnimationProcessList.HeroIntensify_GainExp;

                    // Reads NowCoinIdx, which PlayHeroIntensify set to the same coin as _TarCoin,
                    // so these labels follow the coin that just levelled.
                    RDBHeroCoin data= Main.SaveData.CoinBag.CoinS[NowCoinIdx];
                    Lbl_Rank_Before.text= data.Lv.ToString();
                    Lbl_Rank_Now.text= (data.Lv+ 1).ToString();
                    Lbl_Rank_Now.cachedTransform.localScale= Pos_Center;
                    // Hides the arrow, next-rank label and right star again, so they reappear only
                    // on the next level-up.
                    GlobalFunction.SetActiveCarefully(Lbl_Rank_Now.cachedGameObject, false);
                    GlobalFunction.SetActiveCarefully(Sprite_Rank_Arrow.cachedGameObject, false);
                    GlobalFunction.SetActiveCarefully(Sprite_Rank_RightStar.cachedGameObject, false);
                }
                break;
            case AnimationProcessList.HeroCast_Begin:
                // Cast sequence: a 20-tick entry with a sound at tick 10, then 40 ticks of photo
                // animation before the exit slide.
                if (_NowFrame == Max_Frame_HeroCast_Begin)
                {
                    _NowFrame = 0;
                    _NowProcess = AnimationProcessList.HeroCast_HeroBounce;
                }
                else if (_NowFrame == 10)
                    Main.SoundManager.PlaySound(138);
                break;
            case AnimationProcessList.HeroCast_HeroBounce:
                // The callback runs here, as the exit slide begins, rather than at ShutDown;
                // ActAferAll clears it, so the later ShutDown call does nothing.
                if (_NowFrame == Max_Frame_HeroCast_HeroBounce)
                {
                    _NowFrame = 0;
                    _NowProcess = AnimationProcessList.GetHero_End;
                    _TweenTransform.Reset();
                    _TweenTransform.from = Pos_Center;
                    _TweenTransform.to = Pos_End;
                    _TweenTransform.duration = 1f;
                    _TweenTransform.Play(true);
                    ActAferAll();

                    Main.SoundManager.PlaySound(138);
                }
                else if (_NowFrame == 1)
                    _Ani_HeroPhoto.Play();
                break;
        }
        // Reached by every state except None and ShutDown; a transition that set the counter to 0
        // above therefore leaves it at 1.
        _NowFrame++;
    }
    

    /// <summary>
    /// only hero
    /// </summary>
    /// <param name="vCoinID"></param>
    /// <param name="vAct"></param>
    public void PlayGetHero(byte vCoinID, Action vAct= null)
    {
        // The hero photo starts at zero scale for the slide-in; the animation played during the
        // bounce phase is what drives it from there.
        Sprite_Hero_Photo.transform.localScale = Vector3.zero;
        _NowFrame = 0;
        _NowProcess = AnimationProcessList.GetHero_Begin;
        GlobalFunction.SetActiveCarefully(Pnl_GetHero.cachedGameObject, true);
        GlobalFunction.SetActiveCarefully(Pnl_GainExp.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_EffectApply.cachedGameObject, false);

        HeroData heroData=
            Main.TableManager.GetHeroData(vCoinID);
        Lbl_GH_Caption.text= string.Format("恭喜你取得了 「{0}」", heroData.HeroName);
        Lbl_GH_Content.text= Main.TableManager.GetMailData(heroData.mail_ID2).message;
        GlobalFunction.SetSprite(Sprite_Hero_Photo, heroData.PicName);

        // A newly obtained hero is always tinted with the rank-1 colour, whatever its saved level.
        UpdateHeroColor(1);
        Sprite_Background_0.color= Color_Init;
        Sprite_Background_1.color = Color_Init;

        // Replaces any earlier pending callback without running it, so starting a new sequence
        // mid-way drops the old callback.
        _ActAfterAll= vAct;
        _TweenTransform.Reset();
        _TweenTransform.from = Pos_Begin;
        _TweenTransform.to = Pos_Center;
        _TweenTransform.duration = 1f;
        _TweenTransform.Play(true);
    }

    /// <summary>
    /// only hero
    /// </summary>
    /// <param name="vCoinID"></param>
    /// <param name="vAct"></param>
    public void PlayHeroIntensify(byte vCoinID, ushort vAddExpNum, Action vAct= null)
    {
        // Sets up the experience view: the slider starts at the coin's current progress, the rank
        // labels show the current and next level, and the level-up widgets start hidden and
        // shrunk.
        Sprite_Hero_Photo.transform.localScale = Vector3.zero;
        _NowFrame = 0;
        _NowProcess = AnimationProcessList.HeroIntensify_Begin;
        GlobalFunction.SetActiveCarefully(Pnl_GetHero.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_EffectApply.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_GainExp.cachedGameObject, true);

        HeroData heroData =
            Main.TableManager.GetHeroData(vCoinID);
        GlobalFunction.SetSprite(Sprite_Hero_Photo, heroData.PicName);
        // Sets the per-tick grant from the total, so larger totals drain in about the same number
        // of ticks, within the 3 to 15 range.
        UpdateGainExpRate(vAddExpNum);

        // vCoinID is used directly as the index into the save data's coin array, and the same
        // index serves for the hero table lookup above.
        RDBHeroCoin data= Main.SaveData.CoinBag.CoinS[vCoinID];
        Slider_GE.sliderValue= data.IntensifyProcess;
        // Stored as an int so the running subtraction in GainExp works from the full ushort total.
        _LeftExp = vAddExpNum;
        _TarCoin= vCoinID;
        Lbl_GE_Caption.text= string.Format("{0} 成長中", heroData.HeroName);
        Lbl_Rank_Before.text= data.Lv.ToString();
        Lbl_Rank_Now.text= (data.Lv+ 1).ToString();
        Lbl_Rank_Now.cachedTransform.localScale = Vector3.zero;
        GlobalFunction.SetActiveCarefully(Lbl_Rank_Now.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Sprite_Rank_Arrow.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Sprite_Rank_RightStar.cachedGameObject, false);

        UpdateHeroColor(data.Lv);
        Sprite_Background_0.color = Color_Init;
        Sprite_Background_1.color = Color_Init;

        _ActAfterAll = vAct;
        _TweenTransform.Reset();
        _TweenTransform.from = Pos_Begin;
        _TweenTransform.to = Pos_Center;
        _TweenTransform.duration = 1f;
        _TweenTransform.Play(true);

        // Saved for HeroIntensify_LvUp, which rebuilds the rank labels from this coin after each
        // level gained.
        NowCoinIdx = vCoinID;
    }

    /// <summary>
    /// Shared setup for the cast sequence: it shows the effect panel, sets the hero's name, the
    /// cast message from the mail table and the photo, lights vLv stars, and tints both backgrounds
    /// blue, or red when vIsRed is set.
    /// </summary>
    void ApplyHeroCast(byte vHeroID, byte vLv, Action vAct= null, bool vIsRed= false)
    {
        Sprite_Hero_Photo.transform.localScale = Vector3.zero;
        _NowFrame = 0;
        _NowProcess = AnimationProcessList.HeroCast_Begin;
        GlobalFunction.SetActiveCarefully(Pnl_GetHero.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_GainExp.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Pnl_EffectApply.cachedGameObject, true);

        HeroData heroData =
            Main.TableManager.GetHeroData(vHeroID);
        Lbl_EA_Caption.text= heroData.HeroName;
        Lbl_EA_Content.text= Main.TableManager.GetMailData(heroData.GetCastMsg()).message;
        GlobalFunction.SetSprite(Sprite_Hero_Photo, heroData.PicName);

        // Stars below vLv use COIN_star01 and the rest COIN_star02; with vLv = 3, stars 0 to 2 get
        // star01 and stars 3 to 5 get star02.
        for (int i= 0; i< 6; i++)
        {
            string spstr=
                        (vLv <= i) ?
                            "COIN_star02" : "COIN_star01";
            GlobalFunction.SetSprite(Sprite_StarS[i], spstr);
        }

        UpdateHeroColor(vLv);
        // Both backgrounds get the same colour, chosen only by vIsRed.
        Sprite_Background_0.color = !vIsRed? Color_Blue: Color_Red;
        Sprite_Background_1.color = !vIsRed ? Color_Blue : Color_Red;

        _ActAfterAll = vAct;
        _TweenTransform.Reset();
        _TweenTransform.from = Pos_Begin;
        _TweenTransform.to = Pos_Center;
        _TweenTransform.duration = 1f;
        _TweenTransform.Play(true);
    }

    /// <summary>
    /// only hero
    /// </summary>
    /// <param name="vID"></param>
    /// <param name="vAct"></param>
    public void PlayHeroCast(ushort vID, Action vAct = null, bool vIsRed= false)
    {
        // IDs above 10 are treated as effect IDs and mapped back to a hero; 10 or below is used
        // directly as a coin index with its saved level. When no hero matches an effect ID the
        // call returns without playing anything.
        if (vID > 10)
        {
            byte HeroID=
                    GlobalFunction.GetHeroIDByEffectID(vID);
            if (HeroID == 0)
                return;

            HeroData heroData = 
                Main.TableManager.GetHeroData(HeroID);
            // The level is the effect's 1-based offset from the hero's first effect ID, or from
            // the second when that offset exceeds 6; with effect_ID1 = 40 and vID = 42, idx1 = 3,
            // so the level is 3; with vID = 50 and effect_ID2 = 48, idx1 = 11, so idx2 = 3 is
            // used.
            int idx1= vID- heroData.effect_ID1+ 1;
            int idx2= vID- heroData.effect_ID2+ 1;
            byte lv= (idx1<= 6)? (byte)idx1: (byte)idx2;

            ApplyHeroCast(HeroID, lv, vAct, vIsRed);
        }
        else
        {
            // Low IDs index the save data's coin array directly, and the same number is passed on
            // as the hero ID.
            byte lv= Main.SaveData.CoinBag.CoinS[vID].Lv;
            ApplyHeroCast((byte)vID, lv, vAct, vIsRed);
        }
    }

    /// <summary>
    /// Tints the hero photo with the colour for star counts 1 to 6; any other value leaves its
    /// current colour unchanged.
    /// </summary>
    void UpdateHeroColor(int vStar)
    {
        switch (vStar)
        {
            case 1:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank1;
                break;
            case 2:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank2;
                break;
            case 3:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank3;
                break;
            case 4:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank4;
                break;
            case 5:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank5;
                break;
            case 6:
                Sprite_Hero_Photo.color = UI_CoinPrefab.HeroColorRank6;
                break;
        }
    }
    /// <summary>
    /// Derives the per-tick experience grant from the total to add.
    /// </summary>
    void UpdateGainExpRate(int vExp)
    {
        // Integer division by 20, clamped to 3 to 15: 100 gives 5, 40 gives 2 and is raised to 3,
        // and 400 gives 20 and is capped at 15.
        GainExpRate = (ushort)Mathf.Clamp(vExp / 20, 3, 15);
    }
}
