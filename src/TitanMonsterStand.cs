/*
 * Idle state of a TitanMonster in its state machine: it plays the stand animation and checks the
 * target each frame to switch to walking or attacking.
 */
using UnityEngine;

public class TitanMonsterStand : IState
{
    private TitanMonster monster;
    public TitanMonsterStand(TitanMonster monster)
    {
        this.monster = monster;
    }
    #region IState
    public uint GetStateID()
    {
        return (uint)TitanMonster.StateType.Stand;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // With no previous state, the animation is not played here.
        if (preState == null)
            return;
        monster.PlayAnimation(TitanMonster.StateType.Stand.ToString());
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
        // With a target whose blood is above zero and isCanEnter set, the distance against
        // GetMonsterDisTank picks the state: with range 3, distance 5 gives Walk and distance 2
        // gives Attack. Without a target, or with the target's blood at zero, the monster keeps
        // standing.
        if (monster.GetTarget() != null)
        {
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetMonsterDisTank()
                && monster.GetTargetBlood() > 0 && monster.isCanEnter)
            {
                monster.ComeState((uint)TitanMonster.StateType.Walk);
                return;
            }
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetMonsterDisTank()
                && monster.GetTargetBlood() > 0 && monster.isCanEnter)
            {
                monster.ComeState((uint)TitanMonster.StateType.Attack);
                return;
            }
        }
    }
    #endregion
}
