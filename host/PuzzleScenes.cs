// What the missing scene and prefab files held for MemoryRoom, JumpBird, OutOfMaze, AgentTask, DoArithmetic, RememberWord, IdiomEliminate, GuessRiddle.
using UnityEngine;

public static class PuzzleScenes
{
    public static void Register()
    {
        SceneTable.SceneObjects["Battle_MemoryRoom"] = BuildMemoryRoom;
        SceneTable.SceneObjects["Battle_JumpBird"] = BuildJumpBird;
        Prefabs.HiddenInView("JumpBird/JumpBirdView", "DialogView");
        SceneTable.SceneObjects["Battle_OutOfMaze"] = BuildOutOfMaze;
        for (int level = 1; level <= 3; level++) Resources.RegisterPrefab("Prefab/Model/OutOfMaze/Scene" + level, BuildMaze);
        Prefabs.HiddenInView("OutOfMaze/OutOfMazeView", "DialogView");
        SceneTable.SceneObjects["Battle_AgentTask"] = BuildAgentTask;
        foreach (string passer in new[] { "ManA", "ManB", "ManC", "ManD", "WomanA" })
            Resources.RegisterPrefab("Prefab/Model/AgentTask/Prefabs/" + passer, BuildPasser);
        Resources.RegisterPrefab("Prefab/Model/Bullet/RealBullet", BuildRealBullet);
        Prefabs.HiddenInView("AgentTask/Battle_AgentTaskView", "TipsPanle/defeated", "TipsPanle/victory");
        SceneTable.SceneObjects["Battle_DoArithmetic"] = BuildDoArithmetic;
        HiddenWithStars("DoArithmetic/DoArithmeticView");
        SceneTable.SceneObjects["Battle_RememberWord"] = BuildRememberWord;
        HiddenWithStars("RememberWord/RememberWordView");
        SceneTable.SceneObjects["Battle_IdiomEliminate"] = BuildIdiomEliminate;
        HiddenWithStars("IdiomEliminate/IdiomEliminateView");
        SceneTable.SceneObjects["Battle_GuessRiddle"] = BuildGuessRiddle;
        HiddenWithStars("GuessRiddle/GuessRiddleView");
    }

    // A view whose result dialog starts hidden, and in it the victory panel's three stars (the view
    // shows those earned).
    static void HiddenWithStars(string view)
    {
        const string star = "DialogView/VictoryDefeated/Start/StartBg";
        Prefabs.HiddenInView(view, "DialogView", star + "1/Start1", star + "2/Start2", star + "3/Start3");
    }

    // The first room's walls of blocks round the player, one a level, 60 degrees apart as the
    // mediator turns the room by level; the ray from the player hits each block.
    static void BuildMemoryRoom()
    {
        GameObject mgr = GameObject.Find("Battle_MemoryRoomMgr");
        for (int w = 0; w < 3; w++)
        {
            GameObject wall = Prefabs.Child(mgr, "fangjian1/Blocks/Wall" + w);
            wall.transform.localRotation = Quaternion.Euler(0f, (w - 1) * 60f, 0f);
            for (int b = 0; b < 9; b++)
                Prefabs.At(wall, "Block" + b, new Vector3((b % 3 - 1) * 2f, (1 - b / 3) * 2f, 6f)).AddComponent<BoxCollider>();
        }
    }

    static BoxCollider Box(GameObject go, Vector3 size, string tag = "Untagged")
    {
        go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    // The bird on its perch above the grass (the floor), flying along +z; each level's rings
    // ahead on its line, each with the trigger in its disc that tells which ring it is.
    static void BuildJumpBird()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        GameObject bird = Prefabs.Child(scene, "LawnScene/Bird/Bird");
        Box(bird, Vector3.one * 0.5f);
        bird.AddComponent(SceneTable.GameType("JumpBirdTrigger"));
        bird.AddComponent(SceneTable.GameType("JumpBirdCrossTrigger"));
        Box(Prefabs.At(scene, "LawnScene/LawnScene/daoyu/caodi", new Vector3(0f, -1f, 0f)), new Vector3(20f, 2f, 60f), "JumpFloor");
        for (int level = 0; level < 3; level++)
        {
            Prefabs.At(scene, "LawnScene/birthplace/BirthPlace" + (level + 1), new Vector3(0f, 2f, 0f));
            for (int j = 0; j < level + 3; j++)
            {
                GameObject ring = Prefabs.At(scene, "LawnScene/CircleBirthPlace/CircleBirthPlace" + level + "/" + j + "/JumpCircle", new Vector3(0f, 3f, 4f * (j + 1)));
                Box(Prefabs.Child(ring, "Plane/Trigger"), new Vector3(3.5f, 3.5f, 0.5f), "RingTossToss").isTrigger = true;
            }
        }
    }

