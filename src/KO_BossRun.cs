/*
 * Boss chase state: on entry it starts the run animation and navigation toward the target. It
 * switches to BossAttack within AttackDis and to BossIdle beyond ChaseDis.
 */
using UnityEngine;

public class KO_BossRun : IState
{
    KO_Enemy mEnemy;

    public KO_BossRun(KO_Enemy enemy)
    {
        this.mEnemy = enemy;
    }

    public uint GetStateID()
    {
        return (uint)KO_Enemy.StateType.BossRun;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // The entry animation and navigation are skipped when there is no previous state.
        if (preState != null)
        {
            OnEnterState();
        }
        else
        {
        }
    }

    void OnEnterState()
    {
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.BossRun]);
        mEnemy.NavToTarget(mEnemy.GetTarget());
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
                    mEnemy.ComeState((uint)KO_Enemy.StateType.BossAttack);
                }
                else
                {
                    // Re-issues the navigation target every frame, so the path follows a moving
                    // target rather than its position at entry.
                    mEnemy.NavToTarget(mEnemy.GetTarget());
                }
            }
            else
            {
                mEnemy.ComeState((uint)KO_Enemy.StateType.BossIdle);
            }
        }
    }

}
