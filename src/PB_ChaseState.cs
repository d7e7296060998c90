/*
 * Drives a PB_PatrolEnemy running after the player. Entering sets speed 6, plays the chase
 * animation, starts navigation and resets the chase timer. Each frame the guard then switches to
 * Attack or Patrol or steers again toward the player's current position. Unlike the attack check,
 * sight here also needs the player inside the guard's horizontal view cone.
 */
using UnityEngine;

public class PB_ChaseState : IState
{
    private PB_PatrolEnemy mEnemy;
    private float chaseTime;
    public PB_ChaseState(PB_PatrolEnemy enemy)
    {
        mEnemy = enemy;
    }
    public uint GetStateID()
    {
        return (uint)PB_PatrolEnemy.StateType.Chase;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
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
        mEnemy.Speed = 6;
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Chase]);
        mEnemy.NavToTarget(mEnemy.GetTarget());
        // Resetting here gives every chase its own grace period of ChaseTime seconds.
        chaseTime = 0;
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
            // Distance is measured from the body pivot, whereas the attack state measures from the
            // head.
            float distance = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);
            // For the first ChaseTime seconds only the range is checked. After that, the chase goes
            // on while the player stays in view.
            if (chaseTime <= mEnemy.ChaseTime)
            {
                chaseTime += Time.deltaTime;
                if (distance <= mEnemy.AttackDis)
                {
                    mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Attack);
                    return;
                }
            }
            else
            {
                if (!DetectPlayer())
                {
                    mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Patrol);
                    return;
                }
                if (distance <= mEnemy.AttackDis)
                {
                    mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Attack);
                    return;
                }
            }
            // Reached only when no state switch happened; the destination is refreshed every frame
            // so the guard follows the moving player.
            mEnemy.NavToTarget(mEnemy.GetTarget());
        }
    }

    private bool DetectPlayer()
    {
        Vector3 origin = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 1, mEnemy.transform.position.z);
        Vector3 target = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y + 1, mEnemy.GetTarget().position.z);
        Vector3 dir = target - origin;
        RaycastHit hit;
        if (Physics.Raycast(origin, dir.normalized, out hit))
        {
            if (hit.collider.tag.Equals("Player"))
            {
                // The vertical part is dropped so only the horizontal bearing counts toward the
                // view cone.
                dir = new Vector3(dir.x, 0, dir.z);
                float a = Vector3.Angle(mEnemy.transform.forward, dir);
                // Vector3.Angle returns 0 to 180 degrees, so this passes when the bearing is under
                // half of ViewRange on either side; with ViewRange 90, that is up to 45 degrees
                // left or right.
                if (a < mEnemy.ViewRange / 2f && a > -mEnemy.ViewRange / 2f)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
