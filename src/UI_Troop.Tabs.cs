/*
 * Fills and refreshes the troop window's unit list for three unit tabs, on both the training and
 * the upgrade page. A tab click can come from a button delegate or from the public
 * Tab_OnClick(int). Either way it reaches the private Tab_OnClick, which drops clicks while
 * _isSliding. TroopTypeTab_OnClick then restyles the tabs and clears the notification counters;
 * when the tab actually changes, TabUnitTable records CurrentUnitList and LoadUnitDataSet puts
 * matching unit IDs into _unitCells. LoadUnitDataSet ends by calling UpdateUnitCells, which builds
 * each cell's text, layout, cost and lock or max state from the save data, the tables and
 * CurrentPage.
 */
using System;
using UnityEngine;

public sealed partial class UI_Troop : UIBase
{
    #region UpdateUnitCells
    /// <summary>
    /// Refreshes each filled cell in _unitCells from the save data and tables. For each unit it
    /// sets the text by page, then the layout by page, then one of three states: max level, locked,
    /// or open with its cost, time and buff labels. Cells skipped by the two checks at the top keep
    /// whatever they showed before.
    /// </summary>
    private void UpdateUnitCells()
    {
        // The dragon level is read once here and compared later against each unit's upgrade
        // requirement.
        var myDrogonLV = Main.SaveData.DrogenLv;
        var dataInfo = new DataInfo();
        var labText = string.Empty;
        byte unitId = 0;
        var unitCurrLevel = (byte)0;
        var unitMaxLevel = (byte)0;
        bool isOpening;
        bool isMaxLevel;
        var curBattleData = new BattleData();
        var upgradeBattleData = new BattleData();
        var curDataInfo = new DataInfo();


        UpdateUnitCellEquip();

        foreach (var cell in _unitCells)
        {
            if (cell.UnitId <= 0) continue;

            dataInfo = Main.TableManager.GetDataInfo(cell.UnitId);
            // When the returned row's ID differs from the requested one, the cell is skipped and
            // keeps its previous contents.
            if (dataInfo.ID != cell.UnitId) continue;

            cell.TimeLabel.text = string.Empty;
            // These flags are declared outside the loop, so they must be reset for each unit.
            isOpening = false;
            isMaxLevel = false;

            // The save-data arrays below are indexed by a byte unit ID, so the int ID is narrowed
            // once here.
            unitId = GlobalFunction.Int_To_Byte(cell.UnitId);

            if (Main.SaveData.Tech_Tree.Opened(unitId)) isOpening = true;
            unitCurrLevel = Main.SaveData.Tech_Tree.TroopSLv[unitId];
            // A stored level of 0 is treated as level 1, so stats and costs are read for an
            // existing level. For example, TroopSLv 0 gives unitCurrLevel 1, and unitMaxLevel
            // starts equal to it.
            if (unitCurrLevel <= 0) unitCurrLevel++;
            unitMaxLevel = unitCurrLevel;
            if (CurrentPage == TroopPages.UpgradePage)
            {
                // On the upgrade page, unitMaxLevel becomes the next level and upgradeBattleData
                // holds its stats; for example, level 3 gives 4. If CheckCanLVUp fails, the cell
                // is marked max level and unitMaxLevel stays at the current level.
                if (GlobalFunction.CheckCanLVUp(unitId, unitCurrLevel))
                {
                    unitMaxLevel = GlobalFunction.Int_To_Byte(unitCurrLevel + 1);
                    GlobalFunction.GetNPCBattleData(unitId, unitMaxLevel, ref upgradeBattleData);
                }
                else isMaxLevel = true;
                // Star atlases are cleared for every cell on the upgrade page, not only for
                // max-level ones.
                cell.unitEquipIcon1Star1.atlas = null;
                cell.unitEquipIcon1Star2.atlas = null;
                cell.unitEquipIcon1Star3.atlas = null;
            }

            // curBattleData holds the current-level stats used by both text blocks below; on the
            // training page it is loaded again before the stat line is rebuilt.
            GlobalFunction.GetNPCBattleData(unitId, unitCurrLevel, ref curBattleData);

            //Icon_Image
            GlobalFunction.SetSprite(cell.Sprite_ArmyType, GlobalFunction.GetUnit_Army_TYPE_PicName(dataInfo.Kind, dataInfo.ArmyType));
            GlobalFunction.SetSprite(cell.Sprite_LeaderShip, GlobalFunction.GetUnit_LeaderShip_PicName(dataInfo.SendTroopIdle));
            GlobalFunction.SetupSprite(cell.unitIcon, unitId, GlobalFunction.GetUnitPicName, true); //單位圖片;

            //Text_Message
            cell.InfoTextDes = GlobalFunction.GetTroopMessageString(dataInfo.ID);

            curDataInfo = Main.TableManager.GetDataInfo(unitId);
            // Table parameter 38 supplies the three display multipliers: N1 scales HP, N2 scales
            // troop attack and N3 scales building attack in every stat string below.
            var multiple = Main.TableManager.GetParm(38);
            int HP_MULTIPLE = multiple.N1;
            RParm attParm = Main.TableManager.GetParm(38);
            int ATT_MULTIPLE = attParm.N2;
            int BUILD_MULTIPLE = Main.TableManager.GetParm(38).N3;

            String TRAIN_HINT = string.Empty;
            String INFO_3_4_HINT = string.Empty;

            //OPEN OR CLOSE PAGE MESSAGE
            if (CurrentPage == TroopPages.TrainingPage || isMaxLevel)
            {
                // Max-level units use the training wording even on the upgrade page, because there
                // is no next level to compare. Their third and fourth lines are blanked later in
                // the max-level branch.
                cell.InfoText1_ADD = string.Format(CONSTSTRING.UI_TROOP_TRAIN_INFO1_ADD, dataInfo.ComponentName);
                cell.InfoText1_ADD2 = cell.InfoText1_ADD + string.Format(CONSTSTRING.UI_TROOP_TRAIN_INFO1_ADD2, unitCurrLevel);

                // The first of flags 4, 5 and 6 that is set picks the heading and stat-string
                // variant; when none is set, the plain variant is used.
                if (curDataInfo.GetFlags(4)) cell.InfoText1 = CONSTSTRING.UI_TROOP_TRAIN_INFO1_HITPOINT; //生命力
                else if (curDataInfo.GetFlags(5)) cell.InfoText1 = CONSTSTRING.UI_TROOP_TRAIN_INFO1_UNITDAMAGE; //部隊攻擊
                else if (curDataInfo.GetFlags(6)) cell.InfoText1 = CONSTSTRING.UI_TROOP_TRAIN_INFO1_BUILDINGDAMAGE; //建築攻擊
                else cell.InfoText1 = CONSTSTRING.UI_TROOP_TRAIN_INFO1;

                if (curDataInfo.GetFlags(4)) TRAIN_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO2_HITPOINT; //生命力
                else if (curDataInfo.GetFlags(5)) TRAIN_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO2_UNITDAMAGE; //部隊攻擊
                else if (curDataInfo.GetFlags(6)) TRAIN_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO2_BUILDINGDAMAGE; //建築攻擊
                else TRAIN_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO2;

                // HP, troop attack and building attack are always passed, each times its
                // multiplier, whichever string variant was chosen.
                cell.InfoText2 = string.Format(TRAIN_HINT, curBattleData.MaxHP * HP_MULTIPLE, curBattleData.ActOfTroop * ATT_MULTIPLE, curBattleData.ActOfBuild * BUILD_MULTIPLE);

                //移動速度顯示
                if (curDataInfo.GetFlags(7)) cell.InfoText3 = CONSTSTRING.UI_TROOP_TRAIN_INFO3_HIT;
                else cell.InfoText3 = CONSTSTRING.UI_TROOP_TRAIN_INFO3;

                // Flag 7 picks the alternate third and fourth line strings. The fourth line takes
                // the text from ShowActSpeedText, then MaxActDis and NumOfAct.
                if (curDataInfo.GetFlags(7)) INFO_3_4_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO4_HIT;
                else INFO_3_4_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO4;

                cell.InfoText4 = string.Format(INFO_3_4_HINT, GlobalFunction.ShowActSpeedText(curBattleData.ActSpeed), curBattleData.MaxActDis, curBattleData.NumOfAct);
            }
            //Update page
            else if (CurrentPage == TroopPages.UpgradePage)
            {
                // The upgrade heading adds both the current and the next level, for example 3 and
                // 4.
                cell.InfoText1_ADD = string.Format(CONSTSTRING.UI_TROOP_UPGRADE_INFO1_ADD, dataInfo.ComponentName);
                cell.InfoText1_ADD2 = cell.InfoText1_ADD + string.Format(CONSTSTRING.UI_TROOP_UPGRADE_INFO1_ADD2, unitCurrLevel, unitMaxLevel);

                if (curDataInfo.GetFlags(4)) cell.InfoText1 = CONSTSTRING.UI_TROOP_UPGRADE_INFO1_HITPOINT; //生命力
                else if (curDataInfo.GetFlags(5)) cell.InfoText1 = CONSTSTRING.UI_TROOP_UPGRADE_INFO1_UNITDAMAGE; //部隊攻擊
                else if (curDataInfo.GetFlags(6)) cell.InfoText1 = CONSTSTRING.UI_TROOP_UPGRADE_INFO1_BUILDINGDAMAGE; //建築攻擊
                else cell.InfoText1 = CONSTSTRING.UI_TROOP_UPGRADE_INFO1;

                if (curDataInfo.GetFlags(4)) TRAIN_HINT = CONSTSTRING.UI_TROOP_UPGRADE_INFO2_HITPOINT; //生命力
                else if (curDataInfo.GetFlags(5)) TRAIN_HINT = CONSTSTRING.UI_TROOP_UPGRADE_INFO2_UNITDAMAGE; //部隊攻擊
                else if (curDataInfo.GetFlags(6)) TRAIN_HINT = CONSTSTRING.UI_TROOP_UPGRADE_INFO2_BUILDINGDAMAGE; //建築攻擊
                else TRAIN_HINT = CONSTSTRING.UI_TROOP_UPGRADE_INFO2;

                // Arguments alternate between the current and the next level for HP, troop attack
                // and building attack, all scaled by the same multipliers.
                cell.InfoText2 = string.Format(TRAIN_HINT,
                    curBattleData.MaxHP * HP_MULTIPLE, upgradeBattleData.MaxHP * HP_MULTIPLE,
                    curBattleData.ActOfTroop * ATT_MULTIPLE, upgradeBattleData.ActOfTroop * ATT_MULTIPLE,
                    curBattleData.ActOfBuild * BUILD_MULTIPLE, upgradeBattleData.ActOfBuild * BUILD_MULTIPLE);
                cell.InfoText3 = String.Empty;

                cell.InfoText4 = string.Empty;
            }
            else
            {
                // Any page other than training or upgrade hides the button and skips layout and
                // state for this cell.
                cell.button.gameObject.SetActive(false);
                continue;
            }
			//顯示隊伍訓練或升級畫面
            //if page index = 0 build unit page
            if (CurrentPage == TroopPages.TrainingPage)
            {
                // Training layout: the button, its collider, the background scale, the time label
                // and the four info labels move to the Troop_ positions, and both equipment slots
                // are shown.
                cell.button.transform.localPosition = Troop_UnitButtonPos;
                var bc = cell.button.gameObject.GetComponent<BoxCollider>();
                bc.center = Troop_UnitButtonBCCenter;
                bc.size = Troop_UnitButtonBGScale;
                cell.buttonSprite.transform.localScale = Troop_UnitButtonBGScale;
                cell.TimeLabel.transform.localPosition = Troop_TimeLabelPos;

                cell.infoLabelText.transform.localPosition = Troop_UnitInfoTextPos;
                cell.infoLabel1.transform.localPosition = Troop_UnitInfo1Pos;
                cell.infoLabel2.transform.localPosition = Troop_UnitInfo2Pos;
                cell.infoLabel3.transform.localPosition = Troop_UnitInfo3Pos;
                cell.infoLabel4.transform.localPosition = Troop_UnitInfo4Pos;

                // Here the icon collider is centred at 60 and is 370 wide; the upgrade layout
                // centres it at -100 and makes it 400 wide.
                cell.buttonIcon.GetComponent<BoxCollider>().center = new Vector3(60.0f, 0.0f, -2.0f);
                cell.buttonIcon.GetComponent<BoxCollider>().size = new Vector3(370.0f, 110.0f, 0.0f);
                cell.unitEquipIcon1.gameObject.SetActive(true);
                cell.unitEquipIcon1BG.gameObject.SetActive(true);
                cell.unitEquipIcon1BGCenter.gameObject.SetActive(true);

                cell.unitEquipIcon2.gameObject.SetActive(true);
                cell.unitEquipIcon2BG.gameObject.SetActive(true);
                cell.unitEquipIcon2BGCenter.gameObject.SetActive(true);

                // Each page uses its own lock sprite (TROOP_LOCK2 here, TROOP_LOCK1 in the upgrade
                // layout), sized to its pixels before being placed.
                GlobalFunction.SetSprite(cell.Sprite_Lock, GLOBALCONST.TROOP_LOCK2);
                cell.Sprite_Lock.MakePixelPerfect();
                cell.Sprite_Lock.transform.localPosition = new Vector3(350.0f, 0.0f, -4.0f);

                float[] values;
                // values is filled from the equipment save data for this troop; only entry 24 is
                // read below.
                Main.SaveData.Equipment.GetEquip_Value_By_TroopId(unitId, out values);

                // The level is re-read and raised to at least 1 in the same way, and curBattleData
                // is reloaded for it before InfoText2 is rebuilt.
                unitCurrLevel = Main.SaveData.Tech_Tree.TroopSLv[dataInfo.ID];
                if (unitCurrLevel <= 0) unitCurrLevel++;
                GlobalFunction.GetNPCBattleData(dataInfo.ID, unitCurrLevel, ref curBattleData);


                // The InfoText2 set above is replaced here with equipment- and hero-adjusted
                // values. This hint is chosen from dataInfo's flags rather than curDataInfo's.
                if (dataInfo.GetFlags(4)) TRAIN_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO2_HITPOINT; //生命力
                else if (dataInfo.GetFlags(5)) TRAIN_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO2_UNITDAMAGE; //部隊攻擊
                else if (dataInfo.GetFlags(6)) TRAIN_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO2_BUILDINGDAMAGE; //建築攻擊
                else TRAIN_HINT = CONSTSTRING.UI_TROOP_TRAIN_INFO2;
                var ARMYSET_CURRENT_ATT = curBattleData.ActOfTroop * ATT_MULTIPLE;
                var ARMYSET_BUILD_ATT = curBattleData.ActOfBuild * BUILD_MULTIPLE;

                // Hero buffs are keyed by the unit's ArmyType as an int. Each of the two buff tips
                // shows only when its buff adds health or troop damage, and both are hidden when
                // the army type has no entry.
                var heroBuff = new HeroBuff();
                if (dicHeroBuff.ContainsKey((int)dataInfo.ArmyType))
                {
                    heroBuff = dicHeroBuff[(int)dataInfo.ArmyType];
                    GlobalFunction.SetActiveCarefully(cell.BuffTipS_1.cachedGameObject, heroBuff.HealthPoint > 0);
                    GlobalFunction.SetActiveCarefully(cell.BuffTipS_2.cachedGameObject, heroBuff.TroopDamage > 0);
                }
                else
                {
                    GlobalFunction.SetActiveCarefully(cell.BuffTipS_1.cachedGameObject, false);
                    GlobalFunction.SetActiveCarefully(cell.BuffTipS_2.cachedGameObject, false);
                }

                // When values[24] is positive, both attacks grow by that percent, rounded half
                // away from zero, and only troop attack also gets hero damage. For example, 200
                // with 15 gives 230, and a TroopDamage of 5 with ATT_MULTIPLE 1 gives 235.
                // Building attack gets no hero damage in either branch.
                if (values[24] > 0)
                {
                    ARMYSET_CURRENT_ATT =
                        (Int32) (Math.Round(ARMYSET_CURRENT_ATT +
                                             ARMYSET_CURRENT_ATT*values[24]/100f,
                            MidpointRounding.AwayFromZero)) + heroBuff.TroopDamage * ATT_MULTIPLE;
                    ARMYSET_BUILD_ATT =
                        (Int32) (Math.Round(ARMYSET_BUILD_ATT + ARMYSET_BUILD_ATT*values[24]/100f,
                            MidpointRounding.AwayFromZero));
                    // The damage color string is appended after both attack numbers, and only in
                    // this branch.
                    cell.InfoText2 = string.Format(TRAIN_HINT, (curBattleData.MaxHP + heroBuff.HealthPoint) * HP_MULTIPLE,
                        ARMYSET_CURRENT_ATT + CONSTSTRING.UI_TROOP_EQUIPMENT_DAMAGE_COLOR,
                        ARMYSET_BUILD_ATT + CONSTSTRING.UI_TROOP_EQUIPMENT_DAMAGE_COLOR);
                }
                else
                {
                    // Without the equipment bonus, hero damage is added before scaling, for
                    // example (200 + 5) times ATT_MULTIPLE. HP gets the hero health bonus in both
                    // branches.
                    cell.InfoText2 = string.Format(TRAIN_HINT, (curBattleData.MaxHP + heroBuff.HealthPoint) * HP_MULTIPLE,
                        (curBattleData.ActOfTroop + heroBuff.TroopDamage)*ATT_MULTIPLE,
                        curBattleData.ActOfBuild*BUILD_MULTIPLE);
                }
            }
            //set升級訓練訊息圖片位置
            else
            {
                // Upgrade layout: everything moves to the Upgrade_ positions, and every equipment
                // icon, star and weapon-type sprite is hidden.
                cell.button.transform.localPosition = Upgrade_UnitButtonPos;
                var bc = cell.button.gameObject.GetComponent<BoxCollider>();
                bc.center = Upgrade_UnitButtonBCCenter;
                bc.size = Upgrade_UnitButtonBGScale;
                cell.buttonSprite.transform.localScale = Upgrade_UnitButtonBGScale;
                cell.TimeLabel.transform.localPosition = Upgrade_TimeLabelPos;

                cell.infoLabelText.transform.localPosition = Upgrade_UnitInfoTextPos;
                cell.infoLabel1.transform.localPosition = Upgrade_UnitInfo1Pos;
                cell.infoLabel2.transform.localPosition = Upgrade_UnitInfo2Pos;
                cell.infoLabel3.transform.localPosition = Upgrade_UnitInfo3Pos;
                cell.infoLabel4.transform.localPosition = Upgrade_UnitInfo4Pos;

                cell.unitEquipIcon1.gameObject.SetActive(false);
                cell.unitEquipIcon1BG.gameObject.SetActive(false);
                cell.unitEquipIcon1BGCenter.gameObject.SetActive(false);
                cell.unitEquipIcon1Star1.gameObject.SetActive(false);
                cell.unitEquipIcon1Star2.gameObject.SetActive(false);
                cell.unitEquipIcon1Star3.gameObject.SetActive(false);
                cell.unitEquipIcon2.gameObject.SetActive(false);
                cell.unitEquipIcon2BG.gameObject.SetActive(false);
                cell.unitEquipIcon2BGCenter.gameObject.SetActive(false);
                cell.unitEquipIcon2Star1.gameObject.SetActive(false);
                cell.unitEquipIcon2Star2.gameObject.SetActive(false);
                cell.unitEquipIcon2Star3.gameObject.SetActive(false);
                cell.Sprite_WeaponType1.gameObject.SetActive(false);
                cell.Sprite_WeaponType2.gameObject.SetActive(false);
                cell.Sprite_WeaponType3.gameObject.SetActive(false);
                cell.Sprite_WeaponType4.gameObject.SetActive(false);


                GlobalFunction.SetSprite(cell.Sprite_Lock, GLOBALCONST.TROOP_LOCK1);
                cell.Sprite_Lock.MakePixelPerfect();
                cell.Sprite_Lock.transform.localPosition = new Vector3(260.0f,0.0f, 0.0f);

                //拿掉此兵種但共用的圖片
                cell.SwitchEquipCenterPlus(1, false);
                cell.SwitchEquipCenterPlus(2, false);


                cell.buttonIcon.GetComponent<BoxCollider>().center = new Vector3(-100.0f, 0.0f, -2.0f);
                cell.buttonIcon.GetComponent<BoxCollider>().size = new Vector3(400.0f, 110.0f, 0.0f);
            }
            // The owned quantity is set for every page and every state.
            cell.TroopNumber = Main.SaveData.TroopS.Quant[unitId];
            //close btn4
            if (isMaxLevel)
            {
                // Max level hides the lock, the button and the buff slider and shows the max
                // sprite. On the upgrade page, the training-style third and fourth lines set
                // earlier are blanked.
                cell.Sprite_Lock.gameObject.SetActive(false);
                cell.Sprite_Max.gameObject.SetActive(true);
                cell.button.gameObject.SetActive(false);
                cell.Slider_TrainingBuff.gameObject.SetActive(false);

                if (CurrentPage == TroopPages.UpgradePage)
                {
                    cell.InfoText3 = string.Empty;
                    cell.InfoText4 = string.Empty;
                }
            }
            else if (!isOpening)
            {
                // Units the tech tree has not opened show the lock instead of the button.
                // LoadUnitDataSet lists such units only when some are owned.
                cell.Sprite_Max.gameObject.SetActive(false);
                cell.Sprite_Lock.gameObject.SetActive(true);
                cell.button.gameObject.SetActive(false);
                cell.Slider_TrainingBuff.gameObject.SetActive(false);
            }
            else
            {
                // For open units, every cost widget is hidden and the three counters are zeroed
                // first. The page branch below then turns on and fills only what it uses, so
                // nothing carries over from the other page.
                cell.button.gameObject.SetActive(true);
                cell.hintUp.gameObject.SetActive(false);
                cell.dragonIcon.gameObject.SetActive(false);
                cell.dragonLevelLabel.gameObject.SetActive(false);
                cell.itemIcon.gameObject.SetActive(false);
                cell.ItemNumberLabel.gameObject.SetActive(false);
                cell.Sprite_Max.gameObject.SetActive(false);
                cell.Sprite_Lock.gameObject.SetActive(false);

                cell.ItemNumber = 0;
                cell.DragonLevel = 0;
                cell.StoneNumber = 0;

                ushort index;
                if (CurrentPage == TroopPages.TrainingPage)
                {
                    // The training cost and time come from the current level's row.
                    var npcLevelData = Main.TableManager.GetNpcLevelTableData(unitId, unitCurrLevel);
                    // The stone icon and label can move in three steps: the NoItem position by
                    // default, HasItem when the unit names a required item, and HasItem_Food when
                    // that item is also found in the item table. In the last case the item icon is
                    // shown as well, with a count of 1.
                    cell.stoneIcon.transform.localPosition = NoItem_Icon;
                    cell.stoneNumberLabel.transform.localPosition = NoItem_Label;

                    if (dataInfo.Build_NeedItem != 0)
                    {
                        cell.stoneIcon.transform.localPosition = HasItem_Icon;
                        cell.stoneNumberLabel.transform.localPosition = HasItem_Label;
                        var itemData = Main.TableManager.GetItemData(dataInfo.Build_NeedItem);
                        if (itemData.ID != 0)
                        {
                            cell.stoneIcon.transform.localPosition = HasItem_FoodIcon;
                            cell.stoneNumberLabel.transform.localPosition = HasItem_FoodLabel;
                            cell.itemIcon.gameObject.SetActive(true);
                            cell.ItemNumberLabel.gameObject.SetActive(true);
                            cell.ItemNumber = 1;
                            GlobalFunction.SetSprite(cell.itemIcon, itemData.IconName);
                            cell.itemIcon.MakePixelPerfect();
                            cell.itemIcon.transform.localPosition = HasItem_ItemIcon;
                            cell.ItemNumberLabel.transform.localPosition = HasItem_ItemLabel;
                        }

                        // The item count label turns red when fewer than one of the item is owned.
                        if (Main.SaveData.ItemS.Quant[itemData.ID] < 1) cell.ItemNumberLabel.color = Color.red;
                        else cell.ItemNumberLabel.color = DefaultLabelColor;
                    }

                    GlobalFunction.SetSprite(cell.stoneIcon, "ICON_008");
                    cell.stoneIcon.MakePixelPerfect();

                    int unitNedStone;
                    // While event 1 runs, its Discount at the returned index scales the cost,
                    // rounded up, and the saving is labeled. For example, produceFood 333 with 0.7
                    // gives ceil(233.1) = 234 and "(30%off)".
                    if (GlobalFunction.CheckHaveEvent(1, out index))
                    {
                        unitNedStone = (int)Math.Ceiling(npcLevelData.produceFood * Main.Event_Info[1].Discount[index]);
                        var percentOff = (int)Math.Round((1d - Main.Event_Info[1].Discount[index]) * 100d);
                        var hint = string.Format("({0}%off)", percentOff);
                        cell.RequirementStoneBuffLabel.text = hint;

                        cell.RequirementStoneBuffLabel.gameObject.SetActive(true);
                    }
                    else
                    {
                        unitNedStone = npcLevelData.produceFood;
                        cell.RequirementStoneBuffLabel.gameObject.SetActive(false);
                    }
                    // StoneNumber holds the cost that is compared against the saved food below.
                    cell.StoneNumber = unitNedStone;

                    int time = npcLevelData.traintime;
                    // Event 4 scales the training time the same way, rounded up. Its label shows
                    // the factor itself times 100, truncated; for example, 3600 with 0.9 gives
                    // 3240 and "90%".
                    if (GlobalFunction.CheckHaveEvent(4, out index))
                    {
                        time = (int)Math.Ceiling(time * Main.Event_Info[4].Discount[index]);
                        var percentOff = (int)(Main.Event_Info[4].Discount[index] * 100d);
                        var hint = percentOff + "%" + "縮短時間";
                        cell.Label_TrainingBuff.text = hint;
                        cell.Slider_TrainingBuff.gameObject.SetActive(true);
                    }
                    else
                    {
                        cell.Slider_TrainingBuff.gameObject.SetActive(false);
                    }

                    cell.TimeLabel.text = string.Format("時間:{0}", GlobalFunction.SecondToTimeString(time));

                    // The cost label turns red when the saved food is below the cost shown.
                    if (Main.SaveData.Food < cell.StoneNumber)
                        cell.stoneNumberLabel.color = Color.red;
                    else
                        cell.stoneNumberLabel.color = DefaultLabelColor;
                }
                else if (CurrentPage == TroopPages.UpgradePage)
                {
                    // Upgrade cost, dragon level and time come from the next level's row
                    // (unitMaxLevel), not the current one.
                    cell.RequirementStoneBuffLabel.gameObject.SetActive(false);
                    var npcLevelData = Main.TableManager.GetNpcLevelTableData(unitId, unitMaxLevel);

                    cell.stoneIcon.transform.localPosition = HasItem_Icon;
                    cell.stoneNumberLabel.transform.localPosition = HasItem_Label;

                    cell.dragonIcon.gameObject.SetActive(true);
                    cell.dragonLevelLabel.gameObject.SetActive(true);

                    cell.DragonLevel = npcLevelData.dragonLv;

                    GlobalFunction.SetSprite(cell.stoneIcon, "ICON_009");
                    cell.stoneIcon.MakePixelPerfect();
                    cell.StoneNumber = npcLevelData.upgradeMatel;

                    var time = npcLevelData.upgradeTime;
                    // upgradeTime is multiplied by 60 before SecondToTimeString; for example, 30
                    // becomes 1800. Event 9 then scales the result, rounded up, and labels it like
                    // the training time.
                    var time2 = time*60;
                    
                    if (GlobalFunction.CheckHaveEvent(9, out index))
                    {
                        time2 = (int)Math.Ceiling(time2 * Main.Event_Info[9].Discount[index]);
                        var percentOff = (int)(Main.Event_Info[9].Discount[index] * 100d);
                        var hint = percentOff + "%" + "縮短時間";
                        cell.Label_TrainingBuff.text = hint;

                        cell.Slider_TrainingBuff.gameObject.SetActive(true);
                    }
                    else
                    {
                        cell.Slider_TrainingBuff.gameObject.SetActive(false);
                    }

                    cell.TimeLabel.text = string.Format("時間:{0}", GlobalFunction.SecondToTimeString(time2));

                    cell.hintUp.gameObject.SetActive(true);

                    // The dragon requirement turns red when the level read at the start is below
                    // it. The stone cost below turns red in the same way against SaveData.Stone.
                    if (myDrogonLV < npcLevelData.dragonLv)
                        cell.dragonLevelLabel.color = Color.red;
                    else
                        cell.dragonLevelLabel.color = DefaultLabelColor;

                    if (Main.SaveData.Stone < cell.StoneNumber)
                        cell.stoneNumberLabel.color = Color.red;
                    else
                        cell.stoneNumberLabel.color = DefaultLabelColor;

                }
            }
        }
    }
    #endregion UpdateUnitCells

