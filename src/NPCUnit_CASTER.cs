/*
 * Chooses the movement of a caster-type NPC by running Movefunction searches in priority order and
 * calling StartMove on the first hit. Routing units, attacking units and all other units each take
 * a different path, and the attacker path also branches on the fight's ReplayVersion. Attack logic
 * and per-tick movement are inherited unchanged from NPCUnit, and deaths go through Diefunction.
 */
using UnityEngine;

public class NPCUnit_CASTER : NPCUnit
{
    public NPCUnit_CASTER()
    {
    }

    public override void AI_Attack_Policy_Decision()
    {
        base.AI_Attack_Policy_Decision();
    }

    /// <summary>
    /// The result is true only when a search found a move and StartMove has run; otherwise it is
    /// false and the unit stays put for this decision.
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
            // The order of the calls in each case is significant, because a successful search
            // returns immediately and stops all the later searches.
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
                    // Under version 101 the battle-point search is skipped during a boss showing
                    // or for ArmyType 30 or 3, which leaves only the depth and random searches.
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
                    // While ShowingBoss is true, short-circuiting keeps MoveingByBattlePoint from
                    // running at all. The after-soldier search is the first one that is always
                    // attempted.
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
            // Units that are not routing and not attacking are limited to the area search.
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
