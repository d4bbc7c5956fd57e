using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主城模式：the home city the player stands in between fights (EGameStatus.Main) and the city of
/// another player being visited (EGameStatus.VisitCity). It enters and leaves main mode, counts the
/// city's frames, handles taps on the city, finishes building upgrades and collects resources
/// through NetManage, and keeps what the rank and visit screens and the skill launcher share.
/// </summary>
public class MainSceneManager : IGameReStart
{
    private static MainSceneManager _Inst;
    public static MainSceneManager Inst
    {
        get
        {
            if (_Inst == null)
            {
                _Inst = new MainSceneManager();
            }
            return _Inst;
        }
    }

    private MainSceneManager()
    {
    }

    #region Define

    /// <summary>
    /// 收取資源的時機：NORMAL is a collect the player asked for, BACK the collect sent when the
    /// game comes back to the front.
    /// </summary>
    public enum E_COLLECT_TYPE
    {
        NORMAL = 0,
        BACK = 1,
    }

    /// <summary>
    /// Which screen asked for the visit, so the visit's buttons lead back there.
    /// </summary>
    public enum EnumVisitByUI
    {
        Rank,
        ChatRoom,
        Kakao,
        Glory,
    }

    /// <summary>
    /// What changed the skill levels, kept in kindRefresh while the launcher slots are synced.
    /// </summary>
    public enum RefreshKind
    {
        None = 0,
        DSKILL = 1,
        GUILD = 2,
        HEROCOIN = 3,
    }

    /// <summary>
    /// One skill the launcher can fire: Kind 1 the dragon skill, 2 a guild skill (ID is the guild
    /// skill index, the table row is ID + 1), 3 a hero coin (ID is the hero). Index is the launcher
    /// slot 1 to 3 it sits in, 0 for none.
    /// </summary>
    public class SkillLaunch
    {
        public byte Index;
        public byte Kind;
        public ushort ID;
        public byte LV;
        public string PicName;

        public SkillLaunch Clone()
        {
            return (SkillLaunch)MemberwiseClone();
        }
    }

    /// <summary>
    /// One player of a rank list, or the player being visited.
    /// </summary>
    public class VisitCityPlayerDataBase
    {
        public int ID;
        public string name;
        public ushort LV;
        public ushort DragonLv;
        public byte NPC_ID;
        public int score;
        public int rankNumber;
        public long fb_id;
    }

    /// <summary>
    /// Sorting and syncing of the rank lists.
    /// </summary>
    public class RankUseFunction
    {
        private static RankUseFunction _Inst;
        public static RankUseFunction Inst
        {
            get
            {
                if (_Inst == null)
                    _Inst = new RankUseFunction();
                return _Inst;
            }
        }

