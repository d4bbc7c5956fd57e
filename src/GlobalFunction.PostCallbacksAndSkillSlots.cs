/*
 * Copies MainSceneManager's skill launch data into the three skill slots of Main.SystemFile, and
 * declares two string callback delegates. Filled slots are flagged, then any unflagged slot gets
 * ID and kind zero.
 */
using System;
using UnityEngine;

public static partial class GlobalFunction
{
    public delegate void OnPostFinish(string iResult);

    public delegate void OnPosterSuccess(string transactionIdentifier);


    public static void SaveSkillSlot()
    {
        // Clearing the flags first keeps an earlier call's fills from counting. If the array is
        // null, this reset is the only effect and the saved slots stay untouched.
        bSlot1 = false;
        bSlot2 = false;
        bSlot3 = false;
        if (MainSceneManager.OldSkillLaunchData != null)
        {
            for (int i = 0; i < MainSceneManager.OldSkillLaunchData.Length; i++)
            {
                // Entries whose Index is outside 1 to 3 are skipped. With duplicate indexes, the
                // later entry overwrites the earlier one.
                if (MainSceneManager.OldSkillLaunchData[i].Index == 1)
                {
                    Main.SystemFile.Slot1_SkillID = MainSceneManager.OldSkillLaunchData[i].ID;
                    Main.SystemFile.Slot1_SkillKind = MainSceneManager.OldSkillLaunchData[i].Kind;
                    bSlot1 = true;
                }
                else if (MainSceneManager.OldSkillLaunchData[i].Index == 2)
                {
                    Main.SystemFile.Slot2_SkillID = MainSceneManager.OldSkillLaunchData[i].ID;
                    Main.SystemFile.Slot2_SkillKind = MainSceneManager.OldSkillLaunchData[i].Kind;
                    bSlot2 = true;
                }
                else if (MainSceneManager.OldSkillLaunchData[i].Index == 3)
                {
                    Main.SystemFile.Slot3_SkillID = MainSceneManager.OldSkillLaunchData[i].ID;
                    Main.SystemFile.Slot3_SkillKind = MainSceneManager.OldSkillLaunchData[i].Kind;
                    bSlot3 = true;
                }
            }

            // For example, entries with only Index 2 and 3 leave bSlot1 false, so Slot1 is reset
            // to ID 0 and kind 0.
            if (!bSlot1)
            {
                Main.SystemFile.Slot1_SkillID = 0;
                Main.SystemFile.Slot1_SkillKind = 0;
            }
            if (!bSlot2)
            {
                Main.SystemFile.Slot2_SkillID = 0;
                Main.SystemFile.Slot2_SkillKind = 0;
            }
            if (!bSlot3)
            {
                Main.SystemFile.Slot3_SkillID = 0;
                Main.SystemFile.Slot3_SkillKind = 0;
            }


        }

    }

}
