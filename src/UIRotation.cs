/*
 * Spins its transform around the local z axis in FixedUpdate, by a step derived from the span
 * between the from and to angles. Loop style jumps back to the start angle at the end, PingPong
 * reverses direction, and any other style snaps to the end and disables the component. Setting
 * bReset makes the next fixed step move the transform to the start angle for the current direction
 * and re-enable the component instead of rotating.
 */
using UnityEngine;

public class UIRotation : UIBase
{
	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	public Quaternion rotation
	{
		get
		{
			return cachedTransform.localRotation;
		}
		set
		{
			cachedTransform.localRotation = value;
		}
	}

	public void Awake()
	{
		Init();
	}

	private void Init()
	{
	}

	private void FixedUpdate()
	{
		if (bReset)
		{
			OnReset();
			return;
		}
		Vector3 vector = cachedTransform.localEulerAngles;
		vector = new Vector3(vector.x, cachedTransform.localEulerAngles.y, cachedTransform.localEulerAngles.z);
		// Step per fixed update is span times playSpeed times 0.005, negative when clockwise:
		// from.z 0, to.z 90 and playSpeed 1 give -0.45 degrees per step.
		float num = to.z - from.z;
		if (bClockwise)
		{
			vector.z += num * playSpeed * -0.005f;
		}
		else
		{
			vector.z += num * playSpeed * 0.005f;
		}
		cachedTransform.localEulerAngles = vector;
		if (style == UITweener.Style.Loop)
		{
			Vector3 checkAngles = GetCheckAngles();
			if (bClockwise)
			{
				if (cachedTransform.localEulerAngles.z < checkAngles.z)
				{
					cachedTransform.localEulerAngles = from;
				}
			}
			else if (cachedTransform.localEulerAngles.z > checkAngles.z)
			{
				Vector3 localEulerAngles = to;
				localEulerAngles.z = 360f - to.z;
				cachedTransform.localEulerAngles = localEulerAngles;
			}
		}
		else if (style == UITweener.Style.PingPong)
		{
			bool flag = false;
			Vector3 checkAngles2 = GetCheckAngles();
			if (checkAngles2.z > 360f)
			{
				checkAngles2.z = 0f;
			}
			if (bClockwise)
			{
				if (cachedTransform.localEulerAngles.z < checkAngles2.z)
				{
					flag = true;
				}
			}
			else if (cachedTransform.localEulerAngles.z > checkAngles2.z)
			{
				flag = true;
			}
			if (flag)
			{
				bClockwise = !bClockwise;
			}
		}
		else
		{
			Vector3 checkAngles3 = GetCheckAngles();
			if (bClockwise)
			{
				if (cachedTransform.localEulerAngles.z < checkAngles3.z)
				{
					cachedTransform.localEulerAngles = checkAngles3;
					base.enabled = false;
				}
			}
			else if (cachedTransform.localEulerAngles.z > checkAngles3.z)
			{
				Vector3 localEulerAngles2 = to;
				localEulerAngles2.z = 360f - to.z;
				cachedTransform.localEulerAngles = localEulerAngles2;
				base.enabled = false;
			}
		}
	}

	private void OnReset()
	{
		if (bClockwise)
		{
			cachedTransform.localEulerAngles = from;
		}
		else
		{
			Vector3 localEulerAngles = to;
			localEulerAngles.z = 360f - to.z;
			cachedTransform.localEulerAngles = localEulerAngles;
		}
		base.enabled = true;
		bReset = false;
	}

	private Vector3 GetCheckAngles()
	{
		Vector3 localEulerAngles = cachedTransform.localEulerAngles;
		// End threshold on the z angle: clockwise with to.z 90 and playSpeed 1 it is 268, so a
		// rotation starting at 0 wraps to about 359.55 and ends once z falls below 268;
		// counterclockwise with from.z 0 it is 358.
		if (bClockwise)
		{
			localEulerAngles.z = 359f - to.z - playSpeed;
		}
		else
		{
			localEulerAngles.z = 359f - from.z - playSpeed;
		}
		return localEulerAngles;
	}

	public Vector3 from;

	public Vector3 to;

	public UITweener.Style style;

	public bool bReset;

	public float playSpeed = 1f;

	public bool bClockwise = true;

	private Transform mTrans;
}
