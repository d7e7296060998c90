// What the missing scene and prefab files held for MemoryRoom, JumpBird, OutOfMaze, AgentTask, DoArithmetic, RememberWord, IdiomEliminate, GuessRiddle.
using UnityEngine;

public static class PuzzleScenes
{
    public static void Register()
    {
        SceneTable.SceneObjects["Battle_MemoryRoom"] = BuildMemoryRoom;
    }

    static GameObject Child(GameObject parent, string path, Vector3 localPosition)
    {
        GameObject go = Prefabs.Child(parent, path);
        go.transform.localPosition = localPosition;
        return go;
    }

    // The first room's walls of blocks round the player, one a level, 60 degrees apart as the
    // mediator turns the room by level; the ray from the player hits each block.
    static void BuildMemoryRoom()
    {
        GameObject mgr = EngineRuntime.NewPlaceholder("Battle_MemoryRoomMgr");
        for (int w = 0; w < 3; w++)
        {
            GameObject wall = Prefabs.Child(mgr, "fangjian1/Blocks/Wall" + w);
            wall.transform.localRotation = Quaternion.Euler(0f, (w - 1) * 60f, 0f);
            for (int b = 0; b < 9; b++)
                Child(wall, "Block" + b, new Vector3((b % 3 - 1) * 2f, (1 - b / 3) * 2f, 6f)).AddComponent<BoxCollider>();
        }
    }
}
