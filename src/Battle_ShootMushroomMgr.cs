/*
 * Scene root component for the mushroom level. On Start it registers its GameObject as the current
 * scene, finds the "ObjectPool" child used as the pool parent, and opens the view. When destroyed,
 * it removes the mediator.
 */
using UnityEngine;

public class Battle_ShootMushroomMgr : MonoBehaviour
{
    #region Mgr
    [HideInInspector]
    public GameObject scene;
    private static Battle_ShootMushroomMgr instance;
    public Transform objPool;

    public Battle_ShootMushroomMgr()
    {
        instance = this;
    }

    public static Battle_ShootMushroomMgr Instance
    {
        get
        {
            return instance == null ? instance = new Battle_ShootMushroomMgr() : instance;
        }
    }

    #endregion
    void Start()
    {
        scene = this.gameObject;
        SceneMgr.Instance.SceneNow = scene;
        objPool = transform.Find("ObjectPool");
        UIManager.Instance.ShowUI(UIViewID.SHOOT_MUSHROOM_VIEW, null);
    }

    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("SHOOTMUSHROOM_MEDIATOR");
    }
}
