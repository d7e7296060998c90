/*
 * Sets up the stick-pin scene on Awake: it registers its scene root as SceneMgr's current scene,
 * removes the hall and SCP mediators and views, then shows the stick-pin view. OnDestroy removes a
 * mediator by name.
 */
using UnityEngine;

public class Battle_StickPinMgr : MonoBehaviour {
    public GameObject scene;
    void Awake()
    {
        SceneMgr.Instance.SceneNow = this.scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.STICK_PIN_VIEW, null);
    }

    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("STICK_PIN_MEDIATOR");
    }
}
