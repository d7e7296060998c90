// What the missing scene and prefab files held for CastleBattle, SkiingAdventure, PolarVehicle, DangerousAmbush, ZombieEncircling, HuntingTitan.
using System.Collections.Generic;
using UnityEngine;

public static class AdventureScenes
{
    const string Castle = "Prefab/Model/CastleBattle/";
    const string Skiing = "Prefab/Model/SkillingAdventure/";
    const string Ambush = "Prefab/Model/DangerousAmbush/";
    const string Zombie = "Prefab/Model/ZombieEncircling/";

    // DangerousAmbush's routes (nodes in order, the first where the mover appears): two crossing in
    // front of the player from either side at 12 and 16 m, and a straight one at 20 m.
    static readonly Vector3[][] Routes =
    {
        new[] { new Vector3(-10f, -0.5f, 14f), new Vector3(-3f, -0.5f, 12f), new Vector3(3f, -0.5f, 12f), new Vector3(10f, -0.5f, 14f) },
        new[] { new Vector3(10f, -0.5f, 18f), new Vector3(3f, -0.5f, 16f), new Vector3(-3f, -0.5f, 16f), new Vector3(-10f, -0.5f, 18f) },
        new[] { new Vector3(-12f, -0.5f, 20f), new Vector3(12f, -0.5f, 20f) },
    };

    public static void Register()
    {
        SceneTable.SceneObjects["Battle_CastleBattle"] = BuildCastle;
        foreach (string weapon in new[] { "Sword", "Spear", "Hammer", "Arrow" })
            Resources.RegisterPrefab(Castle + weapon, go => Weightless(Body(go, "Bullet", new Vector3(0.3f, 0.3f, 1f), false)));
        Resources.RegisterPrefab(Castle + "Hand", BuildHand);
        for (int i = 1; i <= 4; i++)
            Resources.RegisterPrefab(Castle + "Enemy0" + i, go => Body(go, "Enemy", new Vector3(1.2f, 2f, 1f), true));

        SceneTable.SceneObjects["Battle_SkiingAdventure"] = BuildSkiing;
        Resources.RegisterPrefab(Skiing + "SkiSnowmann", go => Body(go, "Enemy", new Vector3(1f, 2f, 1f), true));
        Resources.RegisterPrefab(Skiing + "duanshu", go =>
        {
            Body(Prefabs.Child(go, "ShootCollider"), "Untagged", new Vector3(1f, 2f, 1f), true).AddComponent<ShootCollider>();
            Body(go, "Enemy", new Vector3(1f, 2f, 1f), true);
        });
        Resources.RegisterPrefab(Skiing + "SA_BULLET", go => Weightless(Body(go, "Bullet", new Vector3(0.3f, 0.3f, 0.3f), false)));

        SceneTable.SceneObjects["Battle_PolarVehicle"] = BuildPolar;
        Prefabs.HiddenInView("PolarVehicle/PolarVehicleView", "DialogView");

        SceneTable.SceneObjects["Battle_DangerousAmbush"] = BuildAmbush;
        for (int level = 0; level < 6; level++) Resources.RegisterPrefab(Ambush + "LevelRoute0" + level, BuildRoutes);
        Resources.RegisterPrefab(Ambush + "Man", go => Body(go, "Untagged", new Vector3(1f, 2f, 1f), false).AddComponent<Robber>());
        Resources.RegisterPrefab(Ambush + "Motorbike", go => Body(go, "Untagged", new Vector3(1f, 1.5f, 2f), false).AddComponent<MotorbikerRobber>());
        Resources.RegisterPrefab(Ambush + "Minibus", go =>
            Body(go, "Untagged", new Vector3(2.5f, 2.5f, 5f), false).AddComponent<Minibus>().manPrefabPaths = new List<string> { "Man", "Man" });
        Resources.RegisterPrefab("Prefab/Model/Bullet/PistolBullet", go => Continuous(Body(go, "Bullet", new Vector3(0.1f, 0.1f, 0.3f), false)));

        SceneTable.SceneObjects["Battle_ZombieEncircling"] = BuildZombie;
        foreach (string zombie in new[] { "Jill", "Mortimer", "RockstarZombie", "WhiteClown", "Yaku", "ZombieGirl" })
            Resources.RegisterPrefab(Zombie + zombie, go =>
            {
                Body(go, "Enemy", new Vector3(1f, 2f, 1f), false).AddComponent<ZombieController>();
                go.GetComponent<BoxCollider>().center = Vector3.up;
                Clips(go, "Dead", "hit", "attack");
            });
        Resources.RegisterPrefab(Zombie + "ZEBullet", go => Continuous(Body(go, "Bullet", new Vector3(0.1f, 0.1f, 0.3f), false)).AddComponent<ZEBullet>());

        SceneTable.SceneObjects["Battle_HuntingTitan"] = BuildTitan;
        Prefabs.HiddenInView("HuntingTitan/HuntingTitanView", "DialogView");
    }

