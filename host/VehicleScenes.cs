// What the missing scene and prefab files held for PF, FS, OB, SpaceShooter, AerialVehicle, OceanFishing, TankBattle.
using UnityEngine;

public static class VehicleScenes
{
    public static void Register()
    {
    }
}
