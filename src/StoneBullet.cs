/*
 * Stone thrown by the boss. OnBullet must be called on every reuse, because it supplies the pool
 * to return to and the damage value and clears the hit flags. On its first trigger contact with
 * the Player the stone sends ATTACK_TANK with that damage, and on the Floor it only recycles
 * itself.
 */
using UnityEngine;

public class StoneBullet : Bullet
{
    private float mPower;
    private BufferPoolContorller mController;

    private bool isFirstEnter = false;                                  //第一次碰触标记
    private bool isFirstEnterFloor = false;                             // 第一次碰触脚底标记


    private int speed = 500;                                            //默认速度
    private float life = 20;                                            //子弹的存活时间

    public void OnBullet(BufferPoolContorller controller,float power)
    {
        mController = controller;
        mPower = power;
        isFirstEnter = false;
        isFirstEnterFloor = false;
    }

    void Start()
    {
       
    }

    /// <summary>
    /// 碰撞函数
    /// </summary>
    /// <param name="other">碰撞对象</param>
    void OnTriggerEnter(Collider other)
    {
        switch (other.gameObject.tag)
        {
            case "Player":
                // The flag stops repeated trigger events from sending damage twice before the
                // stone is recycled.
                if (!isFirstEnter)
                {
                    isFirstEnter = true;
                    Facadex.Instance.SendNotification("ATTACK_TANK", mPower);     
                    mController.Recycle(gameObject, true);
                }
                break;
            case "Floor":
                if (!isFirstEnter)
                {
                    isFirstEnter = true;
                    mController.Recycle(gameObject, true);
                }
                break;
        }
    }
}