    // A view whose dialog is hidden until the code shows it.
    // A body moved by its velocity or by the code, not by gravity.
    static Rigidbody Weightless(GameObject go)
    {
        var body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        return body;
    }

    // A fast bullet: its contacts cover its whole flight.
    static GameObject Continuous(GameObject bullet)
    {
        Weightless(bullet).collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        return bullet;
    }

    // The scene root of the running game: the object holding its Mgr.
    static GameObject Mgr(string name) { return GameObject.Find(name); }

    // A tagged object with a box the rays and contacts of the code meet.
    static GameObject Body(GameObject go, string tag, Vector3 size, bool trigger)
    {
        go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    // CastleBattle: the ground (a missed weapon lands on it), the weapons' places on it in front of
    // the player, and the enemies' spawn points within a throw's reach, facing the player; all
    // under the scene root, which the mediator turns to the player's heading.
    static void BuildCastle()
    {
        GameObject root = Mgr("Battle_CastleBattleMgr");
        GameObject ground = Body(Prefabs.At(root, "Terrain", new Vector3(0f, -2.1f, 0f)), "Floor", new Vector3(40f, 1f, 40f), false);
        for (int i = 0; i < 3; i++)
        {
            Prefabs.At(ground, "WeaponSpawnPos/" + i, new Vector3(1.5f * (i - 1), 0.7f, 1.2f));
            Transform spawn = Prefabs.At(root, "SpawnPoss/" + i, new Vector3(1.8f * (i - 1), 0f, i == 1 ? 3.2f : 2.4f)).transform;
            spawn.localRotation = Quaternion.LookRotation(-spawn.localPosition);
        }
    }

    // The hand in view: one pose a weapon and the empty fist (quan), and no other.
    static void BuildHand(GameObject hand)
    {
        EngineRuntime.MakeWhole(hand);
        foreach (string pose in new[] { "Sword", "Spear", "Hammer", "Arrow", "quan" })
            Prefabs.Child(hand, pose).SetActive(pose == "quan");
    }

    // SkiingAdventure: three runways 45 long, in a row from the player on, their obstacles' spawn
    // points (a snowman stands on the middle line, a tree 1.53 left of its point: both on the
    // track); the camera behind the skier, with the far point the snowballs fly towards, and the
    // skier with its body the obstacles run into.
    static void BuildSkiing()
    {
        GameObject root = Mgr("Battle_SkiingAdventureMgr");
        GameObject runways = Prefabs.At(root, "SkiRunways", new Vector3(0f, 1.5f, 0f));
        for (int i = 0; i < 3; i++)
        {
            GameObject runway = Prefabs.At(runways, "Runway" + i, new Vector3(0f, 0f, 45f * i));
            for (int j = 0; j < 3; j++) Prefabs.At(runway, "SpawnPoint/" + j, new Vector3(1.53f, 0f, 10f + 15f * j));
        }
        GameObject cam = Prefabs.At(root, "MainCamera", new Vector3(0f, 3f, -3f));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        Prefabs.At(cam, "FireTarget", new Vector3(0f, 0f, 100f));
        GameObject skier = Body(Prefabs.At(cam, "huaxuewawa", new Vector3(0f, -1.5f, 3f)), "Player", new Vector3(1f, 2f, 1f), true);
        skier.AddComponent<Rigidbody>().isKinematic = true;
        skier.AddComponent<SkiPlayer>();
    }

    // PolarVehicle, in the Mgr's scene object: the tank bullet, the tank at its birth place with its
    // turret and gun, the shop behind it, the monsters' spawn grid, and the monster whose copies
    // come: its hit box, health bar and clip lengths.
    static void BuildPolar()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        GameObject bullet = Body(Prefabs.Child(scene, "Bullet/TankBullet"), "Untagged", new Vector3(0.3f, 0.3f, 0.3f), true);
        Weightless(bullet).gameObject.AddComponent<TankBulletController>();
        GameObject tank = Prefabs.At(scene, "LawnScene/Tank/tank", Vector3.zero);
        Prefabs.At(tank, "tankHead/tankGun/tankBulletPos", new Vector3(0f, 0f, 1.5f)).transform.parent.parent.localPosition = Vector3.up;
        Prefabs.Child(scene, "LawnScene/BirthPlace/Tank/BirthPlace0");
        SpawnGrid(scene);
        Prefabs.At(scene, "LawnScene/Shop", new Vector3(0f, 0f, -4.5f)).AddComponent<PolarShop>().mTank = tank;
        GameObject monster = Prefabs.Child(scene, "Monster/Monster0001");
        Body(Prefabs.At(monster, "Body", Vector3.up), "JumpBird", new Vector3(1.5f, 2f, 1.5f), true);
        Clips(monster, "Attack", "BeAttack");
        monster.AddComponent<MonsterBlood>().bloodBar = Prefabs.Child(monster, "BloodBar").transform;
        monster.AddComponent<Monster>();
    }