    /// <summary>
    /// Zeroes the notification counter of the given unit type for the current page. Upgrade
    /// counters are cleared only when DrogenLv is at least 3; any other type or page changes
    /// nothing.
    /// </summary>
    private void ClearCurTabMail(UnitTypes types)
    {
        switch (types)
        {
            case UnitTypes.Melee:
                if (CurrentPage == TroopPages.TrainingPage) meleeMailNum = 0;
                else if (CurrentPage == TroopPages.UpgradePage)
                {
                    if (Main.SaveData.DrogenLv >= 3) UpgradeNum_meleeMailNum = 0;
                }
                break;
            case UnitTypes.Ranged:
                if (CurrentPage == TroopPages.TrainingPage) rangeMailNum = 0;
                else if (CurrentPage == TroopPages.UpgradePage)
                {
                    if (Main.SaveData.DrogenLv >= 3) UpgradeNum_rangeMailNum = 0;
                }
                break;
            case UnitTypes.Support:
                if (CurrentPage == TroopPages.TrainingPage) supportMailNum = 0;
                else if (CurrentPage == TroopPages.UpgradePage)
                {
                    if (Main.SaveData.DrogenLv >= 3) UpgradeNum_supportMailNum = 0;
                }
                break;
        }
    }


    /// <summary>
    /// Public way to switch tabs by number, 1 to 3. It returns false when the window is not open,
    /// is not active in the hierarchy, or the number is unknown. Otherwise it sends the tab's
    /// button delegate through the private overload, so the slide check and the delegate's Tag
    /// apply just as for a real click.
    /// </summary>
    public bool Tab_OnClick(int tabType)
    {
        if (Opened == false) return false;
        if (Main.UIManager.UITroop.gameObject.activeInHierarchy == false) return false;
        switch (tabType)
        {
            default:
                return false;
            case 1:
                Tab_OnClick(Tab1_MeleeDelegate, null);
                break;
            case 2:
                Tab_OnClick(Tab2_RangeDelegate, null);
                break;
            case 3:
                Tab_OnClick(Tab3_SupportDelegate, null);
                break;
        }
        return true;
    }

