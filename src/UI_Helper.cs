/*
 * Builds and fills the reminder panel that lists what a new dragon level unlocks. On Awake it
 * binds every child UI component to its field by GameObject name, caches the saved dragon level
 * and routes background clicks to close. Open passes true to Main.BeginerManager.AndroiExitGame,
 * re-reads the level, plays a light effect and a sound, then calls Refresh. Refresh fills the
 * title, tech, upgrade, build, system and task sections from the cached level and the game tables;
 * each section shows or hides its own entry, and the outer grid is laid out last. Closing passes
 * false to the same exit call.
 */
using UnityEngine;

/// <summary>
/// 玩家練功提醒畫面
/// </summary>
public class UI_Helper : UIBase
{
    #region UI物件
    /// <summary>
    /// All fields below are hidden from the Inspector because StartComponentLinks assigns them at
    /// runtime, so they stay null until Awake has run.
    /// </summary>
    [HideInInspector]
    public UIPanel Pnl_Helper;                               //全部
    [HideInInspector]
    public UILabel Lbl_Title;                                //標題
    [HideInInspector]
    public UISprite Sprite_Title;                            //標題
    [HideInInspector]
    public UILabel Lbl_Title_Description;                    //標題說明
    [HideInInspector]
    public UISprite Sprite_Flower_R01;                       //花朵
    [HideInInspector]
    public UISprite Sprite_Flower_L01;                       //花朵
    [HideInInspector]
    public UISprite Sprite_Flower_R03;                       //花朵
    [HideInInspector]
    public UISprite Sprite_Flower_L03;                       //花朵
    [HideInInspector]
    public UISprite Sprite_Flower_L02;                       //花朵
    [HideInInspector]
    public UISprite Sprite_Flower_R02;                       //花朵
    [HideInInspector]
    public UISprite Sprite_star01;                           //星星
    [HideInInspector]
    public UISprite Sprite_star02;                           //星星
    [HideInInspector]
    public UISprite Sprite_star03;                           //星星
    [HideInInspector]
    public UISprite Sprite_star04;                           //星星
    [HideInInspector]
    public UISprite Sprite_star05;                           //星星
    [HideInInspector]
    public UISprite Sprite_star06;                           //星星
    [HideInInspector]
    public UISprite Sprite_star07;                           //星星
    [HideInInspector]
    public UISprite Sprite_Title_Line;                       //標題底線
    [HideInInspector]
    public UIGrid Grid_Helper;                               //格子 
    [HideInInspector]
    public UIButtonDelegate Empty_Tech;                      //科技
    [HideInInspector]
    public UISprite Sprite_Tech_BG;                          //科技-背景
    [HideInInspector]
    public UISprite Sprite_Tech_Icon;                        //科技-圖
    [HideInInspector]
    public UISprite[] Sprite_Tech = new UISprite[4];         //科技-新開園區
    [HideInInspector]
    public UILabel Lbl_Tech_Description;                     //科技說明
    [HideInInspector]
    public UILabel Lbl_Tech;                                 //科技
    [HideInInspector]
    public UISprite Sprite_Tech_Line;                        //科技-底線
    [HideInInspector]
    public UIGrid Grid_Tech;                                 //科技-格子
    [HideInInspector]
    public UIButtonDelegate Empty_Up;                        //升級
    [HideInInspector]
    public UISprite Sprite_Up_BG;                            //升級-背景
    [HideInInspector]
    public UISprite Sprite_Up_Icon01;                        //升級-圖
    [HideInInspector]
    public UISprite Sprite_Up_Icon02;                        //升級-圖
    [HideInInspector]
    public UILabel Lbl_Up_Description;                       //升級-說明
    [HideInInspector]
    public UILabel Lbl_Up;                                   //升級
    [HideInInspector]
    public UISprite Sprite_Up_Line;                          //升級-底線
    [HideInInspector]
    public UIButtonDelegate Empty_Build;                     //建築
    [HideInInspector]
    public UISprite Sprite_Build_BG;                         //建築-背景
    [HideInInspector]
    public UISprite Sprite_Build_Icon;                       //建築-圖
    [HideInInspector]
    public UILabel Lbl_Build_Description;                    //建築-說明
    [HideInInspector]
    public UILabel Lbl_Build;                                //建築
    [HideInInspector]
    public UISprite Sprite_Build_Line;                       //建築-底線
    [HideInInspector]
    public UIButtonDelegate Empty_System;                    //功能
    [HideInInspector]
    public UISprite Sprite_System_BG;                        //功能-背景
    [HideInInspector]
    public UISprite Sprite_System_Icon;                      //功能-圖
    [HideInInspector]
    public UILabel Lbl_System_Description;                   //功能-說明
    [HideInInspector]
    public UILabel Lbl_System;                               //功能
    [HideInInspector]
    public UISprite Sprite_System_Line;                      //功能-底線
    [HideInInspector]
    public UIButtonDelegate Empty_Task;                      //任務
    [HideInInspector]
    public UISprite Sprite_Task_BG;                          //任務-背景
    [HideInInspector]
    public UISprite Sprite_Task_Icon;                        //任務-圖
    [HideInInspector]
    public UILabel Lbl_Task_Description;                     //任務-說明
    [HideInInspector]
    public UILabel Lbl_Task;                                 //任務
    [HideInInspector]
    public UISprite Sprite_Task_Line;                        //任務-底線
    [HideInInspector]
    public UISprite SSprite_BG;					             //背景
    [HideInInspector]
    public UIButtonDelegate SSprite_BG_Delegate;
    /// <summary>
    /// Walks every MonoBehaviour under this object, inactive ones included, and assigns a field
    /// when the GameObject name matches a case. Each component on a matching object is cast in
    /// turn, so the field keeps the cast result of the last component visited there. Only the
    /// SSprite_BG case tests the type first, which lets the sprite and the delegate on that one
    /// object each reach their own field.
    /// </summary>
    private void StartComponentLinks(){UnityEngine.Component[] comps = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);for(int i = 0; i < comps.Length;i++){string cName = comps[i].gameObject.name;if((cName != null)){/*----- <<UIComponent Variables>> -----*/switch(cName){case "Pnl_Helper":Pnl_Helper = comps[i] as UIPanel;break;case "Lbl_Title":Lbl_Title = comps[i] as UILabel;break;case "Sprite_Title":Sprite_Title = comps[i] as UISprite;break;case "Lbl_Title_Description":Lbl_Title_Description = comps[i] as UILabel;break;case "Sprite_Flower_R01":Sprite_Flower_R01 = comps[i] as UISprite;break;case "Sprite_Flower_L01":Sprite_Flower_L01 = comps[i] as UISprite;break;case "Sprite_Flower_R03":Sprite_Flower_R03 = comps[i] as UISprite;break;case "Sprite_Flower_L03":Sprite_Flower_L03 = comps[i] as UISprite;break;case "Sprite_Flower_L02":Sprite_Flower_L02 = comps[i] as UISprite;break;case "Sprite_Flower_R02":Sprite_Flower_R02 = comps[i] as UISprite;break;case "Sprite_star01":Sprite_star01 = comps[i] as UISprite;break;case "Sprite_star02":Sprite_star02 = comps[i] as UISprite;break;case "Sprite_star03":Sprite_star03 = comps[i] as UISprite;break;case "Sprite_star04":Sprite_star04 = comps[i] as UISprite;break;case "Sprite_star05":Sprite_star05 = comps[i] as UISprite;break;case "Sprite_star06":Sprite_star06 = comps[i] as UISprite;break;case "Sprite_star07":Sprite_star07 = comps[i] as UISprite;break;case "Sprite_Title_Line":Sprite_Title_Line = comps[i] as UISprite;break;case "Grid_Helper":Grid_Helper = comps[i] as UIGrid;break;case "Empty_Tech":Empty_Tech = comps[i] as UIButtonDelegate;break;case "Sprite_Tech_BG":Sprite_Tech_BG = comps[i] as UISprite;break;case "Sprite_Tech_Icon":Sprite_Tech_Icon = comps[i] as UISprite;break;case "Lbl_Tech_Description":Lbl_Tech_Description = comps[i] as UILabel;break;case "Lbl_Tech":Lbl_Tech = comps[i] as UILabel;break;case "Sprite_Tech_Line":Sprite_Tech_Line = comps[i] as UISprite;break;case "Grid_Tech":Grid_Tech = comps[i] as UIGrid;break;case "Sprite_Tech01":Sprite_Tech[0] = comps[i] as UISprite;break;case "Sprite_Tech02":Sprite_Tech[1] = comps[i] as UISprite;break;case "Sprite_Tech03":Sprite_Tech[2] = comps[i] as UISprite;break;case "Sprite_Tech04":Sprite_Tech[3] = comps[i] as UISprite;break;case "Empty_Up":Empty_Up = comps[i] as UIButtonDelegate;break;case "Sprite_Up_BG":Sprite_Up_BG = comps[i] as UISprite;break;case "Sprite_Up_Icon01":Sprite_Up_Icon01 = comps[i] as UISprite;break;case "Sprite_Up_Icon02":Sprite_Up_Icon02 = comps[i] as UISprite;break;case "Lbl_Up_Description":Lbl_Up_Description = comps[i] as UILabel;break;case "Lbl_Up":Lbl_Up = comps[i] as UILabel;break;case "Sprite_Up_Line":Sprite_Up_Line = comps[i] as UISprite;break;case "Empty_Build":Empty_Build = comps[i] as UIButtonDelegate;break;case "Sprite_Build_BG":Sprite_Build_BG = comps[i] as UISprite;break;case "Sprite_Build_Icon":Sprite_Build_Icon = comps[i] as UISprite;break;case "Lbl_Build_Description":Lbl_Build_Description = comps[i] as UILabel;break;case "Lbl_Build":Lbl_Build = comps[i] as UILabel;break;case "Sprite_Build_Line":Sprite_Build_Line = comps[i] as UISprite;break;case "Empty_System":Empty_System = comps[i] as UIButtonDelegate;break;case "Sprite_System_BG":Sprite_System_BG = comps[i] as UISprite;break;case "Sprite_System_Icon":Sprite_System_Icon = comps[i] as UISprite;break;case "Lbl_System_Description":Lbl_System_Description = comps[i] as UILabel;break;case "Lbl_System":Lbl_System = comps[i] as UILabel;break;case "Sprite_System_Line":Sprite_System_Line = comps[i] as UISprite;break;case "Empty_Task":Empty_Task = comps[i] as UIButtonDelegate;break;case "Sprite_Task_BG":Sprite_Task_BG = comps[i] as UISprite;break;case "Sprite_Task_Icon":Sprite_Task_Icon = comps[i] as UISprite;break;case "Lbl_Task_Description":Lbl_Task_Description = comps[i] as UILabel;break;case "Lbl_Task":Lbl_Task = comps[i] as UILabel;break;case "Sprite_Task_Line":Sprite_Task_Line = comps[i] as UISprite;break;case "SSprite_BG":if((comps[i] is UISprite)) { SSprite_BG = comps[i] as UISprite;} else if((comps[i] is UIButtonDelegate)) { SSprite_BG_Delegate = comps[i] as UIButtonDelegate;}break;}}}}
    #endregion

    #region 顯示用
    /// <summary>
    /// Read from Main.SaveData in both Init and Open, so every Refresh section compares against the
    /// level as it was when the panel opened.
    /// </summary>
    private int dragonLv = 0;//快取用，以免呼叫次數過多
    #endregion
    #region function

    /// <summary>
    /// 執行一次性Awake功能
    /// </summary>
    private void Awake()
    {
        //介面指向連結
        StartComponentLinks();//取得連結 & 設定UIEventDelegate
        // Must follow StartComponentLinks, because Init hooks the click event on
        // SSprite_BG_Delegate, which that scan assigns.
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        dragonLv = Main.SaveData.DrogenLv;
        // A click anywhere on the background closes the panel through OnClick_Close.
        SSprite_BG_Delegate.OnClick_Event = OnClick_Close;
    }

    /// <summary>
    /// 設定面板為開啟
    /// </summary>
    public override void Open()
    {
        //新開的部份先退出燒到ExitGame
        Main.BeginerManager.AndroiExitGame(true);
        //呼叫父類別的Open
        base.Open();
        // The level may have risen since Awake, so it is re-read here before the effect and
        // Refresh run.
        dragonLv = Main.SaveData.DrogenLv;
        //做些顯示的效果
        // 物件是 LightObject
        Main.RenderManager.ShowUI_TOP2D_LightObject( 63 , 1 , this.gameObject , this.gameObject.transform.position + new Vector3( 0f,0f,-0.1f),
                                                              this.gameObject.transform.position + new Vector3( 0f,0f,-0.1f) , 0 );
        Main.SoundManager.PlaySound( 13 );
        //刷新的資料一定要在粒子之後，不然會出現transform的z值疊加再來錯亂的現象
        Refresh();
    }

    /// <summary>
    /// 面板_關閉按鈕
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnClick_Close(object sender, object e)
    {
        // Closes first, then passes false to AndroiExitGame, matching the true passed at the start
        // of Open.
        Close();
        //android是在彈跳視窗要求離開有離開時都會自動呼叫
        Main.BeginerManager.AndroiExitGame(false);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    private void Refresh()
    {
        // The sections run in this order and each sets its own entry active or inactive before the
        // outer grid is repositioned below.
        RefreshTitle();
        RefreshTech();
        RefreshUp();
        RefreshBuild();
        RefreshSystem();
        RefreshTask();
        // Runs after every section has set its visibility, so the grid lays out the entries in
        // their final state.
        Grid_Helper.Reposition();
    }

    /// <summary>
    /// 刷新_標題
    /// </summary>
    private void RefreshTitle()
    {
        // Shows the cached level, so the title matches the level the other sections use.
        Lbl_Title.text = string.Format("龍等級達到 {0}", dragonLv );
        Lbl_Title_Description.text = "恭喜！開啟了下列項目，記得去科技樹解鎖喔！";
    }

    /// <summary>
    /// 刷新_科技
    /// </summary>
    private void RefreshTech()
    {
        // The tech entry always uses the sprite Main_3 as its icon, whatever the table holds.
        GlobalFunction.SetSprite(Sprite_Tech_Icon, string.Format("Main_{0}", 3), string.Empty);
        Lbl_Tech.text = "科技";
        Lbl_Tech_Description.text = "解鎖";

        // n is the slot of the latest matching tech row, with -1 meaning none yet; n_cach is the
        // last slot already filled, so each slot is drawn only once.
        int n = -1;
        int n_cach = -1;
        // Stops early once n passes the last slot. Trace with four slots: after five matching rows
        // n becomes 4, slot filling is skipped and the loop ends.
        for (int i = 0; i < Main.TableManager.DataTable.Length && n <= Sprite_Tech.Length - 1 ; i++)
        {
            DataInfo t = Main.TableManager.DataTable[i];
            // Counts only rows whose required level equals the cached level exactly, so techs from
            // lower levels are not listed again.
            if (t.Technology_NeedFortLevel == dragonLv)//科技需要的堡壘等級 = 現在的堡壘等級
            {
                n++;
            }
            // True only on the iteration where n has just risen, so a row that does not match
            // cannot overwrite a slot.
            if (n > n_cach && n <= Sprite_Tech.Length - 1)
            {
                GlobalFunction.SetupSprite(Sprite_Tech[n], t.ID, GlobalFunction.GetUnitPicName);   //試做圖
                GlobalFunction.SetActiveCarefully(Sprite_Tech[n].cachedGameObject, true);
                n_cach = n;
            }
        }
        // Hides the slots after the last one filled. With two matches n is 1, so slots 2 and 3 are
        // hidden; with none, all four are hidden.
        for (int i = n + 1; i < Sprite_Tech.Length; i++)
        {
            GlobalFunction.SetActiveCarefully(Sprite_Tech[i].cachedGameObject, false);
        }

        Grid_Tech.Reposition();
        // Shown only when at least one tech row matched.
        GlobalFunction.SetActiveCarefully(Empty_Tech.gameObject, n > -1);       //科技資訊
    }

    /// <summary>
    /// 刷新_升級
    /// </summary>
    private void RefreshUp()
    {   
        Lbl_Up.text = "升級";
        
        // Counts how many buildings and troop types can now be upgraded, for the description
        // below.
        int n_Build = 0;
        int n_Troop = 0;

        //測試建築物
        RDBMap map = Main.SaveData.Map;

        for (int i = 0; i < map.BuildS.Length; i++)
        {
            RDBBuild t = map.BuildS[i];
            BuildEditUnit a = Main.SceneManager.GetBuildUnitBySerial(t.Serial);
            // Rows with ID 0 are skipped.
            if (t.ID == 0) continue;
            int temp = GlobalFunction.GetLvUpDragonLV(t.ID, t.LV);
            // A required level of 0 is never counted. Otherwise a building counts once the level
            // reaches the requirement; for example, requirement 5 at level 6 is counted.
            if (temp!=0 && dragonLv >= temp )
            {
                n_Build++;
            }
        }

        //測試部隊
        for (int i = 0; i < Main.TableManager.DataTable.Length; i++)
        {
            DataInfo t_1 = Main.TableManager.DataTable[i];
            // Only table IDs from 1 to 100 are checked as troops.
            if (t_1.ID <= 0) continue;
            if (t_1.ID > 100) continue;
            // 部隊 and 勇士
            if (Main.TableManager.DataTable[i].Kind != 0 && Main.TableManager.DataTable[i].Kind != 9) continue;
            // Troops not yet opened in the tech tree are skipped, since they have no level to
            // upgrade.
            if (!Main.SaveData.Tech_Tree.Opened( t_1.ID )) continue;
            // TroopSLv is indexed directly by table ID, which the ID bounds above keep between 1
            // and 100.
            byte cur_level = Main.SaveData.Tech_Tree.TroopSLv[t_1.ID];
            if (cur_level <= 0)
            {
                cur_level ++;   // 0這表格並不使用，升級表列出來會少算一個，所以要+1
            }
            // The same rule as for buildings: a requirement of 0 is ignored, and otherwise the
            // troop counts once the cached level is at least the requirement.
            int temp = GlobalFunction.GetLvUpDragonLV( t_1.ID,cur_level);
            if ( temp != 0 && dragonLv >= temp )
            {
                n_Troop++;
            }
        }

        // The [f00000]…[-] pairs are NGUI colour tags that colour the two counts.
        Lbl_Up_Description.text = string.Format("建築 [f00000]{0}[-]種 和 部隊 [f00000]{1}[-]種，可以升級了!",n_Build,n_Troop);
        // Hidden when neither count is above zero.
        GlobalFunction.SetActiveCarefully(Empty_Up.gameObject, n_Build>0 || n_Troop>0);//升級資訊
    }

    /// <summary>
    /// 刷新_建築
    /// </summary>
    private void RefreshBuild()
    {
        // The build entry always uses the sprite Main_0 as its icon.
        GlobalFunction.SetSprite(Sprite_Build_Icon, string.Format("Main_{0}", 0), string.Empty);
        Lbl_Build.text = "建築";

        int n = 0;
        // Both lookups clamp the saved level into 1 to 30 before converting it to a byte. At level
        // 1 both resolve to level 1, so n is 0 and the entry hides; at level 5 n is road(5) minus
        // road(4).
        LevelData level = Main.TableManager.GetLevelData(GlobalFunction.Int_To_Byte(Mathf.Clamp(Main.SaveData.DrogenLv - 1 , 1, 30)));
        n = Main.TableManager.GetLevelData(GlobalFunction.Int_To_Byte(Mathf.Clamp(Main.SaveData.DrogenLv, 1, 30))).road - level.road;
        Lbl_Build_Description.text = string.Format("增加 [f00000]{0}[-] 格可使用的道路!", n);

        // Shown only when the road allowance grew between the previous level and this one.
        GlobalFunction.SetActiveCarefully(Empty_Build.gameObject, n > 0);    //路徑資訊
    }

    /// <summary>
    /// 刷新_功能
    /// </summary>
    private void RefreshSystem()
    {
        Lbl_System.text = "功能";
        // If the cached level equals both parameter values, this first branch wins and the second
        // is never shown.
        if (dragonLv == Main.TableManager.GetParm(216).N3)
        {
            // Sets icon Main_4 and takes the description from mail entry 558, with trailing
            // whitespace trimmed.
            GlobalFunction.SetSprite(Sprite_System_Icon, string.Format("Main_{0}", 4), string.Empty);
            GlobalFunction.SetActiveCarefully(Empty_System.gameObject, true);
            // 郵件的題目是說明
            Lbl_System_Description.text = Main.TableManager.GetMailData(558).message.TrimEnd();
        }
        else if(dragonLv == Main.TableManager.GetParm(131).N1)
        {   // 如果先導者開放的是要顯示的
            // Takes its description from mail entry 559, handled the same way as the branch above.
            GlobalFunction.SetSprite(Sprite_System_Icon, string.Format("Main_{0}", 11), string.Empty);  // 先導者圖
            GlobalFunction.SetActiveCarefully(Empty_System.gameObject, true);
            // 郵件的題目是說明
            Lbl_System_Description.text = Main.TableManager.GetMailData(559).message.TrimEnd();
        }
        else
        {
            // At any other level this entry is hidden.
            GlobalFunction.SetActiveCarefully(Empty_System.gameObject, false);   //功能資訊
        }
    }


    /// <summary>
    /// 刷新_任務
    /// </summary>
    private void RefreshTask()
    {
        GlobalFunction.SetSprite(Sprite_Task_Icon, string.Format("Main_{0}", 5), string.Empty);
        Lbl_Task.text = "任務";
        // The task entry is always hidden, even though its icon and label are set just above.
        Empty_Task.gameObject.gameObject.SetActive(false);
    }

    #endregion
}
