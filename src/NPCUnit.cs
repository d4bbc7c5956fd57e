using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戰鬥單位(NPC)：a troop on the map. It holds one cell (Data.X, Data.Y) and one space of that cell
/// in the routing table, and moves from road cell to road cell along RoutingTable.LinkBlock.
///
/// Each battle frame the fight manager calls AI_Attack and AI_Move on every unit:
/// AI_Attack plays an attack that has started (BattleUnit.Attacking / EndAttack) and, when the unit
/// stands idle or waiting, asks AI_Attack_Policy_Decision for a target; AI_Move walks a move that
/// has started and, when the unit still stands, asks AI_Move_Policy_Decision where to go.
/// The policy picks a destination (_MoveTarget) with one of the Movefunction strategies, and
/// Movefunction.StartMove takes one step toward it.
/// </summary>
public class NPCUnit : BattleUnit
{
    public int NpcSerial;                   //駐守建物內的部隊位置

    protected RBlockPos _MoveTarget;        //移動目的地
    protected RBlockPos _NextMovePos;       //下一格

    public MoveFunction Movefunction;       //移動策略
    public DieFunction Diefunction;         //死亡處理

    public NPCUnit()
    {
        Movefunction = new MoveFunction(this);
        Diefunction = new DieFunction(this);
    }

    /// <summary>
    /// Takes the unit's table entry and its level's strength, makes its picture and stands it on
    /// the cell. Attackers fight at the player's troop level.
    /// </summary>
    public virtual void Init(byte NPCID, byte x, byte y)
    {
        _TableData = Main.TableManager.GetDataInfo(NPCID);

        byte Lv = 0;
        if (IsAttacker && NPCID < Main.SaveData.Tech_Tree.TroopSLv.Length)
        {
            Lv = Main.SaveData.Tech_Tree.TroopSLv[NPCID];
        }
        // The level's strength scales the table values (10000 = the table value).
        float Strength = GlobalFunction.GetStrengthFactor(NPCID, Lv);

        _Data.ID = NPCID;
        _Data.Lv = Lv;
        _Data.X = x;
        _Data.Y = y;
        _Data.MaxHP = GlobalFunction.Int_To_Ushort((int)(_TableData.BaseHP * Strength));
        _Data.NowHP = _Data.MaxHP;
        _Data.ActOfTroop = GlobalFunction.Int_To_Ushort((int)(_TableData.ActOfTroop * Strength));
        _Data.ActOfBuild = GlobalFunction.Int_To_Ushort((int)(_TableData.ActOfBuild * Strength));
        _Data.ActSpeed = _TableData.ActSpeed;
        _Data.JumpTime = _TableData.JumpTime;
        _Data.MinActDis = _TableData.MinActDis;
        _Data.MaxActDis = _TableData.MaxActDis;
        _Data.ActBuildDis = _TableData.ActBuildDis;
        _Data.NumOfAct = _TableData.NumOfAct;
        _Data.MoveSpeed = _TableData.MoveSpeed;
        _Data.Score = GlobalFunction.GetScore(NPCID, Lv);

        _MoveTarget = new RBlockPos(x, y);
        _NextMovePos = new RBlockPos(x, y);

        RCObject.Init(NPCID, 0);

        // The bar stays hidden until the unit is hurt (RenderProgressBar.SetHPBar).
        HPBarObject.InitHPBar("HpBar_Front", "HpBar_Back", 24, 9);
        HPBarObject.Active = false;
        UpdateHpBar();

        // SceneManage adds the unit to the cell's side list; the unit takes a free space of it.
        _NowBlockSpace = Main.SceneManager.RoutingTable[x, y].GetBlockSpace(IsAttacker);
        Main.SceneManager.RoutingTable[x, y].SetBlockSpace(IsAttacker, _NowBlockSpace, true);

        Position = GlobalFunction.GetRandomViewPosition(x, y);
        _BattleStatus = EBattleStatus.Idle;
    }

    /// <summary>
    /// A unit ordered along the road the player tapped (Click_Road skills) goes to the scene's
    /// end point before anything else.
    /// </summary>
    public bool IsRouting
    {
        get
        {
            return SkillData.IsEnable
                && (SkillData.SkillType1 == ESkillType1.Click_Road || SkillData.SkillType1 == ESkillType1.Click_RoadAndArea);
        }
    }

    /// <summary>
    /// True when Pos is the unit's cell.
    /// </summary>
    public bool isPointed(RBlockPos Pos)
    {
        return Pos.X == _Data.X && Pos.Y == _Data.Y;
    }

