/*
 * Relays bullet trigger hits from a child collider to the parent TreeObstacle.
 */
using UnityEngine;

public class ShootCollider : MonoBehaviour
{
    public ShootCollider()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        // The parent must carry a TreeObstacle, or GetComponent returns null and the call throws.
        transform.parent.GetComponent<TreeObstacle>().ShootTriggerEnter(other);
    }
}
