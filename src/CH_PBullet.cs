/*
 * Player bullet. On any collision it pushes a hit rigidbody along its own forward direction. It
 * then either damages an Enemy-tagged target and plays a blood effect, or spawns impact prefabs
 * that match the hit object's tag, and it finally returns to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class CH_PBullet : Bullet
{
    public float impactForce = 1;
    //移动子弹撞击的物体所有产生的物体
    public List<GameObject> impactObjects = new List<GameObject>();

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.rigidbody)
        {
            //为撞击到的物体添加力，实现击飞物体
            collision.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
        }

        //撞击到的物体标签为 Enemy
        if (collision.transform.CompareTag("Enemy"))
        {
            //向物体发送一条消息 Hurt
            collision.transform.SendMessage("Hurt", attackValue);
            //得到接触的信息
            ContactPoint contact = collision.contacts[0];
            //创建撞击的特效，已对象池的形式创建
            FxAudioSystem.Instance.PlayEffect("BLOODSQUIRT", contact.point, Quaternion.Euler(contact.normal), .6f, 1.1f);
            //销毁子弹
            Recycle();
            // Returning here keeps Recycle from running a second time.
            return;
        }
        else
        {
            //遍历撞击特效列表，当子弹击中的标签与特效列表的名字相同时，生成相应的特效
            for (int i = 0; i < impactObjects.Count; i++)
            {
                // Matching compares prefab names with the tag; each match spawns one copy, which
                // is destroyed after 10 s.
                if (collision.transform.tag == impactObjects[i].name)
                {
                    //得到旋转角度
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.up, collision.contacts[0].normal);
                    //创建撞击子弹的特效
                    GameObject g = Instantiate(impactObjects[i], collision.contacts[0].point, rotation);
                    //在一定的时间后销毁特效
                    Destroy(g, 10f);
                }
            }
        }
        Recycle();
    }
}
