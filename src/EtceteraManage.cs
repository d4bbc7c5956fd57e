/*
 * Schedules and cancels local Android notifications through EtceteraAndroid, and stores GCM
 * registration results. The static constructor runs before any static member is first used: it
 * finds or creates the EtceteraAndroidEventListener component and attaches four DcGCMManager
 * handlers, and the two registration handlers write the id they receive into DeviceToken.
 * Set_AllNotify reads game state from Main (UIManager, TableManager, SaveData, SceneManager,
 * TroopManager), turns each reminder into a delay in seconds and hands it to Set_Notify, skipping
 * any section whose source is null. notifyData is the shared flag array: Set_AllNotify checks its
 * first entry, and Save_localNotification and Load_localNotification write it to and read it from
 * a file under persistentDataPath.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class EtceteraManage
{
    #region [ Method Extension ]

    #region [ Attribute ]

    /// <summary>
    /// Written by both onGetRegId and onUnRegId, so it holds whichever id string the last of those
    /// events delivered.
    /// </summary>
    public static string DeviceToken;

    /// <summary>
    /// Persisted flags. Only entry 0 is read here: when it equals 1, Set_AllNotify schedules
    /// nothing.
    /// </summary>
    public static int[] notifyData = new int[1];

	private static EtceteraAndroidEventListener _EtceteraAndroidEventListener;
    /// <summary>
    /// Lazily resolves the listener, first by searching the scene and then by creating a new
    /// GameObject for it. The result is cached, so later calls skip the scene search.
    /// </summary>
    public static EtceteraAndroidEventListener EtceteraAndroidEventListenerInstance
    {
        get{
            if(_EtceteraAndroidEventListener == null){
				_EtceteraAndroidEventListener = UnityEngine.Object.FindObjectOfType(typeof(EtceteraAndroidEventListener)) as EtceteraAndroidEventListener;
				if(_EtceteraAndroidEventListener == null){
					var obj = new GameObject("EtceteraAndroidEventListener");
					_EtceteraAndroidEventListener = obj.AddComponent<EtceteraAndroidEventListener>();
				}
            }
            return _EtceteraAndroidEventListener;
        }
    }
    #endregion

    #region [ Constructor ]

    public EtceteraManage()
    {
    }

    /// <summary>
    /// Touching the property here forces the listener to exist before any notification call, so a
    /// null result is logged as an initialization failure.
    /// </summary>
    static EtceteraManage()
    {
        if (EtceteraAndroidEventListenerInstance == null)
        {
            Debug.LogError("Initialize NotifyManager failure.");
        }

		DcGCMManager.onGetRegIdEvent += onGetRegId;
		DcGCMManager.onUnRegIdEvent += onUnRegId;
		DcGCMManager.onErrorEvent += onError;
		DcGCMManager.onRecoverableErrorEvent += onRecoverableError;
    }

    #endregion


    #region [ Deconstructor ]

    /// <summary>
    /// Runs when an EtceteraManage instance is garbage-collected. It clears the static listener
    /// cache and detaches the same four static handlers that the static constructor attached.
    /// </summary>
    ~EtceteraManage()
    {
        _EtceteraAndroidEventListener = null;

		DcGCMManager.onGetRegIdEvent -= onGetRegId;
		DcGCMManager.onUnRegIdEvent -= onUnRegId;
		DcGCMManager.onErrorEvent -= onError;
		DcGCMManager.onRecoverableErrorEvent -= onRecoverableError;
    }
    #endregion

    #region [ Manager ]

    #region [ State ]
    /// <summary>
    /// Returns the id from scheduleNotification, or 0 if the listener is missing or destroyed. The
    /// (bool) cast uses Unity's object test, so a destroyed component counts as absent.
    /// </summary>
    public static int Set_Notify(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
    {
        int notifyId = 0;

        if ((bool)EtceteraAndroidEventListenerInstance)
        {
            notifyId = EtceteraAndroid.scheduleNotification(secondsFromNow, title, subtitle, tickerText, extraData);
        }

        return notifyId;
    }

    public static void Cancel_Notify(int notifyId)
    {
        if ((bool)EtceteraAndroidEventListenerInstance)
        {
            EtceteraAndroid.cancelNotification(notifyId);
        }
    }

	/// <summary>
	/// Order matters here: every reminder is scheduled first, and notifyData is saved last. Each
	/// section computes its own delay, and a section is skipped when the Main member it reads is
	/// null.
	/// </summary>
	public static void Set_AllNotify()
	{
        // Early exit. The flag is still saved before returning, so the file always matches the
        // current notifyData.
        if (notifyData[0] == 1)
        {
            Save_localNotification();

            return;
        }

        int Seconds = 0;
        int mTmpGapSecond = 0;

        //[通知] 王者競技場再過一小時就要結束了，快回來贏取獎勵！
        if (Main.UIManager != null && Main.UIManager.UIEventMenu != null)
        {
            // Fires one hour before the event menu's next reset. A time already past gives a gap
            // of zero or less, and nothing is scheduled.
            Seconds = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.UIManager.UIEventMenu.NextResetTime.ToDateTime().AddHours(-1));
            if (Seconds > 0)
            {
                Set_Notify(Seconds, "巨龍守護者",
                "王者競技場再過一小時就要結束了，快回來贏取獎勵！",
                "巨龍守護者",
                 string.Empty);
            }
        }

        //[通知] 兌換所 限量商品 每次 十三點、十八點出現限時商品! 出現後一小時!
        if (Main.TableManager != null)
        {
            var trojanShopLists = Main.TableManager.GetTrojanLimitTime();
            for (int i = 0; i < trojanShopLists.Count; i++)
            {
                // One notification for each limited-time shop entry whose start time is still
                // ahead of the server clock.
                Seconds = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, trojanShopLists[i].Start_Time.ToDateTime());
                if (Seconds > 0)
                {
                    Set_Notify(Seconds, "巨龍守護者",
                    "兌換所出現限時商品，只出現一小時，快來選購喔！",
                    "巨龍守護者",
                     string.Empty);
                }
            }
        }

        //Notify_覺醒 出現時 自動加入!
        if (Main.SaveData != null)
        {
            // DateTime.MinValue means no role creation time is recorded, so both seed reminders
            // are skipped.
            if (Main.SaveData.RoleCreateTime != DateTime.MinValue)
            {
                var nowTime = DateTime.Now;
                var createTime = Main.SaveData.RoleCreateTime;
                var _showTime = new DateTime();
                var _gotTime = new DateTime();
                var _wantTime = new DateTime();
                var mTotalGapSeconds = 0;

                int serverGap = 0;

                // Flag 122 unset selects the first reward day. If flag 122 is set and flag 123 is
                // not, the second branch schedules the next day instead. If both are set, nothing
                // is scheduled.
                if (Main.SaveData.FlagS.GetFlag_Infinity(122) == false)
                {
                    // A role made at 04:00 or later moves to the next day's 04:00. For example,
                    // creation at 10:00 on day D gives a show time of D+1 04:00, and creation at
                    // 02:00 gives D 04:00.
                    if (createTime.Hour >= 4)
                        createTime = Main.SaveData.RoleCreateTime.AddDays(1);

                    _showTime = new DateTime(createTime.Year, createTime.Month, createTime.Day, 4, 0, 0);
                    serverGap = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, _showTime);
                    // Shifts the server-side show time onto the local clock: local now plus the
                    // server gap until the show time.
                    _gotTime = nowTime.AddSeconds(serverGap);

                    _wantTime = new DateTime(_gotTime.Year, _gotTime.Month, _gotTime.Day, 12, 30, 0);
                    // Uses 12:30 on that local date, or the next day if 12:30 is earlier than the
                    // shifted show time. The final delay is measured from the local now.
                    if (_wantTime.CompareTo(_gotTime) < 0)
                        _wantTime = _wantTime.AddDays(1);

                    mTotalGapSeconds = GlobalFunction.DateTimeToTimeGapSecond(nowTime, _wantTime);

                    Set_Notify(mTotalGapSeconds, "巨龍守護者",
                    "恭喜獲得覺醒種子20個，快來信件中領取，讓您的將領覺醒變強吧!",
                    "巨龍守護者",
                      string.Empty);
                }
                else if (Main.SaveData.FlagS.GetFlag_Infinity(123) == false)
                {
                    // Always one day later than the first branch: D+2 for creation at 04:00 or
                    // later, D+1 otherwise.
                    if (createTime.Hour >= 4)
                        createTime = Main.SaveData.RoleCreateTime.AddDays(2);
                    else
                        createTime = Main.SaveData.RoleCreateTime.AddDays(1);

                    _showTime = new DateTime(createTime.Year, createTime.Month, createTime.Day, 4, 0, 0);
                    serverGap = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, _showTime);
                    _gotTime = nowTime.AddSeconds(serverGap);

                    _wantTime = new DateTime(_gotTime.Year, _gotTime.Month, _gotTime.Day, 12, 30, 0);
                    if (_wantTime.CompareTo(_gotTime) < 0)
                        _wantTime = _wantTime.AddDays(1);

                    mTotalGapSeconds = GlobalFunction.DateTimeToTimeGapSecond(nowTime, _wantTime);

                    Set_Notify(mTotalGapSeconds, "巨龍守護者",
                    "恭喜獲得覺醒種子20個，快來信件中領取，讓您的將領覺醒變強吧!",
                    "巨龍守護者",
                      string.Empty);
                }
            }
        }

        //[通知] 招募所可以免費召喚
        if (Main.SaveData != null)
        {
            // Fires once the free draw time is reached on the server clock.
            Seconds = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.FreeDrawTime);
            if (Seconds > 0)
            {
                Set_Notify(Seconds, "巨龍守護者",
                "可以免費進行召喚了！快回來召喚屬於你的英雄跟將領吧!",
                "巨龍守護者",
                string.Empty);
            }
        }

        //[通知] 探索隊
        if (Main.SaveData != null && Main.TableManager != null)
        {
            // Only applies from DrogenLv 5. It schedules 13:00 local time today, tomorrow and the
            // day after.
            if (Main.SaveData.DrogenLv >= 5)
            {
                int AvaHour = 13;
                int AvaMin = 0;
                int nextDayTime = 3;

                var nowTime = DateTime.Now;
                var AvaTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, AvaHour, AvaMin, 0);
                var Parm = Main.TableManager.GetParm(219);
                RDBFlagTmpType FlagData;
                // Reads the temporary flag found through parameter row 219's N4. Its EvntStatus
                // decides whether today's slot is kept.
                Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(Parm.N4), out FlagData, false);

                for (int z = 0; z < nextDayTime; z++)
                {
                    // Today's slot is dropped when EvntStatus is above 1.
                    if (z == 0 && FlagData.EvntStatus > 1)
                        continue;
                    mTmpGapSecond = 0;
                    mTmpGapSecond = GlobalFunction.DateTimeToTimeGapSecond(DateTime.Now, AvaTime.AddDays(z));

                    // Only slots still in the future are scheduled. At 15:00, for example, today's
                    // slot is skipped and tomorrow's fires after 22 hours (79200 seconds).
                    if (mTmpGapSecond > 0)
                    {
                        Set_Notify(mTmpGapSecond, "巨龍守護者",
                        "現在可免費使用探索一次. 快來試試看!!",
                        "巨龍守護者",
                        string.Empty);
                    }
                }
            }
        }

        //[通知] 建築升級
        if (Main.SaveData != null)
        {
            // One notification for each in-progress building upgrade whose end time is still
            // ahead.
            for (int i = 0; i < Main.SaveData.Build_LvUpS.Length; i++)
            {
                mTmpGapSecond = 0;
                mTmpGapSecond = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.Build_LvUpS[i].EndTime);
                if (mTmpGapSecond > 0)
                {
                    var battlemap = Main.SaveData.Map;
                    // Build_LvUpS[i].Index is used as an index into Map.BuildS.
                    RDBBuild buildData = battlemap.BuildS[Main.SaveData.Build_LvUpS[i].Index];

                    var message = string.Format("您的建築已經完成升級！",
                        Main.TableManager.GetDataInfo(buildData.ID).ComponentName,
                        buildData.LV + 1
                    );

                    Set_Notify(mTmpGapSecond, "巨龍守護者",
                       message,
                       "巨龍守護者",
                       string.Empty);
                }
            }
        }

        //[通知] 儲量已滿
        if (Main.SceneManager != null)
        {
            Seconds = 0;
            mTmpGapSecond = 0;

            // Walks placed units and keeps only BuildEditUnit entries with ArmyType 15 (food
            // fields) or 14 (stone fields). For those it computes the seconds until storage is
            // full.
            foreach (var data in Main.SceneManager.DefancerList)
            {
                if (data.Value is BuildEditUnit)
                {
                    var buildData = data.Value as BuildEditUnit;
                    if (buildData.TableData.ArmyType == 15 || buildData.TableData.ArmyType == 14)
                    {
                        // The guards drop units with no serial, an out-of-range server index, a
                        // mismatched or zero ID, a level row with Lv 0, or no recorded collection
                        // time.
                        if (buildData.serial == 0)
                            continue;
                        if (buildData.ServerIndex < 0 || buildData.ServerIndex >= Main.SaveData.Map.BuildS.Length)
                            continue;

                        RDBBuild tmpbuildData = Main.SaveData.Map.BuildS[buildData.ServerIndex];

                        if (tmpbuildData.ID != buildData.TableData.ID)
                            continue;
                        if (tmpbuildData.ID == 0)
                            continue;

                        var levelData = Main.TableManager.GetLevelData(tmpbuildData.LV);
                        if (levelData.Lv == 0)
                            continue;
                        if (tmpbuildData._GetResTime == 0)
                            continue;

                        // Seconds elapsed since resources were last collected, measured from
                        // GetResTime to the server now.
                        var totalsec = GlobalFunction.DateTimeToTimeGapSecond(tmpbuildData.GetResTime, GlobalFunction.ServerDateTime);

                        if (buildData.TableData.ArmyType == 15)
                        {
                            // Stock so far is hours elapsed times hourly output, floored. Example:
                            // 7200 s at foutput 30 gives 60. With foodcap 300, the time left is
                            // (300 − 60) / 30 × 3600 = 28800 s.
                            var num = Convert.ToInt32(Math.Floor(totalsec / 60f / 60f * levelData.foutput));
                            if (num <= 0)
                                continue;
                            // Stock above the cap is skipped. Stock exactly at the cap yields 0,
                            // which does not raise the maximum.
                            if (num > levelData.foodcap)
                                continue;

                            mTmpGapSecond = Convert.ToInt32((float)(levelData.foodcap - num) / (float)levelData.foutput * 3600);
                        }
                        else if (buildData.TableData.ArmyType == 14)
                        {
                            var num = Convert.ToInt32(Math.Floor(totalsec / 60f / 60f * levelData.soutput));
                            if (num <= 0)
                                continue;
                            if (num > levelData.stonecap)
                                continue;

                            mTmpGapSecond = Convert.ToInt32((float)(levelData.stonecap - num) / (float)levelData.soutput * 3600);
                        }

                        // Keeps the longest wait across all buildings, so a single notification
                        // fires when the slowest store fills.
                        if (mTmpGapSecond > Seconds)
                            Seconds = mTmpGapSecond;
                    }
                }
            }

            if (Seconds > 0)
            {
                Set_Notify(Seconds, "巨龍守護者",
                    "您城鎮中的物資，已可採收！",
                    "巨龍守護者",
                    string.Empty);
            }
        }

        //[通知] 兩天沒玩
        if (Main.SaveData != null)
        {
            // Always scheduled when SaveData exists, two days ahead of the server time.
            Seconds = GlobalFunction.AfterAddDayToTimeGapSecond(GlobalFunction.ServerDateTime, 2);
            Set_Notify(Seconds, "巨龍守護者",
                "我們需要您，請來帶領我們！",
                "巨龍守護者",
                string.Empty);
        }

        //[通知] 部隊動態生產
        if (Main.TroopManager != null)
        {
            Seconds = 0;
            int mLeftTotal = Main.TroopManager.LastTotalTrainingNeedSeconds;

            // Remaining training time is the last known total minus the time elapsed since it was
            // recorded. For example, 3600 − 1000 elapsed gives 2600.
            if (mLeftTotal > 0)
                Seconds = mLeftTotal - GlobalFunction.DateTimeToTimeGapSecond(Main.TroopManager.LastServerDateTime, GlobalFunction.ServerDateTime);

            // Reminders of 600 seconds or less are not sent. When no earlier total is recorded,
            // the current TotalTrainingNeedSeconds is used instead, under the same threshold.
            if (Seconds > 600 )
            {
                Set_Notify(Seconds, "巨龍守護者",
                "部隊生產完成!!",
                "巨龍守護者",
                string.Empty);
            }
            else if (mLeftTotal == 0 && Main.TroopManager.TotalTrainingNeedSeconds > 600)
            {
                Set_Notify(Main.TroopManager.TotalTrainingNeedSeconds, "巨龍守護者",
                "部隊生產完成!!",
                "巨龍守護者",
                string.Empty);
            }
        }

        //[通知] 兵種 科技升級
        if (Main.SaveData != null)
        {
            int TroopLVLength = Main.SaveData.TroopS.LvUpInfo.Length;
            int SendNotifyIndex = -1;
            int ComplateSec = int.MaxValue;

            // Picks the single soonest upgrade still in the future. ComplateSec starts at
            // int.MaxValue so the first positive gap always wins, and -1 means none was found.
            for (int i = 0; i < TroopLVLength; i++)
            {
                var mTmpSecond = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.TroopS.LvUpInfo[i].Time);
                if (mTmpSecond > 0 && mTmpSecond < ComplateSec)
                {
                    ComplateSec = mTmpSecond;
                    SendNotifyIndex = i;
                }
            }

            if (SendNotifyIndex != -1)
            {
                var dataInfo = Main.TableManager.GetDataInfo(Main.SaveData.TroopS.LvUpInfo[SendNotifyIndex].ID);
                var builder = string.Format("{0} 已經完成升級至Lv{1}!!",
                    dataInfo.ComponentName,
                    Main.SaveData.Tech_Tree.TroopSLv[Main.SaveData.TroopS.LvUpInfo[SendNotifyIndex].ID] + 1
                );

                Set_Notify(ComplateSec, "巨龍守護者",
                builder,
                "巨龍守護者",
                  string.Empty);
            }
        }

        Save_localNotification();
    }

    public static void Cancel_AllNotify()
	{
		if((bool)EtceteraAndroidEventListenerInstance)
		{
			EtceteraAndroid.cancelAllNotifications();
		}
	}
    #endregion

    #region [ event ]
	static void onGetRegId(string rId)
	{
		DeviceToken= rId;
		Debug.Log("GCMonGetRegIdEvent: "+rId);
	}

	static void onUnRegId(string rId)
	{
		DeviceToken= rId;
		Debug.Log("GCMonUnRegIdEvent: "+rId);
	}

	static void onError(string errorId)
	{
		Debug.Log("GMConErrorEvent: "+ errorId);
	}

	static void onRecoverableError(string errorId)
	{
		Debug.Log("GCMonRecoverableErrorEvent: "+errorId);
	}

    #endregion


    #region [ Save/Load ]


    /// <summary>
    /// Writes a fixed 256-byte buffer, with 4 bytes per notifyData entry in BitConverter's platform
    /// byte order and zeros after them. This leaves room for 64 entries.
    /// </summary>
    public static void Save_localNotification()
    {
        string path = Application.persistentDataPath + "/localNotification.dat";

        int writeIndex = 0;
        Byte[] draft = new byte[256];
        byte[] tmpB;

        for (int i = 0; i < notifyData.Length; i++)
        {
            tmpB = BitConverter.GetBytes(notifyData[i]); tmpB.CopyTo(draft, writeIndex); writeIndex += 4;
        }

        System.IO.File.WriteAllBytes(path, draft);
    }

    public static void Load_localNotification()
    {
        string path = Application.persistentDataPath + "/localNotification.dat";

        if (!System.IO.File.Exists(path))
            return;

        // This buffer is replaced by ReadAllBytes. The file must hold 4 bytes for each notifyData
        // entry, read in the order written.
        Byte[] draft = new byte[256];
        int readIndex = 0;

        draft = System.IO.File.ReadAllBytes(path);

        for (int i = 0; i < notifyData.Length; i++)
        {
            notifyData[i] = BitConverter.ToInt32(draft, readIndex); readIndex += 4;
        }
    }
    #endregion
    #endregion
    #endregion
}
