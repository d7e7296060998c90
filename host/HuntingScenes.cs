// What the missing scene and prefab files held for IslandHunting, CityHunter, ColosseumKing, KillOrcs, PrisonBreak, BearRun.
using UnityEngine;
using UnityEngine.AI;

public static class HuntingScenes
{
    public static void Register()
    {
        SceneTable.SceneObjects["Battle_IslandHunting"] = BuildIsland;
        Resources.RegisterPrefab("Prefab/UI/Battle/IslandHunting/IslandHuntingView", view => Hide(view, "DialogView", "StartLoad1"));
    }

    // ---- IslandHunting: the island with the player, his gun and its bullet, the meat, the
    // monsters' spawn and walk places and the two monsters (an animal that flees, a wolf) ----

    static void BuildIsland()
    {
        GameObject scene = new GameObject("scene");
        Child(scene, "Directional light").AddComponent<Light>();
        foreach (string pool in new[] { "BulletPool", "MonsterPool", "Pool", "Weapon/Floor", "Weapon/Blood_Main" }) Child(scene, pool);
        Child(scene, "LawnScene/BirthPlace/Player/BirthPlace0");
        for (int i = 0; i < 6; i++)
            Child(scene, "LawnScene/BirthPlace/Moster/Monster" + i).transform.position = new Vector3(-7.5f + 3f * i, 0f, 9f);
        for (int i = 0; i < 4; i++)
            Child(scene, "LawnScene/BirthPlace/MonsterWalk/WalkStation" + i).transform.position = new Vector3(i % 2 == 0 ? -8f : 8f, 0f, i < 2 ? 9f : 14f);

        GameObject player = FpsPlayer(scene, "Controller", "MainCamera/Camera/WeaponManager");
        player.SetActive(false);
        GameObject bullet = Child(scene, "Weapon/ShootBullet");
        Bullet(bullet);
        bullet.AddComponent<IslandShootBullet>();
        bullet.AddComponent<FpsFire>();
        var gun = FpsGun(player.transform.Find("MainCamera/Camera/WeaponManager").gameObject, "Gun", bullet);
        gun.machineGun.clips = 160;
        player.transform.Find("MainCamera/Camera/WeaponManager").GetComponent<FpsWeaponManager>().allWeapons = new System.Collections.Generic.List<FpsWeaponScript> { gun };

        GameObject meat = Child(scene, "Weapon/Meat");
        meat.SetActive(false);
        meat.AddComponent<Rigidbody>().isKinematic = true;
        meat.AddComponent<IslandMeet>().player = player.transform;

        IslandMonster(Child(scene, "Monster/IslandMonster10001"), false);
        IslandMonster(Child(scene, "Monster/IslandMonster10002"), true);
    }

    // A monster: its hit box tagged Enemy, the point distances are measured from, its blood bar
    // (where the meat falls), its walk, and the lengths of the clips it waits on.
    static void IslandMonster(GameObject go, bool wolf)
    {
        go.SetActive(false);
        Child(go, "monsterPos");
        Child(go, "Blood").transform.localPosition = new Vector3(0f, 0.5f, 0f);
        GameObject bar = Child(go, "Blood/Bar");
        GameObject body = Child(go, "Body");
        body.tag = "Enemy";
        body.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        body.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1.5f);
        body.AddComponent<IslandMonsterBoxColloder>().monster = go;
        bar.AddComponent<MeshRenderer>();
        go.AddComponent<Animator>().runtimeAnimatorController = Clips(("Attack", 1f), ("BeAttack", 0.5f), ("Dead", 1f));
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<IslandMonsterBlood>().bloodBar = bar.transform;
        var monster = go.AddComponent<IslandMonster>();
        monster.isWolf = wolf;
        monster.BoxCollider = new[] { body };
    }

    // ---- shared by the first-person games ----

    // The player: tagged Player, walked by the FPS motor on a character controller, turned by the
    // gyroscope, his camera (the main one) holding the weapon manager.
    static GameObject FpsPlayer(GameObject parent, string name, string manager)
    {
        GameObject player = Child(parent, name);
        player.tag = "Player";
        GameObject cam = Child(player, "MainCamera");
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        GameObject weapons = Child(player, manager);
        cam.AddComponent<Camera>();
        player.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        player.AddComponent<FpsController>();
        player.AddComponent<GyroPlayerNewController>();
        weapons.AddComponent<FpsWeaponManager>();
        weapons.AddComponent<FpsWalkSway>();
        return player;
    }

    // A machine gun of the FPS kit firing the given bullet from its fire point.
    static FpsWeaponScript FpsGun(GameObject manager, string name, GameObject bullet)
    {
        GameObject go = Child(manager, name);
        Transform firePoint = Child(go, "FirePoint").transform;
        go.AddComponent<Animation>();
        go.AddComponent<FpsWeaponAnimation>();
        var gun = go.AddComponent<FpsWeaponScript>();
        gun.weaponName = name;
        gun.gunType = GunType.MACHINE_GUN;
        gun.firePoint = firePoint;
        gun.machineGun.bullet = bullet.transform;
        return gun;
    }

    // A fast bullet: its body flies without gravity and meets what it passes on the way.
    static void Bullet(GameObject go)
    {
        var body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.collisionDetectionMode = CollisionDetectionMode.Continuous;
        go.AddComponent<SphereCollider>().radius = 0.05f;
    }

    static RuntimeAnimatorController Clips(params (string name, float length)[] clips)
    {
        var controller = new RuntimeAnimatorController();
        controller.animationClips = System.Array.ConvertAll(clips, c => new AnimationClip { name = c.name, length = c.length });
        return controller;
    }

    // Objects of a view prefab that start hidden.
    static void Hide(GameObject view, params string[] paths)
    {
        foreach (string p in paths) Child(view, p).SetActive(false);
    }

    static GameObject Child(GameObject parent, string path) { return Prefabs.Child(parent, path); }
}
