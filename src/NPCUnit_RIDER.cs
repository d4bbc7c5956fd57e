/*
 * Moves a rider-type NPC by trying Movefunction searches in order and starting the first move
 * found, using separate paths for routing, attacking and other units. Unlike the other melee and
 * ranged units, from version 102 onward riders skip the battle-point search and lead with the
 * after-soldier search. Attack behaviour and per-tick movement are inherited from NPCUnit, and
 * Diefunction handles deaths.
 */
using UnityEngine;

public class NPCUnit_RIDER : NPCUnit
{
    public NPCUnit_RIDER()
    {
    }

    public override void AI_Attack_Policy_Decision()
    {
        base.AI_Attack_Policy_Decision();
    }

    /// <summary>
    /// Returns true only after StartMove is called for a successful search; it returns false when
    /// no search yields a move.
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
            // Each case returns on its first successful search, so the order of the calls is the
            // priority order.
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
                    // Version 101 leaves out the battle-point search while a boss is showing, or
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
                    // This path has no battle-point step, and it goes straight to the
                    // after-soldier search.
                    if (Movefunction.MoveingByAfterSoldier())
                    {
                        // If _MoveTarget equals the unit's own cell, the method returns false and
                        // skips the depth and random fallbacks as well. For example, with Data at
                        // (5,7) and _MoveTarget at (5,7), no move starts.
                        if (_MoveTarget.X == Data.X && _MoveTarget.Y == Data.Y)
                        {
                            return false;
                        }
                        else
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
            }
        }
        else
        {
            // Units that are neither routing nor attacking use only the area search.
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
