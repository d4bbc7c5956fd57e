using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dialog's state beside its components: what each Setup stores for the buttons, the reward
/// slots of the chest box, and the handlers that Init wires to the buttons.
/// </summary>
public partial class UI_MessageBox : UIBase
{
    #region Chest_Varable
    private RNet_Reward_Treasure[] _treasure;
    private Treasure[] TreasureAry = new Treasure[0];
    private UIStatus _Status = UIStatus.None;
    private bool _IsFinishTreasurePlay;
    private MsgBox_TreasureTypes TreasureType;
    private RenderLight FlowerLight;

    // Room between two reward slots of the chest box.
    private const float TREASURE_SLOT_SPACING = 120f;
    private static readonly Vector3 LIMIT_TREASURE_LABEL_POSITION = new Vector3(-40f, -60f, -1f);
    private static readonly Vector3 EQUIPMENT_STAR1_POSITION = new Vector3(-20f, -30f, -1f);
    private static readonly Vector3 EQUIPMENT_STAR2_POSITION = new Vector3(0f, -30f, -1f);
    private static readonly Vector3 EQUIPMENT_STAR3_POSITION = new Vector3(20f, -30f, -1f);
    #endregion

    #region Boost_Varable
    private static readonly Vector3 NORMAL_BOOST_STONE_POSITION = new Vector3(0f, -40f, -2f);
    private static readonly Vector3 OVER_LINE_BOOST_STONE_POSITION = new Vector3(0f, -60f, -2f);
    private static readonly Vector3 TWO_RES_POSITION1 = new Vector3(-60f, -40f, -2f);
    private static readonly Vector3 TWO_RES_POSITION2 = new Vector3(60f, -40f, -2f);

    private BoostKind RefreshBoost = BoostKind.None;
    private byte _buyID;
    #endregion

    /// <summary>
    /// Set by UI_RecoverTroop and UI_BattleMutual before they open the box; no member of the box
    /// reads it.
    /// </summary>
    public static bool Dont_Open_Shop;

    // Handlers of the shown message; each Setup fills the ones its buttons use.
    private Queue<Action> OK_Event_Queue = new Queue<Action>();
    private event Action DialogCancelEvent;
    private event Action vt;
    private event Action DialogBoostEvent;
    private event Action DialogBackEvent;
    private event Action DialogOKEvent;
    private event Action DialogDefaultEvent;
    private GenralHandler vx;

    // The general bag's buttons (sell, mixture, expand), shown only by SetupGeneralBtn.
    private GameObject GeneralBtn;

    private KakuseiCostType CurKCT;
    private byte KakuseiItemNums;
    private RDBGeneralSpace KakuseiGeneral;

    private List<GameObject> UnitCell_List = new List<GameObject>();
    private int UnitcellOneCount;
    private List<MonoBehaviour> UnityRankcomponents = new List<MonoBehaviour>();

