/*
 * Drives one guild skill slot from a container GameObject. The constructor binds child widgets by
 * object name and wires the upgrade and info buttons; GetData then fills the slot from an
 * mSkill_Data and keeps it in mData, which the button handlers read, so GetData must run before
 * either button is used. While the upgrade button is held, each step spends one DragonSoul locally
 * and adds one to UpdateTimes, growing the exp bar. Act_Btn_Upgrade sends the accumulated count to
 * the server, and the reply rebuilds the slot from fresh data.
 */
using UnityEngine;

/// <summary>
/// 建立技能槽
/// </summary>
public class mSkill_Shell
{
    /// <summary>
    /// Container 模板
    /// </summary>
    public GameObject CachedObj;

    /// <summary>
    /// Static, so the pending upgrade count is shared by every slot rather than kept per slot.
    /// </summary>
    public static int UpdateTimes = 0;

    #region 元件
    private mSkill_Data mData;

    private UISprite
    Sprite_SS_point;
    private UISprite
    Sprite_SS_line;
    private UISprite
    Sprite_Exp_SS_Forward;
    private UISprite
    Sprite_Exp_SS_Back;
    private UISprite
    Sprite_SS_NO;
    private UISprite
    Sprite_SS_NO_2;
    private UISprite
    Sprite_SS_ICON;
    private UISprite
    Sprite_SS_ICON_BG;

    private UILabel
    Lbl_SS_Name;
    private UILabel
    Lbl_SS_lv;
    private UILabel
    Lbl_SS_point;
    private UILabel
    Lbl_SS_Cooltime;
    private UILabel
    Lbl_SS_up;

    private UIButton
    Btn_SS_up;

    private UIButtonDelegate
    Btn_Info;
    #endregion

