/*
 * Handles server replies for guild, skill, hero-coin, equipment-merge, item-sale and chat
 * messages. Most handlers read a result byte first; zero means success, and the rest of the buffer
 * is then read in a fixed order, stored into Main.SaveData and pushed to the matching UI. Nonzero
 * codes mostly go to NetFailResult, though a few handlers only log or ignore them. Several
 * handlers send a follow-up request (SendMsg_019_004, SendMsg_021_002) or defer state changes into
 * animation callbacks. RcvResult_017 maps guild status codes to UI reactions and reports whether
 * it recognized the code.
 */
using System;
using LanmeLor.Memory;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Vec3 = UnityEngine.Vector3;

public partial class NetManage : MobileNetBase, IGameReStart {

	#region  Rcv
	/// <summary>
	/// [vc020103]公會資訊
	/// </summary>
	void RcvMsg_017_034(ByteArrayBuffer msg)
	{
		// The buffer is read sequentially, so every read below must follow the server's field
		// order. Reading the gold before the guild info would misparse both.
		byte Result = msg.ReadByte();

		if (Result == 0){

			RNet_GuildInfo RGuildInfo = new RNet_GuildInfo();RGuildInfo.Deserialize(msg);
			Main.SaveData.GuildInfo = RGuildInfo;
			Main.SaveData.Gold      = msg.ReadInt();

			// The guild story UI may not be open; the challenge time is refreshed only when it
			// exists.
			if (Main.UIManager.UIGuildStory != null){	
				Main.UIManager.UIGuildStory.FreshLimitChallengeTime();}//更新挑戰時間

			AddDiamondCostTimes();
		} else {
			NetFailResult(17,34,Result,msg);
		}
	}

	/// <summary>
	/// [vc020201] 協助挑戰
	/// </summary>
	void RcvMsg_017_035(ByteArrayBuffer msg)
	{
		byte Result = msg.ReadByte();
		
		if (Result == 0){
			// BoxType selects how the rewards are shown. Types 1 and 2 stamp their own value into
			// each treasure's ChestKind and open a message box. Type 3 redraws one task chest at
			// slot Index. Any other value stops after the save data update.
			byte BoxType   = msg.ReadByte();//14寶箱跑馬燈
			byte Index     = msg.ReadByte();

			// The reward is read before the guild info because that is the order in the buffer.
			RNet_StruggleReward CS_Reward = new RNet_StruggleReward();CS_Reward.Deserialize(msg);

			RNet_GuildInfo RGuildInfo = new RNet_GuildInfo();RGuildInfo.Deserialize(msg);
			Main.SaveData.GuildInfo    = RGuildInfo;
			if (Main.UIManager.UIGuildStory != null){
				Main.UIManager.UIGuildStory.FreshGoldTreasure();
				Main.UIManager.UIGuildStory.FreshNormalTreasure();
				Main.UIManager.UIGuildStory.FreshChallengeTreasure();}

			// Rewards reach the save data for every BoxType, before the display branch runs.
			Main.SaveData.GetStruggleReward(CS_Reward);

			if (BoxType==1){

				for (int i=0;i<CS_Reward.TreasureS.Length;i++)
				{CS_Reward.TreasureS[i].ChestKind=1;}

				GlobalFunction.MessageBox(CS_Reward.TreasureS,true); return;
			}

			if (BoxType==2){
				
				for (int i=0;i<CS_Reward.TreasureS.Length;i++)
				{CS_Reward.TreasureS[i].ChestKind=2;}

				GlobalFunction.MessageBox(CS_Reward.TreasureS,true); return;
			}

			//*******任務寶箱*******
			if (BoxType==3){

				//****戰鬥頁面有顯示，任務頁面才重生寶箱/ 結算頁面寶箱由Main.SaveData.GetStruggleReward 處理/****
				if (Main.UIManager.UIGuildStory != null){if (CS_Reward.TreasureS.Length>0){

					// Only the first treasure is drawn, and only when the list is non-empty and
					// the guild story UI exists. An empty list leaves the slot untouched.
					Main.UIManager.UIGuildStory.DrawTreasure(Index,CS_Reward.TreasureS[0].ID,
					                                         CS_Reward.TreasureS[0].Num,CS_Reward.TreasureS[0].Kind);}}

				return;
			}
		}else{
			NetFailResult(17,35,Result,msg);
		}
	}

