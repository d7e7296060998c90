/*
 * Guard enemy: Alive builds its five states and the state-to-animation map once and then enters
 * Idle, while the overrides route damage into the Hurt or Dead states and fire pooled bullets at
 * the player. The states look up animation names in StateToAnimName, which is filled from the
 * inspector list stateAnimname.
 */
using UnityEngine;
using System.Collections.Generic;

public class PB_GuardEnemy : PB_Enemy
{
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
        Squat = 2,
        Hurt = 3,
        Dead = 4
    }
    public Dictionary<StateType, string> StateToAnimName = new Dictionary<StateType, string>();
    public List<StateAnimname> stateAnimname = new List<StateAnimname>();
    public Transform firePoint;

    //视野范围
    float viewRange = 120;
    public float ViewRange {
        get { return viewRange; }
        set { viewRange = value; }
    }

    //躲避时间
    float squatTime;
    public float SquatTime {
        get { return squatTime; }
        set { squatTime = value; }
    }
    public override void Alive() {
        base.Alive();

        if (!isInited)
        {
            // Finds the player once by tag; the states read it through GetTarget.
            player = GameObject.FindWithTag("Player").transform;
            mStateMachine.RegisterState(new PB_GIdleState(this));
            mStateMachine.RegisterState(new PB_GHurtState(this));
            mStateMachine.RegisterState(new PB_GDeadState(this));
            mStateMachine.RegisterState(new PB_GAttackState(this));
            mStateMachine.RegisterState(new PB_GSquatState(this));
            for (int i = 0; i < stateAnimname.Count; i++)
            {
                // When the list names a state twice, the first entry wins.
                if (!StateToAnimName.ContainsKey(stateAnimname[i].stateType))
                {
                    StateToAnimName.Add(stateAnimname[i].stateType, stateAnimname[i].animName);
                }
            }
            isInited = true;
            bufferPool= GameMgr.Instance.GetPoolController();
        }
        // Every Alive call, revivals included, starts in Idle.
        ComeState((uint)StateType.Idle);
    }
    public override void PlayAnimation(string AniName) {
        base.PlayAnimation(AniName);
        if (mAnimator != null)
        {
            mAnimator.Play(AniName, 0, 0);
            mAnimator.speed = mAnitorSpeedOri;
        }
        else if (mAnimation != null && StateToAnimName.ContainsValue(AniName))
        {
            mAnimation.CrossFade(AniName, 0.3f);
        }
    }
    public override void Hurt(int hurtValue) {
        base.Hurt(hurtValue);
        // Hp at zero has already triggered Dead through the Hp setter, so Hurt is entered only
        // while health remains.
        if (Hp > 0)
        {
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
        // aimDir is normalised, so the bullet flies at 120 units per second toward one unit above
        // the player's pivot whatever the distance.
        rigidbody.velocity = aimDir * 120;
        bullet.GetComponent<Bullet>().RecycleEvent += RecycleBullet;
        // The bullet reaches RecycleBullet through its RecycleEvent or through this timer's
        // callback; the timer id is stored on the bullet as tickId.
        bullet.GetComponent<Bullet>().tickId = global::Timer.Instance.AddScaleTimer(0, 1, 2, (id) =>
        {
            RecycleBullet(bullet);
        }).Tid;
        bullet.GetComponent<Bullet>().attackValue = Damage;
    }

    public void RecycleBullet(GameObject bullet)
    {
        // Removing the handler before pooling means a later Shoot that reuses this bullet adds it
        // only once.
        bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;
        bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        bufferPool.Recycle(bullet, false);
    }
    

    void OnDestroy()
    {
        StateToAnimName.Clear();
    }
}
