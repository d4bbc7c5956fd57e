/*
 * Fills a paged ranking list, one page at a time, from an array of player records. The page count
 * comes from the array length and the cell count per page. The current page is clamped to that
 * count, and each reused cell is then rebound and written. The nowPage and pageTotalLenth fields
 * are shared with whatever code turns pages. The code reads UnityRankcomponents as consecutive
 * blocks of unitCellOneCount components, one block per cell, in UnitCellList order.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using static MainSceneManager;

public partial class UI_EventRank : UIBase
{
    /// <summary>
    /// Fills the list cells with one page (CREATE_UNIT_CELL_LENGTH players) of data: the local row
    /// first, the cells made on first use, then each cell's components re-pointed by name and
    /// written. The visit button carries the player's ID in Tag for VisitCity.
    /// </summary>
    private void RefreshSetUnitCellAll(VisitCityPlayerDataBase[] data)
    {
        this.RefreshsetUnitlocal();

        // A null or empty array hides every cell, resets to the first page and shows "1/1". It
        // returns before the hint and grid steps at the end of the method.
        if (data == null || data.Length == 0)
        {
            for (int index = 0; index < this.UnitCellList.Count; ++index)
            {
                this.UnitCellList[index].SetActive(false);
            }
            this.pageTotalLenth = 1;
            this.nowPage = FIRST_PAGE;
            this.PageLabel.text = string.Format("{0}/{1}", this.pageTotalLenth, this.pageTotalLenth);
            return;
        }

        // Cells are created only on the first call with data, and later calls reuse them.
        if (this.UnitCellList.Count == 0)
        {
            this.CreateUnitcell(CREATE_UNIT_CELL_LENGTH);
        }

        // This is ceiling division. For example, with 10 cells per page and 23 players, (23 + 9) /
        // 10 gives 3 pages.
        this.pageTotalLenth = (data.Length + CREATE_UNIT_CELL_LENGTH - 1) / CREATE_UNIT_CELL_LENGTH;
        // nowPage is zero-based and can run past the end when the list shrinks. For example,
        // nowPage 4 with 3 pages becomes 2, and the label reads "3/3".
        if (this.nowPage >= this.pageTotalLenth)
        {
            this.nowPage = this.pageTotalLenth - 1;
        }
        this.PageLabel.text = string.Format("{0}/{1}", this.nowPage + 1, this.pageTotalLenth);

        for (int z = 0; z < this.UnitCellList.Count; ++z)
        {
            // With 10 cells per page, cell 3 on page 2 reads entry 23. Cells past the end of the
            // array or holding null entries are hidden.
            int dataIndex = this.nowPage * CREATE_UNIT_CELL_LENGTH + z;
            if (dataIndex >= data.Length || data[dataIndex] == null)
            {
                this.UnitCellList[z].SetActive(false);
                continue;
            }
            VisitCityPlayerDataBase player = data[dataIndex];

            for (int i = 0; i < this.unitCellOneCount; ++i)
            {
                // With 11 components per cell, cell 2 uses positions 22 to 32.
                MonoBehaviour component = this.UnityRankcomponents[i + this.unitCellOneCount * z];
                // The UnitInfo and Unit fields are shared by all cells and are repointed here to
                // this cell's components. A name not listed leaves its field unchanged. The last
                // two cases also keep the previous cell's component when the type does not match.
                switch (component.name)
                {
                    case "UnitInfo1PlayerName_Lbl": this.UnitInfo1PlayerName_Lbl = component as UILabel; break;
                    case "UnitInfo2LV_Lbl": this.UnitInfo2LV_Lbl = component as UILabel; break;
                    case "UnitInfo3Score_Lbl": this.UnitInfo3Score_Lbl = component as UILabel; break;
                    case "UnitRank_Lbl": this.UnitRank_Lbl = component as UILabel; break;
                    case "UnitTopRankSliceBar": this.UnitTopRankSliceBar = component as UISprite; break;
                    case "UnitTopRankBgSlice": this.UnitTopRankBgSlice = component as UISprite; break;
                    case "UnitTopIconRank": this.UnitTopIconRank = component as UISprite; break;
                    case "UnitTopIconKing": this.UnitTopIconKing = component as UISprite; break;
                    case "UnitIcon": this.UnitIcon = component as UISprite; break;
                    case "UnitDragonLv_label": if (component is UILabel) { this.UnitDragonLv_label = component as UILabel; } break;
                    case "VisitButton": if (component is UIButtonDelegate) { this.VisitButton_Delegate = component as UIButtonDelegate; } break;
                }
            }

            this.UnitCellList[z].SetActive(true);

            // These writes go through the fields just rebound, so they must come after the switch.
            this.UnitInfo1PlayerName_Lbl.text = player.name;
            this.UnitInfo2LV_Lbl.text = "LV:" + player.LV.ToString();
            this.UnitInfo3Score_Lbl.text = player.score.ToString();
            this.UnitDragonLv_label.text = player.DragonLv.ToString();
            // An NPC_ID equal to NPC_ID_ZERO is shown with NPC_ID_ONE's icon. The id is padded to
            // three digits, so 12 gives "P012".
            this.ChangeIcon(this.UnitIcon, string.Format("P{0:000}", player.NPC_ID == NPC_ID_ZERO ? NPC_ID_ONE : player.NPC_ID));

            // The tag and the handler are set again on every refresh because cells are reused
            // across pages.
            this.VisitButton_Delegate.Tag = player.ID;
            this.VisitButton_Delegate.OnClick_Event = this.VisitCity;
            // The visit button is hidden on the local player's own row.
            GlobalFunction.SetActiveCarefully(this.VisitButton_Delegate.gameObject, player.ID != Main.SaveData.PlayerID);

            // Ranks 1 to 3 show a medal instead of the number, as in RefreshsetUnitlocal.
            this.changeFont(this.UnitRank_Lbl, -6);
            // All four medal parts are switched on first, so the cases for ranks 1 to 3 only set
            // their sprites. The default branch turns them off and shows the rank number, so no
            // state carries over from a reused cell.
            this.UnitTopIconKing.cachedGameObject.SetActive(true);
            this.UnitTopIconRank.cachedGameObject.SetActive(true);
            this.UnitTopRankBgSlice.cachedGameObject.SetActive(true);
            this.UnitTopRankSliceBar.cachedGameObject.SetActive(true);
            switch (player.rankNumber)
            {
                case 1:
                    this.ChangeIcon(this.UnitTopIconKing, "ICON_025");
                    this.ChangeIcon(this.UnitTopIconRank, "WORD_1st");
                    this.ChangeIcon(this.UnitTopRankBgSlice, "BOD_006");
                    this.UnitTopRankBgSlice.color = this.FirstRankColor;
                    this.ChangeIcon(this.UnitTopRankSliceBar, "BOD_015");
                    this.UnitRank_Lbl.cachedGameObject.SetActive(false);
                    break;
                case 2:
                    this.ChangeIcon(this.UnitTopIconKing, "ICON_026");
                    this.ChangeIcon(this.UnitTopIconRank, "WORD_2nd");
                    this.ChangeIcon(this.UnitTopRankBgSlice, "BOD_006");
                    this.UnitTopRankBgSlice.color = this.SecondRankColor;
                    this.ChangeIcon(this.UnitTopRankSliceBar, "BOD_015");
                    this.UnitRank_Lbl.cachedGameObject.SetActive(false);
                    break;
                case 3:
                    this.ChangeIcon(this.UnitTopIconKing, "ICON_027");
                    this.ChangeIcon(this.UnitTopIconRank, "WORD_3rd");
                    this.ChangeIcon(this.UnitTopRankBgSlice, "BOD_006");
                    this.UnitTopRankBgSlice.color = this.ThirdRankColor;
                    this.ChangeIcon(this.UnitTopRankSliceBar, "BOD_015");
                    this.UnitRank_Lbl.cachedGameObject.SetActive(false);
                    break;
                default:
                    this.UnitTopIconKing.cachedGameObject.SetActive(false);
                    this.UnitTopIconRank.cachedGameObject.SetActive(false);
                    this.UnitTopRankBgSlice.cachedGameObject.SetActive(false);
                    this.UnitTopRankSliceBar.cachedGameObject.SetActive(false);
                    this.UnitRank_Lbl.cachedGameObject.SetActive(true);
                    this.UnitRank_Lbl.text = player.rankNumber.ToString();
                    break;
            }
        }

        this.NoAvailableHint.cachedGameObject.SetActive(false);
        // The grid is laid out again after cells have been shown or hidden.
        this.UnitListGrid.Reposition();
    }
}
