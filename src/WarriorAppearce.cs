/*
 * Entry state with ID 5. Entered from another state, it plays the Appear clip and a roar, then
 * after one second of updates switches to state 8. It also has a timed attack and turning helper
 * of the same form as WarriorAttack's, using the BossAttack clip.
 */
using UnityEngine;

public class WarriorAppearce : IState {

    KO_Enemy mEnemy;
    public WarriorAppearce(KO_Enemy enemy) {
        mEnemy = enemy;
    }

    float attackTime;
    
    float timer;
    public uint GetStateID() {
        return 5;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2) {
        // When this is the first state entered (preState null), nothing plays and the timer is not
        // reset.
        if (preState != null) {
            OnEnterState();
        } else {
        }
    }

    void OnEnterState() {
        timer = 0;
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Appear]);
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BOSSROAR"));
    }

    public void OnFixedUpdate() {
    }
    public void OnLateUpdate() {
    }
    public void OnLeave(IState nextState, object param1, object param2) {
    }

    public void OnUpdate() {
        timer += Time.deltaTime;
        // Time builds up from deltaTime, so the switch happens on the first frame at or past 1 s.
        if (timer >= 1f) {
            mEnemy.ComeState(8);
            timer = 0;
        }
    }

    /// <summary>
    /// Plays BossAttack whenever FireRate seconds have built up, and turns toward the target only
    /// when it is more than 20° off, covering 2*deltaTime of the remaining rotation each call.
    /// </summary>
    void Attack() {

        attackTime += Time.deltaTime;
        if (attackTime >= mEnemy.FireRate) {
            attackTime = 0f;
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.BossAttack]);
        }
        //当夹角大于20度的时候才计算夹角
        if (Vector3.Angle(mEnemy.transform.forward, Vector3.Normalize(mEnemy.GetTarget().position - mEnemy.transform.position)) > 20f) {
            mEnemy.transform.rotation = Quaternion.Slerp(mEnemy.transform.rotation, GetLookAtEuler(mEnemy.transform, mEnemy.GetTarget().position), Time.deltaTime * 2);
        }
    }

    /// <summary>
    /// LookRotation points the object's forward axis along the vector to the target point.
    /// </summary>
    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint) {
        //指向目标点的向量  
        Vector3 vec = targetPoint - originalObj.position;
        //使自身有Z轴正方向朝着目标方向 
        Quaternion qua = Quaternion.LookRotation(vec);
        return qua;
    }
}
