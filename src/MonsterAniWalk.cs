/*
 * Walking state for MonsterAni. On entry from another state it plays "Walk" and points the agent
 * at the target's current position. Each frame it keeps Walk beyond attack range and switches to
 * Attack within it.
 */
using UnityEngine.UI;  
using UnityEngine;  


public class MonsterAniWalk: IState  
{  
    private MonsterAni monster;  
    public MonsterAniWalk(MonsterAni monster)  
    {  
        this.monster = monster;  
    }  

    public uint GetStateID()  
    {  
        return (uint)Monster.StateType.Walk;  
    }  

    public void OnEnter(StateMachine machine, IState preState,object param1, object param2)  
    {  
        if (preState != null)  
        {  
            OnEnterState();  
        }  
        else  
        {  
        }  
    }  

    void OnEnterState()  
    {  
        monster.GetAnimation().Play(Monster.StateType.Walk.ToString());
        // Needs a non-null target on entry; GetTarget is not checked here.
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
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetMonsterDisTank()){
                monster.ComeState(1);
            }else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetMonsterDisTank()){
                monster.ComeState(2);
            }
        }
    }  

}  