    // The bear (tagged JumpBird, as the maze's triggers ask), and the hidden ghost and arrow trap
    // each level copies to its spawn points; a ghost catches what its trigger meets.
    static void BuildOutOfMaze()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        GameObject bear = Prefabs.Child(scene, "LawnScene/Bear/TeddyBear");
        Box(bear, Vector3.one * 0.5f, "JumpBird");
        bear.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        GameObject ghost = Prefabs.Child(scene, "LawnScene/Obstruct/Ghost");
        Box(Prefabs.Child(ghost, "Ghost/GhostTrigger"), Vector3.one * 2.5f);
        GameObject arrow = Prefabs.Child(scene, "LawnScene/Obstruct/Arrow");
        Box(arrow, Vector3.one);
        arrow.AddComponent(SceneTable.GameType("ArrowsTrigger"));
        ghost.SetActive(false);
        arrow.SetActive(false);
    }

    // A level of the maze: the bear's start, the exit 10 m ahead, a ghost's home off to the
    // left and an arrow trap behind.
    static void BuildMaze(GameObject maze)
    {
        Prefabs.Child(maze, "BirthPlace");
        Prefabs.At(maze, "ObstructGhost/Home0", new Vector3(-5f, 0f, 5f));
        Prefabs.At(maze, "ObstructArrow/Trap0", new Vector3(0f, 0f, -4f));
        GameObject exit = Prefabs.At(maze, "Exit", new Vector3(0f, 0f, 10f));
        Box(exit, new Vector3(4f, 2f, 1f));
        exit.AddComponent(SceneTable.GameType("MazeVictoryTrigger"));
    }

    // Each level's sniper post (at head height, looking along +z) and its three walkers' routes
    // (the first is the target's), each on its own side of the view, 20-28 m away.
    static void BuildAgentTask()
    {
        GameObject posts = new GameObject("PlayerSpawnPoints"), routes = new GameObject("ChateracterPath");
        for (int level = 1; level <= 6; level++)
        {
            Prefabs.At(posts, "Post" + level, new Vector3(0f, 1.7f, 0f));
            for (int r = 0; r < 3; r++)
            {
                float x = r == 0 ? -9f : 6f * r - 4f, z = 20f + 4f * r;
                Prefabs.At(routes, "Level" + level + "/Route" + r + "/Start", new Vector3(x, 0f, z));
                Prefabs.At(routes, "Level" + level + "/Route" + r + "/End", new Vector3(x + 5f, 0f, z));
            }
        }
    }

    // A walker: its body meets the bullet, its head is the sniper's mark.
    static void BuildPasser(GameObject passer)
    {
        GameObject head = Prefabs.At(passer, "Head", new Vector3(0f, 1.7f, 0f));
        Box(head, Vector3.one * 0.4f, "Balloon").isTrigger = true;
        head.AddComponent(SceneTable.GameType("HeadTrigger"));
        BoxCollider body = Box(passer, new Vector3(0.6f, 1.5f, 0.6f));
        body.center = new Vector3(0f, 0.75f, 0f);
        body.isTrigger = true;
    }

    // The sniper's bullet: long enough along its flight that a step of its fixed-time move cannot
    // jump a walker.
    static void BuildRealBullet(GameObject bullet)
    {
        Box(bullet, new Vector3(0.1f, 0.1f, 2.5f), "Bullet").isTrigger = true;
        bullet.AddComponent<Rigidbody>().useGravity = false;
    }

    // The gun's bullet: long enough along its flight that a fixed step cannot jump a target.
    static void Bullet(GameObject scene, string path)
    {
        GameObject bullet = Prefabs.Child(scene, path);
        Box(bullet, new Vector3(0.2f, 0.2f, 1.2f));
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.SetActive(false);
    }

    // The gun and its bullet, eight lanes of four points each, fanned out toward the player (so no
    // monster hides another), and two kinds of monster that carry the answers.
    static void BuildDoArithmetic()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        Bullet(scene, "Weapon/Bullet");
        for (int lane = 0; lane < 8; lane++)
            for (int p = 1; p <= 4; p++)
                Prefabs.At(scene, "MovePoint/Line" + lane + "/" + p, Quaternion.Euler(0f, lane * 120f / 7f - 60f, 0f) * new Vector3(0f, 0f, 30f - 6f * p));
        for (int kind = 1; kind <= 2; kind++)
        {
            GameObject monster = Prefabs.Child(scene, "Monster/" + kind);
            Box(monster, new Vector3(2f, 2f, 1.5f), "Enemy").center = Vector3.up;
            Prefabs.Child(monster, "Answer").transform.localPosition = Vector3.up;
        }
    }

    // The gun and its bullet; four lines the bubbles rise along, 8 m ahead; the two kinds of
    // bubble, each with its word and the part the bullet meets, facing the player's place.
    static void BuildRememberWord()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        Bullet(scene, "Weapon/Bullet");
        for (int i = 0; i < 4; i++)
        {
            GameObject line = Prefabs.Child(scene, "LawnScene/Point/Line" + i);
            Prefabs.At(line, "From", new Vector3(3f * i - 4.5f, 0f, 8f));
            Prefabs.At(line, "To", new Vector3(3f * i - 4.5f, 1f, 8f));
            line.AddComponent<BubbleMoveLine>().points = line.transform;
        }
        Transform player = Prefabs.Child(scene, "LawnScene/LookTarget").transform;
        foreach (string kind in new[] { "BubbleColor", "BubbleTransparent" })
        {
            GameObject bubble = Prefabs.Child(scene, "Bubble/" + kind);
            GameObject hit = Prefabs.Child(bubble, "Collision");
            Box(hit, Vector3.one * 2.5f, "Bottle");
            var move = bubble.AddComponent<BubbleMove>();
            move.textMesh = Prefabs.Child(bubble, "Word").AddComponent<TextMesh>();
            move.collisionObj = hit;
            move.moveObj = bubble;
            move.lookTarget = player;
            bubble.SetActive(false);
        }
    }

    // The gun and its bullet, and a wall of four hidden rows of four character blocks, 8 m ahead;
    // the level shows as many rows as it has phrases.
    static void BuildIdiomEliminate()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        Bullet(scene, "Weapon/Bullet");
        for (int row = 1; row <= 4; row++)
        {
            GameObject line = Prefabs.At(scene, "LawnScene/LawnScene/IdiomEliminate/" + row, new Vector3(0f, 3f - 1.2f * row, 8f));
            for (int j = 1; j <= 4; j++)
            {
                Box(Prefabs.At(line, j.ToString(), new Vector3(1.5f * j - 3.75f, 0f, 0f)), Vector3.one, "Word");
            }
            line.SetActive(false);
        }
    }

    // The gun and its bullet, the fish of GuessRiddle.xml (the bullet meets them), and three
    // layers of points, 10 m ahead, that their swim routes are drawn through, wide apart.
    static void BuildGuessRiddle()
    {
        GameObject scene = EngineRuntime.NewPlaceholder("scene");
        Bullet(scene, "Prefab/Bullet");
        foreach (string fish in new[] { "shayu", "haigui", "jianyu", "hetun", "denglongyu", "tianshiyu" })
            Box(Prefabs.Child(scene, "Prefab/Fish/" + fish), Vector3.one * 1.5f, "Bottle");
        string[] layers = { "roadTop", "roadMiddle", "roadBottom" };
        for (int l = 0; l < 3; l++)
            for (int p = 0; p < 4; p++)
                Prefabs.At(scene, "SwimRoutePoint/SwimRoutePoint/" + layers[l] + "/" + p, new Vector3(6f * p - 9f, 3f - 3f * l, 10f));
    }
}
