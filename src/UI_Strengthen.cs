/*
 * Runs a panel that lets the player buy a timed output boost for a farm or mine building and later
 * collect the extra resources it produced. Awake links the child widgets by object name and then
 * Init reads parameter rows 206 and 207 into the normal-plan and VIP-plan cost, duration and
 * percent fields. Setup(id) must be called to bind the panel to one scene unit and to its entry in
 * Main.SaveData.Build_BuffS. Update then calls UpdateLayout about once a second, and UpdateLayout
 * reads that shared save entry to decide whether a plan is idle, running or ready to collect.
 * Button clicks go through CheckBuff, which routes to BuyBuff, to GetBuffResource or to a refusal
 * message, depending on which plan is active.
 */
using System;
using LanmeLor.Memory;
using UnityEngine;

public class UI_Strengthen : UIBase
{
    /// <summary>
    /// Seconds between layout refreshes in Update. With 1, the countdown text changes roughly once
    /// per second rather than every frame.
    /// </summary>
    private const float CHECKBUFFGAP = 1f;
    /// <summary>
    /// StartComponentLinks fills these public widget references by matching child object names. Any
    /// inspector assignment is replaced whenever a child with the matching name and type exists.
    /// </summary>
    public UILabel Title_Lbl;
    public UISprite Title_Icon;
    public UILabel Info_Lbl;
    public UIButton Back_Btn;
    public UIButtonScale Back_Btn_Scale;
    public UIButtonOffset Back_Btn_Offset;
    public UIButtonSound Back_Btn_Sound;
    public UIButtonDelegate Back_Btn_Delegate;
    public UISprite Back_Btn_BG;
    public UIButton NBtn;
    public UIButtonScale NBtn_Scale;
    public UIButtonOffset NBtn_Offset;
    public UIButtonSound NBtn_Sound;
    public UIButtonDelegate NBtn_Delegate;
    public UISprite NBtn_Icon;
    public UISprite NBtn_BG1;
    public UILabel NBtn_Icon_Lbl;
    public UILabel NBtn_Timer_Lbl;
    public TweenAlpha NBtn_Timer_Lbl_TA;
    public UILabel NBtn_Pur_Lbl;
    public UISprite NBtn_Pur_Icon;
    public UILabel NBtn_Get_Lbl;
    public UIButton VBtn;
    public UIButtonScale VBtn_Scale;
    public UIButtonOffset VBtn_Offset;
    public UIButtonSound VBtn_Sound;
    public UIButtonDelegate VBtn_Delegate;
    public UISprite VBtn_Icon;
    public UISprite VBtn_BG1;
    public UILabel VBtn_Icon_Lbl;
    public UILabel VBtn_Timer_Lbl;
    public TweenAlpha VBtn_Timer_Lbl_TA;
    public UILabel VBtn_Pur_Lbl;
    public UISprite VBtn_Pur_Icon;
    public UILabel VBtn_Get_Lbl;
    public UIButtonDelegate SSprite_BBG_Delegate;

    /// <summary>
    /// The numeric value of the kind is cast to byte and sent with the purchase message in BuyBuff,
    /// so NormalBuff is sent as 0 and VIPBuff as 1. Reordering the members would change what is
    /// sent.
    /// </summary>
    public enum BuffKind
    {
        NormalBuff,
        VIPBuff,
        None
    }
    
