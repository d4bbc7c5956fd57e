using UnityEngine;
using System;
using System.Collections.Generic;
using LanmeLor.Memory;

/// <summary>
/// 系統通用工具函式: the members the rest of the game calls on GlobalFunction that the other parts
/// do not hold (conversions, time gaps and texts, prices, items, screen refreshes).
/// </summary>
public static partial class GlobalFunction
{
    /// <summary>
    /// Battle frames per second: the battle and view timers count 20 frames to a second.
    /// </summary>
    private const int BATTLE_FRAME_RATE = 20;

    #region 活動編號

    /// <summary>
    /// Main.Event_Info indexes of the events that callers name.
    /// </summary>
    public enum EventList : ushort
    {
        /// <summary>鑽石花費折扣 (the diamond price discount)</summary>
        CostDiscounts = 10,
    }

    #endregion

    #region 型別轉換

    /// <summary>
    /// Narrows to a byte, clamped to 0..255: 300 gives 255 and -5 gives 0.
    /// </summary>
    public static byte Int_To_Byte(this int Value)
    {
        if (Value < byte.MinValue)
            return byte.MinValue;
        if (Value > byte.MaxValue)
            return byte.MaxValue;
        return (byte)Value;
    }

    /// <summary>
    /// Narrows to a ushort, clamped to 0..65535.
    /// </summary>
    public static ushort Int_To_Ushort(this int Value)
    {
        if (Value < ushort.MinValue)
            return ushort.MinValue;
        if (Value > ushort.MaxValue)
            return ushort.MaxValue;
        return (ushort)Value;
    }

    /// <summary>
    /// A negative value gives 0.
    /// </summary>
    public static uint Int_To_Uint(this int Value)
    {
        if (Value < 0)
            return 0;
        return (uint)Value;
    }

    /// <summary>
    /// Narrows to a byte, clamped to 255.
    /// </summary>
    public static byte Ushort_To_Byte(this ushort Value)
    {
        if (Value > byte.MaxValue)
            return byte.MaxValue;
        return (byte)Value;
    }

    /// <summary>
    /// Clamped to int.MaxValue.
    /// </summary>
    public static int Uint_To_Int(uint Value)
    {
        if (Value > int.MaxValue)
            return int.MaxValue;
        return (int)Value;
    }

    /// <summary>
    /// Clamped to 0..255, the fraction dropped: 99.9 gives 99.
    /// </summary>
    public static byte Double_To_Byte(double Value)
    {
        if (Value < byte.MinValue)
            return byte.MinValue;
        if (Value > byte.MaxValue)
            return byte.MaxValue;
        return (byte)Value;
    }

    /// <summary>
    /// Clamped to 0..65535, the fraction dropped.
    /// </summary>
    public static ushort Float_To_Ushort(float Value)
    {
        if (Value < ushort.MinValue)
            return ushort.MinValue;
        if (Value > ushort.MaxValue)
            return ushort.MaxValue;
        return (ushort)Value;
    }

    /// <summary>
    /// Server time (Delphi TDateTime) to DateTime.
    /// </summary>
    public static DateTime Double_To_DateTime(double Value)
    {
        return EngineTools.DelphiToCSharpTime(Value);
    }

    /// <summary>
    /// DateTime to server time (Delphi TDateTime).
    /// </summary>
    public static double DateTime_To_Double(DateTime Value)
    {
        return EngineTools.CSharpToDelphiTime(Value);
    }

    /// <summary>
    /// "2.1.2" gives 212: the digits of the version without the dots.
    /// </summary>
    public static int StringVersion_To_IntVersion(string Version)
    {
        return Version.Replace(".", string.Empty).ToInt();
    }

    /// <summary>
    /// Value kept inside Min..Max.
    /// </summary>
    public static int EnsureRange(int Value, int Min, int Max)
    {
        if (Value < Min)
            return Min;
        if (Value > Max)
            return Max;
        return Value;
    }

