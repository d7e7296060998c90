/*
 * Sets up the hunting-titan battle scene: Awake records the scene object as the current scene,
 * removes the hall and SCP mediators and destroys their views, then shows the hunting-titan view.
 * OnDestroy removes that view's mediator again.
 */
using UnityEngine;

/// <summary>
/// Battle_HuntingTitanMgr   21/5/23
/// 猎魔泰坦场景管理
/// </summary>
public class Battle_HuntingTitanMgr : MonoBehaviour
{
    public GameObject scene;
    void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);

        UIManager.Instance.ShowUI(UIViewID.HUNTINGTITAN_VIEW, null);
    }
    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("HUNTING_TITAN_MEDIATOR");
    }
}
