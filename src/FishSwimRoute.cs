/*
 * Builds a set of closed Bezier swim routes from three groups of marker transforms and lends them
 * out at random. The constructor finds the "SwimRoutePoint" group, makes a "SwimRoute" container
 * beside the passed transform and runs GenerateRandomRoute. That method chains points from the
 * three groups into CurvySpline objects, then destroys the marker objects, since each spline has
 * already copied their positions. Routes start in unusedRoads. The RemovalRecyclingRoad getter
 * moves one to usedRoads, and its setter moves it back. OnDestroy empties both lists and destroys
 * the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Platform.Scripts.Platform.Utils;
using DG.Tweening;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// 鱼游动类
/// </summary>
public class FishSwimRoute : MonoBehaviour
{
    private Transform roadPointParent;
    private Transform SwimRoutePartent;
    private List<CurvySpline> unusedRoads = new List<CurvySpline>();//未使用的鱼路线
    private List<CurvySpline> usedRoads = new List<CurvySpline>();//使用过的路线集合

    public FishSwimRoute(Transform roadPointParent)
    {
        this.roadPointParent = roadPointParent.Find("SwimRoutePoint");
        SwimRoutePartent = new GameObject("SwimRoute").transform;
        // This uses the constructor parameter, not the field set above, so the container becomes a
        // sibling of the passed transform.
        SwimRoutePartent.SetParent(roadPointParent.parent);

        GenerateRandomRoute();
    }

    /// <summary>
    /// 找回或者回收路线
    /// </summary>
    public CurvySpline RemovalRecyclingRoad
    {
        get
        {
            // Returns null when every route is out, so callers must check before use.
            if (unusedRoads.Count <= 0)
            {
                return null;
            }

            var index = UnityEngine.Random.Range(0, unusedRoads.Count);

            var line = unusedRoads[index];
            unusedRoads.Remove(line);
            usedRoads.Add(line);
            return line;
        }
        set
        {
            // Only a route handed out by the getter and not yet returned is accepted; returning
            // the same route twice throws on the second call.
            if (!usedRoads.Contains(value))
            {
                throw new Exception("该线路非我出,我拒绝回收");
            }

            usedRoads.Remove(value);
            unusedRoads.Add(value);
        }
    }

    public int Availablelines
    {
        get { return unusedRoads.Count; }
    }

        /// <summary>
    /// 生成随机路线
    /// </summary>
    void GenerateRandomRoute()
    {
        var roadTop =
            roadPointParent.Find("roadTop").GetComponentsInChildren<Transform>()
                .ToList();                        // 获得​​头部所有孩子们标识
        // GetComponentsInChildren lists the group's own transform first, so index 0 is dropped to
        // leave only the marker points.
        roadTop.RemoveAt(0);
        var roadMiddle =
            roadPointParent.Find("roadMiddle")
                .GetComponentsInChildren<Transform>()
                .ToList();                        // 获得​​胸孩子们的所有标识
        roadMiddle.RemoveAt(0);
        var roadBottom =
            roadPointParent.Find("roadBottom")
                .GetComponentsInChildren<Transform>()
                .ToList(); // 获得​​尾部所有孩子们标识
        roadBottom.RemoveAt(0);

        var allList = new List<List<Transform>>() { roadTop, roadMiddle, roadBottom };
        var randomList = MathUtil.GetRandomList(allList);

        int cou = 0;
        int value = 20;
        // Generation stops as soon as any group runs out of points.
        while (randomList[0].Count > 0 && randomList[1].Count > 0 && randomList[2].Count > 0)
        {
            cou++;
            var road = new GameObject("route");
            road.transform.SetParent(SwimRoutePartent, false);
            var cs = road.AddComponent<CurvySpline>();//添加路线

            for (int i = 0; i < randomList.Count; i++)
            {
                // After the first group, the spline is joined to the next group at the point
                // nearest its current last control point.
                if (i != 0) //每一条路线以上一条最后的一个点为起始点之间连
                {
                    var ControlPoint = cs.ControlPoints[cs.ControlPoints.Count - 1].localPosition;
                    var nextPoint = GetShortestDistance(ControlPoint, randomList[i]);
                    cs.Add(nextPoint.localPosition);

                    // Only from the 28th route on are points removed from their groups, so the
                    // first 27 routes may share points, and only later routes shrink the groups
                    // toward the loop's exit.
                    if (cou >= 28)
                    {
                        randomList[i].Remove(nextPoint); //删除重复的点
                    }
                }

                // The value is clamped and never raised again: if it starts at 20 and a group has
                // 12 points, this and every later group take 12 points.
                value = randomList[i].Count >= value ? value : randomList[i].Count; // 每一个层最小数量
                for (int j = 0; j < value; j++)
                {
                    // The integer Range excludes its upper bound, so indices run from 0 to Count -
                    // 2; with one point left, Range(0, 0) yields 0.
                    var index = UnityEngine.Random.Range(0, randomList[i].Count - 1);  // 随机点
                    cs.Add(randomList[i][index].localPosition);
                    if (cou >= 28)
                    {
                        randomList[i].RemoveAt(index); //删除重复的点
                    }
                }
            }

            cs.Closed = true;
            cs.UsePooling = true;
            cs.UseThreading = true;
            cs.Interpolation = CurvyInterpolation.Bezier;
            cs.Orientation = CurvyOrientation.Static;
            cs.ShowGizmos = false;

            unusedRoads.Add(cs);

            randomList = MathUtil.GetRandomList(randomList);
        }


        UnityEngine.Object.Destroy(roadPointParent.gameObject);
    }

    /// <summary>
    /// 获取当前坐标最近的点
    /// </summary>
    /// <param name="lPos"></param>
    /// <param name="alltf"></param>
    /// <returns></returns>
    private Transform GetShortestDistance(Vector3 lPos, List<Transform> alltf)
    {
        // Points lying exactly at lPos are skipped; if every point is skipped, the first point is
        // returned.
        var x = alltf[0];
        var shortest = float.MaxValue;
        for (int j = 0; j < alltf.Count; j++)
        {
            if (lPos == alltf[j].localPosition)
            {
                continue;
            }

            var d1 = Vector3.Distance(lPos, alltf[j].localPosition);

            if (d1 < shortest)
            {
                shortest = d1;
                x = alltf[j];
            }
        }

        return x;
    }
    public  void OnDestroy()
    {
        unusedRoads.Clear();
        usedRoads.Clear();

        if (SwimRoutePartent)
        {
            Destroy(SwimRoutePartent.gameObject);
        }
    }

}
