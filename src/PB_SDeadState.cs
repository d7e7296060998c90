/*
 * Runs the death state of a standing enemy. Entry stops movement, plays the death animation and
 * starts a coroutine on the enemy. After the frame ends, the coroutine reads the clip length. If
 * the length is nonzero, it waits that long and then sends DESTROY_ENEMY. If it is 0, it
 * subscribes DD to animComplete, which sends the same notification.
 */
using System.Collections;
using UnityEngine;

public class PB_SDeadState : IState
{

	private PB_StandEnemy mEnemy;

    private bool isDeading;

    public PB_SDeadState(PB_StandEnemy enemy)
	{
		mEnemy = enemy;
	}
    public uint GetStateID()
    {
        return (uint)PB_StandEnemy.StateType.Dead;
    }
    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
	{
        mEnemy.StopMove();
        if (preState != null)
		{
			mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Dead]);
            isDeading = true;
            // The coroutine is hosted by the enemy MonoBehaviour, since this state object is not
            // one.
            mEnemy.StartCoroutine(Dead());
        }
		else
        {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Dead]);
            isDeading = true;
            mEnemy.StartCoroutine(Dead());
        }
    }
    public void OnLeave(IState nextState, object param1, object param2)
	{

	}

	public void OnUpdate()
	{
	}
	

	public void OnFixedUpdate()
	{
	}

	public void OnLateUpdate()
	{
	}

    private void DD()
    {
        // Unsubscribing first means a later completion event cannot send a second destroy.
        mEnemy.animComplete -= DD;
        isDeading = false;
        Facadex.Instance.SendNotification("DESTROY_ENEMY", mEnemy.gameObject);
    }
    private IEnumerator Dead()
    {
        // Waiting for the end of the frame puts the length query after the frame in which
        // PlayAnimation ran.
        yield return new WaitForEndOfFrame();
        float delay = mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Dead]);
        if (delay == 0)
        {
            mEnemy.animComplete += DD;
        }
        else
        {
            yield return new WaitForSeconds(delay);
            Facadex.Instance.SendNotification("DESTROY_ENEMY", mEnemy.gameObject);
        }
    }
}
