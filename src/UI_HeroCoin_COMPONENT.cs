/*
 * Fills the UI_HeroCoin fields by scanning every MonoBehaviour under this object, inactive ones
 * included, and matching each GameObject name against a case label plus the field's component
 * type. Awake calls it before anything else, so the handler bindings, slot arrays and templates
 * depend on it. If a name occurs on several objects, the last match in traversal order wins, and a
 * field with no match keeps its previous value. A GameObject with several components passes the
 * switch once per component, and the type test picks the right one. After the scan, the
 * Sprite_Cloth sprite is set.
 */
using UnityEngine;

public partial class UI_HeroCoin
{
    /// <summary>
    /// Called from Awake before the arrays and event bindings, which read these fields.
    /// </summary>
    void StartComponentLinks()
    {
        // The result includes components on this object itself and on inactive children.
        var links = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < links.Length; ++i)
        {

            // Matching is by exact object name; a renamed scene object leaves its field
            // unassigned.
            switch (links[i].gameObject.name)
            {
                // Used by NowPage and Panel_Tutorial_Init to show or hide the tutorial page.
                case "Panel_Tutorial":
                    if (links[i] is UIPanel)
                    {
                        Panel_Tutorial = links[i] as UIPanel;
                    }
                    break;
                // The name is matched exactly as spelled in the scene, misspelling included.
                case "Sprite_Backgrpund_2a":
                    if (links[i] is UISprite)
                    {
                        Sprite_Backgrpund_2a = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Backgrpund_3a":
                    if (links[i] is UISprite)
                    {
                        Sprite_Backgrpund_3a = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Disable_Coin":
                    if (links[i] is UISprite)
                    {
                        Sprite_Disable_Coin = links[i] as UISprite;
                    }
                    break;
                // Tutorial labels get their texts in Panel_Tutorial_Init.
                case "Lbl_Disable_Info":
                    if (links[i] is UILabel)
                    {
                        Lbl_Disable_Info = links[i] as UILabel;
                    }
                    break;
                case "Lbl_Disable_Title":
                    if (links[i] is UILabel)
                    {
                        Lbl_Disable_Title = links[i] as UILabel;
                    }
                    break;
                // Linked here among the tutorial cases; case order has no effect. Awake sets its
                // caption.
                case "Lbl_EH":
                    if (links[i] is UILabel)
                    {
                        Lbl_EH = links[i] as UILabel;
                    }
                    break;
                case "Sprite_Background_2b":
                    if (links[i] is UISprite)
                    {
                        Sprite_Background_2b = links[i] as UISprite;
                    }
                    break;
                // Awake sets this icon's sprite.
                case "Sprite_VB_Icon":
                    if (links[i] is UISprite)
                    {
                        Sprite_VB_Icon = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Background_3b":
                    if (links[i] is UISprite)
                    {
                        Sprite_Background_3b = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Enable_Info":
                    if (links[i] is UILabel)
                    {
                        Lbl_Enable_Info = links[i] as UILabel;
                    }
                    break;
                case "Lbl_Enable_Title":
                    if (links[i] is UILabel)
                    {
                        Lbl_Enable_Title = links[i] as UILabel;
                    }
                    break;
                // Must be a UI_CoinPrefab; Panel_Tutorial_Init calls SetHero on it.
                case "UI_Enable_Coin":
                    if (links[i] is UI_CoinPrefab)
                    {
                        UI_Enable_Coin = links[i] as UI_CoinPrefab;
                    }
                    break;
                // The tutorial art, star and name sprites are only linked; none of the shown
                // methods changes them.
                case "ART_Background":
                    if (links[i] is UISprite)
                    {
                        ART_Background = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Star0":
                    if (links[i] is UISprite)
                    {
                        Sprite_Star0 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Star1":
                    if (links[i] is UISprite)
                    {
                        Sprite_Star1 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Star2":
                    if (links[i] is UISprite)
                    {
                        Sprite_Star2 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Star3":
                    if (links[i] is UISprite)
                    {
                        Sprite_Star3 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Star4":
                    if (links[i] is UISprite)
                    {
                        Sprite_Star4 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Star5":
                    if (links[i] is UISprite)
                    {
                        Sprite_Star5 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Name0":
                    if (links[i] is UISprite)
                    {
                        Sprite_Name0 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Name1":
                    if (links[i] is UISprite)
                    {
                        Sprite_Name1 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Photo":
                    if (links[i] is UISprite)
                    {
                        Sprite_Photo = links[i] as UISprite;
                    }
                    break;
                // More tutorial background sprites, only linked.
                case "Sprite_Background_2c":
                    if (links[i] is UISprite)
                    {
                        Sprite_Background_2c = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Background_3c":
                    if (links[i] is UISprite)
                    {
                        Sprite_Background_3c = links[i] as UISprite;
                    }
                    break;
                // The magnifier is a UIPanel, so only that component type is accepted.
                case "Obj_Magnifier":
                    if (links[i] is UIPanel)
                    {
                        Obj_Magnifier = links[i] as UIPanel;
                    }
                    break;
                case "Sprite_Magnifier1":
                    if (links[i] is UISprite)
                    {
                        Sprite_Magnifier1 = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Equip_Info":
                    if (links[i] is UILabel)
                    {
                        Lbl_Equip_Info = links[i] as UILabel;
                    }
                    break;
                case "Lbl_Equip_Title":
                    if (links[i] is UILabel)
                    {
                        Lbl_Equip_Title = links[i] as UILabel;
                    }
                    break;
                case "Sprite_Magnifier2":
                    if (links[i] is UISprite)
                    {
                        Sprite_Magnifier2 = links[i] as UISprite;
                    }
                    break;
                // Second tutorial sample coin, given a fixed hero in Panel_Tutorial_Init.
                case "UI_Equip_Coin":
                    if (links[i] is UI_CoinPrefab)
                    {
                        UI_Equip_Coin = links[i] as UI_CoinPrefab;
                    }
                    break;
                // Frame shared by the hero skill and level-up pages.
                case "Pnl_HeroInfo":
                    if (links[i] is UIPanel)
                    {
                        Pnl_HeroInfo = links[i] as UIPanel;
                    }
                    break;
                // Hidden by the page switch and by Panel_Tutorial_Init.
                case "Pnl_Confirm":
                    if (links[i] is UIPanel)
                    {
                        Pnl_Confirm = links[i] as UIPanel;
                    }
                    break;
                // Confirm buttons use UIButton, not UIButtonScale, so the type test differs from
                // most buttons.
                case "Btn_Confirm_Back":
                    if (links[i] is UIButton)
                    {
                        Btn_Confirm_Back = links[i] as UIButton;
                    }
                    break;
                // Tested as UISlicedSprite to match the field type.
                case "Sprite_Confirm_Back":
                    if (links[i] is UISlicedSprite)
                    {
                        Sprite_Confirm_Back = links[i] as UISlicedSprite;
                    }
                    break;
                case "Btn_Confirm_Confirm":
                    if (links[i] is UIButton)
                    {
                        Btn_Confirm_Confirm = links[i] as UIButton;
                    }
                    break;
                case "Sprite_Confirm_Background":
                    if (links[i] is UISprite)
                    {
                        Sprite_Confirm_Background = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Confirm_Energy":
                    if (links[i] is UISprite)
                    {
                        Sprite_Confirm_Energy = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Confirm_EnergyCost":
                    if (links[i] is UILabel)
                    {
                        Lbl_Confirm_EnergyCost = links[i] as UILabel;
                    }
                    break;
                // Despite the Sprite prefix, this object is matched as a UILabel, the field's
                // type.
                case "Sprite_ConfirmToChange":
                    if (links[i] is UILabel)
                    {
                        Sprite_ConfirmToChange = links[i] as UILabel;
                    }
                    break;
                // Confirm-page decoration sprites, only linked here.
                case "Sprite_Fog":
                    if (links[i] is UISprite)
                    {
                        Sprite_Fog = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Arrow":
                    if (links[i] is UISprite)
                    {
                        Sprite_Arrow = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Line0":
                    if (links[i] is UISprite)
                    {
                        Sprite_Line0 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Line1":
                    if (links[i] is UISprite)
                    {
                        Sprite_Line1 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_PanelBase":
                    if (links[i] is UISprite)
                    {
                        Sprite_PanelBase = links[i] as UISprite;
                    }
                    break;
                case "Sprite_WindowPanelBG":
                    if (links[i] is UISprite)
                    {
                        Sprite_WindowPanelBG = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Circle":
                    if (links[i] is UISprite)
                    {
                        Sprite_Circle = links[i] as UISprite;
                    }
                    break;
                // Awake gives the tutorial title its caption.
                case "Lbl_Tutorial_Title":
                    if (links[i] is UILabel)
                    {
                        Lbl_Tutorial_Title = links[i] as UILabel;
                    }
                    break;
                // Name labels of the confirm page, only linked here.
                case "Lbl_CoinNewName":
                    if (links[i] is UILabel)
                    {
                        Lbl_CoinNewName = links[i] as UILabel;
                    }
                    break;
                case "Lbl_CoinOldName":
                    if (links[i] is UILabel)
                    {
                        Lbl_CoinOldName = links[i] as UILabel;
                    }
                    break;
                // Buff caption and intro are written by Awake and ShowViewBuff.
                case "Lbl_Buff_Caption":
                    if (links[i] is UILabel)
                    {
                        Lbl_Buff_Caption = links[i] as UILabel;
                    }
                    break;
                case "Lbl_Buff_Intro":
                    if (links[i] is UILabel)
                    {
                        Lbl_Buff_Intro = links[i] as UILabel;
                    }
                    break;
                // Old and new coin of the confirm page.
                case "UI_Confirm_CoinNew":
                    if (links[i] is UI_CoinPrefab)
                    {
                        UI_Confirm_CoinNew = links[i] as UI_CoinPrefab;
                    }
                    break;
                case "UI_Confirm_CoinOld":
                    if (links[i] is UI_CoinPrefab)
                    {
                        UI_Confirm_CoinOld = links[i] as UI_CoinPrefab;
                    }
                    break;
                // The skill detail panel and its sprites are only linked; the labels below are
                // filled by ShowHeroSkill.
                case "Pnl_SkillDetail":
                    if (links[i] is UIPanel)
                    {
                        Pnl_SkillDetail = links[i] as UIPanel;
                    }
                    break;
                case "Sprite_Background":
                    if (links[i] is UISprite)
                    {
                        Sprite_Background = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Cloud":
                    if (links[i] is UISprite)
                    {
                        Sprite_Cloud = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Type_Attack":
                    if (links[i] is UISprite)
                    {
                        Sprite_Type_Attack = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Energy_Icon":
                    if (links[i] is UISprite)
                    {
                        Sprite_Energy_Icon = links[i] as UISprite;
                    }
                    break;
                // Attack intro and effect labels, rewritten each time ShowHeroSkill runs.
                case "Lbl_Skill_Attack_Intro":
                    if (links[i] is UILabel)
                    {
                        Lbl_Skill_Attack_Intro = links[i] as UILabel;
                    }
                    break;
                case "Lbl_Skill_Attack_d":
                    if (links[i] is UILabel)
                    {
                        Lbl_Skill_Attack_d = links[i] as UILabel;
                    }
                    break;
                case "Lbl_Skill_Defend_d":
                    if (links[i] is UILabel)
                    {
                        Lbl_Skill_Defend_d = links[i] as UILabel;
                    }
                    break;
                // Shows the attack skill's energy cost.
                case "Lbl_Skill_CostValue":
                    if (links[i] is UILabel)
                    {
                        Lbl_Skill_CostValue = links[i] as UILabel;
                    }
                    break;
                // Caption labels get fixed text in Awake.
                case "Lbl_Skill_Attack":
                    if (links[i] is UILabel)
                    {
                        Lbl_Skill_Attack = links[i] as UILabel;
                    }
                    break;
                case "Sprite_Type_Defend":
                    if (links[i] is UISprite)
                    {
                        Sprite_Type_Defend = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Skill_Defend_Intro":
                    if (links[i] is UILabel)
                    {
                        Lbl_Skill_Defend_Intro = links[i] as UILabel;
                    }
                    break;
                case "Lbl_Skill_Defend":
                    if (links[i] is UILabel)
                    {
                        Lbl_Skill_Defend = links[i] as UILabel;
                    }
                    break;
                // Must be a UISlider; ShowHeroSkill writes sliderValue.
                case "Slider_Exp":
                    if (links[i] is UISlider)
                    {
                        Slider_Exp = links[i] as UISlider;
                    }
                    break;
                case "Sprite_Exp_Max":
                    if (links[i] is UISprite)
                    {
                        Sprite_Exp_Max = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Exp_Value":
                    if (links[i] is UISprite)
                    {
                        Sprite_Exp_Value = links[i] as UISprite;
                    }
                    break;
                // Shows the slider value as a whole percentage.
                case "Lbl_Exp_Percent":
                    if (links[i] is UILabel)
                    {
                        Lbl_Exp_Percent = links[i] as UILabel;
                    }
                    break;
                // The six rank stars are copied into RankStars in Awake by index, which
                // SetRankStar relies on.
                case "Sprite_RankStar0":
                    if (links[i] is UISprite)
                    {
                        Sprite_RankStar0 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_RankStar1":
                    if (links[i] is UISprite)
                    {
                        Sprite_RankStar1 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_RankStar2":
                    if (links[i] is UISprite)
                    {
                        Sprite_RankStar2 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_RankStar3":
                    if (links[i] is UISprite)
                    {
                        Sprite_RankStar3 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_RankStar4":
                    if (links[i] is UISprite)
                    {
                        Sprite_RankStar4 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_RankStar5":
                    if (links[i] is UISprite)
                    {
                        Sprite_RankStar5 = links[i] as UISprite;
                    }
                    break;
                // Shown by ShowHero and ShowHeroSkill, hidden by SetHeroStarUp.
                case "Lbl_Hero_Intro":
                    if (links[i] is UILabel)
                    {
                        Lbl_Hero_Intro = links[i] as UILabel;
                    }
                    break;
                // Receives the hero picture and a tint chosen by coin level.
                case "Sprite_Hero_Photo":
                    if (links[i] is UISprite)
                    {
                        Sprite_Hero_Photo = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Hero_Name":
                    if (links[i] is UILabel)
                    {
                        Lbl_Hero_Name = links[i] as UILabel;
                    }
                    break;
                // Passive skill text and icon on the hero skill page.
                case "Lbl_Hero_Skill":
                    if (links[i] is UILabel)
                    {
                        Lbl_Hero_Skill = links[i] as UILabel;
                    }
                    break;
                case "Sprite_Hero_Skill":
                    if (links[i] is UISprite)
                    {
                        Sprite_Hero_Skill = links[i] as UISprite;
                    }
                    break;
                // Star-up label and sprites, visible only after SetHeroStarUp.
                case "Lbl_Hero_StarUp":
                    if (links[i] is UILabel)
                    {
                        Lbl_Hero_StarUp = links[i] as UILabel;
                    }
                    break;
                case "Sprite_Hero_StarUp":
                    if (links[i] is UISprite)
                    {
                        Sprite_Hero_StarUp = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Hero_StarUp02":
                    if (links[i] is UISprite)
                    {
                        Sprite_Hero_StarUp02 = links[i] as UISprite;
                    }
                    break;
                // Glow sprites, only linked here.
                case "Sprite_GlowCircle":
                    if (links[i] is UISprite)
                    {
                        Sprite_GlowCircle = links[i] as UISprite;
                    }
                    break;
                case "Sprite_GlowLine":
                    if (links[i] is UISprite)
                    {
                        Sprite_GlowLine = links[i] as UISprite;
                    }
                    break;
                // The defend ribbon panel and its parts; ShowHeroSkill toggles the panel.
                case "Pnl_Ribbon":
                    if (links[i] is UIPanel)
                    {
                        Pnl_Ribbon = links[i] as UIPanel;
                    }
                    break;
                case "Sprite_Ribbon":
                    if (links[i] is UISprite)
                    {
                        Sprite_Ribbon = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Ribbon":
                    if (links[i] is UILabel)
                    {
                        Lbl_Ribbon = links[i] as UILabel;
                    }
                    break;
                // Level-up page panel.
                case "Pnl_Intensify":
                    if (links[i] is UIPanel)
                    {
                        Pnl_Intensify = links[i] as UIPanel;
                    }
                    break;
                // Must be a TweenScale; pages and ShowHeroSkill set its enabled flag.
                case "Obj_FunctionSwitch":
                    if (links[i] is TweenScale)
                    {
                        Obj_FunctionSwitch = links[i] as TweenScale;
                    }
                    break;
                case "Grid_SelectSource":
                    if (links[i] is UIGrid)
                    {
                        Grid_SelectSource = links[i] as UIGrid;
                    }
                    break;
                // Each of the five selection slots holds a child with this name, so this field
                // gets the last one found; SelectSourceCoin looks up its own child per slot.
                case "Coin_SelectSource":
                    if (links[i] is UI_CoinPrefab)
                    {
                        Coin_SelectSource = links[i] as UI_CoinPrefab;
                    }
                    break;
                case "Sprite_SelectSource_Bg":
                    if (links[i] is UISprite)
                    {
                        Sprite_SelectSource_Bg = links[i] as UISprite;
                    }
                    break;
                // Same shared name as inside each selection slot; the last match wins here.
                case "Lbl_SelectSource":
                    if (links[i] is UILabel)
                    {
                        Lbl_SelectSource = links[i] as UILabel;
                    }
                    break;
                case "Sprite_SelectSource":
                    if (links[i] is UISprite)
                    {
                        Sprite_SelectSource = links[i] as UISprite;
                    }
                    break;
                // Remaining-exp label written by ShowHeroIntensify and
                // Intensify_UpdateIntensifyExp.
                case "Lbl_Intensify_Percent":
                    if (links[i] is UILabel)
                    {
                        Lbl_Intensify_Percent = links[i] as UILabel;
                    }
                    break;
                // Button captions, set to fixed text in Awake.
                case "Lbl_Intensify":
                    if (links[i] is UILabel)
                    {
                        Lbl_Intensify = links[i] as UILabel;
                    }
                    break;
                case "Sprite_Intensify_Bg":
                    if (links[i] is UISprite)
                    {
                        Sprite_Intensify_Bg = links[i] as UISprite;
                    }
                    break;
                case "Lbl_AddSource":
                    if (links[i] is UILabel)
                    {
                        Lbl_AddSource = links[i] as UILabel;
                    }
                    break;
                case "Sprite_AddSource_Bg":
                    if (links[i] is UISprite)
                    {
                        Sprite_AddSource_Bg = links[i] as UISprite;
                    }
                    break;
                // Material area panel, only linked.
                case "Pnl_GridSource":
                    if (links[i] is UIPanel)
                    {
                        Pnl_GridSource = links[i] as UIPanel;
                    }
                    break;
                // Grid repositioned by ShowHeroIntensify.
                case "Grid_Source":
                    if (links[i] is UIGrid)
                    {
                        Grid_Source = links[i] as UIGrid;
                    }
                    break;
                // Grid repositioned by ShowViewBuff.
                case "Grid_Buff":
                    if (links[i] is UIGrid)
                    {
                        Grid_Buff = links[i] as UIGrid;
                    }
                    break;
                // Template for material slots; this runs in Awake, before ShowHeroIntensify
                // creates any clones.
                case "Coin_Source_0":
                    if (links[i] is UI_CoinPrefab)
                    {
                        Coin_Source_0 = links[i] as UI_CoinPrefab;
                    }
                    break;
                // Read from objects present when Awake runs; SourceCoin looks up the same name per
                // slot.
                case "Lbl_20":
                    if (links[i] is UILabel)
                    {
                        Lbl_20 = links[i] as UILabel;
                    }
                    break;
                case "Sprite_20":
                    if (links[i] is UISprite)
                    {
                        Sprite_20 = links[i] as UISprite;
                    }
                    break;
                // Material slot parts, only linked here.
                case "Lbl_Plus":
                    if (links[i] is UILabel)
                    {
                        Lbl_Plus = links[i] as UILabel;
                    }
                    break;
                // Decoration of the level-up page, only linked.
                case "Sprite_Intensify_Flower_0":
                    if (links[i] is UISprite)
                    {
                        Sprite_Intensify_Flower_0 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Intensify_Flower_1":
                    if (links[i] is UISprite)
                    {
                        Sprite_Intensify_Flower_1 = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Intensify_Caption":
                    if (links[i] is UILabel)
                    {
                        Lbl_Intensify_Caption = links[i] as UILabel;
                    }
                    break;
                // The page and action buttons are UIButtonScale components; Awake binds their
                // clicks.
                case "Btn_GoSkill":
                    if (links[i] is UIButtonScale)
                    {
                        Btn_GoSkill = links[i] as UIButtonScale;
                    }
                    break;
                case "Btn_Intensify":
                    if (links[i] is UIButtonScale)
                    {
                        Btn_Intensify = links[i] as UIButtonScale;
                    }
                    break;
                case "Btn_ViewBuff":
                    if (links[i] is UIButtonScale)
                    {
                        Btn_ViewBuff = links[i] as UIButtonScale;
                    }
                    break;
                case "Btn_Buff_Back":
                    if (links[i] is UIButtonScale)
                    {
                        Btn_Buff_Back = links[i] as UIButtonScale;
                    }
                    break;
                case "Btn_AddSource":
                    if (links[i] is UIButtonScale)
                    {
                        Btn_AddSource = links[i] as UIButtonScale;
                    }
                    break;
                // Skill button caption gets fixed text in Awake.
                case "Lbl_GS":
                    if (links[i] is UILabel)
                    {
                        Lbl_GS = links[i] as UILabel;
                    }
                    break;
                case "Sprite_GS_Bg":
                    if (links[i] is UISprite)
                    {
                        Sprite_GS_Bg = links[i] as UISprite;
                    }
                    break;
                case "Sprite_GS_Icon":
                    if (links[i] is UISprite)
                    {
                        Sprite_GS_Icon = links[i] as UISprite;
                    }
                    break;
                // Disabled by SetBtnIntensify at max level.
                case "Btn_GoIntensify":
                    if (links[i] is UIButtonScale)
                    {
                        Btn_GoIntensify = links[i] as UIButtonScale;
                    }
                    break;
                // Label and sprites switched by SetBtnIntensify between the normal and max look.
                case "Lbl_GI":
                    if (links[i] is UILabel)
                    {
                        Lbl_GI = links[i] as UILabel;
                    }
                    break;
                case "Sprite_GI_Bg":
                    if (links[i] is UISprite)
                    {
                        Sprite_GI_Bg = links[i] as UISprite;
                    }
                    break;
                case "Sprite_GI_Star_1":
                    if (links[i] is UISprite)
                    {
                        Sprite_GI_Star_1 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_GI_Star_0":
                    if (links[i] is UISprite)
                    {
                        Sprite_GI_Star_0 = links[i] as UISprite;
                    }
                    break;
                // Collect page panel and its decoration.
                case "Pnl_CollectCoin":
                    if (links[i] is UIPanel)
                    {
                        Pnl_CollectCoin = links[i] as UIPanel;
                    }
                    break;
                case "Sprite_Collect_B":
                    if (links[i] is UISprite)
                    {
                        Sprite_Collect_B = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Collect_S01":
                    if (links[i] is UISprite)
                    {
                        Sprite_Collect_S01 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Collect_S02":
                    if (links[i] is UISprite)
                    {
                        Sprite_Collect_S02 = links[i] as UISprite;
                    }
                    break;
                // Collect page hint text, set in Awake.
                case "Lbl_CC_Backpacke":
                    if (links[i] is UILabel)
                    {
                        Lbl_CC_Backpacke = links[i] as UILabel;
                    }
                    break;
                // Repositioned by ShowCollectCoin.
                case "Grid_CollectCoin":
                    if (links[i] is UIGrid)
                    {
                        Grid_CollectCoin = links[i] as UIGrid;
                    }
                    break;
                // Template for the thirty collect slots.
                case "Coin_CC_0":
                    if (links[i] is UI_CoinPrefab)
                    {
                        Coin_CC_0 = links[i] as UI_CoinPrefab;
                    }
                    break;
                // Backpack page panel and pictures; Awake sets the Sprite_Backpack sprite.
                case "Pnl_Backpack":
                    if (links[i] is UIPanel)
                    {
                        Pnl_Backpack = links[i] as UIPanel;
                    }
                    break;
                case "Sprite_Backpacke_B":
                    if (links[i] is UISprite)
                    {
                        Sprite_Backpacke_B = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Backpack":
                    if (links[i] is UISprite)
                    {
                        Sprite_Backpack = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Backpacke_S01":
                    if (links[i] is UISprite)
                    {
                        Sprite_Backpacke_S01 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Backpacke_S02":
                    if (links[i] is UISprite)
                    {
                        Sprite_Backpacke_S02 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Back":
                    if (links[i] is UISprite)
                    {
                        Sprite_Back = links[i] as UISprite;
                    }
                    break;
                // Backpack caption, set in Awake.
                case "Lbl_Backpacke":
                    if (links[i] is UILabel)
                    {
                        Lbl_Backpacke = links[i] as UILabel;
                    }
                    break;
                case "Pnl_Grid_BackPack":
                    if (links[i] is UIPanel)
                    {
                        Pnl_Grid_BackPack = links[i] as UIPanel;
                    }
                    break;
                // Repositioned by ShowBackpack.
                case "Grid_BackPack":
                    if (links[i] is UIGrid)
                    {
                        Grid_BackPack = links[i] as UIGrid;
                    }
                    break;
                // Backpack template; matching is exact, so this name never collides with
                // UI_Select_Coin_0.
                case "UI_Select_Coin_00":
                    if (links[i] is UI_CoinPrefab)
                    {
                        UI_Select_Coin_00 = links[i] as UI_CoinPrefab;
                    }
                    break;
                // Backpack switch icon, hidden while the backpack page is open.
                case "Sprite_HCS_Bg":
                    if (links[i] is UISprite)
                    {
                        Sprite_HCS_Bg = links[i] as UISprite;
                    }
                    break;
                case "Sprite_HCS_Icon":
                    if (links[i] is UISprite)
                    {
                        Sprite_HCS_Icon = links[i] as UISprite;
                    }
                    break;
                // Drag surface of the carousel.
                case "UI_Select":
                    if (links[i] is UIPanel)
                    {
                        UI_Select = links[i] as UIPanel;
                    }
                    break;
                // Its sprite is set after the loop, once the field is linked.
                case "Sprite_Cloth":
                    if (links[i] is UISprite)
                    {
                        Sprite_Cloth = links[i] as UISprite;
                    }
                    break;
                // Case order does not matter; Awake places the four coins into AllCoinS by number,
                // with slot 2 as the centre coin.
                case "UI_Select_Coin_2":
                    if (links[i] is UI_CoinPrefab)
                    {
                        UI_Select_Coin_2 = links[i] as UI_CoinPrefab;
                    }
                    break;
                case "UI_Select_Coin_1":
                    if (links[i] is UI_CoinPrefab)
                    {
                        UI_Select_Coin_1 = links[i] as UI_CoinPrefab;
                    }
                    break;
                case "UI_Select_Coin_3":
                    if (links[i] is UI_CoinPrefab)
                    {
                        UI_Select_Coin_3 = links[i] as UI_CoinPrefab;
                    }
                    break;
                case "UI_Select_Coin_0":
                    if (links[i] is UI_CoinPrefab)
                    {
                        UI_Select_Coin_0 = links[i] as UI_CoinPrefab;
                    }
                    break;
                // The back button is a UIButton; Awake binds it to close the UI.
                case "Btn_Basic_Back":
                    if (links[i] is UIButton)
                    {
                        Btn_Basic_Back = links[i] as UIButton;
                    }
                    break;
                case "Sprite_Basic_Back":
                    if (links[i] is UISlicedSprite)
                    {
                        Sprite_Basic_Back = links[i] as UISlicedSprite;
                    }
                    break;
                // Resource sprites and labels; ResourcesUpdate writes the label texts.
                case "Sprite_Background_1":
                    if (links[i] is UISprite)
                    {
                        Sprite_Background_1 = links[i] as UISprite;
                    }
                    break;
                case "Sprite_Food":
                    if (links[i] is UISprite)
                    {
                        Sprite_Food = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Food":
                    if (links[i] is UILabel)
                    {
                        Lbl_Food = links[i] as UILabel;
                    }
                    break;
                case "Sprite_Energy":
                    if (links[i] is UISprite)
                    {
                        Sprite_Energy = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Energy":
                    if (links[i] is UILabel)
                    {
                        Lbl_Energy = links[i] as UILabel;
                    }
                    break;
                case "Sprite_Stone":
                    if (links[i] is UISprite)
                    {
                        Sprite_Stone = links[i] as UISprite;
                    }
                    break;
                case "Lbl_Stone":
                    if (links[i] is UILabel)
                    {
                        Lbl_Stone = links[i] as UILabel;
                    }
                    break;
                // Title panel and title parts; Awake sets the title text.
                case "Title":
                    if (links[i] is UIPanel)
                    {
                        Title = links[i] as UIPanel;
                    }
                    break;
                case "Lbl_Basic_Title":
                    if (links[i] is UILabel)
                    {
                        Lbl_Basic_Title = links[i] as UILabel;
                    }
                    break;
                case "Sprite_title":
                    if (links[i] is UISprite)
                    {
                        Sprite_title = links[i] as UISprite;
                    }
                    break;
                // Clicking this background closes the UI.
                case "Sprite_Background_0":
                    if (links[i] is UISprite)
                    {
                        Sprite_Background_0 = links[i] as UISprite;
                    }
                    break;
                // No type test: any component on this object gives the same transform, which the
                // drag code moves.
                case "Pnl_Dragable":
                    Pnl_Dragable = links[i].transform;
                    break;
                // Awake binds it to ClickEvent_BackpackSwitch.
                case "Btn_HeroCoinSwitch":
                    if (links[i] is UIButtonScale)
                    {
                        Btn_HeroCoinSwitch = links[i] as UIButtonScale;
                    }
                    break;
                // Its parent row serves as the prototype for the buff list.
                case "Lbl_Buff":
                    if (links[i] is UILabel)
                    {
                        Lbl_Buff = links[i] as UILabel;
                    }
                    break;
                // Hero main panel, shown on the hero skill page.
                case "Pnl_HeroMain":
                    if (links[i] is UIPanel)
                    {
                        Pnl_HeroMain = links[i] as UIPanel;
                    }
                    break;
                // Selection slot objects; ShowHeroIntensify wraps each in a SelectSourceCoin.
                case "Obj_SelectSource_0":
                    if (links[i] is UIButtonScale)
                    {
                        Obj_SelectSource_0 = links[i] as UIButtonScale;
                    }
                    break;
                // Buff overlay panel toggled by NowPage.
                case "Pnl_Buff":
                    if (links[i] is UIPanel)
                    {
                        Pnl_Buff = links[i] as UIPanel;
                    }
                    break;
                case "Obj_SelectSource_1":
                    if (links[i] is UIButtonScale)
                    {
                        Obj_SelectSource_1 = links[i] as UIButtonScale;
                    }
                    break;
                case "Obj_SelectSource_2":
                    if (links[i] is UIButtonScale)
                    {
                        Obj_SelectSource_2 = links[i] as UIButtonScale;
                    }
                    break;
                case "Obj_SelectSource_3":
                    if (links[i] is UIButtonScale)
                    {
                        Obj_SelectSource_3 = links[i] as UIButtonScale;
                    }
                    break;
                case "Obj_SelectSource_4":
                    if (links[i] is UIButtonScale)
                    {
                        Obj_SelectSource_4 = links[i] as UIButtonScale;
                    }
                    break;
                // Equip button shown on the hero skill page and its defend icon.
                case "Btn_EquipHero":
                    if (links[i] is UIButtonScale)
                    {
                        Btn_EquipHero = links[i] as UIButtonScale;
                    }
                    break;
                case "Sprite_EH_Icon":
                    if (links[i] is UISprite)
                    {
                        Sprite_EH_Icon = links[i] as UISprite;
                    }
                    break;
            }
        }
        // Runs after the scan; if no Sprite_Cloth object was found, the field keeps its earlier
        // value.
        GlobalFunction.SetSprite(Sprite_Cloth, "PushMap_a");
    }

}
