/*
 * Shows one effect from the light table, either as an animated sprite whose frame names join
 * texture, direction and frame number, or as a particle prefab parented under the UI unit.
 * InitLight must run first: it reads kind, frame count, frame time and Locus, which
 * SetMovePosition then uses to fill the shared target, speed, tangent and arrival-frame fields for
 * a straight, Hermite-curve or point-tracking flight. Each Update call moves the light along that
 * path, then advances the sprite frame every _FrameTime render frames. It calls Destroy when a
 * flight ends or a non-looping animation finishes. Destroy runs the optional callback once,
 * unregisters from RenderManager and frees the particle object.
 */
using UnityEngine;
using System;

public class RenderLight : RenderContral
{
	/// <summary>
	/// Depth passed to ScreenToWorldPoint when tracking mode 0 turns its screen-space target back
	/// into a world point.
	/// </summary>
	const float CAMERA_OFFSET = 1000f;
	/// <summary>
	/// Tolerance used by IsArriveTarget on screen x and y: a light within this many units of its
	/// target on both axes counts as arrived.
	/// </summary>
	const float DEVIATION_VALUE = 40f;

	/// <summary>
	/// 0 selects the sprite path; any other value selects the particle path in InitLight,
	/// SetMovePosition and SetLightTexture.
	/// </summary>
	byte _LightKind = 0;
	ushort _LightID = 0;
	GameObject _ParticleObj;
	byte _LightNumber = 0;
	/// <summary>
	/// Render frames each sprite frame stays up; the next switch is due at _NextTime.
	/// </summary>
	byte _FrameTime = 0;
	Vector3 _TargetPos = Vector3.zero;
	Vector3 _StartPos = Vector3.zero;
	Vector3 _TargetVec = Vector3.zero;
	Vector3 _StartVec = Vector3.zero;
	Vector3 _MoveSpeed = Vector3.zero;
	Vector3 _MoveDir = Vector3.zero;
	/// <summary>
	/// Render frame count at which a straight or curved flight ends; UpdateLight then snaps to
	/// _TargetPos and destroys the light.
	/// </summary>
	int _MoveArrivalFrame = 0;
	/// <summary>
	/// For a curve this holds the flight length in frames, used to turn elapsed frames into t; for
	/// Locus 3 it holds the tracking sub-mode 0, 1 or 2 instead.
	/// </summary>
	int _FlyCount = 0;
	/// <summary>
	/// Motion kind from the light table: 0 stays put or follows Target, 1 straight line, 2 Hermite
	/// curve, 3 moves toward a pointer or a set point.
	/// </summary>
	byte _Locus = 0;
	/// <summary>
	/// Direction code from GetTargetDir that picks the per-frame Z rotation step while a kind-0
	/// light flies along a curve.
	/// </summary>
	byte _Parabola = 0;
	/// <summary>
	/// Total Y rotation in degrees that a curved particle unwinds over its flight, twice the tilt
	/// applied at launch.
	/// </summary>
	float _ParabolaTheta = 0;

	Vector3		_CurPos;
	Vector3		_MoveToward;
	Vector3		_Target;
	byte		_Border;
	float		_TurnSpeedValue = 20f;
	/// <summary>
	/// Distance placed ahead of the current position in tracking mode 0; lerping toward it by
	/// Time.deltaTime gives about this many units per second.
	/// </summary>
	int			_MoveSpeedValue = 800;
	

	/// <summary>
	/// Run once by Destroy and then cleared, so a second Destroy does not call it again.
	/// </summary>
	private event Action _AniPlayer;
	
	/// <summary>
	/// When set and Locus is 0, UpdateLight copies this object's position onto the light on each
	/// call.
	/// </summary>
	RenderContral	Target = null;
	
	public RenderLight()
	{
		// Lights without an explicit parent go under the scene object named "Render RootAlpha" and
		// take its layer.
		_UIUnit.gameObject.transform.parent = GameObject.Find("Render RootAlpha").gameObject.transform;
		_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;		
	}

	public RenderLight(GameObject Parent)
	{
		// A null parent falls back to the same root the default constructor uses.
		if(Parent == null)
		{
			Parent = GameObject.Find("Render RootAlpha").gameObject;
		}
		
		_UIUnit.gameObject.transform.parent = Parent.transform;
		_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;		
	}

	public GameObject ParticleObj{
		get{ return _ParticleObj;}
	}

