/*
 * Wraps one NGUI UISprite, created on its own GameObject, to show either a fixed sprite or a frame
 * animation whose sprite names are built from table data. The Init overloads pick the atlas and
 * the default action, SetAction switches action and direction, and Update advances frames by
 * render-frame count, pulses the color set through SetGrowColor and recomputes ViewPosition. Two
 * of the three constructors register the object with Main.RenderManager, and Destroy deregisters
 * it and destroys the sprite. When AutoSize is on, each animation frame resets the sprite to its
 * pixel-perfect size, multiplies it by _AutoSizeRatio and mirrors it for directions 2 and 3.
 */
using UnityEngine;
public class RenderContral : ObjectInterface ,RenderInterface {
	protected UISprite _UIUnit = null;
	public bool DontAnimeupdate = false;
	
	protected TweenScale 		_TweenScaleObj = null;
	
	protected bool			_AutoSize;
	protected bool			_IsInited = false;
	protected string		_DefaultTexture = string.Empty;
	
	private ActionData		_DefaultActionData = new ActionData();
	private ActionData		_ActionData	= new ActionData();
	/// <summary>
	/// 0 makes the current action loop; any other value plays it once, after which AnimeUpdate
	/// returns to the default action with loop type 0.
	/// </summary>
	protected byte			_LoopType = 1;
	protected byte			_NowFrame = 0;
	protected byte			_Direction = 1;
	protected string		_TextureName = string.Empty;
	/// <summary>
	/// Render frame count at which the next animation frame is due, not a time in seconds.
	/// </summary>
	protected int			_NextTime = 0;
	
	protected bool	isLighted = false;	
	protected bool	isColorUpward = false;	
	protected Color FirstColor;			
	protected Color NextColor;			
	protected float ColorChangeTime = 0;
	protected float NextChangeTime = 0;
	
	protected Vector3 _AutoSizeRatio = Vector3.one;
	private float _ViewPosition;
	
	public RenderContral(GameObject ParantObj)
	{
		_AutoSize = true;
		_DefaultActionData.Init();
		_ActionData.Init();
		
		GameObject obj = new GameObject("RenderObject");
		_UIUnit = obj.AddComponent<UISprite>();
		
		_UIUnit.gameObject.transform.parent = ParantObj.transform;
		_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
		_UIUnit.gameObject.transform.position = Vector3.zero;
		
		Register();
	}
	
	/// <summary>
	/// Unlike the other two constructors, this one neither registers with Main.RenderManager nor
	/// sets _AutoSize, so AutoSize stays off until the property is set.
	/// </summary>
	public RenderContral(string RenderName)
	{
		_DefaultActionData.Init();
		_ActionData.Init();
		
		GameObject obj = new GameObject("RenderObject");
		_UIUnit = obj.AddComponent<UISprite>();
		
		_UIUnit.gameObject.transform.parent = GameObject.Find(RenderName).gameObject.transform;
		_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
		_UIUnit.gameObject.transform.position = Vector3.zero;
		
		_IsInited = false;
	}
	
	public RenderContral()
	{
		_AutoSize = true;
		_DefaultActionData.Init();
		_ActionData.Init();
		
		GameObject obj = new GameObject("RenderObject");
		_UIUnit = obj.AddComponent<UISprite>();
		
		// Needs a scene object named Render Root; the new sprite takes its parent's layer.
		_UIUnit.gameObject.transform.parent = GameObject.Find("Render Root").gameObject.transform;
		_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
		_UIUnit.gameObject.transform.position = Vector3.zero;
		
		Register();
	}
	
	//////////////////////////////////////////
	
	public UISprite UIUnit
	{
		get{ return _UIUnit;}
	}
	
	public TweenScale TweenScaleObj
	{
		get { return _TweenScaleObj; }
		set { _TweenScaleObj = value; }
	}
	
	public bool AutoSize
	{
		get{ return _AutoSize; }
		set	 { _AutoSize = value; }
	}
	
