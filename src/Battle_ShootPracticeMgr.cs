/*
 * Bootstraps the practice scene: on waking it registers the scene root as the current scene,
 * removes the hall and SCP mediators and views, and opens the practice view.
 */
using UnityEngine;

public class Battle_ShootPracticeMgr : MonoBehaviour {
    public GameObject scene;

    void Awake () {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.SHOOT_PRACTICE_VIEW);
	}
    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("SHOOT_PRACTICE_MEDIATOR");
    }
}
