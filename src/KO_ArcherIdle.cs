/*
 * Idle state for KO_Enemy: on entry it plays the idle animation and stops movement, then each
 * frame it switches to Attack once the target is within both ChaseDis and AttackDis. It has no run
 * transition, so a target farther than AttackDis leaves the enemy idle.
 */
using UnityEngine;

public class KO_ArcherIdle : IState
{
    KO_Enemy mEnemy;

    public KO_ArcherIdle(KO_Enemy enemy)
    {
        this.mEnemy = enemy;
    }
    public uint GetStateID()
    {
        return (uint)KO_Enemy.StateType.Idle;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        OnEnterState();
    }

    void OnEnterState()
    {
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Idle]);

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
            float dis = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);
            if (dis <= mEnemy.ChaseDis)
            {
                if (dis <= mEnemy.AttackDis)
                {
                    mEnemy.ComeState((uint)KO_Enemy.StateType.Attack);
                }
            }
        }
    }
}
