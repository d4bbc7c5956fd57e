using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The general chooser (UI_NUM.UI_GENERAL_COMMON) that UI_General opens over itself. The general
/// screen sets what it is for (SetContentType) before showing it:
/// - Sell, Upgrade, Mixture: the generals of the bag are listed (ChooseContentView); a tap puts a
///   general in UI_General.Materials or takes it out again. For Sell the OK button asks the server
///   to sell them (its answer takes them out of the bag and calls UpdateContent); for Upgrade and
///   Mixture it goes back to the general screen, which uses the materials.
/// - Skill: the generals that have learned skills are listed (ChooseContentView); a tap chooses
///   the one whose skills the selected general inherits and lists them (SkillContentView), and the
///   skill OK button asks for it in the message box's ask panel (the tutorial's steps 134-139).
/// The cells are copies of the templates ChooseContent and SkillContent under Grid_Content; the
/// tap area of a cell is its child button, so the tutorial finds a cell by its root.
/// </summary>
public class UI_GeneralCommon : UIBase
{
    public enum EContentType
    {
        Sell,
        Upgrade,
        Mixture,
        Skill,
    }

    /// <summary>
    /// A general to choose as material.
    /// </summary>
    public class ChooseContentView
    {
        public GameObject root { get; protected set; }
        public UIButtonDelegate Delegate;
        public UISprite Icon;
        public UILabel Name;
        public UISprite Check;
        /// <summary>The general's index in the bag (GeneralBag.GeneralS).</summary>
        public ushort Index;

        public ChooseContentView(GameObject root)
        {
            this.root = root;
            Delegate = root.transform.Find("Btn_Choose").GetComponent<UIButtonDelegate>();
            Icon = root.transform.Find("Sprite_Icon").GetComponent<UISprite>();
            Name = root.transform.Find("Lbl_Name").GetComponent<UILabel>();
            Check = root.transform.Find("Sprite_Check").GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// A skill of the chosen general, to be inherited.
    /// </summary>
    public class SkillContentView
    {
        public GameObject root { get; protected set; }
        public UIButtonDelegate Delegate;
        public UISprite Icon;
        public UILabel Name;
        public UISprite Check;
        /// <summary>The skill's ID.</summary>
        public ushort Index;

        public SkillContentView(GameObject root)
        {
            this.root = root;
            Delegate = root.transform.Find("Btn_Skill").GetComponent<UIButtonDelegate>();
            Icon = root.transform.Find("Sprite_Icon").GetComponent<UISprite>();
            Name = root.transform.Find("Lbl_Name").GetComponent<UILabel>();
            Check = root.transform.Find("Sprite_Check").GetComponent<UISprite>();
        }
    }

    private static EContentType _ContentType;
    private static ushort _GeneralIndex;

    /// <summary>
    /// What the chooser is opened for, and the general it is for (its index in the bag; Sell uses
    /// none).
    /// </summary>
    public static void SetContentType(EContentType type, ushort generalIndex)
    {
        _ContentType = type;
        _GeneralIndex = generalIndex;
    }

    public static EContentType GetCurrentContentType
    {
        get { return _ContentType; }
    }

    public UIGrid Grid_Content = null;
    public GameObject ChooseContent = null;
    public GameObject SkillContent = null;
    public UILabel Lbl_Title = null;
    public UIButtonDelegate Btn_Sell_OkDelegate = null;
    public UIButtonDelegate Btn_Skill_OkDelegate = null;
    public UIButtonDelegate Btn_BackDelegate = null;

    private List<ChooseContentView> _ChooseContents = new List<ChooseContentView>();
    private List<SkillContentView> _SkillContents = new List<SkillContentView>();
    /// <summary>The general chosen as skill source, -1 for none.</summary>
    private int _SkillFrom = -1;

    private void StartComponentLinks()
    {
        MonoBehaviour[] Find = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < Find.Length; i++)
        {
            switch (Find[i].gameObject.name)
            {
                case "Grid_Content": Grid_Content = Find[i] as UIGrid; break;
                case "Lbl_Title": Lbl_Title = Find[i] as UILabel; break;
                case "Btn_Sell_Ok": if (Find[i] is UIButtonDelegate) Btn_Sell_OkDelegate = Find[i] as UIButtonDelegate; break;
                case "Btn_Skill_Ok": if (Find[i] is UIButtonDelegate) Btn_Skill_OkDelegate = Find[i] as UIButtonDelegate; break;
                case "Btn_Back": if (Find[i] is UIButtonDelegate) Btn_BackDelegate = Find[i] as UIButtonDelegate; break;
            }
        }
        ChooseContent = Grid_Content.transform.Find("ChooseContent").gameObject;
        SkillContent = Grid_Content.transform.Find("SkillContent").gameObject;
    }

