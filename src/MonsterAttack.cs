/*
 * Attack state for Monster. On entry it plays the attack animation and starts AttackTank on
 * GameMgr.Instance, so OnLeave has to stop it through the stored handle. The coroutine waits one
 * attack clip length, then sends "ATTACK_TANK" with the monster's power while the tank has health.
 * It repeats while this state is active and both sides have health, and it returns the monster to
 * Stand once the tank's health is gone. OnUpdate picks Walk or Attack by distance and turns the
 * monster toward the target.
 */
using UnityEngine.UI;  
using System.Collections;  
using System.Collections.Generic;  
using UnityEngine;  

public class MonsterAttack: IState  
{  
    private Monster monster;  
    /// <summary>
    /// Cleared by OnLeave so that a coroutine that is still waiting skips its hit.
    /// </summary>
    private bool isEnter = false;
    private Coroutine attackRoutine;
    /// <summary>
    /// Starts at 60 so the monster turns before the first hit measures a real angle. After that it
    /// only changes on each hit, so the turning uses the angle from the last hit.
    /// </summary>
    private float angle = 60;
    public MonsterAttack(Monster monster)  
    {  
        this.monster = monster;  
    }  

    public uint GetStateID()  
    {  
        return (uint)Monster.StateType.Attack;  
    }  

    public void OnEnter(StateMachine machine, IState preState,object param1, object param2)  
    {  
        if (preState != null)  
        {  
            monster.PlayAnimation(Monster.StateType.Attack.ToString());
            isEnter = true;
            attackRoutine = GameMgr.Instance.StartCoroutine(AttackTank ());
        }  
    }  

    /// <summary>
    /// With a 1.2 s attack clip, the first hit lands 1.2 s after entry and then every 1.2 s.
    /// </summary>
    private IEnumerator AttackTank(){
        if(isEnter){
            // The first wait takes its clip name from TitanMonster.StateType.Attack; the loop uses
            // Monster.StateType.Attack.
            yield return new WaitForSeconds (monster.GetRunTimeAni(TitanMonster.StateType.Attack.ToString()));
            if (isEnter) {
                angle = Vector3.Angle (monster.transform.forward, (monster.GetTarget ().position - monster.transform.position).normalized);
                if (monster.GetTargetBlood () > 0) {
                    Facadex.Instance.SendNotification ("ATTACK_TANK", monster.GetPower ());
                }
            }
                              
        }
        // The condition is checked before each wait, so the monster dying during a wait still lets
        // one more hit through if isEnter holds.
        while ( isEnter && monster.GetBlood() > 0 && monster.GetTargetBlood() > 0) {
            yield return new WaitForSeconds (monster.GetRunTimeAni(Monster.StateType.Attack.ToString()));
            if (isEnter) {
                angle = Vector3.Angle (monster.transform.forward, (monster.GetTarget ().position - monster.transform.position).normalized);
                if (monster.GetTargetBlood () > 0) {
                    Facadex.Instance.SendNotification ("ATTACK_TANK", monster.GetPower ());
                }
            }
        }
        // Switches to Stand only because the tank's health is gone; a monster whose own health is
        // gone gets no switch here.
        if (isEnter && monster.GetTargetBlood () <= 0) {
            monster.ComeState (0);
        }
    }

    private void RotationAngle(){
        // Turns only when more than 20 degrees off. The slerp fraction is 2·deltaTime, about 0.033
        // at 60 fps.
        if (angle > 20) {
            monster.transform.rotation = Quaternion.Slerp (monster.transform.rotation, GetLookAtEuler (monster.transform, monster.GetTarget ().position), Time.deltaTime*2);
        }
    }

    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        Vector3 vector = targetPoint - originalObj.position;
        Quaternion face = Quaternion.LookRotation(vector);
        return face;
    }

    public void OnFixedUpdate() 
    {
    }  
    public void OnLateUpdate() 
    {
    }  
    /// <summary>
    /// Stops the GameMgr-owned coroutine, which would otherwise keep running after the state
    /// changes.
    /// </summary>
    public void OnLeave(IState nextState, object param1, object param2) 
    {
        isEnter = false;
        if (attackRoutine != null) {
            GameMgr.Instance.StopCoroutine (attackRoutine);
            attackRoutine = null;
        }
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
            RotationAngle ();
        }
    }  

}  
