/*
 * Sets up the dart scene: it hands its scene root to SceneMgr, removes the hall and SCP mediators
 * and views, and opens the dart view.
 */
using UnityEngine;
/// <summary>
/// 镖场景管理
/// </summary>
public class Battle_PlayDartMgr : MonoBehaviour
{
    public GameObject scene;

    private void Awake()
    {
        // The dart mediator's InitPF uses SceneNow as its terrain root.
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.PLAY_DART_VIEW);
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("BATTLE_PLAY_DART_MEDIATOR");
    }
}
