/*
 * Drives one join-application row. Awake caches the name, number and level labels and the accept
 * and reject buttons, and tags both buttons so a single handler can tell them apart. GetData
 * copies an mApply_Data into the labels and keeps it for the handlers. Accepting sends the
 * approval and then records the member in the shared guild info, while rejecting asks for
 * confirmation first; either path finishes by setting UIGuildInfo back to the Apply process.
 */
using System.Collections.Generic;
using UnityEngine;

public class mApply_Shell : myShell
{
    mApply_Data mData;
    UIButton Btn_OA_N, Btn_OA_Y;
    UILabel Lbl_OA_Name, Lbl_OA_Number, Lbl_OA_lv;

    /// <summary>
    /// Shared by all rows and built once; its capacity matches its five entries.
    /// </summary>
    static Dictionary<string, int> _dicUI;

    void Awake()
    {
        MonoBehaviour[] vComps = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (MonoBehaviour vC in vComps)
        {
            string vName = vC.gameObject.name; //名稱
            if (vName == null) continue;

            if (_dicUI == null)
            {
                _dicUI = new Dictionary<string, int>(5)
                { 
                    { "Btn_OA_N", 0 }, 
                    {"Btn_OA_Y", 1 },
                    {"Lbl_OA_Name", 2 },
                    {"Lbl_OA_Number", 3 },
                    {"Lbl_OA_lv", 4}
                };
            }
            int vCase;
            if (_dicUI.TryGetValue(vName, out vCase))
            {
                switch (vCase)
                {
                    case 0://Btn_OA_N
                        if (vC is UIButton)
                            Btn_OA_N = (UIButton)vC;
                        break;
                    case 1://Btn_OA_Y
                        if (vC is UIButton)
                            Btn_OA_Y = (UIButton)vC;
                        break;
                    case 2://Lbl_OA_Name
                        if (vC is UILabel)
                            Lbl_OA_Name = (UILabel)vC;
                        break;
                    case 3://Lbl_OA_Number
                        if (vC is UILabel)
                            Lbl_OA_Number = (UILabel)vC;
                        break;
                    case 4://Lbl_OA_lv
                        if (vC is UILabel)
                            Lbl_OA_lv = (UILabel)vC;
                        break;
                }
            }
        }

        // Both buttons go to Act_Btn, and the Agree and Deny tags are what the switch there reads.
        UIButtonDelegate.Get(Btn_OA_Y.gameObject, (int)eMsg_OM_Item.Agree).OnClick_Event = new UIButtonDelegate.eventHandler(Act_Btn);
        UIButtonDelegate.Get(Btn_OA_N.gameObject, (int)eMsg_OM_Item.Deny).OnClick_Event = new UIButtonDelegate.eventHandler(Act_Btn);
    }

    public override void GetData(object vObj)
    {
        // Null leaves the row unchanged; any type other than mApply_Data throws on the cast.
        if (vObj == null) return;
        mApply_Data vData = (mApply_Data)vObj;
        Lbl_OA_Name.text = vData.Name;
        Lbl_OA_Number.text = vData.Number;
        Lbl_OA_lv.text = vData.Lv;
        mData = vData;
    }
    private void Act_Btn(object Sender, object e)
    {
        switch (((UIButtonDelegate)Sender).Tag)
        {
            // Approval is sent at once, with no confirmation, and the local update follows.
            case (int)eMsg_OM_Item.Agree:/*加入申請*/
                Main.NetManage.SendMsg_017_008((int)EDEF.On, mData.JoinId);
                After_Act_Btn(true, Lbl_OA_Name.text);
                break;
            case (int)eMsg_OM_Item.Deny:/*退出申請*/         
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MESSAGE_BOX, true, false);
                Main.UIManager.UIMessageBox.Setup("公會"
                    , "確認剔除這個會員??"
                    , delegate
                    {
                        // Rejection is sent only after the player confirms.
                        Main.NetManage.SendMsg_017_008((int)EDEF.Off, mData.JoinId);
                        After_Act_Btn(false, Lbl_OA_Name.text);
                        return;
                    }
                    , delegate
                    {
                        return;
                    }
                );
                break;
        }
    }

    /// <summary>
    /// When add is true the join is confirmed by name; when false the pending application is
    /// cancelled by name.
    /// </summary>
    private void After_Act_Btn(bool add, string vName)
    {
        if (add)
        {
            RDBGuildMember vGuildObj = new RDBGuildMember();
            vGuildObj.ID = mData.JoinId;
            RNet_GuildInfo vGuildInfo = Main.UIManager.UIGuildInfo.mGuildInfo;
            // The approval request has already been sent by this point. If ConfirmJoinByName
            // returns false, a guild-full notice is shown and CurrentProcess is left as it was.
            if (!vGuildInfo.ConfirmJoinByName(vName, vGuildObj))
            {
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MESSAGE_BOX, true, false);
                Main.UIManager.UIMessageBox.Setup("公會訊息", "此公會已滿", delegate { return; });
                return;
            }
        }
        else
            Main.UIManager.UIGuildInfo.mGuildInfo.CancelJoinIdByName(vName);

        // Reached after a successful confirm or after any cancel.
        Main.UIManager.UIGuildInfo.CurrentProcess = GuildProcessName.Apply;
    }
}

public class mApply_Data
{
    public string Name;
    public string Number;
    public string Lv;
    public int JoinId;
}