    /// <summary>
    /// Scene unit id of the bound building. It stays -1 until Setup passes its checks. LV returns 0
    /// while it is negative, and UpdateLayout does nothing.
    /// </summary>
    private int currentID = -1;
    /// <summary>
    /// Index into Main.SaveData.Build_BuffS for the bound building's buff entry. While it is
    /// negative, Effect and EffectTime return 0 and GetCurBuffKind returns None.
    /// </summary>
    private int currentBuffID = -1;
    /// <summary>
    /// Compared to ConstMapData.FarmArmyID and StoneArmyID to choose the output column. In
    /// GetBuffResource its cases 15 and 14 decide whether Food or Stone receives the collected
    /// total.
    /// </summary>
    private byte armyType;
    /// <summary>
    /// Looked up fresh on every read: the scene unit gives its ServerIndex, and that index selects
    /// the saved building record whose LV is returned.
    /// </summary>
    private byte LV
    {
        get
        {
            if (currentID >= 0)
            {
                BuildEditUnit unitData = Main.SceneManager.GetBattleUnit(currentID) as BuildEditUnit;
                RDBBuild buildData = Main.SaveData.Map.BuildS[unitData.ServerIndex];
                return buildData.LV;
            }

            return 0;
        }
    }
    /// <summary>
    /// Base output for the building's current level, taken from the level table. Farms read foutput
    /// and mines read soutput. Any other type yields 0, which makes every Cal_TotalOutput result 0
    /// as well.
    /// </summary>
    private ushort Output
    {
        get
        {
            if (armyType == ConstMapData.FarmArmyID)
            {
                LevelData temp = Main.TableManager.GetLevelData(LV);
                return temp.foutput;
            }

            if (armyType == ConstMapData.StoneArmyID)
            {
                return Main.TableManager.GetLevelData(LV).soutput;
            }

            return 0;
        }
    }
    /// <summary>
    /// Boost percent stored in the bound buff entry. This is the value that was written at purchase
    /// time, not the current table value.
    /// </summary>
    private int Effect
    {
        get
        {
            if (currentBuffID >= 0)
            {
                return Main.SaveData.Build_BuffS[currentBuffID].Effect;
            }

            return 0;
        }
    }
    /// <summary>
    /// Boost length in minutes as stored in the buff entry. A stored 0 falls back to the configured
    /// length of whichever plan is running. For example, a running VIP entry with EffectTime 0
    /// reports VBuffTime.
    /// </summary>
    private ushort EffectTime
    {
        get
        {
            if (currentBuffID >= 0)
            {
                if (Main.SaveData.Build_BuffS[currentBuffID].EffectTime == 0)
                {
                    switch (GetCurBuffKind())
                    {
                        case BuffKind.NormalBuff:
                            return NBuffTime;
                        case BuffKind.VIPBuff:
                            return VBuffTime;
                        default:
                            return 0;
                    }
                }
                return Main.SaveData.Build_BuffS[currentBuffID].EffectTime;
            }

            return 0;
        }
    }
    /// <summary>
    /// Time.time at which the next refresh is due. It starts at 0, so the first Update after
    /// enabling refreshes at once.
    /// </summary>
    private float updateTime;
    /// <summary>
    /// Icon scale captured once in Init. Setup multiplies it by Multiple for farms and restores it
    /// for mines, so repeated Setup calls never compound the scaling.
    /// </summary>
    private Vector3 orinScale = new Vector3(0f, 0f, 0f);
    private float Multiple = 0.8f;

    /// <summary>
    /// Init fills these from raw table costs. RefreshUI replaces them with discounted costs, and
    /// BuyBuff charges whatever value they hold.
    /// </summary>
    private int NNeedGold;
    private int VNeedGold;
    private ushort NBuffTime;
    private ushort VBuffTime;
    private ushort NBuffEffect;
    private ushort VBuffEffect;
    /// <summary>
    /// Seconds left on the running plan, recomputed on every UpdateLayout pass while a plan is
    /// counting down.
    /// </summary>
    private int BuffOwnerSecond;
    /// <summary>
    /// Original timer label colors, captured in Init. SetFontStyle swaps them between text and
    /// outline for highlighted states, and ResetLayout uses them to restore the plain look.
    /// </summary>
    private Color NFontColor;
    private Color VFontColor;

