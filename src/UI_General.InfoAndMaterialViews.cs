/*
 * Builds the reusable views that UI_General fills for each slot: a leader icon with an Atk/Def
 * status badge, info rows made of an icon and a text, attribute rows that count a number up over
 * time, clickable skill rows, and material slots for upgrade and mixture. Each view is bound to an
 * existing GameObject tree, either by searching child names through GlobalFunction.FetchComponent
 * or by receiving the widgets directly. It is then filled through SetData or SetMaterial and reset
 * through Clear. An empty string hides the matching widget instead of showing blank text. Clicks
 * on skill and material views go from a UIButtonDelegate through the view's OnClick to its Click
 * event, which passes the view itself.
 */
using System;
using UnityEngine;

public sealed partial class UI_General : UIBase
{
    #region DELEGATE
    /// <summary>
    /// Handlers receive the view that was clicked, so one method can serve every slot and read that
    /// slot's own data.
    /// </summary>
    public delegate void GeneralContentClickEventHandler(GeneralContentView whichGeneral);
    public delegate void MaterialContentClickEventHandler(MaterialContentView whichMaterial);
    public delegate void GeneralSkillContentClickEventHandler(GeneralSkillContentView whichSkill);

    #endregion
    
    #region ENUM
    /// <summary>
    /// Values run in order from 0. SetDefaultMaterial branches only on UpgradeMaterial and
    /// MixtureMaterial; any other value leaves the level label as it was.
    /// </summary>
    public enum EContentType
    {
        General = 0,
        GeneralLeader,

        GeneralBase,
        MainInfoGeneral,
        MainInfoDFSkill,
        MainInfoAtk,

        GeneralInfoGeneral,
        GeneralInfoAttribute,
        GeneralInfoSkill,

        UpgradeGeneral,
        UpgradeMaterial,

        MixtureBase,
        MixtureMaterial,
    }

    public enum ETabType
    {
        Main = 0,
        Info,
        Upgrade,
        Mixture,
    }
    #endregion

    #region Class
    public sealed partial class GeneralLeaderContentView : GeneralContentView
    {
        #region PROPERTIES

        #endregion

        #region METHODS
        /// <summary>
        /// The button and its tween are looked up by name under root. The icon, background, level
        /// label and status sprites are looked up under the button's own GameObject, so the button
        /// lookup has to succeed first. OnClick is then subscribed to the button.
        /// </summary>
        public override void Init()
        {
            GlobalFunction.FetchComponent<UIButtonDelegate>(root, ref _btnIconDelegate, UI_General.Name_GeneralContent_Btn_GeneralLeader);
            GlobalFunction.FetchComponent<TweenScale>(root, ref _btnIconTweenScale, UI_General.Name_GeneralContent_Btn_GeneralLeader);
            GlobalFunction.FetchComponent<UISprite>(_btnIconDelegate.gameObject, ref _spriteIcon, UI_General.Name_GeneralContent_Sprite_GeneralLeader);
            GlobalFunction.FetchComponent<UISprite>(_btnIconDelegate.gameObject, ref _spriteIconBG, UI_General.Name_GeneralContent_Sprite_GeneralLeaderBG);
            GlobalFunction.FetchComponent<UILabel>(_btnIconDelegate.gameObject, ref _labelLv, UI_General.Name_GeneralContent_Label_GeneralLeaderLV);
            GlobalFunction.FetchComponent<UISprite>(_btnIconDelegate.gameObject, ref _spriteStatus, UI_General.Name_GeneralContent_Sprite_GeneralLeaderStatus);
            GlobalFunction.FetchComponent<UISprite>(_btnIconDelegate.gameObject, ref _spriteStatusBg, UI_General.Name_GeneralContent_Sprite_GeneralLeaderStatusBg);
            btnIconDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnClick);
        }
        /// <summary>
        /// Zeroes Index and Id and hides the view, then still applies Status, so the badge is
        /// already correct when the view is shown again.
        /// </summary>
        public void Clear(EGeneralStatus Status)
        {
            Index = 0;
            Id = 0;

            Hide();
            SetStatus(Status);
        }

