/*
 * Handles server replies for event-shop rewards, the Trojan event and the Glory hall battles. Each
 * handler reads a result byte. On zero it reads the rest of the buffer in the server's order,
 * updates Main.SaveData and then the event UIs; nonzero results go to NetFailResult.
 * RcvMsg_022_002 can send SendMsg_022_003 when the saved battle array fails IsLegel, and
 * RcvMsg_022_003 stores the array that comes back. RcvMsg_030_002 hands the fight to
 * FightDataManager, and RcvMsg_030_003 later applies the result, rewards and analytics events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LanmeLor.Memory;
using Debug = UnityEngine.Debug;

public partial class NetManage : MobileNetBase,IGameReStart {
	#region Rcv
	/// <summary>
	/// [vC022001] 佈陣設置
	/// </summary>
	void RcvMsg_022_001(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0) 
		{
			// rews is used as an item id for both the table lookup and AddCommItem.
			ushort rews = msg.ReadUShort();//封包裡面有幾種獎勵
			byte type = msg.ReadByte();//獎勵類型  金幣 1 寶箱獎勵 2
			int money = msg.ReadInt();
			RNet_StruggleReward CS_Reward = new RNet_StruggleReward();CS_Reward.Deserialize(msg);
			// Each flag entry is a ushort id followed by a bool state. All flags are read before
			// the reward branch, so the buffer is fully consumed in either case.
			byte flagLength = msg.ReadByte();//打過海賊後flag發生改變要寫loc存旗標   一定有值
			for(int i = 0;i < flagLength;i++)
			{
				ushort flag = msg.ReadUShort();
				bool Now    = msg.ReadBool();
				Main.SaveData.FlagS.SetFlag_Infinity(flag,Now);
			}
			
			//*****判斷打寶箱還打金幣寶箱***
			ItemData imd = Main.TableManager.GetItemData(rews);
			// An item whose Parm1 is 2 routes to the treasure list; any other value adds the item
			// directly. The same test below picks which message box to show.
			if (imd.Parm1 != 2)//金幣
			{
				GlobalFunction.AddCommItem(rews, type);
			}else
			{
				Main.SaveData.GetStruggleReward(CS_Reward);
			}
			
			//****設置獎勵***
			if (money >= 0)
			{
				// A negative money value leaves the saved coin count unchanged; zero or more
				// replaces it.
				Main.SaveData.Trojan.Item.Coin = money;
			}
			// A UnityEngine object tests false when null or destroyed, so the shop refreshes only
			// while it exists.
			if (Main.UIManager.UIEventShop)
			{
				Main.UIManager.UIEventShop.RefreshNowShop();
			}
			//*****打開訊息框提示玩家已取得*****

			if (Main.TableManager.GetItemData(rews).Parm1 != 2) 
			{
				GlobalFunction.MessageBox("訊息",CONSTSTRING.UI_EVENTSHOP_ENOUGH_COIN);
			}
			else 
			{
				GlobalFunction.MessageBox( CS_Reward.TreasureS,true,false );
			}
		}
		else
		{
			NetFailResult(22,1,result,msg);
		}
	}


	/// <summary>
	/// [vC022003] 詢問特洛伊木馬
	/// </summary>
	void RcvMsg_022_002(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0)
		{
			RNet_TrojanMatch mTrojanRace = new RNet_TrojanMatch();
            mTrojanRace.Deserialize(msg);

			Main.UIManager.UIEventMenu.SetTrojanData(mTrojanRace);

			Main.UIManager.UIEventMenu.refreshToTrojan = false;
		
			// When the saved array fails IsLegel, the best array is computed and sent to the
			// server. The reply arrives in 022_003, which stores it.
			if(!Main.SaveData.Trojan.Battle.BattleArray.IsLegel())
			{
			    RDBTrojanBattleArray array = Main.SaveData.GetBestTrojanBattleArray();
			    SendMsg_022_003(array);
			}

		}
		else
		{
			NetFailResult(22,2,result,msg);
		}
	}

	/// <summary>
	/// [vC022005] 特洛伊木馬佈陣攻擊
	/// </summary>
	void RcvMsg_022_003(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0) 
		{
			// The buffer holds the save-data form first and the menu form second; both are read in
			// that order.
			RDBTrojanBattleArray RDBTrojanBattleArray = new RDBTrojanBattleArray();RDBTrojanBattleArray.Deserialize(msg);

            RNet_TrojanBattleArray TrojanBattleArray = new RNet_TrojanBattleArray(); TrojanBattleArray.Deserialize(msg);
            Main.SaveData.Trojan.Battle.BattleArray = RDBTrojanBattleArray;
            Main.UIManager.UIEventMenu.SetTrojanBattle(TrojanBattleArray);

            // The Trojan content is redrawn only while the menu is open, but the battle data is
            // set either way.
            if (Main.UIManager.UIEventMenu.Opened)
            {
                Main.UIManager.UIEventMenu.UpdateTrojanContent();
            }

		}
		else
		{
			NetFailResult(22,3,result,msg);
		}
	}
	/// <summary>
	/// [vc022004] 快速組建隊伍
	/// </summary>
	void RcvMsg_022_004(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		if (result == 0) {
			// GodferFlag 1 reads a full Trojan item. GodferFlag 2 reads a double for the next
			// battle time and clears Send22_4_2. Any other value reads nothing after the gold.
			byte GodferFlag = msg.ReadByte();
			int NowGold = msg.ReadInt();
			Main.SaveData.Gold = NowGold;
			//***代表是木馬內的快速組隊***
			if (GodferFlag == 1) {
				RDBTrojanItem mWoodenhorseitem = new RDBTrojanItem ();
				mWoodenhorseitem.Deserialize (msg);
				Main.SaveData.Trojan.Item = mWoodenhorseitem;
			} else if (GodferFlag == 2) {
				double battleTime = msg.ReadDouble ();
				Main.SaveData.Trojan.Battle.NextBattleTime = battleTime;
				Main.UIManager.UIEventMenu.Send22_4_2 = false;
			}
			// UI 14 is closed only when the message box exists and is open.
			if (Main.UIManager.UIMessageBox != null && Main.UIManager.UIMessageBox.Opened) {	
				Main.UIManager.CloseGameUI (14);}
		} else {
			NetFailResult (22, 4, result, msg);
		}
	}


	/// <summary>
	/// [vC022006] 特洛伊木馬過去記錄
	/// </summary>
	void RcvMsg_022_005(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0) 
		{
			RTrojan_BattleHistory mHistory = new RTrojan_BattleHistory();
            mHistory.Deserialize(msg);

			Main.UIManager.UIEventMenu.refreshToTrojan = false;
			// The history is cached even when the menu is closed; the tab switches only when it is
			// open.
			Main.SaveData.cachedHistory = mHistory;
            if (Main.UIManager.UIEventMenu.Opened)
            {
                Main.UIManager.UIEventMenu.ChangeTroajnTab(UI_EventMenu.ETrojanTab.Past);
            }
		}
		else
		{
			NetFailResult(22,5,result,msg);
		}
	}
	#endregion

	#region Rcv
	/// <summary>
	/// [vC030001] 光榮殿堂詢問挑戰隊伍
	/// </summary>
	void RcvMsg_030_001(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0) 
		{
			RNet_GloryBattleS RGloryBattleS = new RNet_GloryBattleS();
			RNet_GloryTreasureS RGloryTreasureS = new RNet_GloryTreasureS();
			// The battle list precedes the treasure list in the buffer.
			RGloryBattleS.Deserialize(msg);
			RGloryTreasureS.Deserialize(msg);
			
			// A copy made by CloneTo is saved, while the parsed object itself goes to the menu.
			Main.SaveData.GloryBattleID = RGloryBattleS.CloneTo();
			Main.UIManager.UIEventMenu.GetChallengerInfoFromServer(RGloryBattleS,RGloryTreasureS);
			Main.UIManager.UIEventMenu.Refresh();
		}
		else
		{
			NetFailResult(30,1,result,msg);
		}
	}
	
	/// <summary>
	/// [vC030002] 光榮殿堂攻擊全員隊伍
	/// </summary>
	void RcvMsg_030_002(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0) 
		{
			// PvpStatus stays Glory until 030_003 resets it to None.
			Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.Glory;
			byte winFlag = msg.ReadByte();//獲勝標記
            RNet_Pvpinfo WinInfo = new RNet_Pvpinfo(); WinInfo.clear();WinInfo.Deserialize(msg);//請求戰鬥資訊
			
			Main.SaveData.FlagS.SetFlag_Temporary(20001);
            Main.UIManager.UIEventMenu.UpdateInfo();
            Main.FightDataManager.ViewCity(FightDataManage.Kind.GloryBattle, WinInfo, FightDataManage.ExitKind.None);
		}
		else
		{
			NetFailResult(30,2,result,msg);
		}
	}
	
	/// <summary>
	/// [vC030003] 光榮殿堂結果
	/// </summary>
	void RcvMsg_030_003(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0) 
		{
			Main.FightDataManager.PvpStatus = FightDataManage.PvpKind.None;

			RNet_GloryBattleS RGloryBattleS = new RNet_GloryBattleS();
			RNet_GloryTreasureS RGloryTreasureS = new RNet_GloryTreasureS();
			// The treasure object is created here but filled only near the end of the buffer,
			// after the troop data.
			RGloryBattleS.Deserialize(msg);
			
			Main.SaveData.GloryBattleID = RGloryBattleS.CloneTo();

			RNet_Reward Total_Reward = new RNet_Reward();Total_Reward.Deserialize(msg);//戰鬥及獎勵
			
			Main.SaveData.TroopS.IS_TroopOverMax = msg.ReadBool();//是否已有排程
			byte LeghtTable = msg.ReadByte();// 已有技能石合成表要更新
			// Each entry writes CreateRowInfo[i] by position, so CreateRowInfo must have at least
			// LeghtTable entries.
			for (int i=0;i<LeghtTable;i++)
			{
				Main.SaveData.TroopS.CreateRowInfo[i].CreateTime = msg.ReadDateTime();
			}

			// The level event is logged only when the level differs from the saved one and the SDK
			// is initialized.
			if(Total_Reward.LV != Main.SaveData.Lv)
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("fb_description", "Glory fight cause player lv changed");
				if(FB.IsInitialized)
	            {
					FB.AppEvents.LogEvent("Player Levels Achieved", Total_Reward.LV, dic);
	            }
			}

			GlobalFunction.HaveRankDragon_By_Flags();
            
			RClinet_Reward mNowReward = new RClinet_Reward();
            // Deltas are taken against the save data before GetBattleRewardByTreasure overwrites
            // it. For example, a saved Food of 100 and a server total of 150 give 50. Moving this
            // after the update would give 0.
            mNowReward.AddPoint  = Total_Reward.AddPoint - (int)Main.SaveData.GloryScore;
			mNowReward.Food      = Total_Reward.Food     - Main.SaveData.Food;
			mNowReward.Stone     = Total_Reward.Stone    - Main.SaveData.Stone;
			mNowReward.NewMoney  = Total_Reward.Money    ;
			mNowReward.OldMoney  = Main.SaveData.Gold    ;
			mNowReward.ItemID    = Total_Reward.ItemID   ;
			// The item gain is the server's total minus the count currently held, narrowed by
			// Int_To_Byte.
			mNowReward.ItemNum   = GlobalFunction.Int_To_Byte(Total_Reward.ItemNum-GlobalFunction.GetItemNums(Total_Reward.ItemID));
			mNowReward.OldLV     = Main.SaveData.Lv;
			mNowReward.NewLV     = Total_Reward.LV;
			mNowReward.OldExp    = Main.SaveData.Exp;
			mNowReward.NewExp    = Total_Reward.Exp;
			mNowReward.res       = Main.FightDataManager.CanGetResData;
			// An ID of 0 gives ChestKind 0. Species 8, 9, 12, 13, 14 and 17 give 1, and any other
			// species gives 2. For example, an item of species 13 becomes 1.
			for (int i = 0; i < Total_Reward.TreasureS.Length; i++) 
			{
				if (Total_Reward.TreasureS [i].ID == 0) //沒贏
				{
					Total_Reward.TreasureS [i].ChestKind = 0;
				} 
				else if (Main.TableManager.GetItemData (Total_Reward.TreasureS [i].ID).Species == 8) //裝備類寶箱
				{
					Total_Reward.TreasureS [i].ChestKind = 1;
				} 
				else if (Main.TableManager.GetItemData (Total_Reward.TreasureS [i].ID).Species == 9) //魔法類寶箱
				{
					Total_Reward.TreasureS [i].ChestKind = 1;
				} 
				else if (Main.TableManager.GetItemData (Total_Reward.TreasureS [i].ID).Species == 12) //石頭類寶箱
				{
					Total_Reward.TreasureS [i].ChestKind = 1;
				} 
				else if (Main.TableManager.GetItemData (Total_Reward.TreasureS [i].ID).Species == 13) //糧食類寶箱
				{
					Total_Reward.TreasureS [i].ChestKind = 1;
				} 
				else if (Main.TableManager.GetItemData (Total_Reward.TreasureS [i].ID).Species == 14) //木頭類寶箱
				{
					Total_Reward.TreasureS [i].ChestKind = 1;
				} 
				else if (Main.TableManager.GetItemData (Total_Reward.TreasureS [i].ID).Species == 17) //金幣類寶箱
				{
					Total_Reward.TreasureS [i].ChestKind = 1;
				} 
				else
				{
					Total_Reward.TreasureS [i].ChestKind = 2;
				}
			}
			// The treasures are copied only after ChestKind is set on each entry.
			mNowReward.CopyTreasure (Total_Reward.TreasureS);
			
			//***重新更新玩家使用者資料資料***
			Main.SaveData.GetBattleRewardByTreasure(Total_Reward, true);//服務器更新用戶數據
			// The troop data, treasures, magic bottles, morale and morale time follow the reward
			// in this exact order.
			Main.SaveData.TroopS.DeserializeNowTroop(msg);
			
			RGloryTreasureS.Deserialize(msg);//重新更新殿堂寶箱內容
            Main.SaveData.MagicBottleNum = msg.ReadByte();//魔力瓶數量
            Main.SaveData.GeneralBag.Morale = msg.ReadByte();
			Main.SaveData.GeneralBag.AddMoraleTime = msg.ReadDateTime();
			Main.UIManager.UIEventMenu.GetChallengerInfoFromServer(RGloryBattleS,RGloryTreasureS);
			Main.UIManager.UIEventMenu.Refresh();
			Main.FightDataManager.ShowBattleCount(mNowReward);//顯示戰鬥畫面

            // GoogleAnalytics設置 光榮對戰糧食戰 取得的糧食和礦物
            if (mNowReward.Food > 0)
            {
                // Only positive deltas are logged.
                GoogleAnalytics.instance.LogEvent("War", "取得糧食", "進行活動", "光榮之爭勝利取得糧食", mNowReward.Food, null);
            }
            if (mNowReward.Stone > 0)
            {
                GoogleAnalytics.instance.LogEvent("War", "取得礦物", "進行活動", "光榮之爭勝利取得礦物", mNowReward.Stone, null);
            }

            // GoogleAnalytics設置 光榮對戰糧食戰 寶箱取得三種資源的數量
            if (Total_Reward.TreasureS != null && Total_Reward.TreasureS.Length > 0)
            {
                // 統計資料
                int treasureFood = 0;
                int treasureStone = 0;
                int treasueDiamond = 0;
                // Treasure amounts are summed by Kind 2, 3 and 4; other kinds are not counted.
                foreach (var item in Total_Reward.TreasureS)
                {
                    if (item.Kind == 2)      //糧食
                    {
                        treasureFood += item.Num;
                    }
                    else if (item.Kind == 3) //礦石
                    {
                        treasureStone += item.Num;
                    }
                    else if (item.Kind == 4) //鑽石
                    {
                        treasueDiamond += item.Num;
                    }
                }

                if (treasureFood > 0)
                    GoogleAnalytics.instance.LogEvent("War", "取得糧食", "進行活動", "光榮之爭寶箱取得糧食", treasureFood, null);
                if (treasureStone > 0)
                    GoogleAnalytics.instance.LogEvent("War", "取得礦物", "進行活動", "光榮之爭寶箱取得礦物", treasureStone, null);
                if (treasueDiamond > 0)
                    GoogleAnalytics.instance.LogEvent("War", "取得鑽石", "進行活動", "光榮之爭寶箱取得鑽石", treasueDiamond, null);
            }
            
            // GoogleAnalytics設置 光榮對戰糧食戰
            {
                // FightResult is read after ShowBattleCount. Score_Time is divided by 20 with
                // integer division, so 45 logs 2.
                RNet_FightResult battleResult = UI_BattleCount.FightResult;
                if (battleResult.Win)
                {
                    Hashtable dimension = new Hashtable();
                    dimension.Add("cd4*", string.Format("龍等級({0})", Main.SaveData.DrogenLv));
                    dimension.Add("cd6*", string.Format("玩家等級({0})", Main.SaveData.Lv));
                    GoogleAnalytics.instance.LogEvent("War", "戰鬥次數", "進行活動", "光榮戰役成功", UI_BattleCount.FightResult.Score_Time / 20, dimension);
                }
                else
                {
                    Hashtable dimension = new Hashtable();
                    dimension.Add("cd4*", string.Format("龍等級({0})", Main.SaveData.DrogenLv));
                    dimension.Add("cd6*", string.Format("玩家等級({0})", Main.SaveData.Lv));
                    GoogleAnalytics.instance.LogEvent("War", "戰鬥次數", "進行活動", "光榮戰役失敗", UI_BattleCount.FightResult.Score_Time / 20, dimension);
                }
            }

		}
		else
		{
			NetFailResult(30,3,result,msg);
		}
	}
	/// <summary>
	/// [vC030004] 光榮殿堂排行榜
	/// </summary>
	void RcvMsg_030_004(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0) 
		{
			ushort len = msg.ReadUShort();
			RNet_Rank[] RankS;

            //排除一些不需要顯示排行的資料
            List<RNet_Rank> tmpRankList = new List<RNet_Rank>();

			// A zero count goes straight to the no-data callback.
			if (len > 0) 
			{
				RankS = new RNet_Rank[len];
				for (int i=0;i<RankS.Length;i++)
				{
					RankS[i] = new RNet_Rank();
					RankS[i].Deserialize(msg);
				}

				// The player's index follows all rank entries and is passed on as read; the
				// filtering below does not change it.
				int mMyIndex = msg.ReadInt();

                //剔除指定的資料
                for (int i = 0; i < RankS.Length; i++)
                {
                    // Entries with PointS above 0 are kept, and a zero-point entry is kept only if
                    // it is the player's own. For example, points 10, 0 and 0, where the second
                    // entry is the player's, keep two entries.
                    if (RankS[i].PointS > 0)
                        tmpRankList.Add(RankS[i]);
                    else if (RankS[i].UserID == Main.SaveData.UserID)    //排除0分的資料，但有可以保留自己的資料
                        tmpRankList.Add(RankS[i]);
                }

                RankS = tmpRankList.ToArray();
                // The count is taken again after filtering. If nothing remains, the no-data
                // callback runs instead.
                len = GlobalFunction.Int_To_Ushort(tmpRankList.Count);

                if(len > 0)
				    Main.MainSceneManager.CatchEventRankDataFromServer(0,RankS,len,mMyIndex);
                else
                    Main.MainSceneManager.CatchEventRankDataFromServerNodata();

			} else {
				Main.MainSceneManager.CatchEventRankDataFromServerNodata();}
		}
		else
		{
			NetFailResult(30,4,result,msg);
		}
	}
	#endregion
}
