// What the missing scene and prefab files held for ShootPractice, CatchZoon, StickPin, RingToss, DoubleGold, GolfPlay, PlayDart.
using UnityEngine;

public static class SportsScenes
{
    public static void Register()
    {
    }
}
