/*
 * Awake hands this scene's root to SceneMgr.SceneNow for the riddle mediator, removes the hall and
 * SCP mediators and views, and opens the riddle view; OnDestroy removes the riddle mediator.
 */
using UnityEngine;
using UnityEngine.UI;

using PureMVC.Interfaces;

public class Battle_GuessRiddleMgr : MonoBehaviour
{
    public GameObject scene;

    private void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.GUESSRIDDLE_VIEW, null);
    }
    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("GUESSRIDDLE_MEDIATOR");
    }
}
