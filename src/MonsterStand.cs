/*
 * Idle state for Monster. It leaves only while a target exists, the tank's health (from the
 * vehicle proxy) is above 0, and isCanEnter is true. It moves to Walk beyond attack range and to
 * Attack within it. Because MonsterAttack returns here once the tank's health is gone, the monster
 * then stays standing.
 */
using UnityEngine.UI;  
using UnityEngine;  


public class MonsterStand : IState  
{  
    private Monster monster;  
    public MonsterStand(Monster monster)  
    {  
        this.monster = monster;  
    }  

    public uint GetStateID()  
    {  
        return (uint)Monster.StateType.Stand;  
    }  

    public void OnEnter(StateMachine machine, IState preState,object param1, object param2)  
    {  
        if (preState != null)  
        {  
            monster.PlayAnimation(Monster.StateType.Stand.ToString());  
        }  
        else  
        {  
        }  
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
            // If any condition fails, no transition happens and the monster remains in Stand.
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetMonsterDisTank() && monster.GetTargetBlood() > 0 && monster.isCanEnter){
                monster.ComeState(1);
            }else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetMonsterDisTank() && monster.GetTargetBlood() > 0 && monster.isCanEnter){
                monster.ComeState(2);
            }
        }
    }  
}  
