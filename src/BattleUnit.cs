using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base for all battle units. Members marked virtual, such as Destroy, Position, Viewable, Die and
/// the AI_ hooks, can be replaced in derived classes. UpdateBattleContinueData, SetSkillData and
/// BeAttacking test the runtime types NPCUnit and BuildUnit with `is` to choose behaviour.
/// </summary>
public class BattleUnit : ObjectInterface
{
	
	//私有不共享
    protected Vector3 _ViewTarget = Vector3.zero;
    /// <summary>
    /// Target cells of the current attack. StartAttack does nothing while the list is empty. Entry
    /// 0 sets the facing, the attack kind and the recorded battle point, and Attacking deals damage
    /// across every entry in order.
    /// </summary>
    protected List<RBlockPos> _AtkTarget = new List<RBlockPos>();
    /// <summary>
    /// Frame on which Attacking shows the attack light, stamped by StartAttack as the current
    /// FrameCount plus TableData.ShowLightTime.
    /// </summary>
    protected int _ShowLightFrame;
    /// <summary>
    /// Frame on which Attacking applies damage, stamped as FrameCount plus _Data.JumpTime. For
    /// example, starting at frame 100 with JumpTime 12 gives damage on frame 112.
    /// </summary>
    protected int _AtkArrivalFrame;
    /// <summary>
    /// Frame at which the attack interval ends, stamped as FrameCount plus _Data.ActSpeed. With
    /// ActSpeed 30 and a start at frame 100 this is 130.
    /// </summary>
    protected int _AtkEndFrame;
    /// <summary>
    /// Table Kind of the unit in the first target cell, set by SetNowAtkKind. EndAttack and
    /// End_Rebel_Again put it back to -1, which means no current target kind.
    /// </summary>
    protected int _NowAtkKind = -1;
    /// <summary>
    /// Set once damage for the current attack has been applied, so that Attacking hits only once
    /// per attack cycle. StartAttack clears it.
    /// </summary>
    protected bool _HadJumpBlood;
    /// <summary>
    /// Set once the attack light has been spawned, so that the light appears only once per attack.
    /// StartAttack clears it.
    /// </summary>
    protected bool _HadShowAtkLight;
	
    /// <summary>
    /// Priority rank and cell pair in the shape that AI_Searching fills by reference, used here for
    /// attack targets.
    /// </summary>
    protected ETargetPriority _AttackPriority;
    protected RBlockPos _AttackPriorityPos;

    /// <summary>
    /// Priority and cell pair of the same shape, kept for move targets.
    /// </summary>
    protected ETargetPriority _MovePriority;
    protected RBlockPos _MovePriorityPos;
	
    //私有共享
    protected ETargetPriority _SearchPriority;
    /// <summary>
    /// Priority and cell pair of the same shape, kept for searches.
    /// </summary>
    protected RBlockPos _SearchPriorityPos;

	public RenderContral RCObject;					//UI遊戲單位
	public RenderProgressBar HPBarObject;			//HPBar
	public RenderContral FootLight;					//腳底光環
	public RenderTalk TalkObject;					//對話

	/// <summary>
	/// Build-only record. BuildSerial is also the key this unit's HP is stored under in
	/// FightDataManager.UnitNowHpData; NPCs combine it with their own serial.
	/// </summary>
	public UpdateableBuildBuff	BuildUnitBuff;			//有更新的建物資料結構  只有建物會使用到
	public int BuildSerial;								//建物流水號

	/// <summary>
	/// The two skill-light layers are chosen by SkillData.Light_Layer: 0 uses SkillLight0 and 1
	/// uses SkillLight1. The constructor gives them different render targets.
	/// </summary>
	public RenderLight SkillLight0;						//上層技能光
	public RenderLight SkillLight1;						//下層技能光
	public BeCastData SkillData;						//技能資料
	public BuffNPCData BuffData;						//Boss怪物的BUFF資料結構
	/// <summary>
	/// Null until SetGeneral creates it through a ref argument, so Position and Destroy check for
	/// null before touching it.
	/// </summary>
	public RenderLight  GeneralLight;        			//将领指示光
	/// <summary>
	/// Static stats read from the table. SetGeneral still raises _TableData.LookDis for
	/// attack-distance skills, so the value may differ from the raw table row.
	/// </summary>
	protected DataInfo _TableData;						//表格資料 API.GetTableData()
	/// <summary>
	/// Live per-battle numbers: HP, attack, grid position, direction and the cell lists built by
	/// the Get*Blocks methods.
	/// </summary>
	protected BattleData _Data;							//实时数据 API.Data

	/// <summary>
	/// Starts at byte.MaxValue; the shown code only reads it, through NowBlockSpace.
	/// </summary>
	protected byte _NowBlockSpace = byte.MaxValue;      //當前格子的號碼
	
	//單位轉移
	protected int PreMoveTargetID;
	/// <summary>
	/// AI_Searching in Move mode writes the ID of the last defender it examined here, or the
	/// defender that scored First priority before the search stopped.
	/// </summary>
	protected int NowMoveTargetID;
	protected int MoveTargetFrameCount;
	protected int MoveTargetStopFrameCount;

    //状态
    protected EBattleStatus _BattleStatus;				//戰鬥狀態
    /// <summary>
    /// Revive state armed by Set_Revive and spent once by ChackvDamege or BeAttacking on the first
    /// blow that would be lethal.
    /// </summary>
    private bool _IsRevive;								//死亡後是否重生
    /// <summary>
    /// Percentage of MaxHP restored on revive, not a flat amount.
    /// </summary>
    private ushort _ReviveHP;							//復活加上的Hp
    private ushort _ReviveLight;                        //復活光
	
	/// <summary>
	/// Creates every render companion before any of them is turned toward the camera, because
	/// SetCameraRotate reads each one's UIUnit or panel object. It then sets the status to Idle,
	/// resets the data, skill and buff records, and disarms revive.
	/// </summary>
	public BattleUnit()
	{

        RCObject = new RenderContral();
        HPBarObject = new RenderProgressBar();
        FootLight = new RenderContral("Render GroundAlpha");

        SkillLight0 = new RenderLight(GlobalFunction.RenderLight);
        SkillLight1 = new RenderLight(GlobalFunction.RenderSky);
        TalkObject = new RenderTalk(this);

        GlobalFunction.SetCameraRotate(RCObject.UIUnit.gameObject);
        GlobalFunction.SetCameraRotate(HPBarObject.UIProgressBar.gameObject);
        GlobalFunction.SetCameraRotate(TalkObject.UIPanel_Talk.gameObject);
        GlobalFunction.SetCameraRotate(FootLight.UIUnit.gameObject);
        GlobalFunction.SetCameraRotate(SkillLight0.UIUnit.gameObject);
        GlobalFunction.SetCameraRotate(SkillLight1.UIUnit.gameObject);

        _BattleStatus = EBattleStatus.Idle;

		// Resets the three records in place; nothing else in the constructor assigns them.
		_Data.Init();
		SkillData.Init();
		BuffData.Init();

        _IsRevive = false;
        _ReviveHP = 0;
        _ReviveLight = 0;

	}

	// ------------ 戦鬥中 更新自已的資料 ------------
	//改成用函数获取
	public byte NowBlockSpace
	{
		get { return _NowBlockSpace;}
	}

	public DataInfo TableData
	{
		get { return _TableData; }
	}

	/// <summary>
	/// The setter replaces the whole battle record. SetGeneral uses it to store its edited copy.
	/// </summary>
	public BattleData Data
	{
		get { return _Data; }
		set { _Data = value; }
	}

	public byte LV
	{
		get { return _Data.Lv;}
		set { _Data.Lv = value;}
	}

	public EBattleStatus BattleStatus
	{
		get { return _BattleStatus; }
	}
	
    /// <summary>
    /// Arms a one-shot revive. ReviveHP is a percentage: with MaxHP 500 and ReviveHP 30, a lethal
    /// hit leaves the unit at 150 HP. ReviveLight is the light ID that BeAttacking shows when the
    /// revive fires. SetSkillData calls this for effect Set3 8.
    /// </summary>
    public void Set_Revive(ushort ReviveHP,ushort ReviveLight)
	{
        _IsRevive = true;  
        _ReviveHP = ReviveHP;
        _ReviveLight = ReviveLight;
	}
	
	public int UnitID
	{
		get { return _Data.UnitID; }
		set { _Data.UnitID = value; }
	}
	
	public byte Direction
	{
		get { return _Data.Dir; }
		set { _Data.Dir = value; }
	}
	
	/// <summary>
	/// Deading and Dead both count as dead. Rebel_Again, Waiting and the other states count as
	/// alive.
	/// </summary>
	public bool IsDie
	{
		get 
		{
			if(_BattleStatus == EBattleStatus.Dead 
			|| _BattleStatus == EBattleStatus.Deading){
				return true;}
			else{
				return false;}
		}
	}
	
	public bool IsBoss
	{
		get { return _Data.IsBoss; }
		set { _Data.IsBoss = value; }
	}

	public bool IsAttacker
	{
		get { return _Data.IsAttacker; }
		set { _Data.IsAttacker = value;}
	}

	/// <summary>
	/// True only for the listed ArmyType codes. BeAttacking uses it to pick the building-attack
	/// buff bonus and to allow combo talk against buildings.
	/// </summary>
	public bool IsBuild
	{
		get
		{
			if(TableData.ArmyType == 11
				|| TableData.ArmyType == 14
				|| TableData.ArmyType == 15
				|| TableData.ArmyType == 17
				|| TableData.ArmyType == 18
				|| TableData.ArmyType == 19
				|| TableData.ArmyType == 20
				|| TableData.ArmyType == 21
				|| TableData.ArmyType == 22
                || TableData.ArmyType == 23
                )
			{
				return true;
			}

			return false;
		}
	}
    
    public bool IsGeneral{
        get { return _Data.isGeneral; }
    }

	/// <summary>
	/// Moves the body only. Unlike Position, it leaves the HP bar, halo, lights and talk bubble in
	/// place.
	/// </summary>
	public Vector3 LocalPosition
	{
		get { return RCObject.LocalPosition; }
		set { RCObject.LocalPosition = value; }
	}
	
	/// <summary>
	/// The setter keeps every companion tied to the body. The foot light takes z + 1, the HP bar
	/// and talk bubble take z = -ObjectHeight at the same x and y, the skill lights go through
	/// SetSkillLightPosition, and the general light, if present, takes the same point.
	/// </summary>
	public virtual Vector3 Position
	{
		get { return RCObject.Position;}
		set 
		{
			RCObject.Position = value;
		
			FootLight.Position = new Vector3(value.x, value.y, value.z + 1);
			HPBarObject.Position = new Vector3(value.x, value.y, -TableData.ObjectHeight);
            SetSkillLightPosition(value);
            TalkObject.Position = new Vector3(value.x, value.y, -TableData.ObjectHeight);
            if (GeneralLight != null)
            {
                GeneralLight.Position = value;
            }
		}
	}
	
	public Vector3 Scale
	{
		get { return RCObject.Scale; }
		set { RCObject.Scale = value; }
	}

	/// <summary>
	/// Rotates the body only. SetSkillLightPosition later copies the body's Rotation onto both
	/// skill lights.
	/// </summary>
	public void Rotate(float X,float Y,float Z)
	{
		RCObject.Rotate(X,Y,Z);
	}
	
	/// <summary>
	/// Visibility is read from the body's active flag. Setting it toggles the body, foot light and
	/// both skill lights; the HP bar and general light are left alone.
	/// </summary>
	public virtual bool Viewable
	{
		get 
		{ 
			return RCObject.UIUnit.gameObject.activeSelf;
		}
		set
        {
            if (value == true)
            {
                // Showing a Boss-kind unit with ArmyType 8 marks the boss as shown on the manager;
                // SetSkillData and CheckPriorityFirst read that flag.
                if (TableData.Kind == (byte)DataScript.Kind.Boss)
                {
                    if (TableData.ArmyType == 8)
                    {
                        Main.FightDataManager.ShowingBoss = true;
                        if(RCObject.TweenScaleObj != null)
                        {
                            // The product is negative only when the tween's start x and the body's
                            // current x scale have opposite signs. In that case both tween ends
                            // are mirrored in x, so scaling keeps the unit's facing: from.x 1
                            // against scale.x -2 gives -2, and from/to x flip to -1/-to.x.
                            if(RCObject.TweenScaleObj.from.x * RCObject.Scale.x < 0)
                            {
                            RCObject.TweenScaleObj.from = new Vector3(-RCObject.TweenScaleObj.from.x ,RCObject.TweenScaleObj.from.y,RCObject.TweenScaleObj.from.z);
                            RCObject.TweenScaleObj.to = new Vector3(-RCObject.TweenScaleObj.to.x ,RCObject.TweenScaleObj.to.y,RCObject.TweenScaleObj.to.z);
                        }
                    }
                }
            }
			}
			GlobalFunction.SetActiveCarefully(RCObject.UIUnit.gameObject, value);
			GlobalFunction.SetActiveCarefully(FootLight.UIUnit.gameObject, value);
            GlobalFunction.SetActiveCarefully(SkillLight0.UIUnit.gameObject,value);
            GlobalFunction.SetActiveCarefully(SkillLight1.UIUnit.gameObject,value);
            // The talk bubble is only forced off here; showing the unit does not reopen it.
            if (!value)
            {
                TalkObject.Active = false;
            }
		}
	}
	
	/// <summary>
	/// Grid cell held in _Data.X/_Data.Y. Each get builds a new RBlockPos, so setting fields on the
	/// returned value does not move the unit; assign the whole property instead.
	/// </summary>
	public RBlockPos MapPosition
	{
		get{ return new RBlockPos(_Data.X,_Data.Y);}
		set 
		{
			_Data.X = value.X;
			_Data.Y = value.Y;
		}
	}

	public Color Color {
		get{ return RCObject.color;}
		set{ RCObject.color = value;}
	}

	//------------戦鬥中 結束 ------------
    //下面会自动调用继承的方法，若没有继承该方法则执行这里的删除
	public virtual void Destroy()
	{
        // -- UI
        if (RCObject != null)
        {
            // Each companion is destroyed and then set to null, and every step checks for null
            // first, so a second Destroy call skips pieces already released.
            RCObject.Destroy();
            RCObject = null;
        }

        if (HPBarObject != null)
        {
            HPBarObject.Destroy();
            HPBarObject = null;
        }

        if (FootLight != null)
        {
            FootLight.Destroy();
            FootLight = null;
        }

        if (TalkObject != null)
        {
            TalkObject.Destroy();
            TalkObject = null;
        }


        if (SkillLight0 != null)
        {
            SkillLight0.Destroy();
            SkillLight0 = null;
        }

        if (SkillLight1 != null)
        {
            SkillLight1.Destroy();
            SkillLight1 = null;
        }

        if (GeneralLight != null)
        {
            GeneralLight.Destroy();
            GeneralLight = null;
        }
    }

