// What the missing scene and prefab files held for PF, FS, OB, SpaceShooter, AerialVehicle, OceanFishing, TankBattle.
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;

public static class VehicleScenes
{
    public static void Register()
    {
        // PF: the way points of the planes' roads in front of the camera, the planes, the bullet.
        Resources.RegisterPrefab("Prefab/UI/Battle/PlayPlane/FlyRoadPoint", go =>
        {
            string[] layers = { "roadTop", "roadMiddle", "roadBottom" };
            for (int l = 0; l < layers.Length; l++)
                for (int i = 0; i < 3; i++)
                    Child(go, layers[l] + "/" + i).transform.localPosition = new Vector3(i * 4f - 4f, 3f - l * 1.5f, 10f + i);
        });
        for (int i = 0; i < 6; i++) Resources.RegisterPrefab("Prefab/Model/Plane/Plane" + i, go => Target(go, "Enemy", 3f));
        Resources.RegisterPrefab("Prefab/Model/Bullet/BBullet", Bullet);
        Prefabs.HiddenInView("PlayPlane/Battle_PFView", "DialogView");

        // FS: four lines the saucers fly across the view, the saucer that reports its line's end.
        Resources.RegisterPrefab("Prefab/UI/Battle/FlyingSaucer/FSRoadPoints", go =>
        {
            for (int i = 1; i <= 4; i++)
            {
                GameObject line = Child(go, "RoadLine" + i);
                line.transform.localPosition = new Vector3(-8f, i - 1f, 12f);
                Child(line, "1").transform.localPosition = new Vector3(8f, 2f, 0f);
                Child(line, "2").transform.localPosition = new Vector3(16f, 0f, 0f);
            }
        });
        Resources.RegisterPrefab("Prefab/Model/FlyingSaucer/FSModel", go =>
        {
            Target(go, "FlyingSaucer", 1.5f);
            go.AddComponent<SplineController>().OnEndReached.AddPersistentListener(go.AddComponent<FSEnd>(), "FsHasEnd");
        });
        Prefabs.HiddenInView("FlyingSaucer/Battle_FSView", "DialogView");

        // OB: the field with the vehicles' birth places and roads ahead, the vehicles with their
        // hulls on layer 13, the soldier on layer 12, the weapons' sounds.
        SceneTable.SceneObjects["BATTLE_OB"] = () =>
        {
            GameObject scene = EngineRuntime.NewPlaceholder("scene");
            for (int i = 0; i < 3; i++)
            {
                Child(scene, "BirthPlace/" + i).transform.position = new Vector3(i * 10f - 10f, 0f, 30f);
                Child(scene, "BirthPlace_Plane/" + i).transform.position = new Vector3(i * 10f - 10f, 8f, 30f);
                for (int p = 0; p < 2; p++)
                {
                    Child(scene, "OBroadMiddle/" + i + "/" + p).transform.position = new Vector3(i * 10f - 10f + p * 3f, 0f, 14f);
                    Child(scene, "ObplaneroadMiddle/" + i + "/" + p).transform.position = new Vector3(i * 10f - 10f + p * 3f, 6f, 16f);
                }
            }
            foreach (string target in new[] { "Target", "PlaneTarget", "Sphere_Target" }) Child(scene, target);
        };
        foreach (string vehicle in new[] { "TankParent", "PanzerParent", "ZSJParent" })
            Resources.RegisterPrefab("Prefab/Model/Onboard/" + vehicle, go =>
            {
                go.layer = 16;
                GameObject hull = Child(go, "Hull");
                hull.layer = 13;
                hull.AddComponent<BoxCollider>().size = Vector3.one * 3f;
            });
        Resources.RegisterPrefab("Prefab/Model/Onboard/em1", go =>
        {
            Target(go, "Enemy", 1.5f);
            go.layer = 12;
            go.AddComponent<Rigidbody>().isKinematic = true;
        });
        Resources.RegisterFolder("Art/Audio/Effects/Onboard/ShootEffect", "0", "1", "2", "3", "4");
        Resources.RegisterFolder("Art/Audio/Effects/PeopleTalking", "0");
        Prefabs.HiddenInView("Onboard/OnboardView", "DialogView");

        // SpaceShooter: the Mgr's roads (four each side past the camera, the boss's loop ahead),
        // the player's ship and the enemies' bullet pool; ships that leave at their road's end;
        // the guns with their muzzles before the light; both bullets.
        SceneTable.SceneObjects["Battle_SpaceShooter"] = () =>
        {
            GameObject mgr = GameObject.Find("Battle_SpaceShooterMgr");
            Road(mgr, "FlyRoad/RoadMiddle", new Vector3(-10f, 3f, 30f), new Vector3(0f, 6f, 34f), new Vector3(10f, 3f, 30f), new Vector3(0f, 0f, 26f)).Closed = true;
            for (int k = 1; k <= 4; k++)
                foreach (float side in new[] { -1f, 1f })
                    Road(mgr, "FlyRoad/Road" + (side < 0 ? "Left0" : "Right0") + k,
                        new Vector3(side * 20f, 4f + k, 35f), new Vector3(side * 8f, 1f + k * 0.5f, 20f), new Vector3(side * 2f, k * 0.5f - 1f, 8f), new Vector3(side * -2f, -2f, -5f));
            GameObject player = Child(mgr, "Player");
            player.transform.localPosition = new Vector3(0f, -1.5f, 0f);
            player.AddComponent<BoxCollider>().size = Vector3.one * 2f;
            player.AddComponent<SpacePlayerController>();
            player.AddComponent<SSCrosshair>();
            EngineRuntime.NewPlaceholder("EnemiesManager").AddComponent<EnemiesManager>();
        };
        for (int i = 1; i <= 4; i++) Resources.RegisterPrefab("Prefab/Model/SpaceShooter/FEIJI" + i, go =>
        {
            var ship = Ship<SpaceShipController>(go, "Enemy");
            ship.firePoint = Child(go, "FirePoint").transform;
            ship.OnEndReached.AddPersistentListener(ship, "MyDestroy");
        });
        Resources.RegisterPrefab("Prefab/Model/SpaceShooter/feichuan", go => Ship<BossShipController>(go, "Boss").firePoint = Child(go, "FirePoint").transform);
        Resources.RegisterPrefab("Prefab/Model/SpaceShooter/SS_MachineGun", go =>
        {
            for (int i = 0; i < 2; i++) Child(go, "Muzzle" + i + "/Flash");
            Child(go, "Point light");
        });
        Resources.RegisterPrefab("Prefab/Model/Bullet/SSBullet", go =>
        {
            Bullet(go);
            go.tag = "Bullet";
            go.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            go.AddComponent<SSBullet>();
        });
        Resources.RegisterPrefab("Prefab/Model/Bullet/SBullet", Bullet);
        Prefabs.HiddenInView("SpaceShooter/Battle_SpaceShooterView", "Dialog/DefeatOrVictory");

        // AerialVehicle: the drone (its rotors off until the countdown ends) and the place of the
        // routes; each route: its first point, three stars ahead and the landing pad beyond them.
        SceneTable.SceneObjects["Battle_AerialVehicle"] = () =>
        {
            GameObject drone = EngineRuntime.NewPlaceholder("Drone");
            drone.tag = "Player";
            drone.AddComponent<Rigidbody>();
            drone.AddComponent<BoxCollider>();
            drone.AddComponent<DroneMovementNew>().enabled = false;
            drone.AddComponent<DronePropelersNew>().enabled = false;
            EngineRuntime.NewPlaceholder("RoutePoints");
        };
        for (int i = 0; i < 3; i++) Resources.RegisterPrefab("Prefab/Model/AerialVehicle/Route0" + i, go =>
        {
            Child(go, "Points/Start").transform.position = new Vector3(0f, 5f, 20f);
            for (int s = 0; s < 3; s++)
            {
                GameObject star = Child(go, "Stars/" + s);
                star.transform.position = new Vector3(0f, 5f, 30f + s * 10f);
                Pass<StarTrigger>(star, 2f);
            }
            GameObject pad = Child(go, "Tarmac");
            pad.transform.position = new Vector3(0f, 5f, 65f);
            Pass<TarmacTrigger>(pad, 6f);
        });
        Prefabs.HiddenInView("AerialVehicle/AerialVehicleView", "TipsPanle/defeatedOrvictory", "TipsPanle/guild",
            "TipsPanle/defeatedOrvictory/Stars/0/Lit", "TipsPanle/defeatedOrvictory/Stars/1/Lit", "TipsPanle/defeatedOrvictory/Stars/2/Lit");
        OceanFishing();

        // TankBattle: the field with the player's tank (its head turned by the gyroscope), its
        // camera and birth place, the partners' spawner far on one side, the enemies' ahead.
        SceneTable.SceneObjects["Battle_TankBattle"] = () =>
        {
            GameObject scene = EngineRuntime.NewPlaceholder("scene");
            Child(scene, "LawnScene/Tank/TankBirth/0");
            Child(scene, "LawnScene/Tank/TankCamera").AddComponent<Camera>();
            Child(scene, "LawnScene/Tank/ShermanTank/Head").AddComponent<GyroPlayerNewController>();
            Child(scene, "SpawnerMy").transform.position = new Vector3(150f, 0f, 0f);
            Child(scene, "SpawnerEnemy").transform.position = new Vector3(0f, 0f, 40f);
            EngineRuntime.NewPlaceholder("GameManager").AddComponent<TankBattleGameManager>();
        };
        Prefabs.HiddenInView("TankBattle/TankBattleView", "DialogView");
    }

