/*
 * Scene component that, on Awake, publishes its scene root to SceneMgr, removes the hall and SCP
 * mediators and views, and shows the basketball view; on destroy it removes the basketball
 * mediator.
 */
using UnityEngine;

public class Battle_BasketballMgr : MonoBehaviour
{
    public GameObject scene;

    private void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.BASKETBALL_VIEW);
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("BASKETBALL_MEDIATOR");
    }
}