	public void InitLight(ushort vLightID, byte LoopType)
	{
		// The callback is reset first; a table row whose ID is 0 makes the method return before
		// any field besides the ID is set.
		_AniPlayer = null;
		_LightID = vLightID;
		LightData lightData = Main.TableManager.GetLightData(vLightID);
		if(lightData.ID == 0)
		{
			return;
		}
		
		_LightKind = lightData.Kind;
		
		if(lightData.Kind != 0)
		{
			// The prefab is parented under the UI unit with zero offset, unit scale and no
			// rotation, so the unit's transform alone places it.
			_ParticleObj = Main.ParticleManager.GetParticle(lightData.PicName);
			_IsInited = true;
			_ParticleObj.transform.parent = _UIUnit.gameObject.transform;
			_ParticleObj.transform.localPosition = Vector3.zero;
			_ParticleObj.transform.localScale = Vector3.one;
			_ParticleObj.transform.localEulerAngles = Vector3.zero;
			// Loop type 0 turns looping on for the root system and its direct children only;
			// deeper descendants keep their own setting.
			if(LoopType == 0)
			{
				if(_ParticleObj.particleSystem != null)
				{
					_ParticleObj.particleSystem.loop = true;
				}
				 
				foreach(Transform obj in _ParticleObj.transform)
				{
					if(obj.particleSystem != null)
					{
						obj.particleSystem.loop = true;
					}	
				}
			}
			_LightNumber = lightData.LightNumber;
			_FrameTime = lightData.FrameTime;
			// Frame numbering starts at 1; the first frame change is due _FrameTime render frames
			// from now.
			_NowFrame = 1;
			_NextTime = GlobalFunction.RenderFrameCount + _FrameTime;
			_LoopType = LoopType;
			_Locus = lightData.Locus;
			// Straight and curved flights force loop type 0, so the frame animation keeps cycling
			// and the flight ends only at _MoveArrivalFrame.
			switch(_Locus)
			{
			case 1: //直线
				_LoopType = 0;
				break;
			case 2: //曲线
				_LoopType = 0;
				break;
			case 3: //特殊特效（跟随手指）
				break;
			default:
				break;
			}
		}
		else
		{
			_TextureName = lightData.PicName;
			_LightNumber = lightData.LightNumber;
			_FrameTime = lightData.FrameTime;
			_NowFrame = 1;
			_NextTime = GlobalFunction.RenderFrameCount + _FrameTime;
			_LoopType = LoopType;
			_Locus = lightData.Locus;
			// The first sprite uses frame 1; curves get a centred pivot, every other Locus a
			// bottom pivot.
			string TextureName = string.Format("{0}_{1}_{2}", _TextureName, _DirectionName, _NowFrame);
			switch(_Locus)
			{
			case 1: //直线
				Init(TextureName, UIWidget.Pivot.Bottom);
				_LoopType = 0;
				break;
			case 2: //曲线
				Init(TextureName, UIWidget.Pivot.Center);
				_LoopType = 0;
				break;
			default: //默认飞行
				Init(TextureName, UIWidget.Pivot.Bottom);
				break;
			}

			if(!_IsInited)
			{
				_DefaultTexture = string.Empty;
			}
		}
	}

	public void SetAnimationPlayer(Action aniPlayer)
	{
		// A null callback is ignored, keeping any callback already set.
		if(aniPlayer == null)
		{
			return;
		}
		_AniPlayer = aniPlayer;
	}		   
	//给Unit
	public void SetFllowUnit(RenderContral Target)
	{
		this.Target = Target;
	}
	
	public void SetMovePosition(Vector3 TargetPos, Vector3 StartPos, int FlyFrame)
	{ 		
		// Dispatches on the kind read by InitLight, so InitLight must be called first.
		if(_LightKind != 0)
		{
			SetMovePosition_Particle(TargetPos, StartPos, FlyFrame);
		
		}
		else
		{
			SetMovePosition_Texture(TargetPos, StartPos, FlyFrame);
		}
	}
	
