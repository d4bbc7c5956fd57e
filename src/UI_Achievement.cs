/*
 * Builds and drives the achievement window, with one cloned cell per achievement group in a
 * scrollable grid. Awake first links the serialized fields by child object name; Init then stores
 * the prototype cell's child names in static fields. The nested cell class uses those names to
 * find its own widgets inside each clone, so Init must finish before any cell is built.
 * LoadAchieveData creates or refreshes the cells. Each cell works out its claimed level from save
 * flags and shows progress, stars and a claim button. Clicking a cell fills the shared description
 * and reward area, and Open scrolls to the newest unclaimed achievement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_Achievement : UIBase
{
    /// <summary>
    /// Scroll threshold used by SetAchievementShowPos: groups below 6 leave the list at the top,
    /// and groups in the last 6 move it to the end.
    /// </summary>
    private const int SHOW_IN_SCREEN = 6;
    /// <summary>
    /// Cached group count; 0 means it has not been read yet, and SetAchievementShowPos fills it on
    /// first use.
    /// </summary>
    private int TATAL_ACHIEVEMENT_GROUP = 0;
    #region - Components -
    #region - GameObject/Transform   -
    /// <summary>
    /// StartComponentLinks fills the public widget fields by matching child object names, so they
    /// refer to the prefab's own objects and never to cloned cells.
    /// </summary>
    public UIDragPanelContents DragBox;
    public UIPanel Pnl_List;
    public UIDraggablePanel Pnl_List_Draggable;
    public UIGrid Grid_List;
    #region - Achievement Image -
    /// <summary>
    /// The fields from here on belong to the prototype cell that LoadAchieveData clones; their
    /// object names are what each clone is searched by.
    /// </summary>
    public UIDragPanelContents CellDragPanelContents;
    public UIButton Btn_Cell;
    public UIButtonScale Btn_Cell_Scale;
    public UIButtonOffset Btn_Cell_Offset;
    public UIButtonSound Btn_Cell_Sound;
    public UIButtonDelegate Btn_Cell_Delegate;
    public UIDragPanelContents Btn_Cell_DragPnlContents;
    public UIButton Btn_Get;                                            //進行取得成就按鈕
    public UIButtonScale Btn_Get_Scale;
    public UIButtonOffset Btn_Get_Offset;
    public UIButtonSound Btn_Get_Sound;
    public UIButtonDelegate Btn_Get_Delegate;
    public UILabel Lbl_Get_Text;
    public UISlicedSprite SSprite_Get_BG;
    public UILabel Lbl_Achieve_Text;
    public UISprite Sprite_Star_2;                                      //2星等亮點
    public UISprite Sprite_Star_1;                                      //1星等亮點
    public UISprite Sprite_Star_3;                                      //3星等亮點
    public UISlider Sld_Process;                                        //成就進度條
    public UILabel Lbl_ProcessStr;                                      //進度條文字
    public UISlicedSprite SSprite_Process_BG;                           //進度條槽
    public UISlicedSprite SSprite_Process_FG;                           //進度條條
    public UISprite SSprite_CellBtnB;                                   //Cell背景
    public UISprite SSprite_ItemIcon;
    public UIPanel Pnl_Window;                                          //成就視窗
    public UISprite SSprite_RewardItemB;                                //獎勵物品背景
    public UISprite SSprite_RewardItemIcon;
    public UILabel Lbl_RewardItemNums;
    public UILabel Lbl_Description;
    public UILabel Lbl_EmptyHint;
    public UILabel Lbl_RewardRubyNum;
    public UISprite SSprite_RewardRubyIcon;
    public UISprite SSprite_PanelB1;                                    //左側報酬欄位背景
    public UISprite SSprite_PanelB2;                                    //右側說明欄位背景
    public UIButton Btn_Back;                                           //返回按鈕
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;
    public UISlicedSprite SSprite_BackB;                                //返回按鈕背景
    public UISprite SSprite_FoodIcon;
    public UILabel Lbl_FoodNumber;
    public UISprite SSprite_RubyIcon;
    public UILabel Lbl_RubyNumber;
    public UISprite SSprite_StoneIcon;
    public UILabel Lbl_StoneNumber;
    #endregion

    //標誌
    public UILabel Lbl_Title;
    public UISprite SSprite_Title;
    #endregion
    /// <summary>
    /// Click handler on the background sprite; Init wires it to close the window, like the back
    /// button.
    /// </summary>
    public UIButtonDelegate SSprite_BBG_Delegate;
    #region - UIAtlas        -
    #endregion
    public UISprite Sprite_Light;
    public UILabel Lbl_ResChgObj;
    public UISprite Sprite_ResChgObj;

    #region - Nested Class -
    /// <summary>
    /// Signature of the cell click event; the handler receives the cell that was clicked.
    /// </summary>
    protected delegate void CellEventHandler(__Cell whichCell);
    /// <summary>
    /// Wraps one cloned cell object and one achievement group. Child widgets are looked up lazily
    /// by the static names that Init sets, and level data is read fresh from the table on each
    /// access.
    /// </summary>
    protected class __Cell
    {
        private GameObject _root;
        /// <summary>
        /// Group key passed to the table lookups in Data and OnGetClick.
        /// </summary>
        private byte _groupID = 0;
        /// <summary>
        /// Cached widgets stay null until their property first runs a lookup; after that the found
        /// component is reused.
        /// </summary>
        private UIButton _cellBtn = null;
        private UIButtonDelegate _cellBtnDelegate = null;
        private UISprite _cellBtnBG = null;
        private UIButton _btnGet = null;
        private UIButtonDelegate _btnGetDelegate = null;
        private UISprite _star1Pic = null;
        private UISprite _star2Pic = null;
        private UISprite _star3Pic = null;
        private UISprite _light = null;
        private UISprite _itemIcon = null;
        private UILabel _LblProcessStr = null;
        private UISlider _processSld = null;
        private UILabel _Lbl_Achieve_Text = null;

        /// <summary>
        /// Reading cellButtonDelegate and btnGetDelegate here triggers the lazy lookups, so
        /// Name_CellBtn and Name_BtnGet must already be set when a cell is constructed.
        /// </summary>
        public __Cell(GameObject root, CellEventHandler clickProc,byte GroupID)
        {
            _root = root;
            this.CellClick += clickProc;
            this.cellButtonDelegate.OnClick_Event += OnCellClick;
            this.btnGetDelegate.OnClick_Event += OnGetClick;
            _groupID = GroupID;
        }

        public event CellEventHandler CellClick;
        /// <summary>
        /// Parameterless overload that lets code raise the cell's click as if the button had been
        /// pressed.
        /// </summary>
        public void OnCellClick() { OnCellClick(null, null); }
        protected void OnCellClick(object sender,object e)
        {
            // The check prevents a null invoke when no handler is subscribed.
            if (this.CellClick != null)
                this.CellClick(this);
        }

        /// <summary>
        /// Claims the reward for the group's next level and does nothing if the table has no record
        /// for it (ID at or below 0).
        /// </summary>
        protected void OnGetClick(object sender, object e)
        {
            AchieveData achieveData = Main.TableManager.GetAchieveData(_groupID, this.NextLV);
            if (achieveData.ID <= 0)
                return;
            
            // An item reward is refused when the held quantity plus the reward would reach 255;
            // the player gets a message box and no request is sent.
            if (achieveData.ItemId > 0&&Main.SaveData.ItemS.Quant[achieveData.ItemId] + achieveData.Number >= 255)
            {
                GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, "空間不足無法領取獎勵！");
                return;
            }
            // Plays the claim effect just in front of the window, offset by -0.1 on z, before the
            // request goes out.
            Main.RenderManager.ShowUILightObject(63, 1, Main.UIManager.UIAchievement.gameObject, (Main.UIManager.UIAchievement.gameObject.transform.position + new Vector3(0, 0, -0.1f)), (Main.UIManager.UIAchievement.gameObject.transform.position + new Vector3(0, 0, -0.1f)));
            Main.SoundManager.PlaySound(17);
            // Only the claim request is sent here; this method changes no flags or cell state.
            Main.NetManage.SendMsg_035_001(achieveData.ID);
        }

        #region - Properties -
        public GameObject Root { get { return _root; } }
        /// <summary>
        /// Temporary flag ID for progress tracking, made from the next level's Kind plus 10000; for
        /// example, Kind 5 gives 10005.
        /// </summary>
        public UInt16 FlagTmpID { get { return (ushort)(Data[NextLV].Kind + 10000); } }
        /// <summary>
        /// Level records for this group, keyed by level starting at 1; the table is queried again
        /// on every access.
        /// </summary>
        public Dictionary<byte, AchieveData> Data { get { return Main.TableManager.GetAchieveGroupData(_groupID); } }
        /// <summary>
        /// Claimed level: the highest level from 1 to Count whose receive flag is set, or 0 if none
        /// is. With flags set for levels 1 and 2, the loop ends at 2.
        /// </summary>
        public byte CurrLV
        {
            get
            {
                byte lv = 0;
                for (byte tmax = (byte)Data.Count, i = 1; i <= tmax; i++ )
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(Data[i].ReceiveFlagID))
                    {
                        lv = i;
                    }
                }
                return lv;
            }
        }
        /// <summary>
        /// Next level to work toward, capped at Count. With Count 3: CurrLV 1 gives 2, and CurrLV 3
        /// stays 3, so a finished group keeps showing its last level.
        /// </summary>
        public byte NextLV { get { return Math.Min((byte)(CurrLV + 1), (byte)Data.Count); } }
        public string Description
        {
            get
            {
                // The description always comes from the next level's record.
                return Data[NextLV].Explain;
            } 
        }
        public string Name
        {
            get
            {
                // Read by UpdateBtn only once every level is claimed, so CurrLV equals Count at
                // that point.
                return Data[CurrLV].Name;
            }
        }
        #endregion

        /// <summary>
        /// Sets the icon for the next level, then refreshes progress, stars and buttons;
        /// LoadAchieveData calls this for every cell on each load.
        /// </summary>
        public void Apply()
        {
            GlobalFunction.SetupSprite(itemIcon, Data[NextLV].PicName, GlobalFunction.GetAchievePicName);
            this.UpdateBtn();
        }

        /// <summary>
        /// Works out progress toward the next level, then chooses which of the slider, claim button
        /// and finished label is visible.
        /// </summary>
        public void UpdateBtn()
        {
            float processValue = 0;
            int AchievedValue = Data[NextLV].AchievedValue;
            int flagTIndex = 0;
            bool isByHuman = false;
            // Kinds 11 and 12 take progress straight from two save-data levels. Every other kind
            // reads the EvntStatus of the temporary flag that matches FlagTmpID.
            switch(Data[NextLV].Kind)
            {
                case 11:
                    isByHuman = true;
                    processValue = (float)Main.SaveData.DrogenLv;
                    break;
                case 12:
                    isByHuman = true;
                    processValue = (float)Main.SaveData.Lv;
                    break;
                default:
                    // -1 means no temporary flag exists yet, so progress stays 0 and the group
                    // cannot count as completed.
                    flagTIndex = Main.SaveData.FlagS.FindFlagT_Idx(this.FlagTmpID);
                    if (flagTIndex != -1)
                    {
                        processValue = Main.SaveData.FlagS.FlagS_Temporary[flagTIndex].EvntStatus;
                    }  
                    break;

            }
            UILabel processStr = ProcessSldStr;
            // Progress is cut to an int for display; for example, 3 of 10 shows "3 / 10".
            processStr.text = string.Format("{0} / {1}", (int)processValue, AchievedValue);
            ProcessSldStr = processStr;

            UISlider processSld = this.ProcessSld;
            // The slider fill is progress divided by the target; 3 of 10 gives 0.3.
            processSld.sliderValue = (float)((float)processValue/(float)(AchievedValue));
            this.ProcessSld = processSld;


            // The number of lit stars equals the claimed level, from 0 to 3. A level above 3
            // matches no case and leaves the stars as they were.
            switch (this.CurrLV)
            {
                case 0:
                    GlobalFunction.SetSprite(Star1Pic, DarkStarStr);
                    GlobalFunction.SetSprite(Star2Pic, DarkStarStr);
                    GlobalFunction.SetSprite(Star3Pic, DarkStarStr);
                    break;
                case 1:
                    GlobalFunction.SetSprite(Star1Pic, LightStarStr);
                    GlobalFunction.SetSprite(Star2Pic, DarkStarStr);
                    GlobalFunction.SetSprite(Star3Pic, DarkStarStr);
                    break;
                case 2:
                    GlobalFunction.SetSprite(Star1Pic, LightStarStr);
                    GlobalFunction.SetSprite(Star2Pic, LightStarStr);
                    GlobalFunction.SetSprite(Star3Pic, DarkStarStr);
                    break;

                case 3:
                    GlobalFunction.SetSprite(Star1Pic, LightStarStr);
                    GlobalFunction.SetSprite(Star2Pic, LightStarStr);
                    GlobalFunction.SetSprite(Star3Pic, LightStarStr);
                    break;
            }

            // Groups with nothing claimed are greyed out and their light is hidden; any claimed
            // level restores white and shows the light.
            switch (this.CurrLV)
            {
                case 0:
                    cellButtonBG.color = UnityEngine.Color.gray;
                    itemIcon.color = UnityEngine.Color.gray;
                    this.light.gameObject.SetActive(false);
                    break;
                case 1:
                case 2:
                case 3:
                    this.light.gameObject.SetActive(true);
                    itemIcon.color = UnityEngine.Color.white;
                    cellButtonBG.color = UnityEngine.Color.white;
                    break;
            }

            // Kinds 11 and 12 compare the value read above. Other kinds re-read the flag status
            // and count as not completed when no flag was found.
            bool IsCompleted = false;
            if (isByHuman)
            {
                IsCompleted = processValue >= AchievedValue;
            }
            else if(flagTIndex!=-1)
            {
                IsCompleted = Main.SaveData.FlagS.FlagS_Temporary[flagTIndex].EvntStatus >= Data[NextLV].AchievedValue;
            }

            if (IsCompleted)
            {
                // Because NextLV is capped, a fully claimed group tests against its last level. It
                // then shows its name instead of a slider or button.
                if (this.CurrLV == this.Data.Count)
                {
                    btnGet.gameObject.SetActive(false);
                    ProcessSld.gameObject.SetActive(false);
                    Lbl_Achieve_Text.cachedGameObject.SetActive(true);
                    Lbl_Achieve_Text.text = this.Name;             
                }
                else
                {
                    // The target is reached but not yet claimed, so the claim button replaces the
                    // progress slider.
                    ProcessSld.gameObject.SetActive(false);
                    btnGet.gameObject.SetActive(true);
                    Lbl_Achieve_Text.cachedGameObject.SetActive(false);
                }
                
            }
            else
            {
                // Still in progress: only the slider is visible.
                ProcessSld.gameObject.SetActive(true);
                btnGet.gameObject.SetActive(false);
                Lbl_Achieve_Text.cachedGameObject.SetActive(false);
            }
        }

        #region - Components -
        /// <summary>
        /// Found under the cell's root object by Name_CellBtn. Every other widget, apart from the
        /// progress label, is then searched under this button's object.
        /// </summary>
        public UIButton cellButton { get 
        {
            if (_cellBtn == null)
                GlobalFunction.FetchComponent(Root, ref _cellBtn, UI_Achievement.Name_CellBtn);
     
            return _cellBtn;
        } 
        }
        public UIButtonDelegate cellButtonDelegate
        {
            get 
            {
                if (_cellBtnDelegate == null)
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _cellBtnDelegate);
                return _cellBtnDelegate;
            }
        }

        public UIButton btnGet
        {
            get
            {
                if (_btnGet == null)
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _btnGet, UI_Achievement.Name_BtnGet);

                return _btnGet;
            }
        }

        public UILabel Lbl_Achieve_Text
        {
            get
            {
                if (_Lbl_Achieve_Text == null)
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _Lbl_Achieve_Text, UI_Achievement.Name_Achieve_Text);

                return _Lbl_Achieve_Text;
            }
        }


        public UIButtonDelegate btnGetDelegate
        {
            get
            {
                if (_btnGetDelegate == null)
                    GlobalFunction.FetchComponent(btnGet.gameObject, ref _btnGetDelegate);
                return _btnGetDelegate;
            }
        }
        public UISprite cellButtonBG { get
        {
            if (_cellBtnBG == null)
                GlobalFunction.FetchComponent(cellButton.gameObject, ref _cellBtnBG, UI_Achievement.Name_CellBtnB);

            return _cellBtnBG;
        } }
        public UISprite itemIcon { get 
        {
            if (_itemIcon == null)
                GlobalFunction.FetchComponent(cellButton.gameObject, ref _itemIcon, UI_Achievement.Name_ItemIcon);

            return _itemIcon;
        } }
        public UISprite light
        {
            get
            {
                if (_light == null)
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _light, UI_Achievement.Name_Light);

                return _light;
            }
        }
        public UISprite Star1Pic { get
        {
            if (_star1Pic == null)
                GlobalFunction.FetchComponent(cellButton.gameObject, ref _star1Pic, UI_Achievement.Name_Star1);

            return _star1Pic;
        } }
        public UISprite Star2Pic { get
        {
            if (_star2Pic == null)
                GlobalFunction.FetchComponent(cellButton.gameObject, ref _star2Pic, UI_Achievement.Name_Star2);

            return _star2Pic;
        } }
        public UISprite Star3Pic
        {
            get
            {
                if (_star3Pic == null)
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _star3Pic, UI_Achievement.Name_Star3);

                return _star3Pic;
            }
        }

        public UISlider ProcessSld
        {
            get
            {
                if (_processSld == null)
                    GlobalFunction.FetchComponent(cellButton.gameObject, ref _processSld, UI_Achievement.Name_ProcessSld);

                return _processSld;
            }
            // The setters replace the cached component, so the next get returns the assigned value
            // without another lookup.
            set { _processSld = value; }   
        }
        public UILabel ProcessSldStr
        {
            get
            {
                // The progress label is searched under the slider rather than the cell button.
                if (_LblProcessStr == null)
                    GlobalFunction.FetchComponent(ProcessSld.gameObject, ref _LblProcessStr, UI_Achievement.Name_ProcessSldStr);

                return _LblProcessStr;
            }
            set { _LblProcessStr = value; }
        }
        #endregion
    }


    #endregion
    #endregion

    /// <summary>
    /// Sprite names for lit and unlit stars, applied in UpdateBtn.
    /// </summary>
    protected static string LightStarStr = "star00";
    protected static string DarkStarStr = "star00_u";

    #region - Finding Object in Texture Atlas -
    /// <summary>
    /// Static, so every cell can read them; Init copies them from the prototype's object names.
    /// </summary>
    protected static string Name_CellBtn;
    protected static string Name_CellBtnB;
    protected static string Name_Achieve_Text;
    protected static string Name_BtnGet;
    protected static string Name_ItemIcon;
    protected static string Name_Light;
    protected static string Name_Star1;
    protected static string Name_Star2;
    protected static string Name_Star3;
    protected static string Name_ProcessSld;
    protected static string Name_ProcessSldStr;
    #endregion

    #region - Color of Btn -

    /// <summary>
    /// Taken from the prototype cell button's default and hover colors in Init. OnClickCell uses
    /// them to restore and highlight the selection.
    /// </summary>
    protected static Color DefaultColor;
    protected static Color SelectedColor;
    #endregion



    /// <summary>
    /// Cells keyed by group number. Cells persist across reloads, so each group is cloned only once
    /// and later loads only refresh it.
    /// </summary>
    private readonly Dictionary<int, __Cell> DicObj = new Dictionary<int, __Cell>();
    /// <summary>
    /// The highlighted cell; OnClickCell restores its color before a new cell is selected.
    /// </summary>
    private __Cell _selectedBtn = null;
    /// <summary>
    /// Scans all child behaviours, including inactive ones, and assigns fields by GameObject name.
    /// When several objects share a name, the last one found overwrites the field.
    /// </summary>
    private void StartComponentLinks()
    {
        MonoBehaviour[] components = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int tmax = components.Length, i = 0; i < tmax; i++)
        {
            switch (components[i].gameObject.name)
            {
                #region - UI GameObject/Transform - 

                case "DragBox": this.DragBox = components[i] as UIDragPanelContents; break;
                case "Pnl_List":
                    // One object can carry several components under the same name, so type tests
                    // decide which field each one fills.
                    if (components[i] is UIPanel) this.Pnl_List = components[i] as UIPanel;
                    else if (components[i] is UIDraggablePanel) this.Pnl_List_Draggable = components[i] as UIDraggablePanel;
                    break;
                case "Grid_List": this.Grid_List = components[i] as UIGrid; break;
                case "Cell": this.CellDragPanelContents = components[i] as UIDragPanelContents; break;
                case "Btn_Cell":
                    if (components[i] is UIButton) this.Btn_Cell = components[i] as UIButton;
                    else if (components[i] is UIButtonScale) this.Btn_Cell_Scale = components[i] as UIButtonScale;
                    else if (components[i] is UIButtonOffset) this.Btn_Cell_Offset = components[i] as UIButtonOffset;
                    else if (components[i] is UIButtonSound) this.Btn_Cell_Sound = components[i] as UIButtonSound;
                    else if (components[i] is UIButtonDelegate) this.Btn_Cell_Delegate = components[i] as UIButtonDelegate;
                    else if (components[i] is UIDragPanelContents) this.Btn_Cell_DragPnlContents = components[i] as UIDragPanelContents;
                    break;
                case "Btn_Get":
                    if (components[i] is UIButton) this.Btn_Get = components[i] as UIButton;
                    else if (components[i] is UIButtonScale) this.Btn_Get_Scale = components[i] as UIButtonScale;
                    else if (components[i] is UIButtonOffset) this.Btn_Get_Offset = components[i] as UIButtonOffset;
                    else if (components[i] is UIButtonSound) this.Btn_Get_Sound = components[i] as UIButtonSound;
                    else if (components[i] is UIButtonDelegate) this.Btn_Get_Delegate = components[i] as UIButtonDelegate;
                    break;
                case "Lbl_Get_Text": this.Lbl_Get_Text = components[i] as UILabel; break;
                case "SSprite_Get_BG": this.SSprite_Get_BG = components[i] as UISlicedSprite; break;
                case "Lbl_Achieve_Text":this.Lbl_Achieve_Text = components[i] as UILabel; break;
                case "Sprite_Star_2": this.Sprite_Star_2 = components[i] as UISprite; break;
                case "Sprite_Star_1": this.Sprite_Star_1 = components[i] as UISprite; break;
                case "Sprite_Star_3": this.Sprite_Star_3 = components[i] as UISprite; break;
                case "Sld_Process": this.Sld_Process = components[i] as UISlider; break;
                case "Lbl_ProcessStr": this.Lbl_ProcessStr = components[i] as UILabel; break;
                case "SSprite_Process_BG": this.SSprite_Process_BG = components[i] as UISlicedSprite; break;
                case "SSprite_Process_FG": this.SSprite_Process_FG = components[i] as UISlicedSprite; break;
                case "SSprite_CellBtnB": this.SSprite_CellBtnB = components[i] as UISprite; break;
                case "SSprite_ItemIcon": this.SSprite_ItemIcon = components[i] as UISprite; break;
                case "Pnl_Window": this.Pnl_Window = components[i] as UIPanel; break;
                case "SSprite_RewardItemB": this.SSprite_RewardItemB = components[i] as UISprite; break;
                case "SSprite_RewardItemIcon": this.SSprite_RewardItemIcon = components[i] as UISprite; break;
                case "Lbl_RewardItemNums": this.Lbl_RewardItemNums = components[i] as UILabel; break;
                case "Lbl_Description": this.Lbl_Description = components[i] as UILabel; break;
                case "Lbl_EmptyHint": this.Lbl_EmptyHint = components[i] as UILabel; break;
                case "Lbl_RewardRubyNum": this.Lbl_RewardRubyNum = components[i] as UILabel; break;
                case "SSprite_RewardRubyIcon": this.SSprite_RewardRubyIcon = components[i] as UISprite; break;
                case "SSprite_PanelB1": this.SSprite_PanelB1 = components[i] as UISprite; break;
                case "SSprite_PanelB2": this.SSprite_PanelB2 = components[i] as UISprite; break;
                case "Btn_Back":
                    if (components[i] is UIButton) this.Btn_Back = components[i] as UIButton;
                    else if (components[i] is UIButtonScale) this.Btn_Back_Scale = components[i] as UIButtonScale;
                    else if (components[i] is UIButtonOffset) this.Btn_Back_Offset = components[i] as UIButtonOffset;
                    else if (components[i] is UIButtonSound) this.Btn_Back_Sound = components[i] as UIButtonSound;
                    else if (components[i] is UIButtonDelegate) this.Btn_Back_Delegate = components[i] as UIButtonDelegate;
                    break;
                case "SSprite_BackB": this.SSprite_BackB = components[i] as UISlicedSprite; break;
                case "SSprite_FoodIcon": this.SSprite_FoodIcon = components[i] as UISprite; break;
                case "Lbl_FoodNumber": this.Lbl_FoodNumber = components[i] as UILabel; break;
                case "SSprite_RubyIcon": this.SSprite_RubyIcon = components[i] as UISprite; break;
                case "Lbl_RubyNumber": this.Lbl_RubyNumber = components[i] as UILabel; break;
                case "SSprite_StoneIcon": this.SSprite_StoneIcon = components[i] as UISprite; break;
                case "Lbl_StoneNumber": this.Lbl_StoneNumber = components[i] as UILabel; break;
                case "Lbl_Title": this.Lbl_Title = components[i] as UILabel; break;
                case "SSprite_Title": this.SSprite_Title = components[i] as UISprite; break;
                // Only the click delegate on this object is kept; any other component on it is
                // ignored.
                case "SSprite_BBG": if (components[i] is UIButtonDelegate) this.SSprite_BBG_Delegate = components[i] as UIButtonDelegate; break;
                case "Sprite_Light": this.Sprite_Light = components[i] as UISprite; break;
                case "Lbl_ResChgObj": this.Lbl_ResChgObj = components[i] as UILabel; break; 
                case "Sprite_ResChgObj": this.Sprite_ResChgObj = components[i] as UISprite; break;
                #endregion
            }
        }
    }

    //use this to Initialize
    public void Awake()
    {
        // Linking must come first because Init dereferences the linked fields.
        this.StartComponentLinks();
        this.Init();
    }

    public void Start()
    {
        // Tells the achievement message UI, if it exists, to update its count.
        if (Main.UIManager.UIAchievementMessage != null)
        {
            Main.UIManager.UIAchievementMessage.Set_AchievementUI_Amount();
        }
    }

    /// <summary>
    /// Shows or hides the item reward's background, icon and count together.
    /// </summary>
    private void SwitchRewardItemObj(bool aValue)
    {
        this.SSprite_RewardItemB.gameObject.SetActive(aValue);
        this.SSprite_RewardItemIcon.gameObject.SetActive(aValue);
        this.Lbl_RewardItemNums.gameObject.SetActive(aValue);
    }

    /// <summary>
    /// Shows or hides the ruby reward's icon and amount.
    /// </summary>
    private void SwitchRewardRubyObj(bool aValue)
    {
        this.Lbl_RewardRubyNum.gameObject.SetActive(aValue);
        this.SSprite_RewardRubyIcon.gameObject.SetActive(aValue);
        this.Lbl_RewardRubyNum.gameObject.SetActive(aValue);
    }

    public void Init()
    {
        // Resets the window to its parent's origin.
        this.transform.localPosition = Vector3.zero;
        this.Lbl_Title.text = "成就";
        this.Lbl_Description.text = string.Empty;
        this.Lbl_Get_Text.text = "取得";
        // Plain assignment replaces any handler already on these delegates instead of adding
        // another one.
        this.Btn_Back_Delegate.OnClick_Event = this.OnCloseClick;
        this.SSprite_BBG_Delegate.OnClick_Event = this.OnCloseClick;
        // Scales the prototype cell icon to 200 by 200, and each clone copies that scale.
        this.SSprite_ItemIcon.gameObject.transform.localScale = new Vector3(200, 200, 1);
        GlobalFunction.SetActiveCarefully(this.Pnl_List.cachedGameObject, true);
        // The names must be stored before LoadAchieveData runs below, because the cell constructor
        // looks up widgets by them.
        Name_CellBtn = this.Btn_Cell.name;
        Name_CellBtnB = this.SSprite_CellBtnB.name;
        Name_Achieve_Text = this.Lbl_Achieve_Text.name;
        Name_BtnGet = this.Btn_Get.name;
        Name_ItemIcon = this.SSprite_ItemIcon.name;
        Name_Light = this.Sprite_Light.name;
        Name_Star1 = this.Sprite_Star_1.name;
        Name_Star2 = this.Sprite_Star_2.name;
        Name_Star3 = this.Sprite_Star_3.name;
        Name_ProcessSld = this.Sld_Process.name;
        Name_ProcessSldStr = this.Lbl_ProcessStr.name;
        // The selected-cell highlight reuses the button's hover color.
        DefaultColor = this.Btn_Cell.defaultColor;
        SelectedColor = this.Btn_Cell.hover;
        // The reward area stays hidden until a cell is selected and UpdateReward fills it.
        this.SwitchRewardItemObj(false);
        this.SwitchRewardRubyObj(false);
        this.LoadAchieveData();
    }

    /// <summary>
    /// Fills the reward area from the cell's next level. The item and ruby parts are switched on or
    /// off independently, so both, one or neither can show.
    /// </summary>
    private void UpdateReward(__Cell item)
    {
        if (item.Data[item.NextLV].ItemId != 0)
        {
            SwitchRewardItemObj(true);
            // The item's icon name and tint come from the item table entry for the reward's
            // ItemId.
            ItemData itemData = Main.TableManager.GetItemData(item.Data[item.NextLV].ItemId);
            GlobalFunction.SetSprite(this.SSprite_RewardItemIcon, itemData.IconName);
            GlobalFunction.ItemIconChgColor(itemData.ID, this.SSprite_RewardItemIcon, true);
            this.Lbl_RewardItemNums.text = item.Data[item.NextLV].Number.ToString();
        }
        else
        {
            SwitchRewardItemObj(false);
        }
        if (item.Data[item.NextLV].Money != 0)
        {
            SwitchRewardRubyObj(true);
            this.Lbl_RewardRubyNum.text = item.Data[item.NextLV].Money.ToString();
        }
        else
        {
            SwitchRewardRubyObj(false);
        } 
    }
    /// <summary>
    /// 丟id與X軸百分比  成就顯示在該位置
    /// </summary>
    public void SetDragAmount(int id,float x)
    {
        // x is the scroll fraction from 0 to 1 along the list, and 0.4 is passed as the second
        // axis. Without a draggable panel, neither the scroll nor the selection happens.
        if (Pnl_List_Draggable == null) return;
        Pnl_List_Draggable.SetDragAmount(x, 0.4f, false);
        foreach (KeyValuePair<int, __Cell> item in DicObj)
        {
            // Searches every level record of every group for the achievement ID and selects the
            // first cell that contains it.
            foreach (KeyValuePair<byte, AchieveData> item2 in item.Value.Data)
            {
                if (item2.Value.ID == id)
                {
                    item.Value.OnCellClick();
                    this.OnClickCell(item.Value);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 顯示該成就ID細項，預設設定看起來要是在中間的
    /// </summary>
    public void SetAchievementShowPos(int iID,int iGroup)
    {
        // The group count is read once from the table and reused on later calls.
        if (TATAL_ACHIEVEMENT_GROUP == 0)
        {
            TATAL_ACHIEVEMENT_GROUP = Main.TableManager.GetAchieveGroupCount;
        }
        float fPos = 0;
        int iTotalNum = 0;
        // Rounds the total up to even; for example, 13 groups give 14.
        if (TATAL_ACHIEVEMENT_GROUP % 2 > 0)
        {//如果除以2有餘數
            iTotalNum = TATAL_ACHIEVEMENT_GROUP + 1;
        }
        else
        {
            iTotalNum = TATAL_ACHIEVEMENT_GROUP;
        }
        int iGroupEx = 0;
        // Rounds the group up to even in the same way; for example, 7 becomes 8.
        if (iGroup % 2 > 0)
        {
            iGroupEx = iGroup + 1;
        }
        else
        {
            iGroupEx = iGroup;
        }
        // Groups before SHOW_IN_SCREEN stay at the top, and groups near the end jump to the
        // bottom. A group equal to SHOW_IN_SCREEN is placed by its share of the total.
        if (iGroup < SHOW_IN_SCREEN)
        {
            fPos = 0;
        }
        else if (iGroup >= SHOW_IN_SCREEN && iGroup <= (TATAL_ACHIEVEMENT_GROUP - SHOW_IN_SCREEN))
        {
            fPos = ((float)iGroupEx / (float)iTotalNum);
        }
        else
        {
            fPos = 1;
        }
        // The ID selects the cell after scrolling, and the group only decides the position.
        SetDragAmount(iID, fPos);
        
    }
    /// <summary>
    /// Refreshes resource counts, then walks groups 1 to the table's group count. The level-1
    /// record decides whether a group is shown at all.
    /// </summary>
    public void  LoadAchieveData()
    {
        this.LoadPlayerResources();
        __Cell _cell;

        bool blIsEmpty = true;
        #region - Add Ach Cell - 
        int tmax = Main.TableManager.GetAchieveGroupCount;
        for (int i = 1; i <= tmax; ++i)
        {
            AchieveData achieveData = Main.TableManager.GetAchieveData((byte)i, 1);
            // A group whose level-1 record is named "Unknown" gets no cell and does not clear the
            // empty flag.
            if (achieveData.Name == "Unknown")
                continue;
            else
            {
                if (!this.DicObj.TryGetValue(i, out _cell))
                {
                    // New groups clone the prototype cell under the grid, named by ToCellName,
                    // with its position reset and scale set to one.
                    GameObject o = UnityEngine.Object.Instantiate(CellDragPanelContents.gameObject) as GameObject;
                    o.name = this.ToCellName(i);
                    o.transform.parent = this.Grid_List.transform;
                    o.transform.localPosition = Vector3.zero;
                    o.transform.localScale = Vector3.one;
                    // The cell's group comes from the record itself, while DicObj is keyed by the
                    // loop index.
                    _cell = new __Cell(o, OnClickCell, achieveData.Group);                    //只做顯示細項
                    
                    this.DicObj.Add(i, _cell);
                }
                else
                {
                    // On a load where the group already has a cell, the prototype cell and its
                    // button are hidden.
                    this.CellDragPanelContents.gameObject.SetActive(false);
                    this.Btn_Cell.gameObject.SetActive(false);
                }
                _cell.Root.SetActive(true);
                _cell.Apply();
                blIsEmpty = false;
                // Group 1 is selected automatically; if group 1 is skipped as Unknown, nothing is
                // selected here.
                if (i == 1)
                {
                    _cell.OnCellClick();
                }
             }
          }
        #endregion

        // The empty hint shows only when every group was skipped.
        Lbl_EmptyHint.cachedGameObject.SetActive(blIsEmpty);
        // Reposition lays out the cells that were just added or activated in the grid.
        this.Grid_List.Reposition();
    }
    
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        this.LoadAchieveData();
        // Runs after the base class opens the window and the cells are refreshed.
        Main.UIManager.ClearResChgObjList(15, true);
        // Among the new achievements, only those whose receive flag is not yet set count. The last
        // one collected decides where the list scrolls.
        Dictionary<int, AchieveData> ikey = Main.TableManager.GetNewAchieveData();
        if (ikey.Count > 0)
        {
            int iCount = 0;
            // The array is sized for every key, but only the first iCount entries are filled.
            int[] iAchieveDataID = new int[ikey.Count];
            foreach (int iKey in ikey.Keys)
            {
                AchieveData achieveData = Main.TableManager.GetAchieveData(GlobalFunction.Int_To_Ushort(iKey));
                int iFlagID = achieveData.ReceiveFlagID;
                if (Main.SaveData.FlagS.GetFlag_Infinity(iFlagID))
                {
                    continue;
                }
                iAchieveDataID[iCount] = iKey;
                iCount++;
            }
            int iGroup = 0;
            // If every new achievement was already claimed, the list goes to ID 1 in group 1. If
            // there were no new achievements, no scroll happens at all.
            if (iCount == 0)
            {
                SetAchievementShowPos(1, 1);
            }
            else
            {
                // "Last" follows the dictionary's enumeration order.
                iGroup = ikey[iAchieveDataID[iCount - 1]].Group;
                SetAchievementShowPos(iAchieveDataID[iCount - 1], iGroup);
            } 
        }

    }

    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // While the game is restarting, the window closes through the overload that takes no
        // animation player.
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
    }

    /// <summary>
    /// Closes this window through the UI manager, then calls the same resource-change cleanup as
    /// Open but with false.
    /// </summary>
    public void OnCloseClick(object sender, object e)
    {
        Main.UIManager.CloseGameUI(15);
        Main.UIManager.ClearResChgObjList(15,false);
    }
    #region - Other Methods -

    private string ToCellName(int index)
    {
        // Clones are named by group number; for example, group 3 gives "Item3".
        return string.Format("Item{0}", index);
    }

    public void LoadPlayerResources()
    {
        // The ruby label shows the Gold value.
        this.Lbl_RubyNumber.text = Main.SaveData.Gold.ToString();
        this.Lbl_FoodNumber.text = Main.SaveData.Food.ToString();
        this.Lbl_StoneNumber.text = Main.SaveData.Stone.ToString();
    }

    /// <summary>
    /// Restores the previous selection's color, then shows the new cell's description, stores it as
    /// selected and highlights it. Unclaimed cells go back to gray and claimed ones to
    /// DefaultColor.
    /// </summary>
    private void OnClickCell(__Cell cell)
    {
        try
        {
            if (_selectedBtn != null)
            {
                switch (_selectedBtn.CurrLV)
                {
                    case 0: _selectedBtn.cellButtonBG.color = UnityEngine.Color.gray; break;
                    case 1:
                    case 2:
                    case 3: _selectedBtn.cellButtonBG.color = DefaultColor;break;
                }
                
            }
            // A null description shows as empty text.
            this.Lbl_Description.text = cell.Description ?? string.Empty;
            this._selectedBtn = cell;
            cell.cellButtonBG.color = SelectedColor;
            
        }
        catch (NullReferenceException e)
        {
            // A null widget is logged instead of thrown, which stops the highlight update from
            // that point.
            Debug.LogException(e);
        }

        // This sits outside the try, so the reward area is refreshed even after a logged
        // exception.
        this.UpdateReward(cell);
    }
  #endregion
}
