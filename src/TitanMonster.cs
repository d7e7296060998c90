/*
 * Drives one enemy or boss by registering seven state objects with a StateMachine and forwarding
 * Unity's Update, FixedUpdate and LateUpdate calls to it. The states call back into this component
 * to play animations, steer the NavMeshAgent, read distances and health, and switch state through
 * ComeState. A spawner sets the monster up through SetAttribute, SetTarget and FirstInState, and
 * also SetBossWeapon for a boss; FirstInState starts a boss in Patrol and any other monster in
 * Stand. Damage arrives through SetBlood, which removes the monster from the caller's collections
 * and moves it to Dead once its health runs out. Animation runs either through an Animator or
 * through a legacy Animation component, chosen by isAnimator.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitanMonster : MonoBehaviour
{
    [HideInInspector]
    public StateMachine PlayerStateMachine = new StateMachine();
    private Animator mAnimator;
    private  Animation mAnimation;
    public bool isAnimator = true;
    private Transform mTarget;
    public UnityEngine.AI.NavMeshAgent mNavmeshAgent;
    private Transform mBoxCollider;
    public BufferPoolContorller mMonsterBufferPoolContorller;
    public bool isBoss;
    public bool isBossAttack;
    public Transform bossWeaponBirthPlace;

    public enum StateType : uint
    {
        Stand = 0,
        Walk = 1,
        Attack = 2,
        BeAttack = 3,
        BossAttack = 4,
        Patrol = 5,
        Dead = 6
    }

    void Awake()
    {
        // isAnimator has to be set before Awake runs, because it decides which component is
        // fetched and whether the original Animator speed is saved for later scaling.
        if (isAnimator)
        {
            mAnimator = GetComponent<Animator>();
            mAnitorSpeedOri = mAnimator.speed;
        }
        else
        {
            mAnimation = GetComponent<Animation>();
        }
        
        // Expects a child named "BoxCollider"; SetBlood hides it when the monster dies.
        mBoxCollider = transform.Find("BoxCollider");
        mNavmeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        
        PlayerStateMachine.RegisterState(new TitanMonsterStand(this));
        PlayerStateMachine.RegisterState(new TitanMonsterWalk(this));
        PlayerStateMachine.RegisterState(new TitanMonsterAttack(this));
        PlayerStateMachine.RegisterState(new TitanMonsterBeAttack(this));
        PlayerStateMachine.RegisterState(new TitanMonsterPatrol(this));
        PlayerStateMachine.RegisterState(new TitanMonsterBossAttack(this));
        PlayerStateMachine.RegisterState(new TitanMonsterDead(this));  
    }

    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="state"></param>
    public void ComeState(uint state)
    {
        // Both extra parameters of the switch are passed as null.
        PlayerStateMachine.SwitchState(state, null, null);
    }
    Transform[] mBossStatePos;
    /// <summary>
    /// The patrol points are indexed by mBossState, and SetBossState toggles that index between 0
    /// and 1, so a patrolling boss needs at least two points.
    /// </summary>
    public void FirstInState(Transform[] bossStatePos)
    {
        mBossStatePos = bossStatePos;
        if (isBoss)
        {
            ComeState((uint)StateType.Patrol);
        }
        else
        {
            ComeState((uint)StateType.Stand);
        }
    }


    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="AniName">动画名字，根据enum 传</param>
    public void PlayAnimation(string AniName)
    {
        // Animator clips are always played with the saved original speed multiplied by the current
        // slow factor; for example, an original speed of 1 with a factor of 0.5 gives 0.5.
        if(isAnimator && mAnimator != null)
        {
            mAnimator.Play(AniName);
            mAnimator.speed = mAnitorSpeedOri * mAnimationSpeed;
            
        }
        else if(mAnimation != null)
        {
            // With the legacy Animation component, a clip's speed is scaled only the first time
            // that clip is played. mAnimationStr records which clips have been scaled, and its
            // last entry is the clip that SetSlow adjusts.
            if (!mAnimationStr.Contains(AniName))
            {
                mAnimationStr.Add(AniName);
                mAnimation[AniName].speed = (mAnimation[AniName].speed) * mAnimationSpeed;
            }
            mAnimation.Play(AniName);
            
        }
    }

    /// <summary>
    /// 设置目标
    /// </summary>
    /// <param name="tar">坦克对象</param>
    public void SetTarget(Transform tar)
    {
        mTarget = tar;
    }


    /// <summary>
    /// 获取目标
    /// </summary>
    /// <returns>获取坦克对象</returns>
    public Transform GetTarget()
    {
        return mTarget;
    }

    float mMonsterDisTank;
    float mBossDisPlayer;
    float mTankDisTank;
    float mTargetBlood;
    float mBlood;
    float mPower;
    float mSpeed;
    float mAnitorSpeedOri;
    float mAnimationSpeedOri;
    public bool isCanEnter = true;
    HuntingTitanProxy mHuntingTitanProxy;
    


    /// <summary>
    /// Copies the level's tuning into the monster, and monsterDisTank becomes the agent's stopping
    /// distance so that it halts at attack range. Clearing isBossAttack means a boss must reach a
    /// patrol point again before it can throw. The list parameter is stored by reference, so the
    /// Dead state removes the monster from the caller's own list.
    /// </summary>
    public void SetAttribute(float monsterDisTank,float bossDisPlayer,float tankDisTank, float blood, float power, float targetBlood,float speed, HuntingTitanProxy huntingTitanProxy,BufferPoolContorller monsterPool,List<Transform> list)
    {
        isBossAttack = false;
        mMonsterDisTank = monsterDisTank;
        mBossDisPlayer = bossDisPlayer;
        mTankDisTank = tankDisTank;
        mBlood = blood;
        mPower = power;
        mTargetBlood = targetBlood;
        mSpeed = speed;
        mNavmeshAgent.stoppingDistance = mMonsterDisTank;
        mNavmeshAgent.speed = mSpeed;
        mHuntingTitanProxy = huntingTitanProxy;
        mMonsterBufferPoolContorller = monsterPool;
        monsterlistDead = list;
    }

    List<Transform> monsterlistDead = new List<Transform>();
    public List<UnityEngine.Transform> GetMonsterlistDead()
    {
        return monsterlistDead;
    }

    /// <summary>
    /// 获取怪物和坦克的距离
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
    /// Holds the last destination sent to the agent; Update compares it with the target's current
    /// position to decide when to re-path.
    /// </summary>
    Vector3 mTankVec = new Vector3(0, 0, 0);

    /// <summary>
    /// 导航到指定坐标
    /// </summary>
    /// <param name="vec"></param>
    public void MonsterNavToTank(Vector3 vec)
    {
        mTankVec = vec;
        mNavmeshAgent.destination = vec;
    }


    /// <summary>
    /// 获取怪物动画播放长度
    /// </summary>
    /// <returns></returns>
    public float GetRunTimeAni(string name)
    {
        // Returns the clip length in seconds, or 0 when the Animator has no clip with that name or
        // neither animation component is present. The states wait on this value, so a missing clip
        // turns their waits into zero-second waits.
        if (isAnimator)
        {
            if (mAnimator != null)
            {
                RuntimeAnimatorController ac = mAnimator.runtimeAnimatorController;
                AnimationClip[] acs = ac.animationClips;
                foreach (AnimationClip ani in acs)
                {
                    if (ani.name == name)
                    {
                        return ani.length;
                    }
                }
            }
        }
        else if(mAnimation != null)
        {
            return mAnimation.GetClip(name).length;
        }
        return 0;
    }

    /// <summary>
    /// 获取怪物坦克的伤害值
    /// </summary>
    /// <returns></returns>
    public float GetPower()
    {
        return mPower;
    }

    /// <summary>
    /// 获取坦克的血量
    /// </summary>
    /// <returns></returns>
    public float GetTargetBlood()
    {
        // Reads the tank's live health from the proxy rather than the targetBlood value stored by
        // SetAttribute.
        return mHuntingTitanProxy.TankBlood;
    }

    /// <summary>
    /// 获取怪物代理
    /// </summary>
    /// <returns></returns>
    public HuntingTitanProxy GetProxy()
    {
        return mHuntingTitanProxy;
    }

    /// <summary>
    /// 怪物受到伤害
    /// </summary>
    /// <param name="plusBlood">被伤害值</param>
    public void SetBlood(float plusBlood, Dictionary<Transform, int> mMonsterList, bool isVic,List<Transform> monsterList)
    {
        // Damage is ignored once health has reached zero. For example, with health 10 a hit of 4
        // leaves 6 and sends a non-boss into BeAttack. A following hit of 7 leaves -1, which hides
        // the collider, removes the monster from both collections and switches it to Dead.
        if (mBlood > 0)
        {
            mBlood -= plusBlood;
            if (!isBoss && mBlood > 0)
            {
                ComeState((uint)StateType.BeAttack);
            }
            if (mBlood <= 0)
            {
                mBoxCollider.gameObject.SetActive(false);             
                Facadex.Instance.SendNotification("GOLD_EFFECT", gameObject);
                mMonsterList.Remove(gameObject.transform);
                monsterList.Remove(gameObject.transform);
                ComeState((uint)StateType.Dead);
                // Victory is shown only when the caller passes isVic and the dictionary is empty
                // after this removal.
                if (isVic && mMonsterList.Count == 0)
                {
                    Facadex.Instance.SendNotification("SHOWTIPS", BOTips.VICTORY);
                }
            }

        }

    }

    /// <summary>
    /// 获取怪物血量
    /// </summary>
    /// <returns></returns>
    public float GetBlood()
    {
        return mBlood;
    }

    bool isSlow = false;                                           //是否减速
    float mAnimationSpeed = 1;                                      //动画速度减慢
    List<string> mAnimationStr = new List<string>();

    /// <summary>
    /// 减速
    /// </summary>
    /// <param name="isSlowOpen">是否打开减速</param>
    /// <param name="percent">减速百分比</param>
    public void SetSlow(bool isSlowOpen,float percent)
    {
        // Once a call passes true, all later calls do nothing. A call that passes false still
        // scales the speeds but leaves isSlow false, so a later call scales them again. For
        // example, an agent speed of 4 with percent 0.5 becomes 2.
        if (!isSlow)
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
                // This path scales only the clip most recently added by PlayAnimation, so at least
                // one clip must have been played before.
                mAnimation[mAnimationStr[mAnimationStr.Count - 1]].speed = (mAnimation[mAnimationStr[mAnimationStr.Count - 1]].speed) * mAnimationSpeed;
            }
           
        }
    }
    int mBossState = 0;

    /// <summary>
    /// 设置Boss位置
    /// </summary>
    /// <param name="pos"></param>
    public void SetBossState(bool isother ,int pos)
    {
        // With isother set, the index flips from 0 to 1 or from 1 to 0, and any other value is
        // left unchanged; otherwise pos is used directly.
        if (isother)
        {
            if (mBossState == 1)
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

    GameObject mStoenWeapon;
    BufferPoolContorller mBufferPoolContorller;
    
    /// <summary>
    /// 设置Boss的武器预设库
    /// </summary>
    /// <param name="stoneWeapon"></param>
    /// <param name="mufferPoolContorller"></param>
    public void SetBossWeapon(GameObject stoneWeapon, BufferPoolContorller mufferPoolContorller)
    {
        mStoenWeapon = stoneWeapon;
        mBufferPoolContorller = mufferPoolContorller;
    }


    /// <summary>
    /// 获取Boss的武器预设库
    /// </summary>
    /// <returns></returns>
    public BufferPoolContorller GetBufferPool()
    {
        return mBufferPoolContorller;
    }

    /// <summary>
    /// 获取Boss的武器预设
    /// </summary>
    /// <returns></returns>
    public GameObject GetStoneWeapon()
    {
        return mStoenWeapon;
    }


    /// <summary>
    /// 获取Boss当前巡逻点
    /// </summary>
    /// <returns></returns>
    public Transform GetBossState()
    {
        return mBossStatePos[mBossState];
    }

    void Update()
    {
        PlayerStateMachine.OnUpdate();
        // A non-boss re-paths only when the target has moved more than mTankDisTank away from the
        // last destination. For example, with a threshold of 2, a move of 1.5 keeps the old path
        // and a move of 2.5 sets a new destination. Bosses are steered by the Patrol state
        // instead.
        if (mTarget != null && !isBoss)
        {
            if (Vector3.Distance(mTankVec,mTarget.position) > mTankDisTank)
            {
                MonsterNavToTank(mTarget.position);
            }
        }
        
    }
    void FixedUpdate()
    {
        PlayerStateMachine.OnFixedUpdate();
    }
    void LateUpdate()
    {
        PlayerStateMachine.OnLateUpdate();
    }
    public void OnDestroy()
    {
        // Asks the state machine to stop the current state when the monster is destroyed.
        PlayerStateMachine.StopState(null, null);
    }
}