    /// <summary>
    /// Runs after StartComponentLinks: every button the Setup methods show gets its handler here.
    /// </summary>
    private void Init()
    {
        GeneralBtn = Btn_GeneralSellDelegate.transform.parent.gameObject;
        Btn_GeneralSellDelegate.OnClick_Event = OnGeneralBagClick;
        Btn_GeneralMixtureDelegate.OnClick_Event = OnGeneralBagClick;
        Btn_ExpandG_BagDelegate.OnClick_Event = OnGeneralBagClick;

        Btn_OK_Delegate.OnClick_Event = OnOKClick;
        Btn_OK_Delegate2.OnClick_Event = OnOKClick;
        Btn_OK3_Delegate.OnClick_Event = OnOKClick;
        Btn_Cancel_Delegate.OnClick_Event = OnCancelClick;
        Btn_Cancel_Delegate2.OnClick_Event = OnCancelClick;
        Btn_Cancel3_Delegate.OnClick_Event = OnCancelClick;
        Btn_Boost_Delegate.OnClick_Event = OnBoostClick;
        Btn_Back_Delegate.OnClick_Event = OnBackClick;
        Btn_Buy_Delegate.OnClick_Event = OnBuyClick;
        Btn_Buy_Back_Delegate.OnClick_Event = OnCloseClick;
        Btn_General1Delegate.OnClick_Event = OnGeneralClick;
        Btn_General2Delegate.OnClick_Event = OnGeneralClick;
        Btn_General3Delegate.OnClick_Event = OnGeneralClick;
        Btn_General4Delegate.OnClick_Event = OnGeneralClick;
        Btn_General_Back.OnClick_Event = OnCloseClick;
        BtnAskOkDelegate.OnClick_Event = OnOKClick;
        BtnAskCancelDelegate.OnClick_Event = OnCancelClick;
        BtnKakuseiBackDelegate.OnClick_Event = OnCloseClick;
        BtnHpDelegate.OnClick_Event = OnKakuseiPlusClick;
        BtnUDDelegate.OnClick_Event = OnKakuseiPlusClick;
        BtnBDDelegate.OnClick_Event = OnKakuseiPlusClick;
        BtnKakuseiOkDelegate.OnClick_Event = OnKakuseiOkClick;
        BtnShuffleDelegate.OnClick_Event = OnKakuseiShuffleClick;
        Btn_SkillSetting_Back_Delegate.OnClick_Event = OnCloseClick;
    }

    /// <summary>
    /// A closed box keeps no handler of the message it showed, so the next Setup starts clean.
    /// </summary>
    public override void Close()
    {
        base.Close();
        OK_Event_Queue.Clear();
        DialogCancelEvent = null;
        vt = null;
        DialogBoostEvent = null;
        DialogBackEvent = null;
        DialogOKEvent = null;
        DialogDefaultEvent = null;
        vx = null;
        RefreshBoost = BoostKind.None;
        _Status = UIStatus.None;
        GlobalFunction.SetActiveCarefully(Pnl_ChooseSkill.gameObject, false);
    }

    // Each button closes the box before its handler runs, so a handler may open the box again.
    private void OnOKClick(object sender, object e)
    {
        Action ok = OK_Event_Queue.Count > 0 ? OK_Event_Queue.Dequeue() : null;
        Close();
        if (ok != null)
            ok();
    }

    private void OnCancelClick(object sender, object e)
    {
        Action cancel = DialogCancelEvent;
        Action cancel2 = vt;
        Close();
        if (cancel != null)
            cancel();
        if (cancel2 != null)
            cancel2();
    }

    private void OnBoostClick(object sender, object e)
    {
        Action boost = DialogBoostEvent;
        Close();
        if (boost != null)
            boost();
    }

    private void OnBackClick(object sender, object e)
    {
        Action back = DialogBackEvent;
        Close();
        if (back != null)
            back();
    }

    private void OnBuyClick(object sender, object e)
    {
        Action buy = DialogOKEvent;
        Close();
        if (buy != null)
            buy();
    }

    /// <summary>
    /// The slot's Tag is its place 0-3 in AtkGeneral, which is what the handler is given.
    /// </summary>
    private void OnGeneralClick(object sender, object e)
    {
        UIButtonDelegate btn = sender as UIButtonDelegate;
        GenralHandler handler = vx;
        Close();
        if (btn != null && handler != null)
            handler((ushort)btn.Tag);
    }

    /// <summary>
    /// The full bag's buttons (SetupGeneralBtn): each closes the box and opens the general screen, sell on its
    /// sell chooser, mixture on its strengthen tab, expand with the bag's offer while the bag can grow (Tag2 1).
    /// </summary>
    private void OnGeneralBagClick(object sender, object e)
    {
        if (sender == Btn_ExpandG_BagDelegate && Btn_ExpandG_BagDelegate.Tag2 == 0)
            return;
        Close();
        Main.UIManager.ShowGameUI(74, true, false);
        if (sender == Btn_GeneralSellDelegate)
            Main.UIManager.UIGeneral.OnSellClick(sender, e);
        else if (sender == Btn_GeneralMixtureDelegate)
            Main.UIManager.UIGeneral.OpenMixtureTab();
        else
            Main.UIManager.UIGeneral.OnBagPlusClick(sender, e);
    }

