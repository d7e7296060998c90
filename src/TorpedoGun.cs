/*
 * Fires pooled torpedoes and handles their explosions with a fish net, area damage and pooled
 * particle effects. Start sets the static Instance, builds one BufferPool and registers the
 * torpedo, net and six effect prefabs in it. Shot calls BornBullet, which takes a torpedo from the
 * pool, aims it along FirePoint and wires TorpedoBomb as its BombEvent. TorpedoBomb spawns a net
 * that grows and fades before it is recycled, and it damages "Fruit" colliders inside hurtRange.
 * ParticleEle objects play effects and recycle them through coroutines run on Instance, so Start
 * must run before any effect plays.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class TorpedoGun : MonoBehaviour
{

    private BufferPool buffer;
    private float _coldTime = 0.5f;

    private float _nextTime;

    private Transform firePoint;

    /// <summary>
    /// 碰撞伤害范围
    /// </summary>
    private float hurtRange = 1f;

    /// <summary>
    /// 网的缩放因子
    /// </summary>
    private float netScaleFactor = 3f;

    private float _damage;

    private ParticleEle parBomb1;
    private ParticleEle parBomb2;
    private ParticleEle parCoin;
    private ParticleEle parFullScreenBomb;
    private ParticleEle parIce;
    private ParticleEle parBubble;

    /// <summary>
    /// 冷却时间
    /// </summary>
    public float ColdTime
    {
        get { return _coldTime; }
        set { _coldTime = value; }
    }

    /// <summary>
    /// 碰撞范围
    /// </summary>
    public float HurtRange
    {
        get { return hurtRange; }
        set { hurtRange = value; }
    }


    /// <summary>
    /// 设置伤害
    /// </summary>
    public float Damage
    {
        get
        {
            return _damage;
        }

        set
        {
            _damage = value;
        }
    }

    private void Start()
    {
        // ParticleEle.Play starts its recycle coroutine on this instance, so effects fail if they
        // are played before Start.
        Instance = this;
        firePoint = transform.Find("FirePoint");
        buffer = new BufferPool(Resources.Load<GameObject>("Prefab/Model/OceanFishing/Torpedo"), Battle_OceanFishingMgr.Instance.transform, 2);
        // Pooled objects are fetched later by name, as "Torpedo" and "FishNet".
        buffer.Register(Resources.Load<GameObject>("Prefab/Model/OceanFishing/FishNet"));

        parBomb1  = new ParticleEle(buffer, "Prefab/Model/OceanFishing/Effects/Ef_Par_Bomb2");
        parBomb2 = new ParticleEle(buffer, "Prefab/Model/OceanFishing/Effects/Ef_Par_Bomb3");
        parCoin = new ParticleEle(buffer, "Prefab/Model/OceanFishing/Effects/Ef_Par_Coin");
        parFullScreenBomb = new ParticleEle(buffer, "Prefab/Model/OceanFishing/Effects/Ef_Par_FullScreenBomb");
        parIce = new ParticleEle(buffer, "Prefab/Model/OceanFishing/Effects/Ef_Par_Ice");
        parBubble = new ParticleEle(buffer, "Prefab/Model/OceanFishing/Effects/Bubble/underwaterBubble");

        parBomb1.DestroyTime = 2.0f;
        parBomb2.DestroyTime = 2.0f;
        parCoin.DestroyTime = 2.0f;
        parFullScreenBomb.DestroyTime = 2.0f;
        parIce.DestroyTime = 2.0f;
        // Play waits on the WaitForSeconds that the DestroyTime setter builds, so these values
        // must be set before any effect plays.
        parBubble.DestroyTime = 4.0f;
        _nextTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 射击
    /// </summary>
    public void Shot()
    {
        BornBullet();
        // Records when the cooldown ends: with the default 0.5 s, a shot at 10.0 s gives 10.5 s.
        _nextTime = Time.realtimeSinceStartup + _coldTime;
    }

    /// <summary>
    /// 创建子弹
    /// </summary>
    private void BornBullet()
    {
        FxAudioSystem.Instance.PlayAudio( FilesManager.Instance.GetFile<AudioClip>("OF_SHOT"));

        var bullet = buffer.GetObject("Torpedo");
        bullet.transform.position = firePoint.position;
        bullet.transform.rotation = firePoint.rotation;
        // The torpedo moves by Rigidbody velocity at 50 units per second along the fire point's
        // forward direction.
        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * 50;
        var torpedo = bullet.GetComponent<Torpedo>();

        torpedo.Damage = _damage;

        torpedo.tickId = Timer.Instance.AddScaleTimer(0, 1, 2, (id) =>
        {
            torpedo.Recycle();
        }).Tid;
        // The handler is added on every fire and removed again in RecycleBullet, so it never
        // stacks on a reused torpedo. BombEvent is assigned rather than added, so it simply
        // replaces the old handler.
        torpedo.RecycleEvent += RecycleBullet;
        torpedo.BombEvent = TorpedoBomb;
        torpedo.Activate();
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
    }

    //子弹重新装填
    public void Load()
    {
    }

/// <summary>
/// 播放粒子
/// </summary>
/// <param name="type"></param>
/// <param name="pos"></param>
public void PlayParticle(ParticleType type,Vector3 pos)
{
        ParticleEle e;
        switch (type)
        {
            case ParticleType.Bomb2:
                // Bomb2 maps to parBomb1, which was loaded from Ef_Par_Bomb2. Any unlisted type
                // falls back to the same effect.
                e = parBomb1;
                break;
            case ParticleType.Bomb3:
                e = parBomb2;
                break;
            case ParticleType.Coin:
                e = parCoin;
                break;
            case ParticleType.FullScreenBomb:
                e = parFullScreenBomb;
                break;
            case ParticleType.Ice:
                e = parIce;
                break;
            case ParticleType.FreshBubble:
                e = parBubble;
                break;
            default:
                e = parBomb1;
                break;
        }

        // Pos lives on the shared ParticleEle and is read inside Play, so it must be set right
        // before each call.
        e.Pos = pos;
        e.Play();
    }

    /// <summary>
    /// 鱼雷爆炸
    /// </summary>
    /// <param name="pos"></param>
    private void TorpedoBomb(Vector3 pos)
    {
        FxAudioSystem.Instance.PlayAudio( FilesManager.Instance.GetFile<AudioClip>("OF_OPENNET"));

        var net = buffer.GetObject("FishNet");
        net.transform.position = pos;
        net.transform.LookAt(Vector3.zero);

        // With the defaults the net grows to 1 × 3 = 3 over 0.5 s. It then fades its material
        // alpha to 0.5 over 0.8 s and is recycled.
        net.transform.DOScale(hurtRange *netScaleFactor, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            net.GetComponent<Renderer>().material.DOFade(0.5f,0.8f).OnComplete(() =>
            {
                RecycleFishNet(net);
            });
        });

        //检测当前碰撞的物体
        Collider[] col = Physics.OverlapSphere(pos, hurtRange);
        if (col.Length > 0)
        {
            foreach (Collider c in col)
            {
                if (c.CompareTag("Fruit"))
                {
                    // Each "Fruit" collider is expected to carry a FishController, and it takes
                    // the gun's current _damage.
                    c.GetComponent<FishController>().Damage(_damage);
                }
            }
        }
    }


    #region 回收对象

    private void RecycleBullet(GameObject bullet)
    {
        //清楚速度
        var body = bullet.GetComponent<Rigidbody>();
        // Clearing both velocities keeps a reused torpedo from starting with its old motion.
        body.angularVelocity = Vector3.zero;
        body.velocity = Vector3.zero;

        bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;

        buffer.Recycle(bullet);
    }

    /// <summary>
    /// 回收捕鱼网
    /// </summary>
    /// <param name="net"></param>
    private void RecycleFishNet(GameObject net)
    {
        // Resetting the scale to zero makes the next DOScale grow the net from nothing, and white
        // restores the alpha changed by the fade.
        net.transform.localScale = Vector3.zero;
        net.GetComponent<Renderer>().material.color = Color.white;

        buffer.Recycle(net);
    }

    #endregion

    private static  TorpedoGun Instance;

    /// <summary>
    /// 粒子
    /// </summary>
    public enum ParticleType
    {
        Bomb2,
        Bomb3,
        Coin,
        FullScreenBomb,
        Ice,
        FreshBubble
    }

    /// <summary>
    /// 粒子类
    /// </summary>
    public class ParticleEle
    {
        private Vector3 _pos;
        private float destroyTime;
        private BufferPool mBuffer;
        private string particleName;
        private WaitForSeconds wfs;

        /// <summary>
        /// 粒子
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="path"></param>
        public ParticleEle(BufferPool buffer, string path)
        {
            buffer.Register(Resources.Load<GameObject>(path));
            var pathArr = path.Split('/');
            // The pool key is the last path segment, so "Effects/Bubble/underwaterBubble" is
            // fetched as "underwaterBubble".
            particleName = pathArr[pathArr.Length - 1];
            mBuffer = buffer;
        }

        public Vector3 Pos
        {
            get { return _pos; }
            set { _pos = value; }
        }

        /// <summary>
        /// 间隔时间销毁
        /// </summary>
        public float DestroyTime
        {
            get { return destroyTime; }

            set
            {
                destroyTime = value;
                // The WaitForSeconds is cached once here, so that every Play can reuse it.
                wfs = new WaitForSeconds(destroyTime);
            }
        }


        /// <summary>
        /// 播放
        /// </summary>
        public void Play()
        {
            var p = mBuffer.GetObject(particleName);
            p.transform.position = _pos;
            // Each effect is turned toward the world origin.
            p.transform.LookAt(Vector3.zero);

            p.GetComponent<ParticleSystem>().Play();

            TorpedoGun.Instance.StartCoroutine(delay(p));
        }

        /// <summary>
        /// 回收
        /// </summary>
        /// <param name="obj"></param>
        private void Recycle(GameObject obj)
        {
            obj.GetComponent<ParticleSystem>().Stop();
            mBuffer.Recycle(obj);
        }

        private IEnumerator delay(GameObject p)
        {
            yield return wfs;
            Recycle(p);
        }
    }
}
