/*
 * Holds the fixed names used to log custom Facebook app events, together with the custom parameter
 * keys that go with those events, so callers share the same strings.
 */
using UnityEngine;

namespace Facebook
{
    public class FBAppCustomEventName
    {
        public const string AchievedPlayerLevel = "Player Levels Achieved"; //玩家達成等級數量
        public const string AchievedDragonLevel = "Dragon Levels Achieved"; //巨龍達成等級數量
        public const string PurchaseFail = "Purchase Fail";
    }

    public class FBAppEventCustomParameterName
    {
        public const string BeginerStep = "Beginer Step";//新手任務步驟
        public const string BeginerFlag = "Beginer Flag";//新手任務目標旗標
        public const string CashFlowResponse = "Cash Flow Response"; // 回應碼
    }
}