	public void SetMovePosition(byte Direction,int MoveLength,Vector3 StartPos, int FlyFrame)
	{
		if(_LightKind == 0)
		{
			return;
		}
		
		// Only particle lights with FlyFrame 2 are moved by direction and length; any other call
		// returns without touching the light.
		if(FlyFrame != 2)
		{
			return;
		}
		SetMovePosition_Particle(Direction,MoveLength,StartPos, FlyFrame);
	}
	
	
	void SetMovePosition_Texture(Vector3 TargetPos, Vector3 StartPos, int FlyFrame)
	{
		
		switch(_Locus)
		{
			
		case 0: //无，视为无动画
			_Direction = 1;
			break;
			
		case 1: //直线
			// Ends are shifted by -1 on each axis. E.g. start (0,0,0), target (101,51,1), 10
			// frames: _TargetPos (100,50,0), step (10,5,0) per frame, arrival 10 frames from now.
			_Direction = GlobalFunction.GetTargetDir(TargetPos, StartPos);

			_TargetPos = new Vector3(TargetPos.x - 1,TargetPos.y - 1, TargetPos.z-1);
			_MoveSpeed = (_TargetPos - StartPos)/FlyFrame;
			_MoveArrivalFrame = GlobalFunction.RenderFrameCount + FlyFrame;
			break;
			
		case 2: //曲线
			_Direction = GlobalFunction.GetTargetDir(TargetPos, StartPos);
			_Parabola = GlobalFunction.GetTargetDir(TargetPos, StartPos);
			
			// For the sprite mirror the curve keeps only directions 0 and 2, folding 1 into 0 and
			// 3 into 2; _Parabola keeps the unfolded code for rotation.
			if(_Direction == 1)
			{
				_Direction = 0;
			}
			
			if(_Direction == 3)
			{
				_Direction = 2;
			}

			_TargetPos = new Vector3(TargetPos.x - 1,TargetPos.y - 1, TargetPos.z-1);
			_StartPos = new Vector3(StartPos.x - 1,StartPos.y - 1, StartPos.z-1);
			_TargetVec = GlobalFunction.GetHermiteTargetVector(TargetPos,StartPos);
			_StartVec = GlobalFunction.GetHermiteStartVector(TargetPos,StartPos);
			_MoveSpeed = (_TargetPos - StartPos)/FlyFrame;
			_MoveArrivalFrame = GlobalFunction.RenderFrameCount + FlyFrame;
			_FlyCount = FlyFrame;
			break;
		}
		
		Position = new Vector3(StartPos.x - 1,StartPos.y - 1, StartPos.z-1);
		
		GlobalFunction.SetCameraRotate(_UIUnit.gameObject);
		
		// Directions 2 and 3 mirror the sprite with a negative x scale, others force it positive,
		// so a reused object never keeps an old flip.
		if(_Direction == 2 || _Direction == 3)
		{
			Vector3 v = _UIUnit.cachedTransform.localScale;
			_UIUnit.cachedTransform.localScale = new Vector3(-Mathf.Abs(v.x), v.y, v.z);
		}
		else
		{
			Vector3 v = _UIUnit.cachedTransform.localScale;
			_UIUnit.cachedTransform.localScale = new Vector3(Mathf.Abs(v.x), v.y, v.z);
		}
		
		SetLightTexture();
	}
	
	
	/// <summary>
	/// Builds a straight path from StartPos, flattened to z 0, in one of eight directions. E.g.
	/// direction 4, length 50, start (10,10,5): start (10,10,0), end (-40,60,0); a code with no
	/// case leaves the end at the start.
	/// </summary>
	void SetMovePosition_Particle(byte Direction,int MoveLength,Vector3 StartPos, int FlyFrame)
	{
		switch(_Locus)
		{
		case 3:	
			
			_FlyCount = FlyFrame;
			
			switch(_FlyCount)
			{
			case 2:
				StartPos.z = 0;
				
				_StartPos = StartPos;
				
				Vector3 EndPos = StartPos;
				
				switch(Direction)
				{
				case 0:
					{
						EndPos += new Vector3(1,0,0) * MoveLength;
					}
					break;
				case 1:
					{
						EndPos += new Vector3(-1,0,0) * MoveLength;
					}					
					break;
					
				case 3:
					{
						EndPos += new Vector3(0,-1,0) * MoveLength;
					}					
					break;
				case 2:
					{
						EndPos += new Vector3(0,1,0) * MoveLength;
					}					
					break;
				case 4://左上
					{
						EndPos += new Vector3(-1,1,0) * MoveLength;
					}					
					break;
				case 5://右上
					{
						EndPos += new Vector3(1,1,0) * MoveLength;
					}					
					break;
				case 6://左下
					{
						EndPos += new Vector3(-1,-1,0) * MoveLength;
					}					
					break;
				case 8://右下
					{
						EndPos += new Vector3(1,-1,0) * MoveLength;
					}					
					break;
					
				}
				
				_TargetPos = EndPos;
				break;
			}
			break;			

		default:
			break;
		}
		// With a Locus other than 3, _StartPos keeps whatever value it already held, and the light
		// is placed there.
		Position = _StartPos;
	}
	
	
	void SetMovePosition_Particle(Vector3 TargetPos, Vector3 StartPos, int FlyFrame)
	{
		// Heading as a signed angle from +X: acos of the dot product gives 0 to 180 degrees and a
		// negative y flips the sign, e.g. (0,-1,0) gives 90 then -90.
		Vector3 Dir = TargetPos - StartPos;
		
		Vector3 NormalVec = new Vector3(1,0,0);
		NormalVec.Normalize();
		Dir.Normalize();
		
		float value = Mathf.Acos(Vector3.Dot(NormalVec,Dir));
		
		value = (value/Mathf.PI) * 180;
		
		if(Dir.y < 0)
		{
			value = -value;
		}
		
		switch(_Locus)
		{
		case 0: //固定效果
			break;
			
		case 1: //直线
			Rotate(0,0,value);
			_TargetPos = new Vector3(TargetPos.x,TargetPos.y, TargetPos.z);
			_MoveSpeed = (_TargetPos - StartPos)/FlyFrame;
			_MoveArrivalFrame = GlobalFunction.RenderFrameCount + FlyFrame;
			break;
			
		case 2: //曲线
			_TargetPos = TargetPos;
			_StartPos = StartPos;
			// Both tangents share the heading in x and y but point +10 and -10 along z, scaled by
			// 60, so the curve bows out along z and back.
			_TargetVec = new Vector3(Dir.x, Dir.y, 10) * 60;
			_StartVec = new Vector3(Dir.x, Dir.y, -10) * 60; 
			_MoveSpeed = (_TargetPos - StartPos)/FlyFrame;
			_MoveArrivalFrame = GlobalFunction.RenderFrameCount + FlyFrame;
			_FlyCount = FlyFrame;
			
			// Launch tilt: for a heading with no z part the start tangent is 60·√101 long, so
			// asin(600/that) equals atan(10), about 84.3°, and about 168.6° of Y rotation is
			// unwound by arrival.
			float th = Mathf.Asin(600/ _StartVec.magnitude);
			
			th = Mathf.Abs(th/Mathf.PI * 180);
			
			_ParabolaTheta = th * 2;
			
			Rotate(0,0,value);
			Rotate(0,th,0);
			break;
			
		case 3://根手指移动的目标
			_FlyCount = FlyFrame;
			// Sub-mode 0 stores the target in UI-camera screen space; 1 moves the start onto z 0
			// and stores both points; 2 leaves both stored points as they are.
			switch(_FlyCount)
			{
			//手势移动轨迹，效果应用在UI所在层
			case 0:
				_TargetPos = GlobalFunction.UICamera.WorldToScreenPoint(TargetPos);
				break;
				
			//从player起始位置移动到鼠标点击的位置
			case 1:
				StartPos.z = 0;
				_StartPos = StartPos;
				_TargetPos = TargetPos;
				break;
			//从传入的起始位置移动到鼠标点击的位置(目标点是正确全局坐标)
			case 2:
				break;
			default:
				break;
			}
			
			break;
			
		default: //直接显示不动
			break;
		}
		
		Position = new Vector3(StartPos.x,StartPos.y, StartPos.z);
	}		
	
