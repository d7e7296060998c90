/*
 * Idle state with ID 0. It plays the idle clip and stops the agent, then switches to attack inside
 * AttackDis or run inside ChaseDis.
 */
using UnityEngine;

public class WarriorIdle : IState {

    KO_Enemy mEnemy;
    public WarriorIdle(KO_Enemy enemy) {
        mEnemy = enemy;
    }

    public uint GetStateID() {
        return 0;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2) {
        // Unlike the other Warrior states, entry effects run even when there is no previous state.
        OnEnterState();
    }

    void OnEnterState() {
        //播放动画
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Idle]);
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

            // Beyond ChaseDis nothing happens, so the enemy stays idle.
            if (disNum <= mEnemy.ChaseDis) {
                if (disNum <= mEnemy.AttackDis) { //如果在攻击范围之内则进行攻击
                    mEnemy.ComeState(1);
                } else {
                    mEnemy.ComeState(2); //向主角移动
                }
            }
        }
    }
}
