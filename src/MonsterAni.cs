/*
 * A variant of Monster that only uses a legacy Animation. It runs the same four-state machine with
 * the MonsterAni* states and the same re-path check in Update, but has no health bar, slow or
 * pooling. The states reach the animation through GetAnimation and read the attack range from
 * GetMonsterDisTank, which SetAttribute also applies as the agent's stopping distance.
 */
using UnityEngine;  
using UnityEngine.AI;  

public class MonsterAni : MonoBehaviour
{
    /// <summary>
    /// States are switched with ComeState, using Monster.StateType values as uint.
    /// </summary>
    [HideInInspector]
    public StateMachine PlayerStateMachine = new StateMachine();

    /// <summary>
    /// Public, but Awake overwrites it with this object's NavMeshAgent.
    /// </summary>
    public NavMeshAgent mNavmeshAgent;

    private Animation mAnimation;

    private Transform mTarget;
    private float mMonsterDisTank = 0;
    private float mTankDisTank = 0;
    /// <summary>
    /// Last destination given to the agent; Update compares the target's position with it.
    /// </summary>
    private Vector3 mTankVec = new Vector3(0, 0, 0);

    /// <summary>
    /// Stored by SetAttribute; nothing in this class reads it.
    /// </summary>
    private float mBlood = 0;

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
        mAnimation = GetComponent<Animation>();
        mNavmeshAgent = GetComponent<NavMeshAgent>();  


        PlayerStateMachine.RegisterState(new MonsterAniStand(this));
        PlayerStateMachine.RegisterState(new MonsterAniWalk(this));  
        PlayerStateMachine.RegisterState(new MonsterAniAttack(this));  
        PlayerStateMachine.RegisterState(new MonsterAniBeAttack(this));
    }

    public void ComeState(uint state)
    {
        PlayerStateMachine.SwitchState(state);
    }

    public Animation GetAnimation()  
    {  
        return mAnimation;  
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
    /// Unlike Monster.SetAttribute, this leaves the agent speed unchanged.
    /// </summary>
    public void SetAttribute(float monsterDisTank,float tankDisTank,float blood)  
    {  
        mMonsterDisTank = monsterDisTank;  
        mTankDisTank = tankDisTank; 
        mBlood = blood;
        mNavmeshAgent.stoppingDistance = mMonsterDisTank;  
        
    }  

    public float GetMonsterDisTank()  
    {  
        return mMonsterDisTank;  
    }  

    public void MonsterNavToTank(Vector3 vec)  
    {  
        mTankVec = vec;
        mNavmeshAgent.destination = vec;
    }  
    /// <summary>
    /// Looks up the clip with GetClip and reads its length, with no check that the clip exists.
    /// </summary>
    public float GetRunTimeAni(string name)  
    {  
        
        return mAnimation.GetClip(name).length;  
    }  
    /// <summary>
    /// Runs the current state, then re-paths once the target is more than mTankDisTank from the
    /// last destination.
    /// </summary>
    void Update()  
    {  
         PlayerStateMachine.OnUpdate();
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
}  