    #region 物件連結
    /// <summary>
    /// Walks every child MonoBehaviour, inactive ones included, and assigns fields by GameObject
    /// name. One object name such as "NBtn" carries several components, so type checks choose the
    /// field. An exception on one component is logged and the scan moves on to the next.
    /// </summary>
    private void StartComponentLinks()
    {
        MonoBehaviour[] CompsAll = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (MonoBehaviour comp in CompsAll)
        {
            try
            {
                // comp.name is the GameObject's name, so all components on one object share it and
                // arrive here one at a time.
                string strName = comp.name;

                if (strName != null)
                {
                    switch (strName)
                    {
                        case "Strengthen_Info_Lbl":
                        {
                            Info_Lbl = comp as UILabel;
                            break;
                        }
                        case "Strengthen_Title_Icon":
                        {
                            Title_Icon = comp as UISprite;
                            break;
                        }
                        case "Strengthen_Title_Lbl":
                        {
                            Title_Lbl = comp as UILabel;
                            break;
                        }
                        case "Back_Btn":
                        {
                            // Each component fills at most one field: the first matching type
                            // check wins and breaks out of the case.
                            if (comp is UIButton)
                            {
                                Back_Btn = comp as UIButton;
                                break;
                            }

                            if (comp is UIButtonScale)
                            {
                                Back_Btn_Scale = comp as UIButtonScale;
                                break;
                            }

                            if (comp is UIButtonOffset)
                            {
                                Back_Btn_Offset = comp as UIButtonOffset;
                                break;
                            }

                            if (comp is UIButtonSound)
                            {
                                Back_Btn_Sound = comp as UIButtonSound;
                                break;
                            }

                            if (comp is UIButtonDelegate)
                            {
                                Back_Btn_Delegate = comp as UIButtonDelegate;
                                break;
                            }
                            break;
                        }
                        case "Back_Btn_BG":
                        {
                            Back_Btn_BG = comp as UISprite;
                            break;
                        }
                        case "NBtn":
                        {
                            if (comp is UIButton)
                            {
                                NBtn = comp as UIButton;
                                break;
                            }

                            if (comp is UIButtonScale)
                            {
                                NBtn_Scale = comp as UIButtonScale;
                                break;
                            }

                            if (comp is UIButtonOffset)
                            {
                                NBtn_Offset = comp as UIButtonOffset;
                                break;
                            }

                            if (comp is UIButtonSound)
                            {
                                NBtn_Sound = comp as UIButtonSound;
                                break;
                            }

                            if (comp is UIButtonDelegate)
                            {
                                NBtn_Delegate = comp as UIButtonDelegate;
                                break;
                            }
                            break;
                        }
                        case "NBtn_Icon":
                        {
                            NBtn_Icon = comp as UISprite;
                            break;
                        }
                        case "NBtn_BG1":
                        {
                            NBtn_BG1 = comp as UISprite;
                            break;
                        }
                        case "NBtn_Pur_Lbl":
                        {
                            NBtn_Pur_Lbl = comp as UILabel;
                            break;
                        }
                        case "NBtn_Pur_Icon":
                        {
                            NBtn_Pur_Icon = comp as UISprite;
                            break;
                        }
                        case "NBtn_Icon_Lbl":
                        {
                            NBtn_Icon_Lbl = comp as UILabel;
                            break;
                        }
                        case "NBtn_Timer_Lbl":
                        {
                            if (comp is UILabel)
                            {
                                NBtn_Timer_Lbl = comp as UILabel;
                                break;
                            }

                            if (comp is TweenAlpha)
                            {
                                NBtn_Timer_Lbl_TA = comp as TweenAlpha;
                                break;
                            }
                            break;
                        }
                        case "NBtn_Get_Lbl":
                        {
                            NBtn_Get_Lbl = comp as UILabel;
                            break;
                        }
                        case "VBtn":
                        {
                            if (comp is UIButton)
                            {
                                VBtn = comp as UIButton;
                                break;
                            }

                            if (comp is UIButtonScale)
                            {
                                VBtn_Scale = comp as UIButtonScale;
                                break;
                            }

                            if (comp is UIButtonOffset)
                            {
                                VBtn_Offset = comp as UIButtonOffset;
                                break;
                            }

                            if (comp is UIButtonSound)
                            {
                                VBtn_Sound = comp as UIButtonSound;
                                break;
                            }

                            if (comp is UIButtonDelegate)
                            {
                                VBtn_Delegate = comp as UIButtonDelegate;
                                break;
                            }
                            break;
                        }
                        case "VBtn_Icon":
                        {
                            VBtn_Icon = comp as UISprite;
                            break;
                        }
                        case "VBtn_BG1":
                        {
                            VBtn_BG1 = comp as UISprite;
                            break;
                        }
                        case "VBtn_Pur_Lbl":
                        {
                            VBtn_Pur_Lbl = comp as UILabel;
                            break;
                        }
                        case "VBtn_Pur_Icon":
                        {
                            VBtn_Pur_Icon = comp as UISprite;
                            break;
                        }
                        case "VBtn_Icon_Lbl":
                        {
                            VBtn_Icon_Lbl = comp as UILabel;
                            break;
                        }
                        case "VBtn_Timer_Lbl":
                        {
                            if (comp is UILabel)
                            {
                                VBtn_Timer_Lbl = comp as UILabel;
                                break;
                            }

                            if (comp is TweenAlpha)
                            {
                                VBtn_Timer_Lbl_TA = comp as TweenAlpha;
                                break;
                            }
                            break;
                        }
                        case "VBtn_Get_Lbl":
                        {
                            VBtn_Get_Lbl = comp as UILabel;
                            break;
                        }
                        // Only the delegate on the background sprite is kept, and Init gives it
                        // the same close handler as the back button.
                        case "SSprite_BBG":
                        {
                            if (comp is UIButtonDelegate)
                            {
                                SSprite_BBG_Delegate = comp as UIButtonDelegate;
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e, this);
            }
        }
    }
    #endregion
    
    /// <summary>
    /// The link step must run first, because Init dereferences the linked labels, sprites and
    /// delegates.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }
    
    /// <summary>
    /// Throttles layout work to once per CHECKBUFFGAP seconds instead of once per frame.
    /// </summary>
    void Update()
    {
        if (updateTime < Time.time)
        {
            updateTime = Time.time + CHECKBUFFGAP;
            UpdateLayout();
        }
    }

    /// <summary>
    /// From each parameter row, N1 becomes the duration in minutes, N2 the percent and N3 the cost.
    /// A null row or an unlinked widget throws and is logged, and the remaining steps are skipped.
    /// It is virtual so derived panels can replace it.
    /// </summary>
    protected virtual void Init()
    {
        try
        {
            RParm temp = Main.TableManager.GetParm(206);
            RParm temp1 = Main.TableManager.GetParm(207);
            transform.localPosition = Vector3.zero;
            Title_Lbl.text = "產量加倍";

            NBuffTime = (ushort) temp.N1;
            VBuffTime = (ushort) temp1.N1;
            NNeedGold = temp.N3;
            VNeedGold = temp1.N3;
            NBuffEffect = (ushort) temp.N2;
            VBuffEffect = (ushort) temp1.N2;
            // These percent texts are shown only until ResetLayout below overwrites the icon
            // labels with projected totals.
            NBtn_Icon_Lbl.text = temp.N2 + "%";
            VBtn_Icon_Lbl.text = temp1.N2 + "%";
            NBtn_Pur_Lbl.text = temp.N3.ToString();
            VBtn_Pur_Lbl.text = temp1.N3.ToString();

            Back_Btn_Delegate.OnClick_Event = OnCloseClick;
            SSprite_BBG_Delegate.OnClick_Event = OnCloseClick;
            NBtn_Delegate.OnClick_Event = OnNormalClick;
            VBtn_Delegate.OnClick_Event = OnVIPClick;
            // Captured before any Setup call changes it, so orinScale holds the prefab's own
            // scale.
            orinScale = NBtn_Icon.gameObject.transform.localScale;

            NFontColor = NBtn_Timer_Lbl.color;
            VFontColor = VBtn_Timer_Lbl.color;

            // Puts both buttons into the idle look before any building is bound.
            ResetLayout();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e, this);
        }
    }
    
    /// <summary>
    /// Costs are recomputed on each open, so a discount event that has started or ended since the
    /// last open is reflected.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        RefreshUI();
        Main.UIManager.ClearResChgObjList((int) UI_NUM.UI_STRENGTHEN, true);
    }

    /// <summary>
    /// While the game is restarting, the panel closes through the overload without an animation
    /// player.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
    }

