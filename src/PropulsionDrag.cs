/*
 * Moves the map camera from touch input in three ways: direct panning that follows a drag, edge
 * scrolling while dragging a building or a road, and an inertial glide after a quick flick. A
 * single lazily created instance holds the shared state: the last drag position, the flick start
 * point and time, the glide speed and a road-edge target. McStopChk clears the glide and the
 * target and records the start touch, McIT_Init turns a finished flick into a speed, and Update
 * then decays that speed and eases the camera toward any road-edge target. Every touch handler
 * returns early when more than one finger is down.
 */
using UnityEngine;

public class PropulsionDrag : IGameReStart 
{
    /// <summary>
    /// Created on the first read of Instance and kept afterwards; GameReStart resets its fields
    /// instead of replacing it.
    /// </summary>
    private static PropulsionDrag s_Instance;
    
    /// <summary>
    /// A zero vector means there is no drag sample yet, so the next drag call only records the
    /// touch and moves nothing. GameReStart does not clear it.
    /// </summary>
    private Vector2 LastDragTouchPos = new Vector2(0, 0);
    
    /// <summary>
    /// Set by McStopChk; McIT_Init measures the flick duration from it.
    /// </summary>
    private System.DateTime LastMcMoveTime;
    private Vector3 McMovingSpeed;
    private UnityEngine.Vector2 StartTouchPos;
    /// <summary>
    /// Zero means no target, so a target exactly at the origin is never eased toward.
    /// </summary>
    private Vector3 BuildRoadOverMoveTarget;
    
    public PropulsionDrag()
    {
        LastMcMoveTime = System.DateTime.Now;
        McMovingSpeed = new Vector3(0.0f, 0.0f, 0.0f);
        BuildRoadOverMoveTarget = new Vector3(0.0f, 0.0f, 0.0f);
    }
    
    public static PropulsionDrag Instance
    {
        get
        {
            if(s_Instance == null)
                s_Instance = new PropulsionDrag();
            return s_Instance;
        }
    }
    
    /// <summary>
    /// StartTouchPos and LastDragTouchPos are left as they are; only the glide, its timer and the
    /// road-edge target restart.
    /// </summary>
    public void GameReStart()
    {
        LastMcMoveTime = System.DateTime.Now;
        McMovingSpeed = new Vector3(0.0f, 0.0f, 0.0f);
        BuildRoadOverMoveTarget = new Vector3(0.0f, 0.0f, 0.0f);
    }
    
    /// <summary>
    /// The glide runs before the easing, so both can move the camera in the same frame.
    /// </summary>
    public void Update()
    {
        McIT_Working();
        Move_To_BuildRoadOverMoveTarget_Working();
    }
    
    public void MainCameraMove()
    {
        if (Input.touchCount > 1) return;

        if (Vector2.zero == LastDragTouchPos)
        {
            LastDragTouchPos = UICamera.lastTouchPosition;
            return;
        }

        //근접시 드래그시 이동속도 줄이기
        float fMC_Size = Mathf.Max(GlobalFunction.MapCameraSize - 290.0f, 200.0f);

        // Size examples: MapCameraSize 800 gives 510, which doubles the drag; 500 hits the floor
        // of 200, which scales it by 1.25; 650 gives 360, which leaves it unchanged.
        Vector2 _tmp = UICamera.lastTouchPosition - LastDragTouchPos;
        if (fMC_Size > 400.0f)
        {
            _tmp *= 2.0f;
        }
        else if (fMC_Size < 300.0f)
        {
            _tmp *= 1.25f;
        }

        Vector3 pos = GlobalFunction.MainCamera.transform.position;
        // The camera moves against the drag, and each screen axis feeds both map axes through the
        // two change rates.
        GlobalFunction.SetMapCamera(pos.x - _tmp.x * GLOBALCONST.DragXchangeRate - (_tmp.y * GLOBALCONST.DragYchangeRate),
                                    GlobalFunction.MainCamera.transform.position.y + (_tmp.x * GLOBALCONST.DragXchangeRate) - (_tmp.y * GLOBALCONST.DragYchangeRate));
        LastDragTouchPos = UICamera.lastTouchPosition;
    }
    
