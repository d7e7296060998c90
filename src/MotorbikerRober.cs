/*
 * Takes damage from any trigger collider carrying a BulletTrigger component.
 */
using UnityEngine;

public class MotorbikerRober : MoveObject
{
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<BulletTrigger>())
        {
            Hurt(other.GetComponent<BulletTrigger>().AttackValue);
        }
    }
}
