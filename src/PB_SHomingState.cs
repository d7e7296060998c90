/*
 * Returns a standing enemy to its origin point. If the enemy is already within 1 unit of the
 * origin on the x–z plane at entry, it goes straight to Idle. Otherwise it walks there at speed
 * 3.5 with the homing animation. Each OnUpdate checks for the player first, handing over to Attack
 * or Chase. After arriving within 0.5 units, the enemy turns toward OriginPoint's rotation until
 * within 1 degree, then switches to Idle.
 */
using UnityEngine;

public class PB_SHomingState : IState
{
	private PB_StandEnemy mEnemy;
    private int posIndex = 0;
    /// <summary>
    /// Set only when entry decides to walk home, and read every OnUpdate.
    /// </summary>
    private Transform targetPoint;
    public PB_SHomingState(PB_StandEnemy enemy)
	{
		mEnemy = enemy;
	}
	public uint GetStateID()
	{
		return (uint)PB_StandEnemy.StateType.Homing;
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
        // Heights are zeroed so that only horizontal separation counts.
        Vector3 mePos = new Vector3(mEnemy.transform.position.x, 0, mEnemy.transform.position.z);
        Vector3 originPos = new Vector3(mEnemy.OriginPoint.position.x, 0, mEnemy.OriginPoint.position.z);
        // The entry threshold is 1 unit, looser than the 0.5 arrival test in OnUpdate.
        if (Vector3.Distance(mePos,originPos) < 1)
        {
            mEnemy.ComeState((uint)PB_StandEnemy.StateType.Idle);
        }
        else
        {
            mEnemy.Speed = 3.5f;
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Homing]);
            targetPoint = mEnemy.OriginPoint;
            mEnemy.NavToTarget(targetPoint);
            
        }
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
            if (DetectPlayer())
            {
                return;
            }
            //移动完成后。回到初始点.
            Vector2 targetPos = new Vector2(targetPoint.position.x, targetPoint.position.z);
            Vector2 mePos = new Vector2(mEnemy.transform.position.x, mEnemy.transform.position.z);
            float distance = Vector2.Distance(targetPos, mePos);
            // While arriving, OnUpdate keeps returning here each frame until the facing matches.
            if (distance <= 0.5f)
            {
                if (Vector3.Angle(mEnemy.transform.forward, mEnemy.OriginPoint.forward) > 1)
                {
                    // t = deltaTime × 2 eases toward the stored facing; below 1 degree of
                    // difference, the state hands over to Idle.
                    mEnemy.transform.rotation = Quaternion.Slerp(mEnemy.transform.rotation, mEnemy.OriginPoint.rotation, Time.deltaTime * 2);
                }
                else
                {
                    mEnemy.ComeState((uint)PB_StandEnemy.StateType.Idle);
                    return;
                }
            }
        }
        
        
    }

    //Found the player
    private bool DetectPlayer()
    {
        // Here the eye point is only 1 unit above the pivot, unlike the 4 used by the attack and
        // chase checks. The ray is limited to 100 units and ignores the EnemyMan layer.
        Vector3 start = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 1, mEnemy.transform.position.z);
        Vector3 end = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y + 1, mEnemy.GetTarget().position.z);
        Vector3 dir = end - start;
        RaycastHit hit;
        //If can ray the player,then change the state to fire state.
        if (Physics.Raycast(start, dir.normalized, out hit, 100, ~(1 << LayerMask.NameToLayer("EnemyMan"))))
        {
            if (hit.collider.CompareTag("Player"))
            {
                dir = new Vector3(dir.x, 0, dir.z);
                // The angle is taken from the head's forward against the flattened direction, and
                // must be under half of ViewRange.
                float angle = Vector3.Angle(mEnemy.head.forward, dir);
                if (angle < mEnemy.ViewRange/2 && angle > -mEnemy.ViewRange/2)
                {
                    //Reach the Attack Dis,then attack
                    if(Vector3.Distance(mEnemy.transform.position,mEnemy.GetTarget().position) < mEnemy.AttackDis)
                    {
                        mEnemy.ComeState((uint)PB_StandEnemy.StateType.Attack);
                    }
                    else
                    {
                        mEnemy.ComeState((uint)PB_StandEnemy.StateType.Chase);
                    }
                    return true;
                }
            }
        }
        return false;
    }
    
}