    /// <summary>
    /// Copies the values of a table index, in its order, into a new array.
    /// </summary>
    public static void CopyValuesTo<TKey, TValue>(Dictionary<TKey, TValue> Source, out TValue[] Target)
    {
        Target = new TValue[Source.Count];
        Source.Values.CopyTo(Target, 0);
    }

    #endregion

    #region 時間差

    /// <summary>
    /// Whole seconds from Start to End; negative once End has passed.
    /// </summary>
    public static int DateTimeToTimeGapSecond(DateTime Start, DateTime End)
    {
        return (int)(End - Start).TotalSeconds;
    }

    /// <summary>
    /// Whole minutes from Start to End.
    /// </summary>
    public static int DateTimeToTimeGapMinute(DateTime Start, DateTime End)
    {
        return (int)(End - Start).TotalMinutes;
    }

    /// <summary>
    /// Calendar days from Start's date to End's date: 0 when End falls on the same day.
    /// </summary>
    public static int DateTimeToTimeGapDay(DateTime Start, DateTime End)
    {
        return (End.Date - Start.Date).Days;
    }

    /// <summary>
    /// Seconds from Start until the same time Day days later.
    /// </summary>
    public static int AfterAddDayToTimeGapSecond(DateTime Start, int Day)
    {
        return DateTimeToTimeGapSecond(Start, Start.AddDays(Day));
    }

    /// <summary>
    /// True while the server time is inside Start..End, both ends included.
    /// </summary>
    public static bool DuringTheTime(DateTime Start, DateTime End)
    {
        return ServerDateTime >= Start && ServerDateTime <= End;
    }

