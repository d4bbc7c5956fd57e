/*
 * Holds small Unity helpers. mAnimation plays named clips and relays numbered events by message.
 * mLoopOption scrolls a long data list through a fixed set of recycled grid cells: UpdateSource
 * copies the list and decides whether dragging is allowed, drags move the grid, BorderCheck shifts
 * it back one cell when it crosses a limit and changes firstRow, and the setter of firstRow
 * rebinds the cells through myShell.GetData.
 */
using UnityEngine;
using System.Collections.Generic;

public class mAnimation : MonoBehaviour
{
    public AnimationClip[] AnimationList;
    public List<AnimationEvent> EventList = new List<AnimationEvent>();
    Animation _mAni;
    Animation mAni
    {
        // Looks the Animation component up on every access and adds one if the object has none.
        get
        {
            _mAni = gameObject.GetComponent<Animation>();
            if (_mAni == null)
            {
                _mAni = gameObject.AddComponent<Animation>();
            }
            return _mAni;
        }
    }

    public void AddEvent(GameObject vTar, string vMethod)
    {
        AnimationEvent myEvent = new AnimationEvent(vTar, vMethod);

        // AnimationEvent does not override Equals, so existing entries are matched on target and
        // method.
        if (!EventList.Exists(e => e.Target == myEvent.Target && e.Method == myEvent.Method))
            EventList.Add(new AnimationEvent(vTar, vMethod));
    }

    public void Play(string vName)
    {
        AnimationClip _tmpClip = mAni.GetClip(vName);

        // A clip is added the first time its name is requested; later calls reuse it.
        if (_tmpClip == null)
            mAni.AddClip(FindAnimation(vName), vName);
        // Stopping first makes the clip restart even if it is already playing.
        mAni.Stop();
        mAni.Play(vName);
    }

    /// <summary>
    /// Linear search by clip name; returns null when no clip matches.
    /// </summary>
    AnimationClip FindAnimation(string vName)
    {
        for (int i = 0; i < AnimationList.Length; i++)
        {
            if (AnimationList[i].name == vName)
                return AnimationList[i];
        }
        return null;
    }

    /// <summary>
    /// Indices at or past the end of EventList are ignored; otherwise the stored method name is
    /// sent to the stored target.
    /// </summary>
    public void EventApply(int vId)
    {
        if (vId >= EventList.Count) return;

        AnimationEvent AEvent = EventList[vId];

        AEvent.Target.SendMessage(AEvent.Method);
    }
}

[System.Serializable]
public class AnimationEvent
{
    public GameObject Target;
    public string Method;

    public AnimationEvent(GameObject vTar, string vMethod)
    {
        Target = vTar;
        Method = vMethod;
    }
}

public class mLoopOption : MonoBehaviour
{
    public delegate void delegateOnUpdate(int line);
    public enum DirectFormat { Horizontal, Verical };
    public DirectFormat DragDirect;
    public int ShellCount = 0;
    List<GameObject> ListShell = new List<GameObject>();
    /// <summary>
    /// Cell spacing along the drag axis; zero makes Awake take it from the grid's cell size.
    /// </summary>
    public float CellGap = 0;
    public float Deviation = 0;
    public float ForceDecay = 0.1f;
    public bool isDragable = false;
    public bool Reset = false;
    Vector3 StartPos;
    Vector2 force;
    /// <summary>
    /// Drag limits: horizontal is (start x, start x + CellGap); vertical is (start y + CellGap,
    /// start y), so x is the upper limit there.
    /// </summary>
    Vector2 Range;

    Transform group;
    UIGrid mGrid;
    /// <summary>
    /// RowMin stays at its default 0; RowMax is the largest firstRow and is set in UpdateSource.
    /// </summary>
    int CellCount, RowMin, RowMax;
    int _firstRow = 0;

    int firstRow
    {
        get { return _firstRow; }
        set
        {
            _firstRow = value;
            UpdateOption();
        }
    }

    public List<object> ListData;

    public delegateOnUpdate OnUpdate;