    /// <summary>
    /// The background: closes the box. A chest box closed this way counts as played out.
    /// </summary>
    private void OnCloseClick(object sender, object e)
    {
        if (_Status != UIStatus.None && !_IsFinishTreasurePlay)
        {
            FinishTreasurePlay();
        }
        Close();
    }

    /// <summary>
    /// An awakening stat button (Tag2 1 while SetupKakuseiUI allows it): one point on the trial copy,
    /// paid with a reset point or parameter 82's N3 stones, as the panel prices it; OK sends it.
    /// </summary>
    private void OnKakuseiPlusClick(object sender, object e)
    {
        UIButtonDelegate btn = sender as UIButtonDelegate;
        if (btn == null || btn.Tag2 == 0)
            return;
        if (CurKCT == KakuseiCostType.Point)
            KakuseiGeneral.ResetPlusVal--;
        else
            KakuseiItemNums -= (byte)Main.TableManager.GetParm(82).N3;
        if (btn == BtnHpDelegate)
            KakuseiGeneral.HpPlus++;
        else if (btn == BtnUDDelegate)
            KakuseiGeneral.HumanPlus++;
        else
            KakuseiGeneral.BuildingPlus++;
        BtnKakuseiOkDelegate.Tag2 = 1;
        SetupKakuseiUI(KakuseiGeneral);
    }

    /// <summary>
    /// The awakening's OK: sends the trial's points once a point was added (RcvMsg_016_002 case 4).
    /// </summary>
    private void OnKakuseiOkClick(object sender, object e)
    {
        if (BtnKakuseiOkDelegate.Tag2 == 0)
            return;
        Main.NetManage.SendMsg_016_002_004(KakuseiGeneral);
    }

    /// <summary>
    /// The reshuffle: for a general with points (Tag2 1) and parameter 82's N4 gold, it sends the
    /// general's server index (Tag) to take his points back (RcvMsg_016_002 case 5).
    /// </summary>
    private void OnKakuseiShuffleClick(object sender, object e)
    {
        if (BtnShuffleDelegate.Tag2 == 0 || Main.SaveData.Gold < Main.TableManager.GetParm(82).N4)
            return;
        Main.NetManage.SendMsg_016_002_005((ushort)BtnShuffleDelegate.Tag);
    }

    /// <summary>
    /// The background of the boxes that have a cancel button: it answers as cancel does.
    /// </summary>
    private void OnCloseClick2(object sender, object e)
    {
        OnCancelClick(sender, e);
    }

    /// <summary>
    /// The boost kind stays only while its button is shown; a box that closed or changed layout
    /// offers no boost any more.
    /// </summary>
    private void Check_RefreshBoost()
    {
        if (RefreshBoost == BoostKind.None)
            return;
        if (!Opened || !Btn_Boost.gameObject.activeInHierarchy)
            RefreshBoost = BoostKind.None;
    }

    /// <summary>
    /// Shows the price of sale entry _buyID, as the store's sale table gives it.
    /// </summary>
    private void RefreshBuy()
    {
        Lbl_Money.text = OnlineStore.Inst.GetPriceByID(Main.TableManager.CurrentSaleResourceData, _buyID).ToString();
    }

    /// <summary>
    /// One reward slot for each entry of _treasure, copied from the slot in the prefab and laid
    /// out side by side; each shows its closed chest until the opening runs.
    /// </summary>
    private void InstantiateTreasureObj(MsgBox_TreasureTypes aType)
    {
        GameObject template = TScale_TreasureObj.gameObject;
        // Copies left by an earlier box go first; the prefab's own slot stays hidden, as it was made,
        // so no slot takes over what an earlier reward hid in it (a general's hidden text).
        for (int i = 0; i < TreasureAry.Length; i++)
        {
            if (TreasureAry[i].TScaleObj != null)
                Destroy(TreasureAry[i].TScaleObj.gameObject);
        }

        TreasureAry = new Treasure[_treasure.Length];
        for (int i = 0; i < _treasure.Length; i++)
        {
            GameObject obj = Instantiate(template) as GameObject;
            obj.transform.parent = template.transform.parent;
            obj.transform.localScale = template.transform.localScale;
            Vector3 pos = template.transform.localPosition;
            obj.transform.localPosition = new Vector3((i - (_treasure.Length - 1) / 2f) * TREASURE_SLOT_SPACING, pos.y, pos.z);
            obj.SetActive(true);

            LinkTreasure(obj, ref TreasureAry[i]);
            SetTreasureChest(ref _treasure[i], ref TreasureAry[i]);
        }
        GlobalFunction.SetActiveCarefully(template, false);

        NeedFlower(_treasure);
        GlobalFunction.TweenTargetEvent(TScale_Treasure.gameObject, true);
    }

