/*
 * Base component for enemies whose behaviour runs through a StateMachine. Subclasses register the
 * states, and ComeState switches between them by numeric ID. Alive must run before any state is
 * used: it caches either an Animator or a legacy Animation, enables the NavMeshAgent and collider,
 * and copies the inspector list stateAnimname into StateToAnimName, which states use to look up
 * clip names. Update, FixedUpdate and LateUpdate pass each frame on to the current state. Setting
 * Hp to zero or below clamps it to 0 and calls Dead, which disables the collider and switches to
 * state 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;

/// <summary>
/// 敌人类
/// </summary>
public class KO_Enemy : MonoBehaviour {
    /// <summary>
    /// 敌人状态
    /// </summary>
    public enum StateType {
        /// <summary>
        /// ComeState does not take these values; it takes the uint each IState returns from
        /// GetStateID. The first six entries (Idle 0 through Appear 5) match the IDs the Warrior
        /// states return.
        /// </summary>
        Idle,
        Attack,
        Run,
        Damage,
        Dead,
        Appear,
        Shoot,
        BossAttack,
        BossIdle,
        BossRun,
        BossDamage,
        BossDead,
        ArcherIdle,
    }
    /// <summary>
    /// DetectAnimPlay invokes this once the Animator's current clip on layer 0 has played through.
    /// WarriorDead subscribes to it when it cannot find a clip length.
    /// </summary>
    public delegate void AnimComplete();
    public AnimComplete animComplete;
    /// <summary>
    /// 敌人名字
    /// </summary>
    string enemyName;

    public string EnemyName {
        get { return enemyName; }
        set { enemyName = value; }
    }

    /// <summary>
    /// Serializable so the stateAnimname list can be filled in from the inspector.
    /// </summary>
    [System.Serializable]
    public struct StateAnimname {
        public StateType stateType;
        public string animName;
    }
    //对象池
    protected PoolContorller bufferPool;
    //动画
    protected Animator animator;
    protected bool isDead;
    public List<StateAnimname> stateAnimname = new List<StateAnimname>();
    /// <summary>
    /// Built from stateAnimname in Alive. If a state type appears twice in the list, the first name
    /// wins.
    /// </summary>
    public Dictionary<StateType, string> StateToAnimName = new Dictionary<StateType, string>();
    protected StateMachine mStateMachine = new StateMachine();
    /// <summary>
    /// 导航
    /// </summary>
    protected NavMeshAgent agent;
    protected Transform player;
    protected Animator mAnimator;
    protected Animation mAnimation;
    /// <summary>
    /// Alive records the Animator speed here, and PlayAnimation restores it on every call.
    /// </summary>
    private float mAnitorSpeedOri;
    /// <summary>
    /// 是否已经初始化
    /// </summary>
    protected bool isInited;
    /// <summary>
    /// 怪物射击频率
    /// </summary>
    private float fireRate;

    public float FireRate {
        get { return fireRate; }
        set { fireRate = value; }
    }
    /// <summary>
    /// 击杀敌人获得的经验
    /// </summary>
    private int getExp;


    public int GetExp {
        get { return getExp; }
        set { getExp = value; }
    }
    /// <summary>
    /// 怪物伤害值
    /// </summary>
    private int damage;

    public int Damage {
        get { return damage; }
        set { damage = value; }
    }

    private int damageOri;

    public int DamageOri {
        get { return damageOri; }
        set { damageOri = value; }
    }
    /// <summary>
    /// 怪物攻击范围
    /// </summary>
    private float attackDis;

    public float AttackDis {
        get { return attackDis; }
        set { attackDis = value; }
    }
    /// <summary>
    /// 怪物追逐范围
    /// </summary>
    private float chaseDis;

    public float ChaseDis {
        get { return chaseDis; }
        set { chaseDis = value; }
    }

    public Transform GetTarget() {
        return player;
    }

    /// <summary>
    /// 怪物血量
    /// </summary>
    protected int hp;

    public int Hp {
        get {
            return hp;
        }
        // Every assignment of zero or below, including further hits after death, clamps hp to 0
        // and calls Dead again. Example: hp 5, Hurt(8) gives -3, which is stored as 0 and then
        // Dead runs.
        set {
            hp = value;
            if (hp <= 0) {
                hp = 0;
                //怪物死亡
                Dead();
            }
        }
    }
    /// <summary>
    /// 怪物激活
    /// </summary>
    public virtual void Alive() {
        // An Animator takes precedence. The legacy Animation is looked up only when there is no
        // Animator, and PlayAnimation and GetRunTimeAni branch the same way.
        if (GetComponent<Animator>()) {
            mAnimator = GetComponent<Animator>();
            mAnitorSpeedOri = mAnimator.speed;
        } else {
            mAnimation = GetComponent<Animation>();
        }
        if (GetComponent<NavMeshAgent>()) {
            agent = GetComponent<NavMeshAgent>();
            agent.enabled = true;
        }
        // Keys already present are skipped, so a second Alive on a reused enemy does not throw on
        // Dictionary.Add.
        for (int i = 0; i < stateAnimname.Count; i++) {
            if (!StateToAnimName.ContainsKey(stateAnimname[i].stateType)) {
                StateToAnimName.Add(stateAnimname[i].stateType, stateAnimname[i].animName);
            }
        }
        if (GetComponent<Collider>()) {
            GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// 怪物死亡
    /// </summary>
    public virtual void Dead() {
        // The collider is disabled first so the dying enemy stops taking hits. 4 is the ID that
        // WarriorDead returns.
        GetComponent<Collider>().enabled = false;
        ComeState(4);
    }
    /// <summary>
    /// 怪物攻击
    /// </summary>
    public virtual void Attack() {

    }
    /// <summary>
    /// 怪物射击
    /// </summary>
    public virtual void Shoot() {

    }

    /// <summary>
    /// 怪物被攻击
    /// </summary>
    public virtual void Hurt(int hurtValue) {
        // Goes through the Hp setter, so the clamp and Dead handling apply to every hit.
        Hp -= hurtValue;
    }
    /// <summary>
    /// 寻路
    /// </summary>
    /// <param name="target"> </param>
    public virtual void NavToTarget(Transform target) {
        //防止黏在一起
        if (agent.velocity.magnitude <= 0.3f && agent.isStopped) {
            // Restarts an agent that StopMove halted and that has nearly stopped, so
            // SetDestination actually makes it move again.
            agent.isStopped = false;
        }
        agent.SetDestination(target.position);
    }
    /// <summary>
    /// 停止移动
    /// </summary>
    public virtual void StopMove() {
        // The null and enabled checks let states call this on enemies with no active NavMeshAgent.
        if (this.agent != null && this.agent.isActiveAndEnabled && !this.agent.isStopped) {
            this.agent.isStopped = true;
        }
    }
    IEnumerator DetectAnimPlay() {
        // normalizedTime reaches 1.0 when the current layer-0 state finishes one play-through, so
        // for a looping clip this ends after the first loop.
        while (mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
            yield return null;
        }
        if (animComplete != null) {
            animComplete();
        }
    }

    /// <summary>
    /// Runs func after time seconds. It works the same way as Timer, which WaitToRun uses.
    /// </summary>
    protected IEnumerator WaitForRun(float time, UnityAction func) {
        yield return new WaitForSeconds(time);
        func();
    }

    /// <summary>
    /// 旋转面向玩家
    /// </summary>
    /// <returns></returns>
    protected IEnumerator FacePlayer() {

        // Never ends on its own and must be stopped from outside. Each frame it covers 5*deltaTime
        // of the remaining rotation toward the player, so turning slows as the angle shrinks.
        while (true) {
            //计算怪物面向玩家的方向角度  
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.position - transform.position), 5 * Time.deltaTime);
            yield return null;
        }
    }
    /// <summary>
    /// 怪物移动
    /// </summary>
    public virtual void Moving() {

    }
    /// <summary>
    /// 状态机切换状态
    /// </summary>
    /// <param name="state"></param>
    public void ComeState(uint state) {
        // Takes the ID the target state returns from GetStateID: 0 idle, 1 attack, 2 run, 3
        // damage, 4 dead, 5 appear for the Warrior states. Both extra parameters are passed as
        // null.
        mStateMachine.SwitchState(state, null, null);
    }
    /// <summary>
    /// 动画播放
    /// </summary>
    public virtual void PlayAnimation(string AniName) {
        // On the Animator path the clip plays from time 0 on layer 0 with no blend. The legacy
        // path crossfades over 0.3 s and ignores any name not listed in StateToAnimName.
        if (mAnimator != null) {
            mAnimator.Play(AniName, 0, 0f);
            mAnimator.speed = mAnitorSpeedOri;
        } else if (mAnimation != null && StateToAnimName.ContainsValue(AniName)) {
            mAnimation.CrossFade(AniName, 0.3f);
        }
    }

    public virtual void WaitToRun(float time, UnityAction func) {
        StartCoroutine(Timer(time, func));
    }

    IEnumerator Timer(float delay, UnityAction func) {
        yield return new WaitForSeconds(delay);
        func();
    }

    /// <summary>
    /// Returns a clip's length in seconds by name, or 0 if no clip matches. On the Animator path a
    /// miss also starts DetectAnimPlay, so animComplete fires when the current clip ends;
    /// WarriorDead relies on this pairing.
    /// </summary>
    public float GetRunTimeAni(string name) {
        if (mAnimator != null) {
            RuntimeAnimatorController ac = mAnimator.runtimeAnimatorController;    //获取Animator控制器	
            AnimationClip[] tAnimationClip = ac.animationClips;
            //获取动画控制器里动画片段
            foreach (AnimationClip ani in tAnimationClip) {
                if (ani.name == name) {
                    //遍历寻找指定名字的动画片段  
                    return ani.length;
                    //返回该动画的长度  
                }
            }
            StartCoroutine(DetectAnimPlay());
        } else if (mAnimation != null) {
            AnimationClip clip = mAnimation.GetClip(name);
            if (clip != null) {
                return clip.length;
            }
        }
        return 0f;
    }


    void Update() {
        mStateMachine.OnUpdate();
    }

    void FixedUpdate() {
        mStateMachine.OnFixedUpdate();
    }

    void LateUpdate() {
        mStateMachine.OnLateUpdate();
    }

    /// <summary>
    /// Coroutines are stopped before the state machine is nulled, so none of them can reach it
    /// afterwards.
    /// </summary>
    private void OnDestroy() {
        StopAllCoroutines();
        mStateMachine.StopState(null, null);
        mStateMachine = null;
        StateToAnimName.Clear();
        //clear delegate             
        this.animComplete = null;
    }
}