    /// <summary>
    /// Clones the first cell under the grid one per call until ListShell reaches ShellCount, then
    /// refreshes CellCount and repositions the grid. Example: 4 children and ShellCount 6 give two
    /// clones and CellCount 6.
    /// </summary>
    void ResetOption()
    {
        //檢查是不是少了物件
        if (ListShell.Count < ShellCount)
        {
            GameObject _tmp = Instantiate(ListShell[0].gameObject) as GameObject;
            if (_tmp == null)
            {
                Debug.LogError("地方的mLoopOption需要Shell");
                return;
            }

            _tmp.transform.parent = mGrid.transform;
            _tmp.transform.localScale = Vector3.one;

            ListShell.Add(_tmp);

            ResetOption();
            return;
        }

        CellCount = ListShell.Count;
        mGrid.Reposition();
    }

    void Awake()
    {
        mGrid = gameObject.GetComponentInChildren<UIGrid>();
        if (mGrid == null)
        {
            Debug.LogError("需要UI_Grid");
            return;
        }
        group = mGrid.transform;
        StartPos = group.localPosition;
        CellCount = group.childCount;

        if (CellGap == 0)
            CellGap = (DragDirect != DirectFormat.Horizontal) ? mGrid.cellHeight : mGrid.cellWidth;

        if (DragDirect == DirectFormat.Horizontal)
            Range = new Vector2(group.localPosition.x, group.localPosition.x + CellGap);
        else
            Range = new Vector2(group.localPosition.y + CellGap, group.localPosition.y);

        for (int i = 0; i < mGrid.transform.childCount; i++)
        {
            ListShell.Add(mGrid.transform.GetChild(i).gameObject);
        }

        ResetOption();
    }

    public void StopForce()
    {
        force = Vector2.zero;
    }

    public void UpdateSource<vShell, vData>(List<vData> mList) where vShell : myShell
    {
        //若是舊的ListData 比這次要update的mList 那重新定位到最前方
        if (ListData != null)
        {
            // Setting firstRow here rebinds the cells against the previous ListData before the new
            // list replaces it.
            if (mList.Count < ListData.Count)
            {
                firstRow = 0;
                group.localPosition = StartPos;
            }
        }
        //該(後)的總數是不是小於前面顯示的總數 隱藏不滿一排的物體
        if (CellCount - 1 >= mList.Count)
        {
            for (int i = 0; i < CellCount; i++)
            {
                var TmpShell = ListShell[i].GetComponent<vShell>();
                if (TmpShell == null)
                    TmpShell = ListShell[i].AddComponent<vShell>();
                GlobalFunction.SetActiveCarefully(ListShell[i], (i < mList.Count));
            }
            isDragable = false;
            group.localPosition = StartPos;
        }
        else
        {
            for (int i = 0; i < ListShell.Count; i++)
            {
                var TmpShell = ListShell[i].GetComponent<vShell>();
                if (TmpShell == null)
                    TmpShell = ListShell[i].AddComponent<vShell>();
                GlobalFunction.SetActiveCarefully(ListShell[i], true);
            }
            isDragable = true;
        }

        // Largest firstRow that still fills every cell. Example: 20 items and 8 cells give RowMax
        // 12, so the last window shows items 12 to 19.
        RowMax = mList.Count - CellCount;

        ListData = new List<object>();
        for (int i = 0; i < mList.Count; i++)
        {
            ListData.Add(mList[i]);
        }

        UpdateOption();
    }

    /// <summary>
    /// i walks item indices firstRow to firstRow + CellCount - 1, while _Start is the cell index
    /// and advances only when a cell gets data, so data fills the cells from cell 0 in order.
    /// </summary>
    void UpdateOption()
    {
        int _Start = 0;
        if (ListData.Count == 0) return;

        for (int i = firstRow; i < firstRow + CellCount; i++)
        {
            if (ListData.Count + firstRow > i)
            {
                GlobalFunction.SetActiveCarefully(ListShell[_Start], true);
                ListShell[_Start].GetComponent<myShell>().GetData(ListData[i]);
                _Start++;
            }
            else
                GlobalFunction.SetActiveCarefully(ListShell[_Start], false);
        }

        //回傳當下firstLine
        if (OnUpdate != null)
            OnUpdate(firstRow);
    }

