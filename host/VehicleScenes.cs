// What the missing scene and prefab files held for PF, FS, OB, SpaceShooter, AerialVehicle, OceanFishing, TankBattle.
using UnityEngine;

public static class VehicleScenes
{
    public static void Register()
    {
        // PF: the way points of the planes' roads in front of the camera, the planes, the bullet.
        Resources.RegisterPrefab("Prefab/UI/Battle/PlayPlane/FlyRoadPoint", go =>
        {
            string[] layers = { "roadTop", "roadMiddle", "roadBottom" };
            for (int l = 0; l < layers.Length; l++)
                for (int i = 0; i < 3; i++)
                    Child(go, layers[l] + "/" + i).transform.localPosition = new Vector3(i * 4f - 4f, 3f - l * 1.5f, 10f + i);
        });
        for (int i = 0; i < 6; i++) Resources.RegisterPrefab("Prefab/Model/Plane/Plane" + i, go => Target(go, "Enemy", 3f));
        Resources.RegisterPrefab("Prefab/Model/Bullet/BBullet", Bullet);
        Resources.RegisterPrefab("Prefab/UI/Battle/PlayPlane/Battle_PFView", go => Child(go, "DialogView").SetActive(false));
    }

    // A target the bullets hit: a box of the given size under the tag the bullet checks.
    static void Target(GameObject go, string tag, float size)
    {
        go.tag = tag;
        go.AddComponent<BoxCollider>().size = Vector3.one * size;
    }

    // A bullet flies straight at the velocity it is given and meets what it enters.
    static void Bullet(GameObject go)
    {
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<SphereCollider>().isTrigger = true;
    }

    static GameObject Child(GameObject parent, string path) { return Prefabs.Child(parent, path); }
}
