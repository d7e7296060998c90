/*
 * On Awake, registers its scene object with SceneMgr, removes the hall and SCP mediators and
 * views, then shows the arithmetic view.
 */
using UnityEngine;

public class Battle_DoArithmeticMgr : MonoBehaviour
{
    public GameObject scene;

    // Use this for initialization
    void Awake()
    {
        SceneMgr.Instance.SceneNow = scene;
        Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
        Facadex.Instance.RemoveMediator("SCP_MEDIATOR");

        UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
        UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
        UIManager.Instance.ShowUI(UIViewID.DOARITHMETIC_VIEW, null);
    }

    void OnDestroy()
    {
        // Removes the mediator that the arithmetic view registers in its OnInit.
        Facadex.Instance.RemoveMediator("DO_ARITHMETIC_MEDIATOR");
    }
}
