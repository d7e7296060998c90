/*
 * Scene component for the ocean-fishing battle. It shows the fishing view on Awake and removes the
 * mediator when destroyed. It also keeps its own fish pool, with helpers that spawn fish from its
 * fishs list and play a pooled particle that goes back to the pool after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Battle_OceanFishingMgr : MonoBehaviour
{
    private static Battle_OceanFishingMgr instance;
    public static Battle_OceanFishingMgr Instance
    {
        // Unity runs the constructor when it creates the component, and that sets instance. The
        // getter only falls back to a lookup in the scene when no component has been created.
        get { return instance ?? (instance = FindObjectOfType<Battle_OceanFishingMgr>()); }
    }
    /*用于生成鱼，procfish，每条鱼的特定行为*/
    private BufferPool buffer;
    private FishSwimRoute fishSwimRoute;
    /// <summary>
    /// Groups spawned by Generate: fishNum fish each, every one a random prefab from names, all at
    /// speed 2.
    /// </summary>
    public List<OceanFishingProxy.Fish> fishs;
    public Battle_OceanFishingMgr()
    {
        instance = this;
    }
    void Awake()
    {
        UIManager.Instance.ShowUI(UIViewID.OCEANFISHING_VIEW);
    }
    // Use this for initialization
    void Start()
    {

    }
    void Generate()
    {
        const string path = "Prefab/Model/OceanFishing/";
        string cheqiyu = path + "cheqiyu";
        buffer = new BufferPool(Resources.Load<GameObject>(cheqiyu),this.transform, 1);

        string[] fishNames = { "denglongyu", "dianmanyu", "dinianyu", "fangyu", "haigui", "hetun",
        "jianyu", "jinqiangyu", "shayu", "shiziyu", "tianshiyu", "xiaochouyu", "xiaohuangyu" };
        for(int i=0;i<fishNames.Length;i ++)
        {
            string filePath = path + fishNames[i];
            buffer.Register(Resources.Load<GameObject>(filePath));
        }
        foreach (OceanFishingProxy.Fish fish in fishs)
        {
            string[] className = fish.names.ToArray();
            for (int i = 0; i < fish.fishNum; i++)
            {
                int roadNum = Random.Range(0, className.Length);
                GameObject newfish = buffer.GetObject(className[roadNum]);
                FishController enemy = newfish.GetComponent<FishController>();
                enemy.Spline = fishSwimRoute.RemovalRecyclingRoad;
                enemy.Speed = 2;
                enemy.Play();
            }
        }
    }
    /// <summary>
    /// Removing the mediator makes PureMVC call its OnRemove, which cancels the timers and destroys
    /// the view.
    /// </summary>
    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("OCEANFISHING_MEDIATOR");
    }
    /// <summary>
    /// killTime is how long the particle plays before it is recycled into the same pool.
    /// </summary>
    public void PlayPar(float killTime, Vector3 pos)//点击鱼的时候播放死亡粒子
    {
        GameObject par = buffer.GetObject();
        par.transform.position = pos;
        par.GetComponent<ParticleSystem>().Play();
        StartCoroutine(WaitToRun(killTime, () =>
        {
            buffer.Recycle(par);
        }));
    }
    protected IEnumerator WaitToRun(float delayTime, UnityEngine.Events.UnityAction action)
    {
        yield return new WaitForSeconds(delayTime);
        action();
    }
}