	void UpdateLight()
	{	
		// Each call runs motion by Locus first, which may destroy the light and return, then the
		// frame-timed sprite animation.
		if(!_IsInited)
		{
			return;
		}
		
		if(_UIUnit == null)
		{
			return;
		}
		float t;
		switch(_Locus)
		{
			
		case 0: //无，视为无动画,其他的情况没考虑到
			if(Target != null){
				Position = Target.Position;
			}
			break;
			
		case 1: //直线
			// Moves one precomputed step per render frame until the arrival frame, then snaps to
			// the end point and destroys the light.
			if(GlobalFunction.RenderFrameCount < _MoveArrivalFrame)
			{
				Position = Position + _MoveSpeed;
			}
			else
			{
				Position = _TargetPos;
				
				_IsInited = false;
				Destroy();
				return;
			}
			break;
		case 2: //曲线
			if(GlobalFunction.RenderFrameCount < _MoveArrivalFrame)
			{
				// Elapsed share of the flight, e.g. 10 frames ending at frame 110, now 104: t = 1
				// - 6/10 = 0.4.
				t = 1f - (_MoveArrivalFrame - GlobalFunction.RenderFrameCount)/(float)_FlyCount;
				Position = GlobalFunction.Vector3Hermite(_StartPos, _StartVec, _TargetPos, _TargetVec, t);
				
				// Kind 0 turns about Z by a per-frame share of 90° or 120° chosen by _Parabola;
				// other kinds unwind _ParabolaTheta about Y evenly over the flight.
				if(_LightKind == 0) //如果是粒子特效
				{
					switch(_Parabola)
					{
					case 0://向左
						Rotate(0,0,-(90f/_FlyCount));
						break;
					case 1://向左上方
						Rotate(0f, 0f,-(120f/_FlyCount));
						break;		
					
					case 2://向右
						Rotate(0,0,90f/_FlyCount);
						break;
					case 3://向右上方
						Rotate(0f, 0f, 120f/_FlyCount);
						break;						
					}
				}
				else
				{
					Rotate(0, -(_ParabolaTheta / _FlyCount), 0);
				}
				
			}
			else
			{
				Position = _TargetPos;
				
				_IsInited = false;
				Destroy();
				
				return;
			}
			break;
			//根据坐标位置移动
		case 3:
			switch(_FlyCount)
			{
			//根据角度移动，特效方向总是指向触摸点，特效的位置随着移动一直在一个专门运动的UI下，然后到结束
			case 0:
				// The screen target is projected at CAMERA_OFFSET depth and the light lerps by
				// Time.deltaTime toward a point 800 units ahead, e.g. a 16-unit step at deltaTime
				// 0.02; arrival always destroys.
				_CurPos = Position;
				_MoveToward = GlobalFunction.MainCamera.ScreenToWorldPoint(new Vector3(_TargetPos.x, _TargetPos.y, CAMERA_OFFSET));
				_MoveDir = _MoveToward - _CurPos;
				_MoveDir.Normalize();
				
				_Target = _MoveDir * _MoveSpeedValue + _CurPos;
				Position = Vector3.Lerp(_CurPos, _Target, Time.deltaTime);
				
				Vector3 _NowPos = GlobalFunction.MainCamera.WorldToScreenPoint(Position);
				
				if(IsArriveTarget(_NowPos, _TargetPos, DEVIATION_VALUE))
				{
					Destroy();
					return;
				}
				break;
			//根据坐标移动
			case 1:
				_CurPos = Position;
				// The world target goes through the main camera's screen into the UI camera's
				// world; only one unit ahead is lerped, so the step is Time.deltaTime units per
				// frame.
				_MoveToward = GlobalFunction.UICamera.ScreenToWorldPoint(GlobalFunction.MainCamera.WorldToScreenPoint(_TargetPos));
				/*切换_MoveToward中心点，并且保证z轴始终相同*/
				_MoveDir = _MoveToward - _CurPos;
				_MoveDir.z = 0;
				_MoveDir.Normalize();

				_Target = _MoveDir + _CurPos;
				Position = Vector3.Lerp(_CurPos, _Target, Time.deltaTime);
							
				_NowPos = GlobalFunction.UICamera.WorldToScreenPoint(Position);
				_MoveToward = GlobalFunction.UICamera.WorldToScreenPoint(_MoveToward);
				_MoveToward.z = 0f;
				if(IsArriveTarget(_NowPos, _MoveToward, DEVIATION_VALUE))
				{
					// On arrival loop type 0 restarts from _StartPos and 1 destroys; any other
					// loop type keeps moving.
					if(_LoopType == 0)
					{
						Position = _StartPos;
						return;
					}
					else if(_LoopType == 1)
					{	
						Destroy();
						return;
					}
				}
				break;
			//根据坐标移动（已知坐标）
			case 2:
				_CurPos = Position;
				// Same as mode 1, but the stored target is used directly as a point in the light's
				// world space.
				_MoveToward = _TargetPos;
				
				_MoveDir = _MoveToward - _CurPos;
				_MoveDir.z = 0f;
				_MoveDir.Normalize();
							
				_Target = _MoveDir + _CurPos;
				Position = Vector3.Lerp(_CurPos, _Target, Time.deltaTime);
				
				_NowPos = GlobalFunction.UICamera.WorldToScreenPoint(Position);
				_MoveToward = GlobalFunction.UICamera.WorldToScreenPoint(_MoveToward);
				_MoveToward.z = 0f;
				if(IsArriveTarget(_NowPos, _MoveToward, DEVIATION_VALUE))
				{
					if(_LoopType == 0)
					{
						Position = _StartPos;
						return;
					}
					else if(_LoopType == 1)
					{
						Destroy();
						return;
					}
				}
				break;
			
			
			}
			
			break;
		default: //直接显示不动
			break;

		}

		// E.g. 4 frames and frame time 3: each frame shows for 3 render frames; after frame 4 loop
		// type 0 returns to 1 and any other type destroys.
		if(GlobalFunction.RenderFrameCount < _NextTime)
		{
			return;
		}
		
		_NowFrame++;
		
		if(_NowFrame > _LightNumber) //循环一次
		{
			if(_LoopType == 0)
			{
				_NowFrame = 1;
			}
			else
			{
				_IsInited = false;
				Destroy();
				return;
			}
		}
		
		SetLightTexture();
		
		_NextTime = GlobalFunction.RenderFrameCount + _FrameTime;
	}
	