    void Update()
    {

        // The stored drag force is applied once per frame and then decayed per axis until both
        // parts are zero.
        if (force != Vector2.zero)
        {
            AddForce(force);
            force = new Vector2(GetNewForce(force.x), GetNewForce(force.y));
        }

        if (Reset)
        {
            Reset = false;
            ResetOption();
        }
    }

    /// <summary>
    /// Moves value toward zero by ForceDecay and snaps to zero below it. Example with 0.1: 0.35
    /// becomes 0.25, then 0.15, then 0 (0.05 snaps). The zero check is needed because Mathf.Sign(0)
    /// is 1.
    /// </summary>
    float GetNewForce(float value)
    {
        if (value == 0) return 0;
        value -= ForceDecay * Mathf.Sign(value);
        if (Mathf.Abs(value) < ForceDecay) return 0;
        return value;
    }

    /// <summary>
    /// The delta moves the grid at once and is kept as the force that Update keeps applying and
    /// decaying.
    /// </summary>
    void OnDrag(Vector2 vForce)
    {
        if (!isDragable) return;

        // move count line.
        force = vForce;

        AddForce(vForce);

    }

    /// <summary>
    /// Keeps only the drag axis and clamps the step to 80% of CellGap, so one step never crosses a
    /// whole cell and BorderCheck needs at most one shift. Example: CellGap 100 limits each step to
    /// ±80.
    /// </summary>
    void AddForce(Vector2 vForce)
    {

        if (DragDirect == DirectFormat.Horizontal)
        {
            vForce.y = 0;

            vForce.x = Mathf.Clamp(vForce.x, -(CellGap * 0.8f), (CellGap * 0.8f));
        }
        else
        {
            vForce.x = 0;

            vForce.y = Mathf.Clamp(vForce.y, -(CellGap * 0.8f), (CellGap * 0.8f));
        }

        group.localPosition = new Vector3(group.localPosition.x + vForce.x, group.localPosition.y + vForce.y, 0);
        BorderCheck(vForce);
    }

    /// <summary>
    /// Past a limit, the grid jumps back one CellGap and firstRow changes by one, so the rebound
    /// cells show the next or previous item where the old one stood. At RowMax or RowMin the grid
    /// is pinned to the limit instead.
    /// </summary>
    void BorderCheck(Vector2 vForce)
    {

        if (DragDirect == DirectFormat.Horizontal)
        {

            // Example: start x 0, CellGap 100, position -30 becomes 70 and firstRow goes up by
            // one.
            if (group.localPosition.x < Range.x)
            {
                // reset Row.
                if (firstRow != RowMax)
                {
                    group.localPosition = new Vector3(group.localPosition.x + CellGap, group.localPosition.y, group.localPosition.z);

                    firstRow++;

                }
                else
                    group.localPosition = new Vector3(Range.x, group.localPosition.y, group.localPosition.z);
            }
            else
            {
                if (group.localPosition.x > Range.y)
                {
                    if (firstRow != RowMin)
                    {
                        group.localPosition = new Vector3(group.localPosition.x - CellGap, group.localPosition.y, group.localPosition.z);
                        firstRow--;

                    }
                    else
                        group.localPosition = new Vector3(Range.y, group.localPosition.y, group.localPosition.z);
                }
            }
        }
        else
        {

            if (group.localPosition.y > Range.x + Deviation)
            {
                // reset Row.
                if (firstRow != RowMax)
                {
                    group.localPosition = new Vector3(group.localPosition.x, group.localPosition.y - CellGap, group.localPosition.z);

                    firstRow++;

                }
                else
                    group.localPosition = new Vector3(group.localPosition.x, Range.x + Deviation, group.localPosition.z);
            }
            else
            {
                if (group.localPosition.y < Range.y)
                {
                    if (firstRow != RowMin)
                    {
                        group.localPosition = new Vector3(group.localPosition.x, group.localPosition.y + CellGap, group.localPosition.z);
                        firstRow--;

                    }
                    else
                        group.localPosition = new Vector3(group.localPosition.x, Range.y, group.localPosition.z);
                }
            }
        }
    }



}

/// <summary>
/// Base component for a cell; subclasses override GetData to show the item bound to them.
/// </summary>
public class myShell : MonoBehaviour
{
    public GameObject Obj;
    void Awake()
    {
        Obj = gameObject;
    }

    public virtual void GetData(object vObj) { }
}