    // The 4 x 7 spawn points of the monster waves, ahead of the player, and the ground under them
    // (a shot that misses lands on it).
    static void SpawnGrid(GameObject scene)
    {
        Body(Prefabs.At(scene, "LawnScene/Ground", new Vector3(0f, -0.5f, 0f)), "Floor", new Vector3(100f, 1f, 100f), false);
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 7; j++) Prefabs.At(scene, "LawnScene/BirthPlace/Moster/Monster" + i + "/Monster" + j, new Vector3(j - 3f, 0f, 14f + 2f * i));
    }

    // The animator's clips whose length (a second each) the code waits for.
    static void Clips(GameObject go, params string[] names)
    {
        go.GetComponent<Animator>().runtimeAnimatorController.animationClips = System.Array.ConvertAll(names, n => new AnimationClip { name = n, length = 1f });
    }

    // DangerousAmbush: the routes' parent, and the points the men from a blown-up minibus run along
    // on either side of the road.
    static void BuildAmbush()
    {
        GameObject root = Mgr("Battle_DangerousAmbushMgr");
        Prefabs.Child(root, "NavPoint");
        for (int i = 0; i < 3; i++)
        {
            Prefabs.At(root, "LeftPoints/" + i, new Vector3(-4f * i, -0.5f, 24f));
            Prefabs.At(root, "RightPoints/" + i, new Vector3(4f * i, -0.5f, 24f));
        }
    }

    static void BuildRoutes(GameObject level)
    {
        for (int r = 0; r < Routes.Length; r++)
            for (int n = 0; n < Routes[r].Length; n++) Prefabs.At(level, "Route0" + (r + 1) + "/" + n, Routes[r][n]);
    }

    // ZombieEncircling: the zombies' spawn points ahead and to the left, the player (the gyroscope
    // turns it) with its camera and the weapon manager's two machine guns (firing ZEBullet, their
    // animation taking the draw and fire messages), the lights the dawn brightens, and an oil drum
    // beside the way from ahead.
    static void BuildZombie()
    {
        GameObject root = Mgr("Battle_ZombieEncirclingMgr");
        Prefabs.At(root, "EnemySpawn/0", new Vector3(0f, 0f, 14f));
        Prefabs.At(root, "EnemySpawn/1", new Vector3(-14f, 0f, 0f));
        var player = new GameObject("ZombieKiller") { tag = "Player" };
        GameObject cam = Prefabs.At(player, "MainCamera", new Vector3(0f, 1.6f, 0f));
        cam.tag = "MainCamera";
        GameObject manager = Prefabs.Child(cam, "WeaponManager");
        manager.tag = "WeaponManager";
        Transform bullet = Resources.Load<GameObject>(Zombie + "ZEBullet").transform;
        foreach (string gun in new[] { "Delate", "Mp5k" })
        {
            GameObject weapon = Prefabs.Child(manager, gun);
            var script = weapon.AddComponent<WeaponScript>();
            script.weaponName = gun;
            script.machineGun.bullet = bullet;
            script.firePoint = Prefabs.Child(weapon, "firePoint").transform;
            weapon.AddComponent<Animation>();
            weapon.AddComponent<FpsWeaponAnimation>();
        }
        cam.AddComponent<Camera>();
        manager.AddComponent<FpsWalkSway>();
        manager.AddComponent<WeaponCrosshair>();
        manager.AddComponent<WeaponManager>();
        var body = player.AddComponent<CharacterController>();
        body.center = Vector3.up;
        player.AddComponent<FpsController>();
        player.AddComponent<zsPlayerController>();
        player.AddComponent<GyroPlayerNewController>();
        new GameObject("Point Light").AddComponent<Light>();
        new GameObject("Directional light").AddComponent<Light>();
        var drum = Body(new GameObject("OilDrum"), "Battery", new Vector3(1f, 1.2f, 1f), true);
        drum.transform.position = new Vector3(-3f, 0.6f, 9f);
        drum.AddComponent<OilDrum>();
    }

    // HuntingTitan, in the Mgr's scene object: the shots and the boss's stone, the player at its
    // birth place with its camera and five weapons (three machine guns, the RPG and the M67), the
    // monsters' spawn grid, the boss's birth places and the two points it patrols between close to
    // the player, and the monster and boss whose copies come.
    static void BuildTitan()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        GameObject shot = Continuous(Body(Prefabs.Child(scene, "Weapon/ShootBullet"), "Bullet", new Vector3(0.1f, 0.1f, 0.3f), false));
        shot.AddComponent<ShootBullet>();
        shot.AddComponent<FpsFire>();
        GameObject rocket = Continuous(Body(Prefabs.Child(scene, "Weapon/RocketMissile"), "Bullet", new Vector3(0.3f, 0.3f, 0.6f), false));
        rocket.AddComponent<RpgBullet>().mEffect = Prefabs.Child(rocket, "Effect");
        rocket.AddComponent<FpsFire>();
        GameObject grenade = Body(Prefabs.Child(scene, "Weapon/Grenade"), "Bullet", new Vector3(0.3f, 0.3f, 0.3f), false);
        grenade.AddComponent<Rigidbody>();
        grenade.AddComponent<GrenadeBullet>().mEffect = Prefabs.Child(grenade, "Effect");
        grenade.AddComponent<FpsFire>();
        GameObject stone = Body(Prefabs.Child(scene, "Weapon/Stone"), "Untagged", new Vector3(0.6f, 0.6f, 0.6f), true);
        stone.AddComponent<Rigidbody>();
        stone.AddComponent<StoneBullet>();
        GameObject tank = Prefabs.Child(scene, "LawnScene/BirthPlace/Tank");
        Prefabs.Child(tank, "BirthPlace0");
        Prefabs.At(tank, "BossBirth0", new Vector3(-6f, 0f, 12f));
        Prefabs.At(tank, "BossBirth1", new Vector3(6f, 0f, 12f));
        Prefabs.At(scene, "LawnScene/BirthPlace/Moster/BossState0", new Vector3(-2f, 0f, 3f));
        Prefabs.At(scene, "LawnScene/BirthPlace/Moster/BossState1", new Vector3(2f, 0f, 3f));
        SpawnGrid(scene);
        BuildTitanPlayer(Prefabs.Child(scene, "Controller"), shot.transform, rocket.transform, grenade.transform);
        Titan(Prefabs.Child(scene, "Monster/TitanMonster10001"));
        GameObject boss = Titan(Prefabs.Child(scene, "Monster/TitanMonster10002"));
        var titan = boss.GetComponent<TitanMonster>();
        titan.isBoss = true;
        titan.bossWeaponBirthPlace = Prefabs.At(boss, "StonePoint", new Vector3(0f, 3f, 1f)).transform;
    }

    static void BuildTitanPlayer(GameObject player, Transform shot, Transform rocket, Transform grenade)
    {
        EngineRuntime.MakeWhole(player);
        player.tag = "Player";
        GameObject cam = Prefabs.At(player, "MainCamera", new Vector3(0f, 1.6f, 0f));
        cam.tag = "MainCamera";
        GameObject manager = Prefabs.Child(cam, "Camera/WeaponManager");
        var weapons = new List<FpsWeaponScript>();
        foreach (string gun in new[] { "AK47", "M4A1", "MP5", "RPG", "M67" })
        {
            GameObject weapon = Prefabs.Child(manager, gun);
            var script = weapon.AddComponent<FpsWeaponScript>();
            script.weaponName = gun;
            script.firePoint = Prefabs.Child(weapon, "firePoint").transform;
            script.machineGun.bullet = shot;
            if (weapons.Count > 2)
            {
                script.gunType = GunType.GRENADE_LAUNCHER;
                script.grenadeLauncher.projectile = gun == "RPG" ? rocket : grenade;
            }
            weapon.AddComponent<Animation>();
            weapon.AddComponent<FpsWeaponAnimation>();
            weapons.Add(script);
        }
        cam.AddComponent<Camera>();
        manager.AddComponent<FpsWalkSway>();
        manager.AddComponent<FpsWeaponManager>().allWeapons = weapons;
        player.AddComponent<CharacterController>().center = Vector3.up;
        player.AddComponent<FpsController>();
        player.AddComponent<GyroPlayerNewController>();
    }

    // A titan: its hit box, and the lengths of the clips its attacks, hurt and death wait for.
    static GameObject Titan(GameObject monster)
    {
        Body(Prefabs.At(monster, "BoxCollider", Vector3.up * 1.5f), "Enemy", new Vector3(1.5f, 3f, 1.5f), false);
        Clips(monster, "Attack", "BeAttack", "Dead");
        monster.AddComponent<TitanMonster>();
        return monster;
    }
}
