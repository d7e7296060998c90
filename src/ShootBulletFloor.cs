/*
 * Impact mark left by a bullet: SetShootBullet starts a 3.5-second timer, and when it ends the
 * mark goes back to the pool controller.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShootBulletFloor : Bullet
{
    
    private PoolContorller mController;

    private bool isFirstEnter = false;                             // 第一次碰触脚底标记



    private float life = 3.5f;                                            //子弹的存活时间

    void Start()
    {
        mController = GameMgr.Instance.GetPoolController();
    }

    public void SetShootBullet()
    {
        isFirstEnter = false;
        StartCoroutine(RecycleSelf());
    }

    /// <summary>
    /// 销毁自己的协同 
    /// </summary>
    /// <returns></returns>
    IEnumerator RecycleSelf()
    {
        // Each call to SetShootBullet starts a separate timer.
        yield return new WaitForSeconds(life);
        mController.Recycle(gameObject, true);
    }
}
