// What the missing scene and prefab files held for MemoryRoom, JumpBird, OutOfMaze, AgentTask, DoArithmetic, RememberWord, IdiomEliminate, GuessRiddle.
using UnityEngine;

public static class PuzzleScenes
{
    public static void Register()
    {
    }
}
