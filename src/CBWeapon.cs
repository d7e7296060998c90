/*
 * Holds a bullet's damage, which CBEnemy subtracts on trigger contact.
 */
using UnityEngine;

public class CBWeapon : MonoBehaviour
{
    public int Damage
    {
        get { return _damage; }
        set
        {
            _damage = value;
        }
    }

    private int _damage;

}
