using UnityEngine;

/// <summary>
/// 建物單位：a building on the 24 by 24 map. It takes the BattleUnit's picture, HP bar and talk, and
/// adds its footprint (TableData.BuildSize cells from MapPosition), the sub-objects drawn with it
/// (TableData.SubObjKind) and the data it keeps for the city: garrison troops, field kind and
/// mission, and the time its resources were last taken. BuildEditUnit is the version used in the
/// home city and Build mode.
/// </summary>
public class BuildUnit : BattleUnit
{
    /// <summary>
    /// Cell offsets of the one-cell sub-objects of SubObjKind 2, one pair for each sub-object.
    /// </summary>
    public static byte[] SubPosX = new byte[] { 0, 1, 0, 1 };
    public static byte[] SubPosY = new byte[] { 0, 0, 1, 1 };

    /// <summary>
    /// Where the garrison marker (SubObjKind 3) sits on a small, medium and large camp (army types
    /// 21, 22 and 23), from the building's position.
    /// </summary>
    public static Vector3 SubCampS = new Vector3(0f, 30f, -40f);
    public static Vector3 SubCampM = new Vector3(0f, 45f, -60f);
    public static Vector3 SubCampL = new Vector3(0f, 60f, -80f);

    public RenderContral[] RCSubObject;     //附屬物件

    public byte[] troopInside = new byte[DBConst.MAX_NUMBER_BUILDGARRISON];    //駐守部隊
    public byte FieldKind;          //野地種類 (RDBBuild.LV)
    public byte FieldMissionID;     //野地任務 (RDBBuild.HP_Plus)
    public double GetResTime;       //上次收取資源的時間 (Delphi TDateTime)
    public bool IsHpPlus;           //已購買加強HP

    public BuildUnit()
    {
    }

    public override Vector3 Position
    {
        get { return base.Position; }
        set
        {
            base.Position = value;
            SubObjectPosition();
        }
    }

    /// <summary>
    /// Takes the building's table entry and its level's strength, makes its picture and
    /// sub-objects and puts it on its cell.
    /// </summary>
    public virtual void Init(byte BuildID, byte PosX, byte PosY, byte Lv, ushort HpPlus)
    {
        _TableData = Main.TableManager.GetDataInfo(BuildID);

        _Data.ID = BuildID;
        _Data.X = PosX;
        _Data.Y = PosY;
        _Data.MoveSpeed = 0;
        UpdateBattleData(Lv, HpPlus);

        RCObject.Init(BuildID, 0, UIWidget.Pivot.Center);

        HPBarObject.InitHPBar("HpBar_Front", "HpBar_Back", 24, 9);
        HPBarObject.SetHPBar(_Data.MaxHP, _Data.NowHP);
        HPBarObject.Active = false;

        CreateSubObject();

        Position = GlobalFunction.GetBuildViewPosition(_Data.X, _Data.Y, _TableData.BuildSize);
        UpdateSubObject();
    }

    /// <summary>
    /// Sets the fighting values for the level and the HP bought on top (RDBBuild.HP_Plus): the
    /// level's strength scales the table values (10000 = the table value). HP is full.
    /// </summary>
    public void UpdateBattleData(byte Lv, ushort HpPlus)
    {
        float Strength = GlobalFunction.GetStrengthFactor(_TableData.ID, Lv);

        _Data.Lv = Lv;
        _Data.MaxHP = GlobalFunction.Int_To_Ushort((int)(_TableData.BaseHP * Strength) + HpPlus);
        _Data.NowHP = _Data.MaxHP;
        _Data.ActOfTroop = GlobalFunction.Int_To_Ushort((int)(_TableData.ActOfTroop * Strength));
        _Data.ActOfBuild = GlobalFunction.Int_To_Ushort((int)(_TableData.ActOfBuild * Strength));
        _Data.ActSpeed = _TableData.ActSpeed;
        _Data.JumpTime = _TableData.JumpTime;
        _Data.MinActDis = _TableData.MinActDis;
        _Data.MaxActDis = _TableData.MaxActDis;
        _Data.ActBuildDis = _TableData.ActBuildDis;
        _Data.NumOfAct = _TableData.NumOfAct;
        _Data.Score = GlobalFunction.GetScore(_TableData.ID, Lv);
        IsHpPlus = HpPlus > 0;
    }

    /// <summary>
    /// Footprint side in cells.
    /// </summary>
    public int size
    {
        get { return _TableData.BuildSize; }
    }

    /// <summary>
    /// The cells the building would attack from where it stands, for the range shown in Build
    /// mode.
    /// </summary>
    public void GetAttackBlocksInBuildMode()
    {
        GetAttackBlocks();
    }

    /// <summary>
    /// Brings the look up to date after its garrison changed.
    /// </summary>
    public void UpdateOutWard()
    {
        UpdateSubObject();
    }

    public override bool Viewable
    {
        get { return base.Viewable; }
        set
        {
            base.Viewable = value;
            if (RCSubObject == null)
                return;
            for (int i = 0; i < RCSubObject.Length; i++)
            {
                GlobalFunction.SetActiveCarefully(RCSubObject[i].UIUnit.gameObject, value);
            }
            if (value)
                UpdateSubObject();
        }
    }

