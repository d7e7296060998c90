/*
 * Hit-reaction state: it plays the BeAttack animation and holds off any transition until a
 * coroutine has waited for the clip's length. After that, OnUpdate sends a normal monster to Walk
 * or Attack depending on its distance to the target. A boss goes to Patrol unless isBossAttack is
 * set and the target is within the level's bossDisPlayer range, in which case it goes to
 * BossAttack. OnLeave does nothing, so a running timer is not stopped when the state is left.
 */
using UnityEngine;
using System.Collections;

public class TitanMonsterBeAttack : IState
{
    private TitanMonster monster;
    public TitanMonsterBeAttack(TitanMonster monster) { this.monster = monster; }
    public uint GetStateID() { return (uint)TitanMonster.StateType.BeAttack; }
    /// <summary>
    /// Stays true while the reaction plays, and OnUpdate makes no decision until the coroutine
    /// clears it.
    /// </summary>
    private bool mIsBeAttack = false;
    /// <summary>
    /// 进入因为bossAttack死亡状态要留着bossAttack继续攻击 
    /// </summary>
    /// <param name="machine"></param>
    /// <param name="preState"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        if (preState != null)
        {
            mIsBeAttack = true;
            monster.PlayAnimation(TitanMonster.StateType.BeAttack.ToString());
            monster.StartCoroutine(BeAttack());
        }
    }

    IEnumerator BeAttack()
    {
        yield return new WaitForSeconds(monster.GetRunTimeAni(TitanMonster.StateType.BeAttack.ToString()));
        mIsBeAttack = false;
        

       
    }

    public void OnFixedUpdate() { }
    public void OnLateUpdate() { }
    public void OnLeave(IState nextState, object param1, object param2)
    {

    }
    public void OnUpdate()
    {
        if (monster.GetTarget() != null && !mIsBeAttack)
        {
            if (!monster.isBoss)
            {
                if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetMonsterDisTank())
                {
                    monster.ComeState((uint)TitanMonster.StateType.Walk);
                }
                else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetMonsterDisTank())
                {
                    monster.ComeState((uint)TitanMonster.StateType.Attack);
                }
            }
            else
            {
                // A boss that has not yet reached a patrol point, with isBossAttack still false,
                // always returns to Patrol.
                if (!monster.isBossAttack)
                {
                    monster.ComeState((uint)TitanMonster.StateType.Patrol);
                }
                else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetProxy().LevelBoard.bossDisPlayer)
                {
                    monster.ComeState((uint)TitanMonster.StateType.Patrol);
                }
                else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetProxy().LevelBoard.bossDisPlayer && monster.isBossAttack)
                {
                    monster.ComeState((uint)TitanMonster.StateType.BossAttack);
                }
            }
            

        }
    }
}
