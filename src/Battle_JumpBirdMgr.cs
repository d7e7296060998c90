/*
 * Scene entry: on Awake it sets this scene's root as the current scene, removes the hall and SCP
 * mediators and views, then shows the jump-bird view. On destroy it removes a mediator by name.
 */
using UnityEngine;

public class Battle_JumpBirdMgr : MonoBehaviour
{
    public GameObject scene;

    void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.JUMPBIRD_VIEW, null);
    }
    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("BATTLE_JUMP_BIRD_MEDIATOR");
    }
}
