/*
 * Three Unity components. In edit mode, the builder re-runs a WaypointRenderer's and a
 * TrackManager's setup and update calls every frame. The delay component invokes a recycle
 * callback on its object a fixed time after each enable. The camera eases toward a point above and
 * behind a target while facing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class WaypointeRendererBuilder : MonoBehaviour {
   WaypointRenderer waypointRenderer;
   TrackManager trackManager;
   void Update ()
    {
        // The first frame only caches the component, so drawing starts on the next frame.
        if(!waypointRenderer)
        {
            waypointRenderer = GetComponent<WaypointRenderer>();
        }
        else
        {
            waypointRenderer.FindLineRenderer();
            waypointRenderer.InitalizeLists();
            waypointRenderer.FindChildrenAndWaypointAnchors();
            waypointRenderer.DrawQuadraticCurve();
        }
        if(!trackManager)
        {
            // If no object carries this tag, GetComponent is called on null and throws.
            trackManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<TrackManager>();
        }
        else
        {
            trackManager.FindWayPoints();
            trackManager.LightRangeUpdate();
            trackManager.WaypointSoundLevel();
        }
    }
    void OnDisable()
    {
        gameObject.GetComponent<WaypointeRendererBuilder>().enabled = true;
    }

}
/// <summary>
/// 粒子回收的工具js
/// </summary>
public class Ef_RecycleDelay : MonoBehaviour
{
    //委托所有的回收延迟粒子特效到一个脚本    
    public delegate void DelegateRecycle(GameObject obj);
    public float delay = 1;

    public WaitForSeconds wait;
    public DelegateRecycle recycle;
    void OnEnable()
    {
        // The wait is built once and reused, so later changes to delay are ignored.
        if (wait == null)
        {
            wait = new WaitForSeconds(delay);
        }
        //执行回收      
        StartCoroutine(DelayReccle());
    }

    IEnumerator DelayReccle()
    {
        yield return wait;
        //执行回收        
        if (recycle != null)
        {
            // The callback receives this object; if none is assigned, nothing happens.
            recycle(gameObject);
        }
    }
}
public class CameraFollow : MonoBehaviour
{
    Transform mTarget;
    float mDistanceUp = 5;
    float mDistanceAway = 5;
    float mSmooth = 2;
    float camDepthSmooth = 2;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void SetTarget(Transform target, float distanceAway, float distanceUp, float smooth)
    {
        mTarget = target;
        mDistanceAway = distanceAway;
        mDistanceUp = distanceUp;
        mSmooth = smooth;
    }
    /// <summary>
    /// SetTarget must run first, or mTarget is null here.
    /// </summary>
    void LateUpdate()
    {
        //取得目标位置，向上偏移并向后偏移
        Vector3 targetPosition = mTarget.position + Vector3.up * mDistanceUp - mTarget.forward * mDistanceAway;
        //将位置信息值缓慢变成实际的位置值
        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * mSmooth);
        //将相机坐标系朝向对准目标坐标
        transform.LookAt(mTarget.position);
    }

}