	public int Depth
	{
		get 
		{
			if(_UIUnit == null)
				return 0;
			return _UIUnit.depth; 
		}
		set	
		{
			if(_UIUnit == null)
				return;
			_UIUnit.depth = value;			
		}
	}
	
	public float ViewPosition
	{
		get { return _ViewPosition; }
	}
	
	public virtual Vector3 LocalPosition
	{
	    get { return UIUnit.gameObject.transform.localPosition;}
	    set { UIUnit.gameObject.transform.localPosition = value;}    
	}
	
	public virtual Vector3 Position
	{
	    get { return UIUnit.gameObject.transform.position;}
	    set { UIUnit.gameObject.transform.position = value;}    
	}
	
	public virtual Quaternion Rotation
	{
	    get { return UIUnit.gameObject.transform.rotation;}
	    set { UIUnit.gameObject.transform.rotation = value;}    
	}
	
	public Vector3 Scale
	{
	    get  {	return UIUnit.cachedTransform.localScale;}              
	    set  {	UIUnit.cachedTransform.localScale = value;}
	}
	
	public virtual Vector3 LocalEulerAngles
	{
	    get { return UIUnit.gameObject.transform.localEulerAngles; }    
	    set { UIUnit.gameObject.transform.localEulerAngles = value; }
	}
	
	public Color color
	{
		// Setting a color directly stops any pulse started by SetGrowColor.
		set {UIUnit.color = value; isLighted = false;}
		get {return UIUnit.color;}
	}
	
	public void SetGrowColor(Color First, Color Next, float time)
	{
		// The color setter clears isLighted, so isLighted has to be set true afterwards, as the
		// last step.
		color = First;
		FirstColor = First;
		NextColor = Next;
		isColorUpward = true;
		
		ColorChangeTime = time;
		NextChangeTime = Time.time + time;
		
		isLighted = true;
	}
	
	
	public virtual void Rotate(float X, float Y, float Z)
	{
		UIUnit.gameObject.transform.Rotate(X,Y,Z);	
	}
	public void Register()
	{
		Main.RenderManager.Register(this);
	}
	
	public void DeRegister()
	{
		Main.RenderManager.DeRegister(this);
	}
	
	/// <summary>
	/// Maps the action ID to the name segment used in sprite names; 9 and any unlisted ID fall back
	/// to IDLE.
	/// </summary>
	string _ActionName
	{
		get
		{			
			switch(_ActionData.ActionID)
			{
			case 0:
				return "IDLE";
			case 1:
				return "ATK";
			case 2:
				return "MOVE";
			case 3:
				return "DIE";
			case 4:
				return "HPIDLE";
			case 5:
				return "HPBASE";
			case 6:
				return "BASE";
			case 7:
				return "Empty";
			case 8:
				return "Full";
			case 10:
				return "IDLELV1";
			case 11:
				return "IDLELV2";
			case 12:
				return "IDLELV3";
			case 13:
				return "IDLELV4";
			case 14:
				return "IDLELV5";
			default:
				return "IDLE";
			}
		}
	}
	
	/// <summary>
	/// Only two sprite sets exist: 0 and 2 use RT, and 1 and 3 use RB. Directions 2 and 3 are drawn
	/// mirrored through a negative x scale.
	/// </summary>
	protected string _DirectionName
	{
		get
		{
			switch(_Direction)
			{
			case 0:
				return "RT";
			case 1:
				return "RB";
			case 2:
				return "RT";
			case 3:
				return "RB";
			default:
				return "RT";
			}
		}
	}
	