    public void BuildingCameraMoveWhenDragOver()
    {
        if (Input.touchCount > 1) return;

        // Edge scrolling is skipped while BeginerCheck(99) holds and any of 23, 24 or 25 also
        // holds.
        if (Main.BeginerManager.BeginerCheck(99))
        {
            if (Main.BeginerManager.BeginerCheck(23))
            {
                return;
            }
            if (Main.BeginerManager.BeginerCheck(24))
            {
                return;
            }
            if (Main.BeginerManager.BeginerCheck(25))
            {
                return;
            }
        }

        // Scales the step to frame time, capped at 1. At 50 fps or slower each step is 25.5; at
        // 100 fps (0.01 s) it is 12.75.
        float ChangeRate = Time.deltaTime / 0.02f;

        //화면 가장자리에 근접하면 카메라 이동..
        float posRateX = UICamera.lastTouchPosition.x / Screen.width;
        float posRateY = UICamera.lastTouchPosition.y / Screen.height;

        if (Vector2.zero == LastDragTouchPos)
        {
            LastDragTouchPos = UICamera.lastTouchPosition;
            return;
        }

        Vector2 dragVector = UICamera.lastTouchPosition - LastDragTouchPos;

        if (ChangeRate > 1.0f)
        {
            ChangeRate = 1.0f;
        }

        Vector2 moveVector2 = new Vector2(0.0f, 0.0f);

        // The left and top edges scroll on position alone. The right edge also needs a rightward
        // or still drag, and the bottom edge a downward or still drag, so dragging back out of
        // those edges stops the scroll.
        if (posRateX <= 0.2f)
        {
            moveVector2 -= Vector2.right * 25.5f * ChangeRate;
        }
        else if (posRateX >= 0.75f && dragVector.x >= 0)
        {
            moveVector2 += Vector2.right * 25.5f * ChangeRate;
        }

        if (posRateY <= 0.2f && dragVector.y <= 0)
        {
            moveVector2 -= Vector2.up * 25.5f * ChangeRate;
        }
        else if (posRateY >= 0.75f)
        {
            moveVector2 += Vector2.up * 25.5f * ChangeRate;
        }

        Vector3 pos = GlobalFunction.MainCamera.transform.position;
        GlobalFunction.SetMapCamera(pos.x + moveVector2.x * GLOBALCONST.DragXchangeRate, GlobalFunction.MainCamera.transform.position.y + moveVector2.y * GLOBALCONST.DragYchangeRate);                             
        LastDragTouchPos = UICamera.lastTouchPosition;
    }
    
    public void BuildingCameraMoveWhenBuildRoadOver()
    {
        if (Input.touchCount > 1) return;

        if (Main.BeginerManager.BeginerCheck(99))
        {
            if (Main.BeginerManager.BeginerCheck(23))
            {
                return;
            }
            if (Main.BeginerManager.BeginerCheck(24))
            {
                return;
            }
            if (Main.BeginerManager.BeginerCheck(25))
            {
                return;
            }
        }

        //화면 가장자리에 근접하면 카메라 이동..
        float posRateX = UICamera.lastTouchPosition.x / Screen.width;
        float posRateY = UICamera.lastTouchPosition.y / Screen.height;

        Vector2 moveVector2 = new Vector2(0.0f, 0.0f);
        // Zones are tested in order and the first match wins, so the top band right of centre and
        // the lower right corner take precedence over the plain edge bands. Each match offsets the
        // camera by 400 on one axis.
        if (posRateY > 0.75f && posRateX >= 0.5f)
        {
            moveVector2 += Vector2.right * 80.0f * 5;
        }
        else if (posRateY <= 0.42f && posRateX >= 0.8f)
        {
            moveVector2 -= Vector2.up * 80.0f * 5;
        }
        else if (posRateX <= 0.35f && posRateY <= 0.35f)
        {
            moveVector2 -= Vector2.right * 80.0f * 5; 
        }
        else if (posRateX <= 0.1f && posRateY >= 0.65f)
        {
            moveVector2 += Vector2.up * 80.0f * 5; 
        }
        else if (posRateX <= 0.1f)
        {
            moveVector2 -= Vector2.right * 80.0f * 5;
        }
        else if (posRateX >= 0.75f)
        {
            moveVector2 += Vector2.right * 80.0f * 5;
        }
        else if (posRateY <= 0.35f)
        {
            moveVector2 -= Vector2.up * 80.0f * 5;
        }
        else if (posRateY >= 0.75f)
        {
            moveVector2 += Vector2.up * 80.0f * 5;
        }

        Vector3 pos = GlobalFunction.MainCamera.transform.position;
        // Only sets the goal, keeping the current z. Move_To_BuildRoadOverMoveTarget_Working eases
        // toward it on every Update until McStopChk or GameReStart clears it.
        BuildRoadOverMoveTarget = new Vector3(pos.x + moveVector2.x * GLOBALCONST.DragXchangeRate, pos.y + moveVector2.y * GLOBALCONST.DragYchangeRate, pos.z);
    }

    public void McStopChk()
    {
        if (Input.touchCount > 1) return;

        if (McMovingSpeed.magnitude != 0.0f)
        {
            McMovingSpeed = new Vector3(0.0f, 0.0f, 0.0f);
        }

        if (BuildRoadOverMoveTarget.magnitude != 0.0f)
        {
            BuildRoadOverMoveTarget = new Vector3(0.0f, 0.0f, 0.0f);
        }

        // Baseline for the flick: McIT_Init compares the release touch with StartTouchPos and the
        // current time with LastMcMoveTime.
        StartTouchPos = UICamera.lastTouchPosition;
        LastDragTouchPos = UICamera.lastTouchPosition;
        LastMcMoveTime = System.DateTime.Now;
    }
    
