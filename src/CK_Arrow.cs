/*
 * Hurts whatever Player or Enemy it touches by sending "Hurt" with attackValue, then calls Recycle
 * on any contact. Both trigger and collision contacts are handled.
 */
using UnityEngine;
/// <summary>
/// ColosseumKing,小球
/// </summary>
public class CK_Arrow : Bullet
{
    void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Player"))
        {            
            other.SendMessage("Hurt", attackValue);            
        }
        else if (other.CompareTag("Enemy"))
        {            
            other.SendMessage("Hurt", attackValue);
        }
        Recycle();
    }
    void OnCollisionEnter(Collision other)
    {

        if (other.transform.CompareTag("Player"))
        {
            // On a collision, an object named exactly "Arrow02" deals no damage to the player but
            // is still recycled.
            if (transform.name != "Arrow02")
            {
                other.transform.SendMessage("Hurt", attackValue);
            }            
        }
        else if (other.transform.CompareTag("Enemy"))
        {            
            other.transform.SendMessage("Hurt", attackValue);
        }
        Recycle();
    }
}
