/*
 * Shows the battle-select panel in one of two layouts, chosen on each Open by the static ShowNext
 * flag. In find-next mode it shows the find-next button with its food cost and a single start
 * button. Otherwise it shows a normal start button and a repeat-battle button, whose stone cost
 * and reward icon come from the mission, drop and item tables. Awake binds the fields by walking
 * child components by GameObject name, then Init sets the labels and points both start buttons at
 * one click handler that tells them apart by Tag. MissionID must be set before Open, and Close
 * resets it and the stone cost to zero.
 */
using System;
using UnityEngine;

// 關卡選擇
public class UI_BattleSelect : UIBase
{
    private const float DefaultPosX = 0f;
    private const float DefaultPosY = 0f;

    /// <summary>
    /// The start button uses the PVE position when the repeat button is also shown, which leaves
    /// room for it. It uses the PVP position when it is the only start button.
    /// </summary>
    private Vector3 verBattleStartPos_PVE = new Vector3(-640.0f, 61.7f, 0.0f);
    private Vector3 verBattleStartPos_PVP = new Vector3(-320.0f, 61.7f, 0.0f);

    public UIButton       Btn_Find_Next               = null;
    public UIButtonScale  Btn_Find_Next_Scale         = null;
    public UIButtonOffset Btn_Find_Next_Offset        = null;
    public UIButtonSound  Btn_Find_Next_Sound         = null;
    public UIButtonDelegate  Btn_Find_Next_Delegate   = null;
    public UISlicedSprite SSprite_Find_Next_BG        = null;
    public UILabel        Lbl_Find_Next_Text          = null;
    public UILabel        Lbl_Find_Next_Food          = null;
    public UISprite       Sprite_Icon_Food            = null;

    public UIButton       Btn_BattleStart             = null;
    public UIButtonSound  Btn_BattleStart_Sound       = null;
    public UIButtonDelegate  Btn_BattleStart_Delegate = null;
    public UISlicedSprite SSprite_BattleStart_BG      = null;
    public UILabel        Lbl_BattleStart_Text        = null;
    public UISprite       Sprite_BattleStart          = null;

    public UIButton       Btn_RepeatBattleStart             = null;
    public UIButtonSound  Btn_RepeatBattleStart_Sound       = null;
    public UIButtonDelegate  Btn_RepeatBattleStart_Delegate = null;
    public UISlicedSprite SSprite_RepeatBattle_BG           = null;
    public UILabel        Lbl_RepeatBattle_Text             = null;
    public UISprite       Sprite_RepeatBattleIcon           = null;
    public UISprite       Sprite_BG1                        = null;
    public UISprite       Sprite_BG2                        = null;
    public UISprite       Sprite_Star1                      = null;
    public UISprite       Sprite_Star2                      = null;

    public UILabel        Lbl_Num_Stone                     = null;
    public UISprite       Sprite_Stone                      = null;

    public UIPanel        Pnl_NoFind_Next                   = null;
    public UILabel        Lbl_NoFind_Next_Text              = null;
    public UISlicedSprite SSprite_NoFind_Next_BG            = null;
    
    /// <summary>
    /// Read by InitRepeatBattleBtn and sent with the repeat request. It is cast to byte in both
    /// places, so only its low eight bits reach those calls.
    /// </summary>
    public int            MissionID                         = 0;
   
    /// <summary>
    /// Set only when the mission has already been passed. It stays 0 on a first clear, and Close
    /// also resets it to 0, so the stone check in BattleStartClick passes for a free run.
    /// </summary>
    private int           m_iRepeatNeedStone                = 0;

    /// <summary>
    /// Each layout creates its own light and then destroys the other layout's light, so at most the
    /// current layout's effect stays alive after a switch.
    /// </summary>
    private RenderLight   PVE_Light                         = null;
    private RenderLight   PVP_Light                         = null;

    //---------------------------
    private static bool       ShowNext                = false;