	/// <summary>
	/// Returns true for codes 150 to 160 and false for anything else, so the caller can fall back
	/// to other handling. Codes 150, 154, 156, 157 and 158 are accepted without any action. Codes
	/// 152 and 153 share one branch. Codes 151 and 160 both resend 017_012 with (true,false).
	/// </summary>
	bool RcvResult_017(int result) {
		UnityEngine.Debug.Log("Rcv 017 : "+result);
		switch (result) {
			case 150: { } break;
			case 151: {  SendMsg_017_012(true,false);} break;
			
			case 152:
			case 153: {  Main.UIManager.ShowGameUI(14,true,false);//[vc020003]公會已滿
				Main.UIManager.UIMessageBox.Setup("公會訊息","此公會已滿",true); } break;
			
			case 154: {  } break;
			case 155: {  Main.UIManager.UIGuildInfo.Act_RcvResult_155(); } break;//申請其他公會
			case 156: {  } break;
			case 157: {  } break;
			case 158: {  } break;

			case 159: {  Main.UIManager.ShowGameUI(14,true,false);//[vc020004]公會已滿
				Main.UIManager.UIMessageBox.Setup("公會訊息","此公會已滿",true); } break;

			case 160: {  SendMsg_017_012(true,false); } break;//公會已建立
			
			default: {
				return false;}
		}
		return true;
	}
	/// <summary>
	/// [vc018001] 初始技能
	/// </summary>
	void RcvMsg_018_001(ByteArrayBuffer msg)
	{
		// A nonzero result only logs a warning, so the saved skills keep their previous value.
		byte Result = msg.ReadByte();

		if (Result == 0) 
		{
			RDBSkillS RSkillS = new RDBSkillS();
			RSkillS.Deserialize(msg);
			Main.SaveData.Skills = RSkillS;
		}
		else
		{
			Debug.LogWarning("英雄硬幣爆炸啦!!");
		}
	}
    /// <summary>
    /// [v7.001] 技能資訊
    /// </summary>
    void RcvMsg_018_002(ByteArrayBuffer msg)
    {
        byte result = msg.ReadByte();

        if (result == 0)
        {
            // A ushort count precedes the entries, so up to 65535 skill infos are deserialized one
            // after another.
            int len = msg.ReadUShort();
            RDBSkillInfo[] infos = new RDBSkillInfo[len];
            for (int i = 0; i < len; i++)
            {
                infos[i] = new RDBSkillInfo();
                infos[i].Deserialize(msg);
            }

            Debug.Log(infos);
        }
    }

