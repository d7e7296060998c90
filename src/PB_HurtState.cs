/*
 * Hurt state for the patrol enemy: it plays the hurt animation, waits the clip's length in a
 * coroutine run on the enemy, and then picks the next state from line of sight and distance:
 * Attack within AttackDis, Chase beyond it, Patrol when the player cannot be seen.
 */
using UnityEngine;
using System.Collections;

public class PB_HurtState : IState
{
    private PB_PatrolEnemy mEnemy;

    private bool isDamaging;

    public PB_HurtState(PB_PatrolEnemy enemy)
    {
        mEnemy = enemy;
    }

    public uint GetStateID()
    {
        return 3;
    }

    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {

        if (preState != null)
        {
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Hurt]);
            isDamaging = true;
            mEnemy.StartCoroutine(BeAttack());
        }
        else
        {
        }
    }
    IEnumerator BeAttack()
    {
        // The wait uses GetRunTimeAni's value directly, with no fallback to animComplete.
        yield return new WaitForSeconds(mEnemy.GetRunTimeAni(mEnemy.StateToAnimName[PB_PatrolEnemy.StateType.Hurt]));
        isDamaging = false;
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

        if (mEnemy.GetTarget() != null && !isDamaging)
        {
            float curDis = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);

            // Example with AttackDis 10: a visible player 8 units away leads to Attack, 15 units
            // away to Chase, and a blocked ray to Patrol.
            if (DetectPlayer())
            {
                if (curDis <= mEnemy.AttackDis)
                {
                    mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Attack);
                }
                else
                {
                    mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Chase);
                }
            }
            else
            {
                mEnemy.ComeState((uint)PB_PatrolEnemy.StateType.Patrol);
            }
        }
    }

    bool DetectPlayer()
    {

        Vector3 sPos = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 1, mEnemy.transform.position.z);
        Vector3 tPos = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y + 1, mEnemy.GetTarget().position.z);
        Vector3 dir = tPos - sPos;
        RaycastHit hit;

        // No distance limit or layer mask, so the first collider of any layer, another enemy
        // included, decides visibility.
        if (Physics.Raycast(sPos, dir.normalized, out hit))
        {

            if (hit.collider.CompareTag("Player"))
            {

                return true;

            }
        }
        return false;
    }

}
