// What the missing scene and prefab files held for ColorMatching, ChristmasGift, InfernalAffairs.
using UnityEngine;
using UnityEngine.UI;

public static class GiftScenes
{
    const string Infernal = "Prefab/Model/InfernalAffairs/";
    const string Christmas = "Prefab/Model/ChristmasGift/";
    static readonly string[] Passers = { "BusinessMan_Black", "BusinessMan_White", "Hobo_Brown", "Prostitute_Brown",
        "Punk_White", "RoadWorker_Black", "StreetMan_Black", "Waitress_Brown" };

    public static void Register()
    {
        SceneTable.SceneObjects["Battle_ColorMatching"] = BuildMatching;
        Prefabs.HiddenInView("ColorMatching/Battle_ColorMatchingView", "guild");

        SceneTable.SceneObjects["Battle_InfernalAffairs"] = BuildInfernal;
        Resources.RegisterPrefab(Infernal + "TagBad", go => Mark(go, "Enemy"));
        Resources.RegisterPrefab(Infernal + "TagBadAddTime", go => Mark(go, "Enemy"));
        Resources.RegisterPrefab(Infernal + "TagGood", go => Mark(go, "Finish"));
        Resources.RegisterPrefab("Prefab/UI/Battle/InfernalAffairs/Battle_InfernalAffairsView", Guide);

        SceneTable.SceneObjects["Battle_ChristmasGift"] = BuildChristmas;
        foreach (string passer in Passers) Resources.RegisterPrefab(Christmas + passer, go => Walker(go));
        foreach (string robber in new[] { "Robber_Brown", "Pimp_White" })
            Resources.RegisterPrefab(Christmas + robber, go =>
            {
                go.AddComponent<Animator>().runtimeAnimatorController = Rob();
                Walker(go).AddComponent(SceneTable.GameType("BadWalkerController"));
            });
        Resources.RegisterPrefab(Christmas + "ChristmasGift", BuildGift);
        Resources.RegisterPrefab("Prefab/UI/Battle/ChristmasGift/Battle_ChristmasGiftView", go =>
        {
            Guide(go);
            Prefabs.Child(go, "Heart/heart/Image").AddComponent<Image>().fillAmount = 0f;
        });
    }

    // The spinning ball "1" with its Marks, centred on the manager, whose RayOriginal looks along +z
    // through the point where marks are born; the scene's own camera (the AR camera is switched off).
    static void BuildInfernal()
    {
        MainCamera();
        Prefabs.Child(new GameObject("1"), "Marks");
    }