	public virtual void SetParent(string ParentName)
	{
	    // The sprite is hidden while it is moved and then gets back its earlier active state.
	    // Render GroundAlpha goes under RenderSky and Render RootAlpha under RenderLight. An
	    // unknown name leaves the parent unchanged.
	    bool Active = _UIUnit.gameObject.activeSelf;
	    GlobalFunction.SetActiveCarefully(_UIUnit.gameObject,false);
		
		switch (ParentName)
		{
		case "Render Ground": 
			_UIUnit.gameObject.transform.parent = GlobalFunction.RenderGround.transform;
			_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
			break;
		case "Render GroundAlpha": 
			_UIUnit.gameObject.transform.parent = GlobalFunction.RenderSky.transform;
			_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
			break;
		case "Render RootAlpha":
			_UIUnit.gameObject.transform.parent = GlobalFunction.RenderLight.transform;
			_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
			break;
		case "Render Root":
			_UIUnit.gameObject.transform.parent = GlobalFunction.RenderRoot.transform;
			_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
			break;
		case "Render Root2":
			_UIUnit.gameObject.transform.parent = GlobalFunction.RenderRootTop.transform;
			_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
			break;
		default:
		break;
		}
		
		GlobalFunction.SetActiveCarefully(_UIUnit.gameObject,Active);
	}
	
	public virtual void Destroy()
	{
		DeRegister();
		
		// After this, Depth reads 0, ViewPosition becomes 0 and AnimeUpdate does nothing, since
		// each checks for a null sprite.
		if(_UIUnit != null)
			GameObject.Destroy(_UIUnit.gameObject);
		_UIUnit = null;
	}
	
	public virtual void Update()
	{
		if(!DontAnimeupdate)
		{
			AnimeUpdate();
		}
		ColorUpdate();
		ViewPositionUpdate();
	}
	
	private void AnimeUpdate()
	{
		// Nothing animates until an Init overload has found an atlas.
		if(!_IsInited) 
			return;
		if(_UIUnit == null)
			return;
		
		if(GlobalFunction.RenderFrameCount < _NextTime)
			return;
		
		// The index is advanced first and then checked; a frame with ImageID 0, or the end of the
		// array, ends the action.
		_NowFrame++;
		
		if(_ActionData.ID != 0)
		{

			if( (_NowFrame < _ActionData.ActionFrame.Length) && ( _ActionData.ActionFrame[_NowFrame].ImageID != 0 ))
			{
				// Example: with RenderFrameCount 100 and FrameTime 5 for the new frame, the next
				// advance is due at 105.
				_NextTime = GlobalFunction.RenderFrameCount + _ActionData.ActionFrame[_NowFrame].FrameTime;
				SetActionTexture();
				return;	
			}
			
			// Loop type 0 wraps to frame 0; any other type falls through to the default action
			// below.
			if(_LoopType == 0)
			{
				_NowFrame = 0;
				_NextTime = GlobalFunction.RenderFrameCount + _ActionData.ActionFrame[_NowFrame].FrameTime;
				SetActionTexture();
				return;	
			}
		}
			
		// Restarts the default action as a loop. Example: right after Init(NPCID, ...) the loop
		// type is still 1, so the default action plays once. This call then passes SetAction's
		// same-action check because the loop type differs, and the action loops from then on.
		if(_DefaultActionData.ID != 0)
		{
			SetAction (_DefaultActionData.ActionID,_Direction,0);
			return;
		}
		
		// Reached only when no default action exists, as after Init(string), so the single sprite
		// is put back.
		if(!string.IsNullOrEmpty(_DefaultTexture))
			_UIUnit.spriteName = _DefaultTexture;
			
	}
	
	private void ColorUpdate()
	{
		if(isLighted)
		{
			// Each period of ColorChangeTime seconds flips the direction. Within a period the
			// factor falls from 1 to 0, so each Lerp moves from its second color toward its first.
			// For a 2 second period, 0.5 s in, the factor is 0.75.
			if(Time.time > NextChangeTime)
			{
				NextChangeTime = Time.time + ColorChangeTime;
				isColorUpward = !isColorUpward;
			}
			
			if(isColorUpward)
				UIUnit.color = Color.Lerp(FirstColor,NextColor,(NextChangeTime - Time.time)/ColorChangeTime);
			else
				UIUnit.color = Color.Lerp(NextColor,FirstColor,(NextChangeTime - Time.time)/ColorChangeTime);
		}
	}
	