    /// <summary>
    /// Reloads the raw costs from the table and then applies any active cost discount. Math.Ceiling
    /// rounds fractional prices up: a cost of 50 at factor 0.85 gives 42.5, which becomes 43.
    /// </summary>
    public void RefreshUI()
    {
        RParm temp = Main.TableManager.GetParm(206);
        RParm temp1 = Main.TableManager.GetParm(207);
        NNeedGold = temp.N3;
        VNeedGold = temp1.N3;

        int tempNNeedGold = NNeedGold;
        int tempVNeedGold = VNeedGold;
        // The tag returned by the event check selects which entry of the event's Discount array
        // applies.
        if (GlobalFunction.CheckHaveEvent((ushort)GlobalFunction.EventList.CostDiscounts, out ushort tag))
        {
            NNeedGold = (int) Math.Ceiling(tempNNeedGold * Main.Event_Info[(ushort) GlobalFunction.EventList.CostDiscounts].Discount[tag]);
            VNeedGold = (int) Math.Ceiling(tempVNeedGold * Main.Event_Info[(ushort) GlobalFunction.EventList.CostDiscounts].Discount[tag]);
        }

        NBtn_Pur_Lbl.text = NNeedGold.ToString();
        VBtn_Pur_Lbl.text = VNeedGold.ToString();
    }
    
