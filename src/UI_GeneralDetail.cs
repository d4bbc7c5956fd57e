/*
 * A detail window that shows one general's portrait, class styling, base stats and innate skill,
 * looked up from an item ID. Awake binds the child widgets by GameObject name through a static
 * name-to-case map, caches the stat labels' starting colors, and makes a press on the backdrop
 * close the window. SetGeneralDetail resolves the item to a general, builds a level-one record and
 * hands it to RefreshIcon, RefreshInfo and RefreshSkill in that order. All the refresh methods
 * write to the bound fields, so they depend on Awake having run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_GeneralDetail : UIBase {
    public UIPanel GeneralDetail_WindowsPanel;
    public UISlicedSprite GeneralDetail_SSprite_BBG;
    public UIButtonDelegate GeneralDetail_SSprite_BBG_UIButtonDelegate;
    public UIStretch GeneralDetail_SSprite_BBG_UIStretch;
    public UILabel GeneralDetail_Lbl_Window_Title;
    public UISprite GeneralDetail_Window_TitleBG;
    public UISprite GeneralDetail_WindowPanelBG;
    public UISprite GeneralDetail_WindowPanelBG02;
    public UIPanel GeneralDetail_Pnl_Defend;
    public UISprite Sprite_General_BG;
    public UISlicedSprite SSprite_Icon;
    public UISprite Sprite_Ribbon;
    public UILabel Lbl_Name;
    public UISprite Sprite_Class;
    public UISprite Sprite_Flower_L;
    public UISprite Sprite_Flower_R;
    public UISprite Sprite_Ability_BG;
    public UILabel Lbl_HP;
    public UILabel Lbl_AtkNPC;
    public UILabel Lbl_AtkBuild;
    public UISprite Sprite_AtkNPC_BG;
    public UILabel Lbl_HP_Icon;
    public UISprite Sprite_AtkBuild_BG;
    public UISprite Sprite_AtkNPC;
    public UISprite Sprite_AtkBuild;
    public UILabel Lbl_Range;
    public UILabel Lbl_Range_Icon;
    public UILabel Lbl_Hit_Icon;
    public UILabel Lbl_Hit;
    public UILabel Lbl_Skill_Title;
    public UILabel Lbl_Skill;
    public UISprite Sprite_Star_L;
    public UISprite Sprite_Star_R;
    public UISprite Sprite_Star_RR;
    public UISprite Sprite_Star_LL;
    public UISprite Sprite_Skill_BG;
    public UISprite Sprite_Skill;
    /// <summary>
    /// Label colors captured in Awake before any refresh can tint them red, so RefreshInfo can
    /// restore them when the window is reused.
    /// </summary>
    private Color DEFAULT_HP_COLOR;
    private Color DEFAULT_ATKNPC_COLOR;
    private Color DEFAULT_ATKBUILD_COLOR;
    /// <summary>
    /// Shared by every instance and built once, on the first named component seen. Keys are child
    /// GameObject names and values are the switch cases in Initialization. Two keys differ from
    /// their fields: "Lbl_Skill_0" fills Lbl_Skill and "Sprite_Skill_0" fills Sprite_Skill.
    /// </summary>
    private static Dictionary<string, int> componentNameMap;

    // Use this for initialization
    private void Initialization() {
        // Passing true includes inactive children, so widgets hidden in the prefab are still
        // bound. The array also holds components on this GameObject itself. A GameObject carrying
        // several MonoBehaviours is visited once per component.
        MonoBehaviour[] all = base.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < all.Length; i++) {
            string name = all[i].gameObject.name;
            if (name != null) {
                Dictionary<string, int> dictionary;
                // The map is created inside the loop only when it is still null. Its capacity of
                // 35 matches the 35 entries added below.
                if (UI_GeneralDetail.componentNameMap == null) {
                    dictionary = new Dictionary<string, int>(35);
                    dictionary.Add("GeneralDetail_WindowsPanel", 0);
                    dictionary.Add("GeneralDetail_SSprite_BBG", 1);
                    dictionary.Add("GeneralDetail_Lbl_Window_Title", 2);
                    dictionary.Add("GeneralDetail_Window_TitleBG", 3);
                    dictionary.Add("GeneralDetail_WindowPanelBG", 4);
                    dictionary.Add("GeneralDetail_WindowPanelBG02", 5);
                    dictionary.Add("GeneralDetail_Pnl_Defend", 6);
                    dictionary.Add("Sprite_General_BG", 7);
                    dictionary.Add("SSprite_Icon", 8);
                    dictionary.Add("Sprite_Ribbon", 9);
                    dictionary.Add("Lbl_Name", 10);
                    dictionary.Add("Sprite_Class", 11);
                    dictionary.Add("Sprite_Flower_L", 12);
                    dictionary.Add("Sprite_Flower_R", 13);
                    dictionary.Add("Sprite_Ability_BG", 14);
                    dictionary.Add("Lbl_HP", 15);
                    dictionary.Add("Lbl_AtkNPC", 16);
                    dictionary.Add("Lbl_AtkBuild", 17);
                    dictionary.Add("Sprite_AtkNPC_BG", 18);
                    dictionary.Add("Lbl_HP_Icon", 19);
                    dictionary.Add("Sprite_AtkBuild_BG", 20);
                    dictionary.Add("Sprite_AtkNPC", 21);
                    dictionary.Add("Sprite_AtkBuild", 22);
                    dictionary.Add("Lbl_Range", 23);
                    dictionary.Add("Lbl_Range_Icon", 24);
                    dictionary.Add("Lbl_Hit_Icon", 25);
                    dictionary.Add("Lbl_Hit", 26);
                    dictionary.Add("Lbl_Skill_Title", 27);
                    dictionary.Add("Lbl_Skill_0", 28);
                    dictionary.Add("Sprite_Star_L", 29);
                    dictionary.Add("Sprite_Star_R", 30);
                    dictionary.Add("Sprite_Star_RR", 31);
                    dictionary.Add("Sprite_Star_LL", 32);
                    dictionary.Add("Sprite_Skill_BG", 33);
                    dictionary.Add("Sprite_Skill_0", 34);
                    UI_GeneralDetail.componentNameMap = dictionary;
                }
                int num;
                // Names missing from the map are ignored. If two children share a mapped name, the
                // component visited later overwrites the field.
                if (UI_GeneralDetail.componentNameMap.TryGetValue(name, out num)) {
                    switch (num) {
                    case 0:
                        this.GeneralDetail_WindowsPanel = (all[i] as UIPanel);
                        break;
                    case 1:
                        // One backdrop GameObject carries three components, each kept in its own
                        // field. Each one is type-checked so that the other two components on that
                        // object do not overwrite it.
                        if (all[i] is UISlicedSprite) {
                            this.GeneralDetail_SSprite_BBG = (all[i] as UISlicedSprite);
                        }
                        if (all[i] is UIButtonDelegate) {
                            this.GeneralDetail_SSprite_BBG_UIButtonDelegate = (all[i] as UIButtonDelegate);
                        }
                        if (all[i] is UIStretch) {
                            this.GeneralDetail_SSprite_BBG_UIStretch = (all[i] as UIStretch);
                        }
                        break;
                    case 2:
                        this.GeneralDetail_Lbl_Window_Title = (all[i] as UILabel);
                        break;
                    case 3:
                        this.GeneralDetail_Window_TitleBG = (all[i] as UISprite);
                        break;
                    case 4:
                        this.GeneralDetail_WindowPanelBG = (all[i] as UISprite);
                        break;
                    case 5:
                        this.GeneralDetail_WindowPanelBG02 = (all[i] as UISprite);
                        break;
                    case 6:
                        this.GeneralDetail_Pnl_Defend = (all[i] as UIPanel);
                        break;
                    case 7:
                        this.Sprite_General_BG = (all[i] as UISprite);
                        break;
                    case 8:
                        this.SSprite_Icon = (all[i] as UISlicedSprite);
                        break;
                    case 9:
                        this.Sprite_Ribbon = (all[i] as UISprite);
                        break;
                    case 10:
                        this.Lbl_Name = (all[i] as UILabel);
                        break;
                    case 11:
                        this.Sprite_Class = (all[i] as UISprite);
                        break;
                    case 12:
                        this.Sprite_Flower_L = (all[i] as UISprite);
                        break;
                    case 13:
                        this.Sprite_Flower_R = (all[i] as UISprite);
                        break;
                    case 14:
                        this.Sprite_Ability_BG = (all[i] as UISprite);
                        break;
                    case 15:
                        this.Lbl_HP = (all[i] as UILabel);
                        break;
                    case 16:
                        this.Lbl_AtkNPC = (all[i] as UILabel);
                        break;
                    case 17:
                        this.Lbl_AtkBuild = (all[i] as UILabel);
                        break;
                    case 18:
                        this.Sprite_AtkNPC_BG = (all[i] as UISprite);
                        break;
                    case 19:
                        this.Lbl_HP_Icon = (all[i] as UILabel);
                        break;
                    case 20:
                        this.Sprite_AtkBuild_BG = (all[i] as UISprite);
                        break;
                    case 21:
                        this.Sprite_AtkNPC = (all[i] as UISprite);
                        break;
                    case 22:
                        this.Sprite_AtkBuild = (all[i] as UISprite);
                        break;
                    case 23:
                        this.Lbl_Range = (all[i] as UILabel);
                        break;
                    case 24:
                        this.Lbl_Range_Icon = (all[i] as UILabel);
                        break;
                    case 25:
                        this.Lbl_Hit_Icon = (all[i] as UILabel);
                        break;
                    case 26:
                        this.Lbl_Hit = (all[i] as UILabel);
                        break;
                    case 27:
                        this.Lbl_Skill_Title = (all[i] as UILabel);
                        break;
                    case 28:
                        this.Lbl_Skill = (all[i] as UILabel);
                        break;
                    case 29:
                        this.Sprite_Star_L = (all[i] as UISprite);
                        break;
                    case 30:
                        this.Sprite_Star_R = (all[i] as UISprite);
                        break;
                    case 31:
                        this.Sprite_Star_RR = (all[i] as UISprite);
                        break;
                    case 32:
                        this.Sprite_Star_LL = (all[i] as UISprite);
                        break;
                    case 33:
                        this.Sprite_Skill_BG = (all[i] as UISprite);
                        break;
                    case 34:
                        this.Sprite_Skill = (all[i] as UISprite);
                        break;
                    }
                }
            }
        }
    }

    // Use this for initialization
    private void Awake() {
        // The bound fields must exist before the lines below read them. If a child such as Lbl_HP
        // or the backdrop is renamed, its field stays null and these lines throw.
        this.Initialization();
        this.DEFAULT_HP_COLOR = this.Lbl_HP.color;
        this.DEFAULT_ATKNPC_COLOR = this.Lbl_AtkNPC.color;
        this.DEFAULT_ATKBUILD_COLOR = this.Lbl_AtkBuild.color;
        // Assignment replaces any handler already set rather than adding one. Pressing the
        // stretched backdrop therefore closes this window.
        this.GeneralDetail_SSprite_BBG_UIButtonDelegate.OnPress_Event = new UIButtonDelegate.eventHandler(this.OnClick_Event_Back);
    }

    /// <summary>
    /// Adds nothing to the base open and close behavior.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer) {
        base.Open(AniPlayer);
    }

    public override void Close(UIButtonPlayAnimation AniPlayer) {
        base.Close(AniPlayer);
    }

    /// <summary>
    /// Sender and e are ignored. The window closes itself through the UI manager using its own
    /// UI_NUM id.
    /// </summary>
    public void OnClick_Event_Back(object Sender, object e) {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_GENERAL_DETAIL);
    }

    /// <summary>
    /// ItemID is an item-table ID, not a general ID. The item's Parm2 holds the general ID; for
    /// example, an item whose Parm2 is 12 shows general 12.
    /// </summary>
    public void SetGeneralDetail(int ItemID) {
        ushort generalID = GlobalFunction.Int_To_Ushort(Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(ItemID)).Parm2);
        GeneralData gData = Main.TableManager.GetGeneralData(generalID);
        // A lookup result with ID 0 means there is no such general. The method returns early and
        // every widget keeps what the previous call showed.
        if (gData.ID == 0) {
            return;
        }
        this.GeneralDetail_Lbl_Window_Title.text = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(ItemID)).Name;
        // Builds a display-only record at level 1 with 0 exp, so the stats shown are level-one
        // values. Its ID is set to the item ID as given.
        RDBGeneralSpace general = new RDBGeneralSpace();
        general.ID = GlobalFunction.Int_To_Ushort(ItemID);
        general.Lv = 1;
        general.Exp = 0;
        // The refresh steps are independent of each other, but all of them need the record built
        // above.
        this.RefreshIcon(gData);
        this.RefreshInfo(gData, general);
        this.RefreshSkill(gData, general);
    }

    private void RefreshIcon(GeneralData gData) {
        // Classes 3 and 4 share one icon. Any class outside 1 to 5 leaves Sprite_Class showing its
        // previous icon.
        switch (gData.GeneralClass) {
            case 1: {
                GlobalFunction.SetSprite(this.Sprite_Class, "ICON_027", string.Empty);
                break;
            }
            case 2: {
                GlobalFunction.SetSprite(this.Sprite_Class, "ICON_026", string.Empty);
                break;
            }
            case 3:
            case 4: {
                GlobalFunction.SetSprite(this.Sprite_Class, "ICON_025", string.Empty);
                break;
            }
            case 5: {
                GlobalFunction.SetSprite(this.Sprite_Class, "ICON_008", string.Empty);
                break;
            }
        }
        // The sprite name is derived from the general's NPC ID through GetUnitPicName rather than
        // stored in the general data.
        GlobalFunction.SetupSprite(this.SSprite_Icon, gData.NpcID, new GetSpriteNameByID(GlobalFunction.GetUnitPicName));
        this.Lbl_Name.text = gData.Name;
        // The color tables are indexed by GeneralClass - 1, so class 1 uses entry 0. A class of 0
        // gives index -1, which is out of range. Sharing the tables with UI_GeneralDefend keeps
        // both windows tinted alike.
        this.Sprite_Flower_L.color = UI_GeneralDefend.FlowerColor[(int)(gData.GeneralClass - 1)];
        this.Sprite_Flower_R.color = UI_GeneralDefend.FlowerColor[(int)(gData.GeneralClass - 1)];
        this.Sprite_Ribbon.color = UI_GeneralDefend.NameBGColor[(int)(gData.GeneralClass - 1)];
        this.Lbl_Name.color = UI_GeneralDefend.NameColor[(int)(gData.GeneralClass - 1)];
        this.Lbl_Name.effectColor = UI_GeneralDefend.NameEffectColor[(int)(gData.GeneralClass - 1)];
    }

    private void RefreshInfo(GeneralData gData, RDBGeneralSpace general) {
        BattleData battleData = default(BattleData);
        battleData.Init();
        GlobalFunction.GetNPCBattleData(gData.NpcID, false, ref battleData);
        RParm rParm = Main.TableManager.GetParm(0x53);
        // Range and hit count come from the NPC's data info, not from the general record.
        DataInfo dataInfo = Main.TableManager.GetDataInfo(gData.NpcID);
        int hp = 0;
        int atkNPC = 0;
        int atkBuild = 0;
        // HP, attack against NPCs and attack against buildings are computed from the level-one
        // record and returned through the ref parameters.
        GlobalFunction.CalcGeneralThreeAttr_ForUI(general, ref hp, ref atkNPC, ref atkBuild);
        this.Lbl_HP.text = hp.ToString();
        this.Lbl_AtkNPC.text = atkNPC.ToString();
        this.Lbl_AtkBuild.text = atkBuild.ToString();
        // A label turns red when the record's matching bonus is positive; for example, HpPlus 3
        // gives red and HpPlus 0 gives the cached default. The default is written back explicitly
        // so a red tint from an earlier general does not carry over.
        this.Lbl_HP.color = ((general.HpPlus <= 0) ? this.DEFAULT_HP_COLOR : Color.red);
        this.Lbl_AtkNPC.color = ((general.HumanPlus <= 0) ? this.DEFAULT_ATKNPC_COLOR : Color.red);
        this.Lbl_AtkBuild.color = ((general.BuildingPlus <= 0) ? this.DEFAULT_ATKBUILD_COLOR : Color.red);
        // MaxActDis is shown as range and NumOfAct as hit count.
        this.Lbl_Range.text = dataInfo.MaxActDis.ToString();
        this.Lbl_Hit.text = dataInfo.NumOfAct.ToString();
    }

    private void RefreshSkill(GeneralData gData, RDBGeneralSpace general) {
        bool isLockSkill = true;
        GeneralSkillData skillData = default(GeneralSkillData);
        skillData.Init();
        skillData = Main.TableManager.GetGeneralSkillData(gData.InnateSkillID);
        // A skill ID of 0 means the general has no innate skill. In that case the label and icon
        // are hidden first.
        if (skillData.ID != 0) {
            isLockSkill = false;
            GlobalFunction.SetActiveCarefully(this.Lbl_Skill.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(this.Sprite_Skill.cachedGameObject, true);
            // Explain is used as a format string with Parameter_1 filling {0}. For example, "+{0}%
            // attack" with 20 becomes "+20% attack".
            this.Lbl_Skill.text = string.Format(skillData.Explain, skillData.Parameter_1);
            GlobalFunction.SetSprite(this.Sprite_Skill, skillData.IconName, string.Empty);
        } else {
            GlobalFunction.SetActiveCarefully(this.Lbl_Skill.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(this.Sprite_Skill.cachedGameObject, false);
        }
        // Only the label is shown again, with placeholder text, while the skill icon stays hidden.
        if (isLockSkill) {
            GlobalFunction.SetActiveCarefully(this.Lbl_Skill.cachedGameObject, true);
            this.Lbl_Skill.text = "??????????";
        }
    }
}
