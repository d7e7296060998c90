/*
 * Adds the assigned NavMeshData to the navigation system at tra's position and rotation on Start.
 * RemoveNavMeshData takes that instance out again.
 */
using UnityEngine;
using UnityEngine.AI;

public class SceneNav : MonoBehaviour
{
    /// <summary>
    /// 交互式的NavMeshData对象
    /// </summary>
    public NavMeshData navMeshData;

    /// <summary>
    /// 把交互数据放到的地方
    /// </summary>
    public Transform tra;

    private NavMeshDataInstance mInstance;
    private NavMeshAgent navMeshAgent;

    void Start()
    {
        navMeshAgent = gameObject.GetComponent<NavMeshAgent>();//获取NavMeshAgent组件
        if (navMeshData != null)
        {
            // Without navMeshData no instance is added, and mInstance stays default.
            mInstance = NavMesh.AddNavMeshData(navMeshData, tra.position, tra.rotation);
        }
    }

    public void RemoveNavMeshData()
    {
        NavMesh.RemoveNavMeshData(mInstance);
    }

    void Update()
    {


    }


}
