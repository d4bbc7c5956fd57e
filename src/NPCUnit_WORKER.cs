/*
 * Worker NPC unit whose AI decisions and actions all pass straight to NPCUnit, with both death
 * paths handed to Diefunction and nothing else done afterwards.
 */
using UnityEngine;

public class NPCUnit_WORKER : NPCUnit
{
    public NPCUnit_WORKER()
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
    }

    public override void FlyDie(Vector3 AtkPos)
    {
        Diefunction.FlyDie(AtkPos);
    }
}