	/// <summary>
	/// True when both screen x and y differences lie strictly inside ±deviationValue; z is ignored.
	/// With 40, a gap of 30 counts and a gap of exactly 40 does not.
	/// </summary>
	private bool IsArriveTarget(Vector3 curPos, Vector3 tarPos, float deviationValue)
	{
		if(curPos.x - tarPos.x < deviationValue && curPos.x - tarPos.x > -deviationValue
			&& curPos.y - tarPos.y < deviationValue && curPos.y - tarPos.y > -deviationValue) return true;
		return false;
	}
	
	void SetLightTexture()
	{
		if(!_IsInited)
			return;
		
		// Particle lights have no sprite frames, so only kind 0 renames the sprite.
		if(_LightKind != 0)
		{
			return;
		}
		string TextureName = string.Format("{0}_{1}_{2}", _TextureName, _DirectionName, _NowFrame);
		_UIUnit.spriteName = TextureName;
		_UIUnit.MakePixelPerfect();
		// The mirror for directions 2 and 3 is applied after MakePixelPerfect, so the flipped
		// scale is the one that remains.
		if(_Direction == 2 || _Direction == 3)
			_UIUnit.cachedTransform.localScale = new Vector3(-Mathf.Abs(_UIUnit.cachedTransform.localScale.x), _UIUnit.cachedTransform.localScale.y, _UIUnit.cachedTransform.localScale.z);
	}

