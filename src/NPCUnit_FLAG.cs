/*
 * Flag NPC unit that otherwise defers to NPCUnit. Whether it dies normally or by FlyDie, it
 * records its own cell as the scene's start position.
 */
using UnityEngine;

public class NPCUnit_FLAG : NPCUnit
{
    public NPCUnit_FLAG()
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
        // StartPos is set only after the death handling has run, using the flag's _Data
        // coordinates.
        Main.SceneManager.StartPos = new RBlockPos(_Data.X, _Data.Y);
    }

    public override void FlyDie(Vector3 AtkPos)
    {
        Diefunction.FlyDie(AtkPos);
        Main.SceneManager.StartPos = new RBlockPos(_Data.X, _Data.Y);
    }
}
