/*
 * Scene entry for the catch-zoon battle: Awake registers the scene root, removes the hall and SCP
 * mediators and views, and shows CATCH_ZOON_VIEW; OnDestroy removes the mediator.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Battle_CatchZoonMgr : MonoBehaviour
{
    public GameObject scene;

    void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");

        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);

        UIManager.Instance.ShowUI(UIViewID.CATCH_ZOON_VIEW, null);


    }
    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("CATCH_ZOON_MEDIATOR");
    }
}
