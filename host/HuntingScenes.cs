// What the missing scene and prefab files held for IslandHunting, CityHunter, ColosseumKing, KillOrcs, PrisonBreak, BearRun.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class HuntingScenes
{
    public static void Register()
    {
        SceneTable.SceneObjects["Battle_IslandHunting"] = BuildIsland;
        Resources.RegisterPrefab("Prefab/UI/Battle/IslandHunting/IslandHuntingView", view => Prefabs.Hide(view, "DialogView", "StartLoad1"));

        SceneTable.SceneObjects["Battle_CityHunter"] = BuildCity;
        Resources.RegisterPrefab(City + "Hunter", BuildHunter);
        Resources.RegisterPrefab(City + "CH_PBullet", go => { Bullet(go); go.AddComponent<CH_PBullet>(); });
        Resources.RegisterPrefab(City + "CH_EBullet", go => { Bullet(go); go.AddComponent<CH_Bullet>(); });
        Resources.RegisterPrefab(City + "Enemy01", BuildCityEnemy<CH_DMEnemy>);
        Resources.RegisterPrefab(City + "Enemy02", BuildCityEnemy<CH_DMEnemy>);
        Resources.RegisterPrefab(City + "Boss01", BuildCityEnemy<CH_DMBoss>);
        Resources.RegisterPrefab("Prefab/UI/Battle/CityHunter/Battle_CityHunterView", view =>
        {
            Child(view, "Joystick/Rocker");
            Prefabs.Hide(view, "TipsPanle/defeated", "TipsPanle/victory");
            Child(view, "BottomBar/Clip/Num").AddComponent<Text>().text = "12";
            Child(view, "BottomBar/Total/Num").AddComponent<Text>().text = "120";
        });

        SceneTable.SceneObjects["Battle_ColosseumKing"] = BuildColosseum;
        foreach (string enemy in new[] { "WK_archer_e", "WK_cavalry", "WK_heavy_infantry", "WK_light_infantry" })
        {
            string hit = enemy == "WK_archer_e" ? "PutArrow" : "ApplyDamage";
            Resources.RegisterPrefab(Colosseum + enemy, go => BuildWarrior(go, hit));
        }
        Resources.RegisterPrefab(Colosseum + "Arrow01", go => { Bullet(go); go.AddComponent<CK_Arrow01>(); });
        Resources.RegisterPrefab(Colosseum + "AccelerateBuff", go =>
        {
            Child(go, "Glow").AddComponent<ParticleSystem>();
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<AccelerateBuff>();
        });
        Resources.RegisterPrefab("Prefab/UI/Battle/ColosseumKing/Battle_ColosseumKingView", view =>
        {
            foreach (string first in new[] { "Joystick/Rocker", "EnemyHPBG/Image/Frame", "Dialog/DefeatOrVictory/backBtn/Button/Image" }) Child(view, first);
        });
        RegisterOrcs();
        RegisterPrison();
        SceneTable.SceneObjects["Battle_BearRun"] = BuildBearRun;
        Resources.RegisterPrefab("Prefab/UI/Battle/BearRun/Battle_BearRunView", view =>
        {
            Child(view, "Tip/Text").AddComponent<Text>();
            Child(view, "guild/GuildImage/Image0");
            Prefabs.Hide(view, "guild");
        });
    }

    // ---- ColosseumKing: the archer with the camera that follows him, the buff's spawn place, the
    // warriors (each hits by its attack clip's event) and the arrows ----

    const string Colosseum = "Prefab/Model/ColosseumKing/";

    static void BuildColosseum()
    {
        Archer<CK_PlayerController>();
        Child(new GameObject("PropSpawnPoints"), "0").transform.position = new Vector3(4f, 0f, 6f);
        new GameObject("BuffSystem").AddComponent<BuffSystem>();
    }

    // The third-person archer: tagged Player, walked by the character controls, turned by the
    // gyroscope; his held arrow (tagged WeaponManager) before him, the point the camera follows,
    // the level-up light; his bow clip lets the arrow go. The main camera looks at a point far
    // ahead, where the arrows fly.
    static void Archer<T>() where T : Component
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        Child(cam, "LookTarget").transform.localPosition = new Vector3(0f, 0f, 40f);
        cam.AddComponent<Camera>();

        GameObject player = new GameObject("Archer");
        player.tag = "Player";
        GameObject arrow = Child(player, "Arrow");
        arrow.tag = "WeaponManager";
        arrow.transform.localPosition = new Vector3(0f, 1.4f, 1.2f);
        Child(player, "CameraFollowX").transform.localPosition = new Vector3(0f, 1.5f, 0f);
        Child(player, "Magic Lights - Blue").AddComponent<ParticleSystem>();
        player.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        player.AddComponent<Animator>().runtimeAnimatorController = Clips(("archer_attack", 0.6f, new[] { "PutArrow" }));
        player.AddComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>();
        player.AddComponent<GyroPlayerNewController>();
        player.AddComponent<T>();
    }

    static void BuildWarrior(GameObject go, string hit)
    {
        Transform arrow = Enemy(go, "Arrow");
        go.AddComponent<Animator>().runtimeAnimatorController = Clips(("attack_A", 1f, new[] { hit }));
        go.AddComponent<ArcherWarrior>().showArrow = arrow;
    }

    // ---- CityHunter: in the Mgr's own object the enemies' routes, the gateways and the gate key
    // (on the way to the third gateway); the hunter, his bullet, the enemies, the boss and theirs ----

    const string City = "Prefab/Model/CityHunter/";

    static void BuildCity()
    {
        GameObject mgr = GameObject.Find("Battle_CityHunterMgr");
        Route(mgr, "Route01", new Vector3(-4f, 0f, 12f), new Vector3(4f, 0f, 12f));
        Route(mgr, "Route02", new Vector3(5f, 0f, 15f), new Vector3(-5f, 0f, 15f), new Vector3(0f, 0f, 18f));
        Route(mgr, "Route03", new Vector3(-6f, 0f, 16f), new Vector3(6f, 0f, 16f));
        for (int i = 1; i <= 3; i++)
        {
            // A gateway is passed from behind its forward side: this way out lies behind the player.
            GameObject gate = Child(mgr, "Gateways/Gateway0" + i);
            gate.transform.position = new Vector3(-6f + 6f * (i - 1), 1f, -6f);
            gate.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            Trigger(gate, gate.transform.position).AddComponent<Gateway>();
        }
        Trigger(Child(mgr, "GateKey"), new Vector3(3f, 1f, -3f), new Vector3(1f, 2f, 1f));
    }

    static void Route(GameObject mgr, string name, params Vector3[] points)
    {
        for (int i = 0; i < points.Length; i++) Child(mgr, "Routes/" + name + "/" + i).transform.position = points[i];
    }

    static void BuildHunter(GameObject go)
    {
        GameObject manager = FpsPlayer<WeaponManager>(go, "MainCamera/WeaponManager");
        GameObject model = Child(go, "Model");
        model.SetActive(false);
        CityGun(manager, "Gun", 12, 120, Resources.Load<GameObject>(City + "CH_PBullet"));
        go.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        go.AddComponent<HunterController>().model = model;
        manager.AddComponent<WeaponCrosshair>();
    }

    // A gun of the city's weapon script: its magazine, spare rounds and bullet.
    static WeaponScript CityGun(GameObject manager, string name, int clip, int spare, GameObject bullet)
    {
        var gun = Gun<WeaponScript>(manager, name);
        gun.weaponName = name;
        gun.gunType = WeaponScript.GunType.MACHINE_GUN;
        gun.firePoint = gun.transform.Find("FirePoint");
        gun.machineGun.bullet = bullet.transform;
        gun.machineGun.bulletsPerClip = clip;
        gun.machineGun.clips = spare;
        return gun;
    }

    // An enemy of the city (or its boss): shot where it is tagged, walking its route, firing from
    // before it.
    static void BuildCityEnemy<T>(GameObject go) where T : CH_Enemy
    {
        Transform firePoint = Enemy(go, "FirePoint");
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<T>().firePoint = firePoint;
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

        GameObject player = Child(scene, "Controller");
        GameObject manager = FpsPlayer<FpsWeaponManager>(player, "MainCamera/Camera/WeaponManager");
        player.SetActive(false);
        GameObject bullet = Child(scene, "Weapon/ShootBullet");
        Bullet(bullet);
        bullet.AddComponent<IslandShootBullet>();
        bullet.AddComponent<FpsFire>();
        var gun = Gun<FpsWeaponScript>(manager, "Gun");
        gun.gunType = GunType.MACHINE_GUN;
        gun.firePoint = gun.transform.Find("FirePoint");
        gun.machineGun.bullet = bullet.transform;
        gun.machineGun.clips = 160;
        manager.GetComponent<FpsWeaponManager>().allWeapons = new System.Collections.Generic.List<FpsWeaponScript> { gun };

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
        go.AddComponent<Animator>().runtimeAnimatorController = Clips(("Attack", 1f, null), ("BeAttack", 0.5f, null), ("Dead", 1f, null));
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<IslandMonsterBlood>().bloodBar = bar.transform;
        var monster = go.AddComponent<IslandMonster>();
        monster.isWolf = wolf;
        monster.BoxCollider = new[] { body };
    }

    // ---- KillOrcs: the archer, the orcs' spawn points by kind and the boss's door; the orcs
    // (ordinary ones on the old animation, the elites and the boss hitting by their clips) ----

    const string Orcs = "Prefab/Model/KillOrcs/";

    static void BuildOrcs()
    {
        Archer<KO_PlayerController>();
        GameObject points = new GameObject("OrcsSpawnPoints");
        var at = new (string kind, float x, float z)[]
        {
            ("Ordinary", -13f, 12f), ("Ordinary", 13f, 12f), ("Warrior", -3f, 16f), ("Warrior", 3f, 16f),
            ("Assassin", -8f, 20f), ("Assassin", 8f, 20f), ("Archer", 0f, 22f), ("Boss", 0f, 26f),
        };
        foreach (var p in at)
        {
            var point = new GameObject(p.kind);
            point.transform.SetParent(points.transform, false);
            point.transform.position = new Vector3(p.x, 0f, p.z);
            point.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        new GameObject("men").AddComponent<Animation>();
    }

    static void RegisterOrcs()
    {
        SceneTable.SceneObjects["Battle_KillOrcs"] = BuildOrcs;
        var idle = (KO_Enemy.StateType.Idle, "idle");
        var dead = (KO_Enemy.StateType.Dead, "dead");
        foreach (string ordinary in new[] { "mon_goblinWizard", "mon_orcWarrior", "mon_trolCurer" })
            Resources.RegisterPrefab(Orcs + ordinary, go =>
            {
                go.AddComponent<Animation>();
                Orc<KO_Monster>(go, null, idle, dead, (KO_Enemy.StateType.Attack, "attack"),
                    (KO_Enemy.StateType.Run, "run"), (KO_Enemy.StateType.Damage, "damage"));
            });
        var melee = new[] { idle, dead, (KO_Enemy.StateType.Attack, "attack"), (KO_Enemy.StateType.Run, "run") };
        Resources.RegisterPrefab(Orcs + "Undead_Warrior", go => Orc<KO_Warrior>(go, Clips(("attack", 1f, new[] { "ApplyDamage" })), melee));
        Resources.RegisterPrefab(Orcs + "Undead_Necro", go => Orc<KO_Necro>(go, Clips(("attack", 1f, new[] { "ApplyDamage" })), melee));
        Resources.RegisterPrefab(Orcs + "Undead_Archer", go => Orc<KO_Archer>(go, Clips(("shoot", 1f, new[] { "ShowArrow", "SpawnArrow" })),
            idle, dead, (KO_Enemy.StateType.Shoot, "shoot")));
        Resources.RegisterPrefab(Orcs + "mon_orgeHitter", go => Orc<KO_Boss>(go, Clips(), dead, (KO_Enemy.StateType.Appear, "appear"),
            (KO_Enemy.StateType.BossIdle, "bossIdle"), (KO_Enemy.StateType.BossRun, "bossRun"),
            (KO_Enemy.StateType.BossAttack, "bossAttack"), (KO_Enemy.StateType.BossDamage, "bossDamage")));
        Resources.RegisterPrefab(Orcs + "Undead_Arrow", go => { EngineRuntime.MakeWhole(go); Bullet(go); go.AddComponent<KO_ArrowTrigger>(); });
        Resources.RegisterPrefab("Prefab/UI/Battle/KillOrcs/Battle_KillOrcsView", view =>
        {
            foreach (string first in new[] { "Joystick/Rocker", "Dialog/Tag/Text", "Dialog/NextBtnIma/NextBtn/Text" }) Child(view, first);
        });
    }

    // An orc, built whole: its body, blood bar, walk and the names of its animations by state (the archer
    // holds the arrow it shoots, found by its name).
    static void Orc<T>(GameObject go, RuntimeAnimatorController clips, params (KO_Enemy.StateType state, string anim)[] anims) where T : KO_Enemy
    {
        EngineRuntime.MakeWhole(go);
        Enemy(go, typeof(T) == typeof(KO_Archer) ? "Undead_Arrow" : "Blood");
        GameObject bar = Child(go, "Blood");
        bar.AddComponent<MeshRenderer>();
        if (clips != null) go.AddComponent<Animator>().runtimeAnimatorController = clips;
        go.AddComponent<MonsterBlood>().bloodBar = bar.transform;
        var orc = go.AddComponent<T>();
        foreach (var a in anims) orc.stateAnimname.Add(new KO_Enemy.StateAnimname { stateType = a.state, animName = a.anim });
    }

    // ---- PrisonBreak: the prisoner with his knife, pistol and rifle; the things to pick up, the
    // guards' posts and rounds, the boss, the locked door and the way out behind it ----

    const string Prison = "Prefab/Model/PrisonBreak/";

    static void BuildPrison()
    {
        GameObject player = new GameObject("PrisonBreaker");
        GameObject manager = FpsPlayer<WeaponManager>(player, "MainCamera/WeaponManager");
        GameObject bullet = Resources.Load<GameObject>(Prison + "PlayerBullet");
        CityGun(manager, "BallistickKnife", 1, 0, bullet).gunType = WeaponScript.GunType.KNIFE;
        CityGun(manager, "Deagle", 12, 0, bullet).singleFire = true;
        CityGun(manager, "Blaser R93", 8, 0, bullet).singleFire = true;
        foreach (WeaponScript gun in manager.GetComponentsInChildren<WeaponScript>(true)) gun.knife.bullet = bullet.transform;
        manager.GetComponent<WeaponManager>().allWeapons = new System.Collections.Generic.List<WeaponScript>(manager.GetComponentsInChildren<WeaponScript>(true));
        player.AddComponent<PB_PlayerController>();

        Equipment(new GameObject("Deagle"), "Deagle", new Vector3(0f, 0f, 3f));
        foreach (var e in new[] { ("pistolBullet", 0f), ("medicalKit", 2f), ("rifleBullet", -2f) }) Equipment(new GameObject(e.Item1), null, new Vector3(e.Item2, 0f, 5f));
        GameObject routes = new GameObject("Routes");
        Child(routes, "ResidentRoute04/0").transform.position = new Vector3(5f, 0f, 18f);
        Child(routes, "ResidentRoute02/0").transform.position = new Vector3(-8f, 0f, 16f);
        Child(routes, "ResidentRoute02/1").transform.position = new Vector3(8f, 0f, 16f);
        Child(routes, "Route01/0").transform.position = new Vector3(-8f, 0f, 22f);
        Child(routes, "Route01/1").transform.position = new Vector3(8f, 0f, 22f);
        foreach (Transform route in routes.transform)
            foreach (Transform point in route) point.rotation = Quaternion.Euler(0f, 180f, 0f);
        GameObject boss = new GameObject("BossPoint");
        boss.transform.position = new Vector3(0f, 0f, 30f);
        boss.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        GameObject door = Trigger(new GameObject("men"), new Vector3(0f, 1f, 36f));
        door.AddComponent<Animation>();
        door.AddComponent<PB_Door>();
        Trigger(new GameObject("Exit"), new Vector3(0f, 1f, 40f)).AddComponent<PB_DoorOut>();
    }

    static void RegisterPrison()
    {
        SceneTable.SceneObjects["Battle_PrisonBreak"] = BuildPrison;
        Resources.RegisterPrefab(Prison + "PlayerBullet", go => { Bullet(go); go.AddComponent<CH_PBullet>(); });
        Resources.RegisterPrefab(Prison + "PB_EBullet", go => { Bullet(go); go.AddComponent<PB_EBullet>(); });
        Resources.RegisterPrefab(Prison + "Blaser", go => Equipment(go, "Blaser R93", Vector3.zero));
        foreach (string stand in new[] { "TS_MilitiasUnderground01", "Boss" })
            Resources.RegisterPrefab(Prison + stand, go =>
            {
                var guard = Guard<PB_StandEnemy>(go);
                guard.firePoint = go.transform.Find("FirePoint");
                foreach (PB_StandEnemy.StateType state in System.Enum.GetValues(typeof(PB_StandEnemy.StateType)))
                    guard.stateAnimname.Add(new PB_StandEnemy.StateAnimname { stateType = state, animName = state.ToString() });
            });
        foreach (string patrol in new[] { "TS_DesertMilitias01", "TS_MilitiasJungle01", "TS_MilitiasUnderground", "TS_MilitiasUnderground02", "TS_MilitiasUrban01" })
            Resources.RegisterPrefab(Prison + patrol, go =>
            {
                var guard = Guard<PB_PatrolEnemy>(go);
                guard.firePoint = go.transform.Find("FirePoint");
                foreach (PB_PatrolEnemy.StateType state in System.Enum.GetValues(typeof(PB_PatrolEnemy.StateType)))
                    guard.stateAnimname.Add(new PB_PatrolEnemy.StateAnimname { stateType = state, animName = state.ToString() });
            });
        Resources.RegisterPrefab("Prefab/UI/Battle/PrisonBreak/Battle_PrisonBreakView", view =>
        {
            foreach (string first in new[] { "Joystick/Rocker", "Dialog/NextBtnIma/NextBtn/Image" }) Child(view, first);
            string[] guns = { "BallistickKnife", "Deagle", "Blaser" };
            for (int i = 0; i < guns.Length; i++) Child(view, "Botton/Gun" + (i + 1) + "/Gun").AddComponent<Image>().sprite = new Sprite { name = guns[i] };
        });
    }

    // A guard of the prison: its body and head, where it shoots from, its walk and the lengths of
    // the hurt and death clips it waits on.
    static T Guard<T>(GameObject go) where T : PB_Enemy
    {
        Enemy(go, "FirePoint");
        Child(go, "Head").transform.localPosition = new Vector3(0f, 1.7f, 0f);
        go.AddComponent<Animator>().runtimeAnimatorController = Clips(("Hurt", 0.5f, null), ("Dead", 1f, null));
        go.AddComponent<NavMeshAgent>();
        var guard = go.AddComponent<T>();
        guard.head = go.transform.Find("Head");
        return guard;
    }

    // A thing to pick up (the code names the ammunition and the medical kit itself).
    static void Equipment(GameObject go, string name, Vector3 at)
    {
        Trigger(go, at, Vector3.one);
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<PB_Equipment>().EquipmentName = name;
    }

    // A trigger zone (by default a passage 3 m wide) where the player walks in; sight passes it.
    static GameObject Trigger(GameObject go, Vector3 at, Vector3? size = null)
    {
        go.layer = 2;
        go.transform.position = at;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size ?? new Vector3(3f, 2f, 0.5f);
        return go;
    }

    // ---- BearRun: the camera with the slingshot (turned by the gyroscope) and its pine cone, the
    // bear and the creature (the word sign they carry), the stone, and the routes round the camera ----

    static void BuildBearRun()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 1.5f, 0f);
        cam.AddComponent<Camera>();
        GameObject sling = new GameObject("SlingShotNew");
        Child(sling, "SlingShot01");
        Child(sling, "SlingShot02/Group021/PinePot");
        sling.AddComponent<SlingShotController>();
        sling.AddComponent<GyroPlayerNewController>();
        GameObject cone = new GameObject("PineBullet");
        Bullet(cone);
        cone.AddComponent<BR_PineBullet>();

        new GameObject("TeddyBear").AddComponent<Animator>();
        GameObject orc = Child(new GameObject("Orcs"), "Orc");
        orc.tag = "Enemy";
        var box = orc.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(1f, 2f, 2f);
        orc.AddComponent<Animation>();
        new GameObject("Stone");
        Child(new GameObject("WordBrand"), "Brand/Text").AddComponent<TextMesh>();
        // Circles round the camera; the outer one starts on the far side, so the creatures on the
        // two circles are not in line.
        foreach (var route in new[] { ("RouteInner", 5f, 0), ("RouteOuter", 7f, 4), ("RouteBear", 6f, 0) })
        {
            var path = new GameObject(route.Item1).AddComponent<DG.Tweening.DOTweenPath>();
            for (int i = route.Item3; i < route.Item3 + 8; i++)
                path.wps.Add(new Vector3(route.Item2 * Mathf.Sin(i * Mathf.PI / 4f), 0f, route.Item2 * Mathf.Cos(i * Mathf.PI / 4f)));
        }
    }

    // An enemy's body (tagged Enemy, a man's size) and a point before it, where it shoots from.
    static Transform Enemy(GameObject go, string point)
    {
        go.tag = "Enemy";
        Transform t = Child(go, point).transform;
        t.localPosition = new Vector3(0f, 1.5f, 1.2f);
        var box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(1f, 2f, 1f);
        return t;
    }

    // ---- shared by the first-person games ----

    // The player: tagged Player, walked by the FPS motor on a character controller, turned by the
    // gyroscope, his camera (the main one) holding the weapon manager.
    static GameObject FpsPlayer<TManager>(GameObject player, string manager) where TManager : Component
    {
        player.tag = "Player";
        GameObject cam = Child(player, "MainCamera");
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        GameObject weapons = Child(player, manager);
        weapons.tag = "WeaponManager";
        cam.AddComponent<Camera>();
        player.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        player.AddComponent<FpsController>();
        player.AddComponent<GyroPlayerNewController>();
        weapons.AddComponent<TManager>();
        weapons.AddComponent<FpsWalkSway>();
        return weapons;
    }

    // A weapon with its fire point and the animations it takes in and out with.
    static T Gun<T>(GameObject manager, string name) where T : Component
    {
        GameObject go = Child(manager, name);
        Child(go, "FirePoint");
        go.AddComponent<Animation>();
        go.AddComponent<FpsWeaponAnimation>();
        return go.AddComponent<T>();
    }

    // A fast bullet: its body flies without gravity and meets what it passes on the way.
    static void Bullet(GameObject go)
    {
        var body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.collisionDetectionMode = CollisionDetectionMode.Continuous;
        go.AddComponent<SphereCollider>().radius = 0.05f;
    }

    // Clips of the given lengths, each calling the named functions spread over its length.
    public static RuntimeAnimatorController Clips(params (string name, float length, string[] calls)[] clips)
    {
        var controller = new RuntimeAnimatorController();
        controller.animationClips = System.Array.ConvertAll(clips, c => new AnimationClip
        {
            name = c.name,
            length = c.length,
            events = System.Array.ConvertAll(c.calls ?? new string[0], f => new AnimationEvent
            {
                functionName = f,
                time = c.length * (System.Array.IndexOf(c.calls, f) + 1) / (c.calls.Length + 1),
            }),
        });
        return controller;
    }

    static GameObject Child(GameObject parent, string path) { return Prefabs.Child(parent, path); }
}
