/*
 * Base for pooled bullets: holds damage and a timer id, cancels that timer on recycle, disable or
 * destroy, and Recycle then passes the object to RecycleEvent if set.
 */
using UnityEngine;

// 子弹基类
public class Bullet : MonoBehaviour 
{
	[HideInInspector]
	public float attackValue;
	[HideInInspector]
	public int tickId;

    // 子弹移动速度，不同的子类移动方式不一定一样
    public float moveSpeed = 0;

    // 回收回调
    public delegate void DeleagateRecycle(GameObject bullet);

	public DeleagateRecycle RecycleEvent;

	// 回收
	public void Recycle()
	{
		Timer.Instance.CancelTimer(tickId);

		// 判断回调
		if (RecycleEvent != null)
		{
			RecycleEvent(gameObject);
		}
	}

	void OnDisable()
	{
		Timer.Instance.CancelTimer(tickId);
	}

	void OnDestroy()
	{
		Timer.Instance.CancelTimer(tickId);
	}
}
