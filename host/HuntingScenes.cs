// What the missing scene and prefab files held for IslandHunting, CityHunter, ColosseumKing, KillOrcs, PrisonBreak, BearRun.
using UnityEngine;

public static class HuntingScenes
{
    public static void Register()
    {
    }
}
