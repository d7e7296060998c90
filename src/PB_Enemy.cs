/*
 * Base behaviour for the enemies: it holds combat stats, finds the Animator or legacy Animation
 * and the NavMeshAgent when Alive runs, and forwards Unity's Update, FixedUpdate and LateUpdate to
 * a StateMachine that subclasses fill with states and switch through ComeState. Damage flows from
 * Hurt through the Hp setter, which calls the overridable Dead once health reaches zero. Alive
 * must run before any movement, animation or Speed calls, since it fills the component fields they
 * use.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class PB_Enemy : MonoBehaviour {
    public delegate void AnimComplete();
    /// <summary>
    /// Raised by DetectAnimPlay when the current Animator state on layer 0 has played through;
    /// states subscribe here when GetRunTimeAni returns 0.
    /// </summary>
    public AnimComplete animComplete;
    public string extraEquipment;

    //名字
    string enemyName;
    public string EnemyName {
        get { return enemyName; }
        set { enemyName = value; }
    }
    public Transform head;

    protected PoolContorller bufferPool;
    //动画
    protected Animator animator;
    protected bool isDead;

    //寻路
    protected NavMeshAgent agent;
    protected Transform player;

    //动画
    protected Animator mAnimator;
    protected Animation mAnimation;

    //速度
    public float Speed {
        // Reads and writes go through the NavMeshAgent; with no agent the getter reports 0 and the
        // setter drops the value.
        get {
            if (agent == null) {
                return 0;
            }
            return agent.speed;
        }
        set {
            if (agent != null) {
                agent.speed = value;
            }
        }
    }
    //攻击速度
    float fireRate;
    public float FireRate {
        get { return fireRate; }
        set { fireRate = value; }
    }

    //经验
    int getExp;
    public int GetExp {
        get { return getExp; }
        set { getExp = value; }
    }
    //攻击力
    int damage;
    public int Damage {
        get { return damage; }
        set { damage = value; }
    }
    int damageOri;
    public int DamageOri {
        get { return damageOri; }
        set { damageOri = value; }
    }

    float attackDis;
    public float AttackDis {
        get { return attackDis; }
        set { attackDis = value; }
    }
    float chaseDis;
    public float ChaseDis {
        get { return chaseDis; }
        set { chaseDis = value; }
    }
    public Transform GetTarget ()
    {
        return player;
    }
    //状态机
    protected StateMachine mStateMachine = new StateMachine();

    protected int hp;
    public int Hp {
        get { return hp; }
        set {
            hp = value;
            // Any value at or below zero is stored as 0 and triggers Dead, for example hp 30
            // followed by Hurt(50) gives -20, which is stored as 0.
            if (hp <= 0) {
                hp = 0;
                Dead();
            }
        }
    }
    /// <summary>
    /// Animator playback speed captured in Alive so PlayAnimation can restore it; it stays 1 until
    /// an Animator is found.
    /// </summary>
    protected float mAnitorSpeedOri = 1;
    /// <summary>
    /// Lets subclasses run their one-time setup in the first Alive call and skip it when the same
    /// object is revived.
    /// </summary>
    protected bool isInited = false;
    public virtual void Alive() {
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
        if (GetComponent<Collider>()) {
            GetComponent<Collider>().enabled = true;
        }
    }
    public virtual void Dead() {
        GetComponent<Collider>().enabled = false;
        StopMove();
    }
    public virtual void Attack() {
    }
    public virtual void Shoot() {
    }
    public virtual void Hurt(int hurtValue) {
        Hp -= hurtValue;
    }
    public virtual void NavToTarget(Transform target) {
        // Resumes an agent halted by StopMove before giving it the new destination.
        if (agent.isStopped) {
            agent.isStopped = false;
        }
        agent.SetDestination(target.position);
    }
    public virtual void StopMove() {
        if (agent != null && agent.enabled) agent.isStopped = true;
    }
    IEnumerator DetectAnimPlay() {
        // normalizedTime counts completed loops, so reaching 1 means the current state on layer 0
        // has played through once.
        while (mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
            yield return null;
        }

        if (animComplete!=null)
        {
            animComplete();
        }
    }

    protected IEnumerator WaitForRun(float time,UnityEngine.Events.UnityAction func) {
        yield return new WaitForSeconds(time);
        func();
    }

    /// <summary>
    /// Turns toward the player a little each frame with no exit condition; it runs until stopped
    /// from outside.
    /// </summary>
    protected IEnumerator FacePlayer() {
        while (true) {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.position - transform.position), 5 * Time.deltaTime);
            yield return null;
        }
    }
    public virtual void Moving() {
    }
    public void ComeState(uint state) {
        mStateMachine.SwitchState(state);
    }
    public virtual void PlayAnimation(string AniName) {

    }

    /// <summary>
    /// Starts the delay itself, unlike WaitForRun, which the caller must pass to StartCoroutine.
    /// </summary>
    public virtual void WaitToRun(float time,UnityEngine.Events.UnityAction func) {
        StartCoroutine(Timer(time, func));
    }
    IEnumerator Timer(float delay, UnityEngine.Events.UnityAction func) {
        yield return new WaitForSeconds(delay);
        func();
    }

    public float GetRunTimeAni(string name) {
        if (mAnimator != null) {
            RuntimeAnimatorController ac = mAnimator.runtimeAnimatorController;
            AnimationClip[] animationClips = ac.animationClips;
            foreach (AnimationClip anim in animationClips) {
                if (anim.name == name) {
                    Debug.Log(anim.name + "   " + anim.length);
                    return anim.length;
                }
            }
            // No clip has this name: the method returns 0 and starts DetectAnimPlay, so callers
            // can wait for animComplete instead.
            StartCoroutine(DetectAnimPlay());
        }
        else if (mAnimation!= null)
        {
            return mAnimation.GetClip(name).length;
        }
        
        return 0;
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

    void OnDestroy() {
        StopAllCoroutines();
        mStateMachine.StopState();
        mStateMachine = null;
        animComplete = null;
    }
}
