// What the missing scene and prefab files held for CastleBattle, SkiingAdventure, PolarVehicle, DangerousAmbush, ZombieEncircling, HuntingTitan.
using UnityEngine;

public static class AdventureScenes
{
    const string Castle = "Prefab/Model/CastleBattle/";

    public static void Register()
    {
        SceneTable.SceneObjects["Battle_CastleBattle"] = BuildCastle;
        foreach (string weapon in new[] { "Sword", "Spear", "Hammer", "Arrow" })
            Resources.RegisterPrefab(Castle + weapon, go => Body(go, "Bullet", new Vector3(0.3f, 0.3f, 1f), false).AddComponent<Rigidbody>().useGravity = false);
        Resources.RegisterPrefab(Castle + "Hand", BuildHand);
        for (int i = 1; i <= 4; i++)
            Resources.RegisterPrefab(Castle + "Enemy0" + i, go => Body(go, "Enemy", new Vector3(1.2f, 2f, 1f), true));
    }

    // The scene root of the running game: the object holding its Mgr.
    static GameObject Mgr(string name) { return GameObject.Find(name); }

    static GameObject At(GameObject parent, string path, Vector3 localPosition)
    {
        GameObject go = Prefabs.Child(parent, path);
        go.transform.localPosition = localPosition;
        return go;
    }

    // A tagged object with a box the rays and contacts of the code meet.
    static GameObject Body(GameObject go, string tag, Vector3 size, bool trigger)
    {
        go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    // The hand in view: one pose a weapon and the empty fist (quan), and no other.
    static void BuildHand(GameObject hand)
    {
        EngineRuntime.MakeWhole(hand);
        foreach (string pose in new[] { "Sword", "Spear", "Hammer", "Arrow", "quan" })
            Prefabs.Child(hand, pose).SetActive(pose == "quan");
    }

    // CastleBattle: the ground (a missed weapon lands on it), the weapons' places on it in front of
    // the player, and the enemies' spawn points within a throw's reach, facing the player; all
    // under the scene root, which the mediator turns to the player's heading.
    static void BuildCastle()
    {
        GameObject root = Mgr("Battle_CastleBattleMgr");
        GameObject ground = Body(At(root, "Terrain", new Vector3(0f, -2.1f, 0f)), "Floor", new Vector3(40f, 1f, 40f), false);
        for (int i = 0; i < 3; i++)
        {
            At(ground, "WeaponSpawnPos/" + i, new Vector3(1.5f * (i - 1), 0.7f, 1.2f));
            Transform spawn = At(root, "SpawnPoss/" + i, new Vector3(1.8f * (i - 1), 0f, i == 1 ? 3.2f : 2.4f)).transform;
            spawn.localRotation = Quaternion.LookRotation(-spawn.localPosition);
        }
    }
}
