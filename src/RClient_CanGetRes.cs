/*
 * Holds food and stone amounts obtainable from two sources, ware and build. The totals are plain
 * sums, and the percent methods weight each source separately, rounding up by default or otherwise
 * truncating toward zero.
 */
using UnityEngine;

public struct RClient_CanGetRes {
    public int CanGetWareFood;
    public int CanGetWareStone;
    public int CanGetBuildFood;
    public int CanGetBuildStone;

    public RClient_CanGetRes(int wF, int wS, int bF, int bS) {
        CanGetWareFood = wF;
        CanGetWareStone = wS;
        CanGetBuildFood = bF;
        CanGetBuildStone = bS;
    }

    public int GetFood {
        get { return CanGetBuildFood + CanGetWareFood; }
    }

    public int GetStone {
        get { return CanGetBuildStone + CanGetWareStone; }
    }

    public int GetPercentFood(float warePercent, float buildPercent, bool isCeil = true) {
        // Ware 100 at 0.3 plus build 55 at 0.5 gives 57.5, which becomes 58 rounded up or 57
        // truncated.
        return isCeil ? Mathf.CeilToInt(CanGetWareFood * warePercent + CanGetBuildFood * buildPercent) : (int)(CanGetWareFood * warePercent + CanGetBuildFood * buildPercent);
    }

    public int GetPercentStone(float warePercent, float buildPercent, bool isCeil = true) {
        return isCeil ? Mathf.CeilToInt(CanGetWareStone * warePercent + CanGetBuildStone * buildPercent) : (int)(CanGetWareStone * warePercent + CanGetBuildStone * buildPercent);
    }
}
