/*
 * Wraps one row of the guild search list, built from a plain GameObject rather than a component.
 * The constructor scans the row's children for the apply button, its label and background, and the
 * guild's name, intro, index and head-count labels, then wires the button. GetData shows a
 * Data_ApplyJoinGuild and styles the button as apply or cancel. Clicking toggles the application:
 * it updates the saved applied ids through SaveData, sends the change to the server and flips
 * HasApplied on the same data object the caller holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class mSelectGuildShell
{
    /// <summary>
    /// Holds the caller's instance, not a copy, so HasApplied changes made here are visible
    /// wherever that object is referenced.
    /// </summary>
    public Data_ApplyJoinGuild mData;

    UIButton Btn_SG_O_Apply;

    UISprite Sprite_O_A_Bg;

    UILabel Lbl_O_A_Apply;
    UILabel Lbl_SG_O_Intro;
    UILabel Lbl_SG_O_Name;
    UILabel Lbl_SG_O_Number;
    UILabel Lbl_SG_O_people;

    GameObject gameObject;
    bool _IsWait;

    static Dictionary<string, int> _dicUI;

    public mSelectGuildShell(GameObject obj)
    {
        gameObject = obj;
        Initialization();
    }

    void Initialization()
    {
        MonoBehaviour[] vComps = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (MonoBehaviour vC in vComps)
        {
            string vName = vC.gameObject.name; //名稱
            if (vName == null) continue;

            if (_dicUI == null)
            {
                _dicUI = new Dictionary<string, int>(7)
                {
                    { "Btn_SG_O_Apply", 0 },
                    { "Lbl_O_A_Apply", 1},
                    { "Lbl_SG_O_Intro", 2},
                    { "Lbl_SG_O_Name", 3 },
                    { "Lbl_SG_O_Number", 4 },
                    { "Lbl_SG_O_people", 5 },
                    { "Sprite_O_A_Bg", 6 }
                };
            }
            int vCase;
            if (_dicUI.TryGetValue(vName, out vCase))
            {
                switch (vCase)
                {
                    case 0://Btn_SG_O_Apply
                        if (vC is UIButton)
                        {
                            Btn_SG_O_Apply = (UIButton)vC;
                        }
                        break;
                    case 1://Lbl_O_A_Apply
                        if (vC is UILabel)
                        {
                            Lbl_O_A_Apply = (UILabel)vC;
                        }
                        break;
                    case 2://Lbl_SG_O_Intro
                        if (vC is UILabel)
                        {
                            Lbl_SG_O_Intro = (UILabel)vC;
                        }
                        break;
                    case 3://Lbl_SG_O_Name
                        if (vC is UILabel)
                        {
                            Lbl_SG_O_Name = (UILabel)vC;
                        }
                        break;
                    case 4://Lbl_SG_O_Number
                        if (vC is UILabel)
                        {
                            Lbl_SG_O_Number = (UILabel)vC;
                        }
                        break;
                    case 5://Lbl_SG_O_people
                        if (vC is UILabel)
                        {
                            Lbl_SG_O_people = (UILabel)vC;
                        }

                        break;
                    case 6:
                        if (vC is UISprite)
                        {
                            Sprite_O_A_Bg = (UISprite)vC;
                        }
                        break;
                }
            }
        }
        UIEventListener.Get(Btn_SG_O_Apply.gameObject).onClick = Act_Btn_SG_O_Apply;

        // The head-count label is hidden when the client version, converted to an int, is below
        // 108.
        if (GlobalFunction.StringVersion_To_IntVersion(Main.ClientVer) < 108)
        {
            Lbl_SG_O_people.gameObject.SetActive(false);
        }
    }

    public void GetData(Data_ApplyJoinGuild temp)
    {
        Lbl_SG_O_Name.text = temp.Guild_Name;
        Lbl_SG_O_Intro.text = temp.Guild_Intro;
        Lbl_SG_O_Number.text = temp.Guild_Index;
        Lbl_SG_O_people.text = string.Format("{0} 成員", temp.Guild_People);
        // The count turns red only when it equals the maximum: 30 of 30 is red, 29 of 30 is blue.
        Lbl_SG_O_people.color = temp.Guild_People == temp.Guild_PeopleMax ? UI_GuildInfo.ColorRed : UI_GuildInfo.ColorBlue;

        // The button text and background follow HasApplied, and the click handler sets the same
        // pair when it toggles.
        if (temp.HasApplied)
        {
            Lbl_O_A_Apply.text = "取消";
            Sprite_O_A_Bg.spriteName = "BTN_032";
        }
        else
        {
            Lbl_O_A_Apply.text = "申請";
            Sprite_O_A_Bg.spriteName = "BTN_001_N";
        }
        mData = temp;
    }

    private void Act_Btn_SG_O_Apply(GameObject sender)
    {
        if (!mData.HasApplied)
        {
			// At the application limit nothing is stored or sent; only a notice appears.
			if (Main.SaveData.IsJoinApplyMax)
			{
				Main.UIManager.ShowGameUI((int)UI_NUM.UI_MESSAGE_BOX, true, false);
				Main.UIManager.UIMessageBox.Setup("公會訊息", "申請太多啦!", delegate
				{
					return;
				});
				return;
			}

            // ReplaceAppliedID is called with (0, ID) to apply and with (ID, 0) to cancel. The
            // button, the request and HasApplied change only when it returns true.
            if (Main.SaveData.ReplaceAppliedID(0, mData.ID))             //放入申請表中
            {
                Lbl_O_A_Apply.text = "取消";
                Sprite_O_A_Bg.spriteName = "BTN_032";
                Main.NetManage.SendMsg_017_004(0, mData.ID);
				mData.HasApplied = !mData.HasApplied;
            }
        }
        else
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MESSAGE_BOX, true, false);
            Main.UIManager.UIMessageBox.Setup("公會訊息"
                , "拒絕放棄此申請？"
                , delegate
                {
                    if (Main.SaveData.ReplaceAppliedID(mData.ID, 0))       //清除申請表中
                    {
                        Lbl_O_A_Apply.text = "申請";
                        Sprite_O_A_Bg.spriteName = "BTN_001_N";
                        // Sends the same message with the arguments reversed: the previous id
                        // first and 0 as the new one.
                        Main.NetManage.SendMsg_017_004(mData.ID, 0);
                        mData.HasApplied = !mData.HasApplied;
                    }
                    return;
                }
                , delegate
                {
                    return;
                }
            );
        }
    }
    /// <summary>
    /// Reads only this object's own active flag.
    /// </summary>
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}

public class Data_ApplyJoinGuild
{
    public string Guild_Name;
    public string Guild_Intro;
    public string _ID;
    /// <summary>
    /// Parsed from _ID on every read; a non-numeric string throws FormatException and null throws
    /// ArgumentNullException.
    /// </summary>
    public int ID { get { return int.Parse(_ID); } }
    public string Guild_Index;
    public int Guild_People;
    public int Guild_PeopleMax;
    public bool HasApplied;
}
