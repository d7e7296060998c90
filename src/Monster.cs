/*
 * Drives one enemy through a four-state machine (stand, walk, attack, be-attacked), chases a
 * target with a NavMeshAgent, tracks health, applies a one-time slow, and returns itself to a pool
 * when it dies. Awake caches components and registers the states. Unity's Update, FixedUpdate and
 * LateUpdate each forward to the state machine, and Update also re-paths when the target drifts
 * away from the last destination. SetAttribute has to run before the states rely on
 * GetTargetBlood, because it is the only place the vehicle proxy and pool are set. PlayAnimation
 * and SetSlow work with either an Animator or a legacy Animation, chosen by isAnimator.
 */
using System.Collections.Generic;  
using UnityEngine;  
using UnityEngine.AI;  

public class Monster : MonoBehaviour
{
    /// <summary>
    /// The states switch between each other through ComeState, using StateType values cast to uint.
    /// </summary>
    [HideInInspector]
    public StateMachine PlayerStateMachine = new StateMachine();

    /// <summary>
    /// Public, but Awake overwrites it with this object's own NavMeshAgent.
    /// </summary>
    public NavMeshAgent mNavmeshAgent;

    public BufferPoolContorller mMonsterBufferPoolContorller;

    /// <summary>
    /// Read in Awake, so it has to be set in the inspector; it decides which animation component is
    /// fetched.
    /// </summary>
    public bool isAnimator = true;
    private Animator mAnimator;
    private Animation mAnimation;
    private Transform mTarget;
    /// <summary>
    /// Last destination sent to the agent; Update measures the target's movement against it.
    /// </summary>
    private Vector3 mTankVec = new Vector3(0, 0, 0);

    private ParticleSystem mMonsterEffect;

    /// <summary>
    /// Once true, SetSlow does nothing until SetAttribute clears it.
    /// </summary>
    private bool isSlow = false;

    private float mMonsterDisTank = 0;
    /// <summary>
    /// Distance the target may move from mTankVec before a new destination is set.
    /// </summary>
    private float mTankDisTank = 0;
    /// <summary>
    /// Multiplier on animation playback, 1 by default, replaced by the slow percent.
    /// </summary>
    private float mAnimationSpeed = 1;
    private float mTargetBlood = 0;
    private float mBlood = 0;
    private float mPower = 0;
    private float mSpeed = 0;
    /// <summary>
    /// Animator speed captured in Awake; all Animator speed changes multiply this base.
    /// </summary>
    private float mAnitorSpeedOri = 0;
    private float mAnimationSpeedOri = 0;

    private MonsterBlood mBloodBox;

    /// <summary>
    /// Legacy clips whose speed has already been scaled, so each one is scaled only once; the last
    /// entry is treated as the current clip by SetSlow.
    /// </summary>
    private List<string> mAnimationStr = new List<string>();

    /// <summary>
    /// MonsterStand only leaves the stand state while this is true.
    /// </summary>
    public bool isCanEnter = true;

    private PolarVehicleProxy mPolarVehicleProxy;

    /// <summary>  
    /// 怪物的状态  
    /// </summary>  
    public enum StateType : uint
    {
        /// <summary>  
        /// 站立  
        /// </summary>  
        Stand = 0,

        /// <summary>  
        /// 游走  
        /// </summary>  
        Walk = 1,

        /// <summary>  
        /// 开始攻击  
        /// </summary>  
        Attack = 2,
        /// <summary>  
        /// 收到攻击  
        /// </summary>  
        BeAttack = 3
    }
    void Awake()
    {
        if(isAnimator){
            mAnimator = GetComponent<Animator>();
            mAnitorSpeedOri = mAnimator.speed;
        }else{
            mAnimation = GetComponent<Animation>();
        }
        mBloodBox = GetComponent<MonsterBlood>();
        mNavmeshAgent = GetComponent<NavMeshAgent>();  

        // Needs a child named "MonsterSwim" with a ParticleSystem; without it this line throws.
        mMonsterEffect = transform.Find ("MonsterSwim").GetComponent<ParticleSystem>();

        PlayerStateMachine.RegisterState(new MonsterStand(this));
        PlayerStateMachine.RegisterState(new MonsterWalk(this));  
        PlayerStateMachine.RegisterState(new MonsterAttack(this));  
        PlayerStateMachine.RegisterState(new MonsterBeAttack(this));
    }

    public void ComeState(uint state)
    {
        PlayerStateMachine.SwitchState(state);
    }

    /// <summary>
    /// On the Animator path the speed is reapplied on every play. On the legacy path a clip's speed
    /// is scaled only on its first play: with mAnimationSpeed 0.5, a clip at speed 1 becomes 0.5
    /// and keeps that value on every later play.
    /// </summary>
    public void PlayAnimation(string AniName)  
    {  
        if (isAnimator && mAnimator != null)  {
            mAnimator.Play(AniName);
            mAnimator.speed = mAnitorSpeedOri * mAnimationSpeed;
        }else if (mAnimation != null)  
        {  
            if(!mAnimationStr.Contains(AniName)){
                mAnimationStr.Add(AniName);
                mAnimation[AniName].speed = mAnimation[AniName].speed * mAnimationSpeed;
            }
            mAnimation.Play(AniName);  
        }  
    }

    public void SetTarget(Transform tar)  
    {  
        mTarget = tar;  
    }

    public Transform GetTarget()  
    {  
        return mTarget;  
    }  

