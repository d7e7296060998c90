/*
 * Base class for enemies. It holds shared state (health, damage, route points, navigation agent,
 * player reference) and empty virtual hooks (Alive, Dead, Attack, Shoot, Moving) for subclasses to
 * fill in. It also provides coroutine helpers for delayed calls and facing the player, and steps
 * the route index used by movement code. Setting Hp to zero or below clamps it and calls Dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CH_Enemy : MonoBehaviour
{
    public enum MoveType //移动方式
    {
        Circle, // 原地绕圈
        Line,   //  周期性来回移动
    }

    protected PoolContorller bufferPool;
    public string routeName;    //  敌人移动路径

    protected Animator animator;
    public Transform firePoint;   //  发射点

    protected bool isDead;      //  是否死亡

    public float fireRate;      //  射击频率
    public MoveType moveType;   //  移动方式

    protected NavMeshAgent agent;   //采用寻路系统
    protected Transform player; //  玩家transform

    protected Transform[] routePoints;  //  敌人移动点

    /// <summary>
    /// Index where a Circle route turns forward again after walking back from the last point.
    /// </summary>
    public int circleMark;  //  当移动方式为Circle时，该值描述来回移动：如0 折返在0号位置，1，折返与1号位置
    protected int routeIndic;
    /// <summary>
    /// Step direction for routeIndic, +1 or -1, flipped at Circle turning points.
    /// </summary>
    private int offset = 1;

    /// <summary>
    /// 伤害值，怪物对玩家攻击的伤害值
    /// </summary>
    private int damage;
    public int Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    protected int hp;
    public int Hp
    {
        get { return hp; }
        set
        {
            hp = value;
            // Every assignment at or below zero calls Dead again, so overrides must handle repeat
            // calls.
            if (hp <= 0)
            {
                hp = 0;
                Dead();
            }
        }
    }

    /// <summary>
    /// 怪物开始移动
    /// </summary>
    public virtual void Alive()
    {

    }

    public virtual void Dead()
    {

    }

    /// <summary>
    /// 怪物攻击
    /// </summary>
    public virtual void Attack()
    {

    }

    /// <summary>
    /// 怪物射击
    /// </summary>
    public virtual void Shoot()
    {

    }

    //延时执行
    protected IEnumerator WaitForRun(float time, System.Action func)
    {
        yield return new WaitForSeconds(time);
        func();
    }

    //  角色面向玩家
    protected IEnumerator FacePlayer()
    {
        // Runs until stopped, so player must be assigned before starting it.
        while (true)
        {
            // Moves a fraction 5 * deltaTime of the way toward facing the player each frame, so it
            // turns smoothly instead of snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.position - transform.position), 5 * Time.deltaTime);

            yield return null;
        }
    }


    //  移动方法
    public virtual void Moving()
    {

    }

    //  设置下一个转折点
    protected bool SetNextRouteIndic()
    {
        if (routePoints == null) return false;
        if (moveType == MoveType.Circle)
        {
            // With 4 points and circleMark 1, indices go 0,1,2,3,2,1,2,3,…
            if (routeIndic == routePoints.Length - 1 || routeIndic == circleMark && Mathf.Sign(offset) < 0)
                offset = -offset;
            routeIndic += offset;
            return true;
        }
        // Line mode walks forward once; past the last point routeIndic becomes Length, one beyond
        // the array, and false signals the route is finished.
        if (routeIndic < routePoints.Length - 1)
        {
            routeIndic += offset;
            return true;
        }
        routeIndic = routePoints.Length;
        return false;
    }

    //  退出时关闭所有协程
    void OnDestroy()
    {
        // Stops FacePlayer and pending WaitForRun calls from running on a destroyed object.
        StopAllCoroutines();
    }

}
