/*
 * Opens the loading view when this object wakes, and removes the loading mediator by name when the
 * object is destroyed.
 */
using UnityEngine;
using SOLVONEX.OptimizeTools;

public class LoadingMgr : MonoBehaviour
{
    void Awake()
    {
        UIManager.Instance.ShowUI(UIViewID.LOADING_VIEW, null);
    }

    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("LOADING_MEDIATOR");
    }
}
