/*
 * Gives the prison-break level a globally reachable controller. On Awake it caches the "ObjPool"
 * child and opens the level's UI view, and on destroy it removes the mediator that this view
 * registers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 脱狱关卡总控制管理器
/// </summary>
public class Battle_PrisonBreakMgr : MonoBehaviour
{
    /// <summary>
    /// 子弹池挂载协程的物体
    /// </summary>
    [HideInInspector]
    public Transform objPool;

    private static Battle_PrisonBreakMgr instance;
    public Battle_PrisonBreakMgr()
    {
        instance = this;
    }
    public static Battle_PrisonBreakMgr Instance
    {
        get
        {
            // Falls back to searching the scene when no instance was set, then caches what it
            // finds.
            return instance ?? (instance = FindObjectOfType<Battle_PrisonBreakMgr>());
        }
    }

    //初始化
    private void Awake()
    {
        objPool = transform.Find("ObjPool");
        UIManager.Instance.ShowUI(UIViewID.PRISONBREAK_VIEW, null);
    }

    /// <summary>
    /// 关闭时销毁中介者
    /// </summary>
    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("PRISON_BREAK_MEDIATOR");
    }

}
