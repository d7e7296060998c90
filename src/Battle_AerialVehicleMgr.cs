/*
 * Sets up the aerial vehicle scene: on load it removes leftover Hall and SCP mediators and views
 * and shows the aerial vehicle view, and on destroy it removes that view's mediator.
 */
using UnityEngine;

public class Battle_AerialVehicleMgr : MonoBehaviour
{
    public GameObject scene;
    void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        // 销毁Hall场景可能产生的残存
        Facadex.Instance.RemoveMediator(MediatorsUI.HALL_MEDIATOR);
        Facadex.Instance.RemoveMediator(MediatorsUI.SCP_MEDIATOR);
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        // 加入Battle_AerialVehicle场景必须的UI界面和Mediator
        UIManager.Instance.ShowUI(UIViewID.AERIALVEHICLE_VIEW, null);
    }
    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator(MediatorsUI.AERIALVEHICLE_MEDIATOR);
    }
}
