/*
 * Attack state for MonsterAni. On entry from another state it plays the "Attack" clip. Each frame
 * it picks Walk (1) when the target is beyond attack range and Attack (2) otherwise. It does not
 * deal damage.
 */
using UnityEngine.UI;  
using UnityEngine;  

public class MonsterAniAttack: IState  
{  
    private MonsterAni monster;  
    public MonsterAniAttack(MonsterAni monster)  
    {  
        this.monster = monster;  
    }  

    public uint GetStateID()  
    {  
        // IDs come from Monster.StateType, which is shared by both monster classes.
        return (uint)Monster.StateType.Attack;  
    }  

    public void OnEnter(StateMachine machine, IState preState,object param1, object param2)  
    {  
        if (preState != null)  
        {  
            // Entering from a previous state plays the Attack clip.
            monster.GetAnimation().Play(Monster.StateType.Attack.ToString());  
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
            // While in range this requests state 2 again every frame; what that does depends on
            // StateMachine.SwitchState.
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetMonsterDisTank()){
                monster.ComeState(1);
            }else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetMonsterDisTank()){
                monster.ComeState(2);
            }
        }
    }  

}  
