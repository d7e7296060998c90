/*
 * Runs the patrol state of a patrolling enemy. On entry it sets speed 3.5, plays the patrol
 * animation and sends the enemy toward the current patrol point. Each OnUpdate first looks for the
 * player and, if found, hands over to Attack or Chase. Otherwise, once the enemy is within 0.5
 * units of its point on the x–z plane, it moves on to the next point, wrapping back to the first
 * after the last.
 */
using System;
using UnityEngine;

public class PB_PatrolState : IState
{
	private PB_PatrolEnemy mEnemy;
    /// <summary>
    /// Index into PatrolPoints. It is kept between entries, so coming back to Patrol resumes at the
    /// last targeted point rather than the first.
    /// </summary>
    private int posIndex = 0;
    private Transform targetPoint;
    public PB_PatrolState(PB_PatrolEnemy enemy)
	{
		mEnemy = enemy;
	}
	public uint GetStateID()
	{
		return (uint)PB_PatrolEnemy.StateType.Patrol;
	}
	public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
	{
		OnEnterState();
	}
	private void OnEnterState()
	{
        mEnemy.Speed = 3.5f;
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Patrol]);
        // PatrolPoints needs at least one entry, because the current index is read directly on
        // entry.
        targetPoint = mEnemy.PatrolPoints[posIndex];
        mEnemy.NavToTarget(targetPoint);
    }
	
	public void OnFixedUpdate()
	{
	}

	public void OnLateUpdate()
	{
	}

	public void OnLeave(IState nextState, object param1, object param2)
	{
	}

	public void OnUpdate()
	{
        if (mEnemy.transform != null)
        {
            // When detection has already requested a state change, the waypoint check is skipped
            // for this frame.
            if (DetectPlayer())
            {
                return;
            }
            //移动完成后。移动到下一个目标点
            Vector2 targetPos = new Vector2(targetPoint.position.x, targetPoint.position.z);
            // Only x and z are compared, so a height difference between the enemy and the point
            // does not prevent arrival.
            Vector2 mePos = new Vector2(mEnemy.transform.position.x, mEnemy.transform.position.z);
            float distance = Vector2.Distance(targetPos, mePos);
            if (distance <= 0.5f)
            {
                posIndex++;
                // With three points the index runs 0, 1, 2, then 3 is reset to 0.
                if (posIndex >= mEnemy.PatrolPoints.Count)
                {
                    posIndex = 0;
                }

                targetPoint = mEnemy.PatrolPoints[posIndex];
                mEnemy.NavToTarget(targetPoint);
            }
        }


    }

    //Found the player
    private bool DetectPlayer()
    {
        // Both ends of the ray sit 1 unit above the pivots. No length or layer mask is passed, so
        // the first collider the ray meets decides.
        Vector3 start = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 1, mEnemy.transform.position.z);
        Vector3 end = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y + 1, mEnemy.GetTarget().position.z);
        Vector3 dir = end - start;
        RaycastHit hit;
        //If can ray the player,then change the state to fire state.
        if (Physics.Raycast(start, dir.normalized, out hit))
        {
            if (hit.collider.CompareTag("Player"))
            {
                dir = new Vector3(dir.x, 0, dir.z);
                float angle = Vector3.Angle(mEnemy.transform.forward, dir);
                // Vector3.Angle is unsigned, in degrees. With a ViewRange of 90, the player must
                // be within 45 degrees of the enemy's forward.
                if (angle < mEnemy.ViewRange / 2 && angle > -mEnemy.ViewRange / 2)
                {
                    //Reach the Attack Dis,then attack
                    if(Vector3.Distance(mEnemy.transform.position,mEnemy.GetTarget().position) < mEnemy.AttackDis)
                    {
                        mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Attack);
                    }
                    else
                    {
                        mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Chase);
                    }
                    return true;
                }
            }
        }
        return false;
    }
    
}
