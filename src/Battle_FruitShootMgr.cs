/*
 * Scene entry object for the fruit-shooting level: its Awake publishes itself as a static
 * instance, registers its GameObject as the current scene, finds the "ObjectPool" child used as
 * the pool parent, and then asks for the game view. Destroying it removes the fruit-shoot
 * mediator.
 */
using UnityEngine;


/// <summary>
/// 水果射击场景管理，生成游戏对象，
/// </summary>
public class Battle_FruitShootMgr : MonoBehaviour
{
    private static Battle_FruitShootMgr instance = null;
    /// <summary>
    /// 对象池
    /// </summary>
    [HideInInspector]
    public GameObject objectPool;

    public static Battle_FruitShootMgr Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// The instance and pool are set before ShowUI so anything created by the view can already read
    /// them.
    /// </summary>
    private void Awake()
    {
        instance = this;
        SceneMgr.Instance.SceneNow = gameObject;
        objectPool = transform.Find("ObjectPool").gameObject;
        Debug.Log(objectPool.name);
        UIManager.Instance.ShowUI(UIViewID.FRUIT_SHOOT_VIEW, null);
    }

    void Start()
    {
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator(MediatorsUI.FRUITSHOOT_MEDIATOR);
    }
}
