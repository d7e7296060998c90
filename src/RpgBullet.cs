/*
 * Rocket projectile that plays a launch sound when armed and detonates on its first contact with
 * an object tagged Enemy or Floor. An Enemy hit sends SHOOT_ON with the struck object and plays a
 * blood effect at the contact point, while a Floor hit sends SHOOT_ON_FLOOR with the rocket's
 * position. In both cases a copy of the hidden explosion template is spawned, the rigidbody is put
 * to sleep and the rocket goes back to the pool controller. The isFirstEnter flag, reset by
 * SetActive, keeps a second contact from repeating this, and a timer recycles the rocket after
 * life seconds if nothing stops it first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RpgBullet : Bullet
{
    public GameObject mEffect;
    private Vector3 newPos;
    private Vector3 oldPos;
    private Vector3 velocity;
    private PoolContorller mController;


    private bool isFirstEnter = false;                                  //第一次碰触标记
    private bool isFirstEnterFloor = false;                             // 第一次碰触脚底标记
    public AudioClip takeInAudio;                                       //声音文件
    public float impactForce = 1f;                                      //碰撞的冲击力

    private int speed = 500;                                            //默认速度
    private float life = 20;                                            //子弹的存活时间
    public string bloodEffectName = "Blood_Main";                       //血的效果名字

    void Start()
    {
        mController = GameMgr.Instance.GetPoolController();
        // Hidden here so that it serves only as the template copied by Instantiate on impact.
        mEffect.SetActive(false);
    }

    /// <summary>
    /// 设置刚开始发射时候的速度与角度
    /// </summary>
    public void SetActive()
    {
        FxAudioSystem.Instance.PlayAudio(takeInAudio);
        isFirstEnter = false;
        StartCoroutine(RecycleSelf());
    }

    /// <summary>
    /// 使用协同自动回收子弹
    /// </summary>
    /// <returns></returns>
    IEnumerator RecycleSelf()
    {
        // With life at 20, a rocket that never touches an Enemy or Floor is returned to the pool
        // 20 seconds after SetActive.
        yield return new WaitForSeconds(life);
        gameObject.GetComponent<Rigidbody>().Sleep();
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
            // The impulse is applied to any struck rigidbody, before and independent of the tag
            // check below.
            collision.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
        }
        switch (collision.gameObject.tag)
        {
            case "Enemy":
                if (!isFirstEnter)
                {
                    isFirstEnter = true;                  
                    Facadex.Instance.SendNotification("SHOOT_ON",collision.gameObject);
                    ContactPoint contact = collision.contacts[0];
                    // Quaternion.Euler reads the contact normal's x, y and z as Euler angles in
                    // degrees to build the effect rotation.
                    FxAudioSystem.Instance.PlayEffectPoolGame(bloodEffectName, contact.point, Quaternion.Euler(contact.normal), 0.6f, 1.0f, mController);
                    GameObject GO = Instantiate(mEffect);
                    GO.transform.position = transform.position;
                    GO.SetActive(true);
                    gameObject.GetComponent<Rigidbody>().Sleep();
                    mController.Recycle(gameObject, true);
                }
                break;
            case "Floor":
                if (!isFirstEnter)
                {
                    isFirstEnter = true;
                    Facadex.Instance.SendNotification("SHOOT_ON_FLOOR", transform.position);
                    GameObject GO = Instantiate(mEffect);
                    GO.transform.position = transform.position;
                    GO.SetActive(true);
                    gameObject.GetComponent<Rigidbody>().Sleep();
                    mController.Recycle(gameObject, true);
                }
                break;
        }
    }

}
