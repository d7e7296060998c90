/*
 * Walking state for an arithmetic monster: entry faces the current target, plays the walk clip and
 * sets the target as the navigation destination. Each frame it checks the distance to the target
 * and, once inside the monster's arrival radius, advances to the next waypoint.
 */
using UnityEngine;
using UnityEngine.AI;

public class ArithmeticMonsterWalk : IState
{
    private ArithmeticMonster monster;

    public ArithmeticMonsterWalk(ArithmeticMonster monster)
    {
        this.monster = monster;
    }

    public uint GetStateID()
    {
        return (uint)ArithmeticMonster.StateType.Walking;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1 = null, object param2 = null)
    {
        if (preState != null)
        {
            OnEnterState();
        }
        else
        {
            OnEnterState();
        }
    }

    private void OnEnterState()
    {
        // Needs a non-null target, set by FirstInState beforehand.
        monster.transform.LookAt(monster.GetTarget());
        monster.PlayAnimation(ArithmeticMonster.StateType.Walking.ToString(), 1);
        monster.MonsterNavToTank(monster.GetTarget().position);
    }

    public void OnFixedUpdate()
    {
       
    }

    public void OnLateUpdate()
    {
        
    }

    public void OnLeave(IState nextState, object param1 = null, object param2 = null)
    {
        
    }

    public void OnUpdate()
    {
        if (monster.GetTarget()!=null)
        {
            // After the last waypoint GetNextTargetPosition returns null and has already switched
            // to death.
            if (Vector3.Distance(monster.GetTarget().position,monster.transform.position)<monster.GetMonsterDisPosition() )
            {
                Transform nextTarget = monster.GetNextTargetPosition();
                if (nextTarget!=null)
                {
                    monster.MonsterNavToTank(nextTarget.position);
                }
            }
        }
    }
}
