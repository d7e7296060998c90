/*
 * Builds closed Bezier splines from marker points under a road-point parent and hands them out as
 * flight routes. The constructor reads the level board, generates every route and then pushes the
 * marker parent to the pool. The RemovalRecyclingRoad getter lends a random unused route, and its
 * setter takes one back, throwing for a route it never lent. OnDestroy empties both lists and
 * destroys the object holding the routes.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Platform.Scripts.Platform.Utils;
using FluffyUnderware.Curvy;
using UnityEngine;

public class PlaneFlyRoad
{
    private Transform roadPointParent;
    private Transform FlyRoadParent;

    private PFProxy pfProxy;
    private PFProxy.Board board;
    private List<CurvySpline> unusedRoads = new List<CurvySpline>();
    private List<CurvySpline> usedRoads = new List<CurvySpline>();

    public PlaneFlyRoad(Transform roadPointParent)
    {
        this.roadPointParent = roadPointParent;
        FlyRoadParent = new GameObject("FlyFoad").transform;
        FlyRoadParent.SetParent(roadPointParent.parent);
        pfProxy = Facadex.Instance.RetrieveProxy("PF_PROXY") as PFProxy;
        board = pfProxy.LevelBoard;
        GenerateRandomRoute();
    }

    public CurvySpline RemovalRecyclingRoad
    {
        get
        {
            if (unusedRoads.Count <= 0)
            {
                return null;
            }
            var recyclingRoad = unusedRoads[Random.Range(0, unusedRoads.Count)];
            unusedRoads.Remove(recyclingRoad);
            usedRoads.Add(recyclingRoad);
            return recyclingRoad;
        }
        set
        {
            if (!usedRoads.Contains(value))
            {
                throw new System.Exception("该线路非我出,我拒绝回收");
            }
            usedRoads.Remove(value);
            unusedRoads.Add(value);
        }
    }
    public int Availablelines
    {
        get
        {
            return unusedRoads.Count;
        }
    }

    private void GenerateRandomRoute()
    {
        var topLists = Enumerable.ToList(roadPointParent.Find("roadTop").GetComponentsInChildren<Transform>());
        // GetComponentsInChildren returns the parent's own Transform first, so index 0 is dropped
        // to keep only the child markers.
        topLists.RemoveAt(0);
        var middleLists = Enumerable.ToList(roadPointParent.Find("roadMiddle").GetComponentsInChildren<Transform>());
        middleLists.RemoveAt(0);
        var bottomLists = Enumerable.ToList(roadPointParent.Find("roadBottom").GetComponentsInChildren<Transform>());
        bottomLists.RemoveAt(0);
        // Levels above 3 add the extra ForMax markers to each of the three bands.
        if (board.levelId > 3)
        {
            var topHighLists = Enumerable.ToList(roadPointParent.Find("roadTopForMax").GetComponentsInChildren<Transform>());
            topHighLists.RemoveAt(0);
            var middleHighLists = Enumerable.ToList(roadPointParent.Find("roadMiddleForMax").GetComponentsInChildren<Transform>());
            middleHighLists.RemoveAt(0);
            var bottoHighmLists = Enumerable.ToList(roadPointParent.Find("roadBottomForMax").GetComponentsInChildren<Transform>());
            bottoHighmLists.RemoveAt(0);
            topLists.AddRange(topHighLists);
            middleLists.AddRange(middleHighLists);
            bottomLists.AddRange(bottoHighmLists);
        }



        List<List<Transform>> lists = new List<List<Transform>>();
        lists.Add(topLists);
        lists.Add(middleLists);
        lists.Add(bottomLists);
        // A route visits the three lists in the order randoms holds them, and randoms goes through
        // GetRandomList again after every route.
        var randoms = MathUtil.GetRandomList(lists);
        int length = 0;
        var pointCount = 20;
        // Routes are built until some band runs out of points. Points are removed only from the
        // tenth route on, so the first nine routes draw from the full sets.
        while (randoms[0].Count > 0 && randoms[1].Count > 0 && randoms[2].Count > 0)
        {
            length++;

            var road = new GameObject("road");
            road.transform.SetParent(FlyRoadParent, false);
            CurvySpline c=road.AddComponent<CurvySpline>();
            for (var i = 0; i < randoms.Count; i++)
            {
                if (i != 0)
                {
                    // From the second band on, the route first steps to the point nearest the last
                    // control point added, which keeps the jump between bands short.
                    var localPos = c.ControlPoints[c.ControlPoints.Count-1].localPosition;
                    var closestPoint = GetShortestDistance(localPos,randoms[i]);
                    c.Add(new Vector3[] { closestPoint.localPosition});
                    if(length >= 10)
                    {
                        randoms[i].Remove(closestPoint);
                    }
                }
                // pointCount never grows: it is capped by each band's current size and carries
                // that cap into later bands and routes, for example 20 becomes 12 once a band
                // holds 12.
                pointCount = randoms[i].Count >= pointCount ? pointCount : randoms[i].Count;
                for (var j = 0; j < pointCount; j++)
                {
                    // With int arguments the upper bound is exclusive, so index runs from 0 to
                    // Count-2, or is 0 when Count is 1.
                    int index = Random.Range(0, randoms[i].Count-1);
                    c.Add(new Vector3[] { randoms[i][index].localPosition });
                    if (length >= 10)
                    {
                        randoms[i].RemoveAt(index);
                    }
                }
            }
            c.Closed = true;
            c.UsePooling = true;
            c.UseThreading = true;
            c.Interpolation = CurvyInterpolation.Bezier;
            c.ShowGizmos = false;
            unusedRoads.Add(c);
            randoms = MathUtil.GetRandomList(randoms);
        }
        // The marker parent is not used again by this class, so it goes back to the pool once the
        // routes exist.
        ResourceManager.Instance.Push(roadPointParent.gameObject);
    }

    private Transform GetShortestDistance(Vector3 lPos, List<Transform> alltf)
    {
        // Points at exactly the same position are skipped; if every point matches, the first point
        // is returned.
        Transform closestPoint = alltf[0];
        float shortestDistance = float.MaxValue;
        for (int i = 0; i < alltf.Count; i++)
        {
            if(lPos == alltf[i].localPosition)
            {
                continue;
            }
            var currentDistance = Mathf.Abs(Vector3.Distance(lPos, alltf[i].localPosition));
            if (currentDistance < shortestDistance)
            {
                shortestDistance = currentDistance;
                closestPoint = alltf[i];
            }
        }
        return closestPoint;
    }

    public void OnDestroy()
    {
        unusedRoads.Clear();
        usedRoads.Clear();
        if (FlyRoadParent)
        {
            GameObject.Destroy(FlyRoadParent.gameObject);
        }
    }
}
