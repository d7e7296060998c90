/*
 * Holds a NavMeshAgent, fetched the first time a navigation call needs it, and sets its
 * destination. SetBear records the object's position at that moment, a bear transform and two
 * distances. The public entry point is NavToTank; NavToGhost is private.
 */
using UnityEngine;
using UnityEngine.AI;  



public class PolarMonsterNavigation : MonoBehaviour
{
	private NavMeshAgent navMeshAgent;

	private Transform mBear;

    private Vector3 mBearPos = new Vector3(0, 0, 0);
    private Vector3 mGhostPos = new Vector3(0, 0, 0);

    private float mGhostDisBear = 0;
    private float mBearDisBear = 0;

    private bool isNav = false;

    void Update ()
    {
	}

	public void SetBear(Transform bear,float ghostDisBear,float bearDisBear){
        // Captures the position at call time, not at spawn.
        mGhostPos = transform.position;
        mBear = bear;
		mGhostDisBear = ghostDisBear;
		mBearDisBear = bearDisBear;
	}

	public void NavToTank(Vector3 pos)  
	{  
		// The agent is cached on the first call; later calls reuse it.
		if (navMeshAgent == null){
			navMeshAgent = transform.GetComponent<NavMeshAgent>();  
			navMeshAgent.destination = pos;
		}else{
			navMeshAgent.destination = pos;
		}

	} 

	private void NavToGhost(Vector3 pos)  
	{  
		if (navMeshAgent == null){
			navMeshAgent = transform.GetComponent<NavMeshAgent>();  
			navMeshAgent.destination = pos;
		}else{
			navMeshAgent.destination = pos;
		}

	}
}