    public void Awake()
    {
        StartComponentLinks();
        ChooseContent.SetActive(false);
        SkillContent.SetActive(false);
        Btn_Sell_OkDelegate.OnClick_Event = OnSellOkClick;
        Btn_Skill_OkDelegate.OnClick_Event = OnSkillOkClick;
        Btn_BackDelegate.OnClick_Event = OnCloseClick;
    }

    public override void Open()
    {
        base.Open();
        _SkillFrom = -1;
        UpdateContent();
        // The skill lesson goes on from here (step 134).
        if (_ContentType == EContentType.Skill)
            Main.BeginerManager.UiOpenCheck((int)UI_NUM.UI_GENERAL_COMMON);
    }

    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        _SkillFrom = -1;
        UpdateContent();
        // The skill lesson goes on from here (step 134).
        if (_ContentType == EContentType.Skill)
            Main.BeginerManager.UiOpenCheck((int)UI_NUM.UI_GENERAL_COMMON);
    }

    /// <summary>
    /// Lists the bag again for the current content type, keeping the chosen materials marked.
    /// </summary>
    public void UpdateContent()
    {
        // The old cells go at once, so that the grid's Reposition below lays out only the new ones.
        for (int i = 0; i < _ChooseContents.Count; i++)
            DestroyImmediate(_ChooseContents[i].root);
        _ChooseContents.Clear();

        bool skill = _ContentType == EContentType.Skill;
        GlobalFunction.SetActiveCarefully(Btn_Sell_OkDelegate.gameObject, !skill);
        GlobalFunction.SetActiveCarefully(Btn_Skill_OkDelegate.gameObject, skill);

        RDBGeneralSpace[] generals = Main.SaveData.GeneralBag.GeneralS;
        for (int i = 0; i < generals.Length; i++)
        {
            if (generals[i] == null || !generals[i].HasGeneral)
                continue;
            // The general the chooser is for is never its own material or source.
            if (_ContentType != EContentType.Sell && i == _GeneralIndex)
                continue;
            // The server sells, spends as material and takes skills from resting generals only.
            if (Main.SaveData.GeneralBag.GetGeneralStatus((ushort)i) != EGeneralStatus.Rest)
                continue;

            GeneralData data = generals[i].ReadTable();
            if (skill && !HasLearnedSkill(generals[i]))
                continue;
            ChooseContentView view = new ChooseContentView(NewCell(ChooseContent, _ChooseContents.Count));
            view.Index = (ushort)i;
            SetCell(view.Icon, view.Name, data);
            view.Delegate.Tag = i;
            view.Delegate.OnClick_Event = OnChooseClick;
            GlobalFunction.SetActiveCarefully(view.Check.gameObject, skill ? i == _SkillFrom : Main.UIManager.UIGeneral.Materials.Contains((ushort)i));
            _ChooseContents.Add(view);
        }
        UpdateSkillContent();
    }

    /// <summary>
    /// Lists the skills of the general chosen as skill source after the generals.
    /// </summary>
    private void UpdateSkillContent()
    {
        for (int i = 0; i < _SkillContents.Count; i++)
            DestroyImmediate(_SkillContents[i].root);
        _SkillContents.Clear();
        ushort[] skills = _SkillFrom < 0 ? new ushort[0] : Main.SaveData.GeneralBag.GeneralS[_SkillFrom].SkillS;
        for (int i = 0; i < skills.Length; i++)
        {
            if (skills[i] == 0)
                continue;
            GeneralSkillData data = Main.TableManager.GetGeneralSkillData(skills[i]);
            SkillContentView view = new SkillContentView(NewCell(SkillContent, _ChooseContents.Count + _SkillContents.Count));
            view.Index = skills[i];
            GlobalFunction.SetSprite(view.Icon, data.IconName, string.Empty);
            view.Name.text = string.Format(data.Explain, data.Parameter_1);
            view.Delegate.Tag = skills[i];
            view.Delegate.OnClick_Event = OnSkillClick;
            GlobalFunction.SetActiveCarefully(view.Check.gameObject, false);
            _SkillContents.Add(view);
        }
        Grid_Content.Reposition();
    }

    /// <summary>
    /// The first general listed for choosing, null when there is none.
    /// </summary>
    public ChooseContentView GetFirstChooseContent()
    {
        return _ChooseContents.Count > 0 ? _ChooseContents[0] : null;
    }

    /// <summary>
    /// The first general listed as skill source; with activeOnly, the first whose cell is shown.
    /// Null when there is none.
    /// </summary>
    public SkillContentView GetFirstSkillContent(bool activeOnly)
    {
        for (int i = 0; i < _SkillContents.Count; i++)
        {
            if (!activeOnly || _SkillContents[i].root.activeInHierarchy)
                return _SkillContents[i];
        }
        return null;
    }

