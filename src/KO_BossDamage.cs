/*
 * Boss hit-reaction state: on entry it plays the damage animation and blocks all decisions. A
 * coroutine on the enemy waits out that animation's length, then each frame the state picks
 * BossAttack, BossRun or BossIdle by distance to the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KO_BossDamage : IState
{
    KO_Enemy mEnemy;

    /// <summary>
    /// True from entry until BeAttack finishes; while it is set, OnUpdate does nothing, so the hit
    /// reaction cannot be cut short.
    /// </summary>
    bool isDamaging;

    public KO_BossDamage(KO_Enemy enemy)
    {
        this.mEnemy = enemy;
    }
    public uint GetStateID()
    {
        return (uint)KO_Enemy.StateType.BossDamage;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // With no previous state, the animation is not played and isDamaging keeps its old value.
        if (preState != null)
        {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.BossDamage]);
            isDamaging = true;
            mEnemy.StartCoroutine(BeAttack());
        }
        else
        {
        }
    }

    IEnumerator BeAttack()
    {
        yield return new WaitForSeconds(mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[KO_Enemy.StateType.BossDamage]));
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
        if (mEnemy.GetTarget() != null && !isDamaging)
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
                    mEnemy.ComeState((uint)KO_Enemy.StateType.BossRun);
                }

            }
            else
            {
                mEnemy.ComeState((uint)KO_Enemy.StateType.BossIdle);
            }
        }
    }
}
