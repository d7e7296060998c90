/*
 * Player archer: holds HP, max HP, experience, attack speed and damage, turns trigger input into
 * shots and reports changes through Facadex notifications. A shot happens when TriggerUp follows
 * TriggerDown; that plays the attack animation on layer 1, and its PutArrow animation event takes
 * a pooled arrow, launches it toward a child of the main camera and returns it to the pool through
 * the arrow's RecycleEvent or a one-second timer. While IKActive is set, OnAnimatorIK pulls the
 * left hand toward the same target. Start must run first, because it registers the arrow prefab
 * and finds the scene objects used later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// 弓箭手的基本属性
/// </summary>
public class KO_PlayerController : MonoBehaviour {


    PoolContorller _pool;
    protected Transform cameraFollowX;
    protected Transform showArrow;
    Animator animator;
    //一副和IK相关的参数,另一副用射箭
    bool IKActive;
    //以下与弓箭手属性相关的部分
    /// <summary>
    /// 最大血量
    /// </summary>
    private float _maxHp;

    public float MaxHp {
        get { return _maxHp; }
        set {
            _maxHp = value;
        }
    }
    /// <summary>
    /// 基础伤害
    /// </summary>
    private float _attackValue;
    public float AttackValue {
        get { return _attackValue; }
        set { _attackValue = value; }
    }
    /// <summary>
    /// 攻速
    /// </summary>
    private float attackRate;
    /// <summary>
    /// Rescales AccelerateRatio by new/old rate. Example: rate 1 changed to 1.5 multiplies the
    /// ratio by 1.5. The first assignment, from 0, leaves the ratio untouched.
    /// </summary>
    public float AttackRate {
        get { return attackRate; }
        set {
            var tempValue = attackRate;
            attackRate = value;
            if (tempValue > 0) {
                AccelerateRatio *=  attackRate / tempValue ;
            }
        }
    }

    Transform _lookTarget;
    int arwDelTimerId;
    /// <summary>
    /// 是否正在防御状态
    /// </summary>
    private bool _isDefend;

    public bool IsDefend {
        get { return _isDefend; }
        set { _isDefend = value; }
    }

    bool triggerDown, triggerUp;
    bool isDead;


    float arrowSpeed;


    ParticleSystem levelUpPar;
    /// <summary>
    /// 经验量
    /// </summary>
    private int exp;

    /// <summary>
    /// Caps exp at levelUpExp and posts LEVEL_UP when it gets there. SHOW_EXP then carries the
    /// fraction filled: exp 30 of 120 sends 0.25.
    /// </summary>
    public int Exp {
        get { return exp; }
        set {
            exp = value;
            if (exp >= levelUpExp) {
                exp = levelUpExp;
                Facadex.Instance.SendNotification("LEVEL_UP");
            }
            var nowExp = ((float)exp) / ((float)levelUpExp);
            Facadex.Instance.SendNotification("SHOW_EXP", nowExp);
        }
    }
    /// <summary>
    /// 升级所需经验（累加）
    /// </summary>
    private int levelUpExp;

    /// <summary>
    /// A larger value is stored as the step above the previous threshold, and exp resets to 0.
    /// Example: old 100, new 250 stores 150. A smaller or equal value is stored as given and exp is
    /// kept.
    /// </summary>
    public int LevelUpExp {
        get { return levelUpExp; }
        set {
            var oldValue = levelUpExp;
            levelUpExp = value;
            if (levelUpExp > oldValue) {
                levelUpExp -= oldValue;
                exp = 0;
            }
        }
    }
    /// <summary>
    /// 加速比例（依据攻速）
    /// </summary>
    private float _accelerateRatio = 1;

    /// <summary>
    /// Each set also pushes the ratio to ThirdPersonCharacter.AttackSpeedMultiplier, so that
    /// component must be on this object.
    /// </summary>
    public float AccelerateRatio {
        get {
            return _accelerateRatio;
        }

        set {
            _accelerateRatio = value;
            GetComponent<ThirdPersonCharacter>().AttackSpeedMultiplier = _accelerateRatio;
        }
    }

    float _moveSpeed;
    public float MoveSpeed {
        get { return _moveSpeed; }
        set {
            _moveSpeed = value;
        }
    }

    float _hp;
    /// <summary>
    /// 血量
    /// </summary>
    public float Hp {
        get { return _hp; }
        // Any HP above max raises max to match, and only a value below zero calls Dead, so exactly
        // 0 HP does not kill.
        set {
            _hp = value;
            if (_hp > _maxHp) {
                _maxHp = _hp;
            }
            if (_hp < 0.0f) {
                Dead();
            }
        }
    }

    public void ShowLevelUpPar() {
        levelUpPar.Play();
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("LEVELUP"));
        StartCoroutine(DelayToHidePar());
    }

    IEnumerator DelayToHidePar() {
        yield return new WaitForSeconds(2f);
        levelUpPar.Stop();
    }

    /// <summary>
    /// Full heal, so SHOW_HP always carries 1 here.
    /// </summary>
    public void ApplyRecover() {
        _hp = _maxHp;
        Facadex.Instance.SendNotification("SHOW_HP", _hp / _maxHp);
    }

    void Start() {
        _pool = GameMgr.Instance.GetPoolController();
        // Registration is guarded, so the prefab is added to the shared pool only once.
        if (!_pool.IsRegister("Arrow01")) {
            _pool.Register(Resources.Load<GameObject>("Prefab/Model/ColosseumKing/Arrow01"), 0, false);
        }
        showArrow = GameObject.FindWithTag("WeaponManager").transform;
        _lookTarget = Camera.main.transform.GetChild(0);
        showArrow.gameObject.SetActive(false);
        animator = GetComponent<Animator>();
        cameraFollowX = transform.Find("CameraFollowX");
        // The camera script is added and targeted only if the main camera does not have it yet.
        if (!Camera.main.GetComponent<mPersonCamera>()) {
            Camera.main.gameObject.AddComponent<mPersonCamera>().SetTarget(cameraFollowX.parent,cameraFollowX, 3);
        }

        levelUpPar = transform.Find("Magic Lights - Blue").GetComponent<ParticleSystem>();
        levelUpPar.Stop();
        // main is a struct wrapper, and setting loop on the copy still changes the particle system
        // itself.
        if (levelUpPar.main.loop) {
            var tempMain = levelUpPar.main;
            tempMain.loop = false;
        }
        //特殊修改
        GetComponent<ThirdPersonCharacter>().MoveSpeedMultiplier = 4;

        //设置陀螺仪参数....
        GyroPlayerNewController.Instance.SetPitch(-0.5f, 0.5f);
        GyroPlayerNewController.Instance.SetRotationPitch(-75, 75);
    }

    public void TriggerDown() {
        triggerDown = true;
    }
    public void TriggerUp() {
        triggerUp = true;
        // A shot fires only on a release that follows a press; triggerDown is then cleared, so a
        // second release does nothing.
        if (triggerDown) {
            Shoot();
        }
        triggerDown = false;
    }

    public void Hurt(float damage) {
        if (!isDead) {
            // While defending a hit costs exactly 1 HP whatever the damage, and the hurt
            // notification and sound are skipped.
            if (IsDefend) {
                Hp--;
            } else {
                Hp -= damage;                
                Facadex.Instance.SendNotification("PLAYERGTEHURT");
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PLAYERHURT"));
            }
            Facadex.Instance.SendNotification("SHOW_HP", _hp / _maxHp);
        }
    }

    void Dead() {
        // The isDead guard makes the death animation and notifications run once. Hurt also ignores
        // hits after death.
        if (!isDead) {
            isDead = true;
            GetComponent<GyroPlayerNewController>().enabled = false;
            animator.Play("archer_deathA", 0, 0);
            Facadex.Instance.SendNotification("PLAYER_DEAD");            
            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
        }

    }

    /// <summary>
    /// 射击
    /// </summary>
    void Shoot() {
        // IK starts with the draw so the left hand aims at the target; PutArrow clears it 0.2 s
        // after the arrow leaves.
        IKActive = true;
        showArrow.gameObject.SetActive(true);
        animator.Play("archer_attack", 1, 0);
    }
    //射击后回收
    public void RecycleArrow(GameObject arrow) {
        // Unsubscribes before pooling so that a reused arrow does not call back to this method
        // again.
        arrow.GetComponent<Bullet>().RecycleEvent -= RecycleArrow;
        arrow.GetComponent<Rigidbody>().velocity = Vector3.zero;
        arrow.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        _pool.Recycle(arrow,false);
    }
    //动画事件调用
    public void PutArrow() {
        showArrow.gameObject.SetActive(false);
        GameObject arrow = _pool.GetObject("Arrow01", false);
        arrow.GetComponent<Bullet>().attackValue = _attackValue;
        arrowSpeed = 0.8f;
        arrow.transform.localScale = 0.7f * Vector3.one;
        arrow.transform.position = showArrow.position;
        arrow.transform.LookAt(_lookTarget);
        // Speed scales with distance to the target. At 10 units the arrow moves at 8 units/s, so
        // without other forces it covers the gap in 1.25 s at any range.
        arrow.GetComponent<Rigidbody>().velocity = (_lookTarget.position - arrow.transform.position) * arrowSpeed;
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CK_SHOOT"));
        //绑定箭的回收事件
        arrow.GetComponent<Bullet>().RecycleEvent += RecycleArrow;
        // One-second timer recycles the arrow if nothing else does; its id is stored on the
        // Bullet.
        arrow.GetComponent<Bullet>().tickId = Timer.Instance.AddScaleTimer(0, 1, 1f, (int id) => {
            RecycleArrow(arrow);
        }).Tid;
        StartCoroutine(MInvoke(0.2f, delegate () {
            IKActive = false;
        }));
    }

    IEnumerator MInvoke(float time, System.Action func) {
        yield return new WaitForSeconds(time);
        func();
    }
    
    private void OnAnimatorIK(int layerIndex) {
        // When IK is on, the left-hand weight is 1. Otherwise Mathf.Lerp(1, 0, 0.3f) sets it to a
        // fixed 0.7, and the IK position is left where it was last set.
        if (animator) {
            //IK always check                                                     left hand
            if (IKActive && !isDead) {

                //同时修改输出权重                                                 左手的IK
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);

                //applt target position to IK effector
                if (_lookTarget != null) {
                    animator.SetIKPosition(AvatarIKGoal.LeftHand, _lookTarget.position);
                }
                
            } else {
                //设置目标权重 
                //回到原来的基础动作上去
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, Mathf.Lerp(1, 0, 0.3f));
                
            }
        }
    }

    /// <summary>
    /// Each physics step the camera-follow pitch is copied from the gyro controller's Y rotation,
    /// keeping its own Y and Z angles.
    /// </summary>
    private void FixedUpdate() {
        //修改相机跟随的.....
        cameraFollowX.eulerAngles = new Vector3(GyroPlayerNewController.Instance.GetRotationY(), cameraFollowX.eulerAngles.y, cameraFollowX.eulerAngles.z);
    }
    private void OnDestroy() {
        StopAllCoroutines();
    }
}
