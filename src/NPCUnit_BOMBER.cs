/*
 * Bomber NPC unit whose AI decisions and actions all pass straight to NPCUnit. Its only extra
 * behaviour is on a normal death.
 */
using UnityEngine;

public class NPCUnit_BOMBER : NPCUnit
{
    public NPCUnit_BOMBER()
    {
    }

    public override void AI_Attack_Policy_Decision()
    {
        base.AI_Attack_Policy_Decision();
    }

    public override bool AI_Move_Policy_Decision()
    {
        return base.AI_Move_Policy_Decision();
    }

    public override void AI_Move()
    {
        base.AI_Move();
    }

    public override void AI_Attack()
    {
        base.AI_Attack();
    }

    public override void Die()
    {
        Diefunction.Die();
        // After Diefunction.Die, Trojanwar battles refresh the HP bar. FlyDie does not do this
        // refresh.
        if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Trojanwar)
        {
            Main.FightDataManager.RefreshHPBar();
        }
    }

    public override void FlyDie(Vector3 AtkPos)
    {
        Diefunction.FlyDie(AtkPos);
    }
}
