using UnityEngine;

public class CashFlow
{
	public const string Success = "0";					//成功
	public const string VerificationFail = "1";			//認証失敗[收據驗證失敗] 
	public const string HavePurchaseMessage = "2"; 		//該點數已經購買過(google,apple) 
	public const string ServiceClose  = "3";			//google money server 故障中
	public const string PurchaseFail = "4"; 			
	public const string PurchaseError0 = "7";  			//purchase error
	public const string ParmeterError1 = "8";  			//參數錯誤
	public const string ParmeterError2 = "9";  			//ca參數錯誤無法取得key
}