    /// <summary>
    /// 當UIMaster 某個元件是null時，用字串搜尋。
    /// 如果字串比較吃重，製作Dictionary 來建立索引使用。
    /// </summary>
    /// <param name="vObj"></param>
    public mSkill_Shell(GameObject vObj)
    {
        CachedObj = vObj;//container

        //自動搜尋子物件裡面的Component，並把這些事件指定至變數裡。
        foreach (Component tempObj in CachedObj.GetComponentsInChildren<MonoBehaviour>(true))
        {
            switch (tempObj.gameObject.name)
            {
                case "Btn_SS_up":
                    if (tempObj is UIButton)
                        Btn_SS_up = tempObj as UIButton;
                    break;
                case "Btn_Info":
                    if (tempObj is UIButtonDelegate)
                        Btn_Info = tempObj as UIButtonDelegate;
                    break;

                case "Sprite_SS_point":
                    if (tempObj is UISprite)
                        Sprite_SS_point = tempObj as UISprite;
                    break;
                case "Sprite_SS_line":
                    if (tempObj is UISprite)
                        Sprite_SS_line = tempObj as UISprite;
                    break;
                case "Sprite_Exp_SS_Forward":
                    if (tempObj is UISprite)
                        Sprite_Exp_SS_Forward = tempObj as UISprite;
                    break;
                case "Sprite_Exp_SS_Back":
                    if (tempObj is UISprite)
                        Sprite_Exp_SS_Back = tempObj as UISprite;
                    break;
                case "Sprite_SS_NO":
                    if (tempObj is UISprite)
                        Sprite_SS_NO = tempObj as UISprite;
                    break;
                // The object name here contains a space, unlike the field name.
                case "Sprite_SS_NO 2":
                    if (tempObj is UISprite)
                        Sprite_SS_NO_2 = tempObj as UISprite;
                    break;
                case "Sprite_SS_ICON":
                    if (tempObj is UISprite)
                        Sprite_SS_ICON = tempObj as UISprite;
                    break;
                case "Sprite_SS_ICON_BG":
                    if (tempObj is UISprite)
                        Sprite_SS_ICON_BG = tempObj as UISprite;
                    break;

                case "Lbl_SS_Name":
                    if (tempObj is UILabel)
                        Lbl_SS_Name = tempObj as UILabel;
                    break;
                case "Lbl_SS_lv":
                    if (tempObj is UILabel)
                        Lbl_SS_lv = tempObj as UILabel;
                    break;
                case "Lbl_SS_point":
                    if (tempObj is UILabel)
                        Lbl_SS_point = tempObj as UILabel;
                    break;
                case "Lbl_SS_Cooltime":
                    if (tempObj is UILabel)
                        Lbl_SS_Cooltime = tempObj as UILabel;
                    break;
                case "Lbl_SS_up":
                    if (tempObj is UILabel)
                        Lbl_SS_up = tempObj as UILabel;
                    break;
            }
        }
        #region 事件指定
        // Btn_SS_up, Btn_Info and Lbl_SS_up must have been found above, or these lines throw a
        // NullReferenceException. The first callback resets the count, Act_Btn_Upgrade sends it,
        // and the third does the work of each step.
        GlobalFunction.SetKeepEvent(Btn_SS_up.gameObject,
          () =>
          {
              UpdateTimes = 0;
          }, Act_Btn_Upgrade,
        () =>
        {
            // With no DragonSoul left the press is released and the count cleared, so nothing is
            // sent for this step.
            if (Main.SaveData.DragonSoul == 0)
            {
                Main.UIManager.UIGuildInfo.RefreshResourceBar();
                Btn_SS_up.gameObject.GetComponent<_Clicker>().Press(false);
                UpdateTimes = 0;
                GlobalFunction.MessageBox("公會技能升級失敗", "龍魂不足", () => { });

                return;//沒東西直接跳出
            }

            Main.RenderManager.ShowUILightObject(109, 1, Btn_Info.gameObject,
                Btn_Info.gameObject.transform.position, Btn_Info.gameObject.transform.position);
            Main.SaveData.DragonSoul -= 1;
            UpdateTimes += 1;
            Main.UIManager.UIGuildInfo.RefreshResourceBar();
            // Adding the pending count to the saved experience previews the result before the
            // server confirms it; once the bar reaches its maximum the press is released and the
            // count cleared.
            if (!SetExpBar(mData.EXP_Now + UpdateTimes, mData.EXP_Max))
            {
                Btn_SS_up.gameObject.GetComponent<_Clicker>().Press(false);
                UpdateTimes = 0;
            }
        });
        Btn_Info.OnClick_Event = Act_Btn_Info;
        #endregion
        Lbl_SS_up.text = ("注入");
        Main.UIManager.ReconnectLabelS(CachedObj);
    }

    /// <summary>
    /// 是否顯示
    /// </summary>
    public bool Visible
    {
        get
        {
            return CachedObj.activeSelf;
        }
        set
        {
            GlobalFunction.SetActiveCarefully(CachedObj, value);
        }
    }

