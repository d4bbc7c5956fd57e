/*
 * Builds, shows, hides and resets the item views used by the general screen, and defines those
 * view types. CreateContent either clones a template object per item for the grid lists or wraps
 * fixed scene widgets for the upgrade and mixture material slots. It appends each view to its list
 * and wires the view's Click event to a screen handler. EnableContent, the two DisableContent
 * overloads and ClearGeneralsContentData only act on views already in those lists, so they depend
 * on CreateContent having filled them first. GeneralContentView binds child widgets by name in
 * Init, raises Click from its button, and drives the icon, level label, background color and zoom
 * tween; MixtureAnimation swaps the background's press handler while a mixture animation runs.
 */
using UnityEngine;
using System;

public sealed partial class UI_General : UIBase
{
    // CreateContent
    private void CreateContent(EContentType type, int Number)
    {
        // Grid-backed types clone a template once per requested item and append to the list;
        // material types wrap already-placed scene widgets instead. Type values without a case
        // here, such as MainInfoGeneral, create nothing.
        switch (type)
        {
            case EContentType.General:
                {
                    // Number is a count to add on top of what the list already holds, so calling
                    // again grows the pool; zero or a negative Number adds nothing, but the grid
                    // is still repositioned.
                    for (int i = 0; i < Number; ++i)
                    {
                        GameObject go = Instantiate(_firstGeneralContent) as GameObject;
                        // The suffix comes from the list count taken before the Add, so names run
                        // 0, 1, 2 across calls, e.g. with four views already present the new
                        // object is named with suffix 004 under the "{0}_{1:000}" pattern used by
                        // the other cases.
                        go.name = string.Format(Name_General_Root_Format, Name_General_Root, _GeneralContents.Count);
                        GeneralContentView view = new GeneralContentView(go);
                        // Removing before adding keeps exactly one OnGeneralClick subscription on
                        // this view even if the line runs twice for it.
                        view.Click -= OnGeneralClick;
                        view.Click += OnGeneralClick;
                        // The clone is forced active because the template it was copied from may
                        // itself be inactive.
                        GlobalFunction.SetActiveCarefully(view.root, true);

                        Transform t = go.transform;
                        // Assigning Transform.parent keeps the world transform, so the local scale
                        // and position are reset right after to make the clone sit at the grid
                        // origin at unit scale before layout.
                        t.parent = GeneralGrid.transform;
                        t.localScale = Vector3.one;
                        t.localPosition = Vector3.zero;

                        _GeneralContents.Add(view);
                    }
                    // Flagging repositionNow and also calling Reposition lays the new children out
                    // at once rather than waiting for the grid's own update.
                    GeneralGrid.repositionNow = true;
                    GeneralGrid.Reposition();
                    break;
                }
            // Same clone, name, wire and parent sequence as the General case, but for the leader
            // grid and with OnGeneralLeaderClick as the click handler.
            case EContentType.GeneralLeader:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GameObject go = Instantiate(_firstGeneralLeaderContent) as GameObject;
                        go.name = string.Format("{0}_{1:000}", Name_GeneralLeader_Root, _GeneralLeaderContents.Count);
                        GeneralLeaderContentView view = new GeneralLeaderContentView(go);
                        view.Click -= OnGeneralLeaderClick;
                        view.Click += OnGeneralLeaderClick;
                        GlobalFunction.SetActiveCarefully(view.root, true);

                        Transform t = go.transform;
                        t.parent = GeneralLeaderGrid.transform;
                        t.localScale = Vector3.one;
                        t.localPosition = Vector3.zero;

                        _GeneralLeaderContents.Add(view);
                    }
                    GeneralLeaderGrid.repositionNow = true;
                    GeneralLeaderGrid.Reposition();

                    break;
                }
            // Skill info rows are display-only InfoContentView objects: they get no Click wiring,
            // and the two name constants tell the view which child sprite and label to bind.
            case EContentType.MainInfoDFSkill:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GameObject go = Instantiate(_firstMainInfoDFSkillContent) as GameObject;
                        go.name = string.Format("{0}_{1:000}", Name_MainInfo_DFSkillContent_Root, _GeneralDefSkillContents.Count);
                        InfoContentView view = new InfoContentView(go, Name_GeneralContent_Sprite_MainInfo_DFSkill, Name_GeneralContent_Label_MainInfo_DFSkill);
                        GlobalFunction.SetActiveCarefully(view.root, true);

