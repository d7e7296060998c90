/*
 * Enemy that walks a route and fires single pooled bullets. After Alive places it on the first
 * child of the routeName object, DetectMoving walks it from waypoint to waypoint while BeAttack
 * interrupts every fireRate seconds. An attack needs a clear ray to a point above the player; the
 * enemy then starts FacePlayer, fires one bullet 0.5 s later and goes back to walking after
 * another second. Dead stops every coroutine, plays the death animation and sends DESTROY_ENEMY
 * with this GameObject 1.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class CH_DMEnemy : CH_Enemy
{

    public override void Alive()
    {
        base.Alive();
        player = GameObject.FindWithTag("Player").transform;
        agent = GetComponent<NavMeshAgent>();
        Transform route = GameObject.Find(routeName).transform;
        routePoints = new Transform[route.childCount];
        for (int i = 0; i < route.childCount; i++)
        {
            routePoints[i] = route.GetChild(i);

        }
        // The spawn point is the first waypoint; Moving then calls SetNextRouteIndic before it
        // starts DetectMoving.
        transform.position = routePoints[0].position;
        routeIndic = 0;
        animator = GetComponent<Animator>();
        GetComponent<NavMeshAgent>().enabled = true;
        Moving();

        StartCoroutine(BeAttack());

        bufferPool = GameMgr.Instance.GetPoolController();
        // Registration is checked by name, so the prefab is loaded into the pool at most once.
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
        // Damage arrives by name through SendMessage from CH_PBullet.
        Hp -= hurtValue;
    }

    /// <summary>
    /// 定时攻击
    /// </summary>
    IEnumerator BeAttack()
    {
        while (true)
        {
            yield return new WaitForSeconds(fireRate);
            // Walking is stopped by name on each cycle before Attack decides whether to resume it.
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
        //朝主角发射射线
        RaycastHit hit;
        // The target point is raised by half the CapsuleCollider height; for example, a height of
        // 2 aims 1 unit above player.position.
        Vector3 playerHeadPos = player.position + new Vector3(0, player.GetComponent<CapsuleCollider>().height / 2, 0);
        // Range is 300 units; a miss, or a first hit on anything not tagged Player, sends the
        // enemy back to its route while waypoints remain.
        if (Physics.Raycast(new Ray(firePoint.position, playerHeadPos - firePoint.position), out hit, 300f) && hit.transform.CompareTag("Player"))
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

        GameObject bullet = bufferPool.GetObject("CH_EBullet");

        bullet.transform.position = firePoint.position;
        bullet.transform.rotation = firePoint.rotation;
        Rigidbody r = bullet.GetComponent<Rigidbody>();
        // A single bullet at 120 units per second toward where the player is now, while CH_DMBoss
        // fires faster bullets in bursts.
        Vector3 dir = (player.position - bullet.transform.position).normalized;
        r.velocity = dir * 120f;
        // Recycling can come from the bullet's RecycleEvent or from the timer whose id is stored
        // in tickId.
        bullet.GetComponent<Bullet>().RecycleEvent += RecycleBullet;
        bullet.GetComponent<Bullet>().tickId = Timer.Instance.AddScaleTimer(0, 1, 2, (id) => {
            Debug.Log("recycle");
            RecycleBullet(bullet);
        }).Tid;
        bullet.GetComponent<Bullet>().attackValue = this.Damage;
        // Once a Line route is used up the enemy stays put and only stops facing; otherwise it
        // goes back to its route after 1 s.
        if (routeIndic == routePoints.Length && moveType == MoveType.Line)
        {
            StopCoroutine("FacePlayer");
        }
        else
        {
            StartCoroutine(WaitForRun(1.0f, () =>
            {
                StopCoroutine("FacePlayer");
                StartCoroutine("DetectMoving");
            }));
        }

    }

    /// <summary>
    /// 回收子弹
    /// </summary>
    /// <param name="bullet"></param>
    public void RecycleBullet(GameObject bullet)
    {
        // Detach first so a pooled bullet never carries this handler twice, then clear its motion
        // before returning it.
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
        // Exits without moving once routeIndic has run past the last waypoint, for example index 4
        // on a four-point route.
        if (routeIndic > routePoints.Length - 1)
            yield break;
        agent.SetDestination(routePoints[routeIndic].position);
        agent.isStopped = false;
        animator.Play("Run");
        // Gives the agent a moment to build its path; the loop below then waits until hasPath
        // clears on arrival.
        yield return new WaitForSeconds(0.03f);
        while (agent.hasPath)
        {

            yield return null;
        }
        // Continue to the next waypoint only when SetNextRouteIndic reports one.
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
        // Guarded so the death sequence runs only once; the 1.5 s delay lets Death_A play before
        // the DESTROY_ENEMY notification is sent.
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
