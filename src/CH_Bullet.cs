/*
 * Enemy bullet that subtracts attackValue, truncated to int, from a hit Player's Hp, then recycles
 * after any collision.
 */
using UnityEngine;

public class CH_Bullet : Bullet
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            collision.transform.GetComponent<HunterController>().Hp -= (int)attackValue;
        }

        Recycle();
    }
}
