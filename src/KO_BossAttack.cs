/*
 * Boss attack state: on entry it plays the attack animation and stops moving. Each frame it
 * attacks while the target is within AttackDis, or hands over to BossRun when the target is
 * farther but within ChaseDis. Beyond ChaseDis no transition happens.
 */
using UnityEngine;

public class KO_BossAttack : IState
{
    KO_Enemy mEnemy;

    /// <summary>
    /// Carries over between visits, because this state object is created once in KO_Boss.Alive and
    /// reused.
    /// </summary>
    float attackTime;

    string animName02 = "Attack01";//伤害大

    public KO_BossAttack(KO_Enemy enemy)
    {
        this.mEnemy = enemy;
    }

    public uint GetStateID()
    {
        return (uint)KO_Enemy.StateType.BossAttack;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // The entry work is skipped when there is no previous state.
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
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.BossAttack]);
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
                    Attack();
                }
                else
                {
                    mEnemy.ComeState((uint)KO_Enemy.StateType.BossRun);
                }
            }
        }
    }

    void Attack()
    {
        attackTime += Time.deltaTime;
        if (attackTime >= mEnemy.FireRate)
        {
            attackTime = 0;

            // Range(0, 100) yields 0 to 99, so 0 to 39 gives a 40% chance of the heavy animation
            // at double damage. With DamageOri 10, Damage becomes 20; otherwise it is reset to 10.
            int randomValue = Random.Range(0, 100);
            if (randomValue < 40)
            {
                mEnemy.PlayAnimation(animName02);
                mEnemy.Damage = mEnemy.DamageOri * 2;
            }
            else
            {
                mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.BossAttack]);
                mEnemy.Damage = mEnemy.DamageOri;
            }

        }
        float angle = Vector3.Angle(mEnemy.transform.forward, (mEnemy.GetTarget().position - mEnemy.transform.position).normalized);

        // Turns only when more than 20 degrees off target, easing toward it by twice deltaTime
        // each frame.
        if (angle > 20)
        {
            mEnemy.transform.rotation = Quaternion.Slerp(mEnemy.transform.rotation, GetLookAtEuler(mEnemy.transform, mEnemy.GetTarget().position), Time.deltaTime * 2);
        }
    }

    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        Vector3 diff = targetPoint - originalObj.position;
        Quaternion origianlRotaion = Quaternion.LookRotation(diff);
        return origianlRotaion;
    }
}
