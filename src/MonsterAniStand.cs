/*
 * Idle state for MonsterAni. It plays the "Stand" clip only when entered from another state. Each
 * frame it moves to Walk beyond attack range or to Attack within it, and does nothing while no
 * target is set.
 */
using UnityEngine.UI;  
using UnityEngine;  


public class MonsterAniStand : IState  
{  
    private MonsterAni monster;  
    public MonsterAniStand(MonsterAni monster)  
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
            monster.GetAnimation().Play(Monster.StateType.Stand.ToString()); 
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
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetMonsterDisTank()){
                monster.ComeState(1);
            }else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetMonsterDisTank()){
                monster.ComeState(2);
            }
        }
    }  

}  
