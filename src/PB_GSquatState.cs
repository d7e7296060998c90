/*
 * Squat state for the guard: it stops the agent, plays the squat animation and restarts a timer on
 * entry, then returns to Idle on the first frame the accumulated time exceeds SquatTime.
 */
using UnityEngine;

public class PB_GSquatState : IState
{
    private PB_GuardEnemy mEnemy;
    private Transform target;

    private float eludeTime;

    public PB_GSquatState(PB_GuardEnemy enemy)
    {
        mEnemy = enemy;
        target = enemy.GetTarget();
    }

    public uint GetStateID()
    {
        return 2;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        OnEnterState();
    }
    void OnEnterState()
    {
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Squat]);
        mEnemy.StopMove();
        eludeTime = 0;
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
            // Example: with SquatTime 2 and frames of 0.5 s, the total reaches 2.5 on the fifth
            // frame, the first one over 2, and Idle follows.
            eludeTime += Time.deltaTime;
            if (eludeTime > mEnemy.SquatTime)
            {

                mEnemy.ComeState((uint)PB_GuardEnemy.StateType.Idle);

            }



        }

    }



}
