/*
 * Attack state for the guard enemy: each frame it checks line of sight and range, firing on a
 * FireRate timer and turning toward the player while both hold, and it hands control back to Idle
 * as soon as either fails.
 */
using UnityEngine;

public class PB_GAttackState : IState
{
    private PB_GuardEnemy mEnemy;

    private float attackTime;

    public PB_GAttackState(PB_GuardEnemy enemy)
    {
        mEnemy = enemy;
    }

    public uint GetStateID()
    {
        return 1;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // Entering with no previous state skips the attack animation and the stop.
        if (preState != null)
        {
            OnEnterState();
        }
        else
        {
        }
    }
    void OnEnterState()
    {
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Attack]);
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
            float dis = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);

            // Example with AttackDis 15: a visible player 12 units away keeps the guard attacking;
            // at 16 units, or behind cover, it returns to Idle.
            if (DetectPlayer() && dis <= mEnemy.AttackDis)
            {
                Attack();
            }
            else
            {
                mEnemy.ComeState((uint)PB_GuardEnemy.StateType.Idle);
            }
        }

    }

    private void Attack()
    {
        // Time builds up across frames and keeps its value between visits; with FireRate 1.5 a
        // shot fires on the first frame the total reaches 1.5, then the count restarts.
        attackTime += Time.deltaTime;
        if (attackTime >= mEnemy.FireRate)
        {
            attackTime = 0;
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Attack]);
            mEnemy.Shoot();
        }

        // 自动追踪角色
        float angle = Vector3.Angle(mEnemy.transform.forward, (mEnemy.GetTarget().position - mEnemy.transform.position).normalized);
        // Vector3.Angle is unsigned, so the guard turns only when the player is more than 20
        // degrees off its facing on either side.
        if (angle > 20)
        {
            mEnemy.transform.rotation = Quaternion.Slerp(mEnemy.transform.rotation, GetLookAtEuler(mEnemy.transform, mEnemy.GetTarget().position), Time.deltaTime * 2);
        }
    }
    //转换为lookat物体朝向的欧拉角
    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        var dir = targetPoint - originalObj.position;
        var lookAtRotation = Quaternion.LookRotation(dir);
        return lookAtRotation;
    }

    bool DetectPlayer()
    {

        Vector3 sPos = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 1, mEnemy.transform.position.z);
        Vector3 tPos = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y + 1, mEnemy.GetTarget().position.z);
        Vector3 dir = tPos - sPos;
        RaycastHit hit;

        // The ray runs from one unit above the guard's pivot toward one unit above the player's,
        // reaches 200 units, and ignores the EnemyMan layer so other enemies do not block it.
        if (Physics.Raycast(sPos, dir.normalized, out hit, 200, ~(1 << LayerMask.NameToLayer("EnemyMan"))))
        {

            if (hit.collider.CompareTag("Player"))
            {

                return true;

            }
        }
        return false;
    }
}