	/// <summary>
	/// Called each frame. A timed skill ends when its end frame passes, or at once when
	/// SkillEndFrame is 0. Otherwise it fires a tick whenever SkillArrivalFrame passes. CheckDie
	/// always runs last, so HP lost here to skill damage becomes a death in the same call.
	/// </summary>
	public virtual void DataUpdate()
	{
		if(SkillData.IsEnable && (SkillData.SkillEndFrame == 0 || SkillData.SkillEndFrame <= GlobalFunction.FrameCount))
		{
			//若有仍在運作中的 持久性技能 結束時一次性全部扣光HP
			if(SkillData.TotalPoint != SkillData.NowPoint)
			{
				// A persistent damage skill that still has undealt points loses them all at the
				// end. For example, TotalPoint 300 and NowPoint 120 deal 180 through ChackvDamege.
				ushort DamageHP;
				DamageHP = (ushort)(SkillData.TotalPoint - SkillData.NowPoint);
				ChackvDamege(DamageHP);
			}
			
            // Both timers go to 0 before cleanup so that later checks see the skill as finished.
            SkillData.SkillEndFrame = 0;
            SkillData.SkillArrivalFrame = 0;
			switch (SkillData.SkillType2)
			{
                case ESkillType2.Atk_Add_All_Rate:
                    {
					        // Restores the attack values saved in OriActOfBuild/OriActOfTroop by
					        // SetSkillData effects 13 and 15. A saved value of 0 means nothing was
					        // saved, so that side is left unchanged.
					        if (_Data.OriActOfBuild > 0)
                            {
					        _Data.ActOfBuild = _Data.OriActOfBuild;
					        }
					        if (_Data.OriActOfTroop > 0)
                            {
					        _Data.ActOfTroop = _Data.OriActOfTroop;
					        }
                        SkillData.CLear();
					}break;
                case ESkillType2.Atk_Add_Human_Rate:
                    {
                        // CLear wipes the whole skill record, so the light ID and layer are read
                        // first and written back afterward. SetLightPosition keeps
                        // SetSkillLightPosition moving that light even though IsEnable is now
                        // false.
                        byte bGeneralBuffLayer = SkillData.Light_Layer;
                        ushort GeneralBuffLight = SkillData.LightID_Unit;
                        SkillData.CLear();
                        SkillData.LightID_Unit = GeneralBuffLight;
                        SkillData.Light_Layer = bGeneralBuffLayer;
                        SkillData.SetLightPosition = true;
                } break;
            case ESkillType2.Atk_Add_All_Value:
            default:
					{
						//結算完要清光
					if (SkillLight0 != null)
                    {
						// Other skill types hide both light layers once settled. cachedGameObject
						// is used here instead of gameObject.
						GlobalFunction.SetActiveCarefully(SkillLight0.UIUnit.cachedGameObject, false);
					}
					if (SkillLight1 != null)
                    {
						GlobalFunction.SetActiveCarefully(SkillLight1.UIUnit.cachedGameObject, false);
					}
                        SkillData.CLear();
                }
                break;
            
			}


			if(RCObject != null)
			{
				// Hands size control back to the body after effects that resized it, such as the
				// scaling in SetSkillData effect 11.
				RCObject.AutoSize = true;
			}
			
            // Pushes the post-skill HP to the fight manager's HP table.
            UpdateBattleContinueData();
        }
        else if (SkillData.IsEnable && SkillData.SkillArrivalFrame <= GlobalFunction.FrameCount)
        {
            //全面性設定光球
            if (SkillData.LightID_Unit > 0)
            {
                // Turns on the light layer the skill uses, and only when a unit light is set.
                if (SkillData.Light_Layer == 0)
                {
                    GlobalFunction.SetActiveCarefully(SkillLight0.UIUnit.cachedGameObject, true);
                }
                else if (SkillData.Light_Layer == 1)
                {
                    GlobalFunction.SetActiveCarefully(SkillLight1.UIUnit.cachedGameObject, true);
                }
            }

            // SkillLight1 is switched on at every tick, whatever the layer.
            GlobalFunction.SetActiveCarefully(SkillLight1.UIUnit.cachedGameObject, true);
            //繼續下一個效果
            SkillData.SkillArrivalFrame = GlobalFunction.FrameCount + SkillData.SkillEffectFrame;


			//根據技能作出影響
			switch (SkillData.SkillType2)
			{
				case ESkillType2.Heal_Rate:
                    {
					// Heal percent scaled by GeneralDeBuff percent, using integer division at each
					// step. For example, MaxHP 1000, DataValue 10 and GeneralDeBuff 80 give
					// 1000*10/100 = 100, then 100*80/100 = 80 HP, capped so NowHP never goes above
					// MaxHP.
					ushort HealHp = (ushort)((Data.MaxHP * SkillData.DataValue/100) * (SkillData.GeneralDeBuff) / 100);
					if(_Data.NowHP + HealHp < _Data.MaxHP)
						_Data.NowHP += HealHp;
					else
						_Data.NowHP = _Data.MaxHP;

					UpdateHpBar();
					break;
				}
				case ESkillType2.Damage_Value:
                    {
					//衝撃由技能組從即時函式扣除即可
					ushort DamageHP = (ushort)((SkillData.DataValue) * (SkillData.GeneralDeBuff) / 100);
					ChackvDamege(DamageHP);
					break;
				}
                case ESkillType2.TotalDamage_Atk_Rate:
                case ESkillType2.TotalDamage_NowHP_Rate:
                case ESkillType2.TotalDamage_MaxHP_Rate:
                    {
					// SubPoint supplies this tick's share of the total damage pool. Anything it
					// leaves unpaid is dealt in one go when the skill ends, in the branch above.
					ushort DamageHP = SkillData.SubPoint();
					ChackvDamege(DamageHP);
					break;
					}
				default:
					break;
			}

			// Mirrors HP to the fight manager after every tick, not only at the end.
			UpdateBattleContinueData();
		}



        CheckDie();
    }
    /// <summary>
    /// Applies skill damage without any attacker. BuffData.HP acts as a shield that is used up
    /// first. It changes HP only; death status is left to CheckDie, which DataUpdate calls
    /// afterward.
    /// </summary>
    public void ChackvDamege(ushort SubHp)
	{
		// Lethal when the hit covers HP plus shield. The sum is an int, so it cannot wrap. For
		// example, NowHP 100 with shield 30 dies to any hit of 130 or more.
		if(SubHp >= _Data.NowHP + BuffData.HP)
		{
				// An armed revive absorbs the lethal hit: the shield is cleared and HP is set to
				// _ReviveHP percent of MaxHP. Unlike BeAttacking, no revive light is shown here.
				if(_IsRevive)
                {
                    _IsRevive = false;
                    BuffData.HP = 0;
					_Data.NowHP = (ushort)(_Data.MaxHP * _ReviveHP / 100);

                    UpdateHpBar();
                }
                else
                {
                    _Data.NowHP = 0;
                    UpdateHpBar();
                }
		}
		else{

            // A non-lethal hit empties the shield and carries the rest into HP. NowHP 100, shield
            // 30 and SubHp 50 give shield 0 and NowHP 80; SubHp 20 only lowers the shield to 10.
            if (SubHp >= BuffData.HP)
            {
                SubHp = (ushort)(SubHp - BuffData.HP);
                BuffData.HP = 0;
                _Data.NowHP = (ushort)(_Data.NowHP - SubHp);

            }
            else
            {
                BuffData.HP = (ushort)(BuffData.HP - SubHp);
            }

			UpdateHpBar();
		}
	}

    /// <summary>
    /// Records current HP in FightDataManager.UnitNowHpData, inserting or overwriting one entry per
    /// unit. Dead units are skipped, so their last stored value stays. Units that are neither
    /// NPCUnit nor BuildUnit store nothing.
    /// </summary>
    public void UpdateBattleContinueData()
    {
        if (this is NPCUnit)
        {
            NPCUnit CurrentNPC = this as NPCUnit;
            if (!IsDie)
            {

                {

                    // Boss NPCs are keyed by BuildSerial alone, and storing their HP also sets
                    // IsAttackDragon to 1.
                    if (IsBoss)
                    {
                        Main.FightDataManager.IsAttackDragon = 1;
                        if (Main.FightDataManager.UnitNowHpData.ContainsKey(BuildSerial))
                        {
                            Main.FightDataManager.UnitNowHpData[BuildSerial] = (int)Data.NowHP;
                        }
                        else
                        {
                            Main.FightDataManager.UnitNowHpData.Add(BuildSerial, (int)Data.NowHP);
                        }
                    }
                    else
                    {
                        // Other NPCs use the key BuildSerial*10 + NpcSerial. For example,
                        // BuildSerial 12 with NpcSerial 3 is key 123.
                        if(BuildSerial * 10 + CurrentNPC.NpcSerial <= int.MaxValue)
                        {
                            int iSerial = BuildSerial * 10 + CurrentNPC.NpcSerial;
                            if (Main.FightDataManager.UnitNowHpData.ContainsKey(iSerial))
                            {
                                Main.FightDataManager.UnitNowHpData[iSerial] = (int)Data.NowHP;
                            }
                            else
                            {
                                Main.FightDataManager.UnitNowHpData.Add(iSerial, (int)Data.NowHP);
                            }
                        }
                    }
                }
            }

        }
        else if (this is BuildUnit)
        {
            // Buildings are keyed by BuildSerial.
            if (!IsDie)
            {
                if (Main.FightDataManager.UnitNowHpData.ContainsKey(BuildSerial))
                {
                    Main.FightDataManager.UnitNowHpData[BuildSerial] = (int)Data.NowHP;
                }
                else
                {
                    Main.FightDataManager.UnitNowHpData.Add(BuildSerial, (int)Data.NowHP);
                }
            }
        }
    }
	//部分RolptUnit需要使用
	public virtual void AI_Move(){}
    /// <summary>
    /// Hooks with empty bodies here; AI_Targeting reports no target found.
    /// </summary>
    public virtual void AI_Move_To_Dragon() { }
	public virtual void AI_Attack(){}
	public virtual bool AI_Targeting(){ return false;}
	public virtual void SetAttackTarget(RBlockPos TargetPos){}

	// ------------ 尋找攻擊目標 ------------
	protected bool CheckPriorityFirst(int UnitID, RBlockPos BlockPos
		,ref ETargetPriority Priority
		,ref RBlockPos PriorityPos
		,ESearchMode SearchMode)
	{
		// Scores the unit with the given ID as a target against this unit's table preferences. If
		// it ranks above the current Priority, it writes that rank and BlockPos into the ref pair.
		// The result is true only for a First match, which ends AI_Searching. An ID with no unit
		// changes nothing.
		BattleUnit CurrentObject = Main.SceneManager.GetBattleUnit(UnitID);

		if(CurrentObject == null)
		{
           		return false;
		}
		
		// A First match is taken regardless of the current rank, so a later First-matching cell
		// always replaces an earlier one.
		if(CurrentObject.TableData.ArmyType == TableData.PriorityType)
		{
			Priority = ETargetPriority.First;
            PriorityPos.X = BlockPos.X;
            PriorityPos.Y = BlockPos.Y;

			return true;
		}
		else if(CurrentObject.TableData.ArmyType == TableData.PriorityType2)
		{
			// Each lower rank is only taken when strictly better than the current one, because
			// ETargetPriority values rise toward First. A match that does not improve on the
			// current rank returns false at once. For example, with Third held, a Second match
			// wins and a Fourth match is ignored.
			if(Priority >= ETargetPriority.Second)
				return false;
			Priority = ETargetPriority.Second;
            PriorityPos.X = BlockPos.X;
            PriorityPos.Y = BlockPos.Y;
		}
		else if(CurrentObject.TableData.ArmyType == TableData.PriorityType3)
		{
			if(Priority >= ETargetPriority.Third)
				return false;
			Priority = ETargetPriority.Third;
            PriorityPos.X = BlockPos.X;
            PriorityPos.Y = BlockPos.Y;
		}
		else if(CurrentObject.TableData.Kind == TableData.PriorityKind)
		{
			if(Priority >= ETargetPriority.Fourth)
				return false;
			Priority = ETargetPriority.Fourth;
            PriorityPos.X = BlockPos.X;
            PriorityPos.Y = BlockPos.Y;
		}
		else if(CurrentObject.TableData.Kind == TableData.PriorityKind2)
		{
			if(Priority >= ETargetPriority.Fifth)
				return false;
			Priority = ETargetPriority.Fifth;
            PriorityPos.X = BlockPos.X;
            PriorityPos.Y = BlockPos.Y;
		}
		else if(CurrentObject.TableData.ArmyType == 8) // Boss
		{
			if(Priority >= ETargetPriority.Sixth)
				return false;

			Priority = ETargetPriority.Sixth;
            PriorityPos.X = BlockPos.X;
            PriorityPos.Y = BlockPos.Y;

            // The found-dragon line is only spoken by attackers outside replays, before the boss
            // has been shown, and never by table IDs 72, 73 and 74.
            if (Main.FightDataManager.BattleKind != FightDataManage.Kind.Replay
                && IsAttacker && !Main.FightDataManager.ShowingBoss && this.TableData.ID != 72 && this.TableData.ID != 73 && this.TableData.ID != 74)
            {
                TalkObject.SetTalk(RenderTalk.TalkType.FoundDragon , this.TableData.ArmyType);
            }
		}

        // Fallback: any existing unit that reached this point becomes Seventh when nothing is held
        // yet. A unit placed Second through Sixth above already ranks higher, so it is not
        // overwritten.
        if (Priority < ETargetPriority.Seventh)
        {
            Priority = ETargetPriority.Seventh;
            PriorityPos.X = BlockPos.X;
            PriorityPos.Y = BlockPos.Y;
        }
		// Ranks below First never stop the search.
		return false;
	}
	
