/*
 * Attack state for an enemy in a state machine. Each update checks the distance to the target:
 * beyond AttackDis the enemy drops back to Idle. Otherwise it replays the shoot animation every
 * FireRate seconds and turns the enemy toward the target.
 */
using UnityEngine;

public class WarriorShoot : IState 
{
    private KO_Enemy mEnemy;

    //射击时间
    private float attackTime;
    public WarriorShoot(KO_Enemy enemy)
    {
        mEnemy = enemy;
    }
    public uint GetStateID()
    {
        return (uint)KO_Enemy.StateType.Attack;
    }
    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        // The shoot animation starts on entry only when coming from another state; with no
        // previous state nothing is played.
        if (preState != null)
        {
            OnEnterState();
        }
        else { }
    }
    private void OnEnterState()
    {
        //播放射击动画
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Shoot]);
    }
    public void OnFixedUpdate()
    { }
    public void OnLateUpdate()
    { }

    public void OnLeave(IState nextState, object param1, object param2)
    { }

    public void OnUpdate()
    {
        if (mEnemy.transform != null)
        {
            float dis = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);
            if (dis > mEnemy.AttackDis)
            {
                mEnemy.ComeState((uint)KO_Enemy.StateType.Idle);
                return;
            }
            //射击
            Shoot();
        }
    }
    /// <summary>
    /// 射击
    /// </summary>
    private void Shoot()
    {
        // Time accumulates per frame and is not reset on entry. With FireRate 1.5, the animation
        // replays on the frame that brings the total to at least 1.5, then the timer restarts at
        // 0.
        attackTime += Time.deltaTime;
        //射击
        if (attackTime >= mEnemy.FireRate)
        {
            //播放动画
            attackTime = 0f;
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[KO_Enemy.StateType.Shoot]);
        }
        /*********攻击玩家，强制转向玩家********/
        float forwardNew = Vector3.Angle(mEnemy.transform.forward, (mEnemy.GetTarget().position - mEnemy.transform.position).normalized);
        // Turning happens only when the facing is more than 20 degrees off the target direction.
        // Each frame it slerps a fraction of deltaTime * 2 toward the look rotation, about 0.033
        // at 60 fps.
        if (forwardNew > 20)//将敌人设置为看向player
        {
            mEnemy.transform.rotation = Quaternion.Slerp(mEnemy.transform.rotation, GetLookAtEuler(mEnemy.transform, mEnemy.GetTarget().position), Time.deltaTime * 2);
        }
    }

    /// <summary>
    /// Full look rotation toward the point, including pitch.
    /// </summary>
    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        Vector3 v3 = targetPoint - originalObj.position;
         Quaternion targetRotation = Quaternion.LookRotation(v3);
        return targetRotation;
    }
  
}
