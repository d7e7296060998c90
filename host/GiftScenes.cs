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
        SceneTable.SceneObjects["Battle_InfernalAffairs"] = BuildInfernal;
        Resources.RegisterPrefab(Infernal + "TagBad", go => Mark(go, "Enemy"));
        Resources.RegisterPrefab(Infernal + "TagBadAddTime", go => Mark(go, "Enemy"));
        Resources.RegisterPrefab(Infernal + "TagGood", go => Mark(go, "Finish"));
        Resources.RegisterPrefab("Prefab/UI/Battle/InfernalAffairs/Battle_InfernalAffairsView", go => Guide(go, "guild/GuildImage", 1));

        SceneTable.SceneObjects["Battle_ChristmasGift"] = BuildChristmas;
        foreach (string passer in Passers) Resources.RegisterPrefab(Christmas + passer, go => Walker(go));
        foreach (string robber in new[] { "Robber_Brown", "Pimp_White" })
            Resources.RegisterPrefab(Christmas + robber, go => Walker(go).AddComponent(SceneTable.GameType("BadWalkerController")));
        Resources.RegisterPrefab(Christmas + "ChristmasGift", BuildGift);
        Resources.RegisterPrefab("Prefab/UI/Battle/ChristmasGift/Battle_ChristmasGiftView", go =>
        {
            Guide(go, "guild/GuildImage", 1);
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
    static GameObject MainCamera()
    {
        GameObject cam = EngineRuntime.NewPlaceholder("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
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
        GameObject mgr = EngineRuntime.NewPlaceholder("Battle_ChristmasGiftMgr");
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

    // The gift box: a trigger pushed by its constant force.
    static void BuildGift(GameObject go)
    {
        go.tag = "Bullet";
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<Rigidbody>();
        go.AddComponent<ConstantForce>();
    }

    static void Mark(GameObject go, string tag)
    {
        go.tag = tag;
        go.AddComponent<BoxCollider>();
    }

    // A guide, hidden until the view pops it in, with its pages.
    static void Guide(GameObject view, string images, int pages)
    {
        GameObject parent = Prefabs.Child(view, images);
        for (int i = 0; i < pages; i++) Prefabs.Child(parent, "Image" + i).AddComponent<Image>();
        parent.transform.parent.gameObject.SetActive(false);
    }
}
