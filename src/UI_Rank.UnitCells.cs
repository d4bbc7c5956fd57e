/*
 * Writes one page of the rank list into a fixed set of reusable cells, after first refreshing the
 * local player's row. Each cell's UI parts sit in the flat UnityRankcomponents array,
 * UnitcellOneCount entries per cell in cell order. The loop points the shared fields (labels,
 * sprites, button delegates) at the current cell's parts by object name before writing through
 * them, so each write lands in that cell only. Page state lives in nowpage and pageTotalLenth,
 * which this method clamps and shows in PageLabel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UI_Rank : UIBase
{
    /// <summary>
    /// Fills the list cells with one page (CREATE_UNIT_CELL_LENGTH players) of Data, as
    /// RefreshsetUnitRankReward does for the reward cells: the local row first, the cells made on
    /// first use, then each cell's components re-pointed by name and written. The cell buttons
    /// carry the player's ID in Tag for VisitCity, Challenge and JoinResearch; the social icon
    /// carries it in Tag2 for OnFBIconClick.
    /// </summary>
    public void RefreshsetUnitcellAll(ref MainSceneManager.VisitCityPlayerDataBase[] Data)
    {
        // The local row is written before the empty-data check, so it is refreshed even when the
        // list has no players.
        RefreshsetUnitlocal();

        // With no data every cell is hidden, the page resets to FIRSTPAGE and the label reads
        // "1/1"; cells are neither created nor repositioned on this path.
        if (Data == null || Data.Length == 0)
        {
            HideUnitcell(UnitCell_List);
            pageTotalLenth = 1;
            nowpage = FIRSTPAGE;
            PageLabel.text = string.Format("{0}/{1}", pageTotalLenth, pageTotalLenth);
            return;
        }

        // Cells are made only while the list is empty, so the same cells are reused for every
        // later page and refresh.
        if (UnitCell_List.Count == 0)
        {
            CreateUnitcell(CREATE_UNIT_CELL_LENGTH);
        }

        // This is ceiling division. With, say, 10 cells per page, 25 players give (25 + 9) / 10 =
        // 3 pages, and exactly 20 give 2.
        pageTotalLenth = (Data.Length + CREATE_UNIT_CELL_LENGTH - 1) / CREATE_UNIT_CELL_LENGTH;
        // This keeps the page in range when the data shrinks. With nowpage 4 and 3 pages, nowpage
        // becomes 2 and the label reads "3/3".
        if (nowpage >= pageTotalLenth)
        {
            nowpage = pageTotalLenth - 1;
        }
        PageLabel.text = string.Format("{0}/{1}", nowpage + 1, pageTotalLenth);

        for (int z = 0; z < UnitCell_List.Count; z++)
        {
            // The player is found by page offset. With 10 cells per page, nowpage 1 and cell 3
            // show Data[13].
            int index = nowpage * CREATE_UNIT_CELL_LENGTH + z;
            // On a short last page the tail cells are hidden. With 25 players on the third page,
            // cells 0 to 4 are shown and cells 5 to 9 are hidden.
            if (index >= Data.Length || Data[index] == null)
            {
                UnitCell_List[z].SetActive(false);
                continue;
            }
            MainSceneManager.VisitCityPlayerDataBase player = Data[index];

            for (int i = 0; i < UnitcellOneCount; i++)
            {
                // Cell z's parts start at z * UnitcellOneCount. A name that does not occur in this
                // cell leaves its field on the previous cell's part.
                MonoBehaviour component = UnityRankcomponents[i + UnitcellOneCount * z];
                switch (component.name)
                {
                    case "UnitInfo1PlayerName_Lbl": UnitInfo1PlayerName_Lbl = component as UILabel; break;
                    case "UnitInfo2LV_Lbl": UnitInfo2LV_Lbl = component as UILabel; break;
                    case "UnitInfo3Score_Lbl": UnitInfo3Score_Lbl = component as UILabel; break;
                    case "UnitRank_Lbl": UnitRank_Lbl = component as UILabel; break;
                    case "UnitTopRankSliceBar": UnitTopRankSliceBar = component as UISprite; break;
                    case "UnitTopRankBgSlice": UnitTopRankBgSlice = component as UISprite; break;
                    case "UnitTopIconRank": UnitTopIconRank = component as UISprite; break;
                    case "UnitTopIconKing": UnitTopIconKing = component as UISprite; break;
                    case "UnitIcon": UnitIcon = component as UISprite; break;
                    case "Pnl_Social_Info": Pnl_Social_Info = component as UIPanel; break;
                    case "Lbl_Social_Info": Lbl_Social_Info = component as UILabel; break;
                    case "VisitButton":
                        if (component is UIButtonDelegate) VisitButton_Delegate = component as UIButtonDelegate;
                        break;
                    case "ChallengeButton":
                        if (component is UIButtonDelegate) ChallengeButton_Delegate = component as UIButtonDelegate;
                        break;
                    case "Btn_Research":
                        if (component is UIButtonDelegate) Btn_Research_Delegate = component as UIButtonDelegate;
                        break;
                    // Two components share this object name, and the component type decides
                    // whether it fills the texture field or the press delegate.
                    case "UnitIconFB":
                        if (component is UITexture) UnitIconFB = component as UITexture;
                        else if (component is UIButtonDelegate) UnitIconFB_Delegate = component as UIButtonDelegate;
                        break;
                }
            }

            UnitCell_List[z].SetActive(true);

            UnitInfo1PlayerName_Lbl.text = player.name;
            UnitInfo2LV_Lbl.text = "LV:" + player.LV.ToString();
            UnitInfo3Score_Lbl.text = player.score.ToString();
            // NPC_ID_ZERO falls back to NPC_ID_ONE. The ID is padded to three digits, so 7 gives
            // "P007".
            ChangeIcon(UnitIcon, string.Format("P{0:000}", player.NPC_ID == NPC_ID_ZERO ? NPC_ID_ONE : player.NPC_ID));

            // On the local player's own row the visit, challenge and research buttons are hidden.
            bool isSelf = player.ID == Main.SaveData.PlayerID;
            VisitButton_Delegate.Tag = player.ID;
            VisitButton_Delegate.OnClick_Event = VisitCity;
            GlobalFunction.SetActiveCarefully(VisitButton_Delegate.gameObject, !isSelf);
            ChallengeButton_Delegate.Tag = player.ID;
            ChallengeButton_Delegate.OnClick_Event = Challenge;
            GlobalFunction.SetActiveCarefully(ChallengeButton_Delegate.gameObject, !isSelf);
            // Joining a research team is offered among friends only.
            Btn_Research_Delegate.Tag = player.ID;
            Btn_Research_Delegate.OnClick_Event = JoinResearch;
            GlobalFunction.SetActiveCarefully(Btn_Research_Delegate.gameObject, !isSelf && CurrentUnitList == UnitTypes.Facebook);

            // On the friend list the friend's avatar replaces the sprite icon once it is loaded,
            // and pressing it shows the friend's name, as the local row does.
            TFB_FriendInfo friend = null;
            // Friends are looked up by fb_id only on the friend list and only when the dictionary
            // exists. Otherwise friend stays null and the sprite icon is shown.
            if (CurrentUnitList == UnitTypes.Facebook && Main.ISocial.IFriendInApp_Dic != null)
            {
                Main.ISocial.IFriendInApp_Dic.TryGetValue(player.fb_id, out friend);
            }
            if (friend != null && friend.Avatar != null)
            {
                // The material is made once per cell texture and kept across pages.
                if (UnitIconFB.material == null)
                    UnitIconFB.material = new Material(Shader.Find("Unlit/Transparent Colored"));
                UnitIconFB.mainTexture = friend.Avatar;
            }
            // Exactly one of the avatar and the sprite icon is active.
            bool showAvatar = friend != null && friend.Avatar != null;
            GlobalFunction.SetActiveCarefully(UnitIconFB.cachedGameObject, showAvatar);
            GlobalFunction.SetActiveCarefully(UnitIcon.cachedGameObject, !showAvatar);
            UnitIconFB_Delegate.Tag2 = player.ID;
            UnitIconFB_Delegate.OnPress_Event = OnFBIconClick;
            UnitIconFB_Delegate.OnRelease_Event = OnFBIconCloseClick;
            // The name panel stays open only when the delegate's Tag already holds this player's
            // ID. A reused cell that now shows another player gets its panel hidden.
            if (friend != null && UnitIconFB_Delegate.Tag == player.ID)
            {
                Lbl_Social_Info.text = friend.Name;
                Pnl_Social_Info.gameObject.SetActive(true);
            }
            else
            {
                Pnl_Social_Info.gameObject.SetActive(false);
            }

            // Ranks 1 to 3 show a chest, a word sprite and a coloured bar instead of the number,
            // as in RefreshsetUnitlocal.
            changeFont(UnitRank_Lbl, -6);
            // All four decorations are switched on first, and the default branch switches them off
            // again. This resets each cell whatever rank it showed before.
            UnitTopIconKing.cachedGameObject.SetActive(true);
            UnitTopIconRank.cachedGameObject.SetActive(true);
            UnitTopRankBgSlice.cachedGameObject.SetActive(true);
            UnitTopRankSliceBar.cachedGameObject.SetActive(true);
            // Rank 0, a negative rank or any rank above 3 falls to the default branch, which shows
            // the plain number.
            switch (player.rankNumber)
            {
                case 1:
                    ChangeIcon(UnitTopIconKing, "ICON_025");
                    ChangeIcon(UnitTopIconRank, "WORD_1st");
                    ChangeIcon(UnitTopRankBgSlice, "BOD_006");
                    UnitTopRankBgSlice.color = FirstRankColor;
                    ChangeIcon(UnitTopRankSliceBar, "BOD_015");
                    UnitRank_Lbl.cachedGameObject.SetActive(false);
                    break;
                case 2:
                    ChangeIcon(UnitTopIconKing, "ICON_026");
                    ChangeIcon(UnitTopIconRank, "WORD_2nd");
                    ChangeIcon(UnitTopRankBgSlice, "BOD_006");
                    UnitTopRankBgSlice.color = SecondRankColor;
                    ChangeIcon(UnitTopRankSliceBar, "BOD_015");
                    UnitRank_Lbl.cachedGameObject.SetActive(false);
                    break;
                case 3:
                    ChangeIcon(UnitTopIconKing, "ICON_027");
                    ChangeIcon(UnitTopIconRank, "WORD_3rd");
                    ChangeIcon(UnitTopRankBgSlice, "BOD_006");
                    UnitTopRankBgSlice.color = ThirdRankColor;
                    ChangeIcon(UnitTopRankSliceBar, "BOD_015");
                    UnitRank_Lbl.cachedGameObject.SetActive(false);
                    break;
                default:
                    UnitTopIconKing.cachedGameObject.SetActive(false);
                    UnitTopIconRank.cachedGameObject.SetActive(false);
                    UnitTopRankBgSlice.cachedGameObject.SetActive(false);
                    UnitTopRankSliceBar.cachedGameObject.SetActive(false);
                    UnitRank_Lbl.cachedGameObject.SetActive(true);
                    UnitRank_Lbl.text = player.rankNumber.ToString();
                    break;
            }
        }

        // This line is reached only when there is at least one player, so the empty-list hint is
        // hidden.
        NoAvailableHint.cachedGameObject.SetActive(false);
        // Repositioning runs after every cell's active state is set, so the grid lays out this
        // page's final set of cells.
        UnitListGrid.Reposition();
    }
}
