/*
 * Fires the player's machine gun by cycling through muzzle child transforms and launching pooled
 * bullets. Init runs from Start and gathers the muzzles, their flash objects, the animator, the
 * point light and the bullet pool. Each Shoot call places one bullet at the current muzzle,
 * restarts the muzzle flashes and aims the bullet either at a hit point or at aimPoint. A scaled
 * timer later recycles the bullet. Shoot depends on Init having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SS_MachineGun : MonoBehaviour
{
    /// <summary>
    /// 枪口焰
    /// </summary>
    List<GameObject> muzzleFlashs;
    /// <summary>
    /// 枪口位置
    /// </summary>
    Transform[] muzzles;
    /// <summary>
    /// 子弹缓冲池
    /// </summary>
    BufferPool buffer;

    /// <summary>
    /// 攻击伤害值
    /// </summary>
    private float attackValue;

    //飞机瞄准点
    public Transform aimPoint;

    //当前枪口序列索引
    private int fireIndex = 0;

    //枪口所有数量
    private int muzzlesNum;

    private Animator animator;

    //开枪超出该次数 出现射弹壳动画
    private int recoilNum = 0;
    //枪口小灯
    Transform pointLight;

    public float AttackValue
    {
        get => attackValue;
        set
        {
            attackValue = value;
        }
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        pointLight = transform.Find("Point light");
        pointLight.gameObject.SetActive(false);
        #region 枪口
        // The first childCount - 1 children, in order, are treated as muzzles, and the first child
        // of each is its flash object.
        muzzlesNum = transform.childCount - 1;
        muzzles = new Transform[muzzlesNum];
        muzzleFlashs = new List<GameObject>();
        for (int i = 0; i < muzzlesNum; i++)
        {
            muzzles[i] = transform.GetChild(i);
            muzzleFlashs.Add(transform.GetChild(i).GetChild(0).gameObject);
        }
        #endregion
        animator = GetComponent<Animator>();
        //和生成子弹的脚本缓冲池连接到一起，需要和子弹脚本配合使用
        //缓冲池
        buffer = new BufferPool(Resources.Load<GameObject>("Prefab/Model/Bullet/SSBullet"), Battle_SpaceShooterMgr.Instance.objPool, 5);
    }

    /// <summary>
    /// 开枪方法
    /// </summary>
    public void Shoot(bool isAim,Vector3 hitPoint)
    {
        pointLight.gameObject.SetActive(true);
        this.pointLight.gameObject.SetActive(false);
        recoilNum++;
        // The animation plays when the counter passes 5. Resetting the counter to 0 or 1
        // (Random.Range with int bounds excludes 2) makes the next one come after 6 or 5 further
        // shots.
        if (recoilNum > 5)
        {
            //播放开枪动画
            //显示子弹壳动画
            recoilNum = UnityEngine.Random.Range(0, 2);
            animator.Play("cnm", 0, 0);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CHANGEWEAPON"));
        }
        

        GameObject bullet = buffer.GetObject();
        bullet.GetComponent<SSBullet>().attackValue = this.attackValue;

        bullet.transform.position = muzzles[fireIndex].position;

        // Turning a flash off and then on restarts it. This is done for the muzzle just fired and
        // for the next one.
        muzzleFlashs[fireIndex].SetActive(false);
        muzzleFlashs[fireIndex].SetActive(true);
        fireIndex++;
        // The index wraps around the muzzles, so with 4 muzzles shots go 0, 1, 2, 3, 0.
        fireIndex = fireIndex % muzzlesNum;
        muzzleFlashs[fireIndex].SetActive(false);
        muzzleFlashs[fireIndex].SetActive(true);
        Rigidbody rb = bullet.GetComponent<Rigidbody>();
        if (isAim)
        {
            //看Aim点
            bullet.transform.LookAt(hitPoint);
            // Aimed shots fly at a fixed speed of 800 along the direction to the hit point.
            rb.velocity = bullet.transform.forward * 800;
        }
        else
        {
            bullet.transform.LookAt(aimPoint);
            // Unaimed shots use a velocity proportional to the distance to aimPoint, so they cover
            // that distance in about a third of a second however far it is.
            rb.velocity = (aimPoint.position - bullet.transform.position) * 3;
        }
        //用定时器的几秒以后销毁子弹
        bullet.GetComponent<SSBullet>().tickId= Timer.Instance.AddScaleTimer(0, 1, 2, (id) =>
         {
             // The Unity object check skips recycling when the bullet has already been destroyed
             // before the timer fires.
             if (bullet)
             {
                 RecycleBullet(bullet);
             }
         }).Tid;
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("OB_MACHINESHOOT"));
    }

    /// <summary>
    /// 子弹撞击装置后的回调
    /// </summary>
    private void RecycleBullet(GameObject bullet)
    {
        // Physics is zeroed and put to sleep before pooling so a reused bullet does not keep its
        // old motion.
        bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;
        bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        bullet.GetComponent<Rigidbody>().Sleep();
        buffer.Recycle(bullet);
    }
}