	public override Vector3 Position
	{
		set{
			_UIUnit.gameObject.transform.position = value;
		}
		
		get{
			return _UIUnit.gameObject.transform.position;
		}
	}
	
	public override Quaternion Rotation
	{
		set{
			_UIUnit.gameObject.transform.rotation = value;
		}
		
		get{
			return _UIUnit.gameObject.transform.rotation;
		}
	}
	
	public override void Rotate(float X, float Y, float Z)
	{
		_UIUnit.gameObject.transform.Rotate(X,Y,Z);
	}
	
	public override void Destroy()
	{
		// Order of teardown: callback, removal from the manager's light list, base teardown, then
		// the particle object.
		if(_AniPlayer != null)
		{
			_AniPlayer();
			_AniPlayer = null;
			_IsInited = false;
		}

		Main.RenderManager.DeRegisterLight(this);
		
		base.Destroy();
		
		if(_ParticleObj != null)
		{
			UnityEngine.Object.Destroy(_ParticleObj);
		}
		
		_ParticleObj = null;
	}

	public override void Update ()
	{
		UpdateLight();
	}
	
	public ushort LightID
	{
		get{
			return _LightID;
		}
	}

	/// <summary>
	/// Light IDs (light table) that screens name: the two glows put on a button to point at it,
	/// 61 as the tutorial puts on buttons, 81 as it adds beside them.
	/// </summary>
	public enum RescourceId : ushort
	{
		ButtonLightBLUE = 61,
		ButtonLightYELLOW = 81,
	}

}
