// What the missing scene and prefab files held for ShootPractice, CatchZoon, StickPin, RingToss,
// DoubleGold, GolfPlay, PlayDart: the targets, pins, rings, balls and darts the mediators find by
// name and hit through colliders, placed where the player in the middle can aim at them, and the
// battle views' result panels, hidden until a result shows them.
using UnityEngine;

public static class SportsScenes
{
    const string DoubleGold = "Prefab/Model/DoubleGold/";

    public static void Register()
    {
        SceneTable.SceneObjects["Battle_ShootPractice"] = BuildPractice;
        SceneTable.SceneObjects["Battle_CatchZoon"] = BuildPractice;
        Prefabs.HiddenInView("ShootPractice/ShootPracticeView", "DialogView", "StartLoad1");
        Prefabs.HiddenInView("CatchZoon/CatchZoonView", "TipsPanle/defeated", "TipsPanle/victory");
        SceneTable.SceneObjects["Battle_StickPin"] = BuildStickPin;
        Prefabs.HiddenInView("StickPin/StickPinView", "DialogView", "StartLoad1");
        SceneTable.SceneObjects["Battle_RingToss"] = BuildRingToss;
        Prefabs.HiddenInView("RingToss/RingTossView", "DialogView", "StartLoad1");
        SceneTable.SceneObjects["Battle_GolfPlay"] = BuildGolf;
        for (int i = 1; i <= 3; i++) Resources.RegisterPrefab("Prefab/Model/GolfPlay/GolfScene" + i, BuildGolfCourse);
        Prefabs.HiddenInView("GolfPlay/GolfPlayView", "DialogView", "StartLoad1");
        SceneTable.SceneObjects["Battle_PlayDart"] = BuildDartBoard;
        foreach (string dart in new[] { "DartOne", "DartTwo", "DartThree" }) Resources.RegisterPrefab("Prefab/Model/PlayDart/" + dart, BuildDart);
        Prefabs.HiddenInView("PlayDart/PlayDartView", "DialogView", "StartLoad1");
        SceneTable.SceneObjects["Battle_DoubleGold"] = BuildDoubleGold;
        foreach (string gold in new[] { "GoldBig", "GoldMiddle", "GoldSmall" }) Resources.RegisterPrefab(DoubleGold + gold, BuildGold);
        Resources.RegisterPrefab(DoubleGold + "Arrow", BuildArrow);
        Resources.RegisterPrefab(DoubleGold + "HotBalloon", BuildBalloon);
    }

    static GameObject Child(GameObject parent, string path) { return Prefabs.Child(parent, path); }

