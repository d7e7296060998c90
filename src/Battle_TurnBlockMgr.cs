/*
 * Bootstraps the turn-block battle scene: on Awake it records the scene root, removes the hall and
 * SCP mediators and views, then opens the turn-block view.
 */
using UnityEngine;
using UnityEngine.UI;

public class Battle_TurnBlockMgr : MonoBehaviour
{
    /// <summary>
    /// 载入Scene 节点
    /// </summary>
    public GameObject scene;

    // Use this for initialization
    void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");

        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.TURNBLOCK_VIEW, null);
    }

    void OnDestroy()
    {
        // Removes the mediator that Battle_TurnBlockView.OnInit registers under this name.
        Facadex.Instance.RemoveMediator("TURNBLOCK_MEDIATOR");
    }
}
