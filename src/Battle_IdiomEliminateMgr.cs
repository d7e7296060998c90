/*
 * Bootstraps the idiom battle scene. Awake records the scene root in SceneMgr, which the
 * mediator's RegisterModel reads, removes the hall and SCP mediators and views, and shows the
 * battle view; OnDestroy unregisters the battle mediator.
 */
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// 成语解密场景脚本
/// </summary>
public class Battle_IdiomEliminateMgr : MonoBehaviour
{
    public GameObject scene;

    private void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);

        UIManager.Instance.ShowUI(UIViewID.IDIOMELIMINATE_VIEW);
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("IDIOMELIMINATE_MEDIATOR");
    }
}
