/*
 * Keeps a standing enemy still until it spots the player. Entry from a previous state plays the
 * idle animation and stops movement. Each OnUpdate casts a ray from 4 units above the enemy toward
 * a point 1 unit above the player. If the ray's first hit is the player and lies within half of
 * ViewRange of the body's forward, the enemy switches to Attack when the head is within AttackDis,
 * or to Chase otherwise.
 */
using UnityEngine;

public class PB_SIdleState : IState
{
	private PB_StandEnemy mEnemy;
    private Transform target;
    public PB_SIdleState(PB_StandEnemy enemy)
	{
		mEnemy = enemy;
		target = enemy.GetTarget();
    }
	public uint GetStateID()
	{
		return (uint)PB_StandEnemy.StateType.Idle;
	}
	public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
	{
        // With no previous state, entry does nothing.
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
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Idle]);
        mEnemy.StopMove();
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
            Vector3 start = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 4, mEnemy.transform.position.z);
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
                    // Vector3.Angle is unsigned: with a ViewRange of 90, anything within 45
                    // degrees of forward counts.
                    if (angle < mEnemy.ViewRange / 2 &&  angle > -mEnemy.ViewRange / 2)
                    {
                        //找到玩家.检测距离，若距离小于攻击范围则攻击。否则追逐。
                        if (Vector3.Distance(mEnemy.head.position, mEnemy.GetTarget().position) < mEnemy.AttackDis)
                        {
                            mEnemy.ComeState((uint)PB_StandEnemy.StateType.Attack);
                        }
                        else
                        {
                            mEnemy.ComeState((uint)PB_StandEnemy.StateType.Chase);
                        }
                    }
                }
            }
        }
    }
}
