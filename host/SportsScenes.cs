// What the missing scene and prefab files held for ShootPractice, CatchZoon, StickPin, RingToss,
// DoubleGold, GolfPlay, PlayDart: the targets, pins, rings, balls and darts the mediators find by
// name and hit through colliders, placed where the player in the middle can aim at them, and the
// battle views' result panels, hidden until a result shows them.
using UnityEngine;

public static class SportsScenes
{
    public static void Register()
    {
        SceneTable.SceneObjects["Battle_ShootPractice"] = BuildPractice;
        SceneTable.SceneObjects["Battle_CatchZoon"] = BuildPractice;
        View("ShootPractice/ShootPracticeView", "DialogView", "StartLoad1");
        View("CatchZoon/CatchZoonView", "TipsPanle/defeated", "TipsPanle/victory");
    }

    // A battle view's prefab with the panels that start hidden.
    static void View(string path, params string[] hidden)
    {
        Resources.RegisterPrefab("Prefab/UI/Battle/" + path, view =>
        {
            foreach (string h in hidden) Child(view, h).SetActive(false);
        });
    }

    static GameObject Child(GameObject parent, string path) { return Prefabs.Child(parent, path); }

    // A child with a box collider of the given size, tagged as the code tells it apart.
    static GameObject Box(GameObject parent, string path, Vector3 localPosition, Vector3 size, string tag)
    {
        GameObject go = Child(parent, path);
        go.transform.localPosition = localPosition;
        go.transform.localScale = size;
        go.tag = tag;
        go.AddComponent<BoxCollider>();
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
}
