/*
 * On wake, marks its scene object as the current scene, removes the hall and SCP mediators and
 * views, and opens the polar vehicle view; on destroy, removes the mediator that view registers.
 */
using UnityEngine;
using DG.Tweening;

public class Battle_PolarVehicleMgr : MonoBehaviour
{
   public GameObject scene;

    private void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.POLARVEHICLE_VIEW, null);
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("POLAR_VEHICLE_MEDIATOR");
    }

}
