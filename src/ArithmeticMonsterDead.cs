/*
 * Death state for an arithmetic monster: on entry it halts navigation, plays the death clip and
 * starts a coroutine that waits for the clip's length. If the state was not left meanwhile, it
 * then announces the death with whether the monster held the answer, removes it from the shared
 * monster list and returns it to its pool.
 */
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ArithmeticMonsterDead : IState
{
    private ArithmeticMonster monster;
    /// <summary>
    /// Set on entry and cleared in OnLeave, so a wait that outlives this state does nothing
    /// afterwards.
    /// </summary>
    private bool isEnter;

    public ArithmeticMonsterDead(ArithmeticMonster monster)
    {
        this.monster = monster;
    }

    public uint GetStateID()
    {
        return (uint)ArithmeticMonster.StateType.Death_01;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1 = null, object param2 = null)
    {
        if (preState != null)
        {       
            monster.mNavmeshAgent.isStopped = true;
            monster.PlayAnimation(ArithmeticMonster.StateType.Death_01.ToString(),1);
            isEnter = true;
            monster.StartCoroutine(Dead());
        }
        else
        {
            monster.mNavmeshAgent.isStopped = true;
            monster.PlayAnimation(ArithmeticMonster.StateType.Death_01.ToString(), 1);
            isEnter = true;
            monster.StartCoroutine(Dead());
        }
    }

    IEnumerator Dead()
    {
        // Wait length comes from GetRunTimeAni, so it follows the animator speed and is 0 if the
        // clip is not found.
        yield return new WaitForSeconds(monster.GetRunTimeAni(ArithmeticMonster.StateType.Death_01.ToString()));
        if (isEnter)
        {
            Facadex.Instance.SendNotification("DOARIMONSTER_DEAD", monster.GetIsAnswer());
            monster.GetMonsterList().Remove(monster.transform);
            monster.transform.SetParent(monster._monsterBufferPoolContorller.GetPoolParent());
            monster._monsterBufferPoolContorller.Recycle(monster.gameObject,true);
        }
    }

    public void OnFixedUpdate()
    {
       
    }

    public void OnLateUpdate()
    {

    }

    public void OnLeave(IState nextState, object param1 = null, object param2 = null)
    {
        isEnter = false;
    }

    public void OnUpdate()
    {

    }

}