    // A child with a box collider (or trigger) of the given size, tagged as the code tells it apart.
    static GameObject Box(GameObject parent, string path, Vector3 localPosition, Vector3 size, string tag, bool trigger = false)
    {
        GameObject go = Child(parent, path);
        go.transform.localPosition = localPosition;
        go.transform.localScale = size;
        go.tag = tag;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    // ShootPractice and CatchZoon: fifteen target points in a row 10 m ahead, each with a good
    // target (outer ring, and the inner ring in front of its upper half) and a bad one, both hidden
    // until a wave shows them; the snowman below the row.
    static void BuildPractice()
    {
        GameObject terrain = EngineRuntime.NewPlaceholder("scene");
        for (int i = 1; i <= 15; i++)
        {
            GameObject point = Child(terrain, "PracticePoint/" + i);
            point.transform.localPosition = new Vector3((i - 8) * 2f, 0f, 10f);
            GameObject right = Child(point, "RightPreab"), wrong = Child(point, "ErrorPreab");
            Box(right, "Outertarget", Vector3.zero, new Vector3(1.6f, 1.6f, 0.1f), "Practice");
            Box(right, "Innertarget", new Vector3(0f, 0.5f, -1f), new Vector3(0.5f, 0.5f, 0.1f), "Practice");
            Box(wrong, "Errortarget", Vector3.zero, new Vector3(1.6f, 1.6f, 0.1f), "Practice");
            right.SetActive(false);
            wrong.SetActive(false);
        }
        Box(terrain, "Snowman", new Vector3(0f, -2.5f, 10f), new Vector3(1f, 2f, 1f), "Practice");
    }

    // StickPin: the washer 6 m below the player, turning round him; its rim (inner face 16 m out)
    // in segments the pins stick in; the twelve slots of the pins already in it, and the pin the
    // player fires, a body with no gravity that flies along its facing.
    static void BuildStickPin()
    {
        GameObject terrain = EngineRuntime.NewPlaceholder("scene");
        GameObject washer = Child(terrain, "StickPin/HousingWasher");
        washer.transform.localPosition = new Vector3(0f, -6f, 0f);
        GameObject rim = Child(washer, "HousingWasher");
        for (int i = 0; i < 24; i++)
            Box(rim, "Rim" + i, Quaternion.Euler(0f, i * 15f, 0f) * new Vector3(0f, 0f, 17f), new Vector3(4.6f, 1f, 2f), "StickPinHousing")
                .transform.localRotation = Quaternion.Euler(0f, i * 15f, 0f);
        Child(washer, "HousingPin");
        for (int i = 1; i <= 12; i++)
        {
            GameObject slot = Child(washer, "HousingPinOriginal/" + i);
            slot.transform.localRotation = Quaternion.Euler(0f, (i - 1) * 30f, 0f);
            Pin(Child(slot, "PinPreOriginal"));
            slot.SetActive(false);
        }
        Child(terrain, "StickPin/Pin");
        GameObject pin = Child(terrain, "StickPin/PinObj/PinPre");
        pin.SetActive(false);
        Pin(pin).AddComponent<Rigidbody>().useGravity = false;
        pin.AddComponent(SceneTable.GameType("PinsTrigger"));
    }

    static GameObject Pin(GameObject go)
    {
        go.tag = "StickPinPin";
        go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 4f);
        return go;
    }