	/// <summary>
	/// Walks Blocks in list order and scores the units found in each cell through
	/// CheckPriorityFirst. It stops at the first First match; otherwise the best rank and its cell
	/// are left in the ref pair. Because equal ranks never replace each other, the earliest cell in
	/// Blocks wins a tie.
	/// </summary>
	protected void AI_Searching(
		ref ETargetPriority Priority
        , ref RBlockPos PriorityPos
		,List<RBlockPos> Blocks
		,ESearchMode Mode
		,bool IsInitPriority)
	{
		if(IsInitPriority)
		{
			// A fresh search starts at None with cell (255,255), outside the 24 by 24 grid, so
			// callers can tell that nothing was found.
			Priority = ETargetPriority.None;
            PriorityPos.X = Byte.MaxValue;
             PriorityPos.Y = Byte.MaxValue;
		}

		// ArmyType 30 units never search; a reset still happens first when requested.
		if (this.TableData.ArmyType == 30)
		{
			return;
		}

		for(int Ii = 0;Ii < Blocks.Count;Ii++)
		{
			RBlockPos blockPos = Blocks[Ii];
        if(IsAttacker)
        {
			switch (Mode) {
                // Troop mode: attackers look only at the defending units standing in each cell.
                case ESearchMode.Troop:

                for(int Ij = 0;Ij < Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockDefer.Count;Ij++)
                {
                    int UnitID = Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockDefer[Ij];
                    if(CheckPriorityFirst(UnitID,blockPos,ref Priority,ref PriorityPos,ESearchMode.Troop))
                    {
                        return;
                    }
                }

                break;
                case ESearchMode.Build:

                // ActType 4 attackers skip building cells in Build mode. `continue` here moves to
                // the next cell in the outer loop.
                if (TableData.ActType == 4)
                    {
                        continue;
                    }

                if(Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockBuildID != 0)
                {
                    int UnitID = Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockBuildID;
                    if(CheckPriorityFirst(UnitID,blockPos,ref Priority,ref PriorityPos,ESearchMode.Build))
                    {
                        return;
                    }
                }

                break;
                case ESearchMode.Move://攻城部隊只能找建物
                // Move mode checks defenders, then the building, then linked buildings, and, for
                // ArmyType 6 and 7 only, traps. The ActType 4 `continue` skips everything after
                // the defenders.
                if(Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockDefer.Count > 0)
                {
                    for(int Ij = 0;Ij < Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockDefer.Count;Ij++)
                    {
                        int UnitID = Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockDefer[Ij];
                        if(CheckPriorityFirst(UnitID,blockPos,ref Priority,ref PriorityPos,ESearchMode.Move))
                        {
                            NowMoveTargetID = UnitID;
                            return;
                        }
                        // Without a First match, NowMoveTargetID ends up as the last defender
                        // checked, not the best ranked one.
                        NowMoveTargetID = UnitID;
                    }

                }

                if (TableData.ActType == 4)
                    {
                        continue;
                    }
                if(Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockBuildID != 0)
                {
                    int UnitID = Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockBuildID;
                    if(CheckPriorityFirst(UnitID,blockPos,ref Priority,ref PriorityPos,ESearchMode.Move))
                    {
                        return;
                    }
                }

                if(Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].LinkBuild.Count > 0)
                {
                    for(int Ij = 0;Ij < Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].LinkBuild.Count;Ij++)
                    {
                        int UnitID = Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].LinkBuild[Ij];
                        if(CheckPriorityFirst(UnitID,blockPos,ref Priority,ref PriorityPos,ESearchMode.Move))
                        {
                            return;
                        }
                    }
                }
                if (TableData.ArmyType == 6 || TableData.ArmyType == 7)
                {
                    if (Main.SceneManager.RoutingTable[blockPos.X, blockPos.Y].BlockTrapID != 0)
                    {
                        int UnitID = Main.SceneManager.RoutingTable[blockPos.X, blockPos.Y].BlockTrapID;
                        if (CheckPriorityFirst(UnitID, blockPos, ref Priority, ref PriorityPos, ESearchMode.Move))
                        {
                            return;
                        }
                    }
                }

                break;
                case ESearchMode.Trap:

                // Only ArmyType 6 and 7 attackers look for traps.
                if (TableData.ArmyType != 6 && TableData.ArmyType != 7)
                {
                    continue;
                }
               
                if (Main.SceneManager.RoutingTable[blockPos.X, blockPos.Y].BlockTrapID != 0)
                {
                    int UnitID = Main.SceneManager.RoutingTable[blockPos.X, blockPos.Y].BlockTrapID;
                    if (CheckPriorityFirst(UnitID, blockPos, ref Priority, ref PriorityPos, ESearchMode.Trap))
                    {
                        return;
                    }
                }
                break;
            }
            }
            else
            {
                // Defending units ignore Mode and only look at attacking units in each cell.
                if(Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockAtker.Count > 0)
                {
                    for(int Ij = 0;Ij < Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockAtker.Count;Ij++)
                    {
                        int UnitID = Main.SceneManager.RoutingTable[blockPos.X,blockPos.Y].BlockAtker[Ij];
                        if(CheckPriorityFirst(UnitID,blockPos,ref Priority,ref PriorityPos,ESearchMode.Troop))
                        {
                            return;
                        }
                    }
                }
            }


		}
	}
	// ------------ 結束 ------------

	// ------------ 戦鬥狀態 ------------
	public virtual void UpdateHpBar()
	{
		// Unit ID 71 shows its HP on the battle-time UI slider instead of its own bar, and only
		// while that panel exists and is open.
		if(_Data.ID == 71)
        {

            if (Main.UIManager.UIBattleTime == null) return;
			if(!Main.UIManager.UIBattleTime.Opened) return;
            
			UISlider DragonHpBar = Main.UIManager.UIBattleTime.Slider_DragonHP;


			float PreHp = DragonHpBar.sliderValue;
			Main.UIManager.UIBattleTime.SetHpAndMaxHp(_Data.NowHP, _Data.MaxHP);
			// When the slider value falls, light 98 is spawned and placed at the right end of the
			// foreground sprite, taken as its local x plus its x scale.
			if(PreHp > DragonHpBar.sliderValue)
			{
				//文字效果
				
				RenderLight obLight = Main.RenderManager.ShowLightObject((ushort)98,1,Vector3.zero,Vector3.zero,0);
				Transform obPivot = Main.UIManager.UIBattleTime.SSprite_DragonHP_FG.transform;
				Transform obUnit = obLight.UIUnit.transform;
				obUnit.parent = obPivot.parent;
                obUnit.localScale = Vector3.one;
				obUnit.localPosition = new Vector3(obPivot.localPosition.x + obPivot.localScale.x,0, 0);
			}
		}
		else
        {
            
            // The bar adds the shield to both values. MaxHP 400, NowHP 300 and shield 100 show 400
            // of 500.
            HPBarObject.SetHPBar(
				(ushort)(_Data.MaxHP + BuffData.HP),
				(ushort)(_Data.NowHP + BuffData.HP)); // NowHP 必要時應加上外部BUFF的HP   技能完255時，也要回復血量
        }
    }

	public void CheckDie()
	{
        // Unit ID 103 is never marked dead here.
        if (Data.ID == 103)
        {
            return;
        }
		// A unit already dying or dead is not queued twice.
		if(_BattleStatus == EBattleStatus.Deading || _BattleStatus == EBattleStatus.Dead)
			return;
		if(Data.NowHP <= 0)
		{
			// Zero HP marks the unit Dead and hands its ID to the fight manager's deading list.
			_BattleStatus = EBattleStatus.Dead;
			Main.FightDataManager.AddDeadingList(UnitID);	
		}
	}
	
	//被殺 自呼叫
	public virtual void Die(){
		//停住物件
		_BattleStatus = EBattleStatus.Dead;
		// Status is set first, then the bookkeeping runs. A defender's death adds its Score as
		// break points; an attacker's death reduces the alive-troop count and checks whether the
		// battle has ended. The unit is removed from the scene last.
		if(IsAttacker == false)
		{
			Main.FightDataManager.GetBreakPoint(Data.Score);
		}
        else
        {
            Main.FightDataManager.AliveTroopNumber--; 
            Main.FightDataManager.CheckFinishBattle();
        }
		//更新BattleUnits
		Main.SceneManager.RemoveNPCUnit(UnitID);
	}
    /// <summary>
    /// Removal path used by instant kills, nemesis kills and Trojan-war kills. Unlike Die, it does
    /// not add break points or change the alive-troop count.
    /// </summary>
    public virtual void FlyDie(Vector3 AtkPos){
        //停住物件
        _BattleStatus = EBattleStatus.Dead;
        //更新BattleUnits
        Main.SceneManager.RemoveNPCUnit(UnitID);
    }

	/// <summary>
	/// Begins an attack cycle when there is a target and no active skill forbids attacking. It
	/// stamps the light, damage and end frames from the current frame, faces the unit toward a
	/// random point in the first target cell, records that cell as a battle point, and makes the
	/// unit visible.
	/// </summary>
	public virtual void StartAttack()
	{
		if(_AtkTarget.Count == 0)
		{
			return;
		}
        if (SkillData.IsCanNotAttack())
        {
            return;
        }

		_HadShowAtkLight = false;		//未顯示攻擊光
		_HadJumpBlood = false;			//未做彈跳值
		_ShowLightFrame = GlobalFunction.FrameCount + TableData.ShowLightTime;
        _AtkArrivalFrame = GlobalFunction.FrameCount + _Data.JumpTime;//攻擊動畫時間
		_AtkEndFrame = GlobalFunction.FrameCount + _Data.ActSpeed;//攻擊間隔時間

		_BattleStatus = EBattleStatus.Attacking;

        _ViewTarget = GlobalFunction.GetRandomViewPosition(_AtkTarget[0].X, _AtkTarget[0].Y);
		// Direction comes from the view point, not the cell centre, and Attacking uses the same
		// value to place the light.
		_Data.Dir = GlobalFunction.GetTargetDir(_ViewTarget, Position);
		//設定動畫狀態
		RCObject.SetAction(1,_Data.Dir,1);

		//設定現在攻擊類型
		SetNowAtkKind(_AtkTarget[0].X,_AtkTarget[0].Y);

        //移到戦鬥封包格式
        Main.FightDataManager.AddBattlePointList(_AtkTarget[0]);
        //make unit visible.
        if (Viewable == false)
            Viewable = true;
	}
	//不論是地板或建物一律使用ATK_TEST_NPC
	public virtual void Attacking()
	{
        // Runs on every frame while attacking. It records a battle point each call, spawns the
        // attack light once after _ShowLightFrame, and deals damage once after _AtkArrivalFrame,
        // capped at NumOfAct hits across all target cells.
        if (SkillData.IsCanNotAttack())
            return;

        #region / ----- AddBattlePointList -----
        switch (Main.FightDataManager.ReplayVersion)
        {
            case DataScript.ReplayVersion.FIRST_TEST:
                {

                    if(_AtkTarget.Count > 0)
                        Main.FightDataManager.AddBattlePointList(_AtkTarget[0]);
                }
                break;
            case DataScript.ReplayVersion.SECOND_TEST:
            default:
                {
                    // Outside FIRST_TEST, when the first target cell holds a building, has no
                    // linked cells and this unit's ArmyType is at most 8, the battle point is this
                    // unit's own cell with the extra flag set instead of the target cell.
                    if (_AtkTarget.Count > 0)
                    {
                        //この地域に建物があるなら、建物の座標に切り替えて
                        //プラスαの処理があるなら (たとえばマークとか) 
                        //建物の座標が大きいポインタのほうで処理をしたほうがいい。

                        if (Main.SceneManager.RoutingTable[_AtkTarget[0].X, _AtkTarget[0].Y].BlockBuildID != 0
                            && (Main.SceneManager.RoutingTable[_AtkTarget[0].X, _AtkTarget[0].Y].LinkBlock.Count <= 0 && TableData.ArmyType <= 8))
                        {
                            RBlockPos Builds;
                        Builds = new RBlockPos(Data.X, Data.Y, true);
                        Main.FightDataManager.AddBattlePointList(Builds);
                    }
                    else
                    {
                            Main.FightDataManager.AddBattlePointList(_AtkTarget[0]);
                    }
                }
                break;
        }
        }
        #endregion

        //設定攻擊光
        if (!_HadShowAtkLight && GlobalFunction.FrameCount >= _ShowLightFrame)
        {
            _HadShowAtkLight = true;
            Vector3 LightPosition = Position;

            //UP RIGHT
            switch (_Data.Dir)
            {
                case 0:
                    LightPosition = Position + GlobalFunction.MainCamera.transform.right * TableData.LightOffsetRTX + GlobalFunction.MainCamera.transform.up * TableData.LightOffsetRTY;
                    break;
                case 1:
                    LightPosition = Position + GlobalFunction.MainCamera.transform.right * TableData.LightOffsetRBX + GlobalFunction.MainCamera.transform.up * TableData.LightOffsetRBY;
                    break;
                case 2:
                    LightPosition = Position - GlobalFunction.MainCamera.transform.right * TableData.LightOffsetRTX + GlobalFunction.MainCamera.transform.up * TableData.LightOffsetRTY;
                    break;
                case 3:
                    LightPosition = Position - GlobalFunction.MainCamera.transform.right * TableData.LightOffsetRBX + GlobalFunction.MainCamera.transform.up * TableData.LightOffsetRBY;
                    break;
            }


            switch (TableData.ActType)
            {
                
                //子彈 黏著
                case 3:
                // ActType 3 and 4 lights start and end at the light point. Other types fly from
                // the light point to _ViewTarget, started late by JumpTime minus ShowLightTime
                // frames, never below 0. JumpTime 12 and ShowLightTime 5 give 7.
                case 4:
                        Main.RenderManager.ShowLightObject(TableData.AtkLight,1,LightPosition,LightPosition,0); 
                    break;
                default:
                    {
                        //要減去投擲時間(子弹类不用减)  着弹点为攻击点，投射点在玩家头上
                        Int32 LateTime = Mathf.Max(_Data.JumpTime - TableData.ShowLightTime, 0);
                        Main.RenderManager.ShowLightObject(TableData.AtkLight, 1, _ViewTarget, LightPosition, LateTime);
                    }
                        break;
            }
            // The sound is played only when the random roll falls below 2, so it sounds less often
            // as more troops are alive.
            if (GlobalFunction.BattleRandom(0, Main.FightDataManager.AliveTroopNumber) < 2)
            {
                Main.SoundManager.PlaySound(TableData.AtkSound, 0.5f);
            }
        }

        // Damage is dealt only once per attack cycle.
        if (_HadJumpBlood == true)
            return;

        if (GlobalFunction.FrameCount >= _AtkArrivalFrame)
        {

            // The flag is set before the NumOfAct check, so a unit with NumOfAct 0 spends its
            // damage frame without hitting anything.
            _HadJumpBlood = true;

            if (_Data.NumOfAct == 0)
                return;
            
            byte hp = 0;
            RBlockPos AtkTarget = new RBlockPos();
			//減少_Data.NumOfAct即可實現 單體/陣形攻擊
			if(IsAttacker)
			{

                // Within each target cell an attacker hits in this order: a trap (ArmyType 6 and 7
                // only) and the building, both with ActOfBuild, then the defenders with
                // ActOfTroop. Every hit on a living unit counts toward NumOfAct, and reaching the
                // cap returns at once.
                for (int Ii = 0; Ii < _AtkTarget.Count; Ii++)
                {
				AtkTarget = _AtkTarget[Ii];

				//設定陷阱

                    if ((TableData.ArmyType == 6 || TableData.ArmyType == 7)
                    && Main.SceneManager.RoutingTable[(int)AtkTarget.X, (int)AtkTarget.Y].BlockTrapID != 0)
					{
                        int TargetID = Main.SceneManager.RoutingTable[(int)AtkTarget.X, (int)AtkTarget.Y].BlockTrapID;
                        BattleUnit TargetUnit = Main.SceneManager.GetBattleUnit(TargetID);
						if(TargetUnit != null && TargetUnit.IsDie == false)
						{
							Vector3 HitPosition = GlobalFunction.GetRandomViewPosition(AtkTarget.X,AtkTarget.Y);
							TargetUnit.BeAttacking(UnitID,_Data.ActOfBuild,HitPosition);
							hp ++;
				
							if(hp >= _Data.NumOfAct)
							{
									return;	
							}	
						}
					}
					//設定建築
                    if (Main.SceneManager.RoutingTable[(int)AtkTarget.X, (int)AtkTarget.Y].BlockBuildID != 0)
					{

                        int TargetID = Main.SceneManager.RoutingTable[(int)AtkTarget.X, (int)AtkTarget.Y].BlockBuildID;
                        BattleUnit TargetUnit = Main.SceneManager.GetBattleUnit(TargetID);

						if(TargetUnit != null && TargetUnit.IsDie == false)
						{

							Vector3 HitPosition = GlobalFunction.GetRandomViewPosition(AtkTarget.X,AtkTarget.Y);
							TargetUnit.BeAttacking(UnitID,_Data.ActOfBuild,HitPosition);

                            //提前死亡判定
                            switch (Main.FightDataManager.ReplayVersion)
                            {
                                case DataScript.ReplayVersion.FIRST_TEST:
                                case DataScript.ReplayVersion.SECOND_TEST:
                                    break;
                                case DataScript.ReplayVersion.THIRD_TEST:
                                default:
                                    // From THIRD_TEST on, when an attacker destroys an ArmyType 17
                                    // or 18 building, every attacker rebuilds its move cells at
                                    // once.
                                    if(IsAttacker && TargetUnit.IsDie 
                                       && (TargetUnit.TableData.ArmyType == 17 
                                        || TargetUnit.TableData.ArmyType == 18))
                                    {
                                        foreach(KeyValuePair<int,BattleUnit> CurrentObject in Main.SceneManager.AttackerList)
				{
                                                CurrentObject.Value.GetMoveBlocks();
                                        }
                                    }
                                    break;
                            }
                            
							hp ++;
							if(hp >= _Data.NumOfAct)
							{
									return;	
							}
						}
					}
						
						// Walking the defender list from the end keeps the index valid even if a
						// hit takes a unit out of this cell's list.
						for(int Ik = Main.SceneManager.RoutingTable[(int)AtkTarget.X,(int)AtkTarget.Y].BlockDefer.Count - 1;Ik >=0 ;Ik --)
						{
                            int TargetID = Main.SceneManager.RoutingTable[(int)AtkTarget.X, (int)AtkTarget.Y].BlockDefer[Ik];
                            BattleUnit TargetUnit = Main.SceneManager.GetBattleUnit(TargetID);
							if(TargetUnit != null && TargetUnit.IsDie == false)
							{
								TargetUnit.BeAttacking(UnitID,_Data.ActOfTroop,TargetUnit.Position);
								hp ++;

								if(hp >= _Data.NumOfAct)
								{
										return;	
								}
							}						
						}
					}
				}
				else
				{
                    // Defending units hit the attacking units in each target cell from the end of
                    // the list, with ActOfTroop, under the same NumOfAct cap.
                    for (int Ii = 0; Ii < _AtkTarget.Count; Ii++)
                    {
				AtkTarget = _AtkTarget[Ii];

						for(int Ik = Main.SceneManager.RoutingTable[(int)AtkTarget.X,(int)AtkTarget.Y].BlockAtker.Count - 1;Ik >=0 ;Ik --)
						{
                            int TargetID = Main.SceneManager.RoutingTable[(int)AtkTarget.X, (int)AtkTarget.Y].BlockAtker[Ik];
                            BattleUnit TargetUnit = Main.SceneManager.GetBattleUnit(TargetID);
							if(TargetUnit != null && TargetUnit.IsDie == false)
							{
								TargetUnit.BeAttacking(UnitID,_Data.ActOfTroop,TargetUnit.Position);
								hp ++;
								if(hp >= _Data.NumOfAct)
								{
									return;	
								}
							}
						}
					}
				}
		}
	}
	
	/// <summary>
	/// Closes an attack cycle unless a skill forbids attacking, in which case the status is left as
	/// it is. The unit goes to Waiting with no attack kind and an idle animation.
	/// </summary>
	public virtual void EndAttack()
	{

		//假設一些停留判定.可以設個 framecount isstopping
        if (SkillData.IsCanNotAttack())
            return;

		_BattleStatus = EBattleStatus.Waiting;
		
        _NowAtkKind = -1;

		RCObject.SetAction(0);	

		//开始断路器状态
		if(TableData.ArmyType == 7 || TableData.ArmyType == 20) //滚地雷和断路器
		{
			_BattleStatus = EBattleStatus.Dead;
			Main.FightDataManager.AddDeadingList(UnitID);
		}
	}
    /// <summary>
    /// Leaves the Rebel_Again state that SetSkillData effect 29 sets, going back to Idle with no
    /// attack kind and the idle animation.
    /// </summary>
    public virtual void End_Rebel_Again(){
        _BattleStatus = EBattleStatus.Idle;

        _NowAtkKind = -1;

        RCObject.SetAction(0);	
    }
	// ------------ 結束 ------------
	
	// ------------ 魔法 ------------
	public virtual void SetSkillData(ushort SkillID)
	{
        // Applies skill SkillID to this unit. It checks that the skill can be cast, filters by
        // target type through Set2, applies the effect chosen by Set3, then plays a sound and
        // shows the skill light. Every early return skips all later steps, including the sound.
        if (SkillData.IsCast(SkillID) == false)
            return;
        // Generals ignore effects whose CoinEffect is 0, except those with Set2 28.
        EffectData TableEffectData = Main.TableManager.GetEffectData(SkillID);
        //敵方疑惑碑 圣物无视生效
        if (IsGeneral && TableEffectData.CoinEffect == 0 && TableEffectData.Set2 != 28)
        {
            return;
        }

        //陷阱 lol 捕鼠夹[变羊效果]
		if(SkillData.SkillType2 == ESkillType2.IntoSheep && TableEffectData.Set3 != 7)
		{
			Main.RenderManager.ShowLightObject(SkillData.LightID_Hit,1,Position,Position,0);
            RCObject.Init(Data.ID, 0);
            if (CheckIsBlue())
                RCObject.color = Main.SceneManager.ColorBlue;
            else
                RCObject.color = Main.SceneManager.ColorRed;
            if (Main.SceneManager.IsHeroDragon(Data.ID))
            {
                RCObject.color = Main.SceneManager.GetDragonColor(Data.ID);
            }
            GlobalFunction.SetActiveCarefully(FootLight.UIUnit.gameObject,true);
		}
		
        switch (TableEffectData.Set2)
        {
                case 8://biotope
                case 19:
                    // Set2 8 and 19 reach only soldiers, and never unit ID 103.
                    if (Data.ID == 103)
                    {
                        return;
                    }
                    if (TableData.Kind != (byte)DataScript.Kind.DeferSoldier
                        && TableData.Kind != (byte)DataScript.Kind.AtkSoldier)
                    {
                        return;
                    }
                    break;
                // Set2 9 reaches bosses only.
                case 9:
                if (IsBoss == false)
                {
                    return;
                }
                break;
                case 12:

                    if (TableData.Kind != (byte)DataScript.Kind.DeferSoldier)
                {
                    return;
                }
                break;
                // Set2 1, 2 and 10 reach defending soldiers and traps.
                case 1:
                case 2:
                case 10:
                if (TableData.Kind != (byte)DataScript.Kind.DeferSoldier
                    && TableData.Kind != (byte)DataScript.Kind.Trap)
                {
                    return;
                }
                break;
                // Set2 20 skips buildings and bosses; Set2 13 and 21 skip bosses; Set2 6 and 11
                // skip Boss-kind units.
                case 20:
                if (this is BuildUnit)
                {
                    return;
                }
                if (IsBoss == true)
                {
                    return;
                }
                break;
                case 13:
                case 21:
                if (IsBoss == true)
                {
                    return;
                }
                break;
                case 6:
                case 11:
                    if (TableData.Kind == (byte)DataScript.Kind.Boss)
				{
					return;
				}
				break;
                // Set2 28 reaches only generals, and Set2 29 only units with SubObjKind 5.
                case 28:
                    if (_Data.isGeneral == false)
                    {
                        return;
                    }
                    break;
                case 29://挽救石碑
                    if (TableData.SubObjKind != 5)
                    {
                        return;
                    }
                    break;
            default:
				break;
        }
		
        switch (TableEffectData.Set3)
        {
            // Set3 4 and 5 load current HP or max HP as the skill's point pool. In guild story
            // battles, defenders get only GetParm(85).N1 percent of it; for example MaxHP 2000
            // with N1 50 gives 1000.
            case 4:
                if (Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle || Main.FightDataManager.ExitType == FightDataManage.ExitKind.GuildStroyBattle)
                {
                    if (IsAttacker)
                    {
                        SkillData.SetData(SkillID, _Data.NowHP, IsGeneral);
                    }
                    else
                    {
                        ushort TempPoint = GlobalFunction.Int_To_Ushort((_Data.NowHP *  Main.TableManager.GetParm(85).N1) / 100);
                        SkillData.SetData(SkillID, TempPoint, IsGeneral);
                    }
                }
                else
                {
				SkillData.SetData(SkillID,_Data.NowHP,IsGeneral);
                }
                break;
            case 5:
                if (Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle || Main.FightDataManager.ExitType == FightDataManage.ExitKind.GuildStroyBattle)
                {
                     if (IsAttacker)
                    {
                        SkillData.SetData(SkillID, _Data.MaxHP, IsGeneral);
                    }
                    else
                    {
                        ushort TempPoint = GlobalFunction.Int_To_Ushort((_Data.MaxHP * Main.TableManager.GetParm(85).N1) / 100);
                        SkillData.SetData(SkillID, TempPoint, IsGeneral);
                    }
                }
                else
                {
				SkillData.SetData(SkillID,_Data.MaxHP,IsGeneral);
                }
				break;
            // Sheep: model 205 in plain white with the foot light and both skill lights hidden.
            // SkillData is still set so that later effects can detect IntoSheep and restore the
            // unit.
            case 7://Sheep變羊
                RCObject.Init(205, 0);
                Color = new Color(1f, 1f, 1f, 1f);
                GlobalFunction.SetActiveCarefully(FootLight.UIUnit.gameObject, false);
                GlobalFunction.SetActiveCarefully(SkillLight0.UIUnit.gameObject, false);
                GlobalFunction.SetActiveCarefully(SkillLight1.UIUnit.gameObject, false);

                SkillData.SetData(SkillID, 0, IsGeneral);
                break;
            case 25://回复（增加）自身生命值
                {
                SkillData.SetData(SkillID,0,IsGeneral);

				// Instant heal of Set4 percent of MaxHP, truncated and capped at MaxHP. With MaxHP
				// 800 and Set4 25 the unit gains 200.
				int HpTemp = Data.NowHP + (int)System.Math.Truncate((float)((Data.MaxHP * TableEffectData.Set4  / 100f)));
				
				if(HpTemp > Data.MaxHP)
				{
					_Data.NowHP = Data.MaxHP;
				}
				else
				{
					_Data.NowHP = GlobalFunction.Int_To_Ushort(HpTemp);
				}	

				UpdateHpBar();
				}
				break;
            case 11://當前血量百分比上升
                // Raises MaxHP by Set4 percent and refills HP. The SkillType1 checked below
                // belongs to the skill just set, which can enlarge the unit to 1.8 or shrink it to
                // 0.5.
                _Data.MaxHP += (ushort)((Data.MaxHP * TableEffectData.Set4) / 100);
				_Data.NowHP = _Data.MaxHP;
				
				SkillData.SetData(SkillID,0,IsGeneral);
				
                if (SkillData.SkillType1 == ESkillType1.Larger)
				{
					RCObject.AutoSize = true;
					ScaleRole(1.8f);
				}
				else if(SkillData.SkillType1 == ESkillType1.Narrow)
				{
					RCObject.AutoSize = true;
					ScaleRole(0.5f);
				}

				UpdateHpBar();
				break;
            case 13:
                // Originals are saved only while the saved value is 0, so repeated casts start
                // from the same base and do not compound. OriActOfBuild 200 with Set4 30 gives 260
                // however often the effect is cast.
                if (_Data.OriActOfBuild == 0)
                {
					_Data.OriActOfBuild = _Data.ActOfBuild;
				}
                
				if(_Data.OriActOfTroop == 0)
                {
					_Data.OriActOfTroop = _Data.ActOfTroop;
				}

                _Data.ActOfBuild = (ushort)(_Data.OriActOfBuild + (_Data.OriActOfBuild * TableEffectData.Set4) / 100);
				_Data.ActOfTroop = (ushort)(_Data.OriActOfTroop + (_Data.OriActOfTroop * TableEffectData.Set4) / 100);
				SkillData.SetData(SkillID,0,IsGeneral);
				break;
            // Same as effect 13, but only troop attack is raised.
            case 15:
                if (_Data.OriActOfBuild == 0)
                {
					_Data.OriActOfBuild = _Data.ActOfBuild;
				}

				if(_Data.OriActOfTroop == 0)
                {
					_Data.OriActOfTroop = _Data.ActOfTroop;
				}

				_Data.ActOfTroop = (ushort)(_Data.OriActOfTroop + (_Data.OriActOfTroop * TableEffectData.Set4) / 100);
				SkillData.SetData(SkillID,0,IsGeneral);
				break;
            // Arms revive with Set4 percent HP and LightID_Hit as the revive light. The skill
            // record is not set for this effect.
            case 8:// 轉生
                Set_Revive(TableEffectData.Set4, TableEffectData.LightID_Hit);
                break;
            case 9://秒殺
                // Set1 100 always kills; any other value kills when a 0 to 100 roll is below Set1.
                // Only NPCUnit instances are removed at once; other units are left at 0 HP for
                // CheckDie.
                if (TableEffectData.Set1 == 100)
                    {
					_Data.NowHP = 0;
                    if (this is NPCUnit)
                    {
                    FlyDie(Vector3.zero);
                	}
				}
                else
                {
                    if (GlobalFunction.BattleRandom(0, 100) < TableEffectData.Set1)
                {
					_Data.NowHP = 0;
						if (this is NPCUnit)
                        {
						FlyDie(Vector3.zero);
					}
				}
				}
                break;
            case 29:
                {
                    // Puts the unit into Rebel_Again and registers it with the fight manager's
                    // rebel list.
                    _BattleStatus = BattleUnit.EBattleStatus.Rebel_Again;
                    Main.FightDataManager.AddRebelList(UnitID);
                    SkillData.SetData(SkillID, 0, IsGeneral);
                }
				break;
			default:
				SkillData.SetData(SkillID,0,IsGeneral);
                break;
        }

        // Sound ID 8 goes through the skill-sound call with 2 as its second argument; any other ID
        // uses the plain PlaySound call.
        ushort SoundID = Main.FightDataManager.Get_Guild_Skill_Sound(SkillID);
            if (SoundID == 8)
            {
                Main.SoundManager.PlaySkillSound(SoundID, 2);
            }
            else
            {
                Main.SoundManager.PlaySound(SoundID);
            }
        
		//單次技能光 (持久技能光也阿?)
        if (IsBoss && !Main.FightDataManager.ShowingBoss) return;
		// A unit light is built into the layer object chosen by Light_Layer, passed by ref so that
		// the method can create or replace it, and is then moved onto the unit. Without a unit
		// light, a one-shot hit light plays at the unit's position.
		if(SkillData.LightID_Unit != 0)
		{
			if(SkillData.Light_Layer == 0)
			{
				Main.RenderManager.ShowGroundLightObject_In_Battle_Object(SkillData.LightID_Unit,0,RCObject.Position,RCObject.Position,0,ref SkillLight0,0);
			}
			else if(SkillData.Light_Layer == 1)
			{
                Main.RenderManager.ShowGroundLightObject_In_Battle_Object(SkillData.LightID_Unit, 0, RCObject.Position, RCObject.Position, 0, ref SkillLight1, 1);//不循环动画播放
			}

            SetSkillLightPosition(Position);
        }
		else if (SkillData.LightID_Hit != 0)
		{
            Main.RenderManager.ShowLightObject(SkillData.LightID_Hit, 1, Position, Position, 0);//不循环动画播放
        }
	}


    /// <summary>
    /// （增加）单位生命值
    /// </summary>
    public virtual void MapSkill_HP(ushort LIGHT_ID)
    {
        // Shows a ground heal light on layer 1 for ArmyType 1 to 8 only; other types return
        // without changes. It then schedules the first tick 20 frames ahead and the end 200 frames
        // ahead.
        switch (TableData.ArmyType)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
                Main.RenderManager.ShowGroundLightObject_In_Battle_Object(LIGHT_ID, 0, RCObject.Position, RCObject.Position, 0, ref SkillLight1, 1);//不循环动画播放
                break;
            default:
                return;
        }


        SkillData.SkillArrivalFrame = GlobalFunction.FrameCount + 20;
        SkillData.SkillEndFrame = GlobalFunction.FrameCount + 200;
        SetSkillLightPosition(Position);
    }

    public virtual void SetSkill_Effect()
	{
		// Soldiers place an enabled unit light on the layer it names. Other kinds always use layer
		// 0.
		if(SkillData.IsEnable && SkillData.LightID_Unit > 0)
		{
			if(TableData.Kind == (byte)DataScript.Kind.AtkSoldier || TableData.Kind == (byte)DataScript.Kind.DeferSoldier)
			{
				switch (SkillData.Light_Layer)
				{
					case 0:
						{
							//全面性調降
                        Main.RenderManager.ShowGroundLightObject_In_Battle_Object(SkillData.LightID_Unit, 0, RCObject.Position, RCObject.Position, 0, ref SkillLight0, 0);
					}
						break;
					case 1:
						{
						//直接使用全置頂
                            Main.RenderManager.ShowGroundLightObject_In_Battle_Object(SkillData.LightID_Unit, 0, RCObject.Position, RCObject.Position, 0, ref SkillLight1, 1);
					}
						break;
				}
			}
            else
            {
                Main.RenderManager.ShowGroundLightObject_In_Battle_Object(SkillData.LightID_Unit, 0, RCObject.Position, RCObject.Position, 0, ref SkillLight0, 0);
            }
		}
		else 
		{
			// Without an enabled unit light, layer 0 is still rebuilt from whatever LightID_Unit
			// currently holds.
			Main.RenderManager.ShowGroundLightObject_In_Battle_Object(SkillData.LightID_Unit, 0, RCObject.Position, RCObject.Position, 0, ref SkillLight0, 0);
		}
		
	}
	
	/// <summary>
	/// Moves the active skill light onto the unit, with special offsets for some light IDs, and
	/// always copies the body's rotation onto both layers. Position calls it on every move.
	/// </summary>
	public virtual void SetSkillLightPosition(Vector3 LightPosition)
	{
			// Lights 85 to 87 get the special path only when SkillLight1 already shows one of
			// them. That path moves only SkillLight1, 100 units back in z, with extra offsets for
			// table IDs 72 to 74 and 42; other ArmyTypes leave it where it was.
			if(SkillData.LightID_Unit == 85 ||SkillData.LightID_Unit == 86 || SkillData.LightID_Unit == 87)
			{
				if(SkillLight1.LightID == (int)85 ||SkillLight1.LightID == (int)86 || SkillLight1.LightID == (int)87)
				{
					
					LightPosition += new Vector3(0,0,-100);
					switch (TableData.ArmyType)
					{
						case 1:
						case 2:
					        case 4:
							case 5:
							case 6:
							case 7:
								if(TableData.ID == 72 || TableData.ID == 73 || TableData.ID == 74)
								{
									SkillLight1.Position = LightPosition + new Vector3(80, 80);
								}
								else if(TableData.ID == 42)
								{
									SkillLight1.Position = LightPosition + new Vector3(10, 10);
								}
								else
								{
									SkillLight1.Position = LightPosition;
								}
								break;
						case 3:
						{
							SkillLight1.Position = LightPosition;
						}
							break;
						case 8:
						{
							SkillLight1.Position = LightPosition;
						}
							break;
					}
					
				}
				else
				{
					
					// Nothing is moved when no skill light is active, unless SetLightPosition
					// keeps a light that outlived its skill, as set in DataUpdate.
					if((SkillData.IsEnable == false || SkillData.LightID_Unit == (ushort)0)
						&& SkillData.SetLightPosition == false)
					{
						return;
					}
					
					// Light 14 is shifted by (-80, -80, -100) from the unit.
					if(SkillData.LightID_Unit == (ushort)14)//冰锥术技能光在旗子位置
					{
						LightPosition += new Vector3(-80, -80, -100);
					}

					// Only the layer named by Light_Layer gets the unit's scale and position;
					// other values move nothing.
					switch (SkillData.Light_Layer)
					{
						case 0:
					SkillLight0.Scale = Scale;
							SkillLight0.Position = LightPosition;
							break;
						case 1:
					SkillLight1.Scale = Scale;
							SkillLight1.Position = LightPosition;
							break;
						default:
							break;
					}
				}
			}
			else
			{
				if((SkillData.IsEnable == false || SkillData.LightID_Unit == (ushort)0)
					&& SkillData.SetLightPosition == false)
				{
					return;
				}                
                
                if(SkillData.LightID_Unit == (ushort)14)//冰锥术技能光在旗子位置
                {
                    LightPosition += new Vector3(-80, -80, -100);
                }
                
				switch (SkillData.Light_Layer)
				{
					case 0:
					SkillLight0.Scale = Scale;
						SkillLight0.Position = LightPosition;
						break;
					case 1:
					SkillLight1.Scale = Scale;
						SkillLight1.Position = LightPosition;
						break;
					default:
						break;
				}
			}


		SkillLight0.Rotation = RCObject.Rotation;
		SkillLight1.Rotation = RCObject.Rotation;
	}

	/// <summary>
	/// Receives one hit. It ignores hits from missing or dead attackers, makes both sides visible,
	/// turns the raw attack Damege into nowDamege, plays hit and critical effects and rolls on-hit
	/// skill procs, then applies the damage to shield and HP. A lethal hit either revives the unit
	/// or removes it through FlyDie or Die.
	/// </summary>
	public virtual void BeAttacking(int Attacker,ushort Damege,Vector3 DamegePos)
	{
		BattleUnit CurrentAttacker = Main.SceneManager.GetBattleUnit(Attacker);
        ushort nowDamege = Damege;
		if(CurrentAttacker == null)
		{
			return;
		}
		
		//Is already death
		if(CurrentAttacker.IsDie)
		{
			return;
		}

		//Set to visible
		if(CurrentAttacker.Viewable == false)
			CurrentAttacker.Viewable = true;
		if(Viewable == false)
			Viewable = true;

		// Combos are counted only when the defending side is hit, at this unit's cell.
		if(IsAttacker == false)
		{
            Main.FightDataManager.AddCombo(Data.X, Data.Y);
		}
        // The army-type matchup sets the base amount. Skill and equipment bonuses below add to
        // this base but are computed from the raw Damege.
        nowDamege = GlobalFunction.GetDamageChange(Damege, CurrentAttacker.TableData.ArmyType, TableData.ArmyType);

        // Combo talk runs only between non-general units with IDs up to 36, or against buildings.
        if (CurrentAttacker.Data.ID <= 36 && (Data.ID <= 36 || this.IsBuild) && CurrentAttacker.Data.isGeneral == false && Data.isGeneral == false)
        {
            GlobalFunction.ComboTalkByAttker(CurrentAttacker, TableData.ArmyType);
        }

        switch (Main.FightDataManager.ReplayVersion)
        {
            case DataScript.ReplayVersion.FIRST_TEST:
            case DataScript.ReplayVersion.SECOND_TEST:
                break;
            case DataScript.ReplayVersion.THIRD_TEST:
            default:
                nowDamege = CurrentAttacker.SkillData.SkillDamage(nowDamege, Damege, TableData.Kind,this.IsGeneral);

                ushort DefendEquiID = 0;
                ushort DefendEquiID2 = 0;
                // Finds up to two equipment IDs for the attacking unit's troop type. A live battle
                // against defenders reads them from save data; replays and hits on attackers scan
                // the first 150 entries of the matching PvP table and stop at the second match.
                if (!IsAttacker)
                {
                    if (Main.FightDataManager.BattleKind != FightDataManage.Kind.Replay)
                    {

                Main.SaveData.Equipment.GetEquipIdByTroopId(CurrentAttacker.TableData.ID, out DefendEquiID, out DefendEquiID2);
                    }
                    else
                    {
                        for (int i = 0; i < 150; ++i)
                        {
                                if (Main.FightDataManager.AtkPvpEqiInfoAy[i].TroopID == CurrentAttacker.TableData.ID)
                                {
                                    if (DefendEquiID == 0)
                                    {
                                    DefendEquiID = Main.FightDataManager.AtkPvpEqiInfoAy[i].EqiID;
                                    }
                                    else
                                    {
                                    DefendEquiID2 = Main.FightDataManager.AtkPvpEqiInfoAy[i].EqiID;
                                    break;
                                }
                        }
                    }
                }

                }
                else
                {
                    for (int i = 0; i < 150; ++i)
                    {
                        if (Main.FightDataManager.DefPvpEqiInfoAy[i].TroopID == CurrentAttacker.TableData.ID)
                        {
                            if (DefendEquiID == 0)
                            {
                                DefendEquiID = Main.FightDataManager.DefPvpEqiInfoAy[i].EqiID;
                            }
                            else
                            {
                                DefendEquiID2 = Main.FightDataManager.DefPvpEqiInfoAy[i].EqiID;
                                break;
                            }
                                }
                        }
                }

                // Each equipped item adds three GetSkillDamage terms, from its Parm3, Parm4 and
                // Parm5, each computed from the raw Damege.
                if (DefendEquiID > 0)
                {
                    nowDamege += GlobalFunction.GetSkillDamage(Main.TableManager.GetItemData(DefendEquiID).Parm3, Damege, TableData.Kind, TableData.ArmyType, this.IsGeneral);
                    nowDamege += GlobalFunction.GetSkillDamage((ushort)Main.TableManager.GetItemData(DefendEquiID).Parm4, Damege, TableData.Kind, TableData.ArmyType, this.IsGeneral);
                    nowDamege += GlobalFunction.GetSkillDamage((ushort)Main.TableManager.GetItemData(DefendEquiID).Parm5, Damege, TableData.Kind, TableData.ArmyType, this.IsGeneral);
                }

                if (DefendEquiID2 > 0)
                {
                    nowDamege += GlobalFunction.GetSkillDamage(Main.TableManager.GetItemData(DefendEquiID2).Parm3, Damege, TableData.Kind, TableData.ArmyType, this.IsGeneral);
                    nowDamege += GlobalFunction.GetSkillDamage((ushort)Main.TableManager.GetItemData(DefendEquiID2).Parm4, Damege, TableData.Kind, TableData.ArmyType, this.IsGeneral);
                    nowDamege += GlobalFunction.GetSkillDamage((ushort)Main.TableManager.GetItemData(DefendEquiID2).Parm5, Damege, TableData.Kind, TableData.ArmyType, this.IsGeneral);
                }

                // Finally, the attacker's flat buff bonus is added: building attack against
                // buildings, troop attack otherwise.
                if (this.IsBuild)
                {
                    nowDamege += CurrentAttacker.BuffData.ActOfBuild;
                }
                else
                {
                    nowDamege += CurrentAttacker.BuffData.ActOfTroop;
                }
                break;
        }




        switch (Main.FightDataManager.ReplayVersion)
        {
            case DataScript.ReplayVersion.FIRST_TEST:
            case DataScript.ReplayVersion.SECOND_TEST:
				// In the early replay versions a critical roll shakes the camera and plays light
				// 58, light 112 for attacking generals, and sound 12. The regular hit light
				// follows either way.
				if (GlobalFunction.GetDamageCritical(ref Damege, CurrentAttacker.IsAttacker, CurrentAttacker.Data.isGeneral))
				{
					Main.ContralManager.ShakeCamera();
                Main.RenderManager.ShowLightObject((ushort)58, 1, DamegePos, DamegePos, 0);
                if (CurrentAttacker.Data.isGeneral && CurrentAttacker.IsAttacker)
                {
                    Main.RenderManager.ShowLightObject((ushort)112, 1, DamegePos, DamegePos, 0);
                }
					Main.SoundManager.PlaySound((ushort)12,.5f);
				}
                Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
                break;
            case DataScript.ReplayVersion.THIRD_TEST:
            default:
                {

        /*自增加的扣血血效果*/

                    bool bHadShowLight = false;
        // Soldier victims can trigger on-hit skills from specific attacker table IDs. Each rolls a
        // 0 to 100 value against its effect's Set1, and generals are affected only when CoinEffect
        // is above 0. A proc skips the normal critical roll and calls SetSkill_Effect afterward.
        if (this.TableData.Kind == (byte)DataScript.Kind.DeferSoldier
            || this.TableData.Kind == (byte)DataScript.Kind.AtkSoldier)
        {
            switch(CurrentAttacker.TableData.ID)
            {
                case 21:
                            {
                                EffectData effect1 = Main.TableManager.GetEffectData(1);
                                if (IsGeneral == false || effect1.CoinEffect > 0)
                                {
                                if (GlobalFunction.BattleRandom(0, 100) < effect1.Set1)
                                {
                                    // A proc on a sheep restores its normal model and team colour
                                    // before the new effect is applied.
                                    if (SkillData.SkillType2 == ESkillType2.IntoSheep)
                                    {
                                        RCObject.Init(Data.ID, 0);
                                        if (CheckIsBlue())
                                            RCObject.color = Main.SceneManager.ColorBlue;
                                        else
                                            RCObject.color = Main.SceneManager.ColorRed;
                                        if (Main.SceneManager.IsHeroDragon(Data.ID))
                                        {
                                            RCObject.color = Main.SceneManager.GetDragonColor(Data.ID);
                                        }
                                        GlobalFunction.SetActiveCarefully(FootLight.UIUnit.gameObject, true);
                                    }

                                    // The hit light and auto-size reset are skipped when the same
                                    // skill is already active, so a repeat proc does not restart
                                    // the visuals.
                                    if(!SkillData.IsEnable || SkillData.ID != 1)
                                    {
                                        Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
                                        RCObject.AutoSize = true;
                                    }
								SkillData.SetData(1,0,IsGeneral);
                                bHadShowLight = true;

								//The Skill light will be add in SetSkill_Effect();
                                }
                                }
							}
                    break;
                case 22:
                            {
                                EffectData effect2 = Main.TableManager.GetEffectData(2);
                                if (IsGeneral == false || effect2.CoinEffect > 0)
                                {
                                if (GlobalFunction.BattleRandom(0, 100) < effect2.Set1)
                                {
                                    if (SkillData.SkillType2 == ESkillType2.IntoSheep)
                                    {
                                        RCObject.Init(Data.ID, 0);
                                        if (CheckIsBlue())
                                            RCObject.color = Main.SceneManager.ColorBlue;
                                        else
                                            RCObject.color = Main.SceneManager.ColorRed;
                                        if (Main.SceneManager.IsHeroDragon(Data.ID))
                                        {
                                            RCObject.color = Main.SceneManager.GetDragonColor(Data.ID);
                                        }
                                        GlobalFunction.SetActiveCarefully(FootLight.UIUnit.gameObject, true);
                                    }

                                    if (!SkillData.IsEnable || SkillData.ID != 2)
                                    {
                                        Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
                                        RCObject.AutoSize = true;
                                    }
								SkillData.SetData(2,Damege,IsGeneral);
                                bHadShowLight = true;

								//The Skill light will be add in SetSkill_Effect();
                            }
                        }
                    }
                    break;
                case 23:
                            {
                                EffectData effect3 = Main.TableManager.GetEffectData(3);
                                if (IsGeneral == false || effect3.CoinEffect > 0)
                                {
                                    if (GlobalFunction.BattleRandom(0, 100) < effect3.Set1)
                                {
                                    if (SkillData.SkillType2 == ESkillType2.IntoSheep)
                                    {
                                        RCObject.Init(Data.ID, 0);
                                        if (CheckIsBlue())
                                            RCObject.color = Main.SceneManager.ColorBlue;
                                        else
                                            RCObject.color = Main.SceneManager.ColorRed;
                                        if (Main.SceneManager.IsHeroDragon(Data.ID))
                                        {
                                            RCObject.color = Main.SceneManager.GetDragonColor(Data.ID);
                                        }
                                        GlobalFunction.SetActiveCarefully(FootLight.UIUnit.gameObject, true);
                                    }

                                    if (!SkillData.IsEnable || SkillData.ID != 3)
                                    {
                                        Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
                                        // Effect 3 halves the body's x and y scale with auto-size
                                        // off, so the shrink sticks until something turns AutoSize
                                        // back on.
                                        RCObject.AutoSize = false;
                                        RCObject.Scale = new Vector3(RCObject.Scale.x * 0.5f, RCObject.Scale.y * 0.5f);
                                }
								SkillData.SetData(3,Damege,IsGeneral);
                                bHadShowLight = true;

								//The Skill light will be add in SetSkill_Effect();
                            }
                        }
                    }
                    break;
                case 24:
                            {
                                EffectData effect4 = Main.TableManager.GetEffectData(4);
                                if (IsGeneral == false || effect4.CoinEffect > 0)
                                {
                                    if (GlobalFunction.BattleRandom(0, 100) < effect4.Set1)
                                {
								Main.ContralManager.ShakeCamera();
                                        Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
                                        Main.SoundManager.PlaySound((ushort)12, 0.5f);
                                    bHadShowLight = true;
                                        // Effect 4 kills outright, sets HP to 0 and returns
                                        // through FlyDie. Revive, the shield and the damage code
                                        // below are all bypassed.
                                        nowDamege = (ushort)(_Data.NowHP + 1);
                                        _Data.NowHP = 0;
                                UpdateHpBar();
                                FlyDie(CurrentAttacker.Position);
                                return;
                            }
                        }
                    }
                    break;
                case 25:
                            {
                                EffectData effect5 = Main.TableManager.GetEffectData(5);
                                if (IsGeneral == false || effect5.CoinEffect > 0)
                                {
                                if (GlobalFunction.BattleRandom(0, 100) < effect5.Set1)
                                {
                                    if (SkillData.SkillType2 == ESkillType2.IntoSheep)
                                    {
                                        RCObject.Init(Data.ID, 0);
                                        if (CheckIsBlue())
                                            RCObject.color = Main.SceneManager.ColorBlue;
                                        else
                                            RCObject.color = Main.SceneManager.ColorRed;
                                        if (Main.SceneManager.IsHeroDragon(Data.ID))
                                        {
                                            RCObject.color = Main.SceneManager.GetDragonColor(Data.ID);
                                        }
                                        GlobalFunction.SetActiveCarefully(FootLight.UIUnit.gameObject, true);
                                    }

                                    if (!SkillData.IsEnable || SkillData.ID != 5)
                                    {
                                        Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
                                        RCObject.AutoSize = true;
                                }
								SkillData.SetData(5,Damege,IsGeneral);
                                bHadShowLight = true;
								
								//The Skill light will be add in SetSkill_Effect();
                            }
                        }
                    }
                    break;
                case 120:
                            {
                                // Attacker ID 120 uses effect 1, the same proc as ID 21.
                                EffectData effect1 = Main.TableManager.GetEffectData(1);
                                if (IsGeneral == false || effect1.CoinEffect > 0)
                                {
                                if (GlobalFunction.BattleRandom(0, 100) < effect1.Set1)
                                {
                                    if (SkillData.SkillType2 == ESkillType2.IntoSheep)
                                    {
                                        RCObject.Init(Data.ID, 0);
                                        if (CheckIsBlue())
                                            RCObject.color = Main.SceneManager.ColorBlue;
                                        else
                                            RCObject.color = Main.SceneManager.ColorRed;
                                        if (Main.SceneManager.IsHeroDragon(Data.ID))
                                        {
                                            RCObject.color = Main.SceneManager.GetDragonColor(Data.ID);
                                        }
                                        GlobalFunction.SetActiveCarefully(FootLight.UIUnit.gameObject, true);
                                    }

									if(!SkillData.IsEnable || SkillData.ID != 1)
                                    {
                                        Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
                                        RCObject.AutoSize = true;
                                }
								SkillData.SetData(1,0,IsGeneral);
                                bHadShowLight = true;

								//The Skill light will be add in SetSkill_Effect();
                                }
                            }
                        }
                    break;
                default:
						if (GlobalFunction.GetDamageCritical(ref Damege, CurrentAttacker.IsAttacker, CurrentAttacker.Data.isGeneral))
						{
							Main.ContralManager.ShakeCamera();
                        Main.RenderManager.ShowLightObject((ushort)58, 1, DamegePos, DamegePos, 0);
                        if (CurrentAttacker.Data.isGeneral && CurrentAttacker.IsAttacker)
                        {
                            Main.RenderManager.ShowLightObject((ushort)112, 1, DamegePos, DamegePos, 0);
                        }
							Main.SoundManager.PlaySound((ushort)12,.5f);
						}
                        Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
                        bHadShowLight = true;
                        break;
            }
			// Without a proc, the standard critical roll and hit light play here instead.
			if(bHadShowLight == false)
			{
				if (GlobalFunction.GetDamageCritical(ref Damege, CurrentAttacker.IsAttacker, CurrentAttacker.Data.isGeneral))
				{
					Main.ContralManager.ShakeCamera();
                Main.RenderManager.ShowLightObject((ushort)58, 1, DamegePos, DamegePos, 0);
                if (CurrentAttacker.Data.isGeneral && CurrentAttacker.IsAttacker)
                {
                    Main.RenderManager.ShowLightObject((ushort)112, 1, DamegePos, DamegePos, 0);
                }
					Main.SoundManager.PlaySound((ushort)12,.5f);
				}
                Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
			}
			else
			{
				SetSkill_Effect();
			}
        }
        else
        {
            // Non-soldier victims always get the standard critical roll and hit light.
            if (GlobalFunction.GetDamageCritical(ref Damege, CurrentAttacker.IsAttacker, CurrentAttacker.Data.isGeneral))
            {
                Main.ContralManager.ShakeCamera();
                    Main.RenderManager.ShowLightObject((ushort)58, 1, DamegePos, DamegePos, 0);
                    if (CurrentAttacker.Data.isGeneral && CurrentAttacker.IsAttacker)
                    {
                        Main.RenderManager.ShowLightObject((ushort)112, 1, DamegePos, DamegePos, 0);
                    }
                Main.SoundManager.PlaySound((ushort)12,.5f);
            }
                Main.RenderManager.ShowLightObject(CurrentAttacker.TableData.HitLight, 1, DamegePos, DamegePos, 0);
        }
                }
                break;
        }
		



		// The hit is lethal when nowDamege covers NowHP plus the shield.
		if(nowDamege >= _Data.NowHP + BuffData.HP)//BuffData.HP就是 减的生命值!!!!!!!!!!!!!!!!!!
		{
            // Trojan-war battles refresh the shared HP bar and play its effect, for both lethal
            // and non-lethal hits.
            if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Trojanwar)
            {
                Main.FightDataManager.RefreshHPBar();
                Main.UIManager.UIBattleTime.HPBarEffect();
            }

				// An armed revive cancels the death: the revive light plays, the shield empties
				// and HP becomes _ReviveHP percent of MaxHP.
				if(_IsRevive)
                {
                    Main.RenderManager.ShowLightObject(_ReviveLight, 1, DamegePos, DamegePos, 0);
				_IsRevive = false;
				    BuffData.HP = 0;
					_Data.NowHP = (ushort)(_Data.MaxHP * _ReviveHP / 100);

                    UpdateHpBar();
                }
                else
                {
					_Data.NowHP = 0;
                    UpdateHpBar();
                    if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Trojanwar)
                    {
                        FlyDie(CurrentAttacker.Position);
                    }
                    else
                    {
                        // Trojan-war deaths and nemesis matchups fly the body away from the
                        // attacker; all others use Die.
                        if (GlobalFunction.GetArmyNemesis(CurrentAttacker.TableData.ArmyType, TableData.ArmyType))
                        {
                            FlyDie(CurrentAttacker.Position);
                        }
                        else
                        {
                    Die();
                }
                }
            }
		}
		else{

            // A non-lethal hit drains the shield first. NowHP 200, shield 50 and nowDamege 120
            // give shield 0 and NowHP 130.
            if (nowDamege >= BuffData.HP)
            {
                nowDamege -= BuffData.HP;
                BuffData.HP = 0;
                _Data.NowHP -= nowDamege;

             }
             else
             {
                BuffData.HP -= nowDamege;
             }

			UpdateHpBar();
            if (GlobalFunction.BattleRandom(0, Main.FightDataManager.AliveTroopNumber) < 2)
            {
                Main.SoundManager.PlaySound(CurrentAttacker.TableData.HitSound, 0.5f);
            }
            if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Trojanwar)
            {
                Main.FightDataManager.RefreshHPBar();
                Main.UIManager.UIBattleTime.HPBarEffect();
            }
		}
	}
	
	/// <summary>
	/// Rebuilds the cells this unit can hit from where it stands. AttackBlocks holds the range
	/// cells and AtkBuildBlocks the building cells; both are cleared first, and the shape depends
	/// on TableData.ActType.
	/// </summary>
	public virtual void GetAttackBlocks()
	{
		_Data.AttackBlocks.Clear();
		_Data.AtkBuildBlocks.Clear();
        RBlockPos FromMapPos = new RBlockPos(Data.X, Data.Y);


		switch (TableData.ActType)
		{
			case 1://扇型
			{
				switch (Main.FightDataManager.ReplayVersion)
				{
					case DataScript.ReplayVersion.FIRST_TEST:
					case DataScript.ReplayVersion.SECOND_TEST:
							break;
					case DataScript.ReplayVersion.THIRD_TEST:
					default:
						// From THIRD_TEST on, ActType 1 units with ArmyType 2 can also hit their
						// own cell.
						if(TableData.ArmyType == 2)
						{
                            AddAttackBlocks(_Data.X, _Data.Y);
						}
						break;
				}

					// Four straight rays of MaxActDis cells each. A ray stops at the first
					// off-grid or non-road cell, and cells closer than MinActDis are passed over.
					// From X 5 with Min 2 and Max 3, the +X ray adds 7 and 8 if 6, 7 and 8 are
					// roads. Byte sums become int, so X - Ii can go below 0 and is rejected by the
					// bounds checks.
					for(byte Ii = 1;Ii <= _Data.MaxActDis;Ii ++)
					{
					if(CheckBlockCanAttack(_Data.X + Ii, _Data.Y) == false)
					{
						break;
					}

					if(Ii < _Data.MinActDis)
                    {
						continue;
					}
                    AddAttackBlocks(_Data.X + Ii, _Data.Y);
					}
					
					for(byte Ii = 1;Ii <= _Data.MaxActDis;Ii ++)
					{
					if(CheckBlockCanAttack(_Data.X - Ii, _Data.Y) == false)
					{
						break;
					}
					
					if(Ii < _Data.MinActDis)
						continue;
                    AddAttackBlocks(_Data.X - Ii, _Data.Y);
					}
					
					for(byte Ii = 1;Ii <= _Data.MaxActDis;Ii ++)
					{
					if(CheckBlockCanAttack(_Data.X, _Data.Y + Ii) == false)
					{
						break;
					}
					
					if(Ii < _Data.MinActDis)
						continue;
                    AddAttackBlocks(_Data.X, _Data.Y + Ii);
					}
					
					for(byte Ii = 1;Ii <= _Data.MaxActDis;Ii ++)
					{
						if(CheckBlockCanAttack(_Data.X, _Data.Y - Ii) == false)
						{
						break;
					}
						
					if(Ii < _Data.MinActDis)
						continue;
                    AddAttackBlocks(_Data.X, _Data.Y - Ii);
					}
					/////////////////////////////////////////////
                    for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
					{
                        if (CheckBlockHasBuild(_Data.X + Ii, _Data.Y))
						{
                        AddAtkBuildBlocks(_Data.X + Ii, _Data.Y);
						}
                        else if (!CheckBlockCanAttack(_Data.X + Ii, _Data.Y))
					{
						break;
					}
					}
					
                    for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
					{
                        if (CheckBlockHasBuild(_Data.X - Ii, _Data.Y))
						{
                        AddAtkBuildBlocks(_Data.X - Ii, _Data.Y);
						}
                        else if (!CheckBlockCanAttack(_Data.X - Ii, _Data.Y))
					{
						break;
					}
					}

                    for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
					{
                        if (CheckBlockHasBuild(_Data.X, _Data.Y + Ii))
						{
                        AddAtkBuildBlocks(_Data.X, _Data.Y + Ii);
						}
                        else if (!CheckBlockCanAttack(_Data.X, _Data.Y + Ii))
					{
						break;
					}
					}

                    for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
					{
                        if (CheckBlockHasBuild(_Data.X, _Data.Y - Ii))
						{
                        AddAtkBuildBlocks(_Data.X, _Data.Y - Ii);
						}
                        else if (!CheckBlockCanAttack(_Data.X, _Data.Y - Ii))
					{
						break;
					}
					}

			}
				break;
			case 2:
			case 5://穿透
				{
                    // Breadth-first spread over RoutingTable links, one level per pass, from level
                    // 0 (own cell) through MaxActDis. Cells on levels below MinActDis go to
                    // IgnoreBlocks and are never added. For example, with Min 1 and Max 2 the own
                    // cell is ignored, and the level 1 and level 2 neighbours are added.
                    List<RBlockPos> TmpBlocks = new List<RBlockPos>();
                    List<RBlockPos> FindBlocks = new List<RBlockPos>();
                    List<RBlockPos> IgnoreBlocks = new List<RBlockPos>();

                    FindBlocks.Add(FromMapPos);
                    int Level = 0;

					while(FindBlocks.Count > 0)
					{
						TmpBlocks.Clear();

						for(int Ii = 0;Ii < FindBlocks.Count;Ii ++)
						{
							
							if(Level >= _Data.MinActDis)
							{
								if(IgnoreBlocks.Contains(FindBlocks[Ii]) == false)
                                    AddAttackBlocks(FindBlocks[Ii].X, FindBlocks[Ii].Y);
							}
							else
							{
								if(IgnoreBlocks.Contains(FindBlocks[Ii]) == false)
									IgnoreBlocks.Add(FindBlocks[Ii]);
							}

                            RBlockPos FBP = FindBlocks[Ii];
                            byte XX = FBP.X;
                            byte YY = FindBlocks[Ii].Y;
                            for (int Ij = 0; Ij < Main.SceneManager.RoutingTable[XX, YY].LinkBlock.Count; Ij++)
							{
                                RBlockPos TmpBlockPos = Main.SceneManager.RoutingTable[XX, YY].LinkBlock[Ij];
                                // A cell already added, queued or ignored is not queued again, so
                                // each cell is processed on one level only.
                                if(_Data.AttackBlocks.Contains(TmpBlockPos) == false
                                   && TmpBlocks.Contains(TmpBlockPos) == false
                                   && IgnoreBlocks.Contains(TmpBlockPos) == false)
									TmpBlocks.Add(TmpBlockPos);
							}
						}

                        FindBlocks.Clear();
						for(int Ii = 0 ; Ii < TmpBlocks.Count;Ii ++)
						{
							FindBlocks.Add(TmpBlocks[Ii]);
						}

                        Level++;
                        if (Level > _Data.MaxActDis)
                        {
							TmpBlocks.Clear();
							FindBlocks.Clear();
							IgnoreBlocks.Clear();
							break;
						}
					}

					// Defending units get no building cells from this shape.
					if(IsAttacker == false)
						return;

					//建物
                    for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
					{
                        if (CheckBlockHasBuild(_Data.X + Ii, _Data.Y))
						{
                        AddAtkBuildBlocks(_Data.X + Ii, _Data.Y);
						}
                        else if (!CheckBlockCanAttack(_Data.X + Ii, _Data.Y))
					{
						break;
					}
					}
					
					for(byte Ii = 1;Ii <= _Data.ActBuildDis;Ii ++)
					{
                        if (CheckBlockHasBuild(_Data.X - Ii, _Data.Y))
						{
                        AddAtkBuildBlocks(_Data.X - Ii, _Data.Y);
						}
                        else if (!CheckBlockCanAttack(_Data.X - Ii, _Data.Y))
						{
							break;
						}
					}
					
					for(byte Ii = 1;Ii <= _Data.ActBuildDis;Ii ++)
					{
                        if (CheckBlockHasBuild(_Data.X, _Data.Y + Ii))
						{
                        AddAtkBuildBlocks(_Data.X, _Data.Y + Ii);
						}
                        else if (!CheckBlockCanAttack(_Data.X, _Data.Y + Ii))
						{
							break;
						}
					}
					
					for(byte Ii = 1;Ii <= _Data.ActBuildDis;Ii ++)
					{
                        if (CheckBlockHasBuild(_Data.X, _Data.Y - Ii))
						{
                        AddAtkBuildBlocks(_Data.X, _Data.Y - Ii);
						}
                        else if (!CheckBlockCanAttack(_Data.X, _Data.Y - Ii))
						{
							break;
						}
					}
					/////////////////////////////////////////////
					if(_Data.ActBuildDis >=2)
					{
						if(CheckHasAttackBlocks(_Data.X + 1, _Data.Y) ||
						   CheckHasAttackBlocks(_Data.X,_Data.Y + 1))
						{
							if(CheckBlockHasBuild(_Data.X + 1,_Data.Y + 1))
                            {
                                AddAtkBuildBlocks(_Data.X + 1,_Data.Y + 1);
							}
						}
						if(CheckHasAttackBlocks(_Data.X + 1, _Data.Y) ||
						   CheckHasAttackBlocks(_Data.X,_Data.Y - 1))
						{
							if(CheckBlockHasBuild(_Data.X + 1,_Data.Y - 1))
                            {
                                AddAtkBuildBlocks(_Data.X + 1, _Data.Y - 1);
							}
						}
						if(CheckHasAttackBlocks(_Data.X - 1, _Data.Y) ||
						   CheckHasAttackBlocks(_Data.X,_Data.Y + 1))
						{
							if(CheckBlockHasBuild(_Data.X - 1,_Data.Y + 1))
                            {
                                AddAtkBuildBlocks(_Data.X - 1, _Data.Y + 1);
							}
						}
						if(CheckHasAttackBlocks(_Data.X - 1, _Data.Y) ||
						   CheckHasAttackBlocks(_Data.X,_Data.Y - 1))
						{
							if(CheckBlockHasBuild(_Data.X - 1,_Data.Y - 1))
                            {
                                AddAtkBuildBlocks(_Data.X - 1, _Data.Y - 1);
							}
						}
					}
					
					// With ActBuildDis 3 or more, the cells two along and one across are added the
					// same way, through either neighbour on the path.
					if(_Data.ActBuildDis >=3)
					{
						if(CheckHasAttackBlocks(_Data.X + 2, _Data.Y) ||
						   CheckHasAttackBlocks(_Data.X + 1,_Data.Y + 1))
						{
							if(CheckBlockHasBuild(_Data.X + 2,_Data.Y + 1))
                            {
                                AddAtkBuildBlocks(_Data.X + 2, _Data.Y + 1);
							}
						}
						if(CheckHasAttackBlocks(_Data.X, _Data.Y + 2) ||
						   CheckHasAttackBlocks(_Data.X + 1,_Data.Y + 1))
						{
							if(CheckBlockHasBuild(_Data.X + 1,_Data.Y + 2))
                            {
                                AddAtkBuildBlocks(_Data.X + 1, _Data.Y + 2);
							}
						}
						if(CheckHasAttackBlocks(_Data.X + 2, _Data.Y) ||
						   CheckHasAttackBlocks(_Data.X + 1,_Data.Y - 1))
						{
							if(CheckBlockHasBuild(_Data.X + 2,_Data.Y - 1))
                            {
                                AddAtkBuildBlocks(_Data.X + 2, _Data.Y - 1);
							}
						}
						if(CheckHasAttackBlocks(_Data.X, _Data.Y - 2) ||
						   CheckHasAttackBlocks(_Data.X + 1,_Data.Y - 1))
						{
							if(CheckBlockHasBuild(_Data.X + 1,_Data.Y - 2))
                            {
                                AddAtkBuildBlocks(_Data.X + 1, _Data.Y - 2);
							}
						}
						if(CheckHasAttackBlocks(_Data.X - 2, _Data.Y) ||
						   CheckHasAttackBlocks(_Data.X - 1,_Data.Y + 1))
						{
							if(CheckBlockHasBuild(_Data.X - 2,_Data.Y + 1))
                            {
                                AddAtkBuildBlocks(_Data.X - 2, _Data.Y + 1);
							}
						}
						if(CheckHasAttackBlocks(_Data.X, _Data.Y + 2) ||
						   CheckHasAttackBlocks(_Data.X - 1,_Data.Y + 1))
						{
							if(CheckBlockHasBuild(_Data.X - 1,_Data.Y + 2))
                            {
                                AddAtkBuildBlocks(_Data.X - 1, _Data.Y + 2);
							}
						}
						if(CheckHasAttackBlocks(_Data.X - 2, _Data.Y) ||
						   CheckHasAttackBlocks(_Data.X - 1,_Data.Y - 1))
						{
							if(CheckBlockHasBuild(_Data.X - 2,_Data.Y - 1))
                            {
                                AddAtkBuildBlocks(_Data.X - 2, _Data.Y - 1);
							}
						}
						if(CheckHasAttackBlocks(_Data.X, _Data.Y - 2) ||
						   CheckHasAttackBlocks(_Data.X - 1,_Data.Y - 1))
						{
							if(CheckBlockHasBuild(_Data.X - 1,_Data.Y - 2))
                            {
                                AddAtkBuildBlocks(_Data.X - 1, _Data.Y - 2);
							}
						}
					}
					
				}break;
			case 3:
                // ActType 3 covers the four orthogonal neighbours in both lists. The Add methods
                // drop off-grid cells, and no road check is made.
                AddAttackBlocks(_Data.X, _Data.Y + 1);
                AddAttackBlocks(_Data.X + 1, _Data.Y);
                AddAttackBlocks(_Data.X - 1, _Data.Y);
                AddAttackBlocks(_Data.X, _Data.Y - 1);

                AddAtkBuildBlocks(_Data.X, _Data.Y + 1);
                AddAtkBuildBlocks(_Data.X + 1, _Data.Y);
                AddAtkBuildBlocks(_Data.X - 1, _Data.Y);
                AddAtkBuildBlocks(_Data.X, _Data.Y - 1);
				break;
            case 4:			//子彈 (檢測是否可以攻擊 :DeferTower)		//他看到建物也否穿過
				
                // ActType 4 rays run 3 cells. From THIRD_TEST on, a ray stops before a building
                // cell, so that cell is not added; HasBlock is reset so the next ray starts clear.
                bool HasBlock = false;
                for (byte Ii = 1; Ii <= 3; Ii++)
					{
                    if (!CheckBlockCanAttack(_Data.X + Ii, _Data.Y))
					{
						break;
					}
					switch (Main.FightDataManager.ReplayVersion)
					{
						case DataScript.ReplayVersion.FIRST_TEST:
						case DataScript.ReplayVersion.SECOND_TEST:
							break;
						case DataScript.ReplayVersion.THIRD_TEST:
						default:
							if (Main.SceneManager.RoutingTable[_Data.X + Ii, _Data.Y].BlockBuildID != 0)
							{
									HasBlock = true;
							}
                            break;
					}
                    if (HasBlock)
                    {
                        HasBlock = false;
						break;
					}
                    AddAttackBlocks(_Data.X + Ii, _Data.Y);
					}
					
                for (byte Ii = 1; Ii <= 3; Ii++)
					{
                    if (!CheckBlockCanAttack(_Data.X - Ii, _Data.Y))
					{
						break;
					}
					switch (Main.FightDataManager.ReplayVersion)
					{
						case DataScript.ReplayVersion.FIRST_TEST:
						case DataScript.ReplayVersion.SECOND_TEST:
							break;
						case DataScript.ReplayVersion.THIRD_TEST:
						default:
							if (Main.SceneManager.RoutingTable[_Data.X - Ii, _Data.Y].BlockBuildID != 0)
							{
									HasBlock = true;
							}
                            break;
					}
                    if (HasBlock)
                    {
                        HasBlock = false;
						break;
					}
                    AddAttackBlocks(_Data.X - Ii, _Data.Y);
					

					}
					
                for (byte Ii = 1; Ii <= 3; Ii++)
					{
                    if (!CheckBlockCanAttack(_Data.X, _Data.Y + Ii))
					{
						break;
					}
					switch (Main.FightDataManager.ReplayVersion)
					{
						case DataScript.ReplayVersion.FIRST_TEST:
						case DataScript.ReplayVersion.SECOND_TEST:
							break;
						case DataScript.ReplayVersion.THIRD_TEST:
						default:
							if (Main.SceneManager.RoutingTable[_Data.X, _Data.Y + Ii].BlockBuildID != 0)
							{
									HasBlock = true;
							}
                            break;
					}
                    if (HasBlock)
                    {
                        HasBlock = false;
						break;
					}
                    AddAttackBlocks(_Data.X, _Data.Y + Ii);
					

					}
					
                for (byte Ii = 1; Ii <= 3; Ii++)
					{
                    if (!CheckBlockCanAttack(_Data.X, _Data.Y - Ii))
					{
						break;
					}
					switch (Main.FightDataManager.ReplayVersion)
					{
						case DataScript.ReplayVersion.FIRST_TEST:
						case DataScript.ReplayVersion.SECOND_TEST:
							break;
						case DataScript.ReplayVersion.THIRD_TEST:
						default:
							if (Main.SceneManager.RoutingTable[_Data.X, _Data.Y - Ii].BlockBuildID != 0)
							{
									HasBlock = true;
							}
                            break;
					}
                    if (HasBlock)
                    {
                        HasBlock = false;
						break;
					}
                    AddAttackBlocks(_Data.X, _Data.Y - Ii);
					}

				break;
            case 6://自爆
                // ActType 6 covers only its own cell, and only when that cell is a road.
                if (CheckBlockCanAttack(_Data.X, _Data.Y))
				    {
                        AddAttackBlocks(_Data.X, _Data.Y);
				}
				break;
		}
	}
	
	//自己特別去修改搜尋(陷阱)
	public virtual void GetSearchBlocks()
	{
		// Builds the cells this unit could attack after moving. Only move cells with at least one
		// linked cell it cannot step into are used as origins, each fed to SetSearchBlocks.
		// GetMoveBlocks must run first. FIRST_TEST builds nothing, and both later branches require
		// a table MaxActDis above 1.
		Data.SearchBlocks.Clear();
		switch (Main.FightDataManager.ReplayVersion)
		{
			case DataScript.ReplayVersion.FIRST_TEST:
				break;
			case DataScript.ReplayVersion.SECOND_TEST:
                    // SECOND_TEST also leaves out ArmyType 6 and 7.
                    if (TableData.MaxActDis > 1
						&& TableData.ArmyType != 7 && TableData.ArmyType != 6)
					{
						for(int Ii = 0;Ii < _Data.MoveBlocks.Count;Ii ++)
						{
                        RBlockPos MoveBlockPos = _Data.MoveBlocks[Ii];
                        RBlockPos FromMapPos = new RBlockPos(MoveBlockPos.X, _Data.MoveBlocks[Ii].Y);

                        for (int Ij = 0; Ij < Main.SceneManager.RoutingTable[FromMapPos.X, FromMapPos.Y].LinkBlock.Count; Ij++)
							{
                            RBlockPos TmpBlockPos = Main.SceneManager.RoutingTable[FromMapPos.X, FromMapPos.Y].LinkBlock[Ij];
                            
                            if (!CheckBlockCanMove(TmpBlockPos.X, TmpBlockPos.Y, TableData.MoveType))
								{
                                    SetSearchBlocks(FromMapPos.X, FromMapPos.Y);
									break;
								}
							}
						}
					}
				break;
			case DataScript.ReplayVersion.THIRD_TEST:
			default:
                    if (TableData.MaxActDis > 1)
                    {
                        for (int Ii = 0; Ii < _Data.MoveBlocks.Count; Ii++)
                        {
                            RBlockPos MoveBlockPos = _Data.MoveBlocks[Ii];
                            RBlockPos FromMapPos = new RBlockPos(MoveBlockPos.X, _Data.MoveBlocks[Ii].Y);

                            for (int Ij = 0; Ij < Main.SceneManager.RoutingTable[FromMapPos.X, FromMapPos.Y].LinkBlock.Count; Ij++)
                            {
                                RBlockPos TmpBlockPos = Main.SceneManager.RoutingTable[FromMapPos.X, FromMapPos.Y].LinkBlock[Ij];
                                
                                if (!CheckBlockCanMove(TmpBlockPos.X, TmpBlockPos.Y, TableData.MoveType))
							{
                                    SetSearchBlocks(FromMapPos.X, FromMapPos.Y);
                                    break;
                                }
                            }
                        }
                    }
				break;
		}
	}

    /// <summary>
    /// Same shapes as GetAttackBlocks, but measured from cell (XX, YY) and written into
    /// SearchBlocks. The diagonal building checks for ActType 2 and 5 read AttackBlocks, so they
    /// use the cells left by the last GetAttackBlocks, not this origin.
    /// </summary>
    protected virtual void SetSearchBlocks(int XX,int YY)
    {
        RBlockPos FromMapPos = new RBlockPos(XX, YY);
        switch (TableData.ActType)
        {
            case 1:
                for (byte Ii = 1; Ii <= _Data.MaxActDis; Ii++)
				{
                    if (!CheckBlockCanAttack(FromMapPos.X + Ii, FromMapPos.Y))
					{
						break;
					}
					
					if(Ii < _Data.MinActDis)
                    {
						continue;
					}
                    AddSearchBlocks(FromMapPos.X + Ii, FromMapPos.Y);

				}
                for (byte Ii = 1; Ii <= _Data.MaxActDis; Ii++)
				{
                    if (!CheckBlockCanAttack(FromMapPos.X - Ii, FromMapPos.Y))
					{
						break;
					}
					
					if(Ii < _Data.MinActDis)
                    {
						continue;
					}
                    AddSearchBlocks(FromMapPos.X - Ii, FromMapPos.Y);
				}
                for (byte Ii = 1; Ii <= _Data.MaxActDis; Ii++)
				{
                    if (!CheckBlockCanAttack(FromMapPos.X, FromMapPos.Y + Ii))
					{
						break;
					}
					
					if(Ii < _Data.MinActDis)
                    {
						continue;
					}
                    AddSearchBlocks(FromMapPos.X, FromMapPos.Y + Ii);
				}
                for (byte Ii = 1; Ii <= _Data.MaxActDis; Ii++)
				{
                    if (!CheckBlockCanAttack(FromMapPos.X, FromMapPos.Y - Ii))
					{
						break;
					}
					
					if(Ii < _Data.MinActDis)
                    {
						continue;
					}
                    AddSearchBlocks(FromMapPos.X, FromMapPos.Y - Ii);
				}
				/////////////////////////////////////////////
                for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
				{
                    if (CheckBlockHasBuild(FromMapPos.X + Ii, FromMapPos.Y))
					{
                        AddSearchBlocks(FromMapPos.X + Ii, FromMapPos.Y);
					}
                    else if (!CheckBlockCanAttack(FromMapPos.X + Ii, FromMapPos.Y))
                    {
						break;
					}
				}
				
                for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
				{
                    if (CheckBlockHasBuild(FromMapPos.X - Ii, FromMapPos.Y))
					{
                    AddSearchBlocks(FromMapPos.X - Ii, FromMapPos.Y);
					}
                    else if (!CheckBlockCanAttack(FromMapPos.X - Ii, FromMapPos.Y))
					{
						break;
					}
				}

                for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
				{
                    if (CheckBlockHasBuild(FromMapPos.X, FromMapPos.Y + Ii))
					{
                        AddSearchBlocks(FromMapPos.X, FromMapPos.Y + Ii);
					}
                    else if (!CheckBlockCanAttack(FromMapPos.X, FromMapPos.Y + Ii))
					{
						break;
					}
				}
				
                for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
				{
                    if (CheckBlockHasBuild(FromMapPos.X, FromMapPos.Y - Ii))
					{
                        AddSearchBlocks(FromMapPos.X, FromMapPos.Y - Ii);
					}
                    else if (!CheckBlockCanAttack(FromMapPos.X, FromMapPos.Y - Ii))
					{
						break;
					}
				}
				break;
		case 2:
			case 5:
                List<RBlockPos> TmpBlocks = new List<RBlockPos>();
                List<RBlockPos> FindBlocks = new List<RBlockPos>();
                List<RBlockPos> IgnoreBlocks = new List<RBlockPos>();

                FindBlocks.Add(FromMapPos);
                int Level = 0;

				while(FindBlocks.Count > 0)
				{
                    TmpBlocks.Clear();
					
					for(int Ii = 0;Ii < FindBlocks.Count;Ii ++)
					{
						
						if(Level >= _Data.MinActDis)
						{
							if(IgnoreBlocks.Contains(FindBlocks[Ii]) == false)
                                AddSearchBlocks(FindBlocks[Ii].X, FindBlocks[Ii].Y);
						}
						else
						{
							if(IgnoreBlocks.Contains(FindBlocks[Ii]) == false)
								IgnoreBlocks.Add(FindBlocks[Ii]);
						}

                        RBlockPos FBP = FindBlocks[Ii];
                        byte XX1 = FBP.X;
                        byte YY1 = FindBlocks[Ii].Y;

                        for (int Ij = 0; Ij < Main.SceneManager.RoutingTable[XX1, YY1].LinkBlock.Count; Ij++)
						{
                            RBlockPos TmpBlockPos = Main.SceneManager.RoutingTable[XX1, YY1].LinkBlock[Ij];
                            
                            // The spread is deduplicated against SearchBlocks, so cells found from
                            // earlier origins are not expanded again.
                            if (_Data.SearchBlocks.Contains(TmpBlockPos) == false
                                && TmpBlocks.Contains(TmpBlockPos) == false
                                && IgnoreBlocks.Contains(TmpBlockPos) == false)
						     {

							     TmpBlocks.Add(TmpBlockPos);
						     }
						}
					}
					
                    FindBlocks.Clear();
					for(int Ii = 0 ; Ii < TmpBlocks.Count;Ii ++)
					{
						FindBlocks.Add(TmpBlocks[Ii]);
					}
					
                    Level++;

                    if (Level > _Data.MaxActDis)
                    {
                        TmpBlocks.Clear();
                        FindBlocks.Clear();
                        IgnoreBlocks.Clear();
                        break;
                    }
				}

                if (!IsAttacker) return;

				//建物
                for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
				{
                    if (CheckBlockHasBuild(FromMapPos.X + Ii, FromMapPos.Y))
					{
                        AddSearchBlocks(FromMapPos.X + Ii, FromMapPos.Y);
					}
                    else if (!CheckBlockCanAttack(FromMapPos.X + Ii, FromMapPos.Y))
					{
						break;
					}
				}
				
                for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
				{
                    if (CheckBlockHasBuild(FromMapPos.X - Ii, FromMapPos.Y))
					{
                        AddSearchBlocks(FromMapPos.X - Ii, FromMapPos.Y);
					}
                    else if (!CheckBlockCanAttack(FromMapPos.X - Ii, FromMapPos.Y))
					{
						break;
					}
				}
				
                for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
				{
                    if (CheckBlockHasBuild(FromMapPos.X, FromMapPos.Y + Ii))
					{
                        AddSearchBlocks(FromMapPos.X, FromMapPos.Y + Ii);
					}
                    else if (!CheckBlockCanAttack(FromMapPos.X, FromMapPos.Y + Ii))
					{
						break;
					}
				}
				
                for (byte Ii = 1; Ii <= _Data.ActBuildDis; Ii++)
				{
                    if (CheckBlockHasBuild(FromMapPos.X, FromMapPos.Y - Ii))
					{
                        AddSearchBlocks(FromMapPos.X, FromMapPos.Y - Ii);
					}
                    else if (!CheckBlockCanAttack(FromMapPos.X, FromMapPos.Y - Ii))
					{
						break;
					}
				}
				/////////////////////////////////////////////
				if(_Data.ActBuildDis >=2)
				{
					if(CheckHasAttackBlocks(FromMapPos.X + 1, FromMapPos.Y) ||
					   CheckHasAttackBlocks(FromMapPos.X,FromMapPos.Y + 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X + 1,FromMapPos.Y + 1))
                        {
                            AddSearchBlocks(FromMapPos.X + 1, FromMapPos.Y + 1);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X + 1, FromMapPos.Y) ||
					   CheckHasAttackBlocks(FromMapPos.X,FromMapPos.Y - 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X + 1,FromMapPos.Y - 1))
                        {
                            AddSearchBlocks(FromMapPos.X + 1, FromMapPos.Y - 1);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X - 1, FromMapPos.Y) ||
					   CheckHasAttackBlocks(FromMapPos.X,FromMapPos.Y + 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X - 1,FromMapPos.Y + 1))
                        {
                            AddSearchBlocks(FromMapPos.X - 1, FromMapPos.Y + 1);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X - 1, FromMapPos.Y) ||
					   CheckHasAttackBlocks(FromMapPos.X,FromMapPos.Y - 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X - 1,FromMapPos.Y - 1))
                        {
                            AddSearchBlocks(FromMapPos.X - 1, FromMapPos.Y - 1);
						}
					}
				}
					
				if(_Data.ActBuildDis >=3)
				{
					if(CheckHasAttackBlocks(FromMapPos.X + 2, FromMapPos.Y) ||
					   CheckHasAttackBlocks(FromMapPos.X + 1,FromMapPos.Y + 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X + 2,FromMapPos.Y + 1))
                        {
                            AddSearchBlocks(FromMapPos.X + 2, FromMapPos.Y + 1);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X, FromMapPos.Y + 2) ||
					   CheckHasAttackBlocks(FromMapPos.X + 1,FromMapPos.Y + 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X + 1,FromMapPos.Y + 2))
                        {
                            AddSearchBlocks(FromMapPos.X + 1, FromMapPos.Y + 2);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X + 2, FromMapPos.Y) ||
					   CheckHasAttackBlocks(FromMapPos.X + 1,FromMapPos.Y - 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X + 2,FromMapPos.Y - 1))
                        {
                            AddSearchBlocks(FromMapPos.X + 2, FromMapPos.Y - 1);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X, FromMapPos.Y - 2) ||
					   CheckHasAttackBlocks(FromMapPos.X + 1,FromMapPos.Y - 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X + 1,FromMapPos.Y - 2))
                        {
                            AddSearchBlocks(FromMapPos.X + 1, FromMapPos.Y - 2);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X - 2, FromMapPos.Y) ||
					   CheckHasAttackBlocks(FromMapPos.X - 1,FromMapPos.Y + 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X - 2,FromMapPos.Y + 1))
                        {
                            AddSearchBlocks(FromMapPos.X - 2, FromMapPos.Y + 1);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X, FromMapPos.Y + 2) ||
					   CheckHasAttackBlocks(FromMapPos.X - 1,FromMapPos.Y + 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X - 1,FromMapPos.Y + 2))
                        {
                            AddSearchBlocks(FromMapPos.X - 1, FromMapPos.Y + 2);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X - 2, FromMapPos.Y) ||
					   CheckHasAttackBlocks(FromMapPos.X - 1,FromMapPos.Y - 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X - 2,FromMapPos.Y - 1))
                        {
                            AddSearchBlocks(FromMapPos.X - 2, FromMapPos.Y - 1);
						}
					}
					if(CheckHasAttackBlocks(FromMapPos.X, FromMapPos.Y - 2) ||
					   CheckHasAttackBlocks(FromMapPos.X - 1,FromMapPos.Y - 1))
					{
						if(CheckBlockHasBuild(FromMapPos.X - 1,FromMapPos.Y - 2))
                        {
                            AddSearchBlocks(FromMapPos.X - 1, FromMapPos.Y - 2);
						}
					}
				}
					
				break;
            case 3:
                AddSearchBlocks(FromMapPos.X, FromMapPos.Y + 1);
                AddSearchBlocks(FromMapPos.X + 1, FromMapPos.Y);
                AddSearchBlocks(FromMapPos.X - 1, FromMapPos.Y);
                AddSearchBlocks(FromMapPos.X, FromMapPos.Y - 1);
                AddSearchBlocks(FromMapPos.X, FromMapPos.Y + 1);
                AddSearchBlocks(FromMapPos.X + 1, FromMapPos.Y);
                AddSearchBlocks(FromMapPos.X - 1, FromMapPos.Y);
                AddSearchBlocks(FromMapPos.X, FromMapPos.Y - 1);
				break;
            // The ActType 4 rays here have no building stop, unlike GetAttackBlocks.
            case 4:	
                for (byte Ii = 1; Ii <= 3; Ii++)
				{
                    if (!CheckBlockCanAttack(FromMapPos.X + Ii, FromMapPos.Y))
					{
						break;
					}
                    AddSearchBlocks(FromMapPos.X + Ii, FromMapPos.Y);
				}
                for (byte Ii = 1; Ii <= 3; Ii++)
				{
                    if (!CheckBlockCanAttack(FromMapPos.X - Ii, FromMapPos.Y))
					{
						break;
					}
                    AddSearchBlocks(FromMapPos.X - Ii, FromMapPos.Y);
				}
                for (byte Ii = 1; Ii <= 3; Ii++)
				{
                    if (!CheckBlockCanAttack(FromMapPos.X, FromMapPos.Y + Ii))
					{
						break;
					}
                    AddSearchBlocks(FromMapPos.X, FromMapPos.Y + Ii);
				}
                for (byte Ii = 1; Ii <= 3; Ii++)
				{
                    if (!CheckBlockCanAttack(FromMapPos.X, FromMapPos.Y - Ii))
					{
						break;
					}
                    AddSearchBlocks(FromMapPos.X, FromMapPos.Y - Ii);
				}

				break;
			case 6:	//陷阱
                // Trap units search only their own origin cell, if it is a road.
                if (CheckBlockCanAttack(FromMapPos.X, FromMapPos.Y))
					{
                        AddSearchBlocks(FromMapPos.X, FromMapPos.Y);
					}
				break;
			default:
				break;
		}

    }
	
	//取得新座標 (由 GetSearchingBlocks 取得)
	public virtual void GetMoveBlocks()
	{
        // Breadth-first search of reachable cells up to TableData.LookDis levels, with level 0
        // being the direct neighbours. Movable cells are added to MoveBlocks and expanded; blocked
        // cells are marked visited but not expanded. The own cell starts as visited and is never
        // added. With LookDis 2, MoveBlocks holds the movable neighbours and their movable
        // neighbours.
        _Data.MoveBlocks.Clear();
		List<RBlockPos> FindBlocks = new List<RBlockPos>();
		List<RBlockPos> TmpBlocks = new List<RBlockPos>();
		List<RBlockPos> BackupBlocks = new List<RBlockPos>();
		RBlockPos PreMapPos = new RBlockPos(Data.X,Data.Y);
		FindBlocks.Add(PreMapPos);
		
        for (int Ii = 0; Ii < Main.SceneManager.RoutingTable[PreMapPos.X, PreMapPos.Y].LinkBlock.Count; Ii++)
		{
            RBlockPos TmpBlockPos = Main.SceneManager.RoutingTable[PreMapPos.X, PreMapPos.Y].LinkBlock[Ii];
			if(FindBlocks.Contains(TmpBlockPos) == false)
				TmpBlocks.Add(TmpBlockPos);
		}
		
        int X = 0, Y = 0;
        for (int Level = 0; Level < TableData.LookDis; Level++)
		{

			if(TmpBlocks.Count <= 0)
			{
				break;
			}
			for(int Ii = 0;Ii < TmpBlocks.Count;Ii ++)
			{
                X = TmpBlocks[Ii].X;
				Y = TmpBlocks[Ii].Y;
				if(FindBlocks.Contains(TmpBlocks[Ii]) == false)
				{
					FindBlocks.Add(TmpBlocks[Ii]);
				}
				else
				{
					continue;
				}
				
                if (CheckBlockCanMove(X, Y, TableData.MoveType))
				{
                    AddMoveBlocks(X,Y);
					
                    for(int Ij = 0;Ij < Main.SceneManager.RoutingTable[X,Y].LinkBlock.Count;Ij ++)
					{
                        RBlockPos TmpBlockPos = Main.SceneManager.RoutingTable[X,Y].LinkBlock[Ij];
						if(FindBlocks.Contains(TmpBlockPos) == false)
						{
							if(BackupBlocks.Contains(TmpBlockPos) == false)
								BackupBlocks.Add(TmpBlockPos);
						}
					}
				}
			}
			
			TmpBlocks.Clear();
			for(int Ii = 0;Ii < BackupBlocks.Count;Ii ++)
			{
				TmpBlocks.Add(BackupBlocks[Ii]);
			}
			
			BackupBlocks.Clear();
        }

    }
	// ------------ 結束 ------------
	
	// ------------ 內部涵式 ------------
    public void SetFootLight(float size)
    {
        // AutoSize is cleared before the fixed scale is set, the same order used elsewhere before
        // a manual scale.
        FootLight.AutoSize = false;
        FootLight.Scale = new Vector3(size, size, size);
    }
    /// <summary>
    /// Turns this unit into a general. It adds the general light (107 for blue, 111 otherwise),
    /// marks the render pieces, sets the colour, then rebuilds HP and attack from the general's
    /// data and its army-targeted skills. The edits go to a local copy that is written back through
    /// Data at the end.
    /// </summary>
    public void SetGeneral(RDBGeneralSpace vGeneral, bool isBlue)
    {
        ushort lightID = isBlue ? (ushort)107 : (ushort)111;
        Main.RenderManager.ShowGroundLightObject_In_Battle_Object(lightID, 0, RCObject.Position, RCObject.Position, 0, ref GeneralLight, 1);
        if(RCObject != null)
        {
            RCObject.SetGeneral(true);
        }
        if(HPBarObject != null)
        {
            HPBarObject.SetGeneral();
        }
        if(TalkObject != null)
        {
            TalkObject.SetHeightRatio(false);
        }
        Color = isBlue ? Main.SceneManager.ColorGeneralMe : Main.SceneManager.ColorGeneralEnemy;
        switch(Data.ID)
        {
        // Table IDs 72, 73 and 74 replace the general colour with their dragon colour and reset
        // the role size to 1.
        case 72:
            Color = Main.SceneManager.GetDragonColor(Data.ID);
            if (RCObject != null)
            {
                   RCObject.SetRoleSize(1f);
                }
                break;
        case 73:
            Color = Main.SceneManager.GetDragonColor(Data.ID);
            if (RCObject != null)
            {
                RCObject.SetRoleSize(1f);
            }
            break;
        case 74:
            Color = Main.SceneManager.GetDragonColor(Data.ID);
            if (RCObject != null)
            {
                RCObject.SetRoleSize(1f);
            }
            break;
        }
        
        BattleData data = Data;
        GeneralData dataInfo = vGeneral.ReadTable();
        RParm DevalueCoefficientTable = Main.TableManager.GetParm(83);
        data.GeneralID = dataInfo.ID;
        data.isGeneral = true;
        // Base HP and both attack values come from the general's data; HP starts full at the new
        // MaxHP.
        GlobalFunction.CalcGeneralThreeAttr(vGeneral, ref data.MaxHP, ref data.ActOfTroop, ref data.ActOfBuild);
        data.NowHP = data.MaxHP;
        // Skills apply one after another, so percentage boosts compound. Two +10% HP skills on
        // 1000 give 1100, then 1210. Rate means a percentage of the current value and Value a flat
        // addition.
        for (int i = 0; i < vGeneral.SkillS.Length; ++i)
        {
            GeneralSkillData skillData = Main.TableManager.GetGeneralSkillData(vGeneral.SkillS[i]);
            if(skillData.TargetKind == (byte)DataScript.GeneralSkillData.TargetKind.Army)
            {
				switch(skillData.BuffKind)
				{
                case (byte)DataScript.GeneralSkillData.BuffKind.Hp:
                {
                    if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Rate)
                    {
                        data.MaxHP += (ushort)((data.MaxHP * skillData.Parameter_1) / 100);
                    }
                    else if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Value)
                    {
                        data.MaxHP += skillData.Parameter_1;
                    }
                }break;
				case (byte)DataScript.GeneralSkillData.BuffKind.Act:
					{
                    if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Rate)
                    {
                        data.ActOfTroop += (ushort)((data.ActOfTroop * skillData.Parameter_1) / 100);
                        data.ActOfBuild += (ushort)((data.ActOfBuild * skillData.Parameter_1) / 100);
                        }
                        else if (skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Value)
                        {
                        data.ActOfTroop += skillData.Parameter_1;
                        data.ActOfBuild += skillData.Parameter_1;
                    }
					}break;
                case (byte)DataScript.GeneralSkillData.BuffKind.ActOfTroop:
                {
                    if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Rate)
                    {
                        data.ActOfTroop += (ushort)((data.ActOfTroop * skillData.Parameter_1) / 100);
                    }
                    else if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Value)
                    {
                        data.ActOfTroop += skillData.Parameter_1;
                    }
                }break;
                case (byte)DataScript.GeneralSkillData.BuffKind.ActOfBuild:
                {
                    if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Rate)
                    {
                        data.ActOfBuild += (ushort)((data.ActOfBuild * skillData.Parameter_1) / 100);
                    }
                    else if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Value)
                    {
                        data.ActOfBuild += skillData.Parameter_1;
                    }
                }break;
                case (byte)DataScript.GeneralSkillData.BuffKind.Speed:
                {
                    if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Rate)
                    {
                        data.MoveSpeed += (byte)((data.MoveSpeed * skillData.Parameter_1) / 100);
                    }
                    else if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Value)
                    {
                        data.MoveSpeed += (byte)skillData.Parameter_1;
                    }
                }break;
                case (byte)DataScript.GeneralSkillData.BuffKind.AtkTimes:
                {
                    if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Rate)
                    {
                        data.NumOfAct += (byte)((data.NumOfAct * skillData.Parameter_1) / 100);
                    }
                    else if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Value)
                    {
                        data.NumOfAct += (byte)skillData.Parameter_1;
                    }
                }break;
                case (byte)DataScript.GeneralSkillData.BuffKind.AtkDistance:
                {
                    if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Rate)
                    {
                        data.ActBuildDis += (byte)((data.ActBuildDis * skillData.Parameter_1) / 100);
                        data.MaxActDis += (byte)((data.MaxActDis * skillData.Parameter_1) / 100);
                        // Attack-distance skills also widen LookDis on the table record, which
                        // lengthens GetMoveBlocks' search.
                        _TableData.LookDis += (byte)((_TableData.LookDis * skillData.Parameter_1) / 100);
                    }
                    else if(skillData.Parameter_2 == (byte)DataScript.GeneralSkillData.ParameterType.Value)
                    {
                        data.ActBuildDis += (byte)skillData.Parameter_1;
                        data.MaxActDis += (byte)skillData.Parameter_1;
                        _TableData.LookDis += (byte)skillData.Parameter_1;
                    }
                }break;
				}
			}
		}
        Data = data;
        // Only blue generals show their buff info on the battle UI.
        if (Main.UIManager.UIBattleMutual != null)
        {
            if (isBlue)
            {
                Main.UIManager.UIBattleMutual.PlayBuffInfo(vGeneral);
            }
        }
        
    }
    /// <summary>
    /// Scales the body, HP-bar height and talk height together so they stay aligned; each piece is
    /// skipped if already destroyed.
    /// </summary>
    public void ScaleRole(float Size)
    {
        if (RCObject != null)
        {
            RCObject.SetRoleSize(Size);
        }
        if(HPBarObject != null)
        {
            HPBarObject.SetHpBarheight(Size);
        }
        if(TalkObject != null)
        {
            TalkObject.SetHeightRatio_By_Num(Size);
        }
    }
    /// <summary>
    /// A cell is walkable when it is on the 24 by 24 grid and is a road. Land movers ignore
    /// buildings; every other move type is blocked by a building.
    /// </summary>
    protected bool CheckBlockCanMove(int X, int Y, byte MoveType)
	{
        if (X >= 24)
		{
			return false;
		}
		
		if(X < 0)
		{
			return false;
		}
		
        if (Y >= 24)
		{
			return false;
		}
		
		if(Y < 0)
		{
			return false;
		}
		
		if(Main.SceneManager.Map.RoadS[X,Y] == 0)
		{
			return false;
		}

        if (MoveType == (byte)RDBData.MoveType.Land)
		{
			return true;
		}
	else
	{
		if(Main.SceneManager.RoutingTable[X,Y].BlockBuildID != 0)
		{
			return false;
		}
	}
		
		return true;
	}
    /// <summary>
    /// A cell is attackable when it is on the grid and is a road; units and buildings are not
    /// considered.
    /// </summary>
    protected bool CheckBlockCanAttack(int X, int Y)
	{
        if (X >= 24)
		{
			return false;
		}
		
		if(X < 0)
		{
			return false;
		}
		
        if (Y >= 24)
		{
			return false;
		}
		
		if(Y < 0)
		{
			return false;
		}
		
		if(Main.SceneManager.Map.RoadS[X,Y] == 0)
		{
			return false;
		}
		
		return true;
	}
    /// <summary>
    /// True when an on-grid cell holds a building, whether or not it is a road.
    /// </summary>
    protected bool CheckBlockHasBuild(int X, int Y)
	{
        if (X >= 24)
		{
			return false;
		}
		
		if(X < 0)
		{
			return false;
		}
		
        if (Y >= 24)
		{
			return false;
		}
		
		if(Y < 0)
		{
			return false;
		}
		
		
		if(Main.SceneManager.RoutingTable[X,Y].BlockBuildID == 0)
		{
			return false;
		}
		
		return true;
	}
    /// <summary>
    /// Off-grid cells are dropped before the byte cast, so the cast never wraps. Duplicates are
    /// skipped, which keeps each list a set in insertion order.
    /// </summary>
    protected void AddAttackBlocks(int X, int Y)
    {
        if (X >= 24)
		{
			return;
		}
		
		if(X < 0)
		{
			return;
		}
		
        if (Y >= 24)
		{
			return;
		}
		
		if(Y < 0)
		{
			return;
		}

        RBlockPos TmpBlock = default(RBlockPos);
        TmpBlock.X = (byte)X;
        TmpBlock.Y = (byte)Y;
        if(_Data.AttackBlocks.Contains(TmpBlock) == false)
        {
            _Data.AttackBlocks.Add(TmpBlock);
        }
    }
    protected void AddAtkBuildBlocks(int X, int Y)
    {
        if (X >= 24)
		{
			return;
		}
		
		if(X < 0)
		{
			return;
		}
		
        if (Y >= 24)
		{
			return;
		}
		
		if(Y < 0)
		{
			return;
		}

        RBlockPos TmpBlock = default(RBlockPos);
        TmpBlock.X = (byte)X;
        TmpBlock.Y = (byte)Y;
        if (_Data.AtkBuildBlocks.Contains(TmpBlock) == false)
        {
            _Data.AtkBuildBlocks.Add(TmpBlock);
    }
    }
    protected void AddMoveBlocks(int X, int Y)
    {
        if (X >= 24)
		{
			return;
		}
		
		if(X < 0)
		{
			return;
		}
		
        if (Y >= 24)
		{
			return;
		}
		
		if(Y < 0)
		{
			return;
		}

        RBlockPos TmpBlock = default(RBlockPos);
        TmpBlock.X = (byte)X;
        TmpBlock.Y = (byte)Y;
        if (_Data.MoveBlocks.Contains(TmpBlock) == false)
        {
            _Data.MoveBlocks.Add(TmpBlock);
    }
    }
    protected void AddSearchBlocks(int X, int Y)
    {
        if (X >= 24)
		{
			return;
		}
		
		if(X < 0)
		{
			return;
		}
		
        if (Y >= 24)
		{
			return;
		}
		
		if(Y < 0)
		{
			return;
		}

        RBlockPos TmpBlock = default(RBlockPos);
        TmpBlock.X = (byte)X;
        TmpBlock.Y = (byte)Y;
        if (_Data.SearchBlocks.Contains(TmpBlock) == false)
        {
            _Data.SearchBlocks.Add(TmpBlock);
    }
    }
	
	/// <summary>
	/// Membership test against AttackBlocks; off-grid cells are never members.
	/// </summary>
	private bool CheckHasAttackBlocks(int X, int Y)
	{
        if (X >= 24)
		{
			return false;
		}
		
		if(X < 0)
		{
			return false;
		}
		
        if (Y >= 24)
		{
			return false;
		}
		
		if(Y < 0)
		{
			return false;
		}

        RBlockPos TmpBlock = default(RBlockPos);
        TmpBlock.X = (byte)X;
        TmpBlock.Y = (byte)Y;

        if (_Data.AttackBlocks.Contains(TmpBlock))
		{
			return true;
		}
		
		return false;
		}
	
	//設定現在攻擊動畫屬性 (給 Attacking 用)
    protected void SetNowAtkKind(byte X, byte Y)
	{
        // Attackers take the building's Kind when the cell has one, otherwise the first defender's
        // Kind. Defenders take the first attacker's Kind. A missing unit or empty cell leaves
        // _NowAtkKind unchanged.
        if (X >= 24)
		{
			return;
		}
		
		if(X < 0)
		{
			return;
		}
		
        if (Y >= 24)
		{
			return;
		}
		
		if(Y < 0)
		{
			return;
		}
		
		if(IsAttacker)
		{
			if(Main.SceneManager.RoutingTable[X,Y].BlockBuildID != 0)
			{
                BattleUnit TmpUnit = Main.SceneManager.GetBattleUnit(Main.SceneManager.RoutingTable[X, Y].BlockBuildID);
				if(TmpUnit == null) return;
				_NowAtkKind = TmpUnit.TableData.Kind;
			}
			else if(Main.SceneManager.RoutingTable[X,Y].BlockDefer.Count > 0)
			{
                BattleUnit TmpUnit = Main.SceneManager.GetBattleUnit(Main.SceneManager.RoutingTable[X, Y].BlockDefer[0]);
				if(TmpUnit == null) return;
				_NowAtkKind = TmpUnit.TableData.Kind;
			}
		}
		else
		{
			if(Main.SceneManager.RoutingTable[X,Y].BlockAtker.Count > 0)
			{
                BattleUnit TmpUnit = Main.SceneManager.GetBattleUnit(Main.SceneManager.RoutingTable[X, Y].BlockAtker[0]);
				if(TmpUnit == null) return;
				_NowAtkKind = TmpUnit.TableData.Kind;
			}
		}
	}
	
	// ------------ 取得 Boss特殊設定 ------------
	public void SetNpcMaxHP(ushort MaxHP)
	{
		// Changes MaxHP only, so NowHP keeps its value.
		_Data.MaxHP = MaxHP;
	}
	
	public void SetNpcAtkSpeed(byte AtkSpeed)
	{
		_Data.ActSpeed = AtkSpeed;
	}
	
	public void SetNpcMovSpeed(byte MoveSpeed)
	{
		_Data.MoveSpeed = MoveSpeed;
	}
	
    /// <summary>
    /// Applies a PingFa effect to this NPC's stats. Set2 All applies only to Boss army types;
    /// NoBossNpcBuild applies to anything but Boss and BossBuild. Rates are in units of 1/10000:
    /// MoveSpeed 50 with Set4 2000 becomes 50 + 10 = 60. Every path returns false.
    /// </summary>
    public bool SetDefNpcDataBySkillID(ushort SkillID)
	{
		DataInfo NPCTable = Main.TableManager.GetDataInfo(_Data.ID);
		//PingFa JiNeng
		EffectData TempEffecter = Main.TableManager.GetEffectData(SkillID);
	
		if(TempEffecter.Kind != (byte)DataScript.EffectData.Kind.PingFa)
			return false;

        if ((TempEffecter.Set2 == (byte)DataScript.EffectData.Set2.All && NPCTable.ArmyType == (byte)DataScript.ArmyType.Boss)
        || (TempEffecter.Set2 == (byte)DataScript.EffectData.Set2.NoBossNpcBuild && NPCTable.ArmyType != (byte)DataScript.ArmyType.Boss && NPCTable.ArmyType != (byte)DataScript.ArmyType.BossBuild))
		{
			switch(TempEffecter.Set3)
			{
				
                case (byte)DataScript.EffectData.Set3.MovSpeedRate:
                    {
						SetNpcMovSpeed( (byte)(Data.MoveSpeed + (Data.MoveSpeed * TempEffecter.Set4 / 10000)));
					}
					break;
                case (byte)DataScript.EffectData.Set3.MovSpeedVal:
                    {
						SetNpcMovSpeed( (byte)(Data.MoveSpeed + (TempEffecter.Set4)));
					}
					break;
                case (byte)DataScript.EffectData.Set3.MovSpeedRateSubtract:
                    {
                        SetNpcMovSpeed((byte)(Data.MoveSpeed - (Data.MoveSpeed * TempEffecter.Set4 / 10000)));
					}
					break;
                case (byte)DataScript.EffectData.Set3.MovSpeedValSubtract:
                    {
                        SetNpcMovSpeed((byte)(Data.MoveSpeed - (TempEffecter.Set4)));
					}
					break;
                case (byte)DataScript.EffectData.Set3.AddHpRate:
					{
						SetNpcMaxHP((ushort)(Data.MaxHP + (Data.MaxHP * TempEffecter.Set4 / 10000)));
					}
					break;
                case (byte)DataScript.EffectData.Set3.AddHpVal:
                    {
						SetNpcMaxHP((ushort)(Data.MaxHP + (TempEffecter.Set4)));
					}

					break;
			}

		}

		return false;
	}
	
    /// <summary>
    /// Replaces the whole buff record, including the shield HP that damage drains first. A record
    /// with NPCID 0 is rejected and the old buff kept.
    /// </summary>
    public bool SetBuff(BuffNPCData NpcBuff)
	{
		if(NpcBuff.NPCID == 0)
			return false;
		
		BuffData = NpcBuff;
		return true;
	}

    /// <summary>
    /// Attackers are blue and defenders red. Replays with a valid record index and record type 2
    /// swap the two. Used when restoring a unit's colour after sheep.
    /// </summary>
    public bool CheckIsBlue()
    {
        bool IsCurrentBlue = false;
        if (IsAttacker)
        {
            IsCurrentBlue = true;
        }
        if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay
            && Main.FightDataManager.battleRecordIndex != Int32.MinValue
            && Main.FightDataManager.battleRecordType == 2)
        {
					if (IsAttacker)
					{
                IsCurrentBlue = false;
				}
				else
				{
                IsCurrentBlue = true;
			}
		}
        return IsCurrentBlue;
    }
    #region Enum(枚舉定義)

    /// <summary>
    /// Deading and Dead both satisfy IsDie. Rebel_Again is set by skill effect 29 and left through
    /// End_Rebel_Again.
    /// </summary>
    public enum EBattleStatus
	{
		Idle,					
		Moving,					
		Attacking,		
		Waiting,		
		MoveAtking,		
		Deading,
        Dead,
        Rebel_Again,
	}
    /// <summary>
    /// Picks which cell contents AI_Searching checks for an attacker; defenders ignore it.
    /// </summary>
    protected enum ESearchMode
	{
		Troop,					
		Build,					
		Move,					
		Trap
	}
    /// <summary>
    /// Declared from worst to best, so None has the lowest value and First the highest.
    /// CheckPriorityFirst depends on this order when it tests `Priority &gt;= rank` to keep an
    /// equal or better target.
    /// </summary>
    public enum ETargetPriority
	{
		None,
        Seventh,
        Sixth,
        Fifth,
        Fourth,
        Third,
        Second,
        First
	}
    #endregion
}
