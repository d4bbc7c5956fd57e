// Stands in for NGUI's UIRect: the cached GameObject and Transform every widget and panel has.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    GameObject mGo;
    Transform mTrans;

    public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
}
