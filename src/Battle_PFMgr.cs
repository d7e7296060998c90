/*
 * Shows the plane-fight view on Awake and removes the battle mediator when destroyed.
 */
using UnityEngine;
using UnityEngine.Events;

public class Battle_PFMgr : MonoBehaviour
{
    void Awake()
    {
        UIManager.Instance.ShowUI(UIViewID.BATTLE_PFVIEW, null);
    }
    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("BATTLE_PF_MEDIATOR");
    }
}
