/*
 * An enemy archer that walks toward the object tagged Player and shoots at it once in range. Alive
 * caches the player and starts two endless coroutines: Moving turns and walks it in, and Attacking
 * uses the inRange flag that Moving sets to time attacks. PutArrow takes an arrow from the shared
 * pool and fires it. RecycleArrow returns it when either its 3.5 s timer or its Bullet
 * RecycleEvent fires, and _arrowTimers lets whichever runs first cancel the other. Dead plays the
 * death clip, then sends DESTROY_ENEMY to the mediator.
 */
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcherWarrior : Warrior
{
    private Transform _player;

	private float _speed;

	private bool inAttackRange;

    public Transform showArrow;

    private PoolContorller _pool;

    /// <summary>
    /// Holds only the most recent arrow's timer id; the id for each arrow still in flight is kept
    /// in _arrowTimers.
    /// </summary>
    private int arwDelTimerId;

    /// <summary>
    /// Maps each in-flight arrow to its recycle timer, so a hit recycle can cancel the timer and a
    /// timer recycle leaves no stale entry.
    /// </summary>
    private Dictionary<GameObject, int> _arrowTimers = new Dictionary<GameObject, int>();

    private Coroutine _moving;

    void Start()
    {
        _pool = GameMgr.Instance.GetPoolController();
        // The pool comes from GameMgr and is shared, so the arrow prefab is registered once
        // however many archers start.
        if (!_pool.IsRegister("Arrow01"))
        {
            _pool.Register(Resources.Load<GameObject>("Prefab/Model/ColosseumKing/Arrow01"), 0,false);
        }

        // Scene-wide name lookup; if no object is named ShowArrow, the inspector value is kept.
        if (GameObject.Find("ShowArrow"))
        {
            showArrow = GameObject.Find("ShowArrow").transform;
        }

        Alive();
    }

    public override void Alive()
    {
        base.Alive();

        // Move and Attack both read _player, so it must be cached before they start.
        _player = GameObject.FindWithTag("Player").transform;
        
        Move(true);
        Attack();
    }

    /// <summary>
    /// Move(false) stops only the coroutine held in _moving and clears it.
    /// </summary>
    public override void Move(bool isMove)
    {
        base.Move(isMove);
        if (isMove)
        {
            _moving = StartCoroutine(Moving());
        }
        else
        {
            if (_moving != null)
                StopCoroutine(_moving);
            _moving = null;
        }
    }

    IEnumerator Moving()
    {
        while (true)
        {
            // eulerY becomes this frame's change in yaw caused by facing the player, which drives
            // the Rotate animator flag.
            float eulerY = transform.eulerAngles.y;

            transform.rotation = Quaternion.LookRotation(_player.position - transform.position);

            eulerY = transform.eulerAngles.y - eulerY;

            // Beyond 20 units, speed ramps up by 1 per second toward MoveSpeed; within 20, it
            // falls by 5 per second and the archer counts as in range. With MoveSpeed 3, full
            // speed takes about 3 s, and stopping from 3 takes about 0.6 s.
            if (Vector3.Distance(transform.position, _player.position) > 20)    // step into the boundary
            {
                if (_speed < MoveSpeed)
                    _speed += Time.deltaTime;
                inAttackRange = false;
            }
            else
            {
                if (_speed > 0f)
                    _speed -= Time.deltaTime * 5;

                if (eulerY > 0.1f)
                {
                    _animator.SetBool("Rotate", true);
                }
                else
                {
                    _animator.SetBool("Rotate", false);
                }
                inAttackRange = true;
            }

            _animator.SetFloat("Speed", _speed);

            // The archer moves along its facing, which was just set toward the player, so it
            // approaches in a straight line.
            transform.position += transform.forward * _speed * Time.deltaTime;
            yield return null;
        }

    }

    public override void Attack()
    {
        base.Attack();
        StartCoroutine(Attacking());
    }

    public void PutArrow()
    {
        // The arrow starts where the held arrow is shown, and the held arrow is hidden as the shot
        // leaves.
        GameObject arrow = _pool.GetObject("Arrow01");
        arrow.transform.position = showArrow.position;

        showArrow.gameObject.SetActive(false);

        // Aims 0.7 units above the player's pivot.
        Vector3 dir = _player.position + new Vector3(0, 0.7f, 0);
        arrow.transform.LookAt(dir);

        // Velocity is ten times the offset, so the arrow covers the gap in about 0.1 s at any
        // range; at 20 units it flies at about 200 units per second.
        arrow.GetComponent<Rigidbody>().velocity =  (dir - arrow.transform.position) * 10;
        arrow.GetComponent<Bullet>().attackValue = Damage;
        // A fallback timer recycles the arrow after 3.5 s if nothing else has done so.
        arwDelTimerId = Timer.Instance.AddScaleTimer(0, 1, 3.5f, (id) =>
        {
            RecycleArrow(arrow);
        }).Tid;
        _arrowTimers[arrow] = arwDelTimerId;
        // RecycleArrow removes this handler again, so a reused pooled arrow carries at most one
        // subscription.
        arrow.GetComponent<Bullet>().RecycleEvent += RecycleArrow;
    }

    void RecycleArrow(GameObject arrow)
    {
        int timerId;
        // No entry exists if this arrow was already recycled; the timer is then not cancelled, and
        // Remove on the missing key does nothing.
        if (_arrowTimers.TryGetValue(arrow, out timerId))
            Timer.Instance.CancelTimer(timerId);
        _arrowTimers.Remove(arrow);
        arrow.GetComponent<Bullet>().RecycleEvent -= RecycleArrow;

        // Zeroes motion so the arrow does not carry its old flight when the pool hands it out
        // again.
        arrow.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        arrow.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);

        _pool.Recycle(arrow);
    }

    IEnumerator Attacking()
    {
        // The timer starts at 0 and only runs while in range, so the first shot comes a full
        // AttackRate after entering range.
        float time = 0f;

        while (true)
        {
            if (inAttackRange)
            {
                if (time >= AttackRate)
                {
                    _animator.Play("attack_A", 1, 0f);
                    // Shows the held arrow; PutArrow hides it again when the shot is fired.
                    showArrow.gameObject.SetActive(true);
                    time = 0f;
                }

                time += Time.deltaTime;
            }
           yield return null;
        }
    }

    public void ApplyDamage()
    {
        // SendMessage calls a method named Hurt on the player's components, passing Damage.
        _player.SendMessage("Hurt", Damage);
    }

    public override void Dead()
    {
        base.Dead();
        _animator.Play("death_A", 0, 0f);
        // The 1.8 s wait lets the death clip play before the mediator recycles this object.
        StartCoroutine(waitToDestroy(1.8f));
    }

    IEnumerator waitToDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Facadex.Instance.SendNotification("DESTROY_ENEMY", gameObject);
    }
}
