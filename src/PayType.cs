/// <summary>
/// SaleProductData.Kind of the products sold for real money through the store, whose product ids
/// are registered with the store: 1 (diamonds) and 17 (the shield with a cool-down), as the online
/// store screen tells them apart.
/// </summary>
public enum PayType : byte
{
    IAP = 1,
    NormalProduct = 17,
}
