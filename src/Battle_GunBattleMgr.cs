/*
 * Switches from hall to gun battle: Awake stores the scene, drops the hall mediator and view and
 * shows the battle view; OnDestroy unregisters the battle mediator.
 */
using UnityEngine;

public class Battle_GunBattleMgr : MonoBehaviour {
    public GameObject scene;
    private void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.ShowUI(UIViewID.GUNBATTLE_VIEW,null);
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("GUN_BATTLE_MEDIATOR");
    }
}