	private void ViewPositionUpdate()
	{
		if(_UIUnit == null)
		{
			_ViewPosition = 0;
			return;
		}		
		// World x plus y as one number; a sprite at (3, 2) gives 5.
		_ViewPosition = _UIUnit.gameObject.transform.position.x + _UIUnit.gameObject.transform.position.y;
	}
	
	protected void SetAtlasByTexture(string TextureName,UIWidget.Pivot Pivot)
	{
		UIAtlas atlas = Main.TextureManager.GetAtlasFromTexture(TextureName);
		// If the texture is in no atlas, the sprite and _IsInited are left as they were.
		if(atlas == null)
		{
			return;
		}
		_UIUnit.atlas = atlas;
		_UIUnit.spriteName = TextureName;
		// Resizes the sprite to its native pixel size before the pivot is set.
		_UIUnit.MakePixelPerfect();
		
		_UIUnit.pivot = Pivot;
		
		_IsInited = true;	
	}
	

	private void SetActionTexture()
	{
		SetActionTexture(false);
	}
	private void SetActionTexture(bool CheckAtlas)
	{
		if(!_IsInited)
			return;
		// Example: texture name npc, action ID 2, direction 3 and image 5 give npc_MOVE_RB_5.
		string TextureName = string.Format("{0}_{1}_{2}_{3}", _TextureName,_ActionName,_DirectionName,_ActionData.ActionFrame[_NowFrame].ImageID);
		// Without CheckAtlas, the name must be in the atlas the sprite already holds. With it, the
		// atlas is looked up, and a missing one leaves the sprite unchanged.
		if (CheckAtlas)
		{
			UIAtlas atlas = Main.TextureManager.GetAtlasFromTexture(TextureName);
			if (atlas == null)
			{
				return;
			}
			_UIUnit.atlas = atlas;
			_UIUnit.spriteName = TextureName;
		}else{
			_UIUnit.spriteName = TextureName;
		}
		
		if (_AutoSize)
		{
			_UIUnit.MakePixelPerfect();
			// MakePixelPerfect resets the scale to the sprite's native size, so the ratio is
			// applied again on every frame change. Any scale set from outside, including the
			// mirror, is reset here, so the mirror for directions 2 and 3 is applied again.
			_UIUnit.cachedTransform.localScale = Vector3.Scale(_UIUnit.cachedTransform.localScale, _AutoSizeRatio);
			if(_Direction == 2 || _Direction == 3)
				_UIUnit.cachedTransform.localScale = new Vector3(-Mathf.Abs(_UIUnit.cachedTransform.localScale.x), _UIUnit.cachedTransform.localScale.y, _UIUnit.cachedTransform.localScale.z);
		}
	}
	////////////////////////////
	
	public void Init(string TextureName)//只有一帧需要的，比如title上的menu。
	{
		Init(TextureName, UIWidget.Pivot.Bottom);
	}
	public void Init(string TextureName,UIWidget.Pivot Pivot)//只有一帧需要
	{
		SetAtlasByTexture(TextureName,Pivot);
		if(!_IsInited)
			return;
		
		// Stored only on success; AnimeUpdate shows it again whenever no default action exists.
		_DefaultTexture = TextureName;		
	}
	