    /// <summary>
    /// For the running plan there are three states: past its end time (show a collect prompt and
    /// the stored total), still running (show a countdown), or no plan (reset both buttons). While
    /// one plan is active, the other button shows its standard duration and total and has its BG1
    /// sprite shown.
    /// </summary>
    void UpdateLayout()
    {
        if ((currentBuffID >= 0) && (currentID >= 0))
        {
            // The normal plan is tested first, so if both end times were set this branch wins,
            // matching GetCurBuffKind.
            if (Main.SaveData.Build_BuffS[currentBuffID]._N_Buff_EndTime > 0)      //一般Buff啟動中
            {
                if (GlobalFunction.ServerDateTime > Main.SaveData.Build_BuffS[currentBuffID].N_Buff_EndTime)
                {
                    NBtn_Timer_Lbl.text = "領取!!";
                    SetFontStyle(ref NBtn_Timer_Lbl, NFontColor, UILabel.Effect.Outline, Color.white);
                    
                    NBtn_Icon_Lbl.text = Cal_TotalOutput(Effect, EffectTime).ToString();
                    NBtn_Pur_Lbl.text = "暫時儲存...";
                    SetFontStyle(ref NBtn_Pur_Lbl, Color.white, UILabel.Effect.Outline, NFontColor);
                    NBtn_Pur_Icon.cachedGameObject.SetActive(false);
                    // The timer tween starts from alpha 0 in the collect state. ResetLayout puts
                    // it back to 1.
                    NBtn_Timer_Lbl_TA.from = 0;

                    NBtn_Get_Lbl.cachedGameObject.SetActive(false);
                }
                else
                {
                    // Remaining seconds between server time and the stored end time, formatted by
                    // SecondToTimeString2 on the next line.
                    BuffOwnerSecond = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.Build_BuffS[currentBuffID].N_Buff_EndTime);
                    NBtn_Timer_Lbl.text = $"{GlobalFunction.SecondToTimeString2(BuffOwnerSecond)}";
                    SetFontStyle(ref NBtn_Timer_Lbl, Color.white, UILabel.Effect.Outline, NFontColor);

                    NBtn_Icon_Lbl.text = Cal_TotalOutput(Effect, EffectTime).ToString();
                }
                VBtn_BG1.cachedGameObject.SetActive(true);
                // VBuffTime is in minutes, so it is multiplied by 60 before being formatted as
                // seconds.
                VBtn_Timer_Lbl.text = GlobalFunction.SecondToTimeString2(VBuffTime * 60);
                VBtn_Icon_Lbl.text = Cal_TotalOutput(VBuffEffect, VBuffTime).ToString();
            }
            else if (Main.SaveData.Build_BuffS[currentBuffID]._V_Buff_EndTime > 0)  //至尊版Buff啟動中
            {
                if (GlobalFunction.ServerDateTime > Main.SaveData.Build_BuffS[currentBuffID].V_Buff_EndTime)
                {
                    VBtn_Timer_Lbl.text = "領取!!";
                    SetFontStyle(ref VBtn_Timer_Lbl, VFontColor, UILabel.Effect.Outline, Color.white);
                    
                    VBtn_Icon_Lbl.text = Cal_TotalOutput(Effect, EffectTime).ToString();
                    VBtn_Pur_Lbl.text = "暫時儲存...";
                    SetFontStyle(ref VBtn_Pur_Lbl, Color.white, UILabel.Effect.Outline, VFontColor);
                    VBtn_Pur_Icon.cachedGameObject.SetActive(false);
                    VBtn_Timer_Lbl_TA.from = 0;

                    VBtn_Get_Lbl.cachedGameObject.SetActive(false);
                }
                else
                {
                    BuffOwnerSecond = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.Build_BuffS[currentBuffID].V_Buff_EndTime);
                    VBtn_Timer_Lbl.text = $"{GlobalFunction.SecondToTimeString2(BuffOwnerSecond)}";
                    SetFontStyle(ref VBtn_Timer_Lbl, Color.white, UILabel.Effect.Outline, VFontColor);

                    VBtn_Icon_Lbl.text = Cal_TotalOutput(Effect, EffectTime).ToString();
                }
                NBtn_BG1.cachedGameObject.SetActive(true);
                NBtn_Timer_Lbl.text = GlobalFunction.SecondToTimeString2(NBuffTime * 60);
                NBtn_Icon_Lbl.text = Cal_TotalOutput(NBuffEffect, NBuffTime).ToString();
            }
            else                                                                    //都無啟動
            {
                ResetLayout();
            }
        }
    }

    /// <summary>
    /// Returns both buttons to the idle look: standard duration, projected total, current cost with
    /// the gem icon, and the "get" caption shown. It does not read the save entry.
    /// </summary>
    void ResetLayout()
    { 
        NBtn_Timer_Lbl.text = $"{GlobalFunction.SecondToTimeString2(NBuffTime * 60)}";
        SetFontStyle(ref NBtn_Timer_Lbl, NFontColor, UILabel.Effect.None);
        VBtn_Timer_Lbl.text = $"{GlobalFunction.SecondToTimeString2(VBuffTime * 60)}";
        SetFontStyle(ref VBtn_Timer_Lbl, VFontColor, UILabel.Effect.None);
        NBtn_Icon_Lbl.text = Cal_TotalOutput(NBuffEffect, NBuffTime).ToString();
        VBtn_Icon_Lbl.text = Cal_TotalOutput(VBuffEffect, VBuffTime).ToString();
        NBtn_BG1.cachedGameObject.SetActive(false);
        VBtn_BG1.cachedGameObject.SetActive(false);
        NBtn_Get_Lbl.cachedGameObject.SetActive(true);
        VBtn_Get_Lbl.cachedGameObject.SetActive(true);
        NBtn_Get_Lbl.text = "你可以獲得...";
        VBtn_Get_Lbl.text = "你可以獲得...";
        NBtn_Pur_Lbl.text = NNeedGold.ToString();
        VBtn_Pur_Lbl.text = VNeedGold.ToString();
        SetFontStyle(ref NBtn_Pur_Lbl, Color.white, UILabel.Effect.None);
        SetFontStyle(ref VBtn_Pur_Lbl, Color.white, UILabel.Effect.None);
        NBtn_Pur_Icon.cachedGameObject.SetActive(true);
        VBtn_Pur_Icon.cachedGameObject.SetActive(true);
        NBtn_Timer_Lbl_TA.from = 1;
        VBtn_Timer_Lbl_TA.from = 1;
    }


    #region 按鈕事件
    /// <summary>
    /// Both the back button and the background sprite call this handler.
    /// </summary>
    public virtual void OnCloseClick(object sender, object e)
    {
        Main.UIManager.CloseGameUI((int) UI_NUM.UI_STRENGTHEN);
    }

    /// <summary>
    /// The normal and VIP buttons share CheckBuff and differ only in the kind they pass.
    /// </summary>
    public void OnNormalClick(object sender, object e)
    {
        CheckBuff(BuffKind.NormalBuff);
    }

    public void OnVIPClick(object sender, object e)
    {
        CheckBuff(BuffKind.VIPBuff);
    }
    #endregion

    /// <summary>
    /// 計算加成資源總數
    /// output    => 農場/礦場產量
    /// effect    => 產量加成百分比
    /// effectime => 加成產量分鐘數
    /// =>採集數量 = (加成% / 100)*(產量)*(小時數)
    /// </summary>
    int Cal_TotalOutput(int effect, ushort effectTime)
    {
        try
        {
            // The cast to long keeps effect × minutes × output from overflowing int, and the
            // integer division truncates. For example, effect 100, 120 minutes and output 500 give
            // 6,000,000 / 6000 = 1000. Effect 50, 30 minutes and output 7 give 10,500 / 6000 = 1.
            return (int)((long)effect * effectTime * Output / (60 * 100));
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        return 0;
    }

    /// <summary>
    /// Clicking the plan that is already running only acts once its end time has passed, and then
    /// it collects. Clicking the other plan while one runs shows a refusal. With no plan running,
    /// the click buys the chosen kind.
    /// </summary>
    void CheckBuff(BuffKind kind)
    {
        DateTime CurTime = GlobalFunction.ServerDateTime;
        
        switch (kind)
        {
            case BuffKind.NormalBuff:
                switch (GetCurBuffKind())
                {
                    case BuffKind.NormalBuff:
                        // Before the end time the click falls through and nothing happens, because
                        // the countdown is still on.
                        if (Main.SaveData.Build_BuffS[currentBuffID].N_Buff_EndTime < CurTime)
                        {
                            Main.MainSceneManager.SendCollectMsg(0);
                            GetBuffResource();
                        }
                        break;
                    case BuffKind.VIPBuff:
                        GlobalFunction.MessageBox("產量加倍", "需等待進行中的功能結束，才能選擇另一個方案");
                        break;
                    case BuffKind.None:
                        BuyBuff(kind);
                        break;
                }
                break;
            case BuffKind.VIPBuff:
                switch (GetCurBuffKind())
                {
                    case BuffKind.NormalBuff:
                        GlobalFunction.MessageBox("產量加倍", "需等待進行中的功能結束，才能選擇另一個方案");
                        break;
                    case BuffKind.VIPBuff:
                        if (Main.SaveData.Build_BuffS[currentBuffID].V_Buff_EndTime < CurTime)
                        {
                            Main.MainSceneManager.SendCollectMsg(0);
                            GetBuffResource();
                        }
                        break;
                    case BuffKind.None:
                        BuyBuff(kind);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Decided from the raw _N and _V end time fields: a value above 0 means that plan is running.
    /// If both are set, Normal wins.
    /// </summary>
    public BuffKind GetCurBuffKind()
    {
        if (currentBuffID < 0)
            return BuffKind.None;


        if (Main.SaveData.Build_BuffS[currentBuffID]._N_Buff_EndTime > 0)
        {
            return BuffKind.NormalBuff;
        }
        else if (Main.SaveData.Build_BuffS[currentBuffID]._V_Buff_EndTime > 0)
        {
            return BuffKind.VIPBuff;
        }

        return BuffKind.None;
    }

    /// <summary>
    /// Each of the early returns in the checks below exits silently and leaves the buff entry
    /// untouched. The full-storage checks run before anything is sent or cleared, so the player can
    /// collect again later.
    /// </summary>
    void GetBuffResource()
    {
        BuildEditUnit unitData = Main.SceneManager.GetBattleUnit(currentID) as BuildEditUnit;
        if (unitData.serial == 0)
        {
            return;
        }
        if (unitData.ServerIndex < 0)
        {
            return;
        }
        if (unitData.ServerIndex > Main.SaveData.Map.BuildS.Length)
        {
            return;
        }

        // The buff entry is looked up again by serial for clearing. The total, however, comes from
        // Effect and EffectTime, which read currentBuffID.
        int buffid = Main.SaveData.Find_BuildBuffInfoS(unitData.serial);

        if (buffid < 0)
        {
            return;
        }

        int total = Cal_TotalOutput(Effect, EffectTime);

        if (total <= 0)
        {
            return;
        }

        // The full check only compares the current amount with the cap before adding, and then the
        // whole total is added. An armyType other than 15 or 14 adds nothing but still sends,
        // clears and closes below.
        switch (armyType)
        {
            case 15:
                if (Main.SaveData.Food >= Main.SaveData.MaxFood)
                {
                    GlobalFunction.MessageBox("產量加倍", "糧食已滿");
                    return;
                }
                Main.SaveData.Food += total;
                break;
            case 14:
                if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
                {
                    GlobalFunction.MessageBox("產量加倍", "金礦已滿");
                    return;
                }
                Main.SaveData.Stone += total;
                break;
        }

        // Notify the server, clear the local entry, refresh the building highlight, resource bar
        // and hints, then close the panel.
        Main.NetManage.SendMsg_005_010(unitData.ServerIndex, unitData.serial); // 領取Buff
        Main.SaveData.Build_BuffS[buffid].Clear();
        Main.SceneManager.ShowBuffBuildLight();
        GlobalFunction.ReFreshMainUI_Resource(false);
        GlobalFunction.RefreshHint();
        Main.UIManager.CloseGameUI((int) UI_NUM.UI_STRENGTHEN);
    }
    
    /// <summary>
    /// Checks run in order: the binding, the configured cost and duration, the player's gold, and a
    /// free buff slot. Only after all of them pass is the server message sent and the save entry
    /// written.
    /// </summary>
    void BuyBuff(BuffKind kind)
    {
        BuildEditUnit unitData = Main.SceneManager.GetBattleUnit(currentID) as BuildEditUnit;
        if (unitData.serial == 0)
        {
            return;
        }
        if (unitData.ServerIndex < 0)
        {
            return;
        }
        if (unitData.ServerIndex > Main.SaveData.Map.BuildS.Length)
        {
            return;
        }

        int MaxCost = 0;
        int maxTime = 0;
        int buffid = -1;
        DateTime CurTime = GlobalFunction.ServerDateTime;
        // Only the chosen plan's end time is filled in; the other stays 0, so GetCurBuffKind can
        // later tell which kind is running.
        double NewEn = 0;
        double VIPEn = 0;

        buffid = Main.SaveData.Find_BuildBuffInfoS(unitData.serial);

        switch (kind)
        {
            case BuffKind.NormalBuff:
                MaxCost = NNeedGold;
                maxTime = NBuffTime;
                // The end time is the server time plus the plan length in minutes, converted by
                // CSharpToDelphiTime to the double stored in the save entry.
                NewEn = GlobalFunction.ServerDateTime.AddMinutes(NBuffTime).CSharpToDelphiTime();
                break;
            case BuffKind.VIPBuff:
                MaxCost = VNeedGold;
                maxTime = VBuffTime;
                VIPEn = GlobalFunction.ServerDateTime.AddMinutes(VBuffTime).CSharpToDelphiTime();
                break;
        }

        if (MaxCost <= 0)
        {
            GlobalFunction.MessageBox("產量加倍", "檔案資料錯誤");
            return;
        }

        if (maxTime <= 0)
        {
            GlobalFunction.MessageBox("產量加倍", "檔案資料錯誤");
            return;
        }

        if (Main.SaveData.Gold < MaxCost)
        {
            GlobalFunction.MessageBox("產量加倍", "鑽石不足");
            return;
        }

        // An existing entry for this building's serial is reused. Otherwise the first empty slot
        // is taken.
        if (buffid < 0)
        {
            buffid = Main.SaveData.FindEmty_BuildBuffInfoS();
        }

        if (buffid < 0)
        {
            GlobalFunction.MessageBox("產量加倍", "無可用Buff空間");
            return;
        }

        // The server message carries the discounted cost, which is also deducted from local gold
        // below.
        Main.NetManage.SendMsg_005_009((byte) kind, unitData.ServerIndex, unitData.serial, MaxCost);    //扣錢
        Main.SaveData.Build_BuffS[buffid].Serial = unitData.serial;
        Main.SaveData.Build_BuffS[buffid].Index = unitData.ServerIndex;
        // Effect and EffectTime are copied from the current plan settings, so later table changes
        // do not alter a boost that is already running.
        Main.SaveData.Build_BuffS[buffid].Effect = kind == BuffKind.VIPBuff ? VBuffEffect : NBuffEffect;
        Main.SaveData.Build_BuffS[buffid].EffectTime = kind == BuffKind.VIPBuff ? VBuffTime : NBuffTime;
        Main.SaveData.Build_BuffS[buffid]._N_Buff_EndTime = NewEn;
        Main.SaveData.Build_BuffS[buffid]._V_Buff_EndTime = VIPEn;
        Main.SaveData.Gold -= MaxCost;

        // Any open message box is closed before the panel itself closes.
        if (Main.UIManager.UIMessageBox != null)
            Main.UIManager.UIMessageBox.Close();

        Main.SceneManager.ShowBuffBuildLight();
        GlobalFunction.RefreshHint();
        Main.UIManager.CloseGameUI((int) UI_NUM.UI_STRENGTHEN);
    }
    
    /// <summary>
    /// Binds the panel to a scene unit. On a failed check it returns before any field changes, so
    /// the previous binding stays. currentBuffID is set only for farm and mine types.
    /// </summary>
    public void Setup(int id)
    {
        BuildEditUnit unitData = Main.SceneManager.GetBattleUnit(id) as BuildEditUnit;
        if (unitData.serial == 0)
        {
            return;
        }
        if (unitData.ServerIndex < 0)
        {
            return;
        }
        if (unitData.ServerIndex > Main.SaveData.Map.BuildS.Length)
        {
            return;
        }

        RDBBuild buildData = Main.SaveData.Map.BuildS[unitData.ServerIndex];
        currentID = id;
        armyType = unitData.TableData.ArmyType;

        // The layout is reset before currentBuffID is refreshed, so nothing from the previous
        // building is left showing.
        ResetLayout();
        switch (armyType)
        {
            case ConstMapData.FarmArmyID:
                currentBuffID = Main.SaveData.Find_BuildBuffInfoS(unitData.serial);
                GlobalFunction.SetSprite(Title_Icon, "P106");
                GlobalFunction.SetSprite(NBtn_Icon, "SALE005");
                GlobalFunction.SetSprite(VBtn_Icon, "SALE006");
                // Farm icons are drawn at Multiple (0.8) times the original scale. Mine icons use
                // the original scale.
                NBtn_Icon.cachedTransform.localScale = orinScale * Multiple;
                VBtn_Icon.cachedTransform.localScale = orinScale * Multiple;
                Info_Lbl.text = "農場  等級" + LV;
                break;
            case ConstMapData.StoneArmyID:
                currentBuffID = Main.SaveData.Find_BuildBuffInfoS(unitData.serial);
                currentID = id;
                NBtn_Icon.cachedTransform.localScale = orinScale;
                VBtn_Icon.cachedTransform.localScale = orinScale;
                GlobalFunction.SetSprite(Title_Icon, "P104");
                GlobalFunction.SetSprite(NBtn_Icon, "SALE008");
                GlobalFunction.SetSprite(VBtn_Icon, "SALE009");
                Info_Lbl.text = "礦場  等級" + LV;
                break;
        }
        // Applies the running or collect state at once instead of waiting for the next throttled
        // Update.
        UpdateLayout();
    }

    /// <summary>
    /// Sets text color and effect style together. Omitting effectColor gives a white outline.
    /// </summary>
    private void SetFontStyle(ref UILabel font, Color fontColor, UILabel.Effect effect, Color? effectColor = null)
    {
        font.color = fontColor;
        font.effectStyle = effect;
        font.effectColor = effectColor ?? Color.white;
    }
}
