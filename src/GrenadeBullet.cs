/*
 * Grenade projectile that detonates either on its first contact with an object tagged Enemy or,
 * failing that, three seconds after SetActive starts its timer. Both paths share the isFirstEnter
 * flag, so only the first of them sends the SHOOT_ON_FLOOR notification, spawns a copy of the
 * explosion effect, puts the rigidbody to sleep and hands the grenade back to the pool controller.
 * SetActive has to be called every time the object is reused, because it clears that flag and
 * starts the timer.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GrenadeBullet : MonoBehaviour
{
    public GameObject mEffect;
    private Vector3 newPos;
    private Vector3 oldPos;
    private Vector3 velocity;
    private PoolContorller mController;


    private bool isFirstEnter = false;                                  //第一次碰触标记
    private bool isFirstEnterFloor = false;                             // 第一次碰触脚底标记
    public float impactForce = 1f;                                      //碰撞的冲击力


    public string bloodEffectName = "Blood_Main";                       //血的效果名字
    private int speed = 500;                                            //默认速度
    private float life = 20;                                            //子弹的存活时间


    void Start()
    {
        // The pool controller is fetched once and then used both to recycle the grenade and to
        // play the pooled blood effect.
        mController = GameMgr.Instance.GetPoolController();
        // The effect object is kept hidden as a template, and each detonation instantiates an
        // active copy of it at the grenade's position.
        mEffect.SetActive(false);
    }

    /// <summary>
    /// 设置手雷效果
    /// </summary>
    public void SetActive()
    {
        isFirstEnter = false;
        StartCoroutine(RecycleSelf());
    }

    /// <summary>
    /// 使用协同自动回收子弹
    /// </summary>
    /// <returns></returns>
    IEnumerator RecycleSelf()
    {
        yield return new WaitForSeconds(3f);
        // Skipped when an Enemy hit has already detonated the grenade within the three seconds.
        if (!isFirstEnter)
        {
            isFirstEnter = true;      
            //发射一个通知冲击到到地面
            Facadex.Instance.SendNotification("SHOOT_ON_FLOOR", transform.position);
            GameObject GO = Instantiate(mEffect);
            GO.transform.position = transform.position;
            GO.SetActive(true);
            gameObject.GetComponent<Rigidbody>().Sleep();
            mController.Recycle(gameObject, true);
        }
    }

    /// <summary>
    /// 碰撞函数
    /// </summary>
    /// <param name="collision">碰撞对象</param>
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.rigidbody)
        {
            // Any body with a rigidbody gets an impulse along the grenade's forward axis, whatever
            // its tag.
            collision.rigidbody.AddForce(transform.forward * impactForce,ForceMode.Impulse);
        }
        switch (collision.gameObject.tag)
        {

            case "Enemy":
                if (!isFirstEnter)
                {
                    isFirstEnter = true;
                    // Unlike the timed path, this reports the enemy's position rather than the
                    // grenade's own position.
                    Facadex.Instance.SendNotification("SHOOT_ON_FLOOR", collision.transform.position);
                    ContactPoint contact = collision.contacts[0];
                    FxAudioSystem.Instance.PlayEffectPoolGame(bloodEffectName, contact.point, Quaternion.Euler(contact.normal), 0.6f, 1.0f, mController);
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
