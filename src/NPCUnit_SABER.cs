/*
 * Selects where a saber-type NPC moves by running Movefunction searches in priority order and
 * starting the first successful move. Routing units, attackers and everyone else take separate
 * branches, and the attacker branch depends on Main.FightDataManager.ReplayVersion. The attack
 * logic and per-tick movement are NPCUnit's, and both deaths delegate to Diefunction.
 */
using UnityEngine;

public class NPCUnit_SABER : NPCUnit
{
    public NPCUnit_SABER()
    {
    }

    public override void AI_Attack_Policy_Decision()
    {
        base.AI_Attack_Policy_Decision();
    }

    /// <summary>
    /// Returns true only when StartMove has been called. A routing unit whose routing search fails
    /// returns false without trying any other search.
    /// </summary>
    public override bool AI_Move_Policy_Decision()
    {
        if (IsRouting)
        {
            if (Movefunction.MoveingByRouting())
            {
                Movefunction.StartMove();
                return true;
            }
        }
        else if (IsAttacker)
        {
            // Within a case, the first search that returns true ends the method, so the calls
            // listed earlier are preferred.
            switch (Main.FightDataManager.ReplayVersion)
            {
                case 100:
                    if (Movefunction.MoveingByBattlePoint())
                    {
                        Movefunction.StartMove();
                        return true;
                    }

                    if (Movefunction.MoveingByDepth())
                    {
                        Movefunction.StartMove();
                        return true;
                    }

                    if (Movefunction.MoveByRandom())
                    {
                        Movefunction.StartMove();
                        return true;
                    }

                    break;
                case 101:
                    // In version 101 the battle-point search is bypassed during a boss showing and
                    // for ArmyType 30 or 3.
                    if (!Main.FightDataManager.ShowingBoss && TableData.ArmyType != 30 && TableData.ArmyType != 3)
                    {
                        if (Movefunction.MoveingByBattlePoint())
                        {
                            Movefunction.StartMove();
                            return true;
                        }
                    }

                    if (Movefunction.MoveingByDepth())
                    {
                        Movefunction.StartMove();
                        return true;
                    }

                    if (Movefunction.MoveByRandom())
                    {
                        Movefunction.StartMove();
                        return true;
                    }

                    break;
                case 102:
                default:
                    // Short-circuit evaluation stops MoveingByBattlePoint from being called while
                    // ShowingBoss is set, and the after-soldier search then comes first.
                    if (!Main.FightDataManager.ShowingBoss && Movefunction.MoveingByBattlePoint())
                    {
                        Movefunction.StartMove();
                        return true;
                    }

                    if (Movefunction.MoveingByAfterSoldier())
                    {
                        Movefunction.StartMove();
                        return true;
                    }

                    if (Movefunction.MoveingByDepth())
                    {
                        Movefunction.StartMove();
                        return true;
                    }

                    if (Movefunction.MoveByRandom())
                    {
                        Movefunction.StartMove();
                        return true;
                    }

                    break;
            }
        }
        else
        {
            // Non-routing, non-attacking units have only the area search to fall back on.
            if (Movefunction.MoveingByArea())
            {
                Movefunction.StartMove();
                return true;
            }
        }

        return false;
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
