/*
 * Extends the path walker with a chase. After activation it waits 0.4s and polls each frame until
 * the player is within CloseDistance. It then leaves the spline and moves toward the player until
 * within AttackDistance, where it switches to the attack animation. Bullet hits raise a gift
 * counter and update the hud. When the counter reaches loveTarget, the heart is shown and
 * coroutines stop; a closing or attacking boss walks back to the nearest point of its saved spline
 * and resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using FluffyUnderware.Curvy;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 在路径上行走
/// 三种状态， 游荡-冲向玩家-后退-回到原位
/// </summary>
public class BossWalkerController : WalkerController
{
    Transform _player;

    Vector3 tempVec;

    UnityAction mEvent = null;

    /// <summary>
    /// Holds the spline that StartAttack clears, so BackCS can restore it.
    /// </summary>
    CurvySpline tempCS;  //备份路径样条

    [SerializeField]
    float _attackDistance = 10, _closeDistance = 20;  //攻击距离（游荡状态下）
    public float AttackDistance
    {
        get
        {
            return _attackDistance;
        }

        set
        {
            _attackDistance = value;
        }
    }

    public float CloseDistance
    {
        get
        {
            return _closeDistance;
        }

        set
        {
            _closeDistance = value;
        }
    }

    [SerializeField]
    float _closeSpeed = 0.07f;//接近玩家的速度
    [SerializeField]
    float _damage = 20;

    State curState = State.Walking;  //Boss的状态

    protected override void OnEnable()
    {
        hud = transform.Find("Hud/hud");
        // Needs an object tagged Player in the scene; the lookup runs on every enable, before the
        // base setup.
        _player = GameObject.FindWithTag("Player").transform;
        base.OnEnable();
    }

    public override void Activate()
    {
        base.Activate();
        StartCoroutine(DetectDistance());

        // Resets the gift state on each activation, so the boss starts with no hearts.
        loveFull = false;
        loveIndex = 0;
        curState = State.Walking;
    }


    //当距离小于一定值时接近主角
    IEnumerator DetectDistance()
    {
        yield return new WaitForSeconds(0.4f);
        while (Vector3.Distance(_player.position, transform.position) >= _closeDistance)
        {
            yield return null;
        }
        StartAttack();
    }

    /// <summary>
    /// 开始进入攻击状态
    /// </summary>
    public void StartAttack()
    {
        // Saves the spline before clearing it so BackCS can return to the same path.
        tempCS = Spline;
        //让动画不再位移
        Stop();
        Spline = null;

        //靠近
        StartCoroutine(CloseToPlayer());

        curState = State.Closing;
        _anim.SetFloat("Speed_f", 1.9f);

        // CloseToPlayer runs this on arrival, switching to the attack animation with zero speed.
        mEvent = () =>
        {
            curState = State.Attack;
            _anim.SetBool("Attack", true);

            _anim.SetFloat("Speed_f", 0);
        };
    }

    /// <summary>
    /// 靠近主角
    /// </summary>
    IEnumerator CloseToPlayer()
    {
        // The step is fixed once, from the starting distance and the first frame's deltaTime, e.g.
        // 0.07 / 20 × 0.02 = 0.00007 per frame. Each frame lerps from the current position by the
        // growing track, so the approach speeds up.
        float sp = _closeSpeed / Vector3.Distance(_player.position, transform.position) * Time.deltaTime;
        float track = 0;
        while (Vector3.Distance(_player.position, transform.position) > _attackDistance)
        {
            track += sp;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(_player.position - transform.position), 1f * Time.deltaTime);
            tempVec = Vector3.Lerp(transform.position, _player.position, track);
            // Height is kept, so the boss slides across the ground toward the player.
            transform.position = new Vector3(tempVec.x, transform.position.y, tempVec.z);

            yield return null;
        }

        mEvent();
    }

    /// <summary>
    /// 攻击动作响应，施加伤害
    /// </summary>
    public void ApplyHurt()
    {
        // Relies on the player having a CGPlayer; the HP setter sends SHOW_HP and, at zero or
        // below, the defeat notification.
        _player.GetComponent<CGPlayer>().HP -= _damage;
    }


    protected void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Bullet"))
        {
            // Once loveFull is set, further bullets are ignored.
            if (!loveFull)  //是否收到礼物
            {
                loveIndex++;

                GetGift();
                //特效
                Battle_ChristmasGiftMgr.Instance.PlayPar(1.4f, other.transform.position);
                //音效
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CS_HIT"));

                //受到礼物

                if (loveIndex >= loveTarget)
                {

                    Battle_ChristmasGiftMgr.Instance.ShowHeart(this.gameObject);  //显示之前

                    //显示完心心再武装
                    StopAllCoroutines();

                    //结束靠近
                    if (Spline == null)
                    {
                        Spline = tempCS;
                    }

                    // Capping the counter at loveTarget makes the hud offset below reach 0 and go
                    // no further.
                    loveIndex = loveTarget;
                    loveFull = true;


                    Debug.Log("LoveFull is: " + loveFull);
                    if (curState == State.Attack)  //攻击状态下转为行走
                    {
                        _anim.SetBool("Attack", false);
                        _anim.SetFloat("Speed_f", WalkSpeed);
                        //回路径

                        StartCoroutine(BackCS());

                    }
                    else if (curState == State.Walking)  //行走状态下终止检测距离
                    {
                        StopCoroutine(DetectDistance());
                    }
                    else if (curState == State.Closing) //转为攻击之前
                    {
                        //停止靠近 ，回路径
                        StopCoroutine(CloseToPlayer());

                        StartCoroutine(BackCS());
                    }
                }
                // The hud texture offset is 1 minus the ratio of gifts received to loveTarget,
                // reaching 0 when they are equal.
                hud.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - loveIndex / loveTarget, 0f);
            }
        }
    }

    /// <summary>
    /// 返回轨迹
    /// </summary>
    /// <returns></returns>
    IEnumerator BackCS()
    {
        if (Spline == null)
        {
            Spline = tempCS;
        }
        // Finds the nearest spline point in the spline's local space, then converts it back to
        // world space as the walk-back target.
        Vector3 posInTargetSpace = Spline.transform.InverseTransformPoint(transform.position);
        float nearestPointTF = Spline.GetNearestPointTF(posInTargetSpace, 0, -1);
        Vector3 nearestPos = Spline.transform.TransformPoint(Spline.Interpolate(nearestPointTF));

        float l = Vector3.Distance(nearestPos, transform.position);
        float sp = 0.2f;
        // As in CloseToPlayer, the step is fixed from the starting distance, here at speed 0.2,
        // and the loop ends within 1.5 units of the target.
        float t = sp / l * Time.deltaTime;
        float track = 0;
        Debug.Log("distance is:" + l);
        while (Vector3.Distance(nearestPos, transform.position) > 1.5f)
        {
            track += t;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(nearestPos - transform.position), 1f * Time.deltaTime);
            tempVec = Vector3.Lerp(transform.position, nearestPos, track);
            transform.position = new Vector3(tempVec.x, transform.position.y, tempVec.z);
            yield return null;
        }
        // Walking resumes from the nearest point, not from where the boss left the path.
        RelativePosition = nearestPointTF;
        curState = State.Walking;
        Play();
    }

    private enum State
    {
        Closing,
        Attack,
        Walking,

    }

    private void OnDestroy()
    {
        // Stops the chase and walk-back coroutines along with the object.
        StopAllCoroutines();
    }

}
