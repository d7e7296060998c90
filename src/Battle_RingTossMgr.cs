/*
 * Sets up the ring toss battle scene: Awake records the scene root, removes the hall and SCP
 * mediators and their views, then opens the ring toss view; OnDestroy removes that view's
 * mediator.
 */
using PureMVC.Interfaces;
using UnityEngine;
using DG.Tweening;

public class Battle_RingTossMgr : MonoBehaviour
{
    public GameObject scene;
    private void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.RING_TOSS_VIEW, null);
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("RING_TOSS_MEDIATOR");
    }
}
