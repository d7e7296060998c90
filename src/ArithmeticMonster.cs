/*
 * Drives one arithmetic monster that walks a row of waypoints with a numeric answer on its label,
 * using a state machine with walking and death states. Awake caches the label text meshes and the
 * animator and registers both states. SetAttribute must run before speeds are used, since animator
 * speed is computed from the _speedRan / _speedOri ratio. FirstInState picks a waypoint row and
 * starts walking, and the walk state pulls targets through GetNextTargetPosition until the row
 * runs out, which switches to death.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ArithmeticMonster : MonoBehaviour
{
    [HideInInspector]
    public StateMachine PlayerStateMachine = new StateMachine();
    /// <summary>
    /// State IDs for the state machine; states also play these names as animation clips via
    /// ToString. Awake registers states only for Walking and Death_01.
    /// </summary>
    public enum StateType : uint
    {
        Walking = 1,
        Death_01 = 2,
        Run = 3,
    }

    /// <summary>
    /// Shared list of active monster transforms; the death state removes this monster from it
    /// before recycling.
    /// </summary>
    private List<Transform> _monsterList = new List<Transform>();

    public NavMeshAgent mNavmeshAgent;
    public BufferPoolContorller _monsterBufferPoolContorller;

    private TextMesh _textMeshFront;
    private TextMesh _textMeshBack;
    private Animator mAnimator;
    private Transform mTarget;
    private float _speedOri;
    private float _speedRan;
    private float mAnitorSpeedOri;
    private float mAnimationSpeedOri;
    private float mAnimationSpeed = 1;

    /// <summary>
    /// Waypoint grid indexed [row, step]: _positionLine picks the row and _positionLineTwo the
    /// current step.
    /// </summary>
    private Transform[,] _walkStatePos;
    private int _positionLine;
    private int _positionLineTwo;
    private float _monsterDisPosition;
    private DoArithmeticProxy _doArithmeticProxy;
    [HideInInspector]
    public float _answer;
    private bool _isAnswer;

    public bool isCanEnter = true;

    private Vector3 mTankVec = new Vector3(0, 0, 0);

    void Awake()
    {
        _textMeshFront = transform.Find("Answer/Front").GetComponent<TextMesh>();
        _textMeshBack = transform.Find("Answer/Back").GetComponent<TextMesh>();

        mAnimator = GetComponent<Animator>();
        // Original animator speed, so later speed changes scale from it rather than compounding.
        mAnitorSpeedOri = mAnimator.speed;

        mNavmeshAgent = GetComponent<NavMeshAgent>();
        PlayerStateMachine.RegisterState(new ArithmeticMonsterWalk(this));
        PlayerStateMachine.RegisterState(new ArithmeticMonsterDead(this));
    }

    public void ComeState(uint state)
    {
        PlayerStateMachine.SwitchState(state);
    }

    /// <summary>
    /// Walking starts at step 1 of the row, and mTarget must be set here because the walk state
    /// reads it on entry.
    /// </summary>
    public void FirstInState(Transform[,] position, int line)
    {
        _walkStatePos = position;
        _positionLine = line;
        _positionLineTwo = 1;
        mTarget = _walkStatePos[_positionLine, _positionLineTwo];
        ComeState((uint)StateType.Walking);
    }

    public void PlayAnimation(string AniName, float speed = 1)
    {
        if (mAnimator != null)
        {
            mAnimator.Play(AniName);
            // Example: _speedOri 2, _speedRan 3 and original speed 1 give animator speed 1.5.
            mAnimator.speed = _speedRan / _speedOri * mAnitorSpeedOri;
        }
    }

    public void UpSpeed(float speed)
    {
        // Agent speed compounds over repeated calls, while animator speed is recomputed from the
        // base ratio: two calls with 2 give agent x4 but animator x2.
        mNavmeshAgent.speed = mNavmeshAgent.speed * speed;
        mAnimator.speed = _speedRan / _speedOri * mAnitorSpeedOri * speed;
    }

    public void SetTarget(Transform tar)
    {
        mTarget = tar;
    }

    public Transform GetTarget()
    {
        return mTarget;
    }

    public Transform GetNextTargetPosition()
    {
        // Example with 4 columns: from step 3 the index becomes 4, fails the check, is stepped
        // back to 3 so it stays in range, the monster switches to death, and null tells the walk
        // state to set no destination.
        _positionLineTwo++;
        if (_positionLineTwo < _walkStatePos.GetLongLength(1))
        {
            mTarget = _walkStatePos[_positionLine, _positionLineTwo];
            transform.LookAt(mTarget);
            return _walkStatePos[_positionLine, _positionLineTwo];
        }
        else
        {
            _positionLineTwo--;
            ComeState((uint)StateType.Death_01);
            return null;
        }
    }

    public void SetAttribute(float speedOri, float speedRan, float monsterDisPosition, DoArithmeticProxy doArithmeticProxy, BufferPoolContorller monsterBufferPoolContorller)
    {
        _speedOri = speedOri;
        _speedRan = speedRan;
        mNavmeshAgent.speed = _speedRan;
        mAnimator.speed = _speedRan / _speedOri * mAnitorSpeedOri;
        _monsterDisPosition = monsterDisPosition;
        _doArithmeticProxy = doArithmeticProxy;
        _monsterBufferPoolContorller = monsterBufferPoolContorller;
    }

    public List<Transform> GetMonsterList()
    {
        return _monsterList;
    }

    /// <summary>
    /// _isAnswer is later sent with the death notification.
    /// </summary>
    public void SetAnswer(float answer, bool isAnswer)
    {
        _answer = answer;
        _isAnswer = isAnswer;
        _textMeshFront.text = answer.ToString();
        _textMeshBack.text = answer.ToString();
    }

    public void SetMonsterList(List<Transform> monsterList)
    {
        _monsterList = monsterList;
    }

    public bool GetIsAnswer()
    {
        return _isAnswer;
    }

    public float GetMonsterDisPosition()
    {
        return _monsterDisPosition;
    }

    public float GetSpeed()
    {
        return _speedRan;
    }

    public void MonsterNavToTank(Vector3 vec)
    {
        if (mNavmeshAgent.isStopped)
        {
            mNavmeshAgent.isStopped = false;
        }
        mTankVec = vec;
        mNavmeshAgent.destination = vec;
    }

    public void MonsterNavStop()
    {
        mNavmeshAgent.isStopped = true;
    }

    /// <summary>
    /// Example: a 2 s clip at animator speed 0.5 lasts 4 s; speed 0 returns the raw length, and an
    /// unknown name or missing animator returns 0.
    /// </summary>
    public float GetRunTimeAni(string name)
    {
        if (mAnimator != null)
        {
            RuntimeAnimatorController ac = mAnimator.runtimeAnimatorController;    //获取Animator控制器  
            foreach(AnimationClip aniClip in ac.animationClips)
            {
                if (aniClip.name == name)
                {
                    if (mAnimator.speed!=0)
                    {
                        return aniClip.length / mAnimator.speed;
                    }
                    else
                    {
                        return aniClip.length;
                    }
                }
            }
        }
        return 0;
    }

    public DoArithmeticProxy GetProxy()
    {
        return _doArithmeticProxy;
    }

    public void SetBlood(float answer, bool isVic, List<Transform> monsterList)
    {
        if (_isAnswer)
        {
            ComeState((uint)StateType.Death_01);
        }
        else
        {
            ComeState((uint)StateType.Death_01);
        }
    }

    /// <summary>
    /// Sets an absolute agent speed; aniSpeedPercent scales the original animator speed, e.g. 0.5
    /// halves it.
    /// </summary>
    public void SetRunSpeed(float speed,float aniSpeedPercent)
    {
        mNavmeshAgent.speed = speed;
        mAnimator.speed = mAnitorSpeedOri * aniSpeedPercent;
    }

    void Update()
    {
        PlayerStateMachine.OnUpdate();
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
        PlayerStateMachine.StopState();
    }
}
