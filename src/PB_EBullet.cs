/*
 * Enemy bullet that subtracts attackValue from a Player's Hp on any physical or trigger contact,
 * truncated to int so 12.7 deals 12, and recycles itself on every contact.
 */
using UnityEngine;
using UnityEngine.UI;

//敌人子弹
public class PB_EBullet : Bullet
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            collision.transform.GetComponent<PB_PlayerController>().Hp -= (int)attackValue;
        }
        Recycle();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PB_PlayerController>().Hp -= (int)attackValue;
        }
        Recycle();
    }
}
