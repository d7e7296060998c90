/*
 * Dead state for the guard: on entry it stops the agent, plays the death animation and, from a
 * coroutine run on the enemy, sends DESTROY_ENEMY with the enemy's GameObject once the death
 * clip's length has passed, or when animComplete fires if no clip length is found.
 */
using UnityEngine;
using System.Collections;

public class PB_GDeadState : IState
{
    private PB_GuardEnemy mEnemy;

    public PB_GDeadState(PB_GuardEnemy enemy)
    {
        mEnemy = enemy;
    }

    public uint GetStateID()
    {
        return 4;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        mEnemy.StopMove();
        if (preState != null)
        {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Dead]);
            isDeading = true;
            // The state is not a MonoBehaviour, so the enemy runs the coroutine.
            mEnemy.StartCoroutine(Dead());
        }
        else
        {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Dead]);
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
    void DD()
    {
        // Unsubscribes itself so the handler runs only once.
        mEnemy.animComplete -= DD;
        isDeading = false;
        Facadex.Instance.SendNotification("DESTROY_ENEMY", mEnemy.gameObject);
    }
    bool isDeading;
    IEnumerator Dead()
    {
        yield return new WaitForEndOfFrame();
        // A result of 0 means GetRunTimeAni has started polling the Animator, so the notification
        // waits for animComplete.
        if (mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Dead]) == 0)
        {
            mEnemy.animComplete += DD;

            yield break;
        }
        yield return new WaitForSeconds(mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Dead]));

        Facadex.Instance.SendNotification("DESTROY_ENEMY", mEnemy.gameObject);
    }
}
