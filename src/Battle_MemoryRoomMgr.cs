/*
 * Holds the memory rooms on the scene side. Start registers this GameObject as the current scene
 * and opens the memory-room UI. SetRoom activates one of two room children and exposes that room's
 * Blocks child as WallRoot, which stays null until SetRoom has run.
 */
using UnityEngine;

public class Battle_MemoryRoomMgr : MonoBehaviour
{
    //场景
    [HideInInspector]
    public GameObject scene;
    //对象池
    [HideInInspector]
    public Transform objPool;

    private Transform wallRoot;
    private GameObject room;

    //Mgr本身
    private static Battle_MemoryRoomMgr instance;
    /// <summary>
    /// Each constructed instance replaces the static reference that Instance returns.
    /// </summary>
    public Battle_MemoryRoomMgr()
    {
        instance = this;
    }

    public Transform WallRoot
    {
        get
        {
            return wallRoot;
        }
    }
    public static Battle_MemoryRoomMgr Instance
    {
        get { return instance ?? (instance = new Battle_MemoryRoomMgr()); }
    }

    public void SetRoom(int roomIndex) {
        Transform room;
        // Index 0 selects fangjian1 and any other value selects fangjian2.
        if (roomIndex == 0)
        {
            room = transform.Find("fangjian1");
        }
        else {
            room = transform.Find("fangjian2");
        }

        room.gameObject.SetActive(true);
        wallRoot = room.Find("Blocks");
    }

    void Start()
    {
        scene = gameObject;
        objPool = transform.Find("ObjPool");
        SceneMgr.Instance.SceneNow = scene;
        UIManager.Instance.ShowUI(UIViewID.MEMORYROOM_VIEW);
    }
    private void OnDestroy()
    {
        Destroy(room);
        Facadex.Instance.RemoveMediator("MEMORY_ROOM_MEDIATOR");
    }
}