    /// <summary>
    /// True when Pos is one of the building's cells.
    /// </summary>
    public bool isPointed(RBlockPos Pos)
    {
        return Pos.X >= _Data.X && Pos.X < _Data.X + _TableData.BuildSize
            && Pos.Y >= _Data.Y && Pos.Y < _Data.Y + _TableData.BuildSize;
    }

    /// <summary>
    /// Moves the building so that Pos is Offset cells from its first cell, keeping the whole
    /// footprint on the map.
    /// </summary>
    public virtual void rePosition(RBlockPos Pos, RBlockPos Offset)
    {
        int MaxPos = 24 - _TableData.BuildSize;
        int X = Mathf.Clamp(Pos.X - Offset.X, 0, MaxPos);
        int Y = Mathf.Clamp(Pos.Y - Offset.Y, 0, MaxPos);

        MapPosition = new RBlockPos(X, Y);
        Position = GlobalFunction.GetBuildViewPosition(_Data.X, _Data.Y, _TableData.BuildSize);
    }

    /// <summary>
    /// The garrison marker shows while a troop is inside.
    /// </summary>
    protected virtual void UpdateSubObject()
    {
        if (RCSubObject == null)
            return;

        if (_TableData.SubObjKind == 3)
        {
            GlobalFunction.SetActiveCarefully(RCSubObject[0].UIUnit.gameObject, troopInside[0] != 0);
        }
    }

    /// <summary>
    /// Places the sub-objects: kind 2 on their own cells, kind 3 on the camp, kind 5 behind the
    /// building, the others in front of it.
    /// </summary>
    protected virtual void SubObjectPosition()
    {
        if (RCSubObject == null)
            return;

        switch (_TableData.SubObjKind)
        {
            case 2:
                for (int i = 0; i < RCSubObject.Length; i++)
                {
                    RCSubObject[i].Position = GlobalFunction.GetBuildViewPosition(GlobalFunction.Int_To_Byte(_Data.X + SubPosX[i]), GlobalFunction.Int_To_Byte(_Data.Y + SubPosY[i]), 1);
                }
                break;
            case 3:
                switch (_TableData.ArmyType)
                {
                    case 21:
                        RCSubObject[0].Position = RCObject.Position + SubCampS;
                        break;
                    case 22:
                        RCSubObject[0].Position = RCObject.Position + SubCampM;
                        break;
                    case 23:
                        RCSubObject[0].Position = RCObject.Position + SubCampL;
                        break;
                    default:
                        RCSubObject[0].Position = RCObject.Position - GlobalFunction.MainCamera.transform.forward * 10f;
                        break;
                }
                break;
            case 5:
                RCSubObject[0].Position = RCObject.Position + GlobalFunction.MainCamera.transform.forward * 10f;
                break;
            default:
                RCSubObject[0].Position = RCObject.Position - GlobalFunction.MainCamera.transform.forward * 10f;
                break;
        }
    }

    public void SetSubObjColor(Color color)
    {
        if (RCSubObject == null)
            return;
        for (int i = 0; i < RCSubObject.Length; i++)
        {
            RCSubObject[i].color = color;
        }
    }

    public void SetSubObjGrowColor(Color First, Color Next, float time)
    {
        if (RCSubObject == null)
            return;
        for (int i = 0; i < RCSubObject.Length; i++)
        {
            RCSubObject[i].SetGrowColor(First, Next, time);
        }
    }

    /// <summary>
    /// A building destroyed in battle leaves the building map and stays as a ruin.
    /// </summary>
    public override void Die()
    {
        _BattleStatus = EBattleStatus.Dead;
        Main.FightDataManager.GetBreakPoint(Data.Score);
        Main.FightDataManager.NowSurviveBuildingNum--;
        Main.SceneManager.RemoveBuildingFormBuildingMap(UnitID, MapPosition, _TableData.BuildSize);
        PerformanceDie();
    }

    /// <summary>
    /// Shows the building as destroyed: it is hidden and a ruin of its size takes its place.
    /// </summary>
    public void PerformanceDie()
    {
        _BattleStatus = EBattleStatus.Dead;
        _Data.NowHP = 0;
        HPBarObject.Active = false;
        Viewable = false;
        Main.SceneManager.AddBrokenBuild_in_BrokenBuildList(_Data.X, _Data.Y, _TableData.BuildSize, UnitID);
    }

    public override void Destroy()
    {
        if (RCSubObject != null)
        {
            for (int i = 0; i < RCSubObject.Length; i++)
            {
                RCSubObject[i].Destroy();
            }
            RCSubObject = null;
        }
        base.Destroy();
    }

    /// <summary>
    /// Sub-object pictures are named after the building's texture: TextureName_Sub0, _Sub1 ...
    /// </summary>
    private void CreateSubObject()
    {
        int Count;
        switch (_TableData.SubObjKind)
        {
            case 0:
                Count = 0;
                break;
            case 2:
                Count = SubPosX.Length;
                break;
            default:
                Count = 1;
                break;
        }
        if (Count == 0)
            return;

        RCSubObject = new RenderContral[Count];
        for (int i = 0; i < Count; i++)
        {
            RCSubObject[i] = new RenderContral();
            RCSubObject[i].Init(_TableData.TextureName + "_Sub" + i, UIWidget.Pivot.Center);
            GlobalFunction.SetCameraRotate(RCSubObject[i].UIUnit.gameObject);
        }
    }
}
