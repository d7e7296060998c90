/*
 * Sets up the memorize-word battle scene when it loads. Awake sets the scene root, removes the
 * hall and SCP mediators, destroys their views, and then shows the memorize-word view. OnDestroy
 * removes the mediator that view registers.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 记忆单词战斗管理器
/// </summary>
public class Battle_RememberWordMgr : MonoBehaviour
{
    /// <summary>
    /// Battle场景最上层的Gameobject
    /// </summary>
    public GameObject scene;

    /// <summary>
    /// 开始加载场景
    /// </summary>
    private void Awake()
    {
        // 设置Scene节点
        SceneMgr.Instance.SceneNow = scene;

        //清除主场景,大厅
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);

        // 显示UI记忆单词战斗界面UI
        UIManager.Instance.ShowUI(UIViewID.REMEMBERWORD_VIEW, null);
    }

    /// <summary>
    /// 销毁界面前执行的方法
    /// </summary>
    private void OnDestroy()
    {
        // 删掉记忆单词模块
        Facadex.Instance.RemoveMediator("REMEMBERWORD_MEDIATOR");
    }
}
