/*
 * Idle state for the guard: it stops the agent and plays the idle animation, then each frame casts
 * a ray toward the player and switches to Attack only when the ray hits the player inside the view
 * cone and closer than AttackDis; otherwise it stays idle.
 */
using UnityEngine;

public class PB_GIdleState : IState
{
    private PB_GuardEnemy mEnemy;
    private Transform target;
    public PB_GIdleState(PB_GuardEnemy enemy)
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

        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_GuardEnemy.StateType.Idle]);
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
            //射线检测
            RaycastHit hit;

            // The ray starts at the head transform, but its direction is taken from one unit above
            // the guard's pivot toward one unit above the player; range 200, EnemyMan layer
            // ignored.
            if (Physics.Raycast(mEnemy.head.position, dir.normalized, out hit, 200, ~(1 << LayerMask.NameToLayer("EnemyMan"))))
            {

                if (hit.collider.CompareTag("Player"))
                {
                    // Flattening drops height from the angle test; Vector3.Angle is 0 to 180, so
                    // with the default ViewRange of 120 the player must be under 60 degrees from
                    // forward.
                    dir = new Vector3(dir.x, 0, dir.z);
                    float l_angle = Vector3.Angle(mEnemy.transform.forward, dir);
                    if (l_angle < mEnemy.ViewRange / 2 && l_angle > -mEnemy.ViewRange / 2 && Vector3.Distance(mEnemy.transform.position, mEnemy.GetTarget().position) < mEnemy.AttackDis)
                    {
                        mEnemy.ComeState((uint)PB_GuardEnemy.StateType.Attack);
                    }
                }
            }
        }
    }

}
