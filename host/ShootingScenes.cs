// What the missing scene and prefab files held for ShootBalloon, PlayBottle, Basketball, MoleAttack, TurnBlock, FruitShoot, ShootMushroom.
using UnityEngine;

public static class ShootingScenes
{
    public static void Register()
    {
        Resources.RegisterPrefab("Prefab/Model/Bullet/BBullet", go => Body(go, true));
        // Balloons rise from a ring 15 m ahead; the wide trigger above them ends a round.
        Resources.RegisterPrefab("Prefab/Model/ShootBalloon/qiqiu", go => { go.tag = "Balloon"; Body(go, false); });
        Resources.RegisterPrefab("Prefab/Model/ShootBalloon/UpCollider", go =>
        {
            go.transform.localScale = new Vector3(40f, 1f, 40f);
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<BoxCollider>().isTrigger = true;
        });
    }

    // A body the code sets moving by its velocity alone, with the box it hits or is hit by.
    static void Body(GameObject go, bool trigger)
    {
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
    }
}
