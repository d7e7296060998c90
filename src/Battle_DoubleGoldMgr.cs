/*
 * Holds the battle scene's root references as a static instance. In Start it exposes the scene
 * object, its ObjPool child and the Score template for the mediator's pools, registers the scene
 * with SceneMgr and opens the battle view.
 */
using UnityEngine;
using UnityEngine.UI;

public class Battle_DoubleGoldMgr : MonoBehaviour
{
    [HideInInspector]
    public GameObject scene;
    [HideInInspector]
    public Transform objPool;
    private GameObject score;
    private static Battle_DoubleGoldMgr instance;
    /// <summary>
    /// The constructor sets the static field, so Instance returns the most recently constructed
    /// component.
    /// </summary>
    public Battle_DoubleGoldMgr()
    {
        instance = this;
    }

    public GameObject Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
        }
    }

    public static Battle_DoubleGoldMgr Instance
    {
        get { return instance ?? (instance = new Battle_DoubleGoldMgr()); }
    }
    // Use this for initialization
    void Start()
    {
        // ObjPool and its Score child are looked up here, so the lookups must finish before the
        // opened view creates the mediator that reads them.
        scene = gameObject;
        objPool = transform.Find("ObjPool");
        score = objPool.Find("Score").gameObject;
        SceneMgr.Instance.SceneNow = scene;
        UIManager.Instance.ShowUI(UIViewID.DOUBLE_GOLD_VIEW);
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("DOUBLE_GOLD_MEDIATOR");
    }

}
