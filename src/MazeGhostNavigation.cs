/*
 * Makes a ghost chase a target with a NavMeshAgent. SetBear stores the target, the ghost's home
 * position and two distances. Update starts a chase when the target comes within the first
 * distance of the ghost, and re-aims when the target has moved more than the second distance since
 * the last aim. It sends the ghost home once the target is farther than the first distance from
 * home.
 */
using UnityEngine;
using UnityEngine.AI;

public class MazeGhostNavigation : MonoBehaviour
{

    private NavMeshAgent navMeshAgent;

    private Transform mBear;
    private float mGhostDisBear;
    private float mBearDisBear;
    private Vector3 mBearPos = new Vector3(0, 0, 0);
    private Vector3 mGhostPos = new Vector3(0, 0, 0);
    private bool isNav;

    /// <summary>
    /// The home check runs first, so a target beyond range of home ends the chase even when it is
    /// right beside the ghost.
    /// </summary>
    void Update()
    {
        //如果鬼追击小熊，当距离大于现格的时候
        if (mBear != null && Vector3.Distance(mBear.position, mGhostPos) > mGhostDisBear)
        {


            if (isNav)
            {
                isNav = false;
                NavToGhost(mGhostPos);
            }
            return;
        }

        //设置为开始追击小熊
        if ((mBear != null) && Vector3.Distance(mBear.position, this.transform.position) < mGhostDisBear && (!isNav))
        {

            //设置开始追击条件
            isNav = true;
            mBearPos = mBear.position;
            NavToBear(mBear.position);
            // The sound plays once each time a chase starts, not on re-aims.
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("GHOST_EFFECT"));
        }

        //如果已经开始追击状态，而且小熊距离原始位置大于给定的小熊移动最大距离
        if (mBear != null && Vector3.Distance(mBearPos, mBear.position) > mBearDisBear && isNav)
        {
            //存储距离小于的最大距离
            mBearPos = mBear.position;
            NavToBear(mBear.position);
        }
    }

    public void SetBear(Transform bear, float ghostDisBear, float bearDisBear)
    {
        mGhostPos = transform.position;
        mBear = bear;
        mGhostDisBear = ghostDisBear;
        mBearDisBear = bearDisBear;
    }

    /// <summary>
    /// The agent is looked up on first use, so SetBear need not run after the component exists.
    /// </summary>
    private void NavToBear(Vector3 pos)
    {
        if (navMeshAgent == null)
        {
            navMeshAgent = transform.GetComponent<NavMeshAgent>();
            navMeshAgent.destination = pos;
        }
        else
        {
            navMeshAgent.destination = pos;
        }
    }

    private void NavToGhost(Vector3 pos)
    {
        if (navMeshAgent == null)
        {
            navMeshAgent = transform.GetComponent<NavMeshAgent>();
            navMeshAgent.destination = pos;
        }
        else
        {
            navMeshAgent.destination = pos;
        }
    }
}
