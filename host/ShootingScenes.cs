// What the missing scene and prefab files held for ShootBalloon, PlayBottle, Basketball, MoleAttack, TurnBlock, FruitShoot, ShootMushroom.
using UnityEngine;
using UnityEngine.UI;

public static class ShootingScenes
{
    public static void Register()
    {
        Resources.RegisterPrefab("Prefab/Model/Bullet/BBullet", go => Body(go, true));
        // Balloons rise from a ring 15 m ahead; the wide trigger above them ends a round.
        Resources.RegisterPrefab("Prefab/Model/ShootBalloon/qiqiu", go => { go.tag = "Balloon"; Body(go, false); });
        Resources.RegisterPrefab("Prefab/Model/ShootBalloon/UpCollider", go =>
        {
            go.transform.localScale = new Vector3(40f, 1f, 40f);
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<BoxCollider>().isTrigger = true;
        });
        // ShootBalloon's star bar: five slots, each with its lit star hidden until earned, then the big star that flies to them.
        Resources.RegisterPrefab("Prefab/UI/Battle/ShootBalloon/Battle_ShootBalloonView", go =>
        {
            for (int i = 0; i < 5; i++) Prefabs.Hide(go, "StarsPanle/stars/Star" + i + "/Lit");
            Prefabs.Hide(go, "StarsPanle/stars/BigStar");
        });
        SceneTable.SceneObjects["Battle_TurnBlock"] = BuildTurnBlock;
        // Moles pop 3 m above their holes, two rows of three 8 and 11 m ahead; Mole06 is the bad one.
        SceneTable.SceneObjects["Battle_MoleAttack"] = () =>
        {
            var holes = new GameObject("MoleHoles");
            for (int i = 0; i < 6; i++) Prefabs.Child(holes, "Hole" + i).transform.position = new Vector3(i % 3 * 3f - 3f, -3f, 8f + i / 3 * 3f);
        };
        for (int m = 1; m <= 8; m++)
            Resources.RegisterPrefab("Prefab/Model/MoleAttack/Mole0" + m, go => { go.tag = "Mole"; go.AddComponent<BoxCollider>().isTrigger = true; });
        Resources.RegisterPrefab("Prefab/Model/Bullet/Pine", go => { go.AddComponent<Rigidbody>(); go.AddComponent<BoxCollider>(); });
        // FruitShoot and ShootMushroom: targets thrown from three pots. FruitShoot's view starts
        // with a score of 0 and its start banner hidden.
        SceneTable.SceneObjects["Battle_FruitShoot"] = () => ThrowField("Battle_FruitShootMgr");
        SceneTable.SceneObjects["Battle_ShootMushroom"] = () => ThrowField("Battle_ShootMushroomMgr");
        Resources.RegisterPrefab("Prefab/UI/Battle/FruitShoot/Battle_FruitShootView", go =>
        {
            Prefabs.Child(go, "ProgressTips/Text_CurrentKillNum").AddComponent<Text>().text = "0";
            Prefabs.Child(go, "TipsPanle/start").SetActive(false);
        });
        foreach (string target in new[] { "Apple", "Pineapple", "Pear", "Watermelon", "Banana", "Bomb" })
        {
            // Masses such that each launch (an impulse or a one-step force) sends a target about 10 m/s up.
            Resources.RegisterPrefab("Prefab/Model/FruitShoot/" + target, go => Thrown(go, target == "Bomb" ? 0.2f : 1f));
            Resources.RegisterPrefab("Prefab/Model/ShootMushroom/" + target, go => Thrown(go, 0.15f));
        }
        Resources.RegisterPrefab("Prefab/Model/FruitShoot/FEIBIAO", go => { go.tag = "Bullet"; Body(go, true); });
        Resources.RegisterPrefab("Prefab/Model/Bullet/CommonBullet", go => { go.tag = "Bullet"; Body(go, true); });
        // The result dialogs of these views are shown by the code only while they are hidden.
        foreach (string view in new[] { "TurnBlock/TurnBlockView", "PlayBottle/PlayBottleView", "Basketball/Battle_BasketballView" })
            Prefabs.HiddenInView(view, "DialogView");
        SceneTable.SceneObjects["Battle_PlayBottle"] = BuildPlayBottle;
        for (int g = 1; g <= 3; g++) Resources.RegisterPrefab("Prefab/Model/PlayBottle/BottleBirthPre" + g, BuildBottles);
        // The ball flies straight, without gravity: the code holds it in front of the player by
        // its position each frame, where gravity would build up its speed downward until thrown.
        Resources.RegisterPrefab("Prefab/Model/PlayBottle/BottleBall", go => { go.transform.localScale = Vector3.one * 0.25f; Body(go, false); });
        SceneTable.SceneObjects["Battle_Basketball"] = BuildBasketball;
        Resources.RegisterPrefab("Prefab/Model/Basketball/Basketball", go =>
        {
            go.transform.localScale = Vector3.one * 0.3f;
            go.AddComponent<Rigidbody>();
            go.AddComponent<SphereCollider>();
        });
    }

