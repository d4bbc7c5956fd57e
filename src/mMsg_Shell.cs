/*
 * Shows one guild message row. Awake caches the speaker, content and time labels and the king and
 * star sprites by child name, using a table shared by all rows. GetData fills them from an
 * mMsg_Data and shows the king for boss messages and the star otherwise. The star's sprite depends
 * on whether the message comes from the system.
 */
using System.Collections.Generic;
using UnityEngine;

public class mMsg_Shell : myShell
{
    UILabel Lbl_OM_Name, Lbl_OM_Intro, Lbl_OM_Time;
    UISprite Sprite_OM_king, Sprite_M_O_star;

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
                    { "Lbl_OM_Name", 0 }, 
                    {"Lbl_OM_Intro", 1 },
                    {"Lbl_OM_Time", 2 },
                    {"Sprite_OM_king", 3},
                    {"Sprite_M_O_star", 4}
                };
            }
            int vCase;
            if (_dicUI.TryGetValue(vName, out vCase))
            {
                switch (vCase)
                {
                    case 0://Lbl_OM_Name
                        if (vC is UILabel)
                            Lbl_OM_Name = (UILabel)vC;
                        break;
                    case 1://Lbl_OM_Intro
                        if (vC is UILabel)
                            Lbl_OM_Intro = (UILabel)vC;
                        break;
                    case 2://Lbl_OM_Time
                        if (vC is UILabel)
                            Lbl_OM_Time = (UILabel)vC;
                        break;
                    case 3://Sprite_OM_king
                        if (vC is UISprite)
                            Sprite_OM_king = (UISprite)vC;
                        break;
                    case 4://Sprite_M_O_star
                        if (vC is UISprite)
                            Sprite_M_O_star = (UISprite)vC;
                        break;
                }
            }
        }
    }

    public override void GetData(object vObj)
    {
        // Requires a non-null mMsg_Data; there is no null guard before the cast and the field
        // reads.
        mMsg_Data vData = (mMsg_Data)vObj;
        Lbl_OM_Name.text = vData.Speaker;
        Lbl_OM_Intro.text = vData.Content;
        Lbl_OM_Time.text = vData.PublishTime.ToString();
        // Exactly one of the two markers is visible.
        GlobalFunction.SetActiveCarefully(Sprite_OM_king.gameObject, vData.IsBoss);
        GlobalFunction.SetActiveCarefully(Sprite_M_O_star.gameObject, !vData.IsBoss);


        // System messages use BTN_028 from the UIBASE atlas and others use star00. The sprite is
        // set even while the star is hidden.
        string vSprite = vData.IsSystem ? "BTN_028" : "star00";
        GlobalFunction.SetSprite(Sprite_M_O_star, vSprite, "UIBASE");
    }
}