    // OceanFishing: the Mgr with the way points of the fish's routes ahead, the camera with the
    // torpedo gun, the gyroscope's player; the fish, the torpedo.
    static void OceanFishing()
    {
        SceneTable.SceneObjects["Battle_OceanFishing"] = () =>
        {
            GameObject mgr = GameObject.Find("Battle_OceanFishingMgr");
            string[] layers = { "roadTop", "roadMiddle", "roadBottom" };
            for (int l = 0; l < layers.Length; l++)
                for (int i = 0; i < 5; i++)
                    Child(mgr, "SwimRoutePoint/" + layers[l] + "/" + i).transform.localPosition = new Vector3(i * 4f - 8f, 3f - l * 3f, 12f + i % 2 * 3f);
            GameObject cam = EngineRuntime.NewPlaceholder("Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            EngineRuntime.NewPlaceholder("GyroPlayer").AddComponent<GyroPlayerNewController>();
        };
        string[] fish = { "cheqiyu", "denglongyu", "dianmanyu", "dinianyu", "fangyu", "haigui", "hetun",
            "jianyu", "jinqiangyu", "shayu", "shiziyu", "tianshiyu", "xiaochouyu", "xiaohuangyu" };
        foreach (string f in fish) Resources.RegisterPrefab("Prefab/Model/OceanFishing/" + f, go => Target(go, "Fruit", 2f));
        Resources.RegisterPrefab("Prefab/Model/OceanFishing/Torpedo", go =>
        {
            Bullet(go);
            go.GetComponent<Collider>().isTrigger = false;
            go.AddComponent<Torpedo>();
        });
        Prefabs.HiddenInView("OceanFishing/Battle_OceanFishingView", "guild");
    }

    // A place the drone passes through: a trigger box of the given size with its script.
    static void Pass<T>(GameObject go, float size) where T : Component
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = true;
        go.AddComponent<T>();
    }

    // A spline through the given points, at the path under the root.
    static CurvySpline Road(GameObject root, string path, params Vector3[] points)
    {
        CurvySpline road = Child(root, path).AddComponent<CurvySpline>();
        road.Add(points);
        return road;
    }

    // An enemy ship: aimed at on the EnemyVehicle layer, hit by the player's bullets.
    static T Ship<T>(GameObject go, string tag) where T : Component
    {
        Target(go, tag, 3f);
        go.layer = LayerMask.NameToLayer("EnemyVehicle");
        return go.AddComponent<T>();
    }

    // A target the bullets hit: a box of the given size under the tag the bullet checks.
    static void Target(GameObject go, string tag, float size)
    {
        go.tag = tag;
        go.AddComponent<BoxCollider>().size = Vector3.one * size;
    }

    // A bullet flies straight at the velocity it is given and meets what it enters.
    static void Bullet(GameObject go)
    {
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<SphereCollider>().isTrigger = true;
    }

    static GameObject Child(GameObject parent, string path) { return Prefabs.Child(parent, path); }
}
