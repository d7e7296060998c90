/*
 * Scene host for the zombie battle. Awake turns off the AR camera's Camera and AudioListener and
 * builds the enemy BufferPool that the mediator reads through Instance. Start records this object
 * as the current scene and opens the battle view. OnDestroy turns the camera and listener back on.
 */
using UnityEngine;

public class Battle_ZombieEncirclingMgr : MonoBehaviour
{
    [HideInInspector]
    public GameObject scene;
    private static Battle_ZombieEncirclingMgr instance = null;
    public RockCircle mRocker;
    [HideInInspector]
    public Transform objPool;
    public BufferPool bufferPool;

    public Battle_ZombieEncirclingMgr()
    {
        instance = this;
    }
    public static Battle_ZombieEncirclingMgr Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<Battle_ZombieEncirclingMgr>();
            return instance;
        }
    }

    private void Awake()
    {
        ARCameraController.Instance.transform.GetComponent<Camera>().enabled = false;
        ARCameraController.Instance.transform.GetComponent<AudioListener>().enabled = false;
        objPool = transform.Find("ObjPool");
        // Jill is the pool's first prefab, and pooled objects sit under the ObjPool child. The
        // mediator registers the other zombie prefabs on this pool.
        bufferPool = new BufferPool(Resources.Load<GameObject>("Prefab/Model/ZombieEncircling/Jill"), objPool,1);
    }
    private void Start()
    {
        scene = gameObject;
        SceneMgr.Instance.SceneNow = scene;
        UIManager.Instance.ShowUI(UIViewID.ZOMBIEENCIRCLING_VIEW,null);
        mRocker = GameObject.Find("Joystick").transform.GetChild(0).GetComponent<RockCircle>();
    }

    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("ZOMBIE_ENCIRCLING_MEDIATOR");
        ARCameraController.Instance.transform.GetComponent<Camera>().enabled = true;
        ARCameraController.Instance.transform.GetComponent<AudioListener>().enabled = true;
    }
}
