/*
 * Builds and refreshes the troop window's training and upgrade slot rows, and handles the window's
 * open and close. UpdateTraining first calls CountUnlockCell, which records each unlock that has
 * been reached in ShowUnlockDic and returns how many slots are open on the current page.
 * SetUnLockTrainingButton then styles that many leading slots as open, and SetLockTrainingButton
 * styles the rest as locked, each showing its level requirement or price. Only after this layout
 * are the slots filled from the saved queue for the page, with any pending client-side add or
 * cancel replayed on top. UpdateUpgrade fills the upgrade slots from saved level-up info in the
 * same way, while Open and Close order the refreshes, server messages and page switches around the
 * window's lifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public sealed partial class UI_Troop : UIBase
{
	/// <summary>
	/// Styles the first unLockCount slots as open: the count label and button are shown, the button
	/// is white and every lock visual is hidden. unLockCount is only read here, and it must not
	/// exceed the slot count or the indexing fails.
	/// </summary>
	private void SetUnLockTrainingButton(List<UI_Troop.TrainingSlotView> _trainingSlots, LevelData lvData, ref int unLockCount)
	{
		for (int i = 0; i < unLockCount; i++)
		{
			_trainingSlots[i].root.SetActive(true);
			_trainingSlots[i].quantityLabel.cachedGameObject.SetActive(true);
			_trainingSlots[i].buttonSprite.color = Color.white;
			_trainingSlots[i].buttonSprite.cachedGameObject.SetActive(true);
			_trainingSlots[i].buttonLockSprite.cachedGameObject.SetActive(false);
			_trainingSlots[i].buttonLockDLVSprite.cachedGameObject.SetActive(false);
			_trainingSlots[i].buttonLockRubySprite.cachedGameObject.SetActive(false);
			_trainingSlots[i].buttonLockLabel.cachedGameObject.SetActive(false);
			// Tag 0 clears a 255 or 254 that an earlier locked layout may have left on this slot.
			_trainingSlots[i].buttonDelegate.Tag = 0;
		}
	}
	/// <summary>
	/// Styles every slot from unLockCount on as locked. It then walks the page's unlock keys in
	/// order and gives each key missing from ShowUnlockDic the next locked slot, with its
	/// requirement: a dragon level for keys 1 and 2, a price or text for the rest. It reads
	/// ShowUnlockDic, so CountUnlockCell must run first in the same refresh.
	/// </summary>
	private void SetLockTrainingButton(List<UI_Troop.TrainingSlotView> _trainingSlots, LevelData lvData, ref int unLockCount)
	{
		// With every slot open there is nothing to lock, and the per-key styling below is skipped
		// as well.
		if (unLockCount >= _trainingSlots.Count)
		{
			return;
		}
		for (int i = unLockCount; i < _trainingSlots.Count; i++)
		{
			_trainingSlots[i].Clear();
			_trainingSlots[i].root.SetActive(true);
			_trainingSlots[i].buttonSprite.cachedGameObject.SetActive(false);
			_trainingSlots[i].buttonLockSprite.cachedGameObject.SetActive(true);
			_trainingSlots[i].buttonLockSprite.color = GLOBALCONST.GrayCellColor;
			_trainingSlots[i].buttonLockDLVSprite.cachedGameObject.SetActive(false);
			// Each locked slot starts with the price sprite and label; the key pass below swaps in
			// the level sprite or plain text where needed.
			_trainingSlots[i].buttonLockRubySprite.cachedGameObject.SetActive(true);
			_trainingSlots[i].buttonLockLabel.cachedGameObject.SetActive(true);
			_trainingSlots[i].quantityLabel.cachedGameObject.SetActive(false);
			// Restores the width taken from the first allocated slot, because the five-slot text
			// branch narrows the label to 80.
			_trainingSlots[i].buttonLockLabel.lineWidth = UI_Troop.DEFAULT_TRAINING_SLOT_LINEWIDTH;
			// Off page one, slot 4 is hidden on every pass of this loop, so the list must hold at
			// least five slots here.
			if (Main.TroopManager.CurrentChangeTroopPage != TroopManage.ChangeTroopPages.NUM_1_Page)
			{
				_trainingSlots[4].root.gameObject.SetActive(false);
			}
		}
		// num is the next slot that receives a requirement. It starts at the first locked slot and
		// moves up by one for each key that is still missing.
		int num = unLockCount;
		// With five or more slots open no key styling runs, which keeps num from indexing past
		// slot 4 below.
		if (num >= 5)
		{
			return;
		}
		switch (Main.TroopManager.CurrentChangeTroopPage)
		{
		case TroopManage.ChangeTroopPages.NUM_1_Page:
			// Keys 1 and 2 are the two dragon-level unlocks that CountUnlockCell adds once the
			// level is reached. While a key is absent, its slot shows the required level in red
			// with Tag 0.
			if (!this.ShowUnlockDic.ContainsKey(1))
			{
				_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(false);
				_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockDLVSprite.MakePixelPerfect();
				_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_DLV_Label;
				_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockLabel.text = UI_Troop.Troop_Unlock_DrogonLV1.ToString();
				_trainingSlots[num].buttonDelegate.Tag = 0;
				_trainingSlots[num].buttonLockLabel.color = Color.red;
				num++;
			}
			if (!this.ShowUnlockDic.ContainsKey(2))
			{
				_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(false);
				_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_DLV_Label;
				_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockLabel.text = UI_Troop.Troop_Unlock_DrogonLV2.ToString();
				_trainingSlots[num].buttonDelegate.Tag = 0;
				_trainingSlots[num].buttonLockLabel.color = Color.red;
				_trainingSlots[num].buttonLockDLVSprite.MakePixelPerfect();
				num++;
			}
			// Key 69 shows price index 24, and keys 70 to 75 keep the same offset of 45, so key 73
			// shows unlockPrice(28). Priced slots get Tag 255, and Tag2 holds the index passed to
			// unlockPrice.
			if (!this.ShowUnlockDic.ContainsKey(69))
			{
				_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(false);
				_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockRubySprite.cachedTransform.localPosition = this.Lock_Ruby;
				_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_Ruby_Label;
				_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockLabel.text = unlockPrice(24).ToString();
				_trainingSlots[num].buttonDelegate.Tag = 255;
				_trainingSlots[num].buttonDelegate.Tag2 = 24;
				// The label was activated just above, so this branch always runs here. The price
				// turns white when Gold covers it and red otherwise; for example, Gold 90 against
				// a price of 100 gives red.
				if (_trainingSlots[num].buttonLockLabel.cachedGameObject.activeSelf)
				{
					if (Main.SaveData.Gold >= unlockPrice(24))
					{
						_trainingSlots[num].buttonLockLabel.color = Color.white;
					}
					else
					{
						_trainingSlots[num].buttonLockLabel.color = Color.red;
					}
				}
				// canBuy is set whenever a priced slot is shown, whether or not Gold covers the
				// price.
				this.canBuy = true;
				num++;
			}
			if (!this.ShowUnlockDic.ContainsKey(70))
			{
				// While FiveSlot is below 1 and the server time has not passed FiveSlotTime, the
				// slot shows a text label with Tag 254 instead of a price. Otherwise it gets the
				// normal priced display for index 25.
				if (Main.SwitchInfo.FiveSlot < 1 && GlobalFunction.ServerDateTime <= Main.SaveData.FiveSlotTime)
				{
					_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(false);
					_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_VIP_Label;
					_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
					_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(false);
					_trainingSlots[num].buttonLockLabel.text = CONSTSTRING.UI_TROOP_TRAIN_SLOT_FIVE;
					_trainingSlots[num].buttonLockLabel.lineWidth = 80;
					_trainingSlots[num].buttonDelegate.Tag = 254;
					_trainingSlots[num].buttonDelegate.Tag2 = 25;
					_trainingSlots[num].buttonLockLabel.color = new Color(0.9529412f, 0.9137255f, 0.60784316f);
					num++;
				}
				else
				{
					_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(false);
					_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(true);
					_trainingSlots[num].buttonLockRubySprite.cachedTransform.localPosition = this.Lock_Ruby;
					_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_Ruby_Label;
					_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
					_trainingSlots[num].buttonLockLabel.text = unlockPrice(25).ToString();
					_trainingSlots[num].buttonDelegate.Tag = 255;
					_trainingSlots[num].buttonDelegate.Tag2 = 25;
					if (_trainingSlots[num].buttonLockLabel.cachedGameObject.activeSelf)
					{
						if (Main.SaveData.Gold >= unlockPrice(25))
						{
							_trainingSlots[num].buttonLockLabel.color = Color.white;
						}
						else
						{
							_trainingSlots[num].buttonLockLabel.color = Color.red;
						}
					}
					this.canBuy = true;
					num++;
				}
			}
			break;
		// Page two has no level unlocks; keys 71 to 75 are all priced, with indexes 26 to 30.
		case TroopManage.ChangeTroopPages.NUM_2_Page:
			if (!this.ShowUnlockDic.ContainsKey(71))
			{
				_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(false);
				_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockRubySprite.cachedTransform.localPosition = this.Lock_Ruby;
				_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_Ruby_Label;
				_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockLabel.text = unlockPrice(26).ToString();
				_trainingSlots[num].buttonDelegate.Tag = 255;
				_trainingSlots[num].buttonDelegate.Tag2 = 26;
				if (_trainingSlots[num].buttonLockLabel.cachedGameObject.activeSelf)
				{
					if (Main.SaveData.Gold >= unlockPrice(26))
					{
						_trainingSlots[num].buttonLockLabel.color = Color.white;
					}
					else
					{
						_trainingSlots[num].buttonLockLabel.color = Color.red;
					}
				}
				this.canBuy = true;
				num++;
			}
			if (!this.ShowUnlockDic.ContainsKey(72))
			{
				_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(false);
				_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockRubySprite.cachedTransform.localPosition = this.Lock_Ruby;
				_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_Ruby_Label;
				_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockLabel.text = unlockPrice(27).ToString();
				_trainingSlots[num].buttonDelegate.Tag = 255;
				_trainingSlots[num].buttonDelegate.Tag2 = 27;
				if (_trainingSlots[num].buttonLockLabel.cachedGameObject.activeSelf)
				{
					if (Main.SaveData.Gold >= unlockPrice(27))
					{
						_trainingSlots[num].buttonLockLabel.color = Color.white;
					}
					else
					{
						_trainingSlots[num].buttonLockLabel.color = Color.red;
					}
				}
				this.canBuy = true;
				num++;
			}
			if (!this.ShowUnlockDic.ContainsKey(73))
			{
				_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(false);
				_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockRubySprite.cachedTransform.localPosition = this.Lock_Ruby;
				_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_Ruby_Label;
				_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockLabel.text = unlockPrice(28).ToString();
				_trainingSlots[num].buttonDelegate.Tag = 255;
				_trainingSlots[num].buttonDelegate.Tag2 = 28;
				if (_trainingSlots[num].buttonLockLabel.cachedGameObject.activeSelf)
				{
					if (Main.SaveData.Gold >= unlockPrice(28))
					{
						_trainingSlots[num].buttonLockLabel.color = Color.white;
					}
					else
					{
						_trainingSlots[num].buttonLockLabel.color = Color.red;
					}
				}
				// For keys 73 to 75, only a slot sitting exactly at unLockCount keeps its price; a
				// later slot is blanked with Tag 0. With 71 and 72 bought (unLockCount 2), key 73
				// lands at slot 2 and stays priced, while key 74 lands at slot 3 and is blanked.
				if (num > unLockCount)
				{
					_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(false);
					_trainingSlots[num].buttonDelegate.Tag = 0;
					_trainingSlots[num].buttonLockLabel.text = string.Empty;
				}
				this.canBuy = true;
				num++;
			}
			if (!this.ShowUnlockDic.ContainsKey(74))
			{
				_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(false);
				_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockRubySprite.cachedTransform.localPosition = this.Lock_Ruby;
				_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_Ruby_Label;
				_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockLabel.text = unlockPrice(29).ToString();
				_trainingSlots[num].buttonDelegate.Tag = 255;
				_trainingSlots[num].buttonDelegate.Tag2 = 29;
				if (_trainingSlots[num].buttonLockLabel.cachedGameObject.activeSelf)
				{
					if (Main.SaveData.Gold >= unlockPrice(29))
					{
						_trainingSlots[num].buttonLockLabel.color = Color.white;
					}
					else
					{
						_trainingSlots[num].buttonLockLabel.color = Color.red;
					}
				}
				if (num > unLockCount)
				{
					_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(false);
					_trainingSlots[num].buttonDelegate.Tag = 0;
					_trainingSlots[num].buttonLockLabel.text = string.Empty;
				}
				this.canBuy = true;
				num++;
			}
			if (!this.ShowUnlockDic.ContainsKey(75))
			{
				_trainingSlots[num].buttonLockDLVSprite.cachedGameObject.SetActive(false);
				_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockRubySprite.cachedTransform.localPosition = this.Lock_Ruby;
				_trainingSlots[num].buttonLockLabel.cachedTransform.localPosition = this.Lock_Ruby_Label;
				_trainingSlots[num].buttonLockLabel.cachedGameObject.SetActive(true);
				_trainingSlots[num].buttonLockLabel.text = unlockPrice(30).ToString();
				_trainingSlots[num].buttonDelegate.Tag = 255;
				_trainingSlots[num].buttonDelegate.Tag2 = 30;
				if (_trainingSlots[num].buttonLockLabel.cachedGameObject.activeSelf)
				{
					if (Main.SaveData.Gold >= unlockPrice(30))
					{
						_trainingSlots[num].buttonLockLabel.color = Color.white;
					}
					else
					{
						_trainingSlots[num].buttonLockLabel.color = Color.red;
					}
				}
				if (num > unLockCount)
				{
					_trainingSlots[num].buttonLockRubySprite.cachedGameObject.SetActive(false);
					_trainingSlots[num].buttonDelegate.Tag = 0;
					_trainingSlots[num].buttonLockLabel.text = string.Empty;
				}
				this.canBuy = true;
				num++;
			}
			break;
		}
	}
	/// <summary>
	/// Returns how many leading slots count as open on the current page, and records each reached
	/// unlock in ShowUnlockDic for SetLockTrainingButton to read. Entries are only added here,
	/// never removed, and ContainsKey keeps Add from throwing on a duplicate key.
	/// </summary>
	private int CountUnlockCell()
	{
		byte drogenLv = Main.SaveData.DrogenLv;
		LevelData levelData = Main.TableManager.GetLevelData((byte)drogenLv);
		int result = 0;
		switch (Main.TroopManager.CurrentChangeTroopPage)
		{
		case TroopManage.ChangeTroopPages.NUM_1_Page:
			// Page one starts from one base slot plus TroopManager's unLockTrainSlot and adds one
			// per dragon-level threshold reached. A level at or above both thresholds with
			// unLockTrainSlot 1 gives 1 + 1 + 2 = 4.
			result = 1 + Main.TroopManager.unLockTrainSlot;
			if (Main.SaveData.DrogenLv >= UI_Troop.Troop_Unlock_DrogonLV1 && Main.SaveData.DrogenLv < UI_Troop.Troop_Unlock_DrogonLV2)
			{
				if (!this.ShowUnlockDic.ContainsKey(1))
				{
					this.ShowUnlockDic.Add(1, 1);
				}
				result++;
			}
			else if (Main.SaveData.DrogenLv >= UI_Troop.Troop_Unlock_DrogonLV2)
			{
				if (!this.ShowUnlockDic.ContainsKey(1))
				{
					this.ShowUnlockDic.Add(1, 1);
				}
				result++;
				if (!this.ShowUnlockDic.ContainsKey(2))
				{
					this.ShowUnlockDic.Add(2, 1);
				}
				result++;
			}
			// Flags 69 and 70 are recorded for the lock styling but do not change result here.
			if (Main.SaveData.FlagS.GetFlag_Infinity(69) && !this.ShowUnlockDic.ContainsKey(69))
			{
				this.ShowUnlockDic.Add(69, 1);
			}
			if (Main.SaveData.FlagS.GetFlag_Infinity(70) && !this.ShowUnlockDic.ContainsKey(70))
			{
				this.ShowUnlockDic.Add(70, 1);
			}
			break;
		// Page two has no base slot: result is simply the number of flags 71 to 75 that are set,
		// so with 71 and 72 set it is 2.
		case TroopManage.ChangeTroopPages.NUM_2_Page:
			if (Main.SaveData.FlagS.GetFlag_Infinity(71))
			{
				if (!this.ShowUnlockDic.ContainsKey(71))
				{
					this.ShowUnlockDic.Add(71, 1);
				}
				result++;
			}
			if (Main.SaveData.FlagS.GetFlag_Infinity(72))
			{
				if (!this.ShowUnlockDic.ContainsKey(72))
				{
					this.ShowUnlockDic.Add(72, 1);
				}
				result++;
			}
			if (Main.SaveData.FlagS.GetFlag_Infinity(73))
			{
				if (!this.ShowUnlockDic.ContainsKey(73))
				{
					this.ShowUnlockDic.Add(73, 1);
				}
				result++;
			}
			if (Main.SaveData.FlagS.GetFlag_Infinity(74))
			{
				if (!this.ShowUnlockDic.ContainsKey(74))
				{
					this.ShowUnlockDic.Add(74, 1);
				}
				result++;
			}
			if (Main.SaveData.FlagS.GetFlag_Infinity(75))
			{
				if (!this.ShowUnlockDic.ContainsKey(75))
				{
					this.ShowUnlockDic.Add(75, 1);
				}
				result++;
			}
			break;
		}
		return result;
	}
	private void UpdateTraining()
	{
		byte drogenLv = Main.SaveData.DrogenLv;
		LevelData levelData = Main.TableManager.GetLevelData((byte)drogenLv);
		// Counting must come before both styling calls, because it fills ShowUnlockDic.
		int unLockCount = this.CountUnlockCell();
		this.SetUnLockTrainingButton(this._trainingSlots, levelData, ref unLockCount);
		this.SetLockTrainingButton(this._trainingSlots, levelData, ref unLockCount);
		this.TrainingSlotsGrid.Reposition();
		// Slot contents are cleared and refilled from save data on each refresh. Queue entry j
		// always goes to slot j, so the page's CreateInfo must not be longer than the slot list.
		for (int i = 0; i < this._trainingSlots.Count; i++)
		{
			this._trainingSlots[i].Clear();
		}
		for (int j = 0; j < Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo.Length; j++)
		{
			// An ID of 0 marks an empty queue entry, and that slot stays cleared.
			if (Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[j].ID != 0)
			{
				NpcLevelTableData npcLevelTableDataByCurrentLv = Main.TableManager.GetNpcLevelTableDataByCurrentLv((byte)Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[j].ID);
				this._trainingSlots[j].UnitId = Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[j].ID;
				this._trainingSlots[j].Count = Main.SaveData.TroopS.CreateRowInfo[(int)Main.TroopManager.CurrentChangeTroopPage].CreateInfo[j].Quant;
				int num = (int)npcLevelTableDataByCurrentLv.traintime;
				ushort index;
				// When event 4 is active, its discount scales the training time and the result is
				// rounded up; for example, 7 at 0.75 gives 5.25, which becomes 6. PassSeconds then
				// restarts at 0.
				if (GlobalFunction.CheckHaveEvent(4, out index))
				{
					num = (int)Math.Ceiling((double)((float)num * Main.Event_Info[4].Discount[(int)index]));
				}
				this._trainingSlots[j].TrainingSecond = num;
				this._trainingSlots[j].PassSeconds = 0f;
			}
		}
		// A pending client-side addition is replayed on top of the saved count if its slot is
		// empty or holds the same unit. If the slot now holds another unit, the pending record is
		// dropped instead.
		if (this._ClientTempIndex >= 0)
		{
			if (this._trainingSlots[this._ClientTempIndex].UnitId == 0 || this._trainingSlots[this._ClientTempIndex].UnitId == this._ClientTempID)
			{
				this._trainingSlots[this._ClientTempIndex].UnitId = this._ClientTempID;
				this._trainingSlots[this._ClientTempIndex].Count += (int)this._ClientTempNumber;
			}
			else
			{
				this._ClientTempIndex = -1;
				this._ClientTempID = 0;
				this._ClientTempNumber = 0;
			}
		}
		// Pending cancellations follow the same rule but subtract their number.
		if (this._CancelTempIndex >= 0)
		{
			if (this._trainingSlots[this._CancelTempIndex].UnitId == 0 || this._trainingSlots[this._CancelTempIndex].UnitId == this._CancelTempID)
			{
				this._trainingSlots[this._CancelTempIndex].UnitId = this._CancelTempID;
				this._trainingSlots[this._CancelTempIndex].Count -= (int)this._CancelTempNumber;
			}
			else
			{
				this._CancelTempIndex = -1;
				this._CancelTempID = 0;
				this._CancelTempNumber = 0;
			}
		}
		// Slots are redrawn last, once the counts from save data and pending changes are final.
		for (int k = 0; k < this._trainingSlots.Count; k++)
		{
			this._trainingSlots[k].RefreshSlot();
		}
	}
	/// <summary>
	/// Rebuilds the upgrade slots from saved level-up info. Entry j goes to slot j, so LvUpInfo
	/// must not outnumber the upgrade slots.
	/// </summary>
	private void UpdateUpgrade()
	{
		for (int i = 0; i < this._upgradeSlots.Count; i++)
		{
			this._upgradeSlots[i].Clear();
		}
		int num = 0;
		int num2 = 0;
		for (int j = 0; j < Main.SaveData.TroopS.LvUpInfo.Length; j++)
		{
			if (Main.SaveData.TroopS.LvUpInfo[j].ID != 0)
			{
				NpcLevelTableData npcLevelTableDataByNextLv = Main.TableManager.GetNpcLevelTableDataByNextLv((byte)Main.SaveData.TroopS.LvUpInfo[j].ID);
				// The table's upgradeTime is multiplied by 60 before the event 9 discount and
				// rounded up: 5 becomes 300, and with a 0.9 discount it becomes 270.
				num = (int)npcLevelTableDataByNextLv.upgradeTime;
				num2 = num * 60;
				ushort index;
				if (GlobalFunction.CheckHaveEvent(9, out index))
				{
					num2 = (int)Math.Ceiling((double)((float)num2 * Main.Event_Info[9].Discount[(int)index]));
				}
				this._upgradeSlots[j].UnitId = Main.SaveData.TroopS.LvUpInfo[j].ID;
				this._upgradeSlots[j].UpgradeSecond = num2;
				// NeedSeconds comes from TroopManager, separately from the UpgradeSecond computed
				// above.
				this._upgradeSlots[j].NeedSeconds = Main.TroopManager.UpgradeNeedSecond((byte)Main.SaveData.TroopS.LvUpInfo[j].ID);
			}
		}
		// An empty text means event 10 is not active, and every slot then hides its badge;
		// otherwise every slot shows the same text.
		string text = string.Empty;
		ushort index2;
		if (GlobalFunction.CheckHaveEvent(10, out index2))
		{
			// A discount of 0.8 shows as "20%", rounded to the nearest whole percent.
			int num3 = (int)Math.Round((1.0 - Main.Event_Info[10].Discount[(int)index2]) * 100.0);
			text = num3 + "%" + "縮短時間";
		}
		for (int k = 0; k < this._upgradeSlots.Count; k++)
		{
			this._upgradeSlots[k].RefreshSlot();
			if (text.Length > 0)
			{
				this._upgradeSlots[k].lb_ImmediateUpgradeBuff.text = text;
				this._upgradeSlots[k].immediateUpgradeBuff.gameObject.SetActive(true);
			}
			else
			{
				this._upgradeSlots[k].immediateUpgradeBuff.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Clones the first training slot template Number times under the grid, wires each clone's
	/// press, release and click handlers, and sets each view's Index to its list position. Names
	/// carry the current count zero-padded to three digits, so a template named Slot gives Slot_003
	/// for the fourth slot.
	/// </summary>
	private void AllocateTrainingSlotView(int Number)
	{
		for (int i = 0; i < Number; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this._firstTrainingSlot) as GameObject;
			gameObject.name = string.Format("{0}_{1:000}", this._firstTrainingSlot.name, this._trainingSlots.Count);
			Transform transform = gameObject.transform;
			transform.parent = this.TrainingSlotsGrid.transform;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			UI_Troop.TrainingSlotView trainingSlotView = new UI_Troop.TrainingSlotView(gameObject);
			trainingSlotView.Press += new UI_Troop.TrainingSlotEventHandler(this.OnTrainingSlotPress);
			trainingSlotView.Release += new UI_Troop.TrainingSlotEventHandler(this.OnTrainingSlotRelease);
			trainingSlotView.Click += new UI_Troop.TrainingSlotEventHandler(this.OnTrainingSlotClick);
			trainingSlotView.Index = this._trainingSlots.Count;
			// Only the first clone of each call is marked as first. Its lock label's line width
			// becomes the default that SetLockTrainingButton restores.
			if (i == 0)
			{
				trainingSlotView.IsFirstSlot = true;
				UI_Troop.DEFAULT_TRAINING_SLOT_LINEWIDTH = trainingSlotView.buttonLockLabel.lineWidth;
			}
			else
			{
				trainingSlotView.IsFirstSlot = false;
			}
			this._trainingSlots.Add(trainingSlotView);
		}
		this.TrainingSlotsGrid.Reposition();
	}
	/// <summary>
	/// Adds one upgrade slot clone named with a two-digit count and no separator (Slot03 for the
	/// fourth). It wires the cancel and immediate-upgrade handlers and activates the clone
	/// explicitly.
	/// </summary>
	private void AllocateUpgradeSlotView()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this._firstUpgradeSlot) as GameObject;
		gameObject.name = string.Format("{0}{1:00}", this._firstUpgradeSlot.name, this._upgradeSlots.Count);
		Transform transform = gameObject.transform;
		transform.parent = this.UpgradeGrid.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		UI_Troop.UpgradeSlotView upgradeSlotView = new UI_Troop.UpgradeSlotView(gameObject);
		upgradeSlotView.CancelClick += new UI_Troop.UpgradeSlotEventHandler(this.OnCancelUpgradeClick);
		upgradeSlotView.ImmediateClick += new UI_Troop.UpgradeSlotEventHandler(this.OnImmediateUpgradeClick);
		gameObject.SetActive(true);
		this._upgradeSlots.Add(upgradeSlotView);
	}
	/// <summary>
	/// Rebuilds dicHeroBuff from scratch by summing the passive effect of each levelled coin in
	/// slots 1 to 10; coins at level 0 add nothing.
	/// </summary>
	private void RefreshHeroBuff()
	{
		this.dicHeroBuff = new Dictionary<int, UI_Troop.HeroBuff>();
		for (int i = 1; i < 11; i++)
		{
			RDBHeroCoin rDBHeroCoin = Main.SaveData.CoinBag.CoinS[i];
			if (rDBHeroCoin.Lv != 0)
			{
				EffectData effectData = Main.TableManager.GetEffectData((ushort)rDBHeroCoin.GetPassiveID());
				// The key is the effect's Set2 minus 22, and effects that share a key are summed.
				int num = (int)(effectData.Set2 - 22);
				UI_Troop.HeroBuff heroBuff = default(UI_Troop.HeroBuff);
				if (!this.dicHeroBuff.ContainsKey(num))
				{
					// A Set3 of 12 adds Set4 to HealthPoint, and any other Set3 adds it to
					// TroopDamage. These ushort sums wrap past 65535.
					if (effectData.Set3 == 12)
					{
						heroBuff.HealthPoint = (ushort)effectData.Set4;
					}
					else
					{
						heroBuff.TroopDamage = (ushort)effectData.Set4;
					}
					this.dicHeroBuff.Add(num, heroBuff);
				}
				else
				{
					// HeroBuff is a value type, so the changed copy must be written back to the
					// dictionary or the sum is lost.
					heroBuff = this.dicHeroBuff[num];
					if (effectData.Set3 == 12)
					{
						heroBuff.HealthPoint += (ushort)effectData.Set4;
					}
					else
					{
						heroBuff.TroopDamage += (ushort)effectData.Set4;
					}
					this.dicHeroBuff[num] = heroBuff;
				}
			}
		}
	}
	/// <summary>
	/// Order matters here: buffs are rebuilt first, training and upgrade data are recounted before
	/// the finish checks, and the page-switch triggers run after the unit table and troop refresh.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		this.RefreshHeroBuff();
		Main.BeginerManager.CleanBeginnerLight();
		this._upgradeRoot.gameObject.SetActive(false);
		// Upgrading opens at DrogenLv 3. Below that level the button is disabled here and also
		// hidden further down.
		if (Main.SaveData.DrogenLv < 3)
		{
			Main.UIManager.UITroop.UpgradeButton.isEnabled = false;
		}
		else
		{
			Main.UIManager.UITroop.UpgradeButton.isEnabled = true;
		}
		Main.TroopManager.CountAllTrainingAndUpgradeData();
		if (UI_Troop.CurrentPage == UI_Troop.TroopPages.TrainingPage)
		{
			// A true result is only logged under the 7-2 label here.
			if (Main.TroopManager.CheckTrainingFinish())
			{
				Main.NetManage.AddDebugLogPublic(string.Format("[Info] Send 7-2 When Open UI_Troop", new object[0]));
			}
		}
		else
		{
			Main.TroopManager.CheckUpgradeFinish();
			this._upgradeRoot.gameObject.SetActive(true);
		}
		this.TabUnitTable(UI_Troop.CurrentUnitList);
		this.RefreshMail();
		this.RefreshTroop();
		// With no camp capacity left, IS_TroopOverMax is set and the pause notice is shown; any
		// spare capacity clears both.
		if (Main.SaveData.TroopS.Max_TroopCamp - Main.SaveData.TroopS.Quant.TotalQuant <= 0)
		{
			Main.SaveData.TroopS.IS_TroopOverMax = true;
			this.SetTrainingTotaltimeleft("超過屯兵量上限，暫停生產");
		}
		else
		{
			Main.SaveData.TroopS.IS_TroopOverMax = false;
			this.SetTrainingTotaltimeleft(string.Empty);
		}
		Main.UIManager.ClearResChgObjList(18, true);
		if (Main.BeginerManager.IsFinishBeginer())
		{
			this.ChangeTroopButton.SetActiveRecursively(true);
		}
		else
		{
			this.ChangeTroopButton.SetActiveRecursively(false);
		}
		this.UpgradeButton.gameObject.SetActive(Main.SaveData.DrogenLv >= 3);
		// Closing the battle finish hint in upgrade mode opens this window straight on the upgrade
		// page.
		if (Main.UIManager.UIBattleFinishHint != null && Main.UIManager.UIBattleFinishHint.CurCloseMode == UI_BattleFinishHint.CloseMode.UpgradeTroop)
		{
			this.OnUpgradeRelease(null, null);
			this.OnSlidingClick(null, null);
		}
		// openToUpgrade is reset after use, so the jump to the upgrade page happens on one open
		// only.
		if (UI_Troop.openToUpgrade)
		{
			this.OnUpgradeRelease(this.UpgradeButtonDelegate, null);
			this.OnSlidingClick(this.UpgradeButtonDelegate, null);
			UI_Troop.openToUpgrade = false;
		}
		ushort index;
		if (GlobalFunction.CheckHaveEvent(10, out index))
		{
			// This is the same percentage as the upgrade slot badge: a discount of 0.75 shows 25.
			int num = (int)Math.Round((1.0 - Main.Event_Info[10].Discount[(int)index]) * 100.0);
			string text = num + "%" + "縮短時間";
			this.Lbl_ImmediateTrainingBuff.text = text;
			this.ImmediateTrainingBuff.gameObject.SetActive(true);
		}
		else
		{
			this.ImmediateTrainingBuff.gameObject.SetActive(false);
		}
		// The talk panel is reset only at DrogenLv 4 or below while neither beginner check 17 nor
		// 38 passes. Otherwise its tween is stopped and the panel is made fully transparent.
		if (Main.SaveData.DrogenLv <= 4 && !Main.BeginerManager.BeginerCheck(17, new object[0]) && !Main.BeginerManager.BeginerCheck(38, new object[0]))
		{
			this.ResetPnl_AD_TalkRender(1);
		}
		else
		{
			this.TwnAlpha_AD_TalkRender.enabled = false;
			this.Pnl_AD_TalkRender.alpha = 0f;
		}
	}
	/// <summary>
	/// During a game restart the window closes without animation. After closing, a pending fake
	/// training check is reported with message 7-2, a non-empty equipment change list is sent, and
	/// an open mission detail view refreshes its troop display.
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
		if (this._upgradeRoot != null)
		{
			this._upgradeRoot.gameObject.SetActive(false);
		}
		if (Main.TroopManager.bICheckTrainFake)
		{
			Main.NetManage.SendMsg_007_002();
			Main.NetManage.AddDebugLogPublic(string.Format("[Info] Send 7-2 When Close UI_Troop", new object[0]));
		}
		// Passes false for the same id 18 that Open cleared with true.
		Main.UIManager.ClearResChgObjList(18, false);
		this.ClearCurTabMail(UI_Troop.CurrentUnitList);
		this.RefreshMail();
		GlobalFunction.RefreshMenulistNewMail();
		if (Main.UIManager.UIEquipment != null && Main.UIManager.UIEquipment.ChgEqitDic.Count > 0)
		{
			Main.NetManage.SendMsg_020_001();
		}
		if (Main.UIManager.UIMissionDetail != null)
		{
			Main.UIManager.UIMissionDetail.RefreshTroop();
		}
	}
	/// <summary>
	/// Runs the beginner check for UI id 18 once an animation finishes, after the base handling.
	/// </summary>
	public override void WhenAnimationFinish(UIBase.UI_AnimationStatus status)
	{
		base.WhenAnimationFinish(status);
		Main.BeginerManager.UiOpenCheck(18);
	}
}
