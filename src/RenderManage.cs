/*
 * Holds one shared registry of render objects and effect lights. Each Update calls Update on every
 * registered object, advances the render frame counter, and every fifth frame re-sorts the objects
 * by view position and writes each list index back as Depth. The ShowLight methods create a
 * RenderLight under a chosen parent, and most of them add it to the light list. They run InitLight
 * before any SetMovePosition, since the latter depends on what InitLight read. A light removes
 * itself from the list when destroyed; GameReStart empties both lists and destroys the lights
 * still listed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RenderManage : IGameReStart
{
    public bool IsShowingSoldierCityTalk = false;
    public bool IsShowingSoldierAtkTalk = false;
    public bool IsShowingSoldierDefTalk = false;
    public bool IsShowingSoldierAtk_Fuound_Dragon = false;
    public bool IsShowingSheep = false;

    private static RenderManage s_Instance;
    private List<RenderInterface> _RenderObjects;
    private List<RenderLight> _LightObjects;
    /// <summary>
    /// Frame count at which the next depth sort is due; it starts at 0, so the first Update sorts.
    /// </summary>
    private int _NextRenderFrameCount;
    private int _RenderFrameCount;
    private RenderManage()
    {
        _RenderObjects = new List<RenderInterface>();
        _LightObjects = new List<RenderLight>();
        RenderFrameCount = 0;
        this.IsShowingSoldierCityTalk = false;
        this.IsShowingSoldierAtkTalk = false;
        this.IsShowingSoldierDefTalk = false;
        this.IsShowingSoldierAtk_Fuound_Dragon = false;
        this.IsShowingSheep = false;
    }

    public static RenderManage Instance
    {
        get
        {
            // Built on first access; later calls return the same instance.
            if (s_Instance == null)
            {
                s_Instance = new RenderManage();
            }
            return s_Instance;
        }
    }

    public void GameReStart()
    {
        Clear();
        ClearLightObject();
    }

    public int RenderFrameCount
    {
        get
        {
            return _RenderFrameCount;
        }

        set
        {
            _RenderFrameCount = value;
        }
    }

    public void Update()
    {
        // Every registered object updates on each call, before the counter moves.
        for (int i = 0; i < _RenderObjects.Count; i++)
        {
            _RenderObjects[i].Update();
        }
        RenderFrameCount++;
        // Sorts happen at counts 1, 6, 11 and so on, since each sort sets the next one 5 frames
        // ahead.
        if (_NextRenderFrameCount > RenderFrameCount)
        {
            return;
        }

        _NextRenderFrameCount = RenderFrameCount + 5;
        // Larger ViewPosition sorts first and gets the smaller Depth, e.g. view positions 5, 3, 3
        // get depths 0, 1, 2, with the two 3s kept in their previous depth order.
        _RenderObjects.Sort(RenderComparer);

        for (int i = 0; i < _RenderObjects.Count; i++)
        {
            _RenderObjects[i].Depth = i;
        }
    }

    public void Register(RenderInterface Obj)
    {
        _RenderObjects.Add(Obj);
    }

    public void DeRegister(RenderInterface Obj)
    {
        _RenderObjects.Remove(Obj);
    }

    public void DeRegisterLight(RenderLight Obj)
    {
        // Called from RenderLight.Destroy; removing a light that is not in the list changes
        // nothing.
        _LightObjects.Remove(Obj);
    }

    public void Clear()
    {
        // Only the render list and the flags are cleared here; lights are handled by
        // ClearLightObject.
        _RenderObjects.Clear();
        this.IsShowingSoldierCityTalk = false;
        this.IsShowingSoldierAtkTalk = false;
        this.IsShowingSoldierDefTalk = false;
        this.IsShowingSoldierAtk_Fuound_Dragon = false;
        this.IsShowingSheep = false;
    }

    public void ClearLightObject()
    {
        // Walks backwards because each Destroy calls DeRegisterLight, which removes that light
        // from this same list; walking forwards would skip entries.
        for (int i = _LightObjects.Count - 1; i >= 0; --i)
        {
            if (_LightObjects[i] != null)
            {
                _LightObjects[i].Destroy();
            }
        }
        _LightObjects.Clear();
    }

    int RenderComparer(RenderInterface XObject, RenderInterface YObject)
    {
        // Ties on ViewPosition fall back to the Depth from the previous sort, which keeps equal
        // objects in a steady order even though List.Sort is not stable.
        if (XObject.ViewPosition > YObject.ViewPosition)
        {
            return -1;
        }
        if (XObject.ViewPosition < YObject.ViewPosition)
        {
            return 1;
        }
        if (XObject.ViewPosition == YObject.ViewPosition)
        {
            if (XObject.Depth > YObject.Depth)
            {
                return 1;
            }
            else if (XObject.Depth < YObject.Depth)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        return 0;
    }

    //在角色上显示特效   
    public RenderLight ShowLightObject(ushort LightID, byte LoopType, Vector3 TargetPos, Vector3 StartPos, int FlyFrame = 0)
    {
        // A light ID of 0 returns null and creates nothing; the light is listed before InitLight,
        // so it stays listed even if the table has no such row.
        if (LightID != 0)
        {
            RenderLight Light = new RenderLight();
            _LightObjects.Add(Light);
            Light.InitLight(LightID, LoopType);
            Light.SetMovePosition(TargetPos, StartPos, FlyFrame);
            return Light;
        }
        else
        {
            return null;
        }
    }

    public RenderLight ShowLightObject_FllowUnit(ushort LightID, byte LoopType, RenderContral Target)
    {
        if (LightID != 0)
        {
            RenderLight Light = new RenderLight();
            _LightObjects.Add(Light);
            Light.InitLight(LightID, LoopType);
            // No SetMovePosition here: the light tracks Target through UpdateLight only when its
            // Locus is 0.
            Light.SetFllowUnit(Target);
            return Light;
        }
        else
        {
            return null;
        }
    }

    //在角色上显示特效   
    public RenderLight ShowLightObject(ushort LightID, byte LoopType, byte MoveKind, Vector3 TargetPos, Vector3 StartPos, Action aniPlayer, GameObject Parent = null)
    {
        if (LightID != 0)
        {
            RenderLight Light = null;
            // With a parent, scale and local rotation are reset so the light sits in the parent's
            // space.
            if (Parent == null)
            {
                Light = new RenderLight();
            }
            else
            {
                Light = new RenderLight(Parent);
                Light.Scale = Vector3.one;
                Light.LocalEulerAngles = Vector3.zero;
            }

            _LightObjects.Add(Light);
            Light.InitLight(LightID, LoopType);
            // MoveKind is passed as the flight frame count, which for Locus 3 selects the tracking
            // sub-mode.
            Light.SetMovePosition(TargetPos, StartPos, MoveKind);
            Light.SetAnimationPlayer(aniPlayer);
            return Light;
        }
        else
        {
            return null;
        }
    }

    //如果FlyFrame为2就是移动方向的速度 ,Direction 8方向向量，0右1左2上3下4左上5右上6左下8右下,MoveLength移动长度
    public RenderLight ShowLightMoveLengthObject(ushort LightID, byte LoopType, byte Direction, int MoveLength, Vector3 StartPos, Action aniPlayer, GameObject Parent)
    {
        if (LightID != 0)
        {
            RenderLight Light = null;
            Light = new RenderLight(Parent);
            Light.Scale = Vector3.one;
            Light.LocalEulerAngles = Vector3.zero;

            _LightObjects.Add(Light);
            Light.InitLight(LightID, LoopType);
            // Passes 2 because the direction overload of SetMovePosition accepts no other value.
            Light.SetMovePosition(Direction, MoveLength, StartPos, 2);
            Light.SetAnimationPlayer(aniPlayer);
            return Light;
        }
        else
        {
            return null;
        }
    }

    //在角色上显示特效   
    public RenderLight ShowLightObject(ushort LightID, byte LoopType, Vector3 TargetPos, Vector3 StartPos, Action aniPlayer, GameObject Parent = null)
    {
        if (LightID != 0)
        {
            RenderLight Light = null;
            if (Parent == null)
            {
                Light = new RenderLight();
            }
            else
            {
                Light = new RenderLight(Parent);
                Light.Scale = Vector3.one;
                Light.LocalEulerAngles = Vector3.zero;
            }

            _LightObjects.Add(Light);
            Light.InitLight(LightID, LoopType);
            // Passes 0 as the flight frames, which for Locus 3 selects tracking sub-mode 0.
            Light.SetMovePosition(TargetPos, StartPos, 0);
            Light.SetAnimationPlayer(aniPlayer);
            return Light;
        }
        else
        {
            return null;
        }
    }
    //在地面上或者为背景的层显示特效(使用单独相机和场景的背景层)   
    public RenderLight ShowGroundLightObject(ushort LightID, byte LoopType, Vector3 TargetPos, Vector3 StartPos, int FlyFrame)
    {
        if (LightID != 0)
        {
            // Parented to GlobalFunction.RenderSky instead of the default root.
            RenderLight Light = new RenderLight(GlobalFunction.RenderSky);
            _LightObjects.Add(Light);
            Light.InitLight(LightID, LoopType);
            Light.SetMovePosition(TargetPos, StartPos, FlyFrame);
            return Light;
        }
        else
        {
            return null;
        }
    }

    //在地面上显示特效   
    public void ShowGroundLightObject_In_Battle_Object(ushort LightID, byte LoopType, Vector3 TargetPos, Vector3 StartPos, int FlyFrame, ref RenderLight EffectObject, int LightType)
    {
        GameObject Parant;
        // LightType 0 parents to GlobalFunction.RenderLight and 1 to RenderSky; any other value
        // returns without touching EffectObject.
        switch (LightType)
        {
            case 0:
                Parant = GlobalFunction.RenderLight;
                break;
            case 1:
                Parant = GlobalFunction.RenderSky;
                break;
            default:
                return;
        }

        // The caller keeps this light through the ref argument; it is never added to the light
        // list, so ClearLightObject does not destroy it.
        if (LightID != 0)
        {
            if (EffectObject == null)
            {
                EffectObject = new RenderLight(Parant);
            }
            else
            {
                // Loop type 1 always replaces the light.
                if (LoopType == 1)
                {
                    EffectObject.Destroy();
                    EffectObject = new RenderLight(Parant);
                }
                else
                {
                    // Same ID: the child particle systems are cleared so the effect starts afresh,
                    // the object is set active, and it returns without running InitLight again.
                    if (EffectObject.LightID == LightID)
                    {
                        if (EffectObject.ParticleObj != null)
                        {
                            for (int i = 0; i < EffectObject.ParticleObj.transform.childCount; i++)
                            {
                                ParticleSystem PS = EffectObject.ParticleObj.transform.GetChild(i).particleSystem;
                                if (PS != null)
                                {
                                    PS.Clear();
                                }
                            }
                        }

                        GlobalFunction.SetActiveCarefully(EffectObject.UIUnit.cachedGameObject, true);
                        return;
                    }

                    // A different ID replaces a particle light; a sprite light is kept and
                    // re-initialised in place below.
                    if (EffectObject.ParticleObj != null)
                    {
                        EffectObject.Destroy();
                        EffectObject = new RenderLight(Parant);
                    }
                }
            }

            EffectObject.InitLight(LightID, LoopType);
            Vector3 _TargetPos = new Vector3(TargetPos.x, TargetPos.y, TargetPos.z);
            // The target is passed as both ends, so the light starts at the target point.
            EffectObject.SetMovePosition(_TargetPos, _TargetPos, FlyFrame);
        }
    }

    //在UI点上显示特效   
    public RenderLight ShowUILightObject(ushort LightID, byte LoopType, GameObject Parent, Vector3 TargetPos, Vector3 StartPos, int FlyFrame = 0)
    {
        if (LightID != 0)
        {
            RenderLight Light = new RenderLight(Parent);
            _LightObjects.Add(Light);
            Light.Scale = Vector3.one;
            Light.LocalEulerAngles = Vector3.zero;
            Light.InitLight(LightID, LoopType);
            Light.SetMovePosition(TargetPos, StartPos, FlyFrame);
            return Light;
        }
        else
        {
            return null;
        }
    }
    //在UI点上显示特效   
    public RenderLight ShowUI_TOP2D_LightObject(ushort LightID, byte LoopType, GameObject Parent, Vector3 TargetPos, Vector3 StartPos, int FlyFrame)
    {
        if (LightID != 0)
        {
            RenderLight Light = new RenderLight(Parent);
            _LightObjects.Add(Light);
            Light.Scale = Vector3.one;
            Light.LocalEulerAngles = Vector3.zero;
            Light.InitLight(LightID, LoopType);
            Light.SetMovePosition(TargetPos, StartPos, FlyFrame);
            // The particle object and its direct children take the parent's layer; deeper
            // descendants keep their own.
            Light.ParticleObj.transform.gameObject.layer = Parent.layer;
            foreach (Transform obj in Light.ParticleObj.transform)
            {
                obj.gameObject.layer = Parent.layer;
            }
            return Light;
        }
        else
        {
            return null;
        }
    }
    //在UI点上显示特效   
    public RenderLight ShowUILightObjectNot_In_List(ushort LightID, byte LoopType, GameObject Parent, Vector3 TargetPos, Vector3 StartPos, int FlyFrame = 0)
    {
        // Not added to the light list, so GameReStart does not destroy it; the caller must call
        // Destroy, whose DeRegisterLight then finds nothing to remove.
        if (LightID != 0)
        {
            RenderLight Light = new RenderLight(Parent);
            Light.Scale = Vector3.one;
            Light.LocalEulerAngles = Vector3.zero;
            Light.InitLight(LightID, LoopType);
            Light.SetMovePosition(TargetPos, StartPos, FlyFrame);
            return Light;
        }
        else
        {
            return null;
        }
    }
}
