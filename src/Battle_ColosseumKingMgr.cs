/*
 * A scene-root component that serves as a static instance. On Awake it records itself as the
 * current scene, finds the ObjPool child that the mediator uses as its pool parent, and opens the
 * colosseum view. On destroy it asks the facade to remove a mediator by name.
 */
using UnityEngine;

public class Battle_ColosseumKingMgr : MonoBehaviour
{
    [HideInInspector]
    public GameObject scene;

    [HideInInspector]
    public Transform objPool;

    public BufferPool bufferPool;
    
    private static Battle_ColosseumKingMgr instance;
    public static Battle_ColosseumKingMgr Instance { get { return instance ?? (instance = new Battle_ColosseumKingMgr()); } }
    
    public Battle_ColosseumKingMgr()
    {
        instance = this;
    }
    
    private void Awake()
    {
        scene = gameObject;
        objPool = transform.Find("ObjPool");

        SceneMgr.Instance.SceneNow = scene;

        UIManager.Instance.ShowUI(UIViewID.COLOSSEUMKING_VIEW);
    }
    
    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("COLOSSEUM_KING_MEDIATOR");
    }
}