    #region TroopTypeTab_OnClick
    /// <summary>
    /// Resets all three tabs to the unselected sprite, a gray label and a depth below
    /// TabBtnInitDepth, with melee highest and support lowest. It then raises the chosen tab to
    /// TabBtnInitDepth + 1 so it draws over the others.
    /// </summary>
    public void TroopTypeTab_OnClick(int tmpTag)
    {
        GlobalFunction.SetSprite(Tab1_MeleeBG, "BTN_003_U");
        GlobalFunction.SetSprite(Tab2_RangeBG,  "BTN_003_U");
        GlobalFunction.SetSprite(Tab3_SupportBG,  "BTN_003_U");
        Tab1_MeleeBG.depth = TabBtnInitDepth - 1;
        Tab2_RangeBG.depth = TabBtnInitDepth - 2;
        Tab3_SupportBG.depth = TabBtnInitDepth - 3;

        Tab1_MeleeLabel.color = Tab_LabelGray_Color;
        Tab2_RangeLabel.color = Tab_LabelGray_Color;
        Tab3_SupportLabel.color = Tab_LabelGray_Color;

        // CurrentUnitList still holds the old tab here, so counters for both the tab being left
        // and the tab clicked are cleared before RefreshMail.
        ClearCurTabMail(CurrentUnitList);
        ClearCurTabMail((UnitTypes)tmpTag);
        RefreshMail();

        switch (tmpTag)
        {
            default: break;
            case 1:
                Tab1_MeleeLabel.color = Tab_LabelDefalt_Color;
                GlobalFunction.SetSprite(Tab1_MeleeBG,"BTN_003_N");
                Tab1_MeleeBG.depth = TabBtnInitDepth + 1;
                // Clicking the tab already shown only restyles it: the list is not reloaded and
                // the BeginerManager step is not run.
                if (CurrentUnitList == UnitTypes.Melee)
                    break;
                TabUnitTable(UnitTypes.Melee);
                // When BeginerManager checks 99 and 15 both pass, step 15 runs after the list
                // loads; the support tab checks and runs 16 instead.
                if (Main.BeginerManager.BeginerCheck(99) && Main.BeginerManager.BeginerCheck(15))
                {
                    Main.BeginerManager.BeginerDo(15);
                }
                break;

            case 2:
                Tab2_RangeLabel.color = Tab_LabelDefalt_Color;
                GlobalFunction.SetSprite(Tab2_RangeBG,"BTN_003_N");
                Tab2_RangeBG.depth = TabBtnInitDepth + 1;
                if (CurrentUnitList == UnitTypes.Ranged)
                    break;
                TabUnitTable(UnitTypes.Ranged);
                if (Main.BeginerManager.BeginerCheck(99) && Main.BeginerManager.BeginerCheck(15))
                {
                    Main.BeginerManager.BeginerDo(15);
                }
                break;
            case 3:
                Tab3_SupportLabel.color = Tab_LabelDefalt_Color;
                GlobalFunction.SetSprite(Tab3_SupportBG,"BTN_003_N");
                Tab3_SupportBG.depth = TabBtnInitDepth + 1;
                if (CurrentUnitList == UnitTypes.Support)
                    break;
                TabUnitTable(UnitTypes.Support);
                if (Main.BeginerManager.BeginerCheck(99) && Main.BeginerManager.BeginerCheck(16))
                {
                    Main.BeginerManager.BeginerDo(16);
                }
                break;
        }
    }
    #endregion TroopTypeTab_OnClick

