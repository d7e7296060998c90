/*
 * Builds four Curvy splines from the RoadLine1 to RoadLine4 waypoints and keeps them as a pool.
 * Reading RemovalRecyclingRoad moves a random spline from unused to used, and assigning a spline
 * moves it back. Only splines that were handed out can be returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Platform.Scripts.Platform.Utils;
using FluffyUnderware.Curvy;
using UnityEngine;
/// <summary>
///  飞碟轨道
/// </summary>
public class FSRoad
{
    private  Transform roadPointParent;

    private List<CurvySpline> unusedRoads = new List<CurvySpline>();

    private List<CurvySpline> usedRoads = new List<CurvySpline>();

    private Transform FlyRoadParent;

    /// <summary>
    /// 由waypoint 中  Transform 生成路径
    /// </summary>
    /// <param name="roadPointParent"></param>
    public FSRoad(Transform roadPointParent)
    {
        this.roadPointParent = roadPointParent;

        FlyRoadParent = new GameObject("FlyFoad").transform;

        FlyRoadParent.SetParent(roadPointParent.parent);

        GenerateRoute();
    }

    /// <summary>
    /// 获取未被使用的随机飞行路线
    /// </summary>
    /// <returns></returns>
    public CurvySpline RemovalRecyclingRoad
    {
        get
        {
            // Returns null when every road is already in use, so callers must check for null.
            if (unusedRoads.Count <= 0)
            {
                return null;
            }

            // Random.Range with int arguments excludes the maximum. For example, with 4 unused
            // roads the index is 0 to 3.
            CurvySpline road = unusedRoads[UnityEngine.Random.Range(0, unusedRoads.Count)];

            unusedRoads.Remove(road);

            usedRoads.Add(road);

            return road;
        }
        set
        {
            // Any spline not taken from this pool, including one returned twice, throws.
            if (!usedRoads.Contains(value))
            {
                throw new Exception("该线路非我出,我拒绝回收");
            }

            // Refreshed before it goes back into the unused list.
            value.Refresh();

            usedRoads.Remove(value);

            unusedRoads.Add(value);
        }
    }

    /// <summary>
    /// 获取路径
    /// </summary>
    void GenerateRoute()
    {
        // GetComponentsInChildren includes the RoadLine transform itself, so the parent's position
        // becomes the first control point.
        List<Transform> roadPoint1 = roadPointParent.Find("RoadLine1").GetComponentsInChildren<Transform>().ToList();

        List<Transform> roadPoint2 = roadPointParent.Find("RoadLine2").GetComponentsInChildren<Transform>().ToList();

        List<Transform> roadPoint3 = roadPointParent.Find("RoadLine3").GetComponentsInChildren<Transform>().ToList();

        List<Transform> roadPoint4 = roadPointParent.Find("RoadLine4").GetComponentsInChildren<Transform>().ToList();

        List<List<Transform>> tmp = new List<List<Transform>>();

        tmp.Add(roadPoint1);

        tmp.Add(roadPoint2);

        tmp.Add(roadPoint3);

        tmp.Add(roadPoint4);



        List<List<Transform>> roadPoints = MathUtil.GetRandomList(tmp);

        for (int i = 0; i < roadPoints.Count; i++)
        {
            GameObject road = new GameObject("road");

            road.transform.SetParent(FlyRoadParent,false);

            CurvySpline roadSpline = road.AddComponent<CurvySpline>();

            for (int j = 0; j < roadPoints[i].Count; j++)
                roadSpline.Add(new Vector3[1] { roadPoints[i][j].transform.position });

            roadSpline.UsePooling = true;

            roadSpline.UseThreading = true;

            roadSpline.Interpolation = CurvyInterpolation.Bezier;

            unusedRoads.Add(roadSpline);
        }

        // Pushed to ResourceManager only after every position has been copied into the splines.
        ResourceManager.Instance.Push(roadPointParent.gameObject);
    }

    public  void OnDestroy()
    {
        unusedRoads.Clear();

        usedRoads.Clear();

        // Destroying the parent also removes every spline created under it.
        GameObject.Destroy(FlyRoadParent.gameObject);
    }
}
