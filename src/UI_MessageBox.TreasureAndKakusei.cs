/*
 * Fills the message box's treasure reward slots, and its Kakusei point allotment, general choice
 * and skill explanation panels, from reward data, table lookups and save data. Each reward slot is
 * a Treasure holder of widgets. SetTreasure gets an icon name from GetTreasureTextrue and a
 * caption from GetTreasureInfo, then SetEQInfo turns widgets on or off and rescales them by the
 * item's species. ChangeTreasure plays a light effect and runs a tween with false on every slot,
 * and FinishChangeTreasure refills each slot from _treasure and runs the tween with true; both
 * walk _treasure and TreasureAry with the same index. The three Setup methods each turn on one
 * panel and turn off the others before filling it.
 */
using UnityEngine;

public partial class UI_MessageBox : UIBase
{
    /// <summary>
    /// Shows a chest sprite for a reward slot instead of its contents. ChestKind 0 marks an empty
    /// slot, so every part is hidden. Any other kind shows Texture in white and picks a sprite by
    /// chest type: the two hero chests use unit picture names and the two item chests use sale icon
    /// names. The non-empty path touches only Texture, so the other parts and Text keep whatever
    /// state they already had.
    /// </summary>
    private void SetTreasureChest(ref RNet_Reward_Treasure Treasure, ref Treasure Obj)
    {
        if (Treasure.ChestKind == 0)
        {
            Obj.Texture.cachedGameObject.SetActive(false);
            Obj.TextureBG.cachedGameObject.SetActive(false);
            Obj.TextureBG2.cachedGameObject.SetActive(false);
            Obj.TextureC.cachedGameObject.SetActive(false);
            Obj.Star1.cachedGameObject.SetActive(false);
            Obj.Star2.cachedGameObject.SetActive(false);
            Obj.Star3.cachedGameObject.SetActive(false);
            Obj.Army1.cachedGameObject.SetActive(false);
            Obj.Army2.cachedGameObject.SetActive(false);
            Obj.GeneralObj.SetActive(false);
            Obj.CoinObj.SetActive(false);
            return;
        }

        // Texture is made visible and reset to white before the branch, so every chest kind starts
        // from the same tint whatever an earlier use of the slot left behind.
        Obj.Texture.gameObject.SetActive(true);
        Obj.Texture.color = Color.white;
        if (Treasure.ChestKind == (byte)RCOST_CHEST_TYPES.RCCT_HERO_BLUE_CHEST)
        {
            GlobalFunction.SetupSprite(Obj.Texture, (byte)224, new GetSpriteNameByID(GlobalFunction.GetUnitPicName));
            Obj.Texture.MakePixelPerfect();
        }
        else if (Treasure.ChestKind == (byte)RCOST_CHEST_TYPES.RCCT_HERO_PURPLE_CHEST)
        {
            GlobalFunction.SetupSprite(Obj.Texture, (byte)223, new GetSpriteNameByID(GlobalFunction.GetUnitPicName));
            Obj.Texture.MakePixelPerfect();
        }
        else if (Treasure.ChestKind == (byte)RCOST_CHEST_TYPES.RCCT_ITEM_SPECIAL_CHEST)
        {
            GlobalFunction.SetupSprite(Obj.Texture, (byte)15, new GetSpriteNameByID(GlobalFunction.GetSaleIconName));
            Obj.Texture.MakePixelPerfect();
        }
        else if (Treasure.ChestKind == (byte)RCOST_CHEST_TYPES.RCCT_ITEM_EXPONENTIAL_CHEST)
        {
            GlobalFunction.SetupSprite(Obj.Texture, (byte)14, new GetSpriteNameByID(GlobalFunction.GetSaleIconName));
            Obj.Texture.MakePixelPerfect();
        }
        else
        {
            // Any chest kind not listed above falls back to the same sprite ID as the purple hero
            // chest.
            GlobalFunction.SetupSprite(Obj.Texture, (byte)223, new GetSpriteNameByID(GlobalFunction.GetUnitPicName));
            Obj.Texture.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Starts a refresh pass over every slot that has data. For each index of _treasure it spawns
    /// the treasure light effect on the slot's scale object and runs that object's tween with
    /// false. Sound 17 plays once after the loop. A null _treasure does nothing, and no sound
    /// plays. TreasureAry must be at least as long as _treasure.
    /// </summary>
    private void ChangeTreasure()
    {
        if (_treasure == null)
        {
            return;
        }

        for (int i = 0; i < _treasure.Length; i++)
        {
            // The effect sits at the slot's world position moved one unit along z, and both
            // position arguments get that same point.
            Main.RenderManager.ShowUILightObject(ASSET_UILIGHTOBJECT_INDEX.ASSET_UILIGHTOBJECT_UI_TREASURE,
                    1,
                    TreasureAry[i].TScaleObj.gameObject,
                    TreasureAry[i].TScaleObj.gameObject.transform.position + new Vector3(0, 0, 1),
                    TreasureAry[i].TScaleObj.gameObject.transform.position + new Vector3(0, 0, 1),
                    0);
            GlobalFunction.TweenTargetEvent(TreasureAry[i].TScaleObj.gameObject, false);
        }
        Main.SoundManager.PlaySound(17);
    }

    /// <summary>
    /// Finishes the pass that ChangeTreasure starts. For each index, SetTreasure writes the reward
    /// into the matching slot and the slot's tween runs with true. A null _treasure returns with no
    /// change.
    /// </summary>
    private void FinishChangeTreasure()
    {
        if (_treasure == null)
        {
            return;
        }

        for (int i = 0; i < _treasure.Length; i++)
        {
            SetTreasure(ref _treasure[i], ref TreasureAry[i]);
            GlobalFunction.TweenTargetEvent(TreasureAry[i].TScaleObj.gameObject, true);
        }
    }

    /// <summary>
    /// Renders one reward's contents into a slot. ChestKind 0 hides every part and returns.
    /// Otherwise, an empty icon name hides only Texture and returns early, so the caption and the
    /// species parts keep their earlier state. With a name, the sprite, its pixel-perfect size and
    /// the caption are set. SetEQInfo must run last, because its general branch hides the Texture
    /// and Text just turned on and its coin branch hides Texture.
    /// </summary>
    private void SetTreasure(ref RNet_Reward_Treasure Treasure, ref Treasure Obj)
    {
        if (Treasure.ChestKind == 0)
        {
            Obj.Texture.gameObject.SetActive(false);
            Obj.TextureBG.gameObject.SetActive(false);
            Obj.TextureBG2.gameObject.SetActive(false);
            Obj.TextureC.cachedGameObject.SetActive(false);
            Obj.Star1.gameObject.SetActive(false);
            Obj.Star2.gameObject.SetActive(false);
            Obj.Star3.gameObject.SetActive(false);
            Obj.Army1.cachedGameObject.SetActive(false);
            Obj.Army2.cachedGameObject.SetActive(false);
            Obj.GeneralObj.SetActive(false);
            Obj.CoinObj.SetActive(false);

            return;
        }

        // The name is empty for free exp, for an unlisted kind, and for an item or general display
        // whose ID is 0.
        string strTexture = GetTreasureTextrue(Treasure);
        if (string.IsNullOrEmpty(strTexture))
        {
            Obj.Texture.gameObject.SetActive(false);
            return;
        }

        Obj.Texture.gameObject.SetActive(true);

        GlobalFunction.SetSprite(Obj.Texture, strTexture, string.Empty);
        Obj.Texture.MakePixelPerfect();

        Obj.Text.text = GetTreasureInfo(Treasure);
        Obj.Text.cachedGameObject.SetActive(true);

        //如果是装备，要另外设定图像
        SetEQInfo(Treasure, ref Obj);
    }

    /// <summary>
    /// Maps a reward to a sprite name. Items use the icon name from their table row. GP, honor and
    /// gold each map to a fixed sale icon. A general display formats its ID as "P" plus at least
    /// three digits, so ID 7 gives "P007" and ID 1234 gives "P1234". Free exp and any unlisted kind
    /// fall through to an empty string, which SetTreasure treats as no icon.
    /// </summary>
    private string GetTreasureTextrue(RNet_Reward_Treasure Treasure)
    {
        if (Treasure.ChestKind == 0)
        {
            return string.Empty;
        }

        switch (Treasure.Kind)
        {
            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_ITEM:
                if (Treasure.ID == 0)
                {
                    return string.Empty;
                }

                ItemData ItemData = Main.TableManager.GetItemData(Treasure.ID);
                return ItemData.IconName;

            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_GP:
                return "SALE006";

            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_HONOR:
                return "SALE009";

            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_GOLD:
                return "SALE003";

            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_FREE_EXP:
                break;

            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_GENERAL_DISPLAY:
                if (Treasure.ID == 0)
                {
                    return string.Empty;
                }
                return string.Format("P{0:000}", Treasure.ID);
        }

        return string.Empty;
    }

    /// <summary>
    /// Builds a slot caption. An item shows its table name and count, so Num 3 adds " x3" after the
    /// name. GP, honor, gold, free exp and general display show only a plus sign and Num, for
    /// example "+500". ChestKind 0 or an unlisted kind gives an empty string.
    /// </summary>
    private string GetTreasureInfo(RNet_Reward_Treasure Treasure)
    {
        if (Treasure.ChestKind == 0)
        {
            return string.Empty;
        }

        switch (Treasure.Kind)
        {
            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_ITEM:
                ItemData ItemData = Main.TableManager.GetItemData(Treasure.ID);
                return string.Format("{0} x{1}", ItemData.Name, Treasure.Num);

            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_GP:
            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_HONOR:
            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_GOLD:
            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_FREE_EXP:
            case (byte)RNET_REWARD_TREASURE_KIND.RNET_REWARD_TREASURE_KIND_GENERAL_DISPLAY:
                return string.Format("+{0}", Treasure.Num);
        }

        return string.Empty;
    }

    /// <summary>
    /// Decides whether the chest panel shows the flower effect. It shows when any reward is a
    /// general item whose general has class GENERAL_SPECIAL_FEMALE, or a coin item whose Parm3 is
    /// 1. Otherwise it hides. Every reward's ID is looked up as an item whatever its Kind. An empty
    /// array hides an existing effect.
    /// </summary>
    private void NeedFlower(RNet_Reward_Treasure[] vTreasureS)
    {
        bool bImden = false;
        for (int i = 0; i < vTreasureS.Length; i++)
        {
            ItemData itemdata = Main.TableManager.GetItemData(vTreasureS[i].ID);
            if (itemdata.Species == (byte)ITEM_SPECIES.ITEM_GENERAL)
            {
                GeneralData genData = Main.TableManager.GetGeneralData(itemdata.Parm2);
                if (genData.GeneralClass == (byte)SOLDIER_GENERAL_CLASS.GENERAL_SPECIAL_FEMALE)
                    bImden = true;
            }
            else if (itemdata.Species == (byte)ITEM_SPECIES.ITEM_COIN)
            {
                if (itemdata.Parm3 == 1)
                    bImden = true;
            }
        }

        if (bImden)
        {
            // The effect object is created once, kept in FlowerLight and only toggled afterwards.
            // It is created again whenever FlowerLight or its UIUnit is null, then placed at local
            // z -10 inside Pnl_Chest.
            if (FlowerLight == null || FlowerLight.UIUnit == null)
            {
                FlowerLight = Main.RenderManager.ShowUILightObject(ASSET_UILIGHTOBJECT_INDEX.ASSET_UILIGHTOBJECT_UI_FLOWERS, 0, Pnl_Chest.gameObject, Pnl_Chest.gameObject.transform.position, Pnl_Chest.gameObject.transform.position, 0);
                FlowerLight.UIUnit.cachedTransform.localPosition = new Vector3(0, 0, -10);
            }
            GlobalFunction.SetActiveCarefully(FlowerLight.UIUnit.cachedGameObject, true);
        }
        else
        {
            // If the effect was never created, there is nothing to hide.
            if (FlowerLight != null && FlowerLight.UIUnit != null)
            {
                GlobalFunction.SetActiveCarefully(FlowerLight.UIUnit.cachedGameObject, false);
            }
        }
    }

    /// <summary>
    /// Reshapes a slot by the species of the item whose ID the reward carries, choosing which
    /// background, centre, star, general and coin parts show and how large they are. Army1 and
    /// Army2 are hidden in every branch. It returns true for each listed species. For any other
    /// species it returns false and hides every extra part, while Texture and Text keep what
    /// SetTreasure set.
    /// </summary>
    private bool SetEQInfo(RNet_Reward_Treasure Treasure, ref Treasure obj)
    {
        ItemData ItemData = Main.TableManager.GetItemData(Treasure.ID);
        switch (ItemData.Species)
        {
            case (byte)ITEM_SPECIES.ITEM_EQUIP:
                obj.TextureBG.cachedGameObject.SetActive(true);
                obj.TextureBG2.cachedGameObject.SetActive(false);
                obj.TextureC.cachedGameObject.SetActive(true);
                obj.Star1.cachedGameObject.SetActive(true);
                obj.Star2.cachedGameObject.SetActive(true);
                obj.Star3.cachedGameObject.SetActive(true);
                obj.Army1.cachedGameObject.SetActive(false);
                obj.Army2.cachedGameObject.SetActive(false);
                obj.GeneralObj.SetActive(false);
                obj.CoinObj.SetActive(false);
                // 若在此设定，深度先设定为背景的前一层
                obj.TextureBG.depth = obj.TextureC.depth - 1;

                // SetEqiStarAndBG fills the three stars and TextureBG for this equipment ID, and
                // the sizes below are applied afterwards.
                GlobalFunction.SetEqiStarAndBG(Treasure.ID, true, obj.Star1, obj.Star2, obj.Star3, null, obj.TextureBG, null);
                GlobalFunction.SetSprite(obj.TextureC, GLOBALCONST.EQUIPMENT_BG_CENTER, string.Empty);
                // These scales are multiplied from current values. If Texture starts at scale 1,
                // it becomes 1.2, TextureBG is then set from it to 1.44, and TextureC ends at 1.42
                // times its own earlier scale.
                obj.Texture.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f;
                obj.TextureBG.MakePixelPerfect();
                obj.TextureBG.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f;
                obj.TextureC.MakePixelPerfect();
                obj.TextureC.cachedTransform.localScale = obj.TextureC.cachedTransform.localScale * 1.42f;
                obj.Star1.cachedTransform.localPosition = EQUIPMENT_STAR1_POSITION;
                obj.Star2.cachedTransform.localPosition = EQUIPMENT_STAR2_POSITION;
                obj.Star3.cachedTransform.localPosition = EQUIPMENT_STAR3_POSITION;
                return true;

            case (byte)ITEM_SPECIES.ITEM_DEBRIS:
                obj.TextureBG.cachedGameObject.SetActive(true);
                obj.TextureBG2.cachedGameObject.SetActive(true);
                obj.TextureC.cachedGameObject.SetActive(false);
                obj.Star1.cachedGameObject.SetActive(false);
                obj.Star2.cachedGameObject.SetActive(false);
                obj.Star3.cachedGameObject.SetActive(false);
                obj.Army1.cachedGameObject.SetActive(false);
                obj.Army2.cachedGameObject.SetActive(false);
                obj.GeneralObj.SetActive(false);
                obj.CoinObj.SetActive(false);
                // For debris, the helper fills TextureBG2 and TextureBG from the item data, and
                // null goes to every other widget slot it accepts.
                GlobalFunction.SetSprite_and_Value_For_Debris(ItemData, null, null, obj.TextureBG2, obj.TextureBG, null, null);

                obj.Texture.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f;
                obj.TextureBG.MakePixelPerfect();
                // TextureBG takes Texture's new scale times 1.2 times EQI_CENTER_DERIS, and
                // TextureBG2 takes Texture's new scale times 1.2. With Texture at 1 beforehand,
                // these come to 1.44 times the constant and 1.44.
                obj.TextureBG.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f * GLOBALCONST.EQI_CENTER_DERIS;
                obj.TextureBG2.MakePixelPerfect();
                obj.TextureBG2.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f;
                return true;

            case (byte)ITEM_SPECIES.ITEM_MATERIAL:
                obj.TextureBG.cachedGameObject.SetActive(false);
                obj.TextureBG2.cachedGameObject.SetActive(false);
                obj.TextureC.cachedGameObject.SetActive(false);
                obj.Star1.cachedGameObject.SetActive(false);
                obj.Star2.cachedGameObject.SetActive(false);
                obj.Star3.cachedGameObject.SetActive(false);
                obj.Army1.cachedGameObject.SetActive(false);
                obj.Army2.cachedGameObject.SetActive(false);
                obj.GeneralObj.SetActive(false);
                obj.CoinObj.SetActive(false);

                // A material keeps its plain icon and only gets recoloured through
                // ItemIconChgColor.
                GlobalFunction.ItemIconChgColor(Treasure.ID, obj.Texture, true);
                return true;

            case (byte)ITEM_SPECIES.ITEM_GENERAL:
                // A general replaces the icon and caption with the GeneralObj card. The level
                // label shows Num, so Num 5 reads "Lv.5". The item's Parm2 is the general ID used
                // for both the style and the class lookup.
                GlobalFunction.SetActiveCarefully(obj.Texture.cachedGameObject, false);
                obj.Text.cachedGameObject.SetActive(false);
                obj.TextureBG.cachedGameObject.SetActive(false);
                obj.TextureBG2.cachedGameObject.SetActive(false);
                obj.TextureC.cachedGameObject.SetActive(false);
                obj.Star1.cachedGameObject.SetActive(false);
                obj.Star2.cachedGameObject.SetActive(false);
                obj.Star3.cachedGameObject.SetActive(false);
                obj.Army1.cachedGameObject.SetActive(false);
                obj.Army2.cachedGameObject.SetActive(false);
                obj.GeneralObj.SetActive(true);
                obj.CoinObj.SetActive(false);
                obj.GeneralName.text = ItemData.Name;
                obj.GeneralLV.text = "Lv." + Treasure.Num;

                GlobalFunction.SetGeneralStyle(ItemData.Parm2, obj.GeneralFlower1, obj.GeneralFlower2, obj.GeneralFlower3, obj.GeneralFlower4, obj.GeneralNameICON, obj.GeneralClass, obj.GeneralIcon, obj.GeneralBG, obj.GeneralName);
                GeneralData genData = Main.TableManager.GetGeneralData(ItemData.Parm2);
                // Gold and special female classes get an extra light effect on GeneralObj's
                // parent, and other classes get none.
                switch (genData.GeneralClass)
                {
                    case (byte)SOLDIER_GENERAL_CLASS.GENERAL_NORMAL_GOLD:
                    case (byte)SOLDIER_GENERAL_CLASS.GENERAL_SPECIAL_FEMALE:
                        Main.RenderManager.ShowUILightObject(ASSET_UILIGHTOBJECT_INDEX.ASSET_UILIGHTOBJECT_UI_MANY_BULINE, 0, obj.GeneralObj.transform.parent.gameObject, obj.GeneralObj.transform.parent.gameObject.transform.position, obj.GeneralObj.transform.parent.gameObject.transform.position);
                        break;
                    default:
                        break;
                }

                return true;
            case (byte)ITEM_SPECIES.ITEM_COIN:
                GlobalFunction.SetActiveCarefully(obj.Texture.cachedGameObject, false);
                obj.TextureBG.cachedGameObject.SetActive(false);
                obj.TextureBG2.cachedGameObject.SetActive(false);
                obj.TextureC.cachedGameObject.SetActive(false);
                obj.Star1.cachedGameObject.SetActive(false);
                obj.Star2.cachedGameObject.SetActive(false);
                obj.Star3.cachedGameObject.SetActive(false);
                obj.Army1.cachedGameObject.SetActive(false);
                obj.Army2.cachedGameObject.SetActive(false);
                obj.GeneralObj.SetActive(false);
                obj.CoinObj.SetActive(true);

                // Parm3 picks the coin face. A general coin passes 1 to SetHero, clears IsCopper
                // and adds a light effect on CoinObj's parent. A COINTYPE_SOILD coin passes 0 and
                // sets IsCopper. Any other Parm3 leaves Coin_Script unchanged, but CoinObj is
                // still shown.
                switch (ItemData.Parm3)
                {
                    //金将
                    case (byte)COIN_TYPE.COINTYPE_GENERAL:
                        obj.Coin_Script.SetHero((HeroNameList)ItemData.Parm2, 1);
                        obj.Coin_Script.IsCopper = false;
                        Main.RenderManager.ShowUILightObject(ASSET_UILIGHTOBJECT_INDEX.ASSET_UILIGHTOBJECT_UI_MANY_BULINE, 0, obj.CoinObj.transform.parent.gameObject, obj.CoinObj.transform.parent.gameObject.transform.position, obj.CoinObj.transform.parent.gameObject.transform.position);

                        break;
                    //铜将
                    case (byte)COIN_TYPE.COINTYPE_SOILD:
                        obj.Coin_Script.SetHero((HeroNameList)ItemData.Parm2, 0);
                        obj.Coin_Script.IsCopper = true;
                        break;
                }
                return true;

            case (byte)ITEM_SPECIES.ITEM_GUILD_MATERIAL:
            case (byte)ITEM_SPECIES.ITEM_GUILD_MATERIAL_LIGHTNING:
                // Guild materials double Texture's current scale, so 1 becomes 2, and hide every
                // extra part.
                obj.Texture.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 2f;
                obj.TextureBG.cachedGameObject.SetActive(false);
                obj.TextureBG2.cachedGameObject.SetActive(false);
                obj.TextureC.cachedGameObject.SetActive(false);
                obj.Star1.cachedGameObject.SetActive(false);
                obj.Star2.cachedGameObject.SetActive(false);
                obj.Star3.cachedGameObject.SetActive(false);
                obj.Army1.cachedGameObject.SetActive(false);
                obj.Army2.cachedGameObject.SetActive(false);
                obj.GeneralObj.SetActive(false);
                obj.CoinObj.SetActive(false);
                return true;

            default:
                obj.TextureBG.cachedGameObject.SetActive(false);
                obj.TextureBG2.cachedGameObject.SetActive(false);
                obj.TextureC.cachedGameObject.SetActive(false);
                obj.Star1.cachedGameObject.SetActive(false);
                obj.Star2.cachedGameObject.SetActive(false);
                obj.Star3.cachedGameObject.SetActive(false);
                obj.Army1.cachedGameObject.SetActive(false);
                obj.Army2.cachedGameObject.SetActive(false);
                obj.GeneralObj.SetActive(false);
                obj.CoinObj.SetActive(false);
                break;
        }

        return false;
    }

    private void HideTreasure()
    {
        // Runs the tween on the whole TScale_Treasure group with false, unlike ChangeTreasure,
        // which tweens each slot separately.
        GlobalFunction.TweenTargetEvent(TScale_Treasure.gameObject, false);
    }

    /// <summary>
    /// Fills the Kakusei panel for a general. When bResetItemNums is true, it first reloads from
    /// save data the held count of the item named by parm 82 N2, stores a copy of vGeneral in
    /// KakuseiGeneral, and sets the OK button's Tag2 to 0, which greys the OK sprite below.
    /// Otherwise those values carry over from the previous call. Parm 82 also gives N1, the
    /// allotment limit; N3, the item count shown on the stat buttons; and N4, the gold amount
    /// checked for Label_Reassortment.
    /// </summary>
    public void SetupKakuseiUI(RDBGeneralSpace vGeneral, bool bResetItemNums = false)
    {
        if (bResetItemNums == true)
        {
            KakuseiItemNums = Main.SaveData.ItemS.Quant[Main.TableManager.GetParm(82).N2];
            KakuseiGeneral = vGeneral.CopySelf(false);
            BtnKakuseiOkDelegate.Tag2 = 0;
        }

        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        // Only Pnl_Kakusei is turned on, and every other panel listed is turned off, so this is
        // the only sub-panel the box shows.
        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);
        Pnl_MB.gameObject.SetActive(false);
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(true);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        GlobalFunction.SetGeneralStyle(vGeneral.GeneralID, Sprite_GeneralFlower01, Sprite_GeneralFlower02,
                        Sprite_GeneralFlower03, Sprite_GeneralFlower04, Sprite_GeneralName, Sprite_GeneralClass, Sprite_General, Sprite_General_back, Label_GeneralName);
        GlobalFunction.SetGeneralLv(Label_GeneralLv, vGeneral.ClassLevel, vGeneral.Lv, false);

        // The shuffle button's Tag stores the general's ServerIndex.
        BtnShuffleDelegate.Tag = vGeneral.ServerIndex;

        // Dividing the components by 255 gives the normalized dark blue used when gold reaches
        // parm 82 N4. Below that the label turns red.
        Label_Reassortment.color = Main.SaveData.Gold >= Main.TableManager.GetParm(82).N4 ? new Color(0, 49, 105, 255) / 255 : Color.red;

        int hp_count = 0;
        int bd_count = 0;
        int ud_count = 0;

        GlobalFunction.CalcGeneralThreeAttr_ForUI(vGeneral, ref hp_count, ref bd_count, ref ud_count);

        RParm parmDB = Main.TableManager.GetParm(83);
        RParm parmBasic = Main.TableManager.GetParm(38);

        // Each count label shows the attribute without allotted points, where the bonus is points
        // times the parm 83 value times the parm 38 value. For example, HpPlus 3 with N1 values 2
        // and 5 gives 30, so an hp_count of 130 shows 100 here and "+30" below.
        Label_HPCount.text = (hp_count - vGeneral.HpPlus * parmDB.N1 * parmBasic.N1).ToString();
        Label_UDCount.text = (bd_count - vGeneral.HumanPlus * parmDB.N2 * parmBasic.N2).ToString();
        Label_BDCount.text = (ud_count - vGeneral.BuildingPlus * parmDB.N3 * parmBasic.N3).ToString();

        Label_HpPlus.text = "+" + (vGeneral.HpPlus * parmDB.N1 * parmBasic.N1);
        Label_UDPlus.text = "+" + (vGeneral.HumanPlus * parmDB.N2 * parmBasic.N2);
        Label_BDPlus.text = "+" + (vGeneral.BuildingPlus * parmDB.N3 * parmBasic.N3);

        Label_Collocation.text = string.Format("已分配：{0}/{1}", vGeneral.TotalPlus, Main.TableManager.GetParm(82).N1);
        Label_HpCollocation.text = string.Format("目前配點:{0}", vGeneral.HpPlus);
        Label_UDCollocation.text = string.Format("目前配點:{0}", vGeneral.HumanPlus);
        Label_BDCollocation.text = string.Format("目前配點:{0}", vGeneral.BuildingPlus);

        // The stat button cost icons show only while ResetPlusVal is 0 or less, which is the
        // item-cost mode chosen below.
        GlobalFunction.SetActiveCarefully(Sprite_HpBtnIcon.gameObject, vGeneral.ResetPlusVal <= 0);
        GlobalFunction.SetActiveCarefully(Sprite_UDBtnIcon.gameObject, vGeneral.ResetPlusVal <= 0);
        GlobalFunction.SetActiveCarefully(Sprite_BDBtnIcon.gameObject, vGeneral.ResetPlusVal <= 0);

        // These read the general's record in save data by ServerIndex, not vGeneral, so they
        // follow the stored TotalPlus. A value of 0 or less greys both shuffle sprites and sets
        // Tag2 to 0; otherwise the sprites are white and Tag2 is 1.
        Sprite_Shuffle.color = Main.SaveData.GeneralBag.GeneralS[vGeneral.ServerIndex].TotalPlus <= 0 ? GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR : Color.white;
        Sprite_ShuffleDia.color = Main.SaveData.GeneralBag.GeneralS[vGeneral.ServerIndex].TotalPlus <= 0 ? GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR : Color.white;
        BtnShuffleDelegate.Tag2 = Main.SaveData.GeneralBag.GeneralS[vGeneral.ServerIndex].TotalPlus <= 0 ? 0 : 1;

        Sprite_K_Ok.color = BtnKakuseiOkDelegate.Tag2 == 0 ? GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR : Color.white;

        // A positive ResetPlusVal switches the cost to points. The cost icon's atlas is cleared,
        // the label shows the remaining points, each button reads one point, the labels shift left
        // and CurKCT becomes Point. Otherwise the panel shows the parm 82 N2 item icon, the held
        // count and N3 on each button, and CurKCT becomes Item.
        if (vGeneral.ResetPlusVal > 0)
        {
            Sprite_CostItem.atlas = null;
            Label_CostItem.text = string.Format("點數 : {0}", vGeneral.ResetPlusVal);
            Label_CostItem.transform.localPosition = new Vector3(-60, 0, -5);
            Label_HpBtnCount.text = "1 點數";
            Label_BDBtnCount.text = "1 點數";
            Label_UDBtnCount.text = "1 點數";
            Label_HpBtnCount.transform.localPosition = new Vector3(3, -2.5f, -5);
            Label_BDBtnCount.transform.localPosition = new Vector3(3, -2.5f, -5);
            Label_UDBtnCount.transform.localPosition = new Vector3(3, -2.5f, -5);
            CurKCT = KakuseiCostType.Point;
        }
        else
        {
            GlobalFunction.SetSprite(Sprite_CostItem, Main.TableManager.GetItemData((ushort)Main.TableManager.GetParm(82).N2).IconName);
            Label_CostItem.text = string.Format(": {0}", KakuseiItemNums);
            Label_CostItem.transform.localPosition = new Vector3(-13, 0, -5);
            Label_HpBtnCount.text = Main.TableManager.GetParm(82).N3.ToString();
            Label_BDBtnCount.text = Main.TableManager.GetParm(82).N3.ToString();
            Label_UDBtnCount.text = Main.TableManager.GetParm(82).N3.ToString();
            Label_HpBtnCount.transform.localPosition = new Vector3(21, -2.5f, -5);
            Label_BDBtnCount.transform.localPosition = new Vector3(21, -2.5f, -5);
            Label_UDBtnCount.transform.localPosition = new Vector3(21, -2.5f, -5);
            CurKCT = KakuseiCostType.Item;
        }

        // Allotting is allowed when the held items reach N3 and TotalPlus is below N1, and always
        // while ResetPlusVal is positive. With N3 at 2 and N1 at 10, holding 3 items with 9 points
        // spent allows it, but holding 1 item or having 10 points spent blocks it unless reset
        // points remain. The three buttons then get Tag2 1 or 0 and a white or grey tint.
        bool bChangPlus = KakuseiItemNums < Main.TableManager.GetParm(82).N3 || vGeneral.TotalPlus >= Main.TableManager.GetParm(82).N1 ? false : true;
        bChangPlus = bChangPlus || vGeneral.ResetPlusVal > 0;

        BtnHpDelegate.Tag2 = bChangPlus ? 1 : 0;
        BtnUDDelegate.Tag2 = bChangPlus ? 1 : 0;
        BtnBDDelegate.Tag2 = bChangPlus ? 1 : 0;

        Sprite_HpBtn.color = bChangPlus ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
        Sprite_UDBtn.color = bChangPlus ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
        Sprite_BDBtn.color = bChangPlus ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;

        Sprite_HpBtnIcon.color = bChangPlus ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
        Sprite_UDBtnIcon.color = bChangPlus ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
        Sprite_BDBtnIcon.color = bChangPlus ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;

        // The general's NPC ID is looked up in the data info table. An ArmyType of 3 hides the
        // parent of Label_BDTitle, which takes the whole BD row with it.
        byte byGenNpcID = Main.TableManager.GetGeneralData(vGeneral.GeneralID).NpcID;
        bool bShipGuadian = Main.TableManager.GetDataInfo(byGenNpcID).ArmyType == 3;
        GlobalFunction.SetActiveCarefully(Label_BDTitle.gameObject.transform.parent.gameObject, !bShipGuadian);
    }

    /// <summary>
    /// Opens the general choice panel. It sets the title, keeps handler in vx, then fills four rows
    /// from the first four entries of AtkGeneral, each of which indexes into GeneralS. Each row
    /// button's Tag holds the row position 0 to 3, not the GeneralS index. AtkGeneral must hold at
    /// least four entries.
    /// </summary>
    public void SetupChangeAtkGeneral(string title, GenralHandler handler)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);
        Pnl_MB.gameObject.SetActive(false);
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(true);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        Label_General_Title.text = title;

