/*
 * Player bullet that calls Recycle when it enters any Enemy-tagged collider.
 */
using UnityEngine;

// SpaceShooter 玩家子弹
public class SSBullet : Bullet 
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            // 回收子弹
            Recycle();
        }
    }
}