	public void Init(byte NPCID, byte DefaultAction)// 動画のテクスチャーと指定のアクションとフレーム数による動画をセットするのを二つの部分に分けた。
	{
		Init(NPCID, DefaultAction, UIWidget.Pivot.Bottom);
	}
	public void Init(byte NPCID, byte DefaultAction,UIWidget.Pivot Pivot)
	{
		// Missing table rows or an empty first frame return early and leave the earlier state,
		// except that _TextureName is already replaced.
		DataInfo di = Main.TableManager.GetDataInfo(NPCID);
		if(di.ID == 0)
			return;
	
		_TextureName = di.TextureName;
		_DefaultActionData = Main.TableManager.GetActionData(NPCID, DefaultAction);
		if(_DefaultActionData.ID == 0)
			return;
		if(_DefaultActionData.ActionFrame[0].ImageID == 0)
			return;
		// The default action becomes the current one from frame 0. _NextTime is left as it is, so
		// on a new object the first AnimeUpdate already moves to frame 1.
		_ActionData = _DefaultActionData;
		_NowFrame = 0;
		
		string TextureName = string.Format("{0}_{1}_{2}_{3}", _TextureName,_ActionName,_DirectionName,_DefaultActionData.ActionFrame[_NowFrame].ImageID);
		Init(TextureName,Pivot);
		
		// A missing atlas clears both actions and the default texture, so AnimeUpdate has nothing
		// to play. This happens only when no earlier Init succeeded, since SetAtlasByTexture never
		// clears _IsInited.
		if(!_IsInited)
		{
			_DefaultActionData = new ActionData();
			_DefaultActionData.Init();
			_ActionData = new ActionData();
			_ActionData.Init();
			_DefaultTexture = string.Empty;
		}
	}
	/// <summary>
	/// These overloads play the action once with loop type 1 and then return to the default action.
	/// </summary>
	public void SetAction(byte Action)
	{
		SetAction(Action, _Direction , 1);
	}
	
	public void SetAction(byte Action,byte Direction)
	{
		SetAction(Action, Direction , 1);
	}
	
	public void SetAction(byte Action,byte Direction, byte LoopType)
	{
		SetAction(false, Action,Direction, LoopType);
	}
	public void SetAction(bool CheckAtlas, byte Action,byte Direction, byte LoopType)
	{
		// Repeating the same action, direction and loop type does not restart the animation.
		if(_ActionData.ActionID == Action && _LoopType == LoopType && _Direction == Direction)
			return;
		
		// Actions are looked up for the NPC of the default action, so an NPC Init must come first.
		// A failed lookup returns but has already replaced _ActionData, so the next due
		// AnimeUpdate falls back to the default action.
		_ActionData = Main.TableManager.GetActionData(_DefaultActionData.NPCID,Action);
		if(_ActionData.ID == 0)
			return;
		_NowFrame = 0;
		_NextTime = GlobalFunction.RenderFrameCount + _ActionData.ActionFrame[_NowFrame].FrameTime;
		_Direction = Direction;
		_LoopType = LoopType;
		
		
		// Flips only the sign of x and keeps its size; with AutoSize on, SetActionTexture rebuilds
		// the scale and mirrors again.
		if(_Direction == 2 || _Direction == 3)
		{
			Vector3 CurrentScale = _UIUnit.cachedTransform.localScale;
			_UIUnit.cachedTransform.localScale = new Vector3(-Mathf.Abs(CurrentScale.x), CurrentScale.y, CurrentScale.z);
		}else{
			Vector3 CurrentScale = _UIUnit.cachedTransform.localScale;
			_UIUnit.cachedTransform.localScale = new Vector3(Mathf.Abs(CurrentScale.x), CurrentScale.y, CurrentScale.z);
		}
		SetActionTexture(CheckAtlas);
	}
	
	/// <summary>
	/// Takes effect at the next animation frame with AutoSize on, since only SetActionTexture
	/// applies the ratio; the last call among SetGeneral, SetDragon and SetRoleSize wins.
	/// </summary>
	public void SetGeneral (bool adjust)
	{
		if (adjust){
			_AutoSizeRatio = new Vector3(1.5f, 1.5f, 1.0f);
		} else{
			_AutoSizeRatio = Vector3.one;
		}
	}
	
	public void SetDragon (bool adjust)
	{
		if (adjust){
			_AutoSizeRatio = new Vector3(1.3f, 1.3f, 1.0f);
		} else{
			_AutoSizeRatio = Vector3.one;
		}
	}

	public void SetRoleSize (float Size)
	{
		// z stays 1, so only width and height change.
		_AutoSizeRatio = new Vector3(Size, Size, 1.0f);
	}
}
