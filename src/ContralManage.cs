/*
 * Handles map camera zoom, camera shake and routing of touch events through one lazily created
 * instance. Mouse-wheel and pinch input change GlobalFunction.MapCameraSize within ZoomInMax and
 * ZoomOutMax, while SetMaxCameraSize snaps the camera in and eases it back out over repeated
 * calls. EventContral drops input during loading, while waiting on the server and in similar
 * states, then dispatches it to the handler for the current game status. ShakeCamera only arms a
 * timer; Update, called each frame, jitters the main camera and puts it back when the time runs
 * out.
 */
using UnityEngine;

/// <summary>
/// (重大造型大更新)描述:重大造型大更新需要在大地图再次加放滑动和放大的限制
/// </summary>
public class ContralManage:IGameReStart {
  const float SHAKECAMERA_TIME = 0.3f;
    const float moveSpeed = 10f;
    private static ContralManage s_Instance;


    public float Zoom; //缩放比例
    private float CameraSizeOlder = 290f;
    public float CameraSizeDefault = GlobalFunction.GetCameraBeginZoom();
    public float ZoomInMax = 290f;
    public float ZoomOutMax = 784f;
    float zoomMove = 290f;
    float ZoomValue = 50f;//放大缩小的滑鼠滚轮值

    public static ContralManage Instance
    {
        get
        {
            if(s_Instance == null)
                s_Instance = new ContralManage();
            return s_Instance;
        }
    }

    public void GameReStart() {
        IsShaking = false;
        _ShakingTimes = 0;
        _CameraOldPos = Vector3.zero;
    }

    bool _MaxSize =  false;
    public bool IsLockTouch =  false;

    public enum ScrollStatus { ZoomIn = 0, ZoomOut = 1 }
    /// <summary>
    /// Zoom is the pinch step used when no delta is given: screen width in inches times 5, so 1080
    /// px at 360 dpi gives 3 × 5 = 15. Where the platform reports dpi 0, the step is 10.
    /// </summary>
    private ContralManage()
    {
		if(Screen.dpi == 0)
			Zoom = 10f;
		else
			Zoom = Screen.width / Screen.dpi * 5; //缩放比例
    }

    //挑案滑鼠滚轮调整视角
    public void ScrollContral(ScrollStatus status)
    {
        Ray ray = GlobalFunction.UICamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Wheel zoom is skipped when a ray from the UI camera at the pointer hits anything
        // selected by layer mask 256.
        if(Physics.Raycast(ray, out hit, 100000, 256)) return;
        float zoom = GlobalFunction.MapCameraSize;
        switch(status)
        {
            // A larger camera size shows more of the map; from size 760, adding 50 gives 810,
            // which is clamped to ZoomOutMax 784.
            case ScrollStatus.ZoomOut: //放大
                zoom += (ZoomValue); if(zoom > ZoomOutMax) zoom = ZoomOutMax;
                break;
            case ScrollStatus.ZoomIn: //缩小
                zoom -= (ZoomValue); if(zoom < ZoomInMax) zoom = ZoomInMax;
                break;
        }
        GlobalFunction.MapCameraSize = zoom;
    }
   
    //设定为预设視界
    public void  SetCameraSizeDefault()
    {
        GlobalFunction.MapCameraSize = CameraSizeDefault;
    }

    public void SetCameraSize(float Size) {
        GlobalFunction.MapCameraSize = Size;
    }

    //双指
    public void PinchContral(bool pinchIn, float pinchDelta = 0f)
    {
        // Deltas above 80 are dropped, and a zero delta falls back to the fixed Zoom step. For
        // example, pinching in by 20 from size 300 gives 280, which is clamped to 290.
        float delta = Mathf.Abs(pinchDelta);
        if(delta > 80f)
            return;

		if(pinchDelta == 0)
			delta = Zoom;


        if(IsLockTouch)
            return;

        if(!pinchIn)
        {
            float zoom = GlobalFunction.MapCameraSize + delta; if(zoom > ZoomOutMax) zoom = ZoomOutMax;
            GlobalFunction.MapCameraSize = zoom;
        }
        else
        {
            float zoom = GlobalFunction.MapCameraSize - delta; if(zoom < ZoomInMax) zoom = ZoomInMax;
            GlobalFunction.MapCameraSize = zoom;
        }
    }

