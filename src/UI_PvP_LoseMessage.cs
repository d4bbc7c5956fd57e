/*
 * Shows a message after a lost PvP battle that names the player held in the static
 * RevengePlayerName, and on close sends the player on to another window. Awake binds the widget
 * fields by child GameObject name. Init then sets the icon and makes both the background sprite
 * and the sliced background close the message. Each Open rebuilds the label text from the current
 * RevengePlayerName, which findNewRevengePlayerName can supply from the mail revenge records.
 * Closing picks between the paid gift window and the retrieve window based on food, stone and
 * three event flags.
 */
using System;
using UnityEngine;

public class UI_PvP_LoseMessage : UIBase
{
    #region Control
    public UILabel Lbl_Info_1;
    public UISprite Sprite_BG_1;
    public UIButtonDelegate Sprite_BG_1_ButtonDelegate;
    public UISprite Sprite_ICON;
    public UISlicedSprite SSprite_OptionUI_BBG;
    public UIButtonDelegate SSprite_OptionUI_BBG_ButtonDelegate;
    #endregion 

    /// <summary>
    /// Static, so it is set before Open and read at every Open; the text does not change while the
    /// window stays open.
    /// </summary>
    public static string RevengePlayerName;
    public static bool GetPvPMessagefirst;

    /// <summary>
    /// Array.IndexOf returns the position of mono itself, so each lookup yields the current
    /// component. Sprite_BG_1 and SSprite_OptionUI_BBG each carry both a sprite and a button
    /// delegate, which are told apart by type. Any exception is logged against this object and ends
    /// the scan, so later fields stay unbound.
    /// </summary>
    void StartComponentLinks()
    {
        try
        {
            MonoBehaviour[] All_MonoBehaviours = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
            {
                foreach (MonoBehaviour mono in All_MonoBehaviours)
                {
                    switch (All_MonoBehaviours[Array.IndexOf(All_MonoBehaviours, mono)].gameObject.name)
                    {
                        case "Lbl_Info_1":
                            Lbl_Info_1 = All_MonoBehaviours[Array.IndexOf(All_MonoBehaviours, mono)] as UILabel;
                            break;
                        case "Sprite_BG_1":
                            if (mono is UISprite)
                            {
                                Sprite_BG_1 = All_MonoBehaviours[Array.IndexOf(All_MonoBehaviours, mono)] as UISprite;
                            }
                            else if (mono is UIButtonDelegate)
                            {
                                Sprite_BG_1_ButtonDelegate = All_MonoBehaviours[Array.IndexOf(All_MonoBehaviours, mono)] as UIButtonDelegate;
                            }
                            break;
                        case "Sprite_ICON":
                            Sprite_ICON = All_MonoBehaviours[Array.IndexOf(All_MonoBehaviours, mono)] as UISprite;
                            break;
                        case "SSprite_OptionUI_BBG":
                            if (mono is UISlicedSprite)
                            {
                                SSprite_OptionUI_BBG = mono as UISlicedSprite;
                            }
                            else if (mono is UIButtonDelegate)
                            {
                                SSprite_OptionUI_BBG_ButtonDelegate = All_MonoBehaviours[Array.IndexOf(All_MonoBehaviours, mono)] as UIButtonDelegate;
                            }
                            break;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e, this);
        }
    }


    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    public void Init()
    {
        GlobalFunction.SetSprite(Sprite_ICON, "P036", string.Empty);
        // Plain assignment replaces any handlers already on the event instead of adding one, so
        // both clickable areas run only ClosePvP_Lose_Message.
        Sprite_BG_1_ButtonDelegate.OnClick_Event = ClosePvP_Lose_Message;
        SSprite_OptionUI_BBG_ButtonDelegate.OnClick_Event = ClosePvP_Lose_Message;
    }


    public override void Open()
    {
        base.Open();
        // The [-] tag is NGUI markup that ends the most recent color in the text. It sits right
        // after the player name, between the second and third message parts.
        Lbl_Info_1.text = CONSTSTRING.UI_BEGINER_PVP_LOSE_MESSAGE_1
        + CONSTSTRING.UI_BEGINER_PVP_LOSE_MESSAGE_2 + RevengePlayerName + "[-]"
        + CONSTSTRING.UI_BEGINER_PVP_LOSE_MESSAGE_3
        + CONSTSTRING.UI_BEGINER_PVP_LOSE_MESSAGE_4;
    }

    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        Lbl_Info_1.text = CONSTSTRING.UI_BEGINER_PVP_LOSE_MESSAGE_1
        + CONSTSTRING.UI_BEGINER_PVP_LOSE_MESSAGE_2 + RevengePlayerName + "[-]"
        + CONSTSTRING.UI_BEGINER_PVP_LOSE_MESSAGE_3
        + CONSTSTRING.UI_BEGINER_PVP_LOSE_MESSAGE_4;
    }

    public void ClosePvP_Lose_Message(object Sender, object e)
    {
        // The message closes first, and then exactly one follow-up window opens.
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_PVP_LOSE_MESSAGE);

        // Food and stone must both be below their maxima to reach the flag check. With food at 50
        // of 100 but stone at 100 of 100, the condition fails and the paid gift window opens.
        if (Main.SaveData.Food < Main.SaveData.MaxFood && Main.SaveData.Stone < Main.SaveData.MaxStone)
        {
            // The three flag IDs come from fields N1 to N3 of parameter entry 210. If every flag's
            // status is 0 the paid gift window opens; otherwise the retrieve window opens.
            int N = Main.SaveData.FlagS.GetFlagT_Info(Main.TableManager.GetParm(210).N1).EvntStatus;
            int M = Main.SaveData.FlagS.GetFlagT_Info(Main.TableManager.GetParm(210).N2).EvntStatus;
            int V = Main.SaveData.FlagS.GetFlagT_Info(Main.TableManager.GetParm(210).N3).EvntStatus;
            if (N == 0 && M == 0 && V == 0)
            {
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_PaidGift);
            }
            else
            {
                // If the retrieve window already exists, it is reset to its default state before
                // it is shown.
                if (Main.UIManager.UIRetrieve != null)
                    Main.UIManager.UIRetrieve.Set_to_Defalt_State();

                Main.UIManager.ShowGameUI((int)UI_NUM.UI_RETRIEVE);
            }
        }
        else
        {
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_PaidGift);
        }
    }

    /// <summary>
    /// Scans the revenge records in order and returns the attacker name of the first record that
    /// matches. A match is new, not yet revenged, defended by the current player and won by the
    /// attacker. With no match the method returns an empty string.
    /// </summary>
    public static string findNewRevengePlayerName()
    {
        for (int i = 0; i < Main.SaveData.Mail.RevengeRecord.Length; i++)
        {
            if (Main.SaveData.Mail.RevengeRecord[i].IsNew == true
                && Main.SaveData.Mail.RevengeRecord[i].IsRevenge == false
                && Main.SaveData.Mail.RevengeRecord[i].Def_ID == Main.SaveData.PlayerID
                && Main.SaveData.Mail.RevengeRecord[i].AtkIsWin == true)
                return Main.SaveData.Mail.RevengeRecord[i].Atk_GameName;
        }
        return string.Empty;
    }
}
