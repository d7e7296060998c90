/*
 * Scene root for the city hunter level. Awake finds the ObjPool child, builds a one-player
 * BufferPool from the Hunter prefab for the mediator's Init, sets itself as the current scene and
 * opens the city hunter view.
 */
using PureMVC.Interfaces;
using UnityEngine;
using PureMVC.Patterns;

public class Battle_CityHunterMgr : MonoBehaviour{

	private static Battle_CityHunterMgr instance = null;
	public Battle_CityHunterMgr()
	{
		instance = this;
	}

	public static Battle_CityHunterMgr Instance
	{
		get
		{
		    return instance ?? (instance = new Battle_CityHunterMgr());
		}
	}

    [HideInInspector]
    public GameObject scene;
    [HideInInspector]
    public Transform objPool;
    public BufferPool bufferPool;

    void Awake()
    {
        scene = this.gameObject;
        objPool = this.transform.Find("ObjPool");
        bufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/CityHunter/Hunter"), objPool, 1);
        SceneMgr.Instance.SceneNow = scene;
        UIManager.Instance.ShowUI(UIViewID.CITYHUNTER_VIEW, null);
    }

    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("CITY_HUNTER_MEDIATOR");
    }
}
