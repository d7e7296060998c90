/*
 * Base for enemies that follow a list of route points on a NavMesh, with hit points and a death
 * hook. Move starts a chain of coroutines in which each link drives the agent to one point and
 * polls each frame until it is within 1 unit. The link then starts the next one, or calls
 * RouteEnd, which sends GET_END. Hurt lowers Hp through its setter, which clamps at zero and calls
 * Dead, and Dead and Stop end the chain and halt the agent.
 */
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 移动对象
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class MoveObject : MonoBehaviour
{

    private DangerousAmbushProxy.TargetType tType;
    /// <summary>
    /// 目标类型
    /// </summary>
    public DangerousAmbushProxy.TargetType TType
    {
        get { return tType; }
        set { tType = value; }
    }

    int timerId = 0;
    /// <summary>
    /// Id
    /// </summary>
    public int TimerId
    {
        get { return timerId; }
        set { timerId = value; }
    }

    /// <summary>
    /// 路线节点
    /// </summary>
    private List<Vector3> routeNodes = new List<Vector3>();

    public List<Vector3> RouteNodes
    {
        get { return routeNodes; }
        set { routeNodes = value; }
    }

    private float hp = 0;

    private float maxHp = 0;
    public float Hp
    {
        get
        {
            return hp;
        }

        set
        {
            // The first assignment while hp is zero records maxHp, e.g. setting Hp to 100 on a
            // fresh object gives MaxHp 100.
            if (hp == 0)
            {
                maxHp = value;
            }
            hp = value;
            if (hp <= 0)
            {
                hp = 0;
                Dead();
            }
        }
    }

    public float MaxHp
    {
        get
        {
            return maxHp;
        }
    }

    private float moveSpeed = 1;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }

        set
        {
            moveSpeed = value;
        }
    }

    /// <summary>
    /// 初始化节点
    /// </summary>
    private int nodeIndex = 0;
    /// <summary>
    /// 节点下标
    /// </summary>
    public int NodeIndex
    {
        get
        {
            return nodeIndex;
        }

        set
        {
            nodeIndex = value;
        }
    }

    /// <summary>
    /// 导航脚本
    /// </summary>
    private NavMeshAgent agent;

    public virtual void Move()
    {
        if (routeNodes == null)
        {
            return;
        }
        // Move must run before Stop or Dead, since they use the agent cached here.
        agent = GetComponent<NavMeshAgent>();
        StartCoroutine(MoveNext(routeNodes[nodeIndex]));
    }

    /// <summary>
    /// 移动到下一个节点
    /// </summary>
    /// <param name="targetPos">目标位置.</param>
    IEnumerator MoveNext(Vector3 targetPos)
    {
        agent.speed = MoveSpeed;
        agent.SetDestination(targetPos);
        // Arrival is judged from the transform within 1 world unit, independent of the agent's
        // stopping distance.
        while (Vector3.Distance(transform.position, targetPos) > 1)
        {
            yield return null;
        }
        // nodeIndex keeps counting past the list, so Move resumes from it rather than from the
        // first point.
        nodeIndex++;
        //如果节点下标还在节点范围内，则继续移动到下一个节点
        if (nodeIndex < routeNodes.Count)
        {
            StartCoroutine(MoveNext(routeNodes[nodeIndex]));
        }
        else
        {
            RouteEnd();
        }
    }

    public virtual void Stop()
    {
        StopAllCoroutines();
        agent.isStopped = true;
    }

    /// <summary>
    /// 当到达进攻路线结束时
    /// </summary>
    public virtual void RouteEnd()
    {
        Facadex.Instance.SendNotification("GET_END");
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public virtual void Dead()
    {
        StopAllCoroutines();
        agent.isStopped = true;
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    public virtual void Hurt(float damage)
    {
        // Going through the Hp setter makes lethal damage call Dead.
        Hp = Hp - damage;
    }


}
