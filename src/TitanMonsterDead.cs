/*
 * Death state: it stops the NavMeshAgent, plays the Dead animation and waits for the clip's
 * length. It then removes the monster from the list passed to SetAttribute, moves it under the
 * monster pool's parent and recycles it. If the state is left before the wait ends, isEnter is
 * false and the monster is not recycled.
 */
using UnityEngine;
using System.Collections;

public class TitanMonsterDead : IState
{
    private TitanMonster monster;
    public TitanMonsterDead(TitanMonster monster) { this.monster = monster; }
    public uint GetStateID() { return (uint)TitanMonster.StateType.Dead; }

    bool isEnter;
    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        if (preState != null)
        {
            monster.mNavmeshAgent.isStopped = true;
            monster.PlayAnimation(TitanMonster.StateType.Dead.ToString());
            isEnter = true;
            monster.StartCoroutine(Dead());
        }
    }

    IEnumerator Dead()
    {
        yield return new WaitForSeconds(monster.GetRunTimeAni(TitanMonster.StateType.Dead.ToString()));
        if (isEnter)
        {
            monster.GetMonsterlistDead().Remove(monster.transform);
            // Passing false keeps the local position, rotation and scale values instead of
            // preserving the world placement.
            monster.transform.SetParent(monster.mMonsterBufferPoolContorller.GetPoolParent(), false);
            monster.mMonsterBufferPoolContorller.Recycle(monster.gameObject, true);
        }
        

    }

    public void OnFixedUpdate() { }
    public void OnLateUpdate() { }
    public void OnLeave(IState nextState, object param1, object param2)
    {
        isEnter = false;
    }
    public void OnUpdate()
    {
        if (monster.GetTarget() != null)
        {
            
        }

    }
}
