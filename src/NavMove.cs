/*
 * Moves a NavMeshAgent through waypoint areas, where each child of OnboardTankRoadPointObjs is an
 * area and each child of an area is a waypoint. Move claims a waypoint that no other NavMove
 * holds, sends the agent there, and waits in WaitForDestination until it arrives. On arrival it
 * calls the subclass's StopBehaviour and pauses for waitingTime. NextWaypoint then picks the next
 * area according to movetype and repeats the claim and wait, starting itself again each time.
 * Claims live in the shared OnBoardInfo.usedTFList, so two vehicles don't head for the same point.
 * Subclasses must set agent, the road object, movetype and areaIndex before starting Move.
 */
using System.Linq;
using FluffyUnderware.Curvy;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using System;

/// <summary>
/// 载人运动
/// </summary>
public abstract class NavMove : MonoBehaviour {

    #region 枚举

    /// <summary>
    /// Tells SelectTypeHandle how to pick the next area. Loop steps to the next area and wraps,
    /// Random picks any area (possibly the current one), and Once steps like Loop until moveAreaNum
    /// areas are done.
    /// </summary>
    public enum SelectType {
        Loop,
        Once,
        Random
    }
    #endregion

    #region 成员
    public NavMeshAgent agent;
    bool isStopMove = false;
    bool isStopWaitForDestination = false;
    bool isStopNextWaypoint = false;
    public GameObject OnboardTankRoadPointObjs;
    protected int areaIndex = 0; //对应的点的索引
    protected float waitingTime; //等待时间
    public bool isRecordAreaIndex = false;
    protected SelectType movetype;//路线类型
    public int moveAreaNum;//可移动区域的数量限制
    int moveIndex = 0;//可移动区域的标识
    /// <summary>
    /// The waypoint this object currently holds in usedTFList. It is released when a new one is
    /// claimed and again on disable.
    /// </summary>
    Transform lastTF = null;
    /// <summary>
    /// Shared by every NavMove instance. Both claim blocks hold it and contain no yield, so each
    /// search-and-claim completes within one coroutine step.
    /// </summary>
    protected static readonly object m_staticSyncRoot = new object();
    #endregion

    #region 属性


    protected int myScore;
    protected float myHP;
    protected float myAttackVaule;
    private float myOriginHP;

    /// <summary>
    /// SelectTypeHandle sets this in Once mode, and NextWaypoint ends after its claim once it is
    /// set. The base OnEnable does not reset it.
    /// </summary>
    protected bool isStopMe = false;

    #region

    public int MyScore {
        get { return myScore; }
        set { myScore = value; }
    }
    public float MyHP {
        get { return myHP; }
        set { myHP = value; }
    }
    public float MyAttackValue {
        get { return myAttackVaule; }
        set { myAttackVaule = value; }
    }
    public float MyOriginHP {
        get { return myOriginHP; }
        set { myOriginHP = value; }
    }
    #endregion
    #endregion

    /// <summary>
    /// Subclasses call this first from their own OnEnable, then set up the route and start Move.
    /// </summary>
    protected void OnEnable() {
        myHP = 0;
        myScore = 0;
        myAttackVaule = 0f;
        lastTF = null;
        moveIndex = 0;
        isStopMove = false;
        isStopNextWaypoint = false;
        isStopWaitForDestination = false;
        waitingTime = 5f;
    }

    protected void SelectTypeHandle() {
        switch (movetype) {
            case SelectType.Loop:
                // For example, with 4 areas, index 3 wraps to 0.
                areaIndex = (areaIndex + 1) % OnboardTankRoadPointObjs.transform.childCount;
                break;
            case SelectType.Random:
                areaIndex = UnityEngine.Random.Range(0, OnboardTankRoadPointObjs.transform.childCount);
                break;
            case SelectType.Once:
                // For example, with moveAreaNum 3, the first two calls advance and the third sets
                // isStopMe. With moveAreaNum 0 or less the check never matches, so movement never
                // stops.
                if (moveIndex == moveAreaNum - 1) {
                    isStopMe = true;
                } else {
                    moveIndex++;
                    areaIndex = (areaIndex + 1) % OnboardTankRoadPointObjs.transform.childCount;
                }
                break;
        }
    }


    /// <summary>
    /// 协程1：开始Move时的数据初始化
    /// </summary>
    /// <returns></returns>
    protected IEnumerator Move() {
        #region 刚开始的页面初始化
        if (agent.isOnNavMesh) {
            agent.Resume();
        }
        agent.updateRotation = true;
        Transform areaTransform = OnboardTankRoadPointObjs.transform.GetChild(areaIndex);
        bool loop = true;

        lock (m_staticSyncRoot)//帮助直角拐弯的时候被不错，需要加锁
        {
            // Scans the current area's waypoints in child order for the first one that is not
            // claimed. If every waypoint in the area is taken, it moves to the next area, so at
            // least one free waypoint must exist somewhere for the loop to end.
            while (loop) {
                areaTransform = OnboardTankRoadPointObjs.transform.GetChild(areaIndex);
                Transform[] temps = new Transform[areaTransform.childCount];
                for (int i = 0; i < areaTransform.childCount; i++) {
                    temps[i] = areaTransform.GetChild(i);
                }
                foreach (var item in temps) {
                    // A waypoint is free when no entry of usedTFList equals it. The previous claim
                    // is released before the new one is added.
                    if (ArrayHelper<Transform, Transform>.Find(OnBoardInfo.Instance.usedTFList.ToArray(), p => p.Equals(item)) == null) {
                        if (lastTF != null) {
                            OnBoardInfo.Instance.usedTFList.Remove(lastTF);
                        }
                        lastTF = item;
                        OnBoardInfo.Instance.usedTFList.Add(lastTF);
                        Vector3 tarPos = item.position;
                        if (agent.isOnNavMesh) {
                            agent.SetDestination(tarPos); //逼近数据段最后的点
                        }
                        loop = false;
                        break;
                    }
                }
                // Only a full area moves the search on; after a claim SelectTypeHandle picks the
                // next area.
                if (loop)
                    areaIndex = (areaIndex + 1) % OnboardTankRoadPointObjs.transform.childCount;
            }
        }


        #endregion
        //待到达某一个点，获得轨道数据
        yield return this.StartCoroutine(WaitForDestination());
        // Once OnDisable has set isStopMove, a finished wait does not start the waypoint chain.
        if (isStopMove) {
            yield break;
        }
        this.StartCoroutine(NextWaypoint());
    }


