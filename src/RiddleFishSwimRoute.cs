/*
 * Builds a pool of closed Bezier swim routes from marker points in three bands (top, middle,
 * bottom) and hands them out at random. The constructor generates every route at once and destroys
 * the markers. RemovalRecyclingRoad then moves routes between the unused and used lists: reading
 * takes a route and writing returns it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;
using Assets.Platform.Scripts.Platform.Utils;

public class RiddleFishSwimRoute : MonoBehaviour
{
	private List<CurvySpline> unusedRoads = new List<CurvySpline>();
	private List<CurvySpline> usedRoads = new List<CurvySpline>();

	private Transform roadPointParent;
	private Transform SwimRoutePartent;

	/// <summary>
	/// Reading picks a random unused route and marks it used, or returns null when none are left.
	/// Writing accepts only a route currently marked used and throws otherwise, so a route cannot
	/// be returned twice.
	/// </summary>
	public CurvySpline RemovalRecyclingRoad
	{
		get
		{
			if (unusedRoads.Count <= 0)
			{
				Debug.Log("路线不够用！");
				return null;
			}
			var result = unusedRoads[UnityEngine.Random.Range(0, unusedRoads.Count)];
			unusedRoads.Remove(result);
			usedRoads.Add(result);
			return result;
		}
		set
		{
			if (!usedRoads.Contains(value))
			{
				throw new Exception("该线路非我出,我拒绝回收");
			}
			usedRoads.Remove(value);
			unusedRoads.Add(value);
			Debug.Log ("当前路线有：" + unusedRoads.Count);
		}
	}

	/// <summary>
	/// 可用路线数
	/// </summary>
	public int Availablelines
	{
		get { return unusedRoads.Count; }
	}

	/// <summary>
	/// 生产随机路线
	/// </summary>
	void GenerateRandomRoute()
	{
		// GetComponentsInChildren includes the band's own transform as the first element, which
		// RemoveAt(0) drops, leaving only the marker points.
		var roadTops = roadPointParent.Find("roadTop").GetComponentsInChildren<Transform>().ToList();
		roadTops.RemoveAt(0);

		var roadMiddles = roadPointParent.Find("roadMiddle").GetComponentsInChildren<Transform>().ToList();
		roadMiddles.RemoveAt(0);

		var roadBottoms = roadPointParent.Find("roadBottom").GetComponentsInChildren<Transform>().ToList();
		roadBottoms.RemoveAt(0);

		List<List<Transform>> alltransform;
		List<List<Transform>> waitList = new List<List<Transform>>();
		waitList.Add(roadTops);
		waitList.Add(roadMiddles);
		waitList.Add(roadBottoms);
		// Band order comes from MathUtil.GetRandomList and is recomputed after each route.
		alltransform = MathUtil.GetRandomList(waitList);
		int i = 0, RoutePoint = 20; ;
		// Routes keep being built until any band runs out of points.
		while (alltransform[0].Count > 0 && alltransform[1].Count > 0 && alltransform[2].Count > 0)
		{
			i++;
			GameObject routeObj = new GameObject("route");
			routeObj.transform.SetParent(SwimRoutePartent, false);
			CurvySpline route = routeObj.AddComponent<CurvySpline>();
			
			for (int j = 0; j < alltransform.Count; j++)
			{

				if (j != 0)
				{
					// A band after the first is entered at its point nearest to the last point
					// added, which links the bands smoothly.
					Vector3 lPos = route.ControlPoints[route.ControlPoints.Count - 1].localPosition;
					Transform gameObject = GetShortestDistance(lPos, alltransform[j]);
					route.Add(gameObject.localPosition);
					// Points are removed from the bands only from the 28th route on; earlier
					// routes draw from the full bands, so the loop can only end once removal
					// begins.
					if (i >= 28){
						alltransform[j].Remove (gameObject);
					}
				}
				// Caps the random points per band at 20. Once a band shrinks below that, the cap
				// drops to the band's size and never grows back, for example 20 → 7 when a band
				// holds 7 points.
				RoutePoint = alltransform[j].Count >= RoutePoint ? RoutePoint : alltransform[j].Count;
				for (int k = 0; k < RoutePoint; k++)
				{
					
					int index = UnityEngine.Random.Range(0, alltransform[j].Count - 1);
					route.Add(alltransform[j][index].localPosition);
					if (i >= 28){
						alltransform[j].RemoveAt(index);
					}
				}
			}
			// Each route is a closed loop, so a fish can follow it repeatedly.
			route.Closed = true;
			route.UsePooling = true;
			route.UseThreading = true;
			route.Interpolation = CurvyInterpolation.Bezier;
			route.Orientation = CurvyOrientation.Static;
			route.ShowGizmos = false;
			unusedRoads.Add(route);
			alltransform = MathUtil.GetRandomList(alltransform);
		}


		// The marker points are no longer needed once the routes hold copies of their positions.
		GameObject.Destroy(roadPointParent.gameObject);
	}

	/// <summary>
	/// 获取到当前点最近的下一个点
	/// </summary>
	/// <param name="lPos">当前点坐标</param>
	/// <param name="alltf">候选点</param>
	/// <returns></returns>
	Transform GetShortestDistance(Vector3 lPos, List<Transform> alltf)
	{
		
		// Points at exactly the current position are skipped. If every point coincides with it,
		// the first candidate is returned.
		Transform transform = alltf[0];
		float minDis = float.MaxValue;
		for (int i = 0; i < alltf.Count; i++)
		{
			if (lPos == alltf[i].localPosition)
			{
				continue;
			}

			float dis = Mathf.Abs(Vector3.Distance(lPos, alltf[i].localPosition));
			if (dis < minDis)
			{
				minDis = dis;
				transform = alltf[i];
			}
		}


		return transform;
	}


	public void OnDestroy()
	{
		unusedRoads.Clear();
		usedRoads.Clear();
		if (SwimRoutePartent) GameObject.Destroy(SwimRoutePartent.gameObject);
	}

	/// <summary>
	/// Route generation happens immediately, so the pool is full as soon as the object is built.
	/// </summary>
	public RiddleFishSwimRoute(Transform roadPointParent)
	{
		this.roadPointParent = roadPointParent.Find("SwimRoutePoint");
		SwimRoutePartent = new GameObject("SwimRoute").transform;
		SwimRoutePartent.SetParent(roadPointParent.parent);
		GenerateRandomRoute();
	}
}
