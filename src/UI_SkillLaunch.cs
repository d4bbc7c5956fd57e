/*
 * Drives a three-slot skill bar in battle. Awake binds child components by GameObject name, hooks
 * up the toggle and the three slot buttons, clears the cooldown fills and restores the open or
 * closed state kept in the static show flag. SetSkillSlot reads MainSceneManager.SkillLaunchData
 * and fills each slot's icon, Tag (cast id) and Tag2 (kind), then marks targeted skills. A click
 * reads those tags back in BattleListOnMagicClick to choose which cast call to make. Cooldown
 * fills and a single slot light are set through the public methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_SkillLaunch : UIBase
{
    /// <summary>
    /// Awake moves the bar to this local x/y but keeps its current z.
    /// </summary>
    private const float DefaultPosX = 0;
    private const float DefaultPosY = 0;

    //按鈕
    public UIButtonSound Btn_Switch_Sound;
    public UIButtonDelegate Btn_Switch_Delegate;

    //圖片
    public UISlicedSprite SSprite_Switch_BG;
    public UISlicedSprite SSprite_Switch_Arrow;

    //子面板
    public UIPanel Pnl_SkillLaunch;
    public TweenScale SkillLaunch_TweenScale;       // 子面板開關動畫
    public TweenPosition SkillLaunch_TweenPosition; // 子面板開關動畫

    public UIButtonDelegate Skill1_UIButtonDelegate;
    public UISprite Sprite_Skill1_Target;
    public UISprite Sprite_Skill1_BG;
    public UISprite Sprite_Skill1_icon;
    public UIFilledSprite FSprite_Skill1_ColdDown;
    public UIButtonDelegate Skill2_UIButtonDelegate;
    public UISprite Sprite_Skill2_Target;
    public UISprite Sprite_Skill2_BG;
    public UIFilledSprite FSprite_Skill2_ColdDown;
    public UISprite Sprite_Skill2_icon;
    public UIButtonDelegate Skill3_UIButtonDelegate;
    public UISprite Sprite_Skill3_Target;
    public UISprite Sprite_Skill3_BG;
    public UIFilledSprite FSprite_Skill3_ColdDown;
    public UISprite Sprite_Skill3_icon;
    public UISlicedSprite SSprite_BackGround;
    /// <summary>
    /// Taken in Awake from slot 1's background color. Because it is static, the last instance to
    /// wake sets it.
    /// </summary>
    public static Color SkiilSlotBGColor;
    public static Color SkiilSlotChooseBGColor;
    /// <summary>
    /// Kind codes as stored in SkillLaunchData entries and copied into each slot button's Tag2.
    /// </summary>
    public const int KIND_NONE = 0;     // 0：無技能
    public const int KIND_DRAGONSKILL = 1;  // 1：龍技能
    public const int KIND_GUILDSKILL = 2;  // 2：公會技能
    public const int KIND_HEROCOIN = 3;  // 3：英雄硬幣
    /// <summary>
    /// Static, so the open or closed state outlives this object being destroyed and recreated.
    /// Awake reapplies it.
    /// </summary>
    public static bool show = true;
    /// <summary>
    /// The one slot light currently shown. ClearSkillSlotLight destroys it before another is made.
    /// </summary>
    private RenderLight SkillLight = null; //技能槽光光
    /// <summary>
    /// Maps child GameObject names to the switch cases in Initialization. It is built once and
    /// shared by all instances.
    /// </summary>
    private static Dictionary<string, int> componentLinksDic;
    /// <summary>
    /// Scans every MonoBehaviour below this object, inactive ones included, and links each one
    /// whose GameObject name is a key. Names that carry several components are split by type:
    /// Btn_Switch fills the sound or the delegate field, and Pnl_SkillLaunch can fill the panel and
    /// both tweens from separate components.
    /// </summary>
    void Initialization()
    {
        Component[] componentList = transform.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < componentList.Length; i++)
        {
            string name = componentList[i].gameObject.name;
            if (name != null)
            {
                if (componentLinksDic == null)
                {
                    componentLinksDic = new Dictionary<string, int>(20)
                    {
                        { "Btn_Switch", 0 },
                        { "SSprite_Switch_BG", 1 },
                        { "SSprite_Switch_Arrow", 2 },
                        { "Pnl_SkillLaunch", 3 },
                        { "Skill1", 4 },
                        { "Sprite_Skill1_Target", 5 },
                        { "Sprite_Skill1_BG", 6 },
                        { "Sprite_Skill1_icon", 7 },
                        { "FSprite_Skill1_ColdDown", 8 },
                        { "Skill2", 9 },
                        { "Sprite_Skill2_Target", 10 },
                        { "Sprite_Skill2_BG", 11 },
                        { "Sprite_Skill2_icon", 12 },
                        { "FSprite_Skill2_ColdDown", 13 },
                        { "Skill3", 14 },
                        { "Sprite_Skill3_Target", 15 },
                        { "Sprite_Skill3_BG", 16 },
                        { "Sprite_Skill3_icon", 17 },
                        { "FSprite_Skill3_ColdDown", 18 },
                        { "SSprite_BackGround", 19 }
                    };
                }
                if (componentLinksDic.TryGetValue(name, out int num))
                {
                    switch (num)
                    {
                        case 0:
                            if (componentList[i] is UIButtonSound)
                            {
                                Btn_Switch_Sound = componentList[i] as UIButtonSound;
                            }
                            else if (componentList[i] is UIButtonDelegate)
                            {
                                Btn_Switch_Delegate = componentList[i] as UIButtonDelegate;
                            }
                            break;
                        case 1:
                            SSprite_Switch_BG = componentList[i] as UISlicedSprite;
                            break;
                        case 2:
                            SSprite_Switch_Arrow = componentList[i] as UISlicedSprite;
                            break;
                        case 3:
                            if (componentList[i] is UIPanel)
                            {
                                Pnl_SkillLaunch = componentList[i] as UIPanel;
                            }
                            if (componentList[i] is TweenScale)
                            {
                                SkillLaunch_TweenScale = componentList[i] as TweenScale;
                            }
                            if (componentList[i] is TweenPosition)
                            {
                                SkillLaunch_TweenPosition = componentList[i] as TweenPosition;
                            }
                            break;
                        case 4:
                            Skill1_UIButtonDelegate = componentList[i] as UIButtonDelegate;
                            break;
                        case 5:
                            Sprite_Skill1_Target = componentList[i] as UISprite;
                            break;
                        case 6:
                            Sprite_Skill1_BG = componentList[i] as UISprite;
                            break;
                        case 7:
                            Sprite_Skill1_icon = componentList[i] as UISprite;
                            break;
                        case 8:
                            FSprite_Skill1_ColdDown = componentList[i] as UIFilledSprite;
                            break;
                        case 9:
                            Skill2_UIButtonDelegate = componentList[i] as UIButtonDelegate;
                            break;
                        case 10:
                            Sprite_Skill2_Target = componentList[i] as UISprite;
                            break;
                        case 11:
                            Sprite_Skill2_BG = componentList[i] as UISprite;
                            break;
                        case 12:
                            Sprite_Skill2_icon = componentList[i] as UISprite;
                            break;
                        case 13:
                            FSprite_Skill2_ColdDown = componentList[i] as UIFilledSprite;
                            break;
                        case 14:
                            Skill3_UIButtonDelegate = componentList[i] as UIButtonDelegate;
                            break;
                        case 15:
                            Sprite_Skill3_Target = componentList[i] as UISprite;
                            break;
                        case 16:
                            Sprite_Skill3_BG = componentList[i] as UISprite;
                            break;
                        case 17:
                            Sprite_Skill3_icon = componentList[i] as UISprite;
                            break;
                        case 18:
                            FSprite_Skill3_ColdDown = componentList[i] as UIFilledSprite;
                            break;
                        case 19:
                            SSprite_BackGround = componentList[i] as UISlicedSprite;
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Initialization must run first, because every line after it dereferences linked fields, so
    /// each named child must exist. The switch button is assigned with = and so has exactly one
    /// handler. The slot buttons use += and keep any handler already attached.
    /// </summary>
    private void Awake()
    {
        Initialization();
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, transform.localPosition.z);
        Btn_Switch_Delegate.OnClick_Event = SwitchSkillClick;
        Skill1_UIButtonDelegate.OnClick_Event += BattleListOnMagicClick;
        Skill2_UIButtonDelegate.OnClick_Event += BattleListOnMagicClick;
        Skill3_UIButtonDelegate.OnClick_Event += BattleListOnMagicClick;
        //非選取時 背景顏色
        SkiilSlotBGColor = Sprite_Skill1_BG.color;
        // Cooldown fills start empty. SetSKillSlotColdDown and SetALLSKillSlotColdDown raise them
        // later.
        FSprite_Skill1_ColdDown.fillAmount = 0;
        FSprite_Skill2_ColdDown.fillAmount = 0;
        FSprite_Skill3_ColdDown.fillAmount = 0;
        // Bring the panel and arrow in line with the open or closed state kept from earlier.
        Pnl_SkillLaunch.gameObject.SetActive(show);
        // The unrotated arrow matches the open state, so a closed bar gets the same -180 turn that
        // SwitchSkillClick applies on closing.
        if (!show)
            SSprite_Switch_Arrow.transform.Rotate(0, 0, -180);
    }

    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        base.Close();
    }


    // 開關技能欄
    public void SwitchSkillClick(object Sender, object e)
    {
        // Ignores any sender that isn't a UIButtonDelegate.
        if (Sender == null)
            return;
        UIButtonDelegate btn = Sender as UIButtonDelegate;
        if (btn == null)
            return;

        // Each click flips the shared flag and turns the arrow by 180 degrees, +180 on opening and
        // -180 on closing, so the arrow alternates between two poses. The panel's active state
        // follows the flag.
        show = !show;

        if (show)
            SSprite_Switch_Arrow.transform.Rotate(0, 0, 180);
        else
            SSprite_Switch_Arrow.transform.Rotate(0, 0, -180);

        Pnl_SkillLaunch.gameObject.SetActive(show);
    }

    /// <summary>
    /// 設置技能 slot
    /// </summary>
    public void SetSkillSlot()
    {
        // All three slots are hidden first. A slot with no entry in SkillLaunchData stays hidden,
        // and the whole bar stays empty if the data is null.
        GlobalFunction.SetActiveCarefully(Skill1_UIButtonDelegate.gameObject, false);
        GlobalFunction.SetActiveCarefully(Skill2_UIButtonDelegate.gameObject, false);
        GlobalFunction.SetActiveCarefully(Skill3_UIButtonDelegate.gameObject, false);

        // MagicListInit runs before the null check, so it happens even when there is no launch
        // data.
        Main.UIManager.UIMenuList.MagicListInit();

        int id;
        if (MainSceneManager.SkillLaunchData == null)
        {
            return;
        }
        for (int i = 0; i < MainSceneManager.SkillLaunchData.Length; i++)
        {
            // Tag holds the id the click handler casts with. Dragon and guild skills use the
            // stored ID, hero coins are shifted by 15 - 1 (ID 2 becomes 16), and any other kind
            // gets 0.
            if (MainSceneManager.SkillLaunchData[i].Kind == KIND_DRAGONSKILL)
            {
                id = MainSceneManager.SkillLaunchData[i].ID;
            }
            else if (MainSceneManager.SkillLaunchData[i].Kind == KIND_GUILDSKILL)
            {
                id = MainSceneManager.SkillLaunchData[i].ID;
            }
            else if (MainSceneManager.SkillLaunchData[i].Kind == KIND_HEROCOIN)
            {
                id = MainSceneManager.SkillLaunchData[i].ID + 15 - 1;
            }
            else
            {
                id = 0;
            }
            // Index picks the slot (1 to 3). Other values fill no slot but still reach
            // SetALLTargetedEffect.
            switch (MainSceneManager.SkillLaunchData[i].Index)
            {
                case 1:
                    GlobalFunction.SetSprite(Sprite_Skill1_icon, MainSceneManager.SkillLaunchData[i].PicName);
                    GlobalFunction.SetActiveCarefully(Skill1_UIButtonDelegate.gameObject, true);
                    Skill1_UIButtonDelegate.Tag = id;
                    Skill1_UIButtonDelegate.Tag2 = MainSceneManager.SkillLaunchData[i].Kind;   //3：英雄硬幣
                    break;
                case 2:
                    GlobalFunction.SetSprite(Sprite_Skill2_icon, MainSceneManager.SkillLaunchData[i].PicName);
                    GlobalFunction.SetActiveCarefully(Skill2_UIButtonDelegate.gameObject, true);
                    Skill2_UIButtonDelegate.Tag = id;
                    Skill2_UIButtonDelegate.Tag2 = MainSceneManager.SkillLaunchData[i].Kind;   //3：英雄硬幣 
                    break;
                case 3:
                    GlobalFunction.SetSprite(Sprite_Skill3_icon, MainSceneManager.SkillLaunchData[i].PicName);
                    GlobalFunction.SetActiveCarefully(Skill3_UIButtonDelegate.gameObject, true);
                    Skill3_UIButtonDelegate.Tag = id;
                    Skill3_UIButtonDelegate.Tag2 = MainSceneManager.SkillLaunchData[i].Kind;   //3：英雄硬幣 
                    break;
            }
            // Passes the entry's own ID cast to byte, not the shifted Tag, so a hero coin's effect
            // lookup uses its unshifted ID.
            SetALLTargetedEffect((byte)MainSceneManager.SkillLaunchData[i].ID, MainSceneManager.SkillLaunchData[i].Index, MainSceneManager.SkillLaunchData[i].Kind);
        }
    }

    /// <summary>
    /// Handles a click on any of the three slots, using the Tag and Tag2 set by SetSkillSlot.
    /// </summary>
    private void BattleListOnMagicClick(object Sender, object e)
    {
        if (Sender == null)
            return;
        UIButtonDelegate btn = Sender as UIButtonDelegate;
        if (btn == null)
            return;
        // Together these two checks let a click through only in the Battle status.
        if (Main.FightDataManager.ManageStatus != FightDataManage.status.ViewCity && Main.FightDataManager.ManageStatus != FightDataManage.status.Battle)
            return;
        if (Main.FightDataManager.ManageStatus == FightDataManage.status.ViewCity)
            return;
        // No skill starts once useSkillNum has reached MAX_SKILL_NUM.
        if (UI_MenuList.useSkillNum >= UI_MenuList.MAX_SKILL_NUM)
        {
            return;
        }
        // Any skill already being prepared is cancelled first. This also happens when Tag2 matches
        // no kind, as for a kind 0 slot.
        Main.FightDataManager.CancelCastSkill();
        // When the menu is in style 12, it is reset through InitUIStyle before casting.
        if (UI_MenuList.NowStyle == 12)
        {
            Main.UIManager.UIMenuList.InitUIStyle();
        }
        // Each kind casts when MagicBottleNum covers its cost or when _UseFirstSkillFree is false.
        // Otherwise Lbl_S03_Ani on the battle-time UI plays, if it exists. Guild skills and hero
        // coins both take their cost from Get_Guild_Skill_Energyn(Tag), while dragon skills
        // compare against TableManager.GetParm(67).N1.
        if (btn.Tag2 == KIND_GUILDSKILL)
        {
            if (Main.SaveData.MagicBottleNum >= Main.FightDataManager.Get_Guild_Skill_Energyn(btn.Tag) || Main.FightDataManager._UseFirstSkillFree == false)
            {
                Main.FightDataManager.CastBattleListMagic(btn.Tag);
            }
            else
            {
                if (Main.UIManager.UIBattleTime != null && Main.UIManager.UIBattleTime.Lbl_S03_Ani != null)
                {
                    Main.UIManager.UIBattleTime.Lbl_S03_Ani.Play(true);
                }
            }
        }
        else if (btn.Tag2 == KIND_DRAGONSKILL)
        {
            if (Main.SaveData.MagicBottleNum >= Main.TableManager.GetParm(67).N1 || Main.FightDataManager._UseFirstSkillFree == false)
            {
                // Dragon skills go to GetReadyCastDragonSkill instead of a direct cast call like
                // the other two kinds.
                Main.FightDataManager.GetReadyCastDragonSkill(btn.Tag);
            }
            else
            {
                if (Main.UIManager.UIBattleTime != null && Main.UIManager.UIBattleTime.Lbl_S03_Ani != null)
                {
                    Main.UIManager.UIBattleTime.Lbl_S03_Ani.Play(true);
                }
            }
        }
        else if (btn.Tag2 == KIND_HEROCOIN)
        {
            if (Main.SaveData.MagicBottleNum >= Main.FightDataManager.Get_Guild_Skill_Energyn(btn.Tag) || Main.FightDataManager._UseFirstSkillFree == false)
            {
                // Tag here is the shifted id from SetSkillSlot, so the coin cast receives ID + 14.
                Main.FightDataManager.CastBattleListCoinMagic(btn.Tag);
            }
            else
            {
                if (Main.UIManager.UIBattleTime != null && Main.UIManager.UIBattleTime.Lbl_S03_Ani != null)
                {
                    Main.UIManager.UIBattleTime.Lbl_S03_Ani.Play(true);
                }
            }
        }
    }

    /// <summary>
    /// 設置技能 slot 冷卻時間
    /// </summary>
    /// <param name="id"></param>
    /// <param name="fillAmount"></param>
    public void SetSKillSlotColdDown(ushort id, float fillAmount, byte kind = 0)
    {
        // Assumes SkillLaunchData is set. Every entry with a matching ID updates its slot, so one
        // call can fill several slots. With kind 0 the entry's Kind is ignored; otherwise Kind
        // must match too, so id 5 with kind 2 skips a dragon skill that also has ID 5.
        for (int i = 0; i < MainSceneManager.SkillLaunchData.Length; i++)
        {
            if (id == MainSceneManager.SkillLaunchData[i].ID)
            {
                if (kind == 0)
                {
                    if (MainSceneManager.SkillLaunchData[i].Index == 1)
                    {
                        FSprite_Skill1_ColdDown.fillAmount = fillAmount;
                    }
                    if (MainSceneManager.SkillLaunchData[i].Index == 2)
                    {
                        FSprite_Skill2_ColdDown.fillAmount = fillAmount;
                    }
                    if (MainSceneManager.SkillLaunchData[i].Index == 3)
                    {
                        FSprite_Skill3_ColdDown.fillAmount = fillAmount;
                    }
                }
                else
                {
                    if (MainSceneManager.SkillLaunchData[i].Index == 1 && MainSceneManager.SkillLaunchData[i].Kind == kind)
                    {
                        FSprite_Skill1_ColdDown.fillAmount = fillAmount;
                    }
                    if (MainSceneManager.SkillLaunchData[i].Index == 2 && MainSceneManager.SkillLaunchData[i].Kind == kind)
                    {
                        FSprite_Skill2_ColdDown.fillAmount = fillAmount;
                    }
                    if (MainSceneManager.SkillLaunchData[i].Index == 3 && MainSceneManager.SkillLaunchData[i].Kind == kind)
                    {
                        FSprite_Skill3_ColdDown.fillAmount = fillAmount;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets all three cooldown fills to one value, whatever the slots hold.
    /// </summary>
    public void SetALLSKillSlotColdDown(float fillAmount)
    {
        FSprite_Skill1_ColdDown.fillAmount = fillAmount;
        FSprite_Skill2_ColdDown.fillAmount = fillAmount;
        FSprite_Skill3_ColdDown.fillAmount = fillAmount;
    }

    /// <summary>
    /// Shows or hides a slot's target marker, depending on whether the slot's skill effect is
    /// targeted.
    /// </summary>
    public void SetALLTargetedEffect(byte id, int index, byte kind)
    {
        // Index 0 or id 0 leaves the marker untouched.
        if (index == 0 || id == 0)
            return;
        EffectData skillEffect = new EffectData();
        ushort skillEffectID = 0;
        ushort GuildSkillId = 0;
        byte TagKind = kind;
        // The effect id depends on kind. Dragon skills all use GlobalFunction.GetDragonSkillID()
        // and ignore id. Guild skills read the guild table at id + 1 (id 4 reads entry 5). Hero
        // coins read effect_ID1 of hero id. Any other kind leaves the effect id at 0.
        switch (TagKind)
        {
            case KIND_DRAGONSKILL:
                skillEffectID = (ushort)GlobalFunction.GetDragonSkillID();
                break;
            case KIND_GUILDSKILL:
                GuildSkillId = (ushort)(id + 1);
                skillEffectID = Main.TableManager.GetGuildSkillData(GuildSkillId).SkillID;
                break;
            case KIND_HEROCOIN:
                skillEffectID = Main.TableManager.GetHeroData(id).effect_ID1;
                break;
        }
        // An index above 3 matches no marker, so nothing changes.
        switch (index)
        {
            case 1:
                SetTargetedEffect(GlobalFunction.IsTargetedEffect(skillEffectID), Sprite_Skill1_Target);
                break;
            case 2:
                SetTargetedEffect(GlobalFunction.IsTargetedEffect(skillEffectID), Sprite_Skill2_Target);
                break;
            case 3:
                SetTargetedEffect(GlobalFunction.IsTargetedEffect(skillEffectID), Sprite_Skill3_Target);
                break;
        }
    }

    /// <summary>
    /// A targeted skill gets the GS_000 marker at a fixed offset and scale, with depth 8, inside
    /// its slot; otherwise the marker is hidden. Position, scale and depth are set again on every
    /// show.
    /// </summary>
    public void SetTargetedEffect(bool vIsTargetedEffect, UISprite Sprite)
    {
        if (vIsTargetedEffect)
        {
            GlobalFunction.SetActiveCarefully(Sprite.cachedGameObject, true);
            Sprite.cachedTransform.localPosition = new Vector3(-25, 25, -2);
            Sprite.cachedTransform.localScale = new Vector3(25, 25, 1);
            Sprite.depth = 8;
            GlobalFunction.SetSprite(Sprite, "GS_000");
        }
        else
        {
            GlobalFunction.SetActiveCarefully(Sprite.cachedGameObject, false);
        }
    }

    /// <summary>
    /// Keeps at most one slot light: the previous one is destroyed before a new one is attached at
    /// the chosen slot's background. An index outside 1 to 3 only clears the light.
    /// </summary>
    public void GetReadySkillSLotLight(byte index)
    {
        ClearSkillSlotLight();
        GameObject SlotObj = GetSlot(index);
        if (SlotObj != null)
        {
            SkillLight = Main.RenderManager.ShowUILightObject(67, 0, SlotObj, SlotObj.transform.position, SlotObj.transform.position);
        }
    }

    /// <summary>
    /// Maps slot index 1 to 3 to that slot's background object, and anything else to null.
    /// </summary>
    public GameObject GetSlot(byte index)
    {
        switch (index)
        {
            case 1:
                return Sprite_Skill1_BG.gameObject;
            case 2:
                return Sprite_Skill2_BG.gameObject;
            case 3:
                return Sprite_Skill3_BG.gameObject;
        }
        return null;
    }

    /// <summary>
    /// The field is nulled even when no light exists, so repeated calls have no further effect.
    /// </summary>
    public void ClearSkillSlotLight()
    {
        if (SkillLight != null)
        {
            SkillLight.Destroy();
        }
        SkillLight = null;
    }
}
