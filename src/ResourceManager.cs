/*
 * Keeps a registry from string IDs to Resources prefab paths and serves instances of those prefabs
 * in two separate ways. Pop and Push run a per-ID stack pool under the PoolRoot child of GameMgr.
 * Pop creates an instance when the stack is empty and records which ID each handed-out object came
 * from. Push uses that record to return the object to its stack. For scene loading, LoadObjSyncOk
 * starts a coroutine that asks LoadingProxy which IDs the scene and mNowLevel need, loads each
 * once asynchronously under SyncResRoot, then sends LOADINGCOMPELETE, after which PopObjSync hands
 * out those single instances; Init must run first because it fills the registry and fetches the
 * proxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// 资源管理(该类未单例模式由于引用Mono所以不直接继承而调用)
/// </summary>
public class ResourceManager
{
    /// <summary>
    /// 对象池父节点
    /// </summary>
    private Transform poolParent;
    /// <summary>
    /// 在项目导入前暂时使用，先通过代码生成资源
    /// </summary>
    public Sprite[] WeaponsSprites;
    /// <summary>
    /// 资源预销毁池父节点
    /// </summary>
    private GameObject cacheSync;
    /// <summary>
    /// 加载界面代理
    /// </summary>
    private LoadingProxy loadingProxy;

    /// <summary>
    /// 同步加载资源父节点
    /// </summary>
    private Transform syncResParent;

    /// <summary>
    /// 当前关卡
    /// </summary>
    public int mNowLevel;

    /// <summary>
    /// enemymanTexture list
    /// </summary>
    public Texture[] texsForEnemyMan;

    /// <summary>
    /// Runs on the first read of Instance, so GameMgr.Instance must already exist; Find with a
    /// plain name only searches direct children, and a missing child leaves the field null.
    /// </summary>
    public ResourceManager() // 构造函数
    {
        // Parent for every pooled instance, both those in use and those waiting in the stacks;
        // ClearResourcePool destroys its children.
        poolParent = GameMgr.Instance.transform.Find("PoolRoot");
        // Parent for the instances made by SyncLoadResources; PushSync destroys its children.
        syncResParent = GameMgr.Instance.transform.Find("SyncResRoot");
        
    }

    private static ResourceManager _instance = null;

    /// <summary>
    ///  m_instance流程
    /// </summary>
    public static ResourceManager Instance
    {
        get
        {
            // Lazy creation with no locking; the constructor's Find calls run on this first read.
            return _instance ?? (_instance = new ResourceManager());
        }
    }

    /// <summary>
    /// 初始化对象池
    /// </summary>
    public void Init()
    {
        // Cached for SyncLoadResources, which calls GetSyncData on it; if no proxy is registered
        // under this name the as-cast leaves null.
        loadingProxy = Facadex.Instance.RetrieveProxy("LOADING_PROXY") as LoadingProxy;
        // No initial count is given, so each call only stores an ID-to-path entry and nothing is
        // loaded until Pop or the sync loader asks for it. A second Init call throws on the first
        // duplicate ID.
        Register("PLANE0", "Prefab/Model/Plane/Plane0");
        Register("PLANE1", "Prefab/Model/Plane/Plane1");
        Register("PLANE2", "Prefab/Model/Plane/Plane2");
        Register("PLANE3", "Prefab/Model/Plane/Plane3");
        Register("PLANE4", "Prefab/Model/Plane/Plane4");
        Register("PLANE5", "Prefab/Model/Plane/Plane5");
        Register("FSModel", "Prefab/Model/FlyingSaucer/FSModel");
        Register("LEAF1", "Prefab/Model/LetterPlay/Leaf1");
        Register("LEAF2", "Prefab/Model/LetterPlay/Leaf2");
        Register("LEAF3", "Prefab/Model/LetterPlay/Leaf3");
        Register("LEAF4", "Prefab/Model/LetterPlay/Leaf4");
        Register("IDIOM_BLUE", "Prefab/Model/IdiomPlay/BlueBorder");
        Register("IDIOM_GREEN", "Prefab/Model/IdiomPlay/GreenBorder");
        Register("IDIOM_PURPLE", "Prefab/Model/IdiomPlay/PurpleBorder");
        Register("IDIOM_RED", "Prefab/Model/IdiomPlay/RedBorder");
        Register("S_BULLET", "Prefab/Model/Bullet/SBullet");
        Register("S_BULLET_BULE", "Prefab/Model/Bullet/SBulletBlue");
        Register("B_BULLET", "Prefab/Model/Bullet/BBullet");
        Register("MISSILE_BULLET", "Prefab/Model/Bullet/Missile");
        Register("NUT_BULLET", "Prefab/Model/Bullet/Pine");
        Register("COMMON_BULLET", "Prefab/Model/Bullet/CommonBullet");
        Register("REAL_BULLET", "Prefab/Model/Bullet/RealBullet");
        Register("FLAT_SCREEN", "Prefab/Effects/FlatScreen");
        Register("BBOOM", "Prefab/Effects/BBoom");
        Register("FSBOMB", "Prefab/Effects/FSBomb");
        Register("LIGHTWEAPHONMISSING", "Prefab/Effects/LightMiss");
        Register("HEAVYIMPACT_NOT_DESTORY", "Prefab/Effects/HeavyImpact_NotDestory");
        Register("HEAVYWEAPHONMISSING", "Prefab/Effects/HeavyMiss");
        Register("PISTOLIMPACT", "Prefab/Effects/PistolImpact");
        Register("MACHINEGUNIMPACT", "Prefab/Effects/MachineGunImpact");
        Register("HEAVYIMPACT", "Prefab/Effects/HeavyImpact");
        Register("PISTOLEMITTER", "Prefab/Effects/MuzzleFlash_Pistol_Emmiter");
        Register("MACHINEGUNEMITTER", "Prefab/Effects/MuzzleFlash_MachineGun_Emmiter");
        Register("MORTAREMITTER", "Prefab/Effects/Heavy_ArtilleryMuzzle_Emmiter");
        Register("HITLEAF", "Prefab/Effects/HitLeaf");
        Register("MOLEHAPPY", "Prefab/Effects/HappyBoom");
        Register("MOLESTUN", "Prefab/Effects/KOParticle");
        Register("FRUITBOOM", "Prefab/Effects/SplashFlatYellow");
        Register("WMBOOM", "Prefab/Effects/SplashRed");
        Register("PICKUPSKULL", "Prefab/Effects/PickupSkull");
        Register("PICKUPSTAR", "Prefab/Effects/PickupStar");
        Register("SHIPBOMB", "Prefab/Effects/3D_FireHit");
        Register("RINGBOMB", "Prefab/Effects/2D_Dead_03");
        Register("BLOODSQUIRT", "Prefab/Effects/Blood_Main");
        Register("BULLETHIT", "Prefab/Effects/BulletHit");
        Register("GETBUFF", "Prefab/Effects/RingBiging");      
        Register("FLY_ROAD_POINT", "Prefab/UI/Battle/PlayPlane/FlyRoadPoint");
        Register("FS_ROAD_POINTS", "Prefab/UI/Battle/FlyingSaucer/FSRoadPoints");
        Register("LEAF_SPointes", "Prefab/UI/Battle/LetterPlay/LeafSPointes");
        Register("BORDER_SPOINTES", "Prefab/UI/Battle/IdiomPlay/IdiomLevelPosition");
        Register("OBTERRAIN", "Prefab/Model/Onboard/TerrianParent");//背景
        Register("TANKOBJ", "Prefab/Model/Onboard/TankParent");
        Register("WARCRAFTOBJ", "Prefab/Model/Onboard/ZSJParent");
        Register("PANZEROBJ", "Prefab/Model/Onboard/PanzerParent");
        Register("ENEMYMAN", "Prefab/Model/Onboard/em1");//敌人
        Register("BATTERY", "Prefab/Model/Onboard/sxj");
        Register("LETTER_MISTAKE", "Prefab/Model/LetterPlay/Mistake");
        Register("IDRIGHT", "Prefab/Model/IdiomPlay/IDRight");
        Register("IDMISTAKE", "Prefab/Model/IdiomPlay/Mistake");
        Register("SCENEPARTS1", "Prefab/Model/PlayBottle/BottleSceneParts/Group1");
        Register("SCENEPARTS2", "Prefab/Model/PlayBottle/BottleSceneParts/Group2");
        Register("SCENEPARTS3", "Prefab/Model/PlayBottle/BottleSceneParts/Group3");
        Register("SCENEPARTS4", "Prefab/Model/PlayBottle/BottleSceneParts/Group4");
        Register("SCENEPARTS5", "Prefab/Model/PlayBottle/BottleSceneParts/Group5");
        Register("SCENEPARTS6", "Prefab/Model/PlayBottle/BottleSceneParts/Group6");
        Register("BOTTLEBIRTHPRE1", "Prefab/Model/PlayBottle/BottleBirthPre1");
        Register("BOTTLEBIRTHPRE2", "Prefab/Model/PlayBottle/BottleBirthPre2");
        Register("BOTTLEBIRTHPRE3", "Prefab/Model/PlayBottle/BottleBirthPre3");
        Register("BOTTLE_BALL", "Prefab/Model/PlayBottle/BottleBall");
        Register("BalloonModel", "Prefab/Model/ShootBalloon/qiqiu");
        Register("UpCollider", "Prefab/Model/ShootBalloon/UpCollider");
        Register("BASKETBALLSCENEPREFAB", "Prefab/Model/Basketball/BasketballScenePrefab");
        Register("BASKETBALLPREAB", "Prefab/Model/Basketball/Basketball");
        Register("MoleModel01", "Prefab/Model/MoleAttack/Mole01");
        Register("MoleModel02", "Prefab/Model/MoleAttack/Mole02");
        Register("MoleModel03", "Prefab/Model/MoleAttack/Mole03");
        Register("MoleModel04", "Prefab/Model/MoleAttack/Mole04");
        Register("MoleModel05", "Prefab/Model/MoleAttack/Mole05");
        Register("MoleModel06", "Prefab/Model/MoleAttack/Mole06");
        Register("MoleModel07", "Prefab/Model/MoleAttack/Mole07");
        Register("MoleModel08", "Prefab/Model/MoleAttack/Mole08");
        Register("SlingShot", "Prefab/Model/MoleAttack/SlingShotNew");
        Register("Apple", "Prefab/Model/FruitShoot/apple");
        Register("Pear", "Prefab/Model/FruitShoot/pear");
        Register("Banana", "Prefab/Model/FruitShoot/banana");
        Register("Pineapple", "Prefab/Model/FruitShoot/pineapple");
        Register("Watermelon", "Prefab/Model/FruitShoot/watermelon");
        Register("Bomb", "Prefab/Model/FruitShoot/bomb");
        Register("SHOTTPRACTICE", "Prefab/Model/ShootPractice/PracticePreab");
        Register("SCENE1", "Prefab/Model/GolfPlay/GolfScene1");
        Register("SCENE2", "Prefab/Model/GolfPlay/GolfScene2");
        Register("SCENE3", "Prefab/Model/GolfPlay/GolfScene3");
        Register("SCENE4", "Prefab/Model/GolfPlay/GolfScene4");
        Register("SCENE5", "Prefab/Model/GolfPlay/GolfScene5");
        Register("SCENE6", "Prefab/Model/GolfPlay/GolfScene6");
        Register("SCENE7", "Prefab/Model/GolfPlay/GolfScene7");
        Register("SCENE8", "Prefab/Model/GolfPlay/GolfScene8");
        Register("SCENE9", "Prefab/Model/GolfPlay/GolfScene9");
        Register("SCENE10", "Prefab/Model/GolfPlay/GolfScene10");
        Register("SCENE11", "Prefab/Model/GolfPlay/GolfScene11");
        Register("SCENE12", "Prefab/Model/GolfPlay/GolfScene12");
        Register("GOLFBAR", "Prefab/Model/GolfPlay/Golfbar");
        Register("SCENE", "Prefab/Model/CastleBattle/Terrain");
        Register("DartOne", "Prefab/Model/PlayDart/DartOne");
        Register("DartTwo", "Prefab/Model/PlayDart/DartTwo");
        Register("DartThree", "Prefab/Model/PlayDart/DartThree");
        Register("DartFour", "Prefab/Model/PlayDart/DartFour");
        Register("DartFive", "Prefab/Model/PlayDart/DartFive");
        Register("DartSix", "Prefab/Model/PlayDart/DartSix");
        Register("MazeScene1", "Prefab/Model/OutOfMaze/Scene1");
        Register("MazeScene2", "Prefab/Model/OutOfMaze/Scene2");
        Register("MazeScene3", "Prefab/Model/OutOfMaze/Scene3");
        Register("MazeScene4", "Prefab/Model/OutOfMaze/Scene4");
        Register("MazeScene5", "Prefab/Model/OutOfMaze/Scene5");
        Register("MazeScene6", "Prefab/Model/OutOfMaze/Scene6");
    }

    /// <summary>
    /// 所有预制件注册映射
    /// </summary>
    private readonly Dictionary<string, string> _resIdPathDict = new Dictionary<string, string>();

    /// <summary>
    /// 预制件池
    /// </summary>
    private readonly Dictionary<string, Stack<GameObject>> _poolDic = new Dictionary<string, Stack<GameObject>>();

    /// <summary>
    /// 已取出对象记录
    /// </summary>
    private readonly Dictionary<GameObject, string> _popedObj = new Dictionary<GameObject, string>();

    /// <summary>
    /// 非池中对象已取出
    /// </summary>
    private readonly Dictionary<GameObject, string> _popedNotPoolObj = new Dictionary<GameObject, string>();

    /// <summary>
    /// 需要同步加载的对象池
    /// </summary>
    private readonly Dictionary<string, Stack<GameObject>> _poolSyncDic = new Dictionary<string, Stack<GameObject>>();

    /// <summary>
    /// 已同步加载出来的对象记录
    /// </summary>
    private readonly Dictionary<GameObject, string> _popedSyncObj = new Dictionary<GameObject, string>();

    /// <summary>
    /// Holds one live instance per ID made by SyncLoadResources; PopObjSync returns that same
    /// instance every time and PushSync empties the map.
    /// </summary>
    private readonly Dictionary<string, GameObject> mSyncObj = new Dictionary<string, GameObject>();

    /// <summary>
    /// 需要加载对象的id和数量
    /// </summary>
    private readonly Dictionary<string, int> _resIdNum = new Dictionary<string, int>();

    /// <summary>
    /// 预制件对象注册(对象id，路径，初始化个数)
    /// </summary>
    /// <param name="id">资源ID</param>
    /// <param name="resPath">资源路径</param>
    /// <param name="initCount">初始数量</param>
    private void Register(string id, string resPath, int initCount = 0)
    {
        // IDs are unique, and registration stops at the first repeat with an ArgumentException.
        if (_resIdPathDict.ContainsKey(id))
        {
            throw new ArgumentException("对象ID已注册,请勿重复注册");
        }
        _resIdPathDict.Add(id, resPath);
        // With the default count of zero only the path is stored, and Pop creates the pool stack
        // later.
        if (initCount <= 0)
        {
            return;
        }
        Stack<GameObject> stackObj = new Stack<GameObject>();
        // Example: initCount 3 loads the prefab three times and pushes three inactive copies at
        // the local origin under poolParent.
        for (int i = 0; i < initCount; i++)
        {
            GameObject obj = Resources.Load<GameObject>(_resIdPathDict[id]);
            GameObject sObj = UnityEngine.Object.Instantiate(obj, poolParent);
            sObj.transform.localPosition = Vector3.zero;
            sObj.SetActive(false);
            stackObj.Push(sObj);
        }
        // Add throws if a stack for this ID already exists.
        _poolDic.Add(id, stackObj);
    }

    /// <summary>
    /// 按id取出对象
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameObject Pop(string id)
    {
        // Only registered IDs can be pooled, and an unknown ID throws instead of returning null.
        if (!_resIdPathDict.ContainsKey(id))
        {
            throw new ArgumentException("对象ID未注册,无法取出");
        }

        Stack<GameObject> stackObj = null;
        GameObject sObj = null;

        //资源池中存在对象则取出,不存在则创建对象池然后加载预制件
        if (!_poolDic.ContainsKey(id))
        {
            // The first Pop for an ID creates its empty stack.
            stackObj = new Stack<GameObject>();
            _poolDic.Add(id, stackObj);
        }
        stackObj = _poolDic[id];
        // An empty stack gets one fresh inactive instance pushed onto it, so the shared pop path
        // below handles both cases the same way.
        if (stackObj.Count <= 0)
        {
            GameObject obj = Resources.Load<GameObject>(_resIdPathDict[id]);
            sObj = UnityEngine.Object.Instantiate(obj, poolParent);
            sObj.transform.localPosition = Vector3.zero;
            sObj.SetActive(false);
            stackObj.Push(sObj);
        }
        // Each popped object is reset to the local origin under its current parent and then
        // activated.
        sObj = stackObj.Pop();
        sObj.transform.localPosition = Vector3.zero;
        sObj.SetActive(true);
        // This object-to-ID record lets Push find the right stack; Push refuses objects that were
        // not popped here.
        _popedObj.Add(sObj, id);
        return sObj;
    }

    /// <summary>
    /// 同步实时加载非池对象
    /// </summary>
    /// <param name="id"></param>
    public string SyncPopNotPool(string id)
    {
        if (!_resIdPathDict.ContainsKey(id))
        {
            throw new ArgumentException("对象ID未注册,无法取出");
        }
        // Only the registered path is returned; loading and instantiating it is left to the
        // caller, and nothing is recorded, so Push will refuse such objects.
        return _resIdPathDict[id];
    }

    /// <summary>
    /// 加载类别
    /// </summary>
    /// <param name="id">标识</param>
    /// <param name="num">个数</param>
    public void LoadObjSync(string id, int num, bool isFirst = false)
    {
        if (!_resIdPathDict.ContainsKey(id))
        {
            throw new ArgumentException("对象ID未注册,无法取出");
        }

        // isFirst starts a fresh request list by dropping the counts stored by earlier calls.
        if (isFirst)
        {
            _resIdNum.Clear();
        }

        // The indexer assignment means a repeated ID overwrites its count instead of throwing.
        // Example: calls (A,2,true), (B,1), (A,5) leave A=5 and B=1.
        _resIdNum[id] =  num;
    }

    public void LoadObjSyncOk(string sceneName)
    {
        // Runs the loader as a coroutine through GameMgr, so this returns before any asset is
        // loaded; the LOADINGCOMPELETE notification signals completion.
        GameMgr.Instance.SetGameCoroutine(SyncLoadResources(sceneName));
    }

    /// <summary>
    /// 多个对象资源同步加载
    /// </summary>
    /// <param name="sceneName"></param>
    private IEnumerator SyncLoadResources(string sceneName)
    {
        //等待一帧数据再加载UI
        yield return new WaitForEndOfFrame();
        // The IDs come from the loading proxy for this scene and the current mNowLevel, so
        // mNowLevel must be set before LoadObjSyncOk. loadingProxy is set by Init.
        string[] resIdNum = loadingProxy.GetSyncData(sceneName, mNowLevel);
        // When there is no list there is nothing to load, but completion is still announced so
        // listeners get the same notification on both paths.
        if (resIdNum == null)
        {
            //请求mediatore发送加载完成的消息
            Facadex.Instance.SendNotification("LOADINGCOMPELETE");
            yield break;
        }

        for (int i = 0; i < resIdNum.Length; i++)
        {
            // IDs that an earlier run already loaded, or that repeat in the list, are skipped, so
            // each ID has at most one instance.
            if (mSyncObj.ContainsKey(resIdNum[i]))
            {
                //如果有则跳过
                continue;
            }

            // An ID that is not registered throws KeyNotFoundException here.
            ResourceRequest request = Resources.LoadAsync(_resIdPathDict[resIdNum[i]]);

            // Polls once per frame until the async load finishes.
            while (!request.isDone)
            {
                yield return null;
            }

            // The as-cast yields null when the asset is not a GameObject. The check below turns
            // that into an ArgumentException, which ends the coroutine before the completion
            // notification.
            mSyncObj[resIdNum[i]] = UnityEngine.Object.Instantiate(request.asset, syncResParent) as GameObject;

            if (mSyncObj[resIdNum[i]] == null)
            {
                throw new ArgumentException("获取对象失败");
            }
            mSyncObj[resIdNum[i]].transform.localPosition = Vector3.zero;
            // The instance is stored inactive, and PopObjSync activates it on request.
            mSyncObj[resIdNum[i]].SetActive(false);
        }

        //请求mediatore发送加载完成的消息
        Facadex.Instance.SendNotification("LOADINGCOMPELETE");
    }

    /// <summary>
    /// Yields one frame at a time until the given request reports done.
    /// </summary>
    private IEnumerator SyncProcessing(ResourceRequest request)
    {
        while(true)
        {
            if (request != null)
            {
                if (request.isDone)
                {
                    yield break;
                }
                else
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// 获取需要同步加载的对象
    /// </summary>
    /// <param name="id"></param>
    public GameObject PopObjSync(string id)
    {
        if (!_resIdPathDict.ContainsKey(id))
        {
            throw new ArgumentException("对象ID未注册,无法取出");
        }

        // For a registered ID that the loader has not produced yet, or that PushSync has released,
        // this returns null instead of throwing.
        if (!mSyncObj.ContainsKey(id))
        {
            return null;
        }

        // No copy is made and nothing is recorded, so every caller shares this instance and Push
        // will not accept it.
        mSyncObj[id].SetActive(true);
        return mSyncObj[id];
    }

    /// <summary>
    /// 释放同步加载的对象
    /// </summary>
    public void PushSync()
    {
        // Drops all references to loaded instances; the loop below destroys the objects
        // themselves.
        _poolSyncDic.Clear();
        _popedSyncObj.Clear();

        mSyncObj.Clear();

        // Destroy is deferred to the end of the frame, so childCount stays constant and indexing
        // by i reaches every child.
        for (int i = 0; i < syncResParent.childCount; i++)
        {
            UnityEngine.Object.Destroy(syncResParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 清除对象池
    /// </summary>
    public void ClearResourcePool()
    {
        // Objects still handed out lose their ID record, so a later Push on them logs and does
        // nothing. They are destroyed below only if they are still children of poolParent.
        _poolDic.Clear();
        _popedObj.Clear();
        // Destroy is deferred, so childCount does not shrink during this loop.
        for (int i = 0; i < poolParent.childCount; i++)
        {
            UnityEngine.Object.Destroy(poolParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 回收对象至预制件池
    /// </summary>
    /// <param name="obj"></param>
    public void Push(GameObject obj)
    {
        // Only objects handed out by Pop and not yet returned are accepted. Anything else,
        // including a second Push of the same object, is logged and ignored.
        if (!_popedObj.ContainsKey(obj))
        {
            Debug.Log("该对象非对象池取出,无法回收" + obj.name);
            return;
        }
        string id = _popedObj[obj];
        // The record is dropped before the liveness check, so a destroyed object is forgotten
        // instead of pooled.
        _popedObj.Remove(obj);
        // Records are cleared together with the stacks, so any object that reaches this point was
        // popped after the last clear and its stack exists.
        Stack<GameObject> stackObj = _poolDic[id];
        // Unity's overloaded bool test is false for a destroyed GameObject, and such an object is
        // not returned to the stack.
        if (obj)
        {
            obj.SetActive(false);
            // Reparents under poolParent without keeping world position, which undoes any
            // reparenting done while the object was in use; localPosition is then zeroed to match
            // a fresh instance.
            obj.transform.SetParent(poolParent, false);    //预制件造成的父节点改变
            obj.transform.localPosition = Vector3.zero;
            stackObj.Push(obj);
        }
    }
}