    // The scene's own camera (the AR camera is switched off in these games).
    static GameObject MainCamera(bool placeholder = true)
    {
        GameObject cam = placeholder ? EngineRuntime.NewPlaceholder("Main Camera") : new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    // The third-person player (walked by ThirdPersonUserControl, turned by the gyroscope, the camera
    // following CameraFollowX at head height, kept on the ground), three boards 6 m ahead, 3 m apart,
    // each facing the player with its screen (tagged Mole) at head height and the wheel's place just
    // in front of it; the wheel and the 3D canvas on the first board (the mediator moves them).
    static void BuildMatching()
    {
        MainCamera(false).transform.position = new Vector3(0f, 1.6f, -0.65f);
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        Prefabs.Child(player, "CameraFollowX").transform.localPosition = new Vector3(0f, 1.5f, 0f);
        Prefabs.Child(player, "Model");
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        player.AddComponent<BoxCollider>();
        player.AddComponent<Animator>();
        foreach (string script in new[] { "UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl", "GyroPlayerNewController", "CM_PlayerController" })
            player.AddComponent(SceneTable.GameType(script));
        new GameObject("Confetti - Star PS").AddComponent<ParticleSystem>();
        new GameObject("CameraOverPos").transform.position = new Vector3(0f, 4f, -4f);
        for (int i = 0; i < 3; i++)
        {
            GameObject board = EngineRuntime.NewPlaceholder("Board_" + i);
            board.transform.position = new Vector3(3f * i, 0f, 6f);
            board.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            GameObject screen = Prefabs.Child(board, "Screen");
            screen.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            screen.tag = "Mole";
            screen.AddComponent<BoxCollider>().size = new Vector3(2.2f, 2.2f, 0.1f);
            Prefabs.Child(board, "Box002").transform.localPosition = new Vector3(0f, 1.5f, 0.1f);
            Prefabs.Child(board, "Box002/HighestScore/Score").AddComponent<TextMesh>().text = "0";
        }
        Transform box = GameObject.Find("Board_0/Box002").transform;
        EngineRuntime.NewPlaceholder("3DCanvas").transform.SetParent(box, false);
        GameObject wheel = Prefabs.Child(box.gameObject, "ColorCircle");
        wheel.transform.localScale = new Vector3(2f, 2f, 0.01f);
        wheel.AddComponent<MeshRenderer>().material.mainTexture = Wheel(64);
        wheel.AddComponent<MeshCollider>();
    }

    // The colour wheel: the colour turns round the circle (red to the right, green up-left, blue
    // down-left), clear outside it.
    static Texture2D Wheel(int size)
    {
        var tex = new Texture2D(size, size);
        for (int y = 0; y < size; y++)
            for (int x = 0; x < size; x++)
            {
                float dx = x + 0.5f - size / 2f, dy = y + 0.5f - size / 2f, a = (float)System.Math.Atan2(dy, dx);
                tex.SetPixel(x, y, dx * dx + dy * dy > size * size / 4f ? new Color(0f, 0f, 0f, 0f) : new Color(
                    0.5f + 0.5f * Mathf.Cos(a), 0.5f + 0.5f * Mathf.Cos(a - 2.0944f), 0.5f + 0.5f * Mathf.Cos(a + 2.0944f)));
            }
        return tex;
    }

    // The camera at the origin (turned by the gyroscope, the gift gun in hand); the player with
    // its HP; the passers' and the robbers' paths under the Mgr, one spline each, crossing in front.
    static void BuildChristmas()
    {
        MainCamera();
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent(SceneTable.GameType("CGPlayer"));
        player.AddComponent(SceneTable.GameType("GyroPlayerNewController"));
        GameObject mgr = GameObject.Find("Battle_ChristmasGiftMgr");
        Spline(mgr, "Paths/Path0/Spline0", 8f, -12f);
        Spline(mgr, "PathsVillain/Path0/Spline0", 10f, 12f);
    }

    // A straight spline across the view, its object at its middle, z metres ahead.
    static void Spline(GameObject parent, string path, float z, float fromX)
    {
        GameObject spline = Prefabs.Child(parent, path);
        spline.transform.position = new Vector3(0f, 0f, z);
        spline.AddComponent<FluffyUnderware.Curvy.CurvySpline>().Add(new Vector3(fromX, 0f, 0f), new Vector3(-fromX, 0f, 0f));
    }

    // A walker: the body a gift hits, 3 m high and 2 m wide so a thrown box dropping under gravity
    // still meets it.
    static GameObject Walker(GameObject go)
    {
        go.AddComponent<BoxCollider>().size = new Vector3(2f, 3f, 0.5f);
        return go;
    }

    // A robber's animator: while Rob holds it plays the rob clip, which calls RobDone two seconds in.
    static RuntimeAnimatorController Rob()
    {
        var controller = HuntingScenes.Clips(("rob", 4f, new[] { "RobDone" }));
        controller.boolStates["Rob"] = "rob";
        return controller;
    }

    // The gift box: a trigger pushed by its constant force.
    static void BuildGift(GameObject go)
    {
        go.tag = "Bullet";
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<Rigidbody>();
        go.AddComponent<ConstantForce>();
    }

    // A mark on the ball: a thief's (Enemy) or an honest one's (Finish), with the body the aim's ray hits.
    static void Mark(GameObject go, string tag)
    {
        go.tag = tag;
        go.AddComponent<BoxCollider>();
    }

    // The guide, hidden until the view pops it in, with its one page.
    static void Guide(GameObject view)
    {
        Prefabs.Child(view, "guild/GuildImage/Image0").AddComponent<Image>();
        Prefabs.Child(view, "guild").SetActive(false);
    }
}
