/*
 * Sends GOLFBALLFLYBOTTON each time a GolfBall-tagged collider enters this trigger, and other tags
 * are ignored.
 */
using UnityEngine;

public class GolfBottonTrigger: MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        switch (collider.gameObject.tag)
        {
            case "GolfBall":
                Debug.Log("球飞出去了");
                Facadex.Instance.SendNotification("GOLFBALLFLYBOTTON");
                break;
            default:
                break;
        }
    }
}
