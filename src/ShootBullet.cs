/*
 * Ordinary bullet that SetShootBullet fires along its forward axis at a fixed speed, and that
 * returns to the pool after one second or on impact. Hitting an Enemy sends SHOOT_ON and plays a
 * pooled blood effect. Separately, when the struck object's tag equals the name of one of the
 * impactObjects prefabs, a matching ShootBulletFloor mark is taken from the pool, placed at the
 * contact point facing along the surface normal, and started on its own timer.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class ShootBullet : Bullet
{
    private Vector3 newPos;
    private Vector3 oldPos;
    private Vector3 velocity;
    private PoolContorller mController;

    /// <summary>
    /// Each entry is matched by its prefab name against the struck object's tag, and that same name
    /// is used as the pool key.
    /// </summary>
    public List<GameObject> impactObjects = new List<GameObject>();

    private bool isFirstEnter = false;             //第一次碰触标记
    private bool isFirstEnterFloor = false;        // 第一次碰触脚底标记
    public float impactForce = 1f;                 //碰撞的冲击力



    public string bloodEffectName = "Blood_Main";  //血的效果名字
    private int speed = 500;                       //默认速度
    private float life = 1;                        //子弹的存活时间

    void Start()
    {
        mController = GameMgr.Instance.GetPoolController();
    }

    /// <summary>
    /// 设置刚开始发射时候的速度与角度
    /// </summary>
    public void SetShootBullet()
    {
        isFirstEnter = false;
        // With speed at 500, the rigidbody starts at 500 units per second along transform.forward.
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
        StartCoroutine(RecycleSelf());
    }

    /// <summary>
    /// 使用协同自动回收子弹
    /// </summary>
    /// <returns></returns>
    IEnumerator RecycleSelf()
    {
        yield return new WaitForSeconds(life);
        mController.Recycle(gameObject, true);

    }

    /// <summary>
    /// 碰撞函数
    /// </summary>
    /// <param name="collision">碰撞对象</param>
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.rigidbody)
        {
            collision.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
        }
        switch (collision.gameObject.tag)
        {
            case "Enemy":
                if (!isFirstEnter)
                {
                    isFirstEnter = true;                  
                    Facadex.Instance.SendNotification("SHOOT_ON", collision.gameObject);
                    ContactPoint contact = collision.contacts[0];
                    FxAudioSystem.Instance.PlayEffectPoolGame(bloodEffectName, contact.point, Quaternion.Euler(contact.normal), 0.6f, 1.0f, mController);
                    mController.Recycle(gameObject, true);
                }
                break;
        }

        // This loop runs on every contact, including Enemy hits, and does not consult
        // isFirstEnter.
        for (int i = 0; i < impactObjects.Count; i++)
        { 
            if (collision.transform.tag == impactObjects[i].name)
            {
                // Rotates the mark's up axis onto the surface normal so that it lies flat on the
                // hit surface.
                Quaternion impactRotation = Quaternion.FromToRotation(Vector3.up, collision.contacts[0].normal);
                GameObject impact = mController.GetObject(impactObjects[i].name, false);
                impact.transform.position = collision.contacts[0].point;
                impact.transform.rotation = impactRotation;
                // Each pooled impact prefab must carry a ShootBulletFloor component, because the
                // result of GetComponent is used directly.
                impact.GetComponent<ShootBulletFloor>().SetShootBullet();
                mController.Recycle(gameObject, true);
            }
        }
       
    }
}
