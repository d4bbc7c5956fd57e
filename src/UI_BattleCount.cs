using System;
using UnityEngine;

/// <summary>
/// The battle result screen (UI_NUM.UI_BATTLE_COUNT), the live-battle twin of UI_ReplayCount.
/// FightDataManage and NetManage fill the static data (SetCountData, SetGuildCountData,
/// SetGuildReplayCountData) before showing it. A mission or PVP result lights the stars one by one
/// and counts the gains up; a tap during playback jumps to the end, a tap after it goes on to what
/// follows the count: the troop recovery (when troops were lost), the hints after a defeat, and
/// then the end of the battle. Those screens go on through PeformFinishCountDelegate when they
/// close. A guild story replay ends through UI_PlayAgain (EndGuildReplay, PlayGuildReplayAgain).
/// </summary>
public class UI_BattleCount : UIBase
{
    private enum CountKind : byte
    {
        Battle,
        Guild,
        GuildReplay,
        Trojan,
    }

    private enum UIStatus : byte
    {
        Start = 0,
        Star_1,
        Star_2,
        Star_3,
        CountResource,
        Finish,
        /// <summary>Playback over; the next tap leaves the screen.</summary>
        None,
    }

    public UISlicedSprite SSprite_BG = null;
    public UIButtonDelegate SSprite_BG_Delegate = null;
    public UISprite Sprite_Win = null;
    public UILabel Lbl_Result = null;
    public UISprite Sprite_star_1 = null;
    public UISprite Sprite_star_2 = null;
    public UISprite Sprite_star_3 = null;
    public UILabel Lbl_Food = null;
    public UILabel Lbl_Stone = null;
    public UILabel Lbl_Point = null;
    public UILabel Lbl_TroopAttack = null;
    public UILabel Lbl_Info = null;

    private UISprite[] StarS;

