/*
 * Patrol enemy: Alive registers its six states once, fills the state-to-animation map and enters
 * Patrol, while the overrides send damage into Hurt or Dead and fire pooled bullets at the player.
 * It also carries PatrolPoints, ChaseTime and a 60-degree default ViewRange for the states to
 * read.
 */
using UnityEngine;
using System.Collections.Generic;

public class PB_PatrolEnemy : PB_Enemy {

    [System.Serializable]
    public struct StateAnimname
    {
        public StateType stateType;
        public string animName;

    }
    //状态名
    public enum StateType
    {
        Idle = 0,
        Attack = 1,
        Chase = 2,
        Hurt = 3,
        Dead = 4,
        Patrol = 5,
    }
    public Dictionary<StateType, string> StateToAnimName = new Dictionary<StateType, string>();
    public List<StateAnimname> stateAnimname = new List<StateAnimname>();

    //寻路路径点
    List<Transform> patrolPoints = new List<Transform>();
    public List<Transform> PatrolPoints {
        get { return patrolPoints; }
        set { patrolPoints = value; }
    }
    float chaseTime;
    public Transform firePoint;
    public float ChaseTime {
        get { return chaseTime; }
        set { chaseTime = value; }
    }

    //视野范围
    float viewRange = 60;
    public float ViewRange {
        get { return viewRange; }
        set { viewRange = value; }
    }
    public override void Alive() {
        base.Alive();
        if (!isInited) {
            player = GameObject.FindWithTag("Player").transform;
            mStateMachine.RegisterState(new PB_IdleState(this));
            mStateMachine.RegisterState(new PB_PatrolState(this));
            mStateMachine.RegisterState(new PB_HurtState(this));
            mStateMachine.RegisterState(new PB_ChaseState(this));
            mStateMachine.RegisterState(new PB_DeadState(this));
            mStateMachine.RegisterState(new PB_AttackState(this));
            bufferPool = GameMgr.Instance.GetPoolController();
            isInited = true;
        }
        // Unlike the guard, the map is refilled on every Alive; ContainsKey skips states already
        // present, so the first name given for a state stays.
        for (int i = 0; i < stateAnimname.Count; i++) {
            if (!StateToAnimName.ContainsKey(stateAnimname[i].stateType)) {
                StateToAnimName.Add(stateAnimname[i].stateType, stateAnimname[i].animName);
            }
        }
        ComeState((uint)StateType.Patrol);
    }
    public override void PlayAnimation(string AniName) {
        base.PlayAnimation(AniName);
        if (mAnimator != null) {
            mAnimator.Play(AniName, 0, 0);
            mAnimator.speed = mAnitorSpeedOri;
        }
        else if (mAnimation != null && StateToAnimName.ContainsValue(AniName)) {
            mAnimation.CrossFade(AniName, 0.3f);
        }
    }
    public override void Hurt(int hurtValue) {
        base.Hurt(hurtValue);
        // Example: Hp 20 and Hurt(5) leaves 15 and enters Hurt; Hurt(25) drives Hp to 0, which has
        // already entered Dead through the setter.
        if (Hp > 0) {
            ComeState((uint)StateType.Hurt);
        }
    }
    public override void Dead() {
        base.Dead();
        ComeState((uint)StateType.Dead);
    }
    public override void Shoot() {
        base.Shoot();
        GameObject bullet = bufferPool.GetObject("PB_EBullet", false);
        bullet.transform.position = firePoint.position;
        bullet.transform.rotation = firePoint.rotation;

        Rigidbody rigidbody = bullet.GetComponent<Rigidbody>();
        Vector3 tPos = new Vector3(player.position.x, player.position.y + 1, player.position.z);
        Vector3 aimDir = (tPos - bullet.transform.position).normalized;
        // The direction is normalised, so the speed is 120 units per second at any range, aimed
        // one unit above the player's pivot.
        rigidbody.velocity = aimDir * 120;
        bullet.GetComponent<Bullet>().RecycleEvent += RecycleBullet;
        // The bullet's RecycleEvent or this timer's callback hands it to RecycleBullet; the timer
        // id is kept on the bullet as tickId.
        bullet.GetComponent<Bullet>().tickId = global::Timer.Instance.AddScaleTimer(0, 1, 2, (id) => {
            RecycleBullet(bullet);
        }).Tid;
        bullet.GetComponent<Bullet>().attackValue = Damage;
    }

    public void RecycleBullet(GameObject bullet) {
        // Removes the handler added in Shoot so a reused bullet does not carry it twice, and
        // zeroes both velocities before pooling.
        bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;
        bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        bufferPool.Recycle(bullet, false);
    }
    void OnDestroy() {
        StateToAnimName.Clear();
    }

}
