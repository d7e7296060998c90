/*
 * Hit-reaction state for MonsterAni. On entry it plays the BeAttack clip and starts a coroutine
 * that keeps mIsBeAttack true for the clip's length. OnUpdate makes no transition until that flag
 * clears, then picks Walk or Attack by distance. OnLeave logs the ID of the next state.
 */
using UnityEngine.UI;  
using System.Collections;  
using System.Collections.Generic;  
using UnityEngine;  


public class MonsterAniBeAttack: IState  
{  
    private MonsterAni monster;  
    /// <summary>
    /// Blocks transitions while the hit clip plays.
    /// </summary>
    private bool mIsBeAttack = false;
    public MonsterAniBeAttack(MonsterAni monster)  
    {  
        this.monster = monster;  
    }  

    public uint GetStateID()  
    {  
        return (uint)Monster.StateType.BeAttack;  
    }  

    public void OnEnter(StateMachine machine, IState preState,object param1, object param2)  
    {  
        if (preState != null)  
        {  
            mIsBeAttack = true;
            monster.GetAnimation().Play(Monster.StateType.BeAttack.ToString());  
            // The coroutine is never stopped, so re-entering before it ends starts another one.
            // The first one clears the flag early: with a 0.8 s clip and hits at 0 s and 0.5 s,
            // the flag clears at 0.8 s, not 1.3 s.
            monster.StartCoroutine(BeAttack()); 
        }  
        else  
        {  

        }  
    }  

    private IEnumerator BeAttack(){
        yield return new WaitForSeconds (monster.GetRunTimeAni(Monster.StateType.BeAttack.ToString()));
        mIsBeAttack = false;
    }

    public void OnFixedUpdate() 
    {
    }  
    public void OnLateUpdate() 
    {
    }  

    public void OnLeave(IState nextState, object param1, object param2) 
    {
        Debug.Log("MonsterBeAttack OnLeave NextState is: " + nextState.GetStateID());
    }  

    public void OnUpdate() 
    {  
        if (monster.GetTarget() != null && !mIsBeAttack)
        {  
            if ( Vector3.Distance( monster.GetTarget().position, monster.transform.position) > monster.GetMonsterDisTank()){  
                monster.ComeState(1);  
            }else if (Vector3.Distance( monster.GetTarget().position, monster.transform.position) <= monster.GetMonsterDisTank()){  
                monster.ComeState(2);  
            }
        }  
    }  
}  
