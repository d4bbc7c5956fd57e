/*
 * Handles the mail box window's click actions: claiming the daily login gift, award-table mails,
 * server SQL mails and the monthly pass reward, previewing mail contents in the Fudai window,
 * accepting Kakao gift messages, and the alliance research and warehouse buttons. Claim handlers
 * follow one pattern: validate the mail and game state, check that rewards fit in storage, change
 * save data or send a network message, then refresh through UpdateContent, UpdateResources and
 * UpdateTabMark and show a reward box built from RNet_Reward_Treasure entries. Research progress
 * comes from GetGoalPoint, GetCurPoint and GetGoalRate, which all write or read the shared
 * GoalPoint field. The Allocate methods clone template cells into their grids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_MailBox : UIBase
{
	/// <summary>
	/// Claims the login gift for day RewardDate + 1. Food and stone are percentages of the castle
	/// level's caps, added to current stock; gold is a flat amount. All checks, including
	/// GetReward, run before save data is written, so a rejected claim changes nothing.
	/// </summary>
	private void Gift_OnGetClick(__Mail mail)
	{
		if (mail == null)
			return;

		// Level 0 is read as 1 so GetLevelData gets a real row.
		Byte CastleLv = Main.SaveData.CastleLv;

		if (CastleLv == 0)
			CastleLv = 1;

		LevelData cstleLv = Main.TableManager.GetLevelData(CastleLv);
		byte date = (byte)(Main.SaveData.OnlineReward.RewardDate + 1);
		GiftData data = Main.TableManager.GetGiftData(date);
		// This is the new absolute total, not the gain: Food 10 with foodmax 5000 and current food
		// 1200 gives 1200 + 500 = 1700, with the float truncated by the cast.
		int food = (int)((data.Food / 100.0f) * cstleLv.foodmax + Main.SaveData.Food);
		int stone = (int)((data.Stone / 100.0f) * cstleLv.stonemax + Main.SaveData.Stone);

		// GA ----------
		if (food - Main.SaveData.Food > 0)
			GoogleAnalytics.instance.LogEvent("Mail", "取得糧食", "領獎取得", "每日登入寶箱取得糧食", food - Main.SaveData.Food, null);
		// Each analytics event is logged only when the gain is positive, so zero rewards produce
		// no events.
		if (stone - Main.SaveData.Stone > 0)
			GoogleAnalytics.instance.LogEvent("Mail", "取得礦物", "領獎取得", "每日登入寶箱取得礦物", stone - Main.SaveData.Stone, null);
		if (data.Money > 0)
			GoogleAnalytics.instance.LogEvent("Mail", "取得鑽石", "領獎取得", "每日登入寶箱取得鑽石", data.Money, null);
		// -------------

		ItemData cItem = Main.TableManager.GetItemData(data.ItemID);
		// A gift item of OPEN_CONVERSATION_TEXT species needs room in the general bag, so an
		// overflowing bag shows a message box and aborts before anything is granted.
		if (cItem.Species == (byte)ITEM_SPECIAL_EFFECT.OPEN_CONVERSATION_TEXT && Main.SaveData.GeneralBag.IsOverflow)
		{
			Main.UIManager.ShowGameUI( (byte)UI_NUM.UI_MESSAGE_BOX );
			Main.UIManager.UIMessageBox.SetupGeneralBtn();
			return;
		}

		// A false result leaves food, stone, gold and items unchanged.
		if (!Main.SaveData.OnlineReward.GetReward())
		{
			return;
		}

		if (CastleLv == 0)
			CastleLv = 1;

		// Food and stone are assigned the totals computed above, so the gain is applied once.
		Main.SaveData.Gold += data.Money;
		Main.SaveData.Food = food;
		Main.SaveData.Stone = stone;

		ItemData itemData = Main.TableManager.GetItemData(data.ItemID);
		// Items of OPEN_CONVERSATION_TEXT species and item ID 0 are not added to the bag here,
		// though the item still appears in the reward box below.
		if (itemData.Species != (byte)ITEM_SPECIAL_EFFECT.OPEN_CONVERSATION_TEXT && data.ItemID != 0)
			GlobalFunction.AddCommItem(data.ItemID, data.ItemAmount);

		// The server is told only after the local save data already holds the reward.
		Main.NetManage.SendMsg_004_003();

		// Builds the reward box in four slots: 0 food, 1 stone, 2 gold, 3 item. Food and stone
		// show the gain only, recomputed from the same percentages.
		List<RNet_Reward_Treasure> data2 = new List<RNet_Reward_Treasure>();
		for (int i = 0; i < 4; i++)
		{
			RNet_Reward_Treasure treasureData = new RNet_Reward_Treasure();
			// Every entry uses ChestKind 2; Kind is 2, 3 or 4 for food, stone or gold and 1 for an
			// item.
			treasureData.ChestKind = (byte)(1 + 1);
			treasureData.ID = 0;
			switch (i)
			{
				case 0:
					treasureData.Kind = (byte)(1 + 1);
					treasureData.Num = (int)((data.Food / 100f) * cstleLv.foodmax);
					break;
				case 1:
					treasureData.Kind = (byte)(2 + 1);
					treasureData.Num = (int)((data.Stone / 100f) * cstleLv.stonemax);
					break;
				case 2:
					treasureData.Kind = (byte)(3 + 1);
					treasureData.Num = data.Money;
					break;
				case 3:
					if (data.ItemID != 0)
					{
						treasureData.Kind = (byte)(0 + 1);
						treasureData.ID = data.ItemID;
						treasureData.Num = data.ItemAmount;
					}
					break;
			}
			// Slot 3 is dropped when the gift has no item; the resource slots keep ID 0 and are
			// looked up under that ID.
			if (i != 3 || data.ItemID != 0)
			{
				byte iType = Main.TableManager.GetItemData(treasureData.ID).Species;
				switch (iType)
				{
					// These species are split into Num single-count entries, so an ItemAmount of 3
					// shows three separate entries.
					case (byte)ITEM_SPECIAL_EFFECT.DROP_ITEM:
					case (byte)ITEM_SPECIAL_EFFECT.OPEN_CONVERSATION_TEXT:
						for (int num = 0; num < treasureData.Num; num++)
						{
							data2.Add(InitShowTreasureAnime(treasureData.ID, 1));
						}
						break;
					default:
						data2.Add(treasureData);
						break;
				}
			}
		}

		// CheckDoBginerStep110 is passed as the callback, so the tutorial step is tied to this
		// reward box.
		GlobalFunction.MessageBox(data2.ToArray(), true, CheckDoBginerStep110);

		UpdateContent();
		UpdateResources();
		UpdateTabMark();
	}

	//[Tutorial: 110-la. 玩家領取每日登入獎勵後]
	void CheckDoBginerStep110()
	{
		// Step 110 runs only when BeginerCheck allows it.
		if (Main.BeginerManager.BeginerCheck(110))
			Main.BeginerManager.BeginerDo(110);
	}


	/// <summary>
	/// Subscribed to each mail cell's BattleRevengeClick in AllocateMail; returns early unless the
	/// mail has a battle record with a non-empty attacker name.
	/// </summary>
	private void OnRevengeClick(__Mail mail)
	{
		if (mail == null) 
			return;

		if (mail.BattleRecord == null)
			return;

		if (string.IsNullOrEmpty( mail.BattleRecord.Atk_GameName))
			return;
	}


	/// <summary>
	/// Accepts a Kakao gift message: the mail needs a fcaebook entry with a message ID and a
	/// nonzero GameID, and the daily receipt count must be below 100.
	/// </summary>
	void OnKKGiftGit_Click(__Mail mail)
	{
		if (mail == null)
			return;
		if (mail.fcaebook == null)
			return;
		if (string.IsNullOrEmpty(mail.fcaebook.messageId))
			return;
		if (mail.fcaebook.GameID == 0)
			return;

		RDBFlagTmpType Flag;
		Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx((int)PopUpLevel.KK_ACCEPT_GAME_MESSAGE), out Flag);
		// The temporary flag's EvntStatus holds the day's receipt count; 100 or more blocks the
		// claim.
		if (Flag.EvntStatus >= 100)
		{
			GlobalFunction.MessageBox("信件", string.Format("收禮已達每日上限({0}個)", 100), null);
			return;
		}
		// Both IDs stay in fields after the request; onKKAcceptGameMessageComplete clears the
		// message ID.
		TmpKKGiftMsgID = mail.fcaebook.messageId;
		TmpKKGiftGameID = mail.fcaebook.GameID;
		Main.NetManage.SendMsg_015_005(TmpKKGiftGameID);
	
	}
	/// <summary>
	/// Clears the pending message ID and reloads the Kakao game message list.
	/// </summary>
	public void onKKAcceptGameMessageComplete()
	{
		TmpKKGiftMsgID = null;
		Main.KakaoManager.Kakao_LoadGameMessage();
	}
	/// <summary>
	/// Ignored unless the revenge tab is shown; battleRecordIndex indexes _mails directly, so it
	/// must be a valid index into that list.
	/// </summary>
	public void SetColdDownRevengeTime(DateTime ColdDownRevengeTime, int battleRecordIndex)
	{
		if (_currentTab != _revengeRecordTab)		return;
		this._mails[battleRecordIndex].RevengeTimeColdDown = ColdDownRevengeTime;
		
	}

	#region Mail Function

	/// <summary>
	/// Claims a server SQL mail: only state 0, and only between ActiveTime and DisableTime by
	/// server time. Every item is checked for storage room first; the claim itself is only the
	/// serial number sent to the server, with nothing granted locally here.
	/// </summary>
	void MessageSqlMail_OnOKClick(__Mail mail)
	{
		RNet_SqlMailMessage Message = RawSqlMails[mail.messageSerial];

		if (Message.MailState != 0)	// 1 has been got
			return;
		if (GlobalFunction.ServerDateTime < Message.ActiveTime)
			return;
		if (GlobalFunction.ServerDateTime > Message.DisableTime)
			return;

		ItemData cItem;
		// Items with ID 0 are empty slots; any failed check returns before the request is sent.
		for (int i = 0; i < RawSqlMails[mail.messageSerial].Items.Length; ++i)
		{
			if (Message.Items[i].ID == 0)
				continue;

			cItem = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(Message.Items[i].ID));
			if (cItem.Species == (byte)ITEM_SPECIAL_EFFECT.OPEN_CONVERSATION_TEXT && Main.SaveData.GeneralBag.IsOverflow)
			{
				Main.UIManager.ShowGameUI((byte)UI_NUM.UI_MESSAGE_BOX);
				Main.UIManager.UIMessageBox.SetupGeneralBtn();
				return;
			}
			switch (Message.Items[i].ID)
			{
				case (int)EAWARD.FOOD:
				case (int)EAWARD.GACHA_FOOD:
					if (!GlobalFunction.CheckCanAddCommonItem((ushort)Message.Items[i].ID, Message.Items[i].Nums))
					{
						GlobalFunction.MessageBox("訊息", "食物空間不足", null);
						return;
					}
					break;
				case (int)EAWARD.STONE:
				case (int)EAWARD.GACHA_STONE:
					if (!GlobalFunction.CheckCanAddCommonItem((ushort)Message.Items[i].ID, Message.Items[i].Nums))
					{
						GlobalFunction.MessageBox("訊息", "金礦空間不足", null);
						return;
					}
					break;
				case (int)EAWARD.GOLD:
					// The result is ignored, so gold never blocks the claim.
					GlobalFunction.CheckCanAddCommonItem((ushort)Message.Items[i].ID, Message.Items[i].Nums);	//always true
					break;
				case (int)EAWARD.GSTONE:
					// Gold stones are refused at player level 30 or above, whatever the free
					// space.
					if (Main.SaveData.Lv >= 30)
					{
						GlobalFunction.MessageBox("訊息", "空間不足，無法領取", null);
						return;
					}
					if (!GlobalFunction.CheckCanAddCommonItem((ushort)Message.Items[i].ID, Message.Items[i].Nums))
					{
						GlobalFunction.MessageBox("訊息", "空間不足，無法領取", null);
						return;
					}
					break;
				// These reward types skip the storage check.
				case (int)EAWARD.LAND:
				case (int)EAWARD.SKILL:
				case (int)EAWARD.HERO:
				case (int)EAWARD.DISMANTLE:
					break;
				default:
					if (!GlobalFunction.CheckCanAddCommonItem((ushort)Message.Items[i].ID, Message.Items[i].Nums))
					{
						GlobalFunction.MessageBox("訊息", "空間不足，無法領取", null);
						return;
					}
					break;
			}
		}
		int[] serialNo = {RawSqlMails[mail.messageSerial].SerialNo};
		Main.NetManage.SendMsg_013_011(serialNo);
		
	}

	/// <summary>
	/// Opens the Fudai preview for an SQL mail. IDs above 1000 are only used when the item is a
	/// GIFT with Parm1 ITEMOPEN, which opens the Fudai for that product and returns at once; other
	/// IDs above 1000 are skipped.
	/// </summary>
	void MessageSqlMail_OnFudaiClick(__Mail mail)
	{
		if(mail==null)
			return;
		RNet_SqlMailMessage.Iteminfo[] MessageItem = RawSqlMails[mail.messageSerial].Items;
		// Showing and then closing the window creates the UIFudai instance when it does not exist
		// yet.
		if (Main.UIManager.UIFudai == null)
		{
			Main.UIManager.ShowGameUI((byte)UI_NUM.UI_FUDAI, false);
			Main.UIManager.CloseGameUI((byte)UI_NUM.UI_FUDAI);
		}
		// The static arrays are replaced on each call with 10 slots, of which at most 3 get
		// filled.
		UI_Fudai.AryItemID = new ushort[10];
		UI_Fudai.AryItemnum = new int[10];
		int fudaiCount = 0;
		for (int i = 0; i < MessageItem.Length; ++i)
		{
			if (MessageItem[i].ID == 0)
				continue;
			if (MessageItem[i].ID > 1000)
			{
				ItemData FudaiItemData = Main.TableManager.GetItemData((ushort)MessageItem[i].ID);
				if (FudaiItemData.ID == 0)
					continue;
				if (FudaiItemData.Species == (byte)ITEM_SPECIAL_EFFECT.GIFT && FudaiItemData.Parm1 == (ushort)TABLE.PRODUCTIDS.ITEMOPEN)
				{
					Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = (ushort)MessageItem[i].ID;
					Main.UIManager.ShowGameUI((byte)UI_NUM.UI_FUDAI, false);
					return;
				}
				continue;
			}
			// Only slots 0 to 2 count: an item with ID 5 at index 3 is ignored.
			if (i > 2)
				continue;
			UI_Fudai.AryItemID[fudaiCount] = GlobalFunction.Int_To_Ushort(MessageItem[i].ID);
			UI_Fudai.AryItemnum[fudaiCount] = MessageItem[i].Nums;
			++fudaiCount;
		}
		if (fudaiCount == 0)
			return;
		// The window is activated just long enough for SetFudaiData, then deactivated before
		// ShowGameUI opens it.
		GlobalFunction.SetActiveCarefully(Main.UIManager.UIFudai.gameObject, true);
		Main.UIManager.UIFudai.SetFudaiData();
		GlobalFunction.SetActiveCarefully(Main.UIManager.UIFudai.gameObject, false);
		Main.UIManager.ShowGameUI((byte)UI_NUM.UI_FUDAI, false);
	}

	/// <summary>
	/// Requests the monthly pass reward only when the pass is unlocked, not past its due date, and
	/// flag 532 is not yet set.
	/// </summary>
	void MessageMP_OnOKClick(__Mail mail)
	{
		if (!Main.SaveData.FlagS.GetFlag_Infinity((int)USER_FLAG.UNLOCK2_MP))
			return;
		if (GlobalFunction.ServerDateTime > Main.SaveData.MonthlyPass_DueDate)
			return;
		if (Main.SaveData.FlagS.GetFlag_Infinity(532))
			return;
		Main.NetManage.SendMsg_004_020();
	}
	/// <summary>
	/// Two paths. A mail with a nonzero messageSerial is reported to the server and deleted
	/// locally. Otherwise its AwardData items are checked for room in one pass, granted in a second
	/// pass, the MarkID flag is set, the server is told, and a reward box is built.
	/// </summary>
	void Message_OnOKClick(__Mail mail)
	{
		if (mail == null)
			return;

		ushort itemID = 0;
		int itemNum = -1;

		int nowFuel = 0;

		Byte CastleLv = Main.SaveData.CastleLv;

		if (CastleLv == 0)
			CastleLv = 1;

		// This path gives nothing locally; it only reports, deletes and refreshes.
		if (mail.messageSerial != 0)
		{
			Main.NetManage.SendMsg_013_003(mail.messageSerial);
			// Remove Message
			Main.SaveData.Mail.DeleteMessage(mail.messageSerial);

			UpdateContent();
			UpdateResources();
			UpdateTabMark();

			Main.UIManager.UIMailShop.UpdateRedMark();
			return;
		}

		// The castle level row is needed later to turn percentage rewards into amounts for
		// display.
		LevelData	cstleLv = Main.TableManager.GetLevelData(CastleLv);
		AwardData cData = Main.TableManager.GetAwardData(mail.AwardRecordIndex);

		int i;

		// The first pass only checks, so a later item that does not fit stops the claim before any
		// earlier item is granted.
		for (i = 0; i < cData.Items.Length; ++i)
		{
			if (cData.Items[i].ItemId == 0)
				continue;
			switch (cData.Items[i].ItemId)
			{
				case (int)EAWARD.FOOD:
				case (int)EAWARD.GACHA_FOOD:
					if (!GlobalFunction.CheckCanAddCommonItem(cData.Items[i].ItemId, cData.Items[i].Number))
					{
						GlobalFunction.MessageBox("訊息", "食物空間不足", null);
						return;
					}
					break;
				case (int)EAWARD.STONE:
				case (int)EAWARD.GACHA_STONE:
					if (!GlobalFunction.CheckCanAddCommonItem(cData.Items[i].ItemId, cData.Items[i].Number))
					{
						GlobalFunction.MessageBox("訊息", "金礦空間不足", null);
						return;
					}
					break;
				case (int)EAWARD.GOLD:
					GlobalFunction.CheckCanAddCommonItem(cData.Items[i].ItemId, cData.Items[i].Number);	//always true
					break;
				case (int)EAWARD.GSTONE:
					if (Main.SaveData.Lv >= 30)
					{
						GlobalFunction.MessageBox("訊息", "空間不足，無法領取", null);
						return;
					}
					if (!GlobalFunction.CheckCanAddCommonItem(cData.Items[i].ItemId, cData.Items[i].Number))
					{
						GlobalFunction.MessageBox("訊息", "空間不足，無法領取", null);
						return;
					}
					break;
				case (int)EAWARD.LAND:
				case (int)EAWARD.SKILL:
				case (int)EAWARD.HERO:
				case (int)EAWARD.DISMANTLE:
					break;
				default:
					if (!GlobalFunction.CheckCanAddCommonItem(cData.Items[i].ItemId, cData.Items[i].Number))
					{
						GlobalFunction.MessageBox("訊息", "空間不足，無法領取", null);
						return;
					}
					break;
			}
		}

		// The second pass grants each item; if AddCommItem fails here, items granted earlier in
		// this loop stay granted.
		for (i = 0; i < cData.Items.Length; ++i)
		{
			if (cData.Items[i].ItemId == 0)
				continue;
			switch (cData.Items[i].ItemId)
			{
				case (int)EAWARD.FOOD:
				case (int)EAWARD.GACHA_FOOD:
					if (!GlobalFunction.AddCommItem(cData.Items[i].ItemId, cData.Items[i].Number))
					{
						GlobalFunction.MessageBox("訊息", "食物空間不足", null);
						return;
					}
					break;
				case (int)EAWARD.STONE:
				case (int)EAWARD.GACHA_STONE:
					if (!GlobalFunction.AddCommItem(cData.Items[i].ItemId, cData.Items[i].Number))
					{
						GlobalFunction.MessageBox("訊息", "金礦空間不足", null);
						return;
					}
					break;
				case (int)EAWARD.GOLD:
					GlobalFunction.AddCommItem(cData.Items[i].ItemId, cData.Items[i].Number);	//always true
					break;
				case (int)EAWARD.GSTONE:
					if (Main.SaveData.Lv >= 30)
					{
						GlobalFunction.MessageBox("訊息", "空間不足，無法領取", null);
						return;
					}
					if (!GlobalFunction.AddCommItem(cData.Items[i].ItemId, cData.Items[i].Number))
					{
						GlobalFunction.MessageBox("訊息", "空間不足，無法領取", null);
						return;
					}
					break;
				case (int)EAWARD.LAND:
				case (int)EAWARD.SKILL:
				case (int)EAWARD.HERO:
				case (int)EAWARD.DISMANTLE:
					break;
				default:
					if (!GlobalFunction.AddCommItem(cData.Items[i].ItemId, cData.Items[i].Number))
					{
						GlobalFunction.MessageBox("訊息", "空間不足，無法領取", null);
						return;
					}
					break;
			}
		}

		// MarkID below 10000 sets a permanent flag, 10000 and up a temporary one: 9999 is
		// permanent, 10000 temporary.
		if (cData.MarkID < 10000)
			Main.SaveData.FlagS.SetFlag_Infinity(cData.MarkID, true);
		if (cData.MarkID >= 10000)
			Main.SaveData.FlagS.SetFlag_Temporary(cData.MarkID);

		Main.NetManage.SendMsg_004_006(cData.ID);

		UpdateContent();
		UpdateResources();
		UpdateTabMark();

		Main.UIManager.UIMailShop.UpdateRedMark();

		// Display list; species missing from the switch hit the default continue and are left out
		// of the box.
		List<RNet_Reward_Treasure> data2 = new List<RNet_Reward_Treasure>();
		for (int i2 = 0; i2 < cData.Items.Length; ++i2)
		{
			RNet_Reward_Treasure treasureData = new RNet_Reward_Treasure();
			treasureData.ChestKind = (byte)(1 + 1);
			treasureData.ID = cData.Items[i2].ItemId;
			byte iType = Main.TableManager.GetItemData(treasureData.ID).Species;
			ItemData cItem = Main.TableManager.GetItemData(treasureData.ID);
			switch (cItem.Species)
			{
				case (int)ITEM_SPECIAL_EFFECT.ADD_FOOD:
					treasureData.Kind = (byte)eKIND_TYPE.FOOD;
					switch (cItem.Parm1)
					{
						case (ushort)TABLE.ADD_RESOURCES_TYPE.FIXED:
							treasureData.Num = cData.Items[i2].Number;
							break;
						case (ushort)TABLE.ADD_RESOURCES_TYPE.PERCENT:
							// PERCENT values are percentages of the level cap: Number 20 with
							// foodmax 8000 gives 0.2 × 8000 = 1600.
							treasureData.Num = (int)Math.Truncate((cData.Items[i2].Number * 0.01) * cstleLv.foodmax);
							break;
					}
					break;
				case (int)ITEM_SPECIAL_EFFECT.ADD_STONE:
					treasureData.Kind = (byte)eKIND_TYPE.MINERAL;
					switch (cItem.Parm1)
					{
						case (ushort)TABLE.ADD_RESOURCES_TYPE.FIXED:
							treasureData.Num = cData.Items[i2].Number;
							break;
						case (ushort)TABLE.ADD_RESOURCES_TYPE.PERCENT:
							treasureData.Num = (int)Math.Truncate((cData.Items[i2].Number * 0.01) * cstleLv.stonemax);
							break;
					}
					break;
				case (int)ITEM_SPECIAL_EFFECT.ADD_GOLD:
					treasureData.Kind = (byte)eKIND_TYPE.GOLD;
					treasureData.Num = cData.Items[i2].Number;
					break;
				case (int)ITEM_SPECIAL_EFFECT.ADD_GOLD_STONE:
					treasureData.Kind = (byte)eKIND_TYPE.GSTONE;
					treasureData.Num = cData.Items[i2].Number;
					break;
				case (int)ITEM_SPECIAL_EFFECT.GIFT:
					// Kind 1 marks a bag item entry, as in the login gift.
					treasureData.Kind = (byte)(0 + 1);
					treasureData.Num = cData.Items[i2].Number;
					break;
				case (int)ITEM_SPECIAL_EFFECT.IS_POWER_UP:
					treasureData.Kind = (byte)(0 + 1);
					treasureData.Num = cData.Items[i2].Number;
					break;
				case (int)ITEM_SPECIAL_EFFECT.IS_REDUCE_BUILD_TIME:
					treasureData.Kind = (byte)(0 + 1);
					treasureData.Num = cData.Items[i2].Number;
					break;
				case (int)ITEM_SPECIAL_EFFECT.REDUCE_SOLDIER_SPEND_TIME:
					treasureData.Kind = (byte)(0 + 1);
					treasureData.Num = cData.Items[i2].Number;
					break;
				case (int)ITEM_SPECIAL_EFFECT.PROP_SCORE:
					treasureData.Kind = (byte)(0 + 1);
					treasureData.Num = cData.Items[i2].Number;
					break;
				case (int)ITEM_SPECIAL_EFFECT.OPEN_CONVERSATION_TEXT:
					treasureData.Kind = (byte)(0 + 1);
					treasureData.Num = cData.Items[i2].Number;
					break;
				case (int)ITEM_SPECIAL_EFFECT.PROP_CORACLE:
					treasureData.Kind = (byte)(0 + 1);
					treasureData.Num = cData.Items[i2].Number;
					break;
				case (int)ITEM_SPECIAL_EFFECT.PROP_CDOT_MEMBER:
					treasureData.Kind = (byte)(0 + 1);
					treasureData.Num = cData.Items[i2].Number;
					break;
				default:
					continue;
			}
			// These species are split into Num entries of count 1 and skip the Parm1 handling
			// below.
			switch (iType)
			{
				case (byte)ITEM_SPECIAL_EFFECT.DROP_ITEM:
				case (byte)ITEM_SPECIAL_EFFECT.OPEN_CONVERSATION_TEXT:
					for (int num = 0; num < treasureData.Num; num++)
					{
							data2.Add(InitShowTreasureAnime(cData.Items[i2].ItemId, 1));
					}
					continue;
			}
			switch (cItem.Parm1)
			{
				// A selectable-unlock item shows the contents of its drop table, from Parm2,
				// instead of the item itself; entries with ID 0 or named "Unknown" are skipped.
				case (ushort)TABLE.OPEN_TYPE.SELECT_UNLOCK_AWARD:
					RDropItemData dData = Main.TableManager.GetDropItemData(cItem.Parm2);

					if(dData.DropItemInfo != null)
					{
						for (int j = 0; j < dData.DropItemInfo.Length; j++)
						{
							ItemData dItem = Main.TableManager.GetItemData(dData.DropItemInfo[j].ContentID);
							if(dItem.ID == 0 || dItem.Name == "Unknown")
							{
								continue;
							}

							treasureData.ID = dData.DropItemInfo[j].ContentID;
							treasureData.Num = dData.DropItemInfo[j].Value;
							data2.Add(treasureData);
						}
					}

					continue;
			}

			data2.Add(treasureData);
		}

		// No box is shown when nothing was displayable.
		if(data2.Count > 0)
		{
			GlobalFunction.MessageBox(data2.ToArray(), true, null);
		}
	}

	/// <summary>
	/// Opens the Fudai preview for an award-table mail; award ID 0 means no row, and only item IDs
	/// up to 1000 in slots 0 to 2 are shown.
	/// </summary>
	void Message_OnFudaiClick(__Mail mail)
	{
		if (mail == null)
			return;

		AwardData cData = Main.TableManager.GetAwardData(mail.AwardRecordIndex);
		if (cData.ID == 0)
			return;
		if (Main.UIManager.UIFudai == null)
		{
			Main.UIManager.ShowGameUI((byte)UI_NUM.UI_FUDAI, false);
			Main.UIManager.CloseGameUI((byte)UI_NUM.UI_FUDAI);
		}
		UI_Fudai.AryItemID = new ushort[10];
		UI_Fudai.AryItemnum = new int[10];
		int fudaiCount = 0;
		for (int i = 0; i < cData.Items.Length; ++i)
		{
			if (cData.Items[i].ItemId == 0)
				continue;
			if (cData.Items[i].ItemId > 1000)
				continue;
			if (i > 2)
				continue;
			UI_Fudai.AryItemID[fudaiCount] = cData.Items[i].ItemId;
			UI_Fudai.AryItemnum[fudaiCount] = cData.Items[i].Number;
			++fudaiCount;
		}
		if (fudaiCount == 0)
			return;
		GlobalFunction.SetActiveCarefully(Main.UIManager.UIFudai.gameObject, true);
		Main.UIManager.UIFudai.SetFudaiData();
		GlobalFunction.SetActiveCarefully(Main.UIManager.UIFudai.gameObject, false);
		Main.UIManager.ShowGameUI((byte)UI_NUM.UI_FUDAI, false);
	}

	#endregion

	#region Alliance

	/// <summary>
	/// Ignored while touch is locked; opens the beginner window in its Alliance2 style.
	/// </summary>
	private void OnInviationCode(object Sender, object e)
	{
		if (Main.ContralManager.IsLockTouch)
			return;

		UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Alliance2);
		Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, false);
	}

	/// <summary>
	/// Ignored while touch is locked.
	/// </summary>
	private void OnLeaveTeam(object Sender, object e)
	{
		if (Main.ContralManager.IsLockTouch)
			return;

		Main.NetManage.SendMsg_014_007();
	}

	/// <summary>
	/// Sets up the alliance tab when there is no partner: hides every partner widget and the leave
	/// button, and enables invitations only while MemberCount is below
	/// Table_Aillace_MemberCount_N1.
	/// </summary>
	public void setMaster()
	{
		AllianceFriendBG.gameObject.SetActive(false);
		AllianceFriendLable.gameObject.SetActive(false);
		AllianceFriendName.gameObject.SetActive(false);
		AllianceFriendNameLine.cachedGameObject.SetActive(false);
		AllianceFriendIcon.gameObject.SetActive(false);
		AllianceFriendIconBackground.gameObject.SetActive(false);
		AllianceFriendFB.cachedGameObject.SetActive(false);

		AllianceInvitationButton.gameObject.SetActive(true);
		AllianceLeaveButton.gameObject.SetActive(false);

		if (Main.SaveData.Mail.Alliance.MemberCount < Table_Aillace_MemberCount_N1)
		{
			SetInvitationButtonActive( true );
		}
		else
		{
			SetInvitationButtonActive( false );
		}
	}

	/// <summary>
	/// Turns off both the collider and the button component so clicks are blocked, and switches
	/// colors and label to match.
	/// </summary>
	void SetInvitationButtonActive( bool active)
	{
		AllianceInvitationButton.collider.enabled = active;
		AllianceInvitationButton.enabled			  = active;

		AllianceInvitationButtonBG.color        = active ? DefaultInvitationButtonColor : DisabledInvitationButtonColor;

		AllianceInvitationButtonLabel2.color    = active ? DefaultFontColor : GreyBaseColor;
		AllianceInvitationButtonLabel2.text     = active ? CONSTSTRING.UI_MAILBOX_ALLIANCE_BUTTONLABEL : CONSTSTRING.UI_MAILBOX_ALLIANCE_BUTTONLABEL_DISABLE;

	}

	private void OnSwitchEditMode(object Sender, object e)
	{
		if (Main.ContralManager.IsLockTouch)
			return;

		SwitchEditMode();
		UpdateContent();
	}

	/// <summary>
	/// Toggles edit mode: in edit mode the get button becomes a give-up button, the edit button
	/// reads done, and the leave button appears.
	/// </summary>
	public void SwitchEditMode()
	{
		if (isEditMode)
		{
			isEditMode = false;
			GlobalFunction.SetSprite(AllianceGetButtonBG, "BTN_008_N", string.Empty);
			GlobalFunction.SetSprite(AllianceEditButtonBG, "BTN_008_N", string.Empty);
			AllianceEditButtonLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_EDIT;
			AllianceGetButtonLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_GET;
			AllianceLeaveButton.gameObject.SetActive(false);

		}
		else
		{
			isEditMode = true;
			GlobalFunction.SetSprite(AllianceGetButtonBG, "BTN_009_N", string.Empty);
			GlobalFunction.SetSprite(AllianceEditButtonBG, "BTN_009_N", string.Empty);
			AllianceEditButtonLabel.text = CONSTSTRING.UI_MAILBOX_ALLIANCE_DONE;
			AllianceGetButtonLabel.text = CONSTSTRING.UI_MAILBOX_RESEARCH_GIVE_UP;
			AllianceLeaveButton.gameObject.SetActive(true);
		}
	}
	private bool isFullWarehouse()
	{	
		if(Main.SaveData.isFullAllianceWarehouse())
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// In edit mode, asks for confirmation and then sends 014_019. Otherwise checks research
	/// progress: at 100 percent it claims at once, above 80 it asks first, and below that it shows
	/// the undershoot message. Claiming zeroes warehouse food and stone locally and locks touch
	/// before sending 014_018.
	/// </summary>
	private void OnGetAlliancrRec(object Sender, object e)
	{
		if (isEditMode)
		{
			string title = CONSTSTRING.UI_MAILBOX_RESEARCH_GIVE_UP;
			string message = CONSTSTRING.UI_MAILBOX_RESEARCH_GIVE_UP_INFO;
			Action btn_action1 = delegate
			{
				Main.NetManage.SendMsg_014_019();
			};

			GlobalFunction.MessageBox(title, message, btn_action1, null);
		}
		else
		{
			byte CastleLv = Main.SaveData.CastleLv;
			LevelData	cstleLv = Main.TableManager.GetLevelData(CastleLv);
			GoalPoint = 0;

			// 防呆
			if (Main.SaveData.ResearchID.SelectIndex < 0 || Main.SaveData.ResearchID.SelectIndex > 6)
			{
				// SelectIndex 0 means no research; 1 to 6 pick array slot SelectIndex - 1, so
				// values out of that range are reset to 0.
				Main.SaveData.ResearchID.SelectIndex = 0;
			}

			if (Main.SaveData.ResearchID.SelectIndex != 0)
			{
				GoalPoint = GetGoalPoint(Main.SaveData.ResearchID.CastleLv[Main.SaveData.ResearchID.SelectIndex - 1]);
				
				GetResearchItemId = Main.SaveData.ResearchID.ID[Main.SaveData.ResearchID.SelectIndex - 1];
			}

			// The GoalPoint field is passed by ref, so the reassignment inside GetCurPoint is seen
			// through the parameter; the rate never exceeds 100 because the current points are
			// clamped to the goal.
			if (GetGoalRate(ref GoalPoint) == 100)
			{
				Main.SaveData.Mail.Alliance.WFood = 0;
				Main.SaveData.Mail.Alliance.WStone = 0;

				UpdateContent();
				UpdateResources();

				Main.ContralManager.IsLockTouch = true;
				Main.NetManage.SendMsg_014_018();
			}
			else if (GetGoalRate(ref GoalPoint) > 80 && GetGoalRate(ref GoalPoint) <= 100)
			{
				GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_RESEARCH_RESULT_TITLE, CONSTSTRING.UI_MAILBOX_RESEARCH_RESULT_INFO,
					delegate
					{
						Main.SaveData.Mail.Alliance.WFood = 0;
						Main.SaveData.Mail.Alliance.WStone = 0;

						UpdateContent();
						UpdateResources();

						Main.ContralManager.IsLockTouch = true;
						Main.NetManage.SendMsg_014_018();
					}, null);
			}
			else
			{
				GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_RESEARCH_UNDERSHOOT_TITLE, CONSTSTRING.UI_MAILBOX_RESEARCH_UNDERSHOOT_INFO, null);
				return;
			}
		}
	}

	/// <summary>
	/// Goal is the sum of the food and stone caps of the given castle level, each scaled by
	/// parameter 48 as N1/N2 in integer math. With foodmax 10000, stonemax 8000, N1 1, N2 2 the
	/// goal is 5000 + 4000 = 9000. Level 0 gives 0. The GoalPoint field is overwritten as a side
	/// effect.
	/// </summary>
	public int GetGoalPoint( byte CastleLv )
	{
		GoalPoint = 0;
		
		if (CastleLv == 0)
			return GoalPoint;
			
		LevelData cstleLv = Main.TableManager.GetLevelData(CastleLv);

		// Multiplying before dividing keeps precision; the division truncates.
		int GoalPointFood = cstleLv.foodmax * Main.TableManager.GetParm(48).N1  / Main.TableManager.GetParm(48).N2;
		int GoalPointStone = cstleLv.stonemax * Main.TableManager.GetParm(48).N1 / Main.TableManager.GetParm(48).N2;

		GoalPoint = GoalPointFood + GoalPointStone;


		return GoalPoint;
	}

	/// <summary>
	/// Current points are warehouse food plus stone, capped at the goal of the selected research:
	/// 9500 against a goal of 9000 returns 9000. No valid selection returns 0.
	/// </summary>
	private int GetCurPoint()
	{
		if (Main.SaveData.ResearchID.SelectIndex <= 0 || Main.SaveData.ResearchID.SelectIndex > 6)
		{
			return 0;
		}


		int CurPoint = 0;
		CurPoint = Main.SaveData.Mail.Alliance.WFood + Main.SaveData.Mail.Alliance.WStone;
		
		if (Main.SaveData.ResearchID.SelectIndex != 0)
		{
			GoalPoint = GetGoalPoint(Main.SaveData.ResearchID.CastleLv[Main.SaveData.ResearchID.SelectIndex - 1]);
		}

		if( CurPoint >= GoalPoint )
		{
			CurPoint = GoalPoint;
		}

		return CurPoint;
	}

	/// <summary>
	/// Returns a whole percent, or 0 when the goal is 0, which avoids dividing by zero.
	/// </summary>
	public int GetGoalRate(ref int GoalPoint)
	{
		if (GoalPoint == 0)
			return GoalPoint;

		float rate = 0;
		int CurPoint = GetCurPoint();
		// Integer division truncates before the float is assigned: 8999 × 100 / 9000 gives 99, not
		// 100.
		rate = (CurPoint * 100) / GoalPoint;

		return (int)rate;
	}

	#endregion

	#region Common

	/// <summary>
	/// Hides every SQL mail cell first; the current tab then shows the ones it needs.
	/// </summary>
	public void UpdateContent()
	{
		Int32 i;

		for (i = 0; i < _Sqlmails.Count; ++i)
		{
			GlobalFunction.SetActiveCarefully(_Sqlmails[i].Root, false);
		}

		if (_currentTab != null)
		{
			_currentTab.UpdateContent();
		}
	}

	public void Act_AfterEffect()
	{
		Main.GameStatus = EGameStatus.Main;
	}

	/// <summary>
	/// Keeps the list from staying scrolled past its end. lastY is the scroll offset that puts the
	/// last row at the bottom: lastIndex 10, cellHeight 100, clip height 600 and softness 10 give
	/// 1000 - 600 + 20 = 420. When the panel is scrolled further, its clip range and position are
	/// moved back to that point.
	/// </summary>
	void FixDragPanelBug(int lastIndex)
	{
		float lastY = lastIndex * MailGrid.cellHeight - MailListPanel.clipRange.w + MailListPanel.clipSoftness.y + MailListPanel.clipSoftness.y;
		if (lastY < 0) lastY = 0;
		float targetY = lastY + Mathf.Abs(ListPanelClipRange.y);
		if (targetY < Mathf.Abs(MailListPanel.clipRange.y))
		{
			MailListPanel.clipRange = new Vector4(MailListPanel.clipRange.x, -targetY, MailListPanel.clipRange.z, MailListPanel.clipRange.w);
			Vector3 position = MailListPanel.cachedTransform.localPosition;
			MailListPanel.cachedTransform.localPosition = new Vector3(position.x, lastY + ListOffsetY, position.z);
		}
	}

	/// <summary>
	/// Same correction as FixDragPanelBug, applied to the alliance list panel and its own offsets.
	/// </summary>
	void FixAllianceDragPanelBug(int lastIndex)
	{
		float lastY = lastIndex * AllianceMailGrid.cellHeight - AllianceMailListPanel.clipRange.w + AllianceMailListPanel.clipSoftness.y + AllianceMailListPanel.clipSoftness.y;
		if (lastY < 0) lastY = 0;
		float targetY = lastY + Mathf.Abs(AllianceListPanelClipRange.y);
		if (targetY < Mathf.Abs(AllianceMailListPanel.clipRange.y))
		{
			AllianceMailListPanel.clipRange = new Vector4(AllianceMailListPanel.clipRange.x, -targetY, AllianceMailListPanel.clipRange.z, AllianceMailListPanel.clipRange.w);
			Vector3 position = AllianceMailListPanel.cachedTransform.localPosition;
			AllianceMailListPanel.cachedTransform.localPosition = new Vector3(position.x, lastY + AllianceListOffsetY, position.z);
		}
	}

	#endregion

	#region Mail
	/// <summary>
	/// Clones the mail template into MailGrid, named from the current _mails count, so the name
	/// matches the index only if the cell is added to _mails after this call. The cell starts
	/// inactive with the revenge handler attached.
	/// </summary>
	__Mail AllocateMail()
	{
		GameObject obj = UnityEngine.Object.Instantiate(_mailRoot) as GameObject;
		__Mail mail = new __Mail(obj);
		obj.name = ToCellName(_mails.Count);
		mail.BattleRevengeClick += OnRevengeClick;

		Transform objTransform = obj.transform;
		objTransform.parent = MailGrid.transform;
		objTransform.localScale = Vector3.one;
		objTransform.localPosition = Vector3.zero;
		obj.SetActive(false);
		return mail;
	}
	string ToCellName(int index) { return string.Format("Mail{0}", index); }
	#endregion

	#region Alliance
	/// <summary>
	/// Uses the same template as regular mail cells but parents them to the alliance grid, named
	/// from the _alliaceMails count.
	/// </summary>
	__AlliaceMail AllocateAlliaceMail()
	{
		GameObject obj = UnityEngine.Object.Instantiate(_mailRoot) as GameObject;
		__AlliaceMail mail = new __AlliaceMail(obj);
		obj.name = ToCellAlliaceName(_alliaceMails.Count);

		Transform objTransform = obj.transform;
		objTransform.parent = AllianceMailGrid.transform;
		objTransform.localScale = Vector3.one;
		objTransform.localPosition = Vector3.zero;
		obj.SetActive(false);
		return mail;
	}
	/// <summary>
	/// Research cells, unlike mail cells, start active.
	/// </summary>
	__Research AllocateResearch()
	{
		GameObject obj = UnityEngine.Object.Instantiate(_ResearchRoot) as GameObject;
		__Research mail = new __Research(obj);
		obj.name = ToCellResearchName(_Researches.Count);

		Transform objTransform = obj.transform;
		objTransform.parent = ResearchGrid.transform;
		objTransform.localScale = Vector3.one;
		objTransform.localPosition = Vector3.zero;
		obj.SetActive(true);
		return mail;
	}

	public string ToCellAlliaceName(int index) { return string.Format("AlliaceMail{0}", index); }
	public string ToCellResearchName(int index) { return string.Format("Research{0}", index); }
	#endregion
}
