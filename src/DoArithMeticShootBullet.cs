/*
 * Pooled bullet that returns itself to its BufferPoolContorller after life seconds, or on its
 * first hit with an Enemy- or Floor-tagged object. An Enemy hit also sends the SHOOT_ON
 * notification with the struck object.
 */
using UnityEngine;
using System.Collections;

public class DoArithMeticShootBullet : Bullet
{

    public float life = 1.5f;

    private Vector3 velocity;

    private BufferPoolContorller mController;

    private bool isFirstEnter;                                                              // 是不是第一次进入

    private bool isFirstEnterFloor;

    void Start()
    {

    }

    /// <summary>
    /// 设置射击的子弹
    /// </summary>
    public void SetShootBullet(BufferPoolContorller controller)
    {
        mController = controller;
        // Cleared on each reuse from the pool, so a recycled bullet can register a hit again. This
        // call must come before any collision, since the collision handler uses mController.
        isFirstEnter = false;
        StartCoroutine(RecycleSelf());
    }

    IEnumerator RecycleSelf()
    {

        yield return new WaitForSeconds(life);
        mController.Recycle(gameObject, true);
    }

    public void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "Enemy":
                {
                    // isFirstEnter makes a bullet that touches several colliders notify and
                    // recycle only once. Any other tag is ignored, and the bullet flies on until
                    // life runs out.
                    if (!isFirstEnter)
                    {
                        
                        isFirstEnter = true;
                        //判数
                        Facadex.Instance.SendNotification("SHOOT_ON", collision.gameObject);
                        mController.Recycle(gameObject, true);
                    }
                    break;
                }
                
            case "Floor":
                {
                    if (!isFirstEnter)
                    {
                        isFirstEnter = true;
                        mController.Recycle(gameObject, true);
                    }
                    break;
                }
        }



    }
}
