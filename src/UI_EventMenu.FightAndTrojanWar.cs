/*
 * Drives two event tabs of UI_EventMenu: a badge-exchange fight event and a Trojan War ranking
 * match. Server replies enter through SetFightData, SetItemData, SetTrojanData and
 * SetTrojanBattle, which store the data in Main.SaveData or Net_TrojanData and redraw labels,
 * sprites and reward slots. Per-frame Update throttles the Trojan apple counter, fight-button
 * state and tab titles off Net_TrojanData, and these do nothing until a match with a non-zero own
 * ID has arrived. Click handlers check local state, such as badge counts, claimed-reward flags,
 * gold and a one-second cooldown, before sending the matching Main.NetManage request.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class UI_EventMenu : UIBase
{
  public double NextResetTime
  {
    get
    {
      return Net_TrojanData.NextResetTime;
    }
  }

  /// <summary>
  /// Reads the first drop entry for ID. A species 12 item supplies its own Parm2 as the weapon icon
  /// id. A species 14 item follows Parm1 to another item and uses that item's Parm2. Any other
  /// species hides the icon.
  /// </summary>
  private void SetGloryTreasureSmallIcon(ushort ID, UISprite SmallIcon)
  {
    // The icon is re-enabled first so that an earlier hidden state does not carry over when a
    // valid species follows.
    SmallIcon.SetActiveRecursively(true);
    ItemData itemData = Main.TableManager.GetItemData(Main.TableManager.GetDropItemData(ID).DropItemInfo[0].ContentID);
    int num1;
    RParm parm1 = Main.TableManager.GetParm(164);
    RParm parm2 = Main.TableManager.GetParm(165);
    if (itemData.Species == (ushort) 12)
    {
      num1 = itemData.Parm2;
    }
    else
    {
      if (itemData.Species != (ushort) 14)
      {
        SmallIcon.SetActiveRecursively(false);
        return;
      }
      num1 = Main.TableManager.GetItemData(itemData.Parm1).Parm2;
    }
    GlobalFunction.Set_WeaponIcon_Sprite(num1, SmallIcon);
  }

  /// <summary>
  /// Only ranks 1 to 3 get a sprite. Rank 0 or anything above 3 hides the sprite instead.
  /// </summary>
  private void ChangeKingIcon(UISprite catchSprite, int rank)
  {
    if (rank == 0)
    {
      catchSprite.cachedGameObject.SetActive(false);
    }
    else if (rank > 3)
    {
      catchSprite.cachedGameObject.SetActive(false);
    }
    else
    {
      catchSprite.cachedGameObject.SetActive(true);
      string Iconstring = string.Empty;
      int num = rank;
      UnityEngine.Vector3 localPosition;
      switch (num)
      {
        case 1:
          Iconstring = "ICON_025";
          break;
        case 2:
          Iconstring = "ICON_026";
          break;
        case 3:
          Iconstring = "ICON_027";
          break;
        default:
          Iconstring = string.Empty;
          break;
      }
      // The local position is read before the atlas and sprite are swapped and written back
      // afterwards, so the sprite keeps its place whatever those setters do to the transform.
      localPosition = ((UIRect) catchSprite).cachedTransform.localPosition;
      catchSprite.atlas = Main.TextureManager.GetAtlasFromTexture(Iconstring);
      catchSprite.spriteName = Iconstring;
      ((UIRect) catchSprite).cachedTransform.localPosition = localPosition;
    }
  }

  /// <summary>
  /// Hides the label when text is the literal "Unknown" or equals the empty retry-cost constant.
  /// Otherwise it writes the text, restores the position saved beforehand and shows the label.
  /// </summary>
  private void ChangeText(UILabel catchLabel, string text)
  {
    if (text == "Unknown" || text == CONSTSTRING.UI_EVENTMENU_RETRYCOST_EMPTY)
    {
      catchLabel.cachedGameObject.SetActive(false);
    }
    else
    {
      UnityEngine.Vector3 localPosition = ((UIRect) catchLabel).cachedTransform.localPosition;
      catchLabel.text = text;
      ((UIRect) catchLabel).cachedTransform.localPosition = localPosition;
      catchLabel.cachedGameObject.SetActive(true);
    }
  }

  /// <summary>
  /// Expects at least five cells. The cell whose delegate Tag2 matches gets CHOOSE_COLOR and its
  /// animation set forward. Every other cell gets NOT_CHOOSE_COLOR, and its animation is played in
  /// reverse only if it was last set forward, so cells that are already closed are not replayed.
  /// </summary>
  private void SetChoose(List<UI_EventMenu.ChallengerCell> cellList, int tag2)
  {
    for (int index = 0; index < 5; ++index)
    {
      if (cellList[index].Delegate.Tag2 == tag2)
      {
        cellList[index].BG.color = CHOOSE_COLOR;
        cellList[index].ChallengerSlotAnimetion.playDirection = AnimationOrTween.Direction.Forward;
      }
      else
      {
        cellList[index].BG.color = NOT_CHOOSE_COLOR;
        if (cellList[index].ChallengerSlotAnimetion.playDirection == AnimationOrTween.Direction.Forward)
        {
          cellList[index].ChallengerSlotAnimetion.playDirection = AnimationOrTween.Direction.Reverse;
          cellList[index].ChallengerSlotAnimetion.Play(true);
        }
      }
    }
  }

  /// <summary>
  /// The order matters. The reward type is set before the SetItem loop because SetItem switches on
  /// eFightRewardType. SetItem still reads the previous _FightRewardStatus, so SetFightRewardStatus
  /// runs afterwards to overwrite the claimed markers with the new flags.
  /// </summary>
  public void SetFightData(
    RNet_GMKillerInfo fightInfo,
    int SerialID,
    int BadgeCount,
    byte Itemtype)
  {
    this._Fight_SerialID = SerialID;
    Main.SaveData.FightBadge = BadgeCount;
    this.SetFightCaption(fightInfo.Caption);
    this.SetFightBadge();
    this.SetFightActiveTime(fightInfo.BeginTime, fightInfo.EndTime);
    this.SetFightMassage(fightInfo.Intro);
    this.SetFightCaptionMassage(fightInfo.Explain);
    this.SetEventFightRewardType(fightInfo.Duplicate ? UI_EventMenu.EventFightRewardTypes.FIGHT_REWARD_GET : UI_EventMenu.EventFightRewardTypes.FIGHT_REWARD_ONCE);
    // ItemCount is indexed in step with ItemID, so it must be at least as long.
    for (int Index = 0; Index < fightInfo.ItemID.Length; ++Index)
      this.SetItem(Index, fightInfo.ItemID[Index], fightInfo.ItemCount[Index]);
    this.SetFightRewardStatus(Itemtype);
    // SetItemData later looks reward items up in this stored copy.
    Main.SaveData.FightInfo = fightInfo;
    this.CheckPage();
  }

  public int Fight_SerialID
  {
    set
    {
      this._Fight_SerialID = value;
    }
    get
    {
      return this._Fight_SerialID;
    }
  }

  /// <summary>
  /// The event counts as active only while server time lies strictly between starttime and endtime.
  /// Equal ticks at either end count as inactive and hide the Tab3_Fight tab.
  /// </summary>
  public void SetFightActiveTime(DateTime starttime, DateTime endtime)
  {
    // Fields are printed without padding, so a start of month 3, day 5, 9:05 renders as "3/5 9:5".
    string str = string.Format("{0}/{1} {2}:{3} ~ {4}/{5} {6}:{7}", (object) starttime.Month, (object) starttime.Day, (object) starttime.Hour, (object) starttime.Minute, (object) endtime.Month, (object) endtime.Day, (object) endtime.Hour, (object) endtime.Minute);
    this.Fight_activetime.text = "活動時間：" + str;
    DateTime serverDateTime1 = GlobalFunction.ServerDateTime;
    long num1 = serverDateTime1.Ticks - starttime.Ticks;
    long num2 = endtime.Ticks - GlobalFunction.ServerDateTime.Ticks;
    if (num1 > 0L && num2 > 0L)
    {
      ((Component) this.Tab3_Fight).gameObject.SetActive(true);
      this._FightStatus = true;
    }
    else
    {
      ((Component) this.Tab3_Fight).gameObject.SetActive(false);
      this._FightStatus = false;
    }
    // OpenCheck is called only after _FightStatus has been updated.
    Main.UIManager.UIMailShop.OpenCheck();
  }

  public bool fightStatus()
  {
    return this._FightStatus;
  }

  /// <summary>
  /// These setters return quietly when their label reference is missing, so they can be called
  /// before the menu's widgets exist.
  /// </summary>
  public void SetFightMassage(string mas)
  {
    if (!(bool) ((UnityEngine.Object) this.Fight_Massage))
      return;
    this.Fight_Massage.text = mas;
  }

  public void SetFightCaptionMassage(string mas)
  {
    if (!(bool) ((UnityEngine.Object) this.Fight_CaptionMassage))
      return;
    this.Fight_CaptionMassage.text = mas;
  }

  public void SetFightCaption(string caption)
  {
    if (!(bool) ((UnityEngine.Object) this.Lbl_Tab3))
      return;
    this.Lbl_Tab3.text = caption;
  }

  public void SetFightBadge()
  {
    if (!(bool) ((UnityEngine.Object) this.Fight_MedalCountCaption))
      return;
    // The count comes from Main.SaveData.FightBadge, so SetFightData must store BadgeCount before
    // calling this.
    this.Fight_MedalCountCaption.text = string.Format("目前勳章數量：[C11C00]{0}[-]個", (object) Main.SaveData.FightBadge);
  }

  /// <summary>
  /// The button Tag is a 1-based reward slot. Tag 3, for example, checks claim flag position 2 and
  /// Fight_MedalNeedCount[2].
  /// </summary>
  public void OnFightGetClick(object sender, object e)
  {
    if (sender == null)
      return;
    UIButtonDelegate uiButtonDelegate = sender as UIButtonDelegate;
    int tag = uiButtonDelegate.Tag;
    // In once-only mode a slot whose flag is already set cannot be claimed again. In repeatable
    // mode this check is skipped.
    if (this.eFightRewardType == UI_EventMenu.EventFightRewardTypes.FIGHT_REWARD_ONCE && GlobalFunction.GetBitsBoolean(this._FightRewardStatus, (byte) (tag - 1)))
      return;
    // The request is sent only when the stored badge count is at least the slot's required count.
    if ((int) this.Fight_MedalNeedCount[tag - 1] > Main.SaveData.FightBadge)
      return;
    Main.NetManage.SendMsg_045_002(tag);
  }

  public void SetEventFightRewardType(UI_EventMenu.EventFightRewardTypes type)
  {
    this.eFightRewardType = type;
  }

  /// <summary>
  /// Walks the five reward slots. A slot shows the claimed sprite only when its flag at the same
  /// 0-based position is set and the mode is once-only. In repeatable mode every marker is hidden
  /// whatever the flags say.
  /// </summary>
  public void SetFightRewardStatus(byte status)
  {
    this._FightRewardStatus = status;
    for (int index = 0; index < 5; ++index)
    {
      if (GlobalFunction.GetBitsBoolean(this._FightRewardStatus, (byte) index) && this.eFightRewardType == UI_EventMenu.EventFightRewardTypes.FIGHT_REWARD_ONCE)
      {
        ((Component) this.fight_Rewardget[index]).gameObject.SetActive(true);
        GlobalFunction.SetSprite(this.fight_Rewardget[index], "ICON_052", string.Empty);
      }
      else
        ((Component) this.fight_Rewardget[index]).gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// The frame and the claimed marker depend on eFightRewardType. Repeatable mode shows the
  /// medal-get object and hides the marker. Once-only mode hides the medal-get object and shows the
  /// marker according to the current _FightRewardStatus flag. Both modes then set the item icon and
  /// the count label.
  /// </summary>
  public void SetItem(int index, int ItemID, int iCount)
  {
    // Only indexes above 5 are rejected. Every other index goes straight into the slot arrays.
    if (index > 5)
      return;
    ItemData itemData = Main.TableManager.GetItemData((ushort) ItemID);
    switch (this.eFightRewardType)
    {
      case UI_EventMenu.EventFightRewardTypes.FIGHT_REWARD_GET:
        GlobalFunction.SetSprite(this.fight_Rewardback[index], "BOD_029", string.Empty);
        ((Component) this.Fight_MedalGet[index]).gameObject.SetActive(true);
        ((Component) this.fight_Rewardget[index]).gameObject.SetActive(false);
        break;
      case UI_EventMenu.EventFightRewardTypes.FIGHT_REWARD_ONCE:
        GlobalFunction.SetSprite(this.fight_Rewardback[index], "BOD_012", string.Empty);
        ((Component) this.Fight_MedalGet[index]).gameObject.SetActive(false);
        if (GlobalFunction.GetBitsBoolean(this._FightRewardStatus, (byte) index))
        {
          ((Component) this.fight_Rewardget[index]).gameObject.SetActive(true);
          GlobalFunction.SetSprite(this.fight_Rewardget[index], "ICON_052", string.Empty);
          break;
        }
        ((Component) this.fight_Rewardget[index]).gameObject.SetActive(false);
        break;
    }
    GlobalFunction.SetSprite(this.Fight_Reward[index], itemData.IconName, string.Empty);
    this.Fight_RewardCountLab[index].text = iCount.ToString();
  }

  /// <summary>
  /// Searches the stored fight info for the first slot holding ItemID and updates both its saved
  /// count and its label. It then shows a one-entry reward box for that item. If no slot matches,
  /// nothing changes and no box appears.
  /// </summary>
  public void SetItemData(int ItemID, int iCount)
  {
    for (int index = 0; index < Main.SaveData.FightInfo.ItemID.Length; ++index)
    {
      if (Main.SaveData.FightInfo.ItemID[index] == ItemID)
      {
        Main.SaveData.FightInfo.ItemCount[index] = iCount;
        this.Fight_RewardCountLab[index].text = iCount.ToString();
        ItemData itemData = Main.TableManager.GetItemData((ushort) Main.SaveData.FightInfo.ItemID[index]);
        RNet_Reward_Treasure[] items = new RNet_Reward_Treasure[1];
        // Item 1129 maps to chest kind 1, item 1130 to kind 4, and every other item to kind 2.
        if (Main.SaveData.FightInfo.ItemID[index] == 1129)
          items[0].ChestKind = (byte) 1;
        else if (Main.SaveData.FightInfo.ItemID[index] == 1130)
          items[0].ChestKind = (byte) 4;
        else
          items[0].ChestKind = (byte) 2;
        items[0].ID = itemData.ID;
        items[0].Kind = (byte) 1;
        // Num is the newly stored count, iCount, and not an increment.
        items[0].Num = Main.SaveData.FightInfo.ItemCount[index];
        GlobalFunction.MessageBox(items, true, false, (Action) null);
        // Stops at the first match, so a duplicate item ID in a later slot is left untouched.
        break;
      }
    }
  }

  /// <summary>
  /// Replaces only the player's battle array and redraws the force label from it. The rank and
  /// other match fields are left as they are.
  /// </summary>
  public void SetTrojanBattle(RNet_TrojanBattleArray TrojanBattle)
  {
    Net_TrojanData.MySelf.BattleArray = TrojanBattle;
    this.Label_T_FightingForce.text = Net_TrojanData.MySelf.BattleArray.GetForceValue().ToString();
  }

  /// <summary>
  /// Stores the whole match as Net_TrojanData. The Update-driven refreshers check MySelf.ID on that
  /// data before doing anything.
  /// </summary>
  public void SetTrojanData(RNet_TrojanMatch TrojanMatch)
  {
    Net_TrojanData = TrojanMatch;
    this._TrojanwarStatus = true;
    // The portrait name is "P" plus the NPC id padded to three digits, so NPC_ID 7 gives "P007".
    ChangeIcon(this.Sprite_T_Info_Icon, string.Format("P{0:000}", (object) Net_TrojanData.MySelf.NPC_ID));
    Label_T_Name.text = Net_TrojanData.MySelf.GameName;
    Label_T_FightingForce.text = Net_TrojanData.MySelf.BattleArray.GetForceValue().ToString();
    // All four rank widgets are switched on first. Each branch below then hides what it does not
    // use.
    this.Sprite_T_RankCrown.cachedGameObject.SetActive(true);
    this.Sprite_T_Rank.cachedGameObject.SetActive(true);
    this.Sprite_T_line.cachedGameObject.SetActive(true);
    this.Label_T_Rank.cachedGameObject.SetActive(true);
    switch (Net_TrojanData.MySelf.Rank)
    {
      case 1:
        GlobalFunction.SetSprite(Sprite_T_RankCrown, "ICON_025", string.Empty);
        GlobalFunction.SetSprite(Sprite_T_Rank, "WORD_1st", string.Empty);
        Label_T_Rank.cachedGameObject.SetActive(false);
        break;
      case 2:
        GlobalFunction.SetSprite(Sprite_T_RankCrown, "ICON_026", string.Empty);
        GlobalFunction.SetSprite(Sprite_T_Rank, "WORD_2nd", string.Empty);
        Label_T_Rank.cachedGameObject.SetActive(false);
        break;
      case 3:
        GlobalFunction.SetSprite(Sprite_T_RankCrown, "ICON_027", string.Empty);
        GlobalFunction.SetSprite(Sprite_T_Rank, "WORD_3rd", string.Empty);
        Label_T_Rank.cachedGameObject.SetActive(false);
        break;
      // Ranks outside 1 to 3, including 0, hide the crown and rank art and print the rank number
      // in Label_T_Rank instead.
      default:
        this.Sprite_T_RankCrown.cachedGameObject.SetActive(false);
        this.Sprite_T_Rank.cachedGameObject.SetActive(false);
        this.Label_T_Rank.cachedGameObject.SetActive(true);
        Label_T_Rank.text = Net_TrojanData.MySelf.Rank.ToString();
        break;
    }
    // The challenger list and page check run after the header, so they see the new Net_TrojanData.
    this.Refresh_TrojanWarList();
    this.CheckPage();
  }

  /// <summary>
  /// Copies the general and troop ids of the front, middle and back positions into a new
  /// database-side array. No other fields are carried over.
  /// </summary>
  public RDBTrojanBattleArray transform_NetTBattleArray_To_RDBTBattleArray(
    RNet_TrojanBattleArray NetTBattleArray)
  {
    RDBTrojanBattleArray trojanBattleArray = new RDBTrojanBattleArray();
    trojanBattleArray.Front.GeneralSId = NetTBattleArray.Front.GeneralSId;
    trojanBattleArray.Front.TroopId = NetTBattleArray.Front.TroopId;
    trojanBattleArray.Middle.GeneralSId = NetTBattleArray.Middle.GeneralSId;
    trojanBattleArray.Middle.TroopId = NetTBattleArray.Middle.TroopId;
    trojanBattleArray.Back.GeneralSId = NetTBattleArray.Back.GeneralSId;
    trojanBattleArray.Back.TroopId = NetTBattleArray.Back.TroopId;
    return trojanBattleArray;
  }

  /// <summary>
  /// Resets the fight button to Money and clears Send22_4_2. It reads the apple cap from table
  /// parameter 89 and builds the hidden challenger template from T_Challenger. The ten list cells
  /// are created, closed and laid out only when CheckTrojanUICanOpen allows it.
  /// </summary>
  private void Init_TrojanWar()
  {
    this.TFBtnKind = UI_EventMenu.TrojanFightKind.Money;
    this.MaxApple = (byte) Main.TableManager.GetParm(89).N1;
    this.Send22_4_2 = false;
    this.TrojanWar_Templet = new UI_EventMenu.mTrojanWar_Cell(this, ((Component) this.T_Challenger).gameObject);
    GlobalFunction.SetActiveCarefully(this.TrojanWar_Templet.Root, false);
    if (!this.CheckTrojanUICanOpen())
      return;
    this.CreateTrojanWarCell(10);
    this.CloaseAllTrojanWarListItem();
    this.T_ChallengerGrid.Reposition();
  }

  /// <summary>
  /// Chooses the fight button mode. Fight or Money applies when Send22_4_2 is set, when no next
  /// battle time is stored, or when less than a second remains until it. Fight needs at least one
  /// apple, and Money is used with none. Otherwise the mode is Timing.
  /// </summary>
  private void Update_TrojanFightBtnKind()
  {
    if (Net_TrojanData.MySelf.ID == 0)
      return;
    if (this.CheckTrojanUICanOpen())
    {
      if (this.Send22_4_2 || (double) Main.SaveData.Trojan.Battle.NextBattleTime == 0.0 || GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, GlobalFunction.Double_To_DateTime((double) Main.SaveData.Trojan.Battle.NextBattleTime)) < 1)
      {
        if (Main.SaveData.Trojan.Item.Apple > 0)
        {
          // Fight and Money redraw the button only when the mode changes, which avoids rebuilding
          // it every tick.
          if (this.TFBtnKind != UI_EventMenu.TrojanFightKind.Fight)
          {
            this.TFBtnKind = UI_EventMenu.TrojanFightKind.Fight;
            this.Refresh_TrojanWarFightBtn();
          }
        }
        else if (this.TFBtnKind != UI_EventMenu.TrojanFightKind.Money)
        {
          this.TFBtnKind = UI_EventMenu.TrojanFightKind.Money;
          this.Refresh_TrojanWarFightBtn();
        }
      }
      else if (this.TFBtnKind != UI_EventMenu.TrojanFightKind.Timing)
      {
        this.TFBtnKind = UI_EventMenu.TrojanFightKind.Timing;
        this.Refresh_TrojanWarFightBtn();
      }
      else
        this.Refresh_TrojanWarFightBtn();
    }
  }

  /// <summary>
  /// Every crown and decoration object is switched off first, and SetTAWard turns on only those
  /// named by the award table's flags. The table entries at positions 0 to 2 are read directly for
  /// the name labels, so the table must return at least three entries.
  /// </summary>
  public void RefreshTrojanWarAward()
  {
    GlobalFunction.SetSprite(this.Sprite_TrojanwarAward_Icon, "Alexander", string.Empty);
    Array.ForEach<GameObject>(this.TAward_Crown, (Action<GameObject>) (go => GlobalFunction.SetActiveCarefully(go, false)));
    Array.ForEach<GameObject>(this.TAward_Deco1, (Action<GameObject>) (go => GlobalFunction.SetActiveCarefully(go, false)));
    Array.ForEach<GameObject>(this.TAward_Deco2, (Action<GameObject>) (go => GlobalFunction.SetActiveCarefully(go, false)));
    TrojanAwardData[] rank3TrojanAward = Main.TableManager.GetRank3TrojanAward();
    for (int index = 0; index < rank3TrojanAward.Length; ++index)
    {
      if (rank3TrojanAward[index].ID != (byte) 0)
      {
        // The chat widget for a rank is shown only when its award has ItemID 0. An entry with ID 0
        // hides it and skips its flags.
        GlobalFunction.SetActiveCarefully(this.TAward_Chat[index], rank3TrojanAward[index].ItemID == (byte) 0);
        this.SetTAWard(rank3TrojanAward[index].FlagID_1, rank3TrojanAward[index].Parameter_1, rank3TrojanAward[index]);
        this.SetTAWard(rank3TrojanAward[index].FlagID_2, rank3TrojanAward[index].Parameter_2, rank3TrojanAward[index]);
        this.SetTAWard(rank3TrojanAward[index].FlagID_3, rank3TrojanAward[index].Parameter_3, rank3TrojanAward[index]);
        this.SetTAWard(rank3TrojanAward[index].FlagID_4, rank3TrojanAward[index].Parameter_4, rank3TrojanAward[index]);
      }
      else
        GlobalFunction.SetActiveCarefully(this.TAward_Chat[index], false);
    }
    if (rank3TrojanAward[0].ID != (byte) 0)
      this.Label_1st_01.text = rank3TrojanAward[0].Name;
    else
      this.Label_1st_01.text = string.Empty;
    if (rank3TrojanAward[1].ID != (byte) 0)
      this.Label_2nd_01.text = rank3TrojanAward[1].Name;
    else
      this.Label_2nd_01.text = string.Empty;
    if (rank3TrojanAward[2].ID != (byte) 0)
      this.Label_3rd_01.text = rank3TrojanAward[2].Name;
    else
      this.Label_3rd_01.text = string.Empty;
    // Quantities come from table parameter 93, fields N1 to N4, for 1st, 2nd, 3rd and 10th, and
    // from parameter 94 N1 for 50th.
    this.Label_1st_02.text = string.Format("X{0}", (object) Main.TableManager.GetParm(93).N1);
    this.Label_2nd_02.text = string.Format("X{0}", (object) Main.TableManager.GetParm(93).N2);
    this.Label_3rd_02.text = string.Format("X{0}", (object) Main.TableManager.GetParm(93).N3);
    this.Label_10th_02.text = string.Format("X{0}", (object) Main.TableManager.GetParm(93).N4);
    this.Label_50th_02.text = string.Format("X{0}", (object) Main.TableManager.GetParm(94).N1);
  }

  /// <summary>
  /// Flags 283 to 291 each switch on one crown or decoration object and ignore num. Flags 10059,
  /// 10060 and 10061 recolor the text, the second line or the first line of the chat preview for
  /// award ranks 1 to 3. Other ranks leave the widget null, and nothing is colored.
  /// </summary>
  private void SetTAWard(ushort flagID, byte num, TrojanAwardData data)
  {
    UISprite uiSprite = (UISprite) null;
    UILabel uiLabel = (UILabel) null;
    int rank = data.Rank;
    switch (flagID)
    {
      case 283:
        GlobalFunction.SetActiveCarefully(this.TAward_Crown[0], true);
        break;
      case 284:
        GlobalFunction.SetActiveCarefully(this.TAward_Crown[1], true);
        break;
      case 285:
        GlobalFunction.SetActiveCarefully(this.TAward_Crown[2], true);
        break;
      case 286:
        GlobalFunction.SetActiveCarefully(this.TAward_Deco1[0], true);
        break;
      case 287:
        GlobalFunction.SetActiveCarefully(this.TAward_Deco1[1], true);
        break;
      case 288:
        GlobalFunction.SetActiveCarefully(this.TAward_Deco1[2], true);
        break;
      case 289:
        GlobalFunction.SetActiveCarefully(this.TAward_Deco2[0], true);
        break;
      case 290:
        GlobalFunction.SetActiveCarefully(this.TAward_Deco2[1], true);
        break;
      case 291:
        GlobalFunction.SetActiveCarefully(this.TAward_Deco2[2], true);
        break;
      case 10059:
        switch (rank)
        {
          case 1:
            uiLabel = this.Label_1stChat_test;
            break;
          case 2:
            uiLabel = this.Label_2ndChat_test;
            break;
          case 3:
            uiLabel = this.Label_3rdChat_test;
            break;
        }
        if ((bool) ((UnityEngine.Object) uiLabel))
        {
          ((UIWidget) uiLabel).color = UI_Chat.TextColorAy[Mathf.Clamp((int) num - 1, 0, UI_Chat.TextColorAy.Length - 1)];
          break;
        }
        break;
      case 10060:
        switch (rank)
        {
          case 1:
            uiSprite = this.Sprite_1stChat_line02;
            break;
          case 2:
            uiSprite = this.Sprite_2ndChat_line02;
            break;
          case 3:
            uiSprite = this.Sprite_3rdChat_line02;
            break;
        }
        if ((bool) ((UnityEngine.Object) uiSprite))
        {
          ((UIWidget) uiSprite).color = UI_Chat.RightColorAy[Mathf.Clamp((int) num - 1, 0, UI_Chat.RightColorAy.Length - 1)];
          break;
        }
        break;
      case 10061:
        switch (rank)
        {
          case 1:
            uiSprite = this.Sprite_1stChat_line01;
            break;
          case 2:
            uiSprite = this.Sprite_2ndChat_line01;
            break;
          case 3:
            uiSprite = this.Sprite_3rdChat_line01;
            break;
        }
        if ((bool) ((UnityEngine.Object) uiSprite))
        {
          ((UIWidget) uiSprite).color = UI_Chat.LeftColorAy[Mathf.Clamp((int) num - 1, 0, UI_Chat.LeftColorAy.Length - 1)];
          break;
        }
        break;
      default:
        if ((bool) ((UnityEngine.Object) uiSprite))
          ((UIWidget) uiSprite).color = UnityEngine.Color.white;
        if ((bool) ((UnityEngine.Object) uiLabel))
        {
          ((UIWidget) uiLabel).color = UnityEngine.Color.white;
          break;
        }
        break;
    }
  }

  /// <summary>
  /// Toggles the award panel and rebuilds its content only when the toggle has just made it
  /// visible.
  /// </summary>
  public void OnClick_TrojanAward(object sender, object e)
  {
    GlobalFunction.SetActiveCarefully(this.Pnl_TrojanwarAward.cachedGameObject, !this.Pnl_TrojanwarAward.cachedGameObject.activeSelf);
    if (!this.Pnl_TrojanwarAward.cachedGameObject.activeSelf)
      return;
    this.RefreshTrojanWarAward();
  }

  public void OnRefreshClick(object sender, object e)
  {
    if (sender == null)
      return;
    UIButtonDelegate btn = sender as UIButtonDelegate;
    if ((UnityEngine.Object) btn == (UnityEngine.Object) null)
      return;
    // A one-second cooldown keyed to Time.time. The limit is pushed forward only when a click gets
    // past it, so clicks refused during the wait do not extend it.
    if ((double) this.RefreshTimeLimit > (double) Time.time)
    {
      GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_COMMON_TITLE, "Please Wait 1s.", (Action) null, (ushort) 0);
    }
    else
    {
      this.RefreshTimeLimit = Time.time + 1f;
      // Gold below RefreshPrice stops the click here with a message, before the free-time check.
      if (Main.SaveData.Gold < RefreshPrice)
      {
        GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_COMMON_TITLE, CONSTSTRING.UI_HINT_UPGRADECLICK_006, (Action) null, (ushort) 0);
      }
      else
      {
        // Once GloriousFreeTime is at or before server time, the free refresh request is sent.
        // Before then the refresh goes through a store purchase of product 45 at RefreshPrice, and
        // CurSelectProduct is set first.
        if (Main.SaveData.GloriousFreeTime.CompareTo(GlobalFunction.ServerDateTime) <= 0)
        {
          Main.NetManage.SendMsg_030_005();
        }
        else
        {
          Main.UIManager.UIOnlineStore.CurSelectProduct.ID = (byte) 45;
          Main.NetManage.SendMsg_012_001((byte) 45, (ushort) 1, RefreshPrice);
        }
      }
    }
  }

  /// <summary>
  /// While a free refresh is pending, the button shows RefreshPrice and a countdown label runs
  /// until GloriousFreeTime. When the countdown finishes, or when no wait exists, the label is
  /// hidden and the price shows "0".
  /// </summary>
  private void UpdateRefreshInfo()
  {
    if (Main.SaveData.GloriousFreeTime.CompareTo(GlobalFunction.ServerDateTime) > 0)
    {
      this.Lbl_Btn_Refresh_RubyNumber.text = RefreshPrice.ToString();
      GlobalFunction.SetActiveCarefully(this.Lbl_FreeTime.cachedGameObject, true);
      _CountdownTimer.SetTimer(this.Lbl_FreeTime.cachedGameObject, Main.SaveData.GloriousFreeTime, (_CountdownTimer.delegateTimer) (time =>
     {
       TimeSpan timeSpan = Main.SaveData.GloriousFreeTime.Subtract(GlobalFunction.ServerDateTime);
       // Whole minutes are shown while the minute component is above zero, and seconds below that.
       // A wait of 2m30s shows 2 minutes, and 45s shows 45 seconds.
       if (timeSpan.Minutes > 0)
         this.Lbl_FreeTime.text = string.Format("下次免費刷新還有{0}分", (object) timeSpan.Minutes);
       else
         this.Lbl_FreeTime.text = string.Format("下次免費刷新還有{0}秒", (object) timeSpan.Seconds);
     }), (Action) (() =>
     {
       GlobalFunction.SetActiveCarefully(this.Lbl_FreeTime.cachedGameObject, false);
       this.Lbl_Btn_Refresh_RubyNumber.text = "0";
     }));
    }
    else
    {
      GlobalFunction.SetActiveCarefully(this.Lbl_FreeTime.cachedGameObject, false);
      this.Lbl_Btn_Refresh_RubyNumber.text = "0";
    }
  }

  /// <summary>
  /// Fills each Name_ field from its matching challenger-cell component through
  /// SetupComponentName's out parameter. This covers the fight and money buttons along with their
  /// delegate and play-animation components.
  /// </summary>
  private void SetupTrojanChallengeCellComponentNames()
  {
    UIBase.SetupComponentName(Sprite_T_ChallengerBG01, out Name_Sprite_T_ChallengerBG01);
    UIBase.SetupComponentName(Sprite_T_ChallengerHead, out Name_Sprite_T_ChallengerHead);
    UIBase.SetupComponentName(Label_T_ChallengerRank, out Name_Label_T_ChallengerRank);
    UIBase.SetupComponentName(Sprite_T_ChallengerFightForce, out Name_Sprite_T_ChallengerFightForce);
    UIBase.SetupComponentName(Label_T_ChallengerName, out Name_Label_T_ChallengerName);
    UIBase.SetupComponentName(Label_T_ChallengerFightForce, out Name_Label_T_ChallengerFightForce);
    UIBase.SetupComponentName(Sprite_T_ChallengerBG02, out Name_Sprite_T_ChallengerBG02);
    UIBase.SetupComponentName(Sprite_T_ChallengerRank, out Name_Sprite_T_ChallengerRank);
    UIBase.SetupComponentName(Sprite_T_ChallengerCrown, out Name_Sprite_T_ChallengerCrown);
    UIBase.SetupComponentName(Sprite_T_ChallengerIcon, out Name_Sprite_T_ChallengerIcon);
    UIBase.SetupComponentName(Btn_T_Fight, out Name_Btn_T_Fight);
    UIBase.SetupComponentName(this.Btn_T_Fight_UIButtonDelegate, out Name_Btn_T_Fight_UIButtonDelegate);
    UIBase.SetupComponentName(this.Btn_T_Fight_UIButtonPlayAnimation, out Name_Btn_T_Fight_UIButtonPlayAnimation);
    UIBase.SetupComponentName(SSprite_Btn_T_Fight_BG, out Name_SSprite_Btn_T_Fight_BG);
    UIBase.SetupComponentName(Label_T_Fight, out Name_Label_T_Fight);
    UIBase.SetupComponentName(Btn_T_Money, out Name_Btn_T_Money);
    UIBase.SetupComponentName(this.Btn_T_Money_UIButtonDelegate, out Name_Btn_T_Money_UIButtonDelegate);
    UIBase.SetupComponentName(this.Btn_T_Money_UIButtonPlayAnimation, out Name_Btn_T_Money_UIButtonPlayAnimation);
    UIBase.SetupComponentName(SSprite_Btn_T_Money_BG, out Name_SSprite_Btn_T_Money_BG);
    UIBase.SetupComponentName(Sprite_T_OffBG, out Name_Sprite_T_OffBG);
    UIBase.SetupComponentName(Sprite_T_Diamond, out Name_Sprite_T_Diamond);
    UIBase.SetupComponentName(Label_T_Money, out Name_Label_T_Money);
    UIBase.SetupComponentName(Label_T_Off, out Name_Label_T_Off);
  }

  /// <summary>
  /// checkTime advances by one second per pass and not to the current time. The two refreshers
  /// therefore run about once a second, but on every frame while checkTime lags behind Time.time
  /// until it catches up.
  /// </summary>
  private void Update()
  {
    if ((double) this.checkTime >= (double) Time.time)
      return;
    ++this.checkTime;
    this.RefreshInvite();
    this.RefreshTrojanTitle();
  }

  private void RefreshTrojanTitle()
  {
    if (Net_TrojanData.MySelf.ID == 0)
      return;
    // The tab title switches to the countdown form only when the Trojan unit is not the current
    // page and less than 30 minutes remain until NextResetTime.
    if (CurrentUnitTypes != UI_EventMenu.EventUnitTypes.TROJAN && GlobalFunction.DateTimeToTimeGapMinute(GlobalFunction.ServerDateTime, Extension.ToDateTime(Net_TrojanData.NextResetTime)) < 30)
      this.Lbl_Tab4.text = string.Format(CONSTSTRING.UI_EVENTMENU_TROJAN_TAB_TITLE2, (object) GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, Extension.ToDateTime(Net_TrojanData.NextResetTime)));
    else
      this.Lbl_Tab4.text = CONSTSTRING.UI_EVENTMENU_TROJAN_TAB_TITLE1;
    switch (this.CurrentTrojanTab)
    {
      case UI_EventMenu.ETrojanTab.Team:
        // On the Team tab the label alternates every TROJAN_TITLE_CHECK_TIME seconds. In the
        // TeamNotes state it shows the reset countdown, and in the CountDown state it shows the
        // team note. The state flips before the text is written, so each flip takes effect on the
        // next call.
        switch (this.CurrentTrojanTitle)
        {
          case UI_EventMenu.ETrojanTitle.TeamNotes:
            if ((double) this.trojanTitleCheckTime < (double) Time.time)
            {
              this.trojanTitleCheckTime += (float) UI_EventMenu.TROJAN_TITLE_CHECK_TIME;
              this.CurrentTrojanTitle = UI_EventMenu.ETrojanTitle.CountDown;
            }
            this.Label_Trojanwar_Time.text = string.Format(CONSTSTRING.UI_EVENTMENU_NEXT_RESET_TIME_FORMAT, (object) GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, Extension.ToDateTime(Net_TrojanData.NextResetTime)));
            break;
          case UI_EventMenu.ETrojanTitle.CountDown:
            if ((double) this.trojanTitleCheckTime < (double) Time.time)
            {
              this.trojanTitleCheckTime += (float) UI_EventMenu.TROJAN_TITLE_CHECK_TIME;
              this.CurrentTrojanTitle = UI_EventMenu.ETrojanTitle.TeamNotes;
            }
            this.Label_Trojanwar_Time.text = CONSTSTRING.UI_EVENTMENU_TROJAN_TEAM_NOTE;
            break;
        }
        break;
      // The Trojan and Past tabs always show the reset countdown. Only the title state and check
      // time are advanced here.
      case UI_EventMenu.ETrojanTab.Trojan:
      case UI_EventMenu.ETrojanTab.Past:
        if ((double) this.trojanTitleCheckTime < (double) Time.time)
        {
          this.trojanTitleCheckTime += (float) UI_EventMenu.TROJAN_TITLE_CHECK_TIME;
          this.CurrentTrojanTitle = UI_EventMenu.ETrojanTitle.CountDown;
        }
        this.Label_Trojanwar_Time.text = string.Format(CONSTSTRING.UI_EVENTMENU_NEXT_RESET_TIME_FORMAT, (object) GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, Extension.ToDateTime(Net_TrojanData.NextResetTime)));
        break;
    }
  }

  private void RefreshInvite()
  {
    if (Net_TrojanData.MySelf.ID == 0)
      return;
    this.Update_TrojanFightBtnKind();
    // Shows the apples as current over cap, for example "3/5".
    this.Label_T_Apple.text = string.Format("{0}/{1}", (object) Main.SaveData.Trojan.Item.Apple, (object) this.MaxApple);
    // The add-apple button and recovery timer appear only below the cap. At or above it both are
    // hidden.
    if (Main.SaveData.Trojan.Item.Apple < this.MaxApple)
    {
      ((Component) this.Btn_T_AddApple).gameObject.SetActive(true);
      ((Component) this.Label_T_Apple_Time).gameObject.SetActive(true);
      this.Label_T_Apple_Time.text = GlobalFunction.DateTimeToTimeGapString6(GlobalFunction.ServerDateTime, Main.SaveData.Trojan.Item.NextAppleRecoveryTime);
    }
    else
    {
      ((Component) this.Btn_T_AddApple).gameObject.SetActive(false);
      ((Component) this.Label_T_Apple_Time).gameObject.SetActive(false);
    }
  }

  private void OnClick_TRefresh(object sender, object e)
  {
    if (sender == null)
      return;
    UIButtonDelegate uiButtonDelegate = sender as UIButtonDelegate;
    if ((UnityEngine.Object) uiButtonDelegate == (UnityEngine.Object) null)
      return;
    // refreshToTrojan is set before the switch, so it is set even on the Team tab, which sends no
    // request.
    this.refreshToTrojan = true;
    switch (this.CurrentTrojanTab)
    {
      case UI_EventMenu.ETrojanTab.Trojan:
        Main.NetManage.SendMsg_022_002();
        break;
      case UI_EventMenu.ETrojanTab.Past:
        Main.NetManage.SendMsg_022_005();
        break;
    }
  }
}
