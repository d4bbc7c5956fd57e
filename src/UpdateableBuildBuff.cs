using UnityEngine;

/// <summary>
/// 建物Buff標記：SceneManage.AddUnitBuff hangs it under a building's talk panel for the buff held
/// in Build_BuffS[iBuffIdx]. It stays while that slot still belongs to the building (iUnitID is the
/// building serial) and removes itself once the slot has been collected or given to another
/// building.
/// </summary>
public class UpdateableBuildBuff : MonoBehaviour
{
    public int iBuffIdx;    //Build_BuffS 的位置
    public int iUnitID;     //建物流水號

    private void Update()
    {
        if (Main.SaveData == null)
            return;

        if (iBuffIdx < 0 || iBuffIdx >= Main.SaveData.Build_BuffS.Length
            || Main.SaveData.Build_BuffS[iBuffIdx].Serial != iUnitID)
        {
            Destroy(gameObject);
        }
    }
}
