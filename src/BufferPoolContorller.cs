/*
 * Pools GameObjects by name, one queue per registered prefab. Registration stores the queue in
 * mListQueuePool, its index in mDicNameInIndex and a template in mDicObj. GetObject takes from
 * that queue or clones the template when it is empty, and Recycle returns an object to the queue
 * found by its current name. A name must be registered before GetObject or Recycle uses it, and an
 * object's name must not change while it is out of the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 对象缓存池
/// </summary>
public class BufferPoolContorller
{
    /// <summary>
    /// 预制体的父级
    /// </summary>
    private Transform prefabParent;

    /// <summary>
    /// 一个列表 每个队列对应一类预制体
    /// </summary>
    private List<Queue<GameObject>> mListQueuePool = new List<Queue<GameObject>>();

    /// <summary>
    /// Maps each name to the template cloned when its queue is empty.
    /// </summary>
    private  Dictionary<string, GameObject> mDicObj = new Dictionary<string,GameObject>();

    /// <summary>
    /// 字典对应名字 索引
    /// </summary>
    private Dictionary<string, int> mDicNameInIndex = new Dictionary<string,int>();
    

    public BufferPoolContorller(Transform parent)
    {
        this.prefabParent = parent;
    }

    /// <summary>
    /// 注册类 预制体什么时候生成 
    /// </summary>
    public void Register(GameObject prefab, int count = 0,bool positionOri = false)
    {
        Queue<GameObject> queuePool = new Queue<GameObject>();
        // The first pooled copy is named after the prefab, so Recycle can find its queue.
        // Registering a name twice throws in Dictionary.Add.
        GameObject obj = GameObject.Instantiate(prefab);       
        obj.name = prefab.name;
        obj.transform.SetParent(prefabParent,positionOri);  
        obj.SetActive(positionOri);


        queuePool.Enqueue(obj);

        mListQueuePool.Add(queuePool);

        //存储 对应的预制体的名字 索引

        mDicNameInIndex.Add(prefab.name, mListQueuePool.Count - 1);

        mDicObj.Add(prefab.name,prefab);

    }

    /// <summary>
    /// 添加
    /// </summary>
    public void RegisterNoInstantiate(GameObject prefab, int count = 0, bool positionOri = false)
    {
        Queue<GameObject> queuePool = new Queue<GameObject>();
        // The passed object itself becomes both the first pooled item and the template, so later
        // clones copy its current state.
        prefab.transform.SetParent(prefabParent, positionOri);
        prefab.SetActive(positionOri);


        queuePool.Enqueue(prefab);

        mListQueuePool.Add(queuePool);

        //存储 对应的预制体的名字 索引

        mDicNameInIndex.Add(prefab.name, mListQueuePool.Count - 1);

        mDicObj.Add(prefab.name, prefab);

    }

    /// <summary>
    /// 从池里面拿预制体
    /// </summary>
    public GameObject GetObject(string objName,bool positionOri=false,bool objBool=true)
    {
        GameObject proObj;
        // Throws KeyNotFoundException for a name that was never registered.
        int index = mDicNameInIndex[objName];
        Queue<GameObject> queuePool = mListQueuePool[index];
        if (queuePool.Count > 0)
        {
            proObj = queuePool.Dequeue();
            proObj.transform.SetParent(prefabParent, positionOri);
        }
        else
        {
            proObj = GameObject.Instantiate(mDicObj[objName]);
            // Renaming the clone to the key strips Unity's "(Clone)" suffix, which would otherwise
            // make Recycle's lookup fail.
            proObj.name = objName;                        
            proObj.transform.SetParent(prefabParent, positionOri);                     
        }
        proObj.SetActive(objBool);
        return proObj;
    }
    /// <summary>
    /// 获取生成池的父物体
    /// </summary>
    public Transform GetPoolParent()
    {
        return this.prefabParent;
    }
    /// <summary>
    /// 回收
    /// </summary>
    public void Recycle(GameObject obj,bool isParent=false)
    {
        // When true, local position and rotation are reset to zero. The object is not reparented.
        if (isParent)
        {
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
        }

       // Looks up the queue by obj.name, so a renamed object throws here.
       mListQueuePool[mDicNameInIndex[obj.name]].Enqueue(obj);

       obj.SetActive(false);
    }
}
