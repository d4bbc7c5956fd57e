/*
 * Loads the mission table from an encrypted asset bundle and moves the game into and out of the
 * mission field and guild story views. LoadMission runs as a coroutine: it downloads the file,
 * decrypts it and opens it as a bundle, then parses the main text asset into RMissionMap records,
 * rebuilds the ID index and steps its progress once. The two Load…Field methods start coroutines
 * that show the loading screen, swap the UI and scene, and queue checks for when loading ends. The
 * Clear… methods take those views down. MarketConst holds per-platform IDs and keys for the InMobi
 * and TapJoy services.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeLor.Download;
using LanmeLor.Memory;

public class MissionManage : IGameReStart, IProgress
{
	private static MissionManage	s_Instance = null;

	private RMissionMap[]			Table_Mission;
	/// <summary>
	/// Keys are bytes, so at most 256 missions can be indexed; when an ID repeats, the first record
	/// is kept.
	/// </summary>
	private Dictionary<byte, RMissionMap>	_MissionIndex = new Dictionary<byte, RMissionMap>();
	private ProgressData	_progressData = new ProgressData ();

	private MissionManage() { }

	public static MissionManage Instance
	{
		get
		{
			if (s_Instance == null) 
				s_Instance = new MissionManage (); 
			return s_Instance;
		}
	}

	public void GameReStart()
	{
	}

	public Dictionary<byte, RMissionMap>	MissionIndex
	{
		get { return _MissionIndex; }
	}


	/// <summary>
	/// An unknown ID yields a new initialized record on each call, never null, and that record is
	/// not added to the index.
	/// </summary>
	public RMissionMap GetMissionData( byte MissionID )
	{
		if( _MissionIndex.ContainsKey( MissionID ) )
		return _MissionIndex[ MissionID ];

		RMissionMap	missiondata = new RMissionMap ();

		missiondata.Init ();

		return missiondata;
	}

	/// <summary>
	/// One step in total, matched by the single PerformStep at the end of LoadMission.
	/// </summary>
	public void CountProgress ()
	{
		_progressData.Maximum = 1;
	}
	
	public IEnumerator LoadMission ()
	{
		TextAsset	asset_bytes = null;

		_progressData.PrefixText = "載入中";
		_progressData.ProgressText = "任務資料";

		string	url = string.Format ("{0}{1}{2}{3}{4}", "file:///", GlobalFunction.GetLoadFolder (), "Assetbundle/Data/", "missisonmap2", ".dat");
		
		WWWStream.node node = new WWWStream.node ();
		node.url = url;
		yield return Main.MainCoroutine (WWWStream.RunWWWStream (node));
		
		while (!node.isDone)
		{
			yield return new WaitForFixedUpdate ();
		}
		
		byte[] buff = node.buff;
		
		buff = buff.DecryptionBytes();
		
		AssetBundleCreateRequest req = AssetBundle.CreateFromMemory (buff);
		
		while (!req.isDone)
		{
			yield return new WaitForFixedUpdate ();
		}
		
		buff = null;
		
		asset_bytes = req.assetBundle.mainAsset as TextAsset;
		
		List<RMissionMap>	missions = new List<RMissionMap>();
		
		try
		{
			streamCutter	cutter = new streamCutter(asset_bytes.bytes);
			
			// At most 2500 records are read, and the loop also stops after any record that leaves
			// the cutter at its end. Each record is an ID byte and a ushort build count. Each
			// build then takes 7 bytes (ID, LV, a ushort HP_Plus, X, Y, Dir) plus one byte per
			// TroopIDS slot. One byte per Road slot follows. Slot counts come from the record
			// types, not the file, so 2 builds with 3 troop slots each use 2×(7+3)=20 bytes.
			for(int i=0 ; i<2500 ; i++)
			{
				RMissionMap	mission = new RMissionMap();
				
				mission.Init();
				
				mission.ID = cutter.getByte();
				mission.BuildNumber = cutter.getuShort();
				
				mission.Builds = new RDBBuild[mission.BuildNumber];
				
				for(int j=0 ; j<mission.Builds.Length ; j++)
				{
					mission.Builds[j] = new RDBBuild();
					
					mission.Builds[j].ID = cutter.getByte();
					mission.Builds[j].LV = cutter.getByte();
					mission.Builds[j].HP_Plus = cutter.getuShort();
					mission.Builds[j].X = cutter.getByte();
					mission.Builds[j].Y = cutter.getByte();
					mission.Builds[j].Dir = cutter.getByte();
					
					for(int k=0 ; k<mission.Builds[j].TroopIDS.Length ; k++)
						mission.Builds[j].TroopIDS[k] = cutter.getByte();
				}
				
				for(int j=0 ; j<mission.Road.Length ; j++)
				{
					mission.Road[j] = cutter.getByte();
				}
				
				missions.Add(mission);
				
				if(cutter.isEnd())
					break;
			}
			
			Table_Mission = missions.ToArray();
			
			_MissionIndex.Clear();
			
			for (var i = 0; i < Table_Mission.Length; i++)
			{
				// A repeated ID is logged and skipped, so the earlier record stays in the index.
				if (_MissionIndex.ContainsKey(Table_Mission[i].ID))
				{
					Debug.LogError("重複的任務資料:" + Table_Mission[i].ID);
					continue;
				}
				
				_MissionIndex.Add(Table_Mission[i].ID, Table_Mission[i]);
			}
		}
		finally
		{
			// The finally block runs even when parsing throws, so the bundle and its loaded assets
			// are unloaded either way. PerformStep is then skipped, because the exception leaves
			// the coroutine.
			asset_bytes = null;
			req.assetBundle.Unload(true);
			req = null;
		}

		_progressData.PerformStep ();
	}



	public void LoadMissionField ()
	{
		Main.MainCoroutine (LoadMissionFieldCoroutine ());
	}

	public IEnumerator LoadMissionFieldCoroutine ()
	{
		// The loading screen is shown first, and the coroutine waits one frame before the work
		// below.
		Main.UIManager.ShowGameUI ((int)UI_NUM.UI_LOADING, true, false);
		yield return 0;

		Main.TroopManager.CheckTrainingAndUpgrade ();

		Main.GameStatus = EGameStatus.Field;

		Main.UIManager.ShowGameUI ((int)UI_NUM.UI_LOADING, true, false);
		//主城UI
		Main.UIManager.CloseGameUI ((int)UI_NUM.UI_MAIN);
		//副本選擇UI
		Main.UIManager.CloseGameUI ((int)UI_NUM.UI_MENU_LIST);

		Main.UIManager.CloseGameUI (UIFactory.UIID.Top);
	
		

		Main.SoundManager.PlayMainBGM ();
		Main.SceneManager.LoadMainCity ();

		//判斷是不是因為出現戰鬥結束提示視窗 是的話執行返回事件停止執行副本關卡
		if (Main.UIManager.UIBattleFinishHint != null && Main.UIManager.UIBattleFinishHint.CurCloseMode != UI_BattleFinishHint.CloseMode.Victory)
		{
			Main.UIManager.UIMissionDetail.DoEventBackWork ();
		}
		else
		{
			Main.UIManager.ShowGameUI ((int)UI_NUM.UI_MISSION_DETAIL, true, false);

			Main.BeginerManager.MissionFieldCheck ();
			
			// Wraps the check with fixed arguments so it fits the Action that RegisterLoadingEvent
			// takes.
			Action	PerformLoadFoodStoneChecker = delegate {
				Main.UIManager.UIMissionDetail.CheckFood_or_Stone_ISFull(null,true, false);
			};
			
			// When registration returns false, the check runs at once only if loading has already
			// finished; otherwise it is dropped. The light and struggle checks below follow the
			// same pattern.
			if( !Main.UIManager.UILoading.RegisterLoadingEvent (PerformLoadFoodStoneChecker ) )
			{
				if( Main.UIManager.UILoading.IsLoadingFinish )
					Main.UIManager.UIMissionDetail.CheckFood_or_Stone_ISFull(null,true, false);
			}
			
		}
		//change the map's light
		if( !Main.UIManager.UILoading.RegisterLoadingEvent (Main.UIManager.UIMissionDetail.PlayChangeMapLight)) 
		{
			if( Main.UIManager.UILoading.IsLoadingFinish )
				Main.UIManager.UIMissionDetail.PlayChangeMapLight();
		}
		
		
		//Check the mission had struggle	
		if( !Main.UIManager.UILoading.RegisterLoadingEvent (Main.UIManager.UIMissionDetail.CheckStruggle)) 
		{
			if( Main.UIManager.UILoading.IsLoadingFinish )
				Main.UIManager.UIMissionDetail.CheckStruggle();
		}
		
		

	}

	public void ClearMissionField ()
	{
		// Resets the status first, then clears the city data, closes the mission detail screen and
		// clears the main mode.
		Main.GameStatus = EGameStatus.None;
		
		Main.SceneManager.ClearCityData ();
		Main.UIManager.CloseGameUI ((int)UI_NUM.UI_MISSION_DETAIL);
		Main.MainSceneManager.ClearMainMode ();
	}

	public void LoadGuildStoryField ()
	{
		Main.MainCoroutine (LoadGuildStoryFieldCoroutine ());
	}
	
	public IEnumerator LoadGuildStoryFieldCoroutine ()
	{
		Main.UIManager.ShowGameUI ((int)UI_NUM.UI_LOADING, true, false);
		yield return 0;
		
		Main.TroopManager.CheckTrainingAndUpgrade ();
		
		Main.GameStatus = EGameStatus.Field;
		
		Main.UIManager.ShowGameUI ((int)UI_NUM.UI_LOADING, true, false);
		Main.UIManager.CloseGameUI (UIFactory.UIID.Top);
		Main.UIManager.ResetUIAniamtion();
		//工會大廳UI
		Main.UIManager.CloseGameUI (UIFactory.UIID.GuildTop);
		// Unlike the mission field, the guild story clears the main mode before loading the city.
		Main.MainSceneManager.ClearMainMode();
		
		Main.SoundManager.PlayMainBGM ();
		Main.SceneManager.LoadMainCity ();
		// The home bar, the chat and the menu list (its main list), which a replay's list of no style closed, come back
		// with the story as with the city (screen 96, the footer a battle's end shows, is none here).
		Main.UIManager.ShowGameUI ((int)UI_NUM.UI_CHAT, true, false);
		UI_MenuList.SetUIStyle ((int)UI_MenuList.StyleSet.Default);
		Main.UIManager.ShowGameUI ((int)UI_NUM.UI_MENU_LIST, true, false);
		Main.UIManager.ShowGameUI ((int)UI_NUM.UI_MAILSHOP, true, false);
		
		Main.UIManager.ShowGameUI ((int)UI_NUM.UI_ALLIANCESTORY, true, false);
	}

	public void ClearGuildStoryField ()
	{
		// Mirrors ClearMissionField but closes the alliance story screen instead.
		Main.GameStatus = EGameStatus.None;
		
		Main.SceneManager.ClearCityData ();
		Main.UIManager.CloseGameUI ((int)UI_NUM.UI_ALLIANCESTORY);
		Main.MainSceneManager.ClearMainMode ();
		
	}

	public ProgressData Progress {
		get {
			return _progressData;
		}
	}

	public void CleanupProgressData ()
	{
		// Afterwards Progress returns null, and CountProgress or LoadMission would dereference
		// null, so call this only once loading is over.
		_progressData = null;
	}
}
/// <summary>
/// Per-platform app IDs and keys for the InMobi and TapJoy services.
/// </summary>
public class MarketConst
{
	public const string INMOBI_ANDROID_APP_ID = "YOUR_INMOBI_ANDROID_APP_ID";
	public const string INMOBI_IOS_APP_ID = "YOUR_INMOBI_IOS_APP_ID";

	// TapJoy設定
	public const string TapJoy_Android_PRE_ID = "YOUR_TAPJOY_ANDROID_PRE_ID";
	public const string TapJoy_Android_ID = "YOUR_TAPJOY_ANDROID_APP_ID";
	public const string TapJoy_Android_Key = "YOUR_TAPJOY_ANDROID_SECRET_KEY";

	public const string TapJoy_IOS_PRE_ID = "YOUR_TAPJOY_IOS_PRE_ID";
	public const string TapJoy_IOS_ID = "YOUR_TAPJOY_IOS_APP_ID";
	public const string TapJoy_IOS_Key = "YOUR_TAPJOY_IOS_SECRET_KEY";
}