    public void McIT_Init()
    {
        if (Input.touchCount > 1) return;

        // A glide is only started when CurOpenUI_ID is 2 and the menu list's clip panel is not
        // pressed.
        if (Main.UIManager.CurOpenUI_ID != 2) return;
        if (Main.UIManager.UIMenuList != null && Main.UIManager.UIMenuList.bPanel_ClipPress) return;

        System.TimeSpan dt = System.DateTime.Now - LastMcMoveTime;
        // Uses the whole elapsed time in milliseconds. Example: 1.25 s
        // gives 1250, and whole minutes are included.
        float _Delay = (float)dt.TotalMilliseconds;

        // A flick only counts if it ended more than 1 ms and less than 300 ms after McStopChk;
        // slower releases leave the camera still.
        bool IntervalValueOK = (Mathf.Abs(_Delay) > 1.0f && Mathf.Abs(_Delay) < 300.0f);
        if ((Input.touchCount == 1) && (McMovingSpeed == new Vector3(0.0f, 0.0f, 0.0f)))
        {
            if (IntervalValueOK)
            {
                Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Ended)
                {
                    Vector2 dis = StartTouchPos - UICamera.lastTouchPosition;

                    // Axes on which the camera is inside its bound get no glide.
                    Vector3 Vec = new Vector3();
                    if(GlobalFunction.IsMC_InBound_X_Axis() == false)
                        Vec.x = dis.x;

                    if(GlobalFunction.IsMC_InBound_Y_Axis() == false)
                        Vec.y = dis.y;

                    //근접시 드래그시 이동속도 줄이기
                    float fMC_Size = Mathf.Max(GlobalFunction.MapCameraSize - 290.0f, 200.0f);

                    // Example: a 100 px flick over 100 ms at size 200 gives 100*200/1000 = 20. The
                    // same flick over 250 ms gives 8, which the threshold below zeroes.
                    McMovingSpeed = Vec * fMC_Size / (_Delay * 10.0f);
                    
                    //이동속도 클램프시키기..
                    int Clamp_ConditionValue = 80;
                    
                    // Each axis is clamped to -80..80 before small values are dropped.
                    McMovingSpeed.x = Mathf.Max(Clamp_ConditionValue * -1, McMovingSpeed.x);
                    McMovingSpeed.x = Mathf.Min(Clamp_ConditionValue, McMovingSpeed.x);
                    
                    McMovingSpeed.y = Mathf.Max(Clamp_ConditionValue * -1, McMovingSpeed.y);
                    McMovingSpeed.y = Mathf.Min(Clamp_ConditionValue, McMovingSpeed.y);
                    
                    //미세한 이동속도는 무효처리하기..
                    if(Mathf.Abs(McMovingSpeed.x) <= 10.0f)
                        McMovingSpeed.x = 0.0f;
                    
                    if(Mathf.Abs(McMovingSpeed.y) <= 10.0f)
                        McMovingSpeed.y = 0.0f;
                }
            }
        }
    }
    
    public void McIT_Working()
    {
        if (McMovingSpeed == new Vector3(0.0f, 0.0f, 0.0f)) return;
        
        // Decay per second depends on the speed band: below 10 uses 20, between 10 and 50 uses 50,
        // and exactly 10, or 50 and above, use 100.
        float Rate = 100.0f * Time.deltaTime;
        if(McMovingSpeed.magnitude > 0.0f && McMovingSpeed.magnitude < 10.0f)
        {
            Rate = 20.0f * Time.deltaTime;
        }
        else if(McMovingSpeed.magnitude > 10.0f && McMovingSpeed.magnitude < 50.0f)
        {
            Rate = 50.0f * Time.deltaTime;
        }
        else
        {
            Rate = 100.0f * Time.deltaTime;
        }

        // Each axis steps toward zero by Rate without crossing it. A positive value smaller than
        // Rate falls into the second branch and becomes zero.
        if (McMovingSpeed.x >= Rate)
        {
            McMovingSpeed.x = Mathf.Max(McMovingSpeed.x - Rate, 0.0f);
        }
        else if (McMovingSpeed.x <= Rate)
        {
            McMovingSpeed.x = Mathf.Min(McMovingSpeed.x + Rate, 0.0f);
        }
        
        if (McMovingSpeed.y >= Rate)
        {
            McMovingSpeed.y = Mathf.Max(McMovingSpeed.y - Rate, 0.0f);
        }
        else if (McMovingSpeed.y <= Rate)
        {
            McMovingSpeed.y = Mathf.Min(McMovingSpeed.y + Rate, 0.0f);
        }
        
        // Translate uses the camera's own axes. The move per frame is the speed itself, not scaled
        // by frame time.
        GlobalFunction.MainCamera.transform.Translate(McMovingSpeed);
    }
    
    public void Move_To_BuildRoadOverMoveTarget_Working()
    {
        if (BuildRoadOverMoveTarget == new Vector3(0.0f, 0.0f, 0.0f)) return;

        // Covers 10% of the remaining distance on each call, so the approach slows while the
        // target stays set.
        GlobalFunction.MainCamera.transform.position = Vector3.Lerp(GlobalFunction.MainCamera.transform.position, 
            BuildRoadOverMoveTarget, 0.1f);
    }
}
