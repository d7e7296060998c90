/*
 * Sets up the space shooter battle scene. On Start it records its own GameObject as the scene
 * root, finds the ObjPool and FlyRoad children, hands the scene to SceneMgr and opens the battle
 * view. On destroy it removes that view's mediator.
 */
using UnityEngine;

public class Battle_SpaceShooterMgr : MonoBehaviour
{
    #region 字段
    /// <summary>
    /// 场景父物体
    /// </summary>
    [HideInInspector]
    public GameObject scene;

    /// <summary>
    /// 对象池
    /// </summary>
    [HideInInspector]
    public Transform objPool;
    private Transform splines;
    #endregion


    #region 实现单例
    private static Battle_SpaceShooterMgr instance;
    /// <summary>
    /// Each constructed instance overwrites the static field. Instance searches the scene only
    /// while the field is still null.
    /// </summary>
    public Battle_SpaceShooterMgr()
    {
        instance = this;
    }

    public static Battle_SpaceShooterMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Battle_SpaceShooterMgr>();
            }
            return instance;
        }
    }
    public Transform Splines { get { return splines; } set { splines = value; } }
    #endregion


    #region 初始化
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void Start()
    {
        scene = this.gameObject;
        objPool = this.transform.Find("ObjPool");
        splines = this.transform.Find("FlyRoad");
        SceneMgr.Instance.SceneNow = scene;
        UIManager.Instance.ShowUI(UIViewID.SPACE_SHOOTER_VIEW, null);
    }
    #endregion

    void OnDestroy()
    {
        //销毁中介者
        Facadex.Instance.RemoveMediator("SPACESHOOTER_MEDIATOR");
    }
}
