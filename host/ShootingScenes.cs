// What the missing scene and prefab files held for ShootBalloon, PlayBottle, Basketball, MoleAttack, TurnBlock, FruitShoot, ShootMushroom.
using UnityEngine;

public static class ShootingScenes
{
    public static void Register()
    {
    }
}
