/*
 * Fills one past-battle history row of the event menu's Trojan panel from an
 * RTrojan_BattleHistoryInfo record, and declares the small structs and enums the menu uses.
 * InsertData either hides the row or fills every widget: opponent name, rank, icon and force
 * value, the player's own rank, win or lose colours and text, the coin reward and the time
 * elapsed. It hands the win and change flags to SetPlaceArrow, which shows or hides the
 * rank-change arrow and sets its direction.
 */
using System;
using UnityEngine;

public partial class UI_EventMenu : UIBase
{
    private partial class m_TrojanHistory
    {
        public void InsertData(RTrojan_BattleHistoryInfo aInfo)
        {
            // A BattleTime of exactly 0.0 marks an empty record. The row is hidden and nothing
            // else is written, so its widgets keep whatever values they had before.
            if (aInfo.BattleTime == 0.0)
            {
                global::GlobalFunction.SetActiveCarefully(cachedGameObject, false);
                return;
            }
            global::GlobalFunction.SetActiveCarefully(cachedGameObject, true);
            Label_PastName.text = string.Format("{0}({1})", aInfo.Antagonist.GameName, aInfo.Antagonist.Rank);
            // The icon sprite name is "P" plus the opponent's NPC_ID padded to three digits, so
            // NPC_ID 7 gives "P007".
            global::GlobalFunction.SetSprite(Sprite_PastIcon, string.Format("P{0}", aInfo.Antagonist.NPC_ID.ToString("000")), string.Empty);
            Label_PastFightForce.text = aInfo.Antagonist.BattleArray.GetForceValue().ToString();
            SetPlaceArrow(aInfo.IsWin, aInfo.IsChange);
            global::GlobalFunction.SetRank(Sprite_PastRank, Label_PastRank, aInfo.MySelf.Rank, Sprite_PastCrown);
            if (aInfo.IsWin)
            {
                Sprite_PastRecord.color = Win_Back;
                Label_PastRecord.color = Win_Word;
                Label_PastRecord.effectColor = Win_Stroke;
                Label_PastRecord.text = CONSTSTRING.UI_MAILBOX_WIN;
            }
            else
            {
                Sprite_PastRecord.color = Lose_Back;
                Label_PastRecord.color = Lose_Word;
                Label_PastRecord.effectColor = Lose_Stroke;
                Label_PastRecord.text = CONSTSTRING.UI_MAILBOX_LOSE;
            }
            var num = aInfo.Coin;
            // With a zero coin reward, the sprite and label are hidden and the label text is left
            // as it was. For example, 150 coins shows "X150".
            bool flag = num != 0;
            if (flag)
            {
                Label__PastCoin.text = string.Format("X{0}", num);
            }
            global::GlobalFunction.SetActiveCarefully(Sprite_PastCoin.cachedGameObject, flag);
            global::GlobalFunction.SetActiveCarefully(Label__PastCoin.cachedGameObject, flag);
            // Shows the gap between the battle time, converted from a double, and the current
            // server time.
            Label_PastTime.text = global::GlobalFunction.DateTimeToTimeGapString3(global::GlobalFunction.Double_To_DateTime(aInfo.BattleTime), global::GlobalFunction.ServerDateTime);
        }

        private void SetPlaceArrow(bool aisWin, bool aIsChange)
        {
            // The arrow shows only when the rank changed. It is rotated 0 degrees about Z on a win
            // and 180 degrees on a loss.
            if (!aIsChange)
            {
                global::GlobalFunction.SetActiveCarefully(Sprite_PastPoint.cachedGameObject, false);
                return;
            }
            if (aisWin)
            {
                global::GlobalFunction.SetActiveCarefully(Sprite_PastPoint.cachedGameObject, true);
                Sprite_PastPoint.cachedTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
            }
            else
            {
                global::GlobalFunction.SetActiveCarefully(Sprite_PastPoint.cachedGameObject, true);
                Sprite_PastPoint.cachedTransform.localEulerAngles = new Vector3(0f, 0f, 180f);
            }
        }
    }

    private struct ChallengerCell
    {
        public GameObject Obj;

        public UIButtonDelegate Delegate;

        public UILabel LV;

        public UISprite Icon;

        public UISprite KingIcon;

        public UISprite Dragon;

        public UISprite BG;

        public UIButtonPlayAnimation ChallengerSlotAnimetion;
    }

    public enum ETrojanTab
    {
        None,
        Trojan,
        Team,
        Past
    }

    public enum ETrojanTitle
    {
        CountDown,
        TeamNotes
    }

    public struct EventChallengerData
    {
        public int Id;

        public byte Lv;

        public string TextureName;

        public int Rank;
    }

    public enum EventFightRewardTypes
    {
        FIGHT_REWARD_GET,
        FIGHT_REWARD_ONCE
    }

    public enum EventUnitTypes
    {
        /// <summary>
        /// Invalid is set to -1, so Tab1 starts at 0 and the tabs keep their implicit order after
        /// it.
        /// </summary>
        Invalid = -1,
        Tab1,
        Tab2,
        FIGHT,
        TROJAN
    }

    private enum RankTop3
    {
        /// <summary>
        /// Starting at 1 makes each value equal to the rank number it names, from 1 to 3.
        /// </summary>
        One_1st = 1,
        Two_2nd,
        Three_3rd
    }

    private enum TrojanFightKind : byte
    {
        Timing,
        Fight,
        Money
    }
}
