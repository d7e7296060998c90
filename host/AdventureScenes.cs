// What the missing scene and prefab files held for CastleBattle, SkiingAdventure, PolarVehicle, DangerousAmbush, ZombieEncircling, HuntingTitan.
using UnityEngine;

public static class AdventureScenes
{
    public static void Register()
    {
    }
}
