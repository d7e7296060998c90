/*
 * Drives island animals and wolves through a per-object state machine and shows their health bar.
 * IslandMonster stores tuning values, the chase target, patrol points and pools, and registers its
 * states in Awake. SetTarget should precede SetAttribute, and FirstInState supplies the patrol
 * points and enters Stand. Each state polls distances to the target every frame and calls
 * ComeState to move on: wolves go to Attack, other monsters to Evade. SetBlood applies damage and
 * switches to BeAttack or Dead, and Dead returns the object to its pool after the death clip.
 * IslandMonsterBlood turns remaining health into a texture offset.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 怪物
/// </summary>
public class IslandMonster : MonoBehaviour {

    /// <summary>
    /// 角色状态
    /// </summary>
    public enum StateType : uint
    {
        /// <summary>
        /// The values are state ids for the machine. Through ToString the member names are also the
        /// animation clip names passed to PlayAnimation and GetRunTimeAni, so renaming a member
        /// changes which clip plays.
        /// </summary>
        Stand = 0,
        Walk = 1,
        Attack = 2,
        BeAttack = 3,
        BossAttack = 4,
        Patrol = 5,
        Dead = 6,
        Evade = 7,
        Run = 8,
    }

	/// <summary>
	/// Awake registers the states here. Update, FixedUpdate and LateUpdate forward each tick to the
	/// active state.
	/// </summary>
	[HideInInspector]
	public StateMachine PlayerStateMachine = new StateMachine ();

	/// <summary>
	/// Holds the last destination handed to the agent by MonsterNavToTank.
	/// </summary>
	private Vector3 mTankVec = new Vector3 (0f,0f,0f);

    /// <summary>
    /// 寻路网格
    /// </summary>
	public NavMeshAgent mNavmeshAgent;

    /// <summary>
    /// 动画组建
    /// </summary>
    private Animator mAnimator;

    /// <summary>
    /// 动画组建
    /// </summary>
    private Animation mAnimation;

    /// <summary>
    /// 动画名称集合
    /// </summary>
    private List<string> mAnimationStr = new List<string>();

    /// <summary>
    /// 是否带有动画组建 --自动判断是否带有
    /// </summary>
    public bool isAnimator = true;

    /// <summary>
    /// 动画速度
    /// </summary>
    private float mAnimationSpeed = 1f;

    /// <summary>
    /// 追击目标
    /// </summary>
    private Transform mTarget;

    /// <summary>
    /// 怪物池
    /// </summary>
	public BufferPoolContorller mMonsterBufferPoolContorller;

    /// <summary>
    /// 血量显示
    /// </summary>
    public BufferPoolContorller mMonsterBloodBufferPoolContorller;
    public GameObject bloodImage;

    /// <summary>
    /// 是否能进入巡逻
    /// </summary>
    public bool isCanEnter = true;//当死亡时 就不能进入了

    /// <summary>
    /// 怪物或野狼
    /// </summary>
    public bool isWolf;

    /// <summary>
    /// 是否开启了减速buff
    /// </summary>
    private bool isSlow;

    private bool isRun;

    /// <summary>
    /// 攻击状态距离标准
    /// </summary>
    private float mMonsterPatrolDis;

    /// <summary>
    /// 攻击距离标准
    /// </summary>
    private float mMonsterDisTank;

    /// <summary>
    /// boss攻击距离标准
    /// </summary>
    private float mBossDisPlayer;

    /// <summary>
    /// 怪物 移动到坦克多远距离 攻击
    /// </summary>
    private float mTankDisTank;

    /// <summary>
    /// 怪物逃跑或改变位置时的速度
    /// </summary>
    private float mAttackOrEvadeSpeed;

    /// <summary>
    /// 逃跑或转移时的动画倍速
    /// </summary>
    private float mAttackOrEvadeAniSpeed;

    /// <summary>
    /// 追击目标状态
    /// </summary>
    private float mTargetBlood;

    /// <summary>
    /// 怪物血量
    /// </summary>
    private float mBlood;

    /// <summary>
    /// boss原始血量
    /// </summary>
    private float mOriBlood;

    /// <summary>
    /// 怪物攻击力
    /// </summary>
    private float mPower;

    /// <summary>
    /// 怪物速度
    /// </summary>
    private float mSpeed;

    /// <summary>
    /// Animator speed cached in Awake. PlayAnimation, SetSlow and SetRunSpeed scale from this value
    /// rather than the current speed, so repeated calls on the Animator path don't compound.
    /// </summary>
    private float mAnitorSpeedOri;

    private float mAnimationSpeedOri;

    /// <summary>
    /// Child named monsterPos, found in Awake. The states measure distances to the target and to
    /// waypoints from here, not from the root.
    /// </summary>
    public Transform monsterPos;

    public Transform monsterBlood;

    /// <summary>
    /// 巡逻范围点
    /// </summary>
    private Transform[] mPatrolStatePos;

    /// <summary>
    /// BOSS不同于怪 需要定 死区
    /// </summary>
    private int mBossState;

    /// <summary>
    /// 血条
    /// </summary>
    private IslandMonsterBlood mBloodBox;

    /// <summary>
    /// SetBoxCollider switches these objects on in SetAttribute and off when SetBlood kills the
    /// monster.
    /// </summary>
    public GameObject[] BoxCollider;

    private IslandHuntingProxy mIslandHuntingProxy;

    private Transform mainCamera;

    /// <summary>
    /// boss的石头攻击弹
    /// </summary>
    private GameObject mStoenWeapon;

    /// <summary>
    /// boss石头攻击用池
    /// </summary>
    private BufferPoolContorller mBufferPoolContorller;

    /// <summary>
    /// boss攻击弹位置
    /// </summary>
    public Transform bossWeaponBirthPlace;

    /// <summary>
    /// 是否是boss攻击保护保护时间
    /// </summary>
    public bool isBossAttack;

    /// <summary>
    /// 怪物死亡后从被攻击中移除死亡
    /// </summary>
    private List<Transform> monsterlistDead = new List<Transform>();

    private Vector2 screenPos = new Vector2(0, 0);

	// Use this for initialization
	void Awake () {
        // isAnimator picks which animation component is fetched. True uses Animator and caches its
        // speed; false uses the legacy Animation component, and the other reference stays null.
        if (isAnimator)
        {
            mAnimator = this.GetComponent<Animator>();
            mAnitorSpeedOri = mAnimator.speed;
        }
        else
        {
            mAnimation = this.GetComponent<Animation>();
        }
        mBloodBox = this.GetComponent<IslandMonsterBlood>();
        mNavmeshAgent = this.GetComponent<NavMeshAgent>();
        monsterPos = this.transform.Find("monsterPos");
        monsterBlood = this.transform.Find("Blood");

        // The seven states each keep this monster and read its values through the getters. Until
        // SetAttribute runs, the distances, speeds and health they read are zero.
        this.PlayerStateMachine.RegisterState(new IslandMonsterAttack(this));
        this.PlayerStateMachine.RegisterState(new IslandMonsterBeAttack(this));
        this.PlayerStateMachine.RegisterState(new IslandMonsterDead(this));
        this.PlayerStateMachine.RegisterState(new IslandMonsterPatrol(this));
        this.PlayerStateMachine.RegisterState(new IslandMonsterStand(this));
        this.PlayerStateMachine.RegisterState(new IslandMonsterWalk(this));
        this.PlayerStateMachine.RegisterState(new IslandMonsterEvade(this));
    }

    /// <summary>
    /// Every state class switches through this call and never touches the machine directly.
    /// </summary>
    public void ComeState(uint state)
    {
        this.PlayerStateMachine.SwitchState(state);
    }

    /// <summary>
    /// Keeps the caller's array itself, not a copy. Stand is entered first, and its timer later
    /// hands off to Patrol.
    /// </summary>
    public void FirstInState(Transform[] bossStatePos)
    {
        mPatrolStatePos = bossStatePos;
        this.ComeState((uint)StateType.Stand);
    }

    /// <summary>
    /// With an Animator, speed is rebuilt each call as original × slow factor × speed, e.g. 1 × 0.5
    /// × 2 = 1. With legacy Animation, a clip's speed is multiplied by the slow factor only the
    /// first time its name is seen, and the name is appended to mAnimationStr. The speed argument
    /// is not applied on the legacy path.
    /// </summary>
    public void PlayAnimation(string AniName, float speed = 1)
    {
        if (isAnimator && mAnimator != null)
        {
            mAnimator.Play(AniName);
            mAnimator.speed = mAnitorSpeedOri * mAnimationSpeed * speed;
        }
        else if (mAnimation != null)
        {
            if (!mAnimationStr.Contains(AniName))
            {
                mAnimationStr.Add(AniName);
                mAnimation[AniName].speed = mAnimation[AniName].speed * mAnimationSpeed;
            }
            mAnimation.Play(AniName);
        }
    }

    /// <summary>
    /// Every state's OnUpdate does nothing while this is null.
    /// </summary>
    public void SetTarget(Transform tar)
    {
        this.mTarget = tar;
    }

    public Transform GetTarget()
    {
        return mTarget;
    }

    /// <summary>
    /// 设置人物属性
    /// </summary>
    /// <param name="monsterPatrolDis">巡逻范围</param>
    /// <param name="monsterDisTank">怪物攻击范围</param>
    /// <param name="bossDisPlayer">boss攻击距离</param>
    /// <param name="attackOrEvadeSpeed">怪物奔跑或逃跑速度</param>
    /// <param name="attackOrEvadeAniSpeed">奔跑逃跑时动画的倍速</param>
    /// <param name="blood">血量</param>
    /// <param name="power">攻击力</param>
    /// <param name="targetBlood">目标血量</param>
    /// <param name="speed">移动速度</param>
    /// <param name="islandHuntingProxy"></param>
    /// <param name="monsterPool">怪物池</param>
    /// <param name="list">死亡后不再被攻击</param>
    public void SetAttribute(float monsterPatrolDis, float monsterDisTank,float bossDisPlayer,float tankDisTank,float attackOrEvadeSpeed,float attackOrEvadeAniSpeed, float blood, float power, float targetBlood, float speed, IslandHuntingProxy islandHuntingProxy, BufferPoolContorller monsterPool, List<Transform> list)
    {
        // Every per-spawn value is overwritten here: the boss flag, tuning values, current and
        // original health, agent settings, colliders and the dead list.
        isBossAttack = false;
        this.mMonsterPatrolDis = monsterPatrolDis;
        this.mMonsterDisTank = monsterDisTank;
        this.mBossDisPlayer = bossDisPlayer;
        this.mTankDisTank = tankDisTank;
        this.mAttackOrEvadeSpeed = attackOrEvadeSpeed;
        this.mAttackOrEvadeAniSpeed = attackOrEvadeAniSpeed;
        this.mBlood = blood;
        this.mOriBlood = blood;
        // Hands mTarget to the health bar so the bar can face it. If SetTarget hasn't run yet, the
        // bar gets null and stops turning.
        mBloodBox.SetOriginBlood(mBlood, mTarget);
        this.mPower = power;
        this.mTargetBlood = targetBlood;
        this.mSpeed = speed;
        // The agent halts at attack range, which is the same distance at which Attack starts
        // hitting.
        this.mNavmeshAgent.stoppingDistance = mMonsterDisTank;
        this.mNavmeshAgent.speed = mSpeed;
        this.mIslandHuntingProxy = islandHuntingProxy;
        this.mMonsterBufferPoolContorller = monsterPool;
        SetBoxCollider(true);
        // Keeps the caller's list itself. Dead removes this transform from it after the death
        // clip.
        monsterlistDead = list;
    }

    public List<Transform> GetMonsterlistDead()
    {
        return monsterlistDead;
    }

    public void SetBloodImage(string imageName,Transform camera, BufferPoolContorller monsterPool)
    {
        this.mMonsterBloodBufferPoolContorller = monsterPool;
        this.mainCamera = camera;
    }

    public float GetSpeed()
    {
        return mSpeed;
    }

    /// <summary>
    /// 获取巡逻范围
    /// </summary>
    /// <returns></returns>
    public float GetMonsterPatrolDis()
    {
        return mMonsterPatrolDis;
    }

    /// <summary>
    /// 获取攻击距离
    /// </summary>
    /// <returns></returns>
    public float GetMonsterDisTank()
    {
        return mMonsterDisTank;
    }

    public float GetTankDisTank()
    {
        return mTankDisTank;
    }

    /// <summary>
    /// 获取逃跑或旋转坦克速度
    /// </summary>
    /// <returns></returns>
    public float GetAttackOrEvadeSpeed()
    {
        return mAttackOrEvadeSpeed;
    }

    /// <summary>
    /// 获取跑动和逃跑时倍速
    /// </summary>
    /// <returns></returns>
    public float GetAttackOrEvadeAniSpeed()
    {
        return mAttackOrEvadeAniSpeed;
    }

    /// <summary>
    /// Records the point and makes it the agent's destination. Patrol and Evade also route waypoint
    /// positions through here.
    /// </summary>
    public void MonsterNavToTank(Vector3 vec)
    {
        this.mTankVec = vec;
        this.mNavmeshAgent.destination = vec;
    }

    /// <summary>
    /// Finds the clip by exact name in the Animator controller and divides its length by the
    /// current animator speed, e.g. a 1.2 s clip at speed 2 gives 0.6 s. At speed 0 the raw length
    /// is returned. The legacy path returns the unscaled clip length. If the Animator has no
    /// matching clip, or neither component is present, 0 is returned.
    /// </summary>
    public float GetRunTimeAni(string name)
    {
        if (isAnimator)
        {
            if (mAnimator != null)
            {
                RuntimeAnimatorController ac = mAnimator.runtimeAnimatorController;
                AnimationClip[] acs = ac.animationClips;
                for (int i = 0, j = acs.Length; i < j; i++)
                {
                    AnimationClip anis = ac.animationClips[i];
                    if (anis.name == name)
                    {
                        if(mAnimator.speed != 0)
                            return anis.length / mAnimator.speed;
                        else
                            return anis.length;
                    }
                }
            }
        }
        else if (mAnimation != null)
        {
            return mAnimation.GetClip(name).length;
        }
        return 0;
    }

    /// <summary>
    /// 获取攻击力
    /// </summary>
    /// <returns></returns>
    public float GetPower()
    {
        return mPower;
    }

    /// <summary>
    /// Reads the proxy's live TankBlood on each call, not the targetBlood stored by SetAttribute.
    /// The states stop acting once this is at or below zero.
    /// </summary>
    public float GetTargetBlood()
    {
        return mIslandHuntingProxy.TankBlood;
    }

    public IslandHuntingProxy GetProxy()
    {
        return mIslandHuntingProxy;
    }

    /// <summary>
    /// Does nothing once health is already at or below zero, so a dead monster is not processed
    /// again. Example: at 10 health a hit of 4 leaves 6, enters BeAttack and moves the bar to
    /// offset 0.4. A further hit of 7 leaves -1, skips BeAttack and runs the death steps.
    /// </summary>
    public void SetBlood(float plusBlood, Dictionary<Transform, int> mMonsterList, bool isVic, List<Transform> monsterList)
    {
        if (mBlood > 0)
        {
            this.mBlood -= plusBlood;
            if (mBlood > 0)
            {
                this.ComeState((uint)StateType.BeAttack);
            }
            mBloodBox.SetBloodBox(mBlood);
            if (mBlood <= 0)
            {
                // On death, the gold effect is announced, the monster is removed from both caller
                // collections, its hit colliders are switched off and Dead starts.
                Facadex.Instance.SendNotification("GOLD_EFFECT", this.gameObject);
                mMonsterList.Remove(this.gameObject.transform);
                monsterList.Remove(this.gameObject.transform);
                SetBoxCollider(false);
                this.ComeState((uint)StateType.Dead);
                if (isVic)
                {
                    // The count is taken after the removal above, so the kill that empties the
                    // dictionary is the one that shows the victory tip.
                    if(mMonsterList.Count == 0)
                        Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
                }
            }
        }
    }

    private void SetBoxCollider(bool isTrue)
    {
        if (BoxCollider != null)
        {
            for (int i = 0; i < BoxCollider.Length; i++)
            {
                BoxCollider[i].SetActive(isTrue);
            }
        }
    }

    public float GetBlood()
    {
        return mBlood;
    }

    /// <summary>
    /// Applies only while isSlow is false, so after a call with true every later call does nothing.
    /// The factor multiplies the agent's current speed, e.g. 4 × 0.5 = 2. It is also kept in
    /// mAnimationSpeed, so later PlayAnimation calls stay slowed.
    /// </summary>
    public void SetSlow(bool isSlowOpen,float percent)
    {
        if(!isSlow)
        {
            isSlow = isSlowOpen;
            mAnimationSpeed = percent;
            mNavmeshAgent.speed = mNavmeshAgent.speed * percent;
            if (isAnimator)
            {
                mAnimator.speed = mAnitorSpeedOri * mAnimationSpeed;
            }
            else
            {
                // The legacy path scales the clip last appended to mAnimationStr. At least one
                // clip must have gone through PlayAnimation first, otherwise the index is -1.
                mAnimation[mAnimationStr[mAnimationStr.Count - 1]].speed = mAnimation[mAnimationStr[mAnimationStr.Count - 1]].speed * mAnimationSpeed;
            }
        }
    }

    /// <summary>
    /// 设置Animator和navmeshAgent的速度参数
    /// </summary>
    /// <param name="speed"></param>
    /// <param name="aniSpeedPercent">动画速度乘以正常速度的百分比</param>
    public void SetRunSpeed(float speed,float aniSpeedPercent)
    {
        // Sets the agent speed outright, not relative to the current value. The Animator speed is
        // derived from the cached original, which replaces any slow factor. The legacy clip speed
        // is multiplied instead, so a later call with the reciprocal undoes it, e.g. × 2 then ×
        // 0.5.
        mNavmeshAgent.speed = speed;
        if (isAnimator)
        {
            mAnimator.speed = mAnitorSpeedOri * aniSpeedPercent;
        }
        else
        {
            mAnimation[mAnimationStr[mAnimationStr.Count - 1]].speed = mAnimation[mAnimationStr[mAnimationStr.Count - 1]].speed * aniSpeedPercent;
        }
    }

    /// <summary>
    /// 改变死亡区下标 BOSS用
    /// </summary>
    /// <param name="pos"></param>
    public void SetBossState(bool isother,int pos)
    {
        // With isother, the value toggles between 0 and 1, and any other value is left unchanged.
        // Without it, pos is stored directly. GetPatrolStatePos uses the result as an index into
        // mPatrolStatePos, so it must stay within that array.
        if(isother)
        {
            if(mBossState == 1)
            {
                mBossState = 0;
            }
            else if(mBossState == 0)
            {
                mBossState = 1;
            }
        }
        else
        {
            mBossState = pos;
        }
    }

    /// <summary>
    /// 设置boss武器
    /// </summary>
    /// <param name="stoneWeapon"></param>
    public void SetBossWeapon(GameObject stoneWeapon,BufferPoolContorller mufferPoolContorller)
    {
        // Stores the projectile object and its pool, which are handed out by GetStoneWeapon and
        // GetBufferPool.
        this.mStoenWeapon = stoneWeapon;
        this.mBufferPoolContorller = mufferPoolContorller;
    }

    public BufferPoolContorller GetBufferPool()
    {
        return mBufferPoolContorller;
    }

    public GameObject GetStoneWeapon()
    {
        return mStoenWeapon;
    }

    /// <summary>
    /// 获取死亡时 返回的巡逻点
    /// </summary>
    /// <returns></returns>
    public Transform GetPatrolStatePos()
    {
        return this.mPatrolStatePos[this.mBossState];
    }

    /// <summary>
    /// 获取巡逻点集合
    /// </summary>
    /// <returns></returns>
    public Transform[] GetPatrolAllPos()
    {
        return this.mPatrolStatePos;
    }

    // Update is called once per frame
    void Update () {
		// The patrol, stand, attack, evade, hit and dead states leave their fixed and late hooks
		// empty. For them, only this tick carries logic.
		this.PlayerStateMachine.OnUpdate ();
    }

    void FixedUpdate()
	{
		// Update the state specific physics update
		this.PlayerStateMachine.OnFixedUpdate ();
	}

	void LateUpdate()
	{
		this.PlayerStateMachine.OnLateUpdate ();
	}

	public void OnDestroy()
	{
		// Stops the running state when the object is destroyed.
		this.PlayerStateMachine.StopState ();
	}
}

/// <summary>
/// 怪物状态控制
/// </summary>
public class IslandMonsterPatrol : IState
{
    /// <summary>
    /// Walks to random patrol points. Near a point, a coin flip either picks another point or drops
    /// to Stand. Seeing the target within patrol distance hands over to Attack for wolves and to
    /// Evade for other monsters.
    /// </summary>
    private IslandMonster monster;

    /// <summary>
    /// 当前巡逻点
    /// </summary>
    private Transform stateNow;

    /// <summary>
    /// 是否进入该状态
    /// </summary>
    private bool isEnter;

    /// <summary>
    /// 巡逻点集合
    /// </summary>
    private List<Transform> stateList = new List<Transform>();

    private int numPos;

    private float range;

    public IslandMonsterPatrol(IslandMonster monster)
    {
        this.monster = monster;
    }

    public uint GetStateID()
    {
        return (uint)IslandMonster.StateType.Patrol;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // isEnter is set only when there was a previous state. Without it, the monster still
        // walks, but the arrival check in OnUpdate stays off.
        if (preState != null)
        {
            isEnter = true;
            OnEnterState();
        }
        else
        {
            OnEnterState();
        }
    }

    /// <summary>
    /// Restarts the agent, plays the Walk clip and heads to a randomly chosen point, which may be
    /// the one just reached.
    /// </summary>
    private void OnEnterState()
    {
        monster.mNavmeshAgent.isStopped = false;
        monster.PlayAnimation(IslandMonster.StateType.Walk.ToString());
        monster.MonsterNavToTank(GetNextState().position);
    }

    private Transform GetNextState()
    {
        // Integer Random.Range excludes the upper bound, so any index of the patrol array can come
        // up. An empty array fails at the indexing below.
        numPos = UnityEngine.Random.Range(0, monster.GetPatrolAllPos().Length);
        stateNow = monster.GetPatrolAllPos()[numPos];
        return monster.GetPatrolAllPos()[numPos];
    }

    /// <summary>
    /// 每只小动物进入巡逻状态后 有几率停止巡逻立刻执行Stand
    /// </summary>
    private void PatrolOrStand()
    {
        // The integer overload returns 0 or 1, giving an even chance: 0 keeps patrolling and 1
        // goes to Stand.
        range = UnityEngine.Random.Range(0, 2);
        if (range < 1f)
        {
            OnEnterState();
        }
        else
        {
            monster.ComeState((uint)IslandMonster.StateType.Stand);
        }
    }

    public void OnFixedUpdate()
    {

    }

    public void OnLateUpdate()
    {

    }

    public void OnLeave(IState nextState, object param1, object param2)
    {
        stateList.Clear();
        // Clearing isEnter turns off the arrival check once the state has ended.
        isEnter = false;
    }

    public void OnUpdate()
    {
        if (monster.GetTarget() != null)
        {
            // Seeing the target takes priority over arrival. The target must be within patrol
            // distance of monsterPos and still alive, and isCanEnter must hold.
            if (Vector3.Distance(monster.GetTarget().position, monster.monsterPos.transform.position) <= monster.GetMonsterPatrolDis() && monster.GetTargetBlood() > 0 && monster.isCanEnter)
            {
                if (monster.isWolf)
                {
                    monster.ComeState((uint)IslandMonster.StateType.Attack);
                }
                else
                {
                    monster.ComeState((uint)IslandMonster.StateType.Evade);
                }
            }
            else if (stateNow != null && Vector3.Distance(monster.monsterPos.transform.position, stateNow.transform.position) <= 3f && monster.GetTargetBlood() > 0 && monster.isCanEnter && isEnter)
            {
                // Arrival means being within 3 units of the chosen point. If the next roll picks
                // the same point, the check fires again on the next frame and rolls again.
                PatrolOrStand();
            }
        }
    }
}

/// <summary>
/// 怪物站立
/// </summary>
public class IslandMonsterStand : IState
{
    /// <summary>
    /// Stops the agent and idles for a random 0 to 5 seconds before returning to Patrol, unless the
    /// target is seen first.
    /// </summary>
    private IslandMonster monster;
    private float time;
    private bool isEnter;
    private float idleTime = 5;

    public IslandMonsterStand(IslandMonster monster)
    {
        this.monster = monster;
    }

    public uint GetStateID()
    {
        return (uint)IslandMonster.StateType.Stand;
    }

    /// <summary>
    /// 进入该状态
    /// </summary>
    /// <param name="machine"></param>
    /// <param name="preState"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // Both branches do the same thing: mark the entry and start idling.
        if (preState != null)
        {
            isEnter = true;
            OnStandEnter();
        }
        else
        {
            isEnter = true;
            OnStandEnter();
        }
    }

    private void OnStandEnter()
    {
        monster.mNavmeshAgent.isStopped = true;
        monster.PlayAnimation(IslandMonster.StateType.Stand.ToString());
        monster.StartCoroutine(ComeToPatrol());
    }

    IEnumerator ComeToPatrol()
    {
        // Float Random.Range includes both ends, so the wait is anywhere from 0 to idleTime. The
        // coroutine runs on the monster, and isEnter stops it from switching if Stand was left
        // during the wait.
        time = UnityEngine.Random.Range(0f, idleTime);
        yield return new WaitForSeconds(time);
        if (isEnter)
        {
            monster.ComeState((uint)IslandMonster.StateType.Patrol);
        }
    }

    public void OnFixedUpdate()
    {

    }

    public void OnLateUpdate()
    {

    }

    public void OnLeave(IState nextState, object param1, object param2)
    {
        isEnter = false;
    }

    public void OnUpdate()
    {
        if (monster.GetTarget() != null)
        {
            // Same sighting rule as Patrol: in range, target alive and isCanEnter set.
            if (Vector3.Distance(monster.GetTarget().position, monster.monsterPos.transform.position) <= monster.GetMonsterPatrolDis() && monster.GetTargetBlood() > 0 && monster.isCanEnter)
            {
                if (monster.isWolf)
                {
                    monster.ComeState((uint)IslandMonster.StateType.Attack);
                }
                else
                {
                    monster.ComeState((uint)IslandMonster.StateType.Evade);
                }
            }
        }
    }
}

/// <summary>
/// 怪物攻击
/// </summary>
public class IslandMonsterAttack : IState
{
    /// <summary>
    /// Chases the target with the Run clip at the chase speed. Within attack range it deals damage
    /// on a timer while turning to face the target. Moving back out of attack range resumes the
    /// chase, and leaving patrol range gives up and goes to Stand.
    /// </summary>
    private IslandMonster monster;

    /// <summary>
    /// 是否进入该状态
    /// </summary>
    private bool isEnter;
    /// <summary>
    /// attackWalk and attackAttack record which sub-phase is running, so OnUpdate starts each phase
    /// only once per switch.
    /// </summary>
    private bool attackWalk;
    private bool attackAttack;

    /// <summary>
    /// Angle in degrees between the facing and the direction to the target, refreshed at each hit.
    /// RotationAngle turns the monster only while this exceeds 20.
    /// </summary>
    private float angle = 60f;

    /// <summary>
    /// Handle for AttackTank, which runs on GameMgr rather than on the monster. It has to be
    /// stopped here in OnLeave and when the chase resumes.
    /// </summary>
    private Coroutine mAttackRoutine;

    public IslandMonsterAttack(IslandMonster monster)
    {
        this.monster = monster;
    }

    public uint GetStateID()
    {
        return (uint)IslandMonster.StateType.Attack;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        if (preState != null)
        {
            isEnter = true;
            attackWalk = false;
            attackAttack = false;
            monster.mNavmeshAgent.isStopped = false;
            StartWalk();
        }
        else
        {
            isEnter = true;
            attackWalk = false;
            attackAttack = false;
            monster.mNavmeshAgent.isStopped = false;
            StartWalk();
        }
    }

    /// <summary>
    /// Needs a non-null target. Sets the destination and raises the agent speed to the chase speed;
    /// OnLeave restores the base speed.
    /// </summary>
    private void StartWalk()
    {
        monster.PlayAnimation(IslandMonster.StateType.Run.ToString());
        attackWalk = true;
        monster.MonsterNavToTank(monster.GetTarget().position);
        monster.mNavmeshAgent.speed = monster.GetAttackOrEvadeSpeed();
    }

    private void StartAttack()
    {
        mAttackRoutine = GameMgr.Instance.StartCoroutine(AttackTank());
    }

    IEnumerator AttackTank()
    {
        // The first hit lands partway into the clip, at its length divided by 2.8, e.g. a 1.4 s
        // clip at speed 1 waits 0.5 s. Later hits come one full clip length apart.
        monster.PlayAnimation(IslandMonster.StateType.Attack.ToString(), 1);
        yield return new WaitForSeconds(monster.GetRunTimeAni(IslandMonster.StateType.Attack.ToString()) / 2.8f);
        
        // isEnter is checked again after every wait because the state may have been left during
        // it.
        if (isEnter)
        {
            angle = Vector3.Angle(monster.transform.forward, (monster.GetTarget().position - monster.monsterPos.transform.position).normalized);
            if (monster.GetTargetBlood() > 0)
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PLAYERHURT_BG"));
                // Damage is sent as an ATTACK_TANK notification carrying the monster's power. The
                // monster never changes the target's health directly.
                Facadex.Instance.SendNotification("ATTACK_TANK", monster.GetPower());
            }
        }
        // The loop also ends when the monster or the target dies, even if OnLeave hasn't stopped
        // the coroutine.
        while (isEnter && monster.GetBlood() > 0 && monster.GetTargetBlood() > 0)
        {
            yield return new WaitForSeconds(monster.GetRunTimeAni(IslandMonster.StateType.Attack.ToString()));
            if (isEnter)
            {
                angle = Vector3.Angle(monster.transform.forward, (monster.GetTarget().position - monster.monsterPos.transform.position).normalized);
                if (monster.GetTargetBlood() > 0)
                {
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PLAYERHURT_BG"));
                    Facadex.Instance.SendNotification("ATTACK_TANK", monster.GetPower());
                }
            }
        }
        // Only a dead target causes a switch here. If the monster itself died, SetBlood has
        // already moved it to Dead.
        if (monster.GetTargetBlood() <= 0 && isEnter)
        {
            monster.ComeState((uint)IslandMonster.StateType.Stand);
        }
    }

    /// <summary>
    /// 攻击时转向
    /// </summary>
    private void RotationAngle()
    {
        if (angle > 20f)
        {
            // Slerp by deltaTime × 2 closes part of the remaining gap each frame, so the turn
            // slows as it nears the target.
            monster.transform.rotation = Quaternion.Slerp(monster.transform.rotation, GetLookAtEuler(monster.transform, monster.GetTarget().position), Time.deltaTime * 2f);
        }
    }

    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        // Builds a rotation pointing from the object toward the point, including any height
        // difference.
        Vector3 vDelta = targetPoint - originalObj.position;
        Quaternion q = Quaternion.LookRotation(vDelta);
        return q;
    }

    public void OnFixedUpdate()
    {

    }

    public void OnLateUpdate()
    {

    }

    public void OnLeave(IState nextState, object param1, object param2)
    {
        // Clearing isEnter also ends AttackTank's loop at its next check. The coroutine is stopped
        // here as well so it ends at once.
        isEnter = false;
        monster.mNavmeshAgent.speed = monster.GetSpeed();
        if (mAttackRoutine != null)
        {
            GameMgr.Instance.StopCoroutine(mAttackRoutine);
            mAttackRoutine = null;
        }
    }

    public void OnUpdate()
    {
        if (monster.GetTarget() != null)
        {
            // There are three distance bands from monsterPos: beyond patrol distance the chase
            // ends, within attack distance hits start, and in between the monster keeps following.
            // Example with patrol distance 10 and attack distance 2: at 12 it goes to Stand, at
            // 1.5 it attacks, at 6 it chases.
            if (Vector3.Distance(monster.GetTarget().position, monster.monsterPos.transform.position) > monster.GetMonsterPatrolDis())
            {
                attackWalk = false;
                attackAttack = false;
                monster.ComeState((uint)IslandMonster.StateType.Stand);
            }
            else if (Vector3.Distance(monster.GetTarget().position, monster.monsterPos.transform.position) <= monster.GetMonsterDisTank())
            {
                if (!attackAttack)
                {
                    attackWalk = false;
                    attackAttack = true;
                    StartAttack();
                }
                else
                {
                    // While hits are running, only the turning is updated each frame.
                    RotationAngle();
                }
            }
            else if (Vector3.Distance(monster.GetTarget().position, monster.monsterPos.transform.position) <= monster.GetMonsterPatrolDis() && Vector3.Distance(monster.GetTarget().position, monster.monsterPos.transform.position) > monster.GetMonsterDisTank())
            {
                if (attackWalk)
                {
                    // Already chasing, so the destination is refreshed every frame as the target
                    // moves.
                    monster.MonsterNavToTank(monster.GetTarget().position);
                }
                else
                {
                    // Coming back from the attack band: the hit timer is stopped before the chase
                    // restarts.
                    attackAttack = false;
                    attackWalk = true;
                    if (mAttackRoutine != null)
                    {
                        GameMgr.Instance.StopCoroutine(mAttackRoutine);
                        mAttackRoutine = null;
                    }
                    StartWalk();
                }
            }
        }
    }
}

/// <summary>
/// 怪物逃跑
/// </summary>
public class IslandMonsterEvade : IState
{
    /// <summary>
    /// Runs with the Walk clip, at the flee speed and animation multiplier, to patrol points away
    /// from the target. On each arrival it picks a new point, until the target is beyond patrol
    /// distance, then it returns to Patrol.
    /// </summary>
    private IslandMonster monster;

    private Transform stateNow;

    /// <summary>
    /// 是否进入该状态
    /// </summary>
    private bool isEnter;

    private int numPos;

    public IslandMonsterEvade(IslandMonster monster)
    {
        this.monster = monster;
    }

    public uint GetStateID()
    {
        return (uint)IslandMonster.StateType.Evade;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // Only entries with a previous state set isEnter. OnUpdate needs it to pick a further
        // point; without it the monster waits at the first point until the target leaves range.
        if (preState != null)
        {
            monster.PlayAnimation(IslandMonster.StateType.Walk.ToString());
            isEnter = true;
            OnEnterState();
        }
        else
        {
            OnEnterState();
        }
    }

    private void OnEnterState()
    {
        monster.mNavmeshAgent.isStopped = false;
        monster.PlayAnimation(IslandMonster.StateType.Walk.ToString());
        monster.SetRunSpeed(monster.GetAttackOrEvadeSpeed(), monster.GetAttackOrEvadeAniSpeed());
        Evade();
    }

    private void Evade()
    {
        monster.MonsterNavToTank(GetNextState().position);
    }

    private Transform GetNextState()
    {
        // Takes the first patrol point, in array order, that meets three conditions. It is nearer
        // the monster than the target, farther from the target than the monster is, and farther
        // from the target than patrol distance. The point chosen last time is skipped. Example:
        // monster 4 from the target, point 3 from the monster and 9 from the target, patrol
        // distance 8, so all three conditions hold.
        for (int i = 0; i < monster.GetPatrolAllPos().Length; i++)
        {
            if (Vector3.Distance(monster.GetPatrolAllPos()[i].position, monster.monsterPos.transform.position) < Vector3.Distance(monster.GetPatrolAllPos()[i].position, monster.GetTarget().position) &&
                Vector3.Distance(monster.monsterPos.transform.position, monster.GetTarget().position) < Vector3.Distance(monster.GetPatrolAllPos()[i].position, monster.GetTarget().position) &&
                monster.GetMonsterPatrolDis() < Vector3.Distance(monster.GetPatrolAllPos()[i].position, monster.GetTarget().position))
            {
                if (stateNow != null)
                {
                    //不能和上次目标点重复
                    if (stateNow != monster.GetPatrolAllPos()[i])
                    {
                        stateNow = monster.GetPatrolAllPos()[i];
                        return monster.GetPatrolAllPos()[i];
                    }
                }
                else
                {
                    stateNow = monster.GetPatrolAllPos()[i];
                    return monster.GetPatrolAllPos()[i];
                }
            }
        }
        // When no point qualifies, a random one is returned and stateNow is left unchanged. The
        // arrival check therefore still measures to the previous point.
        numPos = UnityEngine.Random.Range(0, monster.GetPatrolAllPos().Length);
        return monster.GetPatrolAllPos()[numPos];
    }

    public void OnFixedUpdate()
    {

    }

    public void OnLateUpdate()
    {

    }

    public void OnLeave(IState nextState, object param1, object param2)
    {
        isEnter = false;
        // Restores the base agent speed. With legacy Animation, the reciprocal undoes the earlier
        // multiplier, e.g. 2 then 0.5. On the Animator path it sets the original speed divided by
        // the multiplier.
        monster.SetRunSpeed(monster.GetSpeed(), 1f / monster.GetAttackOrEvadeAniSpeed());
    }

    public void OnUpdate()
    {
        if (monster.GetTarget() != null)
        {
            // Acts only on arrival within 3 units of the last chosen point. If the target is now
            // beyond patrol distance, the monster returns to Patrol; otherwise it flees to another
            // point.
            if (stateNow != null && Vector3.Distance(monster.monsterPos.transform.position, stateNow.transform.position) <= 3f && monster.GetTargetBlood() > 0 && monster.isCanEnter)
            {
                if (Vector3.Distance(monster.GetTarget().position, monster.monsterPos.transform.position) > monster.GetMonsterPatrolDis() && monster.GetTargetBlood() > 0 && monster.isCanEnter)
                    monster.ComeState((uint)IslandMonster.StateType.Patrol);
                else if (isEnter)
                    Evade();
            }
        }
    }
}

/// <summary>
/// 怪物被攻击
/// </summary>
public class IslandMonsterBeAttack : IState
{
    /// <summary>
    /// Reaction to a non-fatal hit. Wolves play a sound and the hit clip at double speed, and hold
    /// still for the clip's length. Other monsters skip this and leave on the next frame.
    /// </summary>
    private IslandMonster monster;

    /// <summary>
    /// 是否进入该状态
    /// </summary>
    private bool isEnter;
    private bool mIsBeAttack;

    public IslandMonsterBeAttack(IslandMonster monster)
    {
        this.monster = monster;
    }

    public uint GetStateID()
    {
        return (uint)IslandMonster.StateType.BeAttack;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        if (preState != null)
        {
            isEnter = true;
            if (monster.isWolf)
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("WALFDEAD_BG"));
                mIsBeAttack = true;
                // The clip name comes from TitanMonster's StateType enum, not from this class's
                // enum.
                monster.PlayAnimation(TitanMonster.StateType.BeAttack.ToString(), 2f);
                monster.StartCoroutine(BeAttack());
            }
        }
        else
        {
            isEnter = true;
            if (monster.isWolf)
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("WALFDEAD_BG"));
                mIsBeAttack = true;
                monster.PlayAnimation(TitanMonster.StateType.BeAttack.ToString(), 2f);
                monster.StartCoroutine(BeAttack());
            }
        }
    }

    IEnumerator BeAttack()
    {
        // GetRunTimeAni divides by the doubled Animator speed set just before, so a 1 s clip waits
        // 0.5 s.
        yield return new WaitForSeconds(monster.GetRunTimeAni(IslandMonster.StateType.BeAttack.ToString()));
        if (isEnter)
        {
            mIsBeAttack = false;
        }
    }

    public void OnFixedUpdate()
    {

    }

    public void OnLateUpdate()
    {

    }

    public void OnLeave(IState nextState, object param1, object param2)
    {
        isEnter = false;
    }

    public void OnUpdate()
    {
        if (monster.GetTarget() != null)
        {
            // Once the hold ends, a target in patrol range sends wolves to Attack, and a target
            // out of range sends them back to Patrol. Other monsters go to Evade in both cases.
            // Nothing happens while the target is dead or isCanEnter is false.
            if (!mIsBeAttack)
            {
                if (Vector3.Distance(monster.GetTarget().position, monster.monsterPos.transform.position) <= monster.GetMonsterPatrolDis() && monster.GetTargetBlood() > 0 && monster.isCanEnter)
                {
                    if (monster.isWolf)
                    {
                        monster.ComeState((uint)IslandMonster.StateType.Attack);
                    }
                    else
                    {
                        monster.ComeState((uint)IslandMonster.StateType.Evade);
                    }
                }
                else if (Vector3.Distance(monster.GetTarget().position, monster.monsterPos.transform.position) > monster.GetMonsterPatrolDis() && monster.GetTargetBlood() > 0 && monster.isCanEnter)
                {
                    if (monster.isWolf)
                    {
                        monster.ComeState((uint)IslandMonster.StateType.Patrol);
                    }
                    else
                    {
                        monster.ComeState((uint)IslandMonster.StateType.Evade);
                    }
                }
            }
        }
    }
}

/// <summary>
/// 怪物死亡
/// </summary>
public class IslandMonsterDead : IState
{
    /// <summary>
    /// Stops the agent, plays the death clip and sound, and returns the monster to its pool after
    /// the clip.
    /// </summary>
    private IslandMonster monster;

    /// <summary>
    /// 死亡动画等待 只执行一次
    /// </summary>
    private bool isEnter;

    public IslandMonsterDead(IslandMonster monster)
    {
        this.monster = monster;
    }

    public uint GetStateID()
    {
        return (uint)IslandMonster.StateType.Dead;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        if (preState != null)
        {
            monster.mNavmeshAgent.isStopped = true;
            monster.PlayAnimation(IslandMonster.StateType.Dead.ToString());
            isEnter = true;
            monster.StartCoroutine(Dead());
        }
        else
        {
            monster.mNavmeshAgent.isStopped = true;
            monster.PlayAnimation(IslandMonster.StateType.Dead.ToString());
            isEnter = true;
            monster.StartCoroutine(Dead());
        }
    }

    IEnumerator Dead()
    {
        if (monster.isWolf)
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("WALFDEAD_BG"));
        }
        else
        {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("ANIMALDEAD_BG"));
        }
        // Waiting the clip length lets the death animation finish before pooling. isEnter skips
        // the cleanup if the state was left meanwhile.
        yield return new WaitForSeconds(monster.GetRunTimeAni(IslandMonster.StateType.Dead.ToString()));
        if (isEnter)
        {
            // Cleanup order: leave the caller's dead list, announce MEET_APPEAR at the Blood
            // child's position, move under the pool parent, then recycle.
            monster.GetMonsterlistDead().Remove(monster.transform);
            Facadex.Instance.SendNotification("MEET_APPEAR", monster.transform.Find("Blood").position);
            monster.transform.SetParent(monster.mMonsterBufferPoolContorller.GetPoolParent());
            monster.mMonsterBufferPoolContorller.Recycle(monster.gameObject,true);
        }
    }

    public void OnFixedUpdate()
    {

    }

    public void OnLateUpdate()
    {

    }

    public void OnLeave(IState nextState, object param1, object param2)
    {
        isEnter = false;
    }

    public void OnUpdate()
    {

    }
}

/// <summary>
/// 血条
/// </summary>
public class IslandMonsterBlood : MonoBehaviour
{
    /// <summary>
    /// Health bar drawn as a mesh whose texture offset shows lost health. It turns toward the
    /// target on every late update.
    /// </summary>
    public float bloodValue;

    public Transform bloodBar;

    private Material mMaterrial;

    private float maxBloodPer = 1f;

    private float minBloodPer;

    private float mBloodPercent;

    private Transform target;

    // Use this for initialization
    void Start()
    {
        // Reading .material gives this renderer its own material instance, so each monster's
        // offset is separate.
        mMaterrial = bloodBar.GetComponent<MeshRenderer>().material;
    }

    public void SetOriginBlood(float blood,Transform tar)
    {
        // bloodValue becomes the full-health reference for the offsets that follow.
        bloodValue = blood;
        target = tar;
    }

    public void SetBloodBox(float blood)
    {
        // Skipped when full health is 0, to avoid dividing by zero. Offset x is the fraction of
        // health lost: 100 full with 25 left gives 0.75.
        if (bloodValue != 0)
        {
            mBloodPercent = 1f - blood / bloodValue;
            Mathf.Clamp(mBloodPercent, minBloodPer, maxBloodPer);
            mMaterrial.mainTextureOffset = new Vector2(1f - blood / bloodValue, 0f);
        }
    }

    void LateUpdate()
    {
        // With no target, the bar keeps its last orientation.
        if (target != null)
        {
            bloodBar.LookAt(target);
        }
    }
}

/// <summary>
/// Data holder linking a collider object to its monster and marking whether it is the head; it has
/// no behaviour of its own.
/// </summary>
public class IslandMonsterBoxColloder : MonoBehaviour
{
    public GameObject monster;

    public bool isHead;
}
