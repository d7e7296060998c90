/*
 * Sends GOLFPLAYGETSCORE on every entry of a GolfBall-tagged collider, so a ball that re-enters
 * notifies again.
 */
using UnityEngine;

public class GolfCavityTrigger : MonoBehaviour {

        private void OnTriggerEnter(Collider collider)
        {
        switch (collider.gameObject.tag)
        {
            case "GolfBall":
                Facadex.Instance.SendNotification("GOLFPLAYGETSCORE");
                break;
            default:
                break;
        }
        }
    }
