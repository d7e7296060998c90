/*
 * Handles projectile hits for both trigger and solid contacts: enemy colliders are ignored, a
 * Player receives Hurt with attackValue through SendMessage, and any non-enemy contact recycles
 * the projectile.
 */
using UnityEngine;

public class KO_ArrowTrigger : Bullet
{
    public KO_ArrowTrigger()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Enemy"))
            return;

        if (other.CompareTag("Player"))
        {
            other.SendMessage("Hurt", attackValue);
        }
        Recycle();
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.transform.CompareTag("Enemy"))
            return;

        if (other.transform.CompareTag("Player"))
        {
            other.transform.SendMessage("Hurt", attackValue);
        }

        Recycle();
    }


}