    /// <summary>
    /// Sets up a spawned or reused monster. Because isSlow, mAnimationSpeed and agent speed are all
    /// reset, a slowed monster taken from the pool starts at full speed. For example, speed 4
    /// slowed to 2 goes back to 4.
    /// </summary>
    public void SetAttribute(float monsterDisTank,float tankDisTank,float blood,float power,float targetBlood,float speed,PolarVehicleProxy polarVehicleProxy,BufferPoolContorller monsterPool)  
    {  
        mMonsterDisTank = monsterDisTank;  
        mTankDisTank = tankDisTank; 
        mBlood = blood; 
        mBloodBox.SetOriginBlood (mBlood);
        mPower = power;
        mTargetBlood = targetBlood;
        mSpeed = speed;
        // The agent halts at attack range, the same distance the states compare against.
        mNavmeshAgent.stoppingDistance = mMonsterDisTank;  
        mNavmeshAgent.speed = mSpeed;
        mPolarVehicleProxy = polarVehicleProxy;
        mMonsterBufferPoolContorller = monsterPool;
        isSlow = false;
        mAnimationSpeed = 1;
    }  

    public float GetMonsterDisTank()  
    {  
        return mMonsterDisTank;  
    }  
    public float GetTankDisTank()  
    {  
        return mTankDisTank;  
    }  

    public void MonsterNavToTank(Vector3 vec)  
    {  
        mTankVec = vec;
        mNavmeshAgent.destination = vec;
    }  
    /// <summary>
    /// Returns the named clip's length in seconds. On the Animator path it scans the controller's
    /// clips and returns 0 when no name matches.
    /// </summary>
    public float GetRunTimeAni(string name)  
    {  
        if (isAnimator)  
        {  
            if (mAnimator != null)  
            {  
                RuntimeAnimatorController RAC = mAnimator.runtimeAnimatorController;  
                AnimationClip[] AC = RAC.animationClips;  
                for (int m =0; m < AC.Length;m++)  
                {  
                    AnimationClip newClip = RAC.animationClips[m];  
                    if (newClip.name == name)  
                    {  
                        return newClip.length;  
                    }  
                }  
            }   
        }  
        else  
        {
            if (mAnimation != null)  
            {  
                return mAnimation.GetClip(name).length;  
            }  
        }  
        return 0;  
    }  

    public float GetPower(){
        return mPower;
    }

    public float GetTargetBlood(){
        // Reads the proxy's live TankBlood, not the stored mTargetBlood.
        return mPolarVehicleProxy.TankBlood;
    }

    /// <summary>
    /// Applies damage: it enters BeAttack (3), subtracts plusBlood and updates the bar. At zero or
    /// below it stops the machine, removes itself from both collections and recycles itself. For
    /// example, blood 10 and plusBlood 4 leave 6 and a bar offset of 0.4.
    /// </summary>
    public void SetBlood(float plusBlood, Dictionary<Transform, int> mMonsterList, bool isVic, List<Transform> monsterList)
    {
        ComeState (3);

        mBlood -= plusBlood;
        mBloodBox.SetBloodBox (mBlood);

        if (mBlood <= 0) {
            Facadex.Instance.SendNotification("GOLD_EFFECT", gameObject);
            PlayerStateMachine.StopState ();
            mMonsterList.Remove(gameObject.transform);
            monsterList.Remove(gameObject.transform);

            // With worldPositionStays false, the local transform values are kept under the pool
            // parent.
            gameObject.transform.SetParent(mMonsterBufferPoolContorller.GetPoolParent(),false);
            mMonsterBufferPoolContorller.Recycle(gameObject, true);

            // Victory is judged only by the dictionary being empty, not the list.
            if (isVic && mMonsterList.Count == 0) {
                Facadex.Instance.SendNotification ("SHOWTIPS", BOTips.VICTORY);
            }

        }
    }

    public float GetBlood(){
        return mBlood;
    }
        
    /// <summary>
    /// Multiplies agent speed and animation speed by percent, e.g. agent speed 4 with percent 0.5
    /// gives 2. Passing isSlowOpen false still applies the change but leaves isSlow false, so the
    /// next call multiplies again.
    /// </summary>
    public void SetSlow(bool isSlowOpen,float percent){
        if (!isSlow) {
            isSlow = isSlowOpen;
            mMonsterEffect.Play();
            mAnimationSpeed = percent; 
            mNavmeshAgent.speed = mNavmeshAgent.speed * percent;

            if (isAnimator) {
                mAnimator.speed = mAnitorSpeedOri * mAnimationSpeed;
            }else{
                // Scales only the most recently first-played clip. If no legacy clip has been
                // played yet, the list is empty and index -1 throws.
                mAnimation[mAnimationStr[mAnimationStr.Count-1]].speed = mAnimation[mAnimationStr[mAnimationStr.Count-1]].speed * mAnimationSpeed;
            }

        }
    }
   
    void Update()  
    {  
        PlayerStateMachine.OnUpdate();
        // For example, with mTankDisTank 1, a last destination at the origin and the target at
        // (2,0,0), the distance 2 exceeds 1, so the destination is updated.
        if (mTarget != null && Vector3.Distance (mTankVec, mTarget.position) > mTankDisTank) {
            MonsterNavToTank(mTarget.position);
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
    void OnDestroy()  
    {  
        PlayerStateMachine.StopState();  
    }  
}  