        vx = handler;

        RDBGeneralBag DamageGeneralBag = Main.SaveData.GeneralBag;

        Btn_General1Delegate.Tag = 0;
        GlobalFunction.SetSprite(Sprite_General1, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[0]].IconName);
        GlobalFunction.SetGeneralLv(Label_General1_LV, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[0]].ClassLevel, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[0]].Lv, false);
        Label_General1_Name.text = DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[0]].Name;
        // The NGUI colour markup shows TotalPlus in red inside parentheses, so 4 reads "(+4)".
        Label_General1_Other.text = string.Format("[FF0000](+{0})[-]", DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[0]].TotalPlus.ToString());
        GlobalFunction.SetSprite(Sprite_General1_Class, GlobalFunction.GetGeneralClassNameByLevel(DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[0]].ClassLevel));

        Btn_General2Delegate.Tag = 1;
        GlobalFunction.SetSprite(Sprite_General2, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[1]].IconName);
        GlobalFunction.SetGeneralLv(Label_General2_LV, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[1]].ClassLevel, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[1]].Lv, false);
        Label_General2_Name.text = DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[1]].Name;
        Label_General2_Other.text = string.Format("[FF0000](+{0})[-]", DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[1]].TotalPlus.ToString());
        GlobalFunction.SetSprite(Sprite_General2_Class, GlobalFunction.GetGeneralClassNameByLevel(DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[1]].ClassLevel));

        Btn_General3Delegate.Tag = 2;
        GlobalFunction.SetSprite(Sprite_General3, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[2]].IconName);
        GlobalFunction.SetGeneralLv(Label_General3_LV, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[2]].ClassLevel, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[2]].Lv, false);
        Label_General3_Name.text = DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[2]].Name;
        Label_General3_Other.text = string.Format("[FF0000](+{0})[-]", DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[2]].TotalPlus.ToString());
        GlobalFunction.SetSprite(Sprite_General3_Class, GlobalFunction.GetGeneralClassNameByLevel(DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[2]].ClassLevel));

        Btn_General4Delegate.Tag = 3;
        GlobalFunction.SetSprite(Sprite_General4, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[3]].IconName);
        GlobalFunction.SetGeneralLv(Label_General4_LV, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[3]].ClassLevel, DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[3]].Lv, false);
        Label_General4_Name.text = DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[3]].Name;
        Label_General4_Other.text = string.Format("[FF0000](+{0})[-]", DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[3]].TotalPlus.ToString());
        GlobalFunction.SetSprite(Sprite_General4_Class, GlobalFunction.GetGeneralClassNameByLevel(DamageGeneralBag.GeneralS[DamageGeneralBag.AtkGeneral[3]].ClassLevel));
    }

    /// <summary>
    /// Opens the skill explanation panel on its own and makes a click on the background call
    /// OnCloseClick. The assignment replaces any click handler already set on that delegate.
    /// </summary>
    public void SetupGeneralSkillExplan()
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);
        Pnl_MB.gameObject.SetActive(false);
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(true);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        SSprite_BG_Delegate.OnClick_Event = OnCloseClick;
    }
}