    /// <summary>
    /// 协程2：判断是否已经到达指定点开始相关判断
    /// </summary>
    /// <returns></returns>
    protected IEnumerator WaitForDestination() {
        if (isStopWaitForDestination) {
            yield break;
        }
        yield return new WaitForEndOfFrame();
        // Waits for path calculation between two end-of-frame yields. Then, on the NavMesh, it
        // polls every frame until the path is complete and remainingDistance is within
        // stoppingDistance.
        while (agent.pathPending) {
            yield return null;
        }
        yield return new WaitForEndOfFrame();

        if (agent.isOnNavMesh) {
            // 逼近目的地直到离得足够近
            float remain = agent.remainingDistance;
            // 先等待pathfinder计算路径
            while (remain == Mathf.Infinity || remain - agent.stoppingDistance > float.Epsilon || agent.pathStatus != NavMeshPathStatus.PathComplete) {
                remain = agent.remainingDistance;
                yield return null;
            }
            // StopBehaviour is the subclass's action on arrival. The vehicle then stays parked for
            // waitingTime, which is 5 s unless the subclass changes it.
            StopBehaviour();
            yield return new WaitForSeconds(waitingTime);
        }
    }

    /// <summary>
    /// 协程3：处理旋转和移动的衔接,这个方法有中断
    /// </summary>
    /// <returns></returns>
    protected IEnumerator NextWaypoint() {
        if (isStopNextWaypoint) {
            yield break;
        }
        // Advances areaIndex first, so the search starts in the next area. In Once mode after the
        // limit, it leaves areaIndex unchanged and sets isStopMe.
        SelectTypeHandle();
        Transform areaTransform = OnboardTankRoadPointObjs.transform.GetChild(areaIndex);
        Vector3 tarPos = Vector3.zero;
        bool loop = true;

        lock (m_staticSyncRoot)//帮助直角拐弯的时候被不错，需要加锁
        {
            while (loop) {
                areaTransform = OnboardTankRoadPointObjs.transform.GetChild(areaIndex);
                Transform[] temps = new Transform[areaTransform.childCount];
                for (int i = 0; i < areaTransform.childCount; i++) {
                    temps[i] = areaTransform.GetChild(i);
                }
                foreach (var item in temps) {
                    if (ArrayHelper<Transform, Transform>.Find(OnBoardInfo.Instance.usedTFList.ToArray(), p => p.Equals(item)) == null) {
                        OnBoardInfo.Instance.usedTFList.Remove(lastTF);
                        lastTF = item;
                        OnBoardInfo.Instance.usedTFList.Add(lastTF);
                        tarPos = item.position;
                        if (agent.isOnNavMesh) {
                            agent.SetDestination(tarPos); //逼近数据段最后的点
                        }
                        loop = false;
                        break;
                    }
                }
                if (loop)
                    areaIndex = (areaIndex + 1) % OnboardTankRoadPointObjs.transform.childCount;
            }
        }

        // The destination set during the claim still stands, so the agent drives there, but no
        // arrival handling follows.
        if (isStopMe) {
            yield break;
        }

        if (agent.isOnNavMesh) {
            agent.SetDestination(tarPos); //逼近数据段最后的点
        }

        //等待下一个点所获数据
        yield return this.StartCoroutine(WaitForDestination());
        //执行重复
        this.StartCoroutine(NextWaypoint());

    }

    /// <summary>
    /// 附加行为
    /// </summary>
    protected abstract void StopBehaviour();

    /// <summary>
    /// Releases the held waypoint so other vehicles can claim it. It also sets the flags that end
    /// Move, WaitForDestination and NextWaypoint at their next check.
    /// </summary>
    protected void OnDisable() {
        OnBoardInfo.Instance.usedTFList.Remove(lastTF);
        isStopMove = true;
        isStopNextWaypoint = true;
        isStopWaitForDestination = true;
    }

}

/// <summary>
/// 行驶在OnboardRoad上
/// </summary>
public class OnBoardInfo {
    /// <summary>
    /// One shared instance, created on first use. A claimed waypoint stays in usedTFList until its
    /// owner claims another one or is disabled.
    /// </summary>
    public const string TANKROAD = "TANKROAD";
    private static OnBoardInfo instance;
    /// <summary>
    /// Holds the lastTF of each active NavMove, and a Transform in this list cannot be claimed by
    /// another NavMove.
    /// </summary>
    public List<Transform> usedTFList = new List<Transform>();
    public static OnBoardInfo Instance {
        get {
            if (instance == null) {
                instance = new OnBoardInfo();
            }
            return instance;
        }
    }

}