    /// <summary>
    /// Finds the parts of one reward slot by the names the prefab gives them.
    /// </summary>
    private void LinkTreasure(GameObject slot, ref Treasure obj)
    {
        obj.TScaleObj = slot.GetComponent<TweenScale>();
        MonoBehaviour[] parts = slot.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < parts.Length; i++)
        {
            switch (parts[i].gameObject.name)
            {
                case Name_Sprite_Treasure: obj.Texture = parts[i] as UISprite; break;
                case Name_Lbl_Treasure: obj.Text = parts[i] as UILabel; break;
                case Name_Sprite_EQBG: obj.TextureBG = parts[i] as UISprite; break;
                case Name_Sprite_EQBG2: obj.TextureBG2 = parts[i] as UISprite; break;
                case Name_Sprite_EQBG3: obj.TextureC = parts[i] as UISprite; break;
                case Name_Sprite_Star1: obj.Star1 = parts[i] as UISprite; break;
                case Name_Sprite_Star2: obj.Star2 = parts[i] as UISprite; break;
                case Name_Sprite_Star3: obj.Star3 = parts[i] as UISprite; break;
                case Name_Sprite_Army1: obj.Army1 = parts[i] as UISprite; break;
                case Name_Sprite_Army2: obj.Army2 = parts[i] as UISprite; break;
                case "Sprite_GachaGeneral":
                    obj.GeneralIcon = parts[i] as UISprite;
                    obj.GeneralObj = parts[i].transform.parent.gameObject;
                    break;
                case "Sprite_GachaGeneral_back": obj.GeneralBG = parts[i] as UISprite; break;
                case "Label_GachaGeneralName": obj.GeneralName = parts[i] as UILabel; break;
                case "Sprite_GachaGeneralName": obj.GeneralNameICON = parts[i] as UISprite; break;
                case "Label_GachaGeneralLv": obj.GeneralLV = parts[i] as UILabel; break;
                case "Sprite_GachaGeneralFlower01": obj.GeneralFlower1 = parts[i] as UISprite; break;
                case "Sprite_GachaGeneralFlower02": obj.GeneralFlower2 = parts[i] as UISprite; break;
                case "Sprite_GachaGeneralFlower03": obj.GeneralFlower3 = parts[i] as UISprite; break;
                case "Sprite_GachaGeneralFlower04": obj.GeneralFlower4 = parts[i] as UISprite; break;
                case "Sprite_GachaGeneralClass": obj.GeneralClass = parts[i] as UISprite; break;
                case Name_GachaCoin:
                    obj.Coin_Script = parts[i] as UI_CoinPrefab;
                    obj.CoinObj = parts[i].gameObject;
                    break;
            }
        }
    }

    /// <summary>
    /// Plays the chest box through: once the box has scaled in the chests open, once they have
    /// shrunk the rewards scale in, and when that ends the play is finished.
    /// </summary>
    private void Update()
    {
        switch (_Status)
        {
            case UIStatus.ShowTreasure:
                if (TScale_Treasure.enabled)
                    return;
                ChangeTreasure();
                _Status = UIStatus.ChangeTreasure;
                break;
            case UIStatus.ChangeTreasure:
                if (TreasureAry.Length > 0 && TreasureAry[0].TScaleObj.enabled)
                    return;
                FinishChangeTreasure();
                _Status = UIStatus.FinishChangeTreasure;
                break;
            case UIStatus.FinishChangeTreasure:
                if (TreasureAry.Length > 0 && TreasureAry[0].TScaleObj.enabled)
                    return;
                FinishTreasurePlay();
                break;
        }
    }

    private void FinishTreasurePlay()
    {
        _Status = UIStatus.None;
        _IsFinishTreasurePlay = true;
        Action finish = DialogDefaultEvent;
        DialogDefaultEvent = null;
        if (finish != null)
            finish();
    }

    /// <summary>
    /// The plain two-button box (Pnl_MB2): a title, an OK with its own text, and a cancel.
    /// </summary>
    public void Setup2(string title, string okText, Action okDelegate, Action cancelDelegate)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(true);
        Pnl_MB3.gameObject.SetActive(false);
        Pnl_MB.gameObject.SetActive(false);
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        Lbl_Title2.text = (title != string.Empty) ? title : CONSTSTRING.UI_MB_UNTITLED;
        Btn_OK_Lbl2.text = (okText != string.Empty) ? okText : CONSTSTRING.UI_COMMON_OK;
        Btn_Cancel_Lbl2.text = CONSTSTRING.UI_COMMON_CANCEL;
        OK_Event_Queue.Enqueue(okDelegate);
        if (cancelDelegate != null)
            DialogCancelEvent += cancelDelegate;
    }

    /// <summary>
    /// The tooltip: the text of mail mailID in a bubble at the given world position. Tapping it
    /// plays the bubble back and closes the box (Awake).
    /// </summary>
    public void SetupTipS(Vector3 position, ushort mailID)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, false);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);
        Pnl_MB.gameObject.SetActive(false);
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(true);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

        Lbl_TipS.text = Main.TableManager.GetMailData(mailID).message;
        Obj_TipS.transform.position = position;
        Obj_TipS.Play(true);
    }

    // The slot (1 to 3) whose skill the choose-skill list sets.
    private byte SkillSettingSlot;

    /// <summary>
    /// The skill-slot panel: each slot shows the picture and level of the skill the battle's bar
    /// holds there; a slot's tap lists the player's skills; its back button closes the box.
    /// </summary>
    public void SetupSkillSetting()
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
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, true);
        GlobalFunction.SetActiveCarefully(Pnl_ChooseSkill.gameObject, false);

        SSprite_BG_Delegate.OnClick_Event = OnCloseClick;
        Label_SkillSetting_Title.text = CONSTSTRING.UI_SKILLLAUNCH_ONLAUNCH;
        Btn_SkillSetting1_Delegate.Tag = 1;
        Btn_SkillSetting2_Delegate.Tag = 2;
        Btn_SkillSetting3_Delegate.Tag = 3;
        Btn_SkillSetting1_Delegate.OnClick_Event = OnSkillSettingClick;
        Btn_SkillSetting2_Delegate.OnClick_Event = OnSkillSettingClick;
        Btn_SkillSetting3_Delegate.OnClick_Event = OnSkillSettingClick;
        SetSkillSettingSlot(1, Sprite_SkillSetting1, Label_SkillSetting1_Lv);
        SetSkillSettingSlot(2, Sprite_SkillSetting2, Label_SkillSetting2_Lv);
        SetSkillSettingSlot(3, Sprite_SkillSetting3, Label_SkillSetting3_Lv);
    }

    private void SetSkillSettingSlot(byte slot, UISprite icon, UILabel lv)
    {
        MainSceneManager.SkillLaunch skill = null;
        for (int i = 0; MainSceneManager.SkillLaunchData != null && i < MainSceneManager.SkillLaunchData.Length; i++)
        {
            if (MainSceneManager.SkillLaunchData[i].Index == slot)
                skill = MainSceneManager.SkillLaunchData[i];
        }
        GlobalFunction.SetActiveCarefully(icon.gameObject, skill != null);
        lv.text = (skill != null) ? string.Format(CONSTSTRING.UI_GENERAL_FORMAT_LV, skill.LV) : string.Empty;
        if (skill != null)
            GlobalFunction.SetSprite(icon, skill.PicName);
    }

    /// <summary>
    /// A slot's tap: the choose-skill list shows the player's skills (dragon, guild, hero coin), one
    /// cell each, the skill of the tapped slot checked.
    /// </summary>
    private void OnSkillSettingClick(object sender, object e)
    {
        MainSceneManager.SkillLaunch[] skills = MainSceneManager.SkillLaunchData;
        if (skills == null || skills.Length == 0)
            return;
        SkillSettingSlot = (byte)(sender as UIButtonDelegate).Tag;
        GlobalFunction.SetActiveCarefully(Pnl_ChooseSkill.gameObject, true);
        if (UnitCell_List.Count < skills.Length)
            CreateUnitcell(skills.Length - UnitCell_List.Count);
        for (int i = 0; i < UnitCell_List.Count; i++)
        {
            UnitCell_List[i].SetActive(i < skills.Length);
            if (i >= skills.Length)
                continue;
            string name;
            ushort effect;
            if (skills[i].Kind == UI_SkillLaunch.KIND_DRAGONSKILL)
            {
                name = CONSTSTRING.UI_LVUP_DSKILL_NAME;
                effect = skills[i].ID;
            }
            else if (skills[i].Kind == UI_SkillLaunch.KIND_GUILDSKILL)
            {
                GuildSkillData guildSkill = Main.TableManager.GetGuildSkillData((ushort)(skills[i].ID + 1));
                name = guildSkill.SkillName;
                effect = (ushort)(guildSkill.SkillID + skills[i].LV - 1);
            }
            else
            {
                name = Main.TableManager.GetHeroData((byte)skills[i].ID).HeroName;
                effect = GlobalFunction.GetCoinAtkSkill((byte)skills[i].ID, skills[i].LV);
            }
            // Cell i's components are UnitcellOneCount long from i * UnitcellOneCount (CreateUnitcell).
            for (int k = i * UnitcellOneCount; k < (i + 1) * UnitcellOneCount; k++)
            {
                MonoBehaviour part = UnityRankcomponents[k];
                if (part is UIButtonDelegate)
                {
                    (part as UIButtonDelegate).Tag = i;
                    (part as UIButtonDelegate).OnClick_Event = OnChooseSkillClick;
                }
                else if (part.name == "Sprite_ChooseSkill_Icon")
                    GlobalFunction.SetSprite(part as UISprite, skills[i].PicName);
                else if (part.name == "Label_ChooseSkill_Name")
                    (part as UILabel).text = name;
                else if (part.name == "Label_ChooseSkill_artical")
                    (part as UILabel).text = GlobalFunction.FormatString(string.Format(Main.TableManager.GetMailData(Main.TableManager.GetEffectData(effect).explain).message, effect));
                else if (part.name == "Sprite_ChooseSkill_Check")
                    GlobalFunction.SetActiveCarefully(part.gameObject, skills[i].Index == SkillSettingSlot);
            }
        }
    }

    /// <summary>
    /// A cell's tap puts its skill in the slot being set: the skill leaves any other slot and the
    /// skill that stood there leaves it, in the battle's bar and in the saved slots, which are kept
    /// in the settings file; the panel shows the slots again.
    /// </summary>
    private void OnChooseSkillClick(object sender, object e)
    {
        MainSceneManager.SkillLaunch chosen = MainSceneManager.SkillLaunchData[(sender as UIButtonDelegate).Tag];
        foreach (MainSceneManager.SkillLaunch[] data in new MainSceneManager.SkillLaunch[][] { MainSceneManager.SkillLaunchData, MainSceneManager.OldSkillLaunchData })
        {
            for (int i = 0; data != null && i < data.Length; i++)
            {
                if (data[i].Kind == chosen.Kind && data[i].ID == chosen.ID)
                    data[i].Index = SkillSettingSlot;
                else if (data[i].Index == SkillSettingSlot)
                    data[i].Index = 0;
            }
        }
        GlobalFunction.SaveSkillSlot();
        Main.SystemFile.SaveXML();
        SetupSkillSetting();
    }
}