    /// <summary>
    /// Passing true to GetComponentsInChildren also returns components on inactive children, so
    /// objects hidden in the prefab are still bound. Matching is by GameObject name. If two objects
    /// share a name, the later one in the array wins. A component whose type does not fit the
    /// target field is stored as null by the as cast.
    /// </summary>
    private void StartComponentLinks()
    {
        MonoBehaviour[] AllComponent = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < AllComponent.Length; i++)
        {
            switch (AllComponent[i].gameObject.name)
            {
                case "Btn_Find_Next":
                    // Several components sit on the same named button object, so the type tests
                    // route each one to its own field. A component matching none of the tested
                    // types is ignored.
                    if (AllComponent[i] is UIButton)
                        Btn_Find_Next = AllComponent[i] as UIButton;
                    else if (AllComponent[i] is UIButtonScale)
                        Btn_Find_Next_Scale = AllComponent[i] as UIButtonScale;
                    else if (AllComponent[i] is UIButtonOffset)
                        Btn_Find_Next_Offset = AllComponent[i] as UIButtonOffset;
                    else if (AllComponent[i] is UIButtonSound)
                        Btn_Find_Next_Sound = AllComponent[i] as UIButtonSound;
                    else if (AllComponent[i] is UIButtonDelegate)
                        Btn_Find_Next_Delegate = AllComponent[i] as UIButtonDelegate;
                    break;
                case "SSprite_Find_Next_BG":
                    SSprite_Find_Next_BG = AllComponent[i] as UISlicedSprite;
                    break;
                case "Lbl_Find_Next_Text":
                    Lbl_Find_Next_Text = AllComponent[i] as UILabel;
                    break;
                case "Lbl_Find_Next_Food":
                    Lbl_Find_Next_Food = AllComponent[i] as UILabel;
                    break;
                case "Sprite_Icon_Food":
                    Sprite_Icon_Food = AllComponent[i] as UISprite;
                    break;
                case "Btn_BattleStart":
                    if (AllComponent[i] is UIButton)
                        Btn_BattleStart = AllComponent[i] as UIButton;
                    else if (AllComponent[i] is UIButtonSound)
                        Btn_BattleStart_Sound = AllComponent[i] as UIButtonSound;
                    else if (AllComponent[i] is UIButtonDelegate)
                        Btn_BattleStart_Delegate = AllComponent[i] as UIButtonDelegate;
                    break;
                case "SSprite_BattleStart_BG":
                    SSprite_BattleStart_BG = AllComponent[i] as UISlicedSprite;
                    break;
                case "Lbl_BattleStart_Text":
                    Lbl_BattleStart_Text = AllComponent[i] as UILabel;
                    break;
                case "Sprite_BattleStart":
                    Sprite_BattleStart = AllComponent[i] as UISprite;
                    break;
                case "Btn_RepeatBattleStart":
                    if (AllComponent[i] is UIButton)
                        Btn_RepeatBattleStart = AllComponent[i] as UIButton;
                    else if (AllComponent[i] is UIButtonSound)
                        Btn_RepeatBattleStart_Sound = AllComponent[i] as UIButtonSound;
                    else if (AllComponent[i] is UIButtonDelegate)
                        Btn_RepeatBattleStart_Delegate = AllComponent[i] as UIButtonDelegate;
                    break;
                case "SSprite_RepeatBattle_BG":
                    SSprite_RepeatBattle_BG = AllComponent[i] as UISlicedSprite;
                    break;
                case "Lbl_RepeatBattle_Text":
                    Lbl_RepeatBattle_Text = AllComponent[i] as UILabel;
                    break;
                case "Sprite_RepeatBattleIcon":
                    Sprite_RepeatBattleIcon = AllComponent[i] as UISprite;
                    break;
                case "Sprite_BG1":
                    Sprite_BG1 = AllComponent[i] as UISprite;
                    break;
                case "Sprite_BG2":
                    Sprite_BG2 = AllComponent[i] as UISprite;
                    break;
                case "Sprite_Star1":
                    Sprite_Star1 = AllComponent[i] as UISprite;
                    break;
                case "Sprite_Star2":
                    Sprite_Star2 = AllComponent[i] as UISprite;
                    break;
                case "Lbl_Num_Stone":
                    Lbl_Num_Stone = AllComponent[i] as UILabel;
                    break;
                case "Sprite_Stone":
                    Sprite_Stone = AllComponent[i] as UISprite;
                    break;
                case "Pnl_NoFind_Next":
                    Pnl_NoFind_Next = AllComponent[i] as UIPanel;
                    break;
                case "Lbl_NoFind_Next_Text":
                    Lbl_NoFind_Next_Text = AllComponent[i] as UILabel;
                    break;
                case "SSprite_NoFind_Next_BG":
                    SSprite_NoFind_Next_BG = AllComponent[i] as UISlicedSprite;
                    break;
            }
        }
    }

    /// <summary>
    /// Binding has to run before Init, because Init dereferences the bound fields. A child that is
    /// missing or misnamed makes Init throw a NullReferenceException.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();

        Init();
    }

    public void Init()
    {
        // Only x and y are reset. The existing z is kept so the panel's depth order does not
        // change.
        transform.localPosition = new Vector3(
                                              DefaultPosX,
                                              DefaultPosY,
                                              transform.localPosition.z);
        Lbl_Find_Next_Text.text                = "尋找下一個";
        Lbl_NoFind_Next_Text.text              = "特殊對手";
        Btn_Find_Next_Delegate.OnClick_Event   = FindNextClick;
        // The tags are how BattleStartClick tells the two buttons apart: tag 1 takes the repeat
        // path with the stone check and request, and tag 0 skips it.
        Btn_BattleStart_Delegate.Tag           = 0;
        Btn_RepeatBattleStart_Delegate.Tag     = 1;

        Btn_BattleStart_Delegate.OnClick_Event       = BattleStartClick;
        Btn_RepeatBattleStart_Delegate.OnClick_Event = BattleStartClick;

        GlobalFunction.SetSprite(Sprite_BattleStart, "Main_1", string.Empty);
        
        // Starts hidden, and neither Open overload ever turns it back on.
        Pnl_NoFind_Next.cachedGameObject.SetActive(false);
    }

    #region 更新戰鬥按鈕
    /// <summary>
    /// Single-button layout, used for find-next mode. InitRepeatBattleBtn also falls back to it
    /// whenever mission, drop or item data is unusable.
    /// </summary>
    void OffRepeatBattleStartBtn()
    {
        Btn_RepeatBattleStart.gameObject.SetActive(false);
        Btn_BattleStart.gameObject.SetActive(true);
        Btn_BattleStart.transform.localPosition = verBattleStartPos_PVP;
        Lbl_BattleStart_Text.text = "開始\n戰鬥";
        PVP_Light = Main.RenderManager.ShowUILightObject(
                    67, 0,
                    Sprite_BattleStart.cachedGameObject,
                    Sprite_BattleStart.transform.position,
                    Sprite_BattleStart.transform.position);
        // The PVE light is destroyed after the PVP light is created, so the repeat icon's effect
        // disappears when falling back from the repeat layout.
        if (PVE_Light != null) PVE_Light.Destroy();
    }
    
    /// <summary>
    /// First switches to the repeat layout, then checks the mission, the first drop entry and its
    /// item in turn. A failure at any check reverts to the single-button layout through
    /// OffRepeatBattleStartBtn.
    /// </summary>
    void InitRepeatBattleBtn()
    {
        Btn_RepeatBattleStart.gameObject.SetActive(true);
        Lbl_BattleStart_Text.text = "一般\n戰鬥";
        Btn_BattleStart.transform.localPosition = verBattleStartPos_PVE;
        Lbl_RepeatBattle_Text.text = "進攻";
        PVE_Light = Main.RenderManager.ShowUILightObject(
                    67, 0,
                    Sprite_RepeatBattleIcon.cachedGameObject,
                    Sprite_RepeatBattleIcon.transform.position,
                    Sprite_RepeatBattleIcon.transform.position);
        if (PVP_Light != null) PVP_Light.Destroy();

        MissionData mMissionData = Main.TableManager.GetMissionData((byte)MissionID);

        // A record with ID 0 is treated as "mission not found".
        if (mMissionData.ID == 0)
        {
            //error
            OffRepeatBattleStartBtn();
            return;
        }

        // A mission not yet passed is free, and the normal start button is hidden so only the
        // repeat button can be used.
        if (!Main.SaveData.MissionPassed(MissionID))
        {
            //第一次可免費
            Lbl_Num_Stone.text = "免費";
            Btn_BattleStart.gameObject.SetActive(false);
        }
        else
        {
            Btn_BattleStart.gameObject.SetActive(true);

            RParm mRParm = Main.TableManager.GetParm((byte)ParameterDataBase.ParmId.ParmId_PVERepeatStoneRate);

            // The cost is a share of MaxStone, with N1 read as parts per ten thousand and any
            // fraction rounded up. For example, MaxStone 1234 with N1 150 gives 1234 × 150 / 10000
            // = 18.51, which becomes 19.
            m_iRepeatNeedStone = (int)Math.Ceiling((float)Main.SaveData.MaxStone * (float)mRParm.N1 / 10000.0f);

            Lbl_Num_Stone.text = m_iRepeatNeedStone.ToString();
        }

        // Only the first drop entry decides the icon. A null DropItemInfo counts as bad drop data.
        RDropItemData mRDropItemData = Main.TableManager.GetDropItemData(mMissionData.DropID);
        if (mRDropItemData.DropItemInfo == null)
        {
            //戰利品資獲取料有誤
            OffRepeatBattleStartBtn();
            return;
        }

        ItemData mItemData = Main.TableManager.GetItemData(mRDropItemData.DropItemInfo[0].ContentID);

        // An ID of 0 or the name "Unknown" counts as a failed item lookup.
        if (mItemData.ID == 0 || mItemData.Name == "Unknown")
        {
            //戰利品資料有誤
            OffRepeatBattleStartBtn();
            return;
        }

        // For equipment, the helper sets the stars and background first, and the switch below then
        // forces the star visibility.
        if (mItemData.Species == (byte)ITEM_SPECIES.ITEM_SPECIES_EQUIPMENT)
        {
            Sprite_RepeatBattleIcon.gameObject.SetActive(true);
            Sprite_BG1.gameObject.SetActive(true);
            Sprite_BG2.gameObject.SetActive(true);

            GlobalFunction.SetEqiStarAndBG(mItemData.ID, true,
                Sprite_Star1, Sprite_Star2, null,
                Sprite_RepeatBattleIcon, Sprite_BG1, null);

            // Parm1 % 3 picks the star count. Parm1 4 gives 1, one white star. Parm1 5 gives 2,
            // two white stars. A remainder of 0 matches no case and leaves the helper's star state
            // unchanged.
            switch (mItemData.Parm1 % 3)
            {
                case 1:
                    GlobalFunction.SetActiveCarefully(Sprite_Star1.gameObject, true);
                    GlobalFunction.SetActiveCarefully(Sprite_Star2.gameObject, false);
                    Sprite_Star1.color = Color.white;
                    break;
                case 2:
                    GlobalFunction.SetActiveCarefully(Sprite_Star1.gameObject, true);
                    GlobalFunction.SetActiveCarefully(Sprite_Star2.gameObject, true);
                    Sprite_Star1.color = Color.white;
                    Sprite_Star2.color = Color.white;
                    break;
            }
        }
        else if (mItemData.Species == (byte)ITEM_SPECIES.ITEM_SPECIES_EVO_STONE)
        {
            Sprite_RepeatBattleIcon.gameObject.SetActive(true);
            Sprite_BG1.gameObject.SetActive(true);
            Sprite_BG2.gameObject.SetActive(false);

            GlobalFunction.SetActiveCarefully(Sprite_Star1.gameObject, false);
            GlobalFunction.SetActiveCarefully(Sprite_Star2.gameObject, false);

            GlobalFunction.SetSprite(Sprite_RepeatBattleIcon, mItemData.IconName, string.Empty);

            GlobalFunction.SetSprite(Sprite_BG1, 
                                     GLOBALCONST.NAME_EVO_STONE_BG_SPRITE_2,
                                     string.Empty);

            Sprite_BG1.color = GLOBALCONST.Evo_Stone_BG_Color_2;
            GlobalFunction.ItemIconChgColor(mItemData.ID, Sprite_RepeatBattleIcon, true);
        }
    }
    #endregion

    /// <summary>
    /// The find-next branch computes the food cost shown on the button. The other branch builds the
    /// repeat layout for the current MissionID.
    /// </summary>
    public override void Open()
    {
        base.Open();

        if (ShowNext == true)
        {
            Btn_Find_Next.gameObject.SetActive(true);
            Pnl_NoFind_Next.cachedGameObject.SetActive(false);

            // The base food cost comes from the level table, keyed by the saved level.
            LevelData mLevelData = Main.TableManager.GetLevelData(Main.SaveData.DrogenLv);

            int PvpFood;
            PvpFood = mLevelData.pvpfood;

            ushort SubIndex;

            if (GlobalFunction.CheckHaveEvent(
                    (byte)Nsc.GameEvent.EventFoodDiscount, 
                    out SubIndex) == true)
            {
                // When the food-discount event is active, the cost is scaled by the event's
                // discount for the returned sub-index and rounded up. For example, 101 × 0.75 =
                // 75.75, which shows as 76.
                PvpFood = (int)Math.Ceiling(
                          PvpFood *
                          Main.Event_Info
                          [(byte)Nsc.GameEvent.EventFoodDiscount].Discount[SubIndex]);
            }

            // FindNextClick later parses this label text for its food check, so the label holds
            // the cost.
            Lbl_Find_Next_Food.text = PvpFood.ToString();
            OffRepeatBattleStartBtn();
        }
        else
        {
            Btn_Find_Next.gameObject.SetActive(false);
            Pnl_NoFind_Next.cachedGameObject.SetActive(false);
            InitRepeatBattleBtn();
        }
    }

    /// <summary>
    /// Same logic as Open() except that the animation player is passed to the base class. A change
    /// to one overload needs the same change in the other.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);

        if (ShowNext == true)
        {
            Btn_Find_Next.gameObject.SetActive(true);
            Pnl_NoFind_Next.cachedGameObject.SetActive(false);

            LevelData mLevelData = Main.TableManager.GetLevelData(Main.SaveData.DrogenLv);

            int PvpFood;
            PvpFood = mLevelData.pvpfood;

            ushort SubIndex;

            if (GlobalFunction.CheckHaveEvent(
                    (byte)Nsc.GameEvent.EventFoodDiscount,
                    out SubIndex) == true)
            {
                PvpFood = (int)Math.Ceiling(
                          PvpFood *
                          Main.Event_Info
                          [(byte)Nsc.GameEvent.EventFoodDiscount].Discount[SubIndex]);
            }

            Lbl_Find_Next_Food.text = PvpFood.ToString();
            OffRepeatBattleStartBtn();
        }
        else
        {
            Btn_Find_Next.gameObject.SetActive(false);
            Pnl_NoFind_Next.cachedGameObject.SetActive(false);
            InitRepeatBattleBtn();
        }
    }

    public override void Close()
    {
        // Cleared so the next Open cannot reuse a stale mission or cost.
        MissionID = 0;
        m_iRepeatNeedStone = 0;
        base.Close();
    }

    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        MissionID = 0;
        m_iRepeatNeedStone = 0;
        base.Close(AniPlayer);
    }

    /// <summary>
    /// The value is static, so it is shared by every instance. It only takes effect at the next
    /// Open.
    /// </summary>
    public static void SetShowNext(bool IsShowNext)
    {
        ShowNext = IsShowNext;
    }

    void FindNextClick(object Sender, object e)
    {
        // The handler ignores clicks that do not come from a UIButtonDelegate.
        if (Sender == null) return;

        UIButtonDelegate mButton = Sender as UIButtonDelegate;
        if (mButton == null) return;

        // Runs only in find-next mode during a PVP battle kind.
        if (ShowNext == false) return;
        if (Main.FightDataManager.BattleKind != FightDataManage.Kind.PVP) return;

        // The required food is parsed back from the label written in Open. Convert.ToInt32 throws
        // if the label does not hold an integer.
        if (Main.SaveData.Food < Convert.ToInt32(Lbl_Find_Next_Food.text))
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "所需糧食不足");
            return;
        }

        // A request goes out only when the food check passes; no food is deducted locally here.
        Main.NetManage.SendMsg_003_004();
    }

    void BattleStartClick(object Sender, object e)
    {
        if (Sender == null) return; 

        UIButtonDelegate mButton = Sender as UIButtonDelegate;
        if (mButton == null) return;

        // Battles can only start from the city-view state, so clicks in any other manager status
        // do nothing.
        if (Main.FightDataManager.ManageStatus != FightDataManage.status.ViewCity)
            return;
        
        //戰鬥1=主線，戰鬥2=其他
        if (mButton.Tag == 1) 
        {
            //check金礦
            if (Main.SaveData.Stone < m_iRepeatNeedStone)
            {
                // A failed stone check returns before the request and before StartBattle.
                GlobalFunction.MessageBox(null, "金礦不足", true);
                return;
            }

            // The repeat path sends the tag and mission ID, then falls through so StartBattle
            // still runs below. Tag 0 skips the request and goes straight to StartBattle.
            Main.NetManage.SendMsg_003_020((byte)mButton.Tag, (byte)MissionID);
        }

        // A positive gap from server time to the chest end time means the limited chest is still
        // running, and only then is game UI 46 shown.
        if (GlobalFunction.DateTimeToTimeGapSecond(
                GlobalFunction.ServerDateTime,
                Main.SaveData.LimitChest.ChestEndTime) > 0)
        {
            Main.UIManager.ShowGameUI(46, true, false);
        }

        //開始預先戰鬥的流程
        Main.FightDataManager.StartBattle();

        // Sets the battle tab unless one of two cases applies while the openbattle step check
        // holds: mission 1 to 3 of Mission kind with the openaccident step also holding, or a
        // mission that CheckTechEducationMission accepts. Both cases intentionally leave the tab
        // unchanged.
        if (Main.BeginerManager.BeginerCheck(
                (int)ManagementCore.BeginerManage.BeginnerStep.openbattle))
        {
            if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Mission &&
                Main.FightDataManager.GetMissionID() >= 1 &&
                Main.FightDataManager.GetMissionID() <= 3 &&
                Main.BeginerManager.BeginerCheck(
                    (int)ManagementCore.BeginerManage.BeginnerStep.openaccident))
            {
            }
            else if (GlobalFunction.CheckTechEducationMission(
                     Main.FightDataManager.GetMissionID()))
            { 
            }
            else
            {
                Main.UIManager.UIMenuList.SetBattleTab(true);
            }
        }
        else
        {
            // When the openbattle step check fails, the battle tab is always set.
            Main.UIManager.UIMenuList.SetBattleTab(true);
        }
    }
    
}
