/*
 * Boss idle state: on entry it stops the boss and plays the idle animation. Each frame it switches
 * to BossAttack when the target is within AttackDis, or to BossRun when the target is farther but
 * within ChaseDis.
 */
using UnityEngine;

public class KO_BossIdle : IState
{
    KO_Enemy mEnemy;

    public KO_BossIdle(KO_Enemy enemy)
    {
        this.mEnemy = enemy;
    }
    public uint GetStateID()
    {
        return (uint)KO_Enemy.StateType.BossIdle;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        OnEnterState();
    }

    void OnEnterState()
    {
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.BossIdle]);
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
            // Beyond ChaseDis no transition is made, so the boss waits here until the target comes
            // closer.
            if (dis <= mEnemy.ChaseDis)
            {
                if (dis <= mEnemy.AttackDis)
                {
                    mEnemy.ComeState((uint)KO_Enemy.StateType.BossAttack);
                }
                else
                {
                    mEnemy.ComeState((uint)KO_Enemy.StateType.BossRun);
                }
            }
        }
    }
}