        public override void Show()
        {
            base.Show();
        }
        public override void Hide()
        {
            base.Hide();
        }
        /// <summary>
        /// Stores Index and Id, writes the level text from classLevel and Lv, updates the badge and
        /// shows the view. The last SetGeneralLv argument is true here but false in
        /// MaterialContentView.SetMaterial.
        /// </summary>
        public void SetGeneral(ushort Index, ushort Id, byte Lv, byte classLevel, EGeneralStatus Status)
        {
            this.Index = Index;
            this.Id = Id;

            GlobalFunction.SetGeneralLv(_labelLv, classLevel, Lv, true);
			
            SetStatus(Status);
            Show();
        }
        /// <summary>
        /// Rest hides both the badge and its background. Atk and Def show both and give them the
        /// same sprite name. Any other status leaves both as they were.
        /// </summary>
        public void SetStatus(EGeneralStatus Status)
        {
            switch (Status)
            {
                case EGeneralStatus.Rest:
                    {
                        GlobalFunction.SetActiveCarefully(_spriteStatus.cachedGameObject, false);
                        GlobalFunction.SetActiveCarefully(_spriteStatusBg.cachedGameObject, false);
                    }
                    break;
                case EGeneralStatus.Atk:
                    {
                        GlobalFunction.SetActiveCarefully(_spriteStatus.cachedGameObject, true);
                        GlobalFunction.SetActiveCarefully(_spriteStatusBg.cachedGameObject, true);

                        GlobalFunction.SetSprite(_spriteStatus, "AC016");
                        GlobalFunction.SetSprite(_spriteStatusBg, "AC016");
                    }
                    break;
                case EGeneralStatus.Def:
                    {
                        GlobalFunction.SetActiveCarefully(_spriteStatus.cachedGameObject, true);
                        GlobalFunction.SetActiveCarefully(_spriteStatusBg.cachedGameObject, true);

                        GlobalFunction.SetSprite(_spriteStatus, "AC009");
                        GlobalFunction.SetSprite(_spriteStatusBg, "AC009");
                    }
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Pairs one sprite and one label found by name under root. Derived views add more widgets and
    /// reuse SetData, Hide and Show for this pair.
    /// </summary>
    [Serializable]
    public class InfoContentView
    {
        [SerializeField] protected UISprite _infoIcon;
        [SerializeField] protected UILabel _infoLabel;

        #region PROPERTIES
        public UISprite Icon
        {
            get { return _infoIcon; }
        }
        public UILabel label
        {
            get { return _infoLabel; }
        }

        public GameObject root { get; protected set; }
        #endregion

        #region METHODS

        /// <summary>
        /// Leaves root unset. Derived constructors run this implicitly, then assign root themselves
        /// before calling their own Init.
        /// </summary>
        public InfoContentView()
        {

        }
        public InfoContentView(GameObject root, string iconName, string labelName)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            this.root = root;
            Init(iconName, labelName);
        }

        /// <summary>
        /// Searches under root, so root must already be assigned, as the constructors do.
        /// </summary>
        public virtual void Init(string iconName, string labelName)
        {
            GlobalFunction.FetchComponent<UISprite>(root, ref _infoIcon, iconName);
            GlobalFunction.FetchComponent<UILabel>(root, ref _infoLabel, labelName);
        }

        /// <summary>
        /// Same lookup, but under a given child object, for widgets that sit under a button rather
        /// than directly under root.
        /// </summary>
        public virtual void Init(GameObject child, string iconName, string labelName)
        {
            GlobalFunction.FetchComponent<UISprite>(child, ref _infoIcon, iconName);
            GlobalFunction.FetchComponent<UILabel>(child, ref _infoLabel, labelName);
        }

        /// <summary>
        /// Only string.Empty hides a widget; any other value, null included, takes the visible
        /// branch. For example SetData("", "Atk 10") hides the icon and shows the label with that
        /// text.
        /// </summary>
        public void SetData(string IconName, string labelName)
        {
            if (IconName == string.Empty)
            {
                GlobalFunction.SetActiveCarefully(_infoIcon.cachedGameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(_infoIcon.cachedGameObject, true);
                GlobalFunction.SetSprite(_infoIcon, IconName);
            }

            if (labelName == string.Empty)
            {
                GlobalFunction.SetActiveCarefully(_infoLabel.cachedGameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(_infoLabel.cachedGameObject, true);
                _infoLabel.text = labelName;
            }
        }

        /// <summary>
        /// Hides both widgets without clearing their sprite or text, so a later Show displays the
        /// previous content again.
        /// </summary>
        public virtual void Clear()
        {
            Hide();
        }
        
        public void Hide()
        {
            GlobalFunction.SetActiveCarefully(_infoLabel.cachedGameObject, false);
            GlobalFunction.SetActiveCarefully(_infoIcon.cachedGameObject, false);
        }
        public void Show()
        {
            GlobalFunction.SetActiveCarefully(_infoLabel.cachedGameObject, true);
            GlobalFunction.SetActiveCarefully(_infoIcon.cachedGameObject, true);
        }
        #endregion
    }

    /// <summary>
    /// Extends the info pair with a second icon, an arrow icon, a value label and a title label. It
    /// can count the value label up from one number to another over several frames.
    /// </summary>
    public sealed class AttributeContentView : InfoContentView
    {

        /// <summary>
        /// The Time.time after which AnimationUpdate may take its next step, and the gap in seconds
        /// between steps.
        /// </summary>
        [SerializeField] private float _AnimationCurrentTime;
        [SerializeField] private float _AnimationUpdateTime;

        /// <summary>
        /// The amount added per step, the target value and the value currently shown.
        /// </summary>
        [SerializeField] private int _AnimationSpeed;
        [SerializeField] private int _AnimationEndValue;
        [SerializeField] private int _AnimationCurrentValue;
        [SerializeField] private UISprite _Icon; 
        [SerializeField] private UISprite _plusIcon; 
        [SerializeField] private UILabel _label;
        [SerializeField] private UILabel _labelTitle;
        #region PROPERTIES
        /// <summary>
        /// These properties share names with the base Icon and label but return this class's own
        /// widgets. Code that holds the view as InfoContentView gets the base pair instead.
        /// </summary>
        public UISprite Icon
        {
            get { return _Icon; }
        }
        public UISprite plusIcon
        {
            get { return _plusIcon;}
        }
        public UILabel label
        {
            get { return _label; }
        }

        public UILabel labelTitle
        {
            get { return _labelTitle;}
        }

        #endregion
        #region METHODS
        /// <summary>
        /// The base parameterless constructor runs first and does nothing, so root is set here
        /// before Init searches under it.
        /// </summary>
        public AttributeContentView(GameObject root, string iconName1, string iconName2, string iconName3, string labelName1, string labelName2, string labelName3)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            this.root = root;
            Init(iconName1, iconName2, iconName3, labelName1, labelName2, labelName3);
        }

        /// <summary>
        /// Base Init binds the first icon and label. The animation state is then zeroed, so
        /// AnimationUpdate does nothing until SetAnimation is called. The arrow icon is searched
        /// under the child named Tween_GeneralInfo_UpArrow, not directly under root.
        /// </summary>
        public void Init(string iconName1, string iconName2, string iconName3, string labelName1, string labelName2, string labelName3)
        {
            base.Init(iconName1, labelName1);

            _AnimationCurrentTime = 0.0f;
            _AnimationUpdateTime = 0.0f;

            _AnimationSpeed = 0;
            _AnimationEndValue = 0;
            _AnimationCurrentValue = 0;

            GlobalFunction.FetchComponent<UISprite>(root, ref _Icon, iconName2);
            GlobalFunction.FetchComponent<UISprite>(Extension.FindChild(root, "Tween_GeneralInfo_UpArrow").gameObject, ref _plusIcon, iconName3);
            GlobalFunction.FetchComponent<UILabel>(root, ref _label, labelName2);
            GlobalFunction.FetchComponent<UILabel>(root, ref _labelTitle, labelName3);
        }

        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Meant to be called every frame. It stops once the current value reaches the end value
        /// and waits until Time.time passes the stored step time. Each step pushes the step time
        /// forward by the update gap, adds the speed and writes the value.
        /// </summary>
        public void AnimationUpdate()
        {
            if (_AnimationCurrentValue >= _AnimationEndValue) return;

            if (_AnimationCurrentTime > Time.time) return;
            _AnimationCurrentTime = Time.time + _AnimationUpdateTime;
            _AnimationCurrentValue += _AnimationSpeed;
            // If the last step overshoots, the text shows the end value instead. For example, a
            // current value of 102 against an end of 101 shows 101.
            _label.text = _AnimationCurrentValue >= _AnimationEndValue ? string.Format(":{0}", _AnimationEndValue.ToString()) : string.Format(":{0}", _AnimationCurrentValue.ToString());
        
        }

        /// <summary>
        /// Steps every 0.05 s, so animationTime / 0.05 steps cover the range, and the step size is
        /// rounded up. For example, 1 s from 0 to 100 gives 20 steps of 5. From 0 to 101 the speed
        /// is ceil(5.05) = 6, which reaches 102 after 17 steps and shows 101. If endValue is not
        /// above startValue, AnimationUpdate returns at once. The step time is not reset, so the
        /// first step fires as soon as Time.time passes the previously stored time.
        /// </summary>
        public void SetAnimation(float animationTime, int startValue, int endValue)
        {
            _AnimationUpdateTime = 0.05f;
            _AnimationSpeed = Mathf.CeilToInt((float)(endValue - startValue) / (animationTime / _AnimationUpdateTime));
            _AnimationCurrentValue = startValue;
            _AnimationEndValue = endValue;
        }

        /// <summary>
        /// The base SetData fills the first icon and the base label with farLabelName. The rest set
        /// the second icon, the title and the value label, hiding each one given string.Empty.
        /// Awoken shows the arrow and colours the value label RedColor; otherwise the arrow is
        /// hidden and the label uses CrimsonColor.
        /// </summary>
        public void SetData(string iconName1, string iconName2, string titleName, string nearLabelName, string farLabelName, bool Awoken)
        {
            SetData(iconName1, farLabelName);

            if (iconName2 == string.Empty)
            {
                GlobalFunction.SetActiveCarefully(_Icon.cachedGameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(_Icon.cachedGameObject, true);
                GlobalFunction.SetSprite(_Icon, iconName2);
            }

            if (titleName == string.Empty)
            {
                GlobalFunction.SetActiveCarefully(_labelTitle.cachedGameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(_labelTitle.cachedGameObject, true);
                _labelTitle.text = titleName;
            }

            if (nearLabelName == string.Empty)
            {
                GlobalFunction.SetActiveCarefully(_label.cachedGameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(_label.cachedGameObject, true);
                _label.text = nearLabelName;
            }

            if (Awoken == true)
            {
                GlobalFunction.SetActiveCarefully(_plusIcon.cachedGameObject, true);
                _label.color = RedColor;
            }
            else
            {
                GlobalFunction.SetActiveCarefully(_plusIcon.cachedGameObject, false);
                _label.color = CrimsonColor;
            }
        }

        #endregion
    }

    /// <summary>
    /// A skill row whose widgets all sit under a button found by name under root. A click on that
    /// button raises Click with this view.
    /// </summary>
    public sealed class GeneralSkillContentView : InfoContentView
    {
        [SerializeField] private UIButtonDelegate _btnDelegate;
        [SerializeField] private UISprite _Icon;
		[SerializeField] private UILabel _labelTarget;

        #region EVENT HANDLER
        public event GeneralSkillContentClickEventHandler Click;
        #endregion
        #region PROPERTIES
        public UIButtonDelegate btnDelegate
        {
            get { return _btnDelegate; }
        }

        public UISprite Icon
        {
            get { return _Icon; }
        }

		public UILabel labelTarget
		{
			get{ return _labelTarget; }
		}
        #endregion

        #region METHODS
        public GeneralSkillContentView(GameObject root, string btnName, string iconName1, string iconName2, string labelName, string targetName)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            this.root = root;
            Init(btnName, iconName1, iconName2, labelName, targetName);
        }

        /// <summary>
        /// The button is fetched first because the base pair, the second icon and the target label
        /// are all searched under the button's GameObject. The handler is assigned with =, so it
        /// replaces any handler already on the button instead of adding to it.
        /// </summary>
        public void Init(string btnName, string iconName1, string iconName2, string labelName,string targetName)
        {
            GlobalFunction.FetchComponent<UIButtonDelegate>(root, ref _btnDelegate, btnName);
            base.Init(_btnDelegate.gameObject, iconName1, labelName);
            GlobalFunction.FetchComponent<UISprite>(_btnDelegate.gameObject, ref _Icon, iconName2);
			GlobalFunction.FetchComponent<UILabel>(_btnDelegate.gameObject, ref _labelTarget, targetName);

            _btnDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(OnClick);
        }

        /// <summary>
        /// Shows only the base label, with level text built from the N2 value of GetParm(76). Both
        /// icons and the target label are hidden, and the icon colour is not touched because the
        /// first icon name is empty.
        /// </summary>
        public override void Clear()
        {
            SetData(Color.white, string.Empty, string.Empty, string.Format("Lv{0} ???", Main.TableManager.GetParm(76).N2), string.Empty);
        }

        /// <summary>
        /// SortNum 0 gives the same level text as Clear(); any other value shows a row of dashes.
        /// Both cases set the second icon to iconName and hide the first icon and the target label.
        /// </summary>
        public void Clear(byte SortNum, string iconName)
        {
            if (SortNum == 0)
            {
                SetData(Color.white, string.Empty, iconName, string.Format("Lv{0} ???", Main.TableManager.GetParm(76).N2), string.Empty);
            }
            else
            {
                SetData(Color.white, string.Empty, iconName, "－－－－－－－", string.Empty);
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void OnClick(object sender, object e)
        {
            if (null != Click)
            {
                Click(this);
            }
        }

        /// <summary>
        /// Each widget is hidden when its string is string.Empty. iconColor is applied only when
        /// the first icon is shown, so a hidden icon keeps its previous colour. The target label
        /// gets its text before it is activated.
        /// </summary>
        public void SetData(Color iconColor, string iconName1, string iconName2, string labelName,string targetName)
        {
            if (iconName1 == string.Empty)
            {
                GlobalFunction.SetActiveCarefully(_infoIcon.cachedGameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(_infoIcon.cachedGameObject, true);
                GlobalFunction.SetSprite(_infoIcon, iconName1);
                _infoIcon.color = iconColor;
            }

            if (labelName == string.Empty)
            {
                GlobalFunction.SetActiveCarefully(_infoLabel.cachedGameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(_infoLabel.cachedGameObject, true);
                _infoLabel.text = labelName;
            }

            if (iconName2 == string.Empty)
            {
                GlobalFunction.SetActiveCarefully(_Icon.cachedGameObject, false);
            }
            else
            {
                GlobalFunction.SetActiveCarefully(_Icon.cachedGameObject, true);
                GlobalFunction.SetSprite(_Icon, iconName2);
            }

            if (targetName == string.Empty)
            {
                GlobalFunction.SetActiveCarefully(_labelTarget.cachedGameObject, false);
            }
            else
            {
                _labelTarget.text = targetName;
                GlobalFunction.SetActiveCarefully(_labelTarget.cachedGameObject, true);
            }
        }
        #endregion
    }

    /// <summary>
    /// A material slot that receives its widgets directly. Index and Id start at 0 and are reset by
    /// Clear and SetDefaultMaterial.
    /// </summary>
    [Serializable]
    public class MaterialContentView
    {
        protected ushort _Index;
        protected ushort _Id;
        [SerializeField]
        protected UIButtonDelegate _btnDelegate;
        [SerializeField]
        protected UISprite _spriteClass;
        [SerializeField]
        protected UISprite _spriteIcon;
        [SerializeField]
        protected UILabel _labelLv;
        #region PROPERTIES
        public ushort Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        /// <summary>
        /// Depends only on Index, so Index 0 counts as empty whatever Id holds.
        /// </summary>
        public bool isEmpty
        {
            get { return _Index == 0; }
        }
        public ushort Id
        {
            get { return _Id; }
            // Every assignment refreshes the icon, even when the value is unchanged. 0 hides it;
            // otherwise the sprite name is P followed by the general's NpcID padded to three
            // digits, so NpcID 7 gives P007.
            set
            {
                if (_Id != value)
                {
                    _Id = value;
                }

                if (_Id == 0)
                {
                    GlobalFunction.SetActiveCarefully(_spriteIcon.cachedGameObject, false);
                }
                else
                {
                    GlobalFunction.SetActiveCarefully(_spriteIcon.cachedGameObject, true);
                    GlobalFunction.SetSprite(_spriteIcon, string.Format("P{0:000}", Main.TableManager.GetGeneralData(_Id).NpcID));
                }
            }
        }
        public UIButtonDelegate btnDelegate
        {
            get { return _btnDelegate; }
        }
        public UISprite spriteClass
        {
            get { return _spriteClass; }
        }
        public UISprite spriteIcon
        {
            get { return _spriteIcon; }
        }
        public UILabel labelLv
        {
            get { return _labelLv; }
        }

        public GameObject root { get; protected set; }

        #endregion

        #region EVENT HANDLER
        public event MaterialContentClickEventHandler Click;
        #endregion

        #region METHODS
        /// <summary>
        /// Lets derived classes set root themselves, as UpgradeMaterialContentView does.
        /// </summary>
        public MaterialContentView()
        { }
        public MaterialContentView(GameObject root, UIButtonDelegate btnDelegate, UISprite icon, UISprite level, UILabel lv)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            this.root = root;
            _Index = 0;
            _Id = 0;

            Init(btnDelegate, icon, level, lv);
        }

        /// <summary>
        /// Takes the widgets directly instead of searching by name. btnDelegate must not be null
        /// because its click event is subscribed with +=, and calling Init twice on one button
        /// raises Click twice per click.
        /// </summary>
        public void Init(UIButtonDelegate btnDelegate, UISprite icon, UISprite level, UILabel lv)
        {
            _btnDelegate = btnDelegate;
            _spriteIcon = icon;
            _spriteClass = level;
            _labelLv = lv;

            _btnDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(OnClick);
        }

        protected void OnClick(object sender, object e)
        {
            if (null != Click)
            {
                Click(this);
            }
        }

        /// <summary>
        /// Hides first, then zeroes Index and Id. The Id setter hides the icon again and needs
        /// spriteIcon to be set, unlike Hide, which skips null widgets.
        /// </summary>
        public virtual void Clear()
        {
            Hide();
            Index = 0;
            Id = 0;
        }
        
        public void Hide()
        {
            if (spriteIcon != null) GlobalFunction.SetActiveCarefully(spriteIcon.cachedGameObject, false);
            if (spriteClass != null) GlobalFunction.SetActiveCarefully(spriteClass.cachedGameObject, false);
            if (labelLv != null) GlobalFunction.SetActiveCarefully(labelLv.cachedGameObject, false);
        }
        public void Show()
        {
            if (spriteIcon != null) GlobalFunction.SetActiveCarefully(spriteIcon.cachedGameObject, true);
            if (spriteClass != null) GlobalFunction.SetActiveCarefully(spriteClass.cachedGameObject, true);
            if (labelLv != null) GlobalFunction.SetActiveCarefully(labelLv.cachedGameObject, true);
        }
        
        /// <summary>
        /// Setting Id also picks the icon sprite. The class sprite comes from classLevel, and the
        /// view is shown last.
        /// </summary>
        public virtual void SetMaterial(ushort Index, ushort Id, byte Lv, byte classLevel)
        {
            this.Index = Index;
            this.Id = Id;

            GlobalFunction.SetGeneralLv(_labelLv, classLevel, Lv, false);

            GlobalFunction.SetSprite(spriteClass, GlobalFunction.GetGeneralClassNameByLevel(classLevel));

            Show();
        }

        /// <summary>
        /// Show runs first, then Id = 0 hides the icon again, which leaves the class sprite and
        /// level label visible. UpgradeMaterial writes "Lv" plus lv, MixtureMaterial hides the
        /// label, and other types leave it visible with its old text. The class sprite is set from
        /// level even when labelLv is null.
        /// </summary>
        public virtual void SetDefaultMaterial(byte level, byte lv, EContentType tmpType)
        {
            Show();
            Index = 0;
            Id = 0;

            if (labelLv != null)
            {
                switch (tmpType)
                {
                    case EContentType.UpgradeMaterial:
                        _labelLv.text = string.Format("Lv{0}", lv);
                        GlobalFunction.SetActiveCarefully(labelLv.cachedGameObject, true);
                        break;
                    case EContentType.MixtureMaterial:
                        GlobalFunction.SetActiveCarefully(labelLv.cachedGameObject, false);
                        break;
                }
            }

            GlobalFunction.SetSprite(spriteClass, GlobalFunction.GetGeneralClassNameByLevel(level));
        }
        #endregion
    }
    
    /// <summary>
    /// Adds a background sprite and a plus sprite to the material slot. Their sprite, colour and
    /// visibility differ between a cleared slot, a filled slot and a default placeholder.
    /// </summary>
    public sealed class UpgradeMaterialContentView : MaterialContentView
    {
        [SerializeField]
        private UISprite _spriteBg = null;
        [SerializeField]
        private UISprite _spritePlus = null;

        #region PROPERTIES
        public UISprite spriteBg
        {
            get { return _spriteBg; }
        }

        public UISprite spritePlus
        {
            get { return _spritePlus; }
        }
        #endregion

        #region METHODS
        public UpgradeMaterialContentView(GameObject root, UIButtonDelegate btnDelegate, UISprite icon, UISprite level, UILabel lv, UISprite bg, UISprite plus)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            this.root = root;
            _Index = 0;
            _Id = 0;

            Init(btnDelegate, icon, level, lv, bg, plus);
        }

        /// <summary>
        /// Calls the base Init first, which subscribes the click, and then stores the two extra
        /// sprites.
        /// </summary>
        public void Init(UIButtonDelegate btnDelegate, UISprite icon, UISprite level, UILabel lv, UISprite bg, UISprite plus)
        {
            Init(btnDelegate, icon, level, lv);
            _spriteBg = bg;
            _spritePlus = plus;
        }

        /// <summary>
        /// After the base reset, the background switches to BOD_30 with the
        /// GENERAL_GARY_BACKGROUND_COLOR tint, and the plus sprite is hidden.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            GlobalFunction.SetSprite(_spriteBg, "BOD_30");
            _spriteBg.color = GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
            GlobalFunction.SetActiveCarefully(spritePlus.cachedGameObject, false);
        }
        /// <summary>
        /// The background colour is GENERAL_BG_COLOR indexed by the GeneralClass of Id's table
        /// entry, so that class value must be a valid index into the array.
        /// </summary>
        public override void SetMaterial(ushort Index, ushort Id, byte Lv, byte level)
        {
            base.SetMaterial(Index, Id, Lv, level);

            GlobalFunction.SetSprite(_spriteBg, "BOD_007");
            _spriteBg.color = GLOBALCONST.GENERAL_BG_COLOR[Main.TableManager.GetGeneralData(Id).GeneralClass];
            GlobalFunction.SetActiveCarefully(spritePlus.cachedGameObject, false);
        }

        /// <summary>
        /// Unlike SetMaterial, this shows the plus sprite. The colour lookup uses the current Id,
        /// which the base call has just set to 0.
        /// </summary>
        public override void SetDefaultMaterial(byte level, byte lv, EContentType tmpType)
        {
            base.SetDefaultMaterial(level, lv, tmpType);

            GlobalFunction.SetSprite(_spriteBg, "BOD_007");
            _spriteBg.color = GLOBALCONST.GENERAL_BG_COLOR[Main.TableManager.GetGeneralData(Id).GeneralClass];
            GlobalFunction.SetActiveCarefully(spritePlus.cachedGameObject, true);
        }
        #endregion
    }
    #endregion
}