    /// <summary>
    /// 設定所有元件
    /// </summary>
    /// <param name="vObj"></param>
    public void GetData(object vObj)
    {
        if (vObj == null)
            return;
        // A non-null argument of any other type throws InvalidCastException here.
        mSkill_Data tempData = (mSkill_Data)vObj;

        bool tempBoolean = tempData.Enabled;

        Sprite_SS_line.color = tempBoolean ? new Color(0.79f, 1.0f, 0.91f) : Color.red;
        // An unlearned skill (level 0) shows a black icon on a grey background.
        Sprite_SS_ICON.color = tempData.Lv <= 0 ? Color.black : Color.white;
        Sprite_SS_ICON_BG.color = tempData.Lv <= 0 ? new Color(0.35f, 0.35f, 0.35f) : Color.white;

        GlobalFunction.SetActiveCarefully(Sprite_SS_NO.gameObject, !tempBoolean);
        GlobalFunction.SetActiveCarefully(Sprite_SS_NO_2.gameObject, !tempBoolean);
        GlobalFunction.SetActiveCarefully(Sprite_Exp_SS_Forward.gameObject, tempBoolean);
        GlobalFunction.SetActiveCarefully(Sprite_Exp_SS_Back.gameObject, tempBoolean);
        // The cooldown check below also hides the button while a cooldown is running.
        GlobalFunction.SetActiveCarefully(Btn_SS_up.gameObject, tempBoolean);
        GlobalFunction.SetActiveCarefully(Lbl_SS_lv.gameObject, tempBoolean);

        GlobalFunction.SetSprite(Sprite_SS_ICON, tempData.Pic);

        #region 按鈕註冊tag
        Btn_Info.Tag2 = tempData.ID;

        UIButtonDelegate.Get(Btn_SS_up.gameObject).Tag = tempData.ID;
        #endregion

        Lbl_SS_Name.text = tempData.Name;

        if (tempBoolean)
        {
            // The bar and level label are only refreshed for unlocked skills; locked slots keep
            // hiding them.
            SetExpBar(tempData.EXP_Now, tempData.EXP_Max);

            Lbl_SS_lv.text = string.Format("等級：{0}", tempData.Lv);
        }
        
        // Stored here because the upgrade step and the info handler both read the last data given.
        mData = tempData;

        // 有 CD 時間
        bool tempCoolTime = tempData.CoolDown == 0;
        GlobalFunction.SetActiveCarefully(Btn_SS_up.gameObject, tempBoolean && tempCoolTime);
        Lbl_SS_Cooltime.gameObject.SetActive(!tempCoolTime);
        if (!tempCoolTime)
        {
            _CountdownTimer.SetTimer(Lbl_SS_Cooltime.gameObject,
                GlobalFunction.Double_To_DateTime(tempData.CoolDown),
                (vTime) =>
                {
                    Lbl_SS_Cooltime.text = string.Format("升級剩餘時間:\n{0}",
                        GlobalFunction.SecondToTimeString(vTime));
                },
                () =>
                {
                    // When the countdown finishes the upgrade button is shown again and the timer
                    // label hidden.
                    GlobalFunction.SetActiveCarefully(Btn_SS_up.gameObject, true);
                    Lbl_SS_Cooltime.gameObject.SetActive(false);
                });
        }

        // The button stays visible but unclickable while no DragonSoul is left.
        Btn_SS_up.isEnabled = (Main.SaveData.DragonSoul > 0) ;
    }

    private bool SetExpBar(float vExp, float vMax)
    {
        // A zero maximum only logs; the division still runs and yields Infinity or NaN, which
        // skips the resize and returns false.
        if (vMax == 0)
            Debug.Log("Skill Data 資料有問題");
        // With 30 of 120 the rate is 0.25, so the bar is 80 wide and the method returns true; at
        // 120 of 120 it is full, 320 wide, and returns false.
        float tempRate = vExp / vMax;
        if (tempRate <= 1)
            Sprite_Exp_SS_Forward.LocalScale(new Vector3(320 * (tempRate), 35.5f));
        return tempRate < 1;
    }

    private void Act_Btn_Upgrade()
    {
        // The reply handler is assigned before the request is sent so it is in place when the
        // server answers.
        GlobalFunction.SetMsgAction(17, 18);
        //跳轉至成功
        Main.NetManage.ActionAfterRcv = (obj) =>
        {
            // The reply object must be a boxed ushort skill ID; any other type throws on this
            // unboxing cast.
            ushort tempSkillID = (ushort)obj;
            mSkill_Data tempData = new mSkill_Data();
            tempData.GetData(tempSkillID);
            GetData(tempData);
        };

        Main.NetManage.SendMsg_017_018(
            (ushort)UIButtonDelegate.Get(Btn_SS_up.gameObject).Tag, UpdateTimes);//詢問主角
    }

    private void Act_Btn_Info(object sender, object e)
    {
        EffectData VaEffectData = Main.TableManager.GetEffectData(mData.EffectID);

        // The effect ID is passed as argument {0} to the skill's explanation template before the
        // general formatter runs.
        string tempstring = GlobalFunction.FormatString(string.Format(mData.Explain, mData.EffectID));
        GlobalFunction.MessageBoxGuildSKillUI(mData.Name,
            mData.GuildLv, tempstring, VaEffectData.CoinEffect);
    }
}