    /// <summary>
    /// Looks for a target in reach: defenders look for attackers; attackers for defenders, then
    /// buildings, then traps, the best priority winning. A target found starts the attack.
    /// </summary>
    public virtual void AI_Attack_Policy_Decision()
    {
        if (IsDie)
            return;
        if (SkillData.IsCanNotAttack())
            return;

        GetAttackBlocks();

        AI_Searching(ref _AttackPriority, ref _AttackPriorityPos, _Data.AttackBlocks, ESearchMode.Troop, true);
        if (IsAttacker)
        {
            AI_Searching(ref _AttackPriority, ref _AttackPriorityPos, _Data.AtkBuildBlocks, ESearchMode.Build, false);
            AI_Searching(ref _AttackPriority, ref _AttackPriorityPos, _Data.AttackBlocks, ESearchMode.Trap, false);
        }

        if (_AttackPriority == ETargetPriority.None)
            return;

        _AtkTarget.Clear();
        _AtkTarget.Add(_AttackPriorityPos);
        StartAttack();
    }

    /// <summary>
    /// The plain move order: routing first; attackers go deeper into the city, or anywhere when
    /// nothing is deeper; defenders stay in their area. True when a move was started.
    /// </summary>
    public virtual bool AI_Move_Policy_Decision()
    {
        if (IsDie)
            return false;
        if (SkillData.IsCanNotMove())
            return false;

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
        }
        else
        {
            if (Movefunction.MoveingByArea())
            {
                Movefunction.StartMove();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Walks a started step; a standing unit that is not fighting picks its next move.
    /// </summary>
    public override void AI_Move()
    {
        switch (_BattleStatus)
        {
            case EBattleStatus.Moving:
                Movefunction.Moving();
                break;
            case EBattleStatus.Idle:
            case EBattleStatus.Waiting:
                AI_Move_Policy_Decision();
                break;
        }
    }

    /// <summary>
    /// Plays a started attack to its end frame; a standing unit looks for a target.
    /// </summary>
    public override void AI_Attack()
    {
        switch (_BattleStatus)
        {
            case EBattleStatus.Attacking:
                Attacking();
                if (GlobalFunction.FrameCount >= _AtkEndFrame)
                {
                    EndAttack();
                }
                break;
            case EBattleStatus.Idle:
            case EBattleStatus.Waiting:
                AI_Attack_Policy_Decision();
                break;
        }
    }

    /// <summary>
    /// Shows a unit that is already dead when the city is drawn (no HP left from an earlier
    /// fight): it is hidden at once, with no score and no death effect.
    /// </summary>
    public void PerformanceDie()
    {
        _BattleStatus = EBattleStatus.Dead;
        _Data.NowHP = 0;
        HPBarObject.Active = false;
        Viewable = false;
    }

    private void BattleDie()
    {
        base.Die();
    }

    private void BattleFlyDie(Vector3 AtkPos)
    {
        base.FlyDie(AtkPos);
    }

    /// <summary>
    /// 移動策略：each Moveing* strategy chooses the unit's destination (_MoveTarget) and says
    /// whether it found one other than the unit's own cell; StartMove takes the first step.
    /// </summary>
    public class MoveFunction
    {
        private NPCUnit _Unit;

        // 防守方所屬建物：defenders keep within PatrolDis cells of it.
        private byte _DefBuildX;
        private byte _DefBuildY;

        public MoveFunction(NPCUnit Unit)
        {
            _Unit = Unit;
        }

        /// <summary>
        /// Gives a defender the building it guards.
        /// </summary>
        public void SetDefenser(byte BuildID, byte BuildX, byte BuildY)
        {
            _DefBuildX = BuildX;
            _DefBuildY = BuildY;
        }

        /// <summary>
        /// To the scene's end point.
        /// </summary>
        public bool MoveingByRouting()
        {
            return SetMoveTarget(Main.SceneManager.EndPoint);
        }

        /// <summary>
        /// To the nearest battle point (where the fight goes on) within the unit's look distance.
        /// </summary>
        public bool MoveingByBattlePoint()
        {
            List<RBlockPos> Points = Main.FightDataManager.BattlePointList;
            int BestDis = int.MaxValue;
            RBlockPos BestPos = default(RBlockPos);
            for (int i = 0; i < Points.Count; i++)
            {
                int Dis = Distance(Points[i], _Unit.MapPosition);
                if (Dis == 0 || Dis > _Unit.TableData.LookDis)
                    continue;
                if (Dis < BestDis)
                {
                    BestDis = Dis;
                    BestPos = Points[i];
                }
            }
            if (BestDis == int.MaxValue)
                return false;
            return SetMoveTarget(BestPos);
        }

        /// <summary>
        /// To the best target among the cells the unit can reach within its look distance; when
        /// none is seen, to the reachable cell of least depth (deepest into the city).
        /// </summary>
        public bool MoveingByDepth()
        {
            _Unit.GetMoveBlocks();
            _Unit.GetSearchBlocks();

            _Unit.AI_Searching(ref _Unit._MovePriority, ref _Unit._MovePriorityPos, _Unit._Data.MoveBlocks, ESearchMode.Move, true);
            _Unit.AI_Searching(ref _Unit._MovePriority, ref _Unit._MovePriorityPos, _Unit._Data.SearchBlocks, ESearchMode.Move, false);
            if (_Unit._MovePriority != ETargetPriority.None)
            {
                return SetMoveTarget(_Unit._MovePriorityPos);
            }

            ushort NowDepth = Main.SceneManager.RoutingTable[_Unit._Data.X, _Unit._Data.Y].DepthWeight;
            ushort BestDepth = NowDepth;
            RBlockPos BestPos = _Unit.MapPosition;
            for (int i = 0; i < _Unit._Data.MoveBlocks.Count; i++)
            {
                RBlockPos Pos = _Unit._Data.MoveBlocks[i];
                ushort Depth = Main.SceneManager.RoutingTable[Pos.X, Pos.Y].DepthWeight;
                if (Depth < BestDepth)
                {
                    BestDepth = Depth;
                    BestPos = Pos;
                }
            }
            return SetMoveTarget(BestPos);
        }

        /// <summary>
        /// To a linked cell the unit can enter, chosen with the battle random so replays repeat.
        /// </summary>
        public bool MoveByRandom()
        {
            List<RBlockPos> Links = new List<RBlockPos>();
            List<RBlockPos> LinkBlock = Main.SceneManager.RoutingTable[_Unit._Data.X, _Unit._Data.Y].LinkBlock;
            for (int i = 0; i < LinkBlock.Count; i++)
            {
                if (_Unit.CheckBlockCanMove(LinkBlock[i].X, LinkBlock[i].Y, _Unit.TableData.MoveType))
                    Links.Add(LinkBlock[i]);
            }
            if (Links.Count == 0)
                return false;
            return SetMoveTarget(Links[GlobalFunction.BattleRandom(0, Links.Count)]);
        }

        /// <summary>
        /// After the nearest other soldier of the same side that is on the move or fighting. The
        /// destination is that soldier's cell, which may be the unit's own.
        /// </summary>
        public bool MoveingByAfterSoldier()
        {
            RBlockPos Target = _Unit.MapPosition;
            Dictionary<int, BattleUnit> List = _Unit.IsAttacker ? Main.SceneManager.AttackerList : Main.SceneManager.DefancerList;
            int BestDis = int.MaxValue;
            foreach (KeyValuePair<int, BattleUnit> item in List)
            {
                NPCUnit Other = item.Value as NPCUnit;
                if (Other == null || Other == _Unit || Other.IsDie)
                    continue;
                if (Other.BattleStatus != EBattleStatus.Moving && Other.BattleStatus != EBattleStatus.Attacking)
                    continue;
                int Dis = Distance(Other.MapPosition, _Unit.MapPosition);
                if (Dis > _Unit.TableData.LookDis)
                    continue;
                if (Dis < BestDis)
                {
                    BestDis = Dis;
                    Target = Other.MapPosition;
                }
            }
            if (BestDis == int.MaxValue)
                return false;
            _Unit._MoveTarget = Target;
            return true;
        }

        /// <summary>
        /// A defender walks to a road cell within PatrolDis of its building, chosen with the
        /// battle random.
        /// </summary>
        public bool MoveingByArea()
        {
            int Dis = _Unit.TableData.PatrolDis;
            if (Dis == 0)
                return false;

            List<RBlockPos> Area = new List<RBlockPos>();
            for (int X = _DefBuildX - Dis; X <= _DefBuildX + Dis; X++)
            {
                for (int Y = _DefBuildY - Dis; Y <= _DefBuildY + Dis; Y++)
                {
                    if (X == _Unit._Data.X && Y == _Unit._Data.Y)
                        continue;
                    if (_Unit.CheckBlockCanMove(X, Y, _Unit.TableData.MoveType))
                        Area.Add(new RBlockPos(X, Y));
                }
            }
            if (Area.Count == 0)
                return false;
            return SetMoveTarget(Area[GlobalFunction.BattleRandom(0, Area.Count)]);
        }

        /// <summary>
        /// Takes one step toward _MoveTarget: to the linked cell on the shortest road to it, or
        /// to the road cell nearest it when it cannot be reached. The unit leaves its cell's
        /// space, takes one in the new cell and walks there (Moving).
        /// </summary>
        public void StartMove()
        {
            RBlockPos Next;
            if (!FindNextStep(out Next))
                return;

            SceneManage Scene = Main.SceneManager;
            Scene.NPCMoveOutBlock(_Unit.UnitID, _Unit.IsAttacker, _Unit._Data.X, _Unit._Data.Y, _Unit._NowBlockSpace);
            byte Space = Scene.RoutingTable[Next.X, Next.Y].GetBlockSpace(_Unit.IsAttacker);
            Scene.NPCMoveInBlock(_Unit.UnitID, _Unit.IsAttacker, Next.X, Next.Y, Space);
            _Unit._NowBlockSpace = Space;
            _Unit._Data.X = Next.X;
            _Unit._Data.Y = Next.Y;
            _Unit._NextMovePos = Next;

            _Unit._ViewTarget = GlobalFunction.GetRandomViewPosition(Next.X, Next.Y);
            _Unit._Data.Dir = GlobalFunction.GetTargetDir(_Unit._ViewTarget, _Unit.Position);
            _Unit.RCObject.SetAction(2, _Unit._Data.Dir);
            _Unit._BattleStatus = EBattleStatus.Moving;

            if (_Unit.Viewable == false)
                _Unit.Viewable = true;
        }

        /// <summary>
        /// Walks MoveSpeed pixels a frame toward the step's cell (a 96-pixel cell in 48 frames at
        /// speed 2); there the unit stands idle.
        /// </summary>
        public void Moving()
        {
            if (_Unit.SkillData.IsCanNotMove())
                return;

            Vector3 NowPos = _Unit.Position;
            float Step = _Unit._Data.MoveSpeed;
            Vector3 Way = _Unit._ViewTarget - NowPos;
            if (Way.magnitude <= Step)
            {
                _Unit.Position = _Unit._ViewTarget;
                _Unit._BattleStatus = EBattleStatus.Idle;
                _Unit.RCObject.SetAction(0);
                return;
            }
            _Unit.Position = NowPos + Way.normalized * Step;
        }

        private bool SetMoveTarget(RBlockPos Target)
        {
            _Unit._MoveTarget = Target;
            return !(Target.X == _Unit._Data.X && Target.Y == _Unit._Data.Y);
        }

        /// <summary>
        /// Breadth-first over the road links from the unit's cell; the first step of the way to
        /// the target, or to the reached cell nearest the target.
        /// </summary>
        private bool FindNextStep(out RBlockPos Next)
        {
            Next = _Unit.MapPosition;
            RBlockPos Start = _Unit.MapPosition;
            RBlockPos Target = _Unit._MoveTarget;
            if (Start.X == Target.X && Start.Y == Target.Y)
                return false;

            RBlockPos?[,] FirstStep = new RBlockPos?[24, 24];
            bool[,] Seen = new bool[24, 24];
            Queue<RBlockPos> Open = new Queue<RBlockPos>();
            Seen[Start.X, Start.Y] = true;
            Open.Enqueue(Start);

            int BestDis = Distance(Start, Target);
            RBlockPos? BestStep = null;

            while (Open.Count > 0)
            {
                RBlockPos Now = Open.Dequeue();
                List<RBlockPos> LinkBlock = Main.SceneManager.RoutingTable[Now.X, Now.Y].LinkBlock;
                for (int i = 0; i < LinkBlock.Count; i++)
                {
                    RBlockPos Link = LinkBlock[i];
                    if (Link.X >= 24 || Link.Y >= 24 || Seen[Link.X, Link.Y])
                        continue;
                    Seen[Link.X, Link.Y] = true;
                    if (!_Unit.CheckBlockCanMove(Link.X, Link.Y, _Unit.TableData.MoveType))
                        continue;

                    FirstStep[Link.X, Link.Y] = (Now.X == Start.X && Now.Y == Start.Y) ? Link : FirstStep[Now.X, Now.Y];

                    if (Link.X == Target.X && Link.Y == Target.Y)
                    {
                        Next = FirstStep[Link.X, Link.Y].Value;
                        return true;
                    }

                    int Dis = Distance(Link, Target);
                    if (Dis < BestDis)
                    {
                        BestDis = Dis;
                        BestStep = FirstStep[Link.X, Link.Y];
                    }
                    Open.Enqueue(Link);
                }
            }

            if (BestStep == null)
                return false;
            Next = BestStep.Value;
            return true;
        }

        private static int Distance(RBlockPos A, RBlockPos B)
        {
            return Mathf.Abs(A.X - B.X) + Mathf.Abs(A.Y - B.Y);
        }
    }

    /// <summary>
    /// 死亡處理：the death every kind of unit shares; the unit kinds add their own after it.
    /// </summary>
    public class DieFunction
    {
        private NPCUnit _Unit;

        public DieFunction(NPCUnit Unit)
        {
            _Unit = Unit;
        }

        /// <summary>
        /// Killed in the fight: the unit's score or troop count, and its removal from the scene.
        /// </summary>
        public void Die()
        {
            _Unit.BattleDie();
        }

        /// <summary>
        /// Blown off the map from AtkPos: removed with no score.
        /// </summary>
        public void FlyDie(Vector3 AtkPos)
        {
            _Unit.BattleFlyDie(AtkPos);
        }
    }
}
