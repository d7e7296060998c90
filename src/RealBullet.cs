/*
 * Logs, then calls Recycle on any collision or trigger entry, which cancels its timer and fires
 * RecycleEvent.
 */
using PureMVC.Interfaces;
using UnityEngine;

// 碰撞或触发即回收的子弹
public class RealBullet : Bullet
{
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("oncollisionenter");
        Recycle();
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("ontriggerenter");
        Recycle();
    }
}
