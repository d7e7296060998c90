// What the missing scene and prefab files held for PF, FS, OB, SpaceShooter, AerialVehicle, OceanFishing, TankBattle.
using FluffyUnderware.Curvy.Controllers;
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
        Hidden("Prefab/UI/Battle/PlayPlane/Battle_PFView", "DialogView");

        // FS: four lines the saucers fly across the view, the saucer that reports its line's end.
        Resources.RegisterPrefab("Prefab/UI/Battle/FlyingSaucer/FSRoadPoints", go =>
        {
            for (int i = 1; i <= 4; i++)
            {
                GameObject line = Child(go, "RoadLine" + i);
                line.transform.localPosition = new Vector3(-8f, i - 1f, 12f);
                Child(line, "1").transform.localPosition = new Vector3(8f, 2f, 0f);
                Child(line, "2").transform.localPosition = new Vector3(16f, 0f, 0f);
            }
        });
        Resources.RegisterPrefab("Prefab/Model/FlyingSaucer/FSModel", go =>
        {
            Target(go, "FlyingSaucer", 1.5f);
            go.AddComponent<SplineController>().OnEndReached.AddPersistentListener(go.AddComponent<FSEnd>(), "FsHasEnd");
        });
        Hidden("Prefab/UI/Battle/FlyingSaucer/Battle_FSView", "DialogView");
    }

    // A view whose children named start hidden.
    static void Hidden(string view, params string[] children)
    {
        Resources.RegisterPrefab(view, go => { foreach (string c in children) Child(go, c).SetActive(false); });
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
