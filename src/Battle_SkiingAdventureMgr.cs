/*
 * Scene component for the skiing level: in Start it finds ObjPool, SkiRunways and the player's
 * firePoint under its own transform, collects the runway children, registers the scene and opens
 * the skiing view, which in turn creates the mediator that reads these through Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 冰雪奇遇——场景管理 
/// </summary>
public class Battle_SkiingAdventureMgr : MonoBehaviour
{
    [HideInInspector] public GameObject scene;  // 场景
    [HideInInspector] public Transform objPool; // 对象池

    private Transform skiRunwayPar; // 滑雪跑道父对象
    public Transform SkiRunwayPar
    {
        get { return skiRunwayPar; }
    }
    private Transform player;   // 玩家
    private List<Transform> runways = new List<Transform>();    // 滑雪跑道

    public List<Transform> Runways
    {
        get { return runways; }
        set { runways = value; }
    }
    private Transform firePoint;    // 子弹发射点
    public Transform FirePoint
    {
        get { return firePoint; }
    }

    public static Battle_SkiingAdventureMgr Instance
    {
        // The constructor assigns instance, so the component Unity creates for the scene becomes
        // Instance.
        get { return instance ?? (instance = new Battle_SkiingAdventureMgr()); }
    }

    private static Battle_SkiingAdventureMgr instance;

    public Battle_SkiingAdventureMgr()
    {
        instance = this;
    }

    private void Start()
    {
        scene = gameObject;
        objPool = transform.Find("ObjPool");
        skiRunwayPar = transform.Find("SkiRunways");
        player = transform.Find("MainCamera/huaxuewawa");
        firePoint = player.Find("firePoint");
        // Runways are added in hierarchy order; the mediator later reorders this same list as it
        // moves runways forward.
        foreach (Transform tran in skiRunwayPar)
        {
            runways.Add(tran);
        }
        SceneMgr.Instance.SceneNow = scene;

        UIManager.Instance.ShowUI(UIViewID.SKIING_ADVENTURE_VIEW, null);
    }

    void OnDestroy()
    {
        // The player object is destroyed together with this component.
        Destroy(player.gameObject);

        Facadex.Instance.RemoveMediator("SKIING_ADVENTURE_MEDIATOR");
    }
}