                        Transform t = go.transform;
                        t.parent = MainInfo_DFSkillGrid.transform;
                        t.localScale = Vector3.one;
                        t.localPosition = Vector3.zero;

                        _GeneralDefSkillContents.Add(view);
                    }
                    MainInfo_DFSkillGrid.repositionNow = true;
                    MainInfo_DFSkillGrid.Reposition();
                    break;
                }
            // Attack rows follow the same display-only pattern as the skill rows, bound to the
            // attack-class sprite and attack label children.
            case EContentType.MainInfoAtk:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GameObject go = Instantiate(_firstMainInfoAtkGridContent) as GameObject;
                        go.name = string.Format("{0}_{1:000}", Name_MainInfo_AtkContent_Root, _GeneralAtkContents.Count);
                        InfoContentView view = new InfoContentView(go, Name_GeneralContent_Sprite_MainInfo_AtkClass, Name_GeneralContent_Label_MainInfo_Atk);
                        GlobalFunction.SetActiveCarefully(view.root, true);

                        Transform t = go.transform;
                        t.parent = MainInfo_AtkGrid.transform;
                        t.localScale = Vector3.one;
                        t.localPosition = Vector3.zero;

                        _GeneralAtkContents.Add(view);
                    }
                    MainInfo_AtkGrid.repositionNow = true;
                    MainInfo_AtkGrid.Reposition();
                    break;
                }
            // Attribute rows bind six named children (sprites for the attribute, its kind and an
            // up arrow, plus three labels) and have no click handler.
            case EContentType.GeneralInfoAttribute:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GameObject go = Instantiate(_firstGeneralInfoAttributeContent) as GameObject;
                        go.name = string.Format("{0}_{1:000}", Name_GeneralInfo_AttributeContent_Root, _GeneralAttributeContents.Count);
                        AttributeContentView view = new AttributeContentView(go, Name_GeneralContent_Sprite_GeneralInfo_Attribute, Name_GeneralContent_Sprite_GeneralInfo_AttributeKind, Name_GeneralContent_Sprite_GeneralInfo_UpArrow, Name_GeneralContent_Label_GeneralInfo_Attribute, Name_GeneralContent_Label_GeneralInfo_Attribute2, Name_GeneralContent_Label_GeneralInfo_MainAttribute);
                        GlobalFunction.SetActiveCarefully(view.root, true);

                        Transform t = go.transform;
                        t.parent = GeneralInfo_AttributeGrid.transform;
                        t.localScale = Vector3.one;
                        t.localPosition = Vector3.zero;

                        _GeneralAttributeContents.Add(view);
                    }
                    GeneralInfo_AttributeGrid.repositionNow = true;
                    GeneralInfo_AttributeGrid.Reposition();
                    break;
                }
            // Skill rows are the only info rows that take a button delegate, so they are the only
            // info rows wired to a click handler (OnGeneralSkillClick).
            case EContentType.GeneralInfoSkill:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GameObject go = Instantiate(_firstGeneralInfoSkillContent) as GameObject;
                        go.name = string.Format("{0}_{1:000}", Name_GeneralInfo_SkillContent_Root, _GeneralSkillContents.Count);
                        GeneralSkillContentView view = new GeneralSkillContentView(go, Name_GeneralContent_Btn_GeneralInfo_SkillDelegate
                            , Name_GeneralContent_Sprite_GeneralInfo_SkillIcon, Name_GeneralContent_Sprite_GeneralInfo_SkillPlus
                            , Name_GeneralContent_Label_GeneralInfo_Skill, Name_GeneralContent_Label_GeneralInfo_SkillForGeneral);

                        view.Click -= OnGeneralSkillClick;
                        view.Click += OnGeneralSkillClick;
                        GlobalFunction.SetActiveCarefully(view.root, true);

                        Transform t = go.transform;
                        t.parent = GeneralInfo_SkillGrid.transform;
                        t.localScale = Vector3.one;
                        t.localPosition = Vector3.zero;

                        _GeneralSkillContents.Add(view);
                    }
                    GeneralInfo_SkillGrid.repositionNow = true;
                    GeneralInfo_SkillGrid.Reposition();
                    break;
                }
            // The upgrade slots are three fixed widgets in the scene rather than clones, so Number
            // only selects how many are wrapped: 2 wraps slots 1 and 2, and any value above 3
            // still wraps only three.
            case EContentType.UpgradeMaterial:
                {
                    if (Number > 0)
                    {
                        // The view's root is the slot button's own GameObject, so enabling or
                        // disabling this entry toggles the button itself.
                        UpgradeMaterialContentView view = new UpgradeMaterialContentView(Btn_Upgrade_Material1Delegate.gameObject, Btn_Upgrade_Material1Delegate
                            , Sprite_Upgrade_Material1, Sprite_Upgrade_Material1_Class, Label_Upgrade_Material1_LvNeed, Sprite_Upgrade_Material1_BG, Sprite_Upgrade_Material1_Plus);
                        view.Click -= OnUpgradeMaterialClick;
                        view.Click += OnUpgradeMaterialClick;

                        _UpgradeMaterialContents.Add(view);
                    }
                    if (Number > 1)
                    {
                        UpgradeMaterialContentView view = new UpgradeMaterialContentView(Btn_Upgrade_Material2Delegate.gameObject, Btn_Upgrade_Material2Delegate
                            , Sprite_Upgrade_Material2, Sprite_Upgrade_Material2_Class, Label_Upgrade_Material2_LvNeed, Sprite_Upgrade_Material2_BG, Sprite_Upgrade_Material2_Plus);
                        view.Click -= OnUpgradeMaterialClick;
                        view.Click += OnUpgradeMaterialClick;

                        _UpgradeMaterialContents.Add(view);
                    }
                    if (Number > 2)
                    {
                        UpgradeMaterialContentView view = new UpgradeMaterialContentView(Btn_Upgrade_Material3Delegate.gameObject, Btn_Upgrade_Material3Delegate
                            , Sprite_Upgrade_Material3, Sprite_Upgrade_Material3_Class, Label_Upgrade_Material3_LvNeed, Sprite_Upgrade_Material3_BG, Sprite_Upgrade_Material3_Plus);
                        view.Click -= OnUpgradeMaterialClick;
                        view.Click += OnUpgradeMaterialClick;

                        _UpgradeMaterialContents.Add(view);
                    }
                    break;
                }
            // Mixture materials work like the upgrade slots but with five fixed widgets, so Number
            // is capped at five wrapped slots; the fourth constructor argument is passed as null
            // for every slot.
            case EContentType.MixtureMaterial:
                {
                    if (Number > 0)
                    {
                        MaterialContentView view = new MaterialContentView(Btn_Mixture_Material1Delegate.gameObject, Btn_Mixture_Material1Delegate
                            , Sprite_Mixture_Material1, null, Label_Mixture_Material1_LV);
                        view.Click -= OnMixtureMaterialClick;
                        view.Click += OnMixtureMaterialClick;

                        _MixtureMaterialContents.Add(view);
                    }
                    if (Number > 1)
                    {
                        MaterialContentView view = new MaterialContentView(Btn_Mixture_Material2Delegate.gameObject, Btn_Mixture_Material2Delegate
                            , Sprite_Mixture_Material2, null, Label_Mixture_Material2_LV);
                        view.Click -= OnMixtureMaterialClick;
                        view.Click += OnMixtureMaterialClick;

                        _MixtureMaterialContents.Add(view);
                    }
                    if (Number > 2)
                    {
                        MaterialContentView view = new MaterialContentView(Btn_Mixture_Material3Delegate.gameObject, Btn_Mixture_Material3Delegate
                            , Sprite_Mixture_Material3, null, Label_Mixture_Material3_LV);
                        view.Click -= OnMixtureMaterialClick;
                        view.Click += OnMixtureMaterialClick;

                        _MixtureMaterialContents.Add(view);
                    }
                    if (Number > 3)
                    {
                        MaterialContentView view = new MaterialContentView(Btn_Mixture_Material4Delegate.gameObject, Btn_Mixture_Material4Delegate
                            , Sprite_Mixture_Material4, null, Label_Mixture_Material4_LV);
                        view.Click -= OnMixtureMaterialClick;
                        view.Click += OnMixtureMaterialClick;

                        _MixtureMaterialContents.Add(view);
                    }
                    if (Number > 4)
                    {
                        MaterialContentView view = new MaterialContentView(Btn_Mixture_Material5Delegate.gameObject, Btn_Mixture_Material5Delegate
                            , Sprite_Mixture_Material5, null, Label_Mixture_Material5_LV);
                        view.Click -= OnMixtureMaterialClick;
                        view.Click += OnMixtureMaterialClick;

                        _MixtureMaterialContents.Add(view);
                    }
                    break;
                }
        }
    }
    
    // EnableContent
    private void EnableContent(EContentType type, int Number)
    {
        // Activates the first Number entries of the chosen list, indices 0 to Number-1; Number
        // must not exceed the list count or the indexer throws. MainInfoGeneral,
        // GeneralInfoGeneral and UpgradeGeneral have empty cases and change nothing.
        switch(type)
        {
            // Combined with DisableContent(type, Number) a caller can show a prefix of the pool
            // and hide its tail, e.g. with 10 views, EnableContent 7 and DisableContent 3 leave 0
            // to 6 visible.
            case EContentType.General:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralContents[i].root, true);
                    }
                    break;
                }
            case EContentType.GeneralLeader:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralLeaderContents[i].root, true);
                    }
                    break;
                }
            case EContentType.MainInfoGeneral:
                {
                    break;
                }
            case EContentType.MainInfoDFSkill:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralDefSkillContents[i].root, true);
                    }
                    break;
                }
            case EContentType.MainInfoAtk:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralAtkContents[i].root, true);
                    }
                    break;
                }
            case EContentType.GeneralInfoGeneral:
                {
                    break;
                }
            case EContentType.GeneralInfoAttribute:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralAttributeContents[i].root, true);
                    }
                    break;
                }
            case EContentType.GeneralInfoSkill:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralSkillContents[i].root, true);
                    }
                    break;
                }
            case EContentType.UpgradeGeneral:
                {
                    break;
                }
            case EContentType.UpgradeMaterial:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_UpgradeMaterialContents[i].root, true);
                    }
                    break;
                }
            case EContentType.MixtureMaterial:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_MixtureMaterialContents[i].root, true);
                    }
                    break;
                }
        }
    }
    
    // DisableContent
    private void DisableContent(EContentType type, int Number)
    {
        // For the grid-backed lists this hides the last Number entries, not the first: with Count
        // 10 and Number 3 the loop runs over indices 7, 8 and 9.
        switch (type)
        {
            case EContentType.General:
                {
                    for (int i = _GeneralContents.Count - Number; i < _GeneralContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralContents[i].root, false);
                    }
                    break;
                }
            case EContentType.GeneralLeader:
                {
                    for (int i = _GeneralLeaderContents.Count - Number; i < _GeneralLeaderContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralLeaderContents[i].root, false);
                    }
                    break;
                }
            case EContentType.MainInfoGeneral:
                {
                    break;
                }
            case EContentType.MainInfoDFSkill:
                {
                    for (int i = _GeneralDefSkillContents.Count - Number; i < _GeneralDefSkillContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralDefSkillContents[i].root, false);
                    }
                    break;
                }
            case EContentType.MainInfoAtk:
                {
                    for (int i = _GeneralAtkContents.Count - Number; i < _GeneralAtkContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralAtkContents[i].root, false);
                    }
                    break;
                }
            case EContentType.GeneralInfoAttribute:
                {
                    for (int i = _GeneralAttributeContents.Count - Number; i < _GeneralAttributeContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralAttributeContents[i].root, false);
                    }
                    break;
                }
            case EContentType.GeneralInfoSkill:
                {
                    for (int i = _GeneralSkillContents.Count - Number; i < _GeneralSkillContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralSkillContents[i].root, false);
                    }
                    break;
                }
            case EContentType.UpgradeGeneral:
                {
                    break;
                }
            // The material slot lists break the tail rule above: they hide the first Number
            // entries, counting from slot 0.
            case EContentType.UpgradeMaterial:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_UpgradeMaterialContents[i].root, false);
                    }
                    break;
                }
            case EContentType.MixtureMaterial:
                {
                    for (int i = 0; i < Number; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_MixtureMaterialContents[i].root, false);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Hides every entry of the chosen list without calling Clear, so each view keeps its Index, Id
    /// and widget contents and can be shown again as it was.
    /// </summary>
    private void DisableContent(EContentType type)
    {
        switch (type)
        {
            case EContentType.General:
                {
                    for (int i = 0; i < _GeneralContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralContents[i].root, false);
                    }
                    break;
                }
            case EContentType.GeneralLeader:
                {
                    for (int i = 0; i < _GeneralLeaderContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralLeaderContents[i].root, false);
                    }
                    break;
                }
            case EContentType.MainInfoGeneral:
                {
                    break;
                }
            case EContentType.MainInfoDFSkill:
                {
                    for (int i = 0; i < _GeneralDefSkillContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralDefSkillContents[i].root, false);
                    }
                    break;
                }
            case EContentType.MainInfoAtk:
                {
                    for (int i = 0; i < _GeneralAtkContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralAtkContents[i].root, false);
                    }
                    break;
                }
            case EContentType.GeneralInfoAttribute:
                {
                    for (int i = 0; i < _GeneralAttributeContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralAttributeContents[i].root, false);
                    }
                    break;
                }
            case EContentType.GeneralInfoSkill:
                {
                    for (int i = 0; i < _GeneralSkillContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_GeneralSkillContents[i].root, false);
                    }
                    break;
                }
            case EContentType.UpgradeGeneral:
                {
                    break;
                }
            case EContentType.UpgradeMaterial:
                {
                    for (int i = 0; i < _UpgradeMaterialContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_UpgradeMaterialContents[i].root, false);
                    }
                    break;
                }
            case EContentType.MixtureMaterial:
                {
                    for (int i = 0; i < _MixtureMaterialContents.Count; ++i)
                    {
                        GlobalFunction.SetActiveCarefully(_MixtureMaterialContents[i].root, false);
                    }
                    break;
                }
        }
    }
    
    /// <summary>
    /// Resets each view's data through its Clear method and then deactivates its root, skipping
    /// null entries. Types without a case here, including GeneralInfoAttribute and
    /// GeneralInfoSkill, are left untouched, and MixtureBase has an explicit empty case.
    /// </summary>
    public void ClearGeneralsContentData(EContentType type)
    {
        switch (type)
        {
            case EContentType.General:
                {
                    for (int i = 0; i < _GeneralContents.Count; ++i)
                    {
                        if (_GeneralContents[i] == null)
                            continue;
                        _GeneralContents[i].Clear();
                        // This calls SetActive directly on the root rather than going through
                        // GlobalFunction.SetActiveCarefully as the enable and disable methods do.
                        _GeneralContents[i].root.SetActive(false);
                    }
                    break;
                }
            case EContentType.GeneralLeader:
                {
                    for (int i = 0; i < _GeneralLeaderContents.Count; ++i)
                    {
                        if (_GeneralLeaderContents[i] == null)
                            continue;
                        _GeneralLeaderContents[i].Clear();
                        _GeneralLeaderContents[i].root.SetActive(false);
                    }
                    break;
                }
            case EContentType.MainInfoDFSkill:
                {
                    for (int i = 0; i < _GeneralDefSkillContents.Count; ++i)
                    {
                        if (_GeneralDefSkillContents[i] == null)
                            continue;
                        _GeneralDefSkillContents[i].Clear();
                        _GeneralDefSkillContents[i].root.SetActive(false);
                    }
                    break;
                }
            case EContentType.MainInfoAtk:
                {
                    for (int i = 0; i < _GeneralAtkContents.Count; ++i)
                    {
                        if (_GeneralAtkContents[i] == null)
                            continue;
                        _GeneralAtkContents[i].Clear();
                        _GeneralAtkContents[i].root.SetActive(false);
                    }
                    break;
                }
            case EContentType.UpgradeMaterial:
                {
                    for (int i = 0; i < _UpgradeMaterialContents.Count; ++i)
                    {
                        if (_UpgradeMaterialContents[i] == null)
                            continue;
                        _UpgradeMaterialContents[i].Clear();
                        _UpgradeMaterialContents[i].root.SetActive(false);
                    }
                    break;
                }
            case EContentType.MixtureMaterial:
                {
                    for (int i = 0; i < _MixtureMaterialContents.Count; ++i)
                    {
                        if (_MixtureMaterialContents[i] == null)
                            continue;
                        _MixtureMaterialContents[i].Clear();
                        _MixtureMaterialContents[i].root.SetActive(false);
                    }
                    break;
                }
            case EContentType.MixtureBase:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Searches by the data Index stored in each view, not by list position, and returns the first
    /// match or null. Because cleared views carry Index 0, asking for 0 returns the first cleared
    /// view if any exists.
    /// </summary>
    public GeneralContentView GetGeneralsContent(ushort index)
    {
        for (int i = 0; i < _GeneralContents.Count; ++i)
        {
            if (_GeneralContents[i].Index == index)
            {
                return _GeneralContents[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null both when the skill list has not been created and when it holds no views,
    /// otherwise the view at position 0.
    /// </summary>
    public GeneralSkillContentView GetFirstGeneralSkillContent()
    {
        if (_GeneralSkillContents == null)
            return null;
        if (_GeneralSkillContents.Count < 1)
            return null;
        return _GeneralSkillContents[0];
    }

    /// <summary>
    /// The loop only returns the entry whose position equals listIndex, so this acts as a
    /// bounds-checked list lookup: a negative or too-large listIndex yields null instead of
    /// throwing.
    /// </summary>
    public GeneralLeaderContentView GetGeneralLeaderContent(int listIndex)
    {
        for (int i = 0; i < _GeneralLeaderContents.Count; ++i)
        {
            if (i == listIndex)
            {
                return _GeneralLeaderContents[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Holds state for the mixture animation and switches the screen background between two press
    /// behaviours. Since this is a struct, calling Init or Clear on a copy resets only that copy's
    /// fields, but the background changes apply to the shared UI either way.
    /// </summary>
    public struct MixtureAnimation
    {
        /// <summary>
        /// Init and Clear both set this flag back to false.
        /// </summary>
        public bool CurWorkType;
        public RDBGeneralSpace CurGeneral;
        public RDBGeneralSpace DestGeneral;

        /// <summary>
        /// Redirects presses on the background sprite to OnTerminateMixtureAnimation and shifts its
        /// box collider centre to -500 on z; Clear undoes both, so each Init should be matched by a
        /// Clear to bring back the close-on-press behaviour.
        /// </summary>
        public void Init()
        {
            CurWorkType = false;
            CurGeneral = new RDBGeneralSpace();
            DestGeneral = new RDBGeneralSpace();
            Main.UIManager.UIGeneral.SSprite_BG_Delegate.OnPress_Event = Main.UIManager.UIGeneral.OnTerminateMixtureAnimation;
            Main.UIManager.UIGeneral.SSprite_BG_Delegate.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, -500f);
            
        }

        /// <summary>
        /// Restores OnCloseClick as the background press handler and moves the collider centre back
        /// to the origin, besides resetting the animation fields.
        /// </summary>
        public void Clear()
        {
            CurWorkType = false;
            CurGeneral = new RDBGeneralSpace();
            DestGeneral = new RDBGeneralSpace();
            Main.UIManager.UIGeneral.SSprite_BG_Delegate.OnPress_Event = Main.UIManager.UIGeneral.OnCloseClick;
            Main.UIManager.UIGeneral.SSprite_BG_Delegate.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, 0f);
        }
    }
    
    /// <summary>
    /// One item in the general list: a button with icon, background and level label found under a
    /// root object. Index identifies the shown data and Id selects the table row used for the icon
    /// and background color.
    /// </summary>
    [Serializable]
    public class GeneralContentView
    {
        /// <summary>
        /// Data index of the general this view shows; 0 marks the view as empty, as isEmpty
        /// reports.
        /// </summary>
        protected ushort _Index;
        /// <summary>
        /// Table id of the shown general; setting it to 0 through the Id property hides the icon
        /// and level label.
        /// </summary>
        protected ushort _Id;
        
        [SerializeField]
        protected UIButtonDelegate _btnIconDelegate;
        [SerializeField]
        protected TweenScale _btnIconTweenScale;
        [SerializeField]
        protected UISprite _spriteIconBG;
        [SerializeField]
        protected UISprite _spriteIconBG_SW;
        [SerializeField]
        protected UISprite _spriteIcon;
        [SerializeField]
        protected UILabel _labelLv;
        


        /// <summary>
        /// Lets a derived constructor run without the root check and Init call, so it can assign
        /// root itself before calling Init.
        /// </summary>
        public GeneralContentView() { }

        /// <summary>
        /// Requires a non-null root and throws ArgumentNullException otherwise; Index and Id start
        /// at 0 and Init binds the child widgets, so the view is usable as soon as it is built.
        /// </summary>
        public GeneralContentView(GameObject root)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            this.root = root;
            this._Index = 0;
            this._Id = 0;
            this.Init();
        }


        /// <summary>
        /// Raised with this view as its argument, both by a real button click and by ClickActivate.
        /// </summary>
        public event GeneralContentClickEventHandler Click;
        
        public ushort Index
        {
            get { return this._Index; }

            set { this._Index = value; }
        }

        /// <summary>
        /// Checks Index only, so a view whose Id is set while Index stays 0 still reports empty.
        /// </summary>
        public bool isEmpty
        {
            get { return this._Index == 0; }
        }

        /// <summary>
        /// The setter always ends with _Id equal to value. An Id of 0 hides the icon and label; any
        /// other Id looks up the general's NpcID and shows the sprite named P plus three digits,
        /// e.g. NpcID 7 gives P007.
        /// </summary>
        public ushort Id
        {
            get { return this._Id; }

            set
            {
                if (this._Id != value)
                {
                    this._Id = value;
                }

                if (this._Id == 0)
                {
                    this.Hide();
                }
                else
                {
                    GlobalFunction.SetSprite(
                        _spriteIcon, string.Format("P{0:000}"
                        , Main.TableManager.GetGeneralData(this._Id).NpcID), string.Empty);
                }
            }
        }

        /// <summary>
        /// Read-only accessors expose the widgets bound in Init; the fields can also be filled
        /// through Unity serialization.
        /// </summary>
        public UIButtonDelegate btnIconDelegate { get { return this._btnIconDelegate; } }

        public TweenScale btnIconTweenScale { get { return this._btnIconTweenScale; } }

        public UISprite spriteIconBG { get { return this._spriteIconBG; } }

        public UISprite spriteIconBG_SW { get { return this._spriteIconBG_SW; } }

        public UISprite spriteIcon { get { return this._spriteIcon; } }

        public UILabel labelLv { get { return this._labelLv; } }

        /// <summary>
        /// Protected setter so constructors of derived views can assign the root before Init runs.
        /// </summary>
        public GameObject root { get; protected set; }
        

        /// <summary>
        /// Binds child widgets by name under root. The button delegate must be fetched first,
        /// because the icon and both background sprites are searched under its GameObject rather
        /// than under root.
        /// </summary>
        public virtual void Init()
        {
            GlobalFunction.FetchComponent(root, ref this._btnIconDelegate, UI_General.Name_GeneralContent_Btn_General);
            GlobalFunction.FetchComponent(root, ref this._btnIconTweenScale, UI_General.Name_GeneralContent_Btn_General);

            GlobalFunction.FetchComponent(this._btnIconDelegate.gameObject
                , ref this._spriteIcon, UI_General.Name_GeneralContent_Sprite_General);
            GlobalFunction.FetchComponent(this._btnIconDelegate.gameObject
                , ref this._spriteIconBG, UI_General.Name_GeneralContent_Sprite_GeneralBG);
            GlobalFunction.FetchComponent(this._btnIconDelegate.gameObject
                , ref this._spriteIconBG_SW, UI_General.Name_GeneralContent_Sprite_GeneralBG_SW);

            GlobalFunction.FetchComponent(root, ref this._labelLv, UI_General.Name_GeneralContent_Label_GeneralLV);

            // Routes the button's click into OnClick, which raises this view's Click event.
            this._btnIconDelegate.OnClick_Event = this.OnClick;

            // The SW background sprite starts hidden; only Tween_ZoomIn turns it on.
            GlobalFunction.SetActiveCarefully(this._spriteIconBG_SW.cachedGameObject, false);
        }

        /// <summary>
        /// Ignores sender and event arguments and raises Click with the view itself, if anyone has
        /// subscribed.
        /// </summary>
        protected void OnClick(object sender, object e)
        {
            if (Click != null)
            {
                Click(this);
            }
        }

        /// <summary>
        /// Raises Click as if the button had been pressed, so code can select a view without user
        /// input.
        /// </summary>
        public void ClickActivate()
        {
            if (Click != null)
            {
                Click(this);
            }
        }

        /// <summary>
        /// Setting Id to 0 hides the icon and label; Hide is then called once more and Tween_Reset
        /// returns the button to unit scale with the SW sprite hidden.
        /// </summary>
        public virtual void Clear()
        {
            this.Index = 0;
            this.Id = 0;
            this.Hide();
            this.Tween_Reset();
        }

        /// <summary>
        /// Toggles only the icon sprite and level label; the root, button and background stay as
        /// they are.
        /// </summary>
        public virtual void Show()
        {
            GlobalFunction.SetActiveCarefully(this._spriteIcon.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(this._labelLv.cachedGameObject, true);
        }

        public virtual void Hide()
        {
            GlobalFunction.SetActiveCarefully(this._spriteIcon.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(this._labelLv.cachedGameObject, false);
        }

        /// <summary>
        /// Marks the view as selected: background set to GeneralBgColor, a single scale tween from
        /// unit size to GeneralBtnZoomIn, and the SW sprite shown.
        /// </summary>
        public void Tween_ZoomIn()
        {
            this._spriteIconBG.color = UI_General.GeneralBgColor;
            this._btnIconTweenScale.from = Vector3.one;
            this._btnIconTweenScale.to = UI_General.GeneralBtnZoomIn;
            this._btnIconTweenScale.style = UITweener.Style.Once;
            this._btnIconTweenScale.Play(true);
            GlobalFunction.SetActiveCarefully(this._spriteIconBG_SW.cachedGameObject, true);
        }

        /// <summary>
        /// Reverses Tween_ZoomIn: the background goes back to the color for the general's class
        /// from the table, the tween runs from GeneralBtnZoomIn back to unit scale, and the SW
        /// sprite is hidden.
        /// </summary>
        public void Tween_ZoomOut()
        {
            this._spriteIconBG.color = GLOBALCONST.GENERAL_BG_COLOR[(int)Main.TableManager.GetGeneralData(this._Id).GeneralClass];
            this._btnIconTweenScale.from = UI_General.GeneralBtnZoomIn;
            this._btnIconTweenScale.to = Vector3.one;
            this._btnIconTweenScale.style = UITweener.Style.Once;
            this._btnIconTweenScale.Play(true);
            GlobalFunction.SetActiveCarefully(this._spriteIconBG_SW.cachedGameObject, false);
        }

        /// <summary>
        /// With from and to both set to unit scale, playing the tween snaps the button to normal
        /// size without visible motion, alongside the same color and SW reset as Tween_ZoomOut.
        /// </summary>
        public void Tween_Reset()
        {
            this._spriteIconBG.color = GLOBALCONST.GENERAL_BG_COLOR[(int)Main.TableManager.GetGeneralData(this._Id).GeneralClass];
            this._btnIconTweenScale.from = Vector3.one;
            this._btnIconTweenScale.to = Vector3.one;
            this._btnIconTweenScale.style = UITweener.Style.Once;
            this._btnIconTweenScale.Play(true);
            GlobalFunction.SetActiveCarefully(this._spriteIconBG_SW.cachedGameObject, false);
        }

        /// <summary>
        /// Order matters: Id is set before the background color because the color lookup reads _Id,
        /// and Show runs last to make the icon and level label visible.
        /// </summary>
        public void SetGeneral(ushort Index, ushort Id, byte Lv, byte classLevel)
        {
            this.Index = Index;
            this.Id = Id;
            // The level label is built from both the class level and the level, with an empty
            // string as the last argument.
            GlobalFunction.SetGeneralLv(this._labelLv, classLevel, Lv, true, string.Empty);
            this._spriteIconBG.color = GLOBALCONST.GENERAL_BG_COLOR[(int)Main.TableManager.GetGeneralData(this._Id).GeneralClass];
            this.Show();
        }
    }

    [Serializable]
    public sealed partial class GeneralLeaderContentView : GeneralContentView
    {
        /// <summary>
        /// Status sprite, fetched lazily by name on first access through spriteStatus unless
        /// serialization already filled it.
        /// </summary>
        [SerializeField]
        private UISprite _spriteStatus;
        [SerializeField]
        private UISprite _spriteStatusBg;

        /// <summary>
        /// Calls the parameterless base constructor to skip its checks, then repeats the same root
        /// check, field reset and Init call.
        /// </summary>
        public GeneralLeaderContentView(GameObject root)
            : base()
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            this.root = root;
            this._Index = 0;
            this._Id = 0;
            this.Init();
        }

        /// <summary>
        /// Fetches the status sprite under root the first time it is read and caches it. Unity's
        /// overloaded null check also makes a destroyed sprite fetch again.
        /// </summary>
        public UISprite spriteStatus
        {
            get
            {
                if (this._spriteStatus == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref this._spriteStatus, UI_General.Name_GeneralContent_Sprite_GeneralLeaderStatus);
                }

                return this._spriteStatus;
            }
        }

        /// <summary>
        /// Same lazy fetch-and-cache pattern as spriteStatus, applied to the status background
        /// sprite.
        /// </summary>
        public UISprite spriteGeneralStatusBg
        {
            get
            {
                if (this._spriteStatusBg == null)
                {
                    GlobalFunction.FetchComponent(this.root, ref this._spriteStatusBg, UI_General.Name_GeneralContent_Sprite_GeneralLeaderStatusBg);
                }

                return this._spriteStatusBg;
            }
        }
    }
}
