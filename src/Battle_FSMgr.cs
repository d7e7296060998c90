/*
 * Replaces the hall and SCP mediators and views with the flying-saucer battle view when this
 * object wakes, and removes the battle mediator again when the object is destroyed.
 */
using UnityEngine;
using DG.Tweening;
using PureMVC.Interfaces;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;

public class Battle_FSMgr : MonoBehaviour
{
    private void Awake()
    {
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.BATTLE_FSVIEW, null);
    }



    //移除视图关联，以清零游戏
    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("BATTLE_FS_MEDIATOR");
    }
}