    // The stall: three shelves of bottles 2.5 m ahead at eye height, and the floor below that a
    // falling bottle (or a ball thrown low) lands on.
    static void BuildPlayBottle()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        for (int i = 1; i <= 3; i++)
            Prefabs.Child(scene, "youleyuan/BottleBirthplace/BottleBirthplace" + i).transform.position = new Vector3(i == 1 ? 0f : i == 2 ? -1f : 1f, 0f, 2.5f);
        GameObject floor = Prefabs.Child(scene, "youleyuan/Floor");
        floor.tag = "BottleFloor";
        floor.transform.position = new Vector3(0f, -1.5f, 2.5f);
        floor.transform.localScale = new Vector3(20f, 0.2f, 20f);
        floor.AddComponent<BoxCollider>();
    }

    // A row of three bottles, standing asleep until a ball or another bottle knocks them down.
    static void BuildBottles(GameObject go)
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject bottle = Prefabs.Child(go, "Bottle" + (i + 1));
            bottle.tag = "Bottle";
            bottle.transform.localPosition = new Vector3(i * 0.3f - 0.3f, 0f, 0f);
            bottle.transform.localScale = new Vector3(0.2f, 0.3f, 0.2f);
            bottle.AddComponent<Rigidbody>().Sleep();
            bottle.AddComponent<BoxCollider>();
            bottle.AddComponent(SceneTable.GameType("BottleTrigger"));
        }
    }

    // The court: the ball's place below and ahead of the player and the hoop 4 m ahead, 2.5 m up,
    // whose ring counts a ball passing through.
    static void BuildBasketball()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        Prefabs.Child(scene, "Parent/BasketBirthPlace").transform.position = new Vector3(0f, -0.7f, 1f);
        GameObject hoop = Prefabs.Child(scene, "Parent/Hoop01");
        hoop.transform.position = new Vector3(0f, 2.5f, 4f);
        GameObject ring = Prefabs.Child(hoop, "Ring");
        ring.transform.localScale = new Vector3(0.5f, 0.4f, 0.5f);
        ring.AddComponent<BoxCollider>().isTrigger = true;
        ring.AddComponent(SceneTable.GameType("BasketHoopTrigger"));
    }

    // Three pots 4 m ahead and 2 m down, throwing upward; a throw leans about the pot's up, toward
    // the player.
    static void ThrowField(string mgr)
    {
        GameObject field = GameObject.Find(mgr);
        for (int i = 1; i <= 3; i++)
        {
            Transform pot = Prefabs.Child(field, "SpawnPot0" + i).transform;
            pot.localPosition = new Vector3(i * 2f - 4f, -2f, 4f);
            pot.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        }
    }

    static void Thrown(GameObject go, float mass)
    {
        go.AddComponent<Rigidbody>().mass = mass;
        go.AddComponent<BoxCollider>();
    }

    // A body the code sets moving by its velocity alone, with the box it hits or is hit by.
    static void Body(GameObject go, bool trigger)
    {
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
    }

    // The museum: six paintings round the player, 60° apart (painting N is turned to the front on
    // level N), each a square of tiles; tile k turns on its pivot tuN/k and is hit at tuN/k/k.
    static void BuildTurnBlock()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        int[] sides = { 3, 4, 4, 4, 5, 6 };
        for (int p = 1; p <= 6; p++)
        {
            GameObject painting = Prefabs.Child(scene, "bowuguan/bihua/bihua" + p);
            painting.transform.localRotation = Quaternion.Euler(0f, 60f * (p - 1), 0f);
            GameObject tu = Prefabs.Child(painting, "tu" + p);
            tu.transform.localPosition = new Vector3(0f, 0f, 5f);
            int n = sides[p - 1];
            for (int k = 1; k <= n * n; k++)
            {
                GameObject tile = Prefabs.Child(tu, k.ToString());
                tile.transform.localPosition = new Vector3(((k - 1) % n - (n - 1) / 2f) * 0.5f, ((n - 1) / 2f - (k - 1) / n) * 0.5f, 0f);
                GameObject face = Prefabs.Child(tile, k.ToString());
                face.tag = "TurnBlock";
                face.transform.localScale = new Vector3(0.5f, 0.5f, 0.05f);
                face.AddComponent<MeshCollider>();
            }
        }
    }
}
