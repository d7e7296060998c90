/*
 * Sends a SHOWTIPS VICTORY notification when a collider whose root is tagged Player enters this
 * trigger.
 */
using UnityEngine;

public class TarmacTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        // Checking the root lets colliders on child objects of the player count as a hit.
        if (other.transform.root.CompareTag("Player"))
        {
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
        }
    }
}
