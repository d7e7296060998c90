/*
 * Sets up the maze scene on Awake: registers the scene root, removes hall and SCP mediators and
 * views, and shows the maze view, then removes a mediator on destroy.
 */
using UnityEngine;


public class Battle_OutOfMazeMgr : MonoBehaviour
{

    public GameObject scene;
    void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.OUTOFMAZE_VIEW, null);
    }

    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("BATTLE_OUT_OF_MAZE_MEDIATOR");
    }
}
