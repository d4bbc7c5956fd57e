/*
 * Drives the event menu's tab bar, its Trojan team view and the glorious-battle challenge screen.
 * Choosing a tab resets every tab button, highlights the chosen one and shows its panel. The Team
 * view fills front, middle and back rows from the player's battle array. For challenges,
 * CreateChallengerSlot and CreateAwardSlot clone five cells each from templates,
 * GetChallengerInfoFromServer stores the server data, and Refresh fills the cells from it. The
 * shared fields selectIndex (255 means nothing picked) and nowSelectID (0 means nothing picked)
 * hold the current pick, and the OK button, the select hint and the challenge request all read
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_EventMenu : UIBase
{
    /// <summary>
    /// 激戰部隊
    /// </summary>
    private void UpdateTrojanContent(ETrojanTab tab)
    {
        // Only the Team sub-tab has content to fill here; any other value leaves the labels as
        // they are.
        switch (tab)
        {
            case ETrojanTab.Team:
                {
                    // Each of the three positions runs the same steps: general icon, level and
                    // crown, then troop icon and count, then fighting strength.
                    RNet_TrojanBattleArray battleArray = Net_TrojanData.MySelf.BattleArray;
                    #region Front
                    string level = string.Empty;
                    // A GeneralSId of 0 marks an empty general seat, and nulling each atlas blanks
                    // the sprite. The call label is not touched here; the troop branch below may
                    // set it.
                    if (battleArray.Front.GeneralSId == 0)
                    {
                        this.Sprite_Front_GeneralIcon.atlas = null;
                        this.Label_Front_GeneralLV.text = string.Empty;
                        this.Sprite_Front_GeneralCrown.atlas = null;
                    }
                    else
                    {
                        GeneralData generalData = Main.TableManager.GetGeneralDataByItemID(battleArray.Front.GeneralSId);
                        // The portrait sprite name is "P" plus the NpcID padded to three digits,
                        // so NpcID 7 gives "P007".
                        GlobalFunction.SetSprite(Sprite_Front_GeneralIcon, string.Format("P{0:000}", generalData.NpcID), string.Empty);
                        GlobalFunction.SetGeneralLv(this.Label_Front_GeneralLV, generalData.GeneralClass, battleArray.Front.GeneralLv,true,string.Empty);
                        GlobalFunction.SetSprite(Sprite_Front_GeneralCrown, GlobalFunction.GetGeneralClassNameByLevel(generalData.GeneralClass), string.Empty);
                        this.Label_Front_Call.text = string.Format(CONSTSTRING.UI_EVENTMENU_TEAM_CALL, generalData.Name);
                    }

                    if (battleArray.Front.TroopId == 0)
                    {
                        this.Sprite_Front_TroopIcon.atlas = null;
                        this.Label_Front_TroopCount.text = string.Empty;
                    }
                    else
                    {

                        // The troop icon name comes from passing TroopId through GetUnitPicName.
                        GlobalFunction.SetupSprite(this.Sprite_Front_TroopIcon, battleArray.Front.TroopId, GlobalFunction.GetUnitPicName);
                        // A troop with no general counts as a mercenary. Its count comes from N2
                        // of parameter 92, and the call label shows the troop's component name
                        // instead of a general's name. A troop that has a general uses N1.
                        if (battleArray.Front.GeneralSId == 0)
                        {
                            //                          mercenary
                            Label_Front_TroopCount.text = Main.TableManager.GetParm(92).N2.ToString();
                            this.Label_Front_Call.text = string.Format(CONSTSTRING.UI_EVENTMENU_TEAM_CALL, Main.TableManager.GetDataInfo(Net_TrojanData.MySelf.BattleArray.Front.TroopId).ComponentName);
                        }
                        else
                        {
                            Label_Front_TroopCount.text = Main.TableManager.GetParm(92).N1.ToString();
                        }
                    }
                    // Fighting strength is computed by the position's GetEvaluate and is shown
                    // even when the seat is empty.
                    this.Label_Front_FightForce.text = battleArray.Front.GetEvaluate().ToString();
                    #endregion
                    #region Middle
                    // The middle position follows the same rules as the front one.
                    if (battleArray.Middle.GeneralSId == 0)
                    {
                        this.Sprite_Middle_GeneralIcon.atlas = null;
                        this.Label_Middle_GeneralLV.text = string.Empty;
                        this.Sprite_Middle_GeneralCrown.atlas = null;
                    }
                    else
                    {
                        GeneralData generalData = Main.TableManager.GetGeneralDataByItemID(battleArray.Middle.GeneralSId);
                        GlobalFunction.SetSprite(Sprite_Middle_GeneralIcon, string.Format("P{0:000}", generalData.NpcID), string.Empty);
                        GlobalFunction.SetGeneralLv(this.Label_Middle_GeneralLV, generalData.GeneralClass, battleArray.Middle.GeneralLv, true, string.Empty);
                        GlobalFunction.SetSprite(Sprite_Middle_GeneralCrown, GlobalFunction.GetGeneralClassNameByLevel(generalData.GeneralClass), string.Empty);
                        this.Label_Middle_Call.text = string.Format(CONSTSTRING.UI_EVENTMENU_TEAM_CALL, generalData.Name);
                    }
                    if (battleArray.Middle.TroopId == 0)
                    {
                        this.Sprite_Middle_TroopIcon.atlas = null;
                        this.Label_Middle_TroopCount.text = string.Empty;
                    }
                    else
                    {
                        GlobalFunction.SetupSprite(this.Sprite_Middle_TroopIcon, battleArray.Middle.TroopId, GlobalFunction.GetUnitPicName);
                        if (battleArray.Middle.GeneralSId == 0)
                        {
                            //                          mercenary
                            Label_Middle_TroopCount.text = Main.TableManager.GetParm(92).N2.ToString();
                            this.Label_Middle_Call.text = string.Format(CONSTSTRING.UI_EVENTMENU_TEAM_CALL, Main.TableManager.GetDataInfo(battleArray.Middle.TroopId).ComponentName);
                        }
                        else
                        {
                            Label_Middle_TroopCount.text = Main.TableManager.GetParm(92).N1.ToString();
                        }
                    }
                    this.Label_Middle_FightFroce.text = battleArray.Middle.GetEvaluate().ToString();
                    #endregion
                    #region Back
                    // The back position follows the same rules as the front one.
                    if (battleArray.Back.GeneralSId == 0)
                    {
                        this.Sprite_Back_GeneralIcon.atlas = null;
                        this.Label_Back_GeneralLV.text = string.Empty;
                        this.Sprite_Back_GeneralCrown.atlas = null;
                    }
                    else
                    {
                        GeneralData generalData = Main.TableManager.GetGeneralDataByItemID(battleArray.Back.GeneralSId);
                        GlobalFunction.SetSprite(Sprite_Back_GeneralIcon, string.Format("P{0:000}", generalData.NpcID), string.Empty);
                        GlobalFunction.SetGeneralLv(this.Label_Back_GeneralLV, generalData.GeneralClass, battleArray.Back.GeneralLv, true, string.Empty);
                        GlobalFunction.SetSprite(Sprite_Back_GeneralCrown, GlobalFunction.GetGeneralClassNameByLevel(generalData.GeneralClass), string.Empty);
                        this.Label_Back_Call.text = string.Format(CONSTSTRING.UI_EVENTMENU_TEAM_CALL, generalData.Name);
                    }
                    if (battleArray.Back.TroopId == 0)
                    {
                        this.Sprite_Back_TroopIcon.atlas = null;
                        this.Label_Back_TroopCount.text = string.Empty;
                    }
                    else
                    {
                        GlobalFunction.SetupSprite(this.Sprite_Back_TroopIcon, battleArray.Back.TroopId, GlobalFunction.GetUnitPicName);
                        if (battleArray.Back.GeneralSId == 0)
                        {
                            //                          mercenary
                            Label_Back_TroopCount.text = Main.TableManager.GetParm(92).N2.ToString();
                            this.Label_Back_Call.text = string.Format(CONSTSTRING.UI_EVENTMENU_TEAM_CALL, Main.TableManager.GetDataInfo(battleArray.Back.TroopId).ComponentName);
                        }
                        else
                        {
                            Label_Back_TroopCount.text = Main.TableManager.GetParm(92).N1.ToString();
                        }
                    }
                    this.Label_Back_FightFroce.text = battleArray.Back.GetEvaluate().ToString();
                    #endregion
                }
                break;
        }
    }

    /// <summary>
    /// 頁籤切換
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnTabClick(object sender, object e)
    {
        // Clicks from a null sender or from anything that isn't a UIButtonDelegate are ignored.
        // The button's Tag holds the EventUnitTypes value to open.
        if (sender == null)
        {
            return;
        }
        var btn = sender as UIButtonDelegate;
        if (btn == null)
        {
            return;
        }

        TabUnitTable((EventUnitTypes)btn.Tag);
    }

    private void TabUnitTable(EventUnitTypes eventType)
    {
        // The type is stored before the panels are rebuilt because RefreshSelectHint, which runs
        // inside UnitDataSet, reads _CurrentUnitTypes.
        _CurrentUnitTypes = eventType;
        UnitDataSet(eventType);
    }

    public void Invaild_function()
    {
        // Invalid matches no case in UnitDataSet, so it falls to the default branch and shows the
        // "no available event" hint.
        TabUnitTable(EventUnitTypes.Invalid);
    }
    /// <summary>
    /// 設定頁籤顯示
    /// </summary>
    /// <param name="eventType"></param>
    private void UnitDataSet(EventUnitTypes eventType)
    {
        // Every tab is first put back in its unselected state, so only the case below for
        // eventType is highlighted afterwards.
        this.Tab_GloriousBattle.gameObject.SetActive(false);
        this.Tab2_Guild.gameObject.SetActive(false);
        this.Tab_Fight.gameObject.SetActive(false);

        GlobalFunction.SetSprite(Sprite_Tab1_BG, "BTN_003_U", string.Empty);
        GlobalFunction.SetSprite(Sprite_Tab2_BG, "BTN_003_U", string.Empty);
        GlobalFunction.SetSprite(Sprite_Tab3_BG, "BTN_003_U", string.Empty);
        GlobalFunction.SetSprite(Sprite_Tab4_BG, "BTN_003_U", string.Empty);

        // Unselected tabs get falling depths so each overlaps the next one. The selected tab is
        // later set to tabBtnInitDepth + 1, which draws it above all of them. With tabBtnInitDepth
        // 10 the depths are 9, 8, 7 and 6, and the chosen tab gets 11.
        this.Sprite_Tab1_BG.depth = tabBtnInitDepth - 1;
        this.Sprite_Tab2_BG.depth = tabBtnInitDepth - 2;
        this.Sprite_Tab3_BG.depth = tabBtnInitDepth - 3;
        this.Sprite_Tab4_BG.depth = tabBtnInitDepth - 4;

        this.Lbl_Tab1.color = Tab_LabelGray_Color;
        this.Lbl_Tab2.color = Tab_LabelGray_Color;
        this.Lbl_Tab3.color = Tab_LabelGray_Color;
        this.Lbl_Tab4.color = Tab_LabelGray_Color;

        // The guild panel is shown whenever the player belongs to a guild, whichever tab is being
        // opened.
        if(Main.SaveData.GuildID != 0)
        {
            this.Tab2_Guild.gameObject.SetActive(true);
        }

        switch (eventType)
        {
            case EventUnitTypes.Tab1:
                this.Lbl_Tab1.color = Tab_LabelDefalt_Color;
                this.Tab_GloriousBattle.gameObject.SetActive(true);
                this.Lbl_NoAvailableEventHint.cachedGameObject.SetActive(false);
                GlobalFunction.SetSprite(Sprite_Tab1_BG, "BTN_003_N", string.Empty);
                Sprite_Tab1_BG.depth = tabBtnInitDepth + 1;
                ChangeTroajnTab(ETrojanTab.None); //用來更新ScrollView UIGrid Cell 位置，讓選到的Cell能特別標出來
                RefreshSelectHint();
                break;
            case EventUnitTypes.Tab2:
                this.Lbl_Tab2.color = Tab_LabelDefalt_Color;
                this.Tab2_Guild.gameObject.SetActive(true);
                // The guild tab opens the alliance UI and sets AfterOpen. That callback moves the
                // guild info screen to event tab 4 and its epic-event entry, and it does nothing
                // if UIGuildInfo is null when it runs.
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_ALLIANCE, true, false);
                UI_GuildInfo.AfterOpen = () =>
                {
                    if (Main.UIManager.UIGuildInfo == null)
                    {
                        return;
                    }
                    Main.UIManager.UIGuildInfo.EventTabCollection(4);
                    Main.UIManager.UIGuildInfo.EventLeftBtnToEpicEvent();
                };
                GlobalFunction.SetSprite(Sprite_Tab2_BG, "BTN_003_N", string.Empty);
                Sprite_Tab2_BG.depth = tabBtnInitDepth + 1;
                break;
            case EventUnitTypes.FIGHT:
                this.Lbl_Tab3.color = Tab_LabelDefalt_Color;
                this.Tab_Fight.gameObject.SetActive(true);
                this.Lbl_NoAvailableEventHint.cachedGameObject.SetActive(false);
                GlobalFunction.SetSprite(Sprite_Tab3_BG, "BTN_003_N", string.Empty);
                Sprite_Tab3_BG.depth = tabBtnInitDepth + 1;
                ChangeTroajnTab(ETrojanTab.None); //用來更新ScrollView UIGrid Cell 位置，讓選到的Cell能特別標出來
                RefreshSelectHint();
                break;
            case EventUnitTypes.TROJAN:
                this.Lbl_Tab4.color = Tab_LabelDefalt_Color;
                // Tab4_PreSet is the only panel this case turns on; the reset block above doesn't
                // touch it.
                this.Tab4_PreSet.gameObject.SetActive(true);
                this.Lbl_NoAvailableEventHint.cachedGameObject.SetActive(false);
                GlobalFunction.SetSprite(Sprite_Tab4_BG, "BTN_003_N", string.Empty);
                Sprite_Tab4_BG.depth = tabBtnInitDepth + 1;
                // None means no ranked sub-tab has been chosen yet, so the Trojan view is the
                // default. Otherwise the last sub-tab is restored.
                if (CurrentTrojanTab == ETrojanTab.None)
                {
                    ChangeTroajnTab(ETrojanTab.Trojan);
                }
                else
                {
                    ChangeTroajnTab(CurrentTrojanTab);
                }
                RefreshSelectHint();
                break;
            // An unknown type, including Invalid, hides the battle panel and shows the hint that
            // no event is available.
            default:
                this.Tab_GloriousBattle.gameObject.SetActive(false);
                this.Lbl_NoAvailableEventHint.cachedGameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Each call fills a Name_ field from a template child. CreateChallengerSlot looks children up
    /// with FindChild using those names, so this must run before it.
    /// </summary>
    private void SetupComponentNames()
    {
        SetupComponentName(Lbl_ChallengerLV, out Name_Lbl_ChallengerLV);
        SetupComponentName(Sprite_ChallengerIcon, out Name_Sprite_ChallengerIcon);
        SetupComponentName(Sprite_King, out Name_Sprite_King);
        SetupComponentName(Sprite_SlotBG, out Name_Sprite_SlotBG);
        SetupComponentName(ChallengerSlotAnimetion, out Name_ChallengerSlotAnimetion);
        SetupComponentName(Sprite_AwardIcon, out Name_Sprite_AwardIcon);
        SetupComponentName(Lbl_AwardName, out Name_Lbl_AwardName);
        SetupComponentName(Sprite_AwardIconSmall, out Name_Sprite_AwardIconSmall);
    }

    private void CreateChallengerSlot()
    {
        // The list is emptied so that five new cells can be built below.
        ChallengerCellList.Clear();
        if (ChallengerCellList.Count > 0)
        {
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            ChallengerCell newSlot = new ChallengerCell();
            GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Template_Challenger.Obj);
            // Clones are named with the root name plus their index, so they are named root0 to
            // root4. The grid is sorted by these names when it is laid out.
            obj.name = Name_Challenger_Root + ChallengerCellList.Count.ToString();
            obj.transform.parent = Template_Challenger.Obj.transform.parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            newSlot.Obj = obj;

            //挑戰者LV值
            Transform childChallengerLV = obj.transform.FindChild(Name_Lbl_ChallengerLV);
            // The child is renamed with the slot index after lookup, so each clone's children get
            // unique names.
            childChallengerLV.gameObject.name = Name_Lbl_ChallengerLV + ChallengerCellList.Count;
            newSlot.LV = childChallengerLV.gameObject.GetComponent<UILabel>();

            //挑戰者Icon
            Transform childChallengerIcon = obj.transform.FindChild(Name_Sprite_ChallengerIcon);
            childChallengerIcon.gameObject.name = Name_Sprite_ChallengerIcon + ChallengerCellList.Count;
            newSlot.Icon = childChallengerIcon.gameObject.GetComponent<UISprite>();

            //挑戰者對應王冠
            Transform childChallengerKingIcon = obj.transform.FindChild(Name_Sprite_King);
            childChallengerKingIcon.gameObject.name = Name_Sprite_King + ChallengerCellList.Count;
            newSlot.KingIcon = childChallengerKingIcon.gameObject.GetComponent<UISprite>();

            //背景
            Transform childBG = obj.transform.FindChild(Name_Sprite_SlotBG);
            newSlot.BG = obj.GetComponent<UISprite>();
            newSlot.BG = childBG.gameObject.GetComponent<UISprite>();

            //動畫
            UIButtonPlayAnimation aniPlayer = obj.GetComponent<UIButtonPlayAnimation>();
            newSlot.ChallengerSlotAnimetion = aniPlayer;

            //按鈕
            newSlot.Delegate = obj.GetComponent<UIButtonDelegate>();
            // Every slot's click goes to OnChallengerClick. Its Tag and Tag2 are filled later by
            // SetChallengerSlot.
            newSlot.Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnChallengerClick);

            ChallengerCellList.Add(newSlot);

            ChallengerSlotsGrid.transform.parent = obj.transform.parent;
        }

        // Sorting and Reposition run once, after all five clones exist, so the grid lays them out
        // in name order.
        ChallengerSlotsGrid.sorted = true;
        ChallengerSlotsGrid.Reposition();
    }

    /// <summary>
    ///  產生獎勵欄位
    /// </summary>
    private void CreateAwardSlot()
    {
        AwardCellList.Clear();
        if (AwardCellList.Count > 0)
        {
            return;
        }

        // 產生5個格子
        for (int i = 0; i < 5; i++)
        {
            AwardCell newCell = new AwardCell();
            // GetCopy clones the award template under the name Name_Award_Root plus the index, the
            // same numbering the challenger slots use.
            newCell.Init(this.Template_Award.GetCopy(Name_Award_Root + AwardCellList.Count.ToString()));
            newCell.SetActive(true);
            // Award clicks go to OnRndAwardInfoClick, which reads the Tag that SetAward writes.
            newCell.Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnRndAwardInfoClick);

            AwardCellList.Add(newCell);
        }

        // The grid's local position is recorded before it is repositioned.
        originPos = AwardSlotsGrid.transform.localPosition;
        AwardSlotsGrid.sorted = true;
        AwardSlotsGrid.Reposition();
    }

    /// <summary>
    ///  依挑戰者的等級在表中找出對應的獎勵ID
    /// </summary>
    /// <param name="dragonLv">用來判斷的等級</param>
    /// <returns>該獎勵的ID</returns>
    private byte GetAwardIdFromServer(byte dragonLv)
    {
        // The whole table is scanned and the last row whose lv matches wins. If no row matches,
        // the method returns whatever the awardId field held before the call.
        for (int i = 0; i < Main.TableManager.GloriousBattleTable.Length; i++)
        {
            if (dragonLv == Main.TableManager.GloriousBattleTable[i].lv)
            {
                awardId = Main.TableManager.GloriousBattleTable[i].id;
            }
        }
        return awardId;
    }

    /// <summary>
    /// Copies the four values into a new EventChallengerData object.
    /// </summary>
    private EventChallengerData SetChallengerInfo(int id, byte dragonLv, string textureName, int rank)
    {
        return new EventChallengerData()
        {
            Id = id,
            Lv = dragonLv,
            TextureName = textureName,
            Rank = rank
        };
    }

    public List<EventChallengerData> GetChallengerInfoFromServer(RNet_GloryBattleS tmpGloryBattleS, RNet_GloryTreasureS tmpGloryTreasureS)
    {
        // The shared list is emptied first. If Info is null, the method logs an error and returns
        // null, leaving the list empty and the stored battle and treasure data unchanged.
        ChallengerDataList.Clear();
        if (tmpGloryBattleS.Info == null)
        {
            Debug.LogError("Rank Data Error");
            return null;
        }
        // Both messages are kept in fields, so Refresh and GetChallengerInfo can rebuild the cells
        // later without new server data.
        gloryBattleData = tmpGloryBattleS;
        gloryTreasureData = tmpGloryTreasureS;


        for (int i = 0; i < gloryBattleData.Info.Length; ++i)
        {
            //for NPC
            //跟Server那邊覺得直接改掉npc資料比較快,所以只有客戶端用
            if (gloryBattleData.Info[i].UID < 10000)
            {
                // For these NPC entries, the icon and DragonLv in the stored server data are
                // overwritten from the mission table, which is looked up with the UID converted to
                // a byte.
                gloryBattleData.Info[i].Local_Npc_ICON_ID = Main.TableManager.GetMissionData(GlobalFunction.Int_To_Byte(gloryBattleData.Info[i].UID)).PicName;
                gloryBattleData.Info[i].DragonLv = Main.TableManager.GetMissionData(GlobalFunction.Int_To_Byte(gloryBattleData.Info[i].UID)).BossLv;
            }

            // The texture name is made by passing the icon ID through GetUnitPicName, the same
            // helper used for troop icons.
            EventChallengerData challengerInfo = SetChallengerInfo(gloryBattleData.Info[i].UID, gloryBattleData.Info[i].DragonLv, GlobalFunction.GetUnitPicName(gloryBattleData.Info[i].Local_Npc_ICON_ID), gloryBattleData.Info[i].Rank);
            ChallengerDataList.Add(challengerInfo);
            // The method returns once the count goes past five, so the list holds at most six
            // entries. SetChallengerSlot only reads the first five.
            if (ChallengerDataList.Count > 5)
            {
                return ChallengerDataList;
            }
        }
        return ChallengerDataList;
    }

    /// <summary>
    /// Only a null argument triggers a rebuild from the stored server data. In every case the
    /// reference ends up pointing at the shared ChallengerDataList field.
    /// </summary>
    public void GetChallengerInfo(ref List<EventChallengerData> refChallengerDataList)
    {
        if (refChallengerDataList == null)
        {
            refChallengerDataList = GetChallengerInfoFromServer(gloryBattleData, gloryTreasureData);
        }
        refChallengerDataList = ChallengerDataList;
    }

    private void SetChallengerSlot(List<ChallengerCell> challengerCellList, List<EventChallengerData> challengerDataList)
    {
        // An empty or null cell list or data list leaves the slots as they are. Otherwise indices
        // 0 to 4 are read, so both lists need at least five entries.
        if (challengerCellList == null || challengerCellList.Count <= 0)
        {
            return;
        }
        if (challengerDataList == null || challengerDataList.Count <= 0)
        {
            return;
        }

        for (byte i = 0; i < 5; i++)
        {
            ChallengerCell challengerCell = challengerCellList[i];
            // Tag holds the challenger's ID and Tag2 holds the slot index. OnChallengerClick
            // copies them into nowSelectID and selectIndex.
            challengerCell.Delegate.Tag = challengerDataList[i].Id;
            challengerCell.Delegate.Tag2 = i;
            // Every slot starts in the unselected colour, since Refresh has just cleared the
            // selection.
            challengerCell.BG.color = NOT_CHOOSE_COLOR;

            // 當動畫屬於reverse時，會是正選時的圖像，所以要強制不選中時的動畫
            if (ChallengerCellList[i].ChallengerSlotAnimetion.playDirection == AnimationOrTween.Direction.Forward)
            {
                challengerCell.ChallengerSlotAnimetion.playDirection = AnimationOrTween.Direction.Reverse;
                challengerCell.ChallengerSlotAnimetion.Play(true);
            }
            ChangeIcon(challengerCellList[i].Icon, challengerDataList[i].TextureName);
            challengerCell.Icon.MakePixelPerfect();
            challengerCell.Icon.cachedTransform.localScale = challengerCellList[i].Icon.cachedTransform.localScale * 0.8f; //收到的本圖檔太大
            UILabel Lv = challengerCellList[i].LV;
            EventChallengerData data = challengerDataList[i];
            ChangeText(Lv, data.Lv.ToString());
            // The challenger's rank decides which crown ChangeKingIcon shows.
            ChangeKingIcon(challengerCellList[i].KingIcon, challengerDataList[i].Rank);
        }
    }

    private void SetAwardSlot(List<AwardCell> awardCellList, RNet_GloryTreasureS tmpgloryTreasureData)
    {
        // A null or empty reward array leaves the award cells unchanged. Otherwise SetAward reads
        // indices 0 to 4.
        if (tmpgloryTreasureData.Ary_GloryRewardID == null || tmpgloryTreasureData.Ary_GloryRewardID.Length <= 0)
        {
            return;
        }

        SetAward(awardCellList, 0, tmpgloryTreasureData);
        SetAward(awardCellList, 1, tmpgloryTreasureData);
        SetAward(awardCellList, 2, tmpgloryTreasureData);
        SetAward(awardCellList, 3, tmpgloryTreasureData);
        SetAward(awardCellList, 4, tmpgloryTreasureData);
    }

    private void SetAward(List<AwardCell> awardCellList, byte index, RNet_GloryTreasureS tmpgloryTreasureData)
    {
        // The reward item's Parm2 is used as a drop-table ID. The first drop entry with a content
        // ID of 30101 or more is taken as the general that a ticket gives.
        ItemData item = Main.TableManager.GetItemData(tmpgloryTreasureData.Ary_GloryRewardID[index]);

        // 武將票會用drop
        RDropItemData dropItemData = Main.TableManager.GetDropItemData(item.Parm2);
        ushort general = 0;
        for (int i = 0; i < dropItemData.DropItemInfo.Length; i++)
        {
            if (dropItemData.DropItemInfo[i].ContentID >= 30101)
            {
                general = dropItemData.DropItemInfo[i].ContentID;
                break;
            }
        }

        // With no such entry, the cell shows the reward item itself. With one, such as 30105, it
        // shows that general's item name and icon plus its GeneralClass.
        if (general == 0)
        {
            // other
            awardCellList[index].SetTreasureInfo(item.Name, item.IconName, tmpgloryTreasureData.Ary_GloryRewardID[index]);
        }
        else
        {
            // general
            ItemData generalItem = Main.TableManager.GetItemData(general);
            GeneralData generalData = Main.TableManager.GetGeneralDataByItemID(general);
            awardCellList[index].SetGeneralInfo(generalItem.Name, generalItem.IconName, generalData.GeneralClass);
        }
        // The tag stores the reward ID, which OnRndAwardInfoClick later filters by range.
        awardCellList[index].Delegate.Tag = tmpgloryTreasureData.Ary_GloryRewardID[index];
        SetAwardScale(awardCellList[index].Icon, tmpgloryTreasureData.Ary_GloryRewardID[index]);
    }

    private void SetAwardScale(UISprite sprite, int id)
    {
        // MakePixelPerfect resets the sprite to its native size first, so the shrinks below don't
        // add up across refreshes. An ID caught by both checks ends at 0.8 × 0.5 = 0.4 of native
        // size.
        sprite.MakePixelPerfect();
        if (id >= 20001)//id在20001以上的都縮小
        {
            sprite.cachedTransform.localScale = sprite.cachedTransform.localScale * 0.8f;
        }
        // Parameter 165 gives an inclusive ID range from N3 to N4 whose icons are halved.
        RParm rpam165 = Main.TableManager.GetParm(165);
        if (id >= rpam165.N3 && id <= rpam165.N4)//有張是圖比較大了，在這裡讓她看起來小一點
        {
            sprite.cachedTransform.localScale = sprite.cachedTransform.localScale * 0.5f;
        }
    }

    /// <summary>
    /// The selection is cleared before the slots and buttons are rebuilt: selectIndex 255 fails the
    /// below-5 tests in CheckOK and OnOKClick, and nowSelectID 0 makes RefreshSelectHint show the
    /// "pick an opponent" text.
    /// </summary>
    public void Refresh()
    {
        UpdateRefreshInfo();
        CheckPage();
        nowSelectID = 0;
        selectIndex = 255;
        GetChallengerInfo(ref ChallengerDataList);
        SetChallengerSlot(ChallengerCellList, ChallengerDataList);
        SetAwardSlot(AwardCellList, gloryTreasureData);
        CheckOK();
        CheckRetry();
        UpdateInfo();
        RefreshSelectHint();
    }

    public void UpdateInfo()
    {
        Lbl_RubyNumber.text = Main.SaveData.Gold.ToString();
        Lbl_FoodNumber.text = Main.SaveData.Food.ToString();
        Lbl_StoneNumber.text = Main.SaveData.Stone.ToString();
        Lbl_Score_Num.text = Main.SaveData.GloryScore.ToString();
        // The remaining challenge count is read from flag 20001. A count of 3 shows "GO(3)", and a
        // count of 0 hides the label.
        _challengeCount = GlobalFunction.GetChallengeCount_By_FlagsID(20001);
        if (_challengeCount == 0)
        {
            Lbl_Chellenge_Num.cachedGameObject.SetActive(false);
        }
        else
        {
            Lbl_Chellenge_Num.cachedGameObject.SetActive(true);
            Lbl_Chellenge_Num.text = string.Format("GO({0})", _challengeCount);
            // The reset price label is refreshed only on the branch where challenges remain.
            Lbl_Btn_Retry_RubyNumber.text = resetPrice.ToString();
        }
    }

    /// <summary>
    /// 檢查選擇確定挑戰按鈕
    /// </summary>
    private void CheckOK()
    {
        // The OK button appears only when a slot from 0 to 4 is picked and challenges remain. The
        // cleared value 255 always hides it.
        if (selectIndex < 5 && challengeCount > 0)
        {
            Btn_OK.gameObject.SetActive(true);
        }
        else
        {
            Btn_OK.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The rank button is shown only once the player has a glory score above zero.
    /// </summary>
    private void CheckRank()
    {
        if (Main.SaveData.GloryScore > 0)
        {
            Btn_Rank.gameObject.SetActive(true);
        }
        else
        {
            Btn_Rank.gameObject.SetActive(false);
        }
    }

    private void RefreshSelectHint()
    {
        //隱藏hint避免跑掉
        if (_CurrentUnitTypes != EventUnitTypes.Tab1)
        {
            // On any tab other than Tab1, all three hint objects are hidden.
            GlobalFunction.SetActiveCarefully(this.Lbl_SelectHint.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(this.Lbl_SelectHintNum.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(this.Sprite_SelectHint.cachedGameObject, false);
            return;
        }

        if (nowSelectID != 0)
        {
            // With a pick made, the hint shows the bonus for that opponent. The picked
            // challenger's level gives a reward ID, that ID gives a GloriousBattleData row, and
            // its value1 is shown as ": 3" when value1 is 3.
            byte treasureId = GetAwardIdFromServer(ChallengerDataList[selectIndex].Lv);
            GloriousBattleData gloryData = Main.TableManager.GetGloriousBattleData(treasureId);
            ItemData item = Main.TableManager.GetItemData(gloryData.contentid1);
            GlobalFunction.SetActiveCarefully(this.Lbl_SelectHint.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(this.Lbl_SelectHintNum.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(this.Sprite_SelectHint.cachedGameObject, true);
            Lbl_SelectHint.text = "額外獎勵";
            Lbl_SelectHintNum.text = string.Format(": {0}", gloryData.value1);
            Lbl_SelectHint.cachedTransform.localPosition = this.DEFAULT_SELECTHINT_POS;

            string spriteName = string.Empty;
            // Only items of species 2 get an icon; any other species leaves the sprite name empty.
            switch (item.Species)
            {
                case 2:
                    spriteName = "ICON_009";
                    break;
            }
            GlobalFunction.SetSprite(Sprite_SelectHint, spriteName, string.Empty);
        }
        else
        {
            GlobalFunction.SetActiveCarefully(this.Lbl_SelectHint.cachedGameObject, true);
            Lbl_SelectHint.text = "請選擇對手！";
            // The label moves to x = 110 and keeps the default y and z, because the number and
            // icon beside it are hidden.
            Lbl_SelectHint.cachedTransform.localPosition = new Vector3(110, this.DEFAULT_SELECTHINT_POS.y, this.DEFAULT_SELECTHINT_POS.z);
            GlobalFunction.SetActiveCarefully(this.Lbl_SelectHintNum.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(this.Sprite_SelectHint.cachedGameObject, false);
        }
    }

    public void CheckRetry()
    {
        // Retry is the reverse of the challenge count: it appears only when no challenges remain.
        if (challengeCount > 0)
        {
            Btn_Retry.gameObject.SetActive(false);
        }
        else
        {
            Btn_Retry.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 關閉UI
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnCloseClick(object sender, object e)
    {
        //清掉關閉按鈕遲滯的道具動畫
        Main.UIManager.ClearResChgObjList((int)UI_NUM.UI_EVENT_MENU, false);

        // The item animations are cleared before the sender checks, so that happens even for an
        // invalid sender.
        if (sender == null)
        {
            return;
        }
        var btn = sender as UIButtonDelegate;
        if (btn == null)
        {
            return;
        }
        // Refresh runs after closing so the menu opens next time with no selection and fresh
        // slots.
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_EVENT_MENU);


        // for 還原
        Refresh();
    }

    public void OnRndAwardInfoClick(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }
        var btn = sender as UIButtonDelegate;
        if (btn == null)
        {
            return;
        }
        // Only tags strictly between 1000 and 10000 open the detail view, so 1000 is ignored and
        // 1001 is accepted.
        if (btn.Tag <= 1000 || btn.Tag >= 10000)
        {
            return;
        }
        // Shop 能用前要先初始化
        if (Main.UIManager.UIOnlineStore == null)
        {
            // Showing and then closing the store creates the UIOnlineStore instance, so its
            // CurSelectProduct can be set before UI_FUDAI opens.
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_ONLINESTORE, true, false);
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_ONLINESTORE);
        }
        Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = GlobalFunction.Int_To_Ushort(btn.Tag);
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_FUDAI, true, false);
    }

    public void OnRetryClick(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }
        var btn = sender as UIButtonDelegate;
        if (btn == null)
        {
            return;
        }
        // With less gold than resetPrice, a hint box is shown and nothing is sent.
        if (Main.SaveData.Gold < resetPrice)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_COMMON_TITLE, CONSTSTRING.UI_HINT_UPGRADECLICK_006);
            return;
        }
        // Product ID 14 is set on the store and also passed, together with resetPrice, in the
        // reset request.
        Main.UIManager.UIOnlineStore.CurSelectProduct.ID = 14;
        Main.NetManage.SendMsg_012_001(14, 1, resetPrice);
    }

    public void OnRankClick(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }
        var btn = sender as UIButtonDelegate;
        if (btn == null)
        {
            return;
        }
        Main.UIManager.ShowGameUI((int)UI_NUM.UI_EventRank, true, false);
    }

    public void OnChallengerClick(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }
        var btn = sender as UIButtonDelegate;
        if (btn == null)
        {
            return;
        }

        // Both values come from the tags SetChallengerSlot gave this slot.
        nowSelectID = btn.Tag;

        selectIndex = (byte)btn.Tag2;

        Debug.Log("選擇對手ID:" + nowSelectID.ToString() + "對手欄位:" + selectIndex.ToString());
        // SetChoose marks the picked slot, and CheckOK and RefreshSelectHint then update from the
        // new selectIndex.
        SetChoose(ChallengerCellList, selectIndex);
        CheckOK();
        RefreshSelectHint();
    }

    public void OnOKClick(object sender, object e)
    {
        if (sender == null)
        {
            return;
        }
        var btn = sender as UIButtonDelegate;
        if (btn == null)
        {
            return;
        }

        // Nothing is sent when no challenges remain or no slot is picked (selectIndex 255).
        if (challengeCount <= 0)
        {
            return;
        }

        if (selectIndex >= 5)
        {
            return;
        }

        // Five or fewer troops in total blocks the challenge, and the message box's callback opens
        // the troop screen.
        if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "請生產訓練更多部隊", Main.MainSceneManager.ShowTroop);
            return;
        }

        #region 為了解決執行續還沒回到主執行續期間閃一下的Bug，忽略動畫的切換
        // 已選中的，顏色要繼續保持
        if (selectIndex >= 0 && selectIndex < 5)
        {
            // 當動畫屬於reverse時，會是正選時的圖像，所以要強制不選中時的動畫
            if (ChallengerCellList[selectIndex].ChallengerSlotAnimetion.playDirection == AnimationOrTween.Direction.Forward)
            {
                ChallengerCellList[selectIndex].ChallengerSlotAnimetion.playDirection = AnimationOrTween.Direction.Reverse;
                ChallengerCellList[selectIndex].ChallengerSlotAnimetion.Play(true);
            }
        }
        #endregion

        // A full general bag blocks the challenge and opens the message box with its general
        // button.
        if (Main.SaveData.GeneralBag.IsOverflow)
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MESSAGE_BOX, true, false);
            Main.UIManager.UIMessageBox.SetupGeneralBtn();
            return;
        }

        // The request carries the picked slot index and that challenger's level.
        Main.NetManage.SendMsg_030_002(selectIndex, ChallengerDataList[selectIndex].Lv);
    }

    private void ChangeIcon(UISprite catchSprite, string name)
    {
        // A null name hides the sprite. Otherwise the local position is saved before the atlas and
        // sprite change and put back afterwards.
        if (name == null)
        {            
            catchSprite.cachedGameObject.SetActive(false);
            return;
        }
        Vector3 a = catchSprite.cachedTransform.localPosition;
        catchSprite.atlas = Main.TextureManager.GetAtlasFromTexture(name);
        catchSprite.spriteName = name;
        catchSprite.cachedTransform.localPosition = a;

        catchSprite.cachedGameObject.SetActive(true);
    }
}
