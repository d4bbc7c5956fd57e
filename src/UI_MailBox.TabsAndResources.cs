using System;
using UnityEngine;

public partial class UI_MailBox : UIBase
{
    /// <summary>
    /// Every tab button, the research background and the research back button carry a TabTypes
    /// value in Tag (set in init).
    /// </summary>
    public void Tab_OnClick(object Sender, object e)
    {
        UIButtonDelegate tab = Sender as UIButtonDelegate;
        if (tab == null)
            return;
        _currentTab = null;
        Tab_OnClick(tab.Tag);
    }

    /// <summary>
    /// Shows one tab: the chosen tab button grows to TabActiveScale with the default label colour,
    /// the others go back to TabInactiveSacle and grey. Research opens its choice panel over the
    /// alliance tab, which stays selected.
    /// </summary>
    public void Tab_OnClick(int tag)
    {
        TabTypes type = (TabTypes)tag;
        ResearchPanel.gameObject.SetActive(type == TabTypes.Research);
        if (type != TabTypes.Research)
        {
            UIButtonDelegate[] tabs = { Tab1_BattleRecordDelegate, Tab1_RevengeRecordDelegate, Tab2_MessageDelegate, Tab3_GiftDelegate, Tab4_FaceBookDelegate, Tab5_AllianceDelegate };
            UILabel[] labels = { Tab1_BattleRecordLabel, Tab1_RevengeRecordLabel, Tab2_MessageLabel, Tab3_GiftLabel, Tab4_FacebookLabel, Tab5_AllianceLabel };
            for (int i = 0; i < tabs.Length; i++)
            {
                bool selected = tabs[i].Tag == tag;
                tabs[i].transform.localScale = selected ? TabActiveScale : TabInactiveSacle;
                labels[i].color = selected ? Tab_LabelDefalt_Color : Tab_LabelGray_Color;
            }
            MailListPanel.gameObject.SetActive(type != TabTypes.Alliance);
            AllianceMainPanel.gameObject.SetActive(type == TabTypes.Alliance);
            // The gift tab shows the 30-day login track above its list (MoveGiftPos places the
            // list below it); the other tabs hide it and give the list its full height.
            _30DayLogin.SetActive(type == TabTypes.Gift);
            if (type == TabTypes.Gift)
                Refresh_30DayLoginInfo();
            else
            {
                MailListPanel.transform.localPosition = m_Hide30DayMailListPanelPos;
                MailListPanel.clipRange = m_Hide30DayMailListPanelClipRange;
            }
        }

        // A tap clears the tab shown (above), so it loads its tab even when shown; a selection
        // from code, as the alliance content's own while it loads (UI_MailBox.AllianceAndRecordTabs), loads only a
        // change of tab.
        var before = _currentTab;
        switch (type)
        {
            case TabTypes.BattleRecord: _currentTab = _battleRecordTab; break;
            case TabTypes.RevengeRecord: _currentTab = _revengeRecordTab; break;
            case TabTypes.Message: _currentTab = _messageTab; break;
            case TabTypes.Gift: _currentTab = _giftTab; break;
            case TabTypes.FaceBook: _currentTab = _facebookTab; break;
            case TabTypes.Alliance: _currentTab = _AllianceTab; break;
            case TabTypes.Research: _currentTab = _ResearchTab; break;
        }
        if (_currentTab != before)
            TabUnitTable(type);
    }

