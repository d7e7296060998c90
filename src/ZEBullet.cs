/*
 * Zombie shooter bullet: a collision pushes any hit Rigidbody forward, sends Hurt to Enemy-tagged
 * objects, or else spawns impact prefabs whose names match the hit tag, then recycles. A trigger
 * hit damages enemies and recycles unless the other object is tagged Player.
 */
using UnityEngine;
using System.Collections.Generic;

// 僵尸射击游戏使用的子弹
public class ZEBullet : Bullet 
{
    // 碰撞力的大小
    public float impactForce = 1f;

	// 特效
	public List<GameObject> impactObjects = new List<GameObject>();

    // 碰撞回调
    public void OnCollisionEnter(Collision collision)
    {
        // 给物体施加力
        if (collision.rigidbody)
        {
            // An impulse changes velocity at once by force over mass, so with impactForce 1 a
            // 2-unit mass gains 0.5 along the bullet's forward.
            collision.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
        }

        // 伤害处理
        if (collision.transform.CompareTag("Enemy"))
        {
            collision.transform.SendMessage("Hurt", (int)attackValue);

            // 设置血迹
            ContactPoint contact = collision.contacts[0];
            FxAudioSystem.Instance.PlayEffect("BLOODSQUIRT", contact.point, Quaternion.Euler(contact.normal), 0.6f, 1.1f);
            // Returns early, so a bullet that hits an enemy collider is not recycled on this path.
            return;
        }
        else
        {
			for (int i = 0; i < impactObjects.Count; i++)
			{
				if (collision.transform.tag == impactObjects[i].name)
				{
					Quaternion impactRotation = Quaternion.FromToRotation(Vector3.up, collision.contacts[0].normal);
					// Every list entry whose name equals the hit tag spawns its own copy, each
					// destroyed after 10 seconds.
					GameObject g = Object.Instantiate(impactObjects[i], collision.contacts[0].point, impactRotation);

					// 开启计时销毁
					Destroy(g, 10);
				}
			}
			
		}

        Recycle();
    }

    // 触发回调
    public void OnTriggerEnter(Collider collision)
    {
        // 伤害处理
        if (collision.transform.CompareTag("Enemy"))
        {
            collision.transform.SendMessage("Hurt", (int)attackValue);
        }
        // 玩家和子弹无碰撞
        if (!collision.transform.CompareTag("Player"))
        {
            // 子弹回收
            Recycle();
        }
    }
}