    private void StartComponentLinks()
    {
        // Links fields by child GameObject name, inactive children included.
        MonoBehaviour[] Find = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < Find.Length; i++)
        {
            switch (Find[i].gameObject.name)
            {
                // Two components share this GameObject name, so each is matched by its type.
                case "SSprite_BG":
                    if (Find[i] is UISlicedSprite)
                        SSprite_BG = Find[i] as UISlicedSprite;
                    else if (Find[i] is UIButtonDelegate)
                        SSprite_BG_Delegate = Find[i] as UIButtonDelegate;
                    break;
                case "Sprite_Win": Sprite_Win = Find[i] as UISprite; break;
                case "Lbl_Result": Lbl_Result = Find[i] as UILabel; break;
                case "Sprite_star_1": Sprite_star_1 = Find[i] as UISprite; break;
                case "Sprite_star_2": Sprite_star_2 = Find[i] as UISprite; break;
                case "Sprite_star_3": Sprite_star_3 = Find[i] as UISprite; break;
                case "Lbl_Food": Lbl_Food = Find[i] as UILabel; break;
                case "Lbl_Stone": Lbl_Stone = Find[i] as UILabel; break;
                case "Lbl_Point": Lbl_Point = Find[i] as UILabel; break;
                case "Lbl_TroopAttack": Lbl_TroopAttack = Find[i] as UILabel; break;
                case "Lbl_Info": Lbl_Info = Find[i] as UILabel; break;
            }
        }
    }

    public void Awake()
    {
        StartComponentLinks();
        StarS = new UISprite[] { Sprite_star_1, Sprite_star_2, Sprite_star_3 };
        SSprite_BG_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(ClickOK);
    }

    #region set Data

    /// <summary>The result of the battle just fought; UI_RecoverTroop and NetManage read it.</summary>
    public static RNet_FightResult FightResult;

    /// <summary>Whether the player won the last Trojan war fight (FightDataManage sets it).</summary>
    public static bool Trojan_Result_IsWin;

    /// <summary>
    /// The next step after the count. The screens that the count opens (troop recovery, the
    /// defeat hints) call it when they close; each step sets the one after it.
    /// </summary>
    public static Action PeformFinishCountDelegate = EndCount;

    private static CountKind _Kind;
    private static RClinet_Reward _Reward;
    private static int _MaxTroopAttack;
    private static RNet_FightGuildStory_CountPointS_Data _GuildCountData;
    private static RNet_GuildStoryReplaySerial _GuildReplayData;
    private static int _TrojanFightCnt;
    private static int _TrojanAttacker;
    private static int _TrojanDefender;

    private UIStatus _Status = UIStatus.None;
    private float _UpdateTime;
    private int _ShowingFood;
    private int _ShowingStone;
    private int _ShowingPoint;

    /// <summary>
    /// A mission or PVP result, with the player's own attack capacity.
    /// </summary>
    public static void SetCountData(RNet_FightResult Result, RClinet_Reward Reward)
    {
        SetCountData(Result, Reward, Main.SaveData.TroopS.Max_TroopAttack);
    }

    /// <summary>
    /// A result with the attack capacity given: a replay shows the recorded one, not the viewer's.
    /// </summary>
    public static void SetCountData(RNet_FightResult Result, RClinet_Reward Reward, int MaxTroopAttack)
    {
        _Kind = CountKind.Battle;
        FightResult = Result;
        _Reward = Reward;
        _MaxTroopAttack = MaxTroopAttack;
    }

    /// <summary>
    /// A Trojan war fight: the fights left, and the points of attacker and defender.
    /// </summary>
    public static void SetCountData(int NextBattleFightCnt, int attacker, int defender)
    {
        _Kind = CountKind.Trojan;
        _TrojanFightCnt = NextBattleFightCnt;
        _TrojanAttacker = attacker;
        _TrojanDefender = defender;
    }

    public static void SetGuildCountData(RNet_FightResult Result, RClinet_Reward Reward, RNet_FightGuildStory_CountPointS_Data CountData)
    {
        _Kind = CountKind.Guild;
        FightResult = Result;
        _Reward = Reward;
        _GuildCountData = CountData;
    }

    public static void SetGuildReplayCountData(RNet_GuildStoryReplaySerial CountData)
    {
        _Kind = CountKind.GuildReplay;
        _GuildReplayData = CountData;
    }

    /// <summary>
    /// Shows won or lost on the open screen.
    /// </summary>
    public static void SetCountResultUI(bool Win)
    {
        UI_BattleCount ui = Main.UIManager.UIBattleCount;
        if (ui == null)
            return;
        ui.ShowResult(Win);
    }

    #endregion

    public override void Open()
    {
        base.Open();
        StartCount();
    }

    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        StartCount();
    }

    private void StartCount()
    {
        PeformFinishCountDelegate = EndCount;
        _ShowingFood = 0;
        _ShowingStone = 0;
        _ShowingPoint = 0;
        SetStars(0);
        Lbl_Food.text = string.Empty;
        Lbl_Stone.text = string.Empty;
        Lbl_Point.text = string.Empty;
        Lbl_TroopAttack.text = string.Empty;
        Lbl_Info.text = string.Empty;

        switch (_Kind)
        {
            case CountKind.Battle:
                ShowResult(FightResult.Win);
                Lbl_TroopAttack.text = string.Format("{0}", _MaxTroopAttack);
                // Playback starts on the next Update.
                _UpdateTime = 0;
                _Status = UIStatus.Start;
                break;

            case CountKind.Guild:
                ShowResult(FightResult.Win);
                Lbl_Info.text = string.Format("總傷害 {0}\n擊殺部隊 {1}\n擊毀建築 {2}\n建築存活 {3}%\n積分 {4}",
                    _GuildCountData.TotalDamage, _GuildCountData.DieArmyNums, _GuildCountData.DieBuildingNums,
                    _GuildCountData.BuildingSurvivePercent, _GuildCountData.DefPoint);
                _Status = UIStatus.None;
                break;

            case CountKind.GuildReplay:
                Lbl_Result.text = _GuildReplayData.GameName;
                Lbl_Info.text = string.Format("總傷害 {0}\n擊殺部隊 {1}\n擊毀建築 {2}\n積分 {3}",
                    _GuildReplayData.TotalDamage, _GuildReplayData.KillTroop, _GuildReplayData.KillBuilding,
                    _GuildReplayData.aAddStoryPoint);
                _Status = UIStatus.None;
                // The replay is left through the play-again buttons.
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_PLAY_AGAIN, true, false);
                Main.UIManager.UIPlayAgain.SetPlayAgainStyle();
                break;

            case CountKind.Trojan:
                ShowResult(Trojan_Result_IsWin);
                Lbl_Info.text = string.Format("{0} : {1}\n剩餘次數 {2}", _TrojanAttacker, _TrojanDefender, _TrojanFightCnt);
                _Status = UIStatus.None;
                break;
        }
    }

    private void ShowResult(bool Win)
    {
        GlobalFunction.SetSprite(Sprite_Win, Win ? "Win" : "Lose", string.Empty);
        Lbl_Result.text = Win ? CONSTSTRING.UI_MAILBOX_WIN : CONSTSTRING.UI_MAILBOX_LOSE;
    }

    public void Update()
    {
        // Each step schedules the next through _UpdateTime.
        if (_UpdateTime > Time.time)
            return;

        switch (_Status)
        {
            case UIStatus.Start:
                NextStatus(0.3f);
                break;

            // Star is 0 to 3 and lights that many stars.
            case UIStatus.Star_1:
            case UIStatus.Star_2:
            case UIStatus.Star_3:
                {
                    int count = (byte)_Status - (byte)UIStatus.Star_1 + 1;
                    if (FightResult.Star >= count)
                    {
                        SetStars(count);
                        NextStatus(0.5f);
                    }
                    else
                        NextStatus(0.0f);
                }
                break;

            case UIStatus.CountResource:
                CountResource();
                break;

            case UIStatus.Finish:
                SetFinishData();
                NextStatus(0.0f);
                break;
        }
    }

    private void NextStatus(float StatusTime)
    {
        _UpdateTime = Time.time + StatusTime;
        _Status = (UIStatus)((byte)_Status + 1);
    }

    private void SetStars(int count)
    {
        for (int i = 0; i < StarS.Length; i++)
        {
            string name = i < count ? "star00" : "star00_u";
            StarS[i].atlas = Main.TextureManager.GetAtlasFromTexture(name);
            StarS[i].spriteName = name;
        }
    }

    /// <summary>
    /// Counts food, stone and points up, about one second for the whole amount (at least one a
    /// frame), then moves on.
    /// </summary>
    private void CountResource()
    {
        _ShowingFood = Math.Min(_Reward.Food, _ShowingFood + Mathf.CeilToInt(_Reward.Food * Time.deltaTime) + 1);
        _ShowingStone = Math.Min(_Reward.Stone, _ShowingStone + Mathf.CeilToInt(_Reward.Stone * Time.deltaTime) + 1);
        _ShowingPoint = Math.Min(_Reward.AddPoint, _ShowingPoint + Mathf.CeilToInt(_Reward.AddPoint * Time.deltaTime) + 1);

        Lbl_Food.text = string.Format("{0}", _ShowingFood);
        Lbl_Stone.text = string.Format("{0}", _ShowingStone);
        Lbl_Point.text = string.Format("{0}", _ShowingPoint);

        if (_ShowingFood >= _Reward.Food && _ShowingStone >= _Reward.Stone && _ShowingPoint >= _Reward.AddPoint)
            NextStatus(0.5f);
    }

    private void SetFinishData()
    {
        SetStars(FightResult.Star);
        Lbl_Food.text = string.Format("{0}", _Reward.Food);
        Lbl_Stone.text = string.Format("{0}", _Reward.Stone);
        Lbl_Point.text = string.Format("{0}", _Reward.AddPoint);
    }

    public void ClickOK(object Sender, object e)
    {
        if (Sender == null)
            return;

        UIButtonDelegate Target = Sender as UIButtonDelegate;
        if (Target == null)
            return;

        // A tap during playback shows the final figures; the next tap leaves.
        if (_Status != UIStatus.None)
        {
            _UpdateTime = 0;
            _Status = UIStatus.Finish;
            return;
        }

        switch (_Kind)
        {
            case CountKind.Battle:
                // Lost troops can be bought back first.
                if (FightResult.TotalDecTroopS != null && FightResult.TotalDecTroopS.Length > 0)
                {
                    PeformFinishCountDelegate = AfterRecoverTroop;
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_RECOVERTROOP, true, false);
                }
                else
                {
                    AfterRecoverTroop();
                }
                break;

            case CountKind.GuildReplay:
                break;

            default:
                EndCount();
                break;
        }
    }

    /// <summary>
    /// After a defeat the hints on growing stronger come before the end of the battle.
    /// </summary>
    private static void AfterRecoverTroop()
    {
        if (!FightResult.Win)
        {
            PeformFinishCountDelegate = EndCount;
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_FINISH_HINT, true, false);
        }
        else
        {
            EndCount();
        }
    }

    private static void EndCount()
    {
        Main.FightDataManager.EndBattle();
    }

    /// <summary>
    /// UI_PlayAgain's OK on a guild story replay.
    /// </summary>
    public void EndGuildReplay()
    {
        EndCount();
    }

    /// <summary>
    /// UI_PlayAgain's replay on a guild story replay: closes the count and asks for the same replay
    /// again, as the guild story screen closes itself and asks.
    /// </summary>
    public void PlayGuildReplayAgain()
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BATTLE_COUNT);
        Main.NetManage.SendMsg_017_033(_GuildReplayData.ReplaySerial);
    }
}
