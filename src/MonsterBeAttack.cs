/*
 * Hit-reaction state for Monster, entered by SetBlood before health is subtracted. On entry it
 * plays BeAttack through PlayAnimation, so the slow's speed scaling applies. It starts a coroutine
 * on the monster that keeps mIsBeAttack true for the clip's length, and transitions to Walk or
 * Attack by distance only after that.
 */
using UnityEngine.UI;  
using System.Collections;  
using System.Collections.Generic;  
using UnityEngine;  


public class MonsterBeAttack: IState  
{  
    private Monster monster;  
    private bool mIsBeAttack = false;
    public MonsterBeAttack(Monster monster)  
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
            monster.PlayAnimation(Monster.StateType.BeAttack.ToString());
            // The coroutine is not stopped on leave. A second hit before it ends starts another
            // one, and the earlier coroutine clears the flag first.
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
