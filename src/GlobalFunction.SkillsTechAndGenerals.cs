/*
 * Static helpers on the shared GlobalFunction class that turn table data (Main.TableManager) and
 * save data (Main.SaveData) into game values and NGUI visuals. They set item counts by species and
 * compute resource costs, general stats and ranking coin rewards. They also map skill, tech,
 * mission and NPC ids through fixed switch tables, and style sprites and labels for debris,
 * troops, generals, rank badges and time spans. The tech-education helpers form one chain: a tech
 * id leads to a mission id (GetTechEducationMissionID), then to an NPC id (GetEducationNPCID), and
 * separately to a system flag. Most general-related helpers share one convention: a general's
 * GeneralClass minus one indexes the GLOBALCONST colour arrays.
 */
using UnityEngine;
using System;
using System.IO;


public static partial class GlobalFunction
{
    /// <summary>
    /// Writes an absolute count for one item and returns whether it took effect. The item's table
    /// Species picks the storage: resources are plain save fields, coins a byte slot, equipment a
    /// bag adjusted by difference, item space 2 its own setter, comparable generals the general
    /// bag, and all other species ItemS.Quant.
    /// </summary>
    public static bool SetupItemNums(ushort ItemID, int Nums)
    {
        bool isSuccess = false;

        // Every branch sits inside the try, so an exception from a table lookup, a bad index or a
        // bag call is logged and turned into false instead of reaching the caller.
        try
        {
            ItemData itemData = Main.TableManager.GetItemData(ItemID);

            switch (itemData.Species)
            {
                case (byte)GLOBALCONST.ECONOMIZE_TYPE.FOOD:
                    Main.SaveData.Food = Nums;
                    isSuccess = true;
                    break;
                case (byte)GLOBALCONST.ECONOMIZE_TYPE.STONE:
                    Main.SaveData.Stone = Nums;
                    isSuccess = true;
                    break;
                case (byte)GLOBALCONST.ECONOMIZE_TYPE.GOLD:
                    Main.SaveData.Gold = Nums;
                    isSuccess = true;
                    break;
                // Parm2 indexes the coin slot and Parm3 == 2 picks copper over silver.
                case (byte)GLOBALCONST.ECONOMIZE_TYPE.SILVER:
                    if (itemData.Parm3 == 2)
                    {
                        // Casting Nums to byte wraps rather than clamps in the default unchecked
                        // context, so 300 is stored as 44 and -1 as 255.
                        Main.SaveData.CoinBag.CoinS[itemData.Parm2].CopperCoin = (byte)Nums;
                    }
                    else
                    {
                        Main.SaveData.CoinBag.CoinS[itemData.Parm2].SilverCoin = (byte)Nums;
                    }
                    isSuccess = true;
                    break;
                case (byte)GLOBALCONST.ECONOMIZE_TYPE.EQUIPS:
                    int equipBagOriNum = Main.SaveData.Equipment.GetEquipNumsByID(ItemID);
                    // Equipment is set by adding or removing only the difference from the current
                    // count, because the bag exposes add and remove but no direct setter. A
                    // difference above 255 is clamped to 255 by Int_To_Byte.
                    if (equipBagOriNum < Nums)
                    {
                        // Example: the bag holds 2 and Nums is 7, so AddEquipment gets 5; holding
                        // 9 with Nums 4 sends 5 to DecEquipment. Mathf.Abs keeps the amount
                        // positive in both branches.
                        isSuccess = Main.SaveData.Equipment.AddEquipment(ItemID, Int_To_Byte(Mathf.Abs(equipBagOriNum - Nums)));
                    }
                    else if (equipBagOriNum > Nums)
                    {
                        isSuccess = Main.SaveData.Equipment.DecEquipment(ItemID, Int_To_Byte(Mathf.Abs(equipBagOriNum - Nums)));
                    }
                    else
                    {
                        isSuccess = true;
                    }
                    break;
                case (byte)GLOBALCONST.ECONOMIZE_TYPE.ITEMSPACE2:
                    // Item space 2 has its own setter, so the result is whatever that call
                    // reports; Nums is byte-wrapped as in the coin case.
                    isSuccess = Main.SaveData.ItemS2.SetupItem(ItemID, (byte)Nums);
                    break;
                case (byte)GLOBALCONST.ECONOMIZE_TYPE.GENERAL_COMPARABLE:
                    // Nums is ignored here: each call adds exactly one general of this item's ID
                    // as a hero with no random type, so setting a count of 5 still adds one.
                    int isAdd = Main.SaveData.GeneralBag.AddGeneral(itemData.ID, (byte)GLOBALCONST.RANDOM_TYPE.NONE, (byte)GLOBALCONST.GENERAL_TYPE.HERO, 0); //Init GeneralExp = 0
                    isSuccess = isAdd != 0; // 包滿了就跳出
                    break;
                default:
                    // Uncategorised items are indexed straight by item ID in ItemS.Quant, with the
                    // same byte wrap as the coin slots.
                    Main.SaveData.ItemS.Quant[itemData.ID] = (byte)Nums;
                    isSuccess = true;
                    break;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(string.Format("[SetupItemNums Error] : {0}", e));
            isSuccess = false;
        }

        return isSuccess;
    }

    /// <summary>
    /// Fills a debris icon from its item row. Parm1 names a source item whose Parm3 and Parm4 are
    /// effect IDs, Parm2 is the rarity. Every UI argument may be null and is then skipped, so
    /// callers pass only the widgets they own.
    /// </summary>
    public static void SetSprite_and_Value_For_Debris(ItemData itemData,
                                                      UILabel Lbl_EquipName,
                                                      UISprite Sprite_Icon,
                                                      UISprite Sprite_Icon_BG,
                                                      UISprite Sprite_Icon_BG2,
                                                      UISprite Sprite_EquUi_PlusArmor1,
                                                      UISprite Sprite_EquUi_PlusArmor2)
    {
        //UISetValue
        EffectData[] tEffect_Debris_Summon = new EffectData[2];
        // Both effects come from the item referenced by Parm1, not from the debris row itself, so
        // the source item must exist in the table.
        tEffect_Debris_Summon[0] = Main.TableManager.GetEffectData(Main.TableManager.GetItemData(itemData.Parm1).Parm3);
        tEffect_Debris_Summon[1] = Main.TableManager.GetEffectData((ushort)Main.TableManager.GetItemData(itemData.Parm1).Parm4);
        // This check only logs. When either effect has a type, the two types should differ and one
        // of them should be RESTRAINT, but rendering continues either way.
        if (tEffect_Debris_Summon[0].Type != 0 || tEffect_Debris_Summon[1].Type != 0)
        {
            if (tEffect_Debris_Summon[0].Type == tEffect_Debris_Summon[1].Type)
            {
                Debug.LogError("The Same Effect");
            }

            if (tEffect_Debris_Summon[0].Type != (byte)GLOBALCONST.PROPERTY_TYPE.RESTRAINT &&
                tEffect_Debris_Summon[1].Type != (byte)GLOBALCONST.PROPERTY_TYPE.RESTRAINT)
            {
                Debug.LogError("NO RESTRAINT Effect");
            }
        }

        if (Lbl_EquipName != null)
        {
            Lbl_EquipName.text = itemData.Name;
        }

        if (Sprite_Icon != null)
        {
            SetSprite(Sprite_Icon, itemData.IconName);
        }

        if (Sprite_Icon_BG != null)
        {
            SetSprite(Sprite_Icon_BG, GLOBALCONST.EQUIPMENT_DEBRIS_BG);
            // SetDerisColor runs after SetSprite so the rarity tint is what stays on the
            // background.
            SetDerisColor(itemData.ID, Sprite_Icon_BG);
        }

        if (Sprite_Icon_BG2 != null)
        {
            SetSprite(Sprite_Icon_BG2, GLOBALCONST.EQUIPMENT_DEBRIS_BG);

            if (Sprite_Icon_BG != null)
            {
                // The second background is drawn three depth steps above the first so it overlays
                // it. Without a first background it keeps its own depth and scale.
                Sprite_Icon_BG2.depth = Sprite_Icon_BG.depth + 3;
            }

            Sprite_Icon_BG2.color = GLOBALCONST.EQINUMS_DEBRIS_BG_COLOR;

            if (Sprite_Icon_BG != null)
            {
                // Scaling from the first background keeps the overlay proportional to it by the
                // GLOBALCONST factor.
                Sprite_Icon_BG2.transform.localScale = Sprite_Icon_BG.transform.localScale * GLOBALCONST.EQI_CENTER_DERIS;
            }

            // The overlay is still fully styled before being hidden for this source item, so it is
            // correct if it is shown again later.
            if (itemData.Parm1 == 14)
            {
                SetActiveCarefully(Sprite_Icon_BG2.cachedGameObject, false);
            }
        }

        // Each RESTRAINT effect shows both plus icons: the first with the debris Parm2 and the
        // second with that effect's Set1. If both effects are RESTRAINT, the second pass
        // overwrites the first. With none, the icons keep their previous active state.
        for (int j = 0; j < tEffect_Debris_Summon.Length; j++)
        {
            if (tEffect_Debris_Summon[j].Type == (byte)GLOBALCONST.PROPERTY_TYPE.RESTRAINT)
            {
                if (Sprite_EquUi_PlusArmor1 != null)
                {
                    SetActiveCarefully(Sprite_EquUi_PlusArmor1.gameObject, true);

                    Set_WeaponIcon_Sprite(itemData.Parm2, Sprite_EquUi_PlusArmor1);
                }

                if (Sprite_EquUi_PlusArmor2 != null)
                {
                    SetActiveCarefully(Sprite_EquUi_PlusArmor2.gameObject, true);

                    Set_WeaponIcon_Sprite(tEffect_Debris_Summon[j].Set1, Sprite_EquUi_PlusArmor2);
                }
            }
        }
    }

    /// <summary>
    /// ITEM1, ITEM2 and ITEM3 cost exactly Count. ITEM5 and ITEM6 treat Count as a percentage of
    /// the food or stone cap, truncated: MaxFood 5000 and Count 25 give 1250. Any other item costs
    /// 0.
    /// </summary>
    public static int CalcResCost(ushort ItemID, int Count)
    {/*計算指定道具要花幾個資源*/
        int resCost = 0;
        switch (ItemID)
        {
            case ITEM.ITEM1:
            case ITEM.ITEM2:
                resCost = Count;
                break;
            case ITEM.ITEM5:
                resCost = (int)(Main.SaveData.MaxFood * ((float)Count / 100));
                break;
            case ITEM.ITEM6:
                resCost = (int)(Main.SaveData.MaxStone * ((float)Count / 100));
                break;
            case ITEM.ITEM3:
                resCost = Count;
                break;
            default:
                break;
        }

        return resCost;
    }

    /// <summary>
    /// Tints an item icon by ownership: an item counts as missing when GetItemNums returns 0 or
    /// less, and bForceChg makes it look owned regardless.
    /// </summary>
    public static void ItemIconChgColor(ushort ItemID, UISprite tmpSprite, bool bForceChg = false)
    {
        ItemData iData = Main.TableManager.GetItemData(ItemID);
        // Troop-ability items use one colour pair per Parm2 value from 1 to 4, bright when owned
        // and dim when missing. Any other Parm2 leaves the sprite colour untouched.
        bool notEnough = (GetItemNums(ItemID) <= 0);
        switch (iData.Species)
        {
            case (byte)GLOBALCONST.ECONOMIZE_TYPE.TROOPS_ABILITY:
                switch (iData.Parm2)
                {
                    case 1:
                        // Dividing the Color by 255f turns byte-style channels into Unity's 0–1
                        // range, so alpha 255 becomes fully opaque.
                        if (bForceChg || !notEnough) { tmpSprite.color = new Color(151f, 255f, 82f, 255f) / 255f; }
                        else
                        {
                            tmpSprite.color = new Color(49f, 82f, 25f, 255f) / 255f;
                        }

                        break;
                    case 2:
                        if (bForceChg || !notEnough) { tmpSprite.color = new Color(122f, 215f, 255f, 255f) / 255f; }
                        else
                        {
                            tmpSprite.color = new Color(55f, 96f, 114f, 255f) / 255f;
                        }
                        break;
                    case 3:
                        if (bForceChg || !notEnough) { tmpSprite.color = new Color(255f, 239f, 30f, 255f) / 255f; }
                        else
                        {
                            tmpSprite.color = new Color(126f, 118f, 25f, 255f) / 255f;
                        }
                        break;
                    case 4:
                        if (bForceChg || !notEnough) { tmpSprite.color = new Color(255f, 74f, 43f, 255f) / 255f; }
                        else
                        {
                            tmpSprite.color = new Color(111f, 43f, 31f, 255f) / 255f;
                        }
                        break;
                }
                break;
            default:
                // This branch never dims: a missing item keeps whatever colour the sprite already
                // had, and only owned or forced items are reset to white.
                tmpSprite.color = (!bForceChg && notEnough) ? tmpSprite.color : Color.white;
                break;
        }
    }

    /// <summary>
    /// Picks the army-type sprite for a troop from its DataInfo ArmyType. The default "PR001" also
    /// covers any ArmyType without a case.
    /// </summary>
    public static void SetArmyTypeIcon(byte aTroopID, UISprite aTroopIcon)
    {
        byte tARMY_TYPE = Main.TableManager.GetDataInfo(aTroopID).ArmyType;

        //====增加第九類
        if ((aTroopID) >= (byte)TECH_TREE_TAB_03._03_36)
        {
            tARMY_TYPE = (byte)GLOBALCONST.ARMY_TYPE.ARMY_09;
        }

        string iconClassStr = "PR001";
        switch (tARMY_TYPE)
        {
            case (byte)GLOBALCONST.ARMY_TYPE.ARMY_01:
                iconClassStr = "PR001";
                break;
            case (byte)GLOBALCONST.ARMY_TYPE.ARMY_02:
                iconClassStr = "PR002";
                break;
            case (byte)GLOBALCONST.ARMY_TYPE.ARMY_03:
                iconClassStr = "PR003";
                break;
            case (byte)GLOBALCONST.ARMY_TYPE.ARMY_04:
                iconClassStr = "PR004";
                break;
            case (byte)GLOBALCONST.ARMY_TYPE.ARMY_05:
                iconClassStr = "PR005";
                break;
            case (byte)GLOBALCONST.ARMY_TYPE.ARMY_06:
                iconClassStr = "PR006";
                break;
            case (byte)GLOBALCONST.ARMY_TYPE.ARMY_07:
                iconClassStr = "PR007";
                break;
            case (byte)GLOBALCONST.ARMY_TYPE.ARMY_09:
                iconClassStr = "PR009";
                break;
        }
        SetSprite(aTroopIcon, iconClassStr);
    }

    /// <summary>
    /// Parm2 is a 1-based rarity, so one is subtracted to index EQI_DEBRIS_BG_COLOR. The case
    /// labels are bytes, so Parm2 of 0 yields -1, matches nothing and leaves the colour unchanged.
    /// </summary>
    public static void SetDerisColor(ushort aItemID, UISprite aIcon)
    {
        ItemData iItemInfo = Main.TableManager.GetItemData(aItemID);

        switch (iItemInfo.Parm2 - 1) //index
        {
            case (byte)GLOBALCONST.DEBRIS_ICON_BG_COLOR_INDEX.WHITE:
            case (byte)GLOBALCONST.DEBRIS_ICON_BG_COLOR_INDEX.GREEN:
            case (byte)GLOBALCONST.DEBRIS_ICON_BG_COLOR_INDEX.BLUE:
            case (byte)GLOBALCONST.DEBRIS_ICON_BG_COLOR_INDEX.PURPLE:
            case (byte)GLOBALCONST.DEBRIS_ICON_BG_COLOR_INDEX.ORANGE:
                aIcon.color = GLOBALCONST.EQI_DEBRIS_BG_COLOR[iItemInfo.Parm2 - 1];
                break;
        }
    }

    /// <summary>
    /// Returns full paths of every file matching the pattern anywhere below the load folder plus
    /// searchDir. The two parts are joined by plain concatenation with no separator added, and
    /// Directory.GetFiles throws if the folder does not exist.
    /// </summary>
    public static string[] GetAssetNamesFormDir(string searchDir, string searchPattern)
    {
        string[] fileArr = null;
        fileArr = Directory.GetFiles(GetLoadFolder() + "" + searchDir, searchPattern, SearchOption.AllDirectories);
        return fileArr;
    }

    /// <summary>
    /// Attaches press, release and hold callbacks to an object, reusing its _Clicker if one exists.
    /// Set replaces the callbacks of a reused clicker. The onPress assignment replaces any earlier
    /// handler on the listener instead of adding to it. Only the press state is forwarded; when the
    /// three callbacks fire is up to _Clicker.
    /// </summary>
    public static void SetKeepEvent(GameObject vTar, System.Action ePress = null, System.Action eRelease = null, System.Action eKeep = null)
    {
        UIEventListener UIE_Listener = UIEventListener.Get(vTar, int.MaxValue, int.MaxValue);

        _Clicker _cl = vTar.GetComponent<_Clicker>();
        if (_cl == null)
        {
            _cl = vTar.AddComponent<_Clicker>();
        }
        _cl.Set(ePress, eRelease, eKeep);

        UIE_Listener.onPress = (GameObject sender, bool isPressed) =>
        {
            _cl.Press(isPressed);
        };
    }

    /// <summary>
    /// Searches hero IDs 1 through 10. Each hero owns two blocks of six consecutive effect IDs
    /// starting at effect_ID1 and effect_ID2. With effect_ID1 200, IDs 200 to 205 map to that hero
    /// and 206 does not. The first match wins and 0 means no hero.
    /// </summary>
    public static byte GetHeroIDByEffectID(ushort vEffectID)
    {
        byte Count_HeroType = 11;
        for (byte i = 1; i < Count_HeroType; i++)
        {
            HeroData heroDat = Main.TableManager.GetHeroData(i);
            if (heroDat.effect_ID1 <= vEffectID && heroDat.effect_ID1 + 6 > vEffectID)
            {
                return i;
            }

            if (heroDat.effect_ID2 <= vEffectID && heroDat.effect_ID2 + 6 > vEffectID)
            {
                return i;
            }
        }

        return 0;

    }

    /// <summary>
    /// Classifies an effect by its Set2 value: the seven listed categories count as targeted.
    /// OWNGOLD and ENEMY_ITEMPACE_FIX are named for clarity but return false exactly like the
    /// default.
    /// </summary>
    public static bool IsTargetedEffect(ushort vEffectID)
    {
        EffectData eEffectDat = Main.TableManager.GetEffectData(vEffectID);

        switch (eEffectDat.Set2)
        {
            case (byte)GLOBALCONST.EFFECT_SET2.ALLECATE_TROOPS:
            case (byte)GLOBALCONST.EFFECT_SET2.ARCHER_TARGET:
            case (byte)GLOBALCONST.EFFECT_SET2.RANDOM_TARGET:

            case (byte)GLOBALCONST.EFFECT_SET2.ENEMY_EQUI_LESS:
            case (byte)GLOBALCONST.EFFECT_SET2.ENEMY_EQUI_MORE:
            case (byte)GLOBALCONST.EFFECT_SET2.ENEMY_CHOOSE_EQUI:
            case (byte)GLOBALCONST.EFFECT_SET2.ENEMY_CHOOSE_UNIT:

                return true;
            case (byte)GLOBALCONST.EFFECT_SET2.OWNGOLD:
            case (byte)GLOBALCONST.EFFECT_SET2.ENEMY_ITEMPACE_FIX:
            default:
                return false;
        }
    }

    /// <summary>
    /// The dragon skill ID is the level offset from a base in parm 67 N3, where level 1 maps to the
    /// base itself: base 150 and level 3 give 152. If save or table data is not loaded yet, 0 is
    /// returned instead of throwing.
    /// </summary>
    public static int GetDragonSkillID()
    {
        if (Main.SaveData == null)
        {
            return 0;
        }

        if (Main.TableManager == null)
        {
            return 0;
        }

        return Main.SaveData.DSkillLv + Main.TableManager.GetParm(67).N3 - 1;
    }

    /// <summary>
    /// Together the three ranges accept every ID from 101 to 499, so 100 and 500 are the first
    /// values rejected on either side.
    /// </summary>
    public static bool CheckSkillID(ushort SkillID)
    {
        if (CheckIsSkill(SkillID))
        {
            return true;
        }

        if (CheckIsCoinSkill(SkillID))
        {
            return true;
        }

        if (CheckIsGuildSkill(SkillID))
        {
            return true;
        }

        return false;
    }
    public static bool CheckIsSkill(ushort SkillID)
    {
        // Each skill family is a contiguous enum range, so these checks depend on the SKILL enum
        // order staying the same. Skills start past the troops' NPC ids (1-100, CheckCanSendTroop),
        // since a replay node holds either in one field.
        if (SkillID >= (ushort)101 && SkillID <= (ushort)299)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// The two halves are adjacent, so the test accepts 400 to 499 as one block.
    /// </summary>
    public static bool CheckIsCoinSkill(ushort SkillID)
    {
        if (
            (SkillID >= (ushort)400 && SkillID <= (ushort)449)
            || (SkillID >= (ushort)450 && SkillID <= (ushort)499)
            )
        {
            return true;
        }

        return false;
    }
    public static bool CheckIsGuildSkill(ushort SkillID)
    {
        // Guild skills fill the 300 to 399 gap between plain skills and coin skills.
        if (SkillID >= (ushort)300 && SkillID <= (ushort)399)
        {
            return true;
        }

        return false;
    }

    public static bool CheckTechEducation(int techID)
    {
        // Exactly the eight troop techs that have an education mission; the same eight cases
        // appear in GetTechEducationMissionID and GetTechEducationFlag.
        switch (techID)
        {
            case TECH_TREE_TAB_03._03_01: //遠盾
            case TECH_TREE_TAB_03._03_06: //軽甲
            case TECH_TREE_TAB_03._03_11: //連弩
            case TECH_TREE_TAB_03._03_16: //弓騎
            case TECH_TREE_TAB_03._03_21: //精弓
            case TECH_TREE_TAB_03._03_26: //重盾
            case TECH_TREE_TAB_03._03_31: //重装
            case TECH_TREE_TAB_03._03_36: //邪騎
                {
                    return true;
                }
        }

        return false;
    }

    public static bool CheckTechEducationMission(int missionID)
    {
        // Mission numbers do not follow tech order, so this list must stay in step with
        // GetTechEducationMissionID rather than be derived from it.
        switch (missionID)
        {
            case MISSIONTEST.TECH_EDU_1: //遠盾
            case MISSIONTEST.TECH_EDU_2: //重盾
            case MISSIONTEST.TECH_EDU_3: //軽甲
            case MISSIONTEST.TECH_EDU_4: //連弩
            case MISSIONTEST.TECH_EDU_5: //弓騎
            case MISSIONTEST.TECH_EDU_6: //重装
            case MISSIONTEST.TECH_EDU_7: //精弓
            case MISSIONTEST.TECH_EDU_8: //邪騎
                {
                    return true;
                }
        }

        return false;
    }

    public static byte GetTechEducationMissionID(int techID)
    {
        // A fixed table rather than arithmetic: tech 03_06 maps to mission 3 and 03_26 to mission
        // 2. Any other tech returns 0, which lies outside the TECH_EDU cases of GetEducationNPCID.
        switch (techID)
        {
            case TECH_TREE_TAB_03._03_01: //遠盾
                return (byte)MISSIONTEST.TECH_EDU_1;
            case TECH_TREE_TAB_03._03_06: //軽甲
                return (byte)MISSIONTEST.TECH_EDU_3;
            case TECH_TREE_TAB_03._03_11: //連弩
                return (byte)MISSIONTEST.TECH_EDU_4;
            case TECH_TREE_TAB_03._03_16: //弓騎
                return (byte)MISSIONTEST.TECH_EDU_5;
            case TECH_TREE_TAB_03._03_21: //精弓
                return (byte)MISSIONTEST.TECH_EDU_7;
            case TECH_TREE_TAB_03._03_26: //重盾
                return (byte)MISSIONTEST.TECH_EDU_2;
            case TECH_TREE_TAB_03._03_31: //重装
                return (byte)MISSIONTEST.TECH_EDU_6;
            case TECH_TREE_TAB_03._03_36: //邪騎
                return (byte)MISSIONTEST.TECH_EDU_8;
        }

        return 0;
    }

    public static byte GetEducationNPCID(int missionID)
    {
        // Each NPC ID equals the suffix of the matching tech constant in the trailing comments,
        // for example mission 2 with 03_26 gives 26. All eight are one more than a multiple of
        // five, which GetTroopClassLevel maps to Silver. Unknown missions give 0.
        switch (missionID)
        {
            case MISSIONTEST.TECH_EDU_1: //遠盾
                return (byte)1;
            case MISSIONTEST.TECH_EDU_3: //軽甲
                return (byte)6;
            case MISSIONTEST.TECH_EDU_4: //連弩
                return (byte)11;
            case MISSIONTEST.TECH_EDU_5: //弓騎
                return (byte)16;
            case MISSIONTEST.TECH_EDU_7: //精弓
                return (byte)21;
            case MISSIONTEST.TECH_EDU_2: //重盾
                return (byte)26;
            case MISSIONTEST.TECH_EDU_6: //重装
                return (byte)31;
            case MISSIONTEST.TECH_EDU_8: //邪騎
                return (byte)36;
        }

        return 0;
    }

    public static int GetTechEducationFlag(int techID)
    {
        // Flag numbers follow mission numbering, not tech order, so 03_26 gets flag 02. -1 marks a
        // tech with no education flag.
        switch (techID)
        {
            case TECH_TREE_TAB_03._03_01: //遠盾
                return (int)SYSTEM_FLAG_CODE.HAVE_TROOP_TECH_01;
            case TECH_TREE_TAB_03._03_06: //軽甲
                return (int)SYSTEM_FLAG_CODE.HAVE_TROOP_TECH_03;
            case TECH_TREE_TAB_03._03_11: //連弩
                return (int)SYSTEM_FLAG_CODE.HAVE_TROOP_TECH_04;
            case TECH_TREE_TAB_03._03_16: //弓騎
                return (int)SYSTEM_FLAG_CODE.HAVE_TROOP_TECH_05;
            case TECH_TREE_TAB_03._03_21: //精弓
                return (int)SYSTEM_FLAG_CODE.HAVE_TROOP_TECH_07;
            case TECH_TREE_TAB_03._03_26: //重盾
                return (int)SYSTEM_FLAG_CODE.HAVE_TROOP_TECH_02;
            case TECH_TREE_TAB_03._03_31: //重装
                return (int)SYSTEM_FLAG_CODE.HAVE_TROOP_TECH_06;
            case TECH_TREE_TAB_03._03_36: //邪騎
                return (int)SYSTEM_FLAG_CODE.HAVE_TROOP_TECH_08;
        }

        return -1;
    }

    /// <summary>
    /// 是否需要進行科技樹教育
    /// </summary>
    public static bool CheckNeedTechEducation(int techID)
    {
        // Only five of the eight education techs need the education step here; 03_01, 03_06 and
        // 03_26 return false.
        switch (techID)
        {
            case TECH_TREE_TAB_03._03_11: //連弩
            case TECH_TREE_TAB_03._03_16: //弓騎
            case TECH_TREE_TAB_03._03_21: //精弓
            case TECH_TREE_TAB_03._03_31: //重装
            case TECH_TREE_TAB_03._03_36: //邪騎
                {
                    return true;
                }
        }

        return false;
    }

    public static void SetGeneralStyle(ushort generalId,
                                        UISprite flower1,
                                        UISprite flower2,
                                        UISprite flower3,
                                        UISprite flower4,
                                        UISprite nameIcon,
                                        UISprite classIcon,
                                        UISprite headIcon,
                                        UISprite headIconBg,
                                        UILabel nameLabel)
    {
        // GeneralClass must be at least 1, because classLevel indexes the four GLOBALCONST colour
        // arrays and class 0 would give -1.
        GeneralData eData = Main.TableManager.GetGeneralData(generalId);
        int classLevel = eData.GeneralClass - 1;

        if (flower1 != null) { flower1.color = GLOBALCONST.FlowerColor[classLevel]; }
        if (flower2 != null) { flower2.color = GLOBALCONST.FlowerColor[classLevel]; }
        if (flower3 != null) { flower3.color = GLOBALCONST.FlowerColor[classLevel]; }
        if (flower4 != null) { flower4.color = GLOBALCONST.FlowerColor[classLevel]; }

        if (nameIcon != null)
        {
            nameIcon.color = GLOBALCONST.NameBGColor[classLevel];
        }

        if (headIcon != null)
        {
            headIcon.color = Color.white;
        }

        if (headIconBg != null)
        {
            headIconBg.color = Color.black;

            if (headIcon != null)
            {
                // Matching the head's scale and sitting one depth below it makes the black-tinted
                // copy act as a backdrop directly behind the portrait.
                headIconBg.cachedTransform.localScale = headIcon.cachedTransform.localScale;
                headIconBg.depth = headIcon.depth - 1;
            }
        }

        if (nameLabel != null)
        {
            nameLabel.color = GLOBALCONST.NameColor[classLevel];
            nameLabel.effectColor = GLOBALCONST.NameEffectColor[classLevel];
        }

        // Both sprites use "P" plus the NPC ID padded to three digits, so NPC 7 becomes "P007".
        SetSprite(headIconBg, string.Format("P{0:000}", eData.NpcID));
        SetSprite(headIcon, string.Format("P{0:000}", eData.NpcID));

        if (nameLabel != null)
        {
            nameLabel.text = eData.Name;
        }

        if (classIcon != null)
        {
            // Iron, Bronze, Silver and Golden badges share an 85 by 55 scale and Hero uses 52 by
            // 45. Any other class keeps its current scale but still gets the sprite from
            // GetGeneralClassNameByLevel.
            switch (eData.GeneralClass)
            {
                case (byte)GENERAL_CLASS_LEVEL.Iron:
                case (byte)GENERAL_CLASS_LEVEL.Bronze:
                case (byte)GENERAL_CLASS_LEVEL.Silver:
                    classIcon.cachedTransform.localScale = new Vector3(85, 55, 1);
                    break;
                case (byte)GENERAL_CLASS_LEVEL.Golden:
                    classIcon.cachedTransform.localScale = new Vector3(85, 55, 1);
                    break;
                case (byte)GENERAL_CLASS_LEVEL.Hero:
                    classIcon.cachedTransform.localScale = new Vector3(52, 45, 1);
                    break;
            }

            SetSprite(classIcon, GetGeneralClassNameByLevel(eData.GeneralClass));
        }
    }

    /// <summary>
    /// The level label shows "Max" for Hero class or for any level at or above the cap in parm 76
    /// N1. A level above the cap is also logged and turned red. awokenText is appended to the
    /// format string itself, so a brace inside it would be read as a format item. Level 12, cap 30
    /// and "+1" give "Lv12+1".
    /// </summary>
    public static void SetGeneralLv(UILabel label, byte classLevel, byte lv, bool colorChange, string awokenText = "")
    {
        if (classLevel == (byte)GENERAL_CLASS_LEVEL.Hero)
        {
            label.text = string.Format("Lv{0}" + awokenText, "Max");
            if (colorChange) label.color = GLOBALCONST.MAX_GENERAL_LV_COLOR;
        }
        else if (lv > Main.TableManager.GetParm(76).N1)
        {
            string errorDes = "將領等級超過最大上限";
            Debug.LogError(errorDes + Main.TableManager.GetParm(76).N1.ToString());
            label.text = string.Format("Lv{0}" + awokenText, "Max");
            if (colorChange) label.color = Color.red;
        }
        else if (lv == Main.TableManager.GetParm(76).N1)
        {
            label.text = string.Format("Lv{0}" + awokenText, "Max");
            if (colorChange) label.color = GLOBALCONST.MAX_GENERAL_LV_COLOR;
        }
        else
        {
            label.text = string.Format("Lv{0}" + awokenText, lv.ToString());
            if (colorChange) label.color = Color.white;
        }
    }

    /// <summary>
    /// Previews the two NPCs a general can upgrade into. NPC ID modulo 5 gives its tech slot: slots
    /// TECH_ID_1 and TECH_ID_3 step by 1 and 2, TECH_ID_2 by 2 and 3. If NPC 11 fell in TECH_ID_2,
    /// the targets would be P013 and P014.
    /// </summary>
    public static void SetGeneralUpgradeNPC(ushort generalId,
                                            UISprite icon1,
                                            UISprite bgIcon1,
                                            UISprite classIcon1,
                                            UILabel lvLabel1,
                                            UISprite icon2,
                                            UISprite bgIcon2,
                                            UISprite classIcon2,
                                            UILabel lvLabel2)
    {
        GeneralData eData = Main.TableManager.GetGeneralData(generalId);
        byte npcId = eData.NpcID;
        int techId = npcId % 5;

        // Slots outside the three known ones, and generals already Silver or higher, get both
        // preview slots blanked to a grey frame and return early.
        if (techId < (byte)NPC_TECH_ID.TECH_ID_1 || techId > (byte)NPC_TECH_ID.TECH_ID_3 || eData.GeneralClass >= (byte)GENERAL_CLASS_LEVEL.Silver)
        {
            if (icon1 != null) SetActiveCarefully(icon1.cachedGameObject, false);
            if (icon2 != null) SetActiveCarefully(icon2.cachedGameObject, false);

            if (classIcon1 != null) SetActiveCarefully(classIcon1.cachedGameObject, false);
            if (classIcon2 != null) SetActiveCarefully(classIcon2.cachedGameObject, false);

            if (lvLabel1 != null) SetActiveCarefully(lvLabel1.cachedGameObject, false);
            if (lvLabel2 != null) SetActiveCarefully(lvLabel2.cachedGameObject, false);

            SetSprite(bgIcon1, "BOD_30");
            SetSprite(bgIcon2, "BOD_30");

            if (bgIcon1 != null) bgIcon1.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
            if (bgIcon2 != null) bgIcon2.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
            return;
        }

        int upgradeNpcId1 = 0;
        int upgradeNpcId2 = 0;

        switch (techId)
        {
            case (byte)NPC_TECH_ID.TECH_ID_1:
            case (byte)NPC_TECH_ID.TECH_ID_3:
                {
                    upgradeNpcId1 = npcId + 1;
                    upgradeNpcId2 = npcId + 2;
                }
                break;
            case (byte)NPC_TECH_ID.TECH_ID_2:
                {
                    upgradeNpcId1 = npcId + 2;
                    upgradeNpcId2 = npcId + 3;
                }
                break;
        }

        // Preview levels are always shown as Lv1, since an upgraded NPC starts at level one.
        if (lvLabel1 != null) lvLabel1.text = string.Format("Lv{0}", 1);
        if (lvLabel2 != null) lvLabel2.text = string.Format("Lv{0}", 1);

        if (lvLabel1 != null) SetActiveCarefully(lvLabel1.cachedGameObject, true);
        if (lvLabel2 != null) SetActiveCarefully(lvLabel2.cachedGameObject, true);

        SetSprite(bgIcon1, "BOD_007");
        SetSprite(bgIcon2, "BOD_007");

        // General ID 0 gets plain white backgrounds. Otherwise the background takes the colour of
        // the next class up, falling back to white when that index would run past
        // GENERAL_BG_COLOR.
        if (generalId == 0)
        {
            if (bgIcon1 != null) bgIcon1.color = Color.white;
            if (bgIcon2 != null) bgIcon2.color = Color.white;
        }
        else if (eData.GeneralClass + 1 < GLOBALCONST.GENERAL_BG_COLOR.Length)
        {
            if (bgIcon1 != null) bgIcon1.color = GLOBALCONST.GENERAL_BG_COLOR[eData.GeneralClass + 1];
            if (bgIcon2 != null) bgIcon2.color = GLOBALCONST.GENERAL_BG_COLOR[eData.GeneralClass + 1];
        }
        else
        {
            if (bgIcon1 != null) bgIcon1.color = Color.white;
            if (bgIcon2 != null) bgIcon2.color = Color.white;
        }

        SetSprite(icon1, string.Format("P{0:000}", upgradeNpcId1));
        SetSprite(icon2, string.Format("P{0:000}", upgradeNpcId2));

        // Both previews show the next class badge, one above the general's current class.
        int classLv = eData.GeneralClass + 1;
        SetSprite(classIcon1, GetGeneralClassNameByLevel((byte)classLv));
        SetSprite(classIcon2, GetGeneralClassNameByLevel((byte)classLv));
    }

    /// <summary>
    /// Silver and Golden share "ICON_025", and unknown levels return an empty string. The same
    /// three sprite names serve as 1st to 3rd place crowns in SetRank.
    /// </summary>
    public static string GetGeneralClassNameByLevel(byte level)
    {
        switch (level)
        {
            case (byte)GENERAL_CLASS_LEVEL.Iron:
                return "ICON_027";
            case (byte)GENERAL_CLASS_LEVEL.Bronze:
                return "ICON_026";
            case (byte)GENERAL_CLASS_LEVEL.Silver:
                return "ICON_025";
            case (byte)GENERAL_CLASS_LEVEL.Golden:
                return "ICON_025";
            case (byte)GENERAL_CLASS_LEVEL.Hero:
                return "ICON_008";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// All three stats use one formula: base = table stat × general multiplier / 1000, then base +
    /// base × (Lv − 1) × growth / 1000 + bonus points × parm 83 weight. Example: BaseHP 500 and
    /// PlusHP 1200 give 600. Lv 5 with PlusHPVar 100 adds 240, and HpPlus 2 with N1 10 adds 20, for
    /// 860.
    /// </summary>
    public static void CalcGeneralThreeAttr(RDBGeneralSpace vGeneral, ref ushort vHp, ref ushort vUnitDmg, ref ushort vBuildDmg)
    {
        vHp = 0;
        vUnitDmg = 0;
        vBuildDmg = 0;

        GeneralData tGeneralDat = Main.TableManager.GetGeneralData(vGeneral.GeneralID);
        DataInfo npcInfo = Main.TableManager.GetDataInfo(tGeneralDat.NpcID);
        RParm eGeneralLvUpEffect = Main.TableManager.GetParm(83);

        float hp = (float)npcInfo.BaseHP * tGeneralDat.PlusHP / 1000;
        // The float sum is truncated by the int cast before Int_To_Ushort, so fractional parts are
        // dropped rather than rounded.
        vHp = Int_To_Ushort((int)(hp + hp * (vGeneral.Lv - 1) * tGeneralDat.PlusHPVar / 1000 + vGeneral.HpPlus * eGeneralLvUpEffect.N1));

        float humanAtk = (float)npcInfo.ActOfTroop * tGeneralDat.PlusATKofTroop / 1000;
        vUnitDmg = Int_To_Ushort((int)(humanAtk + humanAtk * (vGeneral.Lv - 1) * tGeneralDat.PlusATKofTroopVar / 1000 + vGeneral.HumanPlus * eGeneralLvUpEffect.N2));

        float sysAtk = (float)npcInfo.ActOfBuild * tGeneralDat.PlusATKofBuild / 1000;
        vBuildDmg = Int_To_Ushort((int)(sysAtk + sysAtk * (vGeneral.Lv - 1) * tGeneralDat.PlusATKofBuildVar / 1000 + vGeneral.BuildingPlus * eGeneralLvUpEffect.N3));
    }

    /// <summary>
    /// Runs the battle calculation and then scales each stat by the parm 38 display factors into
    /// int, so shown values can exceed the ushort range: HP 860 with N1 10 shows 8600.
    /// </summary>
    public static void CalcGeneralThreeAttr_ForUI(RDBGeneralSpace vGeneral, ref int vHp, ref int vUnitDmg, ref int vBuildDmg)
    {
        vHp = 0;
        vUnitDmg = 0;
        vBuildDmg = 0;

        ushort _vHp = 0;
        ushort _vUnitDmg = 0;
        ushort _vBuildDmg = 0;
        CalcGeneralThreeAttr(vGeneral, ref _vHp, ref _vUnitDmg, ref _vBuildDmg);

        RParm parm38 = Main.TableManager.GetParm(38); //武將資質顯示修正
        vHp = _vHp * parm38.N1;
        vUnitDmg = _vUnitDmg * parm38.N2;
        vBuildDmg = _vBuildDmg * parm38.N3;
    }

    public static bool CanExpandG_Bag()
    {
        // Expansion stops once capacity reaches the cap in parm 74 N3, so equality already blocks
        // it.
        if (Main.SaveData.GeneralBag.MaxCapacity >= Main.TableManager.GetParm(74).N3)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Extension that clones an object under the same parent, reset to local origin and unit scale.
    /// Without vName the clone keeps Unity's "(Clone)" suffix.
    /// </summary>
    public static GameObject CopySelf(this GameObject vSample, string vName = "")
    {
        GameObject vResult = MonoBehaviour.Instantiate(vSample) as GameObject;
        vResult.transform.parent = vSample.transform.parent;
        vResult.transform.localPosition = Vector3.zero;
        vResult.transform.localScale = Vector3.one;
        if (vName != string.Empty) { vResult.name = vName; }
        return vResult;
    }

    /// <summary>
    /// Maps a ranking place to a coin reward. Parms 95 to 99 each hold four consecutive place
    /// brackets in N1 to N4. Place 7 reads parm 95 N2 and place 1200 reads parm 98 N1. Places of 3
    /// or less, including 0 or negative values, take the top bracket, and anything past 9999 takes
    /// parm 99 N4.
    /// </summary>
    public static int CountTrojanCoin(int aPlace)
    {
        int iResult = 0;

        if (aPlace <= 3)
        {
            RParm tblParm = Main.TableManager.GetParm(95);
            iResult = tblParm.N1;
        }
        else if (aPlace <= 10)
        {
            RParm tblParm = Main.TableManager.GetParm(95);
            iResult = tblParm.N2;
        }
        else if (aPlace <= 30)
        {
            RParm tblParm = Main.TableManager.GetParm(95);
            iResult = tblParm.N3;
        }
        else if (aPlace <= 50)
        {
            RParm tblParm = Main.TableManager.GetParm(95);
            iResult = tblParm.N4;
        }
        else if (aPlace <= 100)
        {
            RParm tblParm = Main.TableManager.GetParm(96);
            iResult = tblParm.N1;
        }
        else if (aPlace <= 150)
        {
            RParm tblParm = Main.TableManager.GetParm(96);
            iResult = tblParm.N2;
        }
        else if (aPlace <= 200)
        {
            RParm tblParm = Main.TableManager.GetParm(96);
            iResult = tblParm.N3;
        }
        else if (aPlace <= 250)
        {
            RParm tblParm = Main.TableManager.GetParm(96);
            iResult = tblParm.N4;
        }
        else if (aPlace <= 300)
        {
            RParm tblParm = Main.TableManager.GetParm(97);
            iResult = tblParm.N1;
        }
        else if (aPlace <= 400)
        {
            RParm tblParm = Main.TableManager.GetParm(97);
            iResult = tblParm.N2;
        }
        else if (aPlace <= 500)
        {
            RParm tblParm = Main.TableManager.GetParm(97);
            iResult = tblParm.N3;
        }
        else if (aPlace <= 1000)
        {
            RParm tblParm = Main.TableManager.GetParm(97);
            iResult = tblParm.N4;
        }
        else if (aPlace <= 1500)
        {
            RParm tblParm = Main.TableManager.GetParm(98);
            iResult = tblParm.N1;
        }
        else if (aPlace <= 2000)
        {
            RParm tblParm = Main.TableManager.GetParm(98);
            iResult = tblParm.N2;
        }
        else if (aPlace <= 2500)
        {
            RParm tblParm = Main.TableManager.GetParm(98);
            iResult = tblParm.N3;
        }
        else if (aPlace <= 3000)
        {
            RParm tblParm = Main.TableManager.GetParm(98);
            iResult = tblParm.N4;
        }
        else if (aPlace <= 4000)
        {
            RParm tblParm = Main.TableManager.GetParm(99);
            iResult = tblParm.N1;
        }
        else if (aPlace <= 5000)
        {
            RParm tblParm = Main.TableManager.GetParm(99);
            iResult = tblParm.N2;
        }
        else if (aPlace <= 9999)
        {
            RParm tblParm = Main.TableManager.GetParm(99);
            iResult = tblParm.N3;
        }
        else
        {
            iResult = Main.TableManager.GetParm(99).N4;
        }

        return iResult;
    }

    public static int CountTrojanCoinWinTime(int aWinTime)
    {
        // aWinTime / 2 is integer division before the multiply, so 5 wins pay the same as 4: 2 ×
        // parm 92 N3.
        float fResult = ((aWinTime / 2) * Main.TableManager.GetParm(92).N3);

        ushort flg;
        // While event 15 is active, the index it returns picks a discount factor that scales the
        // reward before the final truncation to int.
        if (CheckHaveEvent(15, out flg))
        {
            fResult *= (float)Main.Event_Info[15].Discount[flg];
        }

        return (int)fResult;
    }

    public static void SetRank(UISprite aSprite,
                               UILabel aLabel,
                               int aRank,
                               UISprite aCrown = null)
    {// 排行1~3顯示圖片，未滿3名顯示數字

        // aSprite and aLabel are used on every path and must be set; only the crown is optional.
        // The crown sprites are ICON_025, 026 and 027 for places 1 to 3, and rank 0 or a negative
        // rank falls to the numeric label.
        switch (aRank)
        {
            case 1:
                aSprite.spriteName = "WORD_1st";
                SetActiveCarefully(aLabel.cachedGameObject, false);
                SetActiveCarefully(aSprite.cachedGameObject, true);
                if (aCrown != null)
                {
                    SetActiveCarefully(aCrown.cachedGameObject, true);
                    aCrown.spriteName = "ICON_025";
                }
                break;
            case 2:
                aSprite.spriteName = "WORD_2nd";
                SetActiveCarefully(aLabel.cachedGameObject, false);
                SetActiveCarefully(aSprite.cachedGameObject, true);
                if (aCrown != null)
                {
                    SetActiveCarefully(aCrown.cachedGameObject, true);
                    aCrown.spriteName = "ICON_026";
                }
                break;
            case 3:
                aSprite.spriteName = "WORD_3rd";
                SetActiveCarefully(aLabel.cachedGameObject, false);
                SetActiveCarefully(aSprite.cachedGameObject, true);
                if (aCrown != null)
                {
                    SetActiveCarefully(aCrown.cachedGameObject, true);
                    aCrown.spriteName = "ICON_027";
                }
                break;
            default:
                aLabel.text = aRank.ToString();
                SetActiveCarefully(aLabel.cachedGameObject, true);
                SetActiveCarefully(aSprite.cachedGameObject, false);
                if (aCrown != null)
                {
                    SetActiveCarefully(aCrown.cachedGameObject, false);
                }
                break;
        }

    }

    /// <summary>
    /// 與現在時間的差值，轉換為相差多久的格式
    /// </summary>
    public static string DatetimeToString(string aStr, string aStrOut, System.DateTime aDatetime, string aTimeFormat = "hh:mm:ss", int aLimitHr = 8)
    {
        // Elapsed time is measured from aDatetime to the server clock. At or beyond aLimitHr hours
        // the fixed aStrOut is returned unformatted; otherwise the span fills {0} of aStr.
        TimeSpan tResult = GlobalFunction.ServerDateTime - aDatetime;
        if (tResult.TotalHours >= aLimitHr)
        { return aStrOut; }
        return string.Format(aStr, ToString(tResult, aTimeFormat));
    }

    /// <summary>
    /// Replaces the hh, mm and ss tokens with the span's hour, minute and second components. Days
    /// are dropped, so 1 day 2 hours 3 minutes gives "02:03:00". A negative span, from a future
    /// time, shows signs such as "-05".
    /// </summary>
    public static string ToString(this TimeSpan aTimespan, string aTimeFormat)
    {
        string sFormat = aTimeFormat;
        sFormat = sFormat.Replace("hh", aTimespan.Hours.ToString("00"));
        sFormat = sFormat.Replace("mm", aTimespan.Minutes.ToString("00"));
        sFormat = sFormat.Replace("ss", aTimespan.Seconds.ToString("00"));
        return sFormat;
    }

    public static byte GetTroopClassLevel(byte ID)
    {
        // ID modulo 5 sets the class: 1 is Silver, 2 and 3 Bronze, 0 and 4 Iron. ID 12 leaves 2
        // and is Bronze.
        byte classType = (byte)(ID % 5);
        switch (classType)
        {
            case 1:
                return (byte)TROOP_CLASS_LEVEL.Silver;
            case 2:
            case 3:
                return (byte)TROOP_CLASS_LEVEL.Bronze;
            case 0:
            case 4:
                return (byte)TROOP_CLASS_LEVEL.Iron;
        }

        return 0;
    }

    /// <summary> return 已開啟兵種之數量 </summary>
    public static byte GetTroopOpenedNum()
    {
        byte byOpenedTroopsNum = 0;
        // Only the first 35 DataTable rows are checked, so DataTable must hold at least 35
        // entries. A row counts when its ID's tech-tree node is open.
        for (int i = 0; i < 35; ++i)
        {
            if (Main.SaveData.IsTechTreeOpend(Main.TableManager.DataTable[i].ID))
            {
                ++byOpenedTroopsNum;
            }
        }
        return byOpenedTroopsNum;
    }
}
