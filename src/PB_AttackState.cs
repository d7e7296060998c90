/*
 * Implements the guard's attack state for the state machine that drives a PB_PatrolEnemy. Entering
 * stops movement and fires one shot at once. Each frame, OnUpdate re-checks sight and range, fires
 * on a FireRate timer and turns the guard toward the player.
 */
using UnityEngine;

/// <summary>
/// The guard shoots while the player is in line of sight and within AttackDis of its head. It goes
/// to Chase when farther away and to Patrol when sight is blocked.
/// </summary>
public class PB_AttackState : IState
{
    private PB_PatrolEnemy mEnemy;
    private float attackTime;
    public PB_AttackState(PB_PatrolEnemy enemy)
    {
        mEnemy = enemy;
    }

    public uint GetStateID()
    {
        return (uint)PB_PatrolEnemy.StateType.Attack;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // With no previous state nothing happens, so the entry shot and animation come only from
        // real transitions.
        if (preState != null)
        {
            OnEnterState();
        }
        else
        {

        }
    }
    private void OnEnterState()
    {
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Attack]);
        mEnemy.Shoot();
        mEnemy.StopMove();
    }
    public void OnFixedUpdate()
    {

    }

    public void OnLateUpdate()
    {

    }

    public void OnLeave(IState nextState, object param1, object param2)
    {

    }

    public void OnUpdate()
    {
        if (mEnemy.transform != null)
        {
            if (DetectPlayer())
            {
                // Range is measured from the head transform, not from the body position used for
                // aiming below.
                float distance = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.head.position);
                if (distance <= mEnemy.AttackDis)
                {
                    Attack();
                }
                else
                {
                    mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Chase);
                }
            }
            else
            {
                mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Patrol);
            }
        }
    }
    void Attack()
    {
        // attackTime resets only when firing, never on entry, so time left over from an earlier
        // attack phase counts toward the next shot; with FireRate 1 the guard fires about once a
        // second.
        attackTime += Time.deltaTime;
        if (attackTime >= mEnemy.FireRate)
        {
            attackTime = 0;
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Attack]);
            mEnemy.Shoot();
        }
        // The guard turns only when the player is more than 12 degrees off its forward axis. Slerp
        // with Time.deltaTime * 2 covers roughly 3% of the remaining angle per frame at 60 fps, so
        // the turn slows as it closes in.
        float dis = Vector3.Angle(mEnemy.transform.forward, (mEnemy.GetTarget().position - mEnemy.transform.position).normalized);
        if (dis > 12)
        {
            mEnemy.transform.rotation = Quaternion.Slerp(mEnemy.transform.rotation, GetLookAtEuler(mEnemy.transform, mEnemy.GetTarget().position), Time.deltaTime * 2);
        }
    }

    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint) //计算看向预想点的欧拉角值
    {
        Vector3 vec = targetPoint - originalObj.position;
        // The direction is not flattened, so the rotation also pitches the guard toward the
        // target's pivot.
        Quaternion qua = Quaternion.LookRotation(vec);

        return qua;
    }

    private bool DetectPlayer()
    {
        // The ray runs 1 unit above both pivots and has no length limit. It counts as sight only
        // if the first collider hit is tagged Player, so any other collider in between blocks it.
        Vector3 origin = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 1, mEnemy.transform.position.z);
        Vector3 target = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y + 1, mEnemy.GetTarget().position.z);
        Vector3 dir = target - origin;
        RaycastHit hit;
        if (Physics.Raycast(origin, dir.normalized, out hit))
        {
            if (hit.collider.tag.Equals("Player"))
            {
                return true;
            }
        }
        return false;
    }
}