        /// <summary>
        /// Orders the list by score, best first, and numbers it from the best rank it held.
        /// </summary>
        public void SortRankData(ref VisitCityPlayerDataBase[] Data)
        {
            if (Data == null || Data.Length == 0)
                return;

            int FirstRank = int.MaxValue;
            for (int i = 0; i < Data.Length; i++)
            {
                if (Data[i].rankNumber > 0 && Data[i].rankNumber < FirstRank)
                    FirstRank = Data[i].rankNumber;
            }
            if (FirstRank == int.MaxValue)
                FirstRank = 1;

            SortByScore(Data);
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i].rankNumber = FirstRank + i;
            }
        }

        /// <summary>
        /// The player with rank RankNumber now has Score: the list is ordered again.
        /// </summary>
        public void SortRankData(ref VisitCityPlayerDataBase[] Data, int Score, int RankNumber)
        {
            if (Data == null)
                return;
            for (int i = 0; i < Data.Length; i++)
            {
                if (Data[i].rankNumber == RankNumber)
                {
                    Data[i].score = Score;
                    break;
                }
            }
            SortRankData(ref Data);
        }

        /// <summary>
        /// Puts the player's own score in the list, orders it and gives the player's place.
        /// </summary>
        public void SortRankData(ref VisitCityPlayerDataBase[] Data, int MyScore, ref int LocalRank)
        {
            if (Data == null)
                return;
            for (int i = 0; i < Data.Length; i++)
            {
                if (Data[i].ID == Main.SaveData.PlayerID)
                    Data[i].score = MyScore;
            }
            SortByScore(Data);
            LocalRank = 1;
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i].rankNumber = i + 1;
                if (Data[i].ID == Main.SaveData.PlayerID)
                    LocalRank = i + 1;
            }
        }

        /// <summary>
        /// A friend in both lists takes the score the global list has for them.
        /// </summary>
        public void SyncRankData(ref VisitCityPlayerDataBase[] GlobalData, ref VisitCityPlayerDataBase[] FriendData)
        {
            if (GlobalData == null || FriendData == null)
                return;
            for (int i = 0; i < FriendData.Length; i++)
            {
                for (int j = 0; j < GlobalData.Length; j++)
                {
                    if (FriendData[i].ID == GlobalData[j].ID)
                    {
                        FriendData[i].score = GlobalData[j].score;
                        FriendData[i].LV = GlobalData[j].LV;
                        FriendData[i].DragonLv = GlobalData[j].DragonLv;
                        break;
                    }
                }
            }
        }

        private static void SortByScore(VisitCityPlayerDataBase[] Data)
        {
            // Insertion sort keeps equal scores in their places.
            for (int i = 1; i < Data.Length; i++)
            {
                VisitCityPlayerDataBase Item = Data[i];
                int j = i - 1;
                while (j >= 0 && Data[j].score < Item.score)
                {
                    Data[j + 1] = Data[j];
                    j--;
                }
                Data[j + 1] = Item;
            }
        }
    }

    #endregion Define

    #region static

    public static SkillLaunch[] SkillLaunchData;       //技能發射器 (戰鬥用)
    public static SkillLaunch[] OldSkillLaunchData;    //已存的技能欄位
    public static SkillLaunch[] TmpSkillLaunchData;    //最新取得的技能資料
    public static int kindRefresh = (int)RefreshKind.None;

    /// <summary>
    /// True when the achievement message may be shown: it is set again when the message closes.
    /// </summary>
    public static bool onShow = true;
    private static bool _NewAchieveOpen = false;

    /// <summary>
    /// An achievement may have been reached: the city shows the message of one not yet shown once
    /// the one before it has closed.
    /// </summary>
    public static void SetNewAchieveOpen(bool Open)
    {
        _NewAchieveOpen = Open;
    }

    #endregion static

    #region VAR

    private int _FrameCount = 0;
    private List<int> _SendLvUpSerial = new List<int>();   //已送出完成通知的升級

    public bool LockDrag = false;                          //鎖住地圖拖曳
    public BuildEditUnit SelectBuilding = null;            //選中的建物

    /// <summary>
    /// Food and stone as the city shows them: the saved totals plus what has been collected but
    /// not yet confirmed by the server.
    /// </summary>
    public int FakeFood;
    public int FakeStone;

    public Dictionary<int, AchieveData> ShowedDataDict = new Dictionary<int, AchieveData>();

    public EnumVisitByUI visitByUI = EnumVisitByUI.Rank;
    public VisitCityPlayerDataBase[] VisitCityPlayerData;               //全球排行
    public VisitCityPlayerDataBase[] VisitCityPlayerFacebookData;       //好友排行
    public VisitCityPlayerDataBase[] VisitCityPlayerGloriousBattleData; //榮耀之戰排行
    public int localPlayerRank;
    public int Global_localPlayerRank;
    public int localFBPlayerRank;
    public int Glory_localPlayerRank;

    #endregion VAR

    public int FrameCount
    {
        get { return _FrameCount; }
    }

    public void GameReStart()
    {
        SkillLaunchData = null;
        OldSkillLaunchData = null;
        TmpSkillLaunchData = null;
        kindRefresh = (int)RefreshKind.None;
        onShow = true;
        _NewAchieveOpen = false;

        _FrameCount = 0;
        _SendLvUpSerial.Clear();
        LockDrag = false;
        SelectBuilding = null;
        FakeFood = 0;
        FakeStone = 0;
        ShowedDataDict.Clear();
        visitByUI = EnumVisitByUI.Rank;
        VisitCityPlayerData = null;
        VisitCityPlayerFacebookData = null;
        VisitCityPlayerGloriousBattleData = null;
        localPlayerRank = 0;
        Global_localPlayerRank = 0;
        localFBPlayerRank = 0;
        Glory_localPlayerRank = 0;
    }

    #region 模式切換

    /// <summary>
    /// Enters the home city: loading screen, city, music, main screen.
    /// </summary>
    public void MainMode()
    {
        Main.MainCoroutine(MainModeCoroutine());
    }

    private IEnumerator MainModeCoroutine()
    {
        // The loading UI is shown first, and the yield lets it render before the city is built.
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_LOADING, true, false);
        yield return 0;

        Main.TroopManager.CheckTrainingAndUpgrade();

        Main.GameStatus = EGameStatus.Main;
        _FrameCount = 0;
        FakeFood = Main.SaveData.Food;
        FakeStone = Main.SaveData.Stone;

        Main.SoundManager.PlayMainBGM();
        Main.SceneManager.LoadMainCity();
        UpdateCollectTalk();

        // A battle's info and its combo and talk close as the city opens (the mission field closes the info too), and the chat that a
        // menu list of no style closed (a replay's) comes back with that list and the home bar, before the main screen.
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_INFO);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_COMBO);
        // A lost battle's hint, closed, goes too: while it is kept, the mission field (MissionManage) turns back to the city.
        // Its 升級部隊 choice, which the troop screen read from it, is kept as the troop screen's one-time upgrade page.
        if (Main.UIManager.UIBattleFinishHint != null && Main.UIManager.UIBattleFinishHint.CurCloseMode == UI_BattleFinishHint.CloseMode.UpgradeTroop)
            UI_Troop.openToUpgrade = true;
        Main.UIManager.ReleaseUI<UI_BattleFinishHint>((int)UI_NUM.UI_BATTLE_FINISH_HINT, ref Main.UIManager.UIBattleFinishHint);
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_CHAT, true, false);
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true, false);
        // The city's menu list opens on its main list (a list with no style closes itself).
        UI_MenuList.SetUIStyle((int)UI_MenuList.StyleSet.Default);
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true, false);
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAILSHOP, true, false);
        GlobalFunction.ReFreshMainUI(false);

        if (SkillLaunchData == null)
            MakeSkillLaunchData();

        // Entering the main scene is where the tutorial takes its next step.
        Main.BeginerManager.MainSceneCheck();
    }

    /// <summary>
    /// Leaves main mode: the selection and the drag lock go. The city and the status are left to
    /// the mode that comes next.
    /// </summary>
    public void ClearMainMode()
    {
        if (SelectBuilding != null)
        {
            SelectBuilding.isHightLight = false;
            SelectBuilding = null;
        }
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_HINT);
        LockDrag = false;
        _SendLvUpSerial.Clear();
    }

    /// <summary>
    /// The answer to the "train more troops" message: the troop screen.
    /// </summary>
    public void ShowTroop()
    {
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_TROOP, true, false);
    }

    #endregion 模式切換

    #region 更新

    /// <summary>
    /// One tick of the home city: finished upgrades are reported, once a second the timers and
    /// collect bubbles are refreshed, and a waiting achievement message is shown.
    /// </summary>
    public void Update()
    {
        _FrameCount++;

        CheckLvUpFinish();

        if (SkillLaunchData == null)
            MakeSkillLaunchData();

        // 30 frames are one second of game time.
        if (_FrameCount % 30 == 0)
        {
            for (int i = 0; i < Main.SaveData.Build_LvUpS.Length; i++)
            {
                if (Main.SaveData.Build_LvUpS[i].Serial != 0)
                    updateWaitLvUpUIPublic(Main.SaveData.Build_LvUpS[i]);
            }
            UpdateCollectTalk();
        }

        if (_NewAchieveOpen && onShow && Main.GameStatus == EGameStatus.Main)
        {
            _NewAchieveOpen = false;
            // One reached achievement not yet shown at a time; the next is looked for once it closes.
            foreach (KeyValuePair<int, AchieveData> item in Main.TableManager.GetNewAchieveData())
            {
                _NewAchieveOpen = true;
                onShow = false;
                AddShowedData(item.Key, item.Value);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_ACHIEVEMENT_MESSAGE, true, false);
                Main.UIManager.UIAchievementMessage.LoadAchieveMessageData(item.Value);
                break;
            }
        }
    }

    /// <summary>
    /// One tick of a visited city: only its frames are counted.
    /// </summary>
    public void Visit_Update()
    {
        _FrameCount++;
    }

    /// <summary>
    /// Brings the buildings' sub-objects and collect bubbles up to date, as after the game comes
    /// back to the front.
    /// </summary>
    public void UpdateFrame_SubObject()
    {
        if (Main.GameStatus != EGameStatus.Main && Main.GameStatus != EGameStatus.VisitCity)
            return;

        foreach (KeyValuePair<int, BattleUnit> item in Main.SceneManager.DefancerList)
        {
            BuildEditUnit bu = item.Value as BuildEditUnit;
            // Showing a visible building again refreshes its sub-objects.
            if (bu != null && bu.Viewable)
                bu.Viewable = true;
        }
        if (Main.GameStatus == EGameStatus.Main)
            UpdateCollectTalk();
    }

    /// <summary>
    /// Upgrades whose end time has passed are reported to the server once (5.2); its answer
    /// replaces Build_LvUpS and calls UpGradeBuildSuccess.
    /// </summary>
    private void CheckLvUpFinish()
    {
        RDBBuild_LvUpS LvUpS = Main.SaveData.Build_LvUpS;

        // A serial already reported is forgotten once it has left the upgrade list.
        _SendLvUpSerial.RemoveAll(serial =>
        {
            for (int i = 0; i < LvUpS.Length; i++)
            {
                if (LvUpS[i].Serial == serial)
                    return false;
            }
            return true;
        });

        if (Main.NetManage.IsBusy)
            return;

        List<RNet_BuildLvUp_Comp> Finish = new List<RNet_BuildLvUp_Comp>();
        for (int i = 0; i < LvUpS.Length; i++)
        {
            if (LvUpS[i].Serial == 0)
                continue;
            if (_SendLvUpSerial.Contains(LvUpS[i].Serial))
                continue;
            if (DateTime.Compare(LvUpS[i].EndTime, GlobalFunction.ServerDateTime) > 0)
                continue;

            RNet_BuildLvUp_Comp Comp = new RNet_BuildLvUp_Comp();
            Comp.Index = LvUpS[i].Index;
            Comp.Serial = LvUpS[i].Serial;
            Finish.Add(Comp);
            _SendLvUpSerial.Add(LvUpS[i].Serial);
        }

        if (Finish.Count > 0)
            Main.NetManage.SendMsg_005_002(Finish.ToArray());
    }

    /// <summary>
    /// Shows how far the building's upgrade has come on its time bar.
    /// </summary>
    public void updateWaitLvUpUIPublic(RDBBuild_LvUp LvUp)
    {
        if (LvUp.Serial == 0)
            return;
        BuildEditUnit bu = Main.SceneManager.GetBuildUnitBySerial(LvUp.Serial);
        if (bu == null || bu.TalkObject == null)
            return;

        int TotalSecond = GlobalFunction.GetLvUpMinute(bu.Data.ID, bu.Data.Lv) * 60;
        int NeedSecond = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, LvUp.EndTime);
        if (NeedSecond < 0)
            NeedSecond = 0;

        bu.TalkObject.TimeActive = true;
        bu.TalkObject.UITimeSlider.sliderValue = (TotalSecond > 0) ? 1f - Mathf.Min((float)NeedSecond / TotalSecond, 1f) : 1f;
    }

    /// <summary>
    /// The building at Index has been upgraded (the save map already holds its new level): the
    /// scene's building takes the level, loses its wait light and time bar and, when asked, plays
    /// the upgrade light.
    /// </summary>
    public void UpGradeBuildSuccess(int Serial, ushort Index, bool ShowEffect)
    {
        Main.SceneManager.RemoveWaitLight(Serial);
        _SendLvUpSerial.Remove(Serial);

        if (Index >= Main.SaveData.Map.BuildS.Length)
            return;
        RDBBuild Build = Main.SaveData.Map.BuildS[Index];

        BuildEditUnit bu = Main.SceneManager.GetBuildUnitBySerial(Serial);
        if (bu == null)
            return;

        bu.LV = Build.LV;
        bu.TalkObject.TimeActive = false;

        if (ShowEffect)
        {
            Vector3 Distance = bu.Position + GlobalFunction.MainCamera.transform.forward * -100;
            Main.RenderManager.ShowLightObject(GlobalFunction.GetUpgradeAndHPPlusLightID_BySize(bu.TableData.BuildSize), 1, Distance, Distance, 0);
        }

        if (bu.TableData.ArmyType == 33)
        {
            NPCUnit_Dragon Dragon = Main.SceneManager.GetDragonUnit(true);
            if (Dragon != null)
                Dragon.DragonBuildLvUp();
        }

        Main.SceneManager.UpdatableBuildCheck();
    }

    #endregion 更新

    #region 資源

    /// <summary>
    /// Takes what every farm and mine has made since its last collect (5.6). The city shows the
    /// new totals at once; the server's answer sets the saved ones.
    /// </summary>
    public void SendCollectMsg(int CollectType)
    {
        RDBMap Map = Main.SaveData.Map;
        List<RNet_BuildGetRes> List = new List<RNet_BuildGetRes>();
        int AddFood = 0;
        int AddStone = 0;

        for (int i = 0; i < Map.BuildS.Length; i++)
        {
            int Food, Stone;
            if (!GetStoreResource(Map.BuildS[i], out Food, out Stone))
                continue;

            RNet_BuildGetRes Res = new RNet_BuildGetRes();
            Res.Index = (ushort)i;
            Res.Serial = Map.BuildS[i].Serial;
            Res.addfood = Food;
            Res.addstone = Stone;
            List.Add(Res);
            AddFood += Food;
            AddStone += Stone;
        }

        if (List.Count == 0)
            return;

        Main.NetManage.SendMsg_005_006((byte)CollectType, List.ToArray());

        FakeFood = Mathf.Min(Main.SaveData.Food + AddFood, Main.SaveData.MaxFood);
        FakeStone = Mathf.Min(Main.SaveData.Stone + AddStone, Main.SaveData.MaxStone);

        foreach (KeyValuePair<int, BattleUnit> item in Main.SceneManager.DefancerList)
        {
            BuildEditUnit bu = item.Value as BuildEditUnit;
            if (bu != null && (bu.TableData.ArmyType == 14 || bu.TableData.ArmyType == 15))
                bu.TalkObject.TalkActive = false;
        }
    }

    /// <summary>
    /// What a farm (army type 15) or mine (14) holds: whole hours since its last collect times its
    /// level's hourly output, up to its store. False for other buildings or an empty store.
    /// </summary>
    private bool GetStoreResource(RDBBuild Build, out int Food, out int Stone)
    {
        Food = 0;
        Stone = 0;
        if (Build.ID == 0 || Build._GetResTime == 0)
            return false;

        DataInfo Data = Main.TableManager.GetDataInfo(Build.ID);
        if (Data.ArmyType != 14 && Data.ArmyType != 15)
            return false;

        LevelData Level = Main.TableManager.GetLevelData(Build.LV);
        if (Level.Lv == 0)
            return false;

        double Hours = GlobalFunction.DateTimeToTimeGapSecond(Build.GetResTime, GlobalFunction.ServerDateTime) / 3600.0;
        if (Data.ArmyType == 15)
            Food = Mathf.Min((int)Math.Floor(Hours * Level.foutput), Level.foodcap);
        else
            Stone = Mathf.Min((int)Math.Floor(Hours * Level.soutput), Level.stonecap);

        return Food > 0 || Stone > 0;
    }

    /// <summary>
    /// A farm or mine with something to collect shows its collect bubble.
    /// </summary>
    private void UpdateCollectTalk()
    {
        RDBMap Map = Main.SaveData.Map;
        for (int i = 0; i < Map.BuildS.Length; i++)
        {
            if (Map.BuildS[i].ID == 0)
                continue;
            DataInfo Data = Main.TableManager.GetDataInfo(Map.BuildS[i].ID);
            if (Data.ArmyType != 14 && Data.ArmyType != 15)
                continue;

            BuildEditUnit bu = Main.SceneManager.GetBuildUnitBySerial(Map.BuildS[i].Serial);
            if (bu == null || bu.TalkObject == null || bu.TalkObject.TimeActive)
                continue;

            int Food, Stone;
            bu.TalkObject.TalkActive = GetStoreResource(Map.BuildS[i], out Food, out Stone);
        }
    }

    #endregion 資源

    #region 點擊

    /// <summary>
    /// Touches on the home city: a drag moves the camera unless LockDrag is on; a tap on a farm
    /// or mine with a bubble collects, a tap on a building selects it and opens its hint, a tap
    /// elsewhere drops the selection.
    /// </summary>
    public bool TouchEvent(GameObject go, string funcName, object obj)
    {
        switch (funcName)
        {
            case "OnDrag":
                if (LockDrag)
                    return true;
                if (go.name.Equals("Ground"))
                    Main.PD_Mgr.MainCameraMove();
                break;
            case "OnClick":
                if (!go.name.Equals("Ground"))
                    return true;
                RBlockPos Pos = GlobalFunction.GetDataBlockPosition(UICamera.lastHit.point);
                BuildEditUnit bu = Main.SceneManager.GetBuildingObject(Pos) as BuildEditUnit;
                if (bu == null)
                {
                    UnSelectBuilding();
                    return true;
                }
                if ((bu.TableData.ArmyType == 14 || bu.TableData.ArmyType == 15) && bu.TalkObject.TalkActive)
                {
                    SendCollectMsg((int)E_COLLECT_TYPE.NORMAL);
                    return true;
                }
                SelectBuild(bu);
                break;
        }
        return true;
    }

    /// <summary>
    /// Touches on a visited city: it can only be looked around.
    /// </summary>
    public void VisitCityTouchEvent(GameObject go, string funcName, object obj)
    {
        switch (funcName)
        {
            case "OnDrag":
                if (go.name.Equals("Ground"))
                    Main.PD_Mgr.MainCameraMove();
                break;
        }
    }

    /// <summary>
    /// The main screen's hint points at a kind of building: the player's first one is selected.
    /// </summary>
    public void HintBuildingManual(int NpcID)
    {
        BuildEditUnit bu = Main.SceneManager.GetBuildEditUnitByNpcID(NpcID, true);
        if (bu == null)
            return;
        SelectBuild(bu);
    }

    private void SelectBuild(BuildEditUnit bu)
    {
        if (SelectBuilding != null && SelectBuilding != bu)
            SelectBuilding.isHightLight = false;

        SelectBuilding = bu;
        bu.isHightLight = true;
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_HINT, true, false);
        Main.UIManager.UIHint.HintBuilding(bu.UnitID);
    }

    private void UnSelectBuilding()
    {
        if (SelectBuilding == null)
            return;
        SelectBuilding.isHightLight = false;
        SelectBuilding = null;
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_HINT);
    }

    #endregion 點擊

    #region 成就與公告

    public void AddShowedData(int Index, AchieveData Data)
    {
        ShowedDataDict[Index] = Data;
    }

    public bool IsShowedData(int Index)
    {
        return ShowedDataDict.ContainsKey(Index);
    }

    /// <summary>
    /// An announcement box was closed: the next announcement shows.
    /// </summary>
    public void ShowAnnoundementMsg()
    {
        Main.Announcement_Info.ShowMeeseage();
    }

    #endregion 成就與公告

    #region 技能發射器

    /// <summary>
    /// Lists the skills the player can launch in battle (dragon skill, the guild's active skills,
    /// the hero coins owned) and puts each in the launcher slot the settings keep for it.
    /// </summary>
    private void MakeSkillLaunchData()
    {
        if (Main.SaveData == null || !Main.SaveData.GameStart)
            return;

        List<SkillLaunch> List = new List<SkillLaunch>();

        int DragonSkillID = GlobalFunction.GetDragonSkillID();
        if (DragonSkillID != 0)
        {
            SkillLaunch Dragon = new SkillLaunch();
            Dragon.Kind = 1;
            Dragon.ID = (ushort)DragonSkillID;
            Dragon.LV = Main.SaveData.DSkillLv;
            Dragon.PicName = "ICON_079";
            List.Add(Dragon);
        }

        if (Main.SaveData.GuildID > 0)
        {
            // A guild member's list waits for the guild info (the 017_012 reply asked at login).
            if (Main.SaveData.GuildInfo.Base == null)
                return;
            for (int i = 0; i < 15; i++)
            {
                byte Lv = Main.SaveData.GuildInfo.Base.ActiveSkill[i].Lv;
                if (Lv == 0)
                    continue;
                GuildSkillData GSD = Main.TableManager.GetGuildSkillData((ushort)(i + 1));
                if (GSD.GLv <= 0)
                    continue;
                SkillLaunch Guild = new SkillLaunch();
                Guild.Kind = 2;
                Guild.ID = (ushort)i;
                Guild.LV = Lv;
                Guild.PicName = GSD.PicName;
                List.Add(Guild);
            }
        }

        for (int i = 1; i <= 10; i++)
        {
            RDBHeroCoin Coin = Main.SaveData.CoinBag.CoinS[i];
            if (Coin.Lv == 0)
                continue;
            SkillLaunch Hero = new SkillLaunch();
            Hero.Kind = 3;
            Hero.ID = (ushort)i;
            Hero.LV = Coin.Lv;
            Hero.PicName = Main.TableManager.GetHeroData((byte)i).PicName;
            List.Add(Hero);
        }

        for (int i = 0; i < List.Count; i++)
        {
            List[i].Index = GetSlotIndex(List[i]);
        }

        TmpSkillLaunchData = List.ToArray();
        SkillLaunchData = CloneSkillLaunch(TmpSkillLaunchData);
        if (OldSkillLaunchData == null || OldSkillLaunchData.Length != TmpSkillLaunchData.Length)
            OldSkillLaunchData = CloneSkillLaunch(TmpSkillLaunchData);
    }

    private static byte GetSlotIndex(SkillLaunch Skill)
    {
        SystemFile File = Main.SystemFile;
        if (File.Slot1_SkillKind == Skill.Kind && File.Slot1_SkillID == Skill.ID)
            return 1;
        if (File.Slot2_SkillKind == Skill.Kind && File.Slot2_SkillID == Skill.ID)
            return 2;
        if (File.Slot3_SkillKind == Skill.Kind && File.Slot3_SkillID == Skill.ID)
            return 3;
        return 0;
    }

    private static SkillLaunch[] CloneSkillLaunch(SkillLaunch[] Data)
    {
        SkillLaunch[] Copy = new SkillLaunch[Data.Length];
        for (int i = 0; i < Data.Length; i++)
        {
            Copy[i] = Data[i].Clone();
        }
        return Copy;
    }

    #endregion 技能發射器

    #region 排行與拜訪

    /// <summary>
    /// A rank list from the server (10.1 global; 10.2 and 10.5 friends, with their ids). MyRank is
    /// the player's place in it.
    /// </summary>
    public void CatchRankDataFromServer(byte RankLv, RNet_Rank[] Rank, int Count, int MyRank, long[] FriendUserIDList = null)
    {
        VisitCityPlayerDataBase[] Data = new VisitCityPlayerDataBase[Mathf.Min(Count, Rank.Length)];
        for (int i = 0; i < Data.Length; i++)
        {
            Data[i] = ToPlayerData(Rank[i]);
            if (FriendUserIDList != null && i < FriendUserIDList.Length)
                Data[i].fb_id = FriendUserIDList[i];
        }

        if (FriendUserIDList == null)
        {
            VisitCityPlayerData = Data;
            Global_localPlayerRank = MyRank;
            localPlayerRank = MyRank;
            if (Main.UIManager.UIRank != null && Main.UIManager.UIRank.Opened && UI_Rank.CurrentUnitList <= UI_Rank.UnitTypes.Global)
                Main.UIManager.UIRank.TabUnitTable(UI_Rank.UnitTypes.Global);
        }
        else
        {
            VisitCityPlayerFacebookData = Data;
            localFBPlayerRank = MyRank;
            RankUseFunction.Inst.SortRankData(ref VisitCityPlayerFacebookData, Main.SaveData.Points, ref localFBPlayerRank);
        }
    }

    /// <summary>
    /// The server has no list: the global list holds only the player, unranked; the friends list
    /// only the player, first. An open rank screen shows it as the lists' replies do (the global
    /// one redraws its table: RefreshTab would ask for the global list again while the friends list
    /// is missing).
    /// </summary>
    public void CatchRankDataFromServerNodata(UI_Rank.UnitTypes Type = UI_Rank.UnitTypes.Global)
    {
        VisitCityPlayerDataBase Self = SelfPlayerData(Main.SaveData.Points);
        if (Type == UI_Rank.UnitTypes.Facebook)
        {
            Self.rankNumber = 1;
            VisitCityPlayerFacebookData = new VisitCityPlayerDataBase[] { Self };
            localFBPlayerRank = 1;
        }
        else
        {
            Self.rankNumber = 0;
            VisitCityPlayerData = new VisitCityPlayerDataBase[] { Self };
            Global_localPlayerRank = 0;
            localPlayerRank = 0;
        }

        if (Main.UIManager.UIRank != null && Main.UIManager.UIRank.Opened)
        {
            if (Type == UI_Rank.UnitTypes.Facebook)
                Main.UIManager.UIRank.RefreshTab();
            else if (UI_Rank.CurrentUnitList <= UI_Rank.UnitTypes.Global)
                Main.UIManager.UIRank.TabUnitTable(UI_Rank.UnitTypes.Global);
        }
    }

    /// <summary>
    /// The glorious battle list (30.4). MyIndex is the player's place in it.
    /// </summary>
    public void CatchEventRankDataFromServer(byte Kind, RNet_Rank[] Rank, int Count, int MyIndex)
    {
        VisitCityPlayerDataBase[] Data = new VisitCityPlayerDataBase[Mathf.Min(Count, Rank.Length)];
        for (int i = 0; i < Data.Length; i++)
        {
            Data[i] = ToPlayerData(Rank[i]);
        }
        VisitCityPlayerGloriousBattleData = Data;
        Glory_localPlayerRank = MyIndex;
        localPlayerRank = MyIndex;

        if (Main.UIManager.UIEventRank != null && Main.UIManager.UIEventRank.Opened)
            Main.UIManager.UIEventRank.TabUnitTable(UI_EventRank.EventUnitTypes.GloriousBattle);
    }

    public void CatchEventRankDataFromServerNodata()
    {
        VisitCityPlayerGloriousBattleData = new VisitCityPlayerDataBase[0];
        Glory_localPlayerRank = 0;
        localPlayerRank = 0;

        if (Main.UIManager.UIEventRank != null && Main.UIManager.UIEventRank.Opened)
            Main.UIManager.UIEventRank.Invaild_function();
    }

    /// <summary>
    /// The city of the player to visit has come (11.1, 11.2): the home city is left, the visited
    /// city drawn, and the visit screen shows who lives there.
    /// </summary>
    public void CatchVisitDataFromServer_And_Go_to_VisitCity(RNet_Friend Friend)
    {
        ClearMainMode();
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_MAIN);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_RANK);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_KAKAO);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_EventRank);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_EVENT_MENU);

        Main.GameStatus = EGameStatus.VisitCity;
        _FrameCount = 0;
        Main.SceneManager.ShowVisitCity(Friend.Map);

        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BACKHOME, true, false);
        VisitCityPlayerDataBase Data = FindVisitPlayer(Friend.UserID);
        if (Data != null)
            Main.UIManager.UIBackHome.SetvisitCityData(Data);
    }

    /// <summary>
    /// The visited player as the asking screen knows them.
    /// </summary>
    private VisitCityPlayerDataBase FindVisitPlayer(int UserID)
    {
        VisitCityPlayerDataBase[] Data;
        switch (visitByUI)
        {
            case EnumVisitByUI.ChatRoom:
                {
                    VisitCityPlayerDataBase Chat = new VisitCityPlayerDataBase();
                    Chat.ID = UserID;
                    Chat.name = Main.UIManager.UIChat.VisitCityMapData.Name;
                    Chat.LV = Main.UIManager.UIChat.VisitCityMapData.LV;
                    Chat.DragonLv = Main.UIManager.UIChat.VisitCityMapData.DLV;
                    Chat.score = Main.UIManager.UIChat.VisitCityMapData.Points;
                    return Chat;
                }
            case EnumVisitByUI.Kakao:
                Data = VisitCityPlayerFacebookData;
                break;
            case EnumVisitByUI.Glory:
                Data = VisitCityPlayerGloriousBattleData;
                break;
            default:
                Data = (UI_Rank.CurrentUnitList == UI_Rank.UnitTypes.Facebook) ? VisitCityPlayerFacebookData : VisitCityPlayerData;
                break;
        }
        if (Data == null)
            return null;
        return Array.Find(Data, x => x.ID == UserID);
    }

    private static VisitCityPlayerDataBase ToPlayerData(RNet_Rank Rank)
    {
        VisitCityPlayerDataBase Data = new VisitCityPlayerDataBase();
        Data.ID = Rank.UserID;
        Data.name = Rank.GameName;
        Data.LV = Rank.Lv;
        Data.DragonLv = Rank.DragonLv;
        Data.NPC_ID = Rank.NPC_ID;
        Data.score = Rank.PointS;
        Data.rankNumber = Rank.Rank;
        return Data;
    }

    private static VisitCityPlayerDataBase SelfPlayerData(int Score)
    {
        VisitCityPlayerDataBase Data = new VisitCityPlayerDataBase();
        Data.ID = Main.SaveData.PlayerID;
        Data.name = Main.SaveData.PlayerName;
        Data.LV = Main.SaveData.Lv;
        Data.DragonLv = Main.SaveData.DrogenLv;
        Data.NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
        Data.score = Score;
        return Data;
    }

    #endregion 排行與拜訪
}