    private void OnCloseClick(object sender, object e)
    {
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_MAILBOX);
        Main.UIManager.ClearResChgObjList((int)UI_NUM.UI_MAILBOX, false);
    }

    /// <summary>
    /// The receive button of the research points: asks the server to exchange them into the
    /// alliance's donated food (RcvMsg_014_022 answers).
    /// </summary>
    private void ARMP_OnClick(object sender, object e)
    {
        Main.NetManage.SendMsg_014_022((byte)NetManage.Kind.Exchange);
    }

    public void UpdateResources()
    {
        RubyNumber.text = Main.SaveData.Gold.ToString();
        FoodNumber.text = Main.SaveData.Food.ToString();
        StoneNumber.text = Main.SaveData.Stone.ToString();
    }

    /// <summary>
    /// Counts down to the next research refresh, once a second from FixedUpdate; the label is
    /// hidden when no wait is left.
    /// </summary>
    public void UpdateRefreshTime()
    {
        TimeSpan left = Main.SaveData.ResearchID.Random_Cold_down_Time - GlobalFunction.ServerDateTime;
        GlobalFunction.SetActiveCarefully(Lbl_RefreshTime.cachedGameObject, left.TotalSeconds > 0);
        if (left.TotalSeconds > 0)
            Lbl_RefreshTime.text = CONSTSTRING.UI_MAILBOX_RESEARCH_REFRESH_TIME + GlobalFunction.ToString(left, "hh:mm:ss");
    }

    /// <summary>
    /// The badges on the tabs count what UI_MailShop.UpdateRedMark adds up for the whole mailbox:
    /// new battle and revenge reports, messages with awards and server mails, a gift that can be
    /// taken, and the alliance news (shown only while the Research switch is 0).
    /// </summary>
    public void UpdateTabMark()
    {
        int[] counts = new int[5];
        for (int i = 0; i < Main.SaveData.Mail.BattleRecord.Length; i++)
        {
            if (Main.SaveData.Mail.BattleRecord[i].Atk_ID > 0 && Main.SaveData.Mail.BattleRecord[i].IsNew)
                counts[0]++;
        }
        for (int i = 0; i < Main.SaveData.Mail.RevengeRecord.Length; i++)
        {
            if (Main.SaveData.Mail.RevengeRecord[i].Atk_ID != Main.SaveData.PlayerID && Main.SaveData.Mail.RevengeRecord[i].Atk_ID > 0 && Main.SaveData.Mail.RevengeRecord[i].Def_ID == Main.SaveData.PlayerID && Main.SaveData.Mail.RevengeRecord[i].IsNew)
                counts[0]++;
        }

        for (int i = 0; i < Main.SaveData.Mail.MessageS.MailText.Length; i++)
        {
            if (Main.SaveData.Mail.MessageS.MailText[i].Text != string.Empty)
                counts[1]++;
        }
        Main.TableManager.RefreshAwardDataIndex();
        counts[1] += Main.TableManager.GetAwardCount - LastAwardCount;
        counts[1] += SqlMailCount;
        if (Main.SaveData.FlagS.GetFlag_Infinity(91) && !Main.SaveData.FlagS.GetFlag_Infinity(532))
            counts[1]++;

        if (Main.SaveData.OnlineReward.IsCanGet())
            counts[2]++;

        if (Main.SwitchInfo.Research == 0)
        {
            bool newTavern = (!Main.SaveData.FlagS.GetFlag_Infinity(98) && !Main.SaveData.FlagS.GetFlag_Infinity(100))
                || (Main.SaveData.Mail.Alliance.MasterID != 0 && !Main.SaveData.FlagS.GetFlag_Infinity(536));
            for (int i = 0; i < Main.SaveData.Mail.AllianceMember.Length; i++)
            {
                RDBAllianceMember member = Main.SaveData.Mail.AllianceMember[i];
                if ((member.MemberID != 39 && member.IsNew) || member.DFood > 0 || member.DStone > 0)
                    newTavern = true;
            }
            if (newTavern)
                counts[4] = 1;
        }

        UILabel[] labels = { TabMark1_Lable, TabMark2_Lable, TabMark3_Lable, TabMark4_Lable, TabMark5_Lable };
        UISprite[] sprites = { TabMark1_Sprite, TabMark2_Sprite, TabMark3_Sprite, TabMark4_Sprite, TabMark5_Sprite };
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = counts[i].ToString();
            labels[i].gameObject.SetActive(counts[i] > 0);
            sprites[i].gameObject.SetActive(counts[i] > 0);
        }
    }

    /// <summary>
    /// Plays the talk panel's quick fade in again, as UI_Troop does with its own; nothing happens
    /// while the panel is closed.
    /// </summary>
    public void ResetPnl_AD_TalkRender(byte aMode = 1)
    {
        if (TwnAlpha_AD_TalkRender.gameObject.activeInHierarchy == false)
            return;

        TwnAlpha_AD_TalkRender.playSpeed = 0.01f;
        TwnAlpha_AD_TalkRender.delay = 0.01f;
        TwnAlpha_AD_TalkRender.duration = 0.05f;
        TwnAlpha_AD_TalkRender.method = UITweener.Method.EaseInOut;

        TwnAlpha_AD_TalkRender.Reset();
        TwnAlpha_AD_TalkRender.enabled = true;
    }
}
