/*
 * Attack state with ID 1. On entry it plays the attack clip and stops the agent. While the player
 * stays inside AttackDis it replays the clip every FireRate seconds and turns toward them. Leaving
 * AttackDis but staying inside ChaseDis switches to run.
 */
using UnityEngine;

public class WarriorAttack : IState {

    KO_Enemy mEnemy;
    public WarriorAttack(KO_Enemy enemy) {
        mEnemy = enemy;
    }

    float attackTime;



    public uint GetStateID() {
        return 1;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2) {
        // Entry effects run only when there is a previous state.
        if (preState != null) {            
            OnEnterState();
        } else {
        }
    }

    void OnEnterState() {
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Attack]);
        mEnemy.StopMove();
    }

    public void OnFixedUpdate() {
    }
    public void OnLateUpdate() {
    }
    public void OnLeave(IState nextState, object param1, object param2) {
    }

    public void OnUpdate() {
        if (mEnemy.transform != null) {
            //判断距离
            float disNum = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);

            // Beyond ChaseDis there is no branch, so the enemy stays in this state without
            // attacking.
            if (disNum <= mEnemy.ChaseDis) {
                if (disNum <= mEnemy.AttackDis) {
                    Attack();
                } else {
                    //走向敌人
                    mEnemy.ComeState(2);
                }
            }
        }
    }

    void Attack() {
        
        // attackTime is kept across entries. With FireRate 1.5, the clip plays on entry and again
        // once 1.5 s in total has built up in range.
        attackTime += Time.deltaTime;
        if (attackTime >= mEnemy.FireRate) {
            attackTime = 0f;
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Attack]);
        }
        //当夹角大于20度的时候才计算夹角
        if (Vector3.Angle(mEnemy.transform.forward,Vector3.Normalize(mEnemy.GetTarget().position - mEnemy.transform.position))>20f) {
            // Turning happens only beyond 20°, and each frame closes 2*deltaTime of the gap, so
            // the enemy can rest up to 20° off target.
            mEnemy.transform.rotation = Quaternion.Slerp(mEnemy.transform.rotation, GetLookAtEuler(mEnemy.transform, mEnemy.GetTarget().position), Time.deltaTime * 2);
        }
    }

    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint) {
        //指向目标点的向量  
        Vector3 vec = targetPoint - originalObj.position;
        //使自身有Z轴正方向朝着目标方向 
        Quaternion qua = Quaternion.LookRotation(vec);
        return qua;
    }
}
