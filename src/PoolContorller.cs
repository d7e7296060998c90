/*
 * Keeps reusable GameObject instances in one queue per prefab name. Register or
 * RegisterNoInstantiate creates the queue, GetObject dequeues and activates an instance, or
 * instantiates a new copy of the stored prefab when the queue is empty, and Recycle enqueues it
 * again and deactivates it. A name maps both to an index into the list of queues and to its source
 * prefab, so all three collections grow together. Instances are parented to whatever transform
 * SetPoolParent last set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 预制技对象池管理
/// 功能1：初始化预制件
/// 功能2：key取预制件
/// 功能3：回收预制件
/// 功能4：关闭预制件
/// </summary>
public class PoolContorller
{
    /// <summary>
    /// 预制件父级
    /// </summary>
    private Transform prefabParent;
    /// <summary>
    /// 队列池
    /// </summary>
    private List<Queue<GameObject>> mListQueuePool = new List<Queue<GameObject>>();
    /// <summary>
    /// 对象名_关键字存储
    /// </summary>
    private Dictionary<string, GameObject> mDicObj = new Dictionary<string, GameObject>();
    /// <summary>
    /// 存储对象名称和在List里的动态
    /// </summary>
    private Dictionary<string, int> mDicNameInIndex = new Dictionary<string, int>();

    /// <summary>
    /// Set true by either register method and false by ClearPool. While it is false, GetObject
    /// returns null, Recycle does nothing and IsRegister returns false.
    /// </summary>
    private bool isPoolClear = false;

    /// <summary>
    /// 设置对象池的挂载节点
    /// </summary>
    public void SetPoolParent(Transform parent)
    {
        prefabParent = parent;
    }

    /// <summary>
    /// 注册对象池
    /// 在游戏初始化的时候所有预制件注册进队列池
    /// </summary>
    /// <param name="prefab">预制件</param>
    /// <param name="count">预制件数量</param>
    public void Register(GameObject prefab, int count = 0, bool positionOri = false)
    {
        // A count of 0 becomes 1, so at least one instance is queued, and registering the same
        // name twice makes Dictionary.Add throw ArgumentException.
        isPoolClear = true;
        Queue<GameObject> queuePrefab = new Queue<GameObject>();
        if (count == 0)
        {
            count = 1;
        }
        for (int i = 0; i < count; i++)
        {
            GameObject objItem = GameObject.Instantiate(prefab);
            // Instantiate gives the copy a "(Clone)" suffix, and Recycle finds the queue by
            // obj.name, so the prefab name is restored here.
            objItem.name = prefab.name;
            objItem.transform.SetParent(prefabParent, positionOri);
            // The same flag both keeps the world position when reparenting and decides whether the
            // new instances start active.
            objItem.SetActive(positionOri);

            queuePrefab.Enqueue(objItem);
        }
        mListQueuePool.Add(queuePrefab);
        mDicNameInIndex.Add(prefab.name, mListQueuePool.Count - 1);
        mDicObj.Add(prefab.name, prefab);
    }

    /// <summary>
    /// 不需要实例化进队列
    /// </summary>
    public void RegisterNoInstantiate(GameObject prefab, int count = 0, bool positionOri = false)
    {
        isPoolClear = true;
        Queue<GameObject> queuePrefab = new Queue<GameObject>();
        prefab.transform.SetParent(prefabParent, positionOri);
        prefab.SetActive(positionOri);

        // The passed object itself is queued, so the first GetObject hands out that exact object
        // and later calls clone it.
        queuePrefab.Enqueue(prefab);

        mListQueuePool.Add(queuePrefab);
        mDicNameInIndex.Add(prefab.name, mListQueuePool.Count - 1);
        mDicObj.Add(prefab.name, prefab);
    }

    /// <summary>
    /// 获取对象方法
    /// </summary>
    /// <param name="objName">索引 预制件名称</param>
    /// <returns></returns>
    public GameObject GetObject(string objName , bool positionOri = false)
    {
        if (!isPoolClear)
        {
            return null;
        }
        if (!mDicNameInIndex.ContainsKey(objName))
        {
            Debug.Log("对象池中没有注册此对象");
            return null;
        }
        GameObject obj;
        int index = mDicNameInIndex[objName];//获取key对应的队列
        Queue<GameObject> queue = mListQueuePool[index];
        if (queue.Count > 0)
        {
            obj = queue.Dequeue();
            obj.transform.SetParent(prefabParent, positionOri);//将key对应的游戏物体挂载在poolManager底下
        }
        else
        {
            obj = GameObject.Instantiate(mDicObj[objName]);
            obj.name = objName;
            obj.transform.SetParent(prefabParent, positionOri);
        }

        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    ///Recycle 回收利用
    /// </summary>
    /// <param name="obj"> 预制件的物体</param>
    public void Recycle(GameObject obj, bool isParent = false)
    {
        if (!isPoolClear)
        {
            return;
        }
        // An object that was renamed or never registered throws KeyNotFoundException here.
        mListQueuePool[mDicNameInIndex[obj.name]].Enqueue(obj);
        if (isParent)
        {
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
        }
        obj.SetActive(false);
    }

    public bool IsRegister(string objName)
    {
        if (!isPoolClear)
        {
            return false;
        }
        return mDicNameInIndex.ContainsKey(objName);
    }

    /*清空对象池*/
    public void ClearPool()
    {
        // The pooled instances are not destroyed; only the lookup tables are emptied.
        isPoolClear = false;
        mListQueuePool.Clear();
        mDicNameInIndex.Clear();
        mDicObj.Clear();
    }
}