    private GameObject NewCell(GameObject template, int number)
    {
        GameObject cell = Instantiate(template) as GameObject;
        cell.name = string.Format("{0}{1:D3}", template.name, number);
        cell.transform.parent = Grid_Content.transform;
        cell.transform.localPosition = Vector3.zero;
        cell.transform.localScale = template.transform.localScale;
        cell.SetActive(true);
        return cell;
    }

    private void SetCell(UISprite icon, UILabel name, GeneralData data)
    {
        GlobalFunction.SetSprite(icon, string.Format("P{0:000}", data.NpcID));
        name.text = data.Name;
    }

    private static bool HasLearnedSkill(RDBGeneralSpace general)
    {
        for (int i = 0; i < general.SkillS.Length; i++)
        {
            if (general.SkillS[i] != 0)
                return true;
        }
        return false;
    }

    private void OnChooseClick(object sender, object e)
    {
        UIButtonDelegate button = sender as UIButtonDelegate;
        if (button == null)
            return;
        Main.SoundManager.PlaySound(7);

        ushort index = (ushort)button.Tag;
        if (_ContentType == EContentType.Skill)
        {
            _SkillFrom = index;
            for (int i = 0; i < _ChooseContents.Count; i++)
                GlobalFunction.SetActiveCarefully(_ChooseContents[i].Check.gameObject, _ChooseContents[i].Index == index);
            UpdateSkillContent();
            if (Main.BeginerManager.BeginerCheck(136))
                Main.BeginerManager.BeginerDo(136, true);
            return;
        }
        List<ushort> materials = Main.UIManager.UIGeneral.Materials;
        if (materials.Contains(index))
            materials.Remove(index);
        else
            materials.Add(index);

        for (int i = 0; i < _ChooseContents.Count; i++)
        {
            if (_ChooseContents[i].Index == index)
                GlobalFunction.SetActiveCarefully(_ChooseContents[i].Check.gameObject, materials.Contains(index));
        }
    }

    private void OnSkillClick(object sender, object e)
    {
        UIButtonDelegate button = sender as UIButtonDelegate;
        if (button == null)
            return;
        Main.SoundManager.PlaySound(7);

        for (int i = 0; i < _SkillContents.Count; i++)
            GlobalFunction.SetActiveCarefully(_SkillContents[i].Check.gameObject, _SkillContents[i].Index == button.Tag);
        if (Main.BeginerManager.BeginerCheck(138))
            Main.BeginerManager.BeginerDo(138, true);
    }

    private void OnSellOkClick(object sender, object e)
    {
        Main.SoundManager.PlaySound(7);
        List<ushort> materials = Main.UIManager.UIGeneral.Materials;

        if (_ContentType == EContentType.Sell)
        {
            if (materials.Count == 0)
                return;
            ushort[] sell = new ushort[materials.Count];
            for (int i = 0; i < materials.Count; i++)
                sell[i] = (ushort)Main.SaveData.GeneralBag.GeneralS[materials[i]].ServerIndex;
            Main.NetManage.SendMsg_016_002_003(sell);
            return;
        }

        // Upgrade and Mixture: the general screen goes on with the chosen materials.
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_GENERAL_COMMON);
        Main.UIManager.UIGeneral.UpdateContent();
    }

    private void OnSkillOkClick(object sender, object e)
    {
        Main.SoundManager.PlaySound(7);
        if (_SkillFrom < 0)
            return;

        RDBGeneralSpace from = Main.SaveData.GeneralBag.GeneralS[_SkillFrom], to = Main.SaveData.GeneralBag.GeneralS[_GeneralIndex];
        // The tutorial's practice general (step 132) is the client's alone: 008 asks the server
        // to teach his skill, and the ask's OK ends the lesson (step 139, flag 276), after which
        // the bag slot he held may take another general.
        bool practice = _SkillFrom == Main.BeginerManager.TempGeneralIdx && !Main.SaveData.FlagS.GetFlag_Infinity(276);
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_GENERAL_COMMON);
        GlobalFunction.MessageBox(null, null, () =>
        {
            if (!practice)
            {
                Main.NetManage.SendMsg_016_002_006(0, (ushort)from.ServerIndex, to);
                return;
            }
            Main.NetManage.SendMsg_016_002_008(to);
            if (Main.BeginerManager.BeginerCheck(139))
                Main.BeginerManager.BeginerFinish(139);
        });
        Main.UIManager.UIMessageBox.SetAskUI(_GeneralIndex);
        if (Main.BeginerManager.BeginerCheck(139))
            Main.BeginerManager.BeginerDo(139, true);
    }

    private void OnCloseClick(object sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_GENERAL_COMMON);
    }
}
