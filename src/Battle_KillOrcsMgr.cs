/*
 * Scene-root component for the battle. On Awake it records its GameObject as the current scene,
 * finds its "ObjPool" child and opens the battle view; on destroy it removes a mediator by name.
 */
using UnityEngine;

public class Battle_KillOrcsMgr : MonoBehaviour
{
    [HideInInspector]
    public GameObject scene;
    [HideInInspector]
    public Transform objPool;
    
    // Static singleton property
    private static Battle_KillOrcsMgr instance;
    public static Battle_KillOrcsMgr Instance
    {
        get { return instance ?? (instance = new Battle_KillOrcsMgr()); }
    }  

    public Battle_KillOrcsMgr()
    {
        instance = this;
    }

    void Awake()
    {
        scene = gameObject;
        objPool = transform.Find("ObjPool");
        SceneMgr.Instance.SceneNow = scene;
        UIManager.Instance.ShowUI(UIViewID.KILLORCS_VIEW, null);
    }

    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("KILL_ORCS_MEDIATOR");
    }
}
