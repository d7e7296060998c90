/*
 * Balloon that moves along a Curvy spline. RouteOver sends DESTROY_BALLOON, and entering a trigger
 * tagged "Balloon" sends SPAWN_GOLD.
 */
using UnityEngine;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;

public class HotBalloonController : SplineController
{
    public void RouteOver()
    {
        Facadex.Instance.SendNotification("DESTROY_BALLOON",gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Balloon")
        {
            Facadex.Instance.SendNotification("SPAWN_GOLD", gameObject);
        }
    }
}
