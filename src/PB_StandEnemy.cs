/*
 * Defines a standing guard enemy built on PB_Enemy, driven by six registered states. Alive creates
 * the state objects and copies the inspector's state-to-animation list into a dictionary once,
 * guarded by isInited, then enters Idle on every call. Hurt enters the Hurt state while Hp stays
 * above 0, and Dead enters the Dead state. Shoot takes a pooled bullet, aims it at the player, and
 * arranges its return to the pool either through the bullet's RecycleEvent or through a timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PB_StandEnemy : PB_Enemy
{
    /// <summary>
    /// States cast these values to uint as their IDs, so Idle through Homing map to 0 through 5.
    /// </summary>
    public enum StateType
    {
        Idle,
        Attack,
        Chase,
        Hurt,
        Dead,
        Homing
    }
    //武器挂接点
    public Transform firePoint;
    /// <summary>
    /// The point Homing walks back to, and whose rotation it restores on arrival.
    /// </summary>
    private Transform originPoint;
    //追逐时间
    private float chaseTime;
    //Detection people angle
    private float viewRange = 90;
    
    /// <summary>
    /// Serializable so the list below can be edited in the Unity inspector. Alive copies it into
    /// StateToAnimName.
    /// </summary>
    [Serializable]
    public struct StateAnimname{
        public StateType stateType;
        public string animName;
    }
    public Dictionary<StateType, string> StateToAnimName = new Dictionary<StateType, string>();
    public List<StateAnimname> stateAnimname = new List<StateAnimname>();

    public Transform OriginPoint
    {
        get
        {
            return originPoint;
        }
        set
        {
            this.originPoint = value;
        }
    }

    public float ChaseTime
    {
        get
        {
            return chaseTime;
        }
        set
        {
            this.chaseTime = value;
        }
    }
    public float ViewRange
    {
        get
        {
            return viewRange;
        }
        set
        {
            viewRange = value;
        }
    }

    public override void Alive()
    {
        base.Alive();
        if (!isInited)
        {
            // Needs an active object tagged Player in the scene; otherwise the .transform access
            // throws.
            player = GameObject.FindWithTag("Player").transform;
            mStateMachine.RegisterState(new PB_SIdleState(this));
            mStateMachine.RegisterState(new PB_SHurtState(this));
            mStateMachine.RegisterState(new PB_SChaseState(this));
            mStateMachine.RegisterState(new PB_SDeadState(this));
            mStateMachine.RegisterState(new PB_SAttackState(this));
            mStateMachine.RegisterState(new PB_SHomingState(this));

            for (int i = 0; i < stateAnimname.Count; i++)
            {
                // If the list repeats a state, the first name wins and later ones are ignored.
                if (!StateToAnimName.ContainsKey(stateAnimname[i].stateType))
                {
                    StateToAnimName.Add(stateAnimname[i].stateType, stateAnimname[i].animName);
                }
            }

            bufferPool = GameMgr.Instance.GetPoolController();

            isInited = true;
        }
        // Outside the init guard, so every Alive call restarts the enemy in Idle.
        ComeState((uint)StateType.Idle);
    }
    public override void PlayAnimation(string AniName)
    {
        base.PlayAnimation(AniName);
        if (mAnimator != null)
        {
            // Restarts the clip at time 0 on layer 0 and restores the stored animator speed.
            mAnimator.Play(AniName, 0, 0);
            mAnimator.speed = mAnitorSpeedOri;

        }
        else if (mAnimation != null && StateToAnimName.ContainsValue(AniName))
        {
            // The legacy Animation path cross-fades over 0.3 s, and only for names present in the
            // map.
            mAnimation.CrossFade(AniName, 0.3f);
        }
    }

    public override void Hurt(int hurtValue)
    {
        base.Hurt(hurtValue);
        // The Hurt state is entered only if Hp is still above 0 after the base call.
        if (Hp > 0)
        {
            ComeState((uint)StateType.Hurt);
        }
    }
    public override void Dead()
    {
        base.Dead();
        ComeState((uint)StateType.Dead);
    }
    public override void Shoot()
    {
        base.Shoot();
        GameObject bullet = bufferPool.GetObject("PB_EBullet", false);
        bullet.transform.position = firePoint.position;
        bullet.transform.rotation = firePoint.rotation;
        Rigidbody bodyBullet = bullet.GetComponent<Rigidbody>();
        // The aim point is 1 unit above the player's pivot. The direction is taken from the
        // bullet's position at the fire point.
        Vector3 dir = new Vector3(player.position.x, player.position.y+1, player.position.z);
        Vector3 direction = (dir - bullet.transform.position).normalized;
        // The bullet travels at 120 units per second toward the aim point.
        bodyBullet.velocity = direction * 120;
        bullet.GetComponent<Bullet>().RecycleEvent += RecycleBullet;
        // The timer's id is stored on the bullet as tickId.
        bullet.GetComponent<Bullet>().tickId = global::Timer.Instance.AddScaleTimer(0, 1,2, delegate (int id)
        {
            RecycleBullet(bullet);
        }).Tid;
        bullet.GetComponent<Bullet>().attackValue = Damage;
    }
    public void RecycleBullet(GameObject bullet)
    {
        // Removing the handler keeps each Shoot's subscription from stacking on a bullet that the
        // pool hands out again.
        bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;
        // Velocities are zeroed so a reused bullet starts at rest.
        bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        bufferPool.Recycle(bullet, false);
    }

    private void OnDestroy()
    {
        StateToAnimName.Clear();
    }
}
