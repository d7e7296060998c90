/*
 * Sets up the castle battle scene. On Start it records its own object as the current scene and
 * finds the object pool and the weapon spawn positions by path. It then shows the battle UI, and
 * the mediator reads the object pool and spawn positions through Instance.
 */
using UnityEngine;


public class Battle_CastleBattleMgr : MonoBehaviour
{
	[HideInInspector]
	public GameObject scene;
	[HideInInspector]
	public Transform objPool;
    
	private GameObject score;


	private Transform throwPoint;

	private Transform weaponSpawnPos;
	//单例
	private static Battle_CastleBattleMgr instance;
	public Transform ThrowPoint
	{
		get
		{
			return throwPoint;
		}
	}
	public Transform WeaponSpawnPos{
		get
		{
			return weaponSpawnPos;
		}
		set
		{
			weaponSpawnPos = value;
		}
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
	public static Battle_CastleBattleMgr Instance
    {
        get
        {
            if (instance == null)
            {
				instance = new Battle_CastleBattleMgr();
			}
            return instance;
        }
    }

	/// <summary>
	/// Each constructed instance replaces the stored one, so Instance returns the most recently
	/// constructed object.
	/// </summary>
	public Battle_CastleBattleMgr()
    {
        instance = this;
    }
   
    // Use this for initialization
    void Start()
    {
		scene = gameObject;
		// Both paths are looked up under this object; Transform.Find returns null when a child at
		// that path is missing.
		objPool = transform.Find("ObjPool");
		weaponSpawnPos = transform.Find("Terrain/WeaponSpawnPos");

        SceneMgr.Instance.SceneNow = scene;
        UIManager.Instance.ShowUI(UIViewID.CASTLE_BATTLE_VIEW);
	}

	private void OnDestroy()
	{
        Facadex.Instance.RemoveMediator("CASTLE_BATTLE_MEDIATOR");
	}
}
