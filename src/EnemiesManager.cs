/*
 * Keeps a pool of enemy bullets and tracks which ones are currently out. GetBullet takes a bullet
 * from the pool and records it. RecycleBullet cancels that bullet's timer, stops its physics and
 * returns it to the pool, and OnDestroy does the same for every bullet still out. The pool is
 * created in Start, so bullets can only be requested after Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemiesManager : MonoBehaviour
{
    private static EnemiesManager instance;
    /// <summary>
    /// 子弹缓冲池
    /// </summary>
    private BufferPool bulletPool;
    /// <summary>
    /// 所有实例化出来的子弹的链表
    /// </summary>
    private List<GameObject> InstaniateBullets = new List<GameObject>();
    private EnemiesManager()
    {
        instance = this;
    }
    public static EnemiesManager Instance
    {
        get
        {
            // Returns the most recent instance whose constructor ran, because the constructor
            // itself stores instance.
            return instance ?? (instance = new EnemiesManager());
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        bulletPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/Bullet/SBullet"), transform, 1);
    }

    public GameObject GetBullet()
    {
        GameObject temp = bulletPool.GetObject();
        InstaniateBullets.Add(temp);
        return temp;
    }

    public void RecycleBullet(GameObject go)
    {
        // Bullets not in the list skip the timer cancel and physics reset, but they are still
        // handed back to the pool.
        if (InstaniateBullets.Contains(go))
        {
            Timer.Instance.CancelTimer(go.GetComponent<Bullet>().tickId);
            go.GetComponent<Rigidbody>().velocity = Vector3.zero;
            go.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            go.GetComponent<Rigidbody>().Sleep();
            InstaniateBullets.Remove(go);
        }
        bulletPool.Recycle(go);
    }

    private void OnDestroy()
    {
        // Each outstanding bullet is reset and returned so no timer callback fires for it after
        // this manager is gone.
        foreach (var item in InstaniateBullets)
        {
            Timer.Instance.CancelTimer(item.GetComponent<Bullet>().tickId);
            item.GetComponent<Rigidbody>().velocity = Vector3.zero;
            item.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            item.GetComponent<Rigidbody>().Sleep();
            bulletPool.Recycle(item);
        }
        InstaniateBullets.Clear();
    }
}
