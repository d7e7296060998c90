/*
 * Scene-level MonoBehaviour singleton for the mole battle: it registers its scene with SceneMgr,
 * finds the ObjectPool child that the mediator uses as the pool parent, and shows the mole view.
 */
using UnityEngine;


/// <summary>
/// 打地鼠管理
/// </summary>
public class Battle_MoleAttackMgr : MonoBehaviour
{
    #region 单例，初始化
    public Battle_MoleAttackMgr()
    {
        // The instance is recorded on construction; the getter falls back to FindObjectOfType.
        instance = this;
    }

    /// <summary>
    /// 打地鼠管理器
    /// </summary>
    private static Battle_MoleAttackMgr instance = null;
    /// <summary>
    /// 获取Mole管理器
    /// </summary>
    public static Battle_MoleAttackMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Battle_MoleAttackMgr>();
            }
            return instance;
        }
    }
    /// <summary>
    /// 场景
    /// </summary>
    public GameObject scene;

    /// <summary>
    /// 放置所有物体的父
    /// </summary>
    [HideInInspector]
    public GameObject ObjPool = null;

    private void Start()
    {
        // The mediator's MoleInit reads SceneNow and ObjPool, so both are set before the view is
        // shown.
        SceneMgr.Instance.SceneNow = scene;
        ObjPool = transform.Find("ObjectPool").gameObject;

        UIManager.Instance.ShowUI(UIViewID.MOLE_ATTACK_VIEW, null);
    }

    /// <summary>
    /// 销毁时移除中介
    /// </summary>
    private void OnDestroy()
    {

        // Removes the mediator when this object is destroyed.
        Facadex.Instance.RemoveMediator("MOLEATTACK_MEDIATOR");

    }

    #endregion
}
