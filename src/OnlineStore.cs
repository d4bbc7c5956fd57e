/*
 * Drives diamond purchases in the in-game shop and works out prices and quantities for its
 * products. Purchase checks the request, looks the product up in SaleProductDataTable and sends
 * the buy request to the server. PurchaseReturn or purchasefalse later clear the buying flags,
 * which are kept both here and on the store UI. Products 5 to 10 are priced and sized from the
 * player's resources, while every other product reads fixed values from the tables.
 */
using System;
using UnityEngine;
using LanmeLor.Memory;

public class OnlineStore
{
    #region instance

    private static OnlineStore _instance;

    #endregion instance

    #region Singleton

    public static OnlineStore Inst
    {
        get
        {
            if (_instance == null)
                _instance = new OnlineStore();
            return _instance;
        }
    }

    #endregion Singleton

    #region Purchase

    /// <summary>
    /// Starts true and is set true again on each sent request; only PurchaseReturn and
    /// purchasefalse set it false.
    /// </summary>
    public bool buying = true;

    public void Purchase(byte id, int quantity, int price)
    {
        if (!this.Validate(id, quantity, price))
            return;

        //暫存這次要在 S 端買的項目。
        if (!Main.TableManager.SaleProductDataTable.TryGetValue(id, out Main.UIManager.UIOnlineStore.CurSelectProduct))
            return;

        buying = true;
        Main.NetManage.SendMsg_012_001(id, quantity, price);
    }

    #endregion Purchase

    public void PurchaseReturn(RNet_OnlineShopResult PucrchaseSurccess, byte Res, ushort[] tmpItemAy)
    {
        //Receive
        Main.SaveData.Food = PucrchaseSurccess.Food;
        Main.SaveData.Stone = PucrchaseSurccess.Stone;
        Main.SaveData.ShieldInfo = PucrchaseSurccess.ShieldInfo;
        // The reply overwrites the save's resources and shield state, and ShieldTime is converted
        // with DelphiToCSharpTime before it is stored.
        Main.SaveData.ShieldTime = PucrchaseSurccess.ShieldTime.DelphiToCSharpTime();
        Main.SaveData.Gold = PucrchaseSurccess.Gold;

        Main.UIManager.UIOnlineStore.LoadPlayerResources();
        Main.UIManager.UIMain.Refresh();

        ///////////// 是否可購買商品檢查
        Main.UIManager.UIOnlineStore.RefreshColdDownTime();
        Main.UIManager.UIOnlineStore.ValidatePurchasableForAll();

        // Both flags are cleared before the message box, so the store accepts new purchases while
        // the box is open.
        buying = false;
        Main.UIManager.UIOnlineStore.buying = false;

        // Result 100 lists the names of items in tmpItemAy, skipping entries whose table ID is 0
        // and putting a comma after each, so items A and B give "A,B," before the message text.
        // Any other result shows the success box, whose callback shows UI 41.
        if (Res == 100)
        {
            string _String = string.Empty;

            for (int i = 0; i < tmpItemAy.Length; i++)
            {
                var _ItemData = Main.TableManager.GetItemData(tmpItemAy[i]);

                if (_ItemData.ID == 0)
                    continue;

                _String += _ItemData.Name + ",";
            }

            _String = string.Format("{0}空間不足，請清出空間後重新登入遊戲", _String);
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, _String);
        }
        else
            GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE, "購買成功", () => { Main.UIManager.ShowGameUI(41); });
    }

    #region Purchase failed

    public void purchasefalse()
    {
        buying = false;
        Main.UIManager.UIOnlineStore.buying = false;
    }

    #endregion Purchase failed

    #region Validation

    /// <summary>
    /// 驗證購買格式，後續須添加驗證方法
    /// </summary>
    public bool Validate(byte id, int quantity, int price)
    {
        //button 物件上的綁定 p_Id 不能為零(ItemData 的自建編碼)
        if (id == 0)
            return false;

        //"X 個 Item" 中的 X 不能小於 1
        if (quantity <= 0)
            return false;

        //Item 的價格不能小於 1
        if (price <= 0)
            return false;

        return true;
    }

    /// <summary>
    /// 取得道具或資源的鑽石價格
    /// </summary>
    public int GetPriceByID(SaleResourceData saleResourceData, byte ID)
    {
        // Products 5, 6, 8 and 9 cost one hundredth of the listed amount, with a minimum of 1: an
        // amount of 250 costs 2, and 50 gives 0, which is raised to 1. Products 7 and 10 go
        // through ResourcePercentageToRuby.
        int result = 0;

        switch (ID)
        {
            case 5: //ShopFood10:
                return Math.Max(saleResourceData.Food10 / 100, 1);

            case 6: //ShopFood50:
                return Math.Max(saleResourceData.Food50 / 100, 1);

            case 7: //ShopFoodFull:
                GlobalFunction.ResourcePercentageToRuby(ResourceTypes.Food, saleResourceData.FoodFull, out result);
                return result;

            case 8: //ShopStone10:
                return Math.Max(saleResourceData.Metal10 / 100, 1);

            case 9: //ShopStone50:
                return Math.Max(saleResourceData.Metal50 / 100, 1);

            case 10: //ShopStoneFull:
                GlobalFunction.ResourcePercentageToRuby(ResourceTypes.Stone, saleResourceData.MetalFull, out result);
                return result;

            // Other IDs take the Ruby price from the product table; an unknown ID logs a warning
            // and returns 0.
            default:
                SaleProductData _SaleProductData;
                if (Main.TableManager.SaleProductDataTable.TryGetValue(ID, out _SaleProductData))
                    result = _SaleProductData.Ruby;
                else
                    Debug.LogWarning("[OnlineStore] else ID.");
                return result;
        }
    }

    /// <summary>
    /// 取得道具或資源的數量
    /// </summary>
    public int GetQuantityByID(SaleProductData data)
    {
        // Products 5 to 10 are sized as 10%, 50% or 100% of food or stone through
        // ResourcePercentageToQuantity. Other products return Nums, or 0 with a warning when
        // ItemID is 0.
        int total = 0;
        switch (data.ID)
        {
            case 5:  //ShopFood10:
                GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Food, 0.1f, out total);
                return total;

            case 6:  //ShopFood50:
                GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Food, 0.5f, out total);
                return total;

            case 7:  //ShopFoodFull:
                GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Food, 1.0f, out total);
                return total;

            case 8:  //ShopStone10:
                GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Stone, 0.1f, out total);
                return total;

            case 9:  //ShopStone50:
                GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Stone, 0.5f, out total);
                return total;

            case 10:  //ShopStoneFull:
                GlobalFunction.ResourcePercentageToQuantity(ResourceTypes.Stone, 1.0f, out total);
                return total;

            default:
                if (data.ItemID == 0)
                    Debug.LogWarning("[OnlineStore] else kind.");
                else
                    return data.Nums;
                return total;
        }
    }

    #endregion Validation
}
