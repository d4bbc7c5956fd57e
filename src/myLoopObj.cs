/*
 * Scrolls a row or column of reusable option objects, the children of its first child, by drag,
 * keeping that root between BorderMin and BorderMax. When there are more data items than objects,
 * reaching either border fires OnOffset and shifts the root back by RepeatGap, so the same objects
 * can stand for the next or previous items while FirstIndex tracks the position. Setting DataCount
 * activates only the objects that have data and resets the scroll.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class myLoopObj : MonoBehaviour
{
	private void Awake()
	{
		this.Initialization();
		this.DataCount = 10;
	}

	private void Initialization()
	{
		if (this.Root_Option != null)
		{
			return;
		}
		this.Root_Option = base.transform.GetChild(0);
		this.Obj_Option = this.Root_Option.GetAllChild();
		this.Point_Init = this.Root_Option.localPosition;
	}

	private void OnDrag(Vector2 vforce)
	{
		// TmpBorder falls below BorderMin only when enough objects are unused, and then dragging
		// is ignored.
		if (this.TmpBorder < this.BorderMin)
		{
			return;
		}
		Vector3 a = vforce;
		Vector3 b = (this.DragDirection != myLoopObj.DragDirectionName.Horizontal) ? Vector3.up : Vector3.right;
		a = a.MultipliedBy(b);
		this.Root_Option.localPosition += a;
		this.BorderCheck(this.Root_Option);
	}

	public void Init()
	{
		this.Initialization();
		this.FirstIndex = 0;
		this.MaxIndex = this.DataCount - this.Obj_Option.Length;
		this.Root_Option.localPosition = this.Point_Init;
	}

	public int DataCount
	{
		get
		{
			return this._DataCount;
		}
		set
		{
			this.Initialization();
			this._DataCount = value;
			// Example: 5 objects and DataCount 3 leave two unused, so objects 3 and 4 are
			// deactivated and TmpBorder becomes BorderMax minus two RepeatGaps.
			this.IsRepeat = (this.Obj_Option.Length < this._DataCount);
			this.TmpBorder = this.BorderMax;
			for (int i = 0; i < this.Obj_Option.Length; i++)
			{
				if (!this.IsRepeat && i >= this._DataCount)
				{
					this.TmpBorder -= this.RepeatGap;
				}
				GlobalFunction.SetActiveCarefully(this.Obj_Option[i], i < this._DataCount);
			}
			this.Init();
		}
	}

	public GameObject[] GetOptionS()
	{
		this.Initialization();
		return this.Obj_Option;
	}

	private void BorderCheck(Transform _root)
	{
		bool flag = this.DragDirection == myLoopObj.DragDirectionName.Horizontal;
		// Without repeating, the upper bound is TmpBorder, raised to BorderMin if lower; the other
		// two axes are always reset to 0.
		float num = (this.TmpBorder >= this.BorderMin) ? this.TmpBorder : this.BorderMin;
		if (flag)
		{
			if (this.IsRepeat)
			{
				float x = Mathf.Clamp(_root.localPosition.x, this.BorderMin, this.BorderMax);
				x = this.BorderOffset(x);
				_root.localPosition = new Vector3(x, 0f, 0f);
			}
			else
			{
				_root.localPosition = new Vector3(Mathf.Clamp(_root.localPosition.x, this.BorderMin, num), 0f, 0f);
			}
		}
		else if (this.IsRepeat)
		{
			float num2 = Mathf.Clamp(_root.localPosition.y, this.BorderMin, this.BorderMax);
			num2 = this.BorderOffset(num2);
			_root.localPosition = new Vector3(0f, num2, 0f);
		}
		else
		{
			_root.localPosition = new Vector3(0f, Mathf.Clamp(_root.localPosition.y, this.BorderMin, num), 0f);
		}
	}

	private float BorderOffset(float val)
	{
		// Exact comparison works because Mathf.Clamp returns the bound itself. Without RepeatMode
		// the shift stops at MaxIndex, where the root stays at the border; DataCount 10 with 5
		// objects gives MaxIndex 5.
		if (val == this.BorderMax)
		{
			if (this.OnOffset != null)
			{
				this.OnOffset(true);
			}
			if (!this.RepeatMode)
			{
				if (this.FirstIndex != this.MaxIndex)
				{
					val -= this.RepeatGap;
				}
				this.FirstIndex = Mathf.Clamp(this.FirstIndex + 1, 0, this.MaxIndex);
			}
			else
			{
				val -= this.RepeatGap;
			}
		}
		else if (val == this.BorderMin)
		{
			if (this.OnOffset != null)
			{
				this.OnOffset(false);
			}
			if (!this.RepeatMode)
			{
				if (this.FirstIndex != 0)
				{
					val += this.RepeatGap;
				}
				this.FirstIndex = Mathf.Clamp(this.FirstIndex - 1, 0, this.MaxIndex);
			}
			else
			{
				val += this.RepeatGap;
			}
		}
		return val;
	}

	public myLoopObj.DragDirectionName DragDirection;

	public bool RepeatMode;

	public float BorderMax;

	public float BorderMin;

	public float RepeatGap;

	public DelegateOnOffset OnOffset;

	private Transform Root_Option;

	private int _DataCount;

	private GameObject[] Obj_Option;

	private Vector3 Point_Init;

	private float TmpBorder;

	private bool IsRepeat;

	private int FirstIndex;

	private int MaxIndex;

	public enum DragDirectionName
	{
		Horizontal,
		Vertical
	}
}
