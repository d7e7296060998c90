/*
 * Sets up a test scene with one guard taken from a pool. Awake creates the pool before Start uses
 * it. Start registers the prefab if needed, places the guard at the first child of the
 * ResidentRoute11 route, sets AttackDis 50 and FireRate 2, calls Alive, then activates the player.
 */
using UnityEngine;

public class TestSpawner : MonoBehaviour
{
    public static TestSpawner Instance;
    public PoolContorller bufferPool;
    Transform route;
    public GameObject player;

    private void Awake()
    {
        // A static handle to the spawner; if several exist, the last one to run Awake wins.
        Instance = this;
        bufferPool = new PoolContorller();
    }
    private void Start()
    {
        if (!bufferPool.IsRegister("TS_MilitiasJungle02"))
        {
            bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/PrisonBreak/TS_MilitiasJungle02"), 0, false);
        }

        GameObject enemy = bufferPool.GetObject("TS_MilitiasJungle02", false);
        PB_GuardEnemy guard = enemy.GetComponent<PB_GuardEnemy>();

        route = GameObject.Find("ResidentRoute11").transform;

        guard.AttackDis = 50;
        guard.FireRate = 2;

        //Move to the start point of Route
        enemy.transform.position = route.GetChild(0).position;
        enemy.transform.rotation = route.GetChild(0).rotation;

        // Alive runs after the position and settings are applied, and before the player is
        // activated.
        guard.Alive();

        player.SetActive(true);
    }
}
