/*
 * Run state with ID 2. It plays the run clip and sends the agent toward the player. Each update
 * re-targets the player, switches to attack inside AttackDis, and falls back to idle beyond
 * ChaseDis.
 */
using UnityEngine;

public class WarriorRun : IState {

    KO_Enemy mEnemy;
    public WarriorRun(KO_Enemy enemy) {
        mEnemy = enemy;
    }

    public uint GetStateID() {
        return 2;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2) {
        if (preState != null) {
            OnEnterState();
        } else {

        }
    }

    void OnEnterState() {
        //播放动画
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Run]);
        // Called on entry here and again on every update, so the destination follows a moving
        // player.
        mEnemy.NavToTarget(mEnemy.GetTarget());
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

            // Distance is checked against ChaseDis first, so AttackDis only matters when it is no
            // larger than ChaseDis.
            if (disNum <= mEnemy.ChaseDis) { //如果在攻击范围之内则进行攻击
                if (disNum <= mEnemy.AttackDis) {
                    mEnemy.ComeState(1);
                } else {
                    //走向敌人
                    mEnemy.NavToTarget(mEnemy.GetTarget());
                }
            } else {
                // Beyond ChaseDis it goes to idle, which stops the agent.
                mEnemy.ComeState(0);
            }
        }
    }
}
