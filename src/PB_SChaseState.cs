/*
 * Runs the chase state of a standing enemy. Entry sets speed 6, plays the chase animation, sends
 * the enemy toward the player and resets the chase timer. For the first ChaseTime seconds the
 * state only watches for attack range. After that it also requires a line of sight within the view
 * cone, or it switches to Homing. Any update that does not switch re-issues navigation to the
 * player's current position.
 */
using UnityEngine;

public class PB_SChaseState : IState
{

	private PB_StandEnemy mEnemy;

    /// <summary>
    /// Seconds spent in this chase, compared with the enemy's ChaseTime.
    /// </summary>
    private float chaseTime;
	
	public PB_SChaseState(PB_StandEnemy enemy)
	{
		mEnemy = enemy;
	}
    public uint GetStateID()
    {
        return (uint)PB_StandEnemy.StateType.Chase;
    }
    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
	{
		if (preState != null)
		{
			OnEnterState();
		}
		else
		{

		}
	}
	private void OnEnterState()
	{
        mEnemy.Speed = 6;
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Chase]);
        mEnemy.NavToTarget(mEnemy.GetTarget());
        chaseTime = 0;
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
            float distance = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);
            // For example, with a ChaseTime of 3, the chase continues for 3 seconds even if the
            // player is out of sight.
            if (chaseTime <= mEnemy.ChaseTime)
            {
                chaseTime += Time.deltaTime;
                if (distance <= mEnemy.AttackDis)
                {
                    mEnemy.ComeState((uint)PB_StandEnemy.StateType.Attack);
                    return;
                }
            }
            else
            {
                if (!DetectPlayer())
                {
                    mEnemy.ComeState((uint)PB_StandEnemy.StateType.Homing);
                    return;
                }
                if (distance <= mEnemy.AttackDis)
                {
                    mEnemy.ComeState((uint)PB_StandEnemy.StateType.Attack);
                    return;
                }
            }
            // Reached only when no transition happened, so the path follows a moving player each
            // frame.
            mEnemy.NavToTarget(mEnemy.GetTarget());

        }
    }


    //Found the player
    private bool DetectPlayer()
    {
        // The ray runs from 4 units above the enemy to the player's pivot, with no +1 offset here.
        // It is limited to 100 units and ignores the EnemyMan layer.
        Vector3 start = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 4, mEnemy.transform.position.z);
        Vector3 end = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y, mEnemy.GetTarget().position.z);
        Vector3 dir = end - start;
        // DrawLine shows the ray only in the editor's Scene view.
        Debug.DrawLine(start, end);
        RaycastHit hit;
        //If can ray the player,then change the state to fire state.
        if (Physics.Raycast(start, dir.normalized, out hit, 100, ~(1 << LayerMask.NameToLayer("EnemyMan"))))
        {

            if (hit.collider.CompareTag("Player"))
            {
                dir = new Vector3(dir.x, 0, dir.z);
                // The view angle is measured from the head's forward, not the body's, against a
                // flattened direction.
                float angle = Vector3.Angle(mEnemy.head.forward, dir);
                if (angle < mEnemy.ViewRange / 2 && angle > -mEnemy.ViewRange / 2)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
