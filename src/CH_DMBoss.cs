/*
 * Enemy that walks a waypoint route on its NavMeshAgent. Alive collects the waypoints, starts
 * DetectMoving and launches BeAttack, which every fireRate seconds stops walking and calls Attack.
 * When the line to the player is clear, Attack starts FacePlayer, and 0.5 s later Shoot plays the
 * animation and fires a six-bullet burst from the pool. Movement coroutines are started and
 * stopped by their string names so attacks can pause and resume the route. Dead stops everything
 * and sends DESTROY_ENEMY 1.5 s later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class CH_DMBoss : CH_Enemy
{
    /// <summary>
    /// Cached 0.1 s wait, reused between the six shots of each burst.
    /// </summary>
    WaitForSeconds FireTime = new WaitForSeconds(0.1f);

    public override void Alive()
    {
        base.Alive();
        player = GameObject.FindWithTag("Player").transform;
        agent = GetComponent<NavMeshAgent>();

        // Waypoints are the children of the GameObject named routeName, in hierarchy order; this
        // enemy is placed on the first one.
        Transform route = GameObject.Find(routeName).transform;
        routePoints = new Transform[route.childCount];
        for (int i = 0; i < route.childCount; i++)
        {
            routePoints[i] = route.GetChild(i);

        }
        transform.position = routePoints[0].position;
        routeIndic = 0;
        animator = GetComponent<Animator>();
        GetComponent<NavMeshAgent>().enabled = true;
        Moving();

        StartCoroutine(BeAttack());

        bufferPool = GameMgr.Instance.GetPoolController();
        // The enemy bullet prefab is registered with the shared pool only once; later spawns find
        // it already registered.
        if (!bufferPool.IsRegister("CH_EBullet"))
        {
            bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/CityHunter/CH_EBullet"));
        }

    }

    /// <summary>
    /// 接收子弹伤害
    /// </summary>
    /// <param name="hurtValue"></param>
    public void Hurt(int hurtValue)
    {
        // Called by name through SendMessage when a player bullet hits an Enemy-tagged object.
        Hp -= hurtValue;
    }

    /// <summary>
    /// 定时攻击
    /// </summary>
    IEnumerator BeAttack()
    {
        // Runs until Dead calls StopAllCoroutines; every fireRate seconds it halts route walking
        // and tries an attack.
        while (true)
        {
            yield return new WaitForSeconds(fireRate);
            StopCoroutine("DetectMoving");
            Attack();
        }
    }

    /// <summary>
    /// 攻击
    /// </summary>
    public override void Attack()
    {
        agent.isStopped = true;
        RaycastHit hit;
        // The ray goes from firePoint toward the player's origin and reaches up to 200 units;
        // anything hit first blocks the attack. Without a clear line this enemy resumes its route,
        // or stays stopped once routeIndic has passed the last point.
        if (Physics.Raycast(new Ray(firePoint.position, player.position - firePoint.position), out hit, 200f) && hit.transform.CompareTag("Player"))
        {
            StartCoroutine("FacePlayer");
            StartCoroutine(WaitForRun(0.5f, () => {
                Shoot();
            }));
        }
        else if (routeIndic < routePoints.Length)
        {
            StartCoroutine("DetectMoving");
        }
    }

    /// <summary>
    /// 射击
    /// </summary>
    public override void Shoot()
    {
        base.Shoot();
        animator.Play("Shoot");
        StartCoroutine(Fire());
        // At the end of a Line route this enemy keeps standing; otherwise it stops facing the
        // player after 0.8 s and walks on.
        if (routeIndic == routePoints.Length && moveType == MoveType.Line)
        {
            StopCoroutine("FacePlayer");
        }
        else
        {
            StartCoroutine(WaitForRun(0.8f, () =>
            {
                StopCoroutine("FacePlayer");
                StartCoroutine("DetectMoving");
            }));
        }

    }

    IEnumerator Fire()
    {
        int fireTimes = 0;
        // Six shots with a 0.1 s wait before each, so a burst spans about 0.6 s.
        while (fireTimes < 6)
        {
            fireTimes++;
            yield return FireTime;
            PutBullet();
        }
    }
    /// <summary>
    /// 发射子弹
    /// </summary>
    void PutBullet()
    {

        GameObject bullet = bufferPool.GetObject("CH_EBullet");

        bullet.transform.position = firePoint.position;
        bullet.transform.rotation = firePoint.rotation;
        Rigidbody r = bullet.GetComponent<Rigidbody>();
        // Aim uses the player's position at the moment of firing; the bullet does not track the
        // player afterwards.
        Vector3 dir = (player.position - bullet.transform.position).normalized;
        r.velocity = dir * 150f;
        // Two paths return the bullet, its own RecycleEvent and a timer whose id is kept in
        // tickId, and both lead to RecycleBullet.
        bullet.GetComponent<Bullet>().RecycleEvent += RecycleBullet;
        bullet.GetComponent<Bullet>().tickId = Timer.Instance.AddScaleTimer(0, 1, 2, (id)=> {
            Debug.Log("recycle");
            RecycleBullet(bullet);
        }).Tid;
        bullet.GetComponent<Bullet>().attackValue = this.Damage;
    }

    /// <summary>
    /// 回收子弹
    /// </summary>
    /// <param name="bullet"></param>
    public void RecycleBullet(GameObject bullet)
    {
        // Unsubscribing keeps handlers from piling up on a pooled bullet, and zeroing the
        // velocities stops leftover motion from the previous shot.
        bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;
        bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        bufferPool.Recycle(bullet);
    }

    public override void Moving()
    {
        base.Moving();
        SetNextRouteIndic();
        StartCoroutine("DetectMoving");
    }

    /// <summary>
    /// 靠近最近的路段
    /// </summary>
    IEnumerator DetectMoving()
    {
        agent.SetDestination(routePoints[routeIndic].position);
        agent.isStopped = false;
        animator.Play("Run");
        // The short wait lets the agent compute the path, since hasPath can still be false right
        // after SetDestination; after that, hasPath turning false marks arrival.
        yield return new WaitForSeconds(0.03f);
        while (agent.hasPath)
        {
            yield return null;
        }
        // Advancing the index and restarting by name keeps the coroutine stoppable through
        // StopCoroutine("DetectMoving").
        if (SetNextRouteIndic())
        {
            StartCoroutine("DetectMoving");
        }

    }
    /// <summary>
    /// 死亡
    /// </summary>
    public override void Dead()
    {
        base.Dead();
        // The isDead flag makes repeated calls harmless. StopAllCoroutines ends attack, movement
        // and facing, and the delayed notification is started after it so that it survives.
        if (!isDead)
        {
            isDead = true;
            agent.isStopped = true;
            StopAllCoroutines();
            animator.Play("Death_A");
            // on dead,send notification to destory gameobject
            StartCoroutine(WaitForRun(1.5f, () =>
            {
                Facadex.Instance.SendNotification("DESTROY_ENEMY", this.gameObject);
            }));
        }
    }
}