    public bool EventContral(GameObject go, string funcName, object obj)
    {

        // Returns false when the input is swallowed. True means it was passed on, even for
        // statuses with no case below; the Main case returns the scene handler's own result.
        if(Main.GameStatus == EGameStatus.Init) return false;
        if(Main.GameStatus == EGameStatus.Load) return false;
        if(Main.GameStatus == EGameStatus.LightEffect) return false;

        if(Main.NetManage.IsBusy) return false; //正在等候伺服器响应
        //發現寶物特效播放中時，玩家點擊螢幕中止特效流程。
        if(Main.UIManager.UIFoundTreasure != null
            && Main.UIManager.UIFoundTreasure.gameObject.activeSelf)
            return false;


        // While the tutorial lock is on, input that BeginerUICheck claims is consumed here, except
        // when waiting to restart.
        if(Main.GameStatus != EGameStatus.WaitForReStartGame &&
            BeginerManage.Instance.IsLock)
            if(BeginerManage.Instance.BeginerUICheck(go, funcName, obj)) return false;
        switch(Main.GameStatus)
        {
            case EGameStatus.Build:
                BuildingManager.Inst.BuildingEvent(go, funcName, obj);
            break;
            case EGameStatus.Battle:
                Main.FightDataManager.BattleEvent(go, funcName, obj);
            break;
            case EGameStatus.Main:
                return MainSceneManager.Inst.TouchEvent(go, funcName, obj);
            case EGameStatus.VisitCity:
                MainSceneManager.Inst.VisitCityTouchEvent(go, funcName, obj);
            break;
        }
        return true;
    }

    public void SetMaxCameraSize(bool MaxSize)
    {
        // Passing true saves the current size and snaps to ZoomInMax at once. Passing false adds
        // 10 to zoomMove on each call and applies it. _MaxSize stays true until zoomMove passes
        // GetCameraBeginZoom, so the caller must keep calling with false (300, 310, ...); zoomMove
        // then resets to 290.
        if(_MaxSize.Equals(MaxSize)) return;
        if(!MaxSize)
        {
            zoomMove += 10f;
            CameraSizeOlder = zoomMove;
            GlobalFunction.MapCameraSize = CameraSizeOlder;

            if(zoomMove > GlobalFunction.GetCameraBeginZoom())
            {
                zoomMove = 290f;
                _MaxSize = MaxSize;
            }
        }
        else
        {
            CameraSizeOlder = GlobalFunction.MapCameraSize;
            GlobalFunction.MapCameraSize = ZoomInMax;
            _MaxSize = MaxSize;
        }
    }

    Vector3 _CameraOldPos = Vector3.zero;
    bool IsShaking = false;
    float _ShakingTimes = 0f;

    public void ShakeCamera()
    {
        if(Main.FightDataManager.Fight_OnDrag) return;
        IsShaking = true;
        // Stores the end time and the rest position. A new call during a shake takes the current,
        // already offset position as the new rest position.
        _ShakingTimes = Time.time + SHAKECAMERA_TIME;
        _CameraOldPos = GlobalFunction.MainCamera.transform.position;
    }

    public void Update()
    {
        if(!IsShaking) return;
        if(Main.FightDataManager.Fight_OnDrag) return;
        // On expiry the saved position passes through CameraCheckPos before it is restored. While
        // dragging, the shake pauses but its end time keeps running.
        if(_ShakingTimes <= Time.time)
        {
            GlobalFunction.MainCamera.transform.position = GlobalFunction.CameraCheckPos(_CameraOldPos);
            IsShaking = false;
            return;
        }
        // Each frame adds a random offset of up to 5 units in x and in y; z is kept.
        GlobalFunction.MainCamera.transform.position = new Vector3(_CameraOldPos.x + Random.Range(-5f, 5f), _CameraOldPos.y + Random.Range(-5f, 5f), _CameraOldPos.z);
    }
}
