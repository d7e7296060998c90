/*
 * Hurt state for the guard: it plays the hurt animation and holds isDamaging true until the clip's
 * length passes, or until animComplete fires when the length is unknown, and then switches to
 * Squat.
 */
using UnityEngine;
using System.Collections;

public class PB_GHurtState : IState
{
    private PB_GuardEnemy mEnemy;

    private bool isDamaging;

    public PB_GHurtState(PB_GuardEnemy enemy)
    {
        mEnemy = enemy;
    }

    public uint GetStateID()
    {
        return 3;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {

        // With no previous state nothing is played and isDamaging is left as it is, which starts
        // false.
        if (preState != null)
        {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Hurt]);
            isDamaging = true;
            mEnemy.StartCoroutine(BeAttack());
        }
        else
        {
        }
    }
    void DD()
    {
        // Unsubscribes itself so this handler clears the flag only once.
        mEnemy.animComplete -= DD;
        isDamaging = false;
    }
    IEnumerator BeAttack()
    {
        yield return new WaitForEndOfFrame();
        if (mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Hurt]) == 0)
        {
            mEnemy.animComplete += DD;

            yield break;
        }
        yield return new WaitForSeconds(mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Hurt]));
        isDamaging = false;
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

        // Squat follows only after the hurt animation has finished.
        if (mEnemy.GetTarget() != null && !isDamaging)
        {
            mEnemy.ComeState((uint)PB_GuardEnemy.StateType.Squat);

        }
    }

}
