/*
 * Builds and fills the general-management screen's slot lists and detail panels from the player's
 * general bag (Main.SaveData.GeneralBag), table data (Main.TableManager) and this view's selection
 * state. RefreshContent first grows or shrinks a slot list to a target count, enables that many
 * slots, and then calls LoadData, which writes data into the slots by index, so the sizing must
 * come first. LoadData switches on EContentType: list types pack non-empty entries into the
 * leading slots and clear the rest, while panel types set sprites and labels. The upgrade and
 * mixture branches also read SelectStatus, SelectedGeneralContentView and Materials. HidePartOfUI
 * tests whether the selected general can progress further and greys or hides controls if not;
 * SetupMixtureBaseInfo and SetProgressLabel are helpers it shares.
 */
using System;
using UnityEngine;

public sealed partial class UI_General : UIBase { private void RefreshContent(EContentType type)
{
    // Target slot count for the chosen list; types that no case below handles leave it at 0 and
    // pass 0 to EnableContent.
    int num = 0;
    switch (type)
    {
        case EContentType.General:
        // When the bag is over capacity, the total number of generals is used so each owned
        // general gets a slot. Otherwise capacity is used, so empty slots are shown up to it:
        // capacity 50 with 55 generals gives 55 slots, and capacity 50 with 30 generals gives 50
        // slots, of which LoadData clears the last 20.
        if (Main.SaveData.GeneralBag.IsOverflow)
        {
            num = Main.SaveData.GeneralBag.TotalGeneralNums;
        }
        else
        {
            num = Main.SaveData.GeneralBag.MaxCapacity;
        }
        // Only the difference is passed on: 40 existing slots and a target of 50 call
        // CreateContent with 10, and a target of 35 calls DisableContent with 5.
        if (num > this._GeneralContents.Count)
        {
            this.CreateContent(type, num - this._GeneralContents.Count);
        }
        else if (num < this._GeneralContents.Count)
        {
            this.DisableContent(type, this._GeneralContents.Count - num);
        }
        break;
        case EContentType.GeneralLeader:
        // Five slots: LoadData reserves slot 0 for the defending general and packs attackers into
        // slots 1 to 4.
        num = 5;
        if (num > this._GeneralLeaderContents.Count)
        {
            this.CreateContent(type, num - this._GeneralLeaderContents.Count);
        }
        else if (num < this._GeneralLeaderContents.Count)
        {
            this.DisableContent(type, this._GeneralLeaderContents.Count - num);
        }
        break;
        case EContentType.MainInfoDFSkill:
        // Five slots: LoadData puts the defender's innate skill in slot 0 and learned skills after
        // it.
        num = 5;
        if (num > this._GeneralDefSkillContents.Count)
        {
            this.CreateContent(type, num - this._GeneralDefSkillContents.Count);
        }
        else if (num < this._GeneralDefSkillContents.Count)
        {
            this.DisableContent(type, this._GeneralDefSkillContents.Count - num);
        }
        break;
        case EContentType.MainInfoAtk:
        // One slot per attacking general counted by the bag.
        num = Main.SaveData.GeneralBag.TotalAtkGeneralNums;
        if (num > this._GeneralAtkContents.Count)
        {
            this.CreateContent(type, num - this._GeneralAtkContents.Count);
        }
        else if (num < this._GeneralAtkContents.Count)
        {
            this.DisableContent(type, this._GeneralAtkContents.Count - num);
        }
        break;
        case EContentType.GeneralInfoAttribute:
        num = 5;
        if (num > this._GeneralAttributeContents.Count)
        {
            this.CreateContent(type, num - this._GeneralAttributeContents.Count);
        }
        else if (num < this._GeneralAttributeContents.Count)
        {
            this.DisableContent(type, this._GeneralAttributeContents.Count - num);
        }
        break;
        case EContentType.GeneralInfoSkill:
        // The slot count comes from the selected general's table row, so
        // SelectedGeneralContentView must be set before this type is refreshed.
        num = Main.TableManager.GetGeneralData(this.SelectedGeneralContentView.Id).LearnSpaceNum;
        if (num > this._GeneralSkillContents.Count)
        {
            this.CreateContent(type, num - this._GeneralSkillContents.Count);
        }
        else if (num < this._GeneralSkillContents.Count)
        {
            this.DisableContent(type, this._GeneralSkillContents.Count - num);
        }
        break;
        case EContentType.UpgradeMaterial:
        // Fixed three upgrade material slots; LoadData fills them from Materials and the general's
        // EvolutionNeedNum.
        num = 3;
        if (num > this._UpgradeMaterialContents.Count)
        {
            this.CreateContent(type, num - this._UpgradeMaterialContents.Count);
        }
        else if (num < this._UpgradeMaterialContents.Count)
        {
            this.DisableContent(type, this._UpgradeMaterialContents.Count - num);
        }
        break;
        case EContentType.MixtureMaterial:
        // Fixed five mixture material slots.
        num = 5;
        if (num > this._MixtureMaterialContents.Count)
        {
            this.CreateContent(type, num - this._MixtureMaterialContents.Count);
        }
        else if (num < this._MixtureMaterialContents.Count)
        {
            this.DisableContent(type, this._MixtureMaterialContents.Count - num);
        }
        break;
    }
    // Runs after the list is resized, so EnableContent and LoadData see a list that already has
    // the target count.
    this.EnableContent(type, num);
    this.LoadData(type);
}
/// <summary>
/// Writes the current data into the slots or panel for one content type. It assumes RefreshContent
/// has sized the list types, and its list cases index slots directly: for example, GeneralAttribute
/// writes slots 0 to 4.
/// </summary>
private void LoadData(EContentType type)
    {
        int num = 0;
        // GeneralS is indexed by the ushort values held in AtkGeneral, Materials and
        // SelectedGeneralContentView.Index throughout this method.
        RDBGeneralBag generalBag = Main.SaveData.GeneralBag;
        switch (type)
        {
            case EContentType.General:
            {
                ushort num2 = 0;
                // The bag is sorted before SortGeneralS is read on each refresh, so the slots
                // follow the bag's sorted order.
                generalBag.Sort(true);

                // Entries without HasGeneral are skipped and num2 counts only filled slots, which
                // packs generals to the front. With six entries of which two are empty, slots 0 to
                // 3 are filled and the clearing loop starts at 4. Entries beyond the slot count
                // are ignored.
                for (num = 0; num < generalBag.SortGeneralS.Count; num++)
                {
                    if (num2 < this._GeneralContents.Count)
                    {
                        if (generalBag.SortGeneralS[num].HasGeneral)
                        {
                            this._GeneralContents[num2].SetGeneral((ushort)generalBag.SortGeneralS[num].ServerIndex, generalBag.SortGeneralS[num].GeneralID, generalBag.SortGeneralS[num].Lv, generalBag.SortGeneralS[num].ClassLevel);
                            num2 += 1;
                        }
                    }
                }
                
                // Clears every slot after the last filled one, so views reused from an earlier
                // refresh show nothing stale.
                for (num = (int)num2; num < this._GeneralContents.Count; num++)
                {
                    this._GeneralContents[num].Clear();
                }
                break;
            }
            case EContentType.GeneralLeader:
            {
                byte b = 0;
                // Slot 0 always belongs to the defender: it is either set with Def status or
                // cleared with Def status, and b becomes 1 either way.
                if (generalBag.HasDefGeneral)
                {
                    this._GeneralLeaderContents[0].SetGeneral(generalBag.DefGeneral, generalBag.GetDefGeneral().GeneralID, generalBag.GetDefGeneral().Lv, generalBag.GetDefGeneral().ClassLevel, EGeneralStatus.Def);
                }
                else
                {
                    this._GeneralLeaderContents[0].Clear(EGeneralStatus.Def);
                }
                b += 1;
                ushort[] atkGeneral = generalBag.AtkGeneral;
                // AtkGeneral holds GeneralS indices, with 0 meaning an empty position that is
                // skipped. For AtkGeneral {0, 7, 0, 3}, slot 1 gets general 7, slot 2 gets general
                // 3, and slots 3 and 4 are cleared with Atk status.
                for (num = 0; num < atkGeneral.Length; num++)
                {
                    ushort num3 = atkGeneral[num];
                    if (b < this._GeneralLeaderContents.Count)
                    {
                        if (num3 != 0)
                        {
                            this._GeneralLeaderContents[(int)b].SetGeneral(num3, generalBag.GeneralS[(int)num3].GeneralID, generalBag.GeneralS[(int)num3].Lv, generalBag.GeneralS[(int)num3].ClassLevel, EGeneralStatus.Atk);
                            b += 1;
                        }
                    }
                }
                for (num = (int)b; num < this._GeneralLeaderContents.Count; num++)
                {
                    this._GeneralLeaderContents[num].Clear(EGeneralStatus.Atk);
                }
                break;
            }
            case EContentType.GeneralBase:
                // Morale is shown against a fixed 3. The bag count is total over capacity, for
                // example "55/50" when overflowing, because SetProgressLabel does not clamp.
                this.SetProgressLabel(this.Label_MoraleCount, generalBag.Morale, 3);
                this.SetProgressLabel(this.Label_BagCount, generalBag.TotalGeneralNums, generalBag.MaxCapacity);
                break;
            case EContentType.MainInfoGeneral:
                // With no defending general, the panel is reset by InitGeneralBase and the level
                // label is set with class level 1, level 0 and a "+0" suffix.
                if (generalBag.HasDefGeneral)
                {
                    GlobalFunction.SetGeneralStyle(generalBag.GetDefGeneral().GeneralID, this.Sprite_MainInfo_Flower1, this.Sprite_MainInfo_Flower2, this.Sprite_MainInfo_Flower3, this.Sprite_MainInfo_Flower4, this.Sprite_MainInfo_IconName, this.Sprite_MainInfo_IconClass, this.Sprite_MainInfo_Icon, this.Sprite_MainInfo_IconSD, this.Label_MainInfo_Name);
                    // The bonus text is wrapped in NGUI color markup: [FF0000] starts red and [-]
                    // restores the previous color.
                    GlobalFunction.SetGeneralLv(this.Label_MainInfo_LV, generalBag.GetDefGeneral().ClassLevel, generalBag.GetDefGeneral().Lv, false, string.Format("[FF0000](+{0})[-]", generalBag.GetDefGeneral().TotalPlus.ToString()));
                }
                else
                {
                    this.InitGeneralBase(type);
                    GlobalFunction.SetGeneralLv(this.Label_MainInfo_LV, 1, 0, false, string.Format("[FF0000](+{0})[-]", 0));
                }
                break;
            case EContentType.MainInfoDFSkill:
            {
                byte b2 = 0;
                // Slot 0 takes the defender's innate skill from its table row without an ID check,
                // while learned skills below are shown only when their table ID is non-zero.
                // Explain is used as a composite format string with Parameter_1 as {0}.
                if (generalBag.HasDefGeneral)
                {
                    var generalData = Main.TableManager.GetGeneralData(generalBag.GetDefGeneral().GeneralID);
                    ushort num4 = generalData.InnateSkillID;
                    var generalSkillData = Main.TableManager.GetGeneralSkillData(num4);

                    this._GeneralDefSkillContents[(int)b2].SetData(generalSkillData.IconName, string.Format(generalSkillData.Explain, generalSkillData.Parameter_1));
                    b2 += 1;
                    
                    ushort[] skillS = generalBag.GetDefGeneral().SkillS;
                    int i = 0;
                    while (i < skillS.Length)
                    {
                        ushort num5 = skillS[i];
                        // Once every slot is used, the loop keeps running over the remaining
                        // skills but writes nothing.
                        if ((int)b2 < this._GeneralDefSkillContents.Count)
                        {
                            if (num5 != 0)
                            {
                                generalSkillData = Main.TableManager.GetGeneralSkillData(num5);
                                if (generalSkillData.ID != 0)
                                {
                                    this._GeneralDefSkillContents[(int)b2].SetData(generalSkillData.IconName, string.Format(generalSkillData.Explain, generalSkillData.Parameter_1));
                                    b2 += 1;
                                }
                            }
                        }
                        i++;
                    }
                }
                int j;
                // Clears the slots after the last skill written. With no defending general, b2
                // stays 0 and all slots are cleared.
                for (j = (int)b2; j < this._GeneralDefSkillContents.Count; j++)
                {
                    this._GeneralDefSkillContents[j].Clear();
                }
                break;
            }
            case EContentType.MainInfoAtk:
            {
                // Attackers are packed into slots the same way as the leader list: zero entries
                // are skipped and each filled slot shows the class name plus "Name LvN".
                byte b3 = 0;
                ushort[] atkGeneral2 = generalBag.AtkGeneral;
                for (num = 0; num < atkGeneral2.Length; num++)
                {
                    ushort num6 = atkGeneral2[num];
                    if ((int)b3 < this._GeneralAtkContents.Count)
                    {
                        if (num6 != 0)
                        {
                            this._GeneralAtkContents[(int)b3].SetData(GlobalFunction.GetGeneralClassNameByLevel(generalBag.GeneralS[(int)num6].ClassLevel), string.Format("{0} Lv{1}", generalBag.GeneralS[(int)num6].Name, generalBag.GeneralS[(int)num6].Lv));
                            b3 += 1;
                        }
                    }
                }
                break;
            }
            case EContentType.GeneralInfoGeneral:
            {
                // The selected view carries two keys: Id selects table rows and styling, and Index
                // selects the general's entry in GeneralS.
                GlobalFunction.SetGeneralStyle(this.SelectedGeneralContentView.Id, this.Sprite_GeneralInfo_Flower1, this.Sprite_GeneralInfo_Flower2, this.Sprite_GeneralInfo_Flower3, this.Sprite_GeneralInfo_Flower4, this.Sprite_GeneralInfo_IconName, this.Sprite_GeneralInfo_IconClass, this.Sprite_GeneralInfo_Icon, this.Sprite_GeneralInfo_IconSD, this.Label_GeneralInfo_Name);
                GlobalFunction.SetGeneralLv(this.Label_GeneralInfo_LV, generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].ClassLevel, generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].Lv, false, string.Format("[FF0000](+{0})[-]", generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].TotalPlus.ToString()));
                // Class level 5 greys the three buttons and any other value sets them to white.
                // The explicit white is needed because the same sprites are reused across
                // selections.
                if (generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].ClassLevel == 5)
                {
                    this.Sprite_GeneralInfo_Right.color = Color.gray;
                    this.Sprite_GeneralInfo_Left.color = Color.gray;
                    this.Sprite_GeneralInfo_Awoken.color = Color.gray;
                }
                else
                {
                    this.Sprite_GeneralInfo_Right.color = Color.white;
                    this.Sprite_GeneralInfo_Left.color = Color.white;
                    this.Sprite_GeneralInfo_Awoken.color = Color.white;
                }
                // Each status leaves out a different one of the three button texts, and the two
                // buttons show the other two. The text paired with BTN_009_N always uses that
                // sprite, and the other two texts use BTN_001_N. Any other status leaves the
                // buttons as they were.
                EGeneralStatus generalStatus = generalBag.GetGeneralStatus(this.SelectedGeneralContentView.Index);
                switch (generalStatus)
                {
                    case EGeneralStatus.Rest:
                        this.Label_GeneralInfo_Left.text = "駐守";
                        GlobalFunction.SetSprite(this.Sprite_GeneralInfo_Left, "BTN_001_N", string.Empty);
                        this.Label_GeneralInfo_Right.text = "出戰";
                        GlobalFunction.SetSprite(this.Sprite_GeneralInfo_Right, "BTN_001_N", string.Empty);
                        break;
                    case EGeneralStatus.Atk:
                        this.Label_GeneralInfo_Left.text = "駐守";
                        GlobalFunction.SetSprite(this.Sprite_GeneralInfo_Left, "BTN_001_N", string.Empty);
                        this.Label_GeneralInfo_Right.text = "休息";
                        GlobalFunction.SetSprite(this.Sprite_GeneralInfo_Right, "BTN_009_N", string.Empty);
                        break;
                    case EGeneralStatus.Def:
                        this.Label_GeneralInfo_Left.text = "休息";
                        GlobalFunction.SetSprite(this.Sprite_GeneralInfo_Left, "BTN_009_N", string.Empty);
                        this.Label_GeneralInfo_Right.text = "出戰";
                        GlobalFunction.SetSprite(this.Sprite_GeneralInfo_Right, "BTN_001_N", string.Empty);
                        break;
                }
                break;
            }
            case EContentType.GeneralInfoAttribute:
            {
                // Rows 0 to 2 show the three values computed into num8, num9 and num10, each
                // marked when the matching HpPlus, HumanPlus or BuildingPlus is above 0. Rows 3
                // and 4 show MaxActDis and NumOfAct from the NPC data row linked by the general's
                // NpcID.
                RDBGeneralSpace rDBGeneralSpace = generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index];
                GeneralData generalData2 = Main.TableManager.GetGeneralData(this.SelectedGeneralContentView.Id);
                DataInfo dataInfo = Main.TableManager.GetDataInfo(generalData2.NpcID);
                // num7 is reused for both NPC values; each is formatted into its row before it is
                // overwritten.
                ushort num7 = 0;
                int num8 = 0;
                int num9 = 0;
                int num10 = 0;
                GlobalFunction.CalcGeneralThreeAttr_ForUI(rDBGeneralSpace, ref num8, ref num9, ref num10);
                this._GeneralAttributeContents[0].SetData(string.Empty, string.Empty, "HP", string.Format(":{0}", num8.ToString()), string.Empty, rDBGeneralSpace.HpPlus > 0);
                this._GeneralAttributeContents[1].SetData("ICON_011", "ICON_012", string.Empty, string.Format(":{0}", num9.ToString()), string.Empty, rDBGeneralSpace.HumanPlus > 0);
                this._GeneralAttributeContents[2].SetData("ICON_011", "PR008", string.Empty, string.Format(":{0}", num10.ToString()), string.Empty, rDBGeneralSpace.BuildingPlus > 0);
                num7 = dataInfo.MaxActDis;
                this._GeneralAttributeContents[3].SetData(string.Empty, string.Empty, "距離", string.Empty, string.Format(":{0}", num7.ToString()), false);
                num7 = dataInfo.NumOfAct;
                this._GeneralAttributeContents[4].SetData(string.Empty, string.Empty, "攻擊數", string.Empty, string.Format(":{0}", num7.ToString()), false);
                break;
            }
            case EContentType.GeneralInfoSkill:
            {
                byte b4 = 0;
                // At class level 5 the innate and learned skills are not shown at all, b4 stays 0,
                // and every slot goes through the filling loop below.
                if (generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].ClassLevel != 5)
                {
                    GeneralData generalData3 = Main.TableManager.GetGeneralData(this.SelectedGeneralContentView.Id);
                    ushort num11 = generalData3.InnateSkillID;
                    if (num11 != 0)
                    {
                        ((Component)this.Label_GeneralInfo_NaturalSkills.gameObject.transform.parent).gameObject.SetActive(true);
                        var generalSkillData2 = Main.TableManager.GetGeneralSkillData(num11);
                        GlobalFunction.SetSprite(this.Sprite_GeneralInfo_NaturalSkills, generalSkillData2.IconName, string.Empty);
                        this.Label_GeneralInfo_NaturalSkills.text = string.Format(generalSkillData2.Explain, generalSkillData2.Parameter_1) + ((generalSkillData2.TargetKind != 32) ? "[E58722](對部隊)[-]" : "[E58722](對將領)[-]");
                    }
                    ushort[] skillS2 = generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].SkillS;
                    int i = 0;
                    while (i < skillS2.Length)
                    {
                        ushort num12 = skillS2[i];
                        // Learned skills are packed like the defender's list: zero IDs and table
                        // rows with ID 0 are skipped, and b4 counts the slots filled.
                        if ((int)b4 < this._GeneralSkillContents.Count)
                        {
                            if (num12 != 0)
                            {
                                var generalSkillData2 = Main.TableManager.GetGeneralSkillData(num12);
                                if (generalSkillData2.ID != 0)
                                {
                                    this._GeneralSkillContents[(int)b4].SetData(Color.white, generalSkillData2.IconName, "ICON_019_N", string.Format(generalSkillData2.Explain, generalSkillData2.Parameter_1), (generalSkillData2.TargetKind != 32) ? "[E58722](對部隊)[-]" : "[E58722](對將領)[-]");
                                    b4 += 1;
                                }
                            }
                        }
                        i++;
                    }
                }
                // Empty slots get the ICON_019_N button sprite only while the general
                // CanLearnSkill; otherwise they get an empty name.
                string emptySkillBtnSpriteName = string.Empty;
                if (generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].CanLearnSkill)
                {
                    emptySkillBtnSpriteName = "ICON_019_N";
                }
                GeneralSkillData generalSkillData3 = default;
                // Only slot 0, and only when no learned skill filled it, can preview the skill
                // named by LearnSkillID. It is tinted GreyBlackColor and given a grey-prefixed
                // text with a colored marker. With two learned skills the loop starts at 2, so num
                // is never 0 and all remaining slots are cleared.
                for (num = (int)b4; num < this._GeneralSkillContents.Count; num++)
                {
                    if (num == 0)
                    {
                        generalSkillData3 = Main.TableManager.GetGeneralSkillData(generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].LearnSkillID);
                        if (generalSkillData3.ID == 0)
                        {
                            this._GeneralSkillContents[num].Clear((byte)num, emptySkillBtnSpriteName);
                        }
                        else
                        {
                            // The [B2B2B2] markup is prepended to Explain before formatting, so
                            // Parameter_1 still fills the {0} placeholder.
                            this._GeneralSkillContents[num].SetData(this.GreyBlackColor, generalSkillData3.IconName, emptySkillBtnSpriteName, string.Format("[B2B2B2]" + generalSkillData3.Explain, generalSkillData3.Parameter_1), "[E58722](未解鎖)[-]");
                        }
                    }
                    else
                    {
                        this._GeneralSkillContents[num].Clear((byte)num, emptySkillBtnSpriteName);
                    }
                }
                break;
            }
            case EContentType.UpgradeGeneral:
                // Unselected and Empty produce the same result: the panel is reset and both
                // explanation backgrounds get the BOD_30 sprite and the
                // GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR tint.
                switch (this.SelectStatus)
                {
                    case ESelectStatus.Unselected:
                        this.InitGeneralBase(type);
                        GlobalFunction.SetSprite(this.Sprite_Upgrade_Explanation_General1_BG, "BOD_30", string.Empty);
                        GlobalFunction.SetSprite(this.Sprite_Upgrade_Explanation_General2_BG, "BOD_30", string.Empty);
                        this.Sprite_Upgrade_Explanation_General1_BG.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
                        this.Sprite_Upgrade_Explanation_General2_BG.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
                        break;
                    case ESelectStatus.Empty:
                        this.InitGeneralBase(type);
                        GlobalFunction.SetSprite(this.Sprite_Upgrade_Explanation_General1_BG, "BOD_30", string.Empty);
                        GlobalFunction.SetSprite(this.Sprite_Upgrade_Explanation_General2_BG, "BOD_30", string.Empty);
                        this.Sprite_Upgrade_Explanation_General1_BG.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
                        this.Sprite_Upgrade_Explanation_General2_BG.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
                        break;
                    case ESelectStatus.General:
                        GlobalFunction.SetGeneralStyle(this.SelectedGeneralContentView.Id, this.Sprite_Upgrade_Flower1, this.Sprite_Upgrade_Flower2, this.Sprite_Upgrade_Flower3, this.Sprite_Upgrade_Flower4, this.Sprite_Upgrade_IconName, this.Sprite_Upgrade_Class, this.Sprite_Upgrade_Icon, this.Sprite_Upgrade_IconSD, this.Label_Upgrade_Name);
                        GlobalFunction.SetGeneralLv(this.Label_Upgrade_LV, generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].ClassLevel, generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].Lv, false, string.Format("[FF0000](+{0})[-]", generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].TotalPlus.ToString()));
                        // Fills the two explanation panels (sprite, background, class and level
                        // label for each) from the selected general's Id.
                        GlobalFunction.SetGeneralUpgradeNPC(this.SelectedGeneralContentView.Id, this.Sprite_Upgrade_Explanation_General1, this.Sprite_Upgrade_Explanation_General1_BG, this.Sprite_Upgrade_Explanation_General1_Class, this.Label_Upgrade_Explanation_General1_LV, this.Sprite_Upgrade_Explanation_General2, this.Sprite_Upgrade_Explanation_General2_BG, this.Sprite_Upgrade_Explanation_General2_Class, this.Label_Upgrade_Explanation_General2_LV);
                        this.HidePartOfUI(type);
                        break;
                }
                break;
            case EContentType.UpgradeMaterial:
                // The cost label is updated from GetMaterialsCost before the status is checked, so
                // it changes even when nothing is selected.
                this.Label_Upgrade_Strengthen_Gold.text = this.GetMaterialsCost(EMaterialKind.Upgrade).ToString();
                switch (this.SelectStatus)
                {
                    case ESelectStatus.Unselected:
                        this.Sprite_Upgrade_Strengthen.color = Color.gray;
                        this.Sprite_Upgrade_Strengthen_Gold.color = Color.gray;
                        // Only the Unselected state shows the two plus sprites; the Empty state
                        // leaves them as they were.
                        GlobalFunction.SetActiveCarefully(this.Sprite_Upgrade_Material_PlusL.cachedGameObject, true);
                        GlobalFunction.SetActiveCarefully(this.Sprite_Upgrade_Material_PlusR.cachedGameObject, true);
                        for (num = 0; num < this._UpgradeMaterialContents.Count; num++)
                        {
                            this._UpgradeMaterialContents[num].Clear();
                        }
                        break;
                    case ESelectStatus.Empty:
                        this.Sprite_Upgrade_Strengthen.color = Color.gray;
                        this.Sprite_Upgrade_Strengthen_Gold.color = Color.gray;
                        for (num = 0; num < this._UpgradeMaterialContents.Count; num++)
                        {
                            this._UpgradeMaterialContents[num].Clear();
                        }
                        break;
                    case ESelectStatus.General:
                        byte b5 = 0;
                        // The strengthen button turns white only when the chosen materials reach
                        // EvolutionNeedNum and the class level is below 3. With a need of 2 and
                        // one material chosen, it stays grey.
                        if (this.Materials.Count < (int)generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].EvolutionNeedNum || generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].ClassLevel >= 3)
                        {
                            this.Sprite_Upgrade_Strengthen.color = Color.gray;
                            this.Sprite_Upgrade_Strengthen_Gold.color = Color.gray;
                        }
                        else
                        {
                            this.Sprite_Upgrade_Strengthen.color = Color.white;
                            this.Sprite_Upgrade_Strengthen_Gold.color = Color.white;
                        }
                        // HidePartOfUI runs after the colors are set, so its grey for a table
                        // class of 3 or more overrides the white set just above.
                        bool flag = this.HidePartOfUI(type);
                        for (num = 0; num < this._UpgradeMaterialContents.Count; num++)
                        {
                            // The slot buttons are hidden when HidePartOfUI reports that the
                            // general cannot be upgraded further.
                            GlobalFunction.SetActiveCarefully(this._UpgradeMaterialContents[num].btnDelegate.gameObject, !flag);
                        }
                        // Materials holds GeneralS indices in the order they were picked, and they
                        // fill slots from 0. b5 tracks num, so filling starts at slot 0 and
                        // follows the order of Materials.
                        for (num = 0; num < this.Materials.Count; num++)
                        {
                            this._UpgradeMaterialContents[(int)b5].SetMaterial(this.Materials[num], generalBag.GeneralS[(int)this.Materials[num]].GeneralID, generalBag.GeneralS[(int)this.Materials[num]].Lv, generalBag.GeneralS[(int)this.Materials[num]].ClassLevel);
                            b5 += 1;
                        }
                        // Each unfilled slot below EvolutionNeedNum shows a placeholder built from
                        // the table class and EvolutionNeedLv; slots at or beyond it are cleared.
                        // With a need of 2 and one material, slot 1 gets a placeholder and slot 2
                        // is cleared.
                        for (num = (int)b5; num < this._UpgradeMaterialContents.Count; num++)
                        {
                            if (num >= (int)generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].EvolutionNeedNum)
                            {
                                this._UpgradeMaterialContents[num].Clear();
                            }
                            else
                            {
                                this._UpgradeMaterialContents[num].SetDefaultMaterial(Main.TableManager.GetGeneralData(this.SelectedGeneralContentView.Id).GeneralClass, (byte)generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].EvolutionNeedLv, type);
                            }
                        }
                        break;
                }
                break;
            case EContentType.MixtureBase:
            {
                // While CurMixtureAni.CurWorkType is true, the method returns before touching the
                // panel or FunctionSelectIdx.
                if (this.CurMixtureAni.CurWorkType) return;
                // FunctionSelectIdx is reset to 0 here. In the General state SetupMixtureBaseInfo
                // sets it to the selected index, and the other states keep 0.
                Main.SaveData.GeneralBag.FunctionSelectIdx = 0;
                switch (this.SelectStatus)
                {
                    case ESelectStatus.Unselected:
                        this.InitGeneralBase(type);
                        break;
                    case ESelectStatus.Empty:
                        this.InitGeneralBase(type);
                        break;
                    case ESelectStatus.General:
                    {
                        RDBGeneralSpace rDBGeneralSpace2 = generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index];
                        this.SetupMixtureBaseInfo(rDBGeneralSpace2);
                        break;
                    }
                }
                break;
            }
            case EContentType.MixtureMaterial:
                switch (this.SelectStatus)
                {
                    case ESelectStatus.Unselected:
                        for (num = 0; num < this._MixtureMaterialContents.Count; num++)
                        {
                            this._MixtureMaterialContents[num].Clear();
                        }
                        break;
                    case ESelectStatus.Empty:
                        for (num = 0; num < this._MixtureMaterialContents.Count; num++)
                        {
                            this._MixtureMaterialContents[num].Clear();
                        }
                        break;
                    case ESelectStatus.General:
                        {
                            // As in the upgrade case, the material slot buttons are hidden when
                            // HidePartOfUI reports the general is maxed.
                            bool flag2 = this.HidePartOfUI(type);
                            for (var i = 0; i < _MixtureMaterialContents.Count; i++)
                            {
                                GlobalFunction.SetActiveCarefully(_MixtureMaterialContents[i].btnDelegate.gameObject, !flag2);
                            }
                            // With at least one material, the right button gets Tag 1 and white
                            // sprites, and the labels show the experience the materials give. Gold
                            // is read only when flag 270 is set through GetFlag_Infinity and is
                            // shown as 0 otherwise.
                            if (Materials.Count > 0)
                            {
                                Btn_Mixture_RDelegate.Tag = 1;
                                Sprite_Mixture_R.color = Color.white;
                                Sprite_Mixture_R_Gold.color = Color.white;
                                Label_Mixture_Exp.text = Main.SaveData.GeneralBag.GetMaterialExp().ToString();
                                var num2 = 0;
                                if (Main.SaveData.FlagS.GetFlag_Infinity(270)) {
                                    num2 = Main.SaveData.GeneralBag.GetMaterialGold();
                                }
                                
                                Label_Mixture_R_Gold.text = num2.ToString();

                                // Old level
                                Label_Mixture_OldLV.text = string.Format("Lv {0}", generalBag.GeneralS[(int)SelectedGeneralContentView.Index].Lv);

                                
                                // New level
                                Label_Mixture_NewLV.text = generalBag.GeneralS[(int)SelectedGeneralContentView.Index].GetLvAfterStrengthen(Main.SaveData.GeneralBag.GetMaterialExp()).ToString();
                            }
                            else
                            {
                                // With no materials chosen, the experience and gold display is
                                // reset by InitMixtureUI_ExpAndGold.
                                this.InitMixtureUI_ExpAndGold();
                            }
                            byte b6 = 0;
                            // Materials are written straight to slot num, so b6 ends equal to
                            // Materials.Count and the placeholder loop starts just after the last
                            // material.
                            for (num = 0; num < this.Materials.Count; num++)
                            {
                                this._MixtureMaterialContents[num].SetMaterial(this.Materials[num], generalBag.GeneralS[(int)this.Materials[num]].GeneralID, generalBag.GeneralS[(int)this.Materials[num]].Lv, generalBag.GeneralS[(int)this.Materials[num]].ClassLevel);
                                b6 += 1;
                            }
                            // Each slot left empty shows a placeholder with the selected general's
                            // class level and level 0.
                            for (num = (int)b6; num < this._MixtureMaterialContents.Count; num++)
                            {
                                this._MixtureMaterialContents[num].SetDefaultMaterial(generalBag.GeneralS[(int)this.SelectedGeneralContentView.Index].ClassLevel, 0, type);
                            }
                            // Runs after every slot has its material or placeholder.
                            this.SetupMixtureBG();
                            break;
                        }
                }
                break;
        }
    }

    /// <summary>
    /// Fills the mixture panel's header for the general tmpG: style, level, bar text, maximum level
    /// and next-experience label. It records the selected index as the bag's FunctionSelectIdx and
    /// reads the N1 field of table parameter 76 as the level cap.
    /// </summary>
    private void SetupMixtureBaseInfo(RDBGeneralSpace tmpG)
        {
            var generalAwakenData = Main.TableManager.GetParm(76);

            // Styling is skipped when there is no selected view or its Id is 0, but the level
            // label below is still written from tmpG.
            if (this.SelectedGeneralContentView != null)
            {
                if (this.SelectedGeneralContentView.Id != 0)
                {
                    GlobalFunction.SetGeneralStyle(SelectedGeneralContentView.Id, Sprite_Mixture_Flower1, Sprite_Mixture_Flower2, Sprite_Mixture_Flower3, Sprite_Mixture_Flower4, Sprite_Mixture_IconName, Sprite_Mixture_Class, Sprite_Mixture_Icon, Sprite_Mixture_IconSD, Label_Mixture_Name);
                }
            }
            GlobalFunction.SetGeneralLv(Label_Mixture_LV, tmpG.ClassLevel, tmpG.Lv, false, string.Format("[FF0000](+{0})[-]", tmpG.TotalPlus.ToString()));
            // When HidePartOfUI reports the general maxed, it has already filled the slider,
            // next-experience text and max-level label. This branch writes "Max" on the bar and
            // rewrites the max label with the same rule: 1 for table class 5, N1 otherwise.
            if (this.HidePartOfUI(EContentType.MixtureBase))
            {
                this.Label_Mixture_BarLV.text = "Max";
                this.Label_Mixture_MaxLv.text = string.Format("最大 Lv.{0}", Main.TableManager.GetGeneralData(this.SelectedGeneralContentView.Id).GeneralClass == 5 ? 1 : generalAwakenData.N1);
            }
            else
            {
                // Not maxed: the bar label shows the current level and the max label always shows
                // N1.
                this.Label_Mixture_BarLV.text = string.Format("{0}", tmpG.Lv);
                this.Label_Mixture_MaxLv.text = string.Format("最大 Lv.{0}", generalAwakenData.N1);
                // Written only when not maxed, so the 0 that HidePartOfUI sets is kept when maxed.
                this.Label_Mixture_NextExp.text = string.Format("下一個等級 {0}", tmpG.NextExp);
            }

            // Done last so the bag records the selection only after the panel is filled; with a
            // null view the 0 set earlier by LoadData remains.
            if (this.SelectedGeneralContentView != null)
            {
                Main.SaveData.GeneralBag.FunctionSelectIdx = this.SelectedGeneralContentView.Index;
            }
        }

    /// <summary>
    /// Returns true when the selected general cannot progress for the given type, and applies the
    /// matching greyed or hidden state as a side effect. With no selected view, or for a type with
    /// no case here, it changes nothing and returns false.
    /// </summary>
    private bool HidePartOfUI(EContentType aType)
    {
        bool flag = false;
        if (this.SelectedGeneralContentView != null)
        {
            switch (aType)
            {
                case EContentType.UpgradeMaterial:
                {
                    GeneralData generalData = Main.TableManager.GetGeneralData(this.SelectedGeneralContentView.Id);
                    // Uses the table GeneralClass, not the saved ClassLevel: a class of 3 or more
                    // shows the no-function label and greys the strengthen button.
                    flag = (generalData.GeneralClass >= 3);
                    if (flag)
                    {
                        GlobalFunction.SetActiveCarefully(this.Label_Upgrade_NoneFunction.cachedGameObject, true);
                        this.Sprite_Upgrade_Strengthen.color = Color.gray;
                        this.Sprite_Upgrade_Strengthen_Gold.color = Color.gray;
                    }
                    // The plus sprites are set every time, shown when upgradable and hidden when
                    // not, so a later selection restores them.
                    GlobalFunction.SetActiveCarefully(this.Sprite_Upgrade_Material_PlusL.cachedGameObject, !flag);
                    GlobalFunction.SetActiveCarefully(this.Sprite_Upgrade_Material_PlusR.cachedGameObject, !flag);
                    break;
                }
                case EContentType.MixtureBase:
                case EContentType.MixtureMaterial:
                {
                    GeneralData generalData2 = Main.TableManager.GetGeneralData(this.SelectedGeneralContentView.Id);
                    // Maxed means table class 5 or a saved level at or above N1 of parameter 76; a
                    // level exactly equal to N1 already counts.
                    flag = (generalData2.GeneralClass == 5 || (Main.SaveData.GeneralBag.GeneralS[(int)this.SelectedGeneralContentView.Index].Lv >= Main.TableManager.GetParm(76).N1));
                    if (flag)
                    {
                        // Fills the slider, sets next experience to 0, tints the left sprite and
                        // shows the max-level hint. None of these is undone when flag is false, so
                        // callers set them again for non-maxed generals.
                        this.Sld_Bar_Mixture.sliderValue = 1f;
                        this.Label_Mixture_NextExp.text = string.Format("下一個等級 {0}", 0);
                        this.Sprite_Mixture_L.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;

                        GlobalFunction.SetActiveCarefully(this.Label_Mixture_LvMaxHint.cachedGameObject, true);
                        var generalAwakenData = Main.TableManager.GetParm(76);
                        // Class 5 generals show a maximum of 1; all others show N1.
                        if (Main.TableManager.GetGeneralData(this.SelectedGeneralContentView.Id).GeneralClass == 5) {
                            this.Label_Mixture_MaxLv.text = string.Format("最大 Lv.{0}", 1);
                        } else {
                            this.Label_Mixture_MaxLv.text = string.Format("最大 Lv.{0}", generalAwakenData.N1);
                        }
                        
                    }
                    break;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Writes "now/max" with no clamping or formatting, for example 2 and 3 give "2/3" and 55 and
    /// 50 give "55/50".
    /// </summary>
    private void SetProgressLabel(UILabel label, int now, int max)
    {
        label.text = string.Concat(new object[]
        {
            now,
            "/",
            max
        });
    }
}
