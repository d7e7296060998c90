/*
 * Keeps inactive GameObjects parented under one transform and reuses them instead of instantiating
 * each time. The constructor fills a main queue from a single template. Register then adds further
 * queues, one per extra template, kept in a list and looked up by object name. GetObject takes
 * from a queue or instantiates when it is empty, and Recycle deactivates an object and puts it
 * back in the queue matching its name. Callers must pair each object they get with a Recycle call,
 * because returned objects are not tracked.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 对象池
/// </summary>
public class BufferPool
{
    /// <summary>
    /// 准备一组队列
    /// </summary>
    private List<Queue<GameObject>> Rootpool;
    /// <summary>
    /// Maps an object name to its queue's index in Rootpool; the main pool is always at index 0
    /// once Register has run.
    /// </summary>
    private Dictionary<string, int> DicToIndex;
    /// <summary>
    /// Maps a name to the object cloned when that name's queue is empty; for the main pool this is
    /// the first pooled instance, not the prefab.
    /// </summary>
    private Dictionary<string, GameObject> DicPre = new Dictionary<string, GameObject>();

    /// <summary>
    /// 准备一个队列
    /// </summary>
    private Queue<GameObject> pool;

    private GameObject prefab;

    private Transform prefabParent;



    /// <summary>
    /// 用对象池创建count个对象
    /// </summary>
    /// <param name="obj">模型</param>
    /// <param name="parent">对象父节点</param>
    /// <param name="count">数量</param>
    public BufferPool(GameObject obj, Transform parent, int count)
    {
        prefab = obj;

        //实例化容量大小
        pool = new Queue<GameObject>(count);
        prefabParent = parent;

        //静态池
        GameObject cur = null;
        // With count 0 the loop does not run and the main queue starts empty.
        for (int i = 0; i < count; i++)
        {
            // Only the first entry may reuse the passed object itself; every later entry is a
            // fresh clone.
            if (cur == null)
            {
                //如果是预设体回存
                if (prefab.scene.path == null)
                {
                    cur = GameObject.Instantiate<GameObject>(prefab);
                }
                else
                {
                    cur = prefab;
                }
            }
            else
            {
                cur = GameObject.Instantiate<GameObject>(prefab);
            }
            // Passing false keeps the local transform values rather than the world position.
            cur.transform.SetParent(prefabParent, false);
            cur.SetActive(false);
            pool.Enqueue(cur);
        }
    }

    ~BufferPool()
    {
    }

    /// <summary>
    /// 对象池注册预制体
    /// </summary>
    /// <param name="prefab"></param>
    public void Register(GameObject prefab)
    {
        if (Rootpool == null)
        {
            Rootpool = new List<Queue<GameObject>>();
            DicToIndex = new Dictionary<string, int>();
        }

        //优化动态容器
        if (Rootpool.Count == 0)
        {
            //注册主队列
            Rootpool.Add(pool);
            GameObject main = pool.Peek();
            string objname;
            if (main.name.Contains("(Clone)"))
            {
                int length = "(Clone)".Length;
                // Drops the last seven characters, so "Enemy(Clone)" becomes "Enemy", and renames
                // the object to match.
                objname = main.name.Remove(main.name.Length - length, length);
                main.name = objname;
            }
            else
            {
                objname = main.name;
            }
            DicToIndex.Add(objname, 0);
            DicPre.Add(objname, main);
        }


        //1.克隆预制体
        var queue = new Queue<GameObject>();
        //如果是预设注册回存
        GameObject clone;
        if (prefab.scene.path == null)
        {
            clone = GameObject.Instantiate<GameObject>(prefab);
        }
        else
        {
            clone = prefab;
        }
            
        clone.transform.SetParent(prefabParent, false);
        clone.SetActive(false);
        queue.Enqueue(clone);



        //2.加入容器中
        Rootpool.Add(queue);
        // For example, the first Register call puts the main queue at index 0, so this template's
        // queue gets index 1.
        int index = Rootpool.Count - 1;
        // Dictionary.Add throws if this name is already registered.
        DicToIndex.Add(prefab.name, index);
        DicPre.Add(prefab.name, prefab);
    }

    /// <summary>
    /// 获取对象
    /// </summary>
    public GameObject GetObject()
    {
        GameObject cur = null;
        if (pool.Count > 0)
        {
            //取出一个对象
            cur = pool.Dequeue();
            cur.transform.SetParent(prefabParent, false);
        }
        else
        {
            // Instantiated objects are not counted anywhere; the queue only grows again through
            // Recycle.
            cur = GameObject.Instantiate<GameObject>(prefab);
            cur.transform.SetParent(prefabParent, false);
        }
        cur.SetActive(true);
        return cur;
    }


    /// <summary>
    /// 获取带着名称的对象
    /// </summary>
    public GameObject GetObject(string objName)
    {
        // Names that were never registered are logged and give null.
        if (DicToIndex == null || !DicToIndex.ContainsKey(objName)) {
            Debug.Log(objName + "is null!");
            return null;
        }
        int index = DicToIndex[objName];
        var queue = Rootpool[index];
        GameObject cur;
        if (queue.Count>0)
        {
            //取出一个对象
            cur = queue.Dequeue();
            cur.transform.SetParent(prefabParent, false);
        }
        else
        {
            cur = GameObject.Instantiate<GameObject>(DicPre[objName]);
            cur.transform.SetParent(prefabParent, false);
        }
        cur.SetActive(true);
        return cur;
    }

    /// <summary>
    /// 回存对象
    /// </summary>
    /// <param name="obj">需要回存的对象</param>
    public void Recycle(GameObject obj)
    {
        // Without any Register call, every object goes back to the main queue.
        if (Rootpool == null)
        {
            //旧版本创建
            //回存对象
            obj.SetActive(false);
            pool.Enqueue(obj);
            return;
        }
            

        string name = obj.name;
        //处理以(Clone)名称结尾
        if (obj.name.Contains("(Clone)"))
        {
            int length = "(clone)".Length;
            // Unity appends "(Clone)" to instantiated objects, so "Bullet(Clone)" maps back to the
            // "Bullet" key.
            name = obj.name.Remove(obj.name.Length - length, length);
        }

        obj.SetActive(false);
        // An object with an unknown name is deactivated but left out of every queue.
        if (DicToIndex.ContainsKey(name))
        {
            int index = DicToIndex[name];
            var queue = Rootpool[index];
            queue.Enqueue(obj);
        }
    }


}