	/// <summary>
	/// [v8.001] 升級龍交醬技能等級
	/// </summary>
	void RcvMsg_018_010(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0)
        {
			byte Lv      = msg.ReadByte();
            int newStone = msg.ReadInt();
            int newGold  = msg.ReadInt();

            // Level, stone and gold replace the saved values outright rather than being added to
            // them.
            Main.SaveData.DSkillLv = Lv;
            Main.SaveData.Stone    = newStone;
            Main.SaveData.Gold     = newGold;
			if (MainSceneManager.SkillLaunchData != null)
			{
				MainSceneManager.SkillLaunchData = null;
			}

			Main.UIManager.UIDSkill.RefreshDSkillUpInfo();
			GlobalFunction.ReFreshMainUI(false);
			// SaveSkillSlot runs first. Then the first OldSkillLaunchData entry with Index 1, 2 or
			// 3 takes its ID and LV from the same position in TmpSkillLaunchData, if the LVs
			// differ. The loop stops at that first match either way, so TmpSkillLaunchData must be
			// at least as long as that position. kindRefresh is 1 only inside this block and is
			// reset to 0 afterwards.
			MainSceneManager.kindRefresh = 1;
			if(MainSceneManager.kindRefresh==1)
			{
				GlobalFunction.SaveSkillSlot();
				if(MainSceneManager.OldSkillLaunchData!=null)
				{
					for(int i=0;i<MainSceneManager.OldSkillLaunchData.Length;i++)
					{
						if(MainSceneManager.OldSkillLaunchData[i].Index==1 || MainSceneManager.OldSkillLaunchData[i].Index==2 || MainSceneManager.OldSkillLaunchData[i].Index==3)
						{
							if(MainSceneManager.OldSkillLaunchData[i].LV!=MainSceneManager.TmpSkillLaunchData[i].LV)
							{
								MainSceneManager.OldSkillLaunchData[i].ID = MainSceneManager.TmpSkillLaunchData[i].ID;
								MainSceneManager.OldSkillLaunchData[i].LV = MainSceneManager.TmpSkillLaunchData[i].LV;
							}
							break;
						}
					}
				}
				MainSceneManager.kindRefresh = 0;

			}
			AddDiamondCostTimes();

		}
		else
		{
			NetFailResult(18,10,result,msg);
		}
	}
	/// <summary>
	/// [v19.001] 英雄硬幣資訊
	/// </summary>
	void RcvMsg_019_001(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		if (result == 0) {
			RDBHeroCoinBag hcb = new RDBHeroCoinBag();
			hcb.Deserialize(msg);
			Main.SaveData.CoinBag = hcb;
			// EndOpen is called only after the new bag is stored, so the hero coin UI reads the
			// fresh data.
			Main.UIManager.UIHeroCoin.EndOpen();
		}
	}
	
	/// <summary>
	/// [v19.002] 召喚英雄
	/// </summary>
	void RcvMsg_019_002(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();

		if (result == 0) 
        {
			// The hero index comes before the bag in the buffer.
			byte heroIndex = msg.ReadByte();

            // The bag is stored before the animation starts, so the callback below sees the
            // updated CoinS levels.
            RDBHeroCoinBag hcb = new RDBHeroCoinBag();
            hcb.Deserialize(msg);
            Main.SaveData.CoinBag = hcb;
			
			// UI 53 is shown before UIHeroCoinBattle is used.
			Main.UIManager.ShowGameUI(53);

			Main.UIManager.UIHeroCoinBattle.PlayGetHero(
                heroIndex, delegate()
            {
                // Runs after the summon animation. With no hero set as default (index 0), slots 1
                // to 10 are scanned. The loop stops at the first slot with Lv of 1 or more,
                // and one 019_004 request is sent for that slot. CoinS must have at
                // least 11 entries.
                if (Main.SaveData.CoinBag.DefCoinIdx == 0)  //若設定欄為空，則自動帶入
                {
                    for (byte i = 1; i < 11; i++)
                    {
                        if (Main.SaveData.CoinBag.CoinS[i].Lv >= 1)
                        {
                            Main.SaveData.CoinBag.DefCoinIdx = i;
                            Main.NetManage.SendMsg_019_004(i);
                            Main.UIManager.UIHeroCoin.CoinIndex = i - 2;
                            Main.UIManager.UIHeroCoin.UpdateInfo();
                            break;
                        }
                    }
                }
                else
                {
                    Main.UIManager.UIHeroCoin.ShowHero();
                }
			});
		}
	}
	/// <summary>
	/// [v19.003] 強化英雄
	/// </summary>
	void RcvMsg_019_003(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();

		if (result == 0) 
		{
			// The new bag is parsed here but stored only in the callback. This lets lvUp compare
			// the stored level with the new one; storing it first would always make lvUp false.
			RDBHeroCoinBag hcb = new RDBHeroCoinBag();
			hcb.Deserialize(msg);
			byte heroIndex = msg.ReadByte();/*********英雄*********/
            ushort consume = msg.ReadUShort();/***********英雄硬幣************/
            // For example, a stored Lv of 2 and a new Lv of 3 give lvUp true, leading to ShowHero
            // and the skill slot refresh. Equal levels lead to ShowHeroIntensify.
            bool lvUp = Main.SaveData.CoinBag.CoinS[heroIndex].Lv < hcb.CoinS[heroIndex].Lv;/***********跟資料庫英雄等級比較有否升級************/
			
			Main.UIManager.ShowGameUI(53);

			Main.UIManager.UIHeroCoinBattle.PlayHeroIntensify(
                heroIndex, consume, 
                delegate()
                {
                    Main.SaveData.CoinBag = hcb;
                    if (lvUp)
                    {
                        Main.UIManager.UIHeroCoin.ShowHero();
						// This is the same slot refresh as in 018_010, with kindRefresh set to 3
						// for its duration.
						MainSceneManager.kindRefresh = 3;
						if(MainSceneManager.kindRefresh==3)
						{
							GlobalFunction.SaveSkillSlot();
							if(MainSceneManager.OldSkillLaunchData!=null)
							{
								for(int i=0;i<MainSceneManager.OldSkillLaunchData.Length;i++)
								{
									if(MainSceneManager.OldSkillLaunchData[i].Index==1 || MainSceneManager.OldSkillLaunchData[i].Index==2 || MainSceneManager.OldSkillLaunchData[i].Index==3)
									{
										if(MainSceneManager.OldSkillLaunchData[i].LV!=MainSceneManager.TmpSkillLaunchData[i].LV)
										{
											MainSceneManager.OldSkillLaunchData[i].ID = MainSceneManager.TmpSkillLaunchData[i].ID;
											MainSceneManager.OldSkillLaunchData[i].LV = MainSceneManager.TmpSkillLaunchData[i].LV;
										}
										break;
									}
								}
							}
							MainSceneManager.kindRefresh = 0;
						}
                    }
                    else
                    {
                        Main.UIManager.UIHeroCoin.ShowHeroIntensify();
                    }
                });
		}
	}
	/// <summary>
	/// [v19.004] 設定出陣英雄
	/// </summary>
	void RcvMsg_019_004(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();

		if (result == 0) 
		{
			// Only the default index changes; the rest of the saved bag stays as it was.
			byte defCoin = msg.ReadByte();
			Main.SaveData.CoinBag.DefCoinIdx = defCoin;

			Main.UIManager.UIHeroCoin.ShowHero();
		}
	}

	/// <summary>
	/// [v20.001] 裝備穿戴資訊
	/// </summary>
	void RcvMsg_020_001(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		if (result == 0) 
		{
			// A byte count limits the list to 255 pairs. Each pair is the wearer byte followed by
			// the item id.
			byte len = msg.ReadByte();
			byte tmp = 0;
			ushort id = 0;
			for (int i = 0; i < len; i++)
			{
				tmp = msg.ReadByte();
				id = msg.ReadUShort();//穿戴裝備Index 701 開始

				// Item ids begin at 701, so id 701 writes ItemAy[0] and id 705 writes ItemAy[4].
				// An id below 701, or past the array's end, throws.
				Main.SaveData.Equipment.ItemAy[id-701].WhoEquip = tmp;
			}
		}
		else
		{
			NetFailResult(20,1,result,msg);
		}
	}
	/// <summary>
	/// [v20.002] 合成裝備
	/// </summary>
	void RcvMsg_020_002(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();
		
		if (result == 0) 
		{
			// Seltype decides which UI plays the merge effect: 0 uses the merge UI and 1 uses the
			// inventory. Other values skip both, and the rest of the method still runs.
			byte Seltype = msg.ReadByte();
			ushort EqiID = msg.ReadUShort();
			ushort itemID = msg.ReadUShort();
			int num = msg.ReadInt();
			int gold = msg.ReadInt();
			
			//***合成資料參數送回到flag***
			RDBFlagTmpType MergeFlag = new RDBFlagTmpType();
			// The merge flag's event id and status follow the gold in the buffer and are stored as
			// a temporary flag.
			MergeFlag.EvntID      = msg.ReadUShort();
			MergeFlag.EvntStatus  = msg.ReadInt();
			Main.SaveData.FlagS.SetFlag_Temporary(MergeFlag);
			
			Main.SaveData.Gold = gold;
			// The item count is set to num as sent by the server, not increased by it.
			GlobalFunction.SetupItemNums(itemID,num);
			Main.SaveData.Equipment.AddEquipment(EqiID, 1);
			
			//***留後路方法***
			if (Main.UIManager.UIMerge == null)
			{
				// When UIMerge is null, UI 60 is shown and then closed at once. Case 0 below uses
				// UIMerge directly.
				Main.UIManager.ShowGameUI(60, false);//顯示合成介面
				Main.UIManager.CloseGameUI(60);
			}
			UI_PlayerInventory.Clear_Already_See_Mail();
			switch (Seltype) 
			{
			case 0:
			{
				Main.UIManager.UIMerge.DecMergeMaterialItem();
				// The callback runs after the light effect. It reloads the merge view for the
				// currently selected debris and refreshes the main UI and the inventory resources.
				Main.RenderManager.ShowLightObject (100, 1, Main.UIManager.UIMerge.gameObject.transform.position + new Vec3 (0, 0, -0.1F), Main.UIManager.UIMerge.gameObject.transform.position + new Vec3 (0, 0, -0.1F), delegate() 
				                                    {
					Main.UIManager.UIMerge.LoadMergeItem((ushort)Main.UIManager.UIMerge.CurSeltDebrisID);
					GlobalFunction.ReFreshMainUI(false);
					if (Main.UIManager.UIPlayerInventory != null)
					{
						Main.UIManager.UIPlayerInventory.LoadPlayerResources();
					}
				}, Main.UIManager.UIMerge.gameObject);
				// The gain is recorded with 60 here and with 12 in case 1, alongside the equipment
				// id.
				Main.UIManager.UIMerge.MGI = new MergeGainItem(60, EqiID);//cheat紀錄
			}
				break;
			case 1:
			{
				Main.UIManager.UIPlayerInventory.DecMergeMaterialItem();
				Main.RenderManager.ShowLightObject (97, 1, Main.UIManager.UIPlayerInventory.gameObject.transform.position + new Vec3 (0, 0, -0.1F), Main.UIManager.UIPlayerInventory.gameObject.transform.position + new Vec3 (0, 0, -0.1F), delegate() 
				                                    {
					Main.UIManager.UIPlayerInventory.LoadSelectSummonItem(EqiID);
					GlobalFunction.ReFreshMainUI(false);
					if (Main.UIManager.UIPlayerInventory != null) {
						Main.UIManager.UIPlayerInventory.LoadPlayerResources();
					}
				}, Main.UIManager.UIPlayerInventory.gameObject);
				Main.UIManager.UIPlayerInventory.MGI = new MergeGainItem(12, EqiID);//cheat紀錄
			}
				break;
			}
			//***顯示物品休息室***
			if (Main.UIManager.UIPlayerInventory != null) 
			{
				// The inventory is reloaded whenever it is open, whatever the Seltype.
				Main.UIManager.UIPlayerInventory.LoadUI();
			}
			AddDiamondCostTimes();
		} 
		else 
		{
			NetFailResult(20,2,result,msg);
		}
	}
	
	/// <summary>
	/// [v20.003] 取得出售價錢
	/// </summary>
	void RcvMsg_020_003(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();

		if (result == 0) 
		{
			ushort sellItem = msg.ReadUShort();/*******出售物品編號*******/
			byte sellNum    = msg.ReadByte();/*******出售數量*******/
			
			// The sold item's entry in ItemS2 is set to sellNum. The item received in return is
			// then set through SetupItemNums.
			Main.SaveData.ItemS2.SetupItem(sellItem,sellNum);
			
			ushort itemID = msg.ReadUShort();
			byte itemNums = msg.ReadByte();
			
			GlobalFunction.SetupItemNums(itemID,itemNums);
			UI_PlayerInventory.Clear_Already_See_Mail();
			//*************開啓只有刷新英雄物品用***********************
			Main.RenderManager.ShowLightObject (100, 1, Main.UIManager.UIPlayerInventory.gameObject.transform.position + new Vec3 (0, 0, -0.1F),            
			                                    Main.UIManager.UIPlayerInventory.gameObject.transform.position + new Vec3 (0, 0, -0.1F), delegate() 
			                                    {Main.UIManager.UIPlayerInventory.RefreshUI(); },Main.UIManager.UIPlayerInventory.gameObject);
			Main.UIManager.UIPlayerInventory.MGI = new MergeGainItem(12, itemID);//cheat紀錄
		}	
		else
		{
			NetFailResult(20,3,result,msg);
		}
	}
	/// <summary>
	/// [v21.001] 魔法駕馭
	/// </summary>
	void RcvMsg_021_001(ByteArrayBuffer msg)
	{
		byte result = msg.ReadByte();

		if (result == 0) 
		{
			// The stored CCN is followed by a 021_002 request, so this success always leads into
			// the chat handler.
			Main.SaveData.CCN = msg.ReadUShort();
			SendMsg_021_002();
		}
		else
		{
			NetFailResult(21,1,result,msg);
		}
	}
	/// <summary>
	/// [v21.002] 聊天訊息
	/// </summary>
	void RcvMsg_021_002(ByteArrayBuffer msg)
	{
		// This message has no result byte; its first byte is the number of chat entries, at most
		// 255.
		byte NumberOfMsg = msg.ReadByte();
		// UI 67 is opened only if UIChat does not exist. The global channel is then reset, so its
		// list is rebuilt from this packet alone.
		if (Main.UIManager.UIChat == null)
			Main.UIManager.ShowGameUI(67);
        Main.UIManager.UIChat.ResetChannel(UI_Chat.ChatKind.Global);
		if (NumberOfMsg > 0)
		{
			for(int i=0;i<NumberOfMsg;i++)
			{
				// All twelve fields are read before any check, so the buffer stays aligned for the
				// next entry. Skipping before reading would misparse every later message.
				int   uid			= msg.ReadInt();
				string uname		= msg.ReadStringByByte();
				string msgMsg		= msg.ReadStringByUShort();
				int clanID			= msg.ReadInt();
				string clanName		= msg.ReadStringByUShort();
				byte lv				= msg.ReadByte();
				byte HeadDress		= msg.ReadByte();
				byte Weapon	        = msg.ReadByte();
				byte Hair 			= msg.ReadByte();
				int mLockID			= msg.ReadInt();
				int mLockTime		= msg.ReadInt();
				int msgTime			= msg.ReadInt();

				// Entries with a uid of zero or less, an empty name or empty text are dropped.
				if(uid <= 0)
					continue;
				
				if(uname.Equals(string.Empty))
					continue;
				
				if(msgMsg.Equals(string.Empty))
					continue;

				Main.UIManager.UIChat.AddChatMsg(UI_Chat.ChatKind.Global, uid, uname, msgMsg, clanID, clanName, lv, HeadDress,Weapon,Hair,mLockID,mLockTime,msgTime,false);
			}
		}
	}
	#endregion
}
