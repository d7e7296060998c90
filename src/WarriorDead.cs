/*
 * Death state with ID 4. It stops movement, plays the death clip and posts DESTROY_ENEMY once the
 * clip's length has passed. If the length cannot be found, DD waits on the enemy's animComplete
 * callback instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarriorDead : IState {

    KO_Enemy mEnemy;
    public WarriorDead(KO_Enemy enemy) {
        mEnemy = enemy;
    }
    bool isDeading;
    public uint GetStateID() {
        return 4;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2) {
        // Both branches below are identical, so death plays whether or not there was a previous
        // state.
        mEnemy.StopMove();
        if (preState != null) {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Dead]);
            isDeading = true;
            mEnemy.StartCoroutine(Dead());
        } else {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Dead]);
            isDeading = true;
            mEnemy.StartCoroutine(Dead());
        }
    }

    public void OnLeave(IState nextState, object param1, object param2) {
    }

    public void OnUpdate() {
    }

    public void OnFixedUpdate() {
    }

    public void OnLateUpdate() {
    }

    /// <summary>
    /// Unsubscribes first so that DD runs once per death.
    /// </summary>
    void DD() {
        mEnemy.animComplete -= DD;
        isDeading = false;
        Facadex.Instance.SendNotification("DESTROY_ENEMY", mEnemy.gameObject);
    }

    IEnumerator Dead() {
        // Waits until the end of the frame in which PlayAnimation started the death clip, before
        // looking up its length.
        yield return new WaitForEndOfFrame();
        // A length of 0 means no matching clip. On the Animator path the same lookup starts
        // DetectAnimPlay, whose animComplete call reaches DD and posts DESTROY_ENEMY.
        if (mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[KO_Enemy.StateType.Dead]) ==0 ) {
            mEnemy.animComplete += DD;
            yield break;
        } else {
            yield return new WaitForSeconds(mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[KO_Enemy.StateType.Dead]));
        }
        Facadex.Instance.SendNotification("DESTROY_ENEMY", mEnemy.gameObject);
    }

}
