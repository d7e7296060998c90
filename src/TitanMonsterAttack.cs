/*
 * Melee attack state. On entry it plays the Attack animation and starts a coroutine that sends
 * ATTACK_TANK with the monster's power, first at the clip length divided by 2.8 and then once per
 * full clip length. The coroutine keeps going while the state is active, the monster is alive and
 * the tank has health. Each frame, OnUpdate sends the monster to Walk when the target is beyond
 * attack range and turns it toward the target. When the tank's health reaches zero, the monster
 * returns to Stand.
 */
using UnityEngine;
using System.Collections;

public class TitanMonsterAttack : IState
{
    private TitanMonster monster; 
    public TitanMonsterAttack(TitanMonster monster) { this.monster = monster; }
    public uint GetStateID() { return (uint)TitanMonster.StateType.Attack; }
    bool isEnter;
    Coroutine attackRoutine;
    float angle = 60;
    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // Nothing happens when the machine enters this state with no previous state.
        if (preState != null)
        {
            monster.PlayAnimation(TitanMonster.StateType.Attack.ToString());
            // OnLeave stops the coroutine and clears isEnter, so it does not act after the state is left.
            isEnter = true;
            attackRoutine = monster.StartCoroutine(AttackTank());
        }
    }

    IEnumerator AttackTank()
    {
        // For example, a 1.4-second clip lands the first hit 0.5 seconds after entry.
        yield return new WaitForSeconds(monster.GetRunTimeAni(TitanMonster.StateType.Attack.ToString()) / 2.8f);
        if (isEnter)
        {
            // The angle is cached here and read by RotationAngle every frame, so the turning
            // decision only updates at each hit.
            angle = Vector3.Angle(monster.transform.forward, (monster.GetTarget().position - monster.transform.position).normalized);
            if (monster.GetTargetBlood() > 0)
            {
                Facadex.Instance.SendNotification("ATTACK_TANK", monster.GetPower()); 
            }
        }
        

        while (isEnter && monster.GetBlood() > 0 && monster.GetTargetBlood() > 0)
        {
            yield return new WaitForSeconds(monster.GetRunTimeAni(TitanMonster.StateType.Attack.ToString()));
            if (isEnter)
            {
                angle = Vector3.Angle(monster.transform.forward, (monster.GetTarget().position - monster.transform.position).normalized);
                if (monster.GetTargetBlood() > 0)
                {
                    Facadex.Instance.SendNotification("ATTACK_TANK", monster.GetPower());
                }
            }
            
        }
        if(monster.GetTargetBlood() <= 0 && isEnter)
        {
            monster.ComeState((uint)TitanMonster.StateType.Stand);
        }
        
    }

    /// <summary>
    /// 旋转怪物的角度
    /// </summary>
    private void RotationAngle()
    {
        // Turns only when the cached angle exceeds 20 degrees, slerping a fraction of the way that
        // grows with the frame time.
        if (angle > 20)
        {
            monster.transform.rotation = Quaternion.Slerp(monster.transform.rotation, GetLookAtEuler(monster.transform, monster.GetTarget().position), Time.deltaTime * 2);
        }
    }
    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        Vector3 vector = targetPoint - originalObj.position;
        Quaternion rotation = Quaternion.LookRotation(vector);
        return rotation;
    }

    public void OnFixedUpdate() { }
    public void OnLateUpdate() { }
    public void OnLeave(IState nextState, object param1, object param2)
    {
        isEnter = false;
        if (attackRoutine != null)
        {
            monster.StopCoroutine(attackRoutine);
            attackRoutine = null;
        }
    }
    public void OnUpdate() {
        
        if (monster.GetTarget() != null)
        {
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetMonsterDisTank())
            {
                monster.ComeState((uint)TitanMonster.StateType.Walk);
            }
            else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetMonsterDisTank())
            {

                monster.ComeState((uint)TitanMonster.StateType.Attack);
            }

            RotationAngle();
        }
       
    }
}
