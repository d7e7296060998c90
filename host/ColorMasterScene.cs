// What the missing scene and prefab files held for ColorMaster: the battle scene (its camera, and
// the player turned by the gyroscope with the paint tube in hand), the dolls of ColorMaster.xml, the
// spray, the battle view's colour wheels and guide.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class ColorMasterScene
{
    const string Model = "Prefab/Model/ColorMaster/";

    // Level mode's wheel (ColorBolcks2): the dolls are painted in these colours.
    static readonly Color Red = new Color(0.9f, 0.1f, 0.1f), Orange = new Color(1f, 0.55f, 0f),
        Yellow = new Color(1f, 0.9f, 0.1f), Green = new Color(0.2f, 0.7f, 0.2f),
        Blue = new Color(0.1f, 0.4f, 0.9f), Purple = new Color(0.5f, 0.2f, 0.7f),
        Pink = new Color(1f, 0.6f, 0.75f), Brown = new Color(0.55f, 0.3f, 0.1f);
    static readonly Color[] LevelColors = { Red, Orange, Yellow, Green, Blue, Purple, Pink, Brown };

    // Each doll's parts: name, colour, local position, size (the doll stands 5 m ahead of the player).
    static readonly Dictionary<string, (string part, Color color, Vector3 pos, Vector3 size)[]> Dolls =
        new Dictionary<string, (string, Color, Vector3, Vector3)[]>
    {
        ["Bear"] = new[]
        {
            ("Head", Brown, new Vector3(0f, 1.6f, 0f), new Vector3(0.6f, 0.6f, 0.6f)),
            ("Belly", Orange, new Vector3(0f, 0.9f, 0f), new Vector3(0.7f, 0.8f, 0.5f)),
            ("Legs", Brown, new Vector3(0f, 0.25f, 0f), new Vector3(0.6f, 0.5f, 0.5f)),
        },
        ["Rabbit"] = new[]
        {
            ("Head", Pink, new Vector3(0f, 1.6f, 0f), new Vector3(0.6f, 0.6f, 0.6f)),
            ("Belly", Yellow, new Vector3(0f, 0.9f, 0f), new Vector3(0.7f, 0.8f, 0.5f)),
            ("Legs", Pink, new Vector3(0f, 0.25f, 0f), new Vector3(0.6f, 0.5f, 0.5f)),
        },
        ["Cat"] = new[]
        {
            ("Head", Orange, new Vector3(0f, 1.6f, 0f), new Vector3(0.6f, 0.6f, 0.6f)),
            ("Belly", Yellow, new Vector3(0f, 0.9f, 0f), new Vector3(0.7f, 0.8f, 0.5f)),
            ("Legs", Blue, new Vector3(0f, 0.25f, 0f), new Vector3(0.6f, 0.5f, 0.5f)),
            ("Tail", Orange, new Vector3(0.6f, 0.5f, 0f), new Vector3(0.3f, 0.3f, 0.3f)),
        },
    };

    public static void Register()
    {
        SceneTable.SceneObjects["Battle_ColorMaster"] = BuildScene;
        foreach (var doll in Dolls)
        {
            var parts = doll.Value;
            Resources.RegisterPrefab(Model + doll.Key, go => BuildDoll(go, parts));
        }
        Resources.RegisterPrefab(Model + "WaterShower", BuildWaterShower);
        Resources.RegisterPrefab("Prefab/UI/Battle/ColorMaster/Battle_ColorMasterView", BuildView);
    }

    // The scene's own camera (the AR camera is switched off in this game), and the player: the
    // gyroscope turns it, CM_PlayerController pitches CameraFollowX and makes the camera follow
    // it, and the paint tube sits on CameraFollowX, so it sprays where the camera looks.
    static void BuildScene()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 1.1f, -0.65f);
        cam.AddComponent<Camera>();

        var player = new GameObject("Player");
        player.transform.position = new Vector3(0f, 1f, 0f);
        GameObject follow = Prefabs.At(player, "CameraFollowX", Vector3.zero);
        GameObject tube = Prefabs.At(follow, "PaintTube", Vector3.zero);
        tube.AddComponent<MeshRenderer>();
        tube.AddComponent(SceneTable.GameType("PaintTubeController"));
        player.AddComponent(SceneTable.GameType("GyroPlayerNewController"));
        player.AddComponent(SceneTable.GameType("CM_PlayerController"));
    }

    // A doll: tagged Boss, its colourable parts tagged Body, each with its colour and a collider
    // the spray hits.
    static void BuildDoll(GameObject go, (string part, Color color, Vector3 pos, Vector3 size)[] parts)
    {
        go.tag = "Boss";
        go.transform.position = new Vector3(0f, 0f, 5f);
        var made = new List<GameObject>();
        foreach (var p in parts)
        {
            GameObject part = Prefabs.At(go, p.part, p.pos);
            part.tag = "Body";
            part.transform.localScale = p.size;
            made.Add(part);
        }
        for (int i = 0; i < parts.Length; i++)
        {
            made[i].AddComponent<MeshRenderer>().material.color = parts[i].color;
            made[i].AddComponent<BoxCollider>();
        }
        go.AddComponent(SceneTable.GameType("ColoringObject"));
    }

    static void BuildWaterShower(GameObject go)
    {
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Renderer>();
        go.AddComponent(SceneTable.GameType("PSTrigger"));
    }

    // The battle view: two colour wheels on the inner circle (free mode's ColorBolcks, level mode's
    // ColorBolcks2), their blocks round the rim with block 0 at the top under the pick point, and
    // the guide, hidden until ShowGuild pops it in, with one page.
    static void BuildView(GameObject go)
    {
        const float radius = 100f;
        GameObject board = Prefabs.At(go, "ColorBoard", new Vector3(-400f, -200f, 0f));
        GameObject inner = Prefabs.At(board, "InnerCircle", Vector3.zero);
        Prefabs.At(board, "PickColorPoint", new Vector3(0f, radius, 0f));
        var blocks = new List<(GameObject, Color)>();
        foreach (var wheel in new[] { ("ColorBolcks", FreeColors()), ("ColorBolcks2", LevelColors) })
        {
            GameObject set = Prefabs.At(inner, wheel.Item1, Vector3.zero);
            Color[] colors = wheel.Item2;
            for (int i = 0; i < colors.Length; i++)
            {
                float a = i * 2f * Mathf.PI / colors.Length;
                blocks.Add((Prefabs.At(set, "Block" + i, new Vector3(radius * Mathf.Sin(a), radius * Mathf.Cos(a), 0f)), colors[i]));
            }
        }
        GameObject guild = Prefabs.At(go, "guild", Vector3.zero);
        GameObject pages = Prefabs.At(guild, "GuildImage", Vector3.zero);
        GameObject page = Prefabs.At(pages, "Image0", Vector3.zero);
        page.SetActive(false);
        guild.SetActive(false);
        foreach (var b in blocks) b.Item1.AddComponent<Image>().color = b.Item2;
        page.AddComponent<Image>();
    }

    // Free mode's wheel: twelve hues round the circle.
    static Color[] FreeColors()
    {
        return new[]
        {
            new Color(1f, 0f, 0f), new Color(1f, 0.5f, 0f), new Color(1f, 1f, 0f), new Color(0.5f, 1f, 0f),
            new Color(0f, 1f, 0f), new Color(0f, 1f, 0.5f), new Color(0f, 1f, 1f), new Color(0f, 0.5f, 1f),
            new Color(0f, 0f, 1f), new Color(0.5f, 0f, 1f), new Color(1f, 0f, 1f), new Color(1f, 0f, 0.5f),
        };
    }
}