    /// <summary>
    /// Ignores null senders, senders that are not a UIButtonDelegate, and clicks while _isSliding;
    /// otherwise the delegate's Tag picks the tab.
    /// </summary>
    private void Tab_OnClick(object Sender, object e)
    {
        if (Sender == null)
            return;
        UIButtonDelegate delegateSend = Sender as UIButtonDelegate;
        if (delegateSend == null)
            return;

        if (_isSliding)
            return;

        TroopTypeTab_OnClick(delegateSend.Tag);

    }

    private void TabUnitTable(UnitTypes armyType)
    {
        // CurrentUnitList is set before loading, so a later click on the same tab is recognised
        // and skipped.
        CurrentUnitList = armyType;
        LoadUnitDataSet(armyType);
    }

    #region LoadUnitDataSet
    /// <summary>
    /// Refills _unitCells for one unit type. Cells are cleared and the empty hint is shown first,
    /// so None, or a type with no listed units, leaves an empty list with the hint.
    /// </summary>
    private void LoadUnitDataSet(UnitTypes armyType)
    {
        ClearUnitCellsData();
        NoAvailableHint.cachedGameObject.SetActive(true);
        if (armyType == UnitTypes.None)
            return;
        var cellIndex = 0;
        byte id = 0;

        // Only table rows with ID 1 to 100 and Kind 0 or 9 are candidates. Each of the three tab
        // types also requires Kind 0, so Kind 9 rows pass only for other types.
        for (var i = 0; i < Main.TableManager.DataTable.Length; i++)
        {
            id = Main.TableManager.DataTable[i].ID;
            if (id <= 0)
                continue;
            if (id > 100)
                continue;
            if (Main.TableManager.DataTable[i].Kind != 0 && Main.TableManager.DataTable[i].Kind != 9)
                continue;
            // Melee takes ArmyType 1, 2 or 3, Ranged takes 4 or 5, and Support takes 6, 7 or 30;
            // any other type skips this filter.
            switch (armyType)
            {
                case UnitTypes.Melee:
                    if (Main.TableManager.DataTable[i].Kind != 0)
                        continue;
                    if (Main.TableManager.DataTable[i].ArmyType != 1 && Main.TableManager.DataTable[i].ArmyType != 2 && Main.TableManager.DataTable[i].ArmyType != 3)
                        continue;
                    break;
                case UnitTypes.Ranged:
                    if (Main.TableManager.DataTable[i].Kind != 0)
                        continue;
                    if (Main.TableManager.DataTable[i].ArmyType != 4 && Main.TableManager.DataTable[i].ArmyType != 5)
                        continue;
                    break;
                case UnitTypes.Support:
                    if (Main.TableManager.DataTable[i].Kind != 0)
                        continue;
                    if (Main.TableManager.DataTable[i].ArmyType != 6 && Main.TableManager.DataTable[i].ArmyType != 7 && Main.TableManager.DataTable[i].ArmyType != 30)
                        continue;
                    break;
            }

            //加入缺少的兵種訊息
            if (!Main.SaveData.Tech_Tree.Opened(id) && Main.SaveData.TroopS.Quant[id] <= 0)
                continue;

            // Units that are neither opened in the tech tree nor owned have already been skipped.
            // CreatUnitCell(5) is called whenever no cell exists yet at the next index.
            if (_unitCells.Count <= cellIndex)
            {
                CreatUnitCell(5);
            }

            // Cells are filled and activated in table order, and cellIndex counts the listed
            // units.
            _unitCells[cellIndex].root.SetActive(true);
            _unitCells[cellIndex].UnitId = id;
            cellIndex++; //編號(cell.UnitId = id)實際讀取出來的兵種ID
        }

        // With no listed units, the grid is not repositioned, the hint stays visible and
        // UpdateUnitCells is not called.
        if (cellIndex <= 0)
            return;
        // The grid is repositioned and the drag position reset before UpdateUnitCells fills the
        // cells' text.
        UnitListGrid.Reposition();
        UnitListPanelDraggable.ResetPosition();
        if (cellIndex > 0)
        {
            NoAvailableHint.cachedGameObject.SetActive(false);
        }
        UpdateUnitCells();
    }
    #endregion LoadUnitDataSet
}
