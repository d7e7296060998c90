/*
 * Damage state with ID 3. It plays the damage clip, holds off any transition for that clip's
 * length, then chooses attack, run or idle by distance to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarriorDamage : IState {

    KO_Enemy mEnemy;
    public WarriorDamage(KO_Enemy enemy) {
        mEnemy = enemy;
    }

    bool isDamaging;
    public uint GetStateID() {
        return 3;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2) {
        if (preState != null) {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Damage]);
            isDamaging = true;
            // IState is not a MonoBehaviour, so the coroutine runs on the enemy and stops with the
            // enemy's coroutines.
            mEnemy.StartCoroutine(BeAttack());
        } else {

        }
    }

    IEnumerator BeAttack() {
        // If the clip is not found the length is 0, so the wait ends almost at once.
        yield return new WaitForSeconds(mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[KO_Enemy.StateType.Damage]));
        isDamaging = false;
    }

    public void OnFixedUpdate() {
    }
    public void OnLateUpdate() {
    }
    public void OnLeave(IState nextState, object param1, object param2) {
    }

    public void OnUpdate() {
        // Once the clip has finished, each update picks the next state: attack inside AttackDis,
        // run inside ChaseDis, otherwise idle.
        if (mEnemy.GetTarget() != null && !isDamaging) {
            float disNum = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);

            if (disNum <= mEnemy.ChaseDis) {
                if (disNum <= mEnemy.AttackDis) {
                    mEnemy.ComeState(1);
                } else {
                    mEnemy.ComeState(2);
                }
            } else {
                mEnemy.ComeState(0);
            }
        }
    }
}
