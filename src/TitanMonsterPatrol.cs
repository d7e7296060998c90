/*
 * Boss patrol state: it restarts the NavMeshAgent, plays the Walk animation and heads for the
 * patrol point selected by the boss's index. On arriving within 3 units of that point, it toggles
 * to the other point, marks the boss as ready to attack and re-paths. Once ready, the boss
 * switches to BossAttack whenever the target is inside the level's bossDisPlayer range.
 */
using UnityEngine;

public class TitanMonsterPatrol : IState
{
    private TitanMonster monster;
    public TitanMonsterPatrol(TitanMonster monster) { this.monster = monster; }
    public uint GetStateID() { return (uint)TitanMonster.StateType.Patrol; }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // Entry works the same with or without a previous state, so FirstInState can start a boss
        // directly in Patrol.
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
        monster.mNavmeshAgent.isStopped = false;
        monster.PlayAnimation(TitanMonster.StateType.Walk.ToString());
        monster.MonsterNavToTank(monster.GetBossState().position);
    }
    public void OnFixedUpdate() { }
    public void OnLateUpdate() { }
    public void OnLeave(IState nextState, object param1, object param2) { }
    public void OnUpdate()
    {
        if (monster.GetTarget() != null)
        {
            if (Vector3.Distance(monster.GetBossState().position, monster.transform.position) < 3 )
            {
                // For example, reaching point 0 switches the index to 1 and sends the boss toward
                // the second point.
                monster.SetBossState(true, 0);
                monster.ComeState((uint)TitanMonster.StateType.Patrol);
                monster.isBossAttack = true;
                monster.MonsterNavToTank(monster.GetBossState().position);
            }
            else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetProxy().LevelBoard.bossDisPlayer && monster.isBossAttack)
            {
                monster.ComeState((uint)TitanMonster.StateType.BossAttack);
            }
        }

    }
}
