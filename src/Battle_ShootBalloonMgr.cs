/*
 * Registers the balloon scene's root and its ObjPool child, then opens the balloon view. Start
 * assigns SceneNow and ObjPool before ShowUI because the mediator's setup reads both; destroying
 * the object removes the mediator.
 */
using UnityEngine;

public class Battle_ShootBalloonMgr : MonoBehaviour
{
    private static Battle_ShootBalloonMgr instance = null;

    [HideInInspector]
    public GameObject scene;
    [HideInInspector]
    public GameObject ObjPool;

    public Battle_ShootBalloonMgr()
    {
        instance = this;
    }

    public static Battle_ShootBalloonMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Battle_ShootBalloonMgr>();
            }
            return instance;
        }
    }

    //拿到场景物体    
    void Start()
    {
        scene = gameObject;
        SceneMgr.Instance.SceneNow = scene;
        ObjPool = transform.Find("ObjPool").gameObject;
        UIManager.Instance.ShowUI(UIViewID.SHOOT_BALLOON_VIEW);
    }

    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("BATTLE_SHOOTBALLOON_MEDIATOR");        
    }
}
