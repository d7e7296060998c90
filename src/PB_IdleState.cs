/*
 * Idle state for the patrol enemy: it stops the agent and plays the idle animation, then each
 * frame casts a ray from one unit above its pivot toward one unit above the player and, once the
 * ray hits the player inside the view cone, moves to Attack when nearer than AttackDis or to Chase
 * otherwise.
 */
using UnityEngine;

public class PB_IdleState : IState
{
    private PB_PatrolEnemy mEnemy;
    private Transform target;
    public PB_IdleState(PB_PatrolEnemy enemy)
    {
        mEnemy = enemy;
        target = enemy.GetTarget();

    }

    public uint GetStateID()
    {
        return 0;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        OnEnterState();
    }
    void OnEnterState()
    {

        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Idle]);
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
            Vector3 sPos = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 1, mEnemy.transform.position.z);
            Vector3 tPos = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y + 1, mEnemy.GetTarget().position.z);
            Vector3 dir = tPos - sPos;
            RaycastHit hit;

            // The ray has no range limit or layer mask, so any collider in between hides the
            // player and the enemy stays idle.
            if (Physics.Raycast(sPos, dir.normalized, out hit))
            {

                if (hit.collider.CompareTag("Player"))
                {
                    dir = new Vector3(dir.x, 0, dir.z);
                    float l_angle = Vector3.Angle(mEnemy.transform.forward, dir);
                    // Height is dropped from the angle; with the default ViewRange of 60 the
                    // player must be under 30 degrees from forward, since Vector3.Angle is never
                    // negative.
                    if (l_angle < mEnemy.ViewRange / 2 && l_angle > -mEnemy.ViewRange / 2)
                    {
                        if (Vector3.Distance(mEnemy.transform.position, mEnemy.GetTarget().position) < mEnemy.AttackDis)
                        {
                            mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Attack);
                        }
                        else
                        {
                            mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Chase);
                        }
                    }
                }
            }
        }
    }
}
