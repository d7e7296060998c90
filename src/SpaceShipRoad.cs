/*
 * Looks up the named road splines under a parent transform and hands them out to spawned ships.
 * The constructor fetches the level board from the SpaceShooterProxy and then loads one middle
 * road plus four left and four right roads. The left and right getters rotate through their
 * queues, so successive ships get different roads. OnDestroy clears the road lists and destroys
 * the scene road parent if one exists.
 */
using FluffyUnderware.Curvy;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

/// <summary>
/// 不同随机曲线加载处理
/// </summary>
public class SpaceShipRoad
{
    private Transform roadPointParent; //路径父节点
    private Transform FlyRoadParent; //创建在场景中的路径父节点
    private CurvySpline middleRoad;
    SpaceShooterProxy ssProxy;
    private SpaceShooterProxy.Board board;

    private Queue<CurvySpline> leftRoads = new Queue<CurvySpline>();
    private Queue<CurvySpline> rightRoads = new Queue<CurvySpline>();

    /// <summary>
    /// 没有使用的路径
    /// </summary>
    List<CurvySpline> unusedRoads = new List<CurvySpline>();
    /// <summary>
    /// 已经使用的路径
    /// </summary>
    List<CurvySpline> usedRoads = new List<CurvySpline>();

    public SpaceShipRoad(Transform roadPointParent0)
    {
        roadPointParent = roadPointParent0;
        // The proxy must already be registered under this name, because the board is read from it
        // straight away.
        ssProxy = Facadex.Instance.RetrieveProxy("SPACESHOOTER_PROXY") as SpaceShooterProxy;
        board = ssProxy.LevelBoard;
        GenerateRandomRoute();
    }

    public CurvySpline GetLeftRoad
    {
        get
        {
            // Dequeuing and re-enqueuing cycles the roads: successive calls return RoadLeft01, 02,
            // 03, 04, then 01 again.
            CurvySpline temp= leftRoads.Dequeue();
            leftRoads.Enqueue(temp);
            return temp;
        }
    }
    public CurvySpline GetRightRoad
    {
        get {
            CurvySpline temp= rightRoads.Dequeue();
            rightRoads.Enqueue(temp);
            return temp;
        }
    }
    /// <summary>
    /// There is only one middle road, so every caller gets the same spline.
    /// </summary>
    public CurvySpline GetMiddleRoad
    {
        get { return middleRoad;
        }
    }
    /// <summary>
    /// 生成随机路径
    /// </summary>
    void GenerateRandomRoute()
    {
        
        // Every named child must exist under the parent, because Find returning null makes
        // GetComponent throw here.
        CurvySpline middle = roadPointParent.Find("RoadMiddle").GetComponent<CurvySpline>();
        middleRoad = middle;
        CurvySpline road_L1 = roadPointParent.Find("RoadLeft01").GetComponent<CurvySpline>();
        leftRoads.Enqueue(road_L1);
        CurvySpline road_L2 = roadPointParent.Find("RoadLeft02").GetComponent<CurvySpline>();
        leftRoads.Enqueue(road_L2);
        CurvySpline road_L3 = roadPointParent.Find("RoadLeft03").GetComponent<CurvySpline>();
        leftRoads.Enqueue(road_L3);
        CurvySpline road_L4 = roadPointParent.Find("RoadLeft04").GetComponent<CurvySpline>();
        leftRoads.Enqueue(road_L4);
        CurvySpline road_R1 = roadPointParent.Find("RoadRight01").GetComponent<CurvySpline>();
        rightRoads.Enqueue(road_R1);
        CurvySpline road_R2 = roadPointParent.Find("RoadRight02").GetComponent<CurvySpline>();
        rightRoads.Enqueue(road_R2);
        CurvySpline road_R3 = roadPointParent.Find("RoadRight03").GetComponent<CurvySpline>();
        rightRoads.Enqueue(road_R3);
        CurvySpline road_R4 = roadPointParent.Find("RoadRight04").GetComponent<CurvySpline>();
        rightRoads.Enqueue(road_R4);
    }

    /// <summary>
    /// 按距离查找节点
    /// </summary>
    Transform GetShortestDistance(Vector3 lPos, List<Transform> alltf)
    {
        // An empty list throws on this index, so the method expects at least one transform.
        Transform max_TF = alltf[0];
        // Only neighbouring pairs are compared, and the result is the last element that is closer
        // than the one before it. Distances 5, 3, 4 give index 1, while 5, 3, 4, 2 give index 3.
        for (int i = 0; i < alltf.Count - 1; i++)
        {
            // An element sitting exactly at lPos is skipped as the earlier side of a pair, though
            // it can still be chosen as the later one.
            if (lPos == alltf[i].localPosition)
            {
                continue;
            }
            //仅判断距离
            float middle_distance = Mathf.Abs(Vector3.Distance(lPos, alltf[i].localPosition));
            float middle1_distance = Mathf.Abs(Vector3.Distance(lPos, alltf[i + 1].localPosition));
            if (middle1_distance< middle_distance)
            {
                max_TF = alltf[i + 1];
            }
        }

        return max_TF;
    }

    /// <summary>
    /// 销毁该物体时清空列表
    /// </summary>
    public void OnDestroy()
    {
        unusedRoads.Clear();
        usedRoads.Clear();
        // The Unity object check skips Destroy when no road parent was ever created or it is
        // already gone.
        if (FlyRoadParent)
        {
            GameObject.Destroy(FlyRoadParent.gameObject);
        }
    }
}
