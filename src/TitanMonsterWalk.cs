/*
 * Walking state of a TitanMonster: on entry it plays the walk animation and navigates toward the
 * target's position at that moment, then compares the distance with GetMonsterDisTank each frame.
 */
using UnityEngine;

public class TitanMonsterWalk : IState
{
    TitanMonster monster;
    public TitanMonsterWalk(TitanMonster monster)
    {
        this.monster = monster;
    }
    #region IState
    public uint GetStateID()
    {
        return (uint)TitanMonster.StateType.Walk;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // When entered with no previous state, it neither animates nor navigates.
        if (preState == null)
            return;
        OnEnterState();
    }

    private void OnEnterState()
    {
        monster.PlayAnimation(TitanMonster.StateType.Walk.ToString());
        // The destination is taken once, here; GetTarget must not be null on entry.
        monster.MonsterNavToTank(monster.GetTarget().position);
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
        if (monster.GetTarget() != null)
        {

            // Unlike the stand state, there is no blood or isCanEnter check. Out of range it
            // requests Walk again, and at a distance of at most GetMonsterDisTank it switches to
            // Attack.
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetMonsterDisTank())
            {
                monster.ComeState((uint)TitanMonster.StateType.Walk);
                return;
            }
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetMonsterDisTank())
            {
                monster.ComeState((uint)TitanMonster.StateType.Attack);
                return;
            }
        }
    }
    #endregion
}
