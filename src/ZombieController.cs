/*
 * Controls one zombie: Alive starts DetectDistance, which chases the player with the NavMeshAgent
 * until within 2 units and then starts Attack, which faces the player and sends Hurt while in
 * range before handing back to DetectDistance. The HP setter calls Dead at zero or below, which
 * stops coroutines, disables the collider, plays the death animation and later sends
 * DESTROY_ENEMY.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using PureMVC.Interfaces;

// 要求Animator 控制动画，要求 NavMeshAgent控制导航
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(NavMeshAgent))]
public class ZombieController : MonoBehaviour
{
    // 移动速度
    private float moveSpeed;
    public float MoveSpeed { get { return moveSpeed; } set { moveSpeed = value; } }

    //血量
    private int hp;
    public int HP
    {
        get
        {
            return hp;
        }
        set
        {
            hp = value;

            // Any value at or below zero calls Dead, including Hurt's subtraction; Dead's isDead
            // check keeps it from running twice.
            if (hp <= 0)
            {
                Dead();
            }
        }
    }

    public bool isDead = false;

    // 攻击力
    private int attackValue;
    public int AttackValue { get { return attackValue; } set { attackValue = value; } }

    // 攻击速度
    private float attackRate;
    public float AttackRate { get { return attackRate; } set { attackRate = value; } }

    private Transform player; // 玩家位置
    private NavMeshAgent agent; // 导航组件
    private Animator Anim; // 动画

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").transform;
        agent = GetComponent<NavMeshAgent>();
        Anim = GetComponent<Animator>();
    }

    // 僵尸受伤
    public void Hurt(int hurtValue)
    {
        HP -= hurtValue;
        // Started after the HP change, so on a killing hit it runs even though Dead has already
        // stopped all coroutines.
        StartCoroutine(SetAnimTrigger(Anim, "hit", "Hit"));
    }
    
    // 僵尸复活
    public void Alive()
    {
        // 通过导航组件控制移动速度
        agent.speed = moveSpeed;

        // 状态复原
        isDead = false;

        // 重新启动
        GetComponent<Collider>().enabled = true;
        StartCoroutine(DetectDistance());
    }

    // 僵尸死亡
    public void Dead()
    {
        if (!isDead)
        {
            isDead = true;
            StopAllCoroutines();

            agent.isStopped = true;

            // 死亡需要将碰撞去掉，否则玩家还无法射击僵尸死亡位置
            GetComponent<Collider>().enabled = false;

            // 动画
            Anim.SetFloat("Speed", 0);
            Anim.SetBool("Dead", true);

            StartCoroutine(waitToDestroy());
        }
    }

    // 等待销毁
    IEnumerator waitToDestroy()
    {
        // Waits for the Dead clip's length plus one second; with no clip named Dead,
        // GetClipTimeAni returns 0 and the wait is 1 second.
        yield return new WaitForSeconds(GetClipTimeAni(Anim, "Dead") + 1);

        Facadex.Instance.SendNotification("DESTROY_ENEMY", this.gameObject);
    }

    // 攻击
    IEnumerator Attack()
    {
        while (Vector3.Distance(transform.position, player.position) < 2)
        {
            // 旋转角度朝向玩家
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(player.position - transform.position), 0.2f);

            // 攻击动画
            StartCoroutine(SetAnimTrigger(Anim, "attack", "Attack"));
            // 给予玩家伤害,可以在攻击动画特定的次序给予伤害
            yield return new WaitForSeconds(1.1f);    // 感觉有点延迟，实际上是播放动画没播放动画的几率小，为了玩家感受，还是延迟为好
            // Damage lands 1.1 seconds after the attack animation starts and the next range check
            // comes 3 seconds later, so one cycle takes 4.1 seconds.
            player.SendMessage("Hurt", (float)attackValue);

            yield return new WaitForSeconds(3f);
        }

        StartCoroutine(DetectDistance());
    }

    // 检测与玩家的距离，靠近后开始攻击
    IEnumerator DetectDistance()
    {
        Anim.SetFloat("Speed", moveSpeed);
        agent.isStopped = false;

        // 距离太远继续跟随
        while (Vector3.Distance(transform.position, player.position) > 2)
        {
            agent.SetDestination(player.position);

            yield return null;
        }

        agent.isStopped = true;
        Anim.SetFloat("Speed", 0);

        StartCoroutine(Attack());
    }

    // 销毁时停止所有协程
    void OnDestroy()
    {
        StopAllCoroutines();
    }

    IEnumerator SetAnimTrigger(Animator anim, string stateName, string triggerName)
    {
        // Pulses a bool parameter rather than a trigger: it is true for the named clip's length,
        // counted down by frame time, so with a 0.8 s clip it turns false after about 0.8 s.
        anim.SetBool(triggerName, true);

        // getcliptime
        float time = GetClipTimeAni(Anim, stateName);

        while (time > 0)
        {
            time -= Time.deltaTime;

            yield return null;
        }
        anim.SetBool(triggerName, false);
    }

    /// <summary> 获取动画剪辑的时间 </summary>
    public float GetClipTimeAni(Animator anim, string name)
    {
        // Returns the length of the first controller clip whose name matches exactly, or 0 when
        // none matches or the animator is null.
        if (anim != null)
        {
            RuntimeAnimatorController ac = anim.runtimeAnimatorController;
            AnimationClip[] animationClips = ac.animationClips;
            foreach (AnimationClip ani in animationClips)
            {
                if (ani.name == name)
                {
                    return ani.length;
                }
            }
        }
        return 0;
    }
}