    // RingToss: three rows of target places 8, 10 and 12 m ahead on the ground 1.5 m below the
    // player, the ten figures a level puts there (each with its catching post, a trigger 0.5 m
    // tall), the ring (a body the posts feel) and the effect a catch shows. The ring leaves 3.5 m
    // ahead of the eye and 1 m below it, 26.6 degrees above the view, at the power meter's speed
    // (4 to 10): looking level toward a figure of the first row, about 5.6 to 7.8 rings it, less
    // falls short and more flies over; a farther row needs more.
    static void BuildRingToss()
    {
        GameObject terrain = EngineRuntime.NewPlaceholder("scene");
        for (int i = 1; i <= 9; i++)
            Child(terrain, "Scene/Role/" + i).transform.localPosition = new Vector3(0f, -1.5f, 6f + 2f * ((i + 2) / 3));
        for (int i = 1; i <= 10; i++)
        {
            GameObject figure = Child(terrain, "Scene/RolePre/" + i);
            GameObject post = Box(figure, "Post", new Vector3(0f, 0.25f, 0f), new Vector3(0.6f, 0.5f, 0.6f), "RingTossToss", true);
            figure.SetActive(false);
            post.AddComponent(SceneTable.GameType("TossOnTrigger"));
        }
        GameObject ring = Child(terrain, "RingObj/RingPre");
        ring.tag = "RingTossRing";
        ring.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.2f);
    }

    // GolfPlay: the ball, held still until it is hit (as the code holds it between shots).
    static void BuildGolf()
    {
        GameObject ball = Child(EngineRuntime.NewPlaceholder("scene"), "GolfPlay/GolfBall");
        ball.SetActive(false);
        ball.tag = "GolfBall";
        ball.AddComponent<SphereCollider>().radius = 0.2f;
        ball.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    }

    // A level's course: the tee 2 m ahead of the player on the ground 1.5 m below him, the cup
    // 8 m ahead (a trigger from the ground down), and below the ground the box that catches a
    // ball gone astray.
    static void BuildGolfCourse(GameObject course)
    {
        Child(course, "GolfBotton").transform.localPosition = new Vector3(0f, -2.18f, 2f);
        Box(course, "Cavity", new Vector3(0f, -2.25f, 8f), new Vector3(1.5f, 1.5f, 1.5f), "Untagged", true)
            .AddComponent(SceneTable.GameType("GolfCavityTrigger"));
        Box(course, "BottonBox", new Vector3(0f, -8f, 0f), new Vector3(200f, 1f, 200f), "Untagged", true)
            .AddComponent(SceneTable.GameType("GolfBottonTrigger"));
    }

    // PlayDart: the board 2.5 m ahead, its zones named by their number (20 and 5 single, 10
    // double) side by side in front of the backboard that scores nothing.
    static void BuildDartBoard()
    {
        GameObject place = Child(EngineRuntime.NewPlaceholder("scene"), "LawnScene/birthplace/birthplace1");
        place.transform.localPosition = new Vector3(0f, 0f, 2.5f);
        GameObject board = Child(place, "DartTarget");
        Child(board, "DartTargetPool");
        Box(board, "20", Vector3.zero, new Vector3(0.8f, 2.4f, 0.3f), "DartOne");
        Box(board, "5", new Vector3(-0.9f, 0f, 0f), new Vector3(0.8f, 2.4f, 0.3f), "DartOne");
        Box(board, "10", new Vector3(0.9f, 0f, 0f), new Vector3(0.8f, 2.4f, 0.3f), "DartDouble");
        Box(board, "Board", new Vector3(0f, 0f, 0.5f), new Vector3(4f, 4f, 0.3f), "DartOut");
    }

    // A dart: a body that flies nose first.
    static void BuildDart(GameObject dart)
    {
        dart.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.4f);
    }

    // DoubleGold: the scene root holding the Mgr; the two balloon paths 5 m up crossing in front
    // of the player (one each way), the place on the first where a balloon drops its gold, and the
    // ground 3 m below it that takes the golds.
    static void BuildDoubleGold()
    {
        GameObject root = GameObject.Find("Battle_DoubleGoldMgr");
        for (int i = 0; i < 2; i++)
        {
            var spline = Child(root, "HotBalloonSpline" + i).AddComponent<FluffyUnderware.Curvy.CurvySpline>();
            float side = i == 0 ? -10f : 10f, z = 6f + 2f * i;
            spline.Add(new Vector3(side, 5f, z), new Vector3(-side, 5f, z));
        }
        Box(root, "GoldPoint", new Vector3(0f, 5f, 6f), new Vector3(0.1f, 2f, 1f), "Balloon", true);
        Box(root, "Ground", new Vector3(0f, 1.5f, 0f), new Vector3(100f, 1f, 100f), "BasketballFloor", true);
    }

    // A gold: a body the code moves itself, a trigger the arrows and the ground meet.
    static void BuildGold(GameObject gold)
    {
        var box = gold.AddComponent<BoxCollider>();
        box.size = new Vector3(2f, 2f, 2f);
        box.isTrigger = true;
        gold.AddComponent<Rigidbody>().useGravity = false;
        gold.AddComponent(SceneTable.GameType("GoldTrigger"));
    }

    static void BuildArrow(GameObject arrow)
    {
        arrow.tag = "Bullet";
        arrow.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1f);
        arrow.AddComponent<Rigidbody>().useGravity = false;
    }

    // A balloon: it drifts along its path at 2 m/s and, at the path's end, reports itself gone.
    static void BuildBalloon(GameObject balloon)
    {
        balloon.AddComponent<BoxCollider>().size = new Vector3(0.5f, 2f, 0.5f);
        balloon.AddComponent<Rigidbody>().isKinematic = true;
        var mover = (FluffyUnderware.Curvy.Controllers.SplineController)balloon.AddComponent(SceneTable.GameType("HotBalloonController"));
        mover.Speed = 2f;
        mover.OnEndReached.AddPersistentListener(mover, "RouteOver");
    }
}
