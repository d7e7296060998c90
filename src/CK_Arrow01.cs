/*
 * Handles contacts the same way as CK_Arrow, except that only an object named exactly "Arrow01"
 * damages the player. Any other name passes through players without damage, while enemies are
 * always hurt and every contact ends in Recycle.
 */
using UnityEngine;
/// <summary>
/// ColosseumKing,箭头
/// </summary>

public class CK_Arrow01 : Bullet
{
    void OnTriggerEnter(Collider other)
    {        
        if (other.CompareTag("Player"))
        {
            // Exact name match: a renamed copy, for example one carrying an added suffix, never
            // hurts the player here.
            if (transform.name == "Arrow01")
            {
                other.transform.SendMessage("Hurt", attackValue);
            }            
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
            if (transform.name == "Arrow01")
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
