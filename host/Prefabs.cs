// What the missing prefabs of the common screens held beyond what their placeholders make on
// demand: the level select's three level panels, each a group of level toggles (six on Plane0, for
// the games whose levels go to 6, twelve on the others); the hall's category toggles, one group;
// the guide's texts with the effects that type them.
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
    public static void Register()
    {
        Resources.RegisterPrefab("Prefab/UI/Hall/SCP/SCPView", view =>
        {
            foreach (var (panel, levels) in new[] { ("Plane0", 6), ("Plane1", 12), ("Plane2", 12) })
            {
                GameObject plane = Child(view, "SelectLevelPlane/Plane/" + panel);
                var group = plane.AddComponent<ToggleGroup>();
                for (int i = 1; i <= levels; i++)
                {
                    GameObject level = Child(plane, "Level" + i);
                    Child(level, "Num").AddComponent<Text>();
                    level.AddComponent<Image>();
                    level.AddComponent<Toggle>().group = group;
                }
                plane.SetActive(panel != "Plane2");
            }
        });
        Resources.RegisterPrefab("Prefab/UI/Hall/HallView", view =>
        {
            Child(view, "SortItem").AddComponent<Toggle>().group = Child(view, "Sort/Viewport/Content").AddComponent<ToggleGroup>();
            Hide(view, "SortItem");
        });
        Resources.RegisterPrefab("Prefab/UI/Guild/GuildView", view =>
        {
            foreach (string typed in new[] { "GuildBotton/GuildText", "DangerousAmbush/GuildBotton/GuildText" })
            {
                GameObject text = Child(view, typed);
                text.AddComponent<Text>();
                text.AddComponent(SceneTable.GameType("TypewriterEffect"));
            }
            GameObject template = Child(view, "GuildNotBottom/GuildTextC");
            template.AddComponent<Text>();
            template.SetActive(false);
            GameObject slide = Child(view, "GuildNotBottom/GuildText");
            slide.AddComponent<Text>();
            slide.AddComponent(SceneTable.GameType("CharacterSlideEffect"));
        });
    }

    // A battle view's prefab whose named children start hidden (the panels the code shows itself).
    public static void HiddenInView(string view, params string[] hidden)
    {
        Resources.RegisterPrefab("Prefab/UI/Battle/" + view, go => Hide(go, hidden));
    }

    public static void Hide(GameObject parent, params string[] paths)
    {
        foreach (string p in paths) Child(parent, p).SetActive(false);
    }

    // A child (made as below) at a place of its parent's.
    public static GameObject At(GameObject parent, string path, Vector3 localPosition)
    {
        GameObject go = Child(parent, path);
        go.transform.localPosition = localPosition;
        return go;
    }

    // A child made inside a prefab before any component, so nothing in the prefab wakes.
    public static GameObject Child(GameObject parent, string path)
    {
        Transform t = parent.transform;
        foreach (string part in path.Split('/'))
        {
            Transform next = null;
            for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).name == part) { next = t.GetChild(i); break; }
            if (next == null)
            {
                var go = new GameObject(part);
                go.transform.SetParent(t, false);
                next = go.transform;
            }
            t = next;
        }
        return t.gameObject;
    }
}
