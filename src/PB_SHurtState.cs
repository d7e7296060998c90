/*
 * Runs the hurt state of a standing enemy. Entry from a previous state plays the hurt animation,
 * sets isDamaging and starts a coroutine that clears the flag after the clip's length, or on
 * animComplete when the length is 0. While the flag is set, OnUpdate does nothing. Afterward, a
 * line-of-sight test and the distance choose Attack, Chase or Homing.
 */
using System.Collections;
using UnityEngine;

public class PB_SHurtState : IState
{

	private PB_StandEnemy mEnemy;

    /// <summary>
    /// Holds off every transition out of Hurt until the hurt animation has finished.
    /// </summary>
    private bool isDamaging;
	public PB_SHurtState(PB_StandEnemy enemy)
	{
		mEnemy = enemy;
	}
	public uint GetStateID()
	{
		return (uint)PB_StandEnemy.StateType.Hurt;
	}
	public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
	{
		if (preState != null)
		{
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Hurt]);
            isDamaging = true;
            mEnemy.StartCoroutine(BeAttack());
        }
		else
		{

		}
	}

    private void DD()
    {
        // Removes itself so it runs once per hit.
        mEnemy.animComplete -= DD;
        isDamaging = false;
    }

    private IEnumerator BeAttack()
    {
        yield return new WaitForEndOfFrame();
        float delay = mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Hurt]);
        // When the reported length is 0, the state waits for the enemy's animComplete event
        // instead of a timer.
        if (delay == 0)
        {
            mEnemy.animComplete += DD;
        }
        else
        {
            yield return new WaitForSeconds(delay);
            isDamaging = false;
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
        // The target must exist before its position is read below.
        if (mEnemy.GetTarget() != null && !isDamaging)
        {
            //Check is player,then change the state
            float distance = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);

            if (DetectPlayer())
            {
                // Inclusive at AttackDis, matching the attack state's own test.
                if (distance <= mEnemy.AttackDis)
                {
                    mEnemy.ComeState((uint)PB_StandEnemy.StateType.Attack);
                }
                else
                {
                    mEnemy.ComeState((uint)PB_StandEnemy.StateType.Chase);
                }
            }
            else
            {
                mEnemy.ComeState((uint)PB_StandEnemy.StateType.Homing);
            }
        }
	}

    //Found the player
    private bool DetectPlayer()
    {
        // The ray runs from 4 units above the enemy to the player's pivot, limited to 100 units
        // and ignoring the EnemyMan layer.
        Vector3 start = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 4, mEnemy.transform.position.z);
        Vector3 end = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y, mEnemy.GetTarget().position.z);
        Vector3 dir = end - start;
        RaycastHit hit;
        //If can ray the player,then change the state to fire state.
        if (Physics.Raycast(start, dir.normalized, out hit, 100, ~(1 << LayerMask.NameToLayer("EnemyMan"))))
        {
            // A hit on a collider tagged Player yields true.
            if (hit.collider.CompareTag("Player"))
            {
                dir = new Vector3(dir.x, 0, dir.z);
                Vector3 head = new Vector3(mEnemy.head.forward.x, 0, mEnemy.head.forward.z);
                float angle = Vector3.Angle(head, dir);
                if (angle < mEnemy.ViewRange / 2 && angle > -mEnemy.ViewRange / 2)
                {
                    return true;
                }
                return true;
            }
        }
        return false;
        
    }
}
