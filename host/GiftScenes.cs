// What the missing scene and prefab files held for ColorMatching, ChristmasGift, InfernalAffairs.
using UnityEngine;

public static class GiftScenes
{
    public static void Register()
    {
    }
}