    /// <summary>
    /// A duration: "1天 2時 03分 04秒", "1時 02分 03秒", "3分 07秒" or "45秒", from the largest unit
    /// present; 0 or less gives "0秒".
    /// </summary>
    public static string SecondToTimeString(int Second)
    {
        if (Second <= 0)
            return CONSTSTRING.SYSTEM_NOTIMEGAP;
        TimeSpan gap = TimeSpan.FromSeconds(Second);
        if (gap.Days > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_DHMS, gap.Days, gap.Hours, gap.Minutes, gap.Seconds);
        if (gap.Hours > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_HMS, gap.Hours, gap.Minutes, gap.Seconds);
        if (gap.Minutes > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_MS, gap.Minutes, gap.Seconds);
        return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_S, gap.Seconds);
    }

    /// <summary>
    /// A running timer: "25時 02分 03秒" (hours not split into days) or "03分 07秒"; 0 or less
    /// gives "0秒".
    /// </summary>
    public static string SecondToTimeString2(int Second)
    {
        if (Second <= 0)
            return CONSTSTRING.SYSTEM_NOTIMEGAP;
        TimeSpan gap = TimeSpan.FromSeconds(Second);
        if (gap.TotalHours >= 1)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_HMS_WITHSPACE, (int)gap.TotalHours, gap.Minutes, gap.Seconds);
        return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_MS_WITHSPACE, gap.Minutes, gap.Seconds);
    }

    /// <summary>
    /// A battle time in frames as "m:ss s", the form of the battle timer.
    /// </summary>
    public static string FrameToTimeString(int Frame)
    {
        int second = Frame / BATTLE_FRAME_RATE;
        return string.Format(CONSTSTRING.UI_BATTLETIME_BUTTON_TIME_FORMAT, second / 60, second % 60);
    }

    /// <summary>
    /// The time left until End, in its two largest units: "2天 05時", "1時 02分", "3分 07秒" or
    /// "45秒"; "0秒" once End has passed.
    /// </summary>
    public static string DateTimeToTimeGapString(DateTime Start, DateTime End)
    {
        int second = DateTimeToTimeGapSecond(Start, End);
        if (second <= 0)
            return CONSTSTRING.SYSTEM_NOTIMEGAP;
        TimeSpan gap = TimeSpan.FromSeconds(second);
        if (gap.Days > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_DH, gap.Days, gap.Hours);
        if (gap.Hours > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_HM, gap.Hours, gap.Minutes);
        if (gap.Minutes > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_MS, gap.Minutes, gap.Seconds);
        return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_S, gap.Seconds);
    }

    /// <summary>
    /// The time left until End as a full duration, as SecondToTimeString.
    /// </summary>
    public static string DateTimeToTimeGapString2(DateTime Start, DateTime End)
    {
        return SecondToTimeString(DateTimeToTimeGapSecond(Start, End));
    }

    /// <summary>
    /// How long ago Start was, in its largest unit: "2天 05時 以前", "3時 以前", "5分 以前" or
    /// "45秒 以前".
    /// </summary>
    public static string DateTimeToTimeGapString3(DateTime Start, DateTime End)
    {
        int second = DateTimeToTimeGapSecond(Start, End);
        if (second < 0)
            second = 0;
        TimeSpan gap = TimeSpan.FromSeconds(second);
        if (gap.Days > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_DH, gap.Days, gap.Hours) + CONSTSTRING.SYSTEM_TIMEGAP_AGO;
        if (gap.Hours > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_H, gap.Hours) + CONSTSTRING.SYSTEM_TIMEGAP_AGO;
        if (gap.Minutes > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_M, gap.Minutes) + CONSTSTRING.SYSTEM_TIMEGAP_AGO;
        return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_S, gap.Seconds) + CONSTSTRING.SYSTEM_TIMEGAP_AGO;
    }

    /// <summary>
    /// A long time left: "1天 2時 03分" with days, else "1時 02分 03秒"; "0秒" once End has passed.
    /// </summary>
    public static string DateTimeToTimeGapString4(DateTime Start, DateTime End)
    {
        int second = DateTimeToTimeGapSecond(Start, End);
        if (second <= 0)
            return CONSTSTRING.SYSTEM_NOTIMEGAP;
        TimeSpan gap = TimeSpan.FromSeconds(second);
        if (gap.Days > 0)
            return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_DHMS_WITHSPACE, gap.Days, gap.Hours, gap.Minutes);
        return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_HMS_WITHSPACE, gap.Hours, gap.Minutes, gap.Seconds);
    }

    /// <summary>
    /// The time left as a clock, "h:mm:ss" with all hours: "26:05:09"; "0:00:00" once End has
    /// passed.
    /// </summary>
    public static string DateTimeToTimeGapString5(DateTime Start, DateTime End)
    {
        int second = DateTimeToTimeGapSecond(Start, End);
        if (second < 0)
            second = 0;
        TimeSpan gap = TimeSpan.FromSeconds(second);
        return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_DHMS_WITHSPACE2, (int)gap.TotalHours, gap.Minutes, gap.Seconds);
    }

    /// <summary>
    /// The time left as a short clock, "mm:ss" with all minutes: "05:09"; "00:00" once End has
    /// passed.
    /// </summary>
    public static string DateTimeToTimeGapString6(DateTime Start, DateTime End)
    {
        int second = DateTimeToTimeGapSecond(Start, End);
        if (second < 0)
            second = 0;
        TimeSpan gap = TimeSpan.FromSeconds(second);
        return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_DHMS_WITHSPACE3, (int)gap.TotalMinutes, gap.Seconds);
    }

    /// <summary>
    /// A unit's attack interval (ActSpeed, in battle frames) as seconds: 30 gives "1.5秒".
    /// </summary>
    public static string ShowActSpeedText(byte ActSpeed)
    {
        return string.Format(CONSTSTRING.SYSTEM_TIMEGAP_S, ((float)ActSpeed / BATTLE_FRAME_RATE).ToString("0.##"));
    }

    #endregion

    #region 價格與資源

    /// <summary>
    /// The diamonds that buy off Second seconds, at the sale table's rate, rounded up; 0 for no
    /// time left.
    /// </summary>
    public static int SecondToMoney(int Second)
    {
        if (Second <= 0)
            return 0;
        return Mathf.CeilToInt(Second * Main.TableManager.MoneyPerSeconds);
    }

    /// <summary>
    /// Percentage (1.0 = 100%) of the castle level's food or stone capacity, the fraction dropped.
    /// </summary>
    public static void ResourcePercentageToQuantity(ResourceTypes Type, float Percentage, out int Quantity)
    {
        LevelData castle = Main.TableManager.GetLevelData(Main.SaveData.CastleLv);
        int max = 0;
        switch (Type)
        {
            case ResourceTypes.Food:
                max = castle.foodmax;
                break;
            case ResourceTypes.Stone:
                max = castle.stonemax;
                break;
        }
        // The float goes through decimal so 0.7f counts as 0.7: 70% of 1000 gives 700, not 699.
        Quantity = (int)((decimal)Percentage * max);
    }

    /// <summary>
    /// The diamond price of filling the food or stone store to its cap: FullPrice is the price of
    /// 100%, charged for the missing percentage rounded up, at least 1. Example: 300 of 1000 food
    /// misses 70%, so a full price of 50 gives 35.
    /// </summary>
    public static void ResourcePercentageToRuby(ResourceTypes Type, int FullPrice, out int Ruby)
    {
        LevelData castle = Main.TableManager.GetLevelData(Main.SaveData.CastleLv);
        int max = 0;
        int now = 0;
        switch (Type)
        {
            case ResourceTypes.Food:
                max = castle.foodmax;
                now = Main.SaveData.Food;
                break;
            case ResourceTypes.Stone:
                max = castle.stonemax;
                now = Main.SaveData.Stone;
                break;
        }
        float needPercent = (max == 0) ? 0f : ((max - now) / (float)max) * 100;
        Ruby = Math.Max(FullPrice * Mathf.CeilToInt(needPercent) / 100, 1);
    }

    /// <summary>
    /// Adds num of item ID to the save data, after the same limits CheckCanAddCommonItem applies;
    /// false when a limit refuses it and nothing is added.
    /// </summary>
    public static bool AddCommItem(ushort ID, int num, bool ForceAddResource = false)
    {
        if (!CheckCanAddCommonItem(ID, num, ForceAddResource))
            return false;

        ItemData item = Main.TableManager.GetItemData(ID);
        switch (item.Species)
        {
            //食物
            case 1:
                Main.SaveData.Food += num;
                break;
            //石頭
            case 2:
                Main.SaveData.Stone += num;
                break;
            //金幣
            case 3:
                Main.SaveData.Gold += num;
                break;
            //經驗: each level reached takes its NeedExp and pays its Money, as CheckCanAddCommonItem counts.
            case 4:
                int exp = Main.SaveData.Exp + num;
                while (true)
                {
                    PlayerLvData next = Main.TableManager.GetPlayerLvData((ushort)(Main.SaveData.Lv + 1));
                    if (next.NeedExp <= 0 || exp < next.NeedExp)
                        break;
                    exp -= next.NeedExp;
                    Main.SaveData.Lv++;
                    Main.SaveData.Gold += next.Money;
                }
                Main.SaveData.Exp = exp;
                break;
            //部隊(ID 500 以上減 500)
            case 8:
                Main.SaveData.TroopS.AddTroopQuant(ID > 500 ? ID - 500 : ID, Int_To_Byte(num));
                break;
            //金幣(銅/銀)
            case 11:
                if (item.Parm3 == 2)
                    Main.SaveData.CoinBag.CoinS[item.Parm2].CopperCoin += Int_To_Byte(num);
                else
                    Main.SaveData.CoinBag.CoinS[item.Parm2].SilverCoin += Int_To_Byte(num);
                break;
            //裝備
            case 12:
                return Main.SaveData.Equipment.AddEquipment(ID, Int_To_Byte(num));
            //過關道具
            case 14:
                return Main.SaveData.ItemS2.AddItem(ID, Int_To_Byte(num));
            //武將: one general each time
            case 17:
                return Main.SaveData.GeneralBag.AddGeneral(ID, 0, 1, 0) != 0;
            //特洛伊道具
            case 18:
                Main.SaveData.Trojan.Item.AddApple(num);
                break;
            //道具: a stack stops at 255
            default:
                Main.SaveData.ItemS.Quant[ID] = Int_To_Byte(Main.SaveData.ItemS.Quant[ID] + num);
                break;
        }
        return true;
    }

    #endregion

    #region 介面刷新

    /// <summary>
    /// Redraws the main screen's values (experience, resources, troops, score ...).
    /// </summary>
    public static void ReFreshMainUI(bool IsBuildingMode = false)
    {
        if (Main.UIManager == null || Main.UIManager.UIMain == null)
            return;
        Main.UIManager.UIMain.Refresh(IsBuildingMode);
    }

    /// <summary>
    /// Redraws the main screen's diamonds, food and stone; IsLvUp also its upgrade slots and dragon.
    /// </summary>
    public static void ReFreshMainUI_Resource(bool IsLvUp)
    {
        if (Main.UIManager == null || Main.UIManager.UIMain == null)
            return;
        Main.UIManager.UIMain.RefreshResource();
        if (IsLvUp)
            Main.UIManager.UIMain.RefreshLvUp();
    }

    /// <summary>
    /// Redraws the menu list's new-mail badges.
    /// </summary>
    public static void RefreshMenulistNewMail()
    {
        if (Main.UIManager == null || Main.UIManager.UIMenuList == null)
            return;
        Main.UIManager.UIMenuList.RefreshNewMail();
    }

    /// <summary>
    /// Moves the menu list's highlight to the entry the troop count points at.
    /// </summary>
    public static void RefreshMenulistLight()
    {
        if (Main.UIManager == null || Main.UIManager.UIMenuList == null)
            return;
        Main.UIManager.UIMenuList.ResetUILight();
    }

    /// <summary>
    /// Redraws the open troop screen's training and upgrade lists.
    /// </summary>
    public static void RefreshTroop()
    {
        if (Main.UIManager == null || Main.UIManager.UITroop == null || !Main.UIManager.UITroop.Opened)
            return;
        Main.UIManager.UITroop.RefreshTroop();
    }

    /// <summary>
    /// The open troop screen's effect for a finished training.
    /// </summary>
    public static void ShowGetTroopEffect()
    {
        if (Main.UIManager == null || Main.UIManager.UITroop == null || !Main.UIManager.UITroop.Opened)
            return;
        Main.UIManager.UITroop.ShowGetTroopEffect();
    }

    /// <summary>
    /// The open troop screen's effect for a finished troop upgrade.
    /// </summary>
    public static void ShowTroopLVUPEffect()
    {
        if (Main.UIManager == null || Main.UIManager.UITroop == null || !Main.UIManager.UITroop.Opened)
            return;
        Main.UIManager.UITroop.ShowTroopLVUPEffect();
    }

    /// <summary>
    /// Rebuilds the open building hint for the building it shows.
    /// </summary>
    public static void RefreshHint()
    {
        if (Main.UIManager == null || Main.UIManager.UIHint == null || !Main.UIManager.UIHint.Opened)
            return;
        Main.UIManager.UIHint.ReFlash();
    }

    /// <summary>
    /// Redraws the open technology tree.
    /// </summary>
    public static void RefreshTechnologyTree()
    {
        if (Main.UIManager == null || Main.UIManager.UITechnology == null || !Main.UIManager.UITechnology.Opened)
            return;
        Main.UIManager.UITechnology.RefreshTechTree();
    }

    /// <summary>
    /// Redraws the build-mode bar's demolish buttons for the current mode.
    /// </summary>
    public static void RefreshEndBuild()
    {
        if (Main.UIManager == null || Main.UIManager.UIEndBuilding == null)
            return;
        Main.UIManager.UIEndBuilding.RefreshRecycle();
    }

    /// <summary>
    /// Shows the general with server index ServerIndex in the defend screen, opening it if needed.
    /// </summary>
    public static void RefreshGeneralDefend(int ServerIndex)
    {
        UI_GeneralDefend.CurDefIndex = ServerIndex;
        if (Main.UIManager.UIGeneralDefend != null && Main.UIManager.UIGeneralDefend.Opened)
        {
            Main.UIManager.UIGeneralDefend.Refresh();
            return;
        }
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_GENERAL_DEFEND, true, false);
    }

    /// <summary>
    /// After the soul alchemy reward box: redraws the guild's alchemy panel and resource bar.
    /// </summary>
    public static void GuildActEventCallback()
    {
        if (Main.UIManager == null || Main.UIManager.UIGuildInfo == null)
            return;
        Main.UIManager.UIGuildInfo.ShowActivity_SoulAlchemy(Main.TableManager.GetActivityData(1));
        Main.UIManager.UIGuildInfo.RefreshResourceBar();
    }

    /// <summary>
    /// The shown combo count changed (not a milestone).
    /// </summary>
    public static void RefreshCombo()
    {
        if (Main.UIManager == null || Main.UIManager.UICombo == null || !Main.UIManager.UICombo.Opened)
            return;
        Main.UIManager.UICombo.AddCombo();
    }

    /// <summary>
    /// The combo reached a milestone (1, 20, 50, 100, 200): its title changes.
    /// </summary>
    public static void ChangeComboTitle(int Kind)
    {
        if (Main.UIManager == null || Main.UIManager.UICombo == null || !Main.UIManager.UICombo.Opened)
            return;
        Main.UIManager.UICombo.ChangeTitle(Kind);
    }

    /// <summary>
    /// The combo lapsed: its title goes away.
    /// </summary>
    public static void ClearCombo()
    {
        if (Main.UIManager == null || Main.UIManager.UICombo == null || !Main.UIManager.UICombo.Opened)
            return;
        Main.UIManager.UICombo.ClearCombo();
    }

    /// <summary>
    /// 派出部隊或將領時發言: the sent unit speaks a legend line on the player's (blue) side, with
    /// the crown of generalClass (0 for none).
    /// </summary>
    public static void ComboTalkByLegend(DataInfo npcData, byte generalClass)
    {
        if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay)
        {
            return;
        }
        if (Main.UIManager == null)
        {
            return;
        }
        if (Main.UIManager.UICombo == null)
        {
            return;
        }
        if (!Main.UIManager.UICombo.Opened)
        {
            return;
        }

        UI_Combo.GeneralClass = generalClass;
        string Icon = GlobalFunction.GetUnitPicName(npcData.ID);
        Main.UIManager.UICombo.TalkNow(Icon, npcData.ArmyType, true, true);
    }

    #endregion

    #region 系統

    /// <summary>
    /// Whether sound is on (the game's music setting).
    /// </summary>
    public static bool IsAudioOpen
    {
        get { return AudioListener.volume > 0f; }
    }

    /// <summary>
    /// Turns the game's sound on or off.
    /// </summary>
    public static void SetBGM(bool IsOpen)
    {
        AudioListener.volume = IsOpen ? 1f : 0f;
    }

    /// <summary>
    /// Whether the UI takes more than one touch at a time.
    /// </summary>
    public static void CanUIMultiTouch(bool Allow)
    {
        foreach (global::UICamera uiCamera in UnityEngine.Object.FindObjectsOfType<global::UICamera>())
        {
            uiCamera.allowMultiTouch = Allow;
        }
    }

    /// <summary>
    /// A patch download error in the download screen's message box; its O.K closes the box and
    /// then runs OkEvent. Without the download screen, a plain message box.
    /// </summary>
    public static void ShowDownloadError(string Msg, string Title, UIButtonDelegate.eventHandler OkEvent = null)
    {
        if (Main.UIManager == null || Main.UIManager.UIFTP == null)
        {
            MessageBox(Title, Msg);
            return;
        }
        Main.UIManager.UIFTP.ShowFTPErrorMessage(Msg, Title);
        Main.UIManager.UIFTP.Btn_OK_Delegate.OnClick_Event = Main.UIManager.UIFTP.CloseFTPErrorMessage;
        if (OkEvent != null)
            Main.UIManager.UIFTP.Btn_OK_Delegate.OnClick_Event += OkEvent;
    }

    #endregion
}
