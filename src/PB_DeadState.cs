/*
 * Handles a guard's death. On entering, the guard stops and plays its death animation. A coroutine
 * on the guard sends DESTROY_ENEMY with the guard's GameObject once the animation is over. A
 * positive running time from GetRunTimeAni is waited out, while zero defers to the guard's
 * animComplete event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PB_DeadState : IState
{
    private PB_PatrolEnemy mEnemy;
    private bool isDeading;

    public PB_DeadState(PB_PatrolEnemy enemy)
    {
        mEnemy = enemy;
    }
    public uint GetStateID()
    {
        return (uint)PB_PatrolEnemy.StateType.Dead;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        mEnemy.StopMove();
        // Both branches do the same work, so death is handled with or without a previous state.
        if (preState != null)
        {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Dead]);
            isDeading = true;
            // Because it runs on the guard, the coroutine stops if the guard's GameObject is
            // deactivated or destroyed first.
            mEnemy.StartCoroutine(Dead());
        }
        else
        {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Dead]);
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
        // Unsubscribing first keeps this handler from firing again on later animComplete events.
        mEnemy.animComplete -= DD;
        isDeading = false;
        Facadex.Instance.SendNotification("DESTROY_ENEMY", mEnemy.gameObject);
    }
    private IEnumerator Dead()
    {
        // The running time is read only after the frame ends, once the animation has been started.
        yield return new WaitForEndOfFrame();
        if (mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Dead]) == 0)
        {
            mEnemy.animComplete += DD;
            yield break;
        }
        yield return new WaitForSeconds(mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Dead]));
        Facadex.Instance.SendNotification("DESTROY_ENEMY", mEnemy.gameObject);
    }
}
